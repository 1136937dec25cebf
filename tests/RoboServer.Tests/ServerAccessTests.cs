/*
 * Drives the server-access page as a user would: choose restrict-only, add one address and press
 * OK. It then checks that the saved settings of servers 1 and 2 both hold the address and that a
 * reopened page shows it again.
 */
using System.Linq;
using System.Windows.Forms;
using RoboFTPServer;
using RoboServerConsole;
using Xunit;

namespace RoboServer.Tests
{
    public class ServerAccessTests
    {
        [Fact]
        public void HostRestrictionsSetOnTheServerAccessPageAreSavedForBothServersAndShownAgain()
        {
            ServerAccess page = ConsoleStart.Page<ServerAccess>(ConsoleStart.Open(), "NodeServerAccess");
            Dialogs.Find<ComboBox>(page, "comboBoxBehavior").SelectedIndex = (int)RestrictBehaviors.RestrictOnly;
            Dialogs.Find<TextBox>(page, "textBoxAddress").Text = "10.1.2.3";
            Dialogs.Find<Button>(page, "buttonAdd").PerformClick();
            Dialogs.Find<Button>(page, "buttonOK").PerformClick();

            // A new RSGlobalConfig is read rather than the page's own state, so the assertions see
            // the saved values.
            RSGlobalConfig config = new RSGlobalConfig();
            for (int server = 1; server <= 2; server++)
            {
                Assert.Equal(RestrictBehaviors.RestrictOnly, config.Servers[server].RestrictHostsBehavior);
                Assert.Equal(new[] { "10.1.2.3" }, config.Servers[server].RestrictedHosts.Cast<string>());
            }

            page = ConsoleStart.Page<ServerAccess>(ConsoleStart.Open(), "NodeServerAccess");
            Assert.Equal((int)RestrictBehaviors.RestrictOnly, Dialogs.Find<ComboBox>(page, "comboBoxBehavior").SelectedIndex);
            Assert.Equal(new object[] { "10.1.2.3" }, Dialogs.Find<ListBox>(page, "listBoxAddresses").Items.Cast<object>());
            // Opened afresh with nothing changed, the page must keep its OK button hidden.
            Assert.False(Dialogs.Find<Button>(page, "buttonOK").Visible);
        }
    }
}
