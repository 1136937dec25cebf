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
        public void AdministrationsExportWritesAnArchiveThatImportReadsBack()
        {
            MainForm form = ConsoleStart.Open();
            Administration page = ConsoleStart.Page<Administration>(form, "NodeAdministration");
            string archive = Path.Combine(TestInstall.NewFolder("export"), "settings.sar");
            string answer = null;
            using (Dialogs dialogs = new Dialogs()
                .Then<Form>(question => question.DialogResult = DialogResult.OK)
                .Then<ExportSettings>(export =>
                {
                    Dialogs.Find<TextBox>(export, "textBoxFile").Text = archive;
                    Dialogs.Find<TextBox>(export, "textBoxPassword").Text = "archive-pw";
                    Dialogs.Find<Button>(export, "buttonExport").PerformClick();
                })
                .ThenMessage(text => answer = text))
            {
                Dialogs.Find<Button>(page, "buttonExport").PerformClick();
                Assert.Empty(dialogs.Unexpected);
            }
            Assert.Equal("Settings exported to " + archive, answer);

            string rsaKey = new RSGlobalConfig().Servers[2].RSAKeyPath;
            File.Delete(rsaKey);
            IConfigManager registry = new RoboConfigManager<RoboXMLConfig>("Robo-FTP_Server 3.4");
            Assert.True(ImportSettingsFile.Import(registry, archive, "archive-pw", ImportDestination.LM));
            Assert.Equal(2048, ChooseSSHKey.KeyBits(rsaKey));
        }
    }
}
