/*
 * Builds Quartz scheduler configurations and uses them to copy jobs and triggers between scheduler
 * databases, such as exporting a live scheduler into a fresh SQL Server Compact file. QuartzConfig
 * reads the service's config file, falling back to fixed settings, and SandboxQuartzConfig strips
 * its remote-exporter keys so a scheduler can run inside this process. GetDBScheduler turns that
 * config into one aimed at an arbitrary database under a uniquely named data source.
 * GetSchedulerData reads every job with its triggers into a dictionary, and PutSchedulerData
 * writes such a dictionary into another scheduler with triggers paused; the DB wrappers open and
 * dispose a scheduler around those steps.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Data;
using System.Data.Common;
using System.Data.SqlServerCe;
using System.Configuration;
using System.IO;
using Common.Logging;
using Quartz;
using Quartz.Impl;
using Quartz.Impl.AdoJobStore;
using Quartz.Impl.AdoJobStore.Common;
using System.Threading;
using Quartz.Impl.Triggers;
using Quartz.Impl.Matchers;
using Quartz.Util;


namespace RoboLibrary.Schedule
{
    /// <summary>
    /// Exports scheduler state to new data store (for use with upgrade) and runs local scheduler in process
    /// </summary>
    public static class ImportExport
    {
        /// <summary>
        /// Source of the numeric suffix for each GetDBScheduler data source name; only changed
        /// through Interlocked.
        /// </summary>
        static int _counter;

        /// <summary>
        /// Registers SQL Server Compact 4.0 with Quartz's provider table under "SqlServerCe-400"
        /// before any member of the class runs, so the fallback config and the Ce branch of
        /// GetDBScheduler can name that provider.
        /// </summary>
        static ImportExport()
        {
            DbMetadata sqlCe = new DbMetadata
            {
                ProductName = "Microsoft SQL Server Compact 4.0",
                ConnectionType = typeof(SqlCeConnection),
                CommandType = typeof(SqlCeCommand),
                ParameterType = SqlCeProviderFactory.Instance.CreateParameter().GetType(),
                ParameterDbType = typeof(DbType),
                ParameterDbTypePropertyName = "DbType",
                ParameterNamePrefix = "@",
                ExceptionType = typeof(DbException),
                UseParameterNamePrefixInParameterCollection = true,
                BindByName = true,
                DbBinaryTypeName = "Binary"
            };
            sqlCe.Init();
            DbProvider.RegisterDbMetadata("SqlServerCe-400", sqlCe);
        }

        /// <summary>
        /// indicates the default scheduler config
        /// </summary>
        public static NameValueCollection QuartzConfig
        {
            get
            {
                NameValueCollection nvc;
                try
                {
                    // Reads the scheduler service's own config file from the install directory,
                    // not the config of the current process.
                    Configuration config = ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap { ExeConfigFilename = Path.Combine(ConfigHelpers.GetInstallDir(), "SchedulerService.exe.config") }, ConfigurationUserLevel.None);
                    // Copies the quartz section into a new collection, so each call returns one
                    // the caller can change freely.
                    nvc = new NameValueCollection(config.GetSection("quartz").Convert<NameValueCollection>());

                    // convert appsettings values
                    foreach (string key in config.AppSettings.Settings.AllKeys)
                        if (key.StartsWith("quartz"))
                        {
                            // if providerName is Oracle, use OracleDelegate
                            if (key == "quartz.dataSource.default.provider")
                            {
                                // The provider value picks the driver delegate: any name
                                // containing "Oracle" gets OracleDelegate, exactly "SqlServer"
                                // gets SqlServerDelegate, anything else the generic
                                // StdAdoDelegate.
                                if (config.AppSettings.Settings[key].Value.Contains("Oracle"))
                                    nvc["quartz.jobStore.driverDelegateType"] = @"Quartz.Impl.AdoJobStore.OracleDelegate, Quartz";
                                else if (config.AppSettings.Settings[key].Value == "SqlServer")
                                    nvc["quartz.jobStore.driverDelegateType"] = @"Quartz.Impl.AdoJobStore.SqlServerDelegate, Quartz";
                                else
                                    nvc["quartz.jobStore.driverDelegateType"] = @"Quartz.Impl.AdoJobStore.StdAdoDelegate, Quartz";
                            }
                            
                            // appSettings values override keys of the same name from the quartz
                            // section.
                            nvc[key] = config.AppSettings.Settings[key].Value;
                        }

                    // The exporter type is always set to RoboSchedulerExporter, whatever the file
                    // says.
                    nvc["quartz.scheduler.exporter.type"] = typeof(RoboSchedulerExporter).AssemblyQualifiedName;

                }
                catch
                {
                    // configuration failed. Default to manual config settings

                    nvc = new NameValueCollection();

                    // Any failure opening or reading the file lands here; these fixed settings use
                    // a SQL Server Compact file in DataDirectory with the ROBO311_ table prefix
                    // and one worker thread.
                    nvc["quartz.scheduler.instanceId"] = "RoboScheduler0311";
                    nvc["quartz.scheduler.instanceName"] = "RoboScheduler0311";
                    nvc["quartz.scheduler.instanceId"] = "RoboScheduler0311";
                    nvc["quartz.scheduler.instanceName"] = "RoboScheduler0311";
                    nvc["quartz.threadPool.type"] = @"Quartz.Simpl.SimpleThreadPool, Quartz";
                    nvc["quartz.threadPool.threadCount"] = "1";
                    nvc["quartz.threadPool.threadPriority"] = "Normal";
                    nvc["quartz.jobStore.type"] = @"Quartz.Impl.AdoJobStore.JobStoreTX, Quartz";
                    nvc["quartz.jobStore.useProperties"] = "false";
                    nvc["quartz.jobStore.dataSource"] = "default";
                    nvc["quartz.jobStore.tablePrefix"] = "ROBO311_";
                    nvc["quartz.jobStore.driverDelegateType"] = @"Quartz.Impl.AdoJobStore.SqlServerDelegate, Quartz";
                    nvc["quartz.jobStore.lockHandler.type"] = @"Quartz.Impl.AdoJobStore.UpdateLockRowSemaphore, Quartz";
                    nvc["quartz.dataSource.default.connectionString"] = "Data source = \"|DataDirectory|SchedulerService.sdf\"";
                    // Names the provider registered by the static constructor.
                    nvc["quartz.dataSource.default.provider"] = "SqlServerCe-400";
                    nvc["quartz.serializer.type"] = "binary";
                    nvc["quartz.scheduler.exporter.type"] = "RoboLibrary.Schedule.RoboSchedulerExporter, RoboLibrary";
                    nvc["quartz.scheduler.exporter.port"] = "555";
                    nvc["quartz.scheduler.exporter.rejectRemoteRequests"] = "true";
                }

                return nvc;
            }
        }

        /// <summary>
        /// As Quartz Scheduler but without the exporter code
        /// </summary>
        public static NameValueCollection SandboxQuartzConfig
        {
            get
            {
                // remove remote interface settings for sandbox
                NameValueCollection nvc = QuartzConfig;
                // QuartzConfig returns a new collection each time, so removing keys here does not
                // affect other callers; removing a key that is absent does nothing.
                nvc.Remove("quartz.scheduler.exporter.type");
                nvc.Remove("quartz.scheduler.exporter.port");
                nvc.Remove("quartz.scheduler.exporter.bindName");
                nvc.Remove("quartz.scheduler.exporter.channelType");
                nvc.Remove("quartz.scheduler.exporter.channelName");
                nvc.Remove("quartz.scheduler.exporter.secured");
                nvc.Remove("quartz.scheduler.exporter.impersonate");
                nvc.Remove("quartz.scheduler.exporter.rejectRemoteRequests");

                return nvc;
            }
        }

        /// <summary>
        /// A sandbox scheduler over the store's database, for when the scheduler service can't be
        /// reached. The repository's scheduler of the same name, such as the proxy that failed to
        /// reach it, is dropped first, so the factory makes a new one.
        /// </summary>
        public static StdScheduler OpenSandbox()
        {
            SchedulerRepository.Instance.Remove(DataStore.SchedulerInstance);
            // The as cast gives null if the factory returns a scheduler of another type.
            return new StdSchedulerFactory(SandboxQuartzConfig).GetScheduler().GetAwaiter().GetResult() as StdScheduler;
        }

        static int GetCounter()
        {
            // Atomic, so concurrent callers get distinct values, starting at 1.
            return Interlocked.Increment(ref _counter);
        }

        /// <summary>
        /// gets the interface from App.config
        /// </summary>
        /// <returns></returns>
        public static IScheduler GetMyScheduler()
        {
            try
            {
                // is this scheduler loaded in this library?
                return ScheduleStore.Store.Scheduler ?? throw new InvalidOperationException("No scheduler in this library");
            }
            catch
            {
                // no scheduler remote interface has been activated, so get one for now and stuff in a local scheduler 
                StdSchedulerFactory factory = new StdSchedulerFactory(SandboxQuartzConfig);
                // Quartz's factory returns a scheduler already registered under the configured
                // instance name, so repeated fallbacks can reuse one sandbox scheduler instead of
                // starting another.
                return factory.GetScheduler().GetAwaiter().GetResult();
            }
        }

        /// <summary>
        /// Loads a remote scheduler in the same thread as local calls
        /// </summary>
        /// <param name="instance">instanceName required to equal instanceId</param>
        /// <param name="prefix">tableprefix to use for quartz for data lookup</param>
        /// <param name="connectionString"></param>
        /// <param name="providerName">indicates the database vendor adapter to user</param>
        /// <returns></returns>
        public static IScheduler GetDBScheduler(string instance, string prefix,
            string connectionString, string providerName)
        {
            // no scheduler remote interface has been activated, so get one for now and stuff in a local scheduler 
            NameValueCollection nvc = SandboxQuartzConfig;

            // A fresh suffix per call gives each scheduler its own data source name, e.g. the
            // third call uses importexport_3, so settings from earlier calls do not collide.
            int ctr = GetCounter();

            // Instance id and name are both set to the caller's instance, the name under which the
            // factory registers the scheduler.
            nvc["quartz.scheduler.instanceId"] = instance;
            nvc["quartz.scheduler.instanceName"] = instance;
            nvc["quartz.threadPool.type"] = @"Quartz.Simpl.SimpleThreadPool, Quartz";
            nvc["quartz.threadPool.threadCount"] = "1";
            nvc["quartz.threadPool.threadPriority"] = "Normal";
            nvc["quartz.jobStore.type"] = @"Quartz.Impl.AdoJobStore.JobStoreTX, Quartz";
            nvc["quartz.jobStore.dataSource"] = "importexport_" + ctr.ToString();
            nvc["quartz.jobStore.tablePrefix"] = prefix;
            nvc["quartz.jobStore.lockHandler.type"] = @"Quartz.Impl.AdoJobStore.UpdateLockRowSemaphore, Quartz";

            string defaultPrefix = "quartz.dataSource.default.";
            string sandboxPrefix = string.Format("quartz.dataSource.importexport_{0}.",ctr);

            // The target connection string is set on the new data source before the loop, which
            // then drops the default one instead of copying it.
            nvc[sandboxPrefix + "connectionString"] = connectionString;

            // AllKeys is a snapshot array, so keys can be removed and added inside the loop; every
            // other default data source setting moves to the new prefix, e.g.
            // quartz.dataSource.default.provider becomes
            // quartz.dataSource.importexport_3.provider.
            foreach (string key in nvc.AllKeys)
            {
                if (key == defaultPrefix + "connectionString")
                {
                    nvc.Remove(key);
                    continue;
                }

                if (key.StartsWith(defaultPrefix))
                {   
                    string newkey = key.Replace(defaultPrefix,sandboxPrefix);
                    nvc.Set(newkey, nvc.Get(key));
                    nvc.Remove(key);
                }
            }

            // Order matters: "Ce" is tested first, so System.Data.SqlServerCe.4.0 gets the Compact
            // provider, System.Data.SqlClient gets SqlServer, names containing Oracle get the
            // managed ODP provider, and any other name throws before a scheduler is built.
            if (providerName.Contains("Ce"))
            {
                nvc[sandboxPrefix + "provider"] = "SqlServerCe-400";
                nvc["quartz.jobStore.driverDelegateType"] = @"Quartz.Impl.AdoJobStore.SqlServerDelegate, Quartz";
            }
            else if (providerName.Contains("SqlClient"))
            {
                nvc[sandboxPrefix + "provider"] = "SqlServer";
                nvc["quartz.jobStore.driverDelegateType"] = @"Quartz.Impl.AdoJobStore.SqlServerDelegate, Quartz";
            }
            else if (providerName.Contains("Oracle"))
            {
                nvc[sandboxPrefix + "provider"] = "OracleODPManaged";
                nvc["quartz.jobStore.driverDelegateType"] = @"Quartz.Impl.AdoJobStore.OracleDelegate, Quartz";
            }
            else
                throw new NotImplementedException(string.Format("Provider {0} not implemented", providerName));

            // note: this will fail if JobSerializeOption=1 for any job
            StdSchedulerFactory factory = new StdSchedulerFactory(nvc);
            // Blocks on the asynchronous Quartz call, since this method is synchronous.
            IScheduler nscheduler = factory.GetScheduler().GetAwaiter().GetResult();
            if (nscheduler == null)
                throw new ConfigurationErrorsException(string.Format("Could not load scheduler with prefix {0} from {1} using {2}",prefix,connectionString,providerName));

            return nscheduler;
        }

        /// <summary>
        /// inserton source data into a new scheduler
        /// </summary>
        /// <param name="strInstallDir">the config install directory</param>
        /// <param name="instance">the instance name to use (must match id)</param>
        /// <param name="prefix">quartz table prefix to use</param>
        /// <param name="connectionString">the database connection to use</param>
        /// <param name="providerName">the provider name</param>
        /// <param name="jobsAndTriggers">the jobs and triggers to export</param>
        public static void PutDBSchedulerData(string strInstallDir, string instance, string prefix,
            string connectionString, string providerName, 
            Dictionary<IJobDetail, ISet<ITrigger>> jobsAndTriggers)
        {
            // An empty dictionary opens no scheduler at all.
            if (jobsAndTriggers.Count > 0) { 
                IScheduler nscheduler = GetDBScheduler(instance, prefix, connectionString, providerName);

                try { 
                    // The install directory is the text replaced in each job's script, with the
                    // placeholder |InstallDir| as its replacement.
                    PutSchedulerData(strInstallDir, "|InstallDir|", jobsAndTriggers, nscheduler);
                }
                finally
                {
                    // Disposed in finally so the database scheduler is released even when writing
                    // a job fails.
                    if (nscheduler is Quartz.Impl.StdScheduler)
                        (nscheduler as Quartz.Impl.StdScheduler).Dispose();
                }
            }
        }


        /// <summary>
        /// Load Scheduler Data into new scheduler, with changes to instance
        /// </summary>
        /// <param name="oldinst">instance name of old scheduler</param>
        /// <param name="newinst">instance name of new scheduler</param>
        /// <param name="jobsAndTriggers">jobs containing data to put</param>
        /// <param name="nscheduler">the target scheduler</param>
        public static void PutSchedulerData(string oldinst, string newinst,
            Dictionary<IJobDetail, ISet<ITrigger>> jobsAndTriggers, IScheduler nscheduler)
        {
            foreach (KeyValuePair<IJobDetail, ISet<ITrigger>> pair in jobsAndTriggers)
            {
                IJobDetail job = pair.Key;
                ISet<ITrigger> triggers = pair.Value;

                // string.Replace is ordinal and case-sensitive, so only exact occurrences of
                // oldinst in the script entry change, every one of them.
                if (job.JobDataMap.Contains("script"))
                    job.JobDataMap["script"] = ((string)job.JobDataMap["script"]).Replace(oldinst, newinst);

                // replace is true, so a job or trigger whose key already exists in the target is
                // overwritten instead of causing an error.
                nscheduler.ScheduleJob(job, triggers.ToList(), true).GetAwaiter().GetResult();

                // now that it's added, pause the triggers for this job
                foreach (ITrigger tr in nscheduler.GetTriggersOfJob(job.Key).GetAwaiter().GetResult())
                    nscheduler.PauseTrigger(tr.Key).GetAwaiter().GetResult();
            }
        }

        /// <summary>
        /// open a scheduler from a provided prefix and connection string
        /// </summary>
        /// <param name="instance"></param>
        /// <param name="prefix"></param>
        /// <param name="connectionString"></param>
        /// <param name="providerName"></param>
        /// <returns></returns>
        public static Dictionary<IJobDetail,ISet<ITrigger>> GetDBSchedulerData(string instance, string prefix, 
            string connectionString, string providerName)
        {
            if (prefix == "ROBO310_")
            {
                //hack to update database on the fly from 25 to 26
                DbProviderFactory fact = DbProviderFactories.GetFactory(providerName);
                // The update batch runs on its own connection, closed by the using block before
                // the scheduler opens the same database.
                using (DbConnection dbconn = fact.CreateConnection())
                {
                    dbconn.ConnectionString = connectionString;
                    dbconn.Open();

                    // Query text is looked up by provider name, so the batch matches the database
                    // vendor.
                    SQLLookup sqlLookup = SQLLookupFactory.Load(providerName);

                    ScheduleStore.RunBatch(dbconn, sqlLookup.Get(SQLLookupQ.UPDATE_QUARTZ25TO26));
                }
            }

            IScheduler source = GetDBScheduler(instance, prefix, connectionString, providerName);

            try
            {
                return GetSchedulerData(source);
            }
            finally
            {
                // Runs after the result is computed, and also when reading fails, so the temporary
                // scheduler is always disposed.
                if (source is Quartz.Impl.StdScheduler)
                    (source as Quartz.Impl.StdScheduler).Dispose();
            }
        }

        /// <summary>
        /// get all job details with associated triggers, for temporary cleanup or for exporting a scheduler to another
        /// </summary>
        /// <param name="oscheduler">the scheduler to query data</param>
        /// <returns>job and trigger details</returns>
        public static Dictionary<IJobDetail, ISet<ITrigger>> GetSchedulerData(IScheduler oscheduler)
        {
            Dictionary<IJobDetail, ISet<ITrigger>> jobsAndTriggers
                = new Dictionary<IJobDetail, ISet<ITrigger>>();

            // Walks every job group and collects each job once with all its triggers, kept in a
            // HashSet per job.
            foreach (string jobGroupName in oscheduler.GetJobGroupNames().GetAwaiter().GetResult())
            {
                // GroupContains matches every group whose name contains jobGroupName, not only
                // that group, so jobs can be met more than once: with groups Reports and Reports2,
                // the pass for Reports also returns Reports2's jobs.
                GroupMatcher<JobKey> jmatcher = GroupMatcher<JobKey>.GroupContains(jobGroupName);
                
                foreach (JobKey jkey in oscheduler.GetJobKeys(jmatcher).GetAwaiter().GetResult())
                {
                    {
                        IJobDetail job = oscheduler.GetJobDetail(jkey).GetAwaiter().GetResult();

                        // A job already collected is logged and skipped, keeping the triggers
                        // gathered on its first visit.
                        if (jobsAndTriggers.ContainsKey(job))
                        {
                            try
                            {
                                // First compares by reference, so it finds nothing when the
                                // dictionary matched an equal but distinct object; the resulting
                                // exception is caught and the shorter message is logged.
                                IJobDetail prev = jobsAndTriggers.Where(pair => pair.Key == job).Select(pair => pair.Key).First();

                                LogManager.GetLogger("ImportExport").WarnFormat("unexpected duplicate: job {0} from {1} already in collection with {2}", job.Key, jkey, prev.Key);
                            }
                            catch
                            {
                                LogManager.GetLogger("ImportExport").WarnFormat("unexpected duplicate: job {0} from {1} already in collection", job.Key, jkey);
                            }
                        }
                        else
                        {
                            jobsAndTriggers.Add(job, new HashSet<ITrigger>());

                            foreach (ITrigger tr in oscheduler.GetTriggersOfJob(jkey).GetAwaiter().GetResult())
                            {
                                jobsAndTriggers[job].Add(tr);
                            }
                        }
                    }
                }
            }

            return jobsAndTriggers;
        }

        /// <summary>
        /// Runs the queries in order on one reused command; an exception from any query stops the
        /// rest.
        /// </summary>
        static void ExecNonQueryBatch(DbConnection connection, params string[] queries)
        {
            using (DbCommand dbc = connection.CreateCommand())
            {
                foreach (string q in queries)
                {
                    dbc.CommandText = q;
                    dbc.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Copies every job and trigger of source, plus the job group rows, into a new Compact
        /// database file at tempsdf and returns the keys of the copied jobs.
        /// </summary>
        public static JobKey[] ExportSchedulerToDB(IScheduler source, string strInstallDir, string instance, string tempsdf, bool decrypt)
        {
            // create the db
            if (File.Exists(tempsdf))
                File.Delete(tempsdf);

            string scdbconn = "Data Source=" + tempsdf;
            string scdbprovider = "System.Data.SqlServerCe.4.0";

            // OpenOrCreateDB receives the AppDomain's DataDirectory setting, which the as cast
            // turns into null when it is unset or not a string.
            DbProviderFactory fact = DataStore.OpenOrCreateDB(scdbprovider, scdbconn,
                AppDomain.CurrentDomain.GetData("DataDirectory") as string);

            using (DbConnection dbconn = fact.CreateConnection())
            {
                dbconn.ConnectionString = scdbconn;
                dbconn.Open();

                SQLLookup sqlLookup = SQLLookupFactory.Load(scdbprovider);

                // Creates the Quartz 2.6 tables first, then the scheduler and version tables; the
                // job group table is emptied so ExportGroups at the end writes into an empty
                // table.
                ExecNonQueryBatch(dbconn, sqlLookup.Get(SQLLookupQ.CREATE_QUARTZ26));
                ExecNonQueryBatch(dbconn, sqlLookup.Get(SQLLookupQ.CREATE_SCHEDULER311));
                ExecNonQueryBatch(dbconn, sqlLookup.Get(SQLLookupQ.CREATE_DBVERS));
                ExecNonQueryBatch(dbconn, "DELETE FROM ROBO311_JOB_GROUPS");
            }

            Dictionary<IJobDetail, ISet<ITrigger>> jobsAndTriggers = GetSchedulerData(source);

            // Jobs are written with the ROBO311_ prefix through a temporary scheduler, with their
            // triggers paused and install directory paths in scripts replaced by |InstallDir|.
            PutDBSchedulerData(strInstallDir, instance, "ROBO311_", scdbconn, scdbprovider, jobsAndTriggers);

            // The set keeps each job key once, even if two job detail objects share a key.
            System.Collections.Generic.HashSet<JobKey> removed = new System.Collections.Generic.HashSet<JobKey>();
            foreach (IJobDetail key in jobsAndTriggers.Keys)
                removed.Add(key.Key);

            // The store copies the group rows into the new file over the same provider factory and
            // connection string; decrypt is handed on as given.
            ScheduleStore.Store.ExportGroups(fact,scdbconn, decrypt);

            return removed.ToArray();
        }
    }
}
