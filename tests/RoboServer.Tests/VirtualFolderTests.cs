/*
 * Walks the user settings dialog through creating an FTP user with one virtual folder, then reads
 * a fresh RSGlobalConfig to check what was saved. The create-folder handler is registered with
 * Dialogs before the Add click that opens that dialog.
 */
using System.IO;
using System.Windows.Forms;
using RoboFTPServer;
using RoboServerConsole;
using Xunit;

namespace RoboServer.Tests
{
    public class VirtualFolderTests
    {
        [Fact]
        public void AVirtualFolderAddedOnTheUserSettingsTabIsStoredInTheUsersConfig()
        {
            ConsoleStart.Open();
            string physical = TestInstall.NewFolder("reports");
            using (Dialogs dialogs = new Dialogs())
            using (UserSettings settings = new UserSettings(0, 0))
            {
                settings.Show();
                Dialogs.Find<TextBox>(settings, "textBoxUserName").Text = "vfuser";
                Dialogs.Find<TextBox>(settings, "textBoxPassword").Text = "secret";
                Dialogs.Find<TextBox>(settings, "textBoxVerifyPassword").Text = "secret";
                Dialogs.Find<RadioButton>(settings, "radioButtonFTP").Checked = true;
                Dialogs.Find<TabControl>(settings, "tabControl1").SelectedTab = Dialogs.Find<TabPage>(settings, "tabPageVirtualFolders");

                dialogs.Then<CreateVirtualFolder>(form =>
                {
                    Dialogs.Find<TextBox>(form, "textBoxVirtualFolderPath").Text = "/pub/reports";
                    Dialogs.Find<TextBox>(form, "textBoxPhysicalPathLocated").Text = physical;
                    // Unchecking this removes the delete-dir bit that the last assertion checks.
                    Dialogs.Find<CheckBox>(form, "checkBoxDelDir").Checked = false;
                    Dialogs.Find<Button>(form, "buttonCreate").PerformClick();
                });
                Dialogs.Find<Button>(Dialogs.Find<VirtualFoldersCtrl>(settings, "virtualFoldersCtrl1"), "buttonAdd").PerformClick();
                // Expects no queued handler to be left, so the Add click must have raised the
                // create-folder dialog.
                Assert.Equal(0, dialogs.Left);
                Dialogs.Find<Button>(settings, "buttonOK").PerformClick();
                Assert.Empty(dialogs.Unexpected);
            }

            RSVirtualFolder folder = new RSGlobalConfig().Servers[1].Users.GetUser("vfuser").VirtualFolders[1];
            Assert.Equal("reports", folder.Name);
            // The virtual path /pub/reports is split: its last segment becomes the name, and its
            // parent becomes the relative path with a backslash.
            Assert.Equal("\\pub", folder.Relative);
            Assert.Equal(physical, folder.Resolved);
            // The expected value is every bit of 0xFF except PermissionDeleteDir.
            Assert.Equal(0xFF & ~(int)RoboPermissions.PermissionDeleteDir, folder.Permissions);
        }
    }
}
