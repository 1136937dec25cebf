/*
 * Lists the Quartz scheduler's jobs in a grid and lets the user add, edit, delete, run, stop and
 * inspect them. Configure must be called first: it opens the scheduler, creates the JobListProcess
 * that is given the grid, and calls ResetList, which reads the job group names and fills the grid
 * on a pool thread through UpdateList. A row's Tag holds either a JobKey or a JobEntryProcess, and
 * CurrentKey turns either one into the key that the button handlers use. Row changes made off the
 * UI thread are marshalled with Invoke through the two row delegates. Several handlers compare
 * ProcessUtils.GetMaxNumberCopies with the row count to decide whether jobs may be added or
 * whether scheduling is offered again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Windows.Forms;
using Quartz;
using Quartz.Impl.Matchers;
using Quartz.Util;
using Common.Logging;
using System.Threading;
using RoboLibrary;
using RoboLibrary.Schedule;
using static RoboLibrary.Schedule.RoboSchedulerProxyFactory;
using System.Collections;

namespace RoboLibrary
{
    public partial class ScheduledJobList : UserControl
    {
        /// <summary>
        /// These match the signatures of DataGridViewRowCollection.Add and Remove, so those methods
        /// can be passed to Control.Invoke from a pool thread.
        /// </summary>
        private delegate int AddRowDelegate(DataGridViewRow row);
        private delegate void RemoveRowDelegate(DataGridViewRow row);

        private IConfigManager m_Registry;
        private string strProgramTitle;
        /// <summary>
        /// Cleared after the first GetMaxNumberCopies call in Configure that succeeds, so the
        /// job-limit warning is checked at most once for this control.
        /// </summary>
        private bool notShown = true;
        public HelpProvider RoboHelp;
        private IScheduler m_sched = null;
        private DataConfig m_dataConfig;
        private ILog logger = LogManager.GetLogger<ScheduledJobList>();
        /// <summary>
        /// A new one is built on each Configure call. The previous one is disposed before it is
        /// replaced, and again when the window handle is destroyed.
        /// </summary>
        private JobListProcess m_listManager;
        /// <summary>
        /// Lock object that lets only one UpdateList run at a time among those queued by ResetList.
        /// </summary>
        private readonly object m_updating = new object();

        public ScheduledJobList()
        {
            InitializeComponent();
            m_listManager = null;
        }

        /// <summary>
        /// Must run before any button is used, because the handlers depend on m_sched and
        /// m_Registry, which are set here. Any failure is logged, leaves the grid empty, and is
        /// rethrown to the caller.
        /// </summary>
        public void Configure(DataConfig dataConfig, string ProgramTitle)
        {
            uint MaxNumberCopies;

            try
            {
                m_sched = new ScheduleStore(null).Scheduler;
                m_dataConfig = dataConfig;
                m_Registry = dataConfig.Registry;
                // Disposing the earlier JobListProcess first means a repeated Configure call does
                // not leave it undisposed.
                if (m_listManager != null)
                {
                    m_listManager.Dispose();
                }
                m_listManager = new JobListProcess(dataGridJobs, m_sched);

                strProgramTitle = ProgramTitle;
                string InstallDir = m_Registry.InstallDir;

                // InstallDir is joined directly to the file name, so it is expected to end with a
                // path separator.
                RoboHelp.HelpNamespace = InstallDir + @"Robo-FTP.chm";
                // ResetList returns as soon as the refresh is queued; the grid is filled later on
                // a pool thread.
                ResetList();
                if(notShown)
                    if(ProcessUtils.GetMaxNumberCopies(out MaxNumberCopies))
                    {
                        notShown = false;
                        // Warns only when the limit is between 1 and 30 and the current rows
                        // exceed it. For example, a limit of 5 with 7 rows shows the message,
                        // while a limit of 0 or 31 never does.
                        if( (MaxNumberCopies > 0) && (MaxNumberCopies < 31) && (dataGridJobs.Rows.Count > MaxNumberCopies))
                        {
                            MessageBox.Show(this, string.Format("You have activated with a license that only allows {0} jobs, please remove the excess jobs to reenable job execution.", MaxNumberCopies), strProgramTitle); 
                        }
                    }
            }
            catch (Exception e)
            {
                logger.Error("Could not load scheduled job list", e);
                dataGridJobs.Rows.Clear();
                throw;
            }
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            if (m_listManager != null)
            {
                m_listManager.Dispose();
            }
            base.OnHandleDestroyed(e);
        }


        /// <summary>
        /// Removes the first row whose key equals the given key, then stops. The removal goes
        /// through Invoke when UpdateList calls this from its pool thread.
        /// </summary>
        private void RemoveJobFromList(JobKey key)
        {

            foreach (DataGridViewRow row in JobListProcess.RowsOf(dataGridJobs))
            {
                // Every row is expected to carry a job key or its JobEntryProcess; a row without one throws here.
                if (CurrentKey(row).Equals(key))
                {
                    if (dataGridJobs.InvokeRequired)
                    {
                        dataGridJobs.Invoke(new RemoveRowDelegate(dataGridJobs.Rows.Remove), new object[] { row });
                    }
                    else
                    {
                        dataGridJobs.Rows.Remove(row);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Builds a row from the grid's template and tags it with the bare JobKey so CurrentKey can
        /// read it. The row is added on the UI thread.
        /// </summary>
        private void AddJobToList(JobKey key)
        {
            DataGridViewRow row = dataGridJobs.RowTemplate.Clone() as DataGridViewRow;
            // The cell order follows the column order: the job name goes under Name, and the
            // Schedule cell starts empty.
            row.CreateCells(dataGridJobs, new object[] { key.Name, "" });
            row.Tag = key;
            if (dataGridJobs.InvokeRequired)
            {
                dataGridJobs.Invoke(new AddRowDelegate(dataGridJobs.Rows.Add), new object[] { row });
            }
            else
            {
                dataGridJobs.Rows.Add(row);
            }
        }

        public void ClearList()
        {
            dataGridJobs.Rows.Clear();
        }

        /// <summary>
        /// Synchronizes the list's contents with the scheduler's jobs
        /// </summary>
        public void UpdateList(object state)
        {
            // state must be the group names that ResetList passes; any other object gives null
            // here.
            IEnumerable<string> allgrps = state as IEnumerable<string>;
            // Collects every listed job key still found in the scheduler; rows whose key is
            // missing from it are removed afterwards.
            ISet<JobKey> jobs = new HashSet<JobKey>();

            //create an index of joblist
            Dictionary<JobKey, DataGridViewRow> currentlist = new Dictionary<JobKey, DataGridViewRow>();
            // Dictionary.Add throws on a duplicate key, so two rows with the same job key stop the
            // update.
            foreach (DataGridViewRow row in JobListProcess.RowsOf(dataGridJobs))
            {
                currentlist.Add(CurrentKey(row), row);
            }
            //add new jobs, or those we missed
            foreach (string grp in allgrps)
            {
                // GroupContains matches any group whose name contains grp, not only a group with
                // that exact name.
                GroupMatcher<JobKey> matcher = GroupMatcher<JobKey>.GroupContains(grp);
                IReadOnlyCollection<JobKey> jobkeys = m_sched.GetJobKeys(matcher).GetAwaiter().GetResult();
                foreach (JobKey k in jobkeys)
                {
                    IJobDetail detail = m_sched.GetJobDetail(k).GetAwaiter().GetResult();
                    // Only jobs of this type are listed; other jobs in the same groups are
                    // skipped.
                    if (detail.JobType.FullName == "RoboLibrary.Schedule.RoboJob")
                    {
                        jobs.Add(k);
                        if (!currentlist.ContainsKey(k))
                        {
                            AddJobToList(k);
                        }
                    }
                }
            }
            {
                //remove deleted jobs
                ISet<JobKey> oldjobs = new HashSet<JobKey>(currentlist.Keys);
                // What remains are the rows the scheduler no longer returns. For example, rows A,
                // B and C with scheduler jobs A and C leave only B to remove.
                oldjobs.ExceptWith(jobs);
                foreach (JobKey k in oldjobs)
                {
                    RemoveJobFromList(k);
                }
                //cleanup
                if (dataGridJobs.InvokeRequired)
                {
                    // Clearing the selection at the end lets SelectionChanged disable the per-job
                    // buttons until the user picks a row.
                    dataGridJobs.Invoke(new Action(dataGridJobs.ClearSelection));
                }
                else
                {
                    dataGridJobs.ClearSelection();
                }
            }
        }

        /// <summary>
        /// Reads the group names on the calling thread, then hands them to UpdateList on a pool
        /// thread so the per-job scheduler queries do not block the caller. With no scheduler, the
        /// whole panel is hidden, which uncovers the unavailable label behind it.
        /// </summary>
        public void ResetList()
        {
            try
            {
                if (m_sched != null)
                {
                    //Start the work in parallel
                    // One refresh at a time, so a second one sees the rows the first has added.
                    ThreadPool.QueueUserWorkItem(state => { lock (m_updating) UpdateList(state); }, m_sched.GetJobGroupNames().GetAwaiter().GetResult());
                }
                else
                {
                    Schedule_panel.Visible = false;
                }
            }
            catch (SocketException)
            {
                throw;
            }
            catch (IOException)
            {
                throw;
            }
            catch (Exception e)
            {
                logger.Error("Configurator error loading list of scheduled jobs", e);
            }
        }

        /// <summary>
        /// Opens the job editor only if the limit can be read and is 0 or 31 or greater than the
        /// row count. For example, a limit of 3 with 3 rows is refused.
        /// </summary>
        private void Add_button_Click(object sender, EventArgs e)
        {
            uint MaxNumberCopies;
            if(ProcessUtils.GetMaxNumberCopies(out MaxNumberCopies)
                && ((MaxNumberCopies == 31)|| (MaxNumberCopies == 0)||( MaxNumberCopies > dataGridJobs.Rows.Count)))
            {
                // With a limit of 0 and exactly two rows, a licensing notice is shown before the
                // editor opens.
                if( (MaxNumberCopies == 0) && (dataGridJobs.Rows.Count == 2))
                    MessageBox.Show(this, "Your evaluation license allows you to schedule an unlimited number of jobs and run an unlimited number of instances of Robo-FTP simultaneously.\r\nWhen you purchase a license, a limit may be placed on the number of jobs you can schedule and the number of simultaneous instances of Robo-FTP you can run, depending on the type of license you choose.\r\nPlease contact Sales to discuss your requirements and ensure the type of license you select will meet your requirements.", strProgramTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                ScheduleJobForm editor = new ScheduleJobForm(m_Registry, null, m_sched);
                // Only an OK result adds a row, using the key that the editor reports.
                if (DialogResult.OK == editor.ShowDialog(this))
                {
                    AddJobToList(editor.Key);
                }
            }
            else if (MaxNumberCopies > 0)
            {
                MessageBox.Show(this, string.Format("Current license is limited to {0} jobs\r\nContact sales@vendor.example to change that limit", MaxNumberCopies), strProgramTitle);
            }
            else
                MessageBox.Show(this, "No valid license found\r\nAdding jobs disabled.", strProgramTitle);
        }
        /// <summary>
        /// Returns the key from a row's Tag. That Tag is either a JobKey set by AddJobToList or a
        /// JobEntryProcess that exposes key. Any other Tag throws InvalidOperationException, which
        /// the button handlers catch and show.
        /// </summary>
        private JobKey CurrentKey(DataGridViewRow row)
        {
            if (row.Tag is JobKey)
            {
                return row.Tag as JobKey;
            }
            //if jobkeys are not set when entries are set, quick hack to make thins work
            else if (row.Tag is RoboLibrary.Schedule.JobEntryProcess)
            {
                return (row.Tag as RoboLibrary.Schedule.JobEntryProcess).key;
            }
            else
            {
                throw new InvalidOperationException("row does not have a job key associated with it");
            }
        }
        /// <summary>
        /// Acts only when exactly one row is selected, and works on the current row's job. When the
        /// editor returns OK and jobKey != jobEditor.Key, the old row is dropped and a new one is
        /// added, so the Tag carries the key the editor returned.
        /// </summary>
        private void Edit_button_Click(object sender, EventArgs e)
        {
            if (dataGridJobs.SelectedRows.Count == 1)
            {
                try
                {
                    DataGridViewRow grdRow = dataGridJobs.CurrentRow;
                    JobKey jobKey = CurrentKey(grdRow);
                    ScheduleJobForm jobEditor = new ScheduleJobForm(m_Registry, jobKey, m_sched);
                    if (DialogResult.OK == jobEditor.ShowDialog(this) && jobKey != jobEditor.Key)
                    {
                        dataGridJobs.Rows.Remove(grdRow);
                        AddJobToList(jobEditor.Key);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, strProgramTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    logger.Error("Configurator error editing scheduled job:\n" + ex.ToString());
                }
            }
        }

        /// <summary>
        /// The job is deleted from the scheduler before its row is removed, so a failed DeleteJob
        /// leaves the row in place and shows the error.
        /// </summary>
        private void Delete_button_Click(object sender, EventArgs e)
        {
            if (dataGridJobs.SelectedRows.Count == 1)
            {
                try
                {
                    DataGridViewRow grdRow = dataGridJobs.CurrentRow;
                    JobKey jobKey = CurrentKey(grdRow);
                    if (DialogResult.OK == MessageBox.Show(this, "are you sure you wish to delete job " + jobKey.Name, strProgramTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning))
                    {
                        m_sched.DeleteJob(jobKey).GetAwaiter().GetResult();
                        dataGridJobs.Rows.Remove(grdRow);

                        uint MaxNumberCopies;
                        if(ProcessUtils.GetMaxNumberCopies(out MaxNumberCopies))
                        {
                            // Offers to start the scheduler only when the limit is between 1 and
                            // 30 and the rows have come down to exactly that limit. For example,
                            // with a limit of 5, going from 6 rows to 5 asks.
                            if((MaxNumberCopies > 0) && (MaxNumberCopies < 31) && ( MaxNumberCopies == dataGridJobs.Rows.Count))
                            {
                                if (DialogResult.Yes == MessageBox.Show(this, "Job count now at required level. Enable scheduling?",
                                    strProgramTitle, MessageBoxButtons.YesNo))
                                {
                                    m_sched.Start().GetAwaiter().GetResult();
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, strProgramTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    logger.Error("Configurator error deleting scheduled job:\n" + ex.ToString());
                }
            }
        }

        /// <summary>
        /// The button's text holds the state. A leading 'S', from the Stop text set here or in
        /// SelectionChanged, interrupts the job; any other text schedules a one-off trigger for it.
        /// </summary>
        private void Run_button_Click(object sender, EventArgs e)
        {
            if (dataGridJobs.SelectedRows.Count == 1)
            {
                if (Run_button.Text[0] == 'S')
                {
                    try
                    {
                        DataGridViewRow grdRow = dataGridJobs.CurrentRow;
                        JobKey jobKey = CurrentKey(grdRow);
                        m_sched.Interrupt(jobKey).GetAwaiter().GetResult();
                        Run_button.Text = "Run";
                        // Refreshes the grid in the background after the job is interrupted.
                        ResetList();
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, strProgramTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        logger.Error("Configurator error stopping run", ex);
                    }
                }
                else
                {
                    try
                    {
                        DataGridViewRow grdRow = dataGridJobs.CurrentRow;
                        JobKey jobKey = CurrentKey(grdRow);
                        IJobDetail detail = m_sched.GetJobDetail(jobKey).GetAwaiter().GetResult();
                        // The trigger is named ondemand_ followed by the job name, is placed in
                        // the job's group, and starts at once. The later WithDescription call sets
                        // the stored description, which becomes Environment.UserName.
                        m_sched.ScheduleJob(TriggerBuilder.Create().ForJob(detail)
                                .WithIdentity("ondemand_" + detail.Key.Name, detail.Key.Group)
                                .WithDescription(Thread.CurrentPrincipal.Identity.Name)
                                .StartNow()
                                .WithDescription(Environment.UserName)
                            .Build()).GetAwaiter().GetResult();
                        Run_button.Text = "Stop";
                        ResetList();
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, strProgramTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        logger.Error("Configurator error running job", ex);
                    }
                }
            }
        }

        /// <summary>
        /// Opens the history dialog modally for the current row's job key.
        /// </summary>
        private void History_button_Click(object sender, EventArgs e)
        {
            if (dataGridJobs.SelectedRows.Count == 1)
            {
                try
                {
                    DataGridViewRow grdRow = dataGridJobs.CurrentRow;
                    JobKey jobKey = CurrentKey(grdRow);
                    ScheduleJobHistory jobHistory = new ScheduleJobHistory(jobKey);

                    jobHistory.ShowDialog(this);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, strProgramTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    logger.Error("Configurator error showing job history:\n" + ex.ToString());
                }
            }
        }

       

        /// <summary>
        /// On a cell, opens the log if the row's JobEntryProcess reports a running job, and opens
        /// the editor otherwise; anywhere else, clears the selection. A row tagged with a bare
        /// JobKey does nothing, and every exception is swallowed.
        /// </summary>
        private void dataGridJobs_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                MouseEventArgs mea = e as MouseEventArgs;
                DataGridView.HitTestInfo dgh = dataGridJobs.HitTest(mea.X, mea.Y);

                if (dgh.Type == DataGridViewHitTestType.Cell)
                {
                    // row is active
                    DataGridViewRow currentRow = dataGridJobs.Rows[dgh.RowIndex];

                    JobEntryProcess entry = currentRow.Tag as JobEntryProcess;

                    // The row has our job entry attached, display the log if the job is running
                    if (entry != null)
                    {
                        // A positive IsRunning result counts as running.
                        if (SchedulerExtensions.IsRunning(entry.key) > 0)
                        {
                            entry.ViewLog(this);
                        }
                        else
                        {
                            // Edit_button_Click acts on CurrentRow and does nothing unless exactly
                            // one row is selected.
                            Edit_button_Click(sender, e);
                        }
                    }
                }
                else
                {
                    dataGridJobs.ClearSelection();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Only a row whose Tag is a JobEntryProcess has a log to open; a row tagged with a bare
        /// JobKey does nothing.
        /// </summary>
        private void view_button_Click(object sender, EventArgs e)
        {
            if (dataGridJobs.SelectedRows.Count == 1)
            {
                try
                {
                    DataGridViewRow currentRow = dataGridJobs.CurrentRow;
                    JobEntryProcess entry = currentRow.Tag as JobEntryProcess;

                    if (entry != null)
                    {
                        entry.ViewLog(this);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, strProgramTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    logger.Error("Configurator error view job activity:\n" + ex.ToString());
                }
            }
        }

        /// <summary>
        /// Enables the per-job buttons only when exactly one row is selected. It sets the Run
        /// button's label from IsRunning, which Run_button_Click later reads to choose between
        /// running and stopping. With no single selection, the Run button is hidden as well as
        /// disabled.
        /// </summary>
        private void dataGridJobs_SelectionChanged(object sender, EventArgs e)
        {
            bool isSelected = (dataGridJobs.SelectedRows.Count == 1);
            view_button.Enabled = isSelected;
            Edit_button.Enabled = isSelected;
            History_button.Enabled = isSelected;
            Run_button.Enabled = isSelected;
            if (Run_button.Enabled)
            {
                DataGridViewRow grdRow = dataGridJobs.CurrentRow;
                JobKey jobKey = CurrentKey(grdRow);
                if (SchedulerExtensions.IsRunning(jobKey) > 0)
                {
                    Run_button.Text = "Stop";
                }
                else
                {
                    Run_button.Text = "Run";
                }
                Run_button.Visible = true;
            }
            else
            {
                Run_button.Visible = false;
            }
            Delete_button.Enabled = isSelected;
        }
    }
}
