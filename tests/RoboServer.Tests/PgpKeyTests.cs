using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using RoboLibrary;
using SBPGPKeys;
using Xunit;

namespace RoboServer.Tests
{
    public class PgpKeyTests
    {
        private const string AppName = "Robo-FTP_Server 3.4";

        [Fact]
        public void CreatedKeyIsListedAsPublicAndPrivateWithItsExpiryAndSavedPassphrase()
        {
            IConfigManager registry = new RoboConfigManager<RoboXMLConfig>(AppName);
            Assert.Equal("New PGP keypair successfully created.", CreateKey(registry, "Listed Key", "pgp-pass-1", 30));

            using (Form host = new Form())
            {
                ManagePGPKeys keys = new ManagePGPKeys();
                host.Controls.Add(keys);
                host.Show();
                keys.InitManagePGPKeys(registry, "Robo-FTP");

                DataGridViewRow pub = Row(keys, "dataGridViewPublicKeys", "Listed Key <listed@example.test>");
                DataGridViewRow priv = Row(keys, "dataGridViewPrivateKeys", "Listed Key <listed@example.test>");
                TElPGPPublicKey key = ((ManagePGPKeys.KeyData)priv.Tag).publicKey;
                string keyID = PGPKeyManagement.ConvertKeyID(key.KeyID());
                Assert.Equal(keyID, (string)priv.Cells[2].Value);
                Assert.Equal(keyID, (string)pub.Cells[2].Value);
                Assert.Equal(1, key.SubkeyCount);
                Assert.InRange((DateTime.Parse((string)priv.Cells[0].Value) - DateTime.Today).TotalDays, 29, 31);

                using (PGPExportWarningDialog warning = new PGPExportWarningDialog(registry.DescendPath("PGPKeys", true), key))
                {
                    Assert.Equal("pgp-pass-1", Dialogs.Find<TextBox>(warning, "Passphrase_textBox").Text);
                }
            }
        }

        [Fact]
        public void PrivateKeyExportWritesOneArmoredSecretKeyAndShowsItsPassphrase()
        {
            IConfigManager registry = new RoboConfigManager<RoboXMLConfig>(AppName);
            CreateKey(registry, "Exported Key", "pgp-pass-2", 0);
            string folder = TestInstall.NewFolder("export");
            string shown = null;

            using (Form host = new Form())
            {
                ManagePGPKeys keys = new ManagePGPKeys();
                host.Controls.Add(keys);
                host.Show();
                keys.InitManagePGPKeys(registry, "Robo-FTP");
                Dialogs.Find<TabControl>(keys, "tabControl1").SelectedIndex = 1;
                Click(keys, "dataGridViewPrivateKeys", "Exported Key <exported@example.test>");

                using (Dialogs dialogs = new Dialogs()
                    .Then<ExportPGPKey>(export =>
                    {
                        Assert.Equal("Exported Key", export.ExportFilenamePrefix);
                        export.ExportFolder = folder;
                        Dialogs.Find<Button>(export, "buttonOK").PerformClick();
                    })
                    .ThenMessage(text => { })
                    .Then<PGPExportWarningDialog>(warning =>
                    {
                        shown = Dialogs.Find<TextBox>(warning, "Passphrase_textBox").Text;
                        warning.Close();
                    }))
                {
                    Dialogs.Find<Button>(keys, "buttonPrivateKeyExport").PerformClick();
                    Assert.Equal(0, dialogs.Left);
                    Assert.Empty(dialogs.Unexpected);
                }
            }

            string exported = Path.Combine(folder, "Exported Key.asc");
            Assert.StartsWith("-----BEGIN PGP PRIVATE KEY BLOCK-----", File.ReadAllText(exported));
            Assert.False(File.Exists(Path.Combine(folder, "Exported Key_pub.asc")));
            TElPGPKeyring ring = new TElPGPKeyring();
            ring.Load(exported, null, true);
            Assert.Equal(1, ring.SecretCount);
            Assert.Equal("Exported Key <exported@example.test>", ring.get_PublicKeys(0).get_UserIDs(0).Name);
            Assert.Equal("pgp-pass-2", shown);
        }

        [Fact]
        public void FingerprintOfAListedKeyIsShownWithItsSubkeys()
        {
            IConfigManager registry = new RoboConfigManager<RoboXMLConfig>(AppName);
            CreateKey(registry, "Printed Key", "pgp-pass-3", 0);
            string shown = null;

            using (Form host = new Form())
            {
                ManagePGPKeys keys = new ManagePGPKeys();
                host.Controls.Add(keys);
                host.Show();
                keys.InitManagePGPKeys(registry, "Robo-FTP");
                DataGridViewRow row = Click(keys, "dataGridViewPublicKeys", "Printed Key <printed@example.test>");
                TElPGPPublicKey key = ((ManagePGPKeys.KeyData)row.Tag).publicKey;

                using (Dialogs dialogs = new Dialogs().Then<KeyFingerprint>(print =>
                {
                    shown = Dialogs.Find<TextBox>(print, "textBoxFingerprint").Text;
                    print.Close();
                }))
                {
                    row.DataGridView.ContextMenuStrip.Items["showKeyFingerprintToolStripMenuItem"].PerformClick();
                    Assert.Equal(0, dialogs.Left);
                }

                string[] lines = shown.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
                Assert.Equal(2, lines.Length);
                Assert.Matches("^[0-9A-F]{40}$", lines[0]);
                Assert.EndsWith((string)row.Cells[2].Value, lines[0]);
                Assert.Equal("Sub key:" + PGPKeyManagement.ConvertKeyID(key.get_Subkeys(0).KeyFP()), lines[1]);
            }
        }

        [Fact]
        public void ImportDialogRefusesAMissingFileAndHandsOnAnExistingOne()
        {
            IConfigManager registry = new RoboConfigManager<RoboXMLConfig>(AppName);
            string file = Path.Combine(TestInstall.NewFolder("import"), "partner.asc");
            string refused = null;

            using (ImportPGPKey import = new ImportPGPKey(registry, "Robo-FTP"))
            using (Dialogs dialogs = new Dialogs().ThenMessage(text => refused = text))
            {
                import.Show();
                Assert.NotNull(Dialogs.Find<Button>(import, "SSHKeyFile_button").Image);
                TextBox name = Dialogs.Find<TextBox>(import, "ImportFileName_textBox");
                name.Text = file;
                Dialogs.Find<Button>(import, "OK_button").PerformClick();
                Assert.Equal("Key file does not exist or cannot be opened.", refused);
                Assert.True(import.Visible);

                File.WriteAllText(file, "-----BEGIN PGP PUBLIC KEY BLOCK-----");
                Dialogs.Find<Button>(import, "OK_button").PerformClick();
                Assert.Equal(DialogResult.OK, import.DialogResult);
                Assert.Equal(file, import.ImportFileName);
            }
        }

        [Fact]
        public void DefaultKeyTickedInThePrivateListIsStoredInTheConfig()
        {
            IConfigManager registry = new RoboConfigManager<RoboXMLConfig>(AppName);
            CreateKey(registry, "First Default", "pgp-pass-4", 0);
            CreateKey(registry, "Second Default", "pgp-pass-5", 0);

            using (Form host = new Form { ClientSize = new Size(500, 300) })
            {
                ManagePGPKeys keys = new ManagePGPKeys { Dock = DockStyle.Fill };
                host.Controls.Add(keys);
                host.Show();
                keys.InitManagePGPKeys(registry, "Robo-FTP");
                Dialogs.Find<TabControl>(keys, "tabControl1").SelectedIndex = 1;
                DataGridViewRow row = Row(keys, "dataGridViewPrivateKeys", "Second Default <second@example.test>");
                DataGridView grid = row.DataGridView;
                Rectangle box = grid.GetCellDisplayRectangle(3, row.Index, false);
                Assert.InRange(box.Width, 1, grid.ClientSize.Width);
                Assert.InRange(box.Right, box.Width, grid.ClientSize.Width);

                MouseEventArgs click = new MouseEventArgs(MouseButtons.Left, 1, box.X + box.Width / 2, box.Y + box.Height / 2, 0);
                foreach (string step in new[] { "OnMouseDown", "OnMouseUp", "OnMouseClick" })
                {
                    typeof(DataGridView).GetMethod(step, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { click });
                }
                Assert.True(Dialogs.Find<Button>(keys, "buttonPrivateKeyEdit").Enabled);
                Assert.Equal((string)row.Cells[2].Value, registry.DescendPath("PGPKeys", false).Read<string>("", ""));
            }
        }

        private static string CreateKey(IConfigManager registry, string name, string passphrase, int expiresInDays)
        {
            string result = null;
            using (CreatePGPKey create = new CreatePGPKey(registry, "Robo-FTP"))
            using (Dialogs dialogs = new Dialogs().ThenMessage(text => result = text))
            {
                create.Show();
                Dialogs.Find<TextBox>(create, "KeyUserName_textBox").Text = name;
                Dialogs.Find<TextBox>(create, "KeyEMailAddress_textBox").Text = name.Split(' ')[0].ToLowerInvariant() + "@example.test";
                Dialogs.Find<TextBox>(create, "KeyPassphrase_textBox").Text = passphrase;
                Dialogs.Find<TextBox>(create, "KeyValidation_textBox").Text = passphrase;
                Dialogs.Find<RadioButton>(create, "Bits1024_radioButton").Checked = true;
                if (expiresInDays > 0)
                {
                    Dialogs.Find<RadioButton>(create, "Date_radioButton").Checked = true;
                    Dialogs.Find<DateTimePicker>(create, "KeyExpires_dateTimePicker").Value = DateTime.Today.AddDays(expiresInDays);
                }
                Dialogs.Find<Button>(create, "OK_button").PerformClick();
                Assert.Equal(0, dialogs.Left);
                Assert.Empty(dialogs.Unexpected);
            }
            return result;
        }

        private static DataGridViewRow Click(ManagePGPKeys keys, string grid, string name)
        {
            DataGridViewRow row = Row(keys, grid, name);
            row.DataGridView.CurrentCell = row.Cells[1];
            row.Selected = true;
            typeof(DataGridView).GetMethod("OnCellClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(row.DataGridView, new object[] { new DataGridViewCellEventArgs(1, row.Index) });
            return row;
        }

        private static DataGridViewRow Row(ManagePGPKeys keys, string grid, string name)
        {
            return Dialogs.Find<DataGridView>(keys, grid).Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[1].Value == name);
        }
    }
}
