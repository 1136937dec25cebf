/*
 * Creates registry settings for an older product and runs ConfigHelpers.ImportSettings. It answers
 * the dialog by recording the listed versions and pressing Skip, then checks that nothing was
 * imported.
 */
using System.Windows.Forms;
using Microsoft.Win32;
using RoboLibrary;
using Xunit;

namespace RoboServer.Tests
{
    public class ImportSettingsTests
    {
        [Fact]
        public void SkipClosesTheImportDialogWithoutImporting()
        {
            IConfigManager registry = new RoboConfigManager<RoboXMLConfig>("Robo-FTP_Server 3.4");
            using (RegistryKey old = Registry.LocalMachine.CreateSubKey(@"Software\Robo-FTP 3.7"))
            {
                // The install folder is given with a trailing slash, as the stored value is
                // written here.
                old.SetValue("InstallDir", TestInstall.NewFolder("old-3.7") + "/");
                old.CreateSubKey("FTP").SetValue("ScriptLogName", "skipped.log");
            }
            string[] listed = null;
            bool stuck = false;
            // After 20 seconds the guard closes every open form and sets stuck, so a hang fails
            // the test instead of blocking it.
            Timer guard = new Timer { Interval = 20000 };
            guard.Tick += (sender, e) =>
            {
                stuck = true;
                foreach (Form form in Application.OpenForms)
                {
                    form.BeginInvoke(new MethodInvoker(form.Close));
                }
            };
            try
            {
                guard.Start();
                using (Dialogs dialogs = new Dialogs().Then<ImportSettings>(import =>
                {
                    ListBox versions = Dialogs.Find<ListBox>(import, "listBoxVersions");
                    listed = new string[versions.Items.Count];
                    versions.Items.CopyTo(listed, 0);
                    Dialogs.Find<Button>(import, "buttonSkip").PerformClick();
                }))
                {
                    ConfigHelpers.ImportSettings(registry, true, true, "");
                    Assert.Equal(0, dialogs.Left);
                }
            }
            finally
            {
                guard.Dispose();
                // The older key is removed even on failure; false means no error if it is already
                // gone.
                Registry.LocalMachine.DeleteSubKeyTree(@"Software\Robo-FTP 3.7", false);
            }
            Assert.False(stuck);
            Assert.Equal(new[] { "Robo-FTP 3.7(All Users)" }, listed);
            // The default "none" coming back shows that the skipped setting was not copied.
            Assert.Equal("none", registry.Read<string>(@"FTP\ScriptLogName", "none"));
        }
    }
}
