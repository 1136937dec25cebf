/*
 * A Windows Forms demo window for RoboLibrary. It manages the configured services in a grid, lists
 * scheduled jobs, manages PGP and SSH keys, opens group permissions and drives an automation
 * session. One admin-scope config manager, m_Registry, is built in the constructor and passed to
 * every panel, so it must exist before the PGP control, LoadServices and the job list use it. Each
 * service row is paired with a ServiceHandler, which SelectedService reads back from the current
 * row's Tag. Every automation button runs its session call through Automation, which shows either
 * the result or the exception in labelAutomation.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Forms;
using Common.Logging;
using Quartz;
using RoboLibrary;
using RoboLibrary.Schedule;

namespace RoboLibraryExample
{
    public partial class ExampleWindow : Form
    {
        /// <summary>
        /// Caption for message boxes and dialogs, also handed to the PGP key and job list controls.
        /// </summary>
        private const string ProgramTitle = "Robo-FTP";

        private ILog logger = LogManager.GetLogger<ExampleWindow>();
        private IConfigManager m_Registry;
        /// <summary>
        /// One instance serves every automation button, so all their calls go to this same session
        /// object.
        /// </summary>
        private IAutomateSessionManager m_Session = new IAutomateSessionManager();

        public ExampleWindow()
        {
            InitializeComponent();
            m_Registry = new RoboConfigManager<RoboXMLConfig>(ConfigScope.admin);
            managePGPKeys.InitManagePGPKeys(m_Registry, ProgramTitle);
            LoadServices();
            scheduledJobList.Configure(new DataConfig(m_Registry, "SchedulerService.exe"), ProgramTitle);
            textAccount.Text = Environment.UserName;
        }

        private void LoadServices()
        {
            foreach (string name in m_Registry.GetItems("ServicesDefined"))
            {
                // Rows.Add returns the new row's index; the row starts with the service name, an
                // empty second cell and a null third cell, and is handed to its ServiceHandler.
                ServiceHandler handler = new ServiceHandler(m_Registry, gridServices.Rows[gridServices.Rows.Add(name, "", null)]);
                // A service already running gets StartThread(5) on a background thread, which does
                // not keep the process alive after the window closes; any other service goes
                // through StartServiceIfAuto instead.
                if (IsRunning(name))
                {
                    new Thread(() => handler.StartThread(5)) { IsBackground = true }.Start();
                }
                else
                {
                    handler.StartServiceIfAuto();
                }
            }
        }

        private static bool IsRunning(string name)
        {
            try
            {
                // ServiceController throws InvalidOperationException when no service has this
                // name, so an uninstalled name counts as not running; other exceptions still
                // propagate.
                return new ServiceController(name).Status == ServiceControllerStatus.Running;
            }
            catch (InvalidOperationException)
            {
                return false;
            }
        }

        private void gridServices_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // The grid cannot draw an Icon as an image, so each Icon value is converted to a new
            // Bitmap and FormattingApplied tells the grid to use it; null and non-Icon values are
            // left as they are.
            Icon icon = e.Value as Icon;
            if (icon != null)
            {
                e.Value = icon.ToBitmap();
                e.FormattingApplied = true;
            }
        }

        private ServiceHandler SelectedService
        {
            // Null when the grid has no current row; otherwise the row's Tag is cast to
            // ServiceHandler.
            get { return gridServices.CurrentRow == null ? null : (ServiceHandler)gridServices.CurrentRow.Tag; }
        }

        private void buttonStartService_Click(object sender, EventArgs e)
        {
            if (SelectedService != null)
            {
                SelectedService.StartService();
            }
        }

        private void buttonStopService_Click(object sender, EventArgs e)
        {
            if (SelectedService == null)
            {
                return;
            }
            // The click blocks the UI until the returned process exits. A non-zero exit code is
            // shown as its Win32.SrvError name, or as the bare number when the enum has no member
            // for it.
            using (Process installer = SelectedService.StopService())
            {
                installer.WaitForExit();
                if (installer.ExitCode != (int)Win32.SrvError.e_sstart_no_error)
                {
                    MessageBox.Show(this, "Could not stop the service: " + (Win32.SrvError)installer.ExitCode, "Dashboard");
                }
            }
        }

        private void buttonDeleteService_Click(object sender, EventArgs e)
        {
            if (SelectedService != null)
            {
                SelectedService.DeleteService(m_Registry);
            }
        }

        private void buttonViewLog_Click(object sender, EventArgs e)
        {
            if (SelectedService != null)
            {
                SelectedService.ViewLog(this);
            }
        }

        private void buttonImportSettings_Click(object sender, EventArgs e)
        {
            ConfigHelpers.ImportSettings(m_Registry, true, true, "");
        }

        /// <summary>
        /// Any exception from call is caught and shown as its type name and message, for example
        /// "InvalidOperationException: ..." in place of a result.
        /// </summary>
        private void Automation(Func<string> call)
        {
            try
            {
                labelAutomation.Text = call();
            }
            catch (Exception ex)
            {
                labelAutomation.Text = ex.GetType().Name + ": " + ex.Message;
            }
        }

        private void buttonCreateSession_Click(object sender, EventArgs e)
        {
            Automation(() => "Session started: " + m_Session.RoboCreateSession());
        }

        private void buttonEndSession_Click(object sender, EventArgs e)
        {
            Automation(() =>
            {
                m_Session.RoboEndSession();
                return "Session ended";
            });
        }

        private void buttonSetWorkingDir_Click(object sender, EventArgs e)
        {
            // The value returned by RoboSetWorkingDir is shown as an error code.
            Automation(() => "Working folder set: error " + m_Session.RoboSetWorkingDir(textWorkingDir.Text));
        }

        private void buttonSetVariable_Click(object sender, EventArgs e)
        {
            Automation(() =>
            {
                m_Session.RoboSetVariable(textVariable.Text, textValue.Text);
                return textVariable.Text + " set";
            });
        }

        private void buttonGetVariable_Click(object sender, EventArgs e)
        {
            // "(not set)" is passed as the fallback value for a variable that has none.
            Automation(() => textVariable.Text + " = " + m_Session.RoboGetVariable(textVariable.Text, "(not set)"));
        }

        private void buttonRunCommand_Click(object sender, EventArgs e)
        {
            Automation(() => "Command result: " + m_Session.RoboRunCommand(textCommand.Text, true, 30));
        }

        private void buttonCreatePGP_Click(object sender, EventArgs e)
        {
            using (CreatePGPKey dlg = new CreatePGPKey(m_Registry, ProgramTitle))
            {
                dlg.ShowDialog(this);
            }
            // The key list is reloaded whatever the dialog returned, so a newly created key
            // appears.
            managePGPKeys.InitManagePGPKeys(m_Registry, ProgramTitle);
        }

        private void buttonImportPGP_Click(object sender, EventArgs e)
        {
            using (ImportPGPKey dlg = new ImportPGPKey(m_Registry, ProgramTitle))
            {
                if (dlg.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                try
                {
                    using (FileStream keys = File.OpenRead(dlg.ImportFileName))
                    {
                        // The chosen file is imported into the .pkr and .skr store files under
                        // "PGP Keys", and the message ImportKeyRing returns is shown to the user.
                        MessageBoxEx.Show(this, PGPKeyManagement.ImportKeyRing(keys, m_Registry.GetStoreFilePath("PGP Keys", "Robo-FTP.pkr"),
                            m_Registry.GetStoreFilePath("PGP Keys", "Robo-FTP.skr"), new ImportSettingsResults()), ProgramTitle);
                    }
                }
                catch (Exception ex)
                {
                    MessageBoxEx.Show(this, "Could not import " + dlg.ImportFileName + ": " + ex.Message, ProgramTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            // Reached after a successful or a failed import, but not after a cancelled dialog,
            // which returns above.
            managePGPKeys.InitManagePGPKeys(m_Registry, ProgramTitle);
        }

        private void buttonGroupPermissions_Click(object sender, EventArgs e)
        {
            // The job grid is found by name anywhere inside scheduledJobList.
            DataGridView jobs = (DataGridView)scheduledJobList.Controls.Find("dataGridJobs", true)[0];
            if (jobs.CurrentRow == null)
            {
                return;
            }
            // The first cell holds the job name, which is used only in the error message.
            string name = (string)jobs.CurrentRow.Cells[0].Value;
            try
            {
                // The row's Tag is its JobKey, or the JobEntryProcess of a running job, whose key it is.
                object tag = jobs.CurrentRow.Tag;
                // A null Tag makes tag.GetType() throw, and a Tag with no "key" property makes
                // GetProperty return null; both land in the catch below and are shown as an error.
                JobKey job = tag as JobKey ?? (JobKey)tag.GetType().GetProperty("key").GetValue(tag);
                using (GroupPermissions dlg = new GroupPermissions(job.Group, textAccount.Text))
                {
                    dlg.ShowDialog(this);
                }
            }
            catch (Exception ex)
            {
                MessageBoxEx.Show(this, "Could not open the permissions of " + name + "'s group for " + textAccount.Text + ": " + ex.Message,
                    ProgramTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void tabs_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The SSH key list is rebuilt each time its tab is selected, so files added since the
            // last visit appear.
            if (tabs.SelectedTab != tabSSH)
            {
                return;
            }
            listSSHKeys.Items.Clear();
            foreach (string file in Directory.GetFiles(m_Registry.GetStoreFilePath("SSH Keys", "")))
            {
                listSSHKeys.Items.Add(Path.GetFileName(file));
            }
        }

        private void buttonSSHProperties_Click(object sender, EventArgs e)
        {
            if (listSSHKeys.SelectedItem != null)
            {
                // The selected file name and the "SSH Keys" config path go to
                // SSHKeysProperties.Spawn.
                SSHKeysProperties.Spawn((string)listSSHKeys.SelectedItem, this, logger, m_Registry.DescendPath("SSH Keys", true));
            }
        }
    }
}
