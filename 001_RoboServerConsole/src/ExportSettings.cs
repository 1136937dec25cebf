/*
 * Runs SettingsExporter.ExportAll on a BackgroundWorker with the chosen path and password. Export
 * disables the buttons and shows a marquee, and the worker's status strings go to the label. On
 * completion the controls are enabled again, and the dialog either shows the error or reports
 * success and closes with OK.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Common.Logging;
using RoboLibrary;

namespace RoboServerConsole
{
    /// <summary>
    /// Exports this installation's settings to an archive that ImportSettingsFile reads back.
    /// </summary>
    public partial class ExportSettings : Form
    {
        private ILog logger = LogManager.GetLogger<ExportSettings>();
        /// <summary>
        /// DoWork casts this to RoboConfigManager&lt;RoboXMLConfig&gt;. Any other IConfigManager
        /// throws on the worker thread and reaches the completion handler as e.Error.
        /// </summary>
        private readonly IConfigManager m_Registry;

        public ExportSettings(IConfigManager registry, string strProduct)
        {
            InitializeComponent();
            m_Registry = registry;
            Text = strProduct + " - Export Settings";
            Destination = ConfigScope.admin;
        }

        /// <summary>
        /// Only the user scope matters here: ConfigScope.user passes true to ExportAll, and any
        /// other value passes false.
        /// </summary>
        public ConfigScope Destination { get; set; }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.FileName = "settings.sar";
                dlg.Filter = "Settings archives (*.sar)|*.sar|All files (*.*)|*.*";
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    textBoxFile.Text = dlg.FileName;
            }
        }

        private void buttonExport_Click(object sender, EventArgs e)
        {
            // Disabling Export also stops a second RunWorkerAsync call while the worker is busy,
            // which would throw.
            buttonExport.Enabled = buttonCancel.Enabled = buttonBrowse.Enabled = false;
            progressBar.Visible = true;
            // Path and password are read here on the UI thread and passed as the argument, so
            // DoWork touches no controls.
            backgroundWorker.RunWorkerAsync(new string[] { textBoxFile.Text, textBoxPassword.Text });
        }

        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            string[] fileAndPassword = (string[])e.Argument;
            SettingsExporter.ExportAll(fileAndPassword[0], Destination == ConfigScope.user, fileAndPassword[1],
                (RoboConfigManager<RoboXMLConfig>)m_Registry, backgroundWorker, logger, true);
        }

        private void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Only string states update the label; percentages are ignored, since the bar is a
            // marquee.
            string status = e.UserState as string;
            if (status != null)
                labelStatus.Text = status;
        }

        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            buttonExport.Enabled = buttonCancel.Enabled = buttonBrowse.Enabled = true;
            progressBar.Visible = false;
            labelStatus.Text = "";
            // On failure the dialog stays open, so the path or password can be changed and the
            // export retried.
            if (e.Error != null)
            {
                logger.Error("Settings export failed", e.Error);
                MessageBoxEx.Show(this, "The settings could not be exported to " + textBoxFile.Text + "\r\n" + e.Error.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            MessageBoxEx.Show(this, "Settings exported to " + textBoxFile.Text, Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
