namespace RoboLibrary
{
    partial class ChooseSSLCert
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.labelCertFile = new System.Windows.Forms.Label();
            this.textBoxCertFile = new System.Windows.Forms.TextBox();
            this.buttonBrowseCert = new System.Windows.Forms.Button();
            this.labelKeyFile = new System.Windows.Forms.Label();
            this.textBoxKeyFile = new System.Windows.Forms.TextBox();
            this.buttonBrowseKey = new System.Windows.Forms.Button();
            this.labelPassword = new System.Windows.Forms.Label();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelCertFile
            // 
            this.labelCertFile.AutoSize = true;
            this.labelCertFile.Location = new System.Drawing.Point(12, 12);
            this.labelCertFile.Name = "labelCertFile";
            this.labelCertFile.Text = "Certificate file (PEM, DER or PFX):";
            // 
            // textBoxCertFile
            // 
            this.textBoxCertFile.Location = new System.Drawing.Point(12, 30);
            this.textBoxCertFile.Name = "textBoxCertFile";
            this.textBoxCertFile.Size = new System.Drawing.Size(330, 20);
            this.textBoxCertFile.TabIndex = 0;
            // 
            // buttonBrowseCert
            // 
            this.buttonBrowseCert.Location = new System.Drawing.Point(348, 28);
            this.buttonBrowseCert.Name = "buttonBrowseCert";
            this.buttonBrowseCert.Size = new System.Drawing.Size(30, 23);
            this.buttonBrowseCert.TabIndex = 1;
            this.buttonBrowseCert.Text = "...";
            this.buttonBrowseCert.Click += new System.EventHandler(this.buttonBrowseCert_Click);
            // 
            // labelKeyFile
            // 
            this.labelKeyFile.AutoSize = true;
            this.labelKeyFile.Location = new System.Drawing.Point(12, 60);
            this.labelKeyFile.Name = "labelKeyFile";
            this.labelKeyFile.Text = "Private key file (PEM, if not in the certificate file):";
            // 
            // textBoxKeyFile
            // 
            this.textBoxKeyFile.Location = new System.Drawing.Point(12, 78);
            this.textBoxKeyFile.Name = "textBoxKeyFile";
            this.textBoxKeyFile.Size = new System.Drawing.Size(330, 20);
            this.textBoxKeyFile.TabIndex = 2;
            // 
            // buttonBrowseKey
            // 
            this.buttonBrowseKey.Location = new System.Drawing.Point(348, 76);
            this.buttonBrowseKey.Name = "buttonBrowseKey";
            this.buttonBrowseKey.Size = new System.Drawing.Size(30, 23);
            this.buttonBrowseKey.TabIndex = 3;
            this.buttonBrowseKey.Text = "...";
            this.buttonBrowseKey.Click += new System.EventHandler(this.buttonBrowseKey_Click);
            // 
            // labelPassword
            // 
            this.labelPassword.AutoSize = true;
            this.labelPassword.Location = new System.Drawing.Point(12, 111);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Text = "Password:";
            // 
            // textBoxPassword
            // 
            this.textBoxPassword.Location = new System.Drawing.Point(90, 108);
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.PasswordChar = '*';
            this.textBoxPassword.Size = new System.Drawing.Size(180, 20);
            this.textBoxPassword.TabIndex = 4;
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(222, 144);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 5;
            this.buttonOK.Text = "Import";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(303, 144);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 6;
            this.buttonCancel.Text = "Cancel";
            // 
            // ChooseSSLCert
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(390, 179);
            this.Controls.Add(this.labelCertFile);
            this.Controls.Add(this.textBoxCertFile);
            this.Controls.Add(this.buttonBrowseCert);
            this.Controls.Add(this.labelKeyFile);
            this.Controls.Add(this.textBoxKeyFile);
            this.Controls.Add(this.buttonBrowseKey);
            this.Controls.Add(this.labelPassword);
            this.Controls.Add(this.textBoxPassword);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChooseSSLCert";
            this.ShowInTaskbar = false;
            this.Text = "Import TLS Certificate";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelCertFile;
        private System.Windows.Forms.TextBox textBoxCertFile;
        private System.Windows.Forms.Button buttonBrowseCert;
        private System.Windows.Forms.Label labelKeyFile;
        private System.Windows.Forms.TextBox textBoxKeyFile;
        private System.Windows.Forms.Button buttonBrowseKey;
        private System.Windows.Forms.Label labelPassword;
        private System.Windows.Forms.TextBox textBoxPassword;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
    }
}
