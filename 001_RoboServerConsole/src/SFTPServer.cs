/*
 * A Windows Forms user control that edits, saves and starts or stops the SFTP entry of the server
 * configuration. Each load or save builds a fresh RSGlobalConfig and reads Servers[2]. The two
 * tabs act as separate edit sessions. Change handlers set the GeneralCommit or ServerKeysCommit
 * dirty flag, which shows that tab's Apply and Cancel buttons, and LoadGeneralSettings or
 * LoadSSHSettings will not overwrite the controls while their flag is set. Apply runs the matching
 * Save method, which validates the fields, writes the config and calls Administration.Sync, while
 * Cancel clears the flag and reloads. While the server runs, the settings inputs are disabled and
 * the tray icon shows the active image.
 */
using System;
using System.Windows.Forms;
using RoboFTPServer;
using System.IO;
using System.Net.NetworkInformation;
using RoboLibrary;
using System.ServiceProcess;
using System.Collections.Generic;
using System.Diagnostics;

namespace RoboServerConsole
{
	public class SFTPServer : UserControl
	{
		/// <summary>
		/// Maps each listen address string to the combo box item that shows it. It is rebuilt by
		/// every LoadGeneralSettings call and lets a stored BindAddress be matched back to an item.
		/// </summary>
		private Dictionary<string, MyComboBoxItem> DictionaryInterfaces;
		/// <summary>
		/// Tray icon passed in by the caller; this control only swaps its image through
		/// IsAnyServerActive.
		/// </summary>
		private NotifyIcon notifyIconTaskBar;

		/// <summary>
		/// Set while the tab change handler moves the selection back to the tab with unsaved edits.
		/// The SelectedIndexChanged event raised by that move sees the flag, clears it and returns
		/// without prompting or loading.
		/// </summary>
		private bool bReverting = false;
		/// <summary>
		/// Backing fields of GeneralCommit and ServerKeysCommit. The Apply and Cancel handlers
		/// write these fields directly so a following Load call is not blocked, then set the
		/// property to update the buttons.
		/// </summary>
		private bool bGeneralCommit = false;
		private bool bServerKeysCommit = false;

        #region Windows Forms Components

        private System.ComponentModel.IContainer components;
		private OpenFileDialog openFileDialogLogonMessageFile;
		private OpenFileDialog openFileDialogLogoffMessageFile;
		private FolderBrowserDialog folderBrowserDialogRootFolder;
		private System.Windows.Forms.TabControl tabControlSFTPServer;
		private System.Windows.Forms.TabPage tabPageGeneralSettings;
		private System.Windows.Forms.TabPage tabPageServerKeys;
		private Button buttonRootFolder;
		private Button buttonLogoffMessageFile;
		private Button buttonLogonMessageFile;
		private Button buttonStartSFTP;
		private TextBox textBoxRootFolder;
		private TextBox textBoxLogoffMessageFile;
		private TextBox textBoxLogonMessageFile;
		private TextBox textBoxIdleTimeout;
		private TextBox textBoxMaxUserConnections;
		private TextBox textBoxMaxConnections;
		private TextBox textBoxPort;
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
		private System.Windows.Forms.Label labelPort;
		private System.Windows.Forms.Label labelListenAddress;
		private System.Windows.Forms.Label labelSFTPServer;
		private Button buttonDSAKeyPathName;
		private Button buttonRSAKeyPathName;
		private TextBox textBoxDSAKeyPathName;
		private System.Windows.Forms.Label labelDSAKeyPathName;
		private System.Windows.Forms.Label labelDSAKey;
		private TextBox textBoxRSAKeyPathName;
		private System.Windows.Forms.Label labelRSAKeyPathName;
		private System.Windows.Forms.Label labelRSAKey;
		private Button buttonCreateDSAKey;
		private Button buttonCreateRSAKey;
		private RadioButton radioButtonBothTypes;
		private RadioButton radioButtonDSAKey;
		private RadioButton radioButtonRSAKey;
		private System.Windows.Forms.Label labelSFTPServerKeyType;
		private System.Windows.Forms.Label labelServerKeys;
		private OpenFileDialog openFileDialogRSAKeyPathName;
		private OpenFileDialog openFileDialogDSAKeyPathName;
		private Button buttonGeneralSettingsCancel;
		private Button buttonGeneralSettingsOK;
		private Button buttonServerKeysCancel;
		private Button buttonServerKeysOK;
        private System.Windows.Forms.Label labelCurrentDSAKey;
        private System.Windows.Forms.Label labelCurrentRSAKey;
        private ToolTip toolTip1;
        private CheckBox checkBoxSecurity;

        #endregion

        #region Properties

        /// <summary>
        /// Write-only: true shows the active tray image and false the standby image; callers decide
        /// when no server is running.
        /// </summary>
        public bool IsAnyServerActive
        {
            set
            {
                if (value)
                {
                    notifyIconTaskBar.Icon = Properties.Resources.active;
                }
                else
                {
                    notifyIconTaskBar.Icon = Properties.Resources.standby;
                }
            }
        }

        /// <summary>
        /// Write-only. True relabels the start button to stop and disables the general and key
        /// inputs, so a running server's settings cannot be edited. False relabels it and
        /// re-enables them, with EnableSSHSettings re-applying the rules of the checked key type.
        /// </summary>
        public bool IsSFTPServerActive
		{
			set 
			{ 
				if (value)
				{
					buttonStartSFTP.Text = "Stop SFTP";
					DisableGeneralSettings();
					DisableSSHSettings();
				}
				else
				{
					buttonStartSFTP.Text = "Start SFTP";
					EnableGeneralSettings();
					EnableSSHSettings();
				}
			}
		}

		/// <summary>
		/// Write-only switch for the SFTP entry. Each set reads the config anew, changes RunServer,
		/// starts or stops the server and saves, in that order, before updating the icon and
		/// controls. An exception skips the remaining steps, so the controls keep their earlier
		/// state.
		/// </summary>
		public bool RunServer
		{
			set 
			{
				try
				{
                    RSGlobalConfig config =
                        new RSGlobalConfig();
                    // Index 2 of Servers is the entry this whole control reads and writes.
                    RSServerConfig sftpConfig = config.Servers[2];

					if (value)
					{
						sftpConfig.RunServer = true;
						// SaveConfig runs only after StartServer returns, so if the start throws,
						// the RunServer value set above is not written.
						sftpConfig.StartServer();
						sftpConfig.SaveConfig();
                        IsAnyServerActive = true;
						IsSFTPServerActive = true;
						
					}
					else
					{
                        sftpConfig.RunServer = false;
                        sftpConfig.StopServer();
                        sftpConfig.SaveConfig();

                        // Stopping SFTP shows the standby icon only when the entry at Servers[1]
                        // is also not marked to run.
                        if (!config.Servers[1].RunServer)
                        {
                            IsAnyServerActive = false;
                        }
                        IsSFTPServerActive = false;
					}
				} 
				catch(Exception e)
				{
                    // When a start failed and both key path boxes are empty, the message adds that
                    // a key is needed.
                    if (value && textBoxRSAKeyPathName.Text == "" && textBoxDSAKeyPathName.Text == "")
                    {
                        Program.HandleException(e, this,
                        "Problem stopping/starting server.\n\n" +
                        "A valid RSA or DSA key is requird.");
                    }
                    else
                    {
                        Program.HandleException(e, this, "Problem stopping/starting server.");
                    }
				}
			}
		}

		/// <summary>
		/// Marks the general tab as edited. It shows Apply and Cancel and disables the start
		/// button, so the server cannot be started with unsaved general settings.
		/// </summary>
		public bool GeneralCommit
		{
			get { return bGeneralCommit; }
			set { 
				bGeneralCommit = value;
				buttonGeneralSettingsOK.Visible = value;
				buttonGeneralSettingsCancel.Visible = value;
				buttonStartSFTP.Enabled = !value;
			}
		}

		/// <summary>
		/// Marks the keys tab as edited; it shows Apply and Cancel but leaves the start button as
		/// it is.
		/// </summary>
		public bool ServerKeysCommit
		{
			get { return bServerKeysCommit;	}
			set { 
				bServerKeysCommit = value;
				buttonServerKeysOK.Visible = value;
				buttonServerKeysCancel.Visible = value;
			}
		}

		private string sRootFolder = "";
	
		#endregion

		#region Construction / Destruction

		/// <summary>
		/// InitializeComponent must run first because it builds every control that the handlers and
		/// properties touch.
		/// </summary>
		public SFTPServer(NotifyIcon mynotifyIcon)
		{
			InitializeComponent();
			notifyIconTaskBar = mynotifyIcon;
		}

		private void SFTPServer_Load(object sender, EventArgs e)
		{
            // The browse buttons beside the logon and logoff boxes are hidden on load, so those
            // boxes can only be typed into.
            buttonLogonMessageFile.Visible = false;
            buttonLogoffMessageFile.Visible = false;
        }

		# endregion

		# region Event handlers

		/// <summary>
		/// Runs after the selection has moved. Moving to tab 0 with unsaved key changes, or to tab
		/// 1 with unsaved general changes, switches back to the edited tab and offers to save.
		/// Otherwise the newly shown tab is reloaded from the config. Answering No keeps the edits,
		/// and the user stays on the edited tab.
		/// </summary>
		private void tabControlSFTPServer_SelectedIndexChanged(object sender, EventArgs e)
		{
			// This is the second event, raised by the switch-back below; it is swallowed.
			if (bReverting)
			{
				bReverting = false;
				return;
			}
			if (tabControlSFTPServer.SelectedIndex == 0)
			{
				if (bServerKeysCommit)
				{
					// The flag must be set before SelectedIndex changes, because that assignment
					// raises this event again before the next line runs.
					bReverting = true;
					tabControlSFTPServer.SelectedIndex = 1;
					bReverting = false;
					DialogResult dlgResult = 
						MessageBoxEx.Show(
						this, 
						"Operation cancelled because changes were not saved.\n\n" +
						"OK to save now?", "SFTP Server Keys", 
						MessageBoxButtons.YesNo, 
						MessageBoxIcon.Exclamation);

					if (dlgResult == DialogResult.Yes)
					{
						SaveSSHSettings();
						ServerKeysCommit = false;
					}
				}
				else
				{
					// Each time the general tab is shown without pending key edits, it is
					// refreshed from the stored config.
					LoadGeneralSettings();
				}
			}
			else
			{
				if (bGeneralCommit)
				{
					bReverting = true;
					tabControlSFTPServer.SelectedIndex = 0;
					bReverting = false;
					DialogResult dlgResult = 
						MessageBoxEx.Show(
						this, 
						"Operation cancelled because changes were not saved.\n\n" +
						"OK to save now?", "SFTP General Settings", 
						MessageBoxButtons.YesNo, 
						MessageBoxIcon.Exclamation);

					if (dlgResult == DialogResult.Yes)
					{
						SaveGeneralSettings();
						GeneralCommit = false;
					}
				}
				else
				{
					LoadSSHSettings();
				}
			}
		}

		/// <summary>
		/// The chosen path is copied into the box only when the user presses OK; the box's
		/// TextChanged handler then marks the tab as edited.
		/// </summary>
		private void buttonLogonMessageFile_Click(object sender, EventArgs e)
		{
			DialogResult dlgResult = openFileDialogLogonMessageFile.ShowDialog();

			if (dlgResult == DialogResult.OK)
			{
				textBoxLogonMessageFile.Text = openFileDialogLogonMessageFile.FileName;
			}
		}

		private void buttonLogoffMessageFile_Click(object sender, EventArgs e)
		{
			DialogResult dlgResult = openFileDialogLogoffMessageFile.ShowDialog();

			if (dlgResult == DialogResult.OK)
			{
				textBoxLogoffMessageFile.Text = openFileDialogLogoffMessageFile.FileName;
			}	
		}

		/// <summary>
		/// Opens the browser at the current folder when that folder exists. A path error is
		/// ignored, and the browser then opens at its previous selection.
		/// </summary>
		private void buttonRootFolder_Click(object sender, EventArgs e)
		{
            try
            {
                if (Directory.Exists(textBoxRootFolder.Text))
                    folderBrowserDialogRootFolder.SelectedPath = Path.GetFullPath(textBoxRootFolder.Text).ToString();
            }
            catch { }

			DialogResult dlgResult = folderBrowserDialogRootFolder.ShowDialog();

			if (dlgResult == DialogResult.OK)
			{
				textBoxRootFolder.Text = folderBrowserDialogRootFolder.SelectedPath;				
			}
		}

		/// <summary>
		/// Opens the RSA key picker at the folder of the current key file, or at the install folder
		/// when the box names no existing file. Errors while choosing the folder are ignored. The
		/// label then shows the file name without its extension.
		/// </summary>
		private void buttonRSAKeyPathName_Click(object sender, EventArgs e)
		{
			try
			{
                if (File.Exists(textBoxRSAKeyPathName.Text))
				{
                    openFileDialogRSAKeyPathName.InitialDirectory = Path.GetDirectoryName(textBoxRSAKeyPathName.Text);
				}
				else
				{
					RSGlobalConfig config = new RSGlobalConfig();
					RSServerConfig sftpConfig = config.Servers[2];
					openFileDialogRSAKeyPathName.InitialDirectory = config.InstallDir;
				}
			}
			catch 
			{
			}
			
			DialogResult dlgResult = openFileDialogRSAKeyPathName.ShowDialog();

			if (dlgResult == DialogResult.OK)
			{
				textBoxRSAKeyPathName.Text = openFileDialogRSAKeyPathName.FileName;				
			}

            // This runs even when the dialog was cancelled, so the label also follows a typed
            // path. For example, C:\keys\server.rsa gives Name server.rsa and Extension .rsa, so
            // Remove(10 - 4) leaves server; a name without an extension is kept whole. If FileInfo
            // throws, for example on an empty box, the exception is caught and the label stays
            // unchanged.
            try
            {
                FileInfo rsa = new FileInfo(textBoxRSAKeyPathName.Text);
                string ext = rsa.Extension;
                string name = rsa.Name;
                name = name.Remove(name.Length - ext.Length);
                labelCurrentRSAKey.Text = name;
            }
            catch
            { }
		}

		/// <summary>
		/// Follows the same steps as the RSA picker, using the DSA box, dialog and label.
		/// </summary>
		private void buttonDSAKeyPathName_Click(object sender, EventArgs e)
		{
			try
			{
                if (File.Exists(textBoxDSAKeyPathName.Text))
                    openFileDialogDSAKeyPathName.InitialDirectory = Path.GetDirectoryName(textBoxDSAKeyPathName.Text);
				else
				{
					RSGlobalConfig config = new RSGlobalConfig();
					RSServerConfig sftpConfig = config.Servers[2];
					openFileDialogDSAKeyPathName.InitialDirectory = config.InstallDir;
				}
			}
			catch 
			{
			}

			DialogResult dlgResult = openFileDialogDSAKeyPathName.ShowDialog();

			if (dlgResult == DialogResult.OK)
			{
				textBoxDSAKeyPathName.Text = openFileDialogDSAKeyPathName.FileName;				
			}

            try
            {
                FileInfo dsa = new FileInfo(textBoxDSAKeyPathName.Text);
                string ext = dsa.Extension;
                string name = dsa.Name;
                name = name.Remove(name.Length - ext.Length);
                labelCurrentDSAKey.Text = name;
            }
            catch 
            { }
		}

		/// <summary>
		/// CheckedChanged fires both for the button being checked and for the one losing its check.
		/// Only the checked case changes which key controls are enabled, but both cases mark the
		/// keys tab as edited. The same events fire when LoadSSHSettings sets a radio button, which
		/// is why that method clears the flag at its end.
		/// </summary>
		private void radioButtonRSAKey_CheckedChanged(object sender, EventArgs e)
		{
			if (radioButtonRSAKey.Checked)
			{
				buttonCreateRSAKey.Enabled = true;
				buttonCreateDSAKey.Enabled = false;
				labelRSAKey.Enabled = true;
                labelCurrentRSAKey.Enabled = true;
				labelRSAKeyPathName.Enabled = true;
				textBoxRSAKeyPathName.Enabled = true;
				buttonRSAKeyPathName.Enabled = true;
				labelDSAKey.Enabled = false;
                labelCurrentDSAKey.Enabled = false;
                labelDSAKeyPathName.Enabled = false;
				textBoxDSAKeyPathName.Enabled = false;
				buttonDSAKeyPathName.Enabled = false;
			}

			ServerKeysCommit = true;
		}

		/// <summary>
		/// DSA only: enables the DSA key controls and disables the RSA ones.
		/// </summary>
		private void radioButtonDSAKey_CheckedChanged(object sender, EventArgs e)
		{
			if (radioButtonDSAKey.Checked)
			{
				buttonCreateRSAKey.Enabled = false;
				buttonCreateDSAKey.Enabled = true;
				labelRSAKey.Enabled = false;
                labelCurrentRSAKey.Enabled = false;
                labelRSAKeyPathName.Enabled = false;
				textBoxRSAKeyPathName.Enabled = false;
				buttonRSAKeyPathName.Enabled = false;
				labelDSAKey.Enabled = true;
                labelCurrentDSAKey.Enabled = true;
               	labelDSAKeyPathName.Enabled = true;
				textBoxDSAKeyPathName.Enabled = true;
				buttonDSAKeyPathName.Enabled = true;
			}

			ServerKeysCommit = true;
		}

		/// <summary>
		/// Both types: enables the create buttons, labels, boxes and pickers for both keys.
		/// </summary>
		private void radioButtonBothTypes_CheckedChanged(object sender, EventArgs e)
		{
			if (radioButtonBothTypes.Checked)
			{
				buttonCreateRSAKey.Enabled = true;
                buttonCreateDSAKey.Enabled = true;
				labelRSAKey.Enabled = true;
                labelCurrentRSAKey.Enabled = true;
				labelRSAKeyPathName.Enabled = true;
				textBoxRSAKeyPathName.Enabled = true;
				buttonRSAKeyPathName.Enabled = true;
				labelDSAKey.Enabled = true;
                labelCurrentDSAKey.Enabled = true;
				labelDSAKeyPathName.Enabled = true;
				textBoxDSAKeyPathName.Enabled = true;
				buttonDSAKeyPathName.Enabled = true;
			}

			ServerKeysCommit = true;
		}

		/// <summary>
		/// Every field change on the general tab marks it as edited, including changes made while
		/// LoadGeneralSettings fills the fields; that method resets the flag once it has finished.
		/// </summary>
		private void comboBoxListenAddress_SelectedIndexChanged(object sender, EventArgs e)
		{
			GeneralCommit = true;
		}

		/// <summary>
		/// Key path edits, whether typed, picked or loaded, mark the keys tab as edited.
		/// </summary>
		private void textBoxRSAKeyPathName_TextChanged(object sender, EventArgs e)
		{
			ServerKeysCommit = true;
		}

		private void textBoxDSAKeyPathName_TextChanged(object sender, EventArgs e)
		{
			ServerKeysCommit = true;
		}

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

		private void checkBoxFIPSMode_CheckedChanged(object sender, EventArgs e)
		{
			GeneralCommit = true;
		}

		/// <summary>
		/// The field is cleared first, and afterwards the property is set to hide Apply and Cancel
		/// and re-enable start. CancelExiting, which the Validating handlers set while edits are
		/// pending, is then reset.
		/// </summary>
		private void buttonGeneralSettingsOK_Click(object sender, EventArgs e)
		{
			bGeneralCommit = false;
			SaveGeneralSettings();
			GeneralCommit = false;
			Program.MainForm.CancelExiting = false;
		}

		/// <summary>
		/// The field is cleared before LoadGeneralSettings because that method does nothing while
		/// GeneralCommit is true. The reload then replaces the edits with the stored config.
		/// </summary>
		private void buttonGeneralSettingsCancel_Click(object sender, EventArgs e)
		{
			bGeneralCommit = false;
			LoadGeneralSettings();
			GeneralCommit = false;
			Program.MainForm.CancelExiting = false;
		}

		/// <summary>
		/// Uses the same sequence as the general Apply handler, for the keys tab.
		/// </summary>
		private void buttonServerKeysOK_Click(object sender, EventArgs e)
		{
			bServerKeysCommit = false;
			SaveSSHSettings();
			ServerKeysCommit = false;
			Program.MainForm.CancelExiting = false;
		}

		/// <summary>
		/// Uses the same sequence as the general Cancel handler: the field is cleared so
		/// LoadSSHSettings is not skipped.
		/// </summary>
		private void buttonServerKeysCancel_Click(object sender, EventArgs e)
		{
			bServerKeysCommit = false;
			LoadSSHSettings();
			ServerKeysCommit = false;
			Program.MainForm.CancelExiting = false;
		}

		/// <summary>
		/// With pending edits, this asks whether to save, then cancels validation whichever answer
		/// is given, so focus stays on the page, and sets Program.MainForm.CancelExiting. With no
		/// pending edits it clears CancelExiting.
		/// </summary>
		private void tabPageGeneralSettings_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (GeneralCommit)
			{
				DialogResult dlgResult = 
					MessageBoxEx.Show(
					this, 
					"Operation cancelled because changes were not saved.\n\n" +
					"OK to save now?", "SFTP General Settings", 
					MessageBoxButtons.YesNo, 
					MessageBoxIcon.Exclamation);

				if (dlgResult == DialogResult.Yes)
				{
					SaveGeneralSettings();
					GeneralCommit = false;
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
		/// Applies the same rule as the general page Validating handler, for the keys tab.
		/// </summary>
		private void tabPageServerKeys_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (ServerKeysCommit)
			{
				DialogResult dlgResult =
					MessageBoxEx.Show(
					this,
					"Operation cancelled because changes were not saved.\n\n" +
					"OK to save now?", "SFTP Server Keys",
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Exclamation);

				if (dlgResult == DialogResult.Yes)
				{
					SaveSSHSettings();
					ServerKeysCommit = false;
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
		/// CreateServerKey(true) is opened for an RSA key, centred on its parent. On OK, its
		/// CertificateFile path fills the RSA box and the label gets the file name without
		/// extension, as in the picker handler.
		/// </summary>
		private void buttonCreateRSAKey_Click(object sender, EventArgs e)
		{
			DialogResult dlgResult;
			string sCertificateFile;
            string ext;
			string name;

            CreateServerKey csk = new CreateServerKey(true);
            csk.StartPosition = FormStartPosition.CenterParent;
			dlgResult = csk.ShowDialog();

			if (dlgResult == DialogResult.OK)
			{
				sCertificateFile = csk.CertificateFile;
				textBoxRSAKeyPathName.Text = sCertificateFile;
				FileInfo rsa = new FileInfo(textBoxRSAKeyPathName.Text);
				ext = rsa.Extension;
				name = rsa.Name;
				name = name.Remove(name.Length - ext.Length);
				labelCurrentRSAKey.Text = name;
			
				ServerKeysCommit = true;
			}
		}

		/// <summary>
		/// Does the same as RSA key creation, using CreateServerKey(false) for a DSA key.
		/// </summary>
		private void buttonCreateDSAKey_Click(object sender, EventArgs e)
		{
			DialogResult dlgResult;
			string sCertificateFile;
            string ext;
			string name;

            CreateServerKey csk = new CreateServerKey(false);
            csk.StartPosition = FormStartPosition.CenterParent;
			dlgResult = csk.ShowDialog();

			if (dlgResult == DialogResult.OK)
			{
				sCertificateFile = csk.CertificateFile;
				textBoxDSAKeyPathName.Text = sCertificateFile;
				FileInfo dsa = new FileInfo(textBoxDSAKeyPathName.Text);
				ext = dsa.Extension;
				name = dsa.Name;
				name = name.Remove(name.Length - ext.Length);
				labelCurrentDSAKey.Text = name;
			
				ServerKeysCommit = true;
			}
		}

		/// <summary>
		/// Toggles the server from the stored RunServer value, not from the button text. Stopping
		/// needs no license check. Starting goes through RunServer only when config.IsLicensed is
		/// true and LicenseUtils reports the RoboServerService product as licensed; otherwise an
		/// error box names a product in brackets.
		/// </summary>
		private void buttonStartSFTP_Click(object sender, EventArgs e)
		{
			try 
			{
                RSGlobalConfig config = new RSGlobalConfig();
                RSServerConfig sftpConfig = config.Servers[2];

				if (sftpConfig.RunServer)
				{
					RunServer = false;
				}
				else
				{
                    if (config.IsLicensed)
                    {
                        if (LicenseUtils.IsLicensed((int)LicenseUtils.Product.RoboServerService))
                        {
                            RunServer = true;
                        }
                        else if (!config.IsLicensed)
                        { 
                            MessageBoxEx.Show(
						this,
						"Cannot start SFTP server.  Product is not licensed.  [RoboServerService + RoboFTPDLL]",
						"Robo-FTP Server Console",
						MessageBoxButtons.OK,
						MessageBoxIcon.Error);
                        }
                        else
                        {
                            MessageBoxEx.Show(
						this,
						"Cannot start SFTP server.  Product is not licensed.  [RoboFTPDLL]",
						"Robo-FTP Server Console",
						MessageBoxButtons.OK,
						MessageBoxIcon.Error);
                        }
                    }
                    else if(LicenseUtils.IsLicensed((int) LicenseUtils.Product.RoboServerService))
                    {
                        MessageBoxEx.Show(
						this,
						"Cannot start SFTP server.  Product is not licensed.  [RoboServerService]",
						"Robo-FTP Server Console",
						MessageBoxButtons.OK,
						MessageBoxIcon.Error);
                    }
                    else
                    {
                        MessageBoxEx.Show(
						this,
						"Cannot start SFTP server.  Product is not licensed.  [RoboServerService + RoboFTPDLL]",
						"Robo-FTP Server Console",
						MessageBoxButtons.OK,
						MessageBoxIcon.Error);
                    }
				}				
			} 
			catch(Exception err)
			{
				Program.HandleException(err, this, "Unable to start SFTP server.");
			}
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Fills the keys tab from the stored config unless ServerKeysCommit is set. The radio
		/// button follows which paths are stored: both non-empty selects Both Types, one selects
		/// that type, and none falls back to RSA. An empty path leaves its label unchanged and
		/// points its picker at the install folder.
		/// </summary>
		public void LoadSSHSettings()
		{
			if (!ServerKeysCommit)
			{
                try
				{		
                    FileInfo file;
                    string ext;
                    string name;

					RSGlobalConfig config = new RSGlobalConfig();
					RSServerConfig sftpConfig = config.Servers[2];

					textBoxRSAKeyPathName.Text = sftpConfig.RSAKeyPath;
                    // This is set before the radio buttons. Checking it fires
                    // checkBoxSecurity_CheckedChanged, which checks RSA and disables the other two
                    // choices, and the radio selection below still runs afterwards.
                    checkBoxSecurity.Checked = sftpConfig.SecurityLevel > 0;
					if (textBoxRSAKeyPathName.Text == "")
					{
						openFileDialogRSAKeyPathName.InitialDirectory = config.InstallDir;
					}
					else
					{
                        file = new FileInfo(textBoxRSAKeyPathName.Text);
						ext = file.Extension;
						name = file.Name;
						name = name.Remove(name.Length - ext.Length);
						labelCurrentRSAKey.Text = name;
					}

					textBoxDSAKeyPathName.Text = sftpConfig.DSAKeyPath;
					if (textBoxDSAKeyPathName.Text == "")
					{
						openFileDialogDSAKeyPathName.InitialDirectory = config.InstallDir;
					}
					else
					{
                        file = new FileInfo(textBoxDSAKeyPathName.Text);
						ext = file.Extension;
						name = file.Name;
						name = name.Remove(name.Length - ext.Length);
						labelCurrentDSAKey.Text = name;
					}

					if (textBoxRSAKeyPathName.Text != "" && textBoxDSAKeyPathName.Text != "")
					{
						radioButtonBothTypes.Checked = true;
					}
					else if (textBoxRSAKeyPathName.Text != "")
					{
						radioButtonRSAKey.Checked = true;
					}
					else if (textBoxDSAKeyPathName.Text != "")
					{
						radioButtonDSAKey.Checked = true;
					}
					else
					{
						radioButtonRSAKey.Checked = true;
					}

					// Filling the boxes and radio buttons above raised TextChanged and
					// CheckedChanged, which set the flag; clearing it here returns the tab to its
					// unedited state.
					ServerKeysCommit = false;
				} 
				catch(Exception err)
				{
					Program.HandleException(err, this, "Unable to load SFTP server keys settings");
				}
			}

		}

		/// <summary>
		/// Rebuilds the listen address list, then fills the general tab from the stored config,
		/// unless GeneralCommit is set. A failure while listing addresses shows a message and
		/// returns before any field is loaded.
		/// </summary>
		public void LoadGeneralSettings()
		{
			if (!GeneralCommit)
			{
			
				DictionaryInterfaces = new Dictionary<string, MyComboBoxItem>();
			
				FileInfo rootFolder;

				try 
				{
					comboBoxListenAddress.Items.Clear();
	
					// The all-interfaces entry is added first, so it is item 0 and is always
					// present as the fallback selection.
					DictionaryInterfaces[ProcessUtils.AnyAddress] = new
						MyComboBoxItem(ProcessUtils.AnyAddress, ProcessUtils.AnyAddress + " (All interfaces)");

					comboBoxListenAddress.Items.Add(
						DictionaryInterfaces[ProcessUtils.AnyAddress]
						);
						
					// With no network available, only the all-interfaces entry is offered.
					if(NetworkInterface.GetIsNetworkAvailable())
					{
						NetworkInterface[] adapters = NetworkInterface.GetAllNetworkInterfaces();

						foreach (NetworkInterface n in adapters)
						{
							foreach (UnicastIPAddressInformation u in n.GetIPProperties().UnicastAddresses)
							{
                                string address = u.Address.ToString();
                                string combinedAdapterNameAndAddress = address + " (" + n.Name + ")";

								DictionaryInterfaces[address] = new
									MyComboBoxItem(address, combinedAdapterNameAndAddress);

								comboBoxListenAddress.Items.Add(
									DictionaryInterfaces[address]
									);
							}
						}
					}
				} 
				catch(Exception err)
				{
					MessageBoxEx.Show(
						this,
						"Unable to load IP addresses.\n\nError: " + err.Message,
						"Robo-FTP Server Console",
						MessageBoxButtons.OK,
						MessageBoxIcon.Error);
					return;
				}
			
				try 
				{
					RSGlobalConfig config = new RSGlobalConfig();
					RSServerConfig sftpConfig = config.Servers[2];

					textBoxPort.Text = sftpConfig.SSHPort.ToString();
					textBoxMaxConnections.Text = sftpConfig.MaxConnections.ToString();
					textBoxMaxUserConnections.Text = sftpConfig.PerUserConnections.ToString();
					textBoxIdleTimeout.Text = sftpConfig.Timeout.ToString();
					
					// A stored address that is empty or not among this machine's addresses falls
					// back to the all-interfaces entry.
					if (sftpConfig.BindAddress != "" && DictionaryInterfaces.ContainsKey(sftpConfig.BindAddress))
					{
						comboBoxListenAddress.SelectedItem = DictionaryInterfaces[sftpConfig.BindAddress];
					}
					else
					{
						comboBoxListenAddress.SelectedItem = DictionaryInterfaces[ProcessUtils.AnyAddress];
					}

					// Both messages are trimmed because SaveGeneralSettings appends CRLF to them;
					// without the trim, every save and reload would add another line break.
					textBoxLogonMessageFile.Text = sftpConfig.Banner.Trim();
					textBoxLogoffMessageFile.Text = sftpConfig.LogoutMsg.Trim();

					// An empty stored root shows a sftproot folder under the install folder as the
					// default. FullName turns either value into an absolute path, and the folder
					// is not created here.
					if (sftpConfig.RootDirectory == "")
					{
						folderBrowserDialogRootFolder.SelectedPath = config.InstallDir;
						rootFolder = new FileInfo(config.InstallDir + @"\sftproot");
						textBoxRootFolder.Text = rootFolder.FullName;
					}
					else
					{
						rootFolder = new FileInfo(sftpConfig.RootDirectory);
						textBoxRootFolder.Text = rootFolder.FullName;
					}
					
					sRootFolder = textBoxRootFolder.Text;

					// Matches the start button text and control enablement to the stored RunServer
					// flag.
					if (sftpConfig.RunServer)
					{
						IsSFTPServerActive = true;
					}
					else
					{
						IsSFTPServerActive = false;
					}
				
					// Filling the fields above raised TextChanged, so the flag is cleared to leave
					// the tab unedited.
					GeneralCommit = false;
				} 
				catch(Exception err)
				{
					Program.HandleException(err, this, "Unable to load SFTP server keys settings");
				}			
			}		
	
		}

		/// <summary>
		/// Validates the keys tab for the checked key type and writes it. Both types needs two
		/// existing files, while RSA or DSA alone needs its own file and blanks the other path in
		/// the config. Each failed check shows an error and returns before anything is saved,
		/// leaving ServerKeysCommit set. The security box maps to SecurityLevel 1 or 0.
		/// </summary>
		private void SaveSSHSettings()
		{
			try 
			{				
				RSGlobalConfig config = new RSGlobalConfig();
				RSServerConfig sftpConfig = config.Servers[2];

				if (radioButtonBothTypes.Checked)
				{
					if (textBoxRSAKeyPathName.Text == "" || textBoxDSAKeyPathName.Text == "")
					{
						MessageBoxEx.Show(
							this,
							"Must enter key path names.",
							"Server Keys",
							MessageBoxButtons.OK,
							MessageBoxIcon.Error);
						return;
					}
					if (!File.Exists(textBoxRSAKeyPathName.Text))
					{
						MessageBoxEx.Show(
							this,
							"RSA key path name does not exist.",
							"Server Keys",
							MessageBoxButtons.OK,
							MessageBoxIcon.Error);
						return;
					}
					if (!File.Exists(textBoxDSAKeyPathName.Text))
					{
						MessageBoxEx.Show(
							this,
							"DSA key path name does not exist.",
							"Server Keys",
							MessageBoxButtons.OK,
							MessageBoxIcon.Error);
						return;
					}
					sftpConfig.RSAKeyPath = textBoxRSAKeyPathName.Text;
					sftpConfig.DSAKeyPath = textBoxDSAKeyPathName.Text;
				}
				else if (radioButtonRSAKey.Checked)
				{
					if (textBoxRSAKeyPathName.Text == "")
					{
						MessageBoxEx.Show(
							this,
							"Must enter RSA key path name.",
							"Server Keys",
							MessageBoxButtons.OK,
							MessageBoxIcon.Error);
						return;
					}
					if (!File.Exists(textBoxRSAKeyPathName.Text))
					{
						MessageBoxEx.Show(
							this,
							"RSA key path name does not exist.",
							"Server Keys",
							MessageBoxButtons.OK,
							MessageBoxIcon.Error);
						return;
					}
					sftpConfig.RSAKeyPath = textBoxRSAKeyPathName.Text;
					sftpConfig.DSAKeyPath = "";
				}

				// This is a separate if rather than an else-if; the radio buttons exclude each
				// other, so at most one of these branches runs.
				if (radioButtonDSAKey.Checked)
				{
					if (textBoxDSAKeyPathName.Text == "")
					{
						MessageBoxEx.Show(
							this,
							"Must enter DSA key path name.",
							"Server Keys",
							MessageBoxButtons.OK,
							MessageBoxIcon.Error);
						return;
					}
					if (!File.Exists(textBoxDSAKeyPathName.Text))
					{
						MessageBoxEx.Show(
							this,
							"DSA key path name does not exist.",
							"Server Keys",
							MessageBoxButtons.OK,
							MessageBoxIcon.Error);
						return;
					}
					sftpConfig.DSAKeyPath = textBoxDSAKeyPathName.Text;
					sftpConfig.RSAKeyPath = "";
				}

			    if( checkBoxSecurity.Checked )
			    {
			        sftpConfig.SecurityLevel = 1;
			    } else
			    {
			        sftpConfig.SecurityLevel = 0;
			    }

				// SaveConfig writes the entry before Administration.Sync runs, and the flag is
				// cleared only when both succeed.
				sftpConfig.SaveConfig();
                Administration.Sync();
				ServerKeysCommit = false;

			}
			catch(Exception err)
			{
				Program.HandleException(err, this, "Unable to save SSH settings.");
			}
		}

		/// <summary>
		/// Validates and writes the general tab. The port must parse as an integer and must not be
		/// held by another process. The other numeric boxes are only checked for being non-empty,
		/// so text that is not a number fails in Convert.ToInt32 and is reported by the final
		/// catch. A failed check returns without saving.
		/// </summary>
		private void SaveGeneralSettings()
		{
			textBoxPort.Text = textBoxPort.Text.Trim();
			try 
			{
				// For example, " 2222 " was trimmed to 2222. Text such as abc throws here, and the
				// catch blanks the box so the empty-port error below is shown.
				int port = Convert.ToInt32(textBoxPort.Text);
				// PortInUse yields the id of the process using this address and port, with 0
				// meaning none; that id is looked up to name the process in the warning.
				int pid = Program.MainForm.PortInUse(((MyComboBoxItem)comboBoxListenAddress.SelectedItem).Value, port);
				if (pid != 0) 
				{
					MessageBoxEx.Show(this, "SFTP Port " + textBoxPort.Text + " is currently in use by " + Process.GetProcessById(pid).ProcessName + "\r\nAs a result, SFTP access will be disabled until the port is changed or the other process releases the port.", "Robo-FTP Server Console", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					// After the warning, the box is blanked so the empty check below stops the
					// save.
					textBoxPort.Text = "";
				}
			} 
			catch 
			{
				textBoxPort.Text = "";
			}	

			if (textBoxPort.Text == "")
			{
				MessageBoxEx.Show(
					this,
					"Must enter a valid SFTP server port.",
					"General Settings",
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
				return;
			}

            if (textBoxMaxConnections.Text == "")
            {
                MessageBoxEx.Show(
                    this,
                    "Must enter maximum connections allowed.",
                    "General Settings",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return;
            }

            if (textBoxMaxUserConnections.Text == "")
            {
                MessageBoxEx.Show(
                    this,
                    "Must enter maximum user connections allowed.",
                    "General Settings",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return;
            }

            if (textBoxIdleTimeout.Text == "")
            {
                MessageBoxEx.Show(
                    this,
                    "Must enter SFTP server idle time-out.",
                    "General Settings",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return;
            }

			if (textBoxRootFolder.Text == "")
			{
				MessageBoxEx.Show(
					this,
					"Must enter SFTP server root folder.",
					"General Settings",
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
				return;
			}
			// A missing root folder can be created on request. If creation fails, the error is
			// shown but the save continues with the typed path; answering No cancels the save.
			if (!Directory.Exists(textBoxRootFolder.Text))
			{
				DialogResult dlgResult = MessageBoxEx.Show(
					this,
					"Root folder specified does not exist.  Do you want to create it?",
					"General Settings",
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Question);
				if (dlgResult == DialogResult.Yes)
				{
					try 
					{
						FileInfo fi = new FileInfo(textBoxRootFolder.Text);
						Directory.CreateDirectory(textBoxRootFolder.Text);
						// FullName turns the stored text into an absolute path.
						textBoxRootFolder.Text = fi.FullName;
					} 
					catch (Exception err)
					{
						MessageBoxEx.Show(
							this,
							"Unable to create new directory: " + err.Message,
							"General Settings",
							MessageBoxButtons.OK,
							MessageBoxIcon.Error);
					}
				}
				else
				{
					return;
				}
			}

			try 
			{
				RSGlobalConfig config = new RSGlobalConfig();
				RSServerConfig sftpConfig = config.Servers[2];

				sftpConfig.BindAddress = ((MyComboBoxItem)comboBoxListenAddress.SelectedItem).Value;
				// Only the SSH port is kept for this entry; its FTP, HTTP, HTTPS and implicit
				// ports are set to 0.
				sftpConfig.FTPPort = 0;
				sftpConfig.HTTPPort = 0;
				sftpConfig.HTTPSPort = 0;
				sftpConfig.ImplicitPort = 0;
				sftpConfig.SSHPort = Convert.ToInt32(textBoxPort.Text);
				sftpConfig.MaxConnections = Convert.ToInt32(textBoxMaxConnections.Text);
				sftpConfig.PerUserConnections = Convert.ToInt32(textBoxMaxUserConnections.Text);
				sftpConfig.Timeout = Convert.ToInt32(textBoxIdleTimeout.Text);
				// A CRLF is appended to both messages, and LoadGeneralSettings trims it off again.
				sftpConfig.Banner = textBoxLogonMessageFile.Text + "\r\n";
				sftpConfig.LogoutMsg = textBoxLogoffMessageFile.Text + "\r\n";
				sftpConfig.RootDirectory = textBoxRootFolder.Text;

				sftpConfig.SaveConfig();
                Administration.Sync();
				GeneralCommit = false;
			}
			catch(Exception err)
			{
				Program.HandleException(err, this, "Unable to save SSH settings.");
			}
		}

		/// <summary>
		/// Disables every general tab input while the server runs; the Apply, Cancel and start
		/// buttons keep their state.
		/// </summary>
		private void DisableGeneralSettings()
		{
			labelListenAddress.Enabled = false;
			comboBoxListenAddress.Enabled = false;
			labelPort.Enabled = false;
			textBoxPort.Enabled = false;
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
		}

		/// <summary>
		/// Disables every keys tab input, including the security box; Apply and Cancel are
		/// untouched.
		/// </summary>
		private void DisableSSHSettings()
		{
			labelSFTPServerKeyType.Enabled = false;
			radioButtonRSAKey.Enabled = false;
			radioButtonDSAKey.Enabled = false;
			radioButtonBothTypes.Enabled = false;
			buttonCreateRSAKey.Enabled = false;
			buttonCreateDSAKey.Enabled = false;
			labelRSAKey.Enabled = false;
            labelCurrentRSAKey.Enabled = false;
			labelRSAKeyPathName.Enabled = false;
			textBoxRSAKeyPathName.Enabled = false;
			buttonRSAKeyPathName.Enabled = false;
			labelDSAKey.Enabled = false;
            labelCurrentDSAKey.Enabled = false;
			labelDSAKeyPathName.Enabled = false;
			textBoxDSAKeyPathName.Enabled = false;
			buttonDSAKeyPathName.Enabled = false;
            checkBoxSecurity.Enabled = false;
		}

		/// <summary>
		/// Re-enables the general inputs. The logon and logoff browse buttons become enabled but
		/// stay hidden.
		/// </summary>
		private void EnableGeneralSettings()
		{
			labelListenAddress.Enabled = true;
			comboBoxListenAddress.Enabled = true;
			labelPort.Enabled = true;
			textBoxPort.Enabled = true;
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
		}

		/// <summary>
		/// Re-enables the key type choices, then the key controls of whichever radio button is
		/// checked, repeating the rules of the CheckedChanged handlers. The security box is
		/// re-enabled last.
		/// </summary>
		private void EnableSSHSettings()
		{
			labelSFTPServerKeyType.Enabled = true;
			radioButtonRSAKey.Enabled = true;
			radioButtonDSAKey.Enabled = true;
			radioButtonBothTypes.Enabled = true;

			if (radioButtonRSAKey.Checked)
			{
				buttonCreateRSAKey.Enabled = true;
				buttonCreateDSAKey.Enabled = false;
				labelRSAKey.Enabled = true;
                labelCurrentRSAKey.Enabled = true;
                labelRSAKeyPathName.Enabled = true;
				textBoxRSAKeyPathName.Enabled = true;
				buttonRSAKeyPathName.Enabled = true;
				labelDSAKey.Enabled = false;
                labelCurrentDSAKey.Enabled = false;
                labelDSAKeyPathName.Enabled = false;
				textBoxDSAKeyPathName.Enabled = false;
				buttonDSAKeyPathName.Enabled = false;
			}

			if (radioButtonDSAKey.Checked)
			{
				buttonCreateRSAKey.Enabled = false;
				buttonCreateDSAKey.Enabled = true;
				labelRSAKey.Enabled = false;
                labelCurrentRSAKey.Enabled = false;
                labelRSAKeyPathName.Enabled = false;
				textBoxRSAKeyPathName.Enabled = false;
				buttonRSAKeyPathName.Enabled = false;
				labelDSAKey.Enabled = true;
                labelCurrentDSAKey.Enabled = true;
                labelDSAKeyPathName.Enabled = true;
				textBoxDSAKeyPathName.Enabled = true;
				buttonDSAKeyPathName.Enabled = true;
			}
	
			if (radioButtonBothTypes.Checked)
			{
				buttonCreateRSAKey.Enabled = true;
				buttonCreateDSAKey.Enabled = true;
				labelRSAKey.Enabled = true;
                labelCurrentRSAKey.Enabled = true;
                labelRSAKeyPathName.Enabled = true;
				textBoxRSAKeyPathName.Enabled = true;
				buttonRSAKeyPathName.Enabled = true;
				labelDSAKey.Enabled = true;
                labelCurrentDSAKey.Enabled = true;
                labelDSAKeyPathName.Enabled = true;
				textBoxDSAKeyPathName.Enabled = true;
				buttonDSAKeyPathName.Enabled = true;
			}

            checkBoxSecurity.Enabled = true;
		}

		#endregion

		/// <summary>
		/// F5 reloads the visible tab from the config; the Load methods ignore the key while that
		/// tab has unsaved edits.
		/// </summary>
		private void tabControlSFTPServer_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
			if (e.KeyCode == Keys.F5)
			{
				if (tabControlSFTPServer.SelectedIndex == 0)
				{
					LoadGeneralSettings();
				}
				else
				{
					LoadSSHSettings();
				}
			}
		}

        /// <summary>
        /// Gets the bit count from ChooseSSHKey.KeyBits: a 2048-bit key passes and a 1024-bit key
        /// fails.
        /// </summary>
        private bool KeyIsAtLeast2048Bits(string path)
        {
            return ChooseSSHKey.KeyBits(path) >= 2048;
        }

        /// <summary>
        /// AutoCheck is off, so a click does not toggle the box; this handler does it. Turning it
        /// on needs a non-empty RSA path whose key has at least 2048 bits, otherwise a message is
        /// shown and the box stays off. Turning it off is always allowed, and the tab is marked
        /// edited in every case.
        /// </summary>
        private void checkBoxSecurity_Click(object sender, EventArgs e)
        {
            if (!checkBoxSecurity.Checked)
            {
                // The length test comes first, so an empty path never reaches KeyBits.
                if (textBoxRSAKeyPathName.Text.Length == 0 || !KeyIsAtLeast2048Bits(textBoxRSAKeyPathName.Text))
                {
                    MessageBox.Show(this, "You must first create a 2048 bit RSA key", "Robo-FTP Server 3.4");
                }
                else
                {
                    this.checkBoxSecurity.Checked = true;
                }
            }
            else
            {
                this.checkBoxSecurity.Checked = false;
            }
            
            this.ServerKeysCommit = true;

        }

        /// <summary>
        /// While high security is on, RSA is forced and the DSA and Both choices are disabled.
        /// Turning it off enables them again but keeps the current selection.
        /// </summary>
        private void checkBoxSecurity_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxSecurity.Checked)
            {
                radioButtonRSAKey.Checked = true;
                radioButtonDSAKey.Enabled = radioButtonBothTypes.Enabled = false;
            }
            else 
            {
                radioButtonDSAKey.Enabled = radioButtonBothTypes.Enabled = true;
            }
        }

        #region Auto-generated code

        /// <summary>
        /// Dispose method
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose( bool disposing )
		{
			// Disposes the designer container, which owns the tool tip; child controls are
			// disposed by the base class through its Controls collection.
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.openFileDialogLogonMessageFile = new System.Windows.Forms.OpenFileDialog();
            this.openFileDialogLogoffMessageFile = new System.Windows.Forms.OpenFileDialog();
            this.folderBrowserDialogRootFolder = new System.Windows.Forms.FolderBrowserDialog();
            this.tabControlSFTPServer = new System.Windows.Forms.TabControl();
            this.tabPageGeneralSettings = new System.Windows.Forms.TabPage();
            this.buttonGeneralSettingsCancel = new System.Windows.Forms.Button();
            this.buttonGeneralSettingsOK = new System.Windows.Forms.Button();
            this.buttonRootFolder = new System.Windows.Forms.Button();
            this.buttonLogoffMessageFile = new System.Windows.Forms.Button();
            this.buttonLogonMessageFile = new System.Windows.Forms.Button();
            this.buttonStartSFTP = new System.Windows.Forms.Button();
            this.textBoxRootFolder = new System.Windows.Forms.TextBox();
            this.textBoxLogoffMessageFile = new System.Windows.Forms.TextBox();
            this.textBoxLogonMessageFile = new System.Windows.Forms.TextBox();
            this.textBoxIdleTimeout = new System.Windows.Forms.TextBox();
            this.textBoxMaxUserConnections = new System.Windows.Forms.TextBox();
            this.textBoxMaxConnections = new System.Windows.Forms.TextBox();
            this.textBoxPort = new System.Windows.Forms.TextBox();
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
            this.labelPort = new System.Windows.Forms.Label();
            this.labelListenAddress = new System.Windows.Forms.Label();
            this.labelSFTPServer = new System.Windows.Forms.Label();
            this.tabPageServerKeys = new System.Windows.Forms.TabPage();
            this.checkBoxSecurity = new System.Windows.Forms.CheckBox();
            this.labelCurrentDSAKey = new System.Windows.Forms.Label();
            this.labelCurrentRSAKey = new System.Windows.Forms.Label();
            this.buttonServerKeysCancel = new System.Windows.Forms.Button();
            this.buttonServerKeysOK = new System.Windows.Forms.Button();
            this.textBoxDSAKeyPathName = new System.Windows.Forms.TextBox();
            this.labelDSAKeyPathName = new System.Windows.Forms.Label();
            this.labelDSAKey = new System.Windows.Forms.Label();
            this.textBoxRSAKeyPathName = new System.Windows.Forms.TextBox();
            this.labelRSAKeyPathName = new System.Windows.Forms.Label();
            this.labelRSAKey = new System.Windows.Forms.Label();
            this.buttonCreateDSAKey = new System.Windows.Forms.Button();
            this.buttonCreateRSAKey = new System.Windows.Forms.Button();
            this.radioButtonBothTypes = new System.Windows.Forms.RadioButton();
            this.radioButtonDSAKey = new System.Windows.Forms.RadioButton();
            this.radioButtonRSAKey = new System.Windows.Forms.RadioButton();
            this.labelSFTPServerKeyType = new System.Windows.Forms.Label();
            this.labelServerKeys = new System.Windows.Forms.Label();
            this.buttonDSAKeyPathName = new System.Windows.Forms.Button();
            this.buttonRSAKeyPathName = new System.Windows.Forms.Button();
            this.openFileDialogRSAKeyPathName = new System.Windows.Forms.OpenFileDialog();
            this.openFileDialogDSAKeyPathName = new System.Windows.Forms.OpenFileDialog();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tabControlSFTPServer.SuspendLayout();
            this.tabPageGeneralSettings.SuspendLayout();
            this.tabPageServerKeys.SuspendLayout();
            this.SuspendLayout();
            // 
            // openFileDialogLogonMessageFile
            // 
            this.openFileDialogLogonMessageFile.Filter = "Text Files (*.txt)|*.txt|All files (*.*)|*.*";
            this.openFileDialogLogonMessageFile.Title = "Open Logon Message File";
            // 
            // openFileDialogLogoffMessageFile
            // 
            this.openFileDialogLogoffMessageFile.Filter = "Text Files (*.txt)|*.txt|All files (*.*)|*.*";
            this.openFileDialogLogoffMessageFile.Title = "Open Logoff Message File";
            // 
            // folderBrowserDialogRootFolder
            // 
            this.folderBrowserDialogRootFolder.Description = "Select SFTP Root Folder:";
            // 
            // tabControlSFTPServer
            // 
            this.tabControlSFTPServer.CausesValidation = false;
            this.tabControlSFTPServer.Controls.Add(this.tabPageGeneralSettings);
            this.tabControlSFTPServer.Controls.Add(this.tabPageServerKeys);
            this.tabControlSFTPServer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlSFTPServer.Location = new System.Drawing.Point(0, 0);
            this.tabControlSFTPServer.Name = "tabControlSFTPServer";
            this.tabControlSFTPServer.SelectedIndex = 0;
            this.tabControlSFTPServer.Size = new System.Drawing.Size(410, 440);
            this.tabControlSFTPServer.TabIndex = 49;
            this.tabControlSFTPServer.SelectedIndexChanged += new System.EventHandler(this.tabControlSFTPServer_SelectedIndexChanged);
            this.tabControlSFTPServer.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.tabControlSFTPServer_PreviewKeyDown);
            // 
            // tabPageGeneralSettings
            // 
            this.tabPageGeneralSettings.Controls.Add(this.buttonGeneralSettingsCancel);
            this.tabPageGeneralSettings.Controls.Add(this.buttonGeneralSettingsOK);
            this.tabPageGeneralSettings.Controls.Add(this.buttonRootFolder);
            this.tabPageGeneralSettings.Controls.Add(this.buttonLogoffMessageFile);
            this.tabPageGeneralSettings.Controls.Add(this.buttonLogonMessageFile);
            this.tabPageGeneralSettings.Controls.Add(this.buttonStartSFTP);
            this.tabPageGeneralSettings.Controls.Add(this.textBoxRootFolder);
            this.tabPageGeneralSettings.Controls.Add(this.textBoxLogoffMessageFile);
            this.tabPageGeneralSettings.Controls.Add(this.textBoxLogonMessageFile);
            this.tabPageGeneralSettings.Controls.Add(this.textBoxIdleTimeout);
            this.tabPageGeneralSettings.Controls.Add(this.textBoxMaxUserConnections);
            this.tabPageGeneralSettings.Controls.Add(this.textBoxMaxConnections);
            this.tabPageGeneralSettings.Controls.Add(this.textBoxPort);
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
            this.tabPageGeneralSettings.Controls.Add(this.labelPort);
            this.tabPageGeneralSettings.Controls.Add(this.labelListenAddress);
            this.tabPageGeneralSettings.Controls.Add(this.labelSFTPServer);
            this.tabPageGeneralSettings.Location = new System.Drawing.Point(4, 22);
            this.tabPageGeneralSettings.Name = "tabPageGeneralSettings";
            this.tabPageGeneralSettings.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageGeneralSettings.Size = new System.Drawing.Size(402, 414);
            this.tabPageGeneralSettings.TabIndex = 0;
            this.tabPageGeneralSettings.Text = "General Settings";
            this.tabPageGeneralSettings.UseVisualStyleBackColor = true;
            this.tabPageGeneralSettings.Validating += new System.ComponentModel.CancelEventHandler(this.tabPageGeneralSettings_Validating);
            // 
            // buttonGeneralSettingsCancel
            // 
            this.buttonGeneralSettingsCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonGeneralSettingsCancel.Location = new System.Drawing.Point(236, 380);
            this.buttonGeneralSettingsCancel.Name = "buttonGeneralSettingsCancel";
            this.buttonGeneralSettingsCancel.Size = new System.Drawing.Size(90, 27);
            this.buttonGeneralSettingsCancel.TabIndex = 74;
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
            this.buttonGeneralSettingsOK.TabIndex = 73;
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
            this.buttonRootFolder.Location = new System.Drawing.Point(351, 303);
            this.buttonRootFolder.Name = "buttonRootFolder";
            this.buttonRootFolder.Size = new System.Drawing.Size(26, 26);
            this.buttonRootFolder.TabIndex = 71;
            this.buttonRootFolder.UseVisualStyleBackColor = true;
            this.buttonRootFolder.Click += new System.EventHandler(this.buttonRootFolder_Click);
            // 
            // buttonLogoffMessageFile
            // 
            this.buttonLogoffMessageFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonLogoffMessageFile.Image = global::RoboServerConsole.Properties.Resources.openfolderHS;
            this.buttonLogoffMessageFile.Location = new System.Drawing.Point(351, 264);
            this.buttonLogoffMessageFile.Name = "buttonLogoffMessageFile";
            this.buttonLogoffMessageFile.Size = new System.Drawing.Size(26, 26);
            this.buttonLogoffMessageFile.TabIndex = 69;
            this.buttonLogoffMessageFile.UseVisualStyleBackColor = true;
            this.buttonLogoffMessageFile.Click += new System.EventHandler(this.buttonLogoffMessageFile_Click);
            // 
            // buttonLogonMessageFile
            // 
            this.buttonLogonMessageFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonLogonMessageFile.Image = global::RoboServerConsole.Properties.Resources.openfolderHS;
            this.buttonLogonMessageFile.Location = new System.Drawing.Point(351, 177);
            this.buttonLogonMessageFile.Name = "buttonLogonMessageFile";
            this.buttonLogonMessageFile.Size = new System.Drawing.Size(26, 26);
            this.buttonLogonMessageFile.TabIndex = 67;
            this.buttonLogonMessageFile.UseVisualStyleBackColor = true;
            this.buttonLogonMessageFile.Click += new System.EventHandler(this.buttonLogonMessageFile_Click);
            // 
            // buttonStartSFTP
            // 
            this.buttonStartSFTP.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonStartSFTP.Location = new System.Drawing.Point(255, 335);
            this.buttonStartSFTP.Name = "buttonStartSFTP";
            this.buttonStartSFTP.Size = new System.Drawing.Size(90, 27);
            this.buttonStartSFTP.TabIndex = 72;
            this.buttonStartSFTP.Text = "Start SFTP";
            this.buttonStartSFTP.UseVisualStyleBackColor = true;
            this.buttonStartSFTP.Click += new System.EventHandler(this.buttonStartSFTP_Click);
            // 
            // textBoxRootFolder
            // 
            this.textBoxRootFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxRootFolder.Location = new System.Drawing.Point(20, 309);
            this.textBoxRootFolder.Name = "textBoxRootFolder";
            this.textBoxRootFolder.Size = new System.Drawing.Size(325, 20);
            this.textBoxRootFolder.TabIndex = 70;
            this.textBoxRootFolder.TextChanged += new System.EventHandler(this.textBoxRootFolder_TextChanged);
            // 
            // textBoxLogoffMessageFile
            // 
            this.textBoxLogoffMessageFile.AcceptsReturn = true;
            this.textBoxLogoffMessageFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxLogoffMessageFile.Location = new System.Drawing.Point(20, 270);
            this.textBoxLogoffMessageFile.Multiline = true;
            this.textBoxLogoffMessageFile.Name = "textBoxLogoffMessageFile";
            this.textBoxLogoffMessageFile.Size = new System.Drawing.Size(325, 20);
            this.textBoxLogoffMessageFile.TabIndex = 68;
            this.textBoxLogoffMessageFile.TextChanged += new System.EventHandler(this.textBoxLogoffMessageFile_TextChanged);
            // 
            // textBoxLogonMessageFile
            // 
            this.textBoxLogonMessageFile.AcceptsReturn = true;
            this.textBoxLogonMessageFile.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxLogonMessageFile.Location = new System.Drawing.Point(20, 184);
            this.textBoxLogonMessageFile.Multiline = true;
            this.textBoxLogonMessageFile.Name = "textBoxLogonMessageFile";
            this.textBoxLogonMessageFile.Size = new System.Drawing.Size(325, 67);
            this.textBoxLogonMessageFile.TabIndex = 66;
            this.textBoxLogonMessageFile.TextChanged += new System.EventHandler(this.textBoxLogonMessageFile_TextChanged);
            // 
            // textBoxIdleTimeout
            // 
            this.textBoxIdleTimeout.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxIdleTimeout.Location = new System.Drawing.Point(137, 138);
            this.textBoxIdleTimeout.Name = "textBoxIdleTimeout";
            this.textBoxIdleTimeout.Size = new System.Drawing.Size(66, 20);
            this.textBoxIdleTimeout.TabIndex = 65;
            this.textBoxIdleTimeout.TextChanged += new System.EventHandler(this.textBoxIdleTimeout_TextChanged);
            // 
            // textBoxMaxUserConnections
            // 
            this.textBoxMaxUserConnections.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxMaxUserConnections.Location = new System.Drawing.Point(137, 112);
            this.textBoxMaxUserConnections.Name = "textBoxMaxUserConnections";
            this.textBoxMaxUserConnections.Size = new System.Drawing.Size(67, 20);
            this.textBoxMaxUserConnections.TabIndex = 64;
            this.toolTip1.SetToolTip(this.textBoxMaxUserConnections, "Maximum concurrent connections by a single user account");
            this.textBoxMaxUserConnections.TextChanged += new System.EventHandler(this.textBoxMaxUserConnections_TextChanged);
            // 
            // textBoxMaxConnections
            // 
            this.textBoxMaxConnections.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxMaxConnections.Location = new System.Drawing.Point(137, 86);
            this.textBoxMaxConnections.Name = "textBoxMaxConnections";
            this.textBoxMaxConnections.Size = new System.Drawing.Size(67, 20);
            this.textBoxMaxConnections.TabIndex = 63;
            this.toolTip1.SetToolTip(this.textBoxMaxConnections, "Maximum concurrent connections");
            this.textBoxMaxConnections.TextChanged += new System.EventHandler(this.textBoxMaxConnections_TextChanged);
            // 
            // textBoxPort
            // 
            this.textBoxPort.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxPort.Location = new System.Drawing.Point(137, 60);
            this.textBoxPort.Name = "textBoxPort";
            this.textBoxPort.Size = new System.Drawing.Size(67, 20);
            this.textBoxPort.TabIndex = 62;
            this.textBoxPort.TextChanged += new System.EventHandler(this.textBoxPort_TextChanged);
            // 
            // comboBoxListenAddress
            // 
            this.comboBoxListenAddress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxListenAddress.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxListenAddress.FormattingEnabled = true;
            this.comboBoxListenAddress.Location = new System.Drawing.Point(137, 33);
            this.comboBoxListenAddress.Name = "comboBoxListenAddress";
            this.comboBoxListenAddress.Size = new System.Drawing.Size(208, 21);
            this.comboBoxListenAddress.TabIndex = 61;
            this.comboBoxListenAddress.SelectedIndexChanged += new System.EventHandler(this.comboBoxListenAddress_SelectedIndexChanged);
            // 
            // labelIdleTimeoutDesc
            // 
            this.labelIdleTimeoutDesc.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelIdleTimeoutDesc.AutoSize = true;
            this.labelIdleTimeoutDesc.Location = new System.Drawing.Point(219, 141);
            this.labelIdleTimeoutDesc.Name = "labelIdleTimeoutDesc";
            this.labelIdleTimeoutDesc.Size = new System.Drawing.Size(115, 13);
            this.labelIdleTimeoutDesc.TabIndex = 60;
            this.labelIdleTimeoutDesc.Text = "seconds (0 = unlimited)";
            // 
            // labelMaxUserConnDesc
            // 
            this.labelMaxUserConnDesc.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelMaxUserConnDesc.AutoSize = true;
            this.labelMaxUserConnDesc.Location = new System.Drawing.Point(219, 115);
            this.labelMaxUserConnDesc.Name = "labelMaxUserConnDesc";
            this.labelMaxUserConnDesc.Size = new System.Drawing.Size(72, 13);
            this.labelMaxUserConnDesc.TabIndex = 59;
            this.labelMaxUserConnDesc.Text = "(0 = unlimited)";
            // 
            // labelMaxConnDesc
            // 
            this.labelMaxConnDesc.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelMaxConnDesc.AutoSize = true;
            this.labelMaxConnDesc.Location = new System.Drawing.Point(219, 89);
            this.labelMaxConnDesc.Name = "labelMaxConnDesc";
            this.labelMaxConnDesc.Size = new System.Drawing.Size(72, 13);
            this.labelMaxConnDesc.TabIndex = 58;
            this.labelMaxConnDesc.Text = "(0 = unlimited)";
            // 
            // labelRootFolder
            // 
            this.labelRootFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelRootFolder.AutoSize = true;
            this.labelRootFolder.Location = new System.Drawing.Point(17, 292);
            this.labelRootFolder.Name = "labelRootFolder";
            this.labelRootFolder.Size = new System.Drawing.Size(65, 13);
            this.labelRootFolder.TabIndex = 57;
            this.labelRootFolder.Text = "Root Folder:";
            // 
            // labelLogoffMessageFile
            // 
            this.labelLogoffMessageFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelLogoffMessageFile.AutoSize = true;
            this.labelLogoffMessageFile.Location = new System.Drawing.Point(17, 253);
            this.labelLogoffMessageFile.Name = "labelLogoffMessageFile";
            this.labelLogoffMessageFile.Size = new System.Drawing.Size(86, 13);
            this.labelLogoffMessageFile.TabIndex = 56;
            this.labelLogoffMessageFile.Text = "Logoff Message:";
            // 
            // labelLogonMessageFile
            // 
            this.labelLogonMessageFile.AutoSize = true;
            this.labelLogonMessageFile.Location = new System.Drawing.Point(17, 168);
            this.labelLogonMessageFile.Name = "labelLogonMessageFile";
            this.labelLogonMessageFile.Size = new System.Drawing.Size(86, 13);
            this.labelLogonMessageFile.TabIndex = 55;
            this.labelLogonMessageFile.Text = "Logon Message:";
            // 
            // labelIdleTimeout
            // 
            this.labelIdleTimeout.AutoSize = true;
            this.labelIdleTimeout.Location = new System.Drawing.Point(17, 141);
            this.labelIdleTimeout.Name = "labelIdleTimeout";
            this.labelIdleTimeout.Size = new System.Drawing.Size(71, 13);
            this.labelIdleTimeout.TabIndex = 54;
            this.labelIdleTimeout.Text = "Idle Time-out:";
            // 
            // labelMaxUserConnections
            // 
            this.labelMaxUserConnections.AutoSize = true;
            this.labelMaxUserConnections.Location = new System.Drawing.Point(17, 115);
            this.labelMaxUserConnections.Name = "labelMaxUserConnections";
            this.labelMaxUserConnections.Size = new System.Drawing.Size(117, 13);
            this.labelMaxUserConnections.TabIndex = 53;
            this.labelMaxUserConnections.Text = "Max User Connections:";
            // 
            // labelMaxConnections
            // 
            this.labelMaxConnections.AutoSize = true;
            this.labelMaxConnections.Location = new System.Drawing.Point(17, 89);
            this.labelMaxConnections.Name = "labelMaxConnections";
            this.labelMaxConnections.Size = new System.Drawing.Size(92, 13);
            this.labelMaxConnections.TabIndex = 52;
            this.labelMaxConnections.Text = "Max Connections:";
            // 
            // labelPort
            // 
            this.labelPort.AutoSize = true;
            this.labelPort.Location = new System.Drawing.Point(17, 63);
            this.labelPort.Name = "labelPort";
            this.labelPort.Size = new System.Drawing.Size(29, 13);
            this.labelPort.TabIndex = 51;
            this.labelPort.Text = "Port:";
            // 
            // labelListenAddress
            // 
            this.labelListenAddress.AutoSize = true;
            this.labelListenAddress.Location = new System.Drawing.Point(17, 36);
            this.labelListenAddress.Name = "labelListenAddress";
            this.labelListenAddress.Size = new System.Drawing.Size(79, 13);
            this.labelListenAddress.TabIndex = 50;
            this.labelListenAddress.Text = "Listen Address:";
            // 
            // labelSFTPServer
            // 
            this.labelSFTPServer.AutoSize = true;
            this.labelSFTPServer.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.labelSFTPServer.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSFTPServer.Location = new System.Drawing.Point(3, 3);
            this.labelSFTPServer.MaximumSize = new System.Drawing.Size(398, 13);
            this.labelSFTPServer.MinimumSize = new System.Drawing.Size(393, 13);
            this.labelSFTPServer.Name = "labelSFTPServer";
            this.labelSFTPServer.Size = new System.Drawing.Size(393, 13);
            this.labelSFTPServer.TabIndex = 49;
            this.labelSFTPServer.Text = "General Settings";
            // 
            // tabPageServerKeys
            // 
            this.tabPageServerKeys.Controls.Add(this.checkBoxSecurity);
            this.tabPageServerKeys.Controls.Add(this.labelCurrentDSAKey);
            this.tabPageServerKeys.Controls.Add(this.labelCurrentRSAKey);
            this.tabPageServerKeys.Controls.Add(this.buttonServerKeysCancel);
            this.tabPageServerKeys.Controls.Add(this.buttonServerKeysOK);
            this.tabPageServerKeys.Controls.Add(this.textBoxDSAKeyPathName);
            this.tabPageServerKeys.Controls.Add(this.labelDSAKeyPathName);
            this.tabPageServerKeys.Controls.Add(this.labelDSAKey);
            this.tabPageServerKeys.Controls.Add(this.textBoxRSAKeyPathName);
            this.tabPageServerKeys.Controls.Add(this.labelRSAKeyPathName);
            this.tabPageServerKeys.Controls.Add(this.labelRSAKey);
            this.tabPageServerKeys.Controls.Add(this.buttonCreateDSAKey);
            this.tabPageServerKeys.Controls.Add(this.buttonCreateRSAKey);
            this.tabPageServerKeys.Controls.Add(this.radioButtonBothTypes);
            this.tabPageServerKeys.Controls.Add(this.radioButtonDSAKey);
            this.tabPageServerKeys.Controls.Add(this.radioButtonRSAKey);
            this.tabPageServerKeys.Controls.Add(this.labelSFTPServerKeyType);
            this.tabPageServerKeys.Controls.Add(this.labelServerKeys);
            this.tabPageServerKeys.Controls.Add(this.buttonDSAKeyPathName);
            this.tabPageServerKeys.Controls.Add(this.buttonRSAKeyPathName);
            this.tabPageServerKeys.Location = new System.Drawing.Point(4, 22);
            this.tabPageServerKeys.Name = "tabPageServerKeys";
            this.tabPageServerKeys.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageServerKeys.Size = new System.Drawing.Size(402, 414);
            this.tabPageServerKeys.TabIndex = 1;
            this.tabPageServerKeys.Text = "Server Keys";
            this.tabPageServerKeys.UseVisualStyleBackColor = true;
            this.tabPageServerKeys.Validating += new System.ComponentModel.CancelEventHandler(this.tabPageServerKeys_Validating);
            // 
            // checkBoxSecurity
            // 
            this.checkBoxSecurity.AutoCheck = false;
            this.checkBoxSecurity.AutoSize = true;
            this.checkBoxSecurity.Location = new System.Drawing.Point(103, 320);
            this.checkBoxSecurity.Name = "checkBoxSecurity";
            this.checkBoxSecurity.Size = new System.Drawing.Size(172, 17);
            this.checkBoxSecurity.TabIndex = 79;
            this.checkBoxSecurity.Text = "High Security Mode Encryption";
            this.toolTip1.SetToolTip(this.checkBoxSecurity, "Requires >2048 bit RSA server key\r\nClients will need to support AES CTR, SHA256 H" +
        "MAC, and\r\nDiffie Helman Group sha256 key exchange.\r\n");
            this.checkBoxSecurity.UseVisualStyleBackColor = true;
            this.checkBoxSecurity.CheckedChanged += new System.EventHandler(this.checkBoxSecurity_CheckedChanged);
            this.checkBoxSecurity.Click += new System.EventHandler(this.checkBoxSecurity_Click);
            // 
            // labelCurrentDSAKey
            // 
            this.labelCurrentDSAKey.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelCurrentDSAKey.AutoSize = true;
            this.labelCurrentDSAKey.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelCurrentDSAKey.Location = new System.Drawing.Point(205, 242);
            this.labelCurrentDSAKey.MaximumSize = new System.Drawing.Size(140, 20);
            this.labelCurrentDSAKey.MinimumSize = new System.Drawing.Size(140, 20);
            this.labelCurrentDSAKey.Name = "labelCurrentDSAKey";
            this.labelCurrentDSAKey.Size = new System.Drawing.Size(140, 20);
            this.labelCurrentDSAKey.TabIndex = 78;
            // 
            // labelCurrentRSAKey
            // 
            this.labelCurrentRSAKey.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelCurrentRSAKey.AutoSize = true;
            this.labelCurrentRSAKey.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelCurrentRSAKey.Location = new System.Drawing.Point(205, 144);
            this.labelCurrentRSAKey.MaximumSize = new System.Drawing.Size(140, 20);
            this.labelCurrentRSAKey.MinimumSize = new System.Drawing.Size(140, 20);
            this.labelCurrentRSAKey.Name = "labelCurrentRSAKey";
            this.labelCurrentRSAKey.Size = new System.Drawing.Size(140, 20);
            this.labelCurrentRSAKey.TabIndex = 77;
            // 
            // buttonServerKeysCancel
            // 
            this.buttonServerKeysCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonServerKeysCancel.Location = new System.Drawing.Point(236, 380);
            this.buttonServerKeysCancel.Name = "buttonServerKeysCancel";
            this.buttonServerKeysCancel.Size = new System.Drawing.Size(90, 27);
            this.buttonServerKeysCancel.TabIndex = 76;
            this.buttonServerKeysCancel.Text = "Cancel";
            this.toolTip1.SetToolTip(this.buttonServerKeysCancel, "Reload saved settings, new unsaved changes will be lost.");
            this.buttonServerKeysCancel.UseVisualStyleBackColor = true;
            this.buttonServerKeysCancel.Click += new System.EventHandler(this.buttonServerKeysCancel_Click);
            // 
            // buttonServerKeysOK
            // 
            this.buttonServerKeysOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonServerKeysOK.Location = new System.Drawing.Point(73, 380);
            this.buttonServerKeysOK.Name = "buttonServerKeysOK";
            this.buttonServerKeysOK.Size = new System.Drawing.Size(90, 27);
            this.buttonServerKeysOK.TabIndex = 75;
            this.buttonServerKeysOK.Text = "Apply";
            this.toolTip1.SetToolTip(this.buttonServerKeysOK, "Save settings to server.");
            this.buttonServerKeysOK.UseVisualStyleBackColor = true;
            this.buttonServerKeysOK.Click += new System.EventHandler(this.buttonServerKeysOK_Click);
            // 
            // textBoxDSAKeyPathName
            // 
            this.textBoxDSAKeyPathName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxDSAKeyPathName.Location = new System.Drawing.Point(20, 286);
            this.textBoxDSAKeyPathName.Name = "textBoxDSAKeyPathName";
            this.textBoxDSAKeyPathName.Size = new System.Drawing.Size(325, 20);
            this.textBoxDSAKeyPathName.TabIndex = 37;
            this.textBoxDSAKeyPathName.TextChanged += new System.EventHandler(this.textBoxDSAKeyPathName_TextChanged);
            // 
            // labelDSAKeyPathName
            // 
            this.labelDSAKeyPathName.AutoSize = true;
            this.labelDSAKeyPathName.Location = new System.Drawing.Point(17, 270);
            this.labelDSAKeyPathName.Name = "labelDSAKeyPathName";
            this.labelDSAKeyPathName.Size = new System.Drawing.Size(109, 13);
            this.labelDSAKeyPathName.TabIndex = 36;
            this.labelDSAKeyPathName.Text = "DSA Key Path Name:";
            // 
            // labelDSAKey
            // 
            this.labelDSAKey.AutoSize = true;
            this.labelDSAKey.Location = new System.Drawing.Point(100, 244);
            this.labelDSAKey.Name = "labelDSAKey";
            this.labelDSAKey.Size = new System.Drawing.Size(90, 13);
            this.labelDSAKey.TabIndex = 34;
            this.labelDSAKey.Text = "Current DSA Key:";
            // 
            // textBoxRSAKeyPathName
            // 
            this.textBoxRSAKeyPathName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxRSAKeyPathName.Location = new System.Drawing.Point(20, 190);
            this.textBoxRSAKeyPathName.Name = "textBoxRSAKeyPathName";
            this.textBoxRSAKeyPathName.Size = new System.Drawing.Size(325, 20);
            this.textBoxRSAKeyPathName.TabIndex = 33;
            this.textBoxRSAKeyPathName.TextChanged += new System.EventHandler(this.textBoxRSAKeyPathName_TextChanged);
            // 
            // labelRSAKeyPathName
            // 
            this.labelRSAKeyPathName.AutoSize = true;
            this.labelRSAKeyPathName.Location = new System.Drawing.Point(17, 174);
            this.labelRSAKeyPathName.Name = "labelRSAKeyPathName";
            this.labelRSAKeyPathName.Size = new System.Drawing.Size(109, 13);
            this.labelRSAKeyPathName.TabIndex = 32;
            this.labelRSAKeyPathName.Text = "RSA Key Path Name:";
            // 
            // labelRSAKey
            // 
            this.labelRSAKey.AutoSize = true;
            this.labelRSAKey.Location = new System.Drawing.Point(100, 146);
            this.labelRSAKey.Name = "labelRSAKey";
            this.labelRSAKey.Size = new System.Drawing.Size(90, 13);
            this.labelRSAKey.TabIndex = 30;
            this.labelRSAKey.Text = "Current RSA Key:";
            // 
            // buttonCreateDSAKey
            // 
            this.buttonCreateDSAKey.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCreateDSAKey.Location = new System.Drawing.Point(277, 88);
            this.buttonCreateDSAKey.Name = "buttonCreateDSAKey";
            this.buttonCreateDSAKey.Size = new System.Drawing.Size(100, 27);
            this.buttonCreateDSAKey.TabIndex = 29;
            this.buttonCreateDSAKey.Text = "Create DSA Key";
            this.buttonCreateDSAKey.UseVisualStyleBackColor = true;
            this.buttonCreateDSAKey.Click += new System.EventHandler(this.buttonCreateDSAKey_Click);
            // 
            // buttonCreateRSAKey
            // 
            this.buttonCreateRSAKey.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCreateRSAKey.Location = new System.Drawing.Point(277, 52);
            this.buttonCreateRSAKey.Name = "buttonCreateRSAKey";
            this.buttonCreateRSAKey.Size = new System.Drawing.Size(100, 27);
            this.buttonCreateRSAKey.TabIndex = 28;
            this.buttonCreateRSAKey.Text = "Create RSA Key";
            this.buttonCreateRSAKey.UseVisualStyleBackColor = true;
            this.buttonCreateRSAKey.Click += new System.EventHandler(this.buttonCreateRSAKey_Click);
            // 
            // radioButtonBothTypes
            // 
            this.radioButtonBothTypes.AutoSize = true;
            this.radioButtonBothTypes.Location = new System.Drawing.Point(29, 98);
            this.radioButtonBothTypes.Name = "radioButtonBothTypes";
            this.radioButtonBothTypes.Size = new System.Drawing.Size(79, 17);
            this.radioButtonBothTypes.TabIndex = 27;
            this.radioButtonBothTypes.Text = "Both Types";
            this.radioButtonBothTypes.UseVisualStyleBackColor = true;
            this.radioButtonBothTypes.CheckedChanged += new System.EventHandler(this.radioButtonBothTypes_CheckedChanged);
            // 
            // radioButtonDSAKey
            // 
            this.radioButtonDSAKey.AutoSize = true;
            this.radioButtonDSAKey.Location = new System.Drawing.Point(29, 75);
            this.radioButtonDSAKey.Name = "radioButtonDSAKey";
            this.radioButtonDSAKey.Size = new System.Drawing.Size(68, 17);
            this.radioButtonDSAKey.TabIndex = 26;
            this.radioButtonDSAKey.Text = "DSA Key";
            this.radioButtonDSAKey.UseVisualStyleBackColor = true;
            this.radioButtonDSAKey.CheckedChanged += new System.EventHandler(this.radioButtonDSAKey_CheckedChanged);
            // 
            // radioButtonRSAKey
            // 
            this.radioButtonRSAKey.AutoSize = true;
            this.radioButtonRSAKey.Checked = true;
            this.radioButtonRSAKey.Location = new System.Drawing.Point(29, 52);
            this.radioButtonRSAKey.Name = "radioButtonRSAKey";
            this.radioButtonRSAKey.Size = new System.Drawing.Size(68, 17);
            this.radioButtonRSAKey.TabIndex = 25;
            this.radioButtonRSAKey.TabStop = true;
            this.radioButtonRSAKey.Text = "RSA Key";
            this.radioButtonRSAKey.UseVisualStyleBackColor = true;
            this.radioButtonRSAKey.CheckedChanged += new System.EventHandler(this.radioButtonRSAKey_CheckedChanged);
            // 
            // labelSFTPServerKeyType
            // 
            this.labelSFTPServerKeyType.AutoSize = true;
            this.labelSFTPServerKeyType.Location = new System.Drawing.Point(17, 36);
            this.labelSFTPServerKeyType.Name = "labelSFTPServerKeyType";
            this.labelSFTPServerKeyType.Size = new System.Drawing.Size(119, 13);
            this.labelSFTPServerKeyType.TabIndex = 24;
            this.labelSFTPServerKeyType.Text = "SFTP Server Key Type:";
            // 
            // labelServerKeys
            // 
            this.labelServerKeys.AutoSize = true;
            this.labelServerKeys.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.labelServerKeys.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelServerKeys.Location = new System.Drawing.Point(3, 3);
            this.labelServerKeys.MaximumSize = new System.Drawing.Size(398, 13);
            this.labelServerKeys.MinimumSize = new System.Drawing.Size(393, 13);
            this.labelServerKeys.Name = "labelServerKeys";
            this.labelServerKeys.Size = new System.Drawing.Size(393, 13);
            this.labelServerKeys.TabIndex = 23;
            this.labelServerKeys.Text = "Server Keys";
            // 
            // buttonDSAKeyPathName
            // 
            this.buttonDSAKeyPathName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonDSAKeyPathName.Image = global::RoboServerConsole.Properties.Resources.openfolderHS;
            this.buttonDSAKeyPathName.Location = new System.Drawing.Point(351, 282);
            this.buttonDSAKeyPathName.Name = "buttonDSAKeyPathName";
            this.buttonDSAKeyPathName.Size = new System.Drawing.Size(26, 26);
            this.buttonDSAKeyPathName.TabIndex = 39;
            this.buttonDSAKeyPathName.UseVisualStyleBackColor = true;
            this.buttonDSAKeyPathName.Click += new System.EventHandler(this.buttonDSAKeyPathName_Click);
            // 
            // buttonRSAKeyPathName
            // 
            this.buttonRSAKeyPathName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonRSAKeyPathName.Image = global::RoboServerConsole.Properties.Resources.openfolderHS;
            this.buttonRSAKeyPathName.Location = new System.Drawing.Point(351, 186);
            this.buttonRSAKeyPathName.Name = "buttonRSAKeyPathName";
            this.buttonRSAKeyPathName.Size = new System.Drawing.Size(26, 26);
            this.buttonRSAKeyPathName.TabIndex = 38;
            this.buttonRSAKeyPathName.UseVisualStyleBackColor = true;
            this.buttonRSAKeyPathName.Click += new System.EventHandler(this.buttonRSAKeyPathName_Click);
            // 
            // openFileDialogRSAKeyPathName
            // 
            this.openFileDialogRSAKeyPathName.Filter = "RSA Key Files (*.rsa)|*.rsa|All files (*.*)|*.*";
            this.openFileDialogRSAKeyPathName.Title = "Open RSA Private Key File";
            // 
            // openFileDialogDSAKeyPathName
            // 
            this.openFileDialogDSAKeyPathName.Filter = "DSA Key Files (*.dsa)|*.dsa|All files (*.*)|*.*";
            this.openFileDialogDSAKeyPathName.Title = "Open DSA Private Key File";
            // 
            // SFTPServer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControlSFTPServer);
            this.Name = "SFTPServer";
            this.Size = new System.Drawing.Size(410, 440);
            this.Load += new System.EventHandler(this.SFTPServer_Load);
            this.tabControlSFTPServer.ResumeLayout(false);
            this.tabPageGeneralSettings.ResumeLayout(false);
            this.tabPageGeneralSettings.PerformLayout();
            this.tabPageServerKeys.ResumeLayout(false);
            this.tabPageServerKeys.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        #region MyClasses
        /// <summary>
        /// Combo box entry that pairs a listen address with its display text. Value is what
        /// SaveGeneralSettings stores as BindAddress and passes to PortInUse, while ToString
        /// supplies the text the combo box shows.
        /// </summary>
        public class MyComboBoxItem
        {
            private string _name;
            private string _value;
            public string Value { get { return _value; } }

            // Constructor.
            public MyComboBoxItem(string value, string name)
            {
                _name = name;
                _value = value;
            }

            // Return the name for display.
            public override string ToString()
            {
                return _name;
            }
        };

        #endregion
    }
}
