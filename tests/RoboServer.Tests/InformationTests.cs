using System.Windows.Forms;
using RoboLibrary;
using RoboServerConsole;
using Xunit;

namespace RoboServer.Tests
{
    public class InformationTests
    {
        [Fact]
        public void TheInformationPageShowsTheLoggingSettingsAndSavesAChange()
        {
            // Admin scope, with FTP created when missing.
            IConfigManager ftp = new RoboConfigManager<RoboXMLConfig>("Robo-FTP_Server 3.4", ConfigScope.admin).DescendPath("FTP", true);
            ftp.Write<bool>("TraceLog", true);
            ftp.Write<string>("TraceLogName", "trace-test.log");
            using (MainForm console = ConsoleStart.Open())
            {
                // Opening the node builds the page, so its controls can be found on the main form.
                ConsoleStart.Page<Information>(console, "NodeInformation");
                TextBox trace = Dialogs.Find<TextBox>(console, "TraceLog_textBox");
                Assert.Equal("trace-test.log", trace.Text);
                Assert.True(trace.Enabled);

                Dialogs.Find<CheckBox>(console, "ScriptLog_checkBox").Checked = false;
                Dialogs.Find<Button>(console, "buttonLoggingOK").PerformClick();
                console.Close();
            }

            ftp = new RoboConfigManager<RoboXMLConfig>("Robo-FTP_Server 3.4", ConfigScope.admin).DescendPath("FTP", true);
            // The default is true, so false proves the unticked box was saved.
            Assert.False(ftp.Read<bool>("ScriptLog", true));
        }
    }
}
