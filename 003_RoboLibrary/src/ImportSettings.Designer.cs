namespace RoboLibrary
{
    partial class ImportSettings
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
            this.labelVersions = new System.Windows.Forms.Label();
            this.listBoxVersions = new System.Windows.Forms.ListBox();
            this.buttonImport = new System.Windows.Forms.Button();
            this.buttonSkip = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelVersions
            // 
            this.labelVersions.AutoSize = true;
            this.labelVersions.Location = new System.Drawing.Point(12, 9);
            this.labelVersions.Name = "labelVersions";
            this.labelVersions.Text = "Import settings from an installed version:";
            // 
            // listBoxVersions
            // 
            this.listBoxVersions.Location = new System.Drawing.Point(12, 28);
            this.listBoxVersions.Name = "listBoxVersions";
            this.listBoxVersions.Size = new System.Drawing.Size(320, 95);
            this.listBoxVersions.TabIndex = 0;
            // 
            // buttonImport
            // 
            this.buttonImport.Location = new System.Drawing.Point(176, 132);
            this.buttonImport.Name = "buttonImport";
            this.buttonImport.Size = new System.Drawing.Size(75, 23);
            this.buttonImport.TabIndex = 1;
            this.buttonImport.Text = "Import";
            this.buttonImport.Click += new System.EventHandler(this.buttonImport_Click);
            // 
            // buttonSkip
            // 
            this.buttonSkip.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonSkip.Location = new System.Drawing.Point(257, 132);
            this.buttonSkip.Name = "buttonSkip";
            this.buttonSkip.Size = new System.Drawing.Size(75, 23);
            this.buttonSkip.TabIndex = 2;
            this.buttonSkip.Text = "Skip";
            // 
            // ImportSettings
            // 
            this.AcceptButton = this.buttonImport;
            this.CancelButton = this.buttonSkip;
            this.ClientSize = new System.Drawing.Size(344, 167);
            this.Controls.Add(this.labelVersions);
            this.Controls.Add(this.listBoxVersions);
            this.Controls.Add(this.buttonImport);
            this.Controls.Add(this.buttonSkip);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ImportSettings";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = ConfigHelpers.c_strAppName + " - Import Settings";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelVersions;
        private System.Windows.Forms.ListBox listBoxVersions;
        private System.Windows.Forms.Button buttonImport;
        private System.Windows.Forms.Button buttonSkip;
    }
}
