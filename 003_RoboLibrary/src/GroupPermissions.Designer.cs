namespace RoboLibrary
{
    partial class GroupPermissions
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
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.permissionsForLabel = new System.Windows.Forms.Label();
            this.viewCheckBox = new System.Windows.Forms.CheckBox();
            this.createCheckBox = new System.Windows.Forms.CheckBox();
            this.deleteCheckBox = new System.Windows.Forms.CheckBox();
            this.executeCheckBox = new System.Windows.Forms.CheckBox();
            this.editCheckBox = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // okButton
            // 
            this.okButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.okButton.Location = new System.Drawing.Point(12, 118);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 0;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.cancelButton.Location = new System.Drawing.Point(97, 118);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 1;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // permissionsForLabel
            // 
            this.permissionsForLabel.AutoSize = true;
            this.permissionsForLabel.Location = new System.Drawing.Point(9, 9);
            this.permissionsForLabel.Name = "permissionsForLabel";
            this.permissionsForLabel.Size = new System.Drawing.Size(86, 13);
            this.permissionsForLabel.TabIndex = 2;
            this.permissionsForLabel.Text = "Permissions for...";
            // 
            // viewCheckBox
            // 
            this.viewCheckBox.AutoSize = true;
            this.viewCheckBox.Location = new System.Drawing.Point(12, 44);
            this.viewCheckBox.Name = "viewCheckBox";
            this.viewCheckBox.Size = new System.Drawing.Size(49, 17);
            this.viewCheckBox.TabIndex = 3;
            this.viewCheckBox.Text = "View";
            this.viewCheckBox.UseVisualStyleBackColor = true;
            // 
            // createCheckBox
            // 
            this.createCheckBox.AutoSize = true;
            this.createCheckBox.Location = new System.Drawing.Point(88, 44);
            this.createCheckBox.Name = "createCheckBox";
            this.createCheckBox.Size = new System.Drawing.Size(57, 17);
            this.createCheckBox.TabIndex = 4;
            this.createCheckBox.Text = "Create";
            this.createCheckBox.UseVisualStyleBackColor = true;
            // 
            // deleteCheckBox
            // 
            this.deleteCheckBox.AutoSize = true;
            this.deleteCheckBox.Location = new System.Drawing.Point(88, 67);
            this.deleteCheckBox.Name = "deleteCheckBox";
            this.deleteCheckBox.Size = new System.Drawing.Size(57, 17);
            this.deleteCheckBox.TabIndex = 5;
            this.deleteCheckBox.Text = "Delete";
            this.deleteCheckBox.UseVisualStyleBackColor = true;
            // 
            // executeCheckBox
            // 
            this.executeCheckBox.AutoSize = true;
            this.executeCheckBox.Location = new System.Drawing.Point(12, 90);
            this.executeCheckBox.Name = "executeCheckBox";
            this.executeCheckBox.Size = new System.Drawing.Size(65, 17);
            this.executeCheckBox.TabIndex = 6;
            this.executeCheckBox.Text = "Execute";
            this.executeCheckBox.UseVisualStyleBackColor = true;
            // 
            // editCheckBox
            // 
            this.editCheckBox.AutoSize = true;
            this.editCheckBox.Location = new System.Drawing.Point(12, 67);
            this.editCheckBox.Name = "editCheckBox";
            this.editCheckBox.Size = new System.Drawing.Size(44, 17);
            this.editCheckBox.TabIndex = 7;
            this.editCheckBox.Text = "Edit";
            this.editCheckBox.UseVisualStyleBackColor = true;
            // 
            // GroupPermissions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(184, 153);
            this.Controls.Add(this.editCheckBox);
            this.Controls.Add(this.executeCheckBox);
            this.Controls.Add(this.deleteCheckBox);
            this.Controls.Add(this.createCheckBox);
            this.Controls.Add(this.viewCheckBox);
            this.Controls.Add(this.permissionsForLabel);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Name = "GroupPermissions";
            this.Text = "GroupPermissions";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Label permissionsForLabel;
        private System.Windows.Forms.CheckBox viewCheckBox;
        private System.Windows.Forms.CheckBox createCheckBox;
        private System.Windows.Forms.CheckBox deleteCheckBox;
        private System.Windows.Forms.CheckBox executeCheckBox;
        private System.Windows.Forms.CheckBox editCheckBox;
    }
}
