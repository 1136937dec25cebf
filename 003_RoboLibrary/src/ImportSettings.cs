/*
 * Dialog that lists the versions passed in by the caller and preselects the first. On Import it
 * asks the config manager to import the chosen version, then reports success or the names of the
 * failing settings, and closes.
 */
using System;
using System.Windows.Forms;

namespace RoboLibrary
{
    /// <summary>
    /// Offers the settings of the older versions found on this machine for import.
    /// </summary>
    public partial class ImportSettings : Form
    {
        private readonly IConfigManager m_Registry;

        public ImportSettings(IConfigManager registry, string[] versions)
        {
            InitializeComponent();
            m_Registry = registry;
            listBoxVersions.Items.AddRange(versions);
            // Preselecting the first entry lets Enter import straight away; an empty list leaves
            // nothing selected, and Import then does nothing.
            if (versions.Length > 0)
                listBoxVersions.SelectedIndex = 0;
        }

        private void buttonImport_Click(object sender, EventArgs e)
        {
            if (listBoxVersions.SelectedItem == null)
                return;
            ImportSettingsResults results;
            Cursor = Cursors.WaitCursor;
            try
            {
                m_Registry.ImportVersion((string)listBoxVersions.SelectedItem, out results);
            }
            finally
            {
                // Restored in finally so an exception from ImportVersion does not leave the wait
                // cursor on; the exception still propagates.
                Cursor = Cursors.Default;
            }
            if (results.m_Failures.Count == 0)
                MessageBoxEx.Show(this, ConfigHelpers.c_ImportCompleteMsg, Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            else
                MessageBoxEx.Show(this, "Some settings could not be imported:\r\n" + string.Join("\r\n", new System.Collections.Generic.List<string>(results.m_Failures.Keys).ToArray()),
                    Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            Close();
        }
    }
}
