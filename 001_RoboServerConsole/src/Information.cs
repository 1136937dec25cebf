using System;
using System.Windows.Forms;

namespace RoboServerConsole
{
    public partial class Information : UserControl
    {
        // SCAFFOLD
        public void Initialize(RoboLibrary.IConfigManager r, string p) { }
        public void LoadClientsOnlineSettings() { }
        public void LoadLoggingSettings() { }
    }
}
