/*
 * Dialog code behind the import form: the two browse buttons fill the path boxes, and Import
 * checks the files before calling SSLCertManagement.ImportCertificate with the password and the
 * configuration node m_Registry.DescendPath returns for "SSL Certificates". On success the
 * returned name goes to ImportedFileName and the form closes with DialogResult OK; on failure the
 * error is logged and shown, and the form stays open.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Common.Logging;

namespace RoboLibrary
{
    /// <summary>
    /// Imports a certificate from a PEM, DER or PKCS#12 file, with its private key from a PEM key
    /// file when one is named, into the SSL Certificates store.
    /// </summary>
    public partial class ChooseSSLCert : Form
    {
        private ILog logger = LogManager.GetLogger<ChooseSSLCert>();
        private readonly IConfigManager m_Registry;
        private readonly string strProgramTitle;

        public ChooseSSLCert(IConfigManager registry, string ProgramTitle)
        {
            InitializeComponent();
            m_Registry = registry;
            strProgramTitle = ProgramTitle;
        }

        /// <summary>
        /// Set only by a successful import; stays null if the dialog is cancelled or every import
        /// fails.
        /// </summary>
        public string ImportedFileName { get; private set; }

        private void buttonBrowseCert_Click(object sender, EventArgs e)
        {
            Browse(textBoxCertFile, "Certificate Files (*.cer; *.crt; *.pem; *.der; *.p12; *.pfx)|*.cer;*.crt;*.pem;*.der;*.p12;*.pfx|All files (*.*)|*.*");
        }

        private void buttonBrowseKey_Click(object sender, EventArgs e)
        {
            Browse(textBoxKeyFile, "Private Key Files (*.key; *.pem)|*.key;*.pem|All files (*.*)|*.*");
        }

        private void Browse(TextBox target, string filter)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = filter;
                dialog.RestoreDirectory = true;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    target.Text = dialog.FileName;
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            string certFile = textBoxCertFile.Text.Trim();
            string keyFile = textBoxKeyFile.Text.Trim();
            // An empty path also fails here, since File.Exists returns false for it.
            if (!File.Exists(certFile))
            {
                MessageBoxEx.Show(this, "Certificate file does not exist or cannot be opened.", strProgramTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // An empty key path skips this check and is passed on as an empty string.
            if (keyFile.Length > 0 && !File.Exists(keyFile))
            {
                MessageBoxEx.Show(this, "Private key file does not exist or cannot be opened.", strProgramTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            try
            {
                // The paths are trimmed but the password is passed exactly as typed.
                ImportedFileName = SSLCertManagement.ImportCertificate(certFile, keyFile, textBoxPassword.Text,
                    m_Registry.DescendPath("SSL Certificates", true), true);
            }
            catch (Exception ex)
            {
                logger.Error("Could not import certificate " + certFile, ex);
                MessageBoxEx.Show(this, "Could not import certificate\r\n" + ex.Message, strProgramTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Returning leaves DialogResult unset so the user can correct the input and try
                // again.
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
