namespace RoboServerConsole
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.MenuStrip menuStripRoboServerConsole;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem scriptEditorToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem configuratorToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.TreeView treeViewMainForm;
        private System.Windows.Forms.Panel panelMainForm;
        private System.Windows.Forms.NotifyIcon notifyIconTaskBar;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripNotifyIcon;
        private System.Windows.Forms.ToolStripMenuItem administerRoboFTPServerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitRoboFTPServerToolStripMenuItem;
        private System.ComponentModel.BackgroundWorker bgStartServers;


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
this.components = new System.ComponentModel.Container();
System.Windows.Forms.TreeNode treeNode = new System.Windows.Forms.TreeNode("FTP Server");
System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode("SFTP Server");
System.Windows.Forms.TreeNode treeNode3 = new System.Windows.Forms.TreeNode("Users");
System.Windows.Forms.TreeNode treeNode4 = new System.Windows.Forms.TreeNode("VirtualFolders");
System.Windows.Forms.TreeNode treeNode5 = new System.Windows.Forms.TreeNode("Server Access");
System.Windows.Forms.TreeNode treeNode6 = new System.Windows.Forms.TreeNode("Information");
System.Windows.Forms.TreeNode treeNode7 = new System.Windows.Forms.TreeNode("Automation");
System.Windows.Forms.TreeNode treeNode8 = new System.Windows.Forms.TreeNode("Administration");
System.Windows.Forms.TreeNode treeNode9 = new System.Windows.Forms.TreeNode("License");
System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
this.treeViewMainForm = new System.Windows.Forms.TreeView();
this.panelMainForm = new System.Windows.Forms.Panel();
this.menuStripRoboServerConsole = new System.Windows.Forms.MenuStrip();
this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
this.scriptEditorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
this.configuratorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
this.notifyIconTaskBar = new System.Windows.Forms.NotifyIcon(this.components);
this.contextMenuStripNotifyIcon = new System.Windows.Forms.ContextMenuStrip(this.components);
this.administerRoboFTPServerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
this.exitRoboFTPServerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
this.bgStartServers = new System.ComponentModel.BackgroundWorker();
this.menuStripRoboServerConsole.SuspendLayout();
this.contextMenuStripNotifyIcon.SuspendLayout();
this.SuspendLayout();
this.treeViewMainForm.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
this.treeViewMainForm.Location = new System.Drawing.Point(12, 27);
this.treeViewMainForm.Name = "treeViewMainForm";
treeNode.Name = "NodeFTPServer";
treeNode.Text = "FTP Server";
treeNode2.Name = "NodeSFTPServer";
treeNode2.Text = "SFTP Server";
treeNode3.Name = "NodeUsers";
treeNode3.Text = "Users";
treeNode4.Name = "NodeVirtualFolders";
treeNode4.Text = "VirtualFolders";
treeNode5.Name = "NodeServerAccess";
treeNode5.Text = "Server Access";
treeNode6.Name = "NodeInformation";
treeNode6.Text = "Information";
treeNode7.Name = "NodeAutomation";
treeNode7.Text = "Automation";
treeNode8.Name = "NodeAdministration";
treeNode8.Text = "Administration";
treeNode9.Name = "NodeLicense";
treeNode9.Text = "License";
this.treeViewMainForm.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
treeNode,
treeNode2,
treeNode3,
treeNode4,
treeNode5,
treeNode6,
treeNode7,
treeNode8,
treeNode9});
this.treeViewMainForm.Size = new System.Drawing.Size(160, 473);
this.treeViewMainForm.TabIndex = 0;
this.treeViewMainForm.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewMainForm_AfterSelect);
this.treeViewMainForm.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.treeViewMainForm_PreviewKeyDown);
this.panelMainForm.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
this.panelMainForm.Location = new System.Drawing.Point(178, 27);
this.panelMainForm.Name = "panelMainForm";
this.panelMainForm.Size = new System.Drawing.Size(440, 473);
this.panelMainForm.TabIndex = 1;
this.menuStripRoboServerConsole.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
this.fileToolStripMenuItem,
this.toolsToolStripMenuItem,
this.helpToolStripMenuItem});
this.menuStripRoboServerConsole.Location = new System.Drawing.Point(0, 0);
this.menuStripRoboServerConsole.Name = "menuStripRoboServerConsole";
this.menuStripRoboServerConsole.Size = new System.Drawing.Size(634, 24);
this.menuStripRoboServerConsole.TabIndex = 2;
this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
this.exitToolStripMenuItem});
this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
this.fileToolStripMenuItem.Text = "File";
this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
this.exitToolStripMenuItem.Size = new System.Drawing.Size(92, 22);
this.exitToolStripMenuItem.Text = "Exit";
this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
this.scriptEditorToolStripMenuItem,
this.configuratorToolStripMenuItem});
this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
this.toolsToolStripMenuItem.Size = new System.Drawing.Size(48, 20);
this.toolsToolStripMenuItem.Text = "Tools";
this.scriptEditorToolStripMenuItem.Name = "scriptEditorToolStripMenuItem";
this.scriptEditorToolStripMenuItem.Size = new System.Drawing.Size(242, 22);
this.scriptEditorToolStripMenuItem.Text = "Robo-EDIT Script Editor";
this.scriptEditorToolStripMenuItem.Click += new System.EventHandler(this.scriptEditorToolStripMenuItem_Click);
this.configuratorToolStripMenuItem.Name = "configuratorToolStripMenuItem";
this.configuratorToolStripMenuItem.Size = new System.Drawing.Size(242, 22);
this.configuratorToolStripMenuItem.Text = "Script Settings";
this.configuratorToolStripMenuItem.Click += new System.EventHandler(this.configuratorToolStripMenuItem_Click);
this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
this.aboutToolStripMenuItem});
this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
this.helpToolStripMenuItem.Text = "Help";
this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
this.aboutToolStripMenuItem.Size = new System.Drawing.Size(107, 22);
this.aboutToolStripMenuItem.Text = "About";
this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
this.notifyIconTaskBar.ContextMenuStrip = this.contextMenuStripNotifyIcon;
this.notifyIconTaskBar.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIconTaskBar.Icon")));
this.notifyIconTaskBar.Text = "Robo-FTP Server Console";
this.notifyIconTaskBar.Visible = true;
this.notifyIconTaskBar.DoubleClick += new System.EventHandler(this.notifyIconTaskBar_DoubleClick);
this.contextMenuStripNotifyIcon.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
this.administerRoboFTPServerToolStripMenuItem,
this.exitRoboFTPServerToolStripMenuItem});
this.contextMenuStripNotifyIcon.Name = "contextMenuStripNotifyIcon";
this.contextMenuStripNotifyIcon.Size = new System.Drawing.Size(233, 48);
this.administerRoboFTPServerToolStripMenuItem.Name = "administerRoboFTPServerToolStripMenuItem";
this.administerRoboFTPServerToolStripMenuItem.Size = new System.Drawing.Size(232, 22);
this.administerRoboFTPServerToolStripMenuItem.Text = "Administer Robo-FTP Server...";
this.administerRoboFTPServerToolStripMenuItem.Click += new System.EventHandler(this.administerRoboFTPServerToolStripMenuItem_Click);
this.exitRoboFTPServerToolStripMenuItem.Name = "exitRoboFTPServerToolStripMenuItem";
this.exitRoboFTPServerToolStripMenuItem.Size = new System.Drawing.Size(232, 22);
this.exitRoboFTPServerToolStripMenuItem.Text = "Exit Robo-FTP Server Console";
this.exitRoboFTPServerToolStripMenuItem.Click += new System.EventHandler(this.exitRoboFTPServerToolStripMenuItem_Click);
this.bgStartServers.WorkerReportsProgress = true;
this.bgStartServers.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgStartServers_DoWork);
this.bgStartServers.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bgStartServers_ProgressChanged);
this.bgStartServers.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgStartServers_RunWorkerCompleted);
this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
this.ClientSize = new System.Drawing.Size(634, 512);
this.Controls.Add(this.treeViewMainForm);
this.Controls.Add(this.panelMainForm);
this.Controls.Add(this.menuStripRoboServerConsole);
this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
this.HelpButton = true;
this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
this.MainMenuStrip = this.menuStripRoboServerConsole;
this.MaximizeBox = false;
this.Name = "MainForm";
this.Text = "Robo-FTP Server Console";
this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
this.Load += new System.EventHandler(this.MainForm_Load);
this.Shown += new System.EventHandler(this.MainForm_Shown);
this.LocationChanged += new System.EventHandler(this.MainForm_LocationChanged);
this.Resize += new System.EventHandler(this.MainForm_Resize);
this.menuStripRoboServerConsole.ResumeLayout(false);
this.menuStripRoboServerConsole.PerformLayout();
this.contextMenuStripNotifyIcon.ResumeLayout(false);
this.ResumeLayout(false);
this.PerformLayout();
        }

        #endregion
    }
}
