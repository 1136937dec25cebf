/*
 * Shows a modal folder picker whose tree is filled from disk only as needed. Each node's Tag holds
 * its full path, and a node with subfolders carries one empty placeholder child until it is first
 * expanded. Load adds the RootFolder node and opens the tree toward SelectedPath, and BeforeExpand
 * loads later levels. Make New Folder creates a folder that the user may then rename in place, and
 * OK copies the selected node's path into SelectedPath.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Common.Logging;
using RoboLibrary;

namespace RoboServerConsole
{
    /// <summary>
    /// Lets the user pick a folder in the tree under RootFolder, a path. Paths are built from
    /// RootFolder with backslashes, so SelectedPath starts with RootFolder as the caller gave it.
    /// </summary>
    public partial class FolderBrowserDialogEx : Form
    {
        private ILog logger = LogManager.GetLogger<FolderBrowserDialogEx>();
        private TreeNode m_NewNode;

        public string RootFolder { get; set; }

        public string SelectedPath { get; set; }

        public bool ShowNewFolderButton
        {
            get { return buttonNewFolder.Visible; }
            set { buttonNewFolder.Visible = value; }
        }

        /// <summary>
        /// The dialog offers no edit box; a name is typed only for a new folder, in the tree.
        /// </summary>
        public bool ShowEditBox { get; set; }

        public FolderBrowserDialogEx()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Joins with a backslash unless parent already ends in one, so a root of C:\ plus ftp
        /// gives C:\ftp rather than C:\\ftp.
        /// </summary>
        private static string Combine(string parent, string name)
        {
            return parent.EndsWith("\\") ? parent + name : parent + "\\" + name;
        }

        /// <summary>
        /// The placeholder child has a null Tag, which is how LoadChildren tells it apart from real
        /// nodes. If listing the folder fails, the error is logged and the node gets no expand
        /// glyph.
        /// </summary>
        private TreeNode AddNode(TreeNodeCollection nodes, string text, string path)
        {
            TreeNode node = nodes.Add(text);
            node.Tag = path;
            try
            {
                if (Directory.EnumerateDirectories(path).Any())
                {
                    node.Nodes.Add(new TreeNode());
                }
            }
            catch (Exception ex)
            {
                logger.Warn(ex);
            }
            return node;
        }

        private void LoadChildren(TreeNode node)
        {
            // Runs only while the lone placeholder is present, so later expands neither reload nor
            // duplicate children. The placeholder is cleared before listing, so a failed listing
            // leaves the node empty rather than showing a fake child.
            if (node.Nodes.Count == 1 && node.Nodes[0].Tag == null)
            {
                node.Nodes.Clear();
                try
                {
                    foreach (DirectoryInfo dir in new DirectoryInfo((string)node.Tag).GetDirectories().OrderBy(d => d.Name))
                    {
                        AddNode(node.Nodes, dir.Name, Combine((string)node.Tag, dir.Name));
                    }
                }
                catch (Exception ex)
                {
                    logger.Warn(ex);
                }
            }
        }

        /// <summary>
        /// Expands the tree down to SelectedPath when it lies under RootFolder; otherwise the root
        /// stays selected.
        /// </summary>
        private void FolderBrowserDialogEx_Load(object sender, EventArgs e)
        {
            TreeNode node = AddNode(treeViewFolders.Nodes, RootFolder, RootFolder);
            treeViewFolders.SelectedNode = node;
            if (SelectedPath == null || !SelectedPath.StartsWith(RootFolder, StringComparison.OrdinalIgnoreCase))
            {
                return;
            }
            // For RootFolder C:\Data and SelectedPath C:\Data\ftp\in, the remainder splits into
            // ftp and in. Each name is matched case-insensitively among the loaded children, and
            // the walk stops at the first missing name, so the deepest match found is selected.
            foreach (string name in SelectedPath.Substring(RootFolder.Length).Split(new char[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                LoadChildren(node);
                TreeNode child = node.Nodes.Cast<TreeNode>().FirstOrDefault(n => string.Equals(n.Text, name, StringComparison.OrdinalIgnoreCase));
                if (child == null)
                {
                    break;
                }
                node.Expand();
                node = child;
            }
            treeViewFolders.SelectedNode = node;
        }

        private void treeViewFolders_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            LoadChildren(e.Node);
        }

        private void treeViewFolders_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // Only the node made by the latest Make New Folder click can be renamed. m_NewNode is
            // never cleared, so that folder stays renamable until another folder is created.
            e.CancelEdit = (e.Node != m_NewNode);
        }

        private void treeViewFolders_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // A null label means the edit ended without a change, and an empty label is refused,
            // so in both cases the directory is not moved.
            if (string.IsNullOrEmpty(e.Label))
            {
                e.CancelEdit = true;
                return;
            }
            string path = Combine((string)e.Node.Parent.Tag, e.Label);
            try
            {
                // Renaming moves the folder on disk from the node's old path to the parent's path
                // plus the new label. If the move fails, the edit is cancelled, so the node's text
                // reverts.
                Directory.Move((string)e.Node.Tag, path);
                e.Node.Tag = path;
            }
            catch (Exception ex)
            {
                e.CancelEdit = true;
                MessageBoxEx.Show(this, ex.Message, Program.APP_NAME, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void buttonNewFolder_Click(object sender, EventArgs e)
        {
            TreeNode parent = treeViewFolders.SelectedNode;
            try
            {
                string name = "New Folder";
                // Picks the first free name: New Folder, then New Folder (2), then (3) and so on.
                for (int i = 2; Directory.Exists(Combine((string)parent.Tag, name)); i++)
                {
                    name = "New Folder (" + i + ")";
                }
                Directory.CreateDirectory(Combine((string)parent.Tag, name));
                LoadChildren(parent);
                parent.Expand();
                // If the parent's children were already loaded, or it had none before,
                // LoadChildren adds nothing, so the new folder is appended here instead.
                TreeNode node = parent.Nodes.Cast<TreeNode>().FirstOrDefault(n => n.Text == name) ?? AddNode(parent.Nodes, name, Combine((string)parent.Tag, name));
                treeViewFolders.SelectedNode = node;
                m_NewNode = node;
                node.BeginEdit();
            }
            catch (Exception ex)
            {
                MessageBoxEx.Show(this, ex.Message, Program.APP_NAME, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            SelectedPath = (string)treeViewFolders.SelectedNode.Tag;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
