using System;
using System.Windows.Forms;

namespace RoboLibrary
{
    /// <summary>
    /// Shows a stored certificate's subject, issuer and key type, and for a .pfx its password,
    /// which can be shown in clear only when permitted.
    /// </summary>
    public partial class SSLCertProperties : Form
    {
        private readonly bool bAllowShowPassword;

        public SSLCertProperties(string certDetails, string issuerDetails, string password, string keyType, bool allowShowPassword, bool isCer)
        {
            InitializeComponent();
            textBoxSubject.Text = certDetails;
            textBoxIssuer.Text = issuerDetails;
            labelKeyType.Text = keyType.Trim();
            textBoxPassword.Text = password;
            bAllowShowPassword = allowShowPassword;
            labelPassword.Visible = textBoxPassword.Visible = checkBoxShowPassword.Visible = !isCer;
        }

        private void checkBoxShowPassword_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxShowPassword.Checked && !bAllowShowPassword)
            {
                MessageBox.Show("You do not have permission to view password", "Permission Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            textBoxPassword.PasswordChar = checkBoxShowPassword.Checked ? '\0' : '*';
        }
    }
}
