/*
 * Dialog that shows a PGP key's stored passphrase, masked, and reveals it only when the user is
 * allowed to see it.
 */
using System.Windows.Forms;
using Common.Logging;
using RoboLibrary;
using SBCryptoProvBuiltInEx;
using SBPGPKeys;

namespace RoboLibrary
{
    public partial class PGPExportWarningDialog : Form
    {
        string DecryptedPassword;
        bool bAllowShowPassword;

        public PGPExportWarningDialog(IConfigManager registry , TElPGPPublicKey publicKey)
        {
            TElBuiltInExtendedCryptoProvider.SetAsDefault();
            InitializeComponent();
            string sKeyID = PGPKeyManagement.ConvertKeyID(publicKey.KeyID());


            TElPGPSecretKey skSecrectKey = publicKey.SecretKey;
            // ReadPassword also reports through the out flag whether the passphrase may be shown.
            DecryptedPassword = registry.ReadPassword("", sKeyID, out bAllowShowPassword);
            if (DecryptedPassword.Length > 0)
                Passphrase_textBox.Text = DecryptedPassword;
            else
                bAllowShowPassword = true;
            ShowTyping_checkBox.Enabled = true;
        }

        private void OkButton_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// A refused reveal leaves the box checked but the text still masked. Setting PasswordChar
        /// to zero shows plain text, and ClearUndo runs just before that.
        /// </summary>
        private void ShowTyping_checkBox_CheckedChanged(object sender, System.EventArgs e)
        {
            if (ShowTyping_checkBox.Checked == true)
            {
                if (bAllowShowPassword == false)
                {
                    System.Windows.Forms.MessageBox.Show("You do not have permission to view password", "Permission Error",
                       MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    Passphrase_textBox.ClearUndo();
                    Passphrase_textBox.PasswordChar = (char)(0);
                }
            }
            else
                Passphrase_textBox.PasswordChar = '*';
        }
    }
}
