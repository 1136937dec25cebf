using System;
using System.IO;
using System.Windows.Forms;
using Common.Logging;
using RoboLibrary;

namespace RoboLibraryExample
{
    public partial class ExampleWindow : Form
    {
        private const string ProgramTitle = "Robo-FTP";

        private ILog logger = LogManager.GetLogger<ExampleWindow>();
        private IConfigManager m_Registry;

        public ExampleWindow()
        {
            InitializeComponent();
            m_Registry = new RoboConfigManager<RoboXMLConfig>(ConfigScope.admin);
            managePGPKeys.InitManagePGPKeys(m_Registry, ProgramTitle);
        }

        private void buttonCreatePGP_Click(object sender, EventArgs e)
        {
            using (CreatePGPKey dlg = new CreatePGPKey(m_Registry, ProgramTitle))
            {
                dlg.ShowDialog(this);
            }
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
                        MessageBoxEx.Show(this, PGPKeyManagement.ImportKeyRing(keys, m_Registry.GetStoreFilePath("PGP Keys", "Robo-FTP.pkr"),
                            m_Registry.GetStoreFilePath("PGP Keys", "Robo-FTP.skr"), new ImportSettingsResults()), ProgramTitle);
                    }
                }
                catch (Exception ex)
                {
                    MessageBoxEx.Show(this, "Could not import " + dlg.ImportFileName + ": " + ex.Message, ProgramTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            managePGPKeys.InitManagePGPKeys(m_Registry, ProgramTitle);
        }

        private void tabs_SelectedIndexChanged(object sender, EventArgs e)
        {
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
                SSHKeysProperties.Spawn((string)listSSHKeys.SelectedItem, this, logger, m_Registry.DescendPath("SSH Keys", true));
            }
        }
    }
}
