/*
 * Holds one account's virtual folders in a BindingList and mirrors it into a two-column ListView
 * of virtual and physical paths. Add and Edit open the CreateVirtualFolder dialog and, when it is
 * confirmed, add its item or replace the selected one; Remove deletes the selected item. These
 * three set CommitPending, while changes the owning page makes through Items do not. Every list
 * change rebuilds the ListView and re-evaluates whether Edit and Remove are enabled.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace RoboServerConsole
{
    public partial class VirtualFoldersCtrl : CommitControl
    {
        /// <summary>
        /// One alias as CreateVirtualFolder returns it: Name is the last segment of the alias,
        /// Relative the parent path ("\" at the top) and Resolved the physical folder.
        /// </summary>
        public class VirtualFolderItem
        {
            public string Name { get; private set; }
            public string Relative { get; private set; }
            public string Resolved { get; private set; }
            public int Permissions { get; private set; }

            /// <summary>
            /// Copies the stored values as they are; a root alias keeps the name "/" and
            /// VirtualPath handles it.
            /// </summary>
            public VirtualFolderItem(RoboFTPServer.RSVirtualFolder folder)
                : this(folder.Name, folder.Relative, folder.Resolved, folder.Permissions)
            {
            }

            public VirtualFolderItem(string name, string relative, string resolved, int permissions)
            {
                Name = name;
                Relative = relative;
                Resolved = resolved;
                Permissions = permissions;
            }

            /// <summary>
            /// The full alias, as typed in CreateVirtualFolder. Example: Relative "\a" and Name "b"
            /// give "\a\b"; the root alias, stored with the name "/", gives its parent path.
            /// </summary>
            public string VirtualPath
            {
                get
                {
                    // Relative "\" stays "\", while "\a" becomes "\a\", so Name "docs" gives
                    // "\docs" or "\a\docs".
                    string parent = Relative.EndsWith("\\") ? Relative : Relative + "\\";
                    return Name == "/" ? parent : parent + Name;
                }
            }

            /// <summary>
            /// Value equality over all four fields; LoadUser relies on it through Items.Contains to
            /// drop folders repeated across servers.
            /// </summary>
            public override bool Equals(object obj)
            {
                VirtualFolderItem other = obj as VirtualFolderItem;
                return other != null && Name == other.Name && Relative == other.Relative
                    && Resolved == other.Resolved && Permissions == other.Permissions;
            }

            public override int GetHashCode()
            {
                // Equal items give the same string and Permissions, hence the same hash.
                return (Name + "|" + Relative + "|" + Resolved).GetHashCode() ^ Permissions;
            }
        }

        /// <summary>
        /// The account whose folders are listed; the VirtualFolders page saves the list back to it.
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// One instance for the control's lifetime; the page clears and fills it rather than
        /// replacing it.
        /// </summary>
        private readonly BindingList<VirtualFolderItem> m_Items = new BindingList<VirtualFolderItem>();
        public BindingList<VirtualFolderItem> Items
        {
            get { return m_Items; }
        }

        public VirtualFoldersCtrl()
        {
            InitializeComponent();
            m_Items.ListChanged += new ListChangedEventHandler(Items_ListChanged);
        }

        /// <summary>
        /// Rebuilds the whole ListView on any change so that row i always shows m_Items[i]; Edit
        /// and Remove use the selected row index directly as an index into m_Items.
        /// </summary>
        private void Items_ListChanged(object sender, ListChangedEventArgs e)
        {
            listViewFolders.BeginUpdate();
            listViewFolders.Items.Clear();
            foreach (VirtualFolderItem item in m_Items)
            {
                listViewFolders.Items.Add(new ListViewItem(new string[] { item.VirtualPath, item.Resolved }));
            }
            listViewFolders.EndUpdate();
            // Clearing the rows drops the selection, so this disables Edit and Remove until a row
            // is chosen again.
            listViewFolders_SelectedIndexChanged(sender, e);
        }

        /// <summary>
        /// Returns the dialog's folder, or null when it is cancelled.
        /// </summary>
        private VirtualFolderItem ShowFolderDialog(string virtualPath, string physicalPath, int permissions, bool editing)
        {
            using (CreateVirtualFolder form = new CreateVirtualFolder(virtualPath, physicalPath, permissions, editing))
            {
                form.StartPosition = FormStartPosition.CenterParent;
                if (form.ShowDialog(this) != DialogResult.OK)
                {
                    return null;
                }
                // Set only when the dialog is confirmed, before the caller changes the list.
                CommitPending = true;
                return form.Item;
            }
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            // A new folder starts with empty paths and all permissions.
            VirtualFolderItem item = ShowFolderDialog("", "", (int)RoboFTPServer.RoboPermissions.PermissionsAll, false);
            if (item != null)
            {
                m_Items.Add(item);
            }
        }

        private void buttonEdit_Click(object sender, EventArgs e)
        {
            // Edit is enabled only while a row is selected and MultiSelect is off, so index 0 is
            // the one selected row.
            int index = listViewFolders.SelectedIndices[0];
            VirtualFolderItem old = m_Items[index];
            VirtualFolderItem item = ShowFolderDialog(old.VirtualPath, old.Resolved, old.Permissions, true);
            if (item != null)
            {
                // Replacing by index raises ListChanged, which rebuilds the rows.
                m_Items[index] = item;
            }
        }

        private void buttonRemove_Click(object sender, EventArgs e)
        {
            m_Items.RemoveAt(listViewFolders.SelectedIndices[0]);
            // No dialog is shown here, so the pending flag is set directly.
            CommitPending = true;
        }

        private void listViewFolders_SelectedIndexChanged(object sender, EventArgs e)
        {
            buttonEdit.Enabled = buttonRemove.Enabled = listViewFolders.SelectedIndices.Count > 0;
        }
    }
}
