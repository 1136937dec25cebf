using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RoboServerConsole
{
    public partial class VirtualFoldersCtrl : UserControl
    {
        // SCAFFOLD
        public class VirtualFolderItem { public VirtualFolderItem(RoboFTPServer.RSVirtualFolder f) { } public VirtualFolderItem(string n, string r, string s, int p) { } public string Name, Relative, Resolved; public int Permissions; }
        public bool CommitPending { get; set; }
        public string UserName { get; set; }
        public event EventHandler CommitChanged;
        public List<VirtualFolderItem> Items = new List<VirtualFolderItem>();
    }
}
