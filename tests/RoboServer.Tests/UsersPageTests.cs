/*
 * Drives the console's Users page through its UserSettings dialog. The tests add and delete a
 * user, switch to the AD home directory with an NTLM choice, and change a password on another tab.
 * Each test answers the dialogs it expects through queued Dialogs handlers. It then checks the
 * list view and the user settings of servers 1 and 2, read through a new RSGlobalConfig.
 */
using System.Linq;
using System.Windows.Forms;
using RoboFTPServer;
using RoboServerConsole;
using Xunit;

namespace RoboServer.Tests
{
    public class UsersPageTests
    {
        [Fact]
        public void AUserAddedThroughUserSettingsIsListedAndStoredOnBothServersThenDeleted()
        {
            Users page = ConsoleStart.Page<Users>(ConsoleStart.Open(), "NodeUsers");
            ListView list = Dialogs.Find<ListView>(page, "listViewUsers");

            using (Dialogs dialogs = new Dialogs().Then<UserSettings>(settings =>
            {
                Dialogs.Find<TextBox>(settings, "textBoxUserName").Text = "dana";
                Dialogs.Find<TextBox>(settings, "textBoxPassword").Text = "pw";
                Dialogs.Find<TextBox>(settings, "textBoxVerifyPassword").Text = "pw";
                Dialogs.Find<Button>(settings, "buttonOK").PerformClick();
            }))
            {
                Dialogs.Find<Button>(page, "buttonAdd").PerformClick();
                Assert.Equal(0, dialogs.Left);
                Assert.Empty(dialogs.Unexpected);
            }

            ListViewItem item = list.Items.Cast<ListViewItem>().Single(i => i.Text == "dana");
            // The second column shows "Both", and each server's copy gets the home folder
            // $SERVERROOT\dana although no home was entered.
            Assert.Equal("Both", item.SubItems[1].Text);
            RSServerCollection servers = new RSGlobalConfig().Servers;
            Assert.Equal(@"$SERVERROOT\dana", servers[1].Users.GetUser("dana").Home);
            Assert.Equal(@"$SERVERROOT\dana", servers[2].Users.GetUser("dana").Home);

            item.Selected = true;
            // Any form shown next, here the delete confirmation, is answered with Yes.
            using (Dialogs dialogs = new Dialogs().Then<Form>(box => box.DialogResult = DialogResult.Yes))
            {
                Dialogs.Find<Button>(page, "buttonDelete").PerformClick();
                Assert.Equal(0, dialogs.Left);
            }

            Assert.DoesNotContain(list.Items.Cast<ListViewItem>(), i => i.Text == "dana");
            servers = new RSGlobalConfig().Servers;
            Assert.Null(servers[1].Users.GetUser("dana"));
            Assert.Null(servers[2].Users.GetUser("dana"));
        }

        [Fact]
        public void TheAdHomeDirectoryKeepsTheAuthenticationChoicesAndTheWindowsOneChosen()
        {
            Users page = ConsoleStart.Page<Users>(ConsoleStart.Open(), "NodeUsers");
            int offered = 0, offeredAfter = 0;
            object chosen = null;
            using (Dialogs dialogs = new Dialogs().Then<UserSettings>(settings =>
            {
                ComboBox auth = Dialogs.Find<ComboBox>(settings, "comboBoxAuthorization");
                // The NTLM choice is made before the AD home directory option is checked, so the
                // test sees whether turning that option on changes the offered items or the
                // selection.
                auth.Text = UserSettings.AUTHNTLM;
                offered = auth.Items.Count;
                Dialogs.Find<RadioButton>(settings, "radioButtonADHomeDirectory").Checked = true;
                offeredAfter = auth.Items.Count;
                chosen = auth.SelectedItem;
                Dialogs.Find<Button>(settings, "buttonCancel").PerformClick();
            }))
            {
                Dialogs.Find<Button>(page, "buttonAdd").PerformClick();
                Assert.Equal(0, dialogs.Left);
            }
            Assert.Equal(offered, offeredAfter);
            // Equals is called on the selected item, so the selection must compare equal to
            // AuthEitherNTLM.
            Assert.True(chosen.Equals(UserAuth.AuthEitherNTLM));
        }

        [Fact]
        public void APasswordChangedAndAppliedFromAnotherTabIsStored()
        {
            Users page = ConsoleStart.Page<Users>(ConsoleStart.Open(), "NodeUsers");
            using (Dialogs dialogs = new Dialogs()
                .Then<UserSettings>(settings => SetPasswordAndApply(settings, "lee", "old-pw", 0))
                .Then<UserSettings>(settings => SetPasswordAndApply(settings, "lee", "new-pw", 1)))
            {
                Dialogs.Find<Button>(page, "buttonAdd").PerformClick();
                Dialogs.Find<ListView>(page, "listViewUsers").Items.Cast<ListViewItem>().Single(i => i.Text == "lee").Selected = true;
                Dialogs.Find<Button>(page, "buttonEdit").PerformClick();
                Assert.Equal(0, dialogs.Left);
                Assert.Empty(dialogs.Unexpected);
            }

            // The stored hash is compared with the one a fresh RSUserConfig computes for new-pw,
            // so the check holds only if the hash depends on the password alone.
            RSUserConfig expected = new RSUserConfig { Password = "new-pw" };
            RSServerCollection servers = new RSGlobalConfig().Servers;
            Assert.Equal(expected.PasswordHash, servers[1].Users.GetUser("lee").PasswordHash);
            Assert.Equal(expected.PasswordHash, servers[2].Users.GetUser("lee").PasswordHash);
        }

        /// <summary>
        /// Fills in the name and both password boxes, switches to the given tab and presses OK, so
        /// the values are applied from whichever tab is current.
        /// </summary>
        private static void SetPasswordAndApply(UserSettings settings, string name, string password, int tab)
        {
            Dialogs.Find<TextBox>(settings, "textBoxUserName").Text = name;
            Dialogs.Find<TextBox>(settings, "textBoxPassword").Text = password;
            Dialogs.Find<TextBox>(settings, "textBoxVerifyPassword").Text = password;
            Dialogs.Find<TabControl>(settings, "tabControl1").SelectedIndex = tab;
            Dialogs.Find<Button>(settings, "buttonOK").PerformClick();
        }
    }
}
