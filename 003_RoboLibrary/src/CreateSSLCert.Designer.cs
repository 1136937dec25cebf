namespace RoboLibrary
{
    partial class CreateSSLCert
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
            this.labelCommonName = new System.Windows.Forms.Label();
            this.textBoxCommonName = new System.Windows.Forms.TextBox();
            this.labelOrganization = new System.Windows.Forms.Label();
            this.textBoxOrganization = new System.Windows.Forms.TextBox();
            this.labelUnit = new System.Windows.Forms.Label();
            this.textBoxUnit = new System.Windows.Forms.TextBox();
            this.labelCity = new System.Windows.Forms.Label();
            this.textBoxCity = new System.Windows.Forms.TextBox();
            this.labelState = new System.Windows.Forms.Label();
            this.textBoxState = new System.Windows.Forms.TextBox();
            this.labelCountry = new System.Windows.Forms.Label();
            this.textBoxCountry = new System.Windows.Forms.TextBox();
            this.labelEmail = new System.Windows.Forms.Label();
            this.textBoxEmail = new System.Windows.Forms.TextBox();
            this.labelPassword = new System.Windows.Forms.Label();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.labelConfirm = new System.Windows.Forms.Label();
            this.textBoxConfirm = new System.Windows.Forms.TextBox();
            this.labelKeySize = new System.Windows.Forms.Label();
            this.comboBoxKeySize = new System.Windows.Forms.ComboBox();
            this.labelYears = new System.Windows.Forms.Label();
            this.numericUpDownYears = new System.Windows.Forms.NumericUpDown();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownYears)).BeginInit();
            this.SuspendLayout();
            // 
            // labelCommonName
            // 
            this.labelCommonName.AutoSize = true;
            this.labelCommonName.Location = new System.Drawing.Point(12, 15);
            this.labelCommonName.Name = "labelCommonName";
            this.labelCommonName.Text = "Common name (host name):";
            // 
            // textBoxCommonName
            // 
            this.textBoxCommonName.Location = new System.Drawing.Point(150, 12);
            this.textBoxCommonName.Name = "textBoxCommonName";
            this.textBoxCommonName.Size = new System.Drawing.Size(220, 20);
            this.textBoxCommonName.TabIndex = 0;
            // 
            // labelOrganization
            // 
            this.labelOrganization.AutoSize = true;
            this.labelOrganization.Location = new System.Drawing.Point(12, 43);
            this.labelOrganization.Name = "labelOrganization";
            this.labelOrganization.Text = "Organization:";
            // 
            // textBoxOrganization
            // 
            this.textBoxOrganization.Location = new System.Drawing.Point(150, 40);
            this.textBoxOrganization.Name = "textBoxOrganization";
            this.textBoxOrganization.Size = new System.Drawing.Size(220, 20);
            this.textBoxOrganization.TabIndex = 1;
            // 
            // labelUnit
            // 
            this.labelUnit.AutoSize = true;
            this.labelUnit.Location = new System.Drawing.Point(12, 71);
            this.labelUnit.Name = "labelUnit";
            this.labelUnit.Text = "Organizational unit:";
            // 
            // textBoxUnit
            // 
            this.textBoxUnit.Location = new System.Drawing.Point(150, 68);
            this.textBoxUnit.Name = "textBoxUnit";
            this.textBoxUnit.Size = new System.Drawing.Size(220, 20);
            this.textBoxUnit.TabIndex = 2;
            // 
            // labelCity
            // 
            this.labelCity.AutoSize = true;
            this.labelCity.Location = new System.Drawing.Point(12, 99);
            this.labelCity.Name = "labelCity";
            this.labelCity.Text = "City:";
            // 
            // textBoxCity
            // 
            this.textBoxCity.Location = new System.Drawing.Point(150, 96);
            this.textBoxCity.Name = "textBoxCity";
            this.textBoxCity.Size = new System.Drawing.Size(220, 20);
            this.textBoxCity.TabIndex = 3;
            // 
            // labelState
            // 
            this.labelState.AutoSize = true;
            this.labelState.Location = new System.Drawing.Point(12, 127);
            this.labelState.Name = "labelState";
            this.labelState.Text = "State or province:";
            // 
            // textBoxState
            // 
            this.textBoxState.Location = new System.Drawing.Point(150, 124);
            this.textBoxState.Name = "textBoxState";
            this.textBoxState.Size = new System.Drawing.Size(220, 20);
            this.textBoxState.TabIndex = 4;
            // 
            // labelCountry
            // 
            this.labelCountry.AutoSize = true;
            this.labelCountry.Location = new System.Drawing.Point(12, 155);
            this.labelCountry.Name = "labelCountry";
            this.labelCountry.Text = "Country (two letters):";
            // 
            // textBoxCountry
            // 
            this.textBoxCountry.Location = new System.Drawing.Point(150, 152);
            this.textBoxCountry.Name = "textBoxCountry";
            this.textBoxCountry.Size = new System.Drawing.Size(220, 20);
            this.textBoxCountry.TabIndex = 5;
            // 
            // labelEmail
            // 
            this.labelEmail.AutoSize = true;
            this.labelEmail.Location = new System.Drawing.Point(12, 183);
            this.labelEmail.Name = "labelEmail";
            this.labelEmail.Text = "E-mail address:";
            // 
            // textBoxEmail
            // 
            this.textBoxEmail.Location = new System.Drawing.Point(150, 180);
            this.textBoxEmail.Name = "textBoxEmail";
            this.textBoxEmail.Size = new System.Drawing.Size(220, 20);
            this.textBoxEmail.TabIndex = 6;
            // 
            // labelPassword
            // 
            this.labelPassword.AutoSize = true;
            this.labelPassword.Location = new System.Drawing.Point(12, 211);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Text = "Password:";
            // 
            // textBoxPassword
            // 
            this.textBoxPassword.Location = new System.Drawing.Point(150, 208);
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.PasswordChar = '*';
            this.textBoxPassword.Size = new System.Drawing.Size(220, 20);
            this.textBoxPassword.TabIndex = 7;
            // 
            // labelConfirm
            // 
            this.labelConfirm.AutoSize = true;
            this.labelConfirm.Location = new System.Drawing.Point(12, 239);
            this.labelConfirm.Name = "labelConfirm";
            this.labelConfirm.Text = "Confirm password:";
            // 
            // textBoxConfirm
            // 
            this.textBoxConfirm.Location = new System.Drawing.Point(150, 236);
            this.textBoxConfirm.Name = "textBoxConfirm";
            this.textBoxConfirm.PasswordChar = '*';
            this.textBoxConfirm.Size = new System.Drawing.Size(220, 20);
            this.textBoxConfirm.TabIndex = 8;
            // 
            // labelKeySize
            // 
            this.labelKeySize.AutoSize = true;
            this.labelKeySize.Location = new System.Drawing.Point(12, 267);
            this.labelKeySize.Name = "labelKeySize";
            this.labelKeySize.Text = "RSA key bits:";
            // 
            // comboBoxKeySize
            // 
            this.comboBoxKeySize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxKeySize.Items.AddRange(new object[] { "1024", "2048", "4096" });
            this.comboBoxKeySize.Location = new System.Drawing.Point(150, 264);
            this.comboBoxKeySize.Name = "comboBoxKeySize";
            this.comboBoxKeySize.Size = new System.Drawing.Size(80, 21);
            this.comboBoxKeySize.TabIndex = 9;
            // 
            // labelYears
            // 
            this.labelYears.AutoSize = true;
            this.labelYears.Location = new System.Drawing.Point(12, 295);
            this.labelYears.Name = "labelYears";
            this.labelYears.Text = "Valid for (years):";
            // 
            // numericUpDownYears
            // 
            this.numericUpDownYears.Location = new System.Drawing.Point(150, 292);
            this.numericUpDownYears.Maximum = new decimal(new int[] { 20, 0, 0, 0 });
            this.numericUpDownYears.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownYears.Name = "numericUpDownYears";
            this.numericUpDownYears.Size = new System.Drawing.Size(80, 20);
            this.numericUpDownYears.TabIndex = 10;
            this.numericUpDownYears.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(214, 330);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 11;
            this.buttonOK.Text = "Create";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(295, 330);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 12;
            this.buttonCancel.Text = "Cancel";
            // 
            // CreateSSLCert
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(384, 365);
            this.Controls.Add(this.labelCommonName);
            this.Controls.Add(this.textBoxCommonName);
            this.Controls.Add(this.labelOrganization);
            this.Controls.Add(this.textBoxOrganization);
            this.Controls.Add(this.labelUnit);
            this.Controls.Add(this.textBoxUnit);
            this.Controls.Add(this.labelCity);
            this.Controls.Add(this.textBoxCity);
            this.Controls.Add(this.labelState);
            this.Controls.Add(this.textBoxState);
            this.Controls.Add(this.labelCountry);
            this.Controls.Add(this.textBoxCountry);
            this.Controls.Add(this.labelEmail);
            this.Controls.Add(this.textBoxEmail);
            this.Controls.Add(this.labelPassword);
            this.Controls.Add(this.textBoxPassword);
            this.Controls.Add(this.labelConfirm);
            this.Controls.Add(this.textBoxConfirm);
            this.Controls.Add(this.labelKeySize);
            this.Controls.Add(this.comboBoxKeySize);
            this.Controls.Add(this.labelYears);
            this.Controls.Add(this.numericUpDownYears);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CreateSSLCert";
            this.ShowInTaskbar = false;
            this.Text = "Create TLS Certificate";
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownYears)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelCommonName;
        private System.Windows.Forms.TextBox textBoxCommonName;
        private System.Windows.Forms.Label labelOrganization;
        private System.Windows.Forms.TextBox textBoxOrganization;
        private System.Windows.Forms.Label labelUnit;
        private System.Windows.Forms.TextBox textBoxUnit;
        private System.Windows.Forms.Label labelCity;
        private System.Windows.Forms.TextBox textBoxCity;
        private System.Windows.Forms.Label labelState;
        private System.Windows.Forms.TextBox textBoxState;
        private System.Windows.Forms.Label labelCountry;
        private System.Windows.Forms.TextBox textBoxCountry;
        private System.Windows.Forms.Label labelEmail;
        private System.Windows.Forms.TextBox textBoxEmail;
        private System.Windows.Forms.Label labelPassword;
        private System.Windows.Forms.TextBox textBoxPassword;
        private System.Windows.Forms.Label labelConfirm;
        private System.Windows.Forms.TextBox textBoxConfirm;
        private System.Windows.Forms.Label labelKeySize;
        private System.Windows.Forms.ComboBox comboBoxKeySize;
        private System.Windows.Forms.Label labelYears;
        private System.Windows.Forms.NumericUpDown numericUpDownYears;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
    }
}
