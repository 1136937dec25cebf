// Stands in for the FTP server service's RSServerConfig: the settings of one server (ports,
// listen address, banners, root folder, TLS certificate, SSH host keys, logging, host
// restrictions, ConfigSync role, event scripts) and its user accounts. SaveConfig writes this
// server into the configuration file (ConfigStore.cs); StartServer and StopServer record there
// whether it runs, and StartServer refuses while the service is not licensed. A key path must
// name an existing file; the certificate is named as the console's certificate store names it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace RoboFTPServer
{
    public class RSServerConfig : IRSServerConfig
    {
        private const int E_FILE_NOT_FOUND = unchecked((int)0x80070002);
        private const int E_ACCESSDENIED = unchecked((int)0x80070005);

        private static readonly Dictionary<string, string> Defaults = new Dictionary<string, string>
        {
            { "Name", "" }, { "BindAddress", "0.0.0.0" }, { "Banner", "" }, { "LogoutMsg", "Goodbye!" },
            { "RootDirectory", "" }, { "PasvIP", "" }, { "CertPath", "" }, { "CertPassword", "" },
            { "RSAKeyPath", "" }, { "DSAKeyPath", "" }, { "DisabledCommands", "" }, { "LogFilePath", "" },
            { "ConfigSyncSlaveID", "" }, { "FTPPort", "21" }, { "SSHPort", "22" }, { "HTTPPort", "0" },
            { "HTTPSPort", "0" }, { "ImplicitPort", "990" }, { "MaxConnections", "0" },
            { "PerUserConnections", "0" }, { "Timeout", "300" }, { "MinPasvPort", "0" },
            { "MaxPasvPort", "0" }, { "SecurityLevel", "0" }, { "RotatedLogFiles", "1" },
            { "LogFileMaxSize", "100" }, { "ConfigSyncBehavior", "0" }, { "RunServer", "false" },
            { "FTPRequireSSL", "false" }, { "LoginDisabled", "false" }, { "LogEvents", "false" },
            { "LogResolveIP", "false" }, { "ExtendedLogging", "false" },
            { "RestrictHostsBehavior", RestrictBehaviors.RestrictNone.ToString() },
            { "ServerEventScriptMode", ServerEvtScriptModes.SESModeNone.ToString() }
        };

        private readonly SettingBag m_Settings = new SettingBag(Defaults);
        private readonly RSStringCollection m_RestrictedHosts = new RSStringCollection();
        private readonly RSUserCollection m_Users = new RSUserCollection();
        private readonly EventScripts m_Events = new EventScripts();

        internal RSServerCollection Owner { get; set; }

        internal bool Running { get; set; }

        public string Name
        {
            get { return m_Settings.GetString("Name"); }
            set { m_Settings.Set("Name", value); }
        }

        public string BindAddress
        {
            get { return m_Settings.GetString("BindAddress"); }
            set { m_Settings.Set("BindAddress", value); }
        }

        public string Banner
        {
            get { return m_Settings.GetString("Banner"); }
            set { m_Settings.Set("Banner", value); }
        }

        public string LogoutMsg
        {
            get { return m_Settings.GetString("LogoutMsg"); }
            set { m_Settings.Set("LogoutMsg", value); }
        }

        public string RootDirectory
        {
            get { return m_Settings.GetString("RootDirectory"); }
            set { m_Settings.Set("RootDirectory", value); }
        }

        public string PasvIP
        {
            get { return m_Settings.GetString("PasvIP"); }
            set { m_Settings.Set("PasvIP", value); }
        }

        public string CertPath
        {
            get { return m_Settings.GetString("CertPath"); }
            set { m_Settings.Set("CertPath", value); }
        }

        public string CertPassword
        {
            get { return m_Settings.GetString("CertPassword"); }
            set { m_Settings.Set("CertPassword", value); }
        }

        public string RSAKeyPath
        {
            get { return m_Settings.GetString("RSAKeyPath"); }
            set { m_Settings.Set("RSAKeyPath", ExistingFile(value)); }
        }

        public string DSAKeyPath
        {
            get { return m_Settings.GetString("DSAKeyPath"); }
            set { m_Settings.Set("DSAKeyPath", ExistingFile(value)); }
        }

        public string DisabledCommands
        {
            get { return m_Settings.GetString("DisabledCommands"); }
            set { m_Settings.Set("DisabledCommands", value); }
        }

        public string LogFilePath
        {
            get { return m_Settings.GetString("LogFilePath"); }
            set { m_Settings.Set("LogFilePath", value); }
        }

        public string ConfigSyncSlaveID
        {
            get { return m_Settings.GetString("ConfigSyncSlaveID"); }
            set { m_Settings.Set("ConfigSyncSlaveID", value); }
        }

        public int FTPPort
        {
            get { return m_Settings.GetInt("FTPPort"); }
            set { m_Settings.Set("FTPPort", value); }
        }

        public int SSHPort
        {
            get { return m_Settings.GetInt("SSHPort"); }
            set { m_Settings.Set("SSHPort", value); }
        }

        public int HTTPPort
        {
            get { return m_Settings.GetInt("HTTPPort"); }
            set { m_Settings.Set("HTTPPort", value); }
        }

        public int HTTPSPort
        {
            get { return m_Settings.GetInt("HTTPSPort"); }
            set { m_Settings.Set("HTTPSPort", value); }
        }

        public int ImplicitPort
        {
            get { return m_Settings.GetInt("ImplicitPort"); }
            set { m_Settings.Set("ImplicitPort", value); }
        }

        public int MaxConnections
        {
            get { return m_Settings.GetInt("MaxConnections"); }
            set { m_Settings.Set("MaxConnections", value); }
        }

        public int PerUserConnections
        {
            get { return m_Settings.GetInt("PerUserConnections"); }
            set { m_Settings.Set("PerUserConnections", value); }
        }

        public int Timeout
        {
            get { return m_Settings.GetInt("Timeout"); }
            set { m_Settings.Set("Timeout", value); }
        }

        public int MinPasvPort
        {
            get { return m_Settings.GetInt("MinPasvPort"); }
            set { m_Settings.Set("MinPasvPort", value); }
        }

        public int MaxPasvPort
        {
            get { return m_Settings.GetInt("MaxPasvPort"); }
            set { m_Settings.Set("MaxPasvPort", value); }
        }

        public int SecurityLevel
        {
            get { return m_Settings.GetInt("SecurityLevel"); }
            set { m_Settings.Set("SecurityLevel", value); }
        }

        public int RotatedLogFiles
        {
            get { return m_Settings.GetInt("RotatedLogFiles"); }
            set { m_Settings.Set("RotatedLogFiles", value); }
        }

        public int LogFileMaxSize
        {
            get { return m_Settings.GetInt("LogFileMaxSize"); }
            set { m_Settings.Set("LogFileMaxSize", value); }
        }

        public int ConfigSyncBehavior
        {
            get { return m_Settings.GetInt("ConfigSyncBehavior"); }
            set { m_Settings.Set("ConfigSyncBehavior", value); }
        }

        public bool RunServer
        {
            get { return m_Settings.GetBool("RunServer"); }
            set { m_Settings.Set("RunServer", value); }
        }

        public bool FTPRequireSSL
        {
            get { return m_Settings.GetBool("FTPRequireSSL"); }
            set { m_Settings.Set("FTPRequireSSL", value); }
        }

        public bool LoginDisabled
        {
            get { return m_Settings.GetBool("LoginDisabled"); }
            set { m_Settings.Set("LoginDisabled", value); }
        }

        public bool LogEvents
        {
            get { return m_Settings.GetBool("LogEvents"); }
            set { m_Settings.Set("LogEvents", value); }
        }

        public bool LogResolveIP
        {
            get { return m_Settings.GetBool("LogResolveIP"); }
            set { m_Settings.Set("LogResolveIP", value); }
        }

        public bool ExtendedLogging
        {
            get { return m_Settings.GetBool("ExtendedLogging"); }
            set { m_Settings.Set("ExtendedLogging", value); }
        }

        public RestrictBehaviors RestrictHostsBehavior
        {
            get { return m_Settings.GetEnum<RestrictBehaviors>("RestrictHostsBehavior"); }
            set { m_Settings.Set("RestrictHostsBehavior", value); }
        }

        public ServerEvtScriptModes ServerEventScriptMode
        {
            get { return m_Settings.GetEnum<ServerEvtScriptModes>("ServerEventScriptMode"); }
            set { m_Settings.Set("ServerEventScriptMode", value); }
        }

        public RSStringCollection RestrictedHosts
        {
            get { return m_RestrictedHosts; }
        }

        public RSUserCollection Users
        {
            get { return m_Users; }
        }

        public string this[ServerEvents e]
        {
            get { return m_Events[e]; }
            set { m_Events[e] = value; }
        }

        /// <summary>
        /// A refused server is stored as not to run.
        /// </summary>
        public void StartServer()
        {
            if (!new RSGlobalConfig().IsLicensed)
            {
                RunServer = false;
                SaveConfig();
                throw new COMException("The server is not licensed.", E_ACCESSDENIED);
            }
            ConfigStore.SetRunning(this, true);
        }

        public void StopServer()
        {
            ConfigStore.SetRunning(this, false);
        }

        public void SaveConfig()
        {
            ConfigStore.SaveServer(this);
        }

        /// <summary>
        /// Disconnects the named user's sessions. The stand-in serves no sessions, so there is
        /// never one to end.
        /// </summary>
        public void BootUser(string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }
        }

        /// <summary>
        /// Uploads the exported configuration file to a ConfigSync slave's FTP server as
        /// loadme.rsz, logging on with the given account.
        /// </summary>
        public void PushConfig(string host, int port, string user, string password, int timeoutSeconds, string filePath)
        {
            UriBuilder uri = new UriBuilder("ftp", host, port, "loadme.rsz");
            FtpWebRequest request = (FtpWebRequest)WebRequest.Create(uri.Uri);
            request.Method = WebRequestMethods.Ftp.UploadFile;
            request.Credentials = new NetworkCredential(user, password);
            request.UseBinary = true;
            request.Timeout = timeoutSeconds * 1000;
            request.ReadWriteTimeout = timeoutSeconds * 1000;
            byte[] content = File.ReadAllBytes(filePath);
            request.ContentLength = content.Length;
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(content, 0, content.Length);
            }
            using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
            {
            }
        }

        private static string ExistingFile(string path)
        {
            if (!string.IsNullOrEmpty(path) && !File.Exists(path))
            {
                throw new COMException(string.Format("The file '{0}' does not exist.", path), E_FILE_NOT_FOUND);
            }
            return path;
        }

        internal XElement ToXml()
        {
            XElement element = new XElement("Server");
            m_Settings.Write(element);
            element.SetAttributeValue("Running", Running ? "true" : "false");
            m_RestrictedHosts.Write(element, "RestrictedHost");
            m_Events.Write(element);
            foreach (RSUserConfig user in m_Users)
            {
                element.Add(user.ToXml());
            }
            return element;
        }

        internal static RSServerConfig FromXml(XElement element)
        {
            RSServerConfig server = new RSServerConfig();
            server.m_Settings.Read(element);
            server.Running = (string)element.Attribute("Running") == "true";
            server.m_RestrictedHosts.Read(element, "RestrictedHost");
            server.m_Events.Read(element);
            foreach (XElement user in element.Elements("User"))
            {
                server.m_Users.Add(RSUserConfig.FromXml(user));
            }
            return server;
        }
    }
}
