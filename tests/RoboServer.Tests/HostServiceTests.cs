/*
 * Runs the built server executable with registration switches and checks the Windows service that
 * results, and checks the licence library's answer on an unlicensed machine.
 */
using System.Diagnostics;
using System.IO;
using RoboLibrary;
using Xunit;

namespace RoboServer.Tests
{
    public class HostServiceTests
    {
        private static void RunServer(string arguments)
        {
            string exe = Path.Combine(Path.GetDirectoryName(typeof(HostServiceTests).Assembly.Location), "RoboFTPServer.exe");
            using (Process server = Process.Start(new ProcessStartInfo(exe, arguments) { UseShellExecute = false }))
            {
                // The process must exit with 0, so a failed switch fails the test.
                server.WaitForExit();
                Assert.Equal(0, server.ExitCode);
            }
        }

        [Fact]
        public void TheServiceLogonIsTheAccountTheServerRegisteredWith()
        {
            RunServer("-Service NetworkService:Automatic");
            try
            {
                Assert.Equal(@"NT AUTHORITY\NetworkService", ConfigHelpers.GetServiceLogon("RoboFTPServer"));
            }
            finally
            {
                RunServer("-UnRegServer");
            }
            // After unregistering, looking up the logon throws FileNotFoundException, which shows
            // that the service is gone.
            Assert.Throws<FileNotFoundException>(() => ConfigHelpers.GetServiceLogon("RoboFTPServer"));
        }

        [Fact]
        public void TheLicenceLibraryAnswersThatNothingIsLicensed()
        {
            RoboLicenseInternals license = new RoboLicenseInternals();

            Assert.Equal(RoboLicenseInternals.RoboActivationType.None, license.ActivationType);
        }
    }
}
