using System;

namespace RoboLibrary
{
    using System.ComponentModel;
    using System.Windows.Forms;

    partial class ManagePGPKeys
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.dataGridViewPublicKeys = new System.Windows.Forms.DataGridView();
            this.Date_Column = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.KeyName_Column = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.KeyID_Column = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip();
            this.showKeyFingerprintToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.buttonPublicKeyExport = new System.Windows.Forms.Button();
            this.buttonPublicKeyRemove = new System.Windows.Forms.Button();
            this.RoboHelp = new System.Windows.Forms.HelpProvider();
            this.dataGridViewPrivateKeys = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PrivateKeyID_Column = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PrivateDefaultKey_Column = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.contextMenuStrip2 = new System.Windows.Forms.ContextMenuStrip();
            this.showKeyFingerprintToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.buttonPrivateKeyEdit = new System.Windows.Forms.Button();
            this.buttonPrivateKeyExport = new System.Windows.Forms.Button();
            this.buttonPrivateKeyRemove = new System.Windows.Forms.Button();
            this.buttonDetails = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewPublicKeys)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewPrivateKeys)).BeginInit();
            this.contextMenuStrip2.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataGridViewPublicKeys
            // 
            this.dataGridViewPublicKeys.AllowUserToAddRows = false;
            this.dataGridViewPublicKeys.AllowUserToDeleteRows = false;
            this.dataGridViewPublicKeys.AllowUserToResizeRows = false;
            this.dataGridViewPublicKeys.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridViewPublicKeys.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridViewPublicKeys.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridViewPublicKeys.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewPublicKeys.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Date_Column,
            this.KeyName_Column,
            this.KeyID_Column});
            this.dataGridViewPublicKeys.ContextMenuStrip = this.contextMenuStrip1;
            this.RoboHelp.SetHelpKeyword(this.dataGridViewPublicKeys, "Cfg_Configure_PGP_Manage_Keys.htm");
            this.RoboHelp.SetHelpNavigator(this.dataGridViewPublicKeys, System.Windows.Forms.HelpNavigator.Topic);
            this.RoboHelp.SetHelpString(this.dataGridViewPublicKeys, "Manage Keys: Key List - This window displays information about keys that you have" +
        " on the currently selected keyring.");
            this.dataGridViewPublicKeys.Location = new System.Drawing.Point(2, 0);
            this.dataGridViewPublicKeys.Margin = new System.Windows.Forms.Padding(2, 5, 2, 5);
            this.dataGridViewPublicKeys.MultiSelect = false;
            this.dataGridViewPublicKeys.Name = "dataGridViewPublicKeys";
            this.dataGridViewPublicKeys.ReadOnly = true;
            this.dataGridViewPublicKeys.RowHeadersVisible = false;
            this.dataGridViewPublicKeys.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.dataGridViewPublicKeys.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewPublicKeys.ShowCellErrors = false;
            this.RoboHelp.SetShowHelp(this.dataGridViewPublicKeys, true);
            this.dataGridViewPublicKeys.ShowRowErrors = false;
            this.dataGridViewPublicKeys.Size = new System.Drawing.Size(356, 120);
            this.dataGridViewPublicKeys.TabIndex = 57;
            this.dataGridViewPublicKeys.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewPublicKeys_CellClick);
            // 
            // Date_Column
            // 
            this.Date_Column.FillWeight = 65.98986F;
            this.Date_Column.HeaderText = "Expiration";
            this.Date_Column.MinimumWidth = 65;
            this.Date_Column.Name = "Date_Column";
            this.Date_Column.ReadOnly = true;
            this.Date_Column.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // KeyName_Column
            // 
            this.KeyName_Column.FillWeight = 134.0101F;
            this.KeyName_Column.HeaderText = "Key Name";
            this.KeyName_Column.MinimumWidth = 65;
            this.KeyName_Column.Name = "KeyName_Column";
            this.KeyName_Column.ReadOnly = true;
            this.KeyName_Column.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // KeyID_Column
            // 
            this.KeyID_Column.HeaderText = "Key ID";
            this.KeyID_Column.MinimumWidth = 65;
            this.KeyID_Column.Name = "KeyID_Column";
            this.KeyID_Column.ReadOnly = true;
            this.KeyID_Column.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Enabled = false;
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.showKeyFingerprintToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.ShowImageMargin = false;
            this.contextMenuStrip1.Size = new System.Drawing.Size(152, 26);
            // 
            // showKeyFingerprintToolStripMenuItem
            // 
            this.showKeyFingerprintToolStripMenuItem.Enabled = false;
            this.showKeyFingerprintToolStripMenuItem.Name = "showKeyFingerprintToolStripMenuItem";
            this.showKeyFingerprintToolStripMenuItem.Size = new System.Drawing.Size(151, 22);
            this.showKeyFingerprintToolStripMenuItem.Text = "Show Key Fingerprint";
            this.showKeyFingerprintToolStripMenuItem.Click += new System.EventHandler(this.showKeyFingerprintToolStripMenuItem_Click);
            // 
            // buttonPublicKeyExport
            // 
            this.buttonPublicKeyExport.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.buttonPublicKeyExport.Enabled = false;
            this.RoboHelp.SetHelpNavigator(this.buttonPublicKeyExport, System.Windows.Forms.HelpNavigator.Topic);
            this.RoboHelp.SetHelpString(this.buttonPublicKeyExport, "Manage Keys: Export - Click this button to export the highlighted key to a specif" +
        "ied file name. Keys may be exported in ASCII armored format if so desired. ");
            this.buttonPublicKeyExport.Location = new System.Drawing.Point(4, 144);
            this.buttonPublicKeyExport.Margin = new System.Windows.Forms.Padding(2, 5, 2, 5);
            this.buttonPublicKeyExport.Name = "buttonPublicKeyExport";
            this.RoboHelp.SetShowHelp(this.buttonPublicKeyExport, true);
            this.buttonPublicKeyExport.Size = new System.Drawing.Size(75, 44);
            this.buttonPublicKeyExport.TabIndex = 54;
            this.buttonPublicKeyExport.Text = "Export...";
            this.buttonPublicKeyExport.Click += new System.EventHandler(this.buttonPublicKeyExport_Click);
            // 
            // buttonPublicKeyRemove
            // 
            this.buttonPublicKeyRemove.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.buttonPublicKeyRemove.Enabled = false;
            this.RoboHelp.SetHelpNavigator(this.buttonPublicKeyRemove, System.Windows.Forms.HelpNavigator.Topic);
            this.RoboHelp.SetHelpString(this.buttonPublicKeyRemove, "Manage Keys: Remove - Click this button to remove the highlighted key, either a p" +
        "ublic or public/private pair, from your Robo-FTP keyring. ");
            this.buttonPublicKeyRemove.Location = new System.Drawing.Point(278, 144);
            this.buttonPublicKeyRemove.Margin = new System.Windows.Forms.Padding(2, 5, 2, 5);
            this.buttonPublicKeyRemove.Name = "buttonPublicKeyRemove";
            this.RoboHelp.SetShowHelp(this.buttonPublicKeyRemove, true);
            this.buttonPublicKeyRemove.Size = new System.Drawing.Size(75, 44);
            this.buttonPublicKeyRemove.TabIndex = 55;
            this.buttonPublicKeyRemove.Text = "Remove";
            this.buttonPublicKeyRemove.Click += new System.EventHandler(this.buttonPublicKeyRemove_Click);
            // 
            // RoboHelp
            // 
            this.RoboHelp.HelpNamespace = "";
            // 
            // dataGridViewPrivateKeys
            // 
            this.dataGridViewPrivateKeys.AllowUserToAddRows = false;
            this.dataGridViewPrivateKeys.AllowUserToDeleteRows = false;
            this.dataGridViewPrivateKeys.AllowUserToResizeRows = false;
            this.dataGridViewPrivateKeys.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridViewPrivateKeys.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridViewPrivateKeys.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridViewPrivateKeys.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewPrivateKeys.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn1,
            this.dataGridViewTextBoxColumn2,
            this.PrivateKeyID_Column,
            this.PrivateDefaultKey_Column});
            this.dataGridViewPrivateKeys.ContextMenuStrip = this.contextMenuStrip2;
            this.RoboHelp.SetHelpKeyword(this.dataGridViewPrivateKeys, "Cfg_Configure_PGP_Manage_Keys.htm");
            this.RoboHelp.SetHelpNavigator(this.dataGridViewPrivateKeys, System.Windows.Forms.HelpNavigator.Topic);
            this.RoboHelp.SetHelpString(this.dataGridViewPrivateKeys, "Manage Keys: Key List - This window displays information about keys that you have" +
        " on the currently selected keyring.");
            this.dataGridViewPrivateKeys.Location = new System.Drawing.Point(2, 0);
            this.dataGridViewPrivateKeys.Margin = new System.Windows.Forms.Padding(2, 5, 2, 5);
            this.dataGridViewPrivateKeys.MultiSelect = false;
            this.dataGridViewPrivateKeys.Name = "dataGridViewPrivateKeys";
            this.dataGridViewPrivateKeys.RowHeadersVisible = false;
            this.dataGridViewPrivateKeys.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.dataGridViewPrivateKeys.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewPrivateKeys.ShowCellErrors = false;
            this.RoboHelp.SetShowHelp(this.dataGridViewPrivateKeys, true);
            this.dataGridViewPrivateKeys.ShowRowErrors = false;
            this.dataGridViewPrivateKeys.Size = new System.Drawing.Size(356, 587);
            this.dataGridViewPrivateKeys.TabIndex = 58;
            this.dataGridViewPrivateKeys.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewPrivateKeys_CellClick);
            this.dataGridViewPrivateKeys.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewPrivateKeys_CellContentClick);
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.HeaderText = "Expiration";
            this.dataGridViewTextBoxColumn1.MinimumWidth = 65;
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.HeaderText = "Key Name";
            this.dataGridViewTextBoxColumn2.MinimumWidth = 65;
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            this.dataGridViewTextBoxColumn2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // PrivateKeyID_Column
            // 
            this.PrivateKeyID_Column.FillWeight = 99.49239F;
            this.PrivateKeyID_Column.HeaderText = "Key ID";
            this.PrivateKeyID_Column.MinimumWidth = 65;
            this.PrivateKeyID_Column.Name = "PrivateKeyID_Column";
            this.PrivateKeyID_Column.ReadOnly = true;
            this.PrivateKeyID_Column.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.PrivateKeyID_Column.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // PrivateDefaultKey_Column
            // 
            this.PrivateDefaultKey_Column.HeaderText = "Default Key";
            this.PrivateDefaultKey_Column.MinimumWidth = 77;
            this.PrivateDefaultKey_Column.Name = "PrivateDefaultKey_Column";
            this.PrivateDefaultKey_Column.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.PrivateDefaultKey_Column.Width = 77;
            // 
            // contextMenuStrip2
            // 
            this.contextMenuStrip2.Enabled = false;
            this.contextMenuStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.showKeyFingerprintToolStripMenuItem1});
            this.contextMenuStrip2.Name = "contextMenuStrip2";
            this.contextMenuStrip2.ShowImageMargin = false;
            this.contextMenuStrip2.Size = new System.Drawing.Size(152, 26);
            // 
            // showKeyFingerprintToolStripMenuItem1
            // 
            this.showKeyFingerprintToolStripMenuItem1.Enabled = false;
            this.showKeyFingerprintToolStripMenuItem1.Name = "showKeyFingerprintToolStripMenuItem1";
            this.showKeyFingerprintToolStripMenuItem1.Size = new System.Drawing.Size(151, 22);
            this.showKeyFingerprintToolStripMenuItem1.Text = "Show Key Fingerprint";
            this.showKeyFingerprintToolStripMenuItem1.Click += new System.EventHandler(this.showKeyFingerprintToolStripMenuItem_Click);
            // 
            // buttonPrivateKeyEdit
            // 
            this.buttonPrivateKeyEdit.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.buttonPrivateKeyEdit.Enabled = false;
            this.RoboHelp.SetHelpNavigator(this.buttonPrivateKeyEdit, System.Windows.Forms.HelpNavigator.Topic);
            this.RoboHelp.SetHelpString(this.buttonPrivateKeyEdit, "Manage Keys: Edit passphrase or default. ");
            this.buttonPrivateKeyEdit.Location = new System.Drawing.Point(4, 611);
            this.buttonPrivateKeyEdit.Margin = new System.Windows.Forms.Padding(2, 5, 2, 5);
            this.buttonPrivateKeyEdit.Name = "buttonPrivateKeyEdit";
            this.RoboHelp.SetShowHelp(this.buttonPrivateKeyEdit, true);
            this.buttonPrivateKeyEdit.Size = new System.Drawing.Size(75, 44);
            this.buttonPrivateKeyEdit.TabIndex = 59;
            this.buttonPrivateKeyEdit.Text = "Edit";
            this.buttonPrivateKeyEdit.Click += new System.EventHandler(this.buttonPrivateKeyEdit_Click);
            // 
            // buttonPrivateKeyExport
            // 
            this.buttonPrivateKeyExport.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.buttonPrivateKeyExport.Enabled = false;
            this.RoboHelp.SetHelpNavigator(this.buttonPrivateKeyExport, System.Windows.Forms.HelpNavigator.Topic);
            this.RoboHelp.SetHelpString(this.buttonPrivateKeyExport, "Manage Keys: Export - Click this button to export the highlighted key to a specif" +
        "ied file name. Keys may be exported in ASCII armored format if so desired. ");
            this.buttonPrivateKeyExport.Location = new System.Drawing.Point(143, 611);
            this.buttonPrivateKeyExport.Margin = new System.Windows.Forms.Padding(2, 5, 2, 5);
            this.buttonPrivateKeyExport.Name = "buttonPrivateKeyExport";
            this.RoboHelp.SetShowHelp(this.buttonPrivateKeyExport, true);
            this.buttonPrivateKeyExport.Size = new System.Drawing.Size(75, 44);
            this.buttonPrivateKeyExport.TabIndex = 60;
            this.buttonPrivateKeyExport.Text = "Export";
            this.buttonPrivateKeyExport.Click += new System.EventHandler(this.buttonPrivateKeyExport_Click);
            // 
            // buttonPrivateKeyRemove
            // 
            this.buttonPrivateKeyRemove.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.buttonPrivateKeyRemove.Enabled = false;
            this.RoboHelp.SetHelpNavigator(this.buttonPrivateKeyRemove, System.Windows.Forms.HelpNavigator.Topic);
            this.RoboHelp.SetHelpString(this.buttonPrivateKeyRemove, "Manage Keys: Remove - Click this button to remove the highlighted key, either a p" +
        "ublic or public/private pair, from your Robo-FTP keyring. ");
            this.buttonPrivateKeyRemove.Location = new System.Drawing.Point(280, 611);
            this.buttonPrivateKeyRemove.Margin = new System.Windows.Forms.Padding(2, 5, 2, 5);
            this.buttonPrivateKeyRemove.Name = "buttonPrivateKeyRemove";
            this.RoboHelp.SetShowHelp(this.buttonPrivateKeyRemove, true);
            this.buttonPrivateKeyRemove.Size = new System.Drawing.Size(75, 44);
            this.buttonPrivateKeyRemove.TabIndex = 62;
            this.buttonPrivateKeyRemove.Text = "Remove";
            this.buttonPrivateKeyRemove.Click += new System.EventHandler(this.buttonPrivateKeyRemove_Click);
            // 
            // buttonDetails
            // 
            this.buttonDetails.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.buttonDetails.Enabled = false;
            this.RoboHelp.SetHelpNavigator(this.buttonDetails, System.Windows.Forms.HelpNavigator.Topic);
            this.RoboHelp.SetHelpString(this.buttonDetails, "Manage Keys: Export - Click this button to export the highlighted key to a specif" +
        "ied file name. Keys may be exported in ASCII armored format if so desired. ");
            this.buttonDetails.Location = new System.Drawing.Point(143, 144);
            this.buttonDetails.Margin = new System.Windows.Forms.Padding(2, 5, 2, 5);
            this.buttonDetails.Name = "buttonDetails";
            this.RoboHelp.SetShowHelp(this.buttonDetails, true);
            this.buttonDetails.Size = new System.Drawing.Size(75, 44);
            this.buttonDetails.TabIndex = 59;
            this.buttonDetails.Text = "Details...";
            this.buttonDetails.Click += new System.EventHandler(this.buttonDetails_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Margin = new System.Windows.Forms.Padding(2, 5, 2, 5);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(363, 243);
            this.tabControl1.TabIndex = 58;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.buttonDetails);
            this.tabPage1.Controls.Add(this.buttonPublicKeyExport);
            this.tabPage1.Controls.Add(this.buttonPublicKeyRemove);
            this.tabPage1.Controls.Add(this.dataGridViewPublicKeys);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Margin = new System.Windows.Forms.Padding(2, 5, 2, 5);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(2, 5, 2, 5);
            this.tabPage1.Size = new System.Drawing.Size(355, 217);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Public Keys";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.buttonPrivateKeyRemove);
            this.tabPage2.Controls.Add(this.buttonPrivateKeyEdit);
            this.tabPage2.Controls.Add(this.buttonPrivateKeyExport);
            this.tabPage2.Controls.Add(this.dataGridViewPrivateKeys);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Margin = new System.Windows.Forms.Padding(2, 5, 2, 5);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(2, 5, 2, 5);
            this.tabPage2.Size = new System.Drawing.Size(355, 684);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Private Keys";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // ManagePGPKeys
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.tabControl1);
            this.Margin = new System.Windows.Forms.Padding(2, 5, 2, 5);
            this.Name = "ManagePGPKeys";
            this.Size = new System.Drawing.Size(363, 243);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewPublicKeys)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewPrivateKeys)).EndInit();
            this.contextMenuStrip2.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private DataGridView dataGridViewPublicKeys;
        private Button buttonPublicKeyExport;
        private Button buttonPublicKeyRemove;
        public HelpProvider RoboHelp;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private Button buttonPrivateKeyRemove;
        private Button buttonPrivateKeyEdit;
        private Button buttonPrivateKeyExport;
        private DataGridView dataGridViewPrivateKeys;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem showKeyFingerprintToolStripMenuItem;
        private ContextMenuStrip contextMenuStrip2;
        private ToolStripMenuItem showKeyFingerprintToolStripMenuItem1;
        private DataGridViewTextBoxColumn Date_Column;
        private DataGridViewTextBoxColumn KeyName_Column;
        private DataGridViewTextBoxColumn KeyID_Column;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private DataGridViewTextBoxColumn PrivateKeyID_Column;
        private DataGridViewCheckBoxColumn PrivateDefaultKey_Column;
        private Button buttonDetails;
    }
}
