using System;
using System.Windows.Forms;

namespace RoboServerConsole
{
    public partial class ServerAccess : UserControl
    {
        // SCAFFOLD
        public void LoadSettings() { }
        public bool CommitPending { get; set; }
    }
}
