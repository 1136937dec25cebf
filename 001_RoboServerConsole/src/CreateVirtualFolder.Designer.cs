namespace RoboServerConsole
{
    partial class CreateVirtualFolder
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
            this.labelVirtualFolderPath = new System.Windows.Forms.Label();
            this.textBoxVirtualFolderPath = new System.Windows.Forms.TextBox();
            this.labelPhysicalPathLocated = new System.Windows.Forms.Label();
            this.textBoxPhysicalPathLocated = new System.Windows.Forms.TextBox();
            this.buttonPhysicalPathLocated = new System.Windows.Forms.Button();
            this.buttonCreate = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.folderBrowserDialogPhysicalPathLocated = new System.Windows.Forms.FolderBrowserDialog();
            this.checkBoxDelFile = new System.Windows.Forms.CheckBox();
            this.checkBoxDelDir = new System.Windows.Forms.CheckBox();
            this.checkBoxMakeDir = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.checkBoxRename = new System.Windows.Forms.CheckBox();
            this.checkBoxList = new System.Windows.Forms.CheckBox();
            this.checkBoxUpload = new System.Windows.Forms.CheckBox();
            this.checkBoxDownload = new System.Windows.Forms.CheckBox();
            this.checkBoxPost = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // labelVirtualFolderPath
            // 
            this.labelVirtualFolderPath.AutoSize = true;
            this.labelVirtualFolderPath.Location = new System.Drawing.Point(18, 14);
            this.labelVirtualFolderPath.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelVirtualFolderPath.Name = "labelVirtualFolderPath";
            this.labelVirtualFolderPath.Size = new System.Drawing.Size(144, 20);
            this.labelVirtualFolderPath.TabIndex = 0;
            this.labelVirtualFolderPath.Text = "Virtual Folder Path:";
            // 
            // textBoxVirtualFolderPath
            // 
            this.textBoxVirtualFolderPath.Location = new System.Drawing.Point(22, 38);
            this.textBoxVirtualFolderPath.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.textBoxVirtualFolderPath.Name = "textBoxVirtualFolderPath";
            this.textBoxVirtualFolderPath.Size = new System.Drawing.Size(490, 26);
            this.textBoxVirtualFolderPath.TabIndex = 1;
            this.textBoxVirtualFolderPath.TextChanged += new System.EventHandler(this.textBoxVirtualFolderPath_TextChanged);
            // 
            // labelPhysicalPathLocated
            // 
            this.labelPhysicalPathLocated.AutoSize = true;
            this.labelPhysicalPathLocated.Location = new System.Drawing.Point(18, 83);
            this.labelPhysicalPathLocated.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelPhysicalPathLocated.Name = "labelPhysicalPathLocated";
            this.labelPhysicalPathLocated.Size = new System.Drawing.Size(169, 20);
            this.labelPhysicalPathLocated.TabIndex = 2;
            this.labelPhysicalPathLocated.Text = "Physical Path Located:";
            // 
            // textBoxPhysicalPathLocated
            // 
            this.textBoxPhysicalPathLocated.Location = new System.Drawing.Point(22, 108);
            this.textBoxPhysicalPathLocated.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.textBoxPhysicalPathLocated.Name = "textBoxPhysicalPathLocated";
            this.textBoxPhysicalPathLocated.Size = new System.Drawing.Size(442, 26);
            this.textBoxPhysicalPathLocated.TabIndex = 3;
            this.textBoxPhysicalPathLocated.TextChanged += new System.EventHandler(this.textBoxPhysicalPathLocated_TextChanged);
            // 
            // buttonPhysicalPathLocated
            // 
            this.buttonPhysicalPathLocated.Image = global::RoboServerConsole.Properties.Resources.openfolderHS;
            this.buttonPhysicalPathLocated.Location = new System.Drawing.Point(476, 102);
            this.buttonPhysicalPathLocated.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.buttonPhysicalPathLocated.Name = "buttonPhysicalPathLocated";
            this.buttonPhysicalPathLocated.Size = new System.Drawing.Size(39, 40);
            this.buttonPhysicalPathLocated.TabIndex = 48;
            this.buttonPhysicalPathLocated.UseVisualStyleBackColor = true;
            this.buttonPhysicalPathLocated.Click += new System.EventHandler(this.buttonPhysicalPathLocated_Click);
            // 
            // buttonCreate
            // 
            this.buttonCreate.Enabled = false;
            this.buttonCreate.Location = new System.Drawing.Point(86, 203);
            this.buttonCreate.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.buttonCreate.Name = "buttonCreate";
            this.buttonCreate.Size = new System.Drawing.Size(135, 42);
            this.buttonCreate.TabIndex = 49;
            this.buttonCreate.Text = "Create";
            this.buttonCreate.UseVisualStyleBackColor = true;
            this.buttonCreate.Click += new System.EventHandler(this.buttonCreate_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(304, 203);
            this.buttonCancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(135, 42);
            this.buttonCancel.TabIndex = 50;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // checkBoxDelFile
            // 
            this.checkBoxDelFile.AutoSize = true;
            this.checkBoxDelFile.Checked = true;
            this.checkBoxDelFile.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxDelFile.Location = new System.Drawing.Point(333, 172);
            this.checkBoxDelFile.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.checkBoxDelFile.Name = "checkBoxDelFile";
            this.checkBoxDelFile.Size = new System.Drawing.Size(111, 24);
            this.checkBoxDelFile.TabIndex = 82;
            this.checkBoxDelFile.Text = "Delete File";
            this.checkBoxDelFile.UseVisualStyleBackColor = true;
            // 
            // checkBoxDelDir
            // 
            this.checkBoxDelDir.AutoSize = true;
            this.checkBoxDelDir.Checked = true;
            this.checkBoxDelDir.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxDelDir.Location = new System.Drawing.Point(226, 172);
            this.checkBoxDelDir.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.checkBoxDelDir.Name = "checkBoxDelDir";
            this.checkBoxDelDir.Size = new System.Drawing.Size(106, 24);
            this.checkBoxDelDir.TabIndex = 81;
            this.checkBoxDelDir.Text = "Delete Dir";
            this.checkBoxDelDir.UseVisualStyleBackColor = true;
            // 
            // checkBoxMakeDir
            // 
            this.checkBoxMakeDir.AutoSize = true;
            this.checkBoxMakeDir.Checked = true;
            this.checkBoxMakeDir.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxMakeDir.Location = new System.Drawing.Point(226, 148);
            this.checkBoxMakeDir.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.checkBoxMakeDir.Name = "checkBoxMakeDir";
            this.checkBoxMakeDir.Size = new System.Drawing.Size(98, 24);
            this.checkBoxMakeDir.TabIndex = 80;
            this.checkBoxMakeDir.Text = "Make Dir";
            this.checkBoxMakeDir.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(18, 146);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(98, 20);
            this.label4.TabIndex = 79;
            this.label4.Text = "Permissions:";
            // 
            // checkBoxRename
            // 
            this.checkBoxRename.AutoSize = true;
            this.checkBoxRename.Checked = true;
            this.checkBoxRename.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxRename.Location = new System.Drawing.Point(333, 148);
            this.checkBoxRename.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.checkBoxRename.Name = "checkBoxRename";
            this.checkBoxRename.Size = new System.Drawing.Size(96, 24);
            this.checkBoxRename.TabIndex = 78;
            this.checkBoxRename.Text = "Rename";
            this.checkBoxRename.UseVisualStyleBackColor = true;
            // 
            // checkBoxList
            // 
            this.checkBoxList.AutoSize = true;
            this.checkBoxList.Checked = true;
            this.checkBoxList.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxList.Location = new System.Drawing.Point(436, 148);
            this.checkBoxList.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.checkBoxList.Name = "checkBoxList";
            this.checkBoxList.Size = new System.Drawing.Size(60, 24);
            this.checkBoxList.TabIndex = 77;
            this.checkBoxList.Text = "List";
            this.checkBoxList.UseVisualStyleBackColor = true;
            // 
            // checkBoxUpload
            // 
            this.checkBoxUpload.AutoSize = true;
            this.checkBoxUpload.Checked = true;
            this.checkBoxUpload.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxUpload.Location = new System.Drawing.Point(118, 146);
            this.checkBoxUpload.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.checkBoxUpload.Name = "checkBoxUpload";
            this.checkBoxUpload.Size = new System.Drawing.Size(86, 24);
            this.checkBoxUpload.TabIndex = 76;
            this.checkBoxUpload.Text = "Upload";
            this.checkBoxUpload.UseVisualStyleBackColor = true;
            // 
            // checkBoxDownload
            // 
            this.checkBoxDownload.AutoSize = true;
            this.checkBoxDownload.Checked = true;
            this.checkBoxDownload.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxDownload.Location = new System.Drawing.Point(118, 172);
            this.checkBoxDownload.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.checkBoxDownload.Name = "checkBoxDownload";
            this.checkBoxDownload.Size = new System.Drawing.Size(106, 24);
            this.checkBoxDownload.TabIndex = 75;
            this.checkBoxDownload.Text = "Download";
            this.checkBoxDownload.UseVisualStyleBackColor = true;
            // 
            // checkBoxPost
            // 
            this.checkBoxPost.AutoSize = true;
            this.checkBoxPost.Checked = true;
            this.checkBoxPost.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxPost.Location = new System.Drawing.Point(452, 172);
            this.checkBoxPost.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.checkBoxPost.Name = "checkBoxPost";
            this.checkBoxPost.Size = new System.Drawing.Size(67, 24);
            this.checkBoxPost.TabIndex = 83;
            this.checkBoxPost.Text = "Post";
            this.checkBoxPost.UseVisualStyleBackColor = true;
            // 
            // CreateVirtualFolder
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(532, 252);
            this.Controls.Add(this.checkBoxPost);
            this.Controls.Add(this.checkBoxDelFile);
            this.Controls.Add(this.checkBoxDelDir);
            this.Controls.Add(this.checkBoxMakeDir);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.checkBoxRename);
            this.Controls.Add(this.checkBoxList);
            this.Controls.Add(this.checkBoxUpload);
            this.Controls.Add(this.checkBoxDownload);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonCreate);
            this.Controls.Add(this.buttonPhysicalPathLocated);
            this.Controls.Add(this.textBoxPhysicalPathLocated);
            this.Controls.Add(this.labelPhysicalPathLocated);
            this.Controls.Add(this.textBoxVirtualFolderPath);
            this.Controls.Add(this.labelVirtualFolderPath);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CreateVirtualFolder";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Create Virtual Folder";
            this.Load += new System.EventHandler(this.CreateVirtualFolder_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelVirtualFolderPath;
        private System.Windows.Forms.TextBox textBoxVirtualFolderPath;
        private System.Windows.Forms.Label labelPhysicalPathLocated;
        private System.Windows.Forms.TextBox textBoxPhysicalPathLocated;
        private System.Windows.Forms.Button buttonPhysicalPathLocated;
        private System.Windows.Forms.Button buttonCreate;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialogPhysicalPathLocated;
        private System.Windows.Forms.CheckBox checkBoxDelFile;
        private System.Windows.Forms.CheckBox checkBoxDelDir;
        private System.Windows.Forms.CheckBox checkBoxMakeDir;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox checkBoxRename;
        private System.Windows.Forms.CheckBox checkBoxList;
        private System.Windows.Forms.CheckBox checkBoxUpload;
        private System.Windows.Forms.CheckBox checkBoxDownload;
        private System.Windows.Forms.CheckBox checkBoxPost;
    }
}
