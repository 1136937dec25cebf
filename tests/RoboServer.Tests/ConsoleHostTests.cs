/*
 * Tests that open the console's main window through ConsoleStart and drive its pages as a user
 * would. They click buttons, set text boxes and select tree nodes, and answer any modal dialogs
 * with Dialogs. The results are then checked against the stored server config, the Windows
 * service's state and running processes. Private handlers and protected grid and key methods are
 * reached by reflection where no public path exists. Some tests stop the service or take a port,
 * and they put the service back in finally blocks so later tests find it running.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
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
            // Port 0 lets the system choose a free port, read back from the listener's local
            // endpoint.
            TcpListener listener = new TcpListener(IPAddress.Any, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            try
            {
                // While this process listens, PortInUse must name this process's id as the owner.
                Assert.Equal(Process.GetCurrentProcess().Id, form.PortInUse(ProcessUtils.AnyAddress, port));
            }
            finally
            {
                listener.Stop();
            }
            // Once the listener has stopped, the same port must answer 0, meaning no owner.
            Assert.Equal(0, form.PortInUse(ProcessUtils.AnyAddress, port));
        }

        [Fact]
        public void TheInstallButtonRemovesTheRunningServiceAndInstallsItAgain()
        {
            MainForm form = ConsoleStart.Open();
            Administration page = ConsoleStart.Page<Administration>(form, "NodeAdministration");
            Assert.Equal(ServiceControllerStatus.Running, page.ServiceState);

            Button install = Dialogs.Find<Button>(page, "buttonInstall");
            // On a running service the first press removes it, so its settings no longer load and
            // it reports Stopped.
            install.PerformClick();
            Assert.False(page.LoadServiceSettings());
            Assert.Equal(ServiceControllerStatus.Stopped, page.ServiceState);

            // The second press installs the service again and starts it under the NetworkService
            // account.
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

            // Servers[1] is the entry this page writes, read back through a new RSGlobalConfig so
            // the value comes from storage.
            Assert.Equal(123, new RSGlobalConfig().Servers[1].Timeout);
            Dialogs.Find<TextBox>(page, "textBoxIdleTimeout").Text = "9";
            // Cancel must show the saved 123 again rather than the unsaved 9.
            Dialogs.Find<Button>(page, "buttonGeneralSettingsCancel").PerformClick();
            Assert.Equal("123", Dialogs.Find<TextBox>(page, "textBoxIdleTimeout").Text);

            // Tab 2 holds the advanced options; cancelling there must clear the check box, since
            // it was never saved as checked.
            Dialogs.Find<TabControl>(page, "tabControlFTPServer").SelectedIndex = 2;
            CheckBox cwd = Dialogs.Find<CheckBox>(page, "checkBoxCWD");
            cwd.Checked = true;
            Dialogs.Find<Button>(page, "buttonAdvancedCancel").PerformClick();
            Assert.False(cwd.Checked);
        }

        [Fact]
        public void ACertificateChosenOnTheFtpPageIsSavedWithSslOnAndLoadedAgain()
        {
            using (Dialogs dialogs = new Dialogs())
            {
                FTPServer page = ConsoleStart.Page<FTPServer>(ConsoleStart.Open(), "NodeFTPServer");
                Dialogs.Find<TabControl>(page, "tabControlFTPServer").SelectedIndex = 1;
                CheckBox useSsl = Dialogs.Find<CheckBox>(page, "checkBoxUseFTPSSL");
                SSLCertificates certificates = Dialogs.Find<SSLCertificates>(page, "sslCertificates1");
                DataGridView list = certificates.CertList;
                // The grid must be taller than three header rows and its columns must fit inside
                // its client width.
                Assert.True(list.Height > 3 * list.ColumnHeadersHeight);
                Assert.True(list.Columns.Cast<DataGridViewColumn>().Sum(c => c.Width) <= list.ClientSize.Width);

                useSsl.Checked = false;
                Dialogs.Find<Button>(page, "buttonSSLOptionsOK").PerformClick();
                // With SSL off, OK saves an empty certificate path.
                Assert.Equal("", new RSGlobalConfig().Servers[1].CertPath);
                useSsl.Checked = true;
                int row = list.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == "Robo-FTP Server").Index;
                // OnCellMouseClick is protected and is raised straight on the check-box column of
                // the "Robo-FTP Server" row, as a left click would raise it.
                typeof(DataGridView).GetMethod("OnCellMouseClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(list,
                    new object[] { new DataGridViewCellMouseEventArgs(2, row, 1, 1, new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0)) });
                Application.DoEvents();
                Dialogs.Find<Button>(page, "buttonSSLOptionsOK").PerformClick();
                Assert.Equal("Robo-FTP Server.pfx", new RSGlobalConfig().Servers[1].CertPath);

                useSsl.Checked = false;
                Dialogs.Find<Button>(page, "buttonSSLOptionsCancel").PerformClick();
                // Cancel reloads the saved page, so SSL is on again and the chosen certificate
                // stays the default.
                Assert.True(useSsl.Checked);
                Assert.Equal("Robo-FTP Server.pfx", certificates.Default);
                Assert.Empty(dialogs.Unexpected);
            }
        }

        [Fact]
        public void AFirstStartReportsTheRefusedServerStartsAndLeavesTheServersNotRunning()
        {
            // With the config file deleted, Open runs start-up as a new install that writes the
            // default server config.
            File.Delete(Path.Combine(TestInstall.Dir, "ProgramData", "RSConfig.xml"));
            MainForm form = ConsoleStart.Open();

            // ConsoleStart keeps the text of the start-up message box, which must report both
            // servers' refused starts.
            Assert.Contains("Error starting SFTP server:\n\nThe server is not licensed.", ConsoleStart.StartMessage);
            Assert.Contains("Error starting FTP server:\n\nThe server is not licensed.", ConsoleStart.StartMessage);
            RSServerCollection servers = new RSGlobalConfig().Servers;
            Assert.False(servers[1].RunServer);
            Assert.False(servers[2].RunServer);
            // The FTP button still offers to start the server, matching the stored RunServer of
            // false.
            Assert.Equal("Start FTP", Dialogs.Find<Button>(ConsoleStart.Page<FTPServer>(form, "NodeFTPServer"), "buttonStartFTP").Text);
        }

        [Fact]
        public void AnArchivePushedToASlaveIsImportedAndTheSlaveKeepsItsIdAndMode()
        {
            MainForm form = ConsoleStart.Open();
            Administration page = ConsoleStart.Page<Administration>(form, "NodeAdministration");
            page.SelectPage(1);
            RadioButton master = Dialogs.Find<RadioButton>(page, "syncBehaviorMasterRB");
            RadioButton slave = Dialogs.Find<RadioButton>(page, "syncBehaviorSlaveRB");
            master.PerformClick();
            string pushed = Path.Combine(TestInstall.NewFolder("push"), "pushed_config.rsz");
            // The export is made while master mode is selected.
            Assert.True(Administration.Export(pushed));
            slave.PerformClick();
            // The slave ID shown after switching to slave is kept, to check that the import does
            // not replace it.
            string slaveId = Dialogs.Find<TextBox>(page, "slaveIdTextbox").Text;

            string loadme = Path.Combine(TestInstall.Dir, "ProgramData", "loadme.rsz");
            // The archive is placed under the name and folder the console's restart monitor checks
            // for.
            File.Move(pushed, loadme);
            List<string> answers = new List<string>();
            // Two message boxes are expected, and each one's text is collected.
            using (Dialogs dialogs = new Dialogs().ThenMessage(answers.Add).ThenMessage(answers.Add))
            {
                // The private monitor handler is called directly, with a null sender, instead of
                // waiting for its timer.
                typeof(MainForm).GetMethod("serviceRestartMonitor", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
                Assert.Empty(dialogs.Unexpected);
            }

            // The monitor must consume the archive, and the slave must keep its mode and ID both
            // in the stored settings and on the page.
            Assert.False(File.Exists(loadme));
            Assert.Contains("Cannot start FTP server.  Product is not licensed.", answers);
            Assert.Equal(Administration.SyncBehavior.Slave, Administration.loadConfigSyncBehavior());
            Assert.Equal(slaveId, Administration.getSlaveID());
            Assert.Equal(slaveId, Dialogs.Find<TextBox>(page, "slaveIdTextbox").Text);
            Assert.True(slave.Checked);
            Assert.False(master.Checked || Dialogs.Find<RadioButton>(page, "syncBehaviorDisabledRB").Checked);
        }

        [Fact]
        public void F5ShowsAServiceStoppedOutsideTheConsoleAsStopped()
        {
            MainForm form = ConsoleStart.Open();
            Administration page = ConsoleStart.Page<Administration>(form, "NodeAdministration");
            TextBox status = Dialogs.Find<TextBox>(page, "textBoxStatus");
            Assert.Equal("Running", status.Text);

            ServiceController service = new ServiceController("RoboFTPServer");
            // The service is stopped behind the console's back, so only a refresh can change the
            // shown status.
            service.Stop();
            try
            {
                TreeView tree = Dialogs.Find<TreeView>(form, "treeViewMainForm");
                // F5 reaches the tree through the protected OnPreviewKeyDown, as a key press
                // would.
                typeof(Control).GetMethod("OnPreviewKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tree, new object[] { new PreviewKeyDownEventArgs(Keys.F5) });
                Assert.Equal("Stopped", status.Text);
            }
            finally
            {
                // The service is started again so later tests find it running.
                service.Start();
            }
        }

        [Fact]
        public void ToolsScriptEditorStartsTheEditorInTheInstallFolder()
        {
            MainForm form = ConsoleStart.Open();
            ToolStripMenuItem tools = (ToolStripMenuItem)Dialogs.Find<MenuStrip>(form, "menuStripRoboServerConsole").Items["toolsToolStripMenuItem"];
            tools.DropDownItems["scriptEditorToolStripMenuItem"].PerformClick();

            // Exactly one process may have a command line naming both the install folder and the
            // editor; it is killed so it does not outlive the test.
            Process editor = Process.GetProcesses().Single(p => CommandLine(p).Contains(TestInstall.Dir) && CommandLine(p).Contains("Robo-EDIT.exe"));
            editor.Kill();
        }

        private static string CommandLine(Process process)
        {
            // The command line is read from the Linux /proc file system, whose cmdline file
            // separates arguments with NUL bytes; a process without that file gives "", so it
            // never matches.
            string file = "/proc/" + process.Id + "/cmdline";
            return File.Exists(file) ? File.ReadAllText(file) : "";
        }
    }
}
