/*
 * Edits the FTP service settings held in a shared configuration and starts or stops that service,
 * across three tabs: general, SSL and advanced disabled raw commands. Each tab reads a fresh
 * RSGlobalConfig and its server entry 1 when it is selected or F5 is pressed, and every edit
 * handler raises that tab's commit flag, which shows its Apply and Cancel buttons. Apply validates
 * the form, writes the entry, calls SaveConfig and then Administration.Sync; Cancel reloads from
 * the configuration. While one tab has pending edits, switching to another tab or leaving the page
 * is blocked, and a running server disables the controls on all three tabs.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

using System.Threading;
using System.Diagnostics;
using System.IO;
using System.Net.NetworkInformation;

using RoboFTPServer;

using RoboLibrary;

using log4net;

namespace RoboServerConsole
{
    public partial class FTPServer : UserControl
    {
        /// <summary>
        /// Combo box entry that pairs a listen address with display text; the combo shows the
        /// display text and saving reads the address back through Value.
        /// </summary>
        public class MyComboBoxItem
        {
            /// <summary>
            /// Display text, returned by ToString so the ComboBox shows it instead of the type
            /// name.
            /// </summary>
            private string _name;
            /// <summary>
            /// Raw address string, which SaveGeneralSettings and the port checks read through
            /// Value.
            /// </summary>
            private string _value;

            public string Value { get { return _value; } }

            /// <summary>
            /// The first argument is the stored address and the second is the label shown to the
            /// user, so callers pass (address, address + " (interface)").
            /// </summary>
            public MyComboBoxItem(string value, string name)
            {
                _name = name;
                _value = value;
            }

            /// <summary>
            /// ComboBox calls ToString to render each item, so this controls what the user sees in
            /// the list.
            /// </summary>
            public override string ToString()
            {
                return _name;
            }
        }

        /// <summary>
        /// Maps each address string to the exact item instance added to comboBoxListenAddress, so
        /// that LoadGeneralSettings can select the stored BindAddress by reference. It is rebuilt
        /// on every general load. If an address appears twice, both items go into the combo but the
        /// dictionary keeps the later one.
        /// </summary>
        private Dictionary<string, MyComboBoxItem> DictionaryInterfaces;

        /// <summary>
        /// Tray icon supplied by the owner; only IsAnyServerActive changes it, by swapping its
        /// Icon.
        /// </summary>
        private NotifyIcon notifyIconTaskBar;
        /// <summary>
        /// Configuration manager created in the constructor and shared with the certificate control
        /// and with SSLCertManagement.ImportCertificate.
        /// </summary>
        private IConfigManager m_Registry = null;

        /// <summary>
        /// Holds the root folder text as it stood at the end of the last general load.
        /// </summary>
        string sRootFolder = "";
        
        /// <summary>
        /// Set just before this class changes SelectedIndex itself, so the SelectedIndexChanged
        /// that the change raises returns at once instead of prompting again.
        /// </summary>
        bool bReverting;
        /// <summary>
        /// Dirty flags, one per tab. Read them directly when the property setter's UI side effects
        /// are unwanted, and set them through the properties when the Apply, Cancel and Start
        /// buttons must follow.
        /// </summary>
        bool bGeneralCommit;
        bool bSSLCommit;
        bool bAdvancedCommit;

        /// <summary>
        /// Write-only switch for the tray icon: true shows the active icon and false the standby
        /// icon. It does not say which server is running.
        /// </summary>
        public bool IsAnyServerActive { set {
            if (value) {
                this.notifyIconTaskBar.Icon = Properties.Resources.active;
            } 
            else
            {
                this.notifyIconTaskBar.Icon = Properties.Resources.standby;
            }
        } }

        /// <summary>
        /// The running state is derived from the Start button caption, so the caption must stay
        /// exactly "Stop FTP" while the server runs or the getter reports false.
        /// </summary>
        public bool IsFTPServerActive { 
            get { return(this.buttonStartFTP.Text == "Stop FTP"); }
            set {
            if (value) {
                // The caption is set before the Disable and Enable calls because EnableSSLSettings
                // reads IsFTPServerActive, which is this caption.
                this.buttonStartFTP.Text = "Stop FTP";
                DisableGeneralSettings();
                DisableSSLSettings();
                DisableAdvanced();
            }
            else
            {
                this.buttonStartFTP.Text = "Start FTP";
                EnableGeneralSettings();
                EnableSSLSettings();
                EnableAdvanced();
            }
        } }

        /// <summary>
        /// Dirty flag for the General tab. Setting it also shows or hides Apply and Cancel and
        /// disables Start FTP while edits are pending, so the server cannot be started against
        /// settings that have not been saved.
        /// </summary>
        public bool GeneralCommit { 
            get { return bGeneralCommit; } 
            set {
                buttonGeneralSettingsOK.Visible = value;
                buttonGeneralSettingsCancel.Visible = value;
                buttonStartFTP.Enabled = !value;
                bGeneralCommit = value;
            } 
        }

        /// <summary>
        /// Dirty flag for the SSL tab; the setter only toggles that tab's Apply and Cancel buttons.
        /// </summary>
        public bool SSLCommit
        {
            get { return bSSLCommit; }
            set
            {
                buttonSSLOptionsOK.Visible = value;
                buttonSSLOptionsCancel.Visible = value;
                bSSLCommit = value;
            }
        }

        /// <summary>
        /// Dirty flag for the Advanced tab; the setter only toggles that tab's Apply and Cancel
        /// buttons.
        /// </summary>
        public bool AdvancedCommit
        {
            get { return bAdvancedCommit; }
            set
            {
                buttonAdvancedOK.Visible = value;
                buttonAdvancedCancel.Visible = value;
                bAdvancedCommit = value;
            }
        }

        /// <summary>
        /// Takes the owner's tray icon. InitializeComponent must run first, because
        /// sslCertificates1 only exists after it runs.
        /// </summary>
        public FTPServer(NotifyIcon mynotifyIcon)
        {
            InitializeComponent();
            notifyIconTaskBar = mynotifyIcon;

            // One configuration manager is created here and used for the whole life of the
            // control.
            m_Registry = new RoboConfigManager<RoboXMLConfig>("Robo-FTP_Server 3.4", ConfigScope.COMMON, true, false);
            // Links the certificate picker to the same configuration manager, so the certificates
            // it lists and the default it reports come from that store.
            sslCertificates1.Initialize(m_Registry, Program.APP_NAME, "Selected");
        }

        /// <summary>
        /// Hides the browse buttons for the logon and logoff messages, so those two fields can only
        /// be typed. It sets the Apply and Cancel buttons' Visible directly, which leaves the
        /// commit flags unchanged.
        /// </summary>
        private void FTPServer_Load(object sender, EventArgs e)
        {
            this.buttonLogonMessageFile.Visible = false;
            this.buttonLogoffMessageFile.Visible = false;

            this.buttonGeneralSettingsOK.Visible = false;
            this.buttonGeneralSettingsCancel.Visible = false;

            this.buttonSSLOptionsOK.Visible = false;
            this.buttonSSLOptionsCancel.Visible = false;

            this.buttonAdvancedOK.Visible = false;
            this.buttonAdvancedCancel.Visible = false;
        }

        /// <summary>
        /// Guards tab switches. If another tab has unsaved edits, the selection is forced back to
        /// that tab and the user is offered a save; otherwise the newly selected tab is reloaded
        /// from the configuration. Each case checks the other two flags in a fixed order, so for
        /// example General and SSL both dirty while moving to Advanced returns to General first.
        /// </summary>
        private void tabControlFTPServer_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A switch made by this code itself: clear the guard and skip the checks, so the
            // revert does not prompt a second time.
            if (bReverting) {
                bReverting = false;
                return;
            }

            switch (this.tabControlFTPServer.SelectedIndex)
            {
                case 0: //General Settings
                    if (bSSLCommit)
                    {
                        // Setting SelectedIndex raises SelectedIndexChanged synchronously, and the
                        // guard makes that nested call return. The guard is then cleared again
                        // here in case the event did not fire.
                        bReverting = true;
                        this.tabControlFTPServer.SelectedIndex = 1; //Revert back to SSL options
                        bReverting = false;
                        // The selection has already been moved back before the question appears,
                        // so a No answer leaves the user on the dirty tab with its edits intact.
                        DialogResult d = MessageBoxEx.Show(this, "Operation cancelled because changes were not saved.\n\nOK to save now?", "FTP SSL Options", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                        if (d == System.Windows.Forms.DialogResult.Yes)
                        {
                            // Save returns true on success, so a failed save keeps the flag set
                            // and the tab stays dirty.
                            this.SSLCommit = !SaveSSLSettings();
                        }
                    }
                    else if (bAdvancedCommit)
                    {
                        bReverting = true;
                        this.tabControlFTPServer.SelectedIndex = 2; //Revert back to Advanced options
                        bReverting = false;
                        DialogResult d = MessageBoxEx.Show(this, "Operation cancelled because changes were not saved.\n\nOK to save now?", "FTP Advanced Settings", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                        if (d == System.Windows.Forms.DialogResult.Yes)
                        {
                            this.AdvancedCommit = !SaveAdvanced();
                        }
                    }
                    else {
                        // No tab is dirty, so the General tab is refreshed from the stored
                        // configuration. LoadGeneralSettings does nothing if its own flag is set.
                        LoadGeneralSettings();
                    }
                    break;
                case 1: //SSL Options
                    if (bGeneralCommit)
                    {
                        bReverting = true;
                        this.tabControlFTPServer.SelectedIndex = 0; //Revert back to General options
                        bReverting = false;
                        DialogResult d = MessageBoxEx.Show(this, "Operation cancelled because changes were not saved.\n\nOK to save now?", "FTP General Settings", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                        if (d == System.Windows.Forms.DialogResult.Yes)
                        {
                            this.GeneralCommit = !SaveGeneralSettings();
                        }
                    }
                    else if (bAdvancedCommit)
                    {
                        bReverting = true;
                        this.tabControlFTPServer.SelectedIndex = 2; //Revert back to Advanced options
                        bReverting = false;
                        DialogResult d = MessageBoxEx.Show(this, "Operation cancelled because changes were not saved.\n\nOK to save now?", "FTP Advanced Settings", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                        if (d == System.Windows.Forms.DialogResult.Yes)
                        {
                            this.AdvancedCommit = !SaveAdvanced();
                        }
                    }
                    else {
                        LoadSSLSettings();
                    }
                    break;
                case 2: //Advanced
                    if (bGeneralCommit)
                    {
                        bReverting = true;
                        this.tabControlFTPServer.SelectedIndex = 0; //Revert back to General options
                        bReverting = false;
                        DialogResult d = MessageBoxEx.Show(this, "Operation cancelled because changes were not saved.\n\nOK to save now?", "FTP General Settings", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                        if (d == System.Windows.Forms.DialogResult.Yes)
                        {
                            this.GeneralCommit = !SaveGeneralSettings();
                        }
                    }
                    else if (bSSLCommit)
                    {
                        bReverting = true;
                        this.tabControlFTPServer.SelectedIndex = 1; //Revert back to SSL options
                        bReverting = false;
                        DialogResult d = MessageBoxEx.Show(this, "Operation cancelled because changes were not saved.\n\nOK to save now?", "FTP SSL Options", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                        if (d == System.Windows.Forms.DialogResult.Yes)
                        {
                            this.SSLCommit = !SaveSSLSettings();
                        }
                    }
                    else
                    {
                        LoadAdvanced();
                    }
                    break;
            }
        }

        /// <summary>
        /// F5 reloads the current tab. Each Load method returns without change while that tab has
        /// pending edits, so F5 does not discard unsaved input.
        /// </summary>
        private void tabControlFTPServer_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.F5)
            {
                switch (this.tabControlFTPServer.SelectedIndex)
                {
                    case 0:
                        LoadGeneralSettings();
                        break;
                    case 1:
                        LoadSSLSettings();
                        break;
                    case 2:
                        LoadAdvanced();
                        break;
                }
            }
        }

        /// <summary>
        /// Refreshes the General tab: it builds the list of listen addresses, then copies the FTP
        /// entry into the controls. It does nothing while GeneralCommit is set. Every assignment
        /// below raises a TextChanged or ValueChanged handler that sets GeneralCommit, so the flag
        /// is cleared only at the end.
        /// </summary>
        public void LoadGeneralSettings()
        {
            if (!GeneralCommit)
            {
                // A new dictionary on each load, so addresses from interfaces that have gone away
                // drop out of the list.
                DictionaryInterfaces = new Dictionary<string, MyComboBoxItem>();
                try
                {
                    this.comboBoxListenAddress.Items.Clear();
                    // The any-address entry is always added first, so there is a fallback to
                    // select when the stored BindAddress is missing.
                    DictionaryInterfaces[ProcessUtils.AnyAddress] = new MyComboBoxItem(ProcessUtils.AnyAddress, ProcessUtils.AnyAddress + " (All interfaces)");
                    this.comboBoxListenAddress.Items.Add(DictionaryInterfaces[ProcessUtils.AnyAddress]);   
                    // When no network is available, only the any-address entry is offered.
                    if (NetworkInterface.GetIsNetworkAvailable())
                    {    
                        NetworkInterface[] interfaces = NetworkInterface.GetAllNetworkInterfaces();

                        foreach (NetworkInterface ni in interfaces)
                        {
                            foreach (UnicastIPAddressInformation ip in ni.GetIPProperties().UnicastAddresses)
                            {
                                    string address = ip.Address.ToString();
                                    string name = address + " (" + ni.Name + ")";
                                    DictionaryInterfaces[address] = new MyComboBoxItem(address, name);
                                    this.comboBoxListenAddress.Items.Add(DictionaryInterfaces[address]);
                            }
                        }
                    }
                } catch (Exception exc) { Program.HandleException(exc, this, "Unable to load IP addresses."); return; }

                
                {
                    try
                    {
                        // Each load reads a new configuration object, so values come from the
                        // stored state and not from any earlier instance.
                        RSGlobalConfig roboConfig = new RSGlobalConfig();
                        // 1 = FTP, 2 = SSH
                        RSServerConfig FTPcfg = roboConfig.Servers[1];

                        this.textBoxFTPPort.Text = FTPcfg.FTPPort.ToString();
                        this.textBoxHTTPPort.Text = FTPcfg.HTTPPort.ToString();
                        this.textBoxMaxConnections.Text = FTPcfg.MaxConnections.ToString();
                        this.textBoxMaxUserConnections.Text = FTPcfg.PerUserConnections.ToString();
                        this.textBoxIdleTimeout.Text = FTPcfg.Timeout.ToString();

                        // A stored address that matches no current interface, or an empty one,
                        // falls back to the any-address entry rather than leaving the combo with
                        // no selection.
                        if (FTPcfg.BindAddress != "" && DictionaryInterfaces.ContainsKey(FTPcfg.BindAddress))
                        {
                            this.comboBoxListenAddress.SelectedItem = DictionaryInterfaces[FTPcfg.BindAddress];
                        }
                        else
                        {
                            this.comboBoxListenAddress.SelectedItem = DictionaryInterfaces[ProcessUtils.AnyAddress];
                        }

                        // Trimmed because SaveGeneralSettings appends "\r\n" to both messages, so
                        // a save followed by a load gives the same text back.
                        this.textBoxLogonMessageFile.Text = FTPcfg.Banner.Trim();
                        this.textBoxLogoffMessageFile.Text = FTPcfg.LogoutMsg.Trim();

                        // An empty stored root means the default: the folder ftproot under the
                        // install directory, which is also where the folder browser starts.
                        if (FTPcfg.RootDirectory == "")
                        {
                            this.folderBrowserDialogRootFolder.SelectedPath = roboConfig.InstallDir;
                            // FileInfo.FullName turns the path into an absolute one; a relative
                            // path resolves against the current working directory.
                            FileInfo fi = new FileInfo(roboConfig.InstallDir + "\\ftproot");
                            this.textBoxRootFolder.Text = fi.FullName;
                        }
                        else
                        {
                            FileInfo fi = new FileInfo(FTPcfg.RootDirectory);
                            this.textBoxRootFolder.Text = fi.FullName;
                        }

                        sRootFolder = this.textBoxRootFolder.Text;

                        // The running state comes from the stored RunServer flag. Setting
                        // IsFTPServerActive changes the button caption and enables or disables all
                        // three tabs.
                        if (FTPcfg.RunServer)
                        {
                            IsFTPServerActive = true;
                        }
                        else
                        {
                            IsFTPServerActive = false;
                        }

                        this.textBoxRedirectPassiveIP.Text = FTPcfg.PasvIP;
                        // A stored 0 means unset and is shown as 1024; for the maximum, 0 is shown
                        // as 5000. A stored value outside the control's 1024 to 65535 range makes
                        // the NumericUpDown Value setter throw, which lands in the catch below.
                        if (FTPcfg.MinPasvPort == 0)
                        {
                            this.numericUpDownMinimumPassivePort.Value = 1024;
                        }
                        else
                        {
                            this.numericUpDownMinimumPassivePort.Value = FTPcfg.MinPasvPort;
                        }
                        if (FTPcfg.MaxPasvPort == 0)
                        {
                            this.numericUpDownMaximumPassivePort.Value = 5000;
                        }
                        else
                        {
                            this.numericUpDownMaximumPassivePort.Value = FTPcfg.MaxPasvPort;
                        }
                        // Cleared last, so the change events raised by the assignments above do
                        // not leave the tab marked dirty.
                        GeneralCommit = false;
                    }
                    catch (Exception e)
                    {
                        Program.HandleException(e, this, "Could not load FTP settings");
                    }

                }
            }
        }

        /// <summary>
        /// Validates the General tab and writes it to FTP entry 1. It returns true only after
        /// SaveConfig and Administration.Sync both succeed. Ports are normalized first and may be
        /// changed to 0 without stopping the save; empty required fields, an inverted passive range
        /// or a refused root folder return false before anything is written.
        /// </summary>
        private bool SaveGeneralSettings()
        {
            int pid;
            RSGlobalConfig roboConfig = new RSGlobalConfig();
            // 1 = FTP, 2 = SSH
            RSServerConfig cfg = roboConfig.Servers[1];

            // An empty port becomes "0", which the form labels as disabled.
            this.textBoxFTPPort.Text = this.textBoxFTPPort.Text.Trim();
            if (textBoxFTPPort.Text == "")
            {
                this.textBoxFTPPort.Text = "0";
            }
            else
            {
                try
                {
                    // Convert.ToInt32 throws on text that is not a number, which sends control to
                    // the catch and restores the stored port.
                    int entry_Val = Convert.ToInt32(textBoxFTPPort.Text);
                    // PortInUse is asked about the selected listen address and port; a nonzero
                    // result is taken as the id of the process holding it, and 0 as free.
                    pid = Program.MainForm.PortInUse(((MyComboBoxItem)comboBoxListenAddress.SelectedItem).Value, entry_Val);
                    if (pid != 0) {
                        MessageBoxEx.Show(this, "FTP Port " + textBoxFTPPort.Text + " is currently in use by " + Process.GetProcessById(pid).ProcessName + "\r\nAs a result, FTP access will be disabled until the port is changed or the other process releases the port.", Program.APP_NAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        // A port that is in use is changed to 0 and the save carries on, so FTP is
                        // saved as disabled rather than being rejected.
                        this.textBoxFTPPort.Text = "0";
                    }  
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, "FTP Port could not be verified\r\n" + ex.Message, "Robo-FTP Server 3.4", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // On failure the box goes back to the stored FTP port, so a typo such as "21a"
                    // brings back the previous value instead of saving nothing.
                    this.textBoxFTPPort.Text = cfg.FTPPort.ToString();
                }
            }

            this.textBoxHTTPPort.Text = this.textBoxHTTPPort.Text.Trim();
            if (textBoxHTTPPort.Text == "")
            {
                this.textBoxHTTPPort.Text = "0";
            }
            else
            {
                try
                {
                    int entry_Val = Convert.ToInt32(textBoxHTTPPort.Text);
                        // Port 0 skips both the licence check and the port-in-use check.
                        if (entry_Val != 0)
                        {
                            // The licence result selects the branch: 0 shows an error and forces
                            // the HTTP port to 0, -1 only warns and keeps the port, and any other
                            // value passes silently.
                            switch (ProcessUtils.IsEnterpriseOrEval())
                            {
                                case 0:
                                    {
                                        MessageBox.Show(this, "HTTP requires an enterprise license. For more information contact sales@vendor.example", Program.APP_NAME, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        this.textBoxHTTPPort.Text = "0";
                                        entry_Val = 0;
                                    }
                                    break;
                                case -1:
                                    {
                                        MessageBox.Show(this, "HTTP is an enterprise feature. You must activate with an enteprise serial number to continue using it after your evaluation license expires.", Program.APP_NAME, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }
                                    break;
                                default:
                                    break;
                            }

                    // This check runs with entry_Val, which is 0 after the licence branch has
                    // forced it.
                    pid = Program.MainForm.PortInUse(((MyComboBoxItem)comboBoxListenAddress.SelectedItem).Value, entry_Val);
                    if (pid != 0)
                    {
                        MessageBoxEx.Show(this, "HTTP Port " + textBoxHTTPPort.Text + " is currently in use by " + Process.GetProcessById(pid).ProcessName + "\r\nAs a result, HTTP access will be disabled until the port is changed or the other process releases the port.", Program.APP_NAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        this.textBoxHTTPPort.Text = "0";
                    }
                        }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, "HTTP Port could not be verified\r\n" + ex.Message, "Robo-FTP Server 3.4", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.textBoxHTTPPort.Text = cfg.HTTPPort.ToString();
                }
            }

            // The empty checks compare the raw text with no trim, so whitespace passes here and
            // then fails in Convert during the write, where HandleException reports it and false
            // is returned.
            if (this.textBoxMaxConnections.Text == "")
            {
                MessageBoxEx.Show(this, "Must enter maximum connections allowed.", "General Settings", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            if (this.textBoxMaxUserConnections.Text == "")
            {
                MessageBoxEx.Show(this, "Must enter maximum user connections allowed.", "General Settings", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            if (this.textBoxIdleTimeout.Text == "")
            {
                MessageBoxEx.Show(this, "Must enter FTP server idle time-out.", "General Settings", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            if (this.textBoxRootFolder.Text == "")
            {
                MessageBoxEx.Show(this, "Must enter FTP server root folder.", "General Settings", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            
            // Equal bounds are accepted, so 2000 to 2000 gives a single passive port; only a
            // maximum below the minimum is rejected.
            if (this.numericUpDownMaximumPassivePort.Value < this.numericUpDownMinimumPassivePort.Value)
            {
                MessageBoxEx.Show(this, "Maximum passive port must be greater than minimum passive port.", "General Settings", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // A missing root folder can be created on request. Answering No abandons the save with
            // the flag still set.
            if (!Directory.Exists(this.textBoxRootFolder.Text))
            {
                DialogResult r = MessageBoxEx.Show(this, "Root folder specified does not exist.  Do you want to create it?", "General Settings", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (r == System.Windows.Forms.DialogResult.Yes)
                {
                    try
                    {
                        FileInfo fi = new FileInfo(this.textBoxRootFolder.Text);

                        Directory.CreateDirectory(this.textBoxRootFolder.Text);
                        // Writing the absolute path raises TextChanged, which sets GeneralCommit,
                        // so it is cleared on the following line.
                        this.textBoxRootFolder.Text = fi.FullName;
                        GeneralCommit = false;
                    }
                    catch (Exception ex)
                    {
                        MessageBoxEx.Show(this, "Unable to create new directory: " + ex.Message, "General Settings", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else
                {
                    return false;
                }
            }

            try
            {
                // 1 = FTP, 2 = SSH
                String address = ((MyComboBoxItem)comboBoxListenAddress.SelectedItem).Value;
                cfg.BindAddress = address;
                // The FTP entry never carries an SSH port, so it is written as 0 on every save.
                cfg.SSHPort = 0;
                cfg.FTPPort = System.Convert.ToInt32(this.textBoxFTPPort.Text);
                cfg.HTTPPort = Convert.ToInt32(this.textBoxHTTPPort.Text);
                cfg.MaxConnections = System.Convert.ToInt32(this.textBoxMaxConnections.Text);
                cfg.PerUserConnections = System.Convert.ToInt32(this.textBoxMaxUserConnections.Text);
                cfg.Timeout = System.Convert.ToInt32(this.textBoxIdleTimeout.Text);
                // A trailing "\r\n" is added to both messages; LoadGeneralSettings trims it off
                // again.
                cfg.Banner = this.textBoxLogonMessageFile.Text + "\r\n";
                cfg.LogoutMsg = this.textBoxLogoffMessageFile.Text + "\r\n";
                cfg.RootDirectory = this.textBoxRootFolder.Text;
                cfg.PasvIP = this.textBoxRedirectPassiveIP.Text;
                if(numericUpDownMaximumPassivePort.Value >= cfg.MinPasvPort)
                {
                    cfg.MaxPasvPort = System.Convert.ToInt32(this.numericUpDownMaximumPassivePort.Value);
                    cfg.MinPasvPort = System.Convert.ToInt32(this.numericUpDownMinimumPassivePort.Value);
                }
                else
                {
                    cfg.MinPasvPort = System.Convert.ToInt32(this.numericUpDownMinimumPassivePort.Value);
                    cfg.MaxPasvPort = System.Convert.ToInt32(this.numericUpDownMaximumPassivePort.Value);
                }
                    // The entry is saved before Administration.Sync runs, so the sync sees the new
                    // values.
                    cfg.SaveConfig();
                    Administration.Sync();
                    // Cleared only after a successful write. Any exception keeps the tab dirty and
                    // returns false.
                    GeneralCommit = false;
            }
            catch (Exception e)
            {
                Program.HandleException(e, this, "Unable to save FTP settings.");
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Unlocks every General control except Start FTP, which GeneralCommit controls. Disabling
        /// the passive-mode group box also disables its children.
        /// </summary>
        private void EnableGeneralSettings()
        {
            labelListenAddress.Enabled = true;
            comboBoxListenAddress.Enabled = true;
            
            labelFTPPort.Enabled = true;
            textBoxFTPPort.Enabled = true;
            
            labelHTTPPort.Enabled = true;
            textBoxHTTPPort.Enabled = true;
            
            labelMaxConnections.Enabled = true;
            textBoxMaxConnections.Enabled = true;
            labelMaxConnDesc.Enabled = true;
            
            labelMaxUserConnections.Enabled = true;
            textBoxMaxUserConnections.Enabled = true;
            labelMaxUserConnDesc.Enabled = true;
            
            labelIdleTimeout.Enabled = true;
            textBoxIdleTimeout.Enabled = true;
            labelIdleTimeoutDesc.Enabled = true;

            labelLogonMessageFile.Enabled = true;
            textBoxLogonMessageFile.Enabled = true;
            buttonLogonMessageFile.Enabled = true;

            labelLogoffMessageFile.Enabled = true;
            textBoxLogoffMessageFile.Enabled = true;
            buttonLogoffMessageFile.Enabled = true;

            labelRootFolder.Enabled = true;
            textBoxRootFolder.Enabled = true;
            buttonRootFolder.Enabled = true;

            groupBoxPassiveMode.Enabled = true;

            labelFTPPortDisabled.Enabled = true;
            labelHTTPPortDisabled.Enabled = true;
        }

        /// <summary>
        /// Mirror of EnableGeneralSettings, used while the server runs so its settings cannot
        /// change under it.
        /// </summary>
        private void DisableGeneralSettings()
        {
            labelListenAddress.Enabled = false;
            comboBoxListenAddress.Enabled = false;

            labelFTPPort.Enabled = false;
            textBoxFTPPort.Enabled = false;

            labelHTTPPort.Enabled = false;
            textBoxHTTPPort.Enabled = false;

            labelMaxConnections.Enabled = false;
            textBoxMaxConnections.Enabled = false;
            labelMaxConnDesc.Enabled = false;

            labelMaxUserConnections.Enabled = false;
            textBoxMaxUserConnections.Enabled = false;
            labelMaxUserConnDesc.Enabled = false;

            labelIdleTimeout.Enabled = false;
            textBoxIdleTimeout.Enabled = false;
            labelIdleTimeoutDesc.Enabled = false;

            labelLogonMessageFile.Enabled = false;
            textBoxLogonMessageFile.Enabled = false;
            buttonLogonMessageFile.Enabled = false;

            labelLogoffMessageFile.Enabled = false;
            textBoxLogoffMessageFile.Enabled = false;
            buttonLogoffMessageFile.Enabled = false;

            labelRootFolder.Enabled = false;
            textBoxRootFolder.Enabled = false;
            buttonRootFolder.Enabled = false;

            groupBoxPassiveMode.Enabled = false;

            labelFTPPortDisabled.Enabled = false;
            labelHTTPPortDisabled.Enabled = false;
        }

        /// <summary>
        /// Apply for the General tab: the flag is true again afterwards only if the save failed.
        /// The same value goes to CancelExiting, so a failed save holds back an exit that is in
        /// progress.
        /// </summary>
        private void buttonGeneralSettingsOK_Click(object sender, EventArgs e)
        {
            this.bGeneralCommit = false;
            this.GeneralCommit = !SaveGeneralSettings();
            

            Program.MainForm.CancelExiting = bGeneralCommit;
        }

        /// <summary>
        /// The field is cleared directly first because LoadGeneralSettings does nothing while
        /// GeneralCommit is true. The property is set afterwards to hide the buttons again, since
        /// the reload's change events set the flag.
        /// </summary>
        private void buttonGeneralSettingsCancel_Click(object sender, EventArgs e)
        {
            this.bGeneralCommit = false;
            LoadGeneralSettings(); //restore old settings
            GeneralCommit = false;
            Program.MainForm.CancelExiting = false;
        }

        /// <summary>
        /// Raised when focus tries to leave the General page. With pending edits, the user may
        /// save, but e.Cancel is set either way, so focus stays on the page and the main form is
        /// told to cancel exiting.
        /// </summary>
        private void tabPageGeneralSettings_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (GeneralCommit)
            {
                DialogResult d = MessageBoxEx.Show(this, "Operation cancelled because changes were not saved.\n\nOK to save now?", "FTP General Settings", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (d == System.Windows.Forms.DialogResult.Yes)
                {
                    GeneralCommit = !SaveGeneralSettings();
                }
                e.Cancel = true;
                Program.MainForm.CancelExiting = true;
            }
            else
            {
                Program.MainForm.CancelExiting = false;
            }
        }

        /// <summary>
        /// Starts or stops the FTP server according to the stored RunServer flag, not the button
        /// caption, and saves that flag. Public so other code can toggle the server the same way.
        /// </summary>
        public void buttonStartFTP_Click(object sender, EventArgs e)
        {
            try
            {
                RSGlobalConfig roboConfig = new RSGlobalConfig();
                // 1 = FTP, 2 = SSH
                RSServerConfig FTPcfg = roboConfig.Servers[1];

                if (FTPcfg.RunServer)
                {
                    FTPcfg.RunServer = false;
                    // Order on stop: flag cleared, server stopped, configuration saved.
                    FTPcfg.StopServer();
                    FTPcfg.SaveConfig();

                    // The tray icon goes to standby only when server entry 2 is not running as
                    // well.
                    if (!roboConfig.Servers[2].RunServer)
                    {
                        IsAnyServerActive = false;
                    }

                    IsFTPServerActive = false;
                }
                else
                {
                    // Starting requires IsLicensed; without it nothing changes and an error is
                    // shown.
                    if (roboConfig.IsLicensed)
                    {
                        FTPcfg.RunServer = true;
                        FTPcfg.StartServer();
                        FTPcfg.SaveConfig();

                        IsAnyServerActive = true;
                        IsFTPServerActive = true;
                        
                    } else {
                        MessageBoxEx.Show(this, "Cannot start FTP server.  Product is not licensed.", Program.APP_NAME, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                
                }
            }
            catch (Exception exc)
            {
                Program.HandleException(exc, this, "Unable to start FTP server.");
            }

        }
        /// <summary>
        /// The selected file path goes into the message box; assigning Text already raises
        /// TextChanged, and GeneralCommit is set here as well. Cancelling the dialog changes
        /// nothing.
        /// </summary>
        private void buttonLogonMessageFile_Click(object sender, EventArgs e)
        {
            DialogResult r = this.openFileDialogLogonMessageFile.ShowDialog();
            if (r == System.Windows.Forms.DialogResult.OK)
            {
                this.textBoxLogonMessageFile.Text = this.openFileDialogLogonMessageFile.FileName;
                GeneralCommit = true;
            }
        }

        private void buttonLogoffMessageFile_Click(object sender, EventArgs e)
        {
            DialogResult r = this.openFileDialogLogoffMessageFile.ShowDialog();
            if (r == System.Windows.Forms.DialogResult.OK)
            {
                this.textBoxLogoffMessageFile.Text = this.openFileDialogLogoffMessageFile.FileName;
                GeneralCommit = true;
            }
        }

        /// <summary>
        /// Opens the folder browser at the current root if it exists. Path.GetFullPath throws on
        /// malformed paths; that is swallowed so the dialog still opens at its last location.
        /// </summary>
        private void buttonRootFolder_Click(object sender, EventArgs e)
        {
            try
            {
                if (Directory.Exists(this.textBoxRootFolder.Text))
                {
                    this.folderBrowserDialogRootFolder.SelectedPath = Path.GetFullPath(this.textBoxRootFolder.Text).ToString();
                }
            }
            catch { }

            DialogResult r = this.folderBrowserDialogRootFolder.ShowDialog();
            if (r == System.Windows.Forms.DialogResult.OK)
            {
                this.textBoxRootFolder.Text = this.folderBrowserDialogRootFolder.SelectedPath;
                GeneralCommit = true;
            }
        }

        /// <summary>
        /// Every General input handler below only marks the tab dirty. They also fire during
        /// LoadGeneralSettings, which is why that method clears the flag at the end.
        /// </summary>
        private void comboBoxListenAddress_SelectedIndexChanged(object sender, EventArgs e)
        {
            GeneralCommit = true;
        }

        /// <summary>
        /// Shared by the FTP and HTTP port boxes.
        /// </summary>
        private void textBoxPort_TextChanged(object sender, EventArgs e)
        {
            GeneralCommit = true;
        }

        private void textBoxMaxConnections_TextChanged(object sender, EventArgs e)
        {
            GeneralCommit = true;
        }

        private void textBoxMaxUserConnections_TextChanged(object sender, EventArgs e)
        {
            GeneralCommit = true;
        }

        private void textBoxIdleTimeout_TextChanged(object sender, EventArgs e)
        {
            GeneralCommit = true;
        }

        private void textBoxLogonMessageFile_TextChanged(object sender, EventArgs e)
        {
            GeneralCommit = true;
        }

        private void textBoxLogoffMessageFile_TextChanged(object sender, EventArgs e)
        {
            GeneralCommit = true;
        }

        private void textBoxRootFolder_TextChanged(object sender, EventArgs e)
        {
            GeneralCommit = true;
        }

        private void textBoxRedirectPassiveIP_TextChanged(object sender, EventArgs e)
        {
            GeneralCommit = true;
        }

        private void numericUpDownMinimumPassivePort_ValueChanged(object sender, EventArgs e)
        {
            GeneralCommit = true;
        }

        private void numericUpDownMaximumPassivePort_ValueChanged(object sender, EventArgs e)
        {
            GeneralCommit = true;
        }

        /// <summary>
        /// Refreshes the SSL tab from FTP entry 1. It does nothing while SSLCommit is set. When the
        /// server is not running it also writes the result back through SaveSSLSettings, so a
        /// certificate path that was just imported is stored as the new identifier.
        /// </summary>
        public void LoadSSLSettings()
        {
            if (!SSLCommit)
            {
                try
                {
                    RSGlobalConfig roboConfig = new RSGlobalConfig();
                    // 1 = FTP, 2 = SSH
                    RSServerConfig cfg = roboConfig.Servers[1];
                    // The handler is detached so that setting Default does not mark the tab dirty,
                    // and reattached straight after.
                    sslCertificates1.DefaultChanged -= sslCertificates1_DefaultChanged;
                    // A CertPath containing a backslash is treated as a file path and imported,
                    // and the value ImportCertificate returns becomes the selected default. The
                    // stored CertPath is replaced with it only when the server is not running.
                    if (cfg.CertPath.Contains("\\"))
                    {
                        if (cfg.RunServer)
                        {
                            sslCertificates1.Default = SSLCertManagement.ImportCertificate(cfg.CertPath, "", "", m_Registry, false);
                        }
                        else
                        {
                            sslCertificates1.Default = cfg.CertPath = SSLCertManagement.ImportCertificate(cfg.CertPath, "", "", m_Registry, false);
                        }
                    }
                    else
                    {
                        sslCertificates1.Default = cfg.CertPath;
                    }
                    sslCertificates1.DefaultChanged += sslCertificates1_DefaultChanged;
                    // No selected certificate means SSL is off, and both SSL ports are shown as 0.
                    if (sslCertificates1.Default == "")
                    {
                        this.checkBoxUseFTPSSL.Checked = false;
                        this.textBox1ImplicitPort.Text = "0";
                        this.textBoxHTTPSPort.Text = "0";
                        EnableSSLSettings();
                    }
                    else
                    {
                        // Checking this box raises CheckedChanged, which calls EnableSSLSettings
                        // and sets SSLCommit; the flag is cleared at the end of the load.
                        this.checkBoxUseFTPSSL.Checked = true;

                        EnableSSLSettings();

                        
                        if (cfg.FTPRequireSSL)
                        {
                            this.radioButtonAllowSSLOnly.Checked = true;
                        }
                        else
                        {
                            this.radioButtonAllowBoth.Checked = true;
                        }

                        this.textBoxHTTPSPort.Text = Convert.ToString(cfg.HTTPSPort);

                        this.textBox1ImplicitPort.Text = Convert.ToString(cfg.ImplicitPort);
                    }

                    // Any SecurityLevel above 0 is shown as FIPS mode; SaveSSLSettings only ever
                    // writes 1 or 0.
                    this.checkBoxFIPSMode.Checked = (cfg.SecurityLevel > 0);

                    // While the server runs, its settings are not written back, since the SSL
                    // controls are disabled in that state.
                    if (!cfg.RunServer)
                    {
                        SaveSSLSettings();
                    }

                    SSLCommit = false;
                }

                catch (Exception e)
                {
                    Program.HandleException(e, this, "Could not load SSL settings");
                }
            }
        }

        /// <summary>
        /// Writes the SSL tab to FTP entry 1 and returns true on success. It fails before writing
        /// when SSL is on but no certificate is selected. Unlike the General ports, an SSL port
        /// that is not a number or cannot be checked becomes "0" without a message.
        /// </summary>
        private bool SaveSSLSettings()
        {
            if(checkBoxUseFTPSSL.Checked && sslCertificates1.Default.Length == 0) {
                    MessageBoxEx.Show(this, "Must select a certificate.", "General Settings", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            try
            {
                RSGlobalConfig roboConfig = new RSGlobalConfig();
                // 1 = FTP, 2 = SSH
                RSServerConfig cfg = roboConfig.Servers[1];

                
                // FIPS is stored as level 1 and plain as level 0, whether or not SSL is enabled.
                if (checkBoxFIPSMode.Checked){
                    cfg.SecurityLevel = 1;
                }
                else{
                    cfg.SecurityLevel = 0;
                }

                if (this.checkBoxUseFTPSSL.Checked)
                {
                    

                    if (this.radioButtonAllowSSLOnly.Checked)
                    {
                        cfg.FTPRequireSSL = true;
                    }
                    else
                    {
                        cfg.FTPRequireSSL = false;
                    }

                    this.textBox1ImplicitPort.Text = this.textBox1ImplicitPort.Text.Trim();
                    if (textBox1ImplicitPort.Text == "")
                    {
                        this.textBox1ImplicitPort.Text = "0";
                    }
                    else
                    {
                        try
                        {
                            int entry_Val = Convert.ToInt32(textBox1ImplicitPort.Text);
                            // The check uses the General tab's selected listen address. If nothing
                            // is selected there, reading Value throws and the catch sets the port
                            // to 0.
                            int pid = Program.MainForm.PortInUse(((MyComboBoxItem)comboBoxListenAddress.SelectedItem).Value, entry_Val);
                            if (pid != 0)
                            {
                                MessageBoxEx.Show(this, "FTPS Implicit Port " + textBox1ImplicitPort.Text + " is currently in use by " + Process.GetProcessById(pid).ProcessName + "\r\nAs a result, FTPS Implicit access will be disabled until the port is changed or the other process releases the port.", Program.APP_NAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                this.textBox1ImplicitPort.Text = "0";
                            }
                        }
                        catch (Exception)
                        {
                            this.textBox1ImplicitPort.Text = "0";
                        }
                    }

                    this.textBoxHTTPSPort.Text = this.textBoxHTTPSPort.Text.Trim();
                    if (textBoxHTTPSPort.Text == "")
                    {
                        this.textBoxHTTPSPort.Text = "0";
                    }
                    else
                    {
                        try
                        {
                            int entry_Val = Convert.ToInt32(textBoxHTTPSPort.Text);
                            int pid = Program.MainForm.PortInUse(((MyComboBoxItem)comboBoxListenAddress.SelectedItem).Value, entry_Val);
                            if (pid != 0)
                            {
                                MessageBoxEx.Show(this, "HTTPS Port " + textBoxHTTPSPort.Text + " is currently in use by " + Process.GetProcessById(pid).ProcessName + "\r\nAs a result, HTTPS access will be disabled until the port is changed or the other process releases the port.", Program.APP_NAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                this.textBoxHTTPSPort.Text = "0";
                            }
                        }
                        catch (Exception)
                        {
                            this.textBoxHTTPSPort.Text = "0";
                        }
                    }

                    cfg.ImplicitPort = Convert.ToInt32(textBox1ImplicitPort.Text);
                    cfg.HTTPSPort = Convert.ToInt32(textBoxHTTPSPort.Text);


                    // The password is fetched from the certificate control for the selected
                    // default and stored alongside the path.
                    cfg.CertPassword = sslCertificates1.GetPassword(sslCertificates1.Default);
                    cfg.CertPath = sslCertificates1.Default;
                }
                else
                {
                    // With SSL off, every SSL field is cleared. Clearing the control's Default
                    // raises DefaultChanged, which sets SSLCommit; the flag is cleared after the
                    // save.
                    cfg.FTPRequireSSL = false;
                    cfg.ImplicitPort = 0;
                    cfg.HTTPSPort = 0;
                    cfg.CertPassword = "";
                    cfg.CertPath = "";
                    sslCertificates1.Default = "";
                }




                // As on the General tab, the entry is saved before the sync and the flag is
                // cleared only when both succeed.
                cfg.SaveConfig();
                Administration.Sync();
                SSLCommit = false;
            }
            catch (Exception e)
            {
                Program.HandleException(e, this, "Unable to save SSL settings.");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Brings the SSL controls into line with the Use SSL box and the running state: the box is
        /// editable only while the server is stopped, and every dependent control follows the box's
        /// enabled state when SSL is checked.
        /// </summary>
        private void EnableSSLSettings()
        {

            this.checkBoxUseFTPSSL.Enabled = !IsFTPServerActive;

            if (this.checkBoxUseFTPSSL.Checked)
            {
                this.radioButtonAllowBoth.Enabled = this.checkBoxUseFTPSSL.Enabled;
                this.radioButtonAllowSSLOnly.Enabled = this.checkBoxUseFTPSSL.Enabled;
                this.labelFTPSImplicitPort.Enabled = this.checkBoxUseFTPSSL.Enabled;
                this.labelImplicitDisabled.Enabled = this.checkBoxUseFTPSSL.Enabled;
                this.textBox1ImplicitPort.Enabled = this.checkBoxUseFTPSSL.Enabled;
                this.labelHTTPSPort.Enabled = this.checkBoxUseFTPSSL.Enabled;
                this.labelHTTPSDisabled.Enabled = this.checkBoxUseFTPSSL.Enabled;
                this.textBoxHTTPSPort.Enabled = this.checkBoxUseFTPSSL.Enabled;
                this.sslCertificates1.CertList.Enabled = this.checkBoxUseFTPSSL.Enabled;

                // Makes sure one of the two modes is chosen; checking a radio button raises its
                // handler, which marks the tab dirty.
                if (!radioButtonAllowBoth.Checked && !radioButtonAllowSSLOnly.Checked)
                {
                    this.radioButtonAllowBoth.Checked = true;
                }


                checkBoxFIPSMode.Enabled = this.checkBoxUseFTPSSL.Enabled;
            }
            else
            {
                // With SSL unchecked, the dependent controls are disabled even while the server is
                // stopped.
                this.radioButtonAllowBoth.Enabled = false;
                this.radioButtonAllowSSLOnly.Enabled = false;
                this.labelHTTPSPort.Enabled = false;
                this.labelHTTPSDisabled.Enabled = false;
                this.textBoxHTTPSPort.Enabled = false;
                this.labelFTPSImplicitPort.Enabled = false;
                this.labelImplicitDisabled.Enabled = false;
                this.textBox1ImplicitPort.Enabled = false;
                this.sslCertificates1.CertList.Enabled = false;
                checkBoxFIPSMode.Enabled = false;
            }
        }

        /// <summary>
        /// Locks every SSL control, the Use SSL box included, while the server runs.
        /// </summary>
        private void DisableSSLSettings()
        {
            this.checkBoxUseFTPSSL.Enabled = false;
            this.radioButtonAllowBoth.Enabled = false;
            this.radioButtonAllowSSLOnly.Enabled = false;
            this.labelHTTPSPort.Enabled = false;
            this.labelHTTPSDisabled.Enabled = false;
            this.textBoxHTTPSPort.Enabled = false;
            this.labelFTPSImplicitPort.Enabled = false;
            this.labelImplicitDisabled.Enabled = false;
            this.textBox1ImplicitPort.Enabled = false;
            this.sslCertificates1.CertList.Enabled = false;
            checkBoxFIPSMode.Enabled = false;
        }

        /// <summary>
        /// Same Apply pattern as the General tab: the flag stays set only when the save fails, and
        /// CancelExiting follows it.
        /// </summary>
        private void buttonSSLOptionsOK_Click(object sender, EventArgs e)
        {
            bSSLCommit = false;
            SSLCommit = !SaveSSLSettings();
            Program.MainForm.CancelExiting = bSSLCommit;
        }

        /// <summary>
        /// The field is cleared first so LoadSSLSettings does not return early, then the property
        /// is set to hide the buttons.
        /// </summary>
        private void buttonSSLOptionsCancel_Click(object sender, EventArgs e)
        {
            bSSLCommit = false;
            LoadSSLSettings(); //restore old settings
            SSLCommit = false;
            Program.MainForm.CancelExiting = false;
        }

        /// <summary>
        /// Same rule as the General page: pending SSL edits always cancel the focus change, whether
        /// or not the offered save succeeds.
        /// </summary>
        private void tabPageSSLOptions_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (SSLCommit)
            {
                DialogResult d = MessageBoxEx.Show(this, "Operation cancelled because changes were not saved.\n\nOK to save now?", "FTP SSL Options", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (d == System.Windows.Forms.DialogResult.Yes)
                {
                    SSLCommit = !SaveSSLSettings();
                }
                e.Cancel = true;
                Program.MainForm.CancelExiting = true;
            }
            else
            {
                Program.MainForm.CancelExiting = false;
            }
        }

        /// <summary>
        /// Refreshes the dependent controls before marking the tab dirty, so unchecking disables
        /// the ports and the certificate list at once.
        /// </summary>
        private void checkBoxUseFTPSSL_CheckedChanged(object sender, EventArgs e)
        {
            EnableSSLSettings();
            SSLCommit = true;
        }

        private void radioButtonAllowBoth_CheckedChanged(object sender, EventArgs e)
        {
            SSLCommit = true;
        }

        private void radioButtonAllowSSLOnly_CheckedChanged(object sender, EventArgs e)
        {
            SSLCommit = true;
        }

        private void checkBoxUseImplicit_CheckedChanged(object sender, EventArgs e)
        {
            SSLCommit = true;
        }

        /// <summary>
        /// Raised by the certificate control when its default changes; LoadSSLSettings detaches
        /// this handler while it assigns Default.
        /// </summary>
        private void sslCertificates1_DefaultChanged(object sender, EventArgs e)
        {
            SSLCommit = true;
        }

        private void textBox1ImplicitPort_TextChanged(object sender, EventArgs e)
        {
            SSLCommit = true;
        }

        private void textBoxHTTPSPort_TextChanged(object sender, EventArgs e)
        {
            SSLCommit = true;
        }

        private void checkBoxFIPSMode_CheckedChanged(object sender, EventArgs e)
        {
            SSLCommit = true;
        }

        /// <summary>
        /// Refreshes the check boxes from the stored disabled-command text. Each box is checked
        /// when its token appears anywhere in that text, found by substring search. Each assignment
        /// raises a handler that sets AdvancedCommit, which is cleared at the end.
        /// </summary>
        public void LoadAdvanced()
        {
            if (!AdvancedCommit)
            {
                try
                {
                    RSGlobalConfig roboConfig = new RSGlobalConfig();
                    // 1 = FTP, 2 = SSH
                    RSServerConfig cfg = roboConfig.Servers[1];
                    String commands = "";
                    commands = cfg.DisabledCommands.ToString().Trim();
                    this.checkBoxCLNT.Checked = (commands.IndexOf("CLNT") >= 0);
                    this.checkBoxCWD.Checked = (commands.IndexOf("CWD") >= 0);
                    this.checkBoxDELE.Checked = (commands.IndexOf("DELE") >= 0);
                    this.checkBoxFEAT.Checked = (commands.IndexOf("FEAT") >= 0);
                    this.checkBoxLIST.Checked = (commands.IndexOf("LIST") >= 0);
                    this.checkBoxMDTM.Checked = (commands.IndexOf("MDTM") >= 0);
                    this.checkBoxMFMT.Checked = (commands.IndexOf("MFMT") >= 0);
                    this.checkBoxMKD.Checked = (commands.IndexOf("MKD") >= 0);
                    this.checkBoxMLSD.Checked = (commands.IndexOf("MLSD") >= 0);
                    // The MLST and MODE boxes, and the OPTS box below, look for the same full
                    // strings that SaveAdvanced writes, not just the command word.
                    this.checkBoxMLST.Checked = (commands.IndexOf("MLST Type*;Size*;Create;Modify*;Perm") >= 0);
                    this.checkBoxMODE.Checked = (commands.IndexOf("MODE Z") >= 0);
                    this.checkBoxNLST.Checked = (commands.IndexOf("NLST") >= 0);
                    this.checkBoxOPTS.Checked = (commands.IndexOf("OPTS MODE;UTF8;MLST") >= 0);
                    this.checkBoxPASV.Checked = (commands.IndexOf("PASV") >= 0);
                    this.checkBoxPBSZ.Checked = (commands.IndexOf("PBSZ") >= 0);
                    this.checkBoxPORT.Checked = (commands.IndexOf("PORT") >= 0);
                    this.checkBoxREST.Checked = (commands.IndexOf("REST") >= 0);
                    this.checkBoxRETR.Checked = (commands.IndexOf("RETR") >= 0);
                    this.checkBoxSIZE.Checked = (commands.IndexOf("SIZE") >= 0);
                    this.checkBoxSTOR.Checked = (commands.IndexOf("STOR") >= 0);
                    this.checkBoxUTF8.Checked = (commands.IndexOf("UTF8") >= 0);
                    this.checkBoxXCRC.Checked = (commands.IndexOf("XCRC") >= 0);
                    this.checkBoxXMD5.Checked = (commands.IndexOf("XMD5") >= 0);
                    this.checkBoxXSHA1.Checked = (commands.IndexOf("XSHA1") >= 0);
                    
                    AdvancedCommit = false;
                }

                catch (Exception e)
                {
                    Program.HandleException(e, this, "Could not load Advanced settings");
                }
            }
        }

        /// <summary>
        /// Builds the disabled-command text from the boxes in a fixed order, ending each entry with
        /// "\r". For example, CWD and PASV checked give "CWD\rPASV\r", and no boxes checked give an
        /// empty string. It then saves and syncs.
        /// </summary>
        private bool SaveAdvanced()
        {
            try
            {
                RSGlobalConfig roboConfig = new RSGlobalConfig();
                // 1 = FTP, 2 = SSH
                RSServerConfig cfg = roboConfig.Servers[1];

                string disabled = "";

                if (this.checkBoxCLNT.Checked)
                    disabled += "CLNT\r";

                if (this.checkBoxCWD.Checked)
                    disabled += "CWD\r";

                if (this.checkBoxDELE.Checked)
                    disabled += "DELE\r";

                if (this.checkBoxFEAT.Checked)
                    disabled += "FEAT\r";

                if (this.checkBoxLIST.Checked)
                    disabled += "LIST\r";

                if (this.checkBoxMDTM.Checked)
                    disabled += "MDTM\r";

                if (this.checkBoxMKD.Checked)
                    disabled += "MKD\r";

                if (this.checkBoxMLSD.Checked)
                    disabled += "MLSD\r";

                if (this.checkBoxMFMT.Checked)
                    disabled += "MFMT\r";

                // MLST, MODE and OPTS are written as whole lines with their arguments, matching
                // the strings LoadAdvanced searches for.
                if (this.checkBoxMLST.Checked)
                    disabled += "MLST Type*;Size*;Create;Modify*;Perm\r";

                if (this.checkBoxMODE.Checked)
                    disabled += "MODE Z\r";

                if (this.checkBoxNLST.Checked)
                    disabled += "NLST\r";

                if (this.checkBoxOPTS.Checked)
                    disabled += "OPTS MODE;UTF8;MLST\r";

                if (this.checkBoxPASV.Checked)
                    disabled += "PASV\r";

                if (this.checkBoxPBSZ.Checked)
                    disabled += "PBSZ\r";

                if (this.checkBoxPORT.Checked)
                    disabled += "PORT\r";

                if (this.checkBoxREST.Checked)
                    disabled += "REST\r";

                if (this.checkBoxRETR.Checked)
                    disabled += "RETR\r";

                if (this.checkBoxSIZE.Checked)
                    disabled += "SIZE\r";

                if (this.checkBoxSTOR.Checked)
                    disabled += "STOR\r";

                if (this.checkBoxUTF8.Checked)
                    disabled += "UTF8\r";

                if (this.checkBoxXCRC.Checked)
                    disabled += "XCRC\r";

                if (this.checkBoxXMD5.Checked)
                    disabled += "XMD5\r";

                if (this.checkBoxXSHA1.Checked)
                    disabled += "XSHA1\r";

                // The whole list is replaced on each save, so unchecking a box removes its
                // command.
                cfg.DisabledCommands = disabled;

                cfg.SaveConfig();
                Administration.Sync();
                AdvancedCommit = false;
            }
            catch (Exception e)
            {
                Program.HandleException(e, this, "Unable to save Advanced settings.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// The group box enables or disables all of its check boxes at once.
        /// </summary>
        private void EnableAdvanced()
        {
            this.groupBoxRawFTP.Enabled = true;
        }
        private void DisableAdvanced()
        {
            this.groupBoxRawFTP.Enabled = false;
        }
        /// <summary>
        /// Same Apply pattern as the other tabs: the flag stays set only when the save fails, and
        /// CancelExiting follows it.
        /// </summary>
        private void buttonAdvancedOK_Click(object sender, EventArgs e)
        {
            bAdvancedCommit = false;
            AdvancedCommit = !SaveAdvanced();
            Program.MainForm.CancelExiting = bAdvancedCommit;
        }

        /// <summary>
        /// The field is cleared first so LoadAdvanced actually reloads, then the property hides the
        /// buttons.
        /// </summary>
        private void buttonAdvancedCancel_Click(object sender, EventArgs e)
        {
            bAdvancedCommit = false;
            LoadAdvanced(); //restore old settings
            AdvancedCommit = false;
            Program.MainForm.CancelExiting = false;
        }

        /// <summary>
        /// Same rule as the other pages: pending Advanced edits always cancel the focus change.
        /// </summary>
        private void tabPageAdvanced_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (AdvancedCommit)
            {
                DialogResult d = MessageBoxEx.Show(this, "Operation cancelled because changes were not saved.\n\nOK to save now?", "FTP Advanced Settings", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (d == System.Windows.Forms.DialogResult.Yes)
                {
                    AdvancedCommit = !SaveAdvanced();
                }
                e.Cancel = true;
                Program.MainForm.CancelExiting = true;
            }
            else
            {
                Program.MainForm.CancelExiting = false;
            }
        }

        private void checkBoxCLNT_CheckedChanged(object sender, EventArgs e)
        {
            AdvancedCommit = true;
        }

        private void checkBoxCWD_CheckedChanged(object sender, EventArgs e)
        {
            AdvancedCommit = true;
        }

        private void checkBoxDELE_CheckedChanged(object sender, EventArgs e)
        {
            AdvancedCommit = true;
        }

        private void checkBoxFEAT_CheckedChanged(object sender, EventArgs e)
        {
            AdvancedCommit = true;
        }

        private void checkBoxLIST_CheckedChanged(object sender, EventArgs e)
        {
            AdvancedCommit = true;
        }

        private void checkBoxMDTM_CheckedChanged(object sender, EventArgs e)
        {
            AdvancedCommit = true;
        }

        private void checkBoxMFMT_CheckedChanged(object sender, EventArgs e)
        {
            AdvancedCommit = true;
        }

        private void checkBoxMKD_CheckedChanged(object sender, EventArgs e)
        {
            AdvancedCommit = true;
        }

        /// <summary>
        /// MLSD and MLST are kept in step. Setting the other box to the same value raises its
        /// handler, which writes this box's existing value back; that is no change, so the chain
        /// stops after one step.
        /// </summary>
        private void checkBoxMLSD_CheckedChanged(object sender, EventArgs e)
        {
            AdvancedCommit = true;
            this.checkBoxMLST.Checked = this.checkBoxMLSD.Checked;
        }

        /// <summary>
        /// Mirror of the MLSD handler, so disabling either listing command disables both.
        /// </summary>
        private void checkBoxMLST_CheckedChanged(object sender, EventArgs e)
        {
            AdvancedCommit = true;
            this.checkBoxMLSD.Checked = this.checkBoxMLST.Checked;
        }

        private void checkBoxMODE_CheckedChanged(object sender, EventArgs e)
        {
            AdvancedCommit = true;
        }

        private void checkBoxNLST_CheckedChanged(object sender, EventArgs e)
        {
            AdvancedCommit = true;
        }

        private void checkBoxOPTS_CheckedChanged(object sender, EventArgs e)
        {
            AdvancedCommit = true;
        }

        private void checkBoxPASV_CheckedChanged(object sender, EventArgs e)
        {
            AdvancedCommit = true;
        }

        private void checkBoxPBSZ_CheckedChanged(object sender, EventArgs e)
        {
            AdvancedCommit = true;
        }

        private void checkBoxPORT_CheckedChanged(object sender, EventArgs e)
        {
            AdvancedCommit = true;
        }

        private void checkBoxREST_CheckedChanged(object sender, EventArgs e)
        {
            AdvancedCommit = true;
        }

        private void checkBoxRETR_CheckedChanged(object sender, EventArgs e)
        {
            AdvancedCommit = true;
        }

        private void checkBoxSIZE_CheckedChanged(object sender, EventArgs e)
        {
            AdvancedCommit = true;
        }

        private void checkBoxSTOR_CheckedChanged(object sender, EventArgs e)
        {
            AdvancedCommit = true;
        }

        private void checkBoxUTF8_CheckedChanged(object sender, EventArgs e)
        {
            AdvancedCommit = true;
        }

        private void checkBoxXCRC_CheckedChanged(object sender, EventArgs e)
        {
            AdvancedCommit = true;
        }

        private void checkBoxXMD5_CheckedChanged(object sender, EventArgs e)
        {
            AdvancedCommit = true;
        }

        private void checkBoxXSHA1_CheckedChanged(object sender, EventArgs e)
        {
            AdvancedCommit = true;
        }
    }
}
