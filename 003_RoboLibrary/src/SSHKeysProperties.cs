/*
 * Shows a modal dialog with an SSH private key's algorithm, MD5 fingerprint and size, and lets the
 * user retry loading the key with a different passphrase. Spawn resolves the key path and stored
 * passphrase through the config manager, loads and validates the key, then builds the form. Each
 * OK after the passphrase box changed reloads the key; success writes the new passphrase back and
 * returns. Failure opens a fresh dialog showing the error code, and the loop repeats until the
 * user cancels or confirms without a change. The form's passwordChanged flag, set by the textbox's
 * TextChanged handler, drives that loop.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using Common.Logging;

namespace RoboLibrary
{
    public class SSHKeysProperties : Form
    {
        public static void Spawn(String filename, IWin32Window owner, ILog logger, IConfigManager SSHRegistry)
        {
            // Indexed by key.Algorithm, so its order must match the key library's numbering: 0 is
            // RSA, 1 DSS, 2 ECDSA.
            String[] KeyAlgos = { "RSA", "DSS", "ECDSA" };
            String file = SSHRegistry.GetLoadFilePath("SSH Keys", filename);
            // Only the bare file name is used as the key under which the passphrase is read and
            // written.
            filename = Path.GetFileName(file);

            SBSSHKeyStorage.TElSSHKey key = new SBSSHKeyStorage.TElSSHKey();
            String password = "";
            Boolean AllowShowKey = false; //Allow to show password clear-text

            // The out flag decides whether the dialog may reveal the passphrase in clear text.
            password = SSHRegistry.ReadPassword("", filename, out AllowShowKey);
            Int32 code = key.LoadPrivateKey(file, password);
            // A key counts as loaded only when the load code is 0 and the extra validation also
            // passes.
            if (code == 0 && SSHKeyManagement.IsSSHKeyValid(key, file, password, SSHRegistry))
            {
                logger.DebugFormat("Successfully loaded key from {0}", file);
                byte[] fingerPrints = new byte[16];
                // The MD5 digest arrives as four 32-bit words; each is copied as 4 bytes in
                // BitConverter's platform byte order into a 16-byte buffer.
                SBTypes.TMessageDigest128 fp128 = key.FingerprintMD5;
                Buffer.BlockCopy(BitConverter.GetBytes(fp128.A), 0, fingerPrints, 0, 4);
                Buffer.BlockCopy(BitConverter.GetBytes(fp128.B), 0, fingerPrints, 4, 4);
                Buffer.BlockCopy(BitConverter.GetBytes(fp128.C), 0, fingerPrints, 8, 4);
                Buffer.BlockCopy(BitConverter.GetBytes(fp128.D), 0, fingerPrints, 12, 4);

                // BitConverter yields hex pairs joined by dashes, turned into colons, e.g. bytes
                // 1F A0 give "1F:A0"; 16 bytes give 47 characters.
                String fingerPrint = BitConverter.ToString(fingerPrints).Replace("-", ":");
                // Values at or past the array length, e.g. 3, show "Unknown".
                String keyAlgo = key.Algorithm < KeyAlgos.Length ? KeyAlgos[key.Algorithm] : "Unknown";
                String keySize = key.Bits + " bits";

                code = -1;

                SSHKeysProperties prop = new SSHKeysProperties(keyAlgo, fingerPrint, keySize, password, AllowShowKey);

                // Loops only while the user presses OK after the passphrase box changed; Cancel
                // clears the flag and ends the dialog.
                while (prop.ShowDialog(owner) == DialogResult.OK && prop.PasswordChanged)
                {
                    code = key.LoadPrivateKey(file, prop.Password);
                    if (code == 0 && SSHKeyManagement.IsSSHKeyValid(key, file, prop.Password, SSHRegistry))
                    {
                        logger.DebugFormat("Successfully loaded key from {0} with new password", file);
                        SSHRegistry.WritePassword("", filename, prop.Password);
                        return; 
                    }

                    // The retry dialog puts the message in the fingerprint slot and the code in
                    // the bits slot, and is prefilled with the stored passphrase rather than the
                    // one just typed.
                    prop = new SSHKeysProperties("", "Could not load key", String.Format("With provided password!({0})", code), password, AllowShowKey);
                    logger.ErrorFormat("Failed to load key from {0} with new password({1}", file, code);
                }
            }
            else
            {
                logger.ErrorFormat("Failed to load key from {0}", file, code);

                // Without a loaded key there are no properties to show, so the dialog carries only
                // the load code.
                SSHKeysProperties prop = new SSHKeysProperties("", "", String.Format("Could not load key!({0})", code), password, AllowShowKey);
                while (prop.ShowDialog(owner) == DialogResult.OK && prop.PasswordChanged)
                {
                    code = key.LoadPrivateKey(file, prop.Password);
                    if (code == 0 && SSHKeyManagement.IsSSHKeyValid(key, file, prop.Password, SSHRegistry))
                    {
                        logger.DebugFormat("Successfully loaded key from {0} with new password", file);
                        SSHRegistry.WritePassword("", filename, prop.Password);   
                        return;
                    }

                    prop = new SSHKeysProperties("", "Could not load key", String.Format("With provided password!({0})", code), password, AllowShowKey);
                    logger.ErrorFormat("Failed to load key from {0} with new password({1}", file, code);
                }
            }
        }


        private bool passwordChanged = false;
        private bool bShowPassword = false;
        public bool PasswordChanged { get { return passwordChanged; } }
        public String Password { get { return password_textbox.Text; } }
        /// <summary>
        /// InitializeComponent must run first, since it creates the controls written to here and
        /// wires the TextChanged handler.
        /// </summary>
        public SSHKeysProperties(string algo, string fingerprints, string bits, string password, bool bAllowTyping)
        {
            InitializeComponent();
            password_textbox.PasswordChar = '*';
            KeyAlgorithm_Text.Text = "Algorithm: " + algo;
            fingerPrints_text.Text = "FingerPrint: " + fingerprints;
            KeySize_Text.Text = "Bits: " + bits;
            password_textbox.Text = password;
            bShowPassword = bAllowTyping;
        }

        private void SSHKeysProperties_Load(object sender, EventArgs e)
        {

        }

        private void ShowTyping_Checkbox_CheckedChanged(object sender, EventArgs e)
        {
            // Revealing needs permission; on refusal the box stays checked but the text stays
            // masked.
            if (ShowTyping_Checkbox.Checked)
            {
                if (!bShowPassword)
                {
                    MessageBox.Show("You do not have permission to view password", "Permission Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                password_textbox.ClearUndo();
                // A PasswordChar of '\0' turns masking off.
                password_textbox.PasswordChar = '\0'; //set to empty character
            }
            else
            {
                password_textbox.PasswordChar = '*';
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            this.Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            passwordChanged = false; // End the dialog loop
            DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void password_textbox_TextChanged(object sender, EventArgs e)
        {
            // Any text change counts, which Spawn reads as a request to reload the key.
            passwordChanged = true;
        }

        private IContainer components = null;
        private Label fingerPrints_text;
        private Label KeyAlgorithm_Text;
        private Label KeySize_Text;
        private TextBox password_textbox;
        private CheckBox ShowTyping_Checkbox;
        private Label label4;
        private Button buttonOK;
        private Button buttonCancel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the labels, passphrase box, checkbox and buttons, and hooks their events to the
        /// handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            this.fingerPrints_text = new Label();
            this.KeyAlgorithm_Text = new Label();
            this.KeySize_Text = new Label();
            this.password_textbox = new TextBox();
            this.ShowTyping_Checkbox = new CheckBox();
            this.label4 = new Label();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            // 
            // fingerPrints_text
            // 
            this.fingerPrints_text.AutoSize = true;
            this.fingerPrints_text.Location = new Point(26, 27);
            this.fingerPrints_text.Margin = new Padding(2, 0, 2, 0);
            this.fingerPrints_text.Name = "fingerPrints_text";
            this.fingerPrints_text.Size = new Size(35, 13);
            this.fingerPrints_text.TabIndex = 0;
            this.fingerPrints_text.Text = "label1";
            // 
            // KeyAlgorithm_Text
            // 
            this.KeyAlgorithm_Text.AutoSize = true;
            this.KeyAlgorithm_Text.Location = new Point(26, 60);
            this.KeyAlgorithm_Text.Margin = new Padding(2, 0, 2, 0);
            this.KeyAlgorithm_Text.Name = "KeyAlgorithm_Text";
            this.KeyAlgorithm_Text.Size = new Size(35, 13);
            this.KeyAlgorithm_Text.TabIndex = 1;
            this.KeyAlgorithm_Text.Text = "label2";
            // 
            // KeySize_Text
            // 
            this.KeySize_Text.AutoSize = true;
            this.KeySize_Text.Location = new Point(26, 96);
            this.KeySize_Text.Margin = new Padding(2, 0, 2, 0);
            this.KeySize_Text.Name = "KeySize_Text";
            this.KeySize_Text.Size = new Size(35, 13);
            this.KeySize_Text.TabIndex = 2;
            this.KeySize_Text.Text = "label3";
            // 
            // password_textbox
            // 
            this.password_textbox.Location = new Point(94, 129);
            this.password_textbox.Margin = new Padding(2, 2, 2, 2);
            this.password_textbox.Name = "password_textbox";
            this.password_textbox.Size = new Size(126, 20);
            this.password_textbox.TabIndex = 8;
            this.password_textbox.TextChanged += new EventHandler(this.password_textbox_TextChanged);
            // 
            // ShowTyping_Checkbox
            // 
            this.ShowTyping_Checkbox.AutoSize = true;
            this.ShowTyping_Checkbox.Location = new Point(244, 130);
            this.ShowTyping_Checkbox.Margin = new Padding(2, 2, 2, 2);
            this.ShowTyping_Checkbox.Name = "ShowTyping_Checkbox";
            this.ShowTyping_Checkbox.Size = new Size(111, 17);
            this.ShowTyping_Checkbox.TabIndex = 7;
            this.ShowTyping_Checkbox.Text = "Show Passphrase";
            this.ShowTyping_Checkbox.UseVisualStyleBackColor = true;
            this.ShowTyping_Checkbox.CheckedChanged += new EventHandler(this.ShowTyping_Checkbox_CheckedChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(25, 130);
            this.label4.Margin = new Padding(2, 0, 2, 0);
            this.label4.Name = "label4";
            this.label4.Size = new Size(65, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = "Passphrase:";
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new Point(46, 161);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(75, 23);
            this.buttonOK.TabIndex = 9;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new Point(244, 161);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(75, 23);
            this.buttonCancel.TabIndex = 10;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // SSHKeysProperties
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(370, 196);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.password_textbox);
            this.Controls.Add(this.ShowTyping_Checkbox);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.KeySize_Text);
            this.Controls.Add(this.KeyAlgorithm_Text);
            this.Controls.Add(this.fingerPrints_text);
            this.Margin = new Padding(2, 2, 2, 2);
            this.Name = "SSHKeysProperties";
            this.Text = "SSH Keys Properties";
            this.Load += new EventHandler(this.SSHKeysProperties_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
