/*
 * Creates or edits a virtual folder mapping, which joins a virtual path, the physical directory
 * behind it and a permission bit mask. The constructor pushes the caller's values into the
 * controls through the property setters. The getters read them back, splitting the one virtual
 * path box into a parent path and a final name, and Item bundles these into a VirtualFolderItem.
 * The two TextChanged handlers keep Create enabled only while both path boxes hold text, and
 * Create closes with OK so the caller can read Item.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;

namespace RoboServerConsole
{
    public partial class CreateVirtualFolder : Form
    {
        /// <summary>
        /// Builds a new item on each read from the current control values; the name and parent path
        /// both come from the one virtual path box.
        /// </summary>
        public VirtualFoldersCtrl.VirtualFolderItem Item
        {
            get {
                return new VirtualFoldersCtrl.VirtualFolderItem(VirtualFolderName,VirtualFolderPath,PhysicalPathLocated,Permissions);
            }
        }

        /// <summary>
        /// The getter turns slashes into backslashes and adds a leading backslash, then keeps
        /// everything before the last backslash. For example, "a/b/c" becomes "\a\b\c" and returns
        /// "\a\b", while "docs" becomes "\docs", has one backslash and returns "\". It indexes
        /// o[0], so it expects non-empty text. The setter stores the value as given.
        /// </summary>
        public string VirtualFolderPath
        {
            get
            {
                string o = textBoxVirtualFolderPath.Text.Replace('/', '\\');
                if (o[0] != '\\') o = "\\" + o;
                // the object path is the full name of the alias without the name of the alias at the end
                if (CountChar('\\', o) > 1)
                {
                    int i = o.LastIndexOf('\\');
                    o = o.Remove(i);
                }
                else
                    o = "\\";
                return o;
            }
            set
            {
                textBoxVirtualFolderPath.Text = value;
            }
        }

        /// <summary>
        /// Same normalization as VirtualFolderPath, but keeps the part after the last backslash:
        /// "a/b/c" returns "c", and "docs" returns "docs" by dropping the added leading backslash.
        /// </summary>
        public string VirtualFolderName
        {
            get
            {
                string o = textBoxVirtualFolderPath.Text.Replace('/', '\\');
                if (o[0] != '\\') o = "\\" + o;
                // the object name is just the alias name
                if (CountChar('\\', o) > 1)
                {
                    int i = o.LastIndexOf('\\');
                    o = o.Substring(i + 1);
                }
                else if (o.Length > 0)
                    o = o.Substring(1);
                return o;
            }
        }

        public string PhysicalPathLocated
        {
            get { return textBoxPhysicalPathLocated.Text; }
            set { textBoxPhysicalPathLocated.Text = value; }
        }

        /// <summary>
        /// The getter ORs the flag of each checked box into one mask, which stays 0 when none are
        /// checked. The setter checks a box only when every bit of its flag is present in value, so
        /// bits that match no flag change nothing.
        /// </summary>
        public int Permissions
        {
            get
            {
                int o = 0;
                if (checkBoxDelDir.Checked)
                    o |= (int)RoboFTPServer.RoboPermissions.PermissionDeleteDir;
                if (checkBoxDelFile.Checked)
                    o |= (int)RoboFTPServer.RoboPermissions.PermissionDeleteFile;
                if (checkBoxDownload.Checked)
                    o |= (int)RoboFTPServer.RoboPermissions.PermissionDownload;
                if (checkBoxList.Checked)
                    o |= (int)RoboFTPServer.RoboPermissions.PermissionList;
                if (checkBoxMakeDir.Checked)
                    o |= (int)RoboFTPServer.RoboPermissions.PermissionCreateDir;
                if (checkBoxRename.Checked)
                    o |= (int)RoboFTPServer.RoboPermissions.PermissionModify;
                if (checkBoxUpload.Checked)
                    o |= (int)RoboFTPServer.RoboPermissions.PermissionUpload;
                if (checkBoxPost.Checked)
                    o |= (int)RoboFTPServer.RoboPermissions.PermissionPost;
                return o;
            }
            set
            {
                checkBoxDelDir.Checked = (((int)RoboFTPServer.RoboPermissions.PermissionDeleteDir & value) == (int)RoboFTPServer.RoboPermissions.PermissionDeleteDir);
                checkBoxDelFile.Checked = (((int)RoboFTPServer.RoboPermissions.PermissionDeleteFile & value) == (int)RoboFTPServer.RoboPermissions.PermissionDeleteFile);
                checkBoxDownload.Checked = (((int)RoboFTPServer.RoboPermissions.PermissionDownload & value) == (int)RoboFTPServer.RoboPermissions.PermissionDownload);
                checkBoxList.Checked = (((int)RoboFTPServer.RoboPermissions.PermissionList & value) == (int)RoboFTPServer.RoboPermissions.PermissionList);
                checkBoxMakeDir.Checked = (((int)RoboFTPServer.RoboPermissions.PermissionCreateDir & value) == (int)RoboFTPServer.RoboPermissions.PermissionCreateDir);
                checkBoxRename.Checked = (((int)RoboFTPServer.RoboPermissions.PermissionModify & value) == (int)RoboFTPServer.RoboPermissions.PermissionModify);
                checkBoxUpload.Checked = (((int)RoboFTPServer.RoboPermissions.PermissionUpload & value) == (int)RoboFTPServer.RoboPermissions.PermissionUpload);
                checkBoxPost.Checked = (((int)RoboFTPServer.RoboPermissions.PermissionPost & value) == (int)RoboFTPServer.RoboPermissions.PermissionPost);
            }
        }

        /// <summary>
        /// Sets the upload, download, list, make dir, delete dir, delete file and rename boxes to
        /// Granted; the Post box is not changed.
        /// </summary>
        private void SetAllPermissions(bool Granted)
        {
            checkBoxDelDir.Checked = Granted;
            checkBoxDelFile.Checked = Granted;
            checkBoxDownload.Checked = Granted;
            checkBoxList.Checked = Granted;
            checkBoxMakeDir.Checked = Granted;
            checkBoxRename.Checked = Granted;
            checkBoxUpload.Checked = Granted;
        }

        /// <summary>
        /// Scans with IndexOf and restarts one past each match, so adjacent characters are each
        /// counted; two backslashes in a row count as 2.
        /// </summary>
        private int CountChar(char c, string s)
        {
            int nPos = 0;
            int nCount = 0;

            while ((nPos = s.IndexOf(c, nPos)) != -1)
            {
                nCount++;
                nPos++;
            }
            return nCount;
        }

        public CreateVirtualFolder(string VirtualPath, string PhysicalPath, int UserPermissions, bool editing)
        {
            InitializeComponent();

            // The order matters for the Create button. Setting the virtual path fires its
            // TextChanged while the physical box is still empty, and setting the physical path
            // afterwards fires the handler that enables Create when both boxes have text.
            VirtualFolderPath = VirtualPath;
            PhysicalPathLocated = PhysicalPath;
            Permissions = UserPermissions;
            // When creating, SetAllPermissions(true) replaces the passed UserPermissions for the
            // boxes it covers.
            if (!editing)
            {
                buttonCreate.Text = "Create";
                Text = "Create Virtual Folder";

                SetAllPermissions(true);
            }
            else
            {
                buttonCreate.Text = "Save";
                Text = "Edit Virtual Folder";
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void buttonCreate_Click(object sender, EventArgs e)
        {
            // Only closes with OK; the caller reads Item or the properties afterwards to get the
            // entered values.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonPhysicalPathLocated_Click(object sender, EventArgs e)
        {
            DialogResult result;

            // raise dialog
            result = folderBrowserDialogPhysicalPathLocated.ShowDialog();

            if (result == DialogResult.OK)
            {
                textBoxPhysicalPathLocated.Text = folderBrowserDialogPhysicalPathLocated.SelectedPath;
            }
        }

        private void CreateVirtualFolder_Load(object sender, EventArgs e)
        {
            // The folder browser always starts in the current directory, whatever the physical
            // path box holds.
            folderBrowserDialogPhysicalPathLocated.SelectedPath=Directory.GetCurrentDirectory();
            // Only a physical path that arrives empty is replaced by the current directory; this
            // assignment fires TextChanged and can enable Create.
            if (PhysicalPathLocated.Length==0) 
            {
                textBoxPhysicalPathLocated.Text = Directory.GetCurrentDirectory();
            }
        }

        private void textBoxVirtualFolderPath_TextChanged(object sender, EventArgs e)
        {
            // Both TextChanged handlers apply the same rule, so whichever box changes, Create is
            // enabled exactly when neither box is empty.
            if ((textBoxVirtualFolderPath.Text.Length==0)||
                (textBoxPhysicalPathLocated.Text.Length==0)) 
            {
                buttonCreate.Enabled=false;
                return;
            }
            buttonCreate.Enabled=true;
        }

        private void textBoxPhysicalPathLocated_TextChanged(object sender, EventArgs e)
        {
            if ((textBoxVirtualFolderPath.Text.Length == 0) ||
                (textBoxPhysicalPathLocated.Text.Length == 0))
            {
                buttonCreate.Enabled = false;
                return;
            }
            buttonCreate.Enabled = true;
        }
    }
}
