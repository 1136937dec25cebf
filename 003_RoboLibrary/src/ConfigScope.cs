/*
 * Three distinct values; every later name is an alias of admin or user.
 */
namespace RoboLibrary
{
    public enum ConfigScope
    {
        admin,
        user,
        ExportFile,
        CurrentUser = user,
        COMMON = admin,
        Machine = admin,
        MachineWide = admin,
        HKEY_LOCAL_MACHINE_CONFIG = admin
    }
}
