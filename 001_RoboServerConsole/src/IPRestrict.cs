using System;
using System.Windows.Forms;

namespace RoboServerConsole
{
    public partial class IPRestrict : UserControl
    {
        // SCAFFOLD
        public string[] Addresses { get; set; }
        public bool CommitPending { get; set; }
        public int MaxFailedLogins { get; set; }
        public RoboFTPServer.RestrictBehaviors RestrictBehavoir { get; set; }
    }
}
