/*
 * Shows the accounts of server 1 (FTP) and server 2 (SFTP) in one list, pairing them by name
 * without regard to case. LoadUserSettings rebuilds the list from a fresh configuration. Add and
 * Edit open UserSettings with the item's indices and rebuild the list when it closes. Delete
 * removes the named account from each server that has it, then syncs and rebuilds.
 */
using System;
using System.Windows.Forms;
using RoboFTPServer;
using RoboLibrary;

namespace RoboServerConsole
{
    public partial class Users : UserControl
    {
        public Users()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Lists each account once: an account on both servers is the FTP and the SFTP user of the
        /// same name. Each item's Tag holds its 1-based FTP and SFTP indices, 0 where it is not on
        /// that server.
        /// </summary>
        public void LoadUserSettings()
        {
            // EndUpdate sits in finally so drawing resumes even when loading fails.
            listViewUsers.BeginUpdate();
            try
            {
                RSGlobalConfig config = new RSGlobalConfig();
                RSUserCollection ftpUsers = config.Servers[1].Users;
                RSUserCollection sftpUsers = config.Servers[2].Users;

                listViewUsers.Items.Clear();
                // FTP accounts come first, each paired with its SFTP match; the second loop adds
                // only SFTP accounts with no FTP match. With FTP {alice, bob} and SFTP {Bob,
                // carol}, the tags are alice [1,0], bob [2,1] and carol [0,2].
                for (int i = 1; i <= ftpUsers.Count; i++)
                {
                    AddItem(ftpUsers[i], i, IndexOf(sftpUsers, ftpUsers[i].Name));
                }
                for (int i = 1; i <= sftpUsers.Count; i++)
                {
                    if (IndexOf(ftpUsers, sftpUsers[i].Name) == 0)
                    {
                        AddItem(sftpUsers[i], 0, i);
                    }
                }
            }
            catch (Exception ex)
            {
                Program.HandleException(ex, this, "Could not load user accounts.");
            }
            finally
            {
                listViewUsers.EndUpdate();
            }
            UpdateButtons();
        }

        private void AddItem(RSUserConfig user, int ftpIndex, int sftpIndex)
        {
            // Both indices set gives Both, only SFTP gives SFTP, and anything else falls back to
            // FTP.
            string server = "FTP";
            if (ftpIndex > 0 && sftpIndex > 0)
            {
                server = "Both";
            }
            else if (sftpIndex > 0)
            {
                server = "SFTP";
            }
            ListViewItem item = listViewUsers.Items.Add(user.Name);
            item.SubItems.Add(server);
            item.SubItems.Add(user.Home);
            item.Tag = new int[] { ftpIndex, sftpIndex };
        }

        /// <summary>
        /// Scans the 1-based collection, so 0 means not found and can never be a real index. With
        /// duplicate names, the first match wins.
        /// </summary>
        private static int IndexOf(RSUserCollection users, string name)
        {
            for (int i = 1; i <= users.Count; i++)
            {
                if (string.Equals(users[i].Name, name, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return 0;
        }

        private void UpdateButtons()
        {
            buttonEdit.Enabled = buttonDelete.Enabled = (listViewUsers.SelectedItems.Count > 0);
        }

        private void ShowUserSettings(int ftpIndex, int sftpIndex)
        {
            // Indices (0, 0) open the dialog for a new account. The dialog is disposed and the
            // list rebuilt however it was closed.
            using (UserSettings settings = new UserSettings(ftpIndex, sftpIndex))
            {
                settings.StartPosition = FormStartPosition.CenterParent;
                settings.ShowDialog(this);
            }
            LoadUserSettings();
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            ShowUserSettings(0, 0);
        }

        private void buttonEdit_Click(object sender, EventArgs e)
        {
            if (listViewUsers.SelectedItems.Count > 0)
            {
                int[] indices = (int[])listViewUsers.SelectedItems[0].Tag;
                ShowUserSettings(indices[0], indices[1]);
            }
        }

        /// <summary>
        /// The account is looked up again by name in a fresh configuration, so the removal does
        /// not rest on indices read before another change.
        /// </summary>
        private void buttonDelete_Click(object sender, EventArgs e)
        {
            if (listViewUsers.SelectedItems.Count == 0)
            {
                return;
            }
            // For an account on both servers, this is the FTP spelling of the name.
            string name = listViewUsers.SelectedItems[0].Text;
            if (MessageBoxEx.Show(this, "Delete the user account '" + name + "'?", Program.APP_NAME,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            try
            {
                RSGlobalConfig config = new RSGlobalConfig();
                for (int server = 1; server <= 2; server++)
                {
                    RSServerConfig serverConfig = config.Servers[server];
                    int index = IndexOf(serverConfig.Users, name);
                    if (index > 0)
                    {
                        // The user is booted before the entry is removed, and each server saves
                        // its own config.
                        serverConfig.BootUser(name);
                        serverConfig.Users.Remove(index);
                        serverConfig.SaveConfig();
                    }
                }
                // On failure the error is shown and the list is still rebuilt, so it reflects what
                // was actually saved.
                Administration.Sync();
            }
            catch (Exception ex)
            {
                Program.HandleException(ex, this, "Could not delete the user account.");
            }
            LoadUserSettings();
        }

        private void listViewUsers_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateButtons();
        }

        private void listViewUsers_DoubleClick(object sender, EventArgs e)
        {
            buttonEdit_Click(sender, e);
        }
    }
}
