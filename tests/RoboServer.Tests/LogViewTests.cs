using System.Windows.Forms;
using RoboLibrary;
using Xunit;

namespace RoboServer.Tests
{
    public class LogViewTests
    {
        [Fact]
        public void PrintLineAppendsTextAndDetailAndShowsStatus()
        {
            using (LogView view = new LogView("Scheduler"))
            {
                view.Show();
                RichTextBox output = (RichTextBox)view.Controls.Find("richTextBoxOutput", true)[0];

                Assert.True(view.PrintLine("Busy|a.s|Sent|x.txt"));
                Assert.True(view.PrintLine("Idle|a.s"));

                Assert.Equal("Sent - x.txt\n", output.Text);
                Assert.Equal("Scheduler Trace Window", view.Text);
            }
        }
    }
}
