// Stands in for the Windows service control manager's database of installed services: a
// tab-separated text file, ServiceTable.txt, in the install folder (one service a line:
// Name, DisplayName, StartMode, StartName, State, PathName, Description).
using System.Collections.Generic;
using System.IO;
using System.Text;
using Microsoft.Win32;

namespace System.ServiceProcess
{
    internal sealed class ServiceEntry
    {
        public string Name = "";
        public string DisplayName = "";
        public string StartMode = "Manual";
        public string StartName = "LocalSystem";
        public string State = "Stopped";
        public string PathName = "";
        public string Description = "";
    }

    internal static class ServiceTable
    {
        private const string AppName = "Robo-FTP Server 3.5";
        private const string FileName = "ServiceTable.txt";
        private static readonly object s_Lock = new object();
        private static string s_InstallDir;

        /// <summary>
        /// The install folder as RoboLibrary's ConfigHelpers.GetInstallDir resolves it: the
        /// InstallDir value of HKLM\Software\Robo-FTP Server 3.5, else a folder under the temp
        /// folder.
        /// </summary>
        public static string InstallDir
        {
            get
            {
                if (s_InstallDir == null)
                {
                    try
                    {
                        RegistryKey key = Registry.LocalMachine.OpenSubKey(@"Software\" + AppName);
                        string dir = (string)key.GetValue("InstallDir");
                        if (dir.EndsWith(@"\") == false)
                        {
                            dir += @"\";
                        }
                        s_InstallDir = dir;
                    }
                    catch (Exception)
                    {
                        s_InstallDir = Path.Combine(Path.GetTempPath(), AppName);
                    }
                }
                return s_InstallDir;
            }
        }

        public static string InstallPath(string fileName)
        {
            string dir = InstallDir;
            if (Path.DirectorySeparatorChar == '/')
            {
                dir = dir.Replace('\\', '/');
                if (dir.Length > 1 && dir[1] == ':')
                {
                    dir = dir.Substring(2);
                }
            }
            return Path.Combine(dir.TrimEnd('/', '\\'), fileName);
        }

        public static List<ServiceEntry> Load()
        {
            List<ServiceEntry> entries = new List<ServiceEntry>();
            string path = InstallPath(FileName);
            if (!File.Exists(path))
            {
                return entries;
            }
            foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
            {
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                string[] f = line.Split('\t');
                ServiceEntry e = new ServiceEntry();
                e.Name = f[0];
                // A line with fewer fields leaves the missing ones empty rather than taking the
                // ServiceEntry defaults such as Manual or LocalSystem, so a one-field line gives a
                // service with an empty StartMode and State.
                e.DisplayName = f.Length > 1 ? f[1] : "";
                e.StartMode = f.Length > 2 ? f[2] : "";
                e.StartName = f.Length > 3 ? f[3] : "";
                e.State = f.Length > 4 ? f[4] : "";
                e.PathName = f.Length > 5 ? f[5] : "";
                e.Description = f.Length > 6 ? f[6] : "";
                entries.Add(e);
            }
            return entries;
        }

        public static ServiceEntry Find(string name)
        {
            lock (s_Lock)
            {
                return Find(Load(), name);
            }
        }

        public static ServiceEntry Find(List<ServiceEntry> entries, string name)
        {
            foreach (ServiceEntry e in entries)
            {
                if (string.Equals(e.Name, name, StringComparison.OrdinalIgnoreCase))
                {
                    return e;
                }
            }
            return null;
        }

        /// <summary>
        /// Loads the table, lets change edit it and writes it back whole through a temporary
        /// file, so a reader never sees a half-written table.
        /// </summary>
        public static void Update(Action<List<ServiceEntry>> change)
        {
            lock (s_Lock)
            {
                List<ServiceEntry> entries = Load();
                change(entries);

                StringBuilder text = new StringBuilder();
                text.Append("# Name\tDisplayName\tStartMode\tStartName\tState\tPathName\tDescription\n");
                foreach (ServiceEntry e in entries)
                {
                    text.Append(string.Join("\t", new string[] { Clean(e.Name), Clean(e.DisplayName), Clean(e.StartMode),
                        Clean(e.StartName), Clean(e.State), Clean(e.PathName), Clean(e.Description) }));
                    text.Append('\n');
                }

                string path = InstallPath(FileName);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                string temp = path + "." + Guid.NewGuid().ToString("N") + ".tmp";
                File.WriteAllText(temp, text.ToString(), new UTF8Encoding(false));
                if (File.Exists(path))
                {
                    File.Replace(temp, path, null);
                }
                else
                {
                    File.Move(temp, path);
                }
            }
        }

        private static string Clean(string value)
        {
            return (value ?? "").Replace('\t', ' ').Replace('\r', ' ').Replace('\n', ' ');
        }
    }
}
