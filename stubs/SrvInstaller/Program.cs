// Stands in for the product's service installer, SrvInstaller.exe: "-dstop NAME" stops the named
// service in the service table, answering with the installer's exit codes (RoboLibrary's
// Win32.SrvError). Its licence check, like the licence library's stand-in, never finds a licence,
// so "-dstrt NAME" always answers e_sstart_license_failed and starts nothing.
using System;
using System.ServiceProcess;

namespace SrvInstaller
{
    public static class Program
    {
        private const int e_sstart_no_error = 0;
        private const int e_sstart_license_failed = 1;
        private const int e_sstart_invalid_name = 7;
        private const int ERROR_INVALID_PARAMETER = 87;

        public static int Main(string[] args)
        {
            string command = args.Length == 2 ? args[0].TrimStart('-', '/').ToLowerInvariant() : "";
            if (command != "dstrt" && command != "dstop")
            {
                Console.Error.WriteLine("Usage: SrvInstaller.exe -dstrt|-dstop NAME");
                return ERROR_INVALID_PARAMETER;
            }
            if (command == "dstrt")
            {
                Console.Error.WriteLine("Not licensed: service {0} not started.", args[1]);
                return e_sstart_license_failed;
            }

            bool found = false;
            ServiceTable.Update(entries =>
            {
                ServiceEntry entry = ServiceTable.Find(entries, args[1]);
                if (entry != null)
                {
                    entry.State = "Stopped";
                    found = true;
                }
            });
            if (!found)
            {
                Console.Error.WriteLine("No service named '{0}'.", args[1]);
                return e_sstart_invalid_name;
            }
            Console.WriteLine("Service {0} stopped.", args[1]);
            return e_sstart_no_error;
        }
    }
}
