/*
 * Checks two SFTP server key rules on the console's SFTP page. Turning on high security with a
 * 1024-bit RSA key is refused with a message and the box stays clear, while server 2's configured
 * key is accepted. A key whose file cannot be written is reported, while the create dialog stays
 * open and the key path is left unchanged.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using RoboFTPServer;
using RoboServerConsole;
using SBSSHKeyStorage;
using Xunit;

namespace RoboServer.Tests
{
    public class SftpServerKeyTests
    {
        private static void Click(Control control)
        {
            // Calls the protected OnClick through reflection, which raises Click even on a
            // CheckBox, which has no PerformClick; on a CheckBox it also toggles Checked.
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
        }

        [Fact]
        public void HighSecurityModeRefusesAnRsaKeyBelow2048Bits()
        {
            MainForm form = ConsoleStart.Open();
            SFTPServer page = ConsoleStart.Page<SFTPServer>(form, "NodeSFTPServer");
            string weakKey = Path.Combine(TestInstall.NewFolder("keys"), "weak.rsa");
            TElSSHKey key = new TElSSHKey();
            key.Generate(0, 1024);
            key.SavePrivateKey(weakKey, "");
            CheckBox security = Dialogs.Find<CheckBox>(page, "checkBoxSecurity");
            TextBox keyPath = Dialogs.Find<TextBox>(page, "textBoxRSAKeyPathName");

            string answer = null;
            keyPath.Text = weakKey;
            using (Dialogs dialogs = new Dialogs().ThenMessage(text => answer = text))
            {
                Click(security);
            }
            Assert.Equal("You must first create a 2048 bit RSA key", answer);
            Assert.False(security.Checked);

            // With server 2's configured key in the path, the same click must leave the box
            // checked.
            keyPath.Text = new RSGlobalConfig().Servers[2].RSAKeyPath;
            Click(security);
            Assert.True(security.Checked);
        }

        [Fact]
        public void AKeyThatCannotBeSavedIsReportedAndTheKeyPathStaysAsItWas()
        {
            MainForm form = ConsoleStart.Open();
            SFTPServer page = ConsoleStart.Page<SFTPServer>(form, "NodeSFTPServer");
            TextBox keyPath = Dialogs.Find<TextBox>(page, "textBoxRSAKeyPathName");
            string before = keyPath.Text;

            string answer = null;
            bool stayedOpen = false;
            using (Dialogs dialogs = new Dialogs().Then<CreateServerKey>(dialog =>
            {
                // The file is placed in a subfolder that was never created, so saving the key
                // fails.
                Dialogs.Find<TextBox>(dialog, "textBoxKeyFileName").Text = Path.Combine(TestInstall.NewFolder("keys"), "missing", "server.rsa");
                Dialogs.Find<RadioButton>(dialog, "radioButton1024Bits").Checked = true;
                Dialogs.Find<Button>(dialog, "buttonCreate").PerformClick();
                // Pumps messages for up to 600 rounds of 50 ms, about 30 seconds, until the
                // message arrives or the dialog closes; whether it stayed open is recorded before
                // Cancel.
                for (int wait = 0; wait < 600 && answer == null && dialog.Visible; wait++)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(50);
                }
                stayedOpen = dialog.Visible;
                Dialogs.Find<Button>(dialog, "buttonCancel").PerformClick();
            }).ThenMessage(text => answer = text))
            {
                Click(Dialogs.Find<Button>(page, "buttonCreateRSAKey"));
            }
            Assert.StartsWith("Unable to create key file.", answer);
            Assert.True(stayedOpen);
            Assert.Equal(before, keyPath.Text);
        }
    }
}
