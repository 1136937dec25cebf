namespace RoboLibrary
{
    partial class EditPGPKey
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
            this.labelUserID = new System.Windows.Forms.Label();
            this.textBoxUserID = new System.Windows.Forms.TextBox();
            this.labelKeyID = new System.Windows.Forms.Label();
            this.textBoxKeyID = new System.Windows.Forms.TextBox();
            this.labelExpires = new System.Windows.Forms.Label();
            this.textBoxExpires = new System.Windows.Forms.TextBox();
            this.labelPassphrase = new System.Windows.Forms.Label();
            this.textBoxPassphrase = new System.Windows.Forms.TextBox();
            this.checkBoxShowPassphrase = new System.Windows.Forms.CheckBox();
            this.checkBoxSavePassphrase = new System.Windows.Forms.CheckBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelUserID
            // 
            this.labelUserID.AutoSize = true;
            this.labelUserID.Location = new System.Drawing.Point(12, 15);
            this.labelUserID.Name = "labelUserID";
            this.labelUserID.Text = "User ID:";
            // 
            // textBoxUserID
            // 
            this.textBoxUserID.Location = new System.Drawing.Point(90, 12);
            this.textBoxUserID.Name = "textBoxUserID";
            this.textBoxUserID.ReadOnly = true;
            this.textBoxUserID.TabStop = false;
            this.textBoxUserID.Size = new System.Drawing.Size(290, 20);
            this.textBoxUserID.TabIndex = 0;
            // 
            // labelKeyID
            // 
            this.labelKeyID.AutoSize = true;
            this.labelKeyID.Location = new System.Drawing.Point(12, 43);
            this.labelKeyID.Name = "labelKeyID";
            this.labelKeyID.Text = "Key ID:";
            // 
            // textBoxKeyID
            // 
            this.textBoxKeyID.Location = new System.Drawing.Point(90, 40);
            this.textBoxKeyID.Name = "textBoxKeyID";
            this.textBoxKeyID.ReadOnly = true;
            this.textBoxKeyID.TabStop = false;
            this.textBoxKeyID.Size = new System.Drawing.Size(290, 20);
            this.textBoxKeyID.TabIndex = 1;
            // 
            // labelExpires
            // 
            this.labelExpires.AutoSize = true;
            this.labelExpires.Location = new System.Drawing.Point(12, 71);
            this.labelExpires.Name = "labelExpires";
            this.labelExpires.Text = "Expires:";
            // 
            // textBoxExpires
            // 
            this.textBoxExpires.Location = new System.Drawing.Point(90, 68);
            this.textBoxExpires.Name = "textBoxExpires";
            this.textBoxExpires.ReadOnly = true;
            this.textBoxExpires.TabStop = false;
            this.textBoxExpires.Size = new System.Drawing.Size(290, 20);
            this.textBoxExpires.TabIndex = 2;
            // 
            // labelPassphrase
            // 
            this.labelPassphrase.AutoSize = true;
            this.labelPassphrase.Location = new System.Drawing.Point(12, 99);
            this.labelPassphrase.Name = "labelPassphrase";
            this.labelPassphrase.Text = "Passphrase:";
            // 
            // textBoxPassphrase
            // 
            this.textBoxPassphrase.Location = new System.Drawing.Point(90, 96);
            this.textBoxPassphrase.Name = "textBoxPassphrase";
            this.textBoxPassphrase.PasswordChar = '*';
            this.textBoxPassphrase.Size = new System.Drawing.Size(170, 20);
            this.textBoxPassphrase.TabIndex = 3;
            // 
            // checkBoxShowPassphrase
            // 
            this.checkBoxShowPassphrase.AutoSize = true;
            this.checkBoxShowPassphrase.Location = new System.Drawing.Point(270, 98);
            this.checkBoxShowPassphrase.Name = "checkBoxShowPassphrase";
            this.checkBoxShowPassphrase.TabIndex = 4;
            this.checkBoxShowPassphrase.Text = "Show Passphrase";
            this.checkBoxShowPassphrase.CheckedChanged += new System.EventHandler(this.checkBoxShowPassphrase_CheckedChanged);
            // 
            // checkBoxSavePassphrase
            // 
            this.checkBoxSavePassphrase.AutoSize = true;
            this.checkBoxSavePassphrase.Location = new System.Drawing.Point(90, 124);
            this.checkBoxSavePassphrase.Name = "checkBoxSavePassphrase";
            this.checkBoxSavePassphrase.TabIndex = 5;
            this.checkBoxSavePassphrase.Text = "Save passphrase in the settings";
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(224, 156);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 6;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(305, 156);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 7;
            this.buttonCancel.Text = "Cancel";
            // 
            // EditPGPKey
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(394, 191);
            this.Controls.Add(this.labelUserID);
            this.Controls.Add(this.textBoxUserID);
            this.Controls.Add(this.labelKeyID);
            this.Controls.Add(this.textBoxKeyID);
            this.Controls.Add(this.labelExpires);
            this.Controls.Add(this.textBoxExpires);
            this.Controls.Add(this.labelPassphrase);
            this.Controls.Add(this.textBoxPassphrase);
            this.Controls.Add(this.checkBoxShowPassphrase);
            this.Controls.Add(this.checkBoxSavePassphrase);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditPGPKey";
            this.ShowInTaskbar = false;
            this.Text = "Edit PGP Key";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelUserID;
        private System.Windows.Forms.TextBox textBoxUserID;
        private System.Windows.Forms.Label labelKeyID;
        private System.Windows.Forms.TextBox textBoxKeyID;
        private System.Windows.Forms.Label labelExpires;
        private System.Windows.Forms.TextBox textBoxExpires;
        private System.Windows.Forms.Label labelPassphrase;
        private System.Windows.Forms.TextBox textBoxPassphrase;
        private System.Windows.Forms.CheckBox checkBoxShowPassphrase;
        private System.Windows.Forms.CheckBox checkBoxSavePassphrase;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
    }
}
