using System;
using System.Windows.Forms;

namespace RoboServerConsole
{
    public partial class Automation : UserControl
    {
        // SCAFFOLD
        public void LoadEventScriptConfig() { }
    }
}
