/*
 * Builds the fixed About dialog and fills its version label from a new RSGlobalConfig when
 * constructed.
 */
using System.Windows.Forms;
using RoboFTPServer;

namespace RoboServerConsole
{
    public partial class AboutRoboFTPServer : Form
    {
        public AboutRoboFTPServer()
        {
            InitializeComponent();
            labelVersion.Text = "Version " + new RSGlobalConfig().Version;
        }
    }
}
