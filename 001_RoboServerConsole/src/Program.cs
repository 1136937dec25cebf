/*
 * Starts the console by setting up WinForms rendering, opening the machine-wide XML configuration
 * and running MainForm, which stays reachable through the static property. HandleException logs an
 * error and shows it to the user.
 */
using System;
using System.Windows.Forms;

using Common.Logging;

using RoboLibrary;

namespace RoboServerConsole
{
    static class Program
    {
        public const string APP_NAME = "Robo-FTP Server Console";

        private static ILog logger = LogManager.GetLogger(typeof(Program));

        public static MainForm MainForm { get; private set; }

        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            // Must run before any window is created, which WinForms enforces by throwing.
            Application.SetCompatibleTextRenderingDefault(false);

            IConfigManager registry = new RoboConfigManager<RoboXMLConfig>("Robo-FTP_Server 3.4", ConfigScope.admin);
            MainForm = new MainForm(registry, args);
            Application.Run(MainForm);
        }

        public static void HandleException(Exception ex, IWin32Window owner, string msg)
        {
            logger.Error(msg, ex);
            MessageBoxEx.Show(owner, msg + "\n\n" + ex.Message, APP_NAME, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
