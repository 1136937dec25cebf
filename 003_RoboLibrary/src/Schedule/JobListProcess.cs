/*
 * Shows the state of scheduled jobs in a grid and keeps it current. Each added row must carry a
 * JobKey or a JobEntryProcess in its Tag. JobListProcess turns keys into JobEntryProcess objects
 * bound to the row, and disposes them when the row is removed. A background thread polls the
 * scheduler's running jobs and has the entry of each running job open its pipe; when that pipe
 * fails, the entry looks up the job's stored result and recolours its row. Grid changes from other
 * threads are marshalled to the UI thread with Invoke, and a job the scheduler no longer has loses
 * its row.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using System.Security.AccessControl;
using Common.Logging;
using Quartz;

namespace RoboLibrary.Schedule
{
    /// <summary>
    /// Owns the grid event handlers and the polling thread. The thread starts on the first rows
    /// added and stops only through Dispose.
    /// </summary>
    class JobListProcess : IDisposable
    {
        /// <summary>
        /// Loop flag for the connector thread. It is set on every rows-added event and cleared by
        /// Dispose, which stops the thread only while it is set.
        /// </summary>
        bool m_bRun;

        IScheduler scheduler;
        DataGridView m_jobView;
        Thread m_connectorThread;

        public JobListProcess(DataGridView view, IScheduler sched)
        {
            scheduler = sched;
            m_jobView = view;
            m_jobView.RowsAdded += m_jobView_RowsAdded;
            m_jobView.Rows.CollectionChanged += m_jobView_RowsRemoved;
            // Created but not started here; the first RowsAdded starts it, so no polling runs for
            // an empty grid. Below-normal priority keeps polling behind UI work.
            m_connectorThread = new Thread(ConnectorThread);
            m_connectorThread.Priority = ThreadPriority.BelowNormal;
        }

        /// <summary>
        /// Runs for every change to the row collection but acts only on removals, which carry the
        /// removed row in Element.
        /// </summary>
        void m_jobView_RowsRemoved(object sender, System.ComponentModel.CollectionChangeEventArgs e)
        {
            DataGridViewRow row = e.Element as DataGridViewRow;
            if (e.Action == System.ComponentModel.CollectionChangeAction.Remove && row != null)
            {
                var oldRow = row.Tag;
                // The Tag is cleared before disposing, so the connector thread, which may still
                // hold this row in its snapshot, finds no entry and skips it. Dispose reaches
                // JobEntryProcess's explicit IDisposable.Dispose, which also drops its row.
                row.Tag = null;
                if (oldRow is IDisposable)
                {
                    (oldRow as IDisposable).Dispose();
                }
            }
        }

        void m_jobView_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            for (int i = e.RowIndex; i < e.RowIndex + e.RowCount; i++)
            {
                DataGridViewRow row = m_jobView.Rows[i];

                // A JobKey Tag is replaced by an entry bound to the row, and its constructor at
                // once queries the scheduler and sets the row's status. A Tag that is already an
                // entry is left as it is.
                if (row.Tag is JobKey)
                {
                    row.Tag = new JobEntryProcess(scheduler, row.Tag as JobKey, row);
                }
                else if (!(row.Tag is JobEntryProcess))
                {
                    // Any other Tag, null included, throws, so callers must set Tag before the row
                    // is added.
                    throw new InvalidDataException(String.Format("In JobEntryProcess row.Tag is an unexpected type {0}", row.Tag == null ? "null" : row.Tag.GetType().ToString()));
                }
            }

            m_bRun = true;
            // Only an unstarted thread is started; a thread that has ended after Dispose is not
            // started again.
            if (m_connectorThread.ThreadState == ThreadState.Unstarted)
            {
                m_connectorThread.Start();
            }
        }

        void ConnectorThread()
        {
            // An Interrupt from Dispose ends the thread through the outer catch, even in the
            // middle of a sleep.
            try
            {
                var running = new HashSet<JobKey>();

                while (m_bRun)
                {
                    bool bFoundExecuting = false;
                    try
                    {
                        // The set is rebuilt on each pass. If fetching it fails, the pass is
                        // skipped after a five-second pause, so a failing scheduler is asked about
                        // once every five seconds.
                        running = new HashSet<JobKey>(RoboSchedulerProxyFactory.SchedulerExtensions.RunningJobs());
                    }
                    catch
                    {
                        // presume some kind of transient failure
                        Thread.Sleep(5000);
                        continue;
                    }

                    // Iterates a copy taken on the UI thread, so rows added or removed meanwhile
                    // don't disturb the loop.
                    foreach (DataGridViewRow row in RowsOf(m_jobView))
                    {
                        var connector = row.Tag as JobEntryProcess;

                        if (connector != null)
                        {
                            try
                            {
                                bool bExecuting = running.Contains(connector.key);
                                // PipeConnector is true only when a new pipe was opened in this
                                // pass; an entry that is already connected returns false. For
                                // example, two running jobs that are both already connected leave
                                // bFoundExecuting false, and the thread sleeps.
                                if (bExecuting && connector.PipeConnector())
                                {
                                    bFoundExecuting = true;
                                }
                            }
                            catch
                            {
                                // ignore individual failures - probably transient
                            }
                        }

                        Thread.Yield();
                    }

                    // After a pass that opened a pipe, the next pass starts at once to catch
                    // further jobs quickly; otherwise the thread waits one second.
                    if (m_bRun && !bFoundExecuting)
                    {
                        Thread.Sleep(1000);
                    }
                }
            }
            catch (ThreadInterruptedException)
            {
            }
        }

        /// <summary>
        /// The grid's rows, read on the UI thread, which is the one that adds and removes them.
        /// </summary>
        internal static DataGridViewRow[] RowsOf(DataGridView view)
        {
            DataGridViewRow[] rows = null;
            // Copies into an array so the caller can iterate off the UI thread. Invoke blocks
            // until the copy is done, so rows is set before it is returned.
            Action copyRows = () =>
            {
                rows = new DataGridViewRow[view.Rows.Count];
                view.Rows.CopyTo(rows, 0);
            };
            if (view.InvokeRequired)
            {
                view.Invoke(copyRows);
            }
            else
            {
                copyRows();
            }
            return rows;
        }

        /// <summary>
        /// Calls after the first, or before any row was added, do nothing. Join waits until the
        /// thread has ended before Dispose returns.
        /// </summary>
        public void Dispose()
        {
            if (m_bRun)
            {
                m_bRun = false;
                if ((m_connectorThread != null) && m_connectorThread.IsAlive)
                {
                    m_connectorThread.Interrupt();
                    m_connectorThread.Join();
                }

            }
        }
    }

    /// <summary>
    /// Ties one job's pipe to one grid row. runid holds the id of the run being watched, 0 for
    /// none, and m_resultChecks counts how often a stored result from another run was seen.
    /// </summary>
    class JobEntryProcess : PipeProcess, IDisposable
    {
        public JobKey key { get; private set; }
        DataGridViewRow m_JobRow;

        IScheduler scheduler;
        long runid;
        int m_resultChecks;

        /// <summary>
        /// The hash and Equals(object) both use the job key, so two entries for the same job
        /// compare equal.
        /// </summary>
        public override int GetHashCode()
        {
            return key.GetHashCode();
        }

        public bool Equals(JobEntryProcess jp)
        {
            return key == jp.key;
        }

        public override bool Equals(Object obj)
        {
            return (obj is JobEntryProcess) && key.Equals((obj as JobEntryProcess).key);
        }

        /// <summary>
        /// Opens the pipe and starts reading it only when there is none. Returns true only for a
        /// new successful connection.
        /// </summary>
        public bool PipeConnector()
        {
            if (pipe == null)
            {
                bool bResult = ConnectPipe();
                if (bResult)
                {
                    BeginRead();
                }
                return bResult;
            }

            return false;
        }

        /// <summary>
        /// Reads the job's stored data from the scheduler, blocking on the async call, and shows
        /// its next fire time and last outcome.
        /// </summary>
        protected void UpdateWithResult()
        {
            IJobDetail job = scheduler.GetJobDetail(key).GetAwaiter().GetResult();

            if (job != null)
            {
                var nextfire = NextFireTime(key);
                String when = "Not Scheduled";

                if (nextfire != null)
                {
                    when = "Next at " + nextfire.ToString();
                }

                object result;
                if (job.JobDataMap.TryGetValue("LastResult", out result))
                {
                    // A runid of 0 means no particular run is awaited, so any stored result is
                    // taken; otherwise LastRun must equal runid. A missing LastRun converts to 0,
                    // which never matches a nonzero runid. For example, runid 7 with LastRun "7"
                    // shows the result, while LastRun "6" goes to the retry.
                    if ((runid == 0) || (runid == Convert.ToInt64(job.JobDataMap.GetString("LastRun"))))
                    {
                        // Reset so the next run's checks start from zero.
                        runid = 0;
                        m_resultChecks = 0;
                        // Result "0" is success (green), "41" is cancellation (yellow), and any
                        // other value is failure (pink), each shown with the stored LastTime.
                        if ((String)result == "0")
                        {
                            UpdateStatus(when, "done", "Completed successfully at " + job.JobDataMap["LastTime"]);
                        }
                        else if ((String)result == "41")
                        {
                            UpdateStatus(when, "accept", "Cancelled at " + job.JobDataMap["LastTime"]);
                        }
                        else 
                        {
                            UpdateStatus(when, "bad", String.Format("Failed with {0} at {1}", result, job.JobDataMap["LastTime"]));
                        }
                    }
                    else if (m_JobRow != null)
                    {
                        // The run's own result is stored a moment after its pipe closes, so it is
                        // looked for again; after ten looks the result that is stored is shown.
                        Thread.Sleep(100);
                        // Trace: with runid 7 and LastRun stuck at 6, each of ten calls sleeps 100
                        // ms. The tenth sets runid to 0, and the eleventh call shows the result of
                        // run 6, about one second later.
                        if (++m_resultChecks >= 10)
                        {
                            runid = 0;
                        }
                        var dgv = m_JobRow.DataGridView;
                        if (dgv != null)
                        {
                            // When called off the UI thread, the retry is moved onto it. Further
                            // retries then run there, since InvokeRequired is false on the UI
                            // thread.
                            if (dgv.InvokeRequired)
                            {
                                dgv.Invoke(new Action(() =>
                                    {
                                        UpdateWithResult();
                                    }
                                    ));
                            }
                            else
                            {
                                UpdateWithResult();
                            }
                        }
                    }
                }
                else
                {
                    // The job has never run: status "none" paints the row white and uses the
                    // schedule text as both message and tooltip.
                    UpdateStatus(when, "none", when);
                }
            }
            else if (m_JobRow != null)
            {
                // GetJobDetail returned null, so the job is gone. The row is removed on the UI
                // thread, which fires JobListProcess's removal handler; that handler disposes this
                // entry and clears m_JobRow.
                var dgv = m_JobRow.DataGridView;
                if (dgv != null)
                {
                    if (dgv.InvokeRequired)
                    {
                        dgv.Invoke(new Action<DataGridView, DataGridViewRow>((gridview, row) =>
                             {
                                 gridview.Rows.Remove(row);
                                 gridview.Update();
                             }
                             ), dgv, m_JobRow);
                    }
                    else
                    {
                        dgv.Rows.Remove(m_JobRow);
                        dgv.Update();
                    }

                }
            }
        }

        /// <summary>
        /// A pipe error is treated as the end of the run: the entry is disposed, then the stored
        /// result is looked up. Nothing happens when pipe is null or m_bRun is false.
        /// </summary>
        protected override void PipeExceptionHandler(Exception ex)
        {
            if ((pipe != null) && m_bRun)
            {
                logger.Debug("Job pipe disconnected", ex);
                Dispose();
                UpdateWithResult();
            }
        }

        /// <summary>
        /// The key's string form is passed to the base. Fields are set before the status calls
        /// because both use the row, scheduler and key. A nonzero runid from IsRunning means a run
        /// is active and its result is awaited.
        /// </summary>
        public JobEntryProcess(IScheduler s, JobKey k, DataGridViewRow row) : base(k.ToString())
        {
            m_JobRow = row;
            scheduler = s;
            key = k;
            runid = RoboSchedulerProxyFactory.SchedulerExtensions.IsRunning(key);
            if (runid > 0)
            {
                UpdateStatus("Job executing", "good");
            }
            else
            {
                UpdateWithResult();
            }
        }

        protected override void UpdateStatus(string message, string status)
        {
            // When no run is awaited, asks again whether one is active, so a run starting now is
            // recorded and becomes the one UpdateWithResult waits for.
            if (runid == 0)
            {
                runid = RoboSchedulerProxyFactory.SchedulerExtensions.IsRunning(key);
            }
            UpdateStatus(message, status, null);
        }

        /// <summary>
        /// Writes the text and colour on the UI thread. Does nothing once the row has been dropped
        /// or detached from its grid, and swallows any exception while writing.
        /// </summary>
        protected void UpdateStatus(string message, string status, string tooltip)
        {
            if (m_JobRow != null)
            {
                var dgv = m_JobRow.DataGridView;
                if (dgv != null)
                {
                    if (dgv.InvokeRequired)
                    {
                        dgv.Invoke(new Action<string, string, string>((string msg, string stat, string tip) =>
                             {
                                 try
                                 {
                                     // With a tooltip, cell 1 shows the message and both cells
                                     // show the tooltip on hover; without one, the message serves
                                     // as all three.
                                     if (tip != null)
                                     {
                                         m_JobRow.Cells[0].ToolTipText = tip;
                                         m_JobRow.Cells[1].Value = msg;
                                         m_JobRow.Cells[1].ToolTipText = tip;
                                     }
                                     else
                                     {
                                         m_JobRow.Cells[1].Value = m_JobRow.Cells[0].ToolTipText = m_JobRow.Cells[1].ToolTipText = msg;
                                     }
                                     // Colours: "bad" or "err…" is pink, "good" sky blue, "accept"
                                     // or "warn…" yellow, "done" green and "none" white. An empty
                                     // or other status keeps the current colour.
                                     if (stat.Length > 0)
                                     {
                                         if ((stat == "bad") || stat.StartsWith("err"))
                                         {
                                             m_JobRow.Cells[0].Style.BackColor = System.Drawing.Color.LightPink;
                                             m_JobRow.Cells[1].Style.BackColor = System.Drawing.Color.LightPink;
                                         }
                                         else if (stat == "good")
                                         {
                                             m_JobRow.Cells[0].Style.BackColor = System.Drawing.Color.LightSkyBlue;
                                             m_JobRow.Cells[1].Style.BackColor = System.Drawing.Color.LightSkyBlue;
                                         }
                                         else if ((stat == "accept") || stat.StartsWith("warn"))
                                         {
                                             m_JobRow.Cells[0].Style.BackColor = System.Drawing.Color.LightYellow;
                                             m_JobRow.Cells[1].Style.BackColor = System.Drawing.Color.LightYellow;
                                         }
                                         else if (stat == "done")
                                         {
                                             m_JobRow.Cells[0].Style.BackColor = System.Drawing.Color.LightGreen;
                                             m_JobRow.Cells[1].Style.BackColor = System.Drawing.Color.LightGreen;
                                         }
                                         else if (stat == "none")
                                         {
                                             m_JobRow.Cells[0].Style.BackColor = System.Drawing.Color.White;
                                             m_JobRow.Cells[1].Style.BackColor = System.Drawing.Color.White;
                                         }
                                     }

                                     m_JobRow.DataGridView.Update();
                                 }
                                 catch
                                 {
                                     // ignore the exception because the row might be gone
                                 }
                             }), message, status, tooltip);
                    }
                    else
                    {
                        // Same writes as the marshalled branch, for calls that are already on the
                        // UI thread.
                        try
                        {
                            if (tooltip != null)
                            {
                                m_JobRow.Cells[0].ToolTipText = tooltip;
                                m_JobRow.Cells[1].Value = message;
                                m_JobRow.Cells[1].ToolTipText = tooltip;
                            }
                            else
                            {
                                m_JobRow.Cells[1].Value = m_JobRow.Cells[0].ToolTipText = m_JobRow.Cells[1].ToolTipText = message;
                            }
                            if (status.Length > 0)
                            {
                                if ((status == "bad") || status.StartsWith("err"))
                                {
                                    m_JobRow.Cells[0].Style.BackColor = System.Drawing.Color.LightPink;
                                    m_JobRow.Cells[1].Style.BackColor = System.Drawing.Color.LightPink;
                                }
                                else if (status == "good")
                                {
                                    m_JobRow.Cells[0].Style.BackColor = System.Drawing.Color.LightSkyBlue;
                                    m_JobRow.Cells[1].Style.BackColor = System.Drawing.Color.LightSkyBlue;
                                }
                                else if ((status == "accept") || status.StartsWith("warn"))
                                {
                                    m_JobRow.Cells[0].Style.BackColor = System.Drawing.Color.LightYellow;
                                    m_JobRow.Cells[1].Style.BackColor = System.Drawing.Color.LightYellow;
                                }
                                else if (status == "done")
                                {
                                    m_JobRow.Cells[0].Style.BackColor = System.Drawing.Color.LightGreen;
                                    m_JobRow.Cells[1].Style.BackColor = System.Drawing.Color.LightGreen;
                                }
                                else if (status == "none")
                                {
                                    m_JobRow.Cells[0].Style.BackColor = System.Drawing.Color.White;
                                    m_JobRow.Cells[1].Style.BackColor = System.Drawing.Color.White;
                                }
                            }
                            m_JobRow.DataGridView.Update();
                        }
                        catch
                        {
                            // ignore the exception because the row might be gone
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the earliest next fire time over all of the job's triggers, converted with the
        /// current time zone. Returns null when there are no triggers or none will fire again. For
        /// example, triggers due at 09:30 and 10:00 UTC give 09:30.
        /// </summary>
        private DateTime? NextFireTime(JobKey jobKey)
        {
            // MaxValue marks "none found", and the check below relies on it.
            var max = DateTimeOffset.MaxValue;

            IEnumerable<ITrigger> triggers = scheduler.GetTriggersOfJob(jobKey).GetAwaiter().GetResult();
            foreach (ITrigger trigger in triggers)
            {
                var next = trigger.GetNextFireTimeUtc();
                if ((next != null) && (next < max))
                {
                    max = next.Value;
                }
            }

            if (max < DateTimeOffset.MaxValue)
            {
                return System.TimeZone.CurrentTimeZone.ToLocalTime(max.DateTime);
            }

            return null;
        }

        /// <summary>
        /// Reached through IDisposable, as from the grid's removal handler. Dropping the row makes
        /// later status updates, such as one from a late pipe error, skip the grid.
        /// </summary>
        void IDisposable.Dispose()
        {
            Dispose();
            m_JobRow = null;
        }

    }
}
