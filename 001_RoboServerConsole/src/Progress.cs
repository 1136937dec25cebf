using System;
using System.Windows.Forms;

namespace RoboServerConsole
{
    public partial class Progress : Form
    {
        // SCAFFOLD
        public string Status { set { } }
    }
}
