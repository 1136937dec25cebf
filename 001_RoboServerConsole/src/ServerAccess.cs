/*
 * Edits one host restriction list through the embedded IPRestrict control, whose CommitPending
 * flag records unsaved edits. LoadSettings fills the control from the first server's config;
 * SaveSettings writes the same behavior and list to both servers and then syncs. CommitChanged
 * shows Apply and Cancel only while edits are pending, and Cancel clears the flag before
 * reloading.
 */
using System;
using System.Windows.Forms;
using RoboFTPServer;

namespace RoboServerConsole
{
    /// <summary>
    /// The host restrictions of the FTP and SFTP servers. Both servers share one list, as the
    /// import of the old settings file sets them; it is read from the FTP server.
    /// </summary>
    public partial class ServerAccess : UserControl
    {
        public bool CommitPending
        {
            get { return ipRestrict1.CommitPending; }
            set { ipRestrict1.CommitPending = value; }
        }

        public ServerAccess()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Does nothing while edits are pending.
        /// </summary>
        public void LoadSettings()
        {
            if (!CommitPending)
            {
                try
                {
                    RSServerConfig cfg = new RSGlobalConfig().Servers[1];
                    ipRestrict1.RestrictBehavoir = cfg.RestrictHostsBehavior;
                    string[] hosts = new string[cfg.RestrictedHosts.Count];
                    // RestrictedHosts is 1-based: with three hosts, entries 1 to 3 land in array
                    // slots 0 to 2.
                    for (int i = 0; i < hosts.Length; i++)
                    {
                        hosts[i] = cfg.RestrictedHosts[i + 1];
                    }
                    ipRestrict1.Addresses = hosts;
                    // Cleared after the control has been filled, so the loaded list counts as
                    // saved.
                    CommitPending = false;
                }
                catch (Exception e)
                {
                    Program.HandleException(e, this, "Could not load Server Access settings");
                }
            }
        }

        private bool SaveSettings()
        {
            try
            {
                RSGlobalConfig roboConfig = new RSGlobalConfig();
                // 1 = FTP, 2 = SSH
                for (int server = 1; server <= 2; server++)
                {
                    RSServerConfig cfg = roboConfig.Servers[server];
                    cfg.RestrictHostsBehavior = ipRestrict1.RestrictBehavoir;
                    // Clear then Add replaces the server's list outright rather than merging into
                    // it.
                    cfg.RestrictedHosts.Clear();
                    foreach (string host in ipRestrict1.Addresses)
                    {
                        cfg.RestrictedHosts.Add(host);
                    }
                    cfg.SaveConfig();
                }
                // Sync runs once, after both servers are saved. If any step throws, the flag stays
                // set and false is returned; a failure on server 2 leaves server 1 already saved.
                Administration.Sync();
                CommitPending = false;
            }
            catch (Exception e)
            {
                Program.HandleException(e, this, "Unable to save Server Access settings.");
                return false;
            }
            return true;
        }

        private void ipRestrict1_CommitChanged(object sender, EventArgs e)
        {
            buttonOK.Visible = buttonCancel.Visible = CommitPending;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            SaveSettings();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Must come first, because LoadSettings skips the reload while edits are pending.
            CommitPending = false;
            LoadSettings();
        }
    }
}
