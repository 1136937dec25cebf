using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.ServiceProcess;
using System.Windows.Forms;
using RoboFTPServer;
using RoboLibrary;
using RoboServerConsole;
using Xunit;

namespace RoboServer.Tests
{
    public class ConsoleHostTests
    {
        [Fact]
        public void PortInUseNamesTheListeningProcessAndAnswersZeroForAFreePort()
        {
            MainForm form = ConsoleStart.Open();
            TcpListener listener = new TcpListener(IPAddress.Any, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            try
            {
                Assert.Equal(Process.GetCurrentProcess().Id, form.PortInUse(ProcessUtils.AnyAddress, port));
            }
            finally
            {
                listener.Stop();
            }
            Assert.Equal(0, form.PortInUse(ProcessUtils.AnyAddress, port));
        }

        [Fact]
        public void TheInstallButtonRemovesTheRunningServiceAndInstallsItAgain()
        {
            MainForm form = ConsoleStart.Open();
            Administration page = ConsoleStart.Page<Administration>(form, "NodeAdministration");
            Assert.Equal(ServiceControllerStatus.Running, page.ServiceState);

            Button install = Dialogs.Find<Button>(page, "buttonInstall");
            install.PerformClick();
            Assert.False(page.LoadServiceSettings());
            Assert.Equal(ServiceControllerStatus.Stopped, page.ServiceState);

            install.PerformClick();
            Assert.Equal(ServiceControllerStatus.Running, page.ServiceState);
            Assert.Equal(@"NT AUTHORITY\NetworkService", ConfigHelpers.GetServiceLogon("RoboFTPServer"));
        }

        [Fact]
        public void AnFtpSettingSavedByTheFtpPageIsStoredAndLoadedAgain()
        {
            MainForm form = ConsoleStart.Open();
            FTPServer page = ConsoleStart.Page<FTPServer>(form, "NodeFTPServer");
            Dialogs.Find<TextBox>(page, "textBoxIdleTimeout").Text = "123";
            Dialogs.Find<Button>(page, "buttonGeneralSettingsOK").PerformClick();

            Assert.Equal(123, new RSGlobalConfig().Servers[1].Timeout);
            Dialogs.Find<TextBox>(page, "textBoxIdleTimeout").Text = "9";
            Dialogs.Find<Button>(page, "buttonGeneralSettingsCancel").PerformClick();
            Assert.Equal("123", Dialogs.Find<TextBox>(page, "textBoxIdleTimeout").Text);
        }
    }
}
