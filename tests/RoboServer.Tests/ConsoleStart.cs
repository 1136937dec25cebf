using System.IO;
using System.Linq;
using System.Windows.Forms;
using RoboLibrary;
using RoboServerConsole;

namespace RoboServer.Tests
{
    /// <summary>
    /// Builds and shows the console's main window as Program.Main does, with the server's
    /// executable and the script editor's stand-in installed where the console runs them. Showing it runs the start-up: the service
    /// is registered and started, and a new install gets the default server config. The servers'
    /// start is refused while nothing is licensed; the box that reports it is read into
    /// StartMessage.
    /// </summary>
    public static class ConsoleStart
    {
        private static MainForm open;

        public static string StartMessage;

        public static MainForm Open()
        {
            if (open != null)
            {
                open.Dispose();
            }
            Directory.CreateDirectory(TestInstall.Dir);
            string bin = Path.GetDirectoryName(typeof(ConsoleStart).Assembly.Location);
            File.Copy(Path.Combine(bin, "RoboFTPServer.exe"), Path.Combine(TestInstall.Dir, "RoboFTPServer.exe"), true);
            File.Copy(Path.Combine(bin, "ScriptEditor.exe"), Path.Combine(TestInstall.Dir, "Robo-EDIT.exe"), true);
            File.Copy(Path.Combine(bin, "ScriptEditor.exe"), Path.Combine(TestInstall.Dir, "Configurator.exe"), true);

            open = new MainForm(new RoboConfigManager<RoboXMLConfig>("Robo-FTP_Server 3.4", ConfigScope.admin), new string[0]);
            typeof(MainForm).Assembly.GetType("RoboServerConsole.Program").GetProperty("MainForm").SetValue(null, open);
            StartMessage = null;
            using (new Dialogs().ThenMessage(text => StartMessage = text))
            {
                open.Show();
            }
            return open;
        }

        /// <summary>
        /// Selects a page in the tree, as a click on it does, and returns the page shown.
        /// </summary>
        public static T Page<T>(MainForm form, string node) where T : Control
        {
            TreeView tree = Dialogs.Find<TreeView>(form, "treeViewMainForm");
            tree.SelectedNode = tree.Nodes.Find(node, true)[0];
            return form.Controls.Find("panelMainForm", true)[0].Controls.OfType<T>().Single();
        }
    }
}
