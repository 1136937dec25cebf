namespace RoboServerConsole
{
    partial class ServerAccess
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
            this.components = new System.ComponentModel.Container();
            this.groupBoxHosts = new System.Windows.Forms.GroupBox();
            this.ipRestrict1 = new RoboServerConsole.IPRestrict();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.groupBoxHosts.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxHosts
            // 
            this.groupBoxHosts.Controls.Add(this.ipRestrict1);
            this.groupBoxHosts.Location = new System.Drawing.Point(3, 3);
            this.groupBoxHosts.Name = "groupBoxHosts";
            this.groupBoxHosts.Size = new System.Drawing.Size(380, 230);
            this.groupBoxHosts.TabIndex = 0;
            this.groupBoxHosts.TabStop = false;
            this.groupBoxHosts.Text = "Host Restrictions (FTP and SFTP)";
            // 
            // ipRestrict1
            // 
            this.ipRestrict1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ipRestrict1.Location = new System.Drawing.Point(3, 16);
            this.ipRestrict1.MaxFailedLoginsVisible = false;
            this.ipRestrict1.Name = "ipRestrict1";
            this.ipRestrict1.Size = new System.Drawing.Size(374, 211);
            this.ipRestrict1.TabIndex = 0;
            this.ipRestrict1.CommitChanged += new System.EventHandler(this.ipRestrict1_CommitChanged);
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(73, 245);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(90, 27);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "Apply";
            this.toolTip1.SetToolTip(this.buttonOK, "Save settings to server.");
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Visible = false;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(236, 245);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(90, 27);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            this.toolTip1.SetToolTip(this.buttonCancel, "Reload saved settings, new unsaved changes will be lost.");
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Visible = false;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // ServerAccess
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.groupBoxHosts);
            this.Name = "ServerAccess";
            this.Size = new System.Drawing.Size(410, 440);
            this.groupBoxHosts.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.GroupBox groupBoxHosts;
        private IPRestrict ipRestrict1;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
