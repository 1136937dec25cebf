namespace RoboLibrary
{
    partial class KeyFingerprint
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
            this.textBoxFingerprint = new System.Windows.Forms.TextBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // textBoxFingerprint
            // 
            this.textBoxFingerprint.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 9F);
            this.textBoxFingerprint.Location = new System.Drawing.Point(12, 12);
            this.textBoxFingerprint.Multiline = true;
            this.textBoxFingerprint.Name = "textBoxFingerprint";
            this.textBoxFingerprint.ReadOnly = true;
            this.textBoxFingerprint.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxFingerprint.Size = new System.Drawing.Size(420, 80);
            this.textBoxFingerprint.TabIndex = 0;
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(357, 102);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "OK";
            // 
            // KeyFingerprint
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonOK;
            this.ClientSize = new System.Drawing.Size(444, 137);
            this.Controls.Add(this.textBoxFingerprint);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "KeyFingerprint";
            this.ShowInTaskbar = false;
            this.Text = "Key Fingerprint";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TextBox textBoxFingerprint;
        private System.Windows.Forms.Button buttonOK;
    }
}
