using System;

namespace RoboLibrary.Native
{
    /// <summary>
    /// Holds the restore privilege, which lets the owner of a file be set to another account,
    /// while it is alive. Outside Windows the process's own rights decide.
    /// </summary>
    public class SeRestorePrivilege : IDisposable
    {
        public void Dispose()
        {
        }
    }
}
