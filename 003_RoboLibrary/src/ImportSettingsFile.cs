/*
 * Dialog that takes an archive file name and a password and imports the settings, while the static
 * Import does the actual work through ImportSettingsFileCore and can be called without the dialog.
 * The window title is built from the product name, and Destination, admin by default, decides
 * where the settings land. On success the dialog closes with OK; on failure it shows an error and
 * stays open for another try.
 */
using System;
using System.Windows.Forms;

namespace RoboLibrary
{
    /// <summary>
    /// Imports a settings archive made by SettingsExporter into this installation.
    /// </summary>
    public partial class ImportSettingsFile : Form
    {
        private readonly IConfigManager m_Registry;

        public ImportSettingsFile(IConfigManager registry, string strProduct)
        {
            InitializeComponent();
            m_Registry = registry;
            Text = strProduct + " - Import Settings";
            Destination = ConfigScope.admin;
        }

        public ConfigScope Destination { get; set; }

        public static bool Import(IConfigManager registry, string fileName, string password, ImportDestination destination)
        {
            // The manager must actually be a RoboConfigManager<RoboXMLConfig>; any other
            // implementation makes this cast throw InvalidCastException.
            ImportSettingsFileCore core = new ImportSettingsFileCore(fileName, (RoboConfigManager<RoboXMLConfig>)registry,
                password, destination, null);
            return core.Import();
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = "Settings archives (*.sar)|*.sar|All files (*.*)|*.*";
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    textBoxFile.Text = dlg.FileName;
            }
        }

        private void buttonImport_Click(object sender, EventArgs e)
        {
            // Only the user scope maps to CU; admin and every other scope import into this version
            // keeping the name.
            ImportDestination destination = Destination == ConfigScope.user ? ImportDestination.CU : ImportDestination.ToThisVersionKeepName;
            Cursor = Cursors.WaitCursor;
            bool imported;
            try
            {
                imported = Import(m_Registry, textBoxFile.Text, textBoxPassword.Text, destination);
            }
            finally
            {
                // Reset in finally so a thrown import does not leave the wait cursor showing.
                Cursor = Cursors.Default;
            }
            if (imported)
            {
                MessageBoxEx.Show(this, "Settings imported.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                MessageBoxEx.Show(this, "The settings could not be imported from " + textBoxFile.Text, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
