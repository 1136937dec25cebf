namespace RoboServerConsole
{
    partial class ServerEventScripts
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
            this.labelEventScriptFileName = new System.Windows.Forms.Label();
            this.comboBoxSelectEvent = new System.Windows.Forms.ComboBox();
            this.labelEvent = new System.Windows.Forms.Label();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.textBoxScriptFilename = new System.Windows.Forms.TextBox();
            this.buttonSelectScript = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelEventScriptFileName
            // 
            this.labelEventScriptFileName.AutoSize = true;
            this.labelEventScriptFileName.Location = new System.Drawing.Point(3, 52);
            this.labelEventScriptFileName.Name = "labelEventScriptFileName";
            this.labelEventScriptFileName.Size = new System.Drawing.Size(118, 13);
            this.labelEventScriptFileName.TabIndex = 6;
            this.labelEventScriptFileName.Text = "Event Script File Name:";
            // 
            // comboBoxSelectEvent
            // 
            this.comboBoxSelectEvent.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSelectEvent.FormattingEnabled = true;
            this.comboBoxSelectEvent.Location = new System.Drawing.Point(6, 16);
            this.comboBoxSelectEvent.Name = "comboBoxSelectEvent";
            this.comboBoxSelectEvent.Size = new System.Drawing.Size(290, 21);
            this.comboBoxSelectEvent.TabIndex = 5;
            this.comboBoxSelectEvent.SelectedIndexChanged += new System.EventHandler(this.comboBoxSelectEvent_SelectedIndexChanged);
            // 
            // labelEvent
            // 
            this.labelEvent.AutoSize = true;
            this.labelEvent.Location = new System.Drawing.Point(3, 0);
            this.labelEvent.Name = "labelEvent";
            this.labelEvent.Size = new System.Drawing.Size(72, 13);
            this.labelEvent.TabIndex = 4;
            this.labelEvent.Text = "Server Event:";
            // 
            // openFileDialog
            // 
            this.openFileDialog.DefaultExt = "s";
            this.openFileDialog.Filter = "Script files (*.s)|*.s|All files (*.*)|*.*";
            // 
            // textBoxScriptFilename
            // 
            this.textBoxScriptFilename.Location = new System.Drawing.Point(6, 68);
            this.textBoxScriptFilename.Name = "textBoxScriptFilename";
            this.textBoxScriptFilename.Size = new System.Drawing.Size(258, 20);
            this.textBoxScriptFilename.TabIndex = 7;
            this.textBoxScriptFilename.TextChanged += new System.EventHandler(this.textBoxScriptFilename_TextChanged);
            this.textBoxScriptFilename.Leave += new System.EventHandler(this.textBoxScriptFilename_Leave);
            // 
            // buttonSelectScript
            // 
            this.buttonSelectScript.Image = global::RoboServerConsole.Properties.Resources.openfolderHS;
            this.buttonSelectScript.Location = new System.Drawing.Point(270, 62);
            this.buttonSelectScript.Name = "buttonSelectScript";
            this.buttonSelectScript.Size = new System.Drawing.Size(26, 26);
            this.buttonSelectScript.TabIndex = 8;
            this.buttonSelectScript.UseVisualStyleBackColor = true;
            this.buttonSelectScript.Click += new System.EventHandler(this.buttonSelectScript_Click);
            // 
            // ServerEventScripts
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.buttonSelectScript);
            this.Controls.Add(this.textBoxScriptFilename);
            this.Controls.Add(this.labelEventScriptFileName);
            this.Controls.Add(this.comboBoxSelectEvent);
            this.Controls.Add(this.labelEvent);
            this.Name = "ServerEventScripts";
            this.Size = new System.Drawing.Size(314, 102);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label labelEventScriptFileName;
        private System.Windows.Forms.ComboBox comboBoxSelectEvent;
        private System.Windows.Forms.Label labelEvent;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.TextBox textBoxScriptFilename;
        private System.Windows.Forms.Button buttonSelectScript;
    }
}
