// Stands in for the FTP server service's eRSConfigSyncBehavior enumeration (ConfigSync role).
namespace RoboFTPServer
{
    public enum eRSConfigSyncBehavior
    {
        cSBIgnore = 0,
        cSBMaster,
        cSBSlave
    }
}
