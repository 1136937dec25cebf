// Stands in for the FTP server service's IRSServerConfig interface: one FTP/FTPS/HTTP or SFTP
// server of the service.
namespace RoboFTPServer
{
    public interface IRSServerConfig
    {
        string Name { get; set; }
        string BindAddress { get; set; }
        string Banner { get; set; }
        string LogoutMsg { get; set; }
        string RootDirectory { get; set; }
        string PasvIP { get; set; }
        string CertPath { get; set; }
        string CertPassword { get; set; }
        string RSAKeyPath { get; set; }
        string DSAKeyPath { get; set; }
        string DisabledCommands { get; set; }
        string LogFilePath { get; set; }
        string ConfigSyncSlaveID { get; set; }
        int FTPPort { get; set; }
        int SSHPort { get; set; }
        int HTTPPort { get; set; }
        int HTTPSPort { get; set; }
        int ImplicitPort { get; set; }
        int MaxConnections { get; set; }
        int PerUserConnections { get; set; }
        int Timeout { get; set; }
        int MinPasvPort { get; set; }
        int MaxPasvPort { get; set; }
        int SecurityLevel { get; set; }
        int RotatedLogFiles { get; set; }
        int LogFileMaxSize { get; set; }
        int ConfigSyncBehavior { get; set; }
        bool RunServer { get; set; }
        bool FTPRequireSSL { get; set; }
        bool LoginDisabled { get; set; }
        bool LogEvents { get; set; }
        bool LogResolveIP { get; set; }
        bool ExtendedLogging { get; set; }
        RestrictBehaviors RestrictHostsBehavior { get; set; }
        ServerEvtScriptModes ServerEventScriptMode { get; set; }
        RSStringCollection RestrictedHosts { get; }
        RSUserCollection Users { get; }
        string this[ServerEvents e] { get; set; }
        void StartServer();
        void StopServer();
        void SaveConfig();
        void BootUser(string name);
        void PushConfig(string host, int port, string user, string password, int timeoutSeconds, string filePath);
    }
}
