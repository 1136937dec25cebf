using System;
using System.Windows.Forms;

namespace RoboServerConsole
{
    public partial class VirtualFolders : UserControl
    {
        // SCAFFOLD
        public void LoadSettings() { }
    }
}
