using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Data.SqlServerCe;
using System.IO;
using Common.Logging;
using Quartz;
using Quartz.Impl;
using RoboLibrary.Schedule;

namespace RoboLibrary
{
    /// <summary>
    /// Where the scheduler's data lives, read from the settings file of the scheduler program
    /// (&lt;InstallDir&gt;\&lt;exeName&gt;.config, appSettings quartz.dataSource.default.provider and
    /// .connectionString), and the one scheduler this process works with.
    /// </summary>
    public class DataConfig
    {
        private ILog logger = LogManager.GetLogger<DataConfig>();

        /// <summary>
        /// The scheduler of this process: the one the scheduler service runs, or a proxy to it.
        /// </summary>
        public static IScheduler s_scheduler;

        protected Configuration config;
        private string exeName;

        static DataConfig()
        {
            GC.KeepAlive(SqlCeProviderFactory.Instance);
        }

        public DataConfig(IConfigManager reg, string exeName)
        {
            Registry = reg;
            this.exeName = exeName;
            Refresh();
        }

        public IConfigManager Registry { get; private set; }

        public string InstallDir
        {
            get { return Registry.InstallDir; }
        }

        /// <summary>
        /// The folder |DataDirectory| stands for in connection strings.
        /// </summary>
        public string DataDir { get; private set; }

        /// <summary>
        /// The ADO.NET provider's invariant name.
        /// </summary>
        public string ProviderName { get; private set; }

        public string ConnectionString { get; private set; }

        public string GroupDomain { get; private set; }

        public IScheduler Scheduler
        {
            get { return s_scheduler; }
        }

        /// <summary>
        /// Reads the settings file again.
        /// </summary>
        public void Refresh()
        {
            ExeConfigurationFileMap map = new ExeConfigurationFileMap();
            map.ExeConfigFilename = Path.Combine(InstallDir, exeName + ".config");
            config = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
            logger.DebugFormat("Scheduler settings from {0}", config.FilePath);

            DataDir = Registry.GetSystemFilePath("", "");
            string provider = Setting("quartz.dataSource.default.provider", "SqlServerCe-400");
            if (provider.Contains("Oracle"))
            {
                ProviderName = "Oracle.ManagedDataAccess.Client";
            }
            else if (provider.StartsWith("SqlServerCe"))
            {
                ProviderName = "System.Data.SqlServerCe.4.0";
            }
            else if (provider.StartsWith("SqlServer"))
            {
                ProviderName = "System.Data.SqlClient";
            }
            else
            {
                ProviderName = provider;
            }
            ConnectionString = Setting("quartz.dataSource.default.connectionString",
                "Data Source=\"|DataDirectory|SchedulerService.sdf\"");
            GroupDomain = Setting("group_domain", Environment.MachineName);
        }

        /// <summary>
        /// A scheduler that reaches the scheduler service through .NET remoting, at the port and
        /// name its exporter settings give.
        /// </summary>
        public IScheduler CreateProxiedScheduler()
        {
            NameValueCollection properties = new NameValueCollection();
            properties["quartz.scheduler.instanceName"] = DataStore.SchedulerInstance;
            properties["quartz.scheduler.proxy"] = "true";
            properties["quartz.scheduler.proxy.type"] = typeof(RoboSchedulerProxyFactory).AssemblyQualifiedName;
            properties["quartz.scheduler.proxy.address"] = string.Format("tcp://localhost:{0}/{1}",
                Setting("quartz.scheduler.exporter.port", "555"),
                Setting("quartz.scheduler.exporter.bindName", "QuartzScheduler"));
            properties["quartz.scheduler.proxy.secured"] = Setting("quartz.scheduler.exporter.secured", "false");
            properties["quartz.scheduler.proxy.impersonate"] = Setting("quartz.scheduler.exporter.impersonate", "false");
            return new StdSchedulerFactory(properties).GetScheduler().GetAwaiter().GetResult();
        }

        private string Setting(string key, string fallback)
        {
            KeyValueConfigurationElement element = config.AppSettings.Settings[key];
            return element == null ? fallback : element.Value;
        }
    }
}
