namespace RoboServerConsole
{
    partial class IPRestrict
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
            this.labelBehavior = new System.Windows.Forms.Label();
            this.comboBoxBehavior = new System.Windows.Forms.ComboBox();
            this.labelAddress = new System.Windows.Forms.Label();
            this.textBoxAddress = new System.Windows.Forms.TextBox();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.listBoxAddresses = new System.Windows.Forms.ListBox();
            this.buttonRemove = new System.Windows.Forms.Button();
            this.labelMaxFailedLogins = new System.Windows.Forms.Label();
            this.numericUpDownMaxFailedLogins = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMaxFailedLogins)).BeginInit();
            this.SuspendLayout();
            // 
            // labelBehavior
            // 
            this.labelBehavior.AutoSize = true;
            this.labelBehavior.Location = new System.Drawing.Point(3, 6);
            this.labelBehavior.Name = "labelBehavior";
            this.labelBehavior.Size = new System.Drawing.Size(63, 13);
            this.labelBehavior.TabIndex = 0;
            this.labelBehavior.Text = "Restriction:";
            // 
            // comboBoxBehavior
            // 
            this.comboBoxBehavior.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxBehavior.FormattingEnabled = true;
            this.comboBoxBehavior.Items.AddRange(new object[] {
            "No host restrictions",
            "Allow all hosts except those listed",
            "Allow only the hosts listed"});
            this.comboBoxBehavior.Location = new System.Drawing.Point(72, 3);
            this.comboBoxBehavior.Name = "comboBoxBehavior";
            this.comboBoxBehavior.Size = new System.Drawing.Size(286, 21);
            this.comboBoxBehavior.TabIndex = 1;
            this.comboBoxBehavior.SelectedIndexChanged += new System.EventHandler(this.setting_Changed);
            // 
            // labelAddress
            // 
            this.labelAddress.AutoSize = true;
            this.labelAddress.Location = new System.Drawing.Point(3, 36);
            this.labelAddress.Name = "labelAddress";
            this.labelAddress.Size = new System.Drawing.Size(48, 13);
            this.labelAddress.TabIndex = 2;
            this.labelAddress.Text = "Address:";
            // 
            // textBoxAddress
            // 
            this.textBoxAddress.Location = new System.Drawing.Point(72, 33);
            this.textBoxAddress.Name = "textBoxAddress";
            this.textBoxAddress.Size = new System.Drawing.Size(205, 20);
            this.textBoxAddress.TabIndex = 3;
            this.textBoxAddress.TextChanged += new System.EventHandler(this.textBoxAddress_TextChanged);
            // 
            // buttonAdd
            // 
            this.buttonAdd.Enabled = false;
            this.buttonAdd.Location = new System.Drawing.Point(283, 31);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new System.Drawing.Size(75, 23);
            this.buttonAdd.TabIndex = 4;
            this.buttonAdd.Text = "Add";
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // listBoxAddresses
            // 
            this.listBoxAddresses.FormattingEnabled = true;
            this.listBoxAddresses.Location = new System.Drawing.Point(72, 60);
            this.listBoxAddresses.Name = "listBoxAddresses";
            this.listBoxAddresses.Size = new System.Drawing.Size(205, 134);
            this.listBoxAddresses.TabIndex = 5;
            this.listBoxAddresses.SelectedIndexChanged += new System.EventHandler(this.listBoxAddresses_SelectedIndexChanged);
            // 
            // buttonRemove
            // 
            this.buttonRemove.Enabled = false;
            this.buttonRemove.Location = new System.Drawing.Point(283, 60);
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.Size = new System.Drawing.Size(75, 23);
            this.buttonRemove.TabIndex = 6;
            this.buttonRemove.Text = "Remove";
            this.buttonRemove.UseVisualStyleBackColor = true;
            this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
            // 
            // labelMaxFailedLogins
            // 
            this.labelMaxFailedLogins.AutoSize = true;
            this.labelMaxFailedLogins.Location = new System.Drawing.Point(3, 208);
            this.labelMaxFailedLogins.Name = "labelMaxFailedLogins";
            this.labelMaxFailedLogins.Size = new System.Drawing.Size(226, 13);
            this.labelMaxFailedLogins.TabIndex = 7;
            this.labelMaxFailedLogins.Text = "Failed logins before lockout (0 = no lockout):";
            // 
            // numericUpDownMaxFailedLogins
            // 
            this.numericUpDownMaxFailedLogins.Location = new System.Drawing.Point(283, 206);
            this.numericUpDownMaxFailedLogins.Maximum = new decimal(new int[] {
            2147483647,
            0,
            0,
            0});
            this.numericUpDownMaxFailedLogins.Name = "numericUpDownMaxFailedLogins";
            this.numericUpDownMaxFailedLogins.Size = new System.Drawing.Size(75, 20);
            this.numericUpDownMaxFailedLogins.TabIndex = 8;
            this.numericUpDownMaxFailedLogins.ValueChanged += new System.EventHandler(this.setting_Changed);
            // 
            // IPRestrict
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.numericUpDownMaxFailedLogins);
            this.Controls.Add(this.labelMaxFailedLogins);
            this.Controls.Add(this.buttonRemove);
            this.Controls.Add(this.listBoxAddresses);
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.textBoxAddress);
            this.Controls.Add(this.labelAddress);
            this.Controls.Add(this.comboBoxBehavior);
            this.Controls.Add(this.labelBehavior);
            this.Name = "IPRestrict";
            this.Size = new System.Drawing.Size(364, 246);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMaxFailedLogins)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label labelBehavior;
        private System.Windows.Forms.ComboBox comboBoxBehavior;
        private System.Windows.Forms.Label labelAddress;
        private System.Windows.Forms.TextBox textBoxAddress;
        private System.Windows.Forms.Button buttonAdd;
        private System.Windows.Forms.ListBox listBoxAddresses;
        private System.Windows.Forms.Button buttonRemove;
        private System.Windows.Forms.Label labelMaxFailedLogins;
        private System.Windows.Forms.NumericUpDown numericUpDownMaxFailedLogins;
    }
}
