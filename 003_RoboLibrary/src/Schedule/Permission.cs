using System;
using System.Security.AccessControl;

namespace RoboLibrary.Schedule
{
    /// <summary>
    /// Scheduler rights on a job group or job; each is the file right checked on the group's or
    /// job's ini file.
    /// </summary>
    [Flags]
    public enum Permission : uint
    {
        Read = FileSystemRights.ReadData,
        Write = FileSystemRights.WriteData,
        Execute = FileSystemRights.ExecuteFile,
        Delete = FileSystemRights.Delete,
        Grant = FileSystemRights.ChangePermissions
    }
}
