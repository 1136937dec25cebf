/*
 * A dialog that edits a caller-supplied string collection of SSH public keys. On load, each stored
 * string is parsed with SBSSHKeyStorage and handed to ImportKey, which re-saves the key in OpenSSH
 * form and lists it under that text, so a key already listed is skipped. File import, the Paste
 * button and Shift+Insert or Ctrl+V in the list all go through ImportKey too. Edits stay in the
 * list view until OK, when SaveSettings rebuilds the collection from the item tags. For non-group
 * use, two radio buttons pick whether a key alone or a key and a password is required; the choice
 * is seeded from preloadBothRequired and read back through BothRequired.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.IO;

using RoboFTPServer;
using RoboServerLib;
using RoboLibrary;
using System.Drawing;

namespace RoboServerConsole
{
  public class SSHPublicKeys : System.Windows.Forms.Form
  {
    /// <summary>
    /// Result codes from LoadPublicKey that ImportKey turns into specific messages; any other
    /// nonzero code gets the generic message.
    /// </summary>
    private const int SB_ERROR_SUCCESS = 0;
    private const int SB_ERROR_SSHKEY_INVALID_PUBLIC_KEY = 0x0D01;
    private const int SB_ERROR_SSHKEY_READ_FILE = 0x0D03;
    private const int SB_ERROR_SSHKEY_ALGORITHM_UNSUPPORTED = 0x0D05;
    private const int SB_ERROR_SSHKEY_INTERNAL_ERROR = 0x0D06;
    private const int SB_ERROR_SSHKEY_BUFFER_TOO_SMALL = 0x0D07;
    private const int SB_ERROR_SSHKEY_PEM_ALGORITHM_UNSUPPORTED = 0x0D0A;

    private ListView listViewSSHPublicKey;
    private Button buttonImport;
    private Button buttonRemove;
    private Button buttonOK;
    private Button buttonCancel;
    private System.Windows.Forms.OpenFileDialog openFileDialogImportSSHPublicKey;
    private System.Windows.Forms.Button buttonPaste;
    private ToolTip toolTip1;
    private IContainer components;
    /// <summary>
    /// The caller's collection, read in LoadSettings and cleared and refilled in place by
    /// SaveSettings.
    /// </summary>
    private RSStringCollection CRSStringCollection;
    private RadioButton radioButtonEither;
    private RadioButton radioButtonBoth;
    /// <summary>
    /// When true, the radio buttons are never shown, so BothRequired stays false unless
    /// preloadBothRequired checked Both.
    /// </summary>
    private bool IsGroup;
    private ColumnHeader columnHeaderKeys;
    /// <summary>
    /// Read only in LoadSettings during the Load event, so it must be set before the form is shown.
    /// </summary>
    public bool preloadBothRequired;

    public SSHPublicKeys(RSStringCollection StringCollection, bool isgroup)
    {
      IsGroup = isgroup;
      InitializeComponent();
      CRSStringCollection = StringCollection;
    }

    private void SSHPublicKeys_Load(object sender, EventArgs e)
    {
      // LoadSettings runs each stored key through ImportKey, and ImportKey and the radio handlers
      // enable OK. Disabling OK afterwards means it only becomes enabled after a change the user
      // makes.
      LoadSettings();
      buttonRemove.Enabled = false;
      buttonOK.Enabled = false;
    }

    /// <summary>
    /// nSuccess is the code from LoadPublicKey on key. Only a zero code adds an item; every other
    /// code just shows a message.
    /// </summary>
    private void ImportKey(SBSSHKeyStorage.TElSSHKey key, int nSuccess)
    {
      switch (nSuccess)
      {
        case SB_ERROR_SUCCESS:
          key.KeyFormat = SBSSHKeyStorage.TSBSSHKeyFormat.kfOpenSSH;
          byte[] bArray = new byte[16384];
          int nLength = bArray.Length;
          // nLength goes in as the buffer capacity of 16384 bytes and comes back as the number of
          // bytes written.
          key.SavePublicKey(ref bArray, ref nLength, SBUtils.TSBEOLMarker.eolNone);
          string sKey = Encoding.ASCII.GetString(bArray, 0, nLength);
          sKey = sKey.Trim();
          // The item name is the trimmed OpenSSH text, so a key is detected as a duplicate even
          // when it was loaded from a different format.
          if (!listViewSSHPublicKey.Items.ContainsKey(sKey))
          {
            // max display item length is 259
            string sKeyDisplay = sKey;
            if (sKey.Length > 259)
            {
              // Example: a 400-character key is shown as its first 127 characters, " ... ", and
              // its last 127 characters, which is 127 + 5 + 127 = 259 characters.
              sKeyDisplay = String.Format("{0} ... {1}", sKey.Substring(0, 127), sKey.Substring(sKey.Length - 127, 127));
            }

            ListViewItem listViewItem = listViewSSHPublicKey.Items.Add(sKey, sKeyDisplay, 0);
            // The full key is kept in Tag because the display text may be shortened; SaveSettings
            // writes out the Tag.
            listViewItem.Tag = sKey;

            // The radio buttons are shown once a key is listed, except for groups.
            radioButtonBoth.Enabled = radioButtonBoth.Visible = radioButtonEither.Enabled = radioButtonEither.Visible = !IsGroup;

            buttonOK.Enabled = true;
            listViewSSHPublicKey.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
          }
          break;
        // errors
        case SB_ERROR_SSHKEY_INVALID_PUBLIC_KEY:
          MessageBox.Show(this, "Publc key is invalid.", "Could not load public key!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
          break;
        case SB_ERROR_SSHKEY_READ_FILE:
          MessageBox.Show(this, "Error of reading from file.", "Could not load public key!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
          break;
        case SB_ERROR_SSHKEY_ALGORITHM_UNSUPPORTED:
          MessageBox.Show(this, "Algorithm is unsupported.", "Could not load public key!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
          break;
        case SB_ERROR_SSHKEY_INTERNAL_ERROR:
          MessageBox.Show(this, "Internal error.", "Could not load public key!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
          break;
        case SB_ERROR_SSHKEY_BUFFER_TOO_SMALL:
          MessageBox.Show(this, "Buffer is to small.", "Could not load public key!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
          break;
        case SB_ERROR_SSHKEY_PEM_ALGORITHM_UNSUPPORTED:
          MessageBox.Show(this, "PEM algorithm is unsupported.", "Could not load public key!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
          break;
        default:
          MessageBox.Show(this, "Unexpected error: " + nSuccess, "Could not load public key!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
          break;
      }
      return;
    }
    private void buttonImport_Click(object sender, System.EventArgs e)
    {
      try
      {
        // The install directory is read from the server configuration only to seed the file
        // dialog's starting folder; any failure there is swallowed so importing still works.
        string installDirectory = new RSGlobalConfig().InstallDir;
        try
        {
          if (Directory.Exists(installDirectory))
          {
            // GetDirectoryName drops the last path segment, so the dialog opens in the parent
            // folder unless InstallDir ends with a separator.
            openFileDialogImportSSHPublicKey.InitialDirectory = Path.GetDirectoryName(installDirectory).ToString();
          }
        }
        catch
        { }
      }
      catch { }
      System.Windows.Forms.DialogResult dlgResult = this.openFileDialogImportSSHPublicKey.ShowDialog(this);
      if (dlgResult == System.Windows.Forms.DialogResult.OK)
      {
        try
        {
          SBSSHKeyStorage.TElSSHKey key = new SBSSHKeyStorage.TElSSHKey();
          // LoadPublicKey's result code is reported by ImportKey. An exception thrown while
          // creating or loading the key is shown here instead.
          ImportKey(key, key.LoadPublicKey(openFileDialogImportSSHPublicKey.FileName));
        }
        catch (Exception ex)
        {
          MessageBox.Show(this, ex.Message, "Could not load public key!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
      }
    }

    private void buttonCancel_Click(object sender, System.EventArgs e)
    {
      this.Close();
    }

    private void listViewSSHPublicKey_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      // MultiSelect is off, so Remove is enabled only when the single focused item is also
      // selected.
      if (listViewSSHPublicKey.FocusedItem != null)
      {
        buttonRemove.Enabled = listViewSSHPublicKey.FocusedItem.Selected;
      }
      else
      {
        buttonRemove.Enabled = false;
      }
    }

    private void buttonOK_Click(object sender, System.EventArgs e)
    {
      // The collection is saved before the dialog result is set. SaveSettings catches its own
      // errors, so the dialog still closes with OK after a failed save.
      SaveSettings();
      DialogResult = DialogResult.OK;
      Close();
    }

    private void LoadSettings()
    {
      try
      {
        // Each string is parsed as ASCII bytes. A key that fails to parse shows a message and is
        // left out of the list, so a later OK removes it from the collection.
        foreach (string sPublicKey in CRSStringCollection)
        {
          SBSSHKeyStorage.TElSSHKey key = new SBSSHKeyStorage.TElSSHKey();
          byte[] bIn = System.Text.Encoding.ASCII.GetBytes(sPublicKey);
          ImportKey(key, key.LoadPublicKey(bIn, bIn.Length));
        }

        // The radio buttons are hidden for groups and whenever no key is listed.
        radioButtonBoth.Enabled = radioButtonBoth.Visible = radioButtonEither.Enabled = radioButtonEither.Visible = (!IsGroup && listViewSSHPublicKey.Items.Count > 0);

        listViewSSHPublicKey.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
        listViewSSHPublicKey.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);

        // Setting Checked raises the CheckedChanged handlers, which may enable OK; the Load
        // handler disables OK again afterwards.
        if (this.preloadBothRequired)
        {
          radioButtonBoth.Checked = true;
          radioButtonEither.Checked = false;
        }
        else
        {
          radioButtonBoth.Checked = false;
          radioButtonEither.Checked = true;
        }
      }
      catch (Exception e)
      {
        MessageBoxEx.Show(this, "Unable to load keys.\n\nError: " + e.Message, "SSH Public Keys", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    private void SaveSettings()
    {
      try
      {
        // The collection is rebuilt from scratch in list order, so removed items disappear from it
        // and no entries are added twice.
        CRSStringCollection.Clear();
        foreach (ListViewItem listViewItem in listViewSSHPublicKey.Items)
        {
          CRSStringCollection.Add(listViewItem.Tag.ToString());
        }
      }
      catch (Exception e)
      {
        MessageBoxEx.Show(this, "Unable to save keys.\n\nError: " + e.Message, "SSH Public Keys", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    private void buttonRemove_Click(object sender, System.EventArgs e)
    {
      try
      {
        foreach (ListViewItem listViewItem in listViewSSHPublicKey.SelectedItems)
        {
          listViewSSHPublicKey.Items.Remove(listViewItem);
          // Removing an item counts as a change, so OK becomes available.
          buttonOK.Enabled = true;
        }
        listViewSSHPublicKey.Sort();

        radioButtonBoth.Enabled = radioButtonBoth.Visible = radioButtonEither.Enabled = radioButtonEither.Visible = (!IsGroup && listViewSSHPublicKey.Items.Count > 0);
        // When the last key is removed in non-group mode, Either is forced back on, so a Both
        // choice does not linger if keys are added again.
        if (!IsGroup && !radioButtonEither.Visible)
        {
          radioButtonEither.Checked = true;
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show(this, ex.Message, "Could not remove public key!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
      }
    }

    private void buttonPaste_Click(object sender, EventArgs e)
    {
      CopyFromClipboard();
    }

    private void listViewSSHPublicKey_KeyDown(object sender, KeyEventArgs e)
    {
      // Shift+Insert and Ctrl+V in the list do the same thing as the Paste button.
      if ((e.Shift && e.KeyCode == Keys.Insert) || (e.Control && e.KeyCode == Keys.V))
      {
        CopyFromClipboard();
      }
    }

    private void CopyFromClipboard()
    {
      try
      {
        SBSSHKeyStorage.TElSSHKey key = new SBSSHKeyStorage.TElSSHKey();
        // The clipboard text is treated as ASCII, and the resulting parse code is reported by
        // ImportKey like a file import.
        byte[] bIn = System.Text.Encoding.ASCII.GetBytes(Clipboard.GetText());
        ImportKey(key, key.LoadPublicKey(bIn, bIn.Length));
      }
      catch (Exception ex)
      {
        MessageBox.Show(this, ex.Message, "Could not load public key!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
      }
    }

    public bool BothRequired
    {
      get
      {
        // With no keys listed this returns false even when Both is checked.
        return (this.radioButtonBoth.Checked && listViewSSHPublicKey.Items.Count > 0);
      }
    }

    private void radioButtonBoth_CheckedChanged(object sender, EventArgs e)
    {
      // Changing the requirement only counts as an edit when at least one key is listed.
      if (listViewSSHPublicKey.Items.Count > 0)
      {
        buttonOK.Enabled = true;
      }
    }

    private void radioButtonEither_CheckedChanged(object sender, EventArgs e)
    {
      if (listViewSSHPublicKey.Items.Count > 0)
      {
        buttonOK.Enabled = true;
      }
    }

    #region Windows Form Designer generated code
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        // The container owns toolTip1, so the tooltip is disposed here.
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.listViewSSHPublicKey = new System.Windows.Forms.ListView();
      this.columnHeaderKeys = new ColumnHeader();
      this.buttonImport = new System.Windows.Forms.Button();
      this.buttonRemove = new System.Windows.Forms.Button();
      this.buttonOK = new System.Windows.Forms.Button();
      this.buttonCancel = new System.Windows.Forms.Button();
      this.openFileDialogImportSSHPublicKey = new System.Windows.Forms.OpenFileDialog();
      this.buttonPaste = new System.Windows.Forms.Button();
      this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
      this.radioButtonEither = new RadioButton();
      this.radioButtonBoth = new RadioButton();
      this.SuspendLayout();
      // 
      // listViewSSHPublicKey
      // 
      this.listViewSSHPublicKey.Alignment = System.Windows.Forms.ListViewAlignment.Left;
      this.listViewSSHPublicKey.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this.listViewSSHPublicKey.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.columnHeaderKeys });
      this.listViewSSHPublicKey.FullRowSelect = true;
      this.listViewSSHPublicKey.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
      this.listViewSSHPublicKey.Location = new System.Drawing.Point(12, 12);
      this.listViewSSHPublicKey.MultiSelect = false;
      this.listViewSSHPublicKey.Name = "listViewSSHPublicKey";
      this.listViewSSHPublicKey.ShowItemToolTips = true;
      this.listViewSSHPublicKey.Size = new System.Drawing.Size(407, 244);
      this.listViewSSHPublicKey.TabIndex = 0;
      this.listViewSSHPublicKey.UseCompatibleStateImageBehavior = false;
      this.listViewSSHPublicKey.View = System.Windows.Forms.View.Details;
      this.listViewSSHPublicKey.SelectedIndexChanged += new System.EventHandler(this.listViewSSHPublicKey_SelectedIndexChanged);
      this.listViewSSHPublicKey.KeyDown += new KeyEventHandler(this.listViewSSHPublicKey_KeyDown);
      // 
      // columnHeaderKeys
      // 
      this.columnHeaderKeys.Text = "SSH Public Keys";
      this.columnHeaderKeys.Width = 300;
      // 
      // buttonImport
      // 
      this.buttonImport.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
      this.buttonImport.Location = new System.Drawing.Point(12, 281);
      this.buttonImport.Name = "buttonImport";
      this.buttonImport.Size = new System.Drawing.Size(57, 27);
      this.buttonImport.TabIndex = 1;
      this.buttonImport.Text = "Import";
      this.toolTip1.SetToolTip(this.buttonImport, "Import public SSH key from a file");
      this.buttonImport.UseVisualStyleBackColor = true;
      this.buttonImport.Click += new System.EventHandler(this.buttonImport_Click);
      // 
      // buttonRemove
      // 
      this.buttonRemove.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
      this.buttonRemove.Location = new System.Drawing.Point(139, 281);
      this.buttonRemove.Name = "buttonRemove";
      this.buttonRemove.Size = new System.Drawing.Size(57, 27);
      this.buttonRemove.TabIndex = 2;
      this.buttonRemove.Text = "Remove";
      this.toolTip1.SetToolTip(this.buttonRemove, "Remove the selected public SSH key from the list");
      this.buttonRemove.UseVisualStyleBackColor = true;
      this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
      // 
      // buttonOK
      // 
      this.buttonOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
      this.buttonOK.Location = new System.Drawing.Point(232, 281);
      this.buttonOK.Name = "buttonOK";
      this.buttonOK.Size = new System.Drawing.Size(90, 27);
      this.buttonOK.TabIndex = 3;
      this.buttonOK.Text = "OK";
      this.toolTip1.SetToolTip(this.buttonOK, "Close this form and save any changes");
      this.buttonOK.UseVisualStyleBackColor = true;
      this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
      // 
      // buttonCancel
      // 
      this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
      this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.buttonCancel.Location = new System.Drawing.Point(328, 281);
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.Size = new System.Drawing.Size(90, 27);
      this.buttonCancel.TabIndex = 4;
      this.buttonCancel.Text = "Cancel";
      this.toolTip1.SetToolTip(this.buttonCancel, "Close this form without saving changes");
      this.buttonCancel.UseVisualStyleBackColor = true;
      this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
      // 
      // openFileDialogImportSSHPublicKey
      // 
      this.openFileDialogImportSSHPublicKey.Filter = "All files (*.*)|*.*|RSA Key Files (*.rsa)|*.rsa|DSA Key Files (*.dsa)|*.dsa|OpenSSH" +
          " Key Files (*.openssh)|*.openssh";
      this.openFileDialogImportSSHPublicKey.Title = "Select SSH Public Key File";
      // 
      // buttonPaste
      // 
      this.buttonPaste.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
      this.buttonPaste.Location = new System.Drawing.Point(76, 281);
      this.buttonPaste.Name = "buttonPaste";
      this.buttonPaste.Size = new System.Drawing.Size(57, 27);
      this.buttonPaste.TabIndex = 5;
      this.buttonPaste.Text = "Paste";
      this.toolTip1.SetToolTip(this.buttonPaste, "Paste copied SSH key from the Windows clipboard");
      this.buttonPaste.UseVisualStyleBackColor = true;
      this.buttonPaste.Click += new System.EventHandler(this.buttonPaste_Click);
      // 
      // radioButtonEither
      // 
      this.radioButtonEither.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.radioButtonEither.AutoSize = true;
      this.radioButtonEither.Checked = true;
      this.radioButtonEither.Enabled = false;
      this.radioButtonEither.Location = new System.Drawing.Point(12, 261);
      this.radioButtonEither.Margin = new System.Windows.Forms.Padding(2);
      this.radioButtonEither.Name = "radioButtonEither";
      this.radioButtonEither.Size = new System.Drawing.Size(194, 17);
      this.radioButtonEither.TabIndex = 6;
      this.radioButtonEither.TabStop = true;
      this.radioButtonEither.Text = "Require either key/cert or password";
      this.radioButtonEither.UseVisualStyleBackColor = true;
      this.radioButtonEither.Visible = false;
      this.radioButtonEither.CheckedChanged += new System.EventHandler(this.radioButtonEither_CheckedChanged);
      // 
      // radioButtonBoth
      // 
      this.radioButtonBoth.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.radioButtonBoth.AutoSize = true;
      this.radioButtonBoth.Enabled = false;
      this.radioButtonBoth.Location = new System.Drawing.Point(220, 261);
      this.radioButtonBoth.Margin = new System.Windows.Forms.Padding(2);
      this.radioButtonBoth.Name = "radioButtonBoth";
      this.radioButtonBoth.Size = new System.Drawing.Size(198, 17);
      this.radioButtonBoth.TabIndex = 7;
      this.radioButtonBoth.Text = "Require both key/cert and password";
      this.radioButtonBoth.UseVisualStyleBackColor = true;
      this.radioButtonBoth.Visible = false;
      this.radioButtonBoth.CheckedChanged += new System.EventHandler(this.radioButtonBoth_CheckedChanged);
      // 
      // SSHPublicKeys
      // 
      this.AcceptButton = this.buttonOK;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.buttonCancel;
      this.ClientSize = new System.Drawing.Size(432, 327);
      this.Controls.Add(this.radioButtonBoth);
      this.Controls.Add(this.radioButtonEither);
      this.Controls.Add(this.buttonPaste);
      this.Controls.Add(this.buttonCancel);
      this.Controls.Add(this.buttonOK);
      this.Controls.Add(this.buttonRemove);
      this.Controls.Add(this.buttonImport);
      this.Controls.Add(this.listViewSSHPublicKey);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "SSHPublicKeys";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.Text = "SSH Public Keys";
      this.Load += new System.EventHandler(this.SSHPublicKeys_Load);
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion
  }
}
