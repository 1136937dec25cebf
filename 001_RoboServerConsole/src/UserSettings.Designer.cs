using RoboLibrary;
namespace RoboServerConsole
{
    partial class UserSettings
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public class MyComboBoxItem
        {
            private string _name;
            private RoboFTPServer.UserAuth _value;
            public RoboFTPServer.UserAuth Value
            {
                get { return _value; }
            }
            public MyComboBoxItem(RoboFTPServer.UserAuth value, string name)
            {
                _name = name;
                _value = value;
            }
            public override bool Equals(object obj)
            {
                if (_value.Equals(obj))
                {
                    return true;
                }
                else
                {
                    return base.Equals(obj);
                }
            }
            public override int GetHashCode()
            {
                return _value.GetHashCode();
            }
            public override string ToString()
            {
                return _name;
            }
        };

        #region Windows Form Designer generated code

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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.labelUserName = new System.Windows.Forms.Label();
            this.textBoxUserName = new System.Windows.Forms.TextBox();
            this.labelConnectionType = new System.Windows.Forms.Label();
            this.radioButtonFTP = new System.Windows.Forms.RadioButton();
            this.radioButtonSFTP = new System.Windows.Forms.RadioButton();
            this.radioButtonBoth = new System.Windows.Forms.RadioButton();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.checkBoxExpirationDate = new System.Windows.Forms.CheckBox();
            this.dtpExpirationDate = new System.Windows.Forms.DateTimePicker();
            this.buttonHomeFolder = new System.Windows.Forms.Button();
            this.labelUserType = new System.Windows.Forms.Label();
            this.comboBoxAuthorization = new System.Windows.Forms.ComboBox();
            this.textBoxDomain = new System.Windows.Forms.TextBox();
            this.labelDomain = new System.Windows.Forms.Label();
            this.textBoxVerifyPassword = new System.Windows.Forms.TextBox();
            this.labelVerifyPassword = new System.Windows.Forms.Label();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.labelPassword = new System.Windows.Forms.Label();
            this.buttonManageSSHPublicKeys = new System.Windows.Forms.Button();
            this.folderBrowserDialogHome = new System.Windows.Forms.FolderBrowserDialog();
            this.labelMaxTransferRate = new System.Windows.Forms.Label();
            this.labelMaxTransDesc = new System.Windows.Forms.Label();
            this.textBoxMaxTransferRate = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.radioButtonServerRoot = new System.Windows.Forms.RadioButton();
            this.labelRooted = new System.Windows.Forms.Label();
            this.radioButtonADHomeDirectory = new System.Windows.Forms.RadioButton();
            this.labelSubdirectory = new System.Windows.Forms.Label();
            this.textBoxSubDirectory = new System.Windows.Forms.TextBox();
            this.checkBoxDownload = new System.Windows.Forms.CheckBox();
            this.checkBoxUpload = new System.Windows.Forms.CheckBox();
            this.checkBoxList = new System.Windows.Forms.CheckBox();
            this.checkBoxRename = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.checkBoxMakeDir = new System.Windows.Forms.CheckBox();
            this.checkBoxDelDir = new System.Windows.Forms.CheckBox();
            this.checkBoxDelFile = new System.Windows.Forms.CheckBox();
            this.checkBoxPost = new System.Windows.Forms.CheckBox();
            this.groupBoxHomeFolder = new System.Windows.Forms.GroupBox();
            this.checkBoxLockedOut = new System.Windows.Forms.CheckBox();
            this.tabPageAutomation = new System.Windows.Forms.TabPage();
            this.buttonScriptSettings = new System.Windows.Forms.Button();
            this.serverEventScripts1 = new RoboServerConsole.ServerEventScripts();
            this.ipRestrict1 = new RoboServerConsole.IPRestrict();
            this.tabPageBasicSettings = new System.Windows.Forms.TabPage();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPageIPRestrictions = new System.Windows.Forms.TabPage();
            this.tabPageVirtualFolders = new System.Windows.Forms.TabPage();
            this.virtualFoldersCtrl1 = new RoboServerConsole.VirtualFoldersCtrl();
            this.PwMgmtPage = new System.Windows.Forms.TabPage();
            this.minPwLenLabelUpDn = new RoboLibrary.NumericUpDnWithUpDnBtnEventHandlers();
            this.maxPwAgeLabelUpDn = new RoboLibrary.NumericUpDnWithUpDnBtnEventHandlers();
            this.maxPwLenLabel = new System.Windows.Forms.Label();
            this.maxPwAgeLabel = new System.Windows.Forms.Label();
            this.forcePwResetCheckbox = new System.Windows.Forms.CheckBox();
            this.groupBoxHomeFolder.SuspendLayout();
            this.tabPageAutomation.SuspendLayout();
            this.tabPageBasicSettings.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPageIPRestrictions.SuspendLayout();
            this.tabPageVirtualFolders.SuspendLayout();
            this.PwMgmtPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.minPwLenLabelUpDn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.maxPwAgeLabelUpDn)).BeginInit();
            this.SuspendLayout();
            // 
            // labelUserName
            // 
            this.labelUserName.AutoSize = true;
            this.labelUserName.Location = new System.Drawing.Point(16, 35);
            this.labelUserName.Name = "labelUserName";
            this.labelUserName.Size = new System.Drawing.Size(79, 13);
            this.labelUserName.TabIndex = 0;
            this.labelUserName.Text = "User  or Group:";
            // 
            // textBoxUserName
            // 
            this.textBoxUserName.Location = new System.Drawing.Point(123, 33);
            this.textBoxUserName.Name = "textBoxUserName";
            this.textBoxUserName.Size = new System.Drawing.Size(175, 20);
            this.textBoxUserName.TabIndex = 2;
            this.textBoxUserName.TextChanged += new System.EventHandler(this.textBoxUserName_TextChanged);
            // 
            // labelConnectionType
            // 
            this.labelConnectionType.AutoSize = true;
            this.labelConnectionType.Location = new System.Drawing.Point(7, 10);
            this.labelConnectionType.Name = "labelConnectionType";
            this.labelConnectionType.Size = new System.Drawing.Size(91, 13);
            this.labelConnectionType.TabIndex = 2;
            this.labelConnectionType.Text = "Connection Type:";
            // 
            // radioButtonFTP
            // 
            this.radioButtonFTP.AutoSize = true;
            this.radioButtonFTP.Location = new System.Drawing.Point(115, 8);
            this.radioButtonFTP.Name = "radioButtonFTP";
            this.radioButtonFTP.Size = new System.Drawing.Size(45, 17);
            this.radioButtonFTP.TabIndex = 5;
            this.radioButtonFTP.Text = "FTP";
            this.radioButtonFTP.UseVisualStyleBackColor = true;
            // 
            // radioButtonSFTP
            // 
            this.radioButtonSFTP.AutoSize = true;
            this.radioButtonSFTP.Location = new System.Drawing.Point(165, 8);
            this.radioButtonSFTP.Name = "radioButtonSFTP";
            this.radioButtonSFTP.Size = new System.Drawing.Size(52, 17);
            this.radioButtonSFTP.TabIndex = 5;
            this.radioButtonSFTP.Text = "SFTP";
            this.radioButtonSFTP.UseVisualStyleBackColor = true;
            // 
            // radioButtonBoth
            // 
            this.radioButtonBoth.AutoSize = true;
            this.radioButtonBoth.Checked = true;
            this.radioButtonBoth.Location = new System.Drawing.Point(224, 8);
            this.radioButtonBoth.Name = "radioButtonBoth";
            this.radioButtonBoth.Size = new System.Drawing.Size(47, 17);
            this.radioButtonBoth.TabIndex = 5;
            this.radioButtonBoth.TabStop = true;
            this.radioButtonBoth.Text = "Both";
            this.radioButtonBoth.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(37, 341);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(90, 27);
            this.buttonOK.TabIndex = 12;
            this.buttonOK.Text = "Apply";
            this.toolTip1.SetToolTip(this.buttonOK, "Save user settings and close window");
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(265, 341);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(90, 27);
            this.buttonCancel.TabIndex = 13;
            this.buttonCancel.Text = "Cancel";
            this.toolTip1.SetToolTip(this.buttonCancel, "Close window and discard unsaved settings");
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonBrowse
            // 
            this.buttonBrowse.Location = new System.Drawing.Point(302, 33);
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Size = new System.Drawing.Size(59, 20);
            this.buttonBrowse.TabIndex = 3;
            this.buttonBrowse.Text = "Browse";
            this.toolTip1.SetToolTip(this.buttonBrowse, "Close window and discard unsaved settings");
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Visible = false;
            this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
            // 
            // checkBoxExpirationDate
            // 
            this.checkBoxExpirationDate.AutoSize = true;
            this.checkBoxExpirationDate.Location = new System.Drawing.Point(9, 209);
            this.checkBoxExpirationDate.Name = "checkBoxExpirationDate";
            this.checkBoxExpirationDate.Size = new System.Drawing.Size(103, 17);
            this.checkBoxExpirationDate.TabIndex = 16;
            this.checkBoxExpirationDate.TabStop = false;
            this.checkBoxExpirationDate.Text = "Access expires: ";
            this.toolTip1.SetToolTip(this.checkBoxExpirationDate, "Enables the account expiration date.");
            this.checkBoxExpirationDate.UseVisualStyleBackColor = true;
            this.checkBoxExpirationDate.CheckedChanged += new System.EventHandler(this.checkBoxExpirationDate_CheckedChanged);
            // 
            // dtpExpirationDate
            // 
            this.dtpExpirationDate.CustomFormat = "MM/dd/yyyy";
            this.dtpExpirationDate.Enabled = false;
            this.dtpExpirationDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpExpirationDate.Location = new System.Drawing.Point(123, 207);
            this.dtpExpirationDate.MinDate = new System.DateTime(2012, 1, 1, 0, 0, 0, 0);
            this.dtpExpirationDate.Name = "dtpExpirationDate";
            this.dtpExpirationDate.Size = new System.Drawing.Size(79, 20);
            this.dtpExpirationDate.TabIndex = 17;
            this.dtpExpirationDate.TabStop = false;
            this.toolTip1.SetToolTip(this.dtpExpirationDate, "User is not allowed to connect after this date.");
            // 
            // buttonHomeFolder
            // 
            this.buttonHomeFolder.Image = global::RoboServerConsole.Properties.Resources.openfolderHS;
            this.buttonHomeFolder.Location = new System.Drawing.Point(305, 32);
            this.buttonHomeFolder.Name = "buttonHomeFolder";
            this.buttonHomeFolder.Size = new System.Drawing.Size(26, 26);
            this.buttonHomeFolder.TabIndex = 11;
            this.toolTip1.SetToolTip(this.buttonHomeFolder, "Browse for user\'s home folder");
            this.buttonHomeFolder.UseVisualStyleBackColor = true;
            this.buttonHomeFolder.Click += new System.EventHandler(this.buttonHomeFolder_Click);
            // 
            // labelUserType
            // 
            this.labelUserType.AutoSize = true;
            this.labelUserType.Location = new System.Drawing.Point(16, 9);
            this.labelUserType.Name = "labelUserType";
            this.labelUserType.Size = new System.Drawing.Size(105, 13);
            this.labelUserType.TabIndex = 58;
            this.labelUserType.Text = "Authentication Type:";
            // 
            // comboBoxAuthorization
            // 
            this.comboBoxAuthorization.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAuthorization.FormattingEnabled = true;
            this.comboBoxAuthorization.Location = new System.Drawing.Point(123, 6);
            this.comboBoxAuthorization.Name = "comboBoxAuthorization";
            this.comboBoxAuthorization.Size = new System.Drawing.Size(175, 21);
            this.comboBoxAuthorization.TabIndex = 1;
            this.comboBoxAuthorization.SelectedIndexChanged += new System.EventHandler(this.comboBoxAuthorization_SelectedIndexChanged);
            // 
            // textBoxDomain
            // 
            this.textBoxDomain.Location = new System.Drawing.Point(115, 32);
            this.textBoxDomain.Name = "textBoxDomain";
            this.textBoxDomain.ReadOnly = true;
            this.textBoxDomain.Size = new System.Drawing.Size(209, 20);
            this.textBoxDomain.TabIndex = 8;
            // 
            // labelDomain
            // 
            this.labelDomain.AutoSize = true;
            this.labelDomain.Location = new System.Drawing.Point(7, 34);
            this.labelDomain.Name = "labelDomain";
            this.labelDomain.Size = new System.Drawing.Size(46, 13);
            this.labelDomain.TabIndex = 63;
            this.labelDomain.Text = "Domain:";
            // 
            // textBoxVerifyPassword
            // 
            this.textBoxVerifyPassword.Location = new System.Drawing.Point(113, 58);
            this.textBoxVerifyPassword.Name = "textBoxVerifyPassword";
            this.textBoxVerifyPassword.PasswordChar = '*';
            this.textBoxVerifyPassword.Size = new System.Drawing.Size(209, 20);
            this.textBoxVerifyPassword.TabIndex = 7;
            this.textBoxVerifyPassword.UseSystemPasswordChar = true;
            // 
            // labelVerifyPassword
            // 
            this.labelVerifyPassword.AutoSize = true;
            this.labelVerifyPassword.Location = new System.Drawing.Point(7, 60);
            this.labelVerifyPassword.Name = "labelVerifyPassword";
            this.labelVerifyPassword.Size = new System.Drawing.Size(85, 13);
            this.labelVerifyPassword.TabIndex = 61;
            this.labelVerifyPassword.Text = "Verify Password:";
            // 
            // textBoxPassword
            // 
            this.textBoxPassword.Location = new System.Drawing.Point(113, 32);
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.PasswordChar = '*';
            this.textBoxPassword.Size = new System.Drawing.Size(209, 20);
            this.textBoxPassword.TabIndex = 6;
            this.textBoxPassword.UseSystemPasswordChar = true;
            // 
            // labelPassword
            // 
            this.labelPassword.AutoSize = true;
            this.labelPassword.Location = new System.Drawing.Point(7, 34);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new System.Drawing.Size(56, 13);
            this.labelPassword.TabIndex = 59;
            this.labelPassword.Text = "Password:";
            // 
            // buttonManageSSHPublicKeys
            // 
            this.buttonManageSSHPublicKeys.Location = new System.Drawing.Point(111, 84);
            this.buttonManageSSHPublicKeys.Name = "buttonManageSSHPublicKeys";
            this.buttonManageSSHPublicKeys.Size = new System.Drawing.Size(147, 23);
            this.buttonManageSSHPublicKeys.TabIndex = 8;
            this.buttonManageSSHPublicKeys.Text = "Manage SSH Public Keys";
            this.buttonManageSSHPublicKeys.UseVisualStyleBackColor = true;
            this.buttonManageSSHPublicKeys.Click += new System.EventHandler(this.buttonManageSSHPublicKeys_Click);
            // 
            // labelMaxTransferRate
            // 
            this.labelMaxTransferRate.AutoSize = true;
            this.labelMaxTransferRate.Location = new System.Drawing.Point(7, 231);
            this.labelMaxTransferRate.Name = "labelMaxTransferRate";
            this.labelMaxTransferRate.Size = new System.Drawing.Size(98, 13);
            this.labelMaxTransferRate.TabIndex = 40;
            this.labelMaxTransferRate.Text = "Max Transfer Rate:";
            // 
            // labelMaxTransDesc
            // 
            this.labelMaxTransDesc.AutoSize = true;
            this.labelMaxTransDesc.Location = new System.Drawing.Point(175, 231);
            this.labelMaxTransDesc.Name = "labelMaxTransDesc";
            this.labelMaxTransDesc.Size = new System.Drawing.Size(45, 13);
            this.labelMaxTransDesc.TabIndex = 41;
            this.labelMaxTransDesc.Text = "KB/Sec";
            // 
            // textBoxMaxTransferRate
            // 
            this.textBoxMaxTransferRate.Location = new System.Drawing.Point(123, 228);
            this.textBoxMaxTransferRate.Name = "textBoxMaxTransferRate";
            this.textBoxMaxTransferRate.Size = new System.Drawing.Size(143, 20);
            this.textBoxMaxTransferRate.TabIndex = 18;
            this.textBoxMaxTransferRate.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(280, 231);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(75, 13);
            this.label1.TabIndex = 44;
            this.label1.Text = " (0 = unlimited)";
            // 
            // radioButtonServerRoot
            // 
            this.radioButtonServerRoot.AutoSize = true;
            this.radioButtonServerRoot.Checked = true;
            this.radioButtonServerRoot.Location = new System.Drawing.Point(95, 14);
            this.radioButtonServerRoot.Name = "radioButtonServerRoot";
            this.radioButtonServerRoot.Size = new System.Drawing.Size(82, 17);
            this.radioButtonServerRoot.TabIndex = 9;
            this.radioButtonServerRoot.TabStop = true;
            this.radioButtonServerRoot.Text = "Server Root";
            this.radioButtonServerRoot.UseVisualStyleBackColor = true;
            this.radioButtonServerRoot.CheckedChanged += new System.EventHandler(this.radioButtonServerRoot_CheckedChanged);
            // 
            // labelRooted
            // 
            this.labelRooted.AutoSize = true;
            this.labelRooted.Location = new System.Drawing.Point(6, 16);
            this.labelRooted.Name = "labelRooted";
            this.labelRooted.Size = new System.Drawing.Size(77, 13);
            this.labelRooted.TabIndex = 64;
            this.labelRooted.Text = "Rooted Under:";
            // 
            // radioButtonADHomeDirectory
            // 
            this.radioButtonADHomeDirectory.AutoSize = true;
            this.radioButtonADHomeDirectory.Location = new System.Drawing.Point(179, 15);
            this.radioButtonADHomeDirectory.Name = "radioButtonADHomeDirectory";
            this.radioButtonADHomeDirectory.Size = new System.Drawing.Size(116, 17);
            this.radioButtonADHomeDirectory.TabIndex = 9;
            this.radioButtonADHomeDirectory.Text = "AD Home Directory";
            this.radioButtonADHomeDirectory.UseVisualStyleBackColor = true;
            this.radioButtonADHomeDirectory.CheckedChanged += new System.EventHandler(this.radioButtonADHomeDirectory_CheckedChanged);
            // 
            // labelSubdirectory
            // 
            this.labelSubdirectory.AutoSize = true;
            this.labelSubdirectory.Location = new System.Drawing.Point(14, 39);
            this.labelSubdirectory.Name = "labelSubdirectory";
            this.labelSubdirectory.Size = new System.Drawing.Size(69, 13);
            this.labelSubdirectory.TabIndex = 66;
            this.labelSubdirectory.Text = "Subdirectory:";
            // 
            // textBoxSubDirectory
            // 
            this.textBoxSubDirectory.Location = new System.Drawing.Point(90, 36);
            this.textBoxSubDirectory.Name = "textBoxSubDirectory";
            this.textBoxSubDirectory.Size = new System.Drawing.Size(209, 20);
            this.textBoxSubDirectory.TabIndex = 10;
            // 
            // checkBoxDownload
            // 
            this.checkBoxDownload.AutoSize = true;
            this.checkBoxDownload.Checked = true;
            this.checkBoxDownload.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxDownload.Location = new System.Drawing.Point(84, 78);
            this.checkBoxDownload.Name = "checkBoxDownload";
            this.checkBoxDownload.Size = new System.Drawing.Size(74, 17);
            this.checkBoxDownload.TabIndex = 83;
            this.checkBoxDownload.TabStop = false;
            this.checkBoxDownload.Text = "Download";
            this.checkBoxDownload.UseVisualStyleBackColor = true;
            // 
            // checkBoxUpload
            // 
            this.checkBoxUpload.AutoSize = true;
            this.checkBoxUpload.Checked = true;
            this.checkBoxUpload.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxUpload.Location = new System.Drawing.Point(84, 60);
            this.checkBoxUpload.Name = "checkBoxUpload";
            this.checkBoxUpload.Size = new System.Drawing.Size(60, 17);
            this.checkBoxUpload.TabIndex = 84;
            this.checkBoxUpload.TabStop = false;
            this.checkBoxUpload.Text = "Upload";
            this.checkBoxUpload.UseVisualStyleBackColor = true;
            // 
            // checkBoxList
            // 
            this.checkBoxList.AutoSize = true;
            this.checkBoxList.Checked = true;
            this.checkBoxList.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxList.Location = new System.Drawing.Point(295, 60);
            this.checkBoxList.Name = "checkBoxList";
            this.checkBoxList.Size = new System.Drawing.Size(42, 17);
            this.checkBoxList.TabIndex = 85;
            this.checkBoxList.TabStop = false;
            this.checkBoxList.Text = "List";
            this.checkBoxList.UseVisualStyleBackColor = true;
            // 
            // checkBoxRename
            // 
            this.checkBoxRename.AutoSize = true;
            this.checkBoxRename.Checked = true;
            this.checkBoxRename.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxRename.Location = new System.Drawing.Point(230, 60);
            this.checkBoxRename.Name = "checkBoxRename";
            this.checkBoxRename.Size = new System.Drawing.Size(66, 17);
            this.checkBoxRename.TabIndex = 86;
            this.checkBoxRename.TabStop = false;
            this.checkBoxRename.Text = "Rename";
            this.checkBoxRename.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(17, 61);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(65, 13);
            this.label4.TabIndex = 87;
            this.label4.Text = "Permissions:";
            // 
            // checkBoxMakeDir
            // 
            this.checkBoxMakeDir.AutoSize = true;
            this.checkBoxMakeDir.Checked = true;
            this.checkBoxMakeDir.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxMakeDir.Location = new System.Drawing.Point(158, 60);
            this.checkBoxMakeDir.Name = "checkBoxMakeDir";
            this.checkBoxMakeDir.Size = new System.Drawing.Size(69, 17);
            this.checkBoxMakeDir.TabIndex = 88;
            this.checkBoxMakeDir.TabStop = false;
            this.checkBoxMakeDir.Text = "Make Dir";
            this.checkBoxMakeDir.UseVisualStyleBackColor = true;
            // 
            // checkBoxDelDir
            // 
            this.checkBoxDelDir.AutoSize = true;
            this.checkBoxDelDir.Checked = true;
            this.checkBoxDelDir.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxDelDir.Location = new System.Drawing.Point(158, 78);
            this.checkBoxDelDir.Name = "checkBoxDelDir";
            this.checkBoxDelDir.Size = new System.Drawing.Size(73, 17);
            this.checkBoxDelDir.TabIndex = 89;
            this.checkBoxDelDir.TabStop = false;
            this.checkBoxDelDir.Text = "Delete Dir";
            this.checkBoxDelDir.UseVisualStyleBackColor = true;
            // 
            // checkBoxDelFile
            // 
            this.checkBoxDelFile.AutoSize = true;
            this.checkBoxDelFile.Checked = true;
            this.checkBoxDelFile.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxDelFile.Location = new System.Drawing.Point(230, 78);
            this.checkBoxDelFile.Name = "checkBoxDelFile";
            this.checkBoxDelFile.Size = new System.Drawing.Size(76, 17);
            this.checkBoxDelFile.TabIndex = 90;
            this.checkBoxDelFile.TabStop = false;
            this.checkBoxDelFile.Text = "Delete File";
            this.checkBoxDelFile.UseVisualStyleBackColor = true;
            // 
            // checkBoxPost
            // 
            this.checkBoxPost.AutoSize = true;
            this.checkBoxPost.Checked = true;
            this.checkBoxPost.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxPost.Location = new System.Drawing.Point(301, 78);
            this.checkBoxPost.Name = "checkBoxPost";
            this.checkBoxPost.Size = new System.Drawing.Size(47, 17);
            this.checkBoxPost.TabIndex = 91;
            this.checkBoxPost.TabStop = false;
            this.checkBoxPost.Text = "Post";
            this.checkBoxPost.UseVisualStyleBackColor = true;
            // 
            // groupBoxHomeFolder
            // 
            this.groupBoxHomeFolder.Controls.Add(this.checkBoxPost);
            this.groupBoxHomeFolder.Controls.Add(this.checkBoxDelFile);
            this.groupBoxHomeFolder.Controls.Add(this.checkBoxDelDir);
            this.groupBoxHomeFolder.Controls.Add(this.checkBoxMakeDir);
            this.groupBoxHomeFolder.Controls.Add(this.label4);
            this.groupBoxHomeFolder.Controls.Add(this.checkBoxRename);
            this.groupBoxHomeFolder.Controls.Add(this.checkBoxList);
            this.groupBoxHomeFolder.Controls.Add(this.checkBoxUpload);
            this.groupBoxHomeFolder.Controls.Add(this.checkBoxDownload);
            this.groupBoxHomeFolder.Controls.Add(this.buttonHomeFolder);
            this.groupBoxHomeFolder.Controls.Add(this.textBoxSubDirectory);
            this.groupBoxHomeFolder.Controls.Add(this.labelSubdirectory);
            this.groupBoxHomeFolder.Controls.Add(this.radioButtonADHomeDirectory);
            this.groupBoxHomeFolder.Controls.Add(this.labelRooted);
            this.groupBoxHomeFolder.Controls.Add(this.radioButtonServerRoot);
            this.groupBoxHomeFolder.Location = new System.Drawing.Point(9, 105);
            this.groupBoxHomeFolder.Name = "groupBoxHomeFolder";
            this.groupBoxHomeFolder.Size = new System.Drawing.Size(353, 97);
            this.groupBoxHomeFolder.TabIndex = 69;
            this.groupBoxHomeFolder.TabStop = false;
            this.groupBoxHomeFolder.Text = "Home Folder";
            // 
            // checkBoxLockedOut
            // 
            this.checkBoxLockedOut.AutoSize = true;
            this.checkBoxLockedOut.Location = new System.Drawing.Point(228, 209);
            this.checkBoxLockedOut.Name = "checkBoxLockedOut";
            this.checkBoxLockedOut.Size = new System.Drawing.Size(125, 17);
            this.checkBoxLockedOut.TabIndex = 71;
            this.checkBoxLockedOut.TabStop = false;
            this.checkBoxLockedOut.Text = "Account Locked Out";
            this.checkBoxLockedOut.UseVisualStyleBackColor = true;
            // 
            // tabPageAutomation
            // 
            this.tabPageAutomation.Controls.Add(this.buttonScriptSettings);
            this.tabPageAutomation.Controls.Add(this.serverEventScripts1);
            this.tabPageAutomation.Location = new System.Drawing.Point(4, 22);
            this.tabPageAutomation.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.tabPageAutomation.Name = "tabPageAutomation";
            this.tabPageAutomation.Padding = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.tabPageAutomation.Size = new System.Drawing.Size(368, 250);
            this.tabPageAutomation.TabIndex = 1;
            this.tabPageAutomation.Text = "Automation";
            this.tabPageAutomation.UseVisualStyleBackColor = true;
            // 
            // buttonScriptSettings
            // 
            this.buttonScriptSettings.Location = new System.Drawing.Point(185, 155);
            this.buttonScriptSettings.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.buttonScriptSettings.Name = "buttonScriptSettings";
            this.buttonScriptSettings.Size = new System.Drawing.Size(121, 22);
            this.buttonScriptSettings.TabIndex = 1;
            this.buttonScriptSettings.Text = "Script Settings...";
            this.buttonScriptSettings.UseVisualStyleBackColor = true;
            this.buttonScriptSettings.Click += new System.EventHandler(this.buttonScriptSettings_Click);
            // 
            // serverEventScripts1
            // 
            this.serverEventScripts1.BackColor = System.Drawing.Color.Transparent;
            this.serverEventScripts1.CommitPending = false;
            this.serverEventScripts1.DialogInitialDirectory = "";
            this.serverEventScripts1.Location = new System.Drawing.Point(5, 5);
            this.serverEventScripts1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.serverEventScripts1.Name = "serverEventScripts1";
            this.serverEventScripts1.Size = new System.Drawing.Size(361, 132);
            this.serverEventScripts1.TabIndex = 0;
            // 
            // ipRestrict1
            // 
            this.ipRestrict1.Addresses = new string[0];
            this.ipRestrict1.CommitPending = true;
            this.ipRestrict1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ipRestrict1.Location = new System.Drawing.Point(2, 2);
            this.ipRestrict1.Margin = new System.Windows.Forms.Padding(1, 1, 1, 1);
            this.ipRestrict1.MaxFailedLogins = 0;
            this.ipRestrict1.Name = "ipRestrict1";
            this.ipRestrict1.RestrictBehavoir = RoboFTPServer.RestrictBehaviors.RestrictNone;
            this.ipRestrict1.Size = new System.Drawing.Size(364, 246);
            this.ipRestrict1.TabIndex = 0;
            // 
            // tabPageBasicSettings
            // 
            this.tabPageBasicSettings.Controls.Add(this.label1);
            this.tabPageBasicSettings.Controls.Add(this.checkBoxLockedOut);
            this.tabPageBasicSettings.Controls.Add(this.labelConnectionType);
            this.tabPageBasicSettings.Controls.Add(this.radioButtonFTP);
            this.tabPageBasicSettings.Controls.Add(this.groupBoxHomeFolder);
            this.tabPageBasicSettings.Controls.Add(this.radioButtonSFTP);
            this.tabPageBasicSettings.Controls.Add(this.buttonManageSSHPublicKeys);
            this.tabPageBasicSettings.Controls.Add(this.radioButtonBoth);
            this.tabPageBasicSettings.Controls.Add(this.textBoxDomain);
            this.tabPageBasicSettings.Controls.Add(this.labelMaxTransferRate);
            this.tabPageBasicSettings.Controls.Add(this.labelDomain);
            this.tabPageBasicSettings.Controls.Add(this.labelMaxTransDesc);
            this.tabPageBasicSettings.Controls.Add(this.textBoxVerifyPassword);
            this.tabPageBasicSettings.Controls.Add(this.textBoxMaxTransferRate);
            this.tabPageBasicSettings.Controls.Add(this.labelVerifyPassword);
            this.tabPageBasicSettings.Controls.Add(this.checkBoxExpirationDate);
            this.tabPageBasicSettings.Controls.Add(this.textBoxPassword);
            this.tabPageBasicSettings.Controls.Add(this.dtpExpirationDate);
            this.tabPageBasicSettings.Controls.Add(this.labelPassword);
            this.tabPageBasicSettings.Location = new System.Drawing.Point(4, 22);
            this.tabPageBasicSettings.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.tabPageBasicSettings.Name = "tabPageBasicSettings";
            this.tabPageBasicSettings.Padding = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.tabPageBasicSettings.Size = new System.Drawing.Size(368, 250);
            this.tabPageBasicSettings.TabIndex = 0;
            this.tabPageBasicSettings.Text = "Basic Settings";
            this.tabPageBasicSettings.UseVisualStyleBackColor = true;
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.tabPageBasicSettings);
            this.tabControl1.Controls.Add(this.tabPageIPRestrictions);
            this.tabControl1.Controls.Add(this.tabPageVirtualFolders);
            this.tabControl1.Controls.Add(this.tabPageAutomation);
            this.tabControl1.Controls.Add(this.PwMgmtPage);
            this.tabControl1.Location = new System.Drawing.Point(8, 58);
            this.tabControl1.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(376, 276);
            this.tabControl1.TabIndex = 4;
            // 
            // tabPageIPRestrictions
            // 
            this.tabPageIPRestrictions.Controls.Add(this.ipRestrict1);
            this.tabPageIPRestrictions.Location = new System.Drawing.Point(4, 22);
            this.tabPageIPRestrictions.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.tabPageIPRestrictions.Name = "tabPageIPRestrictions";
            this.tabPageIPRestrictions.Padding = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.tabPageIPRestrictions.Size = new System.Drawing.Size(368, 250);
            this.tabPageIPRestrictions.TabIndex = 2;
            this.tabPageIPRestrictions.Text = "IP Restriction";
            this.tabPageIPRestrictions.UseVisualStyleBackColor = true;
            // 
            // tabPageVirtualFolders
            // 
            this.tabPageVirtualFolders.Controls.Add(this.virtualFoldersCtrl1);
            this.tabPageVirtualFolders.Location = new System.Drawing.Point(4, 22);
            this.tabPageVirtualFolders.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.tabPageVirtualFolders.Name = "tabPageVirtualFolders";
            this.tabPageVirtualFolders.Size = new System.Drawing.Size(368, 250);
            this.tabPageVirtualFolders.TabIndex = 3;
            this.tabPageVirtualFolders.Text = "Virtual Folders";
            this.tabPageVirtualFolders.UseVisualStyleBackColor = true;
            // 
            // virtualFoldersCtrl1
            // 
            this.virtualFoldersCtrl1.CommitPending = false;
            this.virtualFoldersCtrl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.virtualFoldersCtrl1.Location = new System.Drawing.Point(0, 0);
            this.virtualFoldersCtrl1.Margin = new System.Windows.Forms.Padding(1, 1, 1, 1);
            this.virtualFoldersCtrl1.Name = "virtualFoldersCtrl1";
            this.virtualFoldersCtrl1.Size = new System.Drawing.Size(368, 250);
            this.virtualFoldersCtrl1.TabIndex = 0;
            this.virtualFoldersCtrl1.UserName = null;
            // 
            // PwMgmtPage
            // 
            this.PwMgmtPage.Controls.Add(this.minPwLenLabelUpDn);
            this.PwMgmtPage.Controls.Add(this.maxPwAgeLabelUpDn);
            this.PwMgmtPage.Controls.Add(this.maxPwLenLabel);
            this.PwMgmtPage.Controls.Add(this.maxPwAgeLabel);
            this.PwMgmtPage.Controls.Add(this.forcePwResetCheckbox);
            this.PwMgmtPage.Location = new System.Drawing.Point(4, 22);
            this.PwMgmtPage.Name = "PwMgmtPage";
            this.PwMgmtPage.Padding = new System.Windows.Forms.Padding(3);
            this.PwMgmtPage.Size = new System.Drawing.Size(368, 250);
            this.PwMgmtPage.TabIndex = 4;
            this.PwMgmtPage.Text = "PW Mgmt";
            this.PwMgmtPage.UseVisualStyleBackColor = true;
            // 
            // minPwLenLabelUpDn
            // 
            this.minPwLenLabelUpDn.Location = new System.Drawing.Point(199, 27);
            this.minPwLenLabelUpDn.Name = "minPwLenLabelUpDn";
            this.minPwLenLabelUpDn.Size = new System.Drawing.Size(50, 20);
            this.minPwLenLabelUpDn.TabIndex = 4;
            // 
            // maxPwAgeLabelUpDn
            // 
            this.maxPwAgeLabelUpDn.Location = new System.Drawing.Point(199, 1);
            this.maxPwAgeLabelUpDn.Name = "maxPwAgeLabelUpDn";
            this.maxPwAgeLabelUpDn.Size = new System.Drawing.Size(50, 20);
            this.maxPwAgeLabelUpDn.TabIndex = 3;
            // 
            // maxPwLenLabel
            // 
            this.maxPwLenLabel.AutoSize = true;
            this.maxPwLenLabel.Location = new System.Drawing.Point(6, 27);
            this.maxPwLenLabel.Name = "maxPwLenLabel";
            this.maxPwLenLabel.Size = new System.Drawing.Size(131, 13);
            this.maxPwLenLabel.TabIndex = 2;
            this.maxPwLenLabel.Text = "Minimum password length:";
            // 
            // maxPwAgeLabel
            // 
            this.maxPwAgeLabel.AutoSize = true;
            this.maxPwAgeLabel.Location = new System.Drawing.Point(6, 3);
            this.maxPwAgeLabel.Name = "maxPwAgeLabel";
            this.maxPwAgeLabel.Size = new System.Drawing.Size(165, 13);
            this.maxPwAgeLabel.TabIndex = 1;
            this.maxPwAgeLabel.Text = "Maximum password age (in days):";
            // 
            // forcePwResetCheckbox
            // 
            this.forcePwResetCheckbox.AutoSize = true;
            this.forcePwResetCheckbox.Location = new System.Drawing.Point(9, 55);
            this.forcePwResetCheckbox.Name = "forcePwResetCheckbox";
            this.forcePwResetCheckbox.Size = new System.Drawing.Size(175, 17);
            this.forcePwResetCheckbox.TabIndex = 0;
            this.forcePwResetCheckbox.Text = "User must change password at next logon";
            this.forcePwResetCheckbox.UseVisualStyleBackColor = true;
            // 
            // UserSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(391, 377);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.buttonBrowse);
            this.Controls.Add(this.labelUserType);
            this.Controls.Add(this.comboBoxAuthorization);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.textBoxUserName);
            this.Controls.Add(this.labelUserName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UserSettings";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "User Settings";
            this.Load += new System.EventHandler(this.UserSettings_Load);
            this.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.UserSettings_PreviewKeyDown);
            this.groupBoxHomeFolder.ResumeLayout(false);
            this.groupBoxHomeFolder.PerformLayout();
            this.tabPageAutomation.ResumeLayout(false);
            this.tabPageBasicSettings.ResumeLayout(false);
            this.tabPageBasicSettings.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabPageIPRestrictions.ResumeLayout(false);
            this.tabPageVirtualFolders.ResumeLayout(false);
            this.PwMgmtPage.ResumeLayout(false);
            this.PwMgmtPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.minPwLenLabelUpDn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.maxPwAgeLabelUpDn)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label labelUserName;
        private System.Windows.Forms.TextBox textBoxUserName;
        private System.Windows.Forms.Label labelConnectionType;
        private System.Windows.Forms.RadioButton radioButtonFTP;
        private System.Windows.Forms.RadioButton radioButtonSFTP;
        private System.Windows.Forms.RadioButton radioButtonBoth;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label labelUserType;
        private System.Windows.Forms.ComboBox comboBoxAuthorization;
        private System.Windows.Forms.TextBox textBoxDomain;
        private System.Windows.Forms.Label labelDomain;
        private System.Windows.Forms.TextBox textBoxVerifyPassword;
        private System.Windows.Forms.Label labelVerifyPassword;
        private System.Windows.Forms.TextBox textBoxPassword;
        private System.Windows.Forms.Label labelPassword;
        private System.Windows.Forms.Button buttonManageSSHPublicKeys;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialogHome;
        private System.Windows.Forms.Button buttonBrowse;
        private System.Windows.Forms.Label labelMaxTransferRate;
        private System.Windows.Forms.Label labelMaxTransDesc;
        private System.Windows.Forms.TextBox textBoxMaxTransferRate;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox checkBoxExpirationDate;
        private System.Windows.Forms.DateTimePicker dtpExpirationDate;
        private System.Windows.Forms.RadioButton radioButtonServerRoot;
        private System.Windows.Forms.Label labelRooted;
        private System.Windows.Forms.RadioButton radioButtonADHomeDirectory;
        private System.Windows.Forms.Label labelSubdirectory;
        private System.Windows.Forms.TextBox textBoxSubDirectory;
        private System.Windows.Forms.Button buttonHomeFolder;
        private System.Windows.Forms.CheckBox checkBoxDownload;
        private System.Windows.Forms.CheckBox checkBoxUpload;
        private System.Windows.Forms.CheckBox checkBoxList;
        private System.Windows.Forms.CheckBox checkBoxRename;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox checkBoxMakeDir;
        private System.Windows.Forms.CheckBox checkBoxDelDir;
        private System.Windows.Forms.CheckBox checkBoxDelFile;
        private System.Windows.Forms.CheckBox checkBoxPost;
        private System.Windows.Forms.GroupBox groupBoxHomeFolder;
        private System.Windows.Forms.CheckBox checkBoxLockedOut;
        private System.Windows.Forms.TabPage tabPageAutomation;
        private System.Windows.Forms.TabPage tabPageBasicSettings;
        private System.Windows.Forms.TabControl tabControl1;
        private ServerEventScripts serverEventScripts1;
        private System.Windows.Forms.TabPage tabPageIPRestrictions;
        private IPRestrict ipRestrict1;
        private System.Windows.Forms.Button buttonScriptSettings;
        private VirtualFoldersCtrl virtualFoldersCtrl1;
        private System.Windows.Forms.TabPage tabPageVirtualFolders;
        private System.Windows.Forms.TabPage PwMgmtPage;
        private NumericUpDnWithUpDnBtnEventHandlers minPwLenLabelUpDn;
        private NumericUpDnWithUpDnBtnEventHandlers maxPwAgeLabelUpDn;
        private System.Windows.Forms.Label maxPwLenLabel;
        private System.Windows.Forms.Label maxPwAgeLabel;
        private System.Windows.Forms.CheckBox forcePwResetCheckbox;
    }
}
