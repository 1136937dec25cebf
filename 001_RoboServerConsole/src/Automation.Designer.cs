namespace RoboServerConsole
{
    partial class Automation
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
            this.tabControlAutomation = new System.Windows.Forms.TabControl();
            this.tabPageEventScripts = new System.Windows.Forms.TabPage();
            this.groupBoxEventScripts = new System.Windows.Forms.GroupBox();
            this.radioButtonScriptsNone = new System.Windows.Forms.RadioButton();
            this.radioButtonScriptsAll = new System.Windows.Forms.RadioButton();
            this.radioButtonScriptsEach = new System.Windows.Forms.RadioButton();
            this.serverEventScripts1 = new RoboServerConsole.ServerEventScripts();
            this.groupBoxRemoteCommands = new System.Windows.Forms.GroupBox();
            this.buttonSecuritySettings = new System.Windows.Forms.Button();
            this.buttonEventScriptsOK = new System.Windows.Forms.Button();
            this.buttonEventScriptsCancel = new System.Windows.Forms.Button();
            this.tabControlAutomation.SuspendLayout();
            this.tabPageEventScripts.SuspendLayout();
            this.groupBoxEventScripts.SuspendLayout();
            this.groupBoxRemoteCommands.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControlAutomation
            // 
            this.tabControlAutomation.Controls.Add(this.tabPageEventScripts);
            this.tabControlAutomation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlAutomation.Location = new System.Drawing.Point(0, 0);
            this.tabControlAutomation.Name = "tabControlAutomation";
            this.tabControlAutomation.SelectedIndex = 0;
            this.tabControlAutomation.Size = new System.Drawing.Size(410, 440);
            this.tabControlAutomation.TabIndex = 0;
            // 
            // tabPageEventScripts
            // 
            this.tabPageEventScripts.Controls.Add(this.groupBoxEventScripts);
            this.tabPageEventScripts.Controls.Add(this.groupBoxRemoteCommands);
            this.tabPageEventScripts.Controls.Add(this.buttonEventScriptsOK);
            this.tabPageEventScripts.Controls.Add(this.buttonEventScriptsCancel);
            this.tabPageEventScripts.Location = new System.Drawing.Point(4, 22);
            this.tabPageEventScripts.Name = "tabPageEventScripts";
            this.tabPageEventScripts.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageEventScripts.Size = new System.Drawing.Size(402, 414);
            this.tabPageEventScripts.TabIndex = 0;
            this.tabPageEventScripts.Text = "Event Scripts";
            this.tabPageEventScripts.UseVisualStyleBackColor = true;
            // 
            // groupBoxEventScripts
            // 
            this.groupBoxEventScripts.Controls.Add(this.radioButtonScriptsNone);
            this.groupBoxEventScripts.Controls.Add(this.radioButtonScriptsAll);
            this.groupBoxEventScripts.Controls.Add(this.radioButtonScriptsEach);
            this.groupBoxEventScripts.Controls.Add(this.serverEventScripts1);
            this.groupBoxEventScripts.Location = new System.Drawing.Point(10, 10);
            this.groupBoxEventScripts.Name = "groupBoxEventScripts";
            this.groupBoxEventScripts.Size = new System.Drawing.Size(380, 200);
            this.groupBoxEventScripts.TabIndex = 0;
            this.groupBoxEventScripts.TabStop = false;
            this.groupBoxEventScripts.Text = "Server Event Scripts";
            // 
            // radioButtonScriptsNone
            // 
            this.radioButtonScriptsNone.AutoSize = true;
            this.radioButtonScriptsNone.Location = new System.Drawing.Point(12, 20);
            this.radioButtonScriptsNone.Name = "radioButtonScriptsNone";
            this.radioButtonScriptsNone.Size = new System.Drawing.Size(120, 17);
            this.radioButtonScriptsNone.TabIndex = 0;
            this.radioButtonScriptsNone.Text = "Do not run event scripts";
            this.radioButtonScriptsNone.UseVisualStyleBackColor = true;
            this.radioButtonScriptsNone.CheckedChanged += new System.EventHandler(this.radioButtonScripts_CheckedChanged);
            // 
            // radioButtonScriptsAll
            // 
            this.radioButtonScriptsAll.AutoSize = true;
            this.radioButtonScriptsAll.Location = new System.Drawing.Point(12, 43);
            this.radioButtonScriptsAll.Name = "radioButtonScriptsAll";
            this.radioButtonScriptsAll.Size = new System.Drawing.Size(200, 17);
            this.radioButtonScriptsAll.TabIndex = 1;
            this.radioButtonScriptsAll.Text = "Run these scripts for all users";
            this.radioButtonScriptsAll.UseVisualStyleBackColor = true;
            this.radioButtonScriptsAll.CheckedChanged += new System.EventHandler(this.radioButtonScripts_CheckedChanged);
            // 
            // radioButtonScriptsEach
            // 
            this.radioButtonScriptsEach.AutoSize = true;
            this.radioButtonScriptsEach.Location = new System.Drawing.Point(12, 66);
            this.radioButtonScriptsEach.Name = "radioButtonScriptsEach";
            this.radioButtonScriptsEach.Size = new System.Drawing.Size(240, 17);
            this.radioButtonScriptsEach.TabIndex = 2;
            this.radioButtonScriptsEach.Text = "Set the scripts of each user in the user's settings";
            this.radioButtonScriptsEach.UseVisualStyleBackColor = true;
            this.radioButtonScriptsEach.CheckedChanged += new System.EventHandler(this.radioButtonScripts_CheckedChanged);
            // 
            // serverEventScripts1
            // 
            this.serverEventScripts1.BackColor = System.Drawing.Color.Transparent;
            this.serverEventScripts1.CommitPending = false;
            this.serverEventScripts1.DialogInitialDirectory = "";
            this.serverEventScripts1.Enabled = false;
            this.serverEventScripts1.Location = new System.Drawing.Point(12, 92);
            this.serverEventScripts1.Name = "serverEventScripts1";
            this.serverEventScripts1.Size = new System.Drawing.Size(361, 102);
            this.serverEventScripts1.TabIndex = 3;
            // 
            // groupBoxRemoteCommands
            // 
            this.groupBoxRemoteCommands.Controls.Add(this.buttonSecuritySettings);
            this.groupBoxRemoteCommands.Location = new System.Drawing.Point(10, 220);
            this.groupBoxRemoteCommands.Name = "groupBoxRemoteCommands";
            this.groupBoxRemoteCommands.Size = new System.Drawing.Size(380, 60);
            this.groupBoxRemoteCommands.TabIndex = 1;
            this.groupBoxRemoteCommands.TabStop = false;
            this.groupBoxRemoteCommands.Text = "Remote Server Commands";
            // 
            // buttonSecuritySettings
            // 
            this.buttonSecuritySettings.Location = new System.Drawing.Point(12, 22);
            this.buttonSecuritySettings.Name = "buttonSecuritySettings";
            this.buttonSecuritySettings.Size = new System.Drawing.Size(150, 27);
            this.buttonSecuritySettings.TabIndex = 0;
            this.buttonSecuritySettings.Text = "Security Settings...";
            this.buttonSecuritySettings.UseVisualStyleBackColor = true;
            this.buttonSecuritySettings.Click += new System.EventHandler(this.buttonSecuritySettings_Click);
            // 
            // buttonEventScriptsOK
            // 
            this.buttonEventScriptsOK.Location = new System.Drawing.Point(73, 380);
            this.buttonEventScriptsOK.Name = "buttonEventScriptsOK";
            this.buttonEventScriptsOK.Size = new System.Drawing.Size(90, 27);
            this.buttonEventScriptsOK.TabIndex = 2;
            this.buttonEventScriptsOK.Text = "Apply";
            this.buttonEventScriptsOK.UseVisualStyleBackColor = true;
            this.buttonEventScriptsOK.Visible = false;
            this.buttonEventScriptsOK.Click += new System.EventHandler(this.buttonEventScriptsOK_Click);
            // 
            // buttonEventScriptsCancel
            // 
            this.buttonEventScriptsCancel.Location = new System.Drawing.Point(236, 380);
            this.buttonEventScriptsCancel.Name = "buttonEventScriptsCancel";
            this.buttonEventScriptsCancel.Size = new System.Drawing.Size(90, 27);
            this.buttonEventScriptsCancel.TabIndex = 3;
            this.buttonEventScriptsCancel.Text = "Cancel";
            this.buttonEventScriptsCancel.UseVisualStyleBackColor = true;
            this.buttonEventScriptsCancel.Visible = false;
            this.buttonEventScriptsCancel.Click += new System.EventHandler(this.buttonEventScriptsCancel_Click);
            // 
            // Automation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControlAutomation);
            this.Name = "Automation";
            this.Size = new System.Drawing.Size(410, 440);
            this.tabControlAutomation.ResumeLayout(false);
            this.tabPageEventScripts.ResumeLayout(false);
            this.groupBoxEventScripts.ResumeLayout(false);
            this.groupBoxEventScripts.PerformLayout();
            this.groupBoxRemoteCommands.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TabControl tabControlAutomation;
        private System.Windows.Forms.TabPage tabPageEventScripts;
        private System.Windows.Forms.GroupBox groupBoxEventScripts;
        private System.Windows.Forms.RadioButton radioButtonScriptsNone;
        private System.Windows.Forms.RadioButton radioButtonScriptsAll;
        private System.Windows.Forms.RadioButton radioButtonScriptsEach;
        private ServerEventScripts serverEventScripts1;
        private System.Windows.Forms.GroupBox groupBoxRemoteCommands;
        private System.Windows.Forms.Button buttonSecuritySettings;
        private System.Windows.Forms.Button buttonEventScriptsOK;
        private System.Windows.Forms.Button buttonEventScriptsCancel;
    }
}
