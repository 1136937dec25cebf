/*
 * Static helpers for file access checks, hard links and named-pipe waits, plus installer exit
 * codes. CheckPathAccess probes the path with managed file APIs. The native imports are declared
 * with SetLastError so that callers can read the error code.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using Microsoft.Win32.SafeHandles;

namespace RoboLibrary
{
    public static class Win32
    {
        [DllImport("libc", EntryPoint = "link", SetLastError = true)]
        private static extern int link(string oldpath, string newpath);

        /// <summary>
        /// Throws UnauthorizedAccessException when the path cannot be opened for the rights
        /// asked; a folder is checked by creating and removing a file in it.
        /// </summary>
        public static bool CheckPathAccess(string path, uint rights, bool bForce)
        {
            // Write data, append data, delete or change permissions each count as write access;
            // any other right is checked as read.
            bool bWrite = (rights & (uint)(FileSystemRights.WriteData | FileSystemRights.AppendData
                | FileSystemRights.Delete | FileSystemRights.ChangePermissions)) != 0;
            if (Directory.Exists(path))
            {
                if (bWrite)
                {
                    // The random name and CreateNew mean an existing file is never overwritten,
                    // and DeleteOnClose removes the probe when it closes.
                    string probe = Path.Combine(path, Guid.NewGuid().ToString("N") + ".tmp");
                    using (new FileStream(probe, FileMode.CreateNew, FileAccess.Write, FileShare.None, 1, FileOptions.DeleteOnClose))
                    {
                    }
                }
                else
                {
                    // Read access to a folder is checked by listing its entries; the list is
                    // discarded.
                    Directory.GetFileSystemEntries(path);
                }
                return true;
            }
            if (File.Exists(path))
            {
                using (new FileStream(path, FileMode.Open, bWrite ? FileAccess.ReadWrite : FileAccess.Read, FileShare.ReadWrite))
                {
                }
                return true;
            }
            // The method returns true or throws; a path that is neither a folder nor a file raises
            // FileNotFoundException.
            throw new FileNotFoundException(path);
        }

        public static bool CreateHardLink(string newFile, FileInfo existing)
        {
            // link takes the existing path first and returns 0 on success, so any other value
            // gives false.
            return link(existing.FullName, newFile) == 0;
        }

        /// <summary>
        /// The exit codes of the service installer, SrvInstaller.exe.
        /// </summary>
        public enum SrvError
        {
            /// <summary>
            /// e_sstart_no_error is 0, and the rest follow in declaration order from 1.
            /// </summary>
            e_sstart_no_error,
            e_sstart_license_failed,
            e_sstart_max_svc_reached,
            e_sstart_service_install,
            e_sstart_reg_alter_failed,
            e_sstart_reg_read_failed,
            e_sstart_script_read_failed,
            e_sstart_invalid_name,
            e_sstart_already_installed
        }

        public const int ERROR_FILE_NOT_FOUND = 2;
        public const int ERROR_PATH_NOT_FOUND = 3;
        public const int ERROR_PIPE_BUSY = 231;

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern SafeFileHandle CreateFile(string lpFileName, uint dwDesiredAccess, FileShare dwShareMode,
            IntPtr lpSecurityAttributes, FileMode dwCreationDisposition, uint dwFlagsAndAttributes, IntPtr hTemplateFile);

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern bool WaitNamedPipe(string name, uint timeout);
    }
}
