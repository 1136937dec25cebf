using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Quartz;
using Quartz.Impl;
using Quartz.Impl.Matchers;
using RoboLibrary;
using RoboLibrary.Schedule;
using Xunit;

namespace RoboServer.Tests
{
    /// <summary>
    /// The scheduler's job list as RoboLibrary's example opens it, on the scheduler that the
    /// example's service part hosts.
    /// </summary>
    public class ScheduledJobListTests
    {
        private static readonly DateTime FirstRun = new DateTime(2030, 1, 7, 9, 30, 0, DateTimeKind.Utc);

        /// <summary>
        /// Puts a RoboJob with a weekly schedule (Mondays and Thursdays, every second week) and a
        /// successful last run into the scheduler, as a settings import does: exported from another scheduler into a
        /// scheduler database and imported with ImportScheduleDB.
        /// </summary>
        private static JobKey PutWeeklyJob(string name)
        {
            JobKey key = new JobKey(name, "Default");
            JobDataMap data = new JobDataMap();
            data.Put(RoboJob.PropertyScript, name + ".s");
            data.Put(RoboJob.PropertyLastResult, "0");
            data.Put(RoboJob.PropertyLastTime, "2029-12-31 09:31");
            data.Put(RoboJob.PropertyLastRunID, "0");
            data.Put(RoboJob.UIState, new JobScheduleWeekly(false, new List<DayOfWeek> { DayOfWeek.Monday, DayOfWeek.Thursday },
                "2", new DateTime(2030, 1, 7), "9", "30", false).Serialize());
            NameValueCollection properties = new NameValueCollection();
            properties["quartz.scheduler.instanceName"] = "ListSource" + name;
            IScheduler source = new StdSchedulerFactory(properties).GetScheduler().GetAwaiter().GetResult();
            source.ScheduleJob(JobBuilder.Create<RoboJob>().WithIdentity(key).StoreDurably().UsingJobData(data).Build(),
                TriggerBuilder.Create().WithIdentity("weekly0_" + name, "Default").StartAt(FirstRun).Build()).GetAwaiter().GetResult();
            string sdf = Path.Combine(TestInstall.NewFolder("job-list"), "Jobs.sdf");
            ImportExport.ExportSchedulerToDB(source, ScheduleStore.Store.InstallDir, "ListTest" + name, sdf, false);
            source.Shutdown().GetAwaiter().GetResult();
            RoboSchedulerProxyFactory.SchedulerExtensions.ImportScheduleDB("ListTest" + name, DataStore.SchedulerPrefix, File.ReadAllBytes(sdf));
            return key;
        }

        private static void WaitFor(Func<bool> done)
        {
            for (DateTime until = DateTime.Now.AddSeconds(30); !done() && DateTime.Now < until; Thread.Sleep(20))
            {
                Application.DoEvents();
            }
            Assert.True(done());
        }

        /// <summary>
        /// A window with the job list, configured as the example's window does.
        /// </summary>
        private static Form OpenList(out DataGridView grid)
        {
            Form window = new Form();
            ScheduledJobList list = new ScheduledJobList { Dock = DockStyle.Fill };
            window.Controls.Add(list);
            window.Show();
            list.Configure(new DataConfig(new RoboConfigManager<RoboXMLConfig>(ConfigScope.admin), "SchedulerService.exe"), "Robo-FTP");
            grid = Dialogs.Find<DataGridView>(list, "dataGridJobs");
            return window;
        }

        /// <summary>
        /// Selects the job's row once it is listed with its schedule.
        /// </summary>
        private static DataGridViewRow Select(DataGridView grid, JobKey job)
        {
            DataGridViewRow row = null;
            WaitFor(() => (row = grid.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => (string)r.Cells[0].Value == job.Name)) != null
                && row.Cells[1].Value as string != "");
            grid.CurrentCell = row.Cells[0];
            row.Selected = true;
            return row;
        }

        [Fact]
        public void TheListShowsAJobWithItsNextRunAndDeleteRemovesIt()
        {
            using (new ExampleHost())
            {
                IScheduler scheduler = ExampleHost.Client();
                JobKey[] jobs = { PutWeeklyJob("listed"), PutWeeklyJob("listed2") };
                DataGridView grid;
                using (Form window = OpenList(out grid))
                using (Dialogs dialogs = new Dialogs().Then<Form>(confirm => confirm.DialogResult = DialogResult.OK))
                {
                    DataGridViewRow[] rows = jobs.Select(job => Select(grid, job)).OrderBy(row => row.Index).ToArray();
                    JobKey deleted = jobs.Single(job => job.Name == (string)rows[0].Cells[0].Value);
                    Select(grid, deleted);
                    Assert.Equal("Next at " + FirstRun.ToLocalTime(), rows[0].Cells[1].Value);
                    Assert.Equal("Completed successfully at 2029-12-31 09:31", rows[0].Cells[1].ToolTipText);
                    Assert.Equal(Color.LightGreen, rows[0].Cells[0].Style.BackColor);

                    Dialogs.Find<Button>(window, "Delete_button").PerformClick();

                    Assert.Null(rows[0].DataGridView);
                    Assert.IsAssignableFrom<PipeProcess>(rows[1].Tag);
                    Assert.DoesNotContain(deleted, scheduler.GetJobKeys(GroupMatcher<JobKey>.GroupEquals("Default")).GetAwaiter().GetResult());
                    Assert.Empty(dialogs.Unexpected);
                }
            }
        }

        [Fact]
        public void TheEditorShowsTheJobsWeeklyScheduleRefusesAnEmptyNameAndItsSaveEndsInTheLicenceRefusal()
        {
            using (new ExampleHost())
            {
                ExampleHost.Client();
                JobKey job = PutWeeklyJob("edited");
                Directory.CreateDirectory(Path.Combine(TestInstall.Dir, "ProgramData", "Scripts"));
                File.WriteAllText(Path.Combine(TestInstall.Dir, "ProgramData", "Scripts", "edited.s"), "EXIT\n");
                object type = null;
                string weeks = null, days = null, time = null, emptyName = null, spacedName = null, refusal = null;
                DataGridView grid;
                using (Form window = OpenList(out grid))
                using (Dialogs dialogs = new Dialogs()
                    .Then<ScheduleJobForm>(editor =>
                    {
                        type = Dialogs.Find<ComboBox>(editor, "ScheduleType_comboBox").SelectedItem;
                        weeks = Dialogs.Find<TextBox>(editor, "RepeatWeeks_textBox").Text;
                        days = string.Join(",", Dialogs.Find<CheckedListBox>(editor, "Days_checkedListBox").CheckedItems.Cast<object>());
                        time = Dialogs.Find<TextBox>(editor, "StartHours_textBox").Text + ":" + Dialogs.Find<TextBox>(editor, "StartMinutes_textBox").Text;
                        TextBox name = Dialogs.Find<TextBox>(editor, "Name_textBox");
                        name.Text = "";
                        Dialogs.Find<Button>(editor, "OK_button").PerformClick();
                        name.Text = "weekly report 2.1";
                        Dialogs.Find<Button>(editor, "OK_button").PerformClick();
                        name.Text = job.Name;
                        Dialogs.Find<Button>(editor, "OK_button").PerformClick();
                        editor.Close();
                    })
                    .ThenMessage(text => emptyName = text)
                    .ThenMessage(text => spacedName = text)
                    .ThenMessage(text => refusal = text))
                {
                    Select(grid, job);
                    Dialogs.Find<Button>(window, "Edit_button").PerformClick();

                    Assert.Equal(ScheduleType.Weekly, type);
                    Assert.Equal("2", weeks);
                    Assert.Equal("Monday,Thursday", days);
                    Assert.Equal("9:30", time);
                    Assert.StartsWith("Enter a job name", emptyName);
                    Assert.Equal("License not valid, Add job denied", spacedName);
                    Assert.Equal("License not valid, Add job denied", refusal);
                    Assert.Equal(0, dialogs.Left);
                }
            }
        }

        [Fact]
        public void HistoryShowsTheJobsRunsColouredByTheirResult()
        {
            using (new ExampleHost())
            {
                ExampleHost.Client();
                JobKey job = PutWeeklyJob("history");
                DateTime started = new DateTime(2029, 12, 1, 1, 0, 0);
                foreach (int result in new[] { 0, 41, 5 })
                {
                    started = started.AddDays(1);
                    ScheduleStore.Store.ExecNonQuery("INSERT INTO ROBO311_RUN (SCHED_NAME, JOB_NAME, JOB_GROUP, TRIGGER_NAME, TRIGGER_GROUP, started, ended, result) VALUES (@p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8)",
                        DataStore.SchedulerInstance, job.Name, job.Group, "weekly0_history", job.Group, started, started.AddMinutes(2), result);
                }
                List<string> runs = new List<string>();
                DataGridView grid;
                using (Form window = OpenList(out grid))
                using (new Dialogs().Then<ScheduleJobHistory>(history =>
                    {
                        foreach (DataGridViewRow run in Dialogs.Find<DataGridView>(history, "dataGridJobHistory").Rows)
                        {
                            runs.Add(run.Cells[2].Value + " " + run.Cells[0].Style.BackColor.Name);
                        }
                        history.Close();
                    }))
                {
                    Select(grid, job);
                    Dialogs.Find<Button>(window, "History_button").PerformClick();
                }

                Assert.Equal(new[] { "5 LightPink", "Cancelled LightYellow", "Succeeded LightGreen" }, runs);
            }
        }

        [Fact]
        public void ALineWrittenToTheJobsPipeReachesLogViewAndTheListsStatus()
        {
            using (new ExampleHost())
            {
                ExampleHost.Client();
                JobKey job = PutWeeklyJob("piped");
                DataGridView grid;
                using (Form window = OpenList(out grid))
                {
                    DataGridViewRow row = Select(grid, job);
                    PipeProcess entry = (PipeProcess)row.Tag;
                    Assert.False(entry.ConnectPipe());

                    string fifo = Path.Combine(Path.GetTempPath(), "pipe", "Robo-FTP" + job);
                    Directory.CreateDirectory(Path.GetDirectoryName(fifo));
                    Process.Start("mkfifo", "\"" + fifo + "\"").WaitForExit();
                    ManualResetEvent read = new ManualResetEvent(false);
                    ManualResetEvent readAgain = new ManualResetEvent(false);
                    Thread engine = new Thread(() =>
                    {
                        using (StreamWriter writer = new StreamWriter(new FileStream(fifo, FileMode.Open, FileAccess.Write, FileShare.ReadWrite)))
                        {
                            writer.Write("Busy|piped.s|Sent|x.txt\nDASHBOARDMSGOUTPUT Uploading x.txt /status=good|\n");
                            writer.Flush();
                            read.WaitOne(30000);
                            writer.Write("DASHBOARDMSGOUTPUT Done /status=bad|\n");
                            writer.Flush();
                            readAgain.WaitOne(30000);
                        }
                    });
                    engine.Start();

                    Dialogs.Find<Button>(window, "view_button").PerformClick();
                    Assert.True(entry.ConnectPipe());
                    entry.BeginRead();
                    LogView view = Application.OpenForms.OfType<LogView>().Single();
                    WaitFor(() => Dialogs.Find<RichTextBox>(view, "richTextBoxOutput").Text == "Sent - x.txt\n"
                        && (string)row.Cells[1].Value == "Uploading x.txt");

                    Assert.Equal("Default.piped Trace Window", view.Text);
                    Assert.Equal(Color.LightSkyBlue, row.Cells[1].Style.BackColor);
                    read.Set();
                    WaitFor(() => (string)row.Cells[1].Value == "Done");
                    Assert.Equal(Color.LightPink, row.Cells[1].Style.BackColor);
                    readAgain.Set();
                    engine.Join();
                    File.Delete(fifo);
                }
            }
        }
    }
}
