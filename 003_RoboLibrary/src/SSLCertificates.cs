/*
 * Shows a grid of stored TLS certificates and unfinished certificate signing requests (CSRs), and
 * lets the user create, import, complete, export, view, delete and choose a default certificate.
 * Initialize must run first: it binds the configuration stores and calls LoadSettings, which
 * rebuilds every row from the CSR files in the store folder and from the certificates that
 * SSLCertManagement returns. The click and context-menu handlers find their row through
 * mouseLocation and act on files named from the first column's text. Most of them then reload the
 * grid. The default certificate is kept either in memory or in the FTP store's CertFileName
 * setting, depending on the Default column's header text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using System.Web;
using System.IO;
using SecureBlackbox;

namespace RoboLibrary
{
	/// <summary>
	/// ParentControlDesigner lets this user control hold child controls when it is edited in the
	/// Windows Forms designer.
	/// </summary>
	[Designer("System.Windows.Forms.Design.ParentControlDesigner,System.Design", typeof(System.ComponentModel.Design.IDesigner))]    
	public class SSLCertificates : UserControl
	{
		/// <summary>
		/// Raised by OnDefaultChanged before the grid is reloaded, whenever the Default setter or a
		/// delete changes which certificate is the default.
		/// </summary>
		public event EventHandler DefaultChanged;

		/// <summary>
		/// Put in front of a CSR's base file name to make its row label. Handlers strip it again by
		/// length to get the stored file name back, so changing the text must keep both sides in
		/// step.
		/// </summary>
		private const string CSR_PREFIX = "Incomplete CSR: ";
		
		/// <summary>
		/// When true, the grid is disabled and the default certificate counts as in use. Deleting
		/// or altering that certificate is then refused, and in UseDefault mode picking a new
		/// default is refused too.
		/// </summary>
		private bool readOnly = false;
		private string strProgramTitle;

		/// <summary>
		/// Root configuration store given to Initialize; the create and import dialogs receive it.
		/// </summary>
		private IConfigManager m_Registry;
		/// <summary>
		/// Holds the CertFileName setting that serves as the default certificate when UseDefault is
		/// false.
		/// </summary>
		private IConfigManager m_FTPRegistry;
		/// <summary>
		/// Store for the certificate files, CSR files, key files and their passwords. It stays null
		/// until Initialize runs, and LoadSettings relies on that to swallow errors.
		/// </summary>
		private IConfigManager m_SSLRegistry;
		/// <summary>
		/// The default certificate's file name, used only in UseDefault mode, where it lives in
		/// memory only.
		/// </summary>
		private string m_strDefaultCert = "";

        public SSLCertificates()
		{
			// Builds the controls. The grid stays empty until Initialize supplies the stores.
			InitializeComponent();
		}

		public bool ReadOnly
		{
			// Returns the flag set through the setter below.
			get
			{
				return readOnly;
			}
			set
			{
				// Does nothing when the value does not change, so the MouseUp handler is never
				// added twice by repeated sets.
				if (readOnly != value)
				{
					readOnly = value;
					// Each row's third cell gets the new flag only when it is a checkbox. CSR rows
					// hold a text cell there and are skipped.
					foreach (DataGridViewRow row in dataGridViewCertificates.Rows)
					{
						DataGridViewCheckBoxCell check = row.Cells[2] as DataGridViewCheckBoxCell;
						if (check != null)
						{
							check.ReadOnly = readOnly;
						}
					}
					label3.Enabled = !readOnly;
					dataGridViewCertificates.Enabled = !readOnly;
					// A disabled grid gets no mouse input of its own. While it is disabled, this
					// control's MouseUp handler maps clicks to grid cells by hand, and it is
					// removed again once the grid is enabled.
					if (dataGridViewCertificates.Enabled)
					{
						MouseUp -= new MouseEventHandler(SSLCertificates_MouseUp);
					}
					else
					{
						MouseUp += new MouseEventHandler(SSLCertificates_MouseUp);
					}
				}
			}
		}

		/// <summary>
		/// Replays a click that lands on the disabled grid as a cell click, content click or
		/// context-menu request. The handler removes itself while it works and adds itself back at
		/// the end, so it stays subscribed once and no click is handled twice.
		/// </summary>
		private void SSLCertificates_MouseUp(object sender, MouseEventArgs e)
		{
			this.MouseUp -= new MouseEventHandler(SSLCertificates_MouseUp);
			Control child = this.GetChildAtPoint(e.Location);
			if (child == this.dataGridViewCertificates)
			{
				this.MouseUp -= new MouseEventHandler(SSLCertificates_MouseUp);
				this.dataGridViewCertificates.Invoke(new MethodInvoker(()=>
				{
				// Turns control coordinates into grid coordinates. For example, a click at (50,
				// 60) on a grid placed at (16, 21) is tested at (34, 39).
				var ht = dataGridViewCertificates.HitTest(
					e.Location.X - dataGridViewCertificates.Location.X,
					e.Location.Y - dataGridViewCertificates.Location.Y);

				if (ht.Type == DataGridViewHitTestType.Cell)
				{
					if (e.Button == MouseButtons.Left)
					{
						// A left click on the checkbox column goes to the default-selection
						// handler, and one on the second column goes to the CSR import-button
						// handler.
						if (ht.ColumnIndex == 2)
						{
							var args = new DataGridViewCellMouseEventArgs(ht.ColumnIndex, ht.RowIndex, ht.ColumnX, ht.RowY, e);
							dataGridViewCertificates_CellMouseClick(this, args);
						}
						else if (ht.ColumnIndex == 1)
						{
							var args = new DataGridViewCellEventArgs(ht.ColumnIndex, ht.RowIndex);
							dataGridViewCertificates_CellContentClick(this, args);
						}
					}
					else if (e.Button == MouseButtons.Right)
					{
						DataGridViewRow row = this.dataGridViewCertificates.Rows[ht.RowIndex];
						// Records the row so the context-menu item handlers act on the row that
						// was right-clicked.
						mouseLocation = new DataGridViewCellEventArgs(ht.ColumnIndex, ht.RowIndex);
						// Shows the menu that LoadSettings attached to this row (CSR, PFX or CER)
						// at the screen cursor.
						row.ContextMenuStrip.Show(Cursor.Position);
					}
				}
				MouseUp += new MouseEventHandler(SSLCertificates_MouseUp);
				}));
			}
			else
			{
				this.MouseUp += new MouseEventHandler(SSLCertificates_MouseUp);
			}
		}

		/// <summary>
		/// True when Initialize was given a default-column name other than "Default", which selects
		/// the in-memory default instead of the FTP setting. It is also true if the column lookup
		/// throws.
		/// </summary>
		public bool UseDefault
		{
			get
			{
				try
				{
					return (dataGridViewCertificates.Columns["columnDefault"].HeaderText != "Default");
				}
				catch
				{
					return true;
				}
			}
		}
		
		/// <summary>
		/// Uses the header "Default", so UseDefault is false and the default certificate is read
		/// from and written to the FTP store.
		/// </summary>
		public void Initialize(IConfigManager registry, string ProgramTitle)
		{
			this.Initialize(registry, ProgramTitle, "Default");
		}
		
		public void Initialize(IConfigManager registry, string ProgramTitle, string strDefaultName)
		{
			strProgramTitle = ProgramTitle;
			// The header text chosen here is what UseDefault later checks, so this one assignment
			// fixes how the default is stored.
			dataGridViewCertificates.Columns["columnDefault"].HeaderText = strDefaultName;

			m_SSLRegistry = registry.DescendPath("SSL Certificates",true);
			m_FTPRegistry = registry.DescendPath("FTP",true);
			m_Registry = registry;
			// Points the help provider at the help file in the install folder named by the root
			// store.
			RoboHelp.HelpNamespace = m_Registry.InstallDir + "Robo-FTP.chm";

			// Must run after the stores are set, because LoadSettings reads the SSL store and the
			// Default property.
			LoadSettings();
		}

		/// <summary>
		/// Raises DefaultChanged first and then rebuilds the grid, so the checkboxes show the new
		/// default. Subscribers see the event before the reload.
		/// </summary>
		protected void OnDefaultChanged(EventArgs e)
		{
			if (DefaultChanged!=null)
				DefaultChanged(this, e);
			
			LoadSettings();
		}

		public string Default
		{
			get
			{
				// In UseDefault mode the in-memory name is returned. Otherwise the FTP setting is
				// read, or an empty string if there is no FTP store.
				if (UseDefault)
					return m_strDefaultCert;

				if (m_FTPRegistry!=null)
					return m_FTPRegistry.Read("CertFileName",String.Empty);

				return String.Empty;
			}
			set
			{
				// A null value picks the first certificate row's name plus ".pfx", or "" when the
				// grid is empty. The event fires only if the name really changed.
				if (UseDefault)
				{
					string strDefaultCert = m_strDefaultCert;

					if (value == null)
					{
						if (dataGridViewCertificates.Rows.Count > 0)
							m_strDefaultCert = DefaultCertFileName();
						else
							m_strDefaultCert = "";
					}
					else
					{
						m_strDefaultCert = value;
					}

					if (strDefaultCert != m_strDefaultCert)
						OnDefaultChanged(new EventArgs());
				}
				else
				{
					// In FTP mode every assignment writes the setting and raises the event, even
					// when the name is the same. This also reloads the grid.
					if (m_FTPRegistry!=null)
					{
						m_FTPRegistry.Write("CertFileName",value);
						OnDefaultChanged(new EventArgs());
					}
				}
			}
		}

		public string GetPassword(string CertFileName)
		{
			// Looks up the stored password for a certificate file by its file name, with an empty
			// key prefix, as every password lookup in this control does.
			return m_SSLRegistry.ReadPassword("", CertFileName);
        }

		/// <summary>
		/// Clears and refills the grid. CSR rows come first, so DefaultCertFileName finds
		/// certificate rows only after them. Before Initialize the SSL store is null and the
		/// resulting exception is swallowed, so a call then leaves the grid empty.
		/// </summary>
		private void LoadSettings()
		{
			try
			{
				string CertDir = m_SSLRegistry.GetStoreFilePath("SSL Certificates", "");
				dataGridViewCertificates.Rows.Clear();
				
				string[] CSR = Directory.GetFiles(CertDir, "*.csr");
				foreach(string csrfile in CSR)
				{
					// Strips the folder and the four-character ".csr" extension. For example,
					// "...\site.csr" becomes the row label "Incomplete CSR: site".
					string basefilename = csrfile.Substring(csrfile.LastIndexOf('\\')+1);
					string uicsrname = CSR_PREFIX + basefilename.Remove(basefilename.Length-4);

					// The second cell holds "Import" while the row is added, so the RowsAdded
					// handler skips CSR rows. The cells are then swapped for a button and a
					// read-only "N/A" text cell, and the text cell means CSR rows have no default
					// checkbox.
					int addedRowIndex = dataGridViewCertificates.Rows.Add(new Object[] { uicsrname, "Import", false });
					DataGridViewButtonCell cell1 = new DataGridViewButtonCell();
					cell1.Value = "Import Signed Cert";
					cell1.ToolTipText = "This certificate signing request has not been finalized by importing the signed certificate";
					dataGridViewCertificates.Rows[addedRowIndex].Cells[1] = cell1;
					DataGridViewTextBoxCell cell2 = new DataGridViewTextBoxCell();
					cell2.Value = "N/A";
					dataGridViewCertificates.Rows[addedRowIndex].Cells[2] = cell2;
					cell2.ReadOnly = true;
					dataGridViewCertificates.Rows[addedRowIndex].ContextMenuStrip = contextMenuStripCSR;
				}

				Dictionary<string, SBX509.TElX509Certificate> Certs;
				Certs = SSLCertManagement.GetCertificates(m_SSLRegistry, false);
				foreach(string CertName in Certs.Keys)
				{
					SBX509.TElX509Certificate cert = Certs[CertName];

					// In FTP mode with no default stored yet, a certificate name is written as the
					// default. Default is read again on every pass, so later certificates only get
					// written while it still reads empty.
					if (Default.Length == 0 && !this.UseDefault && m_FTPRegistry!=null)
						m_FTPRegistry.Write("CertFileName", CertName);

					// The row shows the certificate string, its expiry date and whether its file
					// name equals the current default.
					int addedRowIndex = dataGridViewCertificates.Rows.Add(new Object[] { SSLCertManagement.GetCertString(cert),
						cert.ValidTo, Default == CertName });
					DataGridViewCheckBoxCell check = dataGridViewCertificates.Rows[addedRowIndex].Cells[2] as DataGridViewCheckBoxCell;
					check.ToolTipText = "Check this box to set this as your default ssl certificate";
					check.ReadOnly = readOnly;
					// A .cer row gets the CER menu and a locked checkbox. Other certificates get
					// the PFX menu and an editable checkbox, whatever the ReadOnly flag.
					if (CertName.EndsWith(".cer"))
					{
						dataGridViewCertificates.Rows[addedRowIndex].ContextMenuStrip = contextMenuStripCER;
						check.ReadOnly = true;
					}
					else
					{
						dataGridViewCertificates.Rows[addedRowIndex].ContextMenuStrip = contextMenuStripPFX;
						check.ReadOnly = false;
					}
				}
				// Selects the first row whose checkbox is ticked. The type test comes first, so
				// the "N/A" text cells of CSR rows are never cast to bool.
				foreach (DataGridViewRow row in dataGridViewCertificates.Rows)
				{
					if (row.Cells[(int)dataGridViewColumnCertificatesColumns.DefaultCheckBox].GetType() == typeof(DataGridViewCheckBoxCell)
						&& (bool)row.Cells[(int)dataGridViewColumnCertificatesColumns.DefaultCheckBox].Value)
					{
						row.Selected = true;
						break;
					}
				}
			}
			catch (Exception e)
			{
				// Errors are passed on only once the store exists. Without it, the failure is just
				// the uninitialized state.
				if (m_SSLRegistry != null)
					throw e;
			}
			// Errors from redrawing the grid are ignored.
			try { dataGridViewCertificates.Update(); }
			catch { }
		}

		private void buttonCreate_Click(object sender, EventArgs e)
		{
			// Opens the dialog that creates a new certificate or request.
			CreateSSLCert frm = new CreateSSLCert(m_Registry, strProgramTitle);
			frm.StartPosition = FormStartPosition.CenterParent;
			if (frm.ShowDialog(this) == DialogResult.OK)
			{
				LoadSettings();
				// With exactly one row after the reload, that row becomes the default. If that row
				// is a CSR, DefaultCertFileName yields "".
				if (dataGridViewCertificates.Rows.Count == 1)
					Default = DefaultCertFileName();
			}
		}

		private void buttonImport_Click(object sender, EventArgs e)
		{
			// Opens the dialog that brings in an existing certificate file, and then follows the
			// same reload and default rule as Create.
			ChooseSSLCert frm = new ChooseSSLCert(m_Registry, strProgramTitle);
			frm.StartPosition = FormStartPosition.CenterParent;
			if (frm.ShowDialog(this) == DialogResult.OK)
			{
				LoadSettings();
				if (dataGridViewCertificates.Rows.Count == 1)
					Default = DefaultCertFileName();
			}
		}

		/// <summary>
		/// Joins a signed certificate to the private key saved when the CSR was made, and writes a
		/// PFX file named after the certificate string. If "&lt;certName&gt;.key" is missing from
		/// the store, nothing happens and no message is shown.
		/// </summary>
		private void ImportSignedCertificate(Stream certStream, string certName)
		{
			try
			{
				// need certificate save file name
				string privKeyFileName = string.Format("{0}.key", certName);
				string privKeyFileFullPath = m_SSLRegistry.GetStoreFilePath("SSL Certificates", privKeyFileName);
				if (File.Exists(privKeyFileFullPath))
				{
					SBX509.TElX509Certificate cert = new SBX509.TElX509Certificate();
					string privKeyPassword = m_SSLRegistry.ReadPassword("", privKeyFileName);
					// The password stored for the key file is passed both here and to the key load
					// below. A result of 0 means success for each library call.
					int idx = cert.LoadFromStreamPEM(certStream, privKeyPassword, (int)certStream.Length);
					if (idx == 0)
					{
						using (FileStream stream = new FileStream(privKeyFileFullPath, FileMode.Open, FileAccess.Read, FileShare.Read))
						{
							idx = cert.LoadKeyFromStreamPEM(stream, privKeyPassword, (int)stream.Length);
							stream.Close();
							if (idx == 0)
							{
								// need original CSR file path
								string csrFileName = string.Format("{0}.csr", certName);
								string csrFilePath = m_SSLRegistry.GetStoreFilePath("SSL Certificates", csrFileName);
								// need PFX save name
								string pfxFileName = SSLCertManagement.GetCertString(cert) + ".pfx";
								// need file-path
								string pfxFullPath = m_SSLRegistry.GetStoreFilePath("SSL Certificates", pfxFileName);

								using (FileStream pfxSaveStream = new FileStream(pfxFullPath, FileMode.Create))
								{
									// The PFX is written only when the loaded key is present and
									// can be exported. The output file has already been created by
									// then.
									if (cert.PrivateKeyExists && cert.PrivateKeyExtractable)
									{
										idx = cert.SaveToStreamPFX(pfxSaveStream, privKeyPassword);
										pfxSaveStream.Close();
										if (idx == 0)
										{
											// The new PFX reuses the key's password, which is
											// stored under the PFX name only when it is not empty.
											if (privKeyPassword.Length > 0)
												m_SSLRegistry.WritePassword("", pfxFileName, privKeyPassword);
											// Once the PFX is saved, the key file, the CSR file
											// and the key's password setting are removed, so the
											// row changes from a CSR into a certificate.
											File.Delete(privKeyFileFullPath);
											File.Delete(csrFilePath);
											m_SSLRegistry.DeleteSetting(privKeyFileName);
											// Makes the completed certificate the default and
											// rebuilds the grid.
											this.Default = pfxFileName;
											LoadSettings();
										}
										else
											MessageBox.Show(this, "Could not save signed certificate", strProgramTitle);
									}
									else
										MessageBox.Show(this, "Could not save signed certificate", strProgramTitle);
								}
							}
							else
								MessageBox.Show(this, "Could not load private key", strProgramTitle);
						}
					}
					else
						MessageBox.Show(this, "Could not load signed certificate", strProgramTitle);
				}
				
			}
			catch (Exception ex)
			{
				MessageBox.Show("Could not import CSR\r\n" + ex.Message, strProgramTitle);
			}
		}

		/// <summary>
		/// Lets the user pick the signed certificate file for the CSR row found through
		/// mouseLocation. Both the context menu and the row's import button lead here.
		/// </summary>
		private void toolStripMenuItemCompleteCSR_Click(object sender, EventArgs e)
		{
			try
			{
				OpenFileDialog dialog = new OpenFileDialog();
				dialog.Filter = "Certificate Store(*.cert;*.cer;*.crt;*.pem;*.pfx;*.p12)" +
					"|*.cert;*.cer;*.crt;*.pem;*.pfx;*.p12|All files (*.*)|*.*";
				dialog.RestoreDirectory = true;
				dialog.Title = "Select signed certificate to import...";
				if (dialog.ShowDialog() == DialogResult.OK)
				{
					DataGridViewRow row = dataGridViewCertificates.Rows[mouseLocation.RowIndex];
					// Gets the stored name back by stripping the prefix. For example, "Incomplete
					// CSR: site" becomes "site".
					string certName = row.Cells[0].Value.ToString().Substring(CSR_PREFIX.Length);

					using (FileStream sourceStream = new FileStream(dialog.FileName, FileMode.Open, FileAccess.Read))
					{
						ImportSignedCertificate(sourceStream, certName);
						sourceStream.Close();
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("Could not import CSR\r\n" + ex.Message, strProgramTitle);
			}
		}

		/// <summary>
		/// Deletes the CSR and key files from the user's store, after the user confirms.
		/// </summary>
		private void toolStripMenuItemDeleteCSR_Click(object sender, EventArgs e)
		{
			try
			{
				DataGridViewRow row = dataGridViewCertificates.Rows[mouseLocation.RowIndex];
				string certName = row.Cells[0].Value.ToString().Substring(CSR_PREFIX.Length);
				string csrFileName = string.Format("{0}.csr", certName);
				string keyFileName = string.Format("{0}.key", certName);
				
				if (DialogResult.OK == MessageBox.Show(this, "Are you sure you want to delete this CSR: " + certName, strProgramTitle,
					MessageBoxButtons.OKCancel, MessageBoxIcon.Warning))
				{
					// Deletion affects only the current user's store.
					m_SSLRegistry.DeleteStoredFiles("SSL Certificates", csrFileName);
					m_SSLRegistry.DeleteStoredFiles("SSL Certificates", keyFileName);
					// If a load path is still found, a copy exists in the system-wide
					// configuration, so the row is kept and the user is told to remove that copy
					// as administrator.
					string loadExistingCSR = m_SSLRegistry.GetLoadFilePath("SSL Certificates", csrFileName);
					string loadExistingKEY = m_SSLRegistry.GetLoadFilePath("SSL Certificates", keyFileName);
					if (loadExistingCSR.Length == 0 && loadExistingKEY.Length == 0)
					{
						dataGridViewCertificates.Rows.Remove(row);
						MessageBox.Show("Certificate signing request deleted.", strProgramTitle);
					}
					else
						MessageBox.Show("Certificate signing request deleted from current user,\r\nCertificate with same name exists in system wide configuration.\r\nPlease run configurator as administrator to remove it from that scope", strProgramTitle);
				}
			}
			catch (System.IO.DirectoryNotFoundException)
			{
				MessageBox.Show("Certificate signing request is in system wide configuration.\r\nPlease run configurator as administrator to remove it from that scope", strProgramTitle);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Could not remove certificate signing request\r\n" + ex.Message, strProgramTitle);
			}
		}

		/// <summary>
		/// Copies the CSR file, from wherever the store loads it, to the path the user picks. An
		/// existing file at that path is overwritten.
		/// </summary>
		private void toolStripMenuItemExportCSR_Click(object sender, EventArgs e)
		{
			DataGridViewRow row = dataGridViewCertificates.Rows[mouseLocation.RowIndex];
			string certName = row.Cells[0].Value.ToString().Substring(CSR_PREFIX.Length);
			string fileName = string.Format("{0}.csr", certName);
			string loadExisting = m_SSLRegistry.GetLoadFilePath("SSL Certificates", fileName);

			SaveFileDialog dialog = new SaveFileDialog();
			dialog.OverwritePrompt = true;
			dialog.RestoreDirectory = true;
			dialog.DefaultExt = "csr";
			dialog.Filter = "Signing Request(*.csr)|*.csr|Text Files(*.txt)|*.txt|All files (*.*)|*.*";
			dialog.Title = "Export certificate signing request...";
			if (dialog.ShowDialog() == DialogResult.OK)
				File.Copy(loadExisting, dialog.FileName, true);
		}

		/// <summary>
		/// Shared delete for PFX and CER rows. The file name is the first column's text plus ext,
		/// for example "site" with "pfx" gives "site.pfx".
		/// </summary>
		void toolStripMenuItemDeleteCER_or_PFX_Click(object sender, EventArgs e, string ext)
		{
			try
			{
				DataGridViewRow row = dataGridViewCertificates.Rows[mouseLocation.RowIndex];

				if (DialogResult.OK == MessageBox.Show(this, "Are you sure you want to delete this certificate: " + row.Cells[0].Value.ToString(), strProgramTitle,
					MessageBoxButtons.OKCancel, MessageBoxIcon.Warning))
				{
					
					string sourceFileName = string.Format("{0}.{1}",row.Cells[0].Value, ext);
					// When the control is read-only, the default certificate is in use and cannot
					// be deleted.
					if (readOnly && Default == sourceFileName)
					{
						MessageBox.Show("Cannot delete certificate that is in use", strProgramTitle);
						return;
					}
					m_SSLRegistry.DeleteStoredFiles("SSL Certificates", sourceFileName);
					// In FTP mode, deleting the default clears the stored CertFileName.
					if (Default == sourceFileName)
					{
						if (!this.UseDefault && m_FTPRegistry!=null)
							m_FTPRegistry.Write("CertFileName", "");
					}
					// As with CSRs, a remaining load path means a system-wide copy still exists,
					// so the row stays.
					sourceFileName = m_SSLRegistry.GetLoadFilePath("SSL Certificates", sourceFileName);

					if (sourceFileName.Length == 0)
					{
						dataGridViewCertificates.Rows.Remove(row);
						MessageBox.Show("Certificate deleted.", strProgramTitle);
						// Fires the event and reloads the grid, so the default checkboxes match
						// the files now left.
						OnDefaultChanged(new EventArgs());
					}
					else
						MessageBox.Show("Certificate deleted from current user,\r\nCertificate with same name exists in system wide configuration.\r\nPlease run configurator as administrator to remove it from that scope", strProgramTitle);
				}
			}
			catch (DirectoryNotFoundException)
			{
				MessageBox.Show("Certificate is in system wide configuration.\r\nPlease run configurator as administrator to remove it from that scope", strProgramTitle);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Could not remove Certificate\r\n" + ex.Message, strProgramTitle);
			}
		}

		private void toolStripMenuItemDeletePFX_Click(object sender, EventArgs e)
		{
			toolStripMenuItemDeleteCER_or_PFX_Click(sender, e, "pfx");
		}

		/// <summary>
		/// Exports the row's PFX file after asking whether to include the private key. Cancel
		/// writes nothing.
		/// </summary>
		private void toolStripMenuItemExportPFX_Click(object sender, EventArgs e)
		{
			DataGridViewRow row = dataGridViewCertificates.Rows[mouseLocation.RowIndex];
			string fileName = string.Format("{0}.pfx", row.Cells[0].Value);
			string loadExisting = m_SSLRegistry.GetLoadFilePath("SSL Certificates", fileName);

			SaveFileDialog dialog = new SaveFileDialog();
			dialog.OverwritePrompt = true;
			dialog.RestoreDirectory = true;
			dialog.DefaultExt = "pfx";
			dialog.Filter = "Certificate Store(*.pfx;*.p12)" +
				"|*.pfx;*.p12|All files (*.*)|*.*";
			dialog.Title = "Export certificate...";
			if (dialog.ShowDialog() == DialogResult.OK)
			{
				switch (MessageBox.Show(this, "Export private key as well?\r\n(The private key should not be shared with other parties)", strProgramTitle,
					MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2))
				{
					// Yes copies the stored PFX file unchanged, including its key and password.
					case DialogResult.Yes:
						File.Copy(loadExisting, dialog.FileName, true);
						break;
					// No loads the PFX, makes a clone with the second argument set to false, and
					// saves that clone with an empty password. This is the path for the dialog's
					// No answer.
					case DialogResult.No:
						string passwd = this.m_SSLRegistry.ReadPassword("", fileName);
						SBX509.TElX509Certificate sourceCert = new SBX509.TElX509Certificate();
						SBX509.TElX509Certificate destCert = new SBX509.TElX509Certificate();
						using (FileStream stream = new FileStream(loadExisting, FileMode.Open, FileAccess.Read))
						{
							int idx = sourceCert.LoadFromStreamPFX(stream, passwd, 0);
							stream.Close();
							if (idx == 0)
							{
								sourceCert.Clone(destCert, false);
								using (FileStream saveStream = new FileStream(dialog.FileName, FileMode.Create,
									FileAccess.Write, FileShare.None))
								{
									destCert.SaveToStreamPFX(saveStream, "");
									saveStream.Close();
								}
							}
							else
								MessageBox.Show(this, "Could not load certitificate from " + loadExisting, strProgramTitle);
						}
						break;
				}
			}
		}

		/// <summary>
		/// Loads the row's PFX with its stored password and shows the subject and issuer fields in
		/// the properties dialog.
		/// </summary>
		private void toolStripMenuItemViewPFX_Click(object sender, EventArgs e)
		{
			try
			{
				// This local readOnly hides the field. ReadPassword fills it, and the value goes
				// to the properties dialog.
				bool readOnly = false;
				DataGridViewRow row = dataGridViewCertificates.Rows[mouseLocation.RowIndex];
				string fileName = string.Format("{0}.pfx", row.Cells[0].Value);
				string passwd = m_SSLRegistry.ReadPassword("", fileName, out readOnly);
				string loadExisting = m_SSLRegistry.GetLoadFilePath("SSL Certificates", fileName);

				SBX509Ex.TElX509CertificateEx cert = new SBX509Ex.TElX509CertificateEx();
				using (FileStream stream = new FileStream(loadExisting, FileMode.Open, FileAccess.Read, FileShare.Read))
				{
					int idx = cert.LoadFromStreamPFX(stream, passwd, 0);
					stream.Close();
					if (0 == idx)
					{
						// keyType is built from the signature algorithm's name and the key size.
						// It is passed to the dialog on its own, and temp is reused for the
						// subject text.
						string keyType = string.Format("Key type: {0}:{1} bits \r\n",
							SBConstants.__Global.GetAlgorithmNameByOID(cert.SignatureAlgorithmIdentifier.AlgorithmOID),
							cert.KeyMaterial.Bits);
						string temp = keyType;

						temp = string.Format("CommonName:\t{0}\r\n", cert.SubjectName.CommonName);
						temp += string.Format("Email:\t\t{0}\r\n", cert.SubjectName.EMailAddress);
						temp += string.Format("City:\t\t{0}\r\n", cert.SubjectName.Locality);
						temp += string.Format("State:\t\t{0}\r\n", cert.SubjectName.StateOrProvince);
						temp += string.Format("Country:\t\t{0}\r\n", cert.SubjectName.Country);
						temp += string.Format("Organization:\t{0}\r\n", cert.SubjectName.Organization);
						temp += string.Format("Unit:\t\t{0}\r\n", cert.SubjectName.OrganizationUnit);
						string certDetails = temp;

						temp = string.Format("CommonName:\t{0}\r\n", cert.IssuerName.CommonName);
						temp += string.Format("Email:\t\t{0}\r\n", cert.IssuerName.EMailAddress);
						temp += string.Format("City:\t\t{0}\r\n", cert.IssuerName.Locality);
						temp += string.Format("State:\t\t{0}\r\n", cert.IssuerName.StateOrProvince);
						temp += string.Format("Country:\t\t{0}\r\n", cert.IssuerName.Country);
						temp += string.Format("Organization:\t{0}\r\n", cert.IssuerName.Organization);
						temp += string.Format("Unit:\t\t{0}\r\n", cert.IssuerName.OrganizationUnit);
						string issuerDetails = temp;

						SSLCertProperties frm = new SSLCertProperties(certDetails, issuerDetails, passwd, keyType, readOnly, false);
						frm.ShowDialog();
					}
					else
						MessageBox.Show(string.Format("Certificate load failed: {0}",idx), strProgramTitle,
							MessageBoxButtons.OK, MessageBoxIcon.Error);
				}			
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format("Certificate load failed:\r\n{0}",ex.Message), strProgramTitle,
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Handles a left click on a certificate row's default checkbox. The header row, with a
		/// negative index, is ignored.
		/// </summary>
		private void dataGridViewCertificates_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left && e.ColumnIndex == (int)dataGridViewColumnCertificatesColumns.DefaultCheckBox && e.RowIndex >= 0)
			{
				// In UseDefault mode the current default counts as in use while the control is
				// read-only, so the default cannot change.
				if (readOnly && UseDefault)
				{
					MessageBox.Show("The selected certificate cannot be set as a default\r\nbecause the default certificate is currently in use.", strProgramTitle,
						MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}

				string temp = dataGridViewCertificates[(int)dataGridViewColumnCertificatesColumns.CommonName, e.RowIndex].Value.ToString();
				Dictionary<string, SBX509.TElX509Certificate> Certs;
				// A row whose name also exists as a ".cer" file has no private key and cannot
				// become the default.
				Certs = SSLCertManagement.GetCertificates(m_SSLRegistry, false);
				foreach (string CertName in Certs.Keys)
				{
					if (CertName.Equals(temp + ".cer"))
					{
						MessageBox.Show("The selected certificate cannot be set as a default because it does not contain an associated private key.", strProgramTitle,
							MessageBoxButtons.OK, MessageBoxIcon.Error);
						return;
					}
				}
				// Clears every checkbox first, so only the clicked row is ticked.
				foreach (DataGridViewRow row in dataGridViewCertificates.Rows)
				{
					DataGridViewCell check = row.Cells[(int)dataGridViewColumnCertificatesColumns.DefaultCheckBox];
					check.Value = false;
				}
				DataGridViewCell child = this.dataGridViewCertificates[(int)dataGridViewColumnCertificatesColumns.DefaultCheckBox, e.RowIndex];
				child.Value = true;
				child = this.dataGridViewCertificates[(int)dataGridViewColumnCertificatesColumns.CommonName, e.RowIndex];
				string strDefault = child.Value.ToString() + ".pfx";
				// The setter is posted for later, so the grid finishes handling this click before
				// OnDefaultChanged clears and rebuilds its rows.
				BeginInvoke(new MethodInvoker(() => Default = strDefault));
			}
		}

		/// <summary>
		/// Locks the default checkbox of a new certificate row whose name also exists as a ".cer"
		/// file in the user or system store. Rows with no name, and CSR rows (second cell
		/// "Import"), are skipped.
		/// </summary>
		private void dataGridViewCertificates_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
		{
			if (dataGridViewCertificates.Rows[e.RowIndex].Cells[(int)dataGridViewColumnCertificatesColumns.CommonName].Value == null)
				return;
			if (dataGridViewCertificates.Rows[e.RowIndex].Cells[(int)dataGridViewColumnCertificatesColumns.ImportExportButton].Value.ToString() != "Import")
			{
				string CertDir = m_SSLRegistry.GetStoreFilePath("SSL Certificates", "");
				string CertDirSystem = m_SSLRegistry.GetSystemFilePath("SSL Certificates", "");
				string temp = dataGridViewCertificates.Rows[e.RowIndex].Cells[(int)dataGridViewColumnCertificatesColumns.CommonName].Value.ToString();
				string checkfor = temp + ".cer";
				// The folder paths are joined directly to the file name, for example CertDir +
				// "site.cer".
				string src = CertDir + checkfor;
				string scr_system = CertDirSystem + checkfor;
				FileInfo current_user = new FileInfo(src);
				FileInfo system = new FileInfo(scr_system);
				if (current_user.Exists || system.Exists)
				{
					dataGridViewCertificates.Rows[e.RowIndex].Cells[(int)dataGridViewColumnCertificatesColumns.DefaultCheckBox].ReadOnly = true;
				}
			}
		}

		/// <summary>
		/// The cell the mouse last entered. Context-menu handlers use its RowIndex, and the MouseUp
		/// path sets it too when the grid is disabled.
		/// </summary>
		DataGridViewCellEventArgs mouseLocation;
		private void dataGridViewCertificates_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
		{
			mouseLocation = e;
		}

		/// <summary>
		/// Selects the pressed row on any button, so a right-clicked row is highlighted before its
		/// menu opens.
		/// </summary>
		private void dataGridViewCertificates_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
		{
			if (e.RowIndex >= 0)
			{
				foreach (DataGridViewRow row in dataGridViewCertificates.Rows)
				{
					row.Selected = false;
				}
				dataGridViewCertificates.Rows[e.RowIndex].Selected = true;
			}
		}

		private void SSLCertificates_SizeChanged(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Imports signed certificate text from the clipboard for the CSR row under the mouse. The
		/// text is written as ASCII with a trailing newline and the stream is rewound before it is
		/// parsed as PEM.
		/// </summary>
		private void pasteSignedCertificateToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				MemoryStream memStream = new MemoryStream();
				StreamWriter sw = new StreamWriter(memStream, Encoding.ASCII);
				sw.WriteLine(Clipboard.GetText());
				sw.Flush();
				memStream.Seek(0, SeekOrigin.Begin);

				DataGridViewRow row = dataGridViewCertificates.Rows[mouseLocation.RowIndex];
				string certName = row.Cells[0].Value.ToString().Substring(CSR_PREFIX.Length);
				ImportSignedCertificate(memStream, certName);

				// Closing the writer also closes the memory stream, so this waits until the import
				// has read it.
				sw.Close();
			}
			catch (Exception ex)
			{
				MessageBox.Show("Could not import pasted CSR\r\n" + ex.Message, strProgramTitle);
			}
		}

		/// <summary>
		/// Adds a CA certificate to a stored PFX's chain and writes the PFX back with the same
		/// password. Every failure throws an exception whose message the caller shows.
		/// </summary>
		private void AddIntermediateCertificate(string existingFilePath, string existingPassword, string newFilePath)
		{
			if (File.Exists(existingFilePath) && File.Exists(newFilePath))
			{
				SBCustomCertStorage.TElMemoryCertStorage certStore = new SBCustomCertStorage.TElMemoryCertStorage();
				using (FileStream stream = new FileStream(existingFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
				{
					int idx = certStore.LoadFromStreamPFX(stream, existingPassword, 0);
					stream.Close();
					if (idx == 0)
					{
						// Builds the chain from the first certificate in the file. Only an
						// incomplete chain may be extended.
						SBX509.TElX509CertificateChain chain = certStore.BuildChain(0);
						if (!chain.Complete)
						{
							// The new certificate must validate the current top of the chain, its
							// last entry, so it can only add the next issuer up.
							SBX509.TElX509Certificate lastCert = chain.get_Certificates(chain.Count - 1);
							// The new file is loaded with empty passwords.
							SBX509.TElX509Certificate newCert = SSLCertManagement.LoadCertFromFile(newFilePath, "", "");
							if (lastCert.ValidateWithCA(newCert))
							{
								certStore.Add(newCert, false);
								using (FileStream oStream = new FileStream(existingFilePath, FileMode.Open, FileAccess.Write, FileShare.Read))
								{
									certStore.SaveToStreamPFX(oStream, existingPassword);
									oStream.Close();
								}
							}
							else
								throw new Exception("New certificate does not validate the last certificate in this chain.");
						}
						else
							throw new Exception("New certificate not added because this certificate chain is already complete.");
					}
					else
						throw new Exception("Unable to load existing certificate.");
				}
			}
			else
				throw new Exception("File not found.");
		}

		/// <summary>
		/// Adds an intermediate certificate to the row's PFX. This is refused for the in-use
		/// default when the control is read-only.
		/// </summary>
		private void toolStripMenuItemAddCertPFX_Click(object sender, EventArgs e)
		{
			try
			{
				DataGridViewRow row = dataGridViewCertificates.Rows[mouseLocation.RowIndex];
				string fileName = string.Format("{0}.pfx", row.Cells[0].Value);
				if (readOnly && Default == fileName)
				{
					MessageBox.Show("Cannot alter certificate that is currently in use", strProgramTitle);
					return;
				}
				DialogResult diaRes = openFileDialog1.ShowDialog();
				if (diaRes == DialogResult.OK)
				{
					string existingFile = m_SSLRegistry.GetLoadFilePath("SSL Certificates", fileName);
					string existingPwd = m_SSLRegistry.ReadPassword("", fileName);
					AddIntermediateCertificate(existingFile, existingPwd, openFileDialog1.FileName);
					MessageBox.Show(this, "Certificated added to chain.", strProgramTitle);
				}
			}
			catch (Exception exc)
			{
				MessageBox.Show(this, exc.Message, strProgramTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Only CSR rows hold a button cell in this column, so only they start the
		/// signed-certificate import. The index checks drop header clicks and stale rows.
		/// </summary>
		private void dataGridViewCertificates_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{
			if (e.ColumnIndex == (int)dataGridViewColumnCertificatesColumns.ImportExportButton && e.RowIndex >= 0 && e.RowIndex < dataGridViewCertificates.Rows.Count)
			{
				if (dataGridViewCertificates[e.ColumnIndex, e.RowIndex].GetType() == typeof(DataGridViewButtonCell))
				{
					toolStripMenuItemCompleteCSR_Click(sender, e);
				}
			}
		}

		/// <summary>
		/// Returns the first row that is not a CSR, with ".pfx" added, or "" if there is none. For
		/// example, rows "Incomplete CSR: a" and "b" give "b.pfx".
		/// </summary>
		private string DefaultCertFileName()
		{
			string rVal = "";
			foreach (DataGridViewRow row in dataGridViewCertificates.Rows)
			{
				if (!row.Cells[(int)dataGridViewColumnCertificatesColumns.CommonName].Value.ToString().StartsWith(CSR_PREFIX))
				{
					rVal = string.Format("{0}.pfx", row.Cells[(int)dataGridViewColumnCertificatesColumns.CommonName].Value);
					break;
				}
			}
			return rVal;
		}

		private void contextMenuStripCER_Opening(object sender, CancelEventArgs e)
		{
		}

		/// <summary>
		/// Like the PFX view, but loads the certificate with no password. Load or display errors
		/// inside the stream block show a plain failure message.
		/// </summary>
		private void toolStripMenuItemViewCER_Click(object sender, EventArgs e)
		{
			try
			{
				bool readOnly = false;
				DataGridViewRow row = dataGridViewCertificates.Rows[mouseLocation.RowIndex];
				string fileName = string.Format("{0}.cer", row.Cells[(int)dataGridViewColumnCertificatesColumns.CommonName].Value);
				string passwd = m_SSLRegistry.ReadPassword("", fileName, out readOnly);
				string loadExisting = m_SSLRegistry.GetLoadFilePath("SSL Certificates", fileName);

				SBX509Ex.TElX509CertificateEx cert = new SBX509Ex.TElX509CertificateEx();
				using (FileStream stream = new FileStream(loadExisting, FileMode.Open, FileAccess.Read, FileShare.Read))
				{
					try
					{
						cert.LoadFromStream(stream, 0);
						stream.Close();
						string keyType = string.Format("Key type: {0}:{1} bits \r\n",
							SBConstants.__Global.GetAlgorithmNameByOID(cert.SignatureAlgorithmIdentifier.AlgorithmOID),
							cert.KeyMaterial.Bits);
						string temp = keyType;

						temp = string.Format("CommonName:\t{0}\r\n", cert.SubjectName.CommonName);
						temp += string.Format("Email:\t\t{0}\r\n", cert.SubjectName.EMailAddress);
						temp += string.Format("City:\t\t{0}\r\n", cert.SubjectName.Locality);
						temp += string.Format("State:\t\t{0}\r\n", cert.SubjectName.StateOrProvince);
						temp += string.Format("Country:\t\t{0}\r\n", cert.SubjectName.Country);
						temp += string.Format("Organization:\t{0}\r\n", cert.SubjectName.Organization);
						temp += string.Format("Unit:\t\t{0}\r\n", cert.SubjectName.OrganizationUnit);
						string certDetails = temp;

						temp = string.Format("CommonName:\t{0}\r\n", cert.IssuerName.CommonName);
						temp += string.Format("Email:\t\t{0}\r\n", cert.IssuerName.EMailAddress);
						temp += string.Format("City:\t\t{0}\r\n", cert.IssuerName.Locality);
						temp += string.Format("State:\t\t{0}\r\n", cert.IssuerName.StateOrProvince);
						temp += string.Format("Country:\t\t{0}\r\n", cert.IssuerName.Country);
						temp += string.Format("Organization:\t{0}\r\n", cert.IssuerName.Organization);
						temp += string.Format("Unit:\t\t{0}\r\n", cert.IssuerName.OrganizationUnit);
						string issuerDetails = temp;

						SSLCertProperties frm = new SSLCertProperties(certDetails, issuerDetails, passwd, keyType, readOnly, true);
						frm.ShowDialog();
					}
					catch
					{
						MessageBox.Show(string.Format("Certificate load failed"), strProgramTitle,
							MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format("Certificate load failed:\r\n{0}", ex.Message), strProgramTitle,
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Passes "cer" to the shared delete, which builds the file name from the first column.
		/// </summary>
		private void toolStripMenuItemDeleteCER_Click(object sender, EventArgs e)
		{
			this.toolStripMenuItemDeleteCER_or_PFX_Click(sender, e, "cer");
		}

		/// <summary>
		/// Switches the grid between normal and greyed colours. While the grid is disabled it also
		/// clears the current cell and makes the grid read-only.
		/// </summary>
		private void dataGridViewCertificates_EnabledChanged(object sender, EventArgs e)
		{
			if (dataGridViewCertificates.Enabled)
			{
				dataGridViewCertificates.DefaultCellStyle.BackColor = System.Drawing.SystemColors.Window;
				dataGridViewCertificates.DefaultCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
				dataGridViewCertificates.ColumnHeadersDefaultCellStyle.BackColor = System.Drawing.SystemColors.Window;
				dataGridViewCertificates.ColumnHeadersDefaultCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
				dataGridViewCertificates.ReadOnly = false;
				dataGridViewCertificates.EnableHeadersVisualStyles = true;
			}
			else
			{
				dataGridViewCertificates.DefaultCellStyle.BackColor = System.Drawing.SystemColors.Control;
				dataGridViewCertificates.DefaultCellStyle.ForeColor = System.Drawing.SystemColors.GrayText;
				dataGridViewCertificates.ColumnHeadersDefaultCellStyle.BackColor = System.Drawing.SystemColors.Control;
				dataGridViewCertificates.ColumnHeadersDefaultCellStyle.ForeColor = System.Drawing.SystemColors.GrayText;
				dataGridViewCertificates.CurrentCell = null;
				dataGridViewCertificates.ReadOnly = true;
				dataGridViewCertificates.EnableHeadersVisualStyles = false;
			}
		}

		/// <summary>
		/// Frees the designer container and, through it, the context menus created with it.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the controls, the three grid columns and the three context menus (CSR, PFX, CER),
		/// and wires the grid and menu events used above.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.buttonCreate = new System.Windows.Forms.Button();
			this.buttonImport = new System.Windows.Forms.Button();
			this.label4 = new System.Windows.Forms.Label();
			this.dataGridViewCertificates = new System.Windows.Forms.DataGridView();
			this.columnCommonName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.columnExpiration = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.columnDefault = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.label3 = new System.Windows.Forms.Label();
			this.RoboHelp = new System.Windows.Forms.HelpProvider();
			this.contextMenuStripCSR = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.pasteSignedCertificateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemCompleteCSR = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemDeleteCSR = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemExportCSR = new System.Windows.Forms.ToolStripMenuItem();
			this.contextMenuStripPFX = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.toolStripMenuItemDeletePFX = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemExportPFX = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemViewPFX = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemAddCertPFX = new System.Windows.Forms.ToolStripMenuItem();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.contextMenuStripCER = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.toolStripMenuItemDeleteCER = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemExportCER = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemViewCER = new System.Windows.Forms.ToolStripMenuItem();
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewCertificates)).BeginInit();
			this.contextMenuStripCSR.SuspendLayout();
			this.contextMenuStripPFX.SuspendLayout();
			this.contextMenuStripCER.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonCreate
			// 
			this.buttonCreate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonCreate.Location = new System.Drawing.Point(16, 172);
			this.buttonCreate.Name = "buttonCreate";
			this.buttonCreate.Size = new System.Drawing.Size(83, 24);
			this.buttonCreate.TabIndex = 3;
			this.buttonCreate.Text = "Create";
			this.buttonCreate.Click += new System.EventHandler(this.buttonCreate_Click);
			// 
			// buttonImport
			// 
			this.buttonImport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonImport.Location = new System.Drawing.Point(248, 172);
			this.buttonImport.Name = "buttonImport";
			this.buttonImport.Size = new System.Drawing.Size(83, 24);
			this.buttonImport.TabIndex = 2;
			this.buttonImport.Text = "Import";
			this.buttonImport.Click += new System.EventHandler(this.buttonImport_Click);
			// 
			// label4
			// 
			this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.label4.Location = new System.Drawing.Point(101, 174);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(146, 16);
			this.label4.TabIndex = 13;
			this.label4.Text = "Right-Click a Row for Options";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// dataGridViewCertificates
			// 
			this.dataGridViewCertificates.AllowUserToAddRows = false;
			this.dataGridViewCertificates.AllowUserToDeleteRows = false;
			this.dataGridViewCertificates.AllowUserToResizeColumns = false;
			this.dataGridViewCertificates.AllowUserToResizeRows = false;
			this.dataGridViewCertificates.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.dataGridViewCertificates.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.dataGridViewCertificates.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridViewCertificates.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
				this.columnCommonName,
				this.columnExpiration,
				this.columnDefault});
			this.dataGridViewCertificates.Location = new System.Drawing.Point(16, 21);
			this.dataGridViewCertificates.MultiSelect = false;
			this.dataGridViewCertificates.Name = "dataGridViewCertificates";
			this.dataGridViewCertificates.ReadOnly = true;
			this.dataGridViewCertificates.RowHeadersVisible = false;
			this.dataGridViewCertificates.RowTemplate.Height = 28;
			this.dataGridViewCertificates.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dataGridViewCertificates.Size = new System.Drawing.Size(316, 145);
			this.dataGridViewCertificates.TabIndex = 12;
			this.dataGridViewCertificates.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewCertificates_CellContentClick);
			this.dataGridViewCertificates.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridViewCertificates_CellMouseClick);
			this.dataGridViewCertificates.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridViewCertificates_CellMouseDown);
			this.dataGridViewCertificates.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewCertificates_CellMouseEnter);
			this.dataGridViewCertificates.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.dataGridViewCertificates_RowsAdded);
			this.dataGridViewCertificates.EnabledChanged += new System.EventHandler(this.dataGridViewCertificates_EnabledChanged);
			// 
			// columnCommonName
			// 
			this.columnCommonName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.columnCommonName.FillWeight = 50F;
			this.columnCommonName.HeaderText = "Subject / Common Name";
			this.columnCommonName.Name = "columnCommonName";
			this.columnCommonName.ReadOnly = true;
			this.columnCommonName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			// 
			// columnExpiration
			// 
			this.columnExpiration.FillWeight = 30F;
			this.columnExpiration.HeaderText = "Expires";
			this.columnExpiration.Name = "columnExpiration";
			this.columnExpiration.ReadOnly = true;
			this.columnExpiration.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			// 
			// columnDefault
			// 
			this.columnDefault.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.columnDefault.FillWeight = 10F;
			this.columnDefault.HeaderText = "Default";
			this.columnDefault.MinimumWidth = 50;
			this.columnDefault.Name = "columnDefault";
			this.columnDefault.ReadOnly = true;
			this.columnDefault.Width = 50;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(21, 5);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(189, 13);
			this.label3.TabIndex = 11;
			this.label3.Text = "TLS Certificates and Signing Requests";
			// 
			// RoboHelp
			// 
			this.RoboHelp.HelpNamespace = "";
			// 
			// contextMenuStripCSR
			// 
			this.contextMenuStripCSR.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.pasteSignedCertificateToolStripMenuItem,
				this.toolStripMenuItemCompleteCSR,
				this.toolStripMenuItemDeleteCSR,
				this.toolStripMenuItemExportCSR});
			this.contextMenuStripCSR.Name = "contextMenuStripCSR";
			this.contextMenuStripCSR.Size = new System.Drawing.Size(207, 92);
			// 
			// pasteSignedCertificateToolStripMenuItem
			// 
			this.pasteSignedCertificateToolStripMenuItem.Name = "pasteSignedCertificateToolStripMenuItem";
			this.pasteSignedCertificateToolStripMenuItem.Size = new System.Drawing.Size(206, 22);
			this.pasteSignedCertificateToolStripMenuItem.Text = "Paste Signed Certificate";
			this.pasteSignedCertificateToolStripMenuItem.Click += new System.EventHandler(this.pasteSignedCertificateToolStripMenuItem_Click);
			// 
			// toolStripMenuItemCompleteCSR
			// 
			this.toolStripMenuItemCompleteCSR.Name = "toolStripMenuItemCompleteCSR";
			this.toolStripMenuItemCompleteCSR.Size = new System.Drawing.Size(206, 22);
			this.toolStripMenuItemCompleteCSR.Text = "Import Signed Certificate";
			this.toolStripMenuItemCompleteCSR.Click += new System.EventHandler(this.toolStripMenuItemCompleteCSR_Click);
			// 
			// toolStripMenuItemDeleteCSR
			// 
			this.toolStripMenuItemDeleteCSR.Name = "toolStripMenuItemDeleteCSR";
			this.toolStripMenuItemDeleteCSR.Size = new System.Drawing.Size(206, 22);
			this.toolStripMenuItemDeleteCSR.Text = "Delete Signing Request";
			this.toolStripMenuItemDeleteCSR.Click += new System.EventHandler(this.toolStripMenuItemDeleteCSR_Click);
			// 
			// toolStripMenuItemExportCSR
			// 
			this.toolStripMenuItemExportCSR.Name = "toolStripMenuItemExportCSR";
			this.toolStripMenuItemExportCSR.Size = new System.Drawing.Size(206, 22);
			this.toolStripMenuItemExportCSR.Text = "Export Signing Request";
			this.toolStripMenuItemExportCSR.Click += new System.EventHandler(this.toolStripMenuItemExportCSR_Click);
			// 
			// contextMenuStripPFX
			// 
			this.contextMenuStripPFX.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.toolStripMenuItemDeletePFX,
				this.toolStripMenuItemExportPFX,
				this.toolStripMenuItemViewPFX,
				this.toolStripMenuItemAddCertPFX});
			this.contextMenuStripPFX.Name = "contextMenuStripCSR";
			this.contextMenuStripPFX.Size = new System.Drawing.Size(224, 92);
			// 
			// toolStripMenuItemDeletePFX
			// 
			this.toolStripMenuItemDeletePFX.Name = "toolStripMenuItemDeletePFX";
			this.toolStripMenuItemDeletePFX.Size = new System.Drawing.Size(223, 22);
			this.toolStripMenuItemDeletePFX.Text = "Delete Certificate";
			this.toolStripMenuItemDeletePFX.Click += new System.EventHandler(this.toolStripMenuItemDeletePFX_Click);
			// 
			// toolStripMenuItemExportPFX
			// 
			this.toolStripMenuItemExportPFX.Name = "toolStripMenuItemExportPFX";
			this.toolStripMenuItemExportPFX.Size = new System.Drawing.Size(223, 22);
			this.toolStripMenuItemExportPFX.Text = "Export Certificate";
			this.toolStripMenuItemExportPFX.Click += new System.EventHandler(this.toolStripMenuItemExportPFX_Click);
			// 
			// toolStripMenuItemViewPFX
			// 
			this.toolStripMenuItemViewPFX.Name = "toolStripMenuItemViewPFX";
			this.toolStripMenuItemViewPFX.Size = new System.Drawing.Size(223, 22);
			this.toolStripMenuItemViewPFX.Text = "View Certificate Details";
			this.toolStripMenuItemViewPFX.Click += new System.EventHandler(this.toolStripMenuItemViewPFX_Click);
			// 
			// toolStripMenuItemAddCertPFX
			// 
			this.toolStripMenuItemAddCertPFX.Name = "toolStripMenuItemAddCertPFX";
			this.toolStripMenuItemAddCertPFX.Size = new System.Drawing.Size(223, 22);
			this.toolStripMenuItemAddCertPFX.Text = "Add Intermediate Certificate";
			this.toolStripMenuItemAddCertPFX.Click += new System.EventHandler(this.toolStripMenuItemAddCertPFX_Click);
			// 
			// openFileDialog1
			// 
			this.openFileDialog1.Filter = "Certificate Files (*.cer; *.crt; *.pem; *.p12;*.pfx)|*.cer; *.crt; *.pem; *.p12;*.pfx|All files (*.*)|*.*";
			this.openFileDialog1.Title = "Locate Certificate File";
			// 
			// contextMenuStripCER
			// 
			this.contextMenuStripCER.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.toolStripMenuItemDeleteCER,
				this.toolStripMenuItemExportCER,
				this.toolStripMenuItemViewCER});
			this.contextMenuStripCER.Name = "contextMenuStripCSR";
			this.contextMenuStripCER.Size = new System.Drawing.Size(195, 70);
			this.contextMenuStripCER.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripCER_Opening);
			// 
			// toolStripMenuItemDeleteCER
			// 
			this.toolStripMenuItemDeleteCER.Name = "toolStripMenuItemDeleteCER";
			this.toolStripMenuItemDeleteCER.Size = new System.Drawing.Size(194, 22);
			this.toolStripMenuItemDeleteCER.Text = "Delete Certificate";
			this.toolStripMenuItemDeleteCER.Click += new System.EventHandler(this.toolStripMenuItemDeleteCER_Click);
			// 
			// toolStripMenuItemExportCER
			// 
			this.toolStripMenuItemExportCER.Name = "toolStripMenuItemExportCER";
			this.toolStripMenuItemExportCER.Size = new System.Drawing.Size(194, 22);
			this.toolStripMenuItemExportCER.Text = "Export Certificate";
			// 
			// toolStripMenuItemViewCER
			// 
			this.toolStripMenuItemViewCER.Name = "toolStripMenuItemViewCER";
			this.toolStripMenuItemViewCER.Size = new System.Drawing.Size(194, 22);
			this.toolStripMenuItemViewCER.Text = "View Certificate Details";
			this.toolStripMenuItemViewCER.Click += new System.EventHandler(this.toolStripMenuItemViewCER_Click);
			// 
			// SSLCertificates
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.AutoScroll = true;
			this.AutoSize = true;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.Controls.Add(this.buttonCreate);
			this.Controls.Add(this.buttonImport);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.dataGridViewCertificates);
			this.Controls.Add(this.label3);
			this.Name = "SSLCertificates";
			this.Size = new System.Drawing.Size(350, 199);
			this.SizeChanged += new System.EventHandler(this.SSLCertificates_SizeChanged);
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewCertificates)).EndInit();
			this.contextMenuStripCSR.ResumeLayout(false);
			this.contextMenuStripPFX.ResumeLayout(false);
			this.contextMenuStripCER.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Exposes the grid to callers, including its rows as LoadSettings fills them.
		/// </summary>
		public System.Windows.Forms.DataGridView CertList
		{
			get { return dataGridViewCertificates; }
		}

		/// <summary>
		/// Owns the context menus created in InitializeComponent, which Dispose frees through it.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Button buttonCreate;
		private System.Windows.Forms.Button buttonImport;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.DataGridView dataGridViewCertificates;
		private System.Windows.Forms.Label label3;
		/// <summary>
		/// Public so callers can attach help topics. Initialize sets its help file path.
		/// </summary>
		public System.Windows.Forms.HelpProvider RoboHelp;
		private System.Windows.Forms.ContextMenuStrip contextMenuStripCSR;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemCompleteCSR;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemDeleteCSR;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemExportCSR;
		private System.Windows.Forms.ContextMenuStrip contextMenuStripPFX;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemDeletePFX;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemExportPFX;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemViewPFX;
		private System.Windows.Forms.ToolStripMenuItem pasteSignedCertificateToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAddCertPFX;
		/// <summary>
		/// File picker used when adding an intermediate certificate to a PFX.
		/// </summary>
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.DataGridViewTextBoxColumn columnCommonName;
		private System.Windows.Forms.DataGridViewTextBoxColumn columnExpiration;
		/// <summary>
		/// Its header text decides UseDefault and is set by Initialize.
		/// </summary>
		private System.Windows.Forms.DataGridViewCheckBoxColumn columnDefault;
		private System.Windows.Forms.ContextMenuStrip contextMenuStripCER;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemDeleteCER;
		/// <summary>
		/// The CER menu's Export item has no click handler attached.
		/// </summary>
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemExportCER;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemViewCER;
	}
}
