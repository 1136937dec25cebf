namespace RoboLibrary
{
    partial class ScheduleJobForm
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
            this.Name_label = new System.Windows.Forms.Label();
            this.Name_textBox = new System.Windows.Forms.TextBox();
            this.Group_label = new System.Windows.Forms.Label();
            this.Group_comboBox = new System.Windows.Forms.ComboBox();
            this.Description_label = new System.Windows.Forms.Label();
            this.Description_textBox = new System.Windows.Forms.TextBox();
            this.Script_label = new System.Windows.Forms.Label();
            this.Script_textBox = new System.Windows.Forms.TextBox();
            this.WaitForProcess_checkBox = new System.Windows.Forms.CheckBox();
            this.Arguments_groupBox = new System.Windows.Forms.GroupBox();
            this.Schedule_groupBox = new System.Windows.Forms.GroupBox();
            this.ScheduleType_comboBox = new System.Windows.Forms.ComboBox();
            this.Start_panel = new System.Windows.Forms.Panel();
            this.StartDate_label = new System.Windows.Forms.Label();
            this.StartDate_picker = new System.Windows.Forms.DateTimePicker();
            this.StartTime_label = new System.Windows.Forms.Label();
            this.StartHours_textBox = new System.Windows.Forms.TextBox();
            this.StartMinutes_textBox = new System.Windows.Forms.TextBox();
            this.StartPM_checkBox = new System.Windows.Forms.CheckBox();
            this.Interval_panel = new System.Windows.Forms.Panel();
            this.RepeatNumber_label = new System.Windows.Forms.Label();
            this.RepeatNumber_textBox = new System.Windows.Forms.TextBox();
            this.RepeatInterval_comboBox = new System.Windows.Forms.ComboBox();
            this.Weekly_panel = new System.Windows.Forms.Panel();
            this.RepeatWeeks_label = new System.Windows.Forms.Label();
            this.RepeatWeeks_textBox = new System.Windows.Forms.TextBox();
            this.Days_label = new System.Windows.Forms.Label();
            this.Days_checkedListBox = new System.Windows.Forms.CheckedListBox();
            this.Monthly_panel = new System.Windows.Forms.Panel();
            this.UseDateList_radioButton = new System.Windows.Forms.RadioButton();
            this.SelectedDates_textBox = new System.Windows.Forms.TextBox();
            this.LastDay_checkBox = new System.Windows.Forms.CheckBox();
            this.LastWeekday_checkBox = new System.Windows.Forms.CheckBox();
            this.NearestWeekday_checkBox = new System.Windows.Forms.CheckBox();
            this.UseWeekday_radioButton = new System.Windows.Forms.RadioButton();
            this.Week_comboBox = new System.Windows.Forms.ComboBox();
            this.Day_comboBox = new System.Windows.Forms.ComboBox();
            this.Months_label = new System.Windows.Forms.Label();
            this.Months_checkedListBox = new System.Windows.Forms.CheckedListBox();
            this.Cron_panel = new System.Windows.Forms.Panel();
            this.Cron_label = new System.Windows.Forms.Label();
            this.Cron_textBox = new System.Windows.Forms.TextBox();
            this.OK_button = new System.Windows.Forms.Button();
            this.Cancel_button = new System.Windows.Forms.Button();
            this.Arguments_groupBox.SuspendLayout();
            this.Schedule_groupBox.SuspendLayout();
            this.Start_panel.SuspendLayout();
            this.Interval_panel.SuspendLayout();
            this.Weekly_panel.SuspendLayout();
            this.Monthly_panel.SuspendLayout();
            this.Cron_panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // Name_label
            // 
            this.Name_label.AutoSize = true;
            this.Name_label.Location = new System.Drawing.Point(12, 12);
            this.Name_label.Text = "Job name:";
            this.Name_label.Name = "Name_label";
            // 
            // Name_textBox
            // 
            this.Name_textBox.Location = new System.Drawing.Point(12, 28);
            this.Name_textBox.Size = new System.Drawing.Size(280, 20);
            this.Name_textBox.Name = "Name_textBox";
            this.Name_textBox.TabIndex = 0;
            // 
            // Group_label
            // 
            this.Group_label.AutoSize = true;
            this.Group_label.Location = new System.Drawing.Point(12, 56);
            this.Group_label.Text = "Group:";
            this.Group_label.Name = "Group_label";
            // 
            // Group_comboBox
            // 
            this.Group_comboBox.Location = new System.Drawing.Point(12, 72);
            this.Group_comboBox.Size = new System.Drawing.Size(280, 21);
            this.Group_comboBox.Name = "Group_comboBox";
            this.Group_comboBox.TabIndex = 1;
            // 
            // Description_label
            // 
            this.Description_label.AutoSize = true;
            this.Description_label.Location = new System.Drawing.Point(12, 100);
            this.Description_label.Text = "Description:";
            this.Description_label.Name = "Description_label";
            // 
            // Description_textBox
            // 
            this.Description_textBox.Location = new System.Drawing.Point(12, 116);
            this.Description_textBox.Size = new System.Drawing.Size(280, 20);
            this.Description_textBox.Name = "Description_textBox";
            this.Description_textBox.TabIndex = 2;
            // 
            // Script_label
            // 
            this.Script_label.AutoSize = true;
            this.Script_label.Location = new System.Drawing.Point(12, 144);
            this.Script_label.Text = "Script:";
            this.Script_label.Name = "Script_label";
            // 
            // Script_textBox
            // 
            this.Script_textBox.Location = new System.Drawing.Point(12, 160);
            this.Script_textBox.Size = new System.Drawing.Size(280, 20);
            this.Script_textBox.Name = "Script_textBox";
            this.Script_textBox.TabIndex = 3;
            // 
            // WaitForProcess_checkBox
            // 
            this.WaitForProcess_checkBox.AutoSize = true;
            this.WaitForProcess_checkBox.Location = new System.Drawing.Point(12, 188);
            this.WaitForProcess_checkBox.Text = "Wait for the script to finish";
            this.WaitForProcess_checkBox.Name = "WaitForProcess_checkBox";
            this.WaitForProcess_checkBox.TabIndex = 4;
            // 
            // Arguments_groupBox
            // 
            this.Arguments_groupBox.Location = new System.Drawing.Point(12, 214);
            this.Arguments_groupBox.Size = new System.Drawing.Size(280, 255);
            this.Arguments_groupBox.Text = "Arguments";
            this.Arguments_groupBox.Name = "Arguments_groupBox";
            // 
            // Schedule_groupBox
            // 
            this.Schedule_groupBox.Controls.Add(this.ScheduleType_comboBox);
            this.Schedule_groupBox.Controls.Add(this.Start_panel);
            this.Schedule_groupBox.Controls.Add(this.Interval_panel);
            this.Schedule_groupBox.Controls.Add(this.Weekly_panel);
            this.Schedule_groupBox.Controls.Add(this.Monthly_panel);
            this.Schedule_groupBox.Controls.Add(this.Cron_panel);
            this.Schedule_groupBox.Location = new System.Drawing.Point(304, 12);
            this.Schedule_groupBox.Size = new System.Drawing.Size(300, 457);
            this.Schedule_groupBox.Text = "Schedule";
            this.Schedule_groupBox.Name = "Schedule_groupBox";
            // 
            // ScheduleType_comboBox
            // 
            this.ScheduleType_comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ScheduleType_comboBox.Location = new System.Drawing.Point(10, 20);
            this.ScheduleType_comboBox.Size = new System.Drawing.Size(280, 21);
            this.ScheduleType_comboBox.Name = "ScheduleType_comboBox";
            this.ScheduleType_comboBox.TabIndex = 5;
            this.ScheduleType_comboBox.SelectedIndexChanged += new System.EventHandler(this.ScheduleType_comboBox_SelectedIndexChanged);
            // 
            // Start_panel
            // 
            this.Start_panel.Controls.Add(this.StartDate_label);
            this.Start_panel.Controls.Add(this.StartDate_picker);
            this.Start_panel.Controls.Add(this.StartTime_label);
            this.Start_panel.Controls.Add(this.StartHours_textBox);
            this.Start_panel.Controls.Add(this.StartMinutes_textBox);
            this.Start_panel.Controls.Add(this.StartPM_checkBox);
            this.Start_panel.Location = new System.Drawing.Point(10, 50);
            this.Start_panel.Size = new System.Drawing.Size(280, 55);
            this.Start_panel.Name = "Start_panel";
            // 
            // StartDate_label
            // 
            this.StartDate_label.AutoSize = true;
            this.StartDate_label.Location = new System.Drawing.Point(0, 3);
            this.StartDate_label.Text = "Start date:";
            this.StartDate_label.Name = "StartDate_label";
            // 
            // StartDate_picker
            // 
            this.StartDate_picker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.StartDate_picker.Location = new System.Drawing.Point(70, 0);
            this.StartDate_picker.Size = new System.Drawing.Size(200, 20);
            this.StartDate_picker.Name = "StartDate_picker";
            this.StartDate_picker.TabIndex = 6;
            // 
            // StartTime_label
            // 
            this.StartTime_label.AutoSize = true;
            this.StartTime_label.Location = new System.Drawing.Point(0, 32);
            this.StartTime_label.Text = "Time:";
            this.StartTime_label.Name = "StartTime_label";
            // 
            // StartHours_textBox
            // 
            this.StartHours_textBox.Location = new System.Drawing.Point(70, 29);
            this.StartHours_textBox.Size = new System.Drawing.Size(30, 20);
            this.StartHours_textBox.Name = "StartHours_textBox";
            this.StartHours_textBox.TabIndex = 7;
            // 
            // StartMinutes_textBox
            // 
            this.StartMinutes_textBox.Location = new System.Drawing.Point(105, 29);
            this.StartMinutes_textBox.Size = new System.Drawing.Size(30, 20);
            this.StartMinutes_textBox.Name = "StartMinutes_textBox";
            this.StartMinutes_textBox.TabIndex = 8;
            // 
            // StartPM_checkBox
            // 
            this.StartPM_checkBox.AutoSize = true;
            this.StartPM_checkBox.Location = new System.Drawing.Point(145, 30);
            this.StartPM_checkBox.Text = "PM";
            this.StartPM_checkBox.Name = "StartPM_checkBox";
            this.StartPM_checkBox.TabIndex = 9;
            // 
            // Interval_panel
            // 
            this.Interval_panel.Controls.Add(this.RepeatNumber_label);
            this.Interval_panel.Controls.Add(this.RepeatNumber_textBox);
            this.Interval_panel.Controls.Add(this.RepeatInterval_comboBox);
            this.Interval_panel.Location = new System.Drawing.Point(10, 110);
            this.Interval_panel.Size = new System.Drawing.Size(280, 30);
            this.Interval_panel.Name = "Interval_panel";
            // 
            // RepeatNumber_label
            // 
            this.RepeatNumber_label.AutoSize = true;
            this.RepeatNumber_label.Location = new System.Drawing.Point(0, 3);
            this.RepeatNumber_label.Text = "Every:";
            this.RepeatNumber_label.Name = "RepeatNumber_label";
            // 
            // RepeatNumber_textBox
            // 
            this.RepeatNumber_textBox.Location = new System.Drawing.Point(70, 0);
            this.RepeatNumber_textBox.Size = new System.Drawing.Size(50, 20);
            this.RepeatNumber_textBox.Name = "RepeatNumber_textBox";
            this.RepeatNumber_textBox.TabIndex = 10;
            // 
            // RepeatInterval_comboBox
            // 
            this.RepeatInterval_comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.RepeatInterval_comboBox.Location = new System.Drawing.Point(125, 0);
            this.RepeatInterval_comboBox.Size = new System.Drawing.Size(150, 21);
            this.RepeatInterval_comboBox.Name = "RepeatInterval_comboBox";
            this.RepeatInterval_comboBox.TabIndex = 11;
            // 
            // Weekly_panel
            // 
            this.Weekly_panel.Controls.Add(this.RepeatWeeks_label);
            this.Weekly_panel.Controls.Add(this.RepeatWeeks_textBox);
            this.Weekly_panel.Controls.Add(this.Days_label);
            this.Weekly_panel.Controls.Add(this.Days_checkedListBox);
            this.Weekly_panel.Location = new System.Drawing.Point(10, 110);
            this.Weekly_panel.Size = new System.Drawing.Size(280, 150);
            this.Weekly_panel.Name = "Weekly_panel";
            // 
            // RepeatWeeks_label
            // 
            this.RepeatWeeks_label.AutoSize = true;
            this.RepeatWeeks_label.Location = new System.Drawing.Point(0, 3);
            this.RepeatWeeks_label.Text = "Every:";
            this.RepeatWeeks_label.Name = "RepeatWeeks_label";
            // 
            // RepeatWeeks_textBox
            // 
            this.RepeatWeeks_textBox.Location = new System.Drawing.Point(70, 0);
            this.RepeatWeeks_textBox.Size = new System.Drawing.Size(50, 20);
            this.RepeatWeeks_textBox.Name = "RepeatWeeks_textBox";
            this.RepeatWeeks_textBox.TabIndex = 12;
            // 
            // Days_label
            // 
            this.Days_label.AutoSize = true;
            this.Days_label.Location = new System.Drawing.Point(125, 3);
            this.Days_label.Text = "weeks, on:";
            this.Days_label.Name = "Days_label";
            // 
            // Days_checkedListBox
            // 
            this.Days_checkedListBox.CheckOnClick = true;
            this.Days_checkedListBox.Location = new System.Drawing.Point(0, 28);
            this.Days_checkedListBox.Size = new System.Drawing.Size(280, 115);
            this.Days_checkedListBox.Name = "Days_checkedListBox";
            this.Days_checkedListBox.TabIndex = 13;
            // 
            // Monthly_panel
            // 
            this.Monthly_panel.Controls.Add(this.UseDateList_radioButton);
            this.Monthly_panel.Controls.Add(this.SelectedDates_textBox);
            this.Monthly_panel.Controls.Add(this.LastDay_checkBox);
            this.Monthly_panel.Controls.Add(this.LastWeekday_checkBox);
            this.Monthly_panel.Controls.Add(this.NearestWeekday_checkBox);
            this.Monthly_panel.Controls.Add(this.UseWeekday_radioButton);
            this.Monthly_panel.Controls.Add(this.Week_comboBox);
            this.Monthly_panel.Controls.Add(this.Day_comboBox);
            this.Monthly_panel.Controls.Add(this.Months_label);
            this.Monthly_panel.Controls.Add(this.Months_checkedListBox);
            this.Monthly_panel.Location = new System.Drawing.Point(10, 110);
            this.Monthly_panel.Size = new System.Drawing.Size(280, 340);
            this.Monthly_panel.Name = "Monthly_panel";
            // 
            // UseDateList_radioButton
            // 
            this.UseDateList_radioButton.AutoSize = true;
            this.UseDateList_radioButton.Location = new System.Drawing.Point(0, 0);
            this.UseDateList_radioButton.Text = "On these days of the month:";
            this.UseDateList_radioButton.Name = "UseDateList_radioButton";
            this.UseDateList_radioButton.TabIndex = 14;
            // 
            // SelectedDates_textBox
            // 
            this.SelectedDates_textBox.Location = new System.Drawing.Point(20, 22);
            this.SelectedDates_textBox.Size = new System.Drawing.Size(250, 20);
            this.SelectedDates_textBox.Name = "SelectedDates_textBox";
            this.SelectedDates_textBox.TabIndex = 15;
            // 
            // LastDay_checkBox
            // 
            this.LastDay_checkBox.AutoSize = true;
            this.LastDay_checkBox.Location = new System.Drawing.Point(20, 48);
            this.LastDay_checkBox.Text = "Last day";
            this.LastDay_checkBox.Name = "LastDay_checkBox";
            this.LastDay_checkBox.TabIndex = 16;
            // 
            // LastWeekday_checkBox
            // 
            this.LastWeekday_checkBox.AutoSize = true;
            this.LastWeekday_checkBox.Location = new System.Drawing.Point(120, 48);
            this.LastWeekday_checkBox.Text = "Last weekday";
            this.LastWeekday_checkBox.Name = "LastWeekday_checkBox";
            this.LastWeekday_checkBox.TabIndex = 17;
            // 
            // NearestWeekday_checkBox
            // 
            this.NearestWeekday_checkBox.AutoSize = true;
            this.NearestWeekday_checkBox.Location = new System.Drawing.Point(20, 70);
            this.NearestWeekday_checkBox.Text = "Nearest weekday to each day";
            this.NearestWeekday_checkBox.Name = "NearestWeekday_checkBox";
            this.NearestWeekday_checkBox.TabIndex = 18;
            // 
            // UseWeekday_radioButton
            // 
            this.UseWeekday_radioButton.AutoSize = true;
            this.UseWeekday_radioButton.Location = new System.Drawing.Point(0, 96);
            this.UseWeekday_radioButton.Text = "On the:";
            this.UseWeekday_radioButton.Name = "UseWeekday_radioButton";
            this.UseWeekday_radioButton.TabIndex = 19;
            // 
            // Week_comboBox
            // 
            this.Week_comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Week_comboBox.Location = new System.Drawing.Point(20, 118);
            this.Week_comboBox.Size = new System.Drawing.Size(100, 21);
            this.Week_comboBox.Name = "Week_comboBox";
            this.Week_comboBox.TabIndex = 20;
            // 
            // Day_comboBox
            // 
            this.Day_comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Day_comboBox.Location = new System.Drawing.Point(125, 118);
            this.Day_comboBox.Size = new System.Drawing.Size(145, 21);
            this.Day_comboBox.Name = "Day_comboBox";
            this.Day_comboBox.TabIndex = 21;
            // 
            // Months_label
            // 
            this.Months_label.AutoSize = true;
            this.Months_label.Location = new System.Drawing.Point(0, 148);
            this.Months_label.Text = "In the months (none for every month):";
            this.Months_label.Name = "Months_label";
            // 
            // Months_checkedListBox
            // 
            this.Months_checkedListBox.CheckOnClick = true;
            this.Months_checkedListBox.Location = new System.Drawing.Point(0, 166);
            this.Months_checkedListBox.Size = new System.Drawing.Size(280, 170);
            this.Months_checkedListBox.Name = "Months_checkedListBox";
            this.Months_checkedListBox.TabIndex = 22;
            // 
            // Cron_panel
            // 
            this.Cron_panel.Controls.Add(this.Cron_label);
            this.Cron_panel.Controls.Add(this.Cron_textBox);
            this.Cron_panel.Location = new System.Drawing.Point(10, 50);
            this.Cron_panel.Size = new System.Drawing.Size(280, 50);
            this.Cron_panel.Name = "Cron_panel";
            // 
            // Cron_label
            // 
            this.Cron_label.AutoSize = true;
            this.Cron_label.Location = new System.Drawing.Point(0, 0);
            this.Cron_label.Text = "Cron expression:";
            this.Cron_label.Name = "Cron_label";
            // 
            // Cron_textBox
            // 
            this.Cron_textBox.Location = new System.Drawing.Point(0, 18);
            this.Cron_textBox.Size = new System.Drawing.Size(280, 20);
            this.Cron_textBox.Name = "Cron_textBox";
            this.Cron_textBox.TabIndex = 23;
            // 
            // OK_button
            // 
            this.OK_button.Location = new System.Drawing.Point(448, 480);
            this.OK_button.Size = new System.Drawing.Size(75, 23);
            this.OK_button.Text = "OK";
            this.OK_button.Name = "OK_button";
            this.OK_button.TabIndex = 24;
            this.OK_button.Click += new System.EventHandler(this.OK_button_Click);
            // 
            // Cancel_button
            // 
            this.Cancel_button.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Cancel_button.Location = new System.Drawing.Point(529, 480);
            this.Cancel_button.Size = new System.Drawing.Size(75, 23);
            this.Cancel_button.Text = "Cancel";
            this.Cancel_button.Name = "Cancel_button";
            this.Cancel_button.TabIndex = 25;
            // 
            // ScheduleJobForm
            // 
            this.AcceptButton = this.OK_button;
            this.CancelButton = this.Cancel_button;
            this.ClientSize = new System.Drawing.Size(616, 515);
            this.Controls.Add(this.Name_label);
            this.Controls.Add(this.Name_textBox);
            this.Controls.Add(this.Group_label);
            this.Controls.Add(this.Group_comboBox);
            this.Controls.Add(this.Description_label);
            this.Controls.Add(this.Description_textBox);
            this.Controls.Add(this.Script_label);
            this.Controls.Add(this.Script_textBox);
            this.Controls.Add(this.WaitForProcess_checkBox);
            this.Controls.Add(this.Arguments_groupBox);
            this.Controls.Add(this.Schedule_groupBox);
            this.Controls.Add(this.OK_button);
            this.Controls.Add(this.Cancel_button);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ScheduleJobForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Scheduled Job";
            this.Cron_panel.ResumeLayout(false);
            this.Cron_panel.PerformLayout();
            this.Monthly_panel.ResumeLayout(false);
            this.Monthly_panel.PerformLayout();
            this.Weekly_panel.ResumeLayout(false);
            this.Weekly_panel.PerformLayout();
            this.Interval_panel.ResumeLayout(false);
            this.Interval_panel.PerformLayout();
            this.Start_panel.ResumeLayout(false);
            this.Start_panel.PerformLayout();
            this.Schedule_groupBox.ResumeLayout(false);
            this.Schedule_groupBox.PerformLayout();
            this.Arguments_groupBox.ResumeLayout(false);
            this.Arguments_groupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label Name_label;
        private System.Windows.Forms.TextBox Name_textBox;
        private System.Windows.Forms.Label Group_label;
        private System.Windows.Forms.ComboBox Group_comboBox;
        private System.Windows.Forms.Label Description_label;
        private System.Windows.Forms.TextBox Description_textBox;
        private System.Windows.Forms.Label Script_label;
        private System.Windows.Forms.TextBox Script_textBox;
        private System.Windows.Forms.CheckBox WaitForProcess_checkBox;
        private System.Windows.Forms.GroupBox Arguments_groupBox;
        private System.Windows.Forms.GroupBox Schedule_groupBox;
        private System.Windows.Forms.ComboBox ScheduleType_comboBox;
        private System.Windows.Forms.Panel Start_panel;
        private System.Windows.Forms.Label StartDate_label;
        private System.Windows.Forms.DateTimePicker StartDate_picker;
        private System.Windows.Forms.Label StartTime_label;
        private System.Windows.Forms.TextBox StartHours_textBox;
        private System.Windows.Forms.TextBox StartMinutes_textBox;
        private System.Windows.Forms.CheckBox StartPM_checkBox;
        private System.Windows.Forms.Panel Interval_panel;
        private System.Windows.Forms.Label RepeatNumber_label;
        private System.Windows.Forms.TextBox RepeatNumber_textBox;
        private System.Windows.Forms.ComboBox RepeatInterval_comboBox;
        private System.Windows.Forms.Panel Weekly_panel;
        private System.Windows.Forms.Label RepeatWeeks_label;
        private System.Windows.Forms.TextBox RepeatWeeks_textBox;
        private System.Windows.Forms.Label Days_label;
        private System.Windows.Forms.CheckedListBox Days_checkedListBox;
        private System.Windows.Forms.Panel Monthly_panel;
        private System.Windows.Forms.RadioButton UseDateList_radioButton;
        private System.Windows.Forms.TextBox SelectedDates_textBox;
        private System.Windows.Forms.CheckBox LastDay_checkBox;
        private System.Windows.Forms.CheckBox LastWeekday_checkBox;
        private System.Windows.Forms.CheckBox NearestWeekday_checkBox;
        private System.Windows.Forms.RadioButton UseWeekday_radioButton;
        private System.Windows.Forms.ComboBox Week_comboBox;
        private System.Windows.Forms.ComboBox Day_comboBox;
        private System.Windows.Forms.Label Months_label;
        private System.Windows.Forms.CheckedListBox Months_checkedListBox;
        private System.Windows.Forms.Panel Cron_panel;
        private System.Windows.Forms.Label Cron_label;
        private System.Windows.Forms.TextBox Cron_textBox;
        private System.Windows.Forms.Button OK_button;
        private System.Windows.Forms.Button Cancel_button;
    }
}
