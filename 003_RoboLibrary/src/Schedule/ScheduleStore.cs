/*
 * Manages the scheduler's database and its upgrade from earlier versions. The first ScheduleStore
 * built in a process becomes the static Store and opens a machine-wide auto-reset reload event. If
 * a Quartz scheduler is supplied, it installs that scheduler and creates or upgrades the schema
 * according to the stored version; otherwise, in a matching install directory, it installs a
 * proxied scheduler. Upgrades from 3.8 and 3.9 import group settings, from a table or the older
 * configuration, and turn old five-field cron jobs into paused Quartz jobs, rewriting their
 * workflow ini files. Group rows can also be copied between databases, with credentials
 * re-encrypted on import and optionally decrypted on export.
 */
using System;
using System.Security.AccessControl;
using System.Data;
using System.Data.SqlTypes;
using System.Data.Common;
using System.Threading;
using System.Security.Principal;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Common.Logging;
using System.Configuration;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using Quartz;
using RoboLibrary.Schedule.Impl;

namespace RoboLibrary.Schedule
{
	#region ScheduleStore - detail
	/// <summary>
	/// Only the first instance constructed sets s_store and may set the process-wide scheduler in
	/// DataConfig; later instances still open the reload event but skip that setup.
	/// </summary>
	public class ScheduleStore : DataStore
	{
		// Reload signal for scheduler as the other application
		protected EventWaitHandle m_eReload;
		/// <summary>
		/// Logs under this class's name; fatal upgrade errors and group insert retries go here,
		/// while other messages in this class use log.
		/// </summary>
		public ILog logger;

		/// <summary>
		/// Set once by the first constructor call and never cleared, so Store stays null until some
		/// ScheduleStore has been built.
		/// </summary>
		static private ScheduleStore s_store = null;
		static public ScheduleStore Store { get { return s_store; } }
		public Dictionary<int, Run> m_Runs = new Dictionary<int, Run>();
		/// <summary>
		/// Delegates to the main constructor with an admin-scope XML configuration manager; passing
		/// a scheduler makes this process the one that creates or upgrades the database.
		/// </summary>
		public ScheduleStore(IScheduler scheduler = null)
			: this(new RoboConfigManager<RoboXMLConfig>(ConfigScope.admin), scheduler)
		{
		}
		/// <summary>
		/// Reads the data_dir app setting; when its value is null the path falls back to
		/// FrameWork\data under DataDir, e.g. DataDir C:\X gives C:\X\FrameWork\data.
		/// </summary>
		private string GetDataDir()
		{
			object obj = this.config.AppSettings.Settings["data_dir"].Value;
			if (obj == null)
				return System.IO.Path.Combine(this.DataDir, "FrameWork", "data");
			else
				return obj.ToString();

		}
		/// <summary>
		/// A configuration error on the first read triggers one Refresh and a second read; an error
		/// on the retry propagates to the caller.
		/// </summary>
		public string FrameWorkDataPath
		{
			get
			{
				try
				{
					return GetDataDir();
				}
				catch (ConfigurationErrorsException)
				{
					Refresh();
					return GetDataDir();
				}

			}
		}
		/// <summary>
		/// Takes only the data directory from ConfigHelpers, ignoring the ini directory it also
		/// returns, and appends FrameWork\ini.
		/// </summary>
		public string IniPath 
		{
			get
			{
				string dataDir, iniDir;
				ConfigHelpers.GetConfigPaths(out dataDir, out iniDir);
				return System.IO.Path.Combine(dataDir, "FrameWork\\ini");

			}
		}

		public ScheduleStore(IConfigManager reg, IScheduler scheduler)
			: base(reg, "SchedulerService.exe")
		{
			logger = LogManager.GetLogger<ScheduleStore>();

			// Create the auto reset signal.
			bool bCreatedNewFlag;

			// The event is named in the Global namespace so every process on the machine opening
			// the same name shares one auto-reset event; bCreatedNewFlag is true only for the
			// process that created it.
			m_eReload = new EventWaitHandle(false, EventResetMode.AutoReset, "Global\\RoboScheduler0311Reload", out bCreatedNewFlag);
			if (bCreatedNewFlag)
			{
				try
				{
					// Only the creator changes the ACL, granting the World SID full control so
					// processes under other accounts can open and signal the event; platforms
					// without ACL support throw PlatformNotSupportedException, which is ignored.
					EventWaitHandleSecurity securitySettings = m_eReload.GetAccessControl();
					securitySettings.AddAccessRule(new EventWaitHandleAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), EventWaitHandleRights.FullControl, AccessControlType.Allow));
					m_eReload.SetAccessControl(securitySettings);
				}
				catch (PlatformNotSupportedException)
				{
				}
			}

			// The static instance and the scheduler are assigned before any database work, so even
			// if the upgrade below fails, Store and DataConfig.s_scheduler stay set.
			if (s_store == null)
			{
				s_store = this;

				if (DataConfig.s_scheduler == null)
				{
					// scheduler provided use it
					if (scheduler != null)
					{
						DataConfig.s_scheduler = scheduler;
						try
						{
							// SQL text is looked up by provider name, so each batch below uses the
							// dialect of this store's database.
							SQLLookup sqlLookup = SQLLookupFactory.Load(ProviderName);
							// A missing config table is taken as an empty database: the Quartz
							// tables, the scheduler tables and the version record are created in
							// that order and no import runs.
							if (!this.TableExists("config",false))
							{
								// database does not exist
								ExecNonQueryBatch(sqlLookup.Get(SQLLookupQ.CREATE_QUARTZ26));
								ExecNonQueryBatch(sqlLookup.Get(SQLLookupQ.CREATE_SCHEDULER311));
								ExecNonQueryBatch(sqlLookup.Get(SQLLookupQ.CREATE_DBVERS));
							}
							else
							{
								// database may need updating
								string strVersion = (string)ExecScalar(sqlLookup.GetFirst(SQLLookupQ.GET_CONFIG_DBVERSION));
								// The version is compared as zero-padded strings, so "03.09.00"
								// splits into "03", "09", "00" and takes the first branch; a null
								// value or one with fewer than two parts throws here and ends in
								// the fatal log below.
								string[] strVersions = strVersion.Split('.');
								log.InfoFormat("Found version {0} in database", strVersion);

								// handle irregularity with 3.9 or 3.8 patches
								if (strVersions[0] == "03" && (strVersions[1] == "09" || strVersions[1] == "08"))
								{
									// create quartz 2.6 & scheduler 3.9 tables
									log.Info("Creating quartz tables");
									// Tables are created before UpdateDB because the import writes
									// into the new job-group table and schedules jobs through
									// Quartz; the stored version is raised only after the import
									// returns.
									ExecNonQueryBatch(sqlLookup.Get(SQLLookupQ.CREATE_QUARTZ26));

									log.Info("Creating scheduler tables");
									ExecNonQueryBatch(sqlLookup.Get(SQLLookupQ.CREATE_SCHEDULER311));

									// import data
									UpdateDB(Convert.ToInt32(strVersions[0]), Convert.ToInt32(strVersions[1]));

									// Change the database version
									ExecNonQueryBatch(sqlLookup.Get(SQLLookupQ.UPDATE_DBVERS));
									log.InfoFormat("Updated version 03.11.00");
								}
								else if (strVersions[0] == "03" && strVersions[1] == "10")
								{
                                    // create quartz 2.6 & scheduler 3.10 tables
                                    log.Info("Creating quartz tables");
                                    // Same sequence as the 3.8/3.9 branch; for 3.10 UpdateDB
                                    // imports nothing, so this only creates the tables and raises
                                    // the stored version.
                                    ExecNonQueryBatch(sqlLookup.Get(SQLLookupQ.CREATE_QUARTZ26));

                                    log.Info("Creating scheduler tables");
                                    ExecNonQueryBatch(sqlLookup.Get(SQLLookupQ.CREATE_SCHEDULER311));

                                    // import data
                                    UpdateDB(Convert.ToInt32(strVersions[0]), Convert.ToInt32(strVersions[1]));

                                    // Change the database version
                                    ExecNonQueryBatch(sqlLookup.Get(SQLLookupQ.UPDATE_DBVERS));
                                    log.InfoFormat("Updated version 03.11.00");
                                }
								else
								{
									// Any version other than 3.8, 3.9 or 3.10 goes straight to
									// UpdateDB. 3.11 needs nothing; it throws NotImplementedException
									// for the others, and the catch below logs it as fatal, so the
									// constructor still completes.
									UpdateDB(Convert.ToInt32(strVersions[0]), Convert.ToInt32(strVersions[1]));
								}

							}

						}
						catch (Exception ex)
						{
							// Any failure in creation, import or version update is logged and
							// swallowed, so the constructor returns with the scheduler already
							// registered even if the schema is incomplete.
							logger.Fatal("Could not update datebase", ex);
						}
					}
					else if (Registry.InstallDir.TrimEnd('\\', '/') == ConfigHelpers.GetInstallDir().TrimEnd('\\', '/'))
					{
						// be very paranoid not to start a scheduler in robomgmt.
						// don't start scheduler if secondary process and there is configured agent portion
						// we need a better way to detect that the scheduler is present and operational.
						// Yes is it safe for robomgmt and robosystem to schedule even if not started?
						try
						{
							// Reached only when no scheduler was supplied and the registered
							// install directory equals the one ConfigHelpers reports, compared
							// after trimming trailing slashes; a failure leaves
							// DataConfig.s_scheduler null.
							DataConfig.s_scheduler = CreateProxiedScheduler();
						}
						catch (Exception ex)
						{
							log.Warn("Could not create proxied scheduler", ex);
						}
					}
				}
			}
		}
		/// <summary>
		/// Called from the constructor after the new tables exist. For 3.8 and 3.9, group settings
		/// are imported before the jobs are converted through this store's Scheduler.
		/// </summary>
		public void UpdateDB(int major,int minor)
		{
			// Only 3.8 to 3.11 are accepted. 3.10 and 3.11 need no data import, and every other
			// version throws.
			if (major == 3)
			{
				if (minor == 10 || minor == 11)
                {
                    // no update needed
                    return;
                }
				else if (minor == 8 || minor == 9)
				{
					log.Info("Importing Settings from previous version");

					/* Import the settings */
					Import39xGroupSettings();

					log.Info("Importing Jobs from previous scheduler");
					/* Import all the jobs */
					Convert39xJobsTo311(Scheduler);
					return;
				}
			}
			throw new System.NotImplementedException(string.Format("data import from {0}.{1} not implemented", major, minor));
		}
		// perform any format changes from the original Robo-FTP 3.9
		private void Convert310JobsTo311(Dictionary<IJobDetail, ISet<ITrigger>>.KeyCollection jobdetails)
		{
			// For each job key, the old ini is found by group and name, three text renames are
			// applied, and the result overwrites FWINIDir\group\name.ini; jobs without an old file
			// are skipped.
			foreach (Quartz.IJobDetail jobDetail in jobdetails)
			{
				string file = FindPrevPreferredFile("WorkFlow\\ini\\" + jobDetail.Key.Group + "\\" + jobDetail.Key.Name + ".ini");

				if (file != null)
				{
					using (StreamReader source = new StreamReader(file))
					{
						string xml = source.ReadToEnd();

						// String.Replace changes every occurrence in the file, e.g. max_age
						// anywhere in the text becomes newer_than.
						xml = xml.Replace("min_age", "older_than");
						xml = xml.Replace("max_age", "newer_than");

						xml = xml.Replace("location=", "path=");

						string iniFile = Path.Combine(Registry.FWINIDir, jobDetail.Key.Group, jobDetail.Key.Name) + ".ini";
						using (StreamWriter sw = new StreamWriter(iniFile, false))
						{
							sw.Write(xml);
						}
					}

				}
			}

        }

		/// <summary>
		/// Runs each query as its own command on the caller's already open connection; an exception
		/// from one query is discarded and the next still runs, so the caller gets no sign of which
		/// statements failed.
		/// </summary>
		public static void RunBatch(DbConnection connection, string[] queries)
		{
			foreach (string query in queries)
			{
				using (DbCommand command = connection.CreateCommand())
				{
					command.CommandText = query;
					try { command.ExecuteNonQuery(); }
					catch (Exception) { }
				}
			}
		}

		/// <summary>
		/// Replaces the Default row and adds the groups copied from the table named prefix plus
		/// JOB_GROUPS, then strips from each other group the settings equal to the new Default
		/// values; the prefix goes into the SQL text as given.
		/// </summary>
		private void ImportQuartzGroupSettings(string prefix)
		{
			ExecNonQuery(string.Format("DELETE FROM ROBO311_JOB_GROUPS WHERE job_group = 'Default'"));
			ExecNonQuery(string.Format("INSERT INTO ROBO311_JOB_GROUPS (job_group, prune_old_data, email_from, email_to, message_subject, message_body, attach_log_files) SELECT job_group, prune_old_data, email_from, email_to, message_subject, message_body, attach_log_files FROM {0}JOB_GROUPS", prefix));

			DbCommand command;

			// Pruning runs while this reader is open, each prune using its own query; the reader's
			// connection is closed explicitly once the loop ends.
			using (DbDataReader records = ExecQuery("Select job_group from ROBO311_JOB_GROUPS where job_group != 'Default'", out command))
			{
				foreach (DbDataRecord record in records)
				{
					PruneDefaultsGroupSettings(record.GetString(0));
				}
			}
			// Close the connection after reading
			command.Connection.Close();
		}

		public void WriteMessage(string strName, string strMessage, string strStatus)
		{
			if (strStatus == "bad")
				logger.ErrorFormat("{0}: {1}", strName, strMessage);
			else
				logger.InfoFormat("{0}: {1}", strName, strMessage);

			const string strSql = @"INSERT into ROBO311_dashboard (service, message, status) values ( @p1, @p2, @p3 )";

			ExecNonQuery(strSql, strName, strMessage, strStatus);
		}

		public void WriteMessage(int run, string strName, string strMessage, string strStatus)
		{
			if (strStatus == "bad")
				logger.ErrorFormat("{0}({2}): {1}", strName, strMessage, run);
			else
				logger.InfoFormat("{0}({2}): {1}", strName, strMessage, run);
			// If the insert with the run column fails for any reason, the same message is written
			// without the run number, so the row is still recorded.
			try
			{
				const string strSql = @"INSERT into ROBO311_dashboard (run, service, message, status) values (@p1, @p2, @p3, @p4 )";
				ExecNonQuery(strSql, run, strName, strMessage, strStatus);
			}
			catch 
			{
				const string strSqlOld = @"INSERT into ROBO311_dashboard (service, message, status) values (@p1, @p2, @p3 )";
				ExecNonQuery(strSqlOld, strName, strMessage, strStatus);
			}
		}
		private string lookupScheduleConditionMapping(string scheduleCondition)
		{
			if (scheduleCondition.Equals("@yearly"))
				return "0 0 0 1 1 ?";
			if (scheduleCondition.Equals("@monthly"))
				return "0 0 0 1 * ?";
			if (scheduleCondition.Equals("@weekly"))
				return "0 0 0 ? * 1";
			if (scheduleCondition.Equals("@daily"))
				return "0 0 0 * * ?";
			else if (scheduleCondition.Equals("@hourly"))
				return "0 0 * * * ?";
			else if (scheduleCondition.Equals("@every2hours"))
				return "0 0 0/2 * * ?";
			else if (scheduleCondition.Equals("@every4hours"))
				return "0 0 0/4 * * ?";
			else if (scheduleCondition.Equals("@every6hours"))
				return "0 0 0/6 * * ?";
			else if (scheduleCondition.Equals("@every8hours"))
				return "0 0 0/8 * * ?";
			else if (scheduleCondition.Equals("@twicedaily"))
				return "0 0 0/12 * * ?";
			else if (scheduleCondition.Equals("@onhalfhour"))
				return "0 30 * * * ?";
			else if (scheduleCondition.Equals("@everyhalfhour"))
				return "0 0,30 * * * ?";
			else if (scheduleCondition.Equals("@every15min"))
				return "0 0/15 * * * ?";
			else if (scheduleCondition.Equals("@every5min"))
				return "0 0/5 * * * ?";

			return "";
		}
		private void Convert39xJobsTo311(IScheduler scheduler)
		{
			// Scheduler Used to be .NET, Now it is Quartz Java based...

			/*
			m     Minutes (0 - 59)
			h     Hours (0 - 23)
			dom   Days of month (1 - 31)
			mon   Months (1 - 12)
			dow   Days of week (0 - 6) (Sunday=0 or 7)
			*/
			DbCommand command;
			// Reads non-deleted jobs in ID order; a null Tag becomes the Default group, so each
			// job's key is its name within its tag.
			using (DbDataReader records = ExecQuery("SELECT Name, COALESCE(Tag, 'Default'), Schedule FROM [job] WHERE DELETED = 0 ORDER BY ID;", out command))
			{
				while (records.Read())
				{
					IJobDetail jobDetail = null;

					string JobDetailInfo_Name = records[0].ToString();
					string JobDetailInfo_Group = records[1].ToString();
					// Splits on spaces and tabs with empty parts removed, so "30  2 * * 1" still
					// yields five fields; only exactly five fields are treated as a classic cron
					// line.
					string[] jobSchedule = records[2].ToString().Trim().Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
					string quartzSchedule = "0 * * * * ?";      // Every Minute
					string uistateSchedule = records[2].ToString().Trim().ToLower();
					bool createDummy = false;

					if (jobSchedule.Length == 5)
					{
						// A single digit 0-6 in the day-of-week field is shifted up by one to
						// Quartz's 1-7 numbering, in which Sunday is 1; multi-character values
						// such as 1-5 are left as they are.
						if (jobSchedule[4].Length == 1 && '0' <= jobSchedule[4][0] && jobSchedule[4][0] <= '6')
						{
							// .net has the days first in it was (0-6)
							jobSchedule[4] = jobSchedule[4].Replace(jobSchedule[4][0], (char)(jobSchedule[4][0] + 1));
						}

						// What if we have both conditions?? fucked OR!!!
						if (jobSchedule[4].Contains("*"))
							jobSchedule[4] = "?";
						else if (jobSchedule[2].Contains("*"))
							jobSchedule[2] = "?";

						// Quartz accepts only one of day-of-month and day-of-week, so a *
						// day-of-week becomes ? first, otherwise a * day-of-month does. Example:
						// 30 2 * * 1 gives day-of-week 2, day-of-month ?, and the result 0 30 2 ?
						// * 2.
						quartzSchedule = string.Format("0 {0} {1} {2} {3} {4}", jobSchedule[0], jobSchedule[1], jobSchedule[2], jobSchedule[3], jobSchedule[4]);
						log.WarnFormat("{0}: oldCron: {1}, newCron: {2}", JobDetailInfo_Name, records[2], quartzSchedule);
					}
					else if (uistateSchedule.Length > 0 && uistateSchedule[0] == '@')
					{
						// Schedules starting with @ after trimming and lowercasing go through the
						// shortcut table; anything else that is not five fields is logged as
						// invalid and gets a dummy trigger.
						string newSchedule = lookupScheduleConditionMapping(uistateSchedule);
						if (newSchedule.Length > 0)
							quartzSchedule = newSchedule;
						else
							createDummy = true;
					}
					else
					{
						log.WarnFormat("{0}: {1} is not a valid cron schedule", JobDetailInfo_Name, records[2]);
						createDummy = true;
					}

					// Pause it on creation
					log.InfoFormat("Importing previous version Job {0}:{1} with schedule {2}", JobDetailInfo_Name, JobDetailInfo_Group, quartzSchedule);

					try
					{
						JobKey jobKey = new JobKey(JobDetailInfo_Name, JobDetailInfo_Group);
						// StoreDurably keeps the job stored even without an active trigger, and
						// RequestRecovery asks Quartz to re-execute it if the scheduler stops
						// during a run.
						jobDetail = JobBuilder.Create<FrameWorkJob>().RequestRecovery().StoreDurably().WithIdentity(jobKey).Build();

						if (createDummy == true)
						{
							// Dummy are created when we cannot parse the schedule
							log.WarnFormat("Schedule for {0} could not be correctly parsed, creating dummy", quartzSchedule);

							// The dummy trigger has a every-minute schedule under the name dummy_
							// plus the job name, starts five minutes out, ignores misfires and is
							// paused right after scheduling, so it does not fire until someone
							// resumes it.
							ICronTrigger trigger = (ICronTrigger)TriggerBuilder.Create()
								  .WithIdentity("dummy_" + jobKey.Name, jobKey.Group)
								  .WithDescription(Thread.CurrentPrincipal.Identity.Name)
								  .WithCronSchedule("0 * * * * ? ", x => x.WithMisfireHandlingInstructionDoNothing())
								  .StartAt(DateTimeOffset.Now.AddMinutes(5))
								  .Build();

							// Add the trigger and job to the scheduler
							scheduler.ScheduleJob(jobDetail, new HashSet<ITrigger>(new ITrigger[] { trigger }), true).GetAwaiter().GetResult();
							// ScheduleJob with replace set to true overwrites an existing job and
							// trigger with the same keys, so rerunning the import does not fail on
							// duplicates.
							scheduler.PauseTrigger(trigger.Key).GetAwaiter().GetResult();
						}
						else
						{
							try
							{
								// An expression Quartz rejects throws here while the trigger is
								// built, before anything is scheduled, and the catch below stores
								// the job with a dummy trigger instead.
								ICronTrigger trigger = (ICronTrigger)TriggerBuilder.Create()
								  .WithIdentity("cron_" + jobKey.Name, jobKey.Group)
								  .WithDescription(Thread.CurrentPrincipal.Identity.Name)
								  .WithCronSchedule(quartzSchedule)
								  .StartAt(DateTimeOffset.Now.AddMinutes(5))
								  .Build();

								// The uistate entry holds a serialized JobScheduleCron of the
								// converted expression for the job's settings.
								jobDetail.JobDataMap.Put("uistate", new JobScheduleCron(false, quartzSchedule).Serialize());

								// Add the trigger and job to the scheduler
								scheduler.ScheduleJob(jobDetail, new HashSet<ITrigger>(new ITrigger[] { trigger }), true).GetAwaiter().GetResult();
								scheduler.PauseTrigger(trigger.Key).GetAwaiter().GetResult();
							}
							catch (Exception e)
							{
								log.WarnFormat("Could not import schedule {0}, creating dummy", e, quartzSchedule);
								ICronTrigger trigger = (ICronTrigger)TriggerBuilder.Create()
								  .WithIdentity("dummy_" + jobKey.Name, jobKey.Group)
								  .WithDescription(Thread.CurrentPrincipal.Identity.Name)
								  .WithCronSchedule("0 * * * * ? ", x => x.WithMisfireHandlingInstructionDoNothing())
								  .StartAt(DateTimeOffset.Now.AddMinutes(5))
								  .Build();

								// Add the trigger and job to the scheduler
								scheduler.ScheduleJob(jobDetail, new HashSet<ITrigger>(new ITrigger[] { trigger }), true).GetAwaiter().GetResult();
								scheduler.PauseTrigger(trigger.Key).GetAwaiter().GetResult();
							}
						}

						// Convert simple workflow
						string file = FindPrevPreferredFile("WorkFlow\\ini\\" + JobDetailInfo_Name + ".ini");

						if (file != null)
						{
							using (StreamReader source = new StreamReader(file))
							{
								string xml = source.ReadToEnd();

								xml = xml.Replace("min_age", "older_than");
								xml = xml.Replace("max_age", "newer_than");

								xml = xml.Replace("location=", "path=");

								string iniFile = Path.Combine(Registry.FWINIDir, JobDetailInfo_Group, JobDetailInfo_Name) + ".ini";
								using (StreamWriter sw = new StreamWriter(iniFile, false))
								{
									sw.Write(xml);
								}
							}

						}
					}
					catch (Exception ex)
					{
						// A failure for one job is logged and the loop moves on to the next
						// record.
						log.Error("Error importing previous version job", ex);
					}
				}
			}
		}

		/// <summary>
		/// Keeps in a group's row only the settings that differ from the Default row: for
		/// prune_old_data, attach_log_files, email_to, message_body and message_subject the query
		/// yields null when the group's value equals Default's and the group's value otherwise, and
		/// each column is then updated with that result; email_from is not compared. Example:
		/// Default and group both at -12 months sets the group's prune_old_data to null.
		/// </summary>
		public void PruneDefaultsGroupSettings(string groupname)
		{
			if (groupname == "Default")
				return;

			DbCommand command = null;
			// With no Default row the query returns nothing and the group is left unchanged; when
			// the group has no row, the left join still returns the Default row and the updates
			// match nothing.
			using (DbDataReader records = ExecQuery("select CASE WHEN g2.prune_old_data = g1.prune_old_data then null else g2.prune_old_data END as prune_old_data, \r\n       case when g2.attach_log_files = g1.attach_log_files then null else g2.attach_log_files END as attach_log_files,\r\n\t   case when g2.email_to = g1.email_to then null else g2.email_to end as email_to,\r\n\t   case when g2.message_body = g1.message_body then null else g2.message_body end as message_body,\r\n\t   case when g2.message_subject = g1.message_subject then null else g2.message_subject end as message_subject FROM ROBO311_JOB_GROUPS g1 left outer join ROBO311_JOB_GROUPS g2 ON g1.job_group = 'Default' and g2.job_group = @p1 where g1.job_group = 'Default' and (g2.job_group = @p1 or g2.job_group is null);", out command, groupname))
			{
				// Import to the 3.11 tables
				if (records.Read())
				{
					for (int i = 0; i < records.FieldCount; i++)
					{
						// Column names come from the query's own aliases, so the SET clause can
						// only name those five columns, and the values go in as parameters.
						string SQLQuery = string.Format("UPDATE ROBO311_JOB_GROUPS SET {0} = @p1 WHERE job_group = @p2", records.GetName(i));
						ExecNonQuery(SQLQuery, records.GetValue(i), groupname);
					}
				}
			}

			// Close the connection after reading
			command.Connection.Close();
		}

		/// <summary>
		/// Any error is logged, not rethrown. With a group_settings table, its rows replace the
		/// Default row and are pruned against it, then each distinct job tag missing from
		/// group_settings is added with all settings null.
		/// </summary>
		private void Import39xGroupSettings()
		{
			try
			{
				// Transfer the Group Settings
				if (TableExists("group_settings", true))
				{
					ExecNonQuery("DELETE FROM ROBO311_JOB_GROUPS WHERE job_group = 'Default'");
					ExecNonQuery("INSERT INTO ROBO311_JOB_GROUPS (job_group, prune_old_data, email_from, email_to, message_subject, message_body, attach_log_files) SELECT job_group, prune_old_data, email_from, email_to, message_subject, message_body, attach_log_files FROM group_settings");

					DbCommand command;

					using (DbDataReader records = ExecQuery("Select job_group from ROBO311_JOB_GROUPS where job_group != 'Default'", out command))
					{
						foreach (DbDataRecord record in records)
						{
							PruneDefaultsGroupSettings(record.GetString(0));
						}
					}
					// Close the connection after reading
					command.Connection.Close();

					ExecNonQuery(@"INSERT INTO ROBO311_JOB_GROUPS (job_group, prune_old_data, email_from, email_to, message_subject, message_body, attach_log_files) SELECT distinct(tag), null, null, null, null, null, null FROM job WHERE	tag is not null and tag not in (select job_group from group_settings)");
				}
				else
				{

					// Without a group_settings table, each distinct non-default tag of a live job
					// becomes a group row, and the Default row's settings are read one by one from
					// the previous version's admin configuration and trimmed.
					RoboConfigManager<RoboRegConfig> reg39x = new RoboConfigManager<RoboRegConfig>("Robo-FTP 3.9", ConfigScope.admin, ensureVistaOrLater: false);

                    // Insert the job groups
					const string groupInsert = @"INSERT INTO ROBO311_JOB_GROUPS (job_group) values ( @p1 );";
					DbCommand command;

					using (DbDataReader records = ExecQuery("Select distinct(Tag) from [job] WHERE DELETED = 0 AND Tag IS NOT NULL AND Tag != 'Default'", out command))
					{
						foreach (DbDataRecord record in records)
						{
							ExecNonQuery(groupInsert, records[0]);
						}
					}
					// Close the connection after reading
					command.Connection.Close();

					// Default Settings are transfered
					string setting = "";

					setting = reg39x.ReadPassword("", "wf_max_age", "-12 months").Trim();
					ExecNonQuery("UPDATE ROBO311_JOB_GROUPS SET prune_old_data = @p1 WHERE job_group = 'Default'", setting);

					setting = reg39x.ReadPassword("", "wf_email_from", "").Trim();
					ExecNonQuery("UPDATE ROBO311_JOB_GROUPS SET email_from = @p1 WHERE job_group = 'Default'", setting);

					setting = reg39x.ReadPassword("", "wf_email_to", "").Trim();
					ExecNonQuery("UPDATE ROBO311_JOB_GROUPS SET email_to = @p1 WHERE job_group = 'Default'", setting);

					setting = reg39x.ReadPassword("", "wf_email_subject", "'%job_name & \" failed at \" & %step_name'").Trim();
					ExecNonQuery("UPDATE ROBO311_JOB_GROUPS SET message_subject = @p1 WHERE job_group = 'Default'", setting);

					setting = reg39x.ReadPassword("", "wf_email_body", "'%job_name & \" failed at \" & %step_name & %crlf & %error_string &  %crlf & %job_details'").Trim();
					ExecNonQuery("UPDATE ROBO311_JOB_GROUPS SET message_body = @p1 WHERE job_group = 'Default'", setting);

					setting = reg39x.ReadPassword("", "wf_email_attach_file", "True").Trim();
					// Only the first character counts, without regard to case: True or t sets
					// attach_log_files to 1, and any other value such as False sets 0.
					if (setting.ToLower()[0] == 't')
						ExecNonQuery(string.Format("UPDATE ROBO311_JOB_GROUPS SET attach_log_files = 1 WHERE job_group = 'Default'"));
					else
						ExecNonQuery(string.Format("UPDATE ROBO311_JOB_GROUPS SET attach_log_files = 0 WHERE job_group = 'Default'"));
				}
			}
			catch (Exception ex)
			{
				log.Error("Importing previous version group settings", ex);
			}
		}

		/// <summary>
		/// As an iterator, the SELECT runs when enumeration starts and the command is disposed when
		/// enumeration ends or the enumerator is disposed, so the connection must stay open for the
		/// whole loop.
		/// </summary>
		internal IEnumerable<DbDataRecord> GetImportGroups(DbConnection conn, string prefix)
		{
			using (DbCommand select = conn.CreateCommand())
			{
				select.CommandText = "SELECT * FROM " + prefix + "JOB_GROUPS";
				foreach (DbDataRecord record in select.ExecuteReader())
				{
					yield return record;
				}
			}
		}

		// only allows the string array that holds the credentials
		private sealed class StringArrayBinder : SerializationBinder
		{
			/// <summary>
			/// Resolves only string[]; any other type name in the stream throws
			/// SerializationException, so deserializing credentials yields only a string array.
			/// </summary>
			public override Type BindToType(string assemblyName, string typeName)
			{
				if (typeName == typeof(string[]).FullName)
					return typeof(string[]);
				throw new SerializationException("Unexpected type in credentials: " + typeName);
			}
		}

		/// <summary>
		/// Normalizes a stored credential blob to encrypted form. It first reads the bytes as an
		/// unencrypted serialized string[] of three items and, if that works, encrypts the original
		/// bytes; otherwise it decrypts, checks the result the same way and re-encrypts the
		/// decrypted bytes. Null or empty input and blobs that pass neither check become
		/// SqlBinary.Null, with warnings logged.
		/// </summary>
		private SqlBinary ImportCredentials(SqlBinary credentials)
		{
			if (credentials.IsNull || credentials.Length == 0)
				return SqlBinary.Null;
			try
			{
				BinaryFormatter bFormat = new BinaryFormatter();
				bFormat.Binder = new StringArrayBinder();
				// we assume they are unencrypted due to conversion from Robo-FTP 3.9, we re-encrypt and return
				string[] value = (string[])bFormat.Deserialize(new MemoryStream(credentials.Value));
				// 3.9 credentials are object [] of length 3
				if (value.Length != 3)
					throw new InvalidDataException("found invalid unencrypted credentials of length " + value.Length);

				return new SqlBinary(ConfigHelpers.EnCryptBlob(credentials.Value));
			}
			catch (Exception ex)
			{
				// can not deserialize or doesn't contain 3 strings
				LogManager.GetLogger<Group>().Warn("Could not deserialize credentials", ex);
				try
				{
					// maybe encrypted?
					BinaryFormatter bFormat = new BinaryFormatter();
					bFormat.Binder = new StringArrayBinder();
					byte[] decrypted = ConfigHelpers.DeCryptBlob(credentials.Value);
					// 3.9 credentials are object [] of length 3
					string[] value = (string[])bFormat.Deserialize(new MemoryStream(decrypted));
					if (value.Length != 3)
						throw new InvalidDataException("found invalid encrypted credentials of length " + value.Length);

					return new SqlBinary(ConfigHelpers.EnCryptBlob(decrypted));

				}
				catch (Exception ex2)
				{
					LogManager.GetLogger<Group>().Warn("Could not decrypt credentials", ex2);
					return SqlBinary.Null;
				}
			}
		}
		/// <summary>
		/// With decrypt false the stored bytes pass through unchanged; with decrypt true they are
		/// decrypted and returned only if they deserialize to three strings, else DBNull with a
		/// warning. Null or empty input gives DBNull either way.
		/// </summary>
		private object ExportCredentials(SqlBinary credentials, bool decrypt)
		{
			if (credentials.IsNull || credentials.Length == 0)
				return DBNull.Value;
			if (decrypt)
			{
				try
				{
					BinaryFormatter bFormat = new BinaryFormatter();
					bFormat.Binder = new StringArrayBinder();
					byte[] decrypted = ConfigHelpers.DeCryptBlob(credentials.Value);
					// 3.9 credentials are object [] of length 3
					string[] value = (string[])bFormat.Deserialize(new MemoryStream(decrypted));
					if (value.Length != 3)
						throw new InvalidDataException("found invalid encrypted credentials of length " + value.Length);

					return decrypted;

				}
				catch (Exception ex2)
				{
					LogManager.GetLogger<Group>().Warn("Could not decrypt credentials", ex2);
					return DBNull.Value;
				}
			}
			else
				return credentials.Value;
		}

		/// <summary>
		/// These helpers turn a database null into the null form the caller binds, DBNull.Value,
		/// SqlBoolean.Null or SqlBinary.Null, and look columns up by name so column order in the
		/// source does not matter.
		/// </summary>
		private static object GetFieldString(DbDataRecord record, string name)
		{
			int ordinal = record.GetOrdinal(name);
			if (record.IsDBNull(ordinal))
				return DBNull.Value;
			else
				return record.GetString(ordinal);
		}
		private static SqlBoolean GetFieldBool(DbDataRecord record, string name)
		{
			int ordinal = record.GetOrdinal(name);
			if (record.IsDBNull(ordinal))
				return SqlBoolean.Null;
			else
				return new SqlBoolean(record.GetBoolean(ordinal));
		}
		private static SqlBinary GetFieldBytes(DbDataRecord record, string name)
		{
			int ordinal = record.GetOrdinal(name);
			if (record.IsDBNull(ordinal))
				return SqlBinary.Null;
			else
				return new SqlBinary((byte[])record.GetValue(ordinal));
		}

		/// <summary>
		/// Copies every row of prefix plus JOB_GROUPS from another database, opened through the
		/// given provider invariant name, into this store's ROBO311_JOB_GROUPS; the source
		/// connection stays open while the lazy GetImportGroups loop runs.
		/// </summary>
		internal void ImportGroups(string provider, string connstr, string prefix)
		{
			DbProviderFactory factory = DbProviderFactories.GetFactory(provider);
			using (DbConnection conn = factory.CreateConnection())
			{
				conn.ConnectionString = connstr;
				conn.Open();

				string insertQuery = "INSERT into ROBO311_JOB_GROUPS (prune_old_data, email_from, email_to, message_subject, message_body, attach_log_files, pager_to, pager_body, credentials, job_group) VALUES ( @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10)";
				string updateQuery = "UPDATE ROBO311_JOB_GROUPS SET prune_old_data = @p1, email_from = @p2, email_to = @p3, message_subject = @p4, message_body = @p5, attach_log_files = @p6, pager_to = @p7, pager_body = @p8, credentials = @p9 WHERE job_group = @p10";
				object[] queryParams;
				foreach (DbDataRecord record in GetImportGroups(conn, prefix))
				{
					// Values are ordered to match both statements, with job_group last as @p10, so
					// one array serves the insert and the update's WHERE clause.
					queryParams = new object[] 
					{
						GetFieldString(record, "prune_old_data"),
						GetFieldString(record, "email_from"),
						GetFieldString(record, "email_to"),
						GetFieldString(record, "message_subject"),
						GetFieldString(record, "message_body"),
						GetFieldBool(record, "attach_log_files"),
						GetFieldString(record, "pager_to"),
						GetFieldString(record, "pager_body"),
						ImportCredentials(GetFieldBytes(record, "credentials")),
						GetFieldString(record, "job_group")
					};
					try
					{
						// An insert that fails for any reason, such as an existing group of that
						// name, is logged at info level and retried as an update of that group's
						// row.
						ExecOnceNonQuery(insertQuery, queryParams);
					}
					catch (Exception ex)
					{
						logger.Info("Could not insert group " + queryParams[9], ex);
						ExecOnceNonQuery(updateQuery, queryParams);
					}
				}
			}
		}

		/// <summary>
		/// Writes every ROBO311_JOB_GROUPS row of this store into the same table in another
		/// database, decrypting credentials first when decrypt is true.
		/// </summary>
		internal void ExportGroups(DbProviderFactory factory, string connstr, bool decrypt)
		{
			using (DbConnection conn = factory.CreateConnection())
			{
				conn.ConnectionString = connstr;
				conn.Open();
				using (DbCommand insertCommand = conn.CreateCommand())
				{
					// without the job_group variable we could use named parameters
					insertCommand.CommandText = "INSERT into ROBO311_JOB_GROUPS  (job_group, prune_old_data, email_from, email_to, message_subject, message_body, attach_log_files, pager_to, pager_body, credentials) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9)";
					// Ten parameters @p0 to @p9 are created once and reused for every row; all are
					// strings except @p6, a boolean, and @p9, binary, matching the column order of
					// the insert.
					for (int ordinal = 0; ordinal < 10; ordinal++)
					{
						insertCommand.Parameters.Add(insertCommand.CreateParameter());
						insertCommand.Parameters[ordinal].ParameterName = "@p" + ordinal;
						insertCommand.Parameters[ordinal].DbType = DbType.String;
					}
					insertCommand.Parameters[6].DbType = DbType.Boolean;
					insertCommand.Parameters[9].DbType = DbType.Binary;
					DbCommand select;
					using (DbDataReader records = ExecQuery("SELECT * FROM ROBO311_JOB_GROUPS", out select))
					{
						try
						{
							foreach (DbDataRecord record in records)
							{
								insertCommand.Parameters[0].Value = GetFieldString(record, "job_group");
								insertCommand.Parameters[1].Value = GetFieldString(record, "prune_old_data");
								insertCommand.Parameters[2].Value = GetFieldString(record, "email_from");
								insertCommand.Parameters[3].Value = GetFieldString(record, "email_to");
								insertCommand.Parameters[4].Value = GetFieldString(record, "message_subject");
								insertCommand.Parameters[5].Value = GetFieldString(record, "message_body");
								SqlBoolean attachLogFiles = GetFieldBool(record, "attach_log_files");
								// The SqlBoolean is unwrapped to a plain bool, or to DBNull when
								// null, before it is assigned to the boolean parameter.
								if (attachLogFiles.IsNull)
									insertCommand.Parameters[6].Value = DBNull.Value;
								else
									insertCommand.Parameters[6].Value = attachLogFiles.Value;
								insertCommand.Parameters[7].Value = GetFieldString(record, "pager_to");
								insertCommand.Parameters[8].Value = GetFieldString(record, "pager_body");
								insertCommand.Parameters[9].Value = ExportCredentials(GetFieldBytes(record, "credentials"), decrypt);

								insertCommand.ExecuteNonQuery();
							}
						}
						finally
						{
							// The finally closes the source reader's connection even when an
							// insert throws; the exception still propagates.
							select.Connection.Close();
						}
					}
					// this is odd, but needed, so
					// update old job classes to use put the rebranded name into jobdetails
					insertCommand.CommandText = "UPDATE ROBO311_JOB_DETAILS SET JOB_CLASS_NAME = 'RoboLibrary.Schedule.FrameWorkJob, RoboLibrary' WHERE JOB_CLASS_NAME LIKE 'RoboLibrary.Schedule.FrameWorkJob, %'";
					// Runs against the target database: any JOB_CLASS_NAME of FrameWorkJob or
					// RoboJob with any assembly part after the comma is rewritten to the
					// RoboLibrary assembly, e.g. RoboLibrary.Schedule.RoboJob, Old.Assembly
					// becomes RoboLibrary.Schedule.RoboJob, RoboLibrary.
					insertCommand.ExecuteNonQuery();
					insertCommand.CommandText = "UPDATE ROBO311_JOB_DETAILS SET JOB_CLASS_NAME = 'RoboLibrary.Schedule.RoboJob, RoboLibrary' WHERE JOB_CLASS_NAME LIKE 'RoboLibrary.Schedule.RoboJob, %'";
					insertCommand.ExecuteNonQuery();
				}
			}
		}
	}

	#endregion
}
