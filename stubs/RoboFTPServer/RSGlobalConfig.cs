// Stands in for the FTP server service's RSGlobalConfig, the root of its configuration API: a new
// instance reads the servers from the configuration file (ConfigStore.cs) in the install folder.
// The stand-in carries no licence, so IsLicensed is always false.
using System.ServiceProcess;

namespace RoboFTPServer
{
    public class RSGlobalConfig
    {
        private readonly RSServerCollection m_Servers;

        public RSGlobalConfig()
        {
            m_Servers = ConfigStore.Load();
        }

        public RSServerCollection Servers
        {
            get { return m_Servers; }
        }

        public string InstallDir
        {
            get { return ServiceTable.InstallDir; }
        }

        public bool IsLicensed
        {
            get { return false; }
        }

        public string Version
        {
            get { return typeof(RSGlobalConfig).Assembly.GetName().Version.ToString(3); }
        }

        public void SaveConfig()
        {
            ConfigStore.SaveAll(m_Servers);
        }
    }
}
