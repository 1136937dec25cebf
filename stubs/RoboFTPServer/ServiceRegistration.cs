// Stands in for the FTP server service's executable, RoboFTPServer.exe, as the console runs it:
// "-Service account:mode [password]" registers the service "RoboFTPServer" (or changes its
// account and start mode) in the service table, and "-UnRegServer" removes it.
using System;
using System.IO;
using System.Reflection;
using System.ServiceProcess;

namespace RoboServerLib
{
    public static class ServiceRegistration
    {
        public const string ServiceName = "RoboFTPServer";

        private const int ERROR_INVALID_PARAMETER = 87;

        public static int Main(string[] args)
        {
            string command = args.Length > 0 ? args[0].TrimStart('-', '/') : "";
            if (string.Equals(command, "Service", StringComparison.OrdinalIgnoreCase) && args.Length >= 2)
            {
                return Register(args[1]);
            }
            if (string.Equals(command, "UnRegServer", StringComparison.OrdinalIgnoreCase))
            {
                return Unregister();
            }
            Console.Error.WriteLine("Usage: RoboFTPServer.exe -Service account:Automatic|Manual|Disabled [password]");
            Console.Error.WriteLine("       RoboFTPServer.exe -UnRegServer");
            return ERROR_INVALID_PARAMETER;
        }

        private static int Register(string accountAndMode)
        {
            int colon = accountAndMode.LastIndexOf(':');
            string account = colon > 0 ? accountAndMode.Substring(0, colon) : "";
            string mode = colon > 0 ? StartMode(accountAndMode.Substring(colon + 1)) : null;
            if (account.Length == 0 || mode == null)
            {
                Console.Error.WriteLine("Expected account:mode with mode Automatic, Manual or Disabled, got '{0}'.", accountAndMode);
                return ERROR_INVALID_PARAMETER;
            }

            string startName = StartName(account);
            if (startName == null)
            {
                Console.Error.WriteLine("The account '{0}' does not exist on this computer (error 1057).", account);
                return 1;
            }

            string path = Path.GetFullPath(Assembly.GetEntryAssembly().Location);
            ServiceTable.Update(entries =>
            {
                ServiceEntry entry = ServiceTable.Find(entries, ServiceName);
                if (entry == null)
                {
                    entry = new ServiceEntry();
                    entry.Name = ServiceName;
                    entry.DisplayName = "Robo-FTP Server";
                    entry.State = "Stopped";
                    entries.Add(entry);
                }
                entry.StartMode = mode;
                entry.StartName = startName;
                entry.PathName = path;
            });
            Console.WriteLine("Service {0} registered to run as {1}, start mode {2}.", ServiceName, startName, mode);
            return 0;
        }

        private static int Unregister()
        {
            bool removed = false;
            ServiceTable.Update(entries =>
            {
                removed = entries.RemoveAll(e => string.Equals(e.Name, ServiceName, StringComparison.OrdinalIgnoreCase)) > 0;
            });
            Console.WriteLine(removed ? "Service {0} removed." : "Service {0} was not registered.", ServiceName);
            return 0;
        }

        private static string StartMode(string mode)
        {
            switch (mode.Trim().ToLowerInvariant())
            {
                case "automatic":
                case "auto":
                    return "Auto";
                case "manual":
                case "demand":
                    return "Manual";
                case "disabled":
                    return "Disabled";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Well-known service accounts get their full names; an account of this computer
        /// (".\name", "COMPUTER\name" or a bare name) must be a user in /etc/passwd. Accounts of
        /// other domains are taken as given. Mono's Process.Start drops the backslash from an
        /// argument, so "COMPUTERname" is read as "COMPUTER\name" when name is a local user.
        /// </summary>
        private static string StartName(string account)
        {
            switch (account.ToLowerInvariant())
            {
                case "networkservice":
                case @"nt authority\networkservice":
                    return @"NT AUTHORITY\NetworkService";
                case "localservice":
                case @"nt authority\localservice":
                    return @"NT AUTHORITY\LocalService";
                case "localsystem":
                    return "LocalSystem";
            }

            string domain = ".";
            string user = account;
            int slash = account.IndexOf('\\');
            if (slash >= 0)
            {
                domain = account.Substring(0, slash);
                user = account.Substring(slash + 1);
            }
            else if (account.IndexOf('@') >= 0)
            {
                return account;
            }

            if (domain != "." && !string.Equals(domain, Environment.MachineName, StringComparison.OrdinalIgnoreCase))
            {
                return account;
            }
            if (!LocalUserExists(user))
            {
                string machine = Environment.MachineName;
                if (slash < 0 && account.Length > machine.Length
                    && account.StartsWith(machine, StringComparison.OrdinalIgnoreCase)
                    && LocalUserExists(account.Substring(machine.Length)))
                {
                    return machine + @"\" + account.Substring(machine.Length);
                }
                return null;
            }
            return slash >= 0 ? account : @".\" + user;
        }

        private static bool LocalUserExists(string user)
        {
            if (!File.Exists("/etc/passwd"))
            {
                return false;
            }
            foreach (string line in File.ReadAllLines("/etc/passwd"))
            {
                if (line.Split(':')[0] == user)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
