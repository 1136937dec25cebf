/*
 * Drives the server console's Automation page as a user would, through the ConsoleStart and
 * Dialogs helpers, and then checks what was saved to disk. The first test writes a script file,
 * sets it as the Upload Complete event script for all scripts and reads it back from
 * RSGlobalConfig once the console has closed. The second removes the command and security ini
 * files, hands Dialogs a handler for the SecuritySettings dialog and one for the
 * CustomSecuritySettings dialog that follows, and only then clicks the button that opens them. It
 * then checks both the lists the first dialog showed and the ini entries the new Uploads group
 * produced.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using RoboFTPServer;
using RoboLibrary;
using RoboServerConsole;
using Xunit;

namespace RoboServer.Tests
{
    public class AutomationTests
    {
        /// <summary>
        /// Gives a combo box's items as strings, so they can be compared with string arrays in the
        /// assertions.
        /// </summary>
        private static List<string> Items(Control form, string comboBox)
        {
            return Dialogs.Find<ComboBox>(form, comboBox).Items.Cast<object>().Select(item => item.ToString()).ToList();
        }

        [Fact]
        public void AnEventScriptSetOnTheAutomationPageIsSavedToTheServerConfig()
        {
            string script = Path.Combine(TestInstall.NewFolder("scripts"), "upload.s");
            File.WriteAllText(script, "LOG \"uploaded\"");
            using (MainForm console = ConsoleStart.Open())
            {
                ConsoleStart.Page<Automation>(console, "NodeAutomation");
                Dialogs.Find<RadioButton>(console, "radioButtonScriptsAll").Checked = true;
                Dialogs.Find<ComboBox>(console, "comboBoxSelectEvent").SelectedItem = "Upload Complete";
                Dialogs.Find<TextBox>(console, "textBoxScriptFilename").Text = script;
                Dialogs.Find<Button>(console, "buttonEventScriptsOK").PerformClick();
                console.Close();
            }

            // The config is read only after console.Close has run, so anything written on closing
            // is included in what is checked.
            RSServerConfig sftp = new RSGlobalConfig().Servers[2];
            Assert.Equal(ServerEvtScriptModes.SESModeAll, sftp.ServerEventScriptMode);
            Assert.Equal(script, sftp[ServerEvents.UploadCompleteEvent]);
        }

        [Fact]
        public void SecuritySettingsOpenedFromTheConsoleLoadsTheDefaultsAndSavesANewGroup()
        {
            // With both ini files gone, the dialog has to start from its defaults, which is why
            // the lists are expected to hold exactly E-mail and E-mail Access even though other
            // tests share the install folder.
            File.Delete(Path.Combine(TestInstall.Dir, "RSCommands.ini"));
            File.Delete(Path.Combine(TestInstall.Dir, "RSSecurity.ini"));
            // The lists are filled inside the dialog handler and only checked after the using
            // block, once the console has been closed.
            List<string> groups = null, levels = null;
            using (MainForm console = ConsoleStart.Open())
            using (Dialogs dialogs = new Dialogs())
            {
                ConsoleStart.Page<Automation>(console, "NodeAutomation");
                dialogs.Then<SecuritySettings>(form =>
                {
                    groups = Items(form, "comboBoxGroupName");
                    levels = Items(form, "comboBoxSecurityLevelName");
                    Dialogs.Find<Button>(form, "buttonGroupNew").PerformClick();
                    DataGridView available = Dialogs.Find<DataGridView>(form, "dataGridViewGroupAvailableCommands");
                    // First throws if no row's first cell is RETR, so a changed command list fails
                    // the test here, not at the assertions.
                    DataGridViewRow retr = available.Rows.Cast<DataGridViewRow>().First(row => (string)row.Cells[0].Value == "RETR");
                    available.CurrentCell = retr.Cells[0];
                    // Setting CurrentCell does not raise CellClick, so the protected OnCellClick
                    // is called through reflection to run whatever the form has hooked to that
                    // event before Add is clicked.
                    typeof(DataGridView).GetMethod("OnCellClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(available, new object[] { new DataGridViewCellEventArgs(0, retr.Index) });
                    Dialogs.Find<Button>(form, "buttonGroupAdd").PerformClick();
                    Dialogs.Find<Button>(form, "buttonOK").PerformClick();
                }).Then<CustomSecuritySettings>(form =>
                {
                    Dialogs.Find<TextBox>(form, "textBoxName").Text = "Uploads";
                    Dialogs.Find<TextBox>(form, "textBoxDescription").Text = "Upload commands";
                    Dialogs.Find<Button>(form, "buttonOK").PerformClick();
                });
                Dialogs.Find<Button>(console, "buttonSecuritySettings").PerformClick();
                Assert.Equal(0, dialogs.Left);
                console.Close();
            }

            Assert.Equal(new[] { "E-mail" }, groups);
            Assert.Equal(new[] { "E-mail Access" }, levels);
            IniFile commands = new IniFile(Path.Combine(TestInstall.Dir, "RSCommands.ini"));
            // The section and key names are checked exactly as written, suffix and prefix
            // included, so any change to how groups are stored in the ini files breaks these
            // assertions.
            Assert.Equal("1", commands.IniReadValue("Uploads*", "RETR", null));
            Assert.Equal("1", commands.IniReadValue("All Commands", "-RETR", null));
            IniFile security = new IniFile(Path.Combine(TestInstall.Dir, "RSSecurity.ini"));
            Assert.Equal("Upload commands", security.IniReadValue("All Groups", "-Uploads*", null));
        }
    }
}
