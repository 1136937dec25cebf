/*
 * Collects the subject fields from the dialog and checks them. It builds a certificate whose
 * issuer is the same name as its subject, and writes the certificate as a password-protected PFX
 * into the "SSL Certificates" store folder, under a file name derived from the certificate. It
 * stores the password under that file name in the "SSL Certificates" settings branch, or removes
 * that entry when the password is empty. On success the file name is exposed through
 * CreatedFileName and the dialog closes with OK. On failure the error is logged and shown, and the
 * dialog stays open.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Common.Logging;
using SBAlgorithmIdentifier;
using SBX509;
using SBX509Ex;

namespace RoboLibrary
{
    /// <summary>
    /// Creates a self-signed certificate with an RSA key and stores it, key included, as a .pfx
    /// in the SSL Certificates store; its password is kept under the file name.
    /// </summary>
    public partial class CreateSSLCert : Form
    {
        private ILog logger = LogManager.GetLogger<CreateSSLCert>();
        private readonly IConfigManager m_Registry;
        private readonly string strProgramTitle;

        public CreateSSLCert(IConfigManager registry, string ProgramTitle)
        {
            InitializeComponent();
            m_Registry = registry;
            strProgramTitle = ProgramTitle;
            // Preselects the second entry in the key-size list; buttonOK_Click parses the selected
            // item with int.Parse, so every entry must be a numeric string.
            comboBoxKeySize.SelectedIndex = 1;
        }

        public string CreatedFileName { get; private set; }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (textBoxCommonName.Text.Trim().Length == 0)
            {
                MessageBoxEx.Show(this, "A common name (the server's host name) is required.", strProgramTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (textBoxCountry.Text.Trim().Length != 0 && textBoxCountry.Text.Trim().Length != 2)
            {
                MessageBoxEx.Show(this, "The country must be a two-letter code.", strProgramTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The fields are compared untrimmed, so an empty password and an empty confirmation
            // pass; an empty password later removes the stored settings entry.
            if (textBoxPassword.Text != textBoxConfirm.Text)
            {
                MessageBoxEx.Show(this, "Password and confirmation don't match.", strProgramTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            TName name = new TName();
            name.CommonName = textBoxCommonName.Text.Trim();
            name.Organization = textBoxOrganization.Text.Trim();
            name.OrganizationUnit = textBoxUnit.Text.Trim();
            name.Locality = textBoxCity.Text.Trim();
            name.StateOrProvince = textBoxState.Text.Trim();
            name.Country = textBoxCountry.Text.Trim().ToUpperInvariant();
            name.EMailAddress = textBoxEmail.Text.Trim();

            TElX509CertificateEx cert = new TElX509CertificateEx();
            cert.SetSubject(name);
            cert.SetIssuer(name);
            cert.ValidFrom = DateTime.Now;
            // Whole years from the spinner are added to the start, so a value of 3 gives a
            // certificate valid until three years from now.
            cert.ValidTo = cert.ValidFrom.AddYears((int)numericUpDownYears.Value);

            string fileName = SSLCertManagement.GetCertString(cert) + ".pfx";
            string filePath = m_Registry.GetStoreFilePath("SSL Certificates", fileName);
            // If the user declines to replace the existing file, the method returns before any key
            // is generated or any file is touched.
            if (File.Exists(filePath) && MessageBoxEx.Show(this, "A certificate named " + fileName + " exists. Replace it?",
                strProgramTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }

            Cursor = Cursors.WaitCursor;
            try
            {
                cert.Generate(TElAlgorithmIdentifier.CreateByAlgorithm(0), TElAlgorithmIdentifier.CreateByAlgorithm(8),
                    int.Parse((string)comboBoxKeySize.SelectedItem));
                int code;
                // FileMode.Create truncates an existing file, which the prompt above has already
                // confirmed.
                using (FileStream stream = new FileStream(filePath, FileMode.Create))
                {
                    code = cert.SaveToStreamPFX(stream, textBoxPassword.Text);
                }
                // The PFX save reports failure as a nonzero return code rather than an exception,
                // so it is turned into an IOException that the catch below shows.
                if (code != 0)
                    throw new IOException(string.Format("Could not save {0} (error 0x{1:X})", filePath, code));
                IConfigManager sslRegistry = m_Registry.DescendPath("SSL Certificates", true);
                if (textBoxPassword.Text.Length > 0)
                    sslRegistry.WritePassword("", fileName, textBoxPassword.Text);
                else
                    sslRegistry.DeleteSetting(fileName);
            }
            catch (Exception ex)
            {
                logger.Error("Could not create certificate", ex);
                MessageBoxEx.Show(this, "Could not create certificate\r\n" + ex.Message, strProgramTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                // Restores the cursor on success, on failure, and after the early return in the
                // catch.
                Cursor = Cursors.Default;
            }
            // Set only once generation, saving and the password entry have all succeeded.
            CreatedFileName = fileName;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
