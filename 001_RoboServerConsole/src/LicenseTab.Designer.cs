namespace RoboServerConsole
{
    partial class LicenseTab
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
            this.labelProduct = new System.Windows.Forms.Label();
            this.labelStatusCaption = new System.Windows.Forms.Label();
            this.labelStatus = new System.Windows.Forms.Label();
            this.labelSerialNumberCaption = new System.Windows.Forms.Label();
            this.labelSerialNumber = new System.Windows.Forms.Label();
            this.labelDaysLeftCaption = new System.Windows.Forms.Label();
            this.labelDaysLeft = new System.Windows.Forms.Label();
            this.labelSiteCode = new System.Windows.Forms.Label();
            this.textBoxSiteCode = new System.Windows.Forms.TextBox();
            this.labelSiteKey = new System.Windows.Forms.Label();
            this.textBoxSiteKey = new System.Windows.Forms.TextBox();
            this.buttonActivate = new System.Windows.Forms.Button();
            this.buttonDeactivate = new System.Windows.Forms.Button();
            this.labelRemovalCode = new System.Windows.Forms.Label();
            this.textBoxRemovalCode = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // labelProduct
            // 
            this.labelProduct.AutoSize = true;
            this.labelProduct.Location = new System.Drawing.Point(12, 12);
            this.labelProduct.Name = "labelProduct";
            this.labelProduct.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            // 
            // labelStatusCaption
            // 
            this.labelStatusCaption.AutoSize = true;
            this.labelStatusCaption.Location = new System.Drawing.Point(12, 45);
            this.labelStatusCaption.Name = "labelStatusCaption";
            this.labelStatusCaption.Text = "License:";
            // 
            // labelStatus
            // 
            this.labelStatus.AutoSize = true;
            this.labelStatus.Location = new System.Drawing.Point(120, 45);
            this.labelStatus.Name = "labelStatus";
            // 
            // labelSerialNumberCaption
            // 
            this.labelSerialNumberCaption.AutoSize = true;
            this.labelSerialNumberCaption.Location = new System.Drawing.Point(12, 70);
            this.labelSerialNumberCaption.Name = "labelSerialNumberCaption";
            this.labelSerialNumberCaption.Text = "Serial number:";
            // 
            // labelSerialNumber
            // 
            this.labelSerialNumber.AutoSize = true;
            this.labelSerialNumber.Location = new System.Drawing.Point(120, 70);
            this.labelSerialNumber.Name = "labelSerialNumber";
            // 
            // labelDaysLeftCaption
            // 
            this.labelDaysLeftCaption.AutoSize = true;
            this.labelDaysLeftCaption.Location = new System.Drawing.Point(12, 95);
            this.labelDaysLeftCaption.Name = "labelDaysLeftCaption";
            this.labelDaysLeftCaption.Text = "Days left:";
            // 
            // labelDaysLeft
            // 
            this.labelDaysLeft.AutoSize = true;
            this.labelDaysLeft.Location = new System.Drawing.Point(120, 95);
            this.labelDaysLeft.Name = "labelDaysLeft";
            // 
            // labelSiteCode
            // 
            this.labelSiteCode.AutoSize = true;
            this.labelSiteCode.Location = new System.Drawing.Point(12, 122);
            this.labelSiteCode.Name = "labelSiteCode";
            this.labelSiteCode.Text = "Site code:";
            // 
            // textBoxSiteCode
            // 
            this.textBoxSiteCode.Location = new System.Drawing.Point(120, 119);
            this.textBoxSiteCode.Name = "textBoxSiteCode";
            this.textBoxSiteCode.Size = new System.Drawing.Size(220, 20);
            this.textBoxSiteCode.TabIndex = 3;
            this.textBoxSiteCode.ReadOnly = true;
            // 
            // labelSiteKey
            // 
            this.labelSiteKey.AutoSize = true;
            this.labelSiteKey.Location = new System.Drawing.Point(12, 152);
            this.labelSiteKey.Name = "labelSiteKey";
            this.labelSiteKey.Text = "Site key:";
            // 
            // textBoxSiteKey
            // 
            this.textBoxSiteKey.Location = new System.Drawing.Point(120, 149);
            this.textBoxSiteKey.Name = "textBoxSiteKey";
            this.textBoxSiteKey.Size = new System.Drawing.Size(220, 20);
            this.textBoxSiteKey.TabIndex = 0;
            // 
            // buttonActivate
            // 
            this.buttonActivate.Location = new System.Drawing.Point(346, 147);
            this.buttonActivate.Name = "buttonActivate";
            this.buttonActivate.Size = new System.Drawing.Size(75, 23);
            this.buttonActivate.TabIndex = 1;
            this.buttonActivate.Text = "Activate";
            this.buttonActivate.Click += new System.EventHandler(this.buttonActivate_Click);
            // 
            // buttonDeactivate
            // 
            this.buttonDeactivate.Location = new System.Drawing.Point(120, 180);
            this.buttonDeactivate.Name = "buttonDeactivate";
            this.buttonDeactivate.Size = new System.Drawing.Size(110, 23);
            this.buttonDeactivate.TabIndex = 2;
            this.buttonDeactivate.Text = "Remove License";
            this.buttonDeactivate.Click += new System.EventHandler(this.buttonDeactivate_Click);
            // 
            // labelRemovalCode
            // 
            this.labelRemovalCode.AutoSize = true;
            this.labelRemovalCode.Location = new System.Drawing.Point(12, 215);
            this.labelRemovalCode.Name = "labelRemovalCode";
            this.labelRemovalCode.Text = "Removal code:";
            // 
            // textBoxRemovalCode
            // 
            this.textBoxRemovalCode.Location = new System.Drawing.Point(120, 212);
            this.textBoxRemovalCode.Name = "textBoxRemovalCode";
            this.textBoxRemovalCode.Size = new System.Drawing.Size(220, 20);
            this.textBoxRemovalCode.TabIndex = 4;
            this.textBoxRemovalCode.ReadOnly = true;
            // 
            // LicenseTab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelProduct);
            this.Controls.Add(this.labelStatusCaption);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.labelSerialNumberCaption);
            this.Controls.Add(this.labelSerialNumber);
            this.Controls.Add(this.labelDaysLeftCaption);
            this.Controls.Add(this.labelDaysLeft);
            this.Controls.Add(this.labelSiteCode);
            this.Controls.Add(this.textBoxSiteCode);
            this.Controls.Add(this.labelSiteKey);
            this.Controls.Add(this.textBoxSiteKey);
            this.Controls.Add(this.buttonActivate);
            this.Controls.Add(this.buttonDeactivate);
            this.Controls.Add(this.labelRemovalCode);
            this.Controls.Add(this.textBoxRemovalCode);
            this.Name = "LicenseTab";
            this.Size = new System.Drawing.Size(520, 250);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelProduct;
        private System.Windows.Forms.Label labelStatusCaption;
        private System.Windows.Forms.Label labelStatus;
        private System.Windows.Forms.Label labelSerialNumberCaption;
        private System.Windows.Forms.Label labelSerialNumber;
        private System.Windows.Forms.Label labelDaysLeftCaption;
        private System.Windows.Forms.Label labelDaysLeft;
        private System.Windows.Forms.Label labelSiteCode;
        private System.Windows.Forms.TextBox textBoxSiteCode;
        private System.Windows.Forms.Label labelSiteKey;
        private System.Windows.Forms.TextBox textBoxSiteKey;
        private System.Windows.Forms.Button buttonActivate;
        private System.Windows.Forms.Button buttonDeactivate;
        private System.Windows.Forms.Label labelRemovalCode;
        private System.Windows.Forms.TextBox textBoxRemovalCode;
    }
}
