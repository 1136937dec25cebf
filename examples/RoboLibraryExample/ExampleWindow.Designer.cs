namespace RoboLibraryExample
{
    partial class ExampleWindow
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
            this.tabs = new System.Windows.Forms.TabControl();
            this.jobsTab = new System.Windows.Forms.TabPage();
            this.jobList = new RoboLibrary.ScheduledJobList();
            this.tabs.SuspendLayout();
            this.jobsTab.SuspendLayout();
            this.SuspendLayout();
            //
            // tabs
            //
            this.tabs.Controls.Add(this.jobsTab);
            this.tabs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabs.Location = new System.Drawing.Point(0, 0);
            this.tabs.Name = "tabs";
            this.tabs.SelectedIndex = 0;
            this.tabs.Size = new System.Drawing.Size(900, 600);
            this.tabs.TabIndex = 0;
            //
            // jobsTab
            //
            this.jobsTab.Controls.Add(this.jobList);
            this.jobsTab.Name = "jobsTab";
            this.jobsTab.Text = "Scheduled jobs";
            //
            // jobList
            //
            this.jobList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.jobList.Name = "jobList";
            //
            // ExampleWindow
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(900, 600);
            this.Controls.Add(this.tabs);
            this.Name = "ExampleWindow";
            this.Text = "RoboLibrary example";
            this.jobsTab.ResumeLayout(false);
            this.tabs.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TabControl tabs;
        private System.Windows.Forms.TabPage jobsTab;
        private RoboLibrary.ScheduledJobList jobList;
    }
}
