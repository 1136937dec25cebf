/*
 * Round-trips settings through the Administration page's export and import buttons. After the
 * export, the test deletes the RSA key, changes a registry value and raises the FTP timeout. It
 * then imports the archive and checks that all three are back as exported. RunSettingsDialog
 * queues answers for every dialog that a press opens.
 */
using System.IO;
using System.Windows.Forms;
using RoboFTPServer;
using RoboLibrary;
using RoboServerConsole;
using Xunit;

namespace RoboServer.Tests
{
    public class ExportSettingsTests
    {
        [Fact]
        public void AdministrationsImportPutsBackWhatItsExportTook()
        {
            MainForm form = ConsoleStart.Open();
            Administration page = ConsoleStart.Page<Administration>(form, "NodeAdministration");
            IConfigManager registry = new RoboConfigManager<RoboXMLConfig>("Robo-FTP_Server 3.4");
            registry.Write(@"Archive\Machine", "exported");
            int timeout = new RSGlobalConfig().Servers[1].Timeout;
            string archive = Path.Combine(TestInstall.NewFolder("export"), "settings.sar");
            // The message must name the archive path that was typed into the dialog.
            Assert.Equal("Settings exported to " + archive, RunSettingsDialog<ExportSettings>(page, "buttonExport", archive));

            string rsaKey = new RSGlobalConfig().Servers[2].RSAKeyPath;
            File.Delete(rsaKey);
            registry.Write(@"Archive\Machine", "changed");
            RSGlobalConfig config = new RSGlobalConfig();
            config.Servers[1].Timeout = timeout + 1;
            config.SaveConfig();
            Assert.Equal("Settings imported.", RunSettingsDialog<ImportSettingsFile>(page, "buttonImport", archive));

            // A 2048-bit key at the deleted path shows that the key file was restored from the
            // archive.
            Assert.Equal(2048, ChooseSSHKey.KeyBits(rsaKey));
            Assert.Equal("exported", registry.Read<string>(@"Archive\Machine", ""));
            Assert.Equal(timeout, new RSGlobalConfig().Servers[1].Timeout);
        }

        /// <summary>
        /// Presses the page's button, agrees to stop the service, fills the settings dialog that
        /// opens (its button has the same name) and returns the message it ends with.
        /// </summary>
        private static string RunSettingsDialog<T>(Administration page, string button, string archive) where T : Form
        {
            string answer = null;
            // Three answers, in order: any first modal form is given OK to stop the service, then
            // the settings dialog is filled, then the closing message is read.
            using (Dialogs dialogs = new Dialogs()
                .Then<Form>(question => question.DialogResult = DialogResult.OK)
                .Then<T>(settings =>
                {
                    Dialogs.Find<TextBox>(settings, "textBoxFile").Text = archive;
                    // Export and import use the same password, so the import can read what the
                    // export wrote.
                    Dialogs.Find<TextBox>(settings, "textBoxPassword").Text = "archive-pw";
                    Dialogs.Find<Button>(settings, button).PerformClick();
                })
                .ThenMessage(text => answer = text))
            {
                Dialogs.Find<Button>(page, button).PerformClick();
                Assert.Empty(dialogs.Unexpected);
            }
            return answer;
        }
    }
}
