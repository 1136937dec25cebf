/*
 * Reads the standard output of a framework child process and acts on each status line, while a
 * one-shot watchdog timer restarts the job if it seems hung. RoboJob creates the handler right
 * after starting the process. Lines starting with "values (" become file-tracking rows.
 * "select_other_job " and "run_other_job " requests get a one-line answer written to the child's
 * stdin, and any other line becomes a dashboard row. When PipeExceptionHandler runs, the timer is
 * disposed and the event that WaitForClose blocks on is signalled.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.IO;
using System.Threading;
using Common.Logging;
using Quartz;

namespace RoboLibrary.Schedule
{
    public class FrameWorkJobOutputHandler : PipeProcess
    {
        ILog Log;
        Stream stdin;
        int run;
        JobKey key;
        RoboJob jobInstance;
        ManualResetEvent doneEvent;
        /// <summary>
        /// pipe and m_bRun are assigned before BeginRead so reading starts on this process's
        /// stdout. The timer is armed for 600000 ms, i.e. ten minutes, with an infinite period, so
        /// it fires at most once.
        /// </summary>
        public FrameWorkJobOutputHandler(JobKey jkey, Process proc, ILog log, int runid, RoboJob job) : base(jkey.ToString())
        {
            key = jkey;
            run = runid;
            Log = log;
            pipe = proc.StandardOutput.BaseStream;
            m_bRun = true;
            doneEvent = new ManualResetEvent(false);
            log.Debug("Starting read of stdout");
            stdin = proc.StandardInput.BaseStream;
            BeginRead();
            jobInstance = job;
            m_nNato = 600000;
            m_tNato = new Timer(TimeoutHandler, null, m_nNato, System.Threading.Timeout.Infinite);
            
        }
        /// <summary>
        /// Runs on a timer thread when the watchdog expires. It stops the timer, posts a "bad"
        /// dashboard status and interrupts the job, which can end in killing the child. It then
        /// schedules an immediate trigger named "HangRecovery_" plus the run id in the job's group,
        /// carrying the same run id so the rerun reuses it. Any failure is only logged.
        /// </summary>
        void TimeoutHandler(object state)
        {
            try
            {
                m_tNato.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
                logger.WarnFormat("Restarting apparently hung job {0} run {1}", key, run);
                UpdateStatus("Hang detected, restarting", "bad");
                jobInstance.Interrupt();
                ITrigger trigger = TriggerBuilder.Create()
                    .WithIdentity("HangRecovery_" + run.ToString(), key.Group)
                    .ForJob(key)
                    .StartNow()
                    .WithDescription("Hang detected, restarting")
                    .Build();
                trigger.JobDataMap[RoboJob.PropertyRunID] = Convert.ToString(run);
                ScheduleStore.Store.Scheduler.ScheduleJob(trigger).GetAwaiter().GetResult();
            }
            catch(Exception ex)
            {
                logger.ErrorFormat("Could not restart hung job {0} run {1}", ex, key, run);
            }
        }
        public void WaitForClose()
        {
            doneEvent.WaitOne();
        }
        /// <summary>
        /// Only the first call while still running does the shutdown; later calls find pipe null
        /// and do nothing. Timer.Dispose(WaitHandle) signals doneEvent once any timeout callback in
        /// progress has finished, and without a timer the event is set directly.
        /// </summary>
        protected override void PipeExceptionHandler(Exception ex)
        {
            if (pipe != null && m_bRun)
            {
                Log.Debug("Ending read of stdout", ex);
                pipe = null;
                m_bRun = false;
                m_nNato = 0;
                Timer tmpTimer = m_tNato;
                m_tNato = null;
                if (tmpTimer != null)
                    tmpTimer.Dispose(doneEvent);
                else
                    doneEvent.Set();
            }
        }

        /// <summary>
        /// The appended newline lets the child read the answer as one line. The text is written as
        /// UTF-8 asynchronously, and a failed write is logged, not thrown.
        /// </summary>
        void WriteResponse(String message)
        {
            message += "\n";
            byte[] response = Encoding.UTF8.GetBytes(message);
            stdin.BeginWrite(response, 0, response.Length, delegate(IAsyncResult asyncResult) {
            try
            {
                stdin.EndWrite(asyncResult);
                Log.Debug(message);
            }
            catch (Exception Ex)
            {
                Log.Error("could not write to stdin", Ex);
            }
            }, response);
        }

        /// <summary>
        /// Example: the message "values (7, 'siteA', ..., 'ok'" gets the INSERT column list in
        /// front and ",GetDate())" or ",SYSTIMESTAMP)" behind. The message must therefore supply
        /// every value but the stamp and leave the parenthesis open. Provider names starting with
        /// 'O' get SYSTIMESTAMP, all others GetDate().
        /// </summary>
        protected override void UpdateStatus(string message, string status)
        {
            try
            {
                if (message.StartsWith("values ("))
                {
                    string sql = @"INSERT INTO ROBO311_file_tracking (run, source_site, source_file, source_file_size, source_file_modified, target_file, target_site, step_name, step_details, result, stamp) ";
                    sql += message;
                    if (ScheduleStore.Store.ProviderName[0] == 'O')
                        sql += ",SYSTIMESTAMP)";
                    else
                        sql += ",GetDate())";

                    ScheduleStore.Store.ExecNonQuery(sql);
                }
                else if (message.StartsWith("select_other_job "))
                {
                    try
                    {
                        // The job name is everything after the 17-character prefix
                        // "select_other_job ", looked up in this job's own group; the answer is
                        // "found", "Job not found" or the exception message.
                        JobKey other = new JobKey(message.Substring(17), key.Group);
                        IJobDetail jobDetail = ScheduleStore.Store.Scheduler.GetJobDetail(other).GetAwaiter().GetResult();
                        if (jobDetail == null)
                            WriteResponse("Job not found");
                        else
                            WriteResponse("found");
                    }
                    catch (Exception ex)
                    {
                        WriteResponse(ex.Message);
                    }
                }
                else if (message.StartsWith("run_other_job "))
                {
                    try
                    {
                        JobKey other = new JobKey(message.Substring(14), key.Group);
                        IJobDetail jobDetail = ScheduleStore.Store.Scheduler.GetJobDetail(other).GetAwaiter().GetResult();
                        if (jobDetail != null)
                        {
                            // For a job named "Nightly" in run 42 the id is "Nightly_R42_"
                            // followed by 32 hex digits, so each request gets a distinct trigger.
                            String id = String.Format("{0}_R{1}_{2}", key.Name, run, Guid.NewGuid().ToString("N"));
                            ITrigger trigger = TriggerBuilder.Create()
                                .ForJob(jobDetail)
                                .StartNow()
                                .WithDescription("Runjobed by " + key.Name)
                                .WithIdentity(id, key.Group)
                                .Build();
                            ScheduleStore.Store.Scheduler.ScheduleJob(trigger).GetAwaiter().GetResult();
                            WriteResponse("done");
                        }
                        else
                            WriteResponse("Job not found");
                    }
                    catch (Exception ex)
                    {
                        WriteResponse(ex.Message);
                    }
                }
                else
                {
                    // A negative run id leaves the run column out of the dashboard row.
                    if (run >= 0)
                        ScheduleStore.Store.ExecNonQuery("INSERT into ROBO311_dashboard (service, message, status, run) values ( @p1, @p2, @p3, @p4 );",
                            name, message, status, run);
                    else
                        ScheduleStore.Store.ExecNonQuery("INSERT into ROBO311_dashboard (service, message, status) values ( @p1, @p2, @p3 );",
                            name, message, status);
                }
                Log.Debug(message);
            }
            catch (Exception Ex)
            {
                Log.Error(message, Ex);
            }
        }

    }
}
