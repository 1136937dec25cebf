/*
 * Represents one execution of a Quartz job as a row in ROBO311_RUN and keeps that row in step with
 * the fields in memory. The constructor that takes a job context decides whether the firing is a
 * retry, a recovery or a new run, and writes the row to match. It then stores the row id under
 * "runid" in the trigger's job data map and in the merged map. Runs read back from rows go through
 * Factory and the store's m_Runs cache, so each id maps to one object until Dispose removes it.
 * Setters write the column first and then the field, and reject changes that don't fit how far the
 * run has got.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Quartz;

namespace RoboLibrary.Schedule
{
    public class Run
    {
		private Common.Logging.ILog log = Common.Logging.LogManager.GetLogger<Run>();

		private int m_nID;
		private string m_strScheduler;
		private string m_strDescription;
		private string m_strScript;
        private string m_strArguments;
        private string m_strTag;
		/// <summary>
		/// A default DateTime in any of these means the time is unset. The setters' guards and
		/// Refresh both depend on that.
		/// </summary>
		private DateTime m_Due;
		private DateTime m_Started;
		private DateTime m_Ended;
		private int m_nResult;
		private int m_nProcID;

		private ScheduleStore m_Store;
		private DateTime m_stamp;
        private TriggerKey m_TriggerKey;
        private JobKey m_JobKey;

        public int ID { get { return m_nID; } }
		/// <summary>
		/// Each read blocks on the scheduler's async lookup, using the job key captured when this
		/// run was built.
		/// </summary>
		public IJobDetail Job { get { return m_Store.Scheduler.GetJobDetail(m_JobKey).GetAwaiter().GetResult(); } }
		public string TriggerName { get { return m_TriggerKey.Name; } }
		public string TriggerGroup { get { return m_TriggerKey.Group; } }
		/// <summary>
		/// A new value is accepted only while Started is unset. An equal value causes no database
		/// write. The column is updated before the field, so if Update throws, the field keeps its
		/// old value.
		/// </summary>
		public string Scheduler { get { return m_strScheduler; } set { lock(this) {
			if ( m_strScheduler != value )
			{
				if ( m_Started == new DateTime() )
				{
					m_Store.Update<Run>(m_nID, "SCHED_NAME", value);
					m_strScheduler = value;
				}
				else
				{
					throw new InvalidOperationException("Field cannot be changed at this time");
				}
			}
		} } }
        public string Name { get { return m_JobKey.Name; } }
        public string Group { get { return m_JobKey.Group; } }
        /// <summary>
        /// This setter and those through Due follow the same pattern as Scheduler: take the lock,
        /// skip equal values, and refuse once Started is set.
        /// </summary>
        public string Description { get { return m_strDescription; } set { lock(this) {
			if ( m_strDescription != value )
			{
				if ( m_Started == new DateTime() )
				{
					m_Store.Update<Run>(m_nID, "Description", value);
					m_strDescription = value;
				}
				else
				{
					throw new InvalidOperationException("Field cannot be changed at this time");
				}
			}
		} } }
        public string Script { get { return m_strScript; } set { lock(this) {
            if (m_strScript != value)
            {
                if (m_Started == new DateTime())
                {
                    m_Store.Update<Run>(m_nID, "Script", value);
                    m_strScript = value;
                }
                else
                {
                    throw new InvalidOperationException("Field cannot be changed at this time");
                }
            }
        } } }
        public string Arguments { get { return m_strArguments; } set { lock (this) {
            if (m_strArguments != value)
            {
                if (m_Started == new DateTime())
                {
                    m_Store.Update<Run>(m_nID, "Arguments", value);
                    m_strArguments = value;
                }
                else
                {
                    throw new InvalidOperationException("Field cannot be changed at this time");
                }
            }
        } } }
		public string Tag { get { return m_strTag; } set { lock(this) {
			if ( m_strTag != value )
			{
				if ( m_Started == new DateTime() )
				{
					m_Store.Update<Run>(m_nID, "Tag", value);
					m_strTag = value;
				}
				else
				{
					throw new InvalidOperationException("Field cannot be changed at this time");
				}
			}
		} } }
		public DateTime Due { get { return m_Due; } set { lock(this) {
			if ( m_Due != value )
			{
				if ( m_Started == new DateTime() )
				{
					m_Store.Update<Run>(m_nID, "Due", value);
					m_Due = value;
				}
				else
				{
					throw new InvalidOperationException("Field cannot be changed at this time");
				}
			}
		} } }
		/// <summary>
		/// A new value is accepted while the run is unstarted or after Ended is set, but never
		/// while it is started and not yet ended. Setting a finished run back to the default
		/// DateTime marks it unstarted, which makes the other setters editable again.
		/// </summary>
		public DateTime Started { get { return m_Started; } set { lock(this) {
			if ( m_Started != value )
			{
				if ( m_Started == new DateTime() || m_Ended != new DateTime() )
				{
					m_Store.Update<Run>(m_nID, "Started", value);
					m_Started = value;
				}
				else
				{
					throw new InvalidOperationException("Field cannot be changed at this time");
				}
			}
		} } }
		/// <summary>
		/// Needs a start time first. After that, the end time can be changed again or cleared back
		/// to the default.
		/// </summary>
		public DateTime Ended { get { return m_Ended; } set { lock(this) {
			if ( m_Ended != value )
			{
				if ( m_Started != new DateTime() )
				{
					m_Store.Update<Run>(m_nID, "Ended", value);
					m_Ended = value;
				}
				else
				{
					throw new InvalidOperationException("Field cannot be changed at this time");
				}
			}
		} } }
		/// <summary>
		/// The getter rereads the column on every call and overwrites m_stamp. NULL becomes
		/// DateTime.MinValue, which is the same value as the unset marker. The setter has no
		/// lifecycle check.
		/// </summary>
		public DateTime stamp { get {
			object vstamp = m_Store.ExecScalar("SELECT stamp FROM ROBO311_RUN WHERE id = @p1",
				m_nID);
			if ( vstamp == System.DBNull.Value )
				m_stamp = DateTime.MinValue;
			else
				m_stamp = (DateTime)vstamp;
			return m_stamp;
		} set { lock(this) {
			if ( m_stamp != value )
			{
				m_Store.Update<Run>(m_nID, "stamp", value);
				m_stamp = value;
			}
		} } }
		/// <summary>
		/// Accepted only after Ended is set, so a result can be recorded only for a finished run.
		/// </summary>
		public int Result { get { return m_nResult; } set { lock(this) {
			if ( m_nResult != value )
			{
				if ( m_Ended != new DateTime() )
				{
					m_Store.Update<Run>(m_nID, "Result", value);
					m_nResult = value;
				}
				else
				{
					throw new InvalidOperationException("Result may not be changed at this time");
				}
			}
		} } }
		/// <summary>
		/// Needs a start time. Unlike Description and the others, it can still be changed after the
		/// run has ended.
		/// </summary>
		public int ProcID { get { return m_nProcID; } set { lock(this) {
			if ( m_nProcID != value )
			{
				if ( m_Started != new DateTime() )
				{
					m_Store.Update<Run>(m_nID, "ProcID", value);
					m_nProcID = value;
				}
				else
				{
					throw new InvalidOperationException("ProcID may not be changed at this time");
				}
			}
		} } }

		/// <summary>
		/// Fields shared by every path are filled first. Then one of three branches picks the row:
		/// a runid already on the trigger means a retry of that row, Recovering means Quartz is
		/// replaying an interrupted firing, and anything else inserts a new row.
		/// </summary>
		public Run(ScheduleStore store, Quartz.IJobExecutionContext context)
		{
            IJobDetail jd = context.JobDetail;

			m_Store = store;
            m_strTag = context.Trigger.Description;
            m_TriggerKey = context.Trigger.Key;
			m_JobKey = jd.Key;
			m_strDescription = jd.Description;
            m_strScript = jd.JobDataMap["script"] as string;
            // Arguments are joined from the keys %1 to %9 in order, each followed by a space
            // except %9. Missing keys are skipped without leaving a gap, so %1 = "a" and %3 = "b"
            // give "a b ".
            m_strArguments = "";

            if (jd.JobDataMap.ContainsKey("%1"))
                m_strArguments += jd.JobDataMap["%1"].ToString() + " ";

            if (jd.JobDataMap.ContainsKey("%2"))
                m_strArguments += jd.JobDataMap["%2"].ToString() + " ";

            if (jd.JobDataMap.ContainsKey("%3"))
                m_strArguments += jd.JobDataMap["%3"].ToString() + " ";

            if (jd.JobDataMap.ContainsKey("%4"))
                m_strArguments += jd.JobDataMap["%4"].ToString() + " ";

            if (jd.JobDataMap.ContainsKey("%5"))
                m_strArguments += jd.JobDataMap["%5"].ToString() + " ";

            if (jd.JobDataMap.ContainsKey("%6"))
                m_strArguments += jd.JobDataMap["%6"].ToString() + " ";

            if (jd.JobDataMap.ContainsKey("%7"))
                m_strArguments += jd.JobDataMap["%7"].ToString() + " ";

            if (jd.JobDataMap.ContainsKey("%8"))
                m_strArguments += jd.JobDataMap["%8"].ToString() + " ";

            if (jd.JobDataMap.ContainsKey("%9"))
                m_strArguments += jd.JobDataMap["%9"].ToString();

            // create run record

			if ( context.ScheduledFireTimeUtc.HasValue )
				m_Due = context.ScheduledFireTimeUtc.Value.DateTime;
			else
				m_Due = new DateTime();
			// Due, set above, is the clock reading of the UTC fire time without its offset.
			// m_Started uses the local clock, while the started column written below uses the
			// database's own time, so the two can differ.
			m_Started = DateTime.Now;
			m_Ended = new DateTime();
			m_stamp = m_Started;
			m_nResult = 0;
			m_nProcID = 0;
            // The provider's timestamp expression is placed directly in the SQL text, so the
            // database fills in the time itself.
            SQLLookup lookup = SQLLookupFactory.Load(m_Store.ProviderName);
            string now = lookup.GetFirst(SQLLookupQ.TIMESTAMP_FUNCTION);

			// Retry path: the existing row is reopened with the current trigger key and tag. A
			// trigger with no description gets the tag "Retrying". The merged map must hold the
			// same id, or the constructor throws.
			if ( context.Trigger.JobDataMap.Contains("runid") )
			{
                if (context.Trigger.Description == null)
                    m_strTag = "Retrying";
				m_nID = Convert.ToInt32(context.Trigger.JobDataMap["runid"].ToString());
                m_Store.ExecNonQuery("UPDATE ROBO311_RUN SET TRIGGER_NAME = @p1, TRIGGER_GROUP = @p2, Tag = @p3, ended = null, started = " + now + ", result = 0 WHERE id = @p4",
                    m_TriggerKey.Name, m_TriggerKey.Group, m_strTag, m_nID);
				log.InfoFormat("Retrying run {0} for job {1}:{2}", m_nID, m_JobKey.Name, m_JobKey.Group);
				if ( context.MergedJobDataMap.ContainsKey("runid") )
				{
					if ( context.MergedJobDataMap["runid"].ToString() != m_nID.ToString() )
						throw new Exception(string.Format("Retry run id {0} != {1}", m_nID, context.MergedJobDataMap["runid"]));
				}
				else
					context.MergedJobDataMap.Add("runid", m_nID.ToString());
			}
			else
			{
                // Find quartz scheduler name
                m_strScheduler = context.Scheduler.SchedulerName;
				// The lookup takes the most recently started row for this scheduler and the
				// recovered trigger that either never ended or has result 94, and reopens it.
				if ( context.Recovering )
				{
                    // if we are recovering, quartz generates a new trigger 
                    // name also, so the trigger name in the JobDataMap is wrong. So 
                    // we use the recovering trigger name instead.
                    m_TriggerKey = context.RecoveringTriggerKey;

                    // Find incomplete runid
                    IDataRecord record = store.GetRecord<Run>("WHERE SCHED_NAME = @p1 AND TRIGGER_NAME = @p2 AND TRIGGER_GROUP = @P3 AND (ENDED is NULL OR RESULT = 94) ORDER BY STARTED DESC",
                        m_strScheduler, m_TriggerKey.Name, m_TriggerKey.Group);
					// If no such row exists, both maps get -1 and the constructor returns early.
					// m_nID stays 0 and no row is written for this firing.
					if ( record == null )
					{
                        string strMessage = string.Format("Recovery could not find incomplete run for trigger {0}:{1} for job {2}:{3}",
                            m_TriggerKey.Name, m_TriggerKey.Group, m_JobKey.Name, m_JobKey.Group);
						log.Warn(strMessage);
                        context.Trigger.JobDataMap.Add("runid", (-1).ToString());
                        context.MergedJobDataMap.Add("runid", (-1).ToString());
                        return;
					}
					
					m_nID = Convert.ToInt32(record["ID"]);
					store.ExecNonQuery("UPDATE ROBO311_RUN SET ended = null, started = " + now + ", result = 0 WHERE id = @p1", m_nID);
                    // Rereads the row so Refresh sees the reset times, falling back to the earlier
                    // record if the read returns null. Refresh replaces the tag and times taken
                    // from the context, so Due is then set again from the fire time when one is
                    // known.
                    record = store.GetRecord<Run>("WHERE id = @p1", m_nID) ?? record;
                    Refresh(record);
					if ( context.ScheduledFireTimeUtc.HasValue )
						m_Due = context.ScheduledFireTimeUtc.Value.DateTime;

                    context.Trigger.JobDataMap.Add("runid", m_nID.ToString());
                    context.MergedJobDataMap.Add("runid", m_nID.ToString());
					log.InfoFormat("Restarting incomplete run {0} for job {1}:{2}", m_nID, m_JobKey.Name, m_JobKey.Group);
				}
				else
				{
                    // Mark any previous incomplete trigger runs as ended
                    store.ExecNonQuery("UPDATE ROBO311_RUN SET ENDED = " + now
						+ " WHERE SCHED_NAME = @p1 AND JOB_NAME = @p2 AND JOB_GROUP = @P3 AND ENDED is NULL",
						m_strScheduler, m_JobKey.Name, m_JobKey.Group);

					// Create run record
					m_nID = store.ExecInsert("INSERT INTO ROBO311_RUN (SCHED_NAME, TRIGGER_NAME, TRIGGER_GROUP, " 
						+ "JOB_NAME, JOB_GROUP, Tag, due, started) VALUES ( @p1, @p2, @p3, @p4, @p5, @p6, @p7, " + now + ")",
						"ROBO311_RUN", "ID",
                            store.Scheduler.SchedulerName, m_TriggerKey.Name, m_TriggerKey.Group,
						    m_JobKey.Name, m_JobKey.Group, m_strTag, m_Due);
					// Before the insert, rows of the same job in this scheduler with no end time
					// were closed using the database time. The id that ExecInsert returns for the
					// new row is then stored under runid in both maps.
					context.Trigger.JobDataMap.Add("runid", m_nID.ToString());
					log.InfoFormat("Executing new run {0} for job {1}:{2}", m_nID, m_JobKey.Name, m_JobKey.Group);
					context.MergedJobDataMap.Add("runid", m_nID.ToString());
				}
			}
		}

		/// <summary>
		/// Only Factory calls this, under the cache lock and after checking that the id is absent,
		/// so adding to m_Runs here does not meet an existing entry.
		/// </summary>
		private Run(ScheduleStore store, IDataRecord record)
		{
			m_Store = store;
			m_nID = Convert.ToInt32(record["ID"]);
			m_strScheduler = record["SCHED_NAME"] as string;
			m_JobKey = new JobKey(record["JOB_NAME"] as string, record["JOB_GROUP"] as string);
            m_TriggerKey = new TriggerKey(record["TRIGGER_NAME"] as string, record["TRIGGER_GROUP"] as string);
			Refresh(record);
			store.m_Runs.Add(m_nID, this);
		}

		/// <summary>
		/// Reloads only the changeable columns. The keys and scheduler name keep their values from
		/// construction. NULL becomes the default DateTime or 0, matching the unset markers the
		/// setters test.
		/// </summary>
		private void Refresh(IDataRecord record)
		{
			m_strTag = record["Tag"] as string;
			if ( record["due"] == System.DBNull.Value )
				m_Due = new DateTime();
			else
				m_Due = (DateTime)record["due"];
			if ( record["started"] == System.DBNull.Value )
				m_Started = new DateTime();
			else
				m_Started = (DateTime)record["started"];
			if ( record["ended"] == System.DBNull.Value )
				m_Ended = new DateTime();
			else
				m_Ended = (DateTime)record["ended"];
			if ( record["result"] == System.DBNull.Value )
				m_nResult = 0;
			else
				m_nResult = Convert.ToInt32(record["result"]);
			if ( record["ProcID"] == System.DBNull.Value )
				m_nProcID = 0;
			else
				m_nProcID = Convert.ToInt32(record["ProcID"]);
			if ( record["stamp"] == System.DBNull.Value )
				m_stamp = new DateTime();
			else
				m_stamp = (DateTime)record["stamp"];
		}

		/// <summary>
		/// Returns the cached run for the row's ID, refreshed from the row, or creates and caches a
		/// new one, so two reads of the same id share one object.
		/// </summary>
		public static Run Factory(ScheduleStore store, IDataRecord record)
		{
			Run rr;
			int runid = Convert.ToInt32(record["ID"]);
			lock(store.m_Runs)
			{
				if ( ! store.m_Runs.TryGetValue(runid, out rr) )
					rr = new Run(store, record);
				else
					rr.Refresh(record);
			}
			return rr;
		}

		/// <summary>
		/// The message passes through string.Format before it is stored, so any literal braces in
		/// it must be doubled.
		/// </summary>
		public void WriteMessage(string strStatus, string strMessage, params object[] parameters)
		{
			m_Store.WriteMessage(m_nID, m_JobKey.Name, string.Format(strMessage, parameters), strStatus);
		}

		/// <summary>
		/// Only drops the run from the store's cache and leaves the database row as it is. A later
		/// Factory call for the same id builds a new object.
		/// </summary>
		public void Dispose()
		{
			lock(m_Store.m_Runs)
			{
				m_Store.m_Runs.Remove(m_nID);
			}
		}

		/// <summary>
		/// Writes each column straight through the store, skipping the setters' lifecycle checks
		/// and lock. This returns even a finished run to the unstarted state, where its other
		/// fields can be edited again. Each column is written before its field.
		/// </summary>
		public void Reset(string tag)
		{
			m_Store.Update<Run>(m_nID, "ProcID", 0);
			m_nProcID = 0;
			m_Store.Update<Run>(m_nID, "Tag", tag);
			m_strTag = tag;
			m_Store.Update<Run>(m_nID, "Result", 0);
			m_nResult = 0;
			m_Store.Update<Run>(m_nID, "Ended", new DateTime());
			m_Ended = new DateTime();
			m_Store.Update<Run>(m_nID, "Started", new DateTime());
			m_Started = new DateTime();
			m_Store.Update<Run>(m_nID, "stamp", new DateTime());
			m_stamp = new DateTime();
		}
	}
}
