namespace RoboLibrary
{
    partial class ScheduleJobHistory
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.dataGridJobHistory = new System.Windows.Forms.DataGridView();
            this.Started = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Ended = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Result = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.OK_button = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridJobHistory)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridJobHistory
            // 
            this.dataGridJobHistory.AllowUserToAddRows = false;
            this.dataGridJobHistory.AllowUserToDeleteRows = false;
            this.dataGridJobHistory.AllowUserToResizeColumns = false;
            this.dataGridJobHistory.AllowUserToResizeRows = false;
            this.dataGridJobHistory.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridJobHistory.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridJobHistory.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridJobHistory.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Started,
            this.Ended,
            this.Result});
            this.dataGridJobHistory.Location = new System.Drawing.Point(12, 12);
            this.dataGridJobHistory.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.dataGridJobHistory.MultiSelect = false;
            this.dataGridJobHistory.Name = "dataGridJobHistory";
            this.dataGridJobHistory.ReadOnly = true;
            this.dataGridJobHistory.RowHeadersVisible = false;
            this.dataGridJobHistory.RowTemplate.Height = 24;
            this.dataGridJobHistory.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.dataGridJobHistory.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridJobHistory.ShowCellErrors = false;
            this.dataGridJobHistory.ShowRowErrors = false;
            this.dataGridJobHistory.Size = new System.Drawing.Size(516, 359);
            this.dataGridJobHistory.TabIndex = 63;
            this.dataGridJobHistory.TabStop = false;
            // 
            // Started
            // 
            this.Started.FillWeight = 40F;
            this.Started.HeaderText = "Started";
            this.Started.Name = "Started";
            this.Started.ReadOnly = true;
            // 
            // Ended
            // 
            this.Ended.FillWeight = 40F;
            this.Ended.HeaderText = "Ended";
            this.Ended.Name = "Ended";
            this.Ended.ReadOnly = true;
            // 
            // Result
            // 
            this.Result.FillWeight = 20F;
            this.Result.HeaderText = "Result";
            this.Result.Name = "Result";
            this.Result.ReadOnly = true;
            // 
            // OK_button
            // 
            this.OK_button.Location = new System.Drawing.Point(219, 377);
            this.OK_button.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.OK_button.Name = "OK_button";
            this.OK_button.Size = new System.Drawing.Size(120, 31);
            this.OK_button.TabIndex = 0;
            this.OK_button.Text = "OK";
            this.OK_button.Click += new System.EventHandler(this.OK_button_Click);
            // 
            // ScheduleJobHistory
            // 
            this.AcceptButton = this.OK_button;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(540, 415);
            this.Controls.Add(this.OK_button);
            this.Controls.Add(this.dataGridJobHistory);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ScheduleJobHistory";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Job History";
            this.Click += new System.EventHandler(this.OK_button_Click);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridJobHistory)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView dataGridJobHistory;
        private System.Windows.Forms.Button OK_button;
        private System.Windows.Forms.DataGridViewTextBoxColumn Started;
        private System.Windows.Forms.DataGridViewTextBoxColumn Ended;
        private System.Windows.Forms.DataGridViewTextBoxColumn Result;
    }
}
