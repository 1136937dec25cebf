/*
 * Lets a user create or edit one stored job in a Quartz scheduler and saves it together with the
 * triggers its schedule implies. The constructor fills the controls; for an existing job it loads
 * the job's data map and passes the stored uistate string to JobScheduleBase, and the schedule is
 * shown through this form's DeserializeSchedule overloads. Choosing a schedule type shows only the
 * panels that type uses. On OK, ReadSchedule turns the controls into a schedule object,
 * BuildTriggers turns that into triggers, and the job is stored, renamed if its key changed, and
 * its old triggers are replaced by the new ones.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Common.Logging;
using Quartz;
using RoboLibrary.Schedule;

namespace RoboLibrary
{
    /// <summary>
    /// Edits a scheduled RoboJob: its name and group, description, script, arguments %1-%9,
    /// whether the scheduler waits for it, and its schedule, kept in the job's "uistate" and
    /// turned into the job's triggers when saved.
    /// </summary>
    public partial class ScheduleJobForm : Form, IDeserializeSchedule
    {
        /// <summary>
        /// Order matters: BuildTriggers uses the index of the chosen entry, and index 4 ("Last")
        /// becomes an "L" day-of-week rule instead of "#n".
        /// </summary>
        private static readonly string[] Weeks = { "First", "Second", "Third", "Fourth", "Last" };

        private ILog logger = LogManager.GetLogger<ScheduleJobForm>();
        private IScheduler m_sched;
        /// <summary>
        /// The key the job had when the form opened; null for a new job, and then the typed name
        /// and group are used instead.
        /// </summary>
        private JobKey m_key;
        /// <summary>
        /// Null for a new job; otherwise its data map is copied on save, so keys this form does not
        /// edit are kept.
        /// </summary>
        private IJobDetail m_detail;
        /// <summary>
        /// Taken from the loaded schedule and written back into the saved one unchanged, since no
        /// control on the form edits it.
        /// </summary>
        private bool m_excludeHolidays;
        /// <summary>
        /// Text boxes for %1 to %9; box i is stored under the data key "%" + (i + 1).
        /// </summary>
        private TextBox[] m_arguments = new TextBox[9];

        /// <summary>
        /// Set only after a successful save, to the key the job is saved under.
        /// </summary>
        public JobKey Key { get; private set; }

        public ScheduleJobForm(IConfigManager registry, JobKey key, IScheduler scheduler)
        {
            InitializeComponent();
            m_sched = scheduler;
            m_key = key;

            for (int i = 0; i < m_arguments.Length; i++)
            {
                // Rows are 25 pixels apart, so the ninth row (i = 8) sits at y = 220 inside the
                // 255-pixel group box.
                Arguments_groupBox.Controls.Add(new Label { Text = "%" + (i + 1), Location = new System.Drawing.Point(8, 23 + i * 25), AutoSize = true });
                m_arguments[i] = new TextBox { Name = "Argument" + (i + 1) + "_textBox", Location = new System.Drawing.Point(40, 20 + i * 25), Size = new System.Drawing.Size(230, 20) };
                Arguments_groupBox.Controls.Add(m_arguments[i]);
            }
            foreach (ScheduleType type in Enum.GetValues(typeof(ScheduleType)))
                ScheduleType_comboBox.Items.Add(type);
            foreach (IntervalUnit unit in Enum.GetValues(typeof(IntervalUnit)))
                RepeatInterval_comboBox.Items.Add(unit);
            // Items are added in enum order, Sunday (0) to Saturday (6), so a DayOfWeek value is
            // also its list index, which the weekly load relies on.
            foreach (DayOfWeek day in Enum.GetValues(typeof(DayOfWeek)))
            {
                Days_checkedListBox.Items.Add(day);
                Day_comboBox.Items.Add(day);
            }
            Week_comboBox.Items.AddRange(Weeks);
            // MonthNames has thirteen entries, so only the first twelve are kept; list index i
            // then means month i + 1.
            Months_checkedListBox.Items.AddRange(CultureInfo.InvariantCulture.DateTimeFormat.MonthNames.Take(12).ToArray());
            RepeatInterval_comboBox.SelectedItem = IntervalUnit.Day;
            Day_comboBox.SelectedItem = DayOfWeek.Monday;
            Week_comboBox.SelectedIndex = 0;

            Group_comboBox.Items.AddRange(RoboSchedulerProxyFactory.SchedulerExtensions.GetGroups());
            // A new job starts in the "Default" group, waiting for its script, with a one-off
            // schedule preset to now but shown as type None.
            if (key == null)
            {
                Group_comboBox.Text = "Default";
                WaitForProcess_checkBox.Checked = true;
                DefaultSchedule();
                return;
            }

            m_detail = m_sched.GetJobDetail(key).GetAwaiter().GetResult();
            JobDataMap data = m_detail.JobDataMap;
            Name_textBox.Text = key.Name;
            Group_comboBox.Text = key.Group;
            Description_textBox.Text = m_detail.Description;
            Script_textBox.Text = data.GetString(RoboJob.PropertyScript);
            for (int i = 0; i < m_arguments.Length; i++)
                m_arguments[i].Text = data.GetString("%" + (i + 1));
            // A missing key counts as true; otherwise the stored "True"/"False" text decides.
            WaitForProcess_checkBox.Checked = !data.ContainsKey(RoboJob.PropertyWaitForProcess) || Convert.ToBoolean(data.GetString(RoboJob.PropertyWaitForProcess));
            JobScheduleBase.DeserializeSchedule(this, data.GetString(RoboJob.UIState));
        }

        public void DeserializeSchedule(JobScheduleCron schedule)
        {
            ShowSchedule(schedule);
            Cron_textBox.Text = schedule.CronExpression;
        }

        public void DeserializeSchedule(JobScheduleInterval schedule)
        {
            // The cast selects the JobScheduleOnce overload for the start date and time; without
            // it the call would resolve to this overload again and recurse.
            DeserializeSchedule((JobScheduleOnce)schedule);
            RepeatNumber_textBox.Text = schedule.RepeatNumber;
            RepeatInterval_comboBox.SelectedItem = schedule.RepeatInterval;
        }

        public void DeserializeSchedule(JobScheduleMonthly schedule)
        {
            ShowSchedule(schedule);
            ShowTime(schedule.StartTimeHours, schedule.StartTimeMinutes, schedule.StartTimePM);
            UseDateList_radioButton.Checked = schedule.UseDateList;
            UseWeekday_radioButton.Checked = !schedule.UseDateList;
            Day_comboBox.SelectedItem = schedule.Day;
            Week_comboBox.Text = schedule.Week;
            SelectedDates_textBox.Text = string.Join(",", schedule.SelectedDates);
            NearestWeekday_checkBox.Checked = schedule.NearestWeekday;
            LastWeekday_checkBox.Checked = schedule.LastWeekday;
            LastDay_checkBox.Checked = schedule.LastDay;
            // Months are stored as 1 to 12, and list indices run 0 to 11.
            foreach (int month in schedule.Months)
                Months_checkedListBox.SetItemChecked(month - 1, true);
        }

        public void DeserializeSchedule(JobScheduleOnce schedule)
        {
            ShowSchedule(schedule);
            StartDate_picker.Value = schedule.StartDate;
            ShowTime(schedule.StartTimeHours, schedule.StartTimeMinutes, schedule.StartTimePM);
        }

        public void DeserializeSchedule(JobScheduleWeekly schedule)
        {
            DeserializeSchedule((JobScheduleOnce)schedule);
            RepeatWeeks_textBox.Text = schedule.RepeatWeeks;
            foreach (DayOfWeek day in schedule.Days)
                Days_checkedListBox.SetItemChecked((int)day, true);
        }

        public void DeserializeSchedule(JobScheduleContinuously schedule)
        {
            ShowSchedule(schedule);
        }

        public void DefaultSchedule()
        {
            DateTime now = DateTime.Now;
            ShowSchedule(new JobScheduleNone());
            StartDate_picker.Value = now.Date;
            // Converts 24-hour time to 12-hour: hour 0 gives "12" with PM off, 13 gives "1" with
            // PM on, and 12 gives "12" with PM on.
            ShowTime(((now.Hour + 11) % 12 + 1).ToString(), now.Minute.ToString("00"), now.Hour >= 12);
        }

        private void ShowSchedule(JobScheduleBase schedule)
        {
            m_excludeHolidays = schedule.ExcludeHolidays;
            // Selecting the type raises SelectedIndexChanged, which shows the panels for that
            // type.
            ScheduleType_comboBox.SelectedItem = schedule.Type;
        }

        private void ShowTime(string hours, string minutes, bool pm)
        {
            StartHours_textBox.Text = hours;
            StartMinutes_textBox.Text = minutes;
            StartPM_checkBox.Checked = pm;
        }

        private void ScheduleType_comboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            ScheduleType type = (ScheduleType)ScheduleType_comboBox.SelectedItem;
            // Interval, Weekly and Monthly panels share one position, and Start and Cron share
            // another, so this is what keeps only the right set visible.
            Start_panel.Visible = type == ScheduleType.Once || type == ScheduleType.Interval || type == ScheduleType.Weekly || type == ScheduleType.Monthly;
            // Monthly schedules use only the time of day; their days come from the monthly panel.
            StartDate_label.Visible = StartDate_picker.Visible = type != ScheduleType.Monthly;
            Interval_panel.Visible = type == ScheduleType.Interval;
            Weekly_panel.Visible = type == ScheduleType.Weekly;
            Monthly_panel.Visible = type == ScheduleType.Monthly;
            Cron_panel.Visible = type == ScheduleType.Cron;
        }

        private JobScheduleBase ReadSchedule()
        {
            string hours = StartHours_textBox.Text.Trim();
            string minutes = StartMinutes_textBox.Text.Trim();
            bool pm = StartPM_checkBox.Checked;
            DateTime date = StartDate_picker.Value.Date;
            // Any type without a case here, such as None, becomes JobScheduleNone.
            switch ((ScheduleType)ScheduleType_comboBox.SelectedItem)
            {
                case ScheduleType.Once:
                    return new JobScheduleOnce(m_excludeHolidays, date, hours, minutes, pm);
                case ScheduleType.Interval:
                    return new JobScheduleInterval(m_excludeHolidays, (IntervalUnit)RepeatInterval_comboBox.SelectedItem, RepeatNumber_textBox.Text.Trim(), date, hours, minutes, pm);
                case ScheduleType.Weekly:
                    return new JobScheduleWeekly(m_excludeHolidays, Days_checkedListBox.CheckedItems.Cast<DayOfWeek>().ToList(), RepeatWeeks_textBox.Text.Trim(), date, hours, minutes, pm);
                case ScheduleType.Monthly:
                    JobScheduleMonthly monthly = new JobScheduleMonthly(m_excludeHolidays);
                    monthly.StartTimeHours = hours;
                    monthly.StartTimeMinutes = minutes;
                    monthly.StartTimePM = pm;
                    monthly.UseDateList = UseDateList_radioButton.Checked;
                    monthly.Day = (DayOfWeek)Day_comboBox.SelectedItem;
                    monthly.Week = Week_comboBox.Text;
                    // Splits on commas and spaces, so "1, 15" gives [1, 15]; a non-number makes
                    // int.Parse throw, which the OK handler catches and reports.
                    monthly.SelectedDates = SelectedDates_textBox.Text.Split(new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();
                    monthly.NearestWeekday = NearestWeekday_checkBox.Checked;
                    monthly.LastWeekday = LastWeekday_checkBox.Checked;
                    monthly.LastDay = LastDay_checkBox.Checked;
                    // Checked indices 0 to 11 are stored as months 1 to 12.
                    monthly.Months = Months_checkedListBox.CheckedIndices.Cast<int>().Select(i => i + 1).ToList();
                    return monthly;
                case ScheduleType.Cron:
                    return new JobScheduleCron(m_excludeHolidays, Cron_textBox.Text.Trim());
                case ScheduleType.Continuously:
                    return new JobScheduleContinuously(m_excludeHolidays);
                default:
                    return new JobScheduleNone();
            }
        }

        private static DateTime StartTime(DateTime date, string hours, string minutes, bool pm)
        {
            // hours % 12 makes "12" midnight when PM is off and noon when it is on; "3" with PM
            // gives 15:00.
            return date.Date.AddHours(Convert.ToInt32(hours) % 12 + (pm ? 12 : 0)).AddMinutes(Convert.ToInt32(minutes));
        }

        /// <summary>
        /// The triggers that fire the job on the schedule: a weekly schedule gets one for each of
        /// its days, repeating every RepeatWeeks weeks from the week of its start; a monthly one
        /// gets a cron trigger for each of its days of the month, or one for its weekday.
        /// </summary>
        private List<ITrigger> BuildTriggers(JobScheduleBase schedule, JobKey key)
        {
            List<TriggerBuilder> builders = new List<TriggerBuilder>();
            switch (schedule.Type)
            {
                case ScheduleType.Once:
                    JobScheduleOnce once = (JobScheduleOnce)schedule;
                    // No repeat schedule is set, so this trigger fires once at the start time.
                    builders.Add(TriggerBuilder.Create().StartAt(StartTime(once.StartDate, once.StartTimeHours, once.StartTimeMinutes, once.StartTimePM)));
                    break;
                case ScheduleType.Interval:
                    JobScheduleInterval interval = (JobScheduleInterval)schedule;
                    int count = Convert.ToInt32(interval.RepeatNumber);
                    builders.Add(TriggerBuilder.Create().StartAt(StartTime(interval.StartDate, interval.StartTimeHours, interval.StartTimeMinutes, interval.StartTimePM))
                        .WithCalendarIntervalSchedule(x => x.WithInterval(count, interval.RepeatInterval)));
                    break;
                case ScheduleType.Weekly:
                    JobScheduleWeekly weekly = (JobScheduleWeekly)schedule;
                    int weeks = Convert.ToInt32(weekly.RepeatWeeks);
                    DateTime start = StartTime(weekly.StartDate, weekly.StartTimeHours, weekly.StartTimeMinutes, weekly.StartTimePM);
                    foreach (DayOfWeek day in weekly.Days)
                    {
                        // Moves the start to the given weekday in the same Sunday-based week; from
                        // a Wednesday start, Monday lands two days earlier.
                        DateTime first = start.AddDays((int)day - (int)start.DayOfWeek);
                        if (first < start)
                            first = first.AddDays(7 * weeks);
                        builders.Add(TriggerBuilder.Create().StartAt(first).WithCalendarIntervalSchedule(x => x.WithIntervalInWeeks(weeks)));
                    }
                    break;
                case ScheduleType.Monthly:
                    JobScheduleMonthly monthly = (JobScheduleMonthly)schedule;
                    // Only the hour and minute of this time are used; today's date merely carries
                    // them.
                    DateTime time = StartTime(DateTime.Today, monthly.StartTimeHours, monthly.StartTimeMinutes, monthly.StartTimePM);
                    // Quartz cron fields are second, minute, hour, day-of-month, month and
                    // day-of-week; {0} and {1} are filled below. For 9:30 PM with no months
                    // checked this gives "0 30 21 {0} * {1}".
                    string cron = "0 " + time.Minute + " " + time.Hour + " {0} " + (monthly.Months.Count > 0 ? string.Join(",", monthly.Months) : "*") + " {1}";
                    List<string> expressions = new List<string>();
                    if (monthly.UseDateList)
                    {
                        // Each date gives its own expression, such as "0 30 21 15W * ?" with
                        // nearest weekday on; the day-of-week field must be "?" when day-of-month
                        // is set.
                        expressions.AddRange(monthly.SelectedDates.Select(d => string.Format(cron, d + (monthly.NearestWeekday ? "W" : ""), "?")));
                        if (monthly.LastDay)
                            expressions.Add(string.Format(cron, "L", "?"));
                        if (monthly.LastWeekday)
                            expressions.Add(string.Format(cron, "LW", "?"));
                    }
                    else
                    {
                        int week = Array.IndexOf(Weeks, monthly.Week);
                        // Quartz numbers weekdays 1 (Sunday) to 7, hence the + 1: the second
                        // Monday gives "2#2" and the last Monday gives "2L", with "?" as
                        // day-of-month.
                        expressions.Add(string.Format(cron, "?", ((int)monthly.Day + 1) + (week == Weeks.Length - 1 ? "L" : "#" + (week + 1))));
                    }
                    builders.AddRange(expressions.Select(x => TriggerBuilder.Create().WithCronSchedule(x)));
                    break;
                case ScheduleType.Cron:
                case ScheduleType.Continuously:
                    // Continuously goes through the same path: the schedule is cast to
                    // JobScheduleCron and its CronExpression is used.
                    builders.Add(TriggerBuilder.Create().WithCronSchedule(((JobScheduleCron)schedule).CronExpression));
                    break;
            }
            // Each trigger is named by type, position and job name, e.g. "weekly0_Backup" and
            // "weekly1_Backup" for two days, and is tied to the new key. A None schedule yields no
            // triggers, which the durable job allows.
            return builders.Select((b, i) => b.WithIdentity(schedule.Type.ToString().ToLower() + i + "_" + key.Name, key.Group)
                .WithDescription(Thread.CurrentPrincipal.Identity.Name)
                .ForJob(key)
                .Build()).ToList();
        }

        private void OK_button_Click(object sender, EventArgs e)
        {
            string name = Name_textBox.Text.Trim();
            string group = Group_comboBox.Text.Trim();
            string script = Script_textBox.Text.Trim();
            // Validation comes first so that no group is created for a rejected name.
            if (!RoboSchedulerWrapper.IsValidJobName(name))
            {
                MessageBoxEx.Show(this, "Enter a job name without any of < > : \" / \\ | ? * and without leading or trailing dots.", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            try
            {
                IRoboSchedulerExtensions extensions = RoboSchedulerProxyFactory.SchedulerExtensions;
                if (!extensions.GetGroups().Contains(group))
                    extensions.CreateGroup(group);
                // An unreadable script only asks for confirmation; Cancel returns before anything
                // about the job is written.
                if (!extensions.ScriptAccessible(group, script)
                    && DialogResult.OK != MessageBoxEx.Show(this, "The script " + script + " cannot be read with the job group's account.\r\nSave the job anyway?", Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning))
                {
                    return;
                }

                JobKey key = new JobKey(name, group);
                // The schedule is read and the triggers built before the scheduler is changed, so
                // a parse error in the fields stops the save before the job is touched.
                JobScheduleBase schedule = ReadSchedule();
                List<ITrigger> triggers = BuildTriggers(schedule, key);
                JobDataMap data = m_detail == null ? new JobDataMap() : new JobDataMap((IDictionary<string, object>)m_detail.JobDataMap);
                data.Put(RoboJob.PropertyScript, script);
                for (int i = 0; i < m_arguments.Length; i++)
                {
                    // Empty boxes remove their key, so a cleared argument does not keep its old
                    // value from the copied map.
                    if (m_arguments[i].Text.Length > 0)
                        data.Put("%" + (i + 1), m_arguments[i].Text);
                    else
                        data.Remove("%" + (i + 1));
                }
                data.Put(RoboJob.PropertyWaitForProcess, WaitForProcess_checkBox.Checked.ToString());
                data.Put(RoboJob.UIState, schedule.Serialize());

                // The job is replaced in place under its current key (or the new key for a new
                // job); a rename follows separately.
                m_sched.AddJob(JobBuilder.Create<RoboJob>().StoreDurably().WithIdentity(m_key ?? key)
                    .WithDescription(Description_textBox.Text).UsingJobData(data).Build(), true).GetAwaiter().GetResult();
                // Triggers are read under the key the job has now, before any rename, so they can
                // be removed afterwards.
                IReadOnlyCollection<ITrigger> old = m_sched.GetTriggersOfJob(m_key ?? key).GetAwaiter().GetResult();
                if (m_key != null && !m_key.Equals(key))
                    extensions.RenameJob(m_key, key);
                foreach (ITrigger trigger in old)
                    m_sched.UnscheduleJob(trigger.Key).GetAwaiter().GetResult();
                // The new triggers point at the new key, so they are scheduled only after the job
                // has been renamed to it.
                foreach (ITrigger trigger in triggers)
                    m_sched.ScheduleJob(trigger).GetAwaiter().GetResult();

                Key = key.Equals(m_key) ? m_key : key;
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                logger.Error("Could not save scheduled job " + name, ex);
                MessageBoxEx.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
