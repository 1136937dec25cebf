using System;
using System.Windows.Forms;

namespace RoboServerConsole
{
    public partial class Users : UserControl
    {
        // SCAFFOLD
        public void LoadUserSettings() { }
    }
}
