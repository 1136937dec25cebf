/*
 * A dialog that creates or edits one user account, which can exist as a login on the FTP server
 * (server 1), the SFTP server (server 2), or both. The constructor gets each login's index (0
 * means none), Load opens the global configuration and picks the user, and LoadSettings fills the
 * controls. The authorization combo's handler shows or hides credential fields for each mode.
 * Apply runs SaveSettings, which checks credentials, builds or updates each login through
 * ConfigureUser, saves or removes it per server, then calls Administration.Sync. CRSUserConfig,
 * CRSStringCollection, bBothRequired and WindowsPath carry state between these steps. UserExists,
 * AddSlaveUser and parseLDAP are static and need no open form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using Common.Logging;
using System.Security.Principal;
using System.Globalization;
using RoboLibrary;

namespace RoboServerConsole
{
    public partial class UserSettings : Form
    {
        /// <summary>
        /// Display texts for the authorization combo entries; MyComboBoxItem.ToString returns
        /// these, and the constructor selects the first by assigning it to the combo's Text.
        /// </summary>
        public const string AUTHEITHER = "Robo-FTP Server Authentication";
        public const string AUTHNTLM = "Windows Authentication";
        public const string AUTHNTLMGROUP = "Windows group authentication";
        public const string AUTHANONYMOUS = "Anonymous user account";
        public const string AUTHEITHER_TITLE = "Robo-FTP Server Logon Details";
        public const string AUTHNTLM_TITLE = "Windows Authentication Logon Details";
        public const string AUTHNTLMGROUP_TITLE = "Windows Authentication Group Details";
        public const string AUTHANONYMOUS_TITLE = "Anonymous Logon Details";
        /// <summary>
        /// Shown in both password boxes for an existing account instead of its password;
        /// ConfigureUser and SaveSettings treat this exact text as "password unchanged" and never
        /// write it as a password.
        /// </summary>
        public const string STARS = "************";
        /// <summary>
        /// True when the name box holds a backslash, as in a DOMAIN\name value.
        /// </summary>
        public bool IsGroupTemplate
        {
            get
            {
                return this.textBoxUserName.Text.Contains("\\");
            }
        }
        /// <summary>
        /// Mirrors the CommitPending flag of the virtual folder and event script controls; it is
        /// updated through their CommitChanged handlers wired in UserSettings_Load.
        /// </summary>
        public bool CommitPending
        {
            get;
            set;
        }
        private Common.Logging.ILog logger = LogManager.GetLogger<UserSettings>();
        /// <summary>
        /// Positive index of this account in the FTP server's Users list, or 0 when it has no FTP
        /// login; SaveSettings resets it to 0 after removing that login.
        /// </summary>
        private int nFTPIndex;
        /// <summary>
        /// Same as nFTPIndex but for the SFTP server; when both are positive, Load and LoadSettings
        /// read the SFTP user first.
        /// </summary>
        private int nSFTPIndex;
        /// <summary>
        /// Directory path of the selected Windows user or group, set by buttonBrowse_Click or from
        /// the stored WindowsGroupPath; ConfigureUser writes it back only for group authentication.
        /// </summary>
        private string WindowsPath = "";
        /// <summary>
        /// True when keys and password are both demanded; set from the stored mode in LoadSettings
        /// or from the SSH key dialog, and used by ConfigureUser to choose the Both modes.
        /// </summary>
        bool bBothRequired = false;
        private RoboFTPServer.RSGlobalConfig CRSGlobalConfig;
        private RoboFTPServer.RSServerCollection CRSServerCollection;
        private RoboFTPServer.RSServerConfig CRSFTPServerConfig;
        private RoboFTPServer.RSServerConfig CRSSFTPServerConfig;
        /// <summary>
        /// Working copy of the SFTP user's public keys, loaded once by LoadCRSStringCollection,
        /// handed to the key dialog and written to the SFTP login on save.
        /// </summary>
        private RoboFTPServer.RSStringCollection CRSStringCollection;
        /// <summary>
        /// Null while creating a new account; LoadSettings and several handlers branch on that.
        /// ConfigureUser replaces it with the login it just built.
        /// </summary>
        public RoboFTPServer.RSUserConfig CRSUserConfig;

        public string UserName
        {
            get { return textBoxUserName.Text; }
        }
        /// <summary>
        /// 1 for FTP only, 2 for SFTP only; anything else, including the Both button, gives 3.
        /// </summary>
        public int ServerType
        {
            get
            {
                if (radioButtonFTP.Checked)
                {
                    return 1;
                }
                else
                {
                    if (radioButtonSFTP.Checked)
                    {
                        return 2;
                    }
                }
                return 3;
            }
        }
        /// <summary>
        /// Sums the flag value of each checked permission box. IsAllowed reads the same values back
        /// with a bitwise AND, so the boxes round-trip when each flag is a separate bit.
        /// </summary>
        public int Permissions
        {
            get
            {
                int nResult = 0;
                if (checkBoxDelDir.Checked)
                {
                    nResult += (int)(RoboFTPServer.RoboPermissions.PermissionDeleteDir);
                }
                if (checkBoxDelFile.Checked)
                {
                    nResult += (int)(RoboFTPServer.RoboPermissions.PermissionDeleteFile);
                }
                if (checkBoxDownload.Checked)
                {
                    nResult += (int)(RoboFTPServer.RoboPermissions.PermissionDownload);
                }
                if (checkBoxList.Checked)
                {
                    nResult += (int)(RoboFTPServer.RoboPermissions.PermissionList);
                }
                if (checkBoxMakeDir.Checked)
                {
                    nResult += (int)(RoboFTPServer.RoboPermissions.PermissionCreateDir);
                }
                if (checkBoxRename.Checked)
                {
                    nResult += (int)(RoboFTPServer.RoboPermissions.PermissionModify);
                }
                if (checkBoxUpload.Checked)
                {
                    nResult += (int)(RoboFTPServer.RoboPermissions.PermissionUpload);
                }
                if (checkBoxPost.Checked)
                {
                    nResult += (int)(RoboFTPServer.RoboPermissions.PermissionPost);
                }
                return nResult;
            }
        }

        /// <summary>
        /// Each index is a position in that server's Users list, or 0 for no login there; passing 0
        /// for both opens the form for a new account.
        /// </summary>
        public UserSettings(int FTPIndex, int SFTPIndex)
        {
            InitializeComponent();

            nFTPIndex = FTPIndex;
            nSFTPIndex = SFTPIndex;

            this.comboBoxAuthorization.Items.Add(new MyComboBoxItem(RoboFTPServer.UserAuth.AuthEither, AUTHEITHER));
            this.comboBoxAuthorization.Items.Add(new MyComboBoxItem(RoboFTPServer.UserAuth.AuthEitherNTLM, AUTHNTLM));

            // The group entry is offered only when ProcessUtils.IsEnterpriseOrEval returns
            // non-zero, so the combo holds three or four entries.
            if (ProcessUtils.IsEnterpriseOrEval() != 0)
            {
                this.comboBoxAuthorization.Items.Add(new MyComboBoxItem(RoboFTPServer.UserAuth.AuthNTLMGroup, AUTHNTLMGROUP));
            }

            this.comboBoxAuthorization.Items.Add(new MyComboBoxItem(RoboFTPServer.UserAuth.AuthAnonymous, AUTHANONYMOUS));
            

            // In a DropDownList combo, setting Text selects the entry whose text matches, so this
            // picks the Robo-FTP entry and raises SelectedIndexChanged while CRSUserConfig is
            // still null.
            this.comboBoxAuthorization.Text = AUTHEITHER;

            this.radioButtonBoth.Checked = true;
            // Inserts "0" into the empty transfer box, so a new account starts unlimited;
            // ConfigureUser later converts this text with Convert.ToInt32.
            this.textBoxMaxTransferRate.SelectedText = "0";
            // Apply stays disabled until textBoxUserName_TextChanged sees a non-empty name.
            buttonOK.Enabled = false;
        }

        /// <summary>
        /// Requires CRSUserConfig to be loaded. Example: with a stored mask of 5 and a flag of 4, 5
        /// AND 4 = 4, which is non-zero, so the box is checked.
        /// </summary>
        private bool IsAllowed(RoboFTPServer.RoboPermissions permission)
        {
            int nPermission = ((int)(permission));

            return ((nPermission & CRSUserConfig.Permissions) != 0);
        }

        /// <summary>
        /// Opens the configuration first; if that fails the form stays up with its defaults and
        /// LoadSettings is not called. The user is taken from the SFTP server when nSFTPIndex is
        /// positive, otherwise from the FTP server.
        /// </summary>
        private void UserSettings_Load(object sender, EventArgs e)
        {
            try
            {
                CRSGlobalConfig = new RoboFTPServer.RSGlobalConfig();
                CRSServerCollection = CRSGlobalConfig.Servers;
                // Fixed collection positions: 1 is the FTP server and 2 the SFTP server, the same
                // as in UserExists, AddSlaveUser and SaveSettings.
                CRSFTPServerConfig = CRSServerCollection[1];
                CRSSFTPServerConfig = CRSServerCollection[2];
            }
            catch (Exception ex)
            {
                logger.Warn("Could not open global configuration.", ex);
                MessageBox.Show(this, "Unable to open global configuration.\n\nError: " + ex.Message, "Robo-FTP Server Console",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            try
            {
                // An SFTP index wins, so for an account with both logins the fields show the SFTP
                // copy; LoadSettings then merges in the FTP user's virtual folders and scripts.
                if (nSFTPIndex > 0)
                {
                    CRSUserConfig = CRSSFTPServerConfig.Users[nSFTPIndex];
                }
                else
                {
                    if (nFTPIndex > 0)
                    {
                        CRSUserConfig = CRSFTPServerConfig.Users[nFTPIndex];
                    }
                }

                // Per-user scripts apply only in the SESModeEach mode, read from the FTP server's
                // configuration; in any other mode the Automation tab is removed, and its control
                // is never wired to CommitPending.
                if (CRSFTPServerConfig.ServerEventScriptMode == RoboFTPServer.ServerEvtScriptModes.SESModeEach)
                {
                    serverEventScripts1.CommitChanged += new EventHandler(serverEventScripts1_CommitChanged);
                    serverEventScripts1.DialogInitialDirectory = CRSGlobalConfig.InstallDir + "\\ProgramData\\Scripts";
                }
                else
                {
                    tabControl1.TabPages.Remove(this.tabPageAutomation);
                }
                virtualFoldersCtrl1.CommitChanged += new EventHandler(virtualFoldersCtrl1_CommitChanged);

            }
            catch (Exception ex)
            {
                MessageBoxEx.Show(this, "Problem loading user settings form.\n\nError: " + ex.Message, "Robo-FTP Server Console"
                   , MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Called only after both try blocks succeed; either failure returns early and leaves
            // the form with its constructor defaults.
            LoadSettings();
        }

        /// <summary>
        /// Looks up the name only in the FTP server's user list. Any exception while opening the
        /// configuration or searching is swallowed and reported as false.
        /// </summary>
        public static bool UserExists(string username)
        {
            RoboFTPServer.RSGlobalConfig CRSGlobalConfig;
            RoboFTPServer.RSServerCollection CRSServerCollection;
            RoboFTPServer.RSServerConfig CRSFTPServerConfig;
            RoboFTPServer.RSServerConfig CRSSFTPServerConfig;
            try
            {
                CRSGlobalConfig = new RoboFTPServer.RSGlobalConfig();
                CRSServerCollection = CRSGlobalConfig.Servers;
                CRSFTPServerConfig = CRSServerCollection[1];
                CRSSFTPServerConfig = CRSServerCollection[2];
                var ftpUser = CRSFTPServerConfig.Users.GetUser(username);
                if (ftpUser != null) { return true; }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Copies the child control's flag, so CommitPending reflects whichever control changed
        /// last.
        /// </summary>
        private void virtualFoldersCtrl1_CommitChanged(object sender, EventArgs e)
        {
            this.CommitPending = virtualFoldersCtrl1.CommitPending;
        }

        void serverEventScripts1_CommitChanged(object sender, EventArgs e)
        {
            this.CommitPending = serverEventScripts1.CommitPending;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Runs on every selection change, including the ones made by the constructor and by
        /// LoadSettings. Each mode shows only the fields it uses. For Windows modes the name
        /// becomes read-only because it comes from the directory picker, and the picker appears
        /// only for a new account.
        /// </summary>
        private void comboBoxAuthorization_SelectedIndexChanged(object sender, EventArgs e)
        {
            RoboFTPServer.UserAuth nAuth = ((MyComboBoxItem)this.comboBoxAuthorization.SelectedItem).Value;
            switch (nAuth)
            {
                case RoboFTPServer.UserAuth.AuthAnonymous:
                    // For an existing anonymous account the name is locked and the home folder is
                    // forced under the server root; for a new one an empty name is filled with
                    // "anonymous".
                    if (CRSUserConfig != null)
                    {
                        radioButtonServerRoot.Checked = true;
                        textBoxUserName.ReadOnly = true;
                    }
                    else
                    {
                        if (textBoxUserName.Text.Length == 0)
                        {
                            textBoxUserName.Text = "anonymous";
                        }
                    }
                    buttonManageSSHPublicKeys.Enabled = buttonManageSSHPublicKeys.Visible = false;
                    textBoxPassword.Enabled = textBoxPassword.Visible = false;
                    textBoxVerifyPassword.Enabled = textBoxVerifyPassword.Visible = false;
                    labelPassword.Enabled = labelPassword.Visible = false;
                    labelVerifyPassword.Enabled = labelVerifyPassword.Visible = false;
                    textBoxDomain.Enabled = textBoxDomain.Visible = false;
                    labelDomain.Enabled = labelDomain.Visible = false;
                    buttonBrowse.Enabled = buttonBrowse.Visible = false;
                    radioButtonADHomeDirectory.Enabled = false;
                    // The anonymous home folder defaults to a subfolder named after the user.
                    textBoxSubDirectory.Text = textBoxUserName.Text;

                    labelUserName.Text = "Username:";
                    break;
                case RoboFTPServer.UserAuth.AuthNTLMGroup:
                    textBoxUserName.ReadOnly = true;
                    buttonManageSSHPublicKeys.Enabled = buttonManageSSHPublicKeys.Visible = true;
                    textBoxPassword.Enabled = textBoxPassword.Visible = false;
                    textBoxVerifyPassword.Enabled = textBoxVerifyPassword.Visible = false;
                    labelPassword.Enabled = labelPassword.Visible = false;
                    labelVerifyPassword.Enabled = labelVerifyPassword.Visible = false;
                    textBoxDomain.Enabled = textBoxDomain.Visible = true;
                    labelDomain.Enabled = labelDomain.Visible = true;
                    // The picker appears only while creating an account, because an existing
                    // account's identity is locked.
                    buttonBrowse.Enabled = buttonBrowse.Visible = (CRSUserConfig == null);
                    radioButtonADHomeDirectory.Enabled = true;
                    // The group name must come from the picker, so it is cleared here; the
                    // subdirectory gets the $USERNAME placeholder, which ConfigureUser cuts off
                    // before checking the folder on disk.
                    textBoxUserName.Text = "";
                    labelUserName.Text = "Windows Group:";
                    textBoxSubDirectory.Text = "$USERNAME";

                    // Evaluation licenses only get a warning; the mode can still be selected and
                    // saved.
                    if (RoboLibrary.ProcessUtils.IsLicenseEval())
                    {
                        MessageBox.Show(this, "Group requires and enterprise license. It will be disabled if you activate a non enterprise serial number.", this.ProductName);
                    }
                    break;
                case RoboFTPServer.UserAuth.AuthEither:
                    // An existing account keeps its name; a new one can type any name, and the
                    // subdirectory follows it through textBoxUserName_TextChanged.
                    textBoxUserName.ReadOnly = (CRSUserConfig != null);
                    buttonManageSSHPublicKeys.Enabled = buttonManageSSHPublicKeys.Visible = true;
                    textBoxPassword.Enabled = textBoxPassword.Visible = true;
                    textBoxVerifyPassword.Enabled = textBoxVerifyPassword.Visible = true;
                    labelPassword.Enabled = labelPassword.Visible = true;
                    labelVerifyPassword.Enabled = labelVerifyPassword.Visible = true;
                    textBoxDomain.Enabled = textBoxDomain.Visible = false;
                    labelDomain.Enabled = labelDomain.Visible = false;
                    buttonBrowse.Enabled = buttonBrowse.Visible = false;
                    radioButtonADHomeDirectory.Enabled = false;
                    labelUserName.Text = "Username:";
                    textBoxSubDirectory.Text = textBoxUserName.Text;
                    break;
                case RoboFTPServer.UserAuth.AuthEitherNTLM:
                    textBoxUserName.ReadOnly = true;
                    buttonManageSSHPublicKeys.Enabled = buttonManageSSHPublicKeys.Visible = true;
                    textBoxPassword.Enabled = textBoxPassword.Visible = false;
                    textBoxVerifyPassword.Enabled = textBoxVerifyPassword.Visible = false;
                    labelPassword.Enabled = labelPassword.Visible = false;
                    labelVerifyPassword.Enabled = labelVerifyPassword.Visible = false;
                    textBoxDomain.Enabled = textBoxDomain.Visible = true;
                    labelDomain.Enabled = labelDomain.Visible = true;
                    buttonBrowse.Enabled = buttonBrowse.Visible = (CRSUserConfig == null);
                    radioButtonADHomeDirectory.Enabled = true;
                    // The subdirectory takes the old name before the name is cleared. Clearing it
                    // raises textBoxUserName_TextChanged, which can copy the now-empty name into
                    // the subdirectory again.
                    textBoxSubDirectory.Text = textBoxUserName.Text;
                    textBoxUserName.Text = "";
                    labelUserName.Text = "Windows User:";
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Besides toggling Apply, keeps the subdirectory equal to the name while the box is
        /// visible, except in group mode where it must keep the $USERNAME placeholder.
        /// </summary>
        private void textBoxUserName_TextChanged(object sender, EventArgs e)
        {
            if (textBoxUserName.Text.Length > 0)
            {
                this.buttonOK.Enabled = true;
            }
            else
            {
                this.buttonOK.Enabled = false;
            }
            // The cast assumes an entry is already selected; the constructor selects one before
            // any user typing can happen.
            if (textBoxSubDirectory.Visible && ((MyComboBoxItem)this.comboBoxAuthorization.SelectedItem).Value != RoboFTPServer.UserAuth.AuthNTLMGroup)
            {
                textBoxSubDirectory.Text = textBoxUserName.Text;
            }
        }

        /// <summary>
        /// Exceptions from SaveSettings, such as the credential checks, the ConfigureUser throws or
        /// a non-numeric transfer rate, are logged and shown here, and the form stays open. A false
        /// result without an exception also keeps it open.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            try
            {
                if (SaveSettings())
                {
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                logger.Warn("Could not save user settings", ex);
                MessageBoxEx.Show(this, ex.Message,
                    "Error Saving User Account", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void buttonManageSSHPublicKeys_Click(object sender, EventArgs e)
        {
            GetSSHPublicKeys();
        }

        /// <summary>
        /// Loads the keys only on the first call; later calls, including those after an F5 reload,
        /// keep the working copy and any edits already made to it.
        /// </summary>
        private void LoadCRSStringCollection()
        {
            if (CRSStringCollection == null)
            {
                CRSStringCollection = new RoboFTPServer.RSStringCollection();

                // A new account or an FTP-only account has no SFTP user, so the collection stays
                // empty. Empty key strings are skipped.
                if (nSFTPIndex != 0)
                {
                    foreach (string key in CRSSFTPServerConfig.Users[nSFTPIndex].PublicKeys)
                    {
                        if (key.ToString().Length > 0)
                        {
                            CRSStringCollection.Add(key);
                            logger.DebugFormat("Key: {0}", key);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The dialog gets the same collection object that SaveSettings later writes to the SFTP
        /// login, plus a flag for group mode. Only OK takes the dialog's BothRequired choice into
        /// bBothRequired.
        /// </summary>
        private bool GetSSHPublicKeys()
        {
            LoadCRSStringCollection();
            logger.DebugFormat("# of keys: {0}", CRSStringCollection.Count.ToString());
            DialogResult dr;
            SSHPublicKeys sshForm = new SSHPublicKeys(
                CRSStringCollection,
                ((MyComboBoxItem)this.comboBoxAuthorization.SelectedItem).Value == RoboFTPServer.UserAuth.AuthNTLMGroup);
            sshForm.preloadBothRequired = bBothRequired;
            sshForm.StartPosition = FormStartPosition.CenterParent;
            dr = sshForm.ShowDialog(this);
            if (dr == DialogResult.OK)
            {
                this.bBothRequired = sshForm.BothRequired;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Also called on F5. Nothing is loaded for a new account except the server-root choice.
        /// For an existing one the radio buttons come from which indexes are set, and the stored
        /// mode picks a combo entry plus bBothRequired.
        /// </summary>
        private void LoadSettings()
        {
            if (CRSUserConfig != null)
            {
                // The radios follow from which logins exist: both indexes set gives Both, only
                // SFTP gives SFTP, and anything else gives FTP.
                if (nFTPIndex != 0 && nSFTPIndex != 0)
                {
                    this.radioButtonBoth.Checked = true;
                }
                else if (nSFTPIndex != 0)
                {
                    this.radioButtonSFTP.Checked = true;
                }
                else
                {
                    this.radioButtonFTP.Checked = true;
                }

                switch (CRSUserConfig.Auth)
                {
                    case RoboFTPServer.UserAuth.AuthPassword:
                        bBothRequired = false;
                        WindowsPath = "";
                        // The password, key, key-and-password and either modes all map to the
                        // Robo-FTP entry. bBothRequired records whether both are demanded, so
                        // ConfigureUser can choose AuthBoth again on save.
                        this.comboBoxAuthorization.SelectedItem = RoboFTPServer.UserAuth.AuthEither;
                        break;
                    case RoboFTPServer.UserAuth.AuthBoth:
                        bBothRequired = true;
                        WindowsPath = "";
                        this.comboBoxAuthorization.SelectedItem = RoboFTPServer.UserAuth.AuthEither;
                        break;
                    case RoboFTPServer.UserAuth.AuthCert:
                        bBothRequired = false;
                        WindowsPath = "";
                        this.comboBoxAuthorization.SelectedItem = RoboFTPServer.UserAuth.AuthEither;
                        break;
                    case RoboFTPServer.UserAuth.AuthEither:
                        bBothRequired = false;
                        WindowsPath = "";
                        this.comboBoxAuthorization.SelectedItem = RoboFTPServer.UserAuth.AuthEither;
                        break;
                    case RoboFTPServer.UserAuth.AuthAnonymous:
                        bBothRequired = false;
                        WindowsPath = "";
                        this.comboBoxAuthorization.SelectedItem = RoboFTPServer.UserAuth.AuthAnonymous;
                        break;
                    case RoboFTPServer.UserAuth.AuthNTLM:
                        bBothRequired = false;
                        WindowsPath = "";
                        this.textBoxDomain.Text = CRSUserConfig.Domain;
                        this.comboBoxAuthorization.SelectedItem = RoboFTPServer.UserAuth.AuthEitherNTLM;
                        break;
                    case RoboFTPServer.UserAuth.AuthEitherNTLM:
                        bBothRequired = false;
                        WindowsPath = "";
                        this.textBoxDomain.Text = CRSUserConfig.Domain;
                        this.comboBoxAuthorization.SelectedItem = RoboFTPServer.UserAuth.AuthEitherNTLM;
                        break;
                    case RoboFTPServer.UserAuth.AuthBothNTLM:
                        bBothRequired = true;
                        WindowsPath = "";
                        this.textBoxDomain.Text = CRSUserConfig.Domain;
                        this.comboBoxAuthorization.SelectedItem = RoboFTPServer.UserAuth.AuthEitherNTLM;
                        break;
                    case RoboFTPServer.UserAuth.AuthNTLMGroup:
                        bBothRequired = false;
                        // Only the group modes keep a stored directory path; for every other mode
                        // WindowsPath is cleared.
                        WindowsPath = CRSUserConfig.WindowsGroupPath;
                        this.textBoxDomain.Text = CRSUserConfig.Domain;
                        this.comboBoxAuthorization.SelectedItem = RoboFTPServer.UserAuth.AuthNTLMGroup;
                        break;
                    case RoboFTPServer.UserAuth.AuthBothNTLMGroup:
                        bBothRequired = true;
                        WindowsPath = CRSUserConfig.WindowsGroupPath;
                        this.textBoxDomain.Text = CRSUserConfig.Domain;
                        this.comboBoxAuthorization.SelectedItem = RoboFTPServer.UserAuth.AuthNTLMGroup;
                        break;
                    default:
                        // A stored mode with no case here stops the load; UserSettings_Load does
                        // not catch it.
                        throw new NotImplementedException("Unsupported authentication type found in configuration");
                }

                // Set after the combo selection because the combo handler clears the name for
                // Windows and group modes; done the other way round, the loaded name would be
                // wiped.
                this.textBoxUserName.Text = CRSUserConfig.Name;
                this.textBoxMaxTransferRate.Text = CRSUserConfig.MaxTransferRate.ToString();
                // When the stored hash differs from this fixed value, both boxes get STARS so that
                // a match check passes and no new password is written unless one is typed.
                if (CRSUserConfig.PasswordHash != "AAAAAAAAAAAAAAAAAAAAAAAAAAA=")
                {
                    this.textBoxPassword.Text = STARS;
                    this.textBoxVerifyPassword.Text = STARS;
                }
                // An existing account's identity is fixed: the picker is hidden, the name is
                // read-only and the mode cannot be switched.
                this.buttonBrowse.Enabled = this.buttonBrowse.Visible = false;
                this.textBoxUserName.ReadOnly = true;
                this.comboBoxAuthorization.Enabled = false;
                // Splits the stored home into a radio choice and a relative subdirectory, tried in
                // this order: $SERVERROOT prefix, SFTP root, FTP root, then $HOME for Windows
                // modes, else the full path as-is.
                if (CRSUserConfig.Home.StartsWith("$SERVERROOT"))
                {
                    radioButtonServerRoot.Checked = true;
                    // Example: "$SERVERROOT\bob" minus its first 11 characters is "\bob", and the
                    // loop below strips the leading backslashes to leave "bob".
                    textBoxSubDirectory.Text = CRSUserConfig.Home.Substring(11);
                    while (textBoxSubDirectory.Text.StartsWith("\\"))
                    {
                        textBoxSubDirectory.Text = textBoxSubDirectory.Text.Substring(1);
                    }
                }
                else if (nSFTPIndex > 0 && CRSUserConfig.Home.StartsWith(CRSSFTPServerConfig.RootDirectory, StringComparison.OrdinalIgnoreCase))
                {
                    radioButtonServerRoot.Checked = true;
                    // Example: with a root of "C:\ftp" and a home of "C:\FTP\bob", the
                    // case-insensitive prefix matches, and what remains, "\bob", is trimmed to
                    // "bob".
                    textBoxSubDirectory.Text = CRSUserConfig.Home.Substring(CRSSFTPServerConfig.RootDirectory.Length);
                    while (textBoxSubDirectory.Text.StartsWith("\\"))
                    {
                        textBoxSubDirectory.Text = textBoxSubDirectory.Text.Substring(1);
                    }
                }
                else if (nFTPIndex > 0 && CRSUserConfig.Home.StartsWith(CRSFTPServerConfig.RootDirectory, StringComparison.OrdinalIgnoreCase))
                {
                    radioButtonServerRoot.Checked = true;
                    textBoxSubDirectory.Text = CRSUserConfig.Home.Substring(CRSFTPServerConfig.RootDirectory.Length);
                    while (textBoxSubDirectory.Text.StartsWith("\\"))
                    {
                        textBoxSubDirectory.Text = textBoxSubDirectory.Text.Substring(1);
                    }
                }
                else
                {
                    // MyComboBoxItem.Equals compares its stored mode with the argument, so the
                    // selected item can be tested directly against an enum value here.
                    if ((comboBoxAuthorization.SelectedItem.Equals(RoboFTPServer.UserAuth.AuthNTLMGroup) || comboBoxAuthorization.SelectedItem.Equals(RoboFTPServer.UserAuth.AuthEitherNTLM))
                        && CRSUserConfig.Home.StartsWith("$HOME"))
                    {
                        radioButtonADHomeDirectory.Checked = true;
                        textBoxSubDirectory.Text = CRSUserConfig.Home.Substring(5);
                        while (textBoxSubDirectory.Text.StartsWith("\\"))
                        {
                            textBoxSubDirectory.Text = textBoxSubDirectory.Text.Substring(1);
                        }
                    }
                    else
                    {
                        // Any other home, such as an absolute path outside both roots, is shown
                        // unchanged with the server-root radio left as it was.
                        textBoxSubDirectory.Text = CRSUserConfig.Home;
                    }
                }
                try
                {
                    // An unparsable date is caught and treated the same as no date: the checkbox
                    // is cleared and the picker is left unchanged.
                    if (CRSUserConfig.ExpirationDate.ToString().Length > 0)
                    {
                        // Parsed with the invariant culture, matching the MM/dd/yyyy text that
                        // ConfigureUser writes.
                        this.dtpExpirationDate.Value = Convert.ToDateTime(CRSUserConfig.ExpirationDate, CultureInfo.InvariantCulture);
                        this.checkBoxExpirationDate.Checked = true;
                    }
                    else
                    {
                        this.checkBoxExpirationDate.Checked = false;
                    }
                }
                catch
                {
                    this.checkBoxExpirationDate.Checked = false;
                }

                this.checkBoxLockedOut.Checked = CRSUserConfig.LockedOut;
                this.ipRestrict1.MaxFailedLogins = CRSUserConfig.MaxFailedLogins;
                this.ipRestrict1.RestrictBehavoir = CRSUserConfig.RestrictHostsBehavior;

                // The stored hosts are copied into an array because the IP control's Addresses
                // property takes string[].
                var items = new List<string>();
                foreach (string ipaddress in CRSUserConfig.RestrictedHosts)
                {
                    items.Add(ipaddress);
                }
                this.ipRestrict1.Addresses = items.ToArray();

                // Each box is set from the stored mask; these lines undo the designer default in
                // which every box is checked.
                this.checkBoxDelDir.Checked = (IsAllowed(RoboFTPServer.RoboPermissions.PermissionDeleteDir));
                this.checkBoxDelFile.Checked = (IsAllowed(RoboFTPServer.RoboPermissions.PermissionDeleteFile));
                this.checkBoxDownload.Checked = (IsAllowed(RoboFTPServer.RoboPermissions.PermissionDownload));
                this.checkBoxList.Checked = (IsAllowed(RoboFTPServer.RoboPermissions.PermissionList));
                this.checkBoxMakeDir.Checked = (IsAllowed(RoboFTPServer.RoboPermissions.PermissionCreateDir));
                this.checkBoxRename.Checked = (IsAllowed(RoboFTPServer.RoboPermissions.PermissionModify));
                this.checkBoxUpload.Checked = (IsAllowed(RoboFTPServer.RoboPermissions.PermissionUpload));
                this.checkBoxPost.Checked = (IsAllowed(RoboFTPServer.RoboPermissions.PermissionPost));

                // Assigning a value outside the NumericUpDown's Minimum..Maximum range throws, and
                // UserSettings_Load does not catch that.
                maxPwAgeLabelUpDn.Value = CRSUserConfig.MaxPassAgeInDays;
                minPwLenLabelUpDn.Value = CRSUserConfig.MinPassLength;
                this.forcePwResetCheckbox.Checked = CRSUserConfig.ResetOnNextLogin;

                // The list is cleared first so an F5 reload does not duplicate the entries.
                virtualFoldersCtrl1.Items.Clear();
                foreach (RoboFTPServer.RSVirtualFolder vfolder in this.CRSUserConfig.VirtualFolders)
                {
                    this.virtualFoldersCtrl1.Items.Add(new VirtualFoldersCtrl.VirtualFolderItem(vfolder));
                }
                // For an account with both logins the SFTP folders come first; FTP folders are
                // added only when Contains finds no equal VirtualFolderItem already in the list.
                if (nFTPIndex > 0 && nSFTPIndex > 0)
                {
                    foreach (RoboFTPServer.RSVirtualFolder vfolder in this.CRSFTPServerConfig.Users[nFTPIndex].VirtualFolders)
                    {
                        var item = new VirtualFoldersCtrl.VirtualFolderItem(vfolder);
                        if (!virtualFoldersCtrl1.Items.Contains(item))
                        {
                            this.virtualFoldersCtrl1.Items.Add(item);
                        }
                    }
                }

                // If the SFTP user's scripts do not load and an FTP login also exists, the FTP
                // user's scripts are loaded instead.
                if (!serverEventScripts1.LoadConfig(CRSUserConfig) && nFTPIndex > 0 && nSFTPIndex > 0)
                {
                    this.serverEventScripts1.LoadConfig(this.CRSFTPServerConfig.Users[nFTPIndex]);
                }
            }
            else
            {
                // A new account starts rooted under the server root, which fires
                // radioButtonServerRoot_CheckedChanged to fill the subdirectory default.
                radioButtonServerRoot.Checked = true;
            }
        }

        /// <summary>
        /// Updates the existing account in place when nIndex is positive. Otherwise it builds a new
        /// one. A new protocol login needs a freshly typed password unless the password box is
        /// disabled, because STARS carries no real password. Throws on incomplete credentials.
        /// </summary>
        private RoboFTPServer.RSUserConfig ConfigureUser(RoboFTPServer.RSServerConfig server, int nIndex)
        {
            RoboFTPServer.RSUserConfig user;
            if (nIndex > 0)
            {
                user = server.Users[nIndex];
            }
            else
            {
                // Only reached when the login does not exist on this server yet. STARS in an
                // enabled password box means the real password was never typed, so the new login
                // could not get one.
                if (!textBoxPassword.Enabled || textBoxPassword.Text != STARS)
                {

                    user = new RoboFTPServer.RSUserConfig();
                    user.Name = textBoxUserName.Text;
                    user.Domain = textBoxDomain.Text;
                }
                else
                {
                    // For example, an FTP-only account switched to Both reaches here for the SFTP
                    // login while the box still shows STARS.
                    throw new Exception("Password reset required to add protocol logins\r\n(switch ftp, sftp or both setting)");
                }
            }

            // The stored mode is derived from the combo entry, the key list, the password text and
            // bBothRequired; the rest of the method then copies the other settings from the
            // controls.
            switch (((MyComboBoxItem)this.comboBoxAuthorization.SelectedItem).Value)
            {
                case RoboFTPServer.UserAuth.AuthAnonymous:
                    user.WindowsGroupPath = "";
                    user.Auth = RoboFTPServer.UserAuth.AuthAnonymous;
                    break;
                case RoboFTPServer.UserAuth.AuthEither:
                    // Example: two keys, the password "secret" and bBothRequired true give
                    // AuthBoth; the same without bBothRequired gives AuthEither. A password with
                    // no keys gives AuthPassword.
                    if (CRSStringCollection != null && CRSStringCollection.Count > 0 && textBoxPassword.Text.Length > 0)
                    {
                        if (bBothRequired)
                        {
                            user.Auth = RoboFTPServer.UserAuth.AuthBoth;
                        }
                        else
                        {
                            user.Auth = RoboFTPServer.UserAuth.AuthEither;
                        }
                    }
                    else
                    {
                        if (textBoxPassword.Text.Length > 0)
                        {
                            user.Auth = RoboFTPServer.UserAuth.AuthPassword;
                        }
                        else
                        {
                            // A key-only login is allowed only with the SFTP-only radio; with FTP
                            // or Both and neither a password nor keys, the throw below reaches
                            // buttonOK_Click.
                            if (CRSStringCollection != null && CRSStringCollection.Count > 0 && radioButtonSFTP.Checked)
                            {
                                user.Auth = RoboFTPServer.UserAuth.AuthCert;
                            }
                            else
                            {
                                // When saving Both, this throw happens on the FTP pass, before
                                // anything is saved.
                                throw new Exception("Incomplete authentication information provided.\r\nNeed keys or passwords for sftp and passwords for ftp.");
                            }
                        }
                    }
                    user.WindowsGroupPath = "";
                    break;
                case RoboFTPServer.UserAuth.AuthEitherNTLM:
                    // Windows user accounts carry no password here; keys only decide between the
                    // NTLM variants, with bBothRequired choosing AuthBothNTLM.
                    if (CRSStringCollection != null && CRSStringCollection.Count > 0)
                    {
                        if (bBothRequired)
                        {
                            user.Auth = RoboFTPServer.UserAuth.AuthBothNTLM;
                        }
                        else
                        {
                            user.Auth = RoboFTPServer.UserAuth.AuthEitherNTLM;
                        }
                    }
                    else
                    {
                        user.Auth = RoboFTPServer.UserAuth.AuthNTLM;
                    }
                    user.WindowsGroupPath = "";
                    break;
                case RoboFTPServer.UserAuth.AuthNTLMGroup:
                    // Only group mode keeps the directory path; every other branch clears
                    // WindowsGroupPath.
                    user.WindowsGroupPath = WindowsPath;
                    if (CRSStringCollection != null && CRSStringCollection.Count > 0 && bBothRequired)
                    {
                        user.Auth = RoboFTPServer.UserAuth.AuthBothNTLMGroup;
                    }
                    else
                    {
                        user.Auth = RoboFTPServer.UserAuth.AuthNTLMGroup;
                    }
                    break;
                // These cases leave Auth untouched: for a new login it stays at whatever
                // RSUserConfig starts with, for an existing one at its stored mode.
                case RoboFTPServer.UserAuth.AuthBothNTLMGroup:
                default:
                    break;
            }
            // Throws FormatException on non-numeric text; buttonOK_Click reports it and the form
            // stays open.
            user.MaxTransferRate = Convert.ToInt32(this.textBoxMaxTransferRate.Text);
            user.Permissions = this.Permissions;
            string pathtocheck = "";
            // Builds the stored home and a separate on-disk path, pathtocheck, which is checked
            // below. For the AD home directory, pathtocheck is the profile folder read from the
            // registry.
            if (radioButtonADHomeDirectory.Checked)
            {
                if (textBoxSubDirectory.Text.Length > 0)
                {
                    user.Home = "$HOME\\" + textBoxSubDirectory.Text;
                }
                else
                {
                    user.Home = "$HOME";
                }
                try
                {
                    string account = "";
                    // An empty domain means a local account, so the machine name is used as the
                    // qualifier.
                    if (textBoxDomain.Text.Trim().Length == 0)
                    {
                        account = Environment.MachineName + "\\" + textBoxUserName.Text.Trim();
                    }
                    else
                    {
                        account = textBoxDomain.Text.Trim() + "\\" + textBoxUserName.Text.Trim();
                    }
                    NTAccount ntAccount = new NTAccount(account);
                    SecurityIdentifier sid = (SecurityIdentifier)
                             ntAccount.Translate(typeof(SecurityIdentifier));
                    // The account is turned into a SID, which keys its ProfileList entry; a
                    // missing entry gives the default "", and any lookup error is ignored.
                    var regkey = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion\\ProfileList\\" + sid.ToString();
                    pathtocheck = (string)Microsoft.Win32.Registry.GetValue(regkey, "ProfileImagePath", "");
                }
                catch { }
            }
            else
            {
                if (radioButtonServerRoot.Checked)
                {
                    // The SFTP root is the default; only FTP-only switches to the FTP root, so
                    // Both checks the folder under the SFTP root.
                    string path = this.CRSSFTPServerConfig.RootDirectory;
                    if (radioButtonFTP.Checked)
                    {
                        path = this.CRSFTPServerConfig.RootDirectory;
                    }
                    // Example: subdirectory "bob" with root "C:\ftp" stores "$SERVERROOT\bob" and
                    // checks "C:\ftp\bob"; a rooted entry such as "D:\data" is stored and checked
                    // as-is.
                    if (!Path.IsPathRooted(textBoxSubDirectory.Text))
                    {
                        user.Home = "$SERVERROOT\\" + textBoxSubDirectory.Text;
                        pathtocheck = path + "\\" + textBoxSubDirectory.Text;
                    }
                    else
                    {
                        user.Home = textBoxSubDirectory.Text;
                        pathtocheck = textBoxSubDirectory.Text;
                    }
                }
                else
                {
                    user.Home = textBoxSubDirectory.Text;
                    pathtocheck = textBoxSubDirectory.Text;
                }
            }
            try
            {
                // Example: "C:\ftp\groups\$USERNAME" is cut at the backslash before the
                // placeholder to "C:\ftp\groups", so only the shared parent folder is checked; a
                // path that starts with the placeholder is left alone.
                int nPos = pathtocheck.IndexOf("$USERNAME");
                if (nPos > 0)
                {
                    nPos = pathtocheck.LastIndexOf('\\', nPos);
                    if (nPos > 0)
                    {
                        pathtocheck = pathtocheck.Substring(0, nPos);
                    }
                }
                // A folder that already exists is left alone; only a newly created one gets
                // traverse access through ConfigHelpers.
                if (!Directory.Exists(pathtocheck))
                {
                    Directory.CreateDirectory(pathtocheck);
                    var _ = new RoboConfigManager<RoboXMLConfig>("Robo-FTP_Server 3.4", ConfigScope.MachineWide, initIfDNE: true);
                    ConfigHelpers.SetFolderTraverseAccess(pathtocheck);
                }
            }
            catch (System.Exception ex)
            {
                // A failure here only warns; the login is still saved.
                logger.Warn(ex);
                MessageBox.Show(this, "Unable to set or verify permissions on Home Folder." + Environment.NewLine + Environment.NewLine + "Service login requires at least Traverse permission in most circumstances.",
                    "Robo-FTP Server Console", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            if (this.checkBoxExpirationDate.Checked)
            {
                // Uses the picker's own pattern, written with the invariant culture so "/" stays
                // a literal slash.
                user.ExpirationDate = this.dtpExpirationDate.Value.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
            }
            else
            {
                user.ExpirationDate = "";
            }
            user.LockedOut = this.checkBoxLockedOut.Checked;
            user.MaxFailedLogins = this.ipRestrict1.MaxFailedLogins;
            user.RestrictHostsBehavior = this.ipRestrict1.RestrictBehavoir;
            // The hosts and virtual folders are replaced rather than merged, so entries removed in
            // the controls are dropped from the login too.
            user.RestrictedHosts.Clear();
            foreach (string ipaddress in this.ipRestrict1.Addresses)
            {
                user.RestrictedHosts.Add(ipaddress);
            }
            // The NumericUpDown values are decimals and are cast to int for the configuration.
            user.MaxPassAgeInDays = (int)maxPwAgeLabelUpDn.Value;
            user.MinPassLength = (int)minPwLenLabelUpDn.Value;
            user.ResetOnNextLogin = this.forcePwResetCheckbox.Checked;

            user.VirtualFolders.Clear();
            foreach (VirtualFoldersCtrl.VirtualFolderItem vfiItem in this.virtualFoldersCtrl1.Items)
            {
                RoboFTPServer.RSVirtualFolder newVFolder = new RoboFTPServer.RSVirtualFolder();
                // A virtual folder with a null or empty name is saved as "/".
                if (vfiItem.Name == null || vfiItem.Name.Length == 0)
                {
                    newVFolder.Name = "/";
                }
                else
                {
                    newVFolder.Name = vfiItem.Name;
                }
                newVFolder.Relative = vfiItem.Relative;
                newVFolder.Resolved = vfiItem.Resolved;
                newVFolder.Permissions = vfiItem.Permissions;
                user.VirtualFolders.Add(newVFolder);
            }
            // After a Both save this holds the SFTP login, because that pass runs second; from
            // here on the handlers see a non-null CRSUserConfig.
            CRSUserConfig = user;
            return user;
        }
        /// <summary>
        /// Throws with a message and moves focus to the password box when the connection type lacks
        /// the credentials it needs; SaveSettings calls it before changing anything. The password
        /// rules apply only to the Robo-FTP mode (AuthEither entry).
        /// </summary>
        private void VerifyAppropriateCredentialsProvided()
        {
            if (this.CRSStringCollection == null)
            {
                 LoadCRSStringCollection();
            }
            // Only the Robo-FTP entry requires a password; Windows, group and anonymous modes skip
            // the password rules.
            bool bRequirePassDefined = (((MyComboBoxItem)comboBoxAuthorization.SelectedItem).Value == RoboFTPServer.UserAuth.AuthEither);
            bool bPasswordDefined = (textBoxPassword.Text.Length > 0);
            bool bKeysDefined = CRSStringCollection != null && CRSStringCollection.Count > 0;

            // FTP only: a Robo-FTP account needs a password, because FTP logins cannot use keys.
            if (radioButtonFTP.Checked)
            {
                if (!bPasswordDefined) 
                {
                    if (bRequirePassDefined)// require a pass for FTP users
                    {
                        this.tabControl1.SelectedIndex = 0;
                        textBoxPassword.Select();
                        throw new Exception("You must provide a password for FTP accounts.");
                    }
                }
            }
            else if (radioButtonSFTP.Checked)
            {
                // SFTP with bBothRequired: throws when no keys exist at all, or when a Robo-FTP
                // account has no password. Example: one key, an empty password and the Robo-FTP
                // entry throw; the same under a Windows mode passes.
                if (bBothRequired)
                {
                    if (!bPasswordDefined && bRequirePassDefined != false ||
                        !bKeysDefined)
                    {
                        this.tabControl1.SelectedIndex = 0;
                        textBoxPassword.Select();
                        throw new Exception("You must provide a password for this SFTP account. To enable SSH key authentication without a password, click \"Manage SSH Public Keys\" and select \"Require either key/cert or password\".");
                    }
                }
                // SFTP without bBothRequired: a Robo-FTP account with no password needs at least
                // one key.
                if (!bBothRequired && !bPasswordDefined)
                {
                    if ((bRequirePassDefined && !bKeysDefined))
                    {
                        this.tabControl1.SelectedIndex = 0;
                        textBoxPassword.Select();
                        throw new Exception("You must provide either an SSH key or a password for this SFTP account.");
                    }
                }
            }
            else if (radioButtonBoth.Checked)
            {
                // Both: a Robo-FTP account needs a password, because its FTP login cannot use
                // keys.
                if (!bPasswordDefined)
                {
                    if (bRequirePassDefined)// require a pass for both User
                    {
                        this.tabControl1.SelectedIndex = 0;
                        textBoxPassword.Select();
                        throw new Exception("You must provide a password for FTP+SFTP (\"Both\") accounts. If you want to enable SSH key authentication without requiring a password, change the \"Connection Type\" to \"SFTP\".");
                    }
                }
            }
        }
        
        /// <summary>
        /// Returns false to keep the form open after a shown message. The FTP login is handled
        /// fully, saved or removed, before the SFTP one, so a later failure leaves the FTP changes
        /// already saved.
        /// </summary>
        private bool SaveSettings()
        {
            // Compared first, so STARS in both boxes, left from loading, passes the check.
            if (this.textBoxPassword.Text != this.textBoxVerifyPassword.Text)
            {
                MessageBox.Show(this, "Password and Verification must match!",
                                "Robo-FTP Server Console",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                return false;
            }

            // Throws instead of returning false; buttonOK_Click shows the message.
            VerifyAppropriateCredentialsProvided();

            // A selected protocol gets its login created or updated; an unselected protocol with
            // an existing login has that login removed.
            if (radioButtonFTP.Checked || radioButtonBoth.Checked)
            {
                RoboFTPServer.RSUserConfig user = ConfigureUser(CRSFTPServerConfig, nFTPIndex);

                if (user == null)
                {
                    return false;
                }

                // The password is written only when the box is enabled and holds a changed value.
                if (this.textBoxPassword.Enabled && textBoxPassword.Text != STARS)
                {
                    user.Password = this.textBoxPassword.Text;
                }

                // A new login is appended; an existing one was edited in place by ConfigureUser,
                // so saving the configuration is enough.
                if (nFTPIndex == 0)
                {
                    CRSFTPServerConfig.Users.Add(user);
                }
                CRSFTPServerConfig.SaveConfig();

                // Scripts are saved to the login just written, so with Both each login gets the
                // same script settings.
                serverEventScripts1.SaveConfig(user);
            }
            else
            {
                if (nFTPIndex > 0)
                {
                    try
                    {
                        // BootUser is called with the login's name before it is removed. Errors
                        // are swallowed, and nFTPIndex then keeps its old value.
                        CRSFTPServerConfig.BootUser(CRSFTPServerConfig.Users[nFTPIndex].Name);
                        CRSFTPServerConfig.Users.Remove(nFTPIndex);
                        CRSFTPServerConfig.SaveConfig();
                        nFTPIndex = 0;
                    }
                    catch (System.Exception)
                    {
                    }
                }
            }

            if (radioButtonSFTP.Checked || radioButtonBoth.Checked)
            {
                // Ensures the key loop below has a collection;
                // VerifyAppropriateCredentialsProvided has normally loaded it already.
                if (CRSStringCollection == null)
                {
                    LoadCRSStringCollection();
                }

                RoboFTPServer.RSUserConfig user = ConfigureUser(CRSSFTPServerConfig, nSFTPIndex);
                if (user == null)
                {
                    return false;
                }

                // An SFTP Robo-FTP login with no password needs keys; without any, the save stops
                // here, even if the user chooses to import a key now, and must be retried.
                if (textBoxPassword.Text.Length == 0 && ((MyComboBoxItem)this.comboBoxAuthorization.SelectedItem).Value == RoboFTPServer.UserAuth.AuthEither)
                {
                    if (CRSStringCollection == null || CRSStringCollection.Count == 0)
                    {
                        DialogResult dr = MessageBoxEx.Show(this, "Unable to save user account settings because no password is set and no SSH public key is available for authentication.\n\nWould you like to import a SSH public key for this user now?",
                            "User Settings Not Saved", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                        if (dr == DialogResult.Yes)
                        {
                            GetSSHPublicKeys();
                        }
                        return false;
                    }
                }

                // Keys are replaced wholesale from the working copy, skipping empty strings.
                user.PublicKeys.Clear();
                foreach (string key in CRSStringCollection)
                {
                    if (key.ToString().Length > 0)
                    {
                        user.PublicKeys.Add(key);
                    }
                }

                if (this.textBoxPassword.Enabled && textBoxPassword.Text != STARS)
                {
                    user.Password = this.textBoxPassword.Text;
                }

                // The same new-versus-existing rule as the FTP pass.
                if (nSFTPIndex == 0)
                {
                    CRSSFTPServerConfig.Users.Add(user);
                }

                CRSSFTPServerConfig.SaveConfig();
                serverEventScripts1.SaveConfig(user);
            }
            else
            {
                // The same removal as the FTP pass, used when the connection type drops SFTP.
                if (nSFTPIndex > 0)
                {
                    try
                    {
                        CRSSFTPServerConfig.BootUser(CRSSFTPServerConfig.Users[nSFTPIndex].Name);
                        CRSSFTPServerConfig.Users.Remove(nSFTPIndex);
                        CRSSFTPServerConfig.SaveConfig();
                        nSFTPIndex = 0;
                    }
                    catch (System.Exception)
                    {
                    }
                }
            }

            // Called only when both passes have completed without returning false or throwing.
            Administration.Sync();
            return true;

        }

        /// <summary>
        /// Builds an anonymous-mode login on the FTP server (collection index 1) only, with its
        /// home under the server root and no expiry, lockout or host restriction, then saves the
        /// configuration at once.
        /// </summary>
        public static void AddSlaveUser(string slaveId)
        {
            // create a new slave user with given login name
            RoboFTPServer.RSUserConfig user = new RoboFTPServer.RSUserConfig();
            user.Name = slaveId;
            user.MaxTransferRate = 0;  // unlimited
            // A fixed permission mask, stored as given rather than built from named flags.
            user.Permissions = 0x8F;
            user.Auth = RoboFTPServer.UserAuth.AuthAnonymous;
            user.Domain = "";

            // obtain the server configuration (FTP only)
            RoboFTPServer.RSGlobalConfig CRSGlobalConfig = new RoboFTPServer.RSGlobalConfig();
            RoboFTPServer.RSServerCollection CRSServerCollection = CRSGlobalConfig.Servers;
            RoboFTPServer.RSServerConfig CRSServerConfig = CRSServerCollection[1];

            // home folder under the server root
            string strRoot = CRSServerConfig.RootDirectory;
            string strHome = strRoot + "\\" + slaveId;
            // Stored in $SERVERROOT form so the home follows the root setting, while strHome is
            // the absolute path used to create the folder.
            user.Home = "$SERVERROOT\\" + slaveId;

            // create directory, if it does not exist
            try
            {
                if (!Directory.Exists(strHome))
                {
                    Directory.CreateDirectory(strHome);
                }
                // The same access step as in ConfigureUser, but here it runs whether or not the
                // folder already existed; any error is ignored.
                var _ = new RoboConfigManager<RoboXMLConfig>("Robo-FTP_Server 3.4", ConfigScope.MachineWide, initIfDNE: true);
                ConfigHelpers.SetFolderTraverseAccess(strHome);
            }
            catch
            {
            }

            // do not expire this user. Ever.
            user.ExpirationDate = "";

            // not locked out and no restriction on failed logins
            user.LockedOut = false;
            user.MaxFailedLogins = 0;
            user.RestrictHostsBehavior = RoboFTPServer.RestrictBehaviors.RestrictNone;

            // password is identical with user name
            user.Password = slaveId;

            CRSServerConfig.Users.Add(user);
            CRSServerConfig.SaveConfig();
        }

        /// <summary>
        /// F5 re-reads the controls from CRSUserConfig. Because CRSStringCollection is loaded only
        /// once, edited keys are kept.
        /// </summary>
        private void UserSettings_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.F5)
            {
                LoadSettings();
            }
        }

        /// <summary>
        /// The date is editable only while the expiry box is checked; ConfigureUser writes an empty
        /// date when it is not.
        /// </summary>
        private void checkBoxExpirationDate_CheckedChanged(object sender, EventArgs e)
        {
            this.dtpExpirationDate.Enabled = this.checkBoxExpirationDate.Checked;
        }

        /// <summary>
        /// The initial folder is created so the browser can preselect it, then deleted if the user
        /// picked a different folder and left it empty. The result is stored relative to the root, so the root always
        /// ends with a backslash.
        /// </summary>
        private void buttonHomeFolder_Click(object sender, EventArgs e)
        {
            try
            {
                // The FTP root is used only for FTP-only; SFTP and Both browse under the SFTP
                // root, matching the path ConfigureUser checks.
                string rootFolder = CRSSFTPServerConfig.RootDirectory;
                if (radioButtonFTP.Checked)
                {
                    rootFolder = CRSFTPServerConfig.RootDirectory;
                }

                if (!rootFolder.EndsWith("\\"))
                {
                    rootFolder = rootFolder + "\\";
                }

                FolderBrowserDialogEx folderbrowserEx = new FolderBrowserDialogEx();

                string initialFolder = rootFolder;
                if (this.textBoxSubDirectory.Text.Trim().Length > 0)
                {
                    initialFolder = initialFolder + this.textBoxSubDirectory.Text.Trim();
                }
                // Whether the folder existed is recorded before it is created here, so only a
                // folder this method made can be deleted again.
                bool initialFolderExists = Directory.Exists(initialFolder);
                DirectoryInfo di = new DirectoryInfo(initialFolder);
                if (!initialFolderExists)
                {
                    di = Directory.CreateDirectory(initialFolder);
                }
                folderbrowserEx.RootFolder = rootFolder;
                folderbrowserEx.SelectedPath = initialFolder;
                folderbrowserEx.ShowNewFolderButton = true;
                folderbrowserEx.ShowEditBox = false;

                DialogResult dr = folderbrowserEx.ShowDialog(this);
                if (dr == DialogResult.OK)
                {
                    // Removed only when it was created here, was not chosen, and is still empty.
                    if (!initialFolderExists && di.FullName != folderbrowserEx.SelectedPath && Directory.GetFileSystemEntries(initialFolder).Length == 0)
                    {
                        Directory.Delete(initialFolder);
                    }
                    // Example: root "C:\ftp\" and selection "C:\ftp\bob\in" give "bob\in";
                    // choosing the root itself, or anything no longer than it, gives an empty
                    // subdirectory.
                    if (folderbrowserEx.SelectedPath.Length > rootFolder.Length)
                    {
                        textBoxSubDirectory.Text = folderbrowserEx.SelectedPath.Substring(rootFolder.Length);
                    }
                    else
                    {
                        textBoxSubDirectory.Text = "";
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBoxEx.Show(this, ex.Message, "Robo-FTP Server Console",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Fills a default subdirectory only for a new account or an empty box, so a loaded home is
        /// not overwritten: $USERNAME in group mode, else the user name.
        /// </summary>
        private void radioButtonServerRoot_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonServerRoot.Checked)
            {
                // The cast needs a selected combo entry; the constructor always selects one.
                if (CRSUserConfig == null || textBoxSubDirectory.Text.Length == 0)
                {
                    if (((MyComboBoxItem)comboBoxAuthorization.SelectedItem).Value == RoboFTPServer.UserAuth.AuthNTLMGroup)
                    {
                        textBoxSubDirectory.Text = "$USERNAME";
                    }
                    else
                    {
                        textBoxSubDirectory.Text = this.textBoxUserName.Text;
                    }
                }
            }
        }

        /// <summary>
        /// The AD home directory needs no relative folder, so the text is cleared when this radio
        /// is checked.
        /// </summary>
        private void radioButtonADHomeDirectory_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonADHomeDirectory.Checked)
            {
                textBoxSubDirectory.Text = "";
            }
            // Runs on every change, including unchecking.
            buttonHomeFolder.Enabled = !radioButtonADHomeDirectory.Checked;
            textBoxSubDirectory.Enabled = !radioButtonADHomeDirectory.Checked;
        }

        /// <summary>
        /// Returns true and fills both ref values only when a CN and at least one DC part are
        /// found; otherwise neither is changed. Escaped values such as %20 are decoded with
        /// Uri.UnescapeDataString.
        /// </summary>
        public static bool parseLDAP(string path, ref string domain, ref string username)
        { 
            // parse domain / username from path like this:
            // LDAP://CN=xyz_org,CN=test\, guy,CN=Users,DC=blah,DC=blah,DC=site,DC=org" 
            string uname = "";
            int cnStart = path.IndexOf("/CN=");
            int cnEnd = -1;
            if (cnStart != -1)
            {
                var subpath = path.Substring(cnStart + 4);
                cnEnd = subpath.IndexOf(",") + cnStart + 4;
            }
            if (cnStart != -1 && cnEnd != -1)
            {
                uname = path.Substring(cnStart + 4, cnEnd - (cnStart + 4));
            }
            string dom = "";
            // Each comma part that starts with "DC=" adds one label, so "DC=corp,DC=local" joins
            // to "corp.local".
            string[] split = path.Split(',');
            foreach (string s in split)
            {
                if (s.StartsWith("DC="))
                {
                    if (dom.Length > 0)
                    {
                        dom += ".";
                    }
                    dom += s.Replace("DC=", "");
                }
            }
            if (dom.Length > 0 && uname.Length > 0)
            {
                domain = Uri.UnescapeDataString(dom);
                username = Uri.UnescapeDataString(uname);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Uses the Tulpep object picker, then splits the chosen object into domain and name from
        /// its UPN, or from its WinNT or LDAP path when the UPN is empty. The full path always goes
        /// to WindowsPath.
        /// </summary>
        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                Tulpep.ActiveDirectoryObjectPicker.ObjectTypes objectType = Tulpep.ActiveDirectoryObjectPicker.ObjectTypes.Users;
                // Group mode searches groups and built-in groups; every other mode searches users.
                if (((MyComboBoxItem)this.comboBoxAuthorization.SelectedItem).Value == RoboFTPServer.UserAuth.AuthNTLMGroup)
                {
                    objectType = Tulpep.ActiveDirectoryObjectPicker.ObjectTypes.Groups | Tulpep.ActiveDirectoryObjectPicker.ObjectTypes.BuiltInGroups;
                }
                Tulpep.ActiveDirectoryObjectPicker.DirectoryObjectPickerDialog userPickerDialog = new Tulpep.ActiveDirectoryObjectPicker.DirectoryObjectPickerDialog
                {
                    AllowedLocations = Tulpep.ActiveDirectoryObjectPicker.Locations.All,
                    DefaultLocations = Tulpep.ActiveDirectoryObjectPicker.Locations.LocalComputer,
                    AllowedObjectTypes = objectType,
                    MultiSelect = false,
                    ShowAdvancedView = true
                };
                // GetComputerDomain throws on a machine outside a domain; in that case the local
                // computer stays the default search location.
                try
                {
                    System.DirectoryServices.ActiveDirectory.Domain.GetComputerDomain();
                    userPickerDialog.DefaultLocations = Tulpep.ActiveDirectoryObjectPicker.Locations.JoinedDomain;
                }
                catch { }

                DialogResult dr = userPickerDialog.ShowDialog(this);
                if (dr == DialogResult.OK)
                {
                    Tulpep.ActiveDirectoryObjectPicker.DirectoryObject user = userPickerDialog.SelectedObject;
                    logger.InfoFormat("user.Name = '{0}', user.Path = '{1}', \r\nuser.Upn = '{2}', user.SchemaClassName = '{3}'",
                        user.Name, user.Path, user.Upn, user.SchemaClassName);
                    string path = user.Upn;
                    string fullname = user.Path;
                    string domain = "";
                    string username = "";
                        
                    if (path.Length == 0)
                    {
                        // local machine user?
                        if (fullname.StartsWith("WinNT://"))
                        {
                            int nStartIndex = fullname.IndexOf('/', 8) + 1;
                            if (nStartIndex == 0)
                            {
                                path = ".\\" + user.Name;
                            }
                            else
                            {
                                path = fullname.Substring(nStartIndex).Replace('/', '\\');
                            }
                        }
                        // remote domain user?
                        else if (fullname.StartsWith("LDAP://") && parseLDAP(fullname, ref domain, ref username))
                        {
                            // A parsed LDAP path gives a DOMAIN\name form, which the split below
                            // handles.
                            path = domain + "\\" + username;
                        }
                        else
                        {
                            logger.ErrorFormat("Don't know how to extract UPN from {0}", fullname);
                        }
                    }

                    // Stored even when the name cannot be split below, so WindowsPath can differ
                    // from the fields shown.
                    WindowsPath = fullname;
                    if (path.IndexOf("\\") != -1)
                    {
                        this.textBoxDomain.Text = path.Substring(0, path.IndexOf("\\"));
                        this.textBoxUserName.Text = path.Substring(path.IndexOf("\\") + 1);
                    }
                    else
                    {
                        if (path.IndexOf("@") != -1)
                        {
                            this.textBoxDomain.Text = path.Substring(path.IndexOf("@") + 1);
                            this.textBoxUserName.Text = path.Substring(0, path.IndexOf("@"));
                        }
                        else
                        {
                            MessageBox.Show(this, "Unrecognized active directory user or group.",
                                "Robo-FTP Server 3.4");
                        }
                    }
                }
                else
                {
                    MessageBox.Show(this, "No active directory user or group selected.",
                        "Robo-FTP Server 3.4");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message,
                    "Robo-FTP Server 3.4");
            }
        }

        /// <summary>
        /// Opens a fresh configuration only to read InstallDir, then starts Configurator.exe from
        /// that folder; nothing on this form is saved or reloaded.
        /// </summary>
        private void buttonScriptSettings_Click(object sender, EventArgs e)
        {
            RoboFTPServer.RSGlobalConfig CRSGlobalConfig = new RoboFTPServer.RSGlobalConfig();
            Process.Start(CRSGlobalConfig.InstallDir + "\\Configurator.exe");
        }
    }
}
