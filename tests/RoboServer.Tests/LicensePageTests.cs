using System.ServiceProcess;
using System.Windows.Forms;
using RoboLibrary;
using RoboServerConsole;
using Xunit;

namespace RoboServer.Tests
{
    public class LicensePageTests
    {
        [Fact]
        public void TheLicensePageShowsNotLicensedAndRefusesASiteKeyWithTheServiceStoppedMeanwhile()
        {
            MainForm form = ConsoleStart.Open();
            LicenseTab page = ConsoleStart.Page<LicenseTab>(form, "NodeLicense");
            Assert.Equal("Not licensed", Dialogs.Find<Label>(page, "labelStatus").Text);

            ServiceControllerStatus duringBegin = ServiceControllerStatus.Running, afterEnd = ServiceControllerStatus.Stopped;
            page.BeginManageLicense += (s, e) => duringBegin = new ServiceController("RoboFTPServer").Status;
            page.EndManageLicense += (s, e) => afterEnd = new ServiceController("RoboFTPServer").Status;
            string answer = null;
            using (Dialogs dialogs = new Dialogs().Then<Form>(question => question.DialogResult = DialogResult.OK).ThenMessage(text => answer = text))
            {
                Dialogs.Find<TextBox>(page, "textBoxSiteKey").Text = "ABCD-1234-EFGH";
                Dialogs.Find<Button>(page, "buttonActivate").PerformClick();
                Assert.Empty(dialogs.Unexpected);
            }

            Assert.Equal(ServiceControllerStatus.Stopped, duringBegin);
            Assert.Equal(ServiceControllerStatus.Running, afterEnd);
            Assert.Equal("The site key was not accepted.", answer);
            Assert.Equal(RoboLicenseInternals.RoboActivationType.None, page.ActivationType);
            Assert.Equal("Not licensed", Dialogs.Find<Label>(page, "labelStatus").Text);
        }
    }
}
