/*
 * Checks whether the current user holds a given permission on a scheduled job's settings under the
 * schedule store's ini folder. The path is built from Group and optionally Name, then trimmed back
 * to the nearest existing ancestor before Win32.CheckPathAccess tests it. Each boolean property
 * runs a fresh check.
 */
using System;
using System.IO;

namespace RoboLibrary.Schedule
{
    public class PermissionsManager
    {
        public PermissionsManager(string group, string name = null)
        {
            Name = name;
            Group = group;
        }

        public PermissionsManager(Quartz.JobKey inkey)
        {
            Name = inkey.Name;
            Group = inkey.Group;
        }

        public string Name { get; set; }
        public string Group { get; set; }

        /// <summary>
        /// Only not-found errors count as missing. Any other failure, such as being denied access
        /// to the attributes, treats the path as present, so the check runs on that path.
        /// </summary>
        private bool PathExists(string path)
        {
            try
            {
                File.GetAttributes(path);
                return true;
            }
            catch (System.IO.FileNotFoundException)
            {
                return false;
            }
            catch (System.IO.DirectoryNotFoundException)
            {
                return false;
            }
            catch (Exception)
            {
                return true;
            }
        }

        public bool CheckAccess(Permission required)
        {
            string path = RoboLibrary.Schedule.ScheduleStore.Store.IniPath;

            // Name is used only when Group is set. For example, Group "Daily" and Name "Backup"
            // give IniPath\Daily\Backup.ini.
            if ((Group != null) && (Group.Length > 0))
            {
                path = Path.Combine(path, Group);
                if ((Name != null) && (Name.Length > 0))
                {
                    path = Path.Combine(path, Name + ".ini");
                }
            }

            // If that ini file is missing, the check falls back to IniPath\Daily, then to IniPath.
            while (!PathExists(path))
            {
                path = Path.GetDirectoryName(path);
                if (path.Length == 0)
                {
                    throw new System.IO.IOException("Could not resolve permissions path");
                }
            }

            return Win32.CheckPathAccess(path, (uint)required, false);
        }

        public bool Execute { get { return CheckAccess(Permission.Execute); } }
        public bool Read { get { return CheckAccess(Permission.Read); } }
        public bool Delete { get { return CheckAccess(Permission.Delete); } }
        public bool Write { get { return CheckAccess(Permission.Write); } }
        public bool Grant { get { return CheckAccess(Permission.Grant); } }
    }
}
