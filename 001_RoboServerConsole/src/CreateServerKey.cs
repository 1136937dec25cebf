/*
 * Generates an RSA or DSA key pair of 1024, 2048 or 4096 bits and writes its private key to a file
 * the user picks. The constructor fixes the algorithm, and Load fills in the labels, the file
 * filter and a default path under the server keys data folder. Create checks the name, sets
 * keySize and starts the background worker, whose DoWork generates and saves the key.
 * RunWorkerCompleted then either reports the error and re-enables the buttons, or closes with OK
 * so the caller can read CertificateFile.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using RoboLibrary;

namespace RoboServerConsole
{
    public partial class CreateServerKey : Form
    {
        /// <summary>
        /// Path in the file name box; once the dialog closes with OK it is the file the private key
        /// was written to.
        /// </summary>
        public string CertificateFile
        {
            get { return textBoxKeyFileName.Text; }
        }

        /// <summary>
        /// Algorithm codes passed as the first argument of TElSSHKey.Generate in DoWork, chosen by
        /// bIsRSA.
        /// </summary>
        private const int KeyAlgorithmRSA = 0;
        private const int KeyAlgorithmDSS = 1;

        /// <summary>
        /// Set once in the constructor; it selects the labels, file filter, default file extension
        /// and algorithm code.
        /// </summary>
        private bool bIsRSA;
        /// <summary>
        /// Overwritten from the radio buttons on every Create click before the worker starts, and
        /// read by DoWork.
        /// </summary>
        private int keySize=2048;
        private string strInstallDir = @"C:\Program Files\Robo-FTP Server";

        public CreateServerKey(bool IsRSA)
        {
            InitializeComponent();

            if (IsRSA)
                bIsRSA = true;
            else
                bIsRSA = false;
        }

        /// <summary>
        /// If the global configuration cannot be read, the error is reported and the method returns
        /// before labels, filter and default path are set, so the file name box stays empty and
        /// Create asks for a name.
        /// </summary>
        private void CreateServerKey_Load(object sender, EventArgs e)
        {
            try
            {
                RoboFTPServer.RSGlobalConfig config = new RoboFTPServer.RSGlobalConfig();
                strInstallDir = config.InstallDir;
            }
            catch (Exception ex)
            {
                Program.HandleException(ex, this, "Unable to open global configuration.");
                return;
            }

            if (bIsRSA)
            {
                labelKeyFileName.Text = "RSA Key File Name";
                Text = "Create RSA Key";
                openFileDialogKeyFileName.Filter = "RSA Key Files (*.rsa)|*.rsa|All files (*.*)|*.*";
            }
            else
            {
                labelKeyFileName.Text = "DSA Key File Name";
                Text = "Create DSA Key";

                openFileDialogKeyFileName.Filter = "DSA Key Files (*.dsa)|*.dsa|All files (*.*)|*.*";
            }
            // The file dialog starts in the writable "Server Keys" data folder, and the default
            // file name is placed in that same folder.
            openFileDialogKeyFileName.InitialDirectory = RoboLibrary.ConfigHelpers.GetWriteDataDir("Server Keys", "");
            if (bIsRSA)
            {
                // FileInfo.FullName turns the combined folder and file name into an absolute path
                // for the text box.
                FileInfo fi = new FileInfo(Path.Combine(openFileDialogKeyFileName.InitialDirectory, "Robo-FTP Server.rsa"));
                textBoxKeyFileName.Text = fi.FullName;
            }
            else
            {
                FileInfo fi = new FileInfo(Path.Combine(openFileDialogKeyFileName.InitialDirectory, "Robo-FTP Server.dsa"));
                textBoxKeyFileName.Text = fi.FullName;
            }
            // Preselects 2048 bits, matching the field's starting value.
            radioButton2048Bits.Checked = true;
        }

        private void buttonKeyFile_Click(object sender, EventArgs e)
        {
            DialogResult result;

            // raise dialog
            result = openFileDialogKeyFileName.ShowDialog();

            if (result == DialogResult.OK)
            {
                textBoxKeyFileName.Text = openFileDialogKeyFileName.FileName;
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void buttonCreate_Click(object sender, EventArgs e)
        {
            // Only an empty name is rejected here; whether the path can be written is found out
            // when DoWork saves the key.
            if (textBoxKeyFileName.Text == "")
            {
                if (bIsRSA)
                {
                    MessageBoxEx.Show(this, "Key file name required to create RSA key.", "Create RSA Key", 
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    MessageBoxEx.Show(this, "Key file name required to create DSA key.", "Create DSA Key", 
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return;
            }

            // Neither 1024 nor 2048 checked means 4096.
            if (radioButton1024Bits.Checked)
            {
                keySize = 1024;
            }
            else if(radioButton2048Bits.Checked)
            {
                keySize = 2048;
            }
            else
            {
                keySize = 4096;
            }
            // Both buttons are disabled before the worker starts, so a second click cannot call
            // RunWorkerAsync while it is busy; the marquee bar shows activity without a known
            // length.
            buttonCancel.Enabled = buttonCreate.Enabled = false;
            progressBar1.Style = ProgressBarStyle.Marquee;
            progressBar1.Enabled = progressBar1.Visible = true;
            // Key generation runs on the worker thread so the dialog stays responsive; Create and
            // Cancel stay disabled until RunWorkerCompleted runs.
            backgroundWorker1.RunWorkerAsync();
        }

        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            // Any exception thrown here, including the IOException below, reaches
            // RunWorkerCompleted as e.Error instead of being thrown on the UI thread.
            SBSSHKeyStorage.TElSSHKey key = new SBSSHKeyStorage.TElSSHKey();
            if (bIsRSA)
            {
                key.Generate(KeyAlgorithmRSA, keySize);
            }
            else
            {
                key.Generate(KeyAlgorithmDSS, keySize);
            }
            // The private key is saved with an empty password string. SavePrivateKey reports a
            // file it could not write by its result, which the completed handler gets as an error.
            if (key.SavePrivateKey(textBoxKeyFileName.Text, "") != 0)
                throw new IOException("The key could not be written to " + textBoxKeyFileName.Text);
        }

        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                // The dialog stays open: the progress bar is hidden and both buttons are
                // re-enabled so the user can change the name or size and try again.
                Program.HandleException(e.Error, this, "Unable to create key file.");
                progressBar1.Visible = false;
                buttonCancel.Enabled = buttonCreate.Enabled = true;
                return;
            }
            // The dialog reports OK when the worker finishes without error, so callers reading
            // CertificateFile get the chosen path.
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
