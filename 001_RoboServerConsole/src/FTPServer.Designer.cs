namespace RoboServerConsole
{
    partial class FTPServer
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tabControlFTPServer = new System.Windows.Forms.TabControl();
            this.tabPageGeneralSettings = new System.Windows.Forms.TabPage();
            this.labelFTPPortDisabled = new System.Windows.Forms.Label();
            this.labelHTTPPortDisabled = new System.Windows.Forms.Label();
            this.textBoxFTPPort = new System.Windows.Forms.TextBox();
            this.labelFTPPort = new System.Windows.Forms.Label();
            this.groupBoxPassiveMode = new System.Windows.Forms.GroupBox();
            this.numericUpDownMaximumPassivePort = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownMinimumPassivePort = new System.Windows.Forms.NumericUpDown();
            this.labelTo = new System.Windows.Forms.Label();
            this.textBoxRedirectPassiveIP = new System.Windows.Forms.TextBox();
            this.labelPassivePortRange = new System.Windows.Forms.Label();
            this.labelRedirectPassiveIP = new System.Windows.Forms.Label();
            this.buttonGeneralSettingsCancel = new System.Windows.Forms.Button();
            this.buttonGeneralSettingsOK = new System.Windows.Forms.Button();
            this.buttonRootFolder = new System.Windows.Forms.Button();
            this.buttonLogoffMessageFile = new System.Windows.Forms.Button();
            this.buttonLogonMessageFile = new System.Windows.Forms.Button();
            this.buttonStartFTP = new System.Windows.Forms.Button();
            this.textBoxRootFolder = new System.Windows.Forms.TextBox();
            this.textBoxLogoffMessageFile = new System.Windows.Forms.TextBox();
            this.textBoxLogonMessageFile = new System.Windows.Forms.TextBox();
            this.textBoxIdleTimeout = new System.Windows.Forms.TextBox();
            this.textBoxMaxUserConnections = new System.Windows.Forms.TextBox();
            this.textBoxMaxConnections = new System.Windows.Forms.TextBox();
            this.textBoxHTTPPort = new System.Windows.Forms.TextBox();
            this.comboBoxListenAddress = new System.Windows.Forms.ComboBox();
            this.labelIdleTimeoutDesc = new System.Windows.Forms.Label();
            this.labelMaxUserConnDesc = new System.Windows.Forms.Label();
            this.labelMaxConnDesc = new System.Windows.Forms.Label();
            this.labelRootFolder = new System.Windows.Forms.Label();
            this.labelLogoffMessageFile = new System.Windows.Forms.Label();
            this.labelLogonMessageFile = new System.Windows.Forms.Label();
            this.labelIdleTimeout = new System.Windows.Forms.Label();
            this.labelMaxUserConnections = new System.Windows.Forms.Label();
            this.labelMaxConnections = new System.Windows.Forms.Label();
            this.labelHTTPPort = new System.Windows.Forms.Label();
            this.labelListenAddress = new System.Windows.Forms.Label();
            this.labelGeneralSettings = new System.Windows.Forms.Label();
            this.tabPageSSLOptions = new System.Windows.Forms.TabPage();
            this.checkBoxFIPSMode = new System.Windows.Forms.CheckBox();
            this.labelImplicitDisabled = new System.Windows.Forms.Label();
            this.textBox1ImplicitPort = new System.Windows.Forms.TextBox();
            this.labelFTPSImplicitPort = new System.Windows.Forms.Label();
            this.labelHTTPSDisabled = new System.Windows.Forms.Label();
            this.textBoxHTTPSPort = new System.Windows.Forms.TextBox();
            this.labelHTTPSPort = new System.Windows.Forms.Label();
            this.sslCertificates1 = new RoboLibrary.SSLCertificates();
            this.buttonSSLOptionsCancel = new System.Windows.Forms.Button();
            this.buttonSSLOptionsOK = new System.Windows.Forms.Button();
            this.radioButtonAllowSSLOnly = new System.Windows.Forms.RadioButton();
            this.radioButtonAllowBoth = new System.Windows.Forms.RadioButton();
            this.checkBoxUseFTPSSL = new System.Windows.Forms.CheckBox();
            this.labelSSLOptions = new System.Windows.Forms.Label();
            this.tabPageAdvanced = new System.Windows.Forms.TabPage();
            this.groupBoxRawFTP = new System.Windows.Forms.GroupBox();
            this.checkBoxMFMT = new System.Windows.Forms.CheckBox();
            this.checkBoxPASV = new System.Windows.Forms.CheckBox();
            this.checkBoxUTF8 = new System.Windows.Forms.CheckBox();
            this.checkBoxSTOR = new System.Windows.Forms.CheckBox();
            this.checkBoxOPTS = new System.Windows.Forms.CheckBox();
            this.checkBoxPBSZ = new System.Windows.Forms.CheckBox();
            this.checkBoxPORT = new System.Windows.Forms.CheckBox();
            this.checkBoxSIZE = new System.Windows.Forms.CheckBox();
            this.checkBoxRETR = new System.Windows.Forms.CheckBox();
            this.checkBoxXSHA1 = new System.Windows.Forms.CheckBox();
            this.checkBoxXMD5 = new System.Windows.Forms.CheckBox();
            this.checkBoxMODE = new System.Windows.Forms.CheckBox();
            this.checkBoxMLST = new System.Windows.Forms.CheckBox();
            this.checkBoxMLSD = new System.Windows.Forms.CheckBox();
            this.checkBoxMKD = new System.Windows.Forms.CheckBox();
            this.checkBoxLIST = new System.Windows.Forms.CheckBox();
            this.checkBoxXCRC = new System.Windows.Forms.CheckBox();
            this.checkBoxREST = new System.Windows.Forms.CheckBox();
            this.checkBoxNLST = new System.Windows.Forms.CheckBox();
            this.checkBoxMDTM = new System.Windows.Forms.CheckBox();
            this.checkBoxFEAT = new System.Windows.Forms.CheckBox();
            this.checkBoxDELE = new System.Windows.Forms.CheckBox();
            this.checkBoxCWD = new System.Windows.Forms.CheckBox();
            this.checkBoxCLNT = new System.Windows.Forms.CheckBox();
            this.buttonAdvancedCancel = new System.Windows.Forms.Button();
            this.buttonAdvancedOK = new System.Windows.Forms.Button();
            this.folderBrowserDialogRootFolder = new System.Windows.Forms.FolderBrowserDialog();
            this.openFileDialogLogoffMessageFile = new System.Windows.Forms.OpenFileDialog();
            this.openFileDialogLogonMessageFile = new System.Windows.Forms.OpenFileDialog();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tabControlFTPServer.SuspendLayout();
            this.tabPageGeneralSettings.SuspendLayout();
            this.groupBoxPassiveMode.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMaximumPassivePort)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMinimumPassivePort)).BeginInit();
            this.tabPageSSLOptions.SuspendLayout();
            this.tabPageAdvanced.SuspendLayout();
            this.groupBoxRawFTP.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControlFTPServer
            // 
            this.tabControlFTPServer.CausesValidation = false;
            this.tabControlFTPServer.Controls.Add(this.tabPageGeneralSettings);
            this.tabControlFTPServer.Controls.Add(this.tabPageSSLOptions);
            this.tabControlFTPServer.Controls.Add(this.tabPageAdvanced);
            this.tabControlFTPServer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlFTPServer.Location = new System.Drawing.Point(0, 0);
            this.tabControlFTPServer.Name = "tabControlFTPServer";
            this.tabControlFTPServer.SelectedIndex = 0;
            this.tabControlFTPServer.Size = new System.Drawing.Size(410, 440);
            this.tabControlFTPServer.TabIndex = 25;
            this.tabControlFTPServer.SelectedIndexChanged += new System.EventHandler(this.tabControlFTPServer_SelectedIndexChanged);
            this.tabControlFTPServer.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.tabControlFTPServer_PreviewKeyDown);
            // 
            // tabPageGeneralSettings
            // 
            this.tabPageGeneralSettings.Controls.Add(this.labelFTPPortDisabled);
            this.tabPageGeneralSettings.Controls.Add(this.labelHTTPPortDisabled);
            this.tabPageGeneralSettings.Controls.Add(this.textBoxFTPPort);
            this.tabPageGeneralSettings.Controls.Add(this.labelFTPPort);
            this.tabPageGeneralSettings.Controls.Add(this.groupBoxPassiveMode);
            this.tabPageGeneralSettings.Controls.Add(this.buttonGeneralSettingsCancel);
            this.tabPageGeneralSettings.Controls.Add(this.buttonGeneralSettingsOK);
            this.tabPageGeneralSettings.Controls.Add(this.buttonRootFolder);
            this.tabPageGeneralSettings.Controls.Add(this.buttonLogoffMessageFile);
            this.tabPageGeneralSettings.Controls.Add(this.buttonLogonMessageFile);
            this.tabPageGeneralSettings.Controls.Add(this.buttonStartFTP);
            this.tabPageGeneralSettings.Controls.Add(this.textBoxRootFolder);
            this.tabPageGeneralSettings.Controls.Add(this.textBoxLogoffMessageFile);
            this.tabPageGeneralSettings.Controls.Add(this.textBoxLogonMessageFile);
            this.tabPageGeneralSettings.Controls.Add(this.textBoxIdleTimeout);
            this.tabPageGeneralSettings.Controls.Add(this.textBoxMaxUserConnections);
            this.tabPageGeneralSettings.Controls.Add(this.textBoxMaxConnections);
            this.tabPageGeneralSettings.Controls.Add(this.textBoxHTTPPort);
            this.tabPageGeneralSettings.Controls.Add(this.comboBoxListenAddress);
            this.tabPageGeneralSettings.Controls.Add(this.labelIdleTimeoutDesc);
            this.tabPageGeneralSettings.Controls.Add(this.labelMaxUserConnDesc);
            this.tabPageGeneralSettings.Controls.Add(this.labelMaxConnDesc);
            this.tabPageGeneralSettings.Controls.Add(this.labelRootFolder);
            this.tabPageGeneralSettings.Controls.Add(this.labelLogoffMessageFile);
            this.tabPageGeneralSettings.Controls.Add(this.labelLogonMessageFile);
            this.tabPageGeneralSettings.Controls.Add(this.labelIdleTimeout);
            this.tabPageGeneralSettings.Controls.Add(this.labelMaxUserConnections);
            this.tabPageGeneralSettings.Controls.Add(this.labelMaxConnections);
            this.tabPageGeneralSettings.Controls.Add(this.labelHTTPPort);
            this.tabPageGeneralSettings.Controls.Add(this.labelListenAddress);
            this.tabPageGeneralSettings.Controls.Add(this.labelGeneralSettings);
            this.tabPageGeneralSettings.Location = new System.Drawing.Point(4, 22);
            this.tabPageGeneralSettings.Name = "tabPageGeneralSettings";
            this.tabPageGeneralSettings.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageGeneralSettings.Size = new System.Drawing.Size(402, 414);
            this.tabPageGeneralSettings.TabIndex = 1;
            this.tabPageGeneralSettings.Text = "General Settings";
            this.tabPageGeneralSettings.UseVisualStyleBackColor = true;
            this.tabPageGeneralSettings.Validating += new System.ComponentModel.CancelEventHandler(this.tabPageGeneralSettings_Validating);
            // 
            // labelFTPPortDisabled
            // 
            this.labelFTPPortDisabled.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelFTPPortDisabled.AutoSize = true;
            this.labelFTPPortDisabled.Location = new System.Drawing.Point(218, 62);
            this.labelFTPPortDisabled.Name = "labelFTPPortDisabled";
            this.labelFTPPortDisabled.Size = new System.Drawing.Size(123, 13);
            this.labelFTPPortDisabled.TabIndex = 55;
            this.labelFTPPortDisabled.Text = "(0 = disabled, usually 21)";
            // 
            // labelHTTPPortDisabled
            // 
            this.labelHTTPPortDisabled.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelHTTPPortDisabled.AutoSize = true;
            this.labelHTTPPortDisabled.Location = new System.Drawing.Point(219, 86);
            this.labelHTTPPortDisabled.Name = "labelHTTPPortDisabled";
            this.labelHTTPPortDisabled.Size = new System.Drawing.Size(123, 13);
            this.labelHTTPPortDisabled.TabIndex = 54;
            this.labelHTTPPortDisabled.Text = "(0 = disabled, usually 80)";
            // 
            // textBoxFTPPort
            // 
            this.textBoxFTPPort.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxFTPPort.Location = new System.Drawing.Point(138, 59);
            this.textBoxFTPPort.Name = "textBoxFTPPort";
            this.textBoxFTPPort.Size = new System.Drawing.Size(67, 20);
            this.textBoxFTPPort.TabIndex = 53;
            this.textBoxFTPPort.TextChanged += new System.EventHandler(this.textBoxPort_TextChanged);
            // 
            // labelFTPPort
            // 
            this.labelFTPPort.AutoSize = true;
            this.labelFTPPort.Location = new System.Drawing.Point(19, 62);
            this.labelFTPPort.Name = "labelFTPPort";
            this.labelFTPPort.Size = new System.Drawing.Size(52, 13);
            this.labelFTPPort.TabIndex = 52;
            this.labelFTPPort.Text = "FTP Port:";
            // 
            // groupBoxPassiveMode
            // 
            this.groupBoxPassiveMode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxPassiveMode.Controls.Add(this.numericUpDownMaximumPassivePort);
            this.groupBoxPassiveMode.Controls.Add(this.numericUpDownMinimumPassivePort);
            this.groupBoxPassiveMode.Controls.Add(this.labelTo);
            this.groupBoxPassiveMode.Controls.Add(this.textBoxRedirectPassiveIP);
            this.groupBoxPassiveMode.Controls.Add(this.labelPassivePortRange);
            this.groupBoxPassiveMode.Controls.Add(this.labelRedirectPassiveIP);
            this.groupBoxPassiveMode.Location = new System.Drawing.Point(20, 294);
            this.groupBoxPassiveMode.Name = "groupBoxPassiveMode";
            this.groupBoxPassiveMode.Size = new System.Drawing.Size(227, 80);
            this.groupBoxPassiveMode.TabIndex = 51;
            this.groupBoxPassiveMode.TabStop = false;
            this.groupBoxPassiveMode.Text = "Passive Mode";
            // 
            // numericUpDownMaximumPassivePort
            // 
            this.numericUpDownMaximumPassivePort.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.numericUpDownMaximumPassivePort.Location = new System.Drawing.Point(126, 55);
            this.numericUpDownMaximumPassivePort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.numericUpDownMaximumPassivePort.Minimum = new decimal(new int[] {
            1024,
            0,
            0,
            0});
            this.numericUpDownMaximumPassivePort.Name = "numericUpDownMaximumPassivePort";
            this.numericUpDownMaximumPassivePort.Size = new System.Drawing.Size(96, 20);
            this.numericUpDownMaximumPassivePort.TabIndex = 6;
            this.numericUpDownMaximumPassivePort.Value = new decimal(new int[] {
            1024,
            0,
            0,
            0});
            this.numericUpDownMaximumPassivePort.ValueChanged += new System.EventHandler(this.numericUpDownMaximumPassivePort_ValueChanged);
            // 
            // numericUpDownMinimumPassivePort
            // 
            this.numericUpDownMinimumPassivePort.Location = new System.Drawing.Point(9, 55);
            this.numericUpDownMinimumPassivePort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.numericUpDownMinimumPassivePort.Minimum = new decimal(new int[] {
            1024,
            0,
            0,
            0});
            this.numericUpDownMinimumPassivePort.Name = "numericUpDownMinimumPassivePort";
            this.numericUpDownMinimumPassivePort.Size = new System.Drawing.Size(89, 20);
            this.numericUpDownMinimumPassivePort.TabIndex = 5;
            this.numericUpDownMinimumPassivePort.Value = new decimal(new int[] {
            1024,
            0,
            0,
            0});
            this.numericUpDownMinimumPassivePort.ValueChanged += new System.EventHandler(this.numericUpDownMinimumPassivePort_ValueChanged);
            // 
            // labelTo
            // 
            this.labelTo.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.labelTo.AutoSize = true;
            this.labelTo.Location = new System.Drawing.Point(105, 57);
            this.labelTo.Name = "labelTo";
            this.labelTo.Size = new System.Drawing.Size(16, 13);
            this.labelTo.TabIndex = 4;
            this.labelTo.Text = "to";
            // 
            // textBoxRedirectPassiveIP
            // 
            this.textBoxRedirectPassiveIP.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxRedirectPassiveIP.Location = new System.Drawing.Point(115, 12);
            this.textBoxRedirectPassiveIP.Name = "textBoxRedirectPassiveIP";
            this.textBoxRedirectPassiveIP.Size = new System.Drawing.Size(106, 20);
            this.textBoxRedirectPassiveIP.TabIndex = 2;
            this.textBoxRedirectPassiveIP.TextChanged += new System.EventHandler(this.textBoxRedirectPassiveIP_TextChanged);
            // 
            // labelPassivePortRange
            // 
            this.labelPassivePortRange.AutoSize = true;
            this.labelPassivePortRange.Location = new System.Drawing.Point(6, 38);
            this.labelPassivePortRange.Name = "labelPassivePortRange";
            this.labelPassivePortRange.Size = new System.Drawing.Size(104, 13);
            this.labelPassivePortRange.TabIndex = 1;
            this.labelPassivePortRange.Text = "Passive Port Range:";
            // 
            // labelRedirectPassiveIP
            // 
            this.labelRedirectPassiveIP.AutoSize = true;
            this.labelRedirectPassiveIP.Location = new System.Drawing.Point(6, 16);
            this.labelRedirectPassiveIP.Name = "labelRedirectPassiveIP";
            this.labelRedirectPassiveIP.Size = new System.Drawing.Size(103, 13);
            this.labelRedirectPassiveIP.TabIndex = 0;
            this.labelRedirectPassiveIP.Text = "Redirect Passive IP:";
            // 
            // buttonGeneralSettingsCancel
            // 
            this.buttonGeneralSettingsCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonGeneralSettingsCancel.Location = new System.Drawing.Point(236, 380);
            this.buttonGeneralSettingsCancel.Name = "buttonGeneralSettingsCancel";
            this.buttonGeneralSettingsCancel.Size = new System.Drawing.Size(90, 27);
            this.buttonGeneralSettingsCancel.TabIndex = 50;
            this.buttonGeneralSettingsCancel.Text = "Cancel";
            this.toolTip1.SetToolTip(this.buttonGeneralSettingsCancel, "Reload saved settings, new unsaved changes will be lost.");
            this.buttonGeneralSettingsCancel.UseVisualStyleBackColor = true;
            this.buttonGeneralSettingsCancel.Visible = false;
            this.buttonGeneralSettingsCancel.Click += new System.EventHandler(this.buttonGeneralSettingsCancel_Click);
            // 
            // buttonGeneralSettingsOK
            // 
            this.buttonGeneralSettingsOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonGeneralSettingsOK.Location = new System.Drawing.Point(73, 380);
            this.buttonGeneralSettingsOK.Name = "buttonGeneralSettingsOK";
            this.buttonGeneralSettingsOK.Size = new System.Drawing.Size(90, 27);
            this.buttonGeneralSettingsOK.TabIndex = 49;
            this.buttonGeneralSettingsOK.Text = "Apply";
            this.toolTip1.SetToolTip(this.buttonGeneralSettingsOK, "Save settings to server.");
            this.buttonGeneralSettingsOK.UseVisualStyleBackColor = true;
            this.buttonGeneralSettingsOK.Visible = false;
            this.buttonGeneralSettingsOK.Click += new System.EventHandler(this.buttonGeneralSettingsOK_Click);
            // 
            // buttonRootFolder
            // 
            this.buttonRootFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonRootFolder.Image = global::RoboServerConsole.Properties.Resources.openfolderHS;
            this.buttonRootFolder.Location = new System.Drawing.Point(351, 264);
            this.buttonRootFolder.Name = "buttonRootFolder";
            this.buttonRootFolder.Size = new System.Drawing.Size(26, 26);
            this.buttonRootFolder.TabIndex = 47;
            this.buttonRootFolder.UseVisualStyleBackColor = true;
            this.buttonRootFolder.Click += new System.EventHandler(this.buttonRootFolder_Click);
            // 
            // buttonLogoffMessageFile
            // 
            this.buttonLogoffMessageFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonLogoffMessageFile.Image = global::RoboServerConsole.Properties.Resources.openfolderHS;
            this.buttonLogoffMessageFile.Location = new System.Drawing.Point(351, 225);
            this.buttonLogoffMessageFile.Name = "buttonLogoffMessageFile";
            this.buttonLogoffMessageFile.Size = new System.Drawing.Size(26, 26);
            this.buttonLogoffMessageFile.TabIndex = 45;
            this.buttonLogoffMessageFile.UseVisualStyleBackColor = true;
            this.buttonLogoffMessageFile.Click += new System.EventHandler(this.buttonLogoffMessageFile_Click);
            // 
            // buttonLogonMessageFile
            // 
            this.buttonLogonMessageFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonLogonMessageFile.Image = global::RoboServerConsole.Properties.Resources.openfolderHS;
            this.buttonLogonMessageFile.Location = new System.Drawing.Point(351, 186);
            this.buttonLogonMessageFile.Name = "buttonLogonMessageFile";
            this.buttonLogonMessageFile.Size = new System.Drawing.Size(26, 26);
            this.buttonLogonMessageFile.TabIndex = 43;
            this.buttonLogonMessageFile.UseVisualStyleBackColor = true;
            this.buttonLogonMessageFile.Click += new System.EventHandler(this.buttonLogonMessageFile_Click);
            // 
            // buttonStartFTP
            // 
            this.buttonStartFTP.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonStartFTP.Location = new System.Drawing.Point(287, 303);
            this.buttonStartFTP.Name = "buttonStartFTP";
            this.buttonStartFTP.Size = new System.Drawing.Size(90, 27);
            this.buttonStartFTP.TabIndex = 48;
            this.buttonStartFTP.Text = "Start FTP";
            this.buttonStartFTP.UseVisualStyleBackColor = true;
            this.buttonStartFTP.Click += new System.EventHandler(this.buttonStartFTP_Click);
            // 
            // textBoxRootFolder
            // 
            this.textBoxRootFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxRootFolder.Location = new System.Drawing.Point(20, 270);
            this.textBoxRootFolder.Name = "textBoxRootFolder";
            this.textBoxRootFolder.Size = new System.Drawing.Size(325, 20);
            this.textBoxRootFolder.TabIndex = 46;
            this.textBoxRootFolder.TextChanged += new System.EventHandler(this.textBoxRootFolder_TextChanged);
            // 
            // textBoxLogoffMessageFile
            // 
            this.textBoxLogoffMessageFile.AcceptsReturn = true;
            this.textBoxLogoffMessageFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxLogoffMessageFile.Location = new System.Drawing.Point(20, 231);
            this.textBoxLogoffMessageFile.Multiline = true;
            this.textBoxLogoffMessageFile.Name = "textBoxLogoffMessageFile";
            this.textBoxLogoffMessageFile.Size = new System.Drawing.Size(325, 20);
            this.textBoxLogoffMessageFile.TabIndex = 44;
            this.textBoxLogoffMessageFile.TextChanged += new System.EventHandler(this.textBoxLogoffMessageFile_TextChanged);
            // 
            // textBoxLogonMessageFile
            // 
            this.textBoxLogonMessageFile.AcceptsReturn = true;
            this.textBoxLogonMessageFile.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxLogonMessageFile.Location = new System.Drawing.Point(20, 192);
            this.textBoxLogonMessageFile.Multiline = true;
            this.textBoxLogonMessageFile.Name = "textBoxLogonMessageFile";
            this.textBoxLogonMessageFile.Size = new System.Drawing.Size(325, 20);
            this.textBoxLogonMessageFile.TabIndex = 42;
            this.textBoxLogonMessageFile.TextChanged += new System.EventHandler(this.textBoxLogonMessageFile_TextChanged);
            // 
            // textBoxIdleTimeout
            // 
            this.textBoxIdleTimeout.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxIdleTimeout.Location = new System.Drawing.Point(137, 155);
            this.textBoxIdleTimeout.Name = "textBoxIdleTimeout";
            this.textBoxIdleTimeout.Size = new System.Drawing.Size(66, 20);
            this.textBoxIdleTimeout.TabIndex = 41;
            this.textBoxIdleTimeout.TextChanged += new System.EventHandler(this.textBoxIdleTimeout_TextChanged);
            // 
            // textBoxMaxUserConnections
            // 
            this.textBoxMaxUserConnections.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxMaxUserConnections.Location = new System.Drawing.Point(137, 131);
            this.textBoxMaxUserConnections.Name = "textBoxMaxUserConnections";
            this.textBoxMaxUserConnections.Size = new System.Drawing.Size(67, 20);
            this.textBoxMaxUserConnections.TabIndex = 40;
            this.toolTip1.SetToolTip(this.textBoxMaxUserConnections, "Maximum concurrent connections by a single user account");
            this.textBoxMaxUserConnections.TextChanged += new System.EventHandler(this.textBoxMaxUserConnections_TextChanged);
            // 
            // textBoxMaxConnections
            // 
            this.textBoxMaxConnections.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxMaxConnections.Location = new System.Drawing.Point(137, 107);
            this.textBoxMaxConnections.Name = "textBoxMaxConnections";
            this.textBoxMaxConnections.Size = new System.Drawing.Size(67, 20);
            this.textBoxMaxConnections.TabIndex = 39;
            this.toolTip1.SetToolTip(this.textBoxMaxConnections, "Maximum concurrent connections");
            this.textBoxMaxConnections.TextChanged += new System.EventHandler(this.textBoxMaxConnections_TextChanged);
            // 
            // textBoxHTTPPort
            // 
            this.textBoxHTTPPort.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxHTTPPort.Location = new System.Drawing.Point(137, 83);
            this.textBoxHTTPPort.Name = "textBoxHTTPPort";
            this.textBoxHTTPPort.Size = new System.Drawing.Size(67, 20);
            this.textBoxHTTPPort.TabIndex = 38;
            this.textBoxHTTPPort.TextChanged += new System.EventHandler(this.textBoxPort_TextChanged);
            // 
            // comboBoxListenAddress
            // 
            this.comboBoxListenAddress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxListenAddress.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxListenAddress.FormattingEnabled = true;
            this.comboBoxListenAddress.Location = new System.Drawing.Point(137, 33);
            this.comboBoxListenAddress.Name = "comboBoxListenAddress";
            this.comboBoxListenAddress.Size = new System.Drawing.Size(208, 21);
            this.comboBoxListenAddress.TabIndex = 37;
            this.comboBoxListenAddress.SelectedIndexChanged += new System.EventHandler(this.comboBoxListenAddress_SelectedIndexChanged);
            // 
            // labelIdleTimeoutDesc
            // 
            this.labelIdleTimeoutDesc.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelIdleTimeoutDesc.AutoSize = true;
            this.labelIdleTimeoutDesc.Location = new System.Drawing.Point(219, 158);
            this.labelIdleTimeoutDesc.Name = "labelIdleTimeoutDesc";
            this.labelIdleTimeoutDesc.Size = new System.Drawing.Size(115, 13);
            this.labelIdleTimeoutDesc.TabIndex = 36;
            this.labelIdleTimeoutDesc.Text = "seconds (0 = unlimited)";
            // 
            // labelMaxUserConnDesc
            // 
            this.labelMaxUserConnDesc.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelMaxUserConnDesc.AutoSize = true;
            this.labelMaxUserConnDesc.Location = new System.Drawing.Point(219, 134);
            this.labelMaxUserConnDesc.Name = "labelMaxUserConnDesc";
            this.labelMaxUserConnDesc.Size = new System.Drawing.Size(72, 13);
            this.labelMaxUserConnDesc.TabIndex = 35;
            this.labelMaxUserConnDesc.Text = "(0 = unlimited)";
            // 
            // labelMaxConnDesc
            // 
            this.labelMaxConnDesc.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelMaxConnDesc.AutoSize = true;
            this.labelMaxConnDesc.Location = new System.Drawing.Point(219, 110);
            this.labelMaxConnDesc.Name = "labelMaxConnDesc";
            this.labelMaxConnDesc.Size = new System.Drawing.Size(72, 13);
            this.labelMaxConnDesc.TabIndex = 34;
            this.labelMaxConnDesc.Text = "(0 = unlimited)";
            // 
            // labelRootFolder
            // 
            this.labelRootFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelRootFolder.AutoSize = true;
            this.labelRootFolder.Location = new System.Drawing.Point(17, 254);
            this.labelRootFolder.Name = "labelRootFolder";
            this.labelRootFolder.Size = new System.Drawing.Size(65, 13);
            this.labelRootFolder.TabIndex = 33;
            this.labelRootFolder.Text = "Root Folder:";
            // 
            // labelLogoffMessageFile
            // 
            this.labelLogoffMessageFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelLogoffMessageFile.AutoSize = true;
            this.labelLogoffMessageFile.Location = new System.Drawing.Point(17, 215);
            this.labelLogoffMessageFile.Name = "labelLogoffMessageFile";
            this.labelLogoffMessageFile.Size = new System.Drawing.Size(86, 13);
            this.labelLogoffMessageFile.TabIndex = 32;
            this.labelLogoffMessageFile.Text = "Logoff Message:";
            // 
            // labelLogonMessageFile
            // 
            this.labelLogonMessageFile.AutoSize = true;
            this.labelLogonMessageFile.Location = new System.Drawing.Point(17, 176);
            this.labelLogonMessageFile.Name = "labelLogonMessageFile";
            this.labelLogonMessageFile.Size = new System.Drawing.Size(86, 13);
            this.labelLogonMessageFile.TabIndex = 31;
            this.labelLogonMessageFile.Text = "Logon Message:";
            // 
            // labelIdleTimeout
            // 
            this.labelIdleTimeout.AutoSize = true;
            this.labelIdleTimeout.Location = new System.Drawing.Point(17, 158);
            this.labelIdleTimeout.Name = "labelIdleTimeout";
            this.labelIdleTimeout.Size = new System.Drawing.Size(71, 13);
            this.labelIdleTimeout.TabIndex = 30;
            this.labelIdleTimeout.Text = "Idle Time-out:";
            // 
            // labelMaxUserConnections
            // 
            this.labelMaxUserConnections.AutoSize = true;
            this.labelMaxUserConnections.Location = new System.Drawing.Point(17, 134);
            this.labelMaxUserConnections.Name = "labelMaxUserConnections";
            this.labelMaxUserConnections.Size = new System.Drawing.Size(117, 13);
            this.labelMaxUserConnections.TabIndex = 29;
            this.labelMaxUserConnections.Text = "Max User Connections:";
            // 
            // labelMaxConnections
            // 
            this.labelMaxConnections.AutoSize = true;
            this.labelMaxConnections.Location = new System.Drawing.Point(17, 110);
            this.labelMaxConnections.Name = "labelMaxConnections";
            this.labelMaxConnections.Size = new System.Drawing.Size(92, 13);
            this.labelMaxConnections.TabIndex = 28;
            this.labelMaxConnections.Text = "Max Connections:";
            // 
            // labelHTTPPort
            // 
            this.labelHTTPPort.AutoSize = true;
            this.labelHTTPPort.Location = new System.Drawing.Point(18, 86);
            this.labelHTTPPort.Name = "labelHTTPPort";
            this.labelHTTPPort.Size = new System.Drawing.Size(61, 13);
            this.labelHTTPPort.TabIndex = 27;
            this.labelHTTPPort.Text = "HTTP Port:";
            // 
            // labelListenAddress
            // 
            this.labelListenAddress.AutoSize = true;
            this.labelListenAddress.Location = new System.Drawing.Point(17, 36);
            this.labelListenAddress.Name = "labelListenAddress";
            this.labelListenAddress.Size = new System.Drawing.Size(79, 13);
            this.labelListenAddress.TabIndex = 26;
            this.labelListenAddress.Text = "Listen Address:";
            // 
            // labelGeneralSettings
            // 
            this.labelGeneralSettings.AutoSize = true;
            this.labelGeneralSettings.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.labelGeneralSettings.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelGeneralSettings.Location = new System.Drawing.Point(3, 3);
            this.labelGeneralSettings.MaximumSize = new System.Drawing.Size(398, 13);
            this.labelGeneralSettings.MinimumSize = new System.Drawing.Size(393, 13);
            this.labelGeneralSettings.Name = "labelGeneralSettings";
            this.labelGeneralSettings.Size = new System.Drawing.Size(393, 13);
            this.labelGeneralSettings.TabIndex = 25;
            this.labelGeneralSettings.Text = "General Settings";
            // 
            // tabPageSSLOptions
            // 
            this.tabPageSSLOptions.Controls.Add(this.checkBoxFIPSMode);
            this.tabPageSSLOptions.Controls.Add(this.labelImplicitDisabled);
            this.tabPageSSLOptions.Controls.Add(this.textBox1ImplicitPort);
            this.tabPageSSLOptions.Controls.Add(this.labelFTPSImplicitPort);
            this.tabPageSSLOptions.Controls.Add(this.labelHTTPSDisabled);
            this.tabPageSSLOptions.Controls.Add(this.textBoxHTTPSPort);
            this.tabPageSSLOptions.Controls.Add(this.labelHTTPSPort);
            this.tabPageSSLOptions.Controls.Add(this.sslCertificates1);
            this.tabPageSSLOptions.Controls.Add(this.buttonSSLOptionsCancel);
            this.tabPageSSLOptions.Controls.Add(this.buttonSSLOptionsOK);
            this.tabPageSSLOptions.Controls.Add(this.radioButtonAllowSSLOnly);
            this.tabPageSSLOptions.Controls.Add(this.radioButtonAllowBoth);
            this.tabPageSSLOptions.Controls.Add(this.checkBoxUseFTPSSL);
            this.tabPageSSLOptions.Controls.Add(this.labelSSLOptions);
            this.tabPageSSLOptions.Location = new System.Drawing.Point(4, 22);
            this.tabPageSSLOptions.Name = "tabPageSSLOptions";
            this.tabPageSSLOptions.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageSSLOptions.Size = new System.Drawing.Size(402, 414);
            this.tabPageSSLOptions.TabIndex = 2;
            this.tabPageSSLOptions.Text = "SSL Options";
            this.tabPageSSLOptions.UseVisualStyleBackColor = true;
            this.tabPageSSLOptions.Validating += new System.ComponentModel.CancelEventHandler(this.tabPageSSLOptions_Validating);
            // 
            // checkBoxFIPSMode
            // 
            this.checkBoxFIPSMode.AutoSize = true;
            this.checkBoxFIPSMode.Location = new System.Drawing.Point(37, 156);
            this.checkBoxFIPSMode.Name = "checkBoxFIPSMode";
            this.checkBoxFIPSMode.Size = new System.Drawing.Size(197, 17);
            this.checkBoxFIPSMode.TabIndex = 62;
            this.checkBoxFIPSMode.Text = "High Security FIPS Mode encryption";
            this.toolTip1.SetToolTip(this.checkBoxFIPSMode, "Require a high security  subset of the encryption algorithms and \r\nciphers allowed by Federal Information Processing Standards.\r\nClients will be required to support TLS 1.2 or higher.\r\n");
            this.checkBoxFIPSMode.UseVisualStyleBackColor = true;
            this.checkBoxFIPSMode.CheckedChanged += new System.EventHandler(this.checkBoxFIPSMode_CheckedChanged);
            // 
            // labelImplicitDisabled
            // 
            this.labelImplicitDisabled.AutoSize = true;
            this.labelImplicitDisabled.Location = new System.Drawing.Point(278, 108);
            this.labelImplicitDisabled.Name = "labelImplicitDisabled";
            this.labelImplicitDisabled.Size = new System.Drawing.Size(70, 13);
            this.labelImplicitDisabled.TabIndex = 61;
            this.labelImplicitDisabled.Text = "(0 = disabled)";
            // 
            // textBox1ImplicitPort
            // 
            this.textBox1ImplicitPort.Location = new System.Drawing.Point(198, 105);
            this.textBox1ImplicitPort.Name = "textBox1ImplicitPort";
            this.textBox1ImplicitPort.Size = new System.Drawing.Size(67, 20);
            this.textBox1ImplicitPort.TabIndex = 60;
            this.textBox1ImplicitPort.TextChanged += new System.EventHandler(this.textBox1ImplicitPort_TextChanged);
            // 
            // labelFTPSImplicitPort
            // 
            this.labelFTPSImplicitPort.AutoSize = true;
            this.labelFTPSImplicitPort.Location = new System.Drawing.Point(34, 108);
            this.labelFTPSImplicitPort.Name = "labelFTPSImplicitPort";
            this.labelFTPSImplicitPort.Size = new System.Drawing.Size(156, 13);
            this.labelFTPSImplicitPort.TabIndex = 59;
            this.labelFTPSImplicitPort.Text = "FTPS Implicit Port (usually 990):";
            // 
            // labelHTTPSDisabled
            // 
            this.labelHTTPSDisabled.AutoSize = true;
            this.labelHTTPSDisabled.Location = new System.Drawing.Point(278, 131);
            this.labelHTTPSDisabled.Name = "labelHTTPSDisabled";
            this.labelHTTPSDisabled.Size = new System.Drawing.Size(70, 13);
            this.labelHTTPSDisabled.TabIndex = 58;
            this.labelHTTPSDisabled.Text = "(0 = disabled)";
            // 
            // textBoxHTTPSPort
            // 
            this.textBoxHTTPSPort.Location = new System.Drawing.Point(198, 128);
            this.textBoxHTTPSPort.Name = "textBoxHTTPSPort";
            this.textBoxHTTPSPort.Size = new System.Drawing.Size(67, 20);
            this.textBoxHTTPSPort.TabIndex = 57;
            this.textBoxHTTPSPort.TextChanged += new System.EventHandler(this.textBoxHTTPSPort_TextChanged);
            // 
            // labelHTTPSPort
            // 
            this.labelHTTPSPort.AutoSize = true;
            this.labelHTTPSPort.Location = new System.Drawing.Point(34, 131);
            this.labelHTTPSPort.Name = "labelHTTPSPort";
            this.labelHTTPSPort.Size = new System.Drawing.Size(132, 13);
            this.labelHTTPSPort.TabIndex = 56;
            this.labelHTTPSPort.Text = "HTTPS Port (Usually 443):";
            // 
            // sslCertificates1
            // 
            this.sslCertificates1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.sslCertificates1.AutoScroll = true;
            this.sslCertificates1.AutoSize = false;
            this.sslCertificates1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.sslCertificates1.Default = "";
            this.sslCertificates1.Location = new System.Drawing.Point(6, 170);
            this.sslCertificates1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.sslCertificates1.Name = "sslCertificates1";
            this.sslCertificates1.Size = new System.Drawing.Size(380, 205);
            this.sslCertificates1.TabIndex = 53;
            this.sslCertificates1.DefaultChanged += new System.EventHandler(this.sslCertificates1_DefaultChanged);
            // 
            // buttonSSLOptionsCancel
            // 
            this.buttonSSLOptionsCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSSLOptionsCancel.Location = new System.Drawing.Point(239, 381);
            this.buttonSSLOptionsCancel.Name = "buttonSSLOptionsCancel";
            this.buttonSSLOptionsCancel.Size = new System.Drawing.Size(90, 27);
            this.buttonSSLOptionsCancel.TabIndex = 52;
            this.buttonSSLOptionsCancel.Text = "Cancel";
            this.toolTip1.SetToolTip(this.buttonSSLOptionsCancel, "Reload saved settings, new unsaved changes will be lost.");
            this.buttonSSLOptionsCancel.UseVisualStyleBackColor = true;
            this.buttonSSLOptionsCancel.Visible = false;
            this.buttonSSLOptionsCancel.Click += new System.EventHandler(this.buttonSSLOptionsCancel_Click);
            // 
            // buttonSSLOptionsOK
            // 
            this.buttonSSLOptionsOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonSSLOptionsOK.Location = new System.Drawing.Point(73, 381);
            this.buttonSSLOptionsOK.Name = "buttonSSLOptionsOK";
            this.buttonSSLOptionsOK.Size = new System.Drawing.Size(90, 27);
            this.buttonSSLOptionsOK.TabIndex = 51;
            this.buttonSSLOptionsOK.Text = "Apply";
            this.toolTip1.SetToolTip(this.buttonSSLOptionsOK, "Save settings to server.");
            this.buttonSSLOptionsOK.UseVisualStyleBackColor = true;
            this.buttonSSLOptionsOK.Visible = false;
            this.buttonSSLOptionsOK.Click += new System.EventHandler(this.buttonSSLOptionsOK_Click);
            // 
            // radioButtonAllowSSLOnly
            // 
            this.radioButtonAllowSSLOnly.AutoSize = true;
            this.radioButtonAllowSSLOnly.Location = new System.Drawing.Point(37, 82);
            this.radioButtonAllowSSLOnly.Name = "radioButtonAllowSSLOnly";
            this.radioButtonAllowSSLOnly.Size = new System.Drawing.Size(174, 17);
            this.radioButtonAllowSSLOnly.TabIndex = 17;
            this.radioButtonAllowSSLOnly.TabStop = true;
            this.radioButtonAllowSSLOnly.Text = "Allow secured connections only";
            this.radioButtonAllowSSLOnly.UseVisualStyleBackColor = true;
            this.radioButtonAllowSSLOnly.CheckedChanged += new System.EventHandler(this.radioButtonAllowSSLOnly_CheckedChanged);
            // 
            // radioButtonAllowBoth
            // 
            this.radioButtonAllowBoth.AutoSize = true;
            this.radioButtonAllowBoth.Location = new System.Drawing.Point(37, 59);
            this.radioButtonAllowBoth.Name = "radioButtonAllowBoth";
            this.radioButtonAllowBoth.Size = new System.Drawing.Size(250, 17);
            this.radioButtonAllowBoth.TabIndex = 16;
            this.radioButtonAllowBoth.TabStop = true;
            this.radioButtonAllowBoth.Text = "Allow both unsecured and secured connections";
            this.radioButtonAllowBoth.UseVisualStyleBackColor = true;
            this.radioButtonAllowBoth.CheckedChanged += new System.EventHandler(this.radioButtonAllowBoth_CheckedChanged);
            // 
            // checkBoxUseFTPSSL
            // 
            this.checkBoxUseFTPSSL.AutoSize = true;
            this.checkBoxUseFTPSSL.Location = new System.Drawing.Point(20, 36);
            this.checkBoxUseFTPSSL.Name = "checkBoxUseFTPSSL";
            this.checkBoxUseFTPSSL.Size = new System.Drawing.Size(68, 17);
            this.checkBoxUseFTPSSL.TabIndex = 15;
            this.checkBoxUseFTPSSL.Text = "Use SSL";
            this.checkBoxUseFTPSSL.UseVisualStyleBackColor = true;
            this.checkBoxUseFTPSSL.CheckedChanged += new System.EventHandler(this.checkBoxUseFTPSSL_CheckedChanged);
            // 
            // labelSSLOptions
            // 
            this.labelSSLOptions.AutoSize = true;
            this.labelSSLOptions.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.labelSSLOptions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSSLOptions.Location = new System.Drawing.Point(3, 3);
            this.labelSSLOptions.MaximumSize = new System.Drawing.Size(398, 13);
            this.labelSSLOptions.MinimumSize = new System.Drawing.Size(393, 13);
            this.labelSSLOptions.Name = "labelSSLOptions";
            this.labelSSLOptions.Size = new System.Drawing.Size(393, 13);
            this.labelSSLOptions.TabIndex = 14;
            this.labelSSLOptions.Text = "SSL Options";
            // 
            // tabPageAdvanced
            // 
            this.tabPageAdvanced.Controls.Add(this.groupBoxRawFTP);
            this.tabPageAdvanced.Controls.Add(this.buttonAdvancedCancel);
            this.tabPageAdvanced.Controls.Add(this.buttonAdvancedOK);
            this.tabPageAdvanced.Location = new System.Drawing.Point(4, 22);
            this.tabPageAdvanced.Name = "tabPageAdvanced";
            this.tabPageAdvanced.Size = new System.Drawing.Size(402, 414);
            this.tabPageAdvanced.TabIndex = 3;
            this.tabPageAdvanced.Text = "Advanced";
            this.tabPageAdvanced.UseVisualStyleBackColor = true;
            this.tabPageAdvanced.Validating += new System.ComponentModel.CancelEventHandler(this.tabPageAdvanced_Validating);
            // 
            // groupBoxRawFTP
            // 
            this.groupBoxRawFTP.Controls.Add(this.checkBoxMFMT);
            this.groupBoxRawFTP.Controls.Add(this.checkBoxPASV);
            this.groupBoxRawFTP.Controls.Add(this.checkBoxUTF8);
            this.groupBoxRawFTP.Controls.Add(this.checkBoxSTOR);
            this.groupBoxRawFTP.Controls.Add(this.checkBoxOPTS);
            this.groupBoxRawFTP.Controls.Add(this.checkBoxPBSZ);
            this.groupBoxRawFTP.Controls.Add(this.checkBoxPORT);
            this.groupBoxRawFTP.Controls.Add(this.checkBoxSIZE);
            this.groupBoxRawFTP.Controls.Add(this.checkBoxRETR);
            this.groupBoxRawFTP.Controls.Add(this.checkBoxXSHA1);
            this.groupBoxRawFTP.Controls.Add(this.checkBoxXMD5);
            this.groupBoxRawFTP.Controls.Add(this.checkBoxMODE);
            this.groupBoxRawFTP.Controls.Add(this.checkBoxMLST);
            this.groupBoxRawFTP.Controls.Add(this.checkBoxMLSD);
            this.groupBoxRawFTP.Controls.Add(this.checkBoxMKD);
            this.groupBoxRawFTP.Controls.Add(this.checkBoxLIST);
            this.groupBoxRawFTP.Controls.Add(this.checkBoxXCRC);
            this.groupBoxRawFTP.Controls.Add(this.checkBoxREST);
            this.groupBoxRawFTP.Controls.Add(this.checkBoxNLST);
            this.groupBoxRawFTP.Controls.Add(this.checkBoxMDTM);
            this.groupBoxRawFTP.Controls.Add(this.checkBoxFEAT);
            this.groupBoxRawFTP.Controls.Add(this.checkBoxDELE);
            this.groupBoxRawFTP.Controls.Add(this.checkBoxCWD);
            this.groupBoxRawFTP.Controls.Add(this.checkBoxCLNT);
            this.groupBoxRawFTP.Location = new System.Drawing.Point(12, 13);
            this.groupBoxRawFTP.Name = "groupBoxRawFTP";
            this.groupBoxRawFTP.Size = new System.Drawing.Size(375, 139);
            this.groupBoxRawFTP.TabIndex = 55;
            this.groupBoxRawFTP.TabStop = false;
            this.groupBoxRawFTP.Text = "Disabled Raw FTP Commands";
            // 
            // checkBoxMFMT
            // 
            this.checkBoxMFMT.AutoSize = true;
            this.checkBoxMFMT.Location = new System.Drawing.Point(284, 88);
            this.checkBoxMFMT.Name = "checkBoxMFMT";
            this.checkBoxMFMT.Size = new System.Drawing.Size(57, 17);
            this.checkBoxMFMT.TabIndex = 23;
            this.checkBoxMFMT.Text = "MFMT";
            this.checkBoxMFMT.UseVisualStyleBackColor = true;
            this.checkBoxMFMT.CheckedChanged += new System.EventHandler(this.checkBoxMFMT_CheckedChanged);
            // 
            // checkBoxPASV
            // 
            this.checkBoxPASV.AutoSize = true;
            this.checkBoxPASV.Location = new System.Drawing.Point(148, 65);
            this.checkBoxPASV.Name = "checkBoxPASV";
            this.checkBoxPASV.Size = new System.Drawing.Size(54, 17);
            this.checkBoxPASV.TabIndex = 22;
            this.checkBoxPASV.Text = "PASV";
            this.checkBoxPASV.UseVisualStyleBackColor = true;
            this.checkBoxPASV.CheckedChanged += new System.EventHandler(this.checkBoxPASV_CheckedChanged);
            // 
            // checkBoxUTF8
            // 
            this.checkBoxUTF8.AutoSize = true;
            this.checkBoxUTF8.Location = new System.Drawing.Point(216, 111);
            this.checkBoxUTF8.Name = "checkBoxUTF8";
            this.checkBoxUTF8.Size = new System.Drawing.Size(53, 17);
            this.checkBoxUTF8.TabIndex = 21;
            this.checkBoxUTF8.Text = "UTF8";
            this.checkBoxUTF8.UseVisualStyleBackColor = true;
            this.checkBoxUTF8.CheckedChanged += new System.EventHandler(this.checkBoxUTF8_CheckedChanged);
            // 
            // checkBoxSTOR
            // 
            this.checkBoxSTOR.AutoSize = true;
            this.checkBoxSTOR.Location = new System.Drawing.Point(216, 88);
            this.checkBoxSTOR.Name = "checkBoxSTOR";
            this.checkBoxSTOR.Size = new System.Drawing.Size(56, 17);
            this.checkBoxSTOR.TabIndex = 20;
            this.checkBoxSTOR.Text = "STOR";
            this.checkBoxSTOR.UseVisualStyleBackColor = true;
            this.checkBoxSTOR.CheckedChanged += new System.EventHandler(this.checkBoxSTOR_CheckedChanged);
            // 
            // checkBoxOPTS
            // 
            this.checkBoxOPTS.AutoSize = true;
            this.checkBoxOPTS.Location = new System.Drawing.Point(148, 42);
            this.checkBoxOPTS.Name = "checkBoxOPTS";
            this.checkBoxOPTS.Size = new System.Drawing.Size(55, 17);
            this.checkBoxOPTS.TabIndex = 19;
            this.checkBoxOPTS.Text = "OPTS";
            this.checkBoxOPTS.UseVisualStyleBackColor = true;
            this.checkBoxOPTS.CheckedChanged += new System.EventHandler(this.checkBoxOPTS_CheckedChanged);
            // 
            // checkBoxPBSZ
            // 
            this.checkBoxPBSZ.AutoSize = true;
            this.checkBoxPBSZ.Location = new System.Drawing.Point(148, 88);
            this.checkBoxPBSZ.Name = "checkBoxPBSZ";
            this.checkBoxPBSZ.Size = new System.Drawing.Size(54, 17);
            this.checkBoxPBSZ.TabIndex = 18;
            this.checkBoxPBSZ.Text = "PBSZ";
            this.checkBoxPBSZ.UseVisualStyleBackColor = true;
            this.checkBoxPBSZ.CheckedChanged += new System.EventHandler(this.checkBoxPBSZ_CheckedChanged);
            // 
            // checkBoxPORT
            // 
            this.checkBoxPORT.AutoSize = true;
            this.checkBoxPORT.Location = new System.Drawing.Point(148, 111);
            this.checkBoxPORT.Name = "checkBoxPORT";
            this.checkBoxPORT.Size = new System.Drawing.Size(56, 17);
            this.checkBoxPORT.TabIndex = 17;
            this.checkBoxPORT.Text = "PORT";
            this.checkBoxPORT.UseVisualStyleBackColor = true;
            this.checkBoxPORT.CheckedChanged += new System.EventHandler(this.checkBoxPORT_CheckedChanged);
            // 
            // checkBoxSIZE
            // 
            this.checkBoxSIZE.AutoSize = true;
            this.checkBoxSIZE.Location = new System.Drawing.Point(216, 65);
            this.checkBoxSIZE.Name = "checkBoxSIZE";
            this.checkBoxSIZE.Size = new System.Drawing.Size(50, 17);
            this.checkBoxSIZE.TabIndex = 16;
            this.checkBoxSIZE.Text = "SIZE";
            this.checkBoxSIZE.UseVisualStyleBackColor = true;
            this.checkBoxSIZE.CheckedChanged += new System.EventHandler(this.checkBoxSIZE_CheckedChanged);
            // 
            // checkBoxRETR
            // 
            this.checkBoxRETR.AutoSize = true;
            this.checkBoxRETR.Location = new System.Drawing.Point(216, 42);
            this.checkBoxRETR.Name = "checkBoxRETR";
            this.checkBoxRETR.Size = new System.Drawing.Size(56, 17);
            this.checkBoxRETR.TabIndex = 15;
            this.checkBoxRETR.Text = "RETR";
            this.checkBoxRETR.UseVisualStyleBackColor = true;
            this.checkBoxRETR.CheckedChanged += new System.EventHandler(this.checkBoxRETR_CheckedChanged);
            // 
            // checkBoxXSHA1
            // 
            this.checkBoxXSHA1.AutoSize = true;
            this.checkBoxXSHA1.Location = new System.Drawing.Point(284, 65);
            this.checkBoxXSHA1.Name = "checkBoxXSHA1";
            this.checkBoxXSHA1.Size = new System.Drawing.Size(61, 17);
            this.checkBoxXSHA1.TabIndex = 14;
            this.checkBoxXSHA1.Text = "XSHA1";
            this.checkBoxXSHA1.UseVisualStyleBackColor = true;
            this.checkBoxXSHA1.CheckedChanged += new System.EventHandler(this.checkBoxXSHA1_CheckedChanged);
            // 
            // checkBoxXMD5
            // 
            this.checkBoxXMD5.AutoSize = true;
            this.checkBoxXMD5.Location = new System.Drawing.Point(284, 42);
            this.checkBoxXMD5.Name = "checkBoxXMD5";
            this.checkBoxXMD5.Size = new System.Drawing.Size(56, 17);
            this.checkBoxXMD5.TabIndex = 13;
            this.checkBoxXMD5.Text = "XMD5";
            this.checkBoxXMD5.UseVisualStyleBackColor = true;
            this.checkBoxXMD5.CheckedChanged += new System.EventHandler(this.checkBoxXMD5_CheckedChanged);
            // 
            // checkBoxMODE
            // 
            this.checkBoxMODE.AutoSize = true;
            this.checkBoxMODE.Location = new System.Drawing.Point(80, 111);
            this.checkBoxMODE.Name = "checkBoxMODE";
            this.checkBoxMODE.Size = new System.Drawing.Size(58, 17);
            this.checkBoxMODE.TabIndex = 12;
            this.checkBoxMODE.Text = "MODE";
            this.checkBoxMODE.UseVisualStyleBackColor = true;
            this.checkBoxMODE.CheckedChanged += new System.EventHandler(this.checkBoxMODE_CheckedChanged);
            // 
            // checkBoxMLST
            // 
            this.checkBoxMLST.AutoSize = true;
            this.checkBoxMLST.Location = new System.Drawing.Point(80, 88);
            this.checkBoxMLST.Name = "checkBoxMLST";
            this.checkBoxMLST.Size = new System.Drawing.Size(55, 17);
            this.checkBoxMLST.TabIndex = 11;
            this.checkBoxMLST.Text = "MLST";
            this.checkBoxMLST.UseVisualStyleBackColor = true;
            this.checkBoxMLST.CheckedChanged += new System.EventHandler(this.checkBoxMLST_CheckedChanged);
            // 
            // checkBoxMLSD
            // 
            this.checkBoxMLSD.AutoSize = true;
            this.checkBoxMLSD.Location = new System.Drawing.Point(80, 65);
            this.checkBoxMLSD.Name = "checkBoxMLSD";
            this.checkBoxMLSD.Size = new System.Drawing.Size(56, 17);
            this.checkBoxMLSD.TabIndex = 10;
            this.checkBoxMLSD.Text = "MLSD";
            this.checkBoxMLSD.UseVisualStyleBackColor = true;
            this.checkBoxMLSD.CheckedChanged += new System.EventHandler(this.checkBoxMLSD_CheckedChanged);
            // 
            // checkBoxMKD
            // 
            this.checkBoxMKD.AutoSize = true;
            this.checkBoxMKD.Location = new System.Drawing.Point(80, 42);
            this.checkBoxMKD.Name = "checkBoxMKD";
            this.checkBoxMKD.Size = new System.Drawing.Size(50, 17);
            this.checkBoxMKD.TabIndex = 9;
            this.checkBoxMKD.Text = "MKD";
            this.checkBoxMKD.UseVisualStyleBackColor = true;
            this.checkBoxMKD.CheckedChanged += new System.EventHandler(this.checkBoxMKD_CheckedChanged);
            // 
            // checkBoxLIST
            // 
            this.checkBoxLIST.AutoSize = true;
            this.checkBoxLIST.Location = new System.Drawing.Point(12, 111);
            this.checkBoxLIST.Name = "checkBoxLIST";
            this.checkBoxLIST.Size = new System.Drawing.Size(49, 17);
            this.checkBoxLIST.TabIndex = 8;
            this.checkBoxLIST.Text = "LIST";
            this.checkBoxLIST.UseVisualStyleBackColor = true;
            this.checkBoxLIST.CheckedChanged += new System.EventHandler(this.checkBoxLIST_CheckedChanged);
            // 
            // checkBoxXCRC
            // 
            this.checkBoxXCRC.AutoSize = true;
            this.checkBoxXCRC.Location = new System.Drawing.Point(284, 19);
            this.checkBoxXCRC.Name = "checkBoxXCRC";
            this.checkBoxXCRC.Size = new System.Drawing.Size(55, 17);
            this.checkBoxXCRC.TabIndex = 7;
            this.checkBoxXCRC.Text = "XCRC";
            this.checkBoxXCRC.UseVisualStyleBackColor = true;
            this.checkBoxXCRC.CheckedChanged += new System.EventHandler(this.checkBoxXCRC_CheckedChanged);
            // 
            // checkBoxREST
            // 
            this.checkBoxREST.AutoSize = true;
            this.checkBoxREST.Location = new System.Drawing.Point(216, 19);
            this.checkBoxREST.Name = "checkBoxREST";
            this.checkBoxREST.Size = new System.Drawing.Size(55, 17);
            this.checkBoxREST.TabIndex = 6;
            this.checkBoxREST.Text = "REST";
            this.checkBoxREST.UseVisualStyleBackColor = true;
            this.checkBoxREST.CheckedChanged += new System.EventHandler(this.checkBoxREST_CheckedChanged);
            // 
            // checkBoxNLST
            // 
            this.checkBoxNLST.AutoSize = true;
            this.checkBoxNLST.Location = new System.Drawing.Point(148, 19);
            this.checkBoxNLST.Name = "checkBoxNLST";
            this.checkBoxNLST.Size = new System.Drawing.Size(54, 17);
            this.checkBoxNLST.TabIndex = 5;
            this.checkBoxNLST.Text = "NLST";
            this.checkBoxNLST.UseVisualStyleBackColor = true;
            this.checkBoxNLST.CheckedChanged += new System.EventHandler(this.checkBoxNLST_CheckedChanged);
            // 
            // checkBoxMDTM
            // 
            this.checkBoxMDTM.AutoSize = true;
            this.checkBoxMDTM.Location = new System.Drawing.Point(80, 19);
            this.checkBoxMDTM.Name = "checkBoxMDTM";
            this.checkBoxMDTM.Size = new System.Drawing.Size(59, 17);
            this.checkBoxMDTM.TabIndex = 4;
            this.checkBoxMDTM.Text = "MDTM";
            this.checkBoxMDTM.UseVisualStyleBackColor = true;
            this.checkBoxMDTM.CheckedChanged += new System.EventHandler(this.checkBoxMDTM_CheckedChanged);
            // 
            // checkBoxFEAT
            // 
            this.checkBoxFEAT.AutoSize = true;
            this.checkBoxFEAT.Location = new System.Drawing.Point(12, 88);
            this.checkBoxFEAT.Name = "checkBoxFEAT";
            this.checkBoxFEAT.Size = new System.Drawing.Size(53, 17);
            this.checkBoxFEAT.TabIndex = 3;
            this.checkBoxFEAT.Text = "FEAT";
            this.checkBoxFEAT.UseVisualStyleBackColor = true;
            this.checkBoxFEAT.CheckedChanged += new System.EventHandler(this.checkBoxFEAT_CheckedChanged);
            // 
            // checkBoxDELE
            // 
            this.checkBoxDELE.AutoSize = true;
            this.checkBoxDELE.Location = new System.Drawing.Point(12, 65);
            this.checkBoxDELE.Name = "checkBoxDELE";
            this.checkBoxDELE.Size = new System.Drawing.Size(54, 17);
            this.checkBoxDELE.TabIndex = 2;
            this.checkBoxDELE.Text = "DELE";
            this.checkBoxDELE.UseVisualStyleBackColor = true;
            this.checkBoxDELE.CheckedChanged += new System.EventHandler(this.checkBoxDELE_CheckedChanged);
            // 
            // checkBoxCWD
            // 
            this.checkBoxCWD.AutoSize = true;
            this.checkBoxCWD.Location = new System.Drawing.Point(12, 42);
            this.checkBoxCWD.Name = "checkBoxCWD";
            this.checkBoxCWD.Size = new System.Drawing.Size(52, 17);
            this.checkBoxCWD.TabIndex = 1;
            this.checkBoxCWD.Text = "CWD";
            this.checkBoxCWD.UseVisualStyleBackColor = true;
            this.checkBoxCWD.CheckedChanged += new System.EventHandler(this.checkBoxCWD_CheckedChanged);
            // 
            // checkBoxCLNT
            // 
            this.checkBoxCLNT.AutoSize = true;
            this.checkBoxCLNT.Location = new System.Drawing.Point(12, 19);
            this.checkBoxCLNT.Name = "checkBoxCLNT";
            this.checkBoxCLNT.Size = new System.Drawing.Size(54, 17);
            this.checkBoxCLNT.TabIndex = 0;
            this.checkBoxCLNT.Text = "CLNT";
            this.checkBoxCLNT.UseVisualStyleBackColor = true;
            this.checkBoxCLNT.CheckedChanged += new System.EventHandler(this.checkBoxCLNT_CheckedChanged);
            // 
            // buttonAdvancedCancel
            // 
            this.buttonAdvancedCancel.Location = new System.Drawing.Point(236, 380);
            this.buttonAdvancedCancel.Name = "buttonAdvancedCancel";
            this.buttonAdvancedCancel.Size = new System.Drawing.Size(90, 27);
            this.buttonAdvancedCancel.TabIndex = 54;
            this.buttonAdvancedCancel.Text = "Cancel";
            this.toolTip1.SetToolTip(this.buttonAdvancedCancel, "Reload saved settings, new unsaved changes will be lost.");
            this.buttonAdvancedCancel.UseVisualStyleBackColor = true;
            this.buttonAdvancedCancel.Visible = false;
            this.buttonAdvancedCancel.Click += new System.EventHandler(this.buttonAdvancedCancel_Click);
            // 
            // buttonAdvancedOK
            // 
            this.buttonAdvancedOK.Location = new System.Drawing.Point(73, 380);
            this.buttonAdvancedOK.Name = "buttonAdvancedOK";
            this.buttonAdvancedOK.Size = new System.Drawing.Size(90, 27);
            this.buttonAdvancedOK.TabIndex = 53;
            this.buttonAdvancedOK.Text = "Apply";
            this.toolTip1.SetToolTip(this.buttonAdvancedOK, "Save settings to server.");
            this.buttonAdvancedOK.UseVisualStyleBackColor = true;
            this.buttonAdvancedOK.Visible = false;
            this.buttonAdvancedOK.Click += new System.EventHandler(this.buttonAdvancedOK_Click);
            // 
            // folderBrowserDialogRootFolder
            // 
            this.folderBrowserDialogRootFolder.Description = "Select FTP Root Folder:";
            // 
            // openFileDialogLogoffMessageFile
            // 
            this.openFileDialogLogoffMessageFile.Filter = "Text Files (*.txt)|*.txt|All files (*.*)|*.*";
            this.openFileDialogLogoffMessageFile.Title = "Open Logoff Message File";
            // 
            // openFileDialogLogonMessageFile
            // 
            this.openFileDialogLogonMessageFile.Filter = "Text Files (*.txt)|*.txt|All files (*.*)|*.*";
            this.openFileDialogLogonMessageFile.Title = "Open Logon Message File";
            // 
            // FTPServer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControlFTPServer);
            this.Name = "FTPServer";
            this.Size = new System.Drawing.Size(410, 440);
            this.Load += new System.EventHandler(this.FTPServer_Load);
            this.tabControlFTPServer.ResumeLayout(false);
            this.tabPageGeneralSettings.ResumeLayout(false);
            this.tabPageGeneralSettings.PerformLayout();
            this.groupBoxPassiveMode.ResumeLayout(false);
            this.groupBoxPassiveMode.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMaximumPassivePort)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMinimumPassivePort)).EndInit();
            this.tabPageSSLOptions.ResumeLayout(false);
            this.tabPageSSLOptions.PerformLayout();
            this.tabPageAdvanced.ResumeLayout(false);
            this.groupBoxRawFTP.ResumeLayout(false);
            this.groupBoxRawFTP.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl tabControlFTPServer;
        private System.Windows.Forms.TabPage tabPageGeneralSettings;
        private System.Windows.Forms.TabPage tabPageSSLOptions;
        private System.Windows.Forms.Button buttonRootFolder;
        private System.Windows.Forms.Button buttonLogoffMessageFile;
        private System.Windows.Forms.Button buttonLogonMessageFile;
        private System.Windows.Forms.Button buttonStartFTP;
        private System.Windows.Forms.TextBox textBoxRootFolder;
        private System.Windows.Forms.TextBox textBoxLogoffMessageFile;
        private System.Windows.Forms.TextBox textBoxLogonMessageFile;
        private System.Windows.Forms.TextBox textBoxIdleTimeout;
        private System.Windows.Forms.TextBox textBoxMaxUserConnections;
        private System.Windows.Forms.TextBox textBoxMaxConnections;
        private System.Windows.Forms.TextBox textBoxHTTPPort;
        private System.Windows.Forms.ComboBox comboBoxListenAddress;
        private System.Windows.Forms.Label labelIdleTimeoutDesc;
        private System.Windows.Forms.Label labelMaxUserConnDesc;
        private System.Windows.Forms.Label labelMaxConnDesc;
        private System.Windows.Forms.Label labelRootFolder;
        private System.Windows.Forms.Label labelLogoffMessageFile;
        private System.Windows.Forms.Label labelLogonMessageFile;
        private System.Windows.Forms.Label labelIdleTimeout;
        private System.Windows.Forms.Label labelMaxUserConnections;
        private System.Windows.Forms.Label labelMaxConnections;
        private System.Windows.Forms.Label labelHTTPPort;
        private System.Windows.Forms.Label labelListenAddress;
        private System.Windows.Forms.Label labelGeneralSettings;
        private System.Windows.Forms.RadioButton radioButtonAllowSSLOnly;
        private System.Windows.Forms.RadioButton radioButtonAllowBoth;
        private System.Windows.Forms.CheckBox checkBoxUseFTPSSL;
        private System.Windows.Forms.Label labelSSLOptions;
        private System.Windows.Forms.Button buttonGeneralSettingsCancel;
        private System.Windows.Forms.Button buttonGeneralSettingsOK;
        private System.Windows.Forms.Button buttonSSLOptionsCancel;
        private System.Windows.Forms.Button buttonSSLOptionsOK;
        private System.Windows.Forms.GroupBox groupBoxPassiveMode;
        private System.Windows.Forms.TextBox textBoxRedirectPassiveIP;
        private System.Windows.Forms.Label labelPassivePortRange;
        private System.Windows.Forms.Label labelRedirectPassiveIP;
        private System.Windows.Forms.Label labelTo;
        private System.Windows.Forms.NumericUpDown numericUpDownMaximumPassivePort;
        private System.Windows.Forms.NumericUpDown numericUpDownMinimumPassivePort;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialogRootFolder;
        private System.Windows.Forms.OpenFileDialog openFileDialogLogoffMessageFile;
        private System.Windows.Forms.OpenFileDialog openFileDialogLogonMessageFile;
        private RoboLibrary.SSLCertificates sslCertificates1;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.TabPage tabPageAdvanced;
        private System.Windows.Forms.Button buttonAdvancedCancel;
        private System.Windows.Forms.Button buttonAdvancedOK;
        private System.Windows.Forms.GroupBox groupBoxRawFTP;
        private System.Windows.Forms.CheckBox checkBoxRETR;
        private System.Windows.Forms.CheckBox checkBoxXSHA1;
        private System.Windows.Forms.CheckBox checkBoxXMD5;
        private System.Windows.Forms.CheckBox checkBoxMODE;
        private System.Windows.Forms.CheckBox checkBoxMLST;
        private System.Windows.Forms.CheckBox checkBoxMLSD;
        private System.Windows.Forms.CheckBox checkBoxMKD;
        private System.Windows.Forms.CheckBox checkBoxLIST;
        private System.Windows.Forms.CheckBox checkBoxXCRC;
        private System.Windows.Forms.CheckBox checkBoxREST;
        private System.Windows.Forms.CheckBox checkBoxNLST;
        private System.Windows.Forms.CheckBox checkBoxMDTM;
        private System.Windows.Forms.CheckBox checkBoxFEAT;
        private System.Windows.Forms.CheckBox checkBoxDELE;
        private System.Windows.Forms.CheckBox checkBoxCWD;
        private System.Windows.Forms.CheckBox checkBoxCLNT;
        private System.Windows.Forms.CheckBox checkBoxPASV;
        private System.Windows.Forms.CheckBox checkBoxUTF8;
        private System.Windows.Forms.CheckBox checkBoxSTOR;
        private System.Windows.Forms.CheckBox checkBoxOPTS;
        private System.Windows.Forms.CheckBox checkBoxPBSZ;
        private System.Windows.Forms.CheckBox checkBoxPORT;
        private System.Windows.Forms.CheckBox checkBoxSIZE;
        private System.Windows.Forms.Label labelFTPPortDisabled;
        private System.Windows.Forms.Label labelHTTPPortDisabled;
        private System.Windows.Forms.TextBox textBoxFTPPort;
        private System.Windows.Forms.Label labelFTPPort;
        private System.Windows.Forms.Label labelHTTPSDisabled;
        private System.Windows.Forms.TextBox textBoxHTTPSPort;
        private System.Windows.Forms.Label labelHTTPSPort;
        private System.Windows.Forms.Label labelImplicitDisabled;
        private System.Windows.Forms.TextBox textBox1ImplicitPort;
        private System.Windows.Forms.Label labelFTPSImplicitPort;
        private System.Windows.Forms.CheckBox checkBoxFIPSMode;
        private System.Windows.Forms.CheckBox checkBoxMFMT;
    }
}
