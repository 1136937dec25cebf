/*
 * Lets the user pick an account from the names found on both server configurations and edit its
 * virtual folders in the embedded VirtualFoldersCtrl. Picking an account raises
 * SelectedIndexChanged, which loads that account's folders from both servers into one list. Apply
 * rewrites every server's copy of the account with that list, saves each configuration and calls
 * Administration.Sync. The child control's UserName and CommitPending carry the shared state:
 * edits set CommitPending, its change event shows or hides Apply and Cancel, and LoadUser and a
 * successful save clear it.
 */
using System;
using System.Windows.Forms;
using RoboFTPServer;
using RoboLibrary;

namespace RoboServerConsole
{
    /// <summary>
    /// The virtual folders of one account at a time. An account on both servers has one list, as
    /// UserSettings shows it: the SFTP account's folders, then the FTP account's others; Apply
    /// writes the list to the account on each server.
    /// </summary>
    public partial class VirtualFolders : UserControl
    {
        public VirtualFolders()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Lists the accounts of both servers and shows the folders of the account shown before,
        /// or of the first. Does nothing while edits are pending.
        /// </summary>
        public void LoadSettings()
        {
            // Reloading clears the folder list, so it is skipped while the list holds unsaved
            // edits.
            if (!virtualFoldersCtrl1.CommitPending)
            {
                try
                {
                    RSGlobalConfig roboConfig = new RSGlobalConfig();
                    // Read before the list is reset so the same account can be selected again
                    // after the reload.
                    string shown = virtualFoldersCtrl1.UserName;
                    comboBoxUser.Items.Clear();
                    for (int server = 1; server <= 2; server++)
                    {
                        foreach (RSUserConfig user in roboConfig.Servers[server].Users)
                        {
                            // An account present on both servers is listed once.
                            if (!comboBoxUser.Items.Contains(user.Name))
                            {
                                comboBoxUser.Items.Add(user.Name);
                            }
                        }
                    }
                    virtualFoldersCtrl1.Items.Clear();
                    virtualFoldersCtrl1.UserName = null;
                    // With no accounts the folder list stays empty and disabled.
                    virtualFoldersCtrl1.Enabled = comboBoxUser.Items.Count > 0;
                    if (comboBoxUser.Items.Count > 0)
                    {
                        // Items.Clear above left no selection, so this assignment raises
                        // SelectedIndexChanged and thus LoadUser. IndexOf gives -1 when the
                        // earlier account is no longer listed, and Math.Max turns that into 0: if
                        // "bob" was shown and has been deleted, the first account is selected.
                        comboBoxUser.SelectedIndex = Math.Max(0, shown == null ? 0 : comboBoxUser.Items.IndexOf(shown));
                    }
                }
                catch (Exception e)
                {
                    Program.HandleException(e, this, "Could not load Virtual Folders settings");
                }
            }
        }

        /// <summary>
        /// Merges the account's folders from both servers. A folder equal in all four fields to one
        /// already listed (VirtualFolderItem.Equals) is added once, while one differing only in
        /// permissions appears twice. The freshly loaded list counts as saved.
        /// </summary>
        private void LoadUser(string name)
        {
            RSGlobalConfig roboConfig = new RSGlobalConfig();
            virtualFoldersCtrl1.Items.Clear();
            // 2 = SSH first, then 1 = FTP
            for (int server = 2; server >= 1; server--)
            {
                RSUserConfig user = roboConfig.Servers[server].Users.GetUser(name);
                if (user == null)
                {
                    // The account may exist on only one server.
                    continue;
                }
                foreach (RSVirtualFolder folder in user.VirtualFolders)
                {
                    VirtualFoldersCtrl.VirtualFolderItem item = new VirtualFoldersCtrl.VirtualFolderItem(folder);
                    if (!virtualFoldersCtrl1.Items.Contains(item))
                    {
                        virtualFoldersCtrl1.Items.Add(item);
                    }
                }
            }
            virtualFoldersCtrl1.UserName = name;
            virtualFoldersCtrl1.CommitPending = false;
        }

        private bool SaveSettings()
        {
            try
            {
                RSGlobalConfig roboConfig = new RSGlobalConfig();
                for (int server = 1; server <= 2; server++)
                {
                    // Looked up by the name recorded in LoadUser, which in the selection handler
                    // is still the previously shown account.
                    RSUserConfig user = roboConfig.Servers[server].Users.GetUser(virtualFoldersCtrl1.UserName);
                    if (user == null)
                    {
                        continue;
                    }
                    // Each server's list is replaced, not merged, so a folder removed in the
                    // editor disappears from both servers.
                    user.VirtualFolders.Clear();
                    foreach (VirtualFoldersCtrl.VirtualFolderItem item in virtualFoldersCtrl1.Items)
                    {
                        RSVirtualFolder folder = new RSVirtualFolder();
                        // An unnamed virtual folder is the root "/", as UserSettings stores it.
                        folder.Name = item.Name.Length == 0 ? "/" : item.Name;
                        folder.Relative = item.Relative;
                        folder.Resolved = item.Resolved;
                        folder.Permissions = item.Permissions;
                        user.VirtualFolders.Add(folder);
                    }
                    // Each configuration is saved as soon as its list is rebuilt, so an exception
                    // on the second server leaves the first already written.
                    roboConfig.Servers[server].SaveConfig();
                }
                Administration.Sync();
                // Cleared only after both saves and the sync succeed, so Apply and Cancel stay
                // visible after a failure.
                virtualFoldersCtrl1.CommitPending = false;
            }
            catch (Exception e)
            {
                Program.HandleException(e, this, "Unable to save Virtual Folders settings.");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Unsaved edits of the account shown are offered for saving before another is shown.
        /// </summary>
        private void comboBoxUser_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (virtualFoldersCtrl1.CommitPending)
            {
                DialogResult d = MessageBoxEx.Show(this, "The virtual folders of " + virtualFoldersCtrl1.UserName + " were not saved.\n\nOK to save now?", "Virtual Folders", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (d == DialogResult.Yes)
                {
                    // If the answer is No, the edits are dropped when the next account is loaded
                    // below.
                    SaveSettings();
                }
            }
            try
            {
                LoadUser((string)comboBoxUser.SelectedItem);
            }
            catch (Exception ex)
            {
                Program.HandleException(ex, this, "Could not load Virtual Folders settings");
            }
        }

        private void virtualFoldersCtrl1_CommitChanged(object sender, EventArgs e)
        {
            buttonOK.Visible = buttonCancel.Visible = virtualFoldersCtrl1.CommitPending;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            SaveSettings();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Cleared first because LoadSettings does nothing while edits are pending; the reload
            // then re-reads the saved folders of the shown account.
            virtualFoldersCtrl1.CommitPending = false;
            LoadSettings();
        }
    }
}
