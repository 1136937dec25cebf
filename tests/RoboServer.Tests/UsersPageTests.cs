using System.IO;
using System.Linq;
using System.Windows.Forms;
using RoboFTPServer;
using RoboLibrary;
using RoboServerConsole;
using Xunit;

namespace RoboServer.Tests
{
    public class UsersPageTests
    {
        private static MainForm OpenConsole()
        {
            Directory.CreateDirectory(TestInstall.Dir);
            File.Copy(Path.Combine(Path.GetDirectoryName(typeof(UsersPageTests).Assembly.Location), "RoboFTPServer.exe"), Path.Combine(TestInstall.Dir, "RoboFTPServer.exe"), true);
            MainForm form = new MainForm(new RoboConfigManager<RoboXMLConfig>("Robo-FTP_Server 3.4", ConfigScope.admin), new string[0]);
            typeof(MainForm).Assembly.GetType("RoboServerConsole.Program").GetProperty("MainForm").SetValue(null, form);
            form.Show();
            return form;
        }

        [Fact]
        public void AUserAddedThroughUserSettingsIsListedAndStoredOnBothServersThenDeleted()
        {
            MainForm form = OpenConsole();
            TreeView tree = Dialogs.Find<TreeView>(form, "treeViewMainForm");
            tree.SelectedNode = tree.Nodes.Find("NodeUsers", true)[0];
            Users page = form.Controls.Find("panelMainForm", true)[0].Controls.OfType<Users>().Single();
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
            Assert.Equal("Both", item.SubItems[1].Text);
            RSServerCollection servers = new RSGlobalConfig().Servers;
            Assert.Equal(@"$SERVERROOT\dana", servers[1].Users.GetUser("dana").Home);
            Assert.Equal(@"$SERVERROOT\dana", servers[2].Users.GetUser("dana").Home);

            item.Selected = true;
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
    }
}
