namespace RoboServerConsole
{
    partial class Information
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
            this.tabControlInformation = new System.Windows.Forms.TabControl();
            this.tabPageLogging = new System.Windows.Forms.TabPage();
            this.loggingTab1 = new RoboLibrary.LoggingTab();
            this.buttonLoggingOK = new System.Windows.Forms.Button();
            this.buttonLoggingCancel = new System.Windows.Forms.Button();
            this.tabControlInformation.SuspendLayout();
            this.tabPageLogging.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControlInformation
            // 
            this.tabControlInformation.Controls.Add(this.tabPageLogging);
            this.tabControlInformation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlInformation.Location = new System.Drawing.Point(0, 0);
            this.tabControlInformation.Name = "tabControlInformation";
            this.tabControlInformation.SelectedIndex = 0;
            this.tabControlInformation.Size = new System.Drawing.Size(410, 440);
            this.tabControlInformation.TabIndex = 0;
            // 
            // tabPageLogging
            // 
            this.tabPageLogging.Controls.Add(this.loggingTab1);
            this.tabPageLogging.Controls.Add(this.buttonLoggingOK);
            this.tabPageLogging.Controls.Add(this.buttonLoggingCancel);
            this.tabPageLogging.Location = new System.Drawing.Point(4, 22);
            this.tabPageLogging.Name = "tabPageLogging";
            this.tabPageLogging.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageLogging.Size = new System.Drawing.Size(402, 414);
            this.tabPageLogging.TabIndex = 0;
            this.tabPageLogging.Text = "Logging";
            this.tabPageLogging.UseVisualStyleBackColor = true;
            // 
            // loggingTab1
            // 
            this.loggingTab1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.loggingTab1.Location = new System.Drawing.Point(3, 3);
            this.loggingTab1.Name = "loggingTab1";
            this.loggingTab1.Size = new System.Drawing.Size(396, 371);
            this.loggingTab1.TabIndex = 0;
            // 
            // buttonLoggingOK
            // 
            this.buttonLoggingOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonLoggingOK.Location = new System.Drawing.Point(73, 380);
            this.buttonLoggingOK.Name = "buttonLoggingOK";
            this.buttonLoggingOK.Size = new System.Drawing.Size(90, 27);
            this.buttonLoggingOK.TabIndex = 1;
            this.buttonLoggingOK.Text = "Apply";
            this.buttonLoggingOK.UseVisualStyleBackColor = true;
            this.buttonLoggingOK.Visible = false;
            this.buttonLoggingOK.Click += new System.EventHandler(this.buttonLoggingOK_Click);
            // 
            // buttonLoggingCancel
            // 
            this.buttonLoggingCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonLoggingCancel.Location = new System.Drawing.Point(236, 380);
            this.buttonLoggingCancel.Name = "buttonLoggingCancel";
            this.buttonLoggingCancel.Size = new System.Drawing.Size(90, 27);
            this.buttonLoggingCancel.TabIndex = 2;
            this.buttonLoggingCancel.Text = "Cancel";
            this.buttonLoggingCancel.UseVisualStyleBackColor = true;
            this.buttonLoggingCancel.Visible = false;
            this.buttonLoggingCancel.Click += new System.EventHandler(this.buttonLoggingCancel_Click);
            // 
            // Information
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControlInformation);
            this.Name = "Information";
            this.Size = new System.Drawing.Size(410, 440);
            this.tabControlInformation.ResumeLayout(false);
            this.tabPageLogging.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TabControl tabControlInformation;
        private System.Windows.Forms.TabPage tabPageLogging;
        private RoboLibrary.LoggingTab loggingTab1;
        private System.Windows.Forms.Button buttonLoggingOK;
        private System.Windows.Forms.Button buttonLoggingCancel;
    }
}
