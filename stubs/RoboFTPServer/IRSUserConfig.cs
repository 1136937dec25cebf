// Stands in for the FTP server service's IRSUserConfig interface: one user account of a server.
namespace RoboFTPServer
{
    public interface IRSUserConfig
    {
        string Name { get; set; }
        string Domain { get; set; }
        string Home { get; set; }
        string WindowsGroupPath { get; set; }
        string ExpirationDate { get; set; }
        string Password { set; }
        string PasswordHash { get; set; }
        UserAuth Auth { get; set; }
        int MaxTransferRate { get; set; }
        int Permissions { get; set; }
        int MaxFailedLogins { get; set; }
        int MaxPassAgeInDays { get; set; }
        int MinPassLength { get; set; }
        bool LockedOut { get; set; }
        bool ResetOnNextLogin { get; set; }
        RestrictBehaviors RestrictHostsBehavior { get; set; }
        RSStringCollection RestrictedHosts { get; }
        RSStringCollection PublicKeys { get; }
        RSVirtualFolderCollection VirtualFolders { get; }
        string this[ServerEvents e] { get; set; }
    }
}
