/*
 * Wraps a Quartz scheduler as a remoting object that checks the calling Windows identity before
 * forwarding each operation. Checked members find the group or job behind a key or trigger, ask
 * IsAllowed or IsAdmin, then run a delegate on the inner scheduler. List queries drop entries the
 * caller cannot read, while bulk changes are refused whole if any target is denied. The start
 * methods and AddJob also test a licensed job limit against the stored job count. A one-shot
 * timer, fired by the start methods and disposed by Shutdown, re-arms itself after each pass and
 * prunes old run files, run folders and run history per job group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Quartz;
using Quartz.Impl.Matchers;
using Quartz.Simpl;
using System.Security.Principal;
using Common.Logging;
using System.IO;
using System.Text.RegularExpressions;
using RoboLibrary.AccessControl;
using System.Data;
using System.Threading;
using System.Security.Permissions;
using System.Data.Common;
using System.Data.Sql;

namespace RoboLibrary.Schedule
{
    /// <summary>
    /// This class wrappers the RoboScheduler so it can do it's own impersonations and security checking
    /// hence we will need to have our own object model for the security stuff seperate from the DB schema we are using
    /// This has the advantage that admin's can still access the database directly, and users connecting via .net remoting simply won't have those permissions
    /// 
    /// Finally this opens an end point that can be used by other console apps or services to hook into the RoboJobScheduler running in the RoboFtp service
    /// </summary>
    public class RoboSchedulerWrapper: MarshalByRefObject, IRemotableQuartzScheduler, IRoboSchedulerExtensions
    {
        /// <summary>
        /// Timer intervals in milliseconds: 86,400,000 for a day and 3,600,000 for an hour. A
        /// pruning pass starts from a day and drops to an hour only when some group's period is
        /// given in hours.
        /// </summary>
        const int c_daily = 1000 * 60 * 60 * 24;
        const int c_hourly = 1000 * 60 * 60;
        const int c_minutely = 1000 * 60;
        /// <summary>
        /// System configuration path for xml schedule
        /// </summary>
        private string systemconfig;

        private ILog log = LogManager.GetLogger<RoboSchedulerWrapper>();
        /// <summary>
        /// Consulted by IsAllowed and IsAdmin only after the permissions check has denied an
        /// impersonated caller, as a second route to access.
        /// </summary>
        private CachingAdminFinder adminCache = new CachingAdminFinder();
        /// <summary>
        /// Reads the system configuration path for logging, keeping it in systemconfig and
        /// discarding the user path. It also stores the scheduler that every permitted call is
        /// forwarded to.
        /// </summary>
        internal RoboSchedulerWrapper(IRemotableQuartzScheduler sched)
        {
            string user;
            ConfigHelpers.GetConfigPaths(out systemconfig, out user);
            log.InfoFormat("Set system config path to {0}", systemconfig);
            m_sched = sched;
            // Created disarmed with infinite due time and period, so no pruning runs until a start
            // method calls Change. Each pass then re-arms it once, which keeps passes from
            // overlapping.
            pruning_timer = new Timer(pruning_timer_Elapsed, null, Timeout.Infinite, Timeout.Infinite);
        }

        /// <summary>
        /// Shared by three parties: the callback re-arms it, the start methods fire it at once, and
        /// the shutdown methods dispose it and wait for a running pass.
        /// </summary>
        public Timer pruning_timer;

        /// <summary>
        /// Turns a period text such as "12 months" into the UTC cutoff before which data counts as
        /// old, lowering mininterval to an hour when the unit is hours. Trace: "3 days" loses its
        /// trailing "s" and splits into "3" and "day", so n becomes -3 and the result is three days
        /// before now.
        /// </summary>
        private DateTime GetMaxModified(string period, ref int mininterval)
        {
            period = period.Trim();
            // A leading sign is dropped and the count is always negated, so "+3 days" and "-3
            // days" give the same cutoff. An empty or blank text fails at this index, and the
            // exception reaches the caller's catch.
            if (period[0] == '+' || period[0] == '-')
                period = period.Substring(1);
            // Only one trailing "s" is removed, so "hours" and "hour" both reach the switch as
            // "hour".
            if (period.EndsWith("s")) // accept plural units
                period = period.Substring(0, period.Length - 1);
            // Exactly two tokens are required. "12  months" with two spaces splits into three
            // tokens and is rejected, and "12months" is a single token and is rejected too.
            string[] t = period.Split(new char[] { ' ', '\t' });
            if (t.Length != 2)
                throw new InvalidDataException("Unrecongized pruning period " + period);
            // Convert.ToInt32 throws on a count that is not a whole number, and that exception
            // also ends the pruning pass through its outer catch.
            int n = Convert.ToInt32(t[0]) * -1;
            string unit = t[1].ToLower(); // "month", "day" or "hour"
            switch (unit)
            {
                case "month":
                    return DateTime.UtcNow.AddMonths(n);
                case "day":
                    return DateTime.UtcNow.AddDays(n);
                case "hour":
                    // Hourly periods need checking every hour; month and day periods leave the
                    // daily interval in place.
                    mininterval = Math.Min(mininterval, c_hourly);
                    return DateTime.UtcNow.AddHours(n);
            }
            // Reached for any other unit, such as "week" or "year".
            throw new InvalidDataException("Unrecongized pruning period " + period);
        }

        /// <summary>
        /// Scans the inner scheduler's executing contexts for a job with this group and name and
        /// returns its run id. It returns 0 when the job is not running, and lookup errors are
        /// logged and also give 0. With 0, every old file or folder of that job is pruned.
        /// </summary>
        private int GetCurrentRun(string group, string job)
        {
            JobKey jk;
            try
            {
                jk = new JobKey(job, group);
                foreach (IJobExecutionContext context in m_sched.CurrentlyExecutingJobs)
                    if (context.JobDetail.Key.Equals(jk))
                    {
                        // The run id is kept in the merged job data as a string and is parsed
                        // here.
                        return context.MergedJobDataMap.GetIntValueFromString("runid");
                    }
            }
            catch (Exception e)
            {
                log.Error("Could not get current run id while pruning", e);
            }
            return 0;
        }

        /// <summary>
        /// A job's folder is pruned with its own group's period, so it is skipped in the pass of
        /// any other group; the folder of a job that is in no group any more is pruned in every
        /// group's pass.
        /// </summary>
        private bool InOtherGroup(string group, string job)
        {
            return !m_sched.CheckExists(new JobKey(job, group)) && m_sched.GetJobKeys(GroupMatcher<JobKey>.AnyGroup()).Any(k => k.Name == job);
        }

        /// <summary>
        /// Walks each job folder (named after the job) under path and deletes files last written
        /// before maxmod. While the job is running, files whose name starts with the current run id
        /// are kept. Trace with run id 42: "42_out.log" splits to "42", so it stays, while "41.log"
        /// splits to "41" and is deleted if old. Delete failures are logged and the walk goes on.
        /// </summary>
        private void prune_files(string group, string path, DateTime maxmod)
        {
            DirectoryInfo root = new DirectoryInfo(path);
            foreach (DirectoryInfo di in root.EnumerateDirectories())
            {
                // Folders named after a job of a different group are left for that group's own
                // pass, which uses that group's period.
                if (InOtherGroup(group, di.Name))
                    continue;
                FileInfo[] files = di.GetFiles();
                int currentrun = GetCurrentRun(group, di.Name);
                if (currentrun > 0)
                {
                    string currentString = currentrun.ToString();

                    // don't delete current run files, even if out of date
                    foreach (FileInfo fi in files)
                    {
                        // The first token before any '_' or '.' is taken as the run id the file
                        // belongs to.
                        string[] tokens = fi.Name.Split(new char[] { '_', '.' });

                        if (fi.LastWriteTimeUtc < maxmod &&
                             currentString != tokens[0]) // part of run file format
                        {
                            try
                            {
                                fi.Delete();
                            }
                            catch (Exception e)
                            {
                                log.Error("Could not prune " + fi.FullName, e);
                            }
                        }
                    }
                }
                else
                {
                    // With no run executing for this job, age alone decides deletion.
                    foreach (FileInfo fi in files)
                        if (fi.LastWriteTimeUtc < maxmod)
                        {
                            try
                            {
                                fi.Delete();
                            }
                            catch (Exception e)
                            {
                                log.Error("Could not prune " + fi.FullName, e);
                            }
                        }
                }
            }
        }

        /// <summary>
        /// Same walk as prune_files, one level deeper. Inside each job folder, subfolders last
        /// written before maxmod are deleted with all their contents. The exception is the
        /// subfolder whose whole name equals the current run id, such as "42" while run 42 is
        /// executing.
        /// </summary>
        private void prune_directories(string group, string path, DateTime maxmod)
        {
            DirectoryInfo root = new DirectoryInfo(path);
            foreach (DirectoryInfo di in root.EnumerateDirectories())
            {
                if (InOtherGroup(group, di.Name))
                    continue;
                DirectoryInfo[] dirs = di.GetDirectories();
                int currentrun = GetCurrentRun(group, di.Name);

                if (currentrun > 0)
                {
                    string currentString = currentrun.ToString();

                    // don't delete current run files, even if out of date
                    foreach (DirectoryInfo fi in dirs)
                    {
                        // The match is on the full folder name, unlike the first-token match used
                        // for files.
                        if (fi.LastWriteTimeUtc < maxmod &&
                            currentString != fi.Name)
                        {
                            try
                            {
                                fi.Delete(true);
                            }
                            catch (Exception e)
                            {
                                log.Error("Could not prune " + fi.FullName, e);
                            }
                        }
                    }
                }
                else
                {
                    foreach (DirectoryInfo fi in dirs)
                        if (fi.LastWriteTimeUtc < maxmod)
                        {
                            try
                            {
                                fi.Delete(true);
                            }
                            catch (Exception e)
                            {
                                log.Error("Could not prune " + fi.FullName, e);
                            }
                        }
                }
            }
        }

        /// <summary>
        /// Timer callback for one pruning pass. It first builds a map from each job group to its
        /// retention period. Then, for every group, it computes the cutoff, prunes run folders
        /// under the data directory, prunes run files under the log directory, and deletes run rows
        /// that ended before the cutoff. Finally it re-arms the timer.
        /// </summary>
        private void pruning_timer_Elapsed(object state)
        {
            // Skipped entirely after shutdown, and the timer is not re-armed.
            if (m_sched.IsShutdown)
                return;

            // Starts at a day. GetMaxModified lowers it to an hour if any group's period is in
            // hours, so a single hourly group makes every pass hourly.
            int interval = c_daily;
            Dictionary<string, string> groups = new Dictionary<string, string>();
            try
            {
                // The Default group's period applies to any group with no row or a null period.
                // With no value at all, the fallback is "12 months".
                string defpath = ScheduleStore.Store.ExecScalar("select prune_old_data from ROBO311_JOB_GROUPS where job_group = 'Default'") as string;
                if (defpath == null)
                    defpath = "12 months";
                // Every group known to the scheduler gets the default first, so groups without a
                // row are still pruned.
                foreach (string group in m_sched.GetJobGroupNames())
                {
                    groups[group] = defpath;
                }

                DbCommand cmd;
                // Rows from the table then override the default. Groups that appear only in the
                // table, with no scheduled jobs, are added and pruned too.
                using (IDataReader dr = ScheduleStore.Store.ExecQuery("select job_group, prune_old_data from ROBO311_JOB_GROUPS", out cmd))
                {
                    while (dr.Read())
                    {
                        // A null period column falls back to the Default group's period.
                        if (dr.IsDBNull(1))
                            groups[dr.GetString(0)] = defpath;
                        else 
                            groups[dr.GetString(0)] = dr.GetString(1);
                    }
                }

                foreach (var entry in groups)
                {
                    // The data and log roots are read from the registry settings on each group
                    // iteration.
                    string basedatadir = ScheduleStore.Store.Registry.FWDataDir;
                    string basejobdir = ScheduleStore.Store.Registry.FWLogDir;

                    // A bad period text throws here, and the outer catch ends the pass for all
                    // remaining groups; the timer is still re-armed below.
                    DateTime maxmod = GetMaxModified(entry.Value, ref interval);
                    prune_directories(entry.Key, basedatadir, maxmod);
                    prune_files(entry.Key, basejobdir, maxmod);
                    try
                    {
                        // Run history uses the same cutoff and is limited to this group by the
                        // second parameter.
                        ScheduleStore.Store.ExecNonQuery("DELETE from ROBO311_RUN WHERE ended < @p1 AND JOB_GROUP = @p2", maxmod, entry.Key);
                    }
                    catch (Exception e)
                    {
                        log.Error("Could not prune old runs", e);
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure while reading groups or periods ends the pass early and is logged.
                log.Error("Could not prune old data", e);
            }
            // Re-armed as a one-shot at the chosen interval. The period stays infinite, so the
            // next pass starts only after this one finishes.
            if (!m_sched.IsShutdown)
                pruning_timer.Change(interval, Timeout.Infinite);
        }

        #region IRemotableQuartzScheduler wrapper

        /// <summary>
        /// The scheduler every allowed operation is forwarded to. The pruning code reads it
        /// directly, with no permission checks.
        /// </summary>
        private IRemotableQuartzScheduler m_sched;

        /// <summary>
        /// This property and the status properties InStandbyMode, IsShutdown, Version,
        /// RunningSince, NumJobsExecuted, SupportsPersistence and Clustered pass through with no
        /// permission check.
        /// </summary>
        public string SchedulerName
        {
            get
            {
                return m_sched.SchedulerName;
            }
        }

        public string SchedulerInstanceId
        {
            get
            {
                // Needs Read permission with no group, so IsAllowed is asked with a null group.
                return this.IfAllowed(Permission.Read,
                    x => m_sched.SchedulerInstanceId);
            }
        }

        private static string GroupDomain
        {
            get { return ScheduleStore.Store.GroupDomain; }
        }

        public SchedulerContext SchedulerContext
        {
            get
            {
                // The context object is returned to administrators only.
                return this.IfAdmin(x =>
                    m_sched.SchedulerContext);
            }
        }

        public bool InStandbyMode
        {
            get { return m_sched.InStandbyMode; }
        }

        public bool IsShutdown
        {
            get { return m_sched.IsShutdown; }
        }

        public string Version
        {
            get { return m_sched.Version; }
        }

        public Type JobStoreClass
        {
            get
            {
                return this.IfAllowed(Permission.Read,
                    x => m_sched.JobStoreClass);
            }
        }

        public Type ThreadPoolClass
        {
            get
            {
                return this.IfAllowed(Permission.Read,
                    x => m_sched.ThreadPoolClass);
            }
        }

        public int ThreadPoolSize
        {
            get
            {
                return this.IfAllowed(Permission.Read,
                    x => m_sched.ThreadPoolSize);
            }
        }

        /// <summary>
        /// Clearing the whole scheduler is refused for every caller by always throwing.
        /// </summary>
        public void Clear()
        {
            throw new NotImplementedException("Clear is disabled by Robo-FTP wrapper");
        }

        public IReadOnlyCollection<IJobExecutionContext> CurrentlyExecutingJobs
        {
            get
            {
                // Executing jobs are filtered per job, so callers only see contexts of jobs they
                // can read.
                return this.FilterAllowed(Permission.Read,
                    x => x.CurrentlyExecutingJobs,
                    x => x.JobDetail);
            }
        }

        /// <summary>
        /// Starts the scheduler after a license check. If GetMaxNumberCopies succeeds and its limit
        /// is 31, 0, or at least the number of stored non-framework jobs, an administrator may
        /// start the scheduler, and the pruning timer is fired before the inner Start. Otherwise a
        /// nonzero limit gives the too-many-jobs message and 0 gives the invalid-license message.
        /// Trace: a limit of 5 with 6 counted jobs throws the too-many-jobs message.
        /// </summary>
        public void Start()
        {
            uint numjobs;
            if (ProcessUtils.GetMaxNumberCopies(out numjobs))
            {
                // NumJobs needs Read permission, so the count itself can throw for a caller
                // without it before the admin check is reached.
                if (numjobs == 31 || numjobs == 0 || numjobs >= (uint)NumJobs(null))
                {
                    IfAdmin(x =>
                    {
                        // Fired before the inner start, so the first pruning pass runs right away
                        // on a pool thread.
                        pruning_timer.Change(0, Timeout.Infinite); // start the pruning timer now
                        x.Start();
                    });
                    return;
                }
            }

            // Also reached when GetMaxNumberCopies returns false; the out value alone then picks
            // which message is thrown.
            if (numjobs > 0)
            {
                string msg = string.Format("License does not allow having, more then {0} jobs\r\nplease delete the extra jobs so the scheduler can start.", numjobs);
                log.Error(msg);
                throw new InvalidOperationException(msg);
            }
            else
            {
                string msg = "License not valid, Scheduler can't start";
                log.Error(msg);
                throw new InvalidOperationException(msg);
            }
        }

        /// <summary>
        /// Same license check and messages as Start, then hands the delay to the inner scheduler.
        /// Pruning still begins immediately rather than after the delay.
        /// </summary>
        public void StartDelayed(TimeSpan delay)
        {
            uint numjobs;
            if (ProcessUtils.GetMaxNumberCopies(out numjobs))
            {
                if (numjobs == 31 || numjobs == 0 || numjobs >= (uint)NumJobs(null))
                {
                    IfAdmin(x =>
                    {
                        pruning_timer.Change(0, Timeout.Infinite); // start the pruning timer now
                        x.StartDelayed(delay);
                    });
                    return;
                }
            }

            if (numjobs > 0)
            {
                string msg = string.Format("License does not allow having, more then {0} jobs\r\nplease delete the extra jobs so the scheduler can start.", numjobs);
                log.Error(msg);
                throw new InvalidOperationException(msg);
            }
            else
            {
                string msg = "License not valid, Scheduler can't start";
                log.Error(msg);
                throw new InvalidOperationException(msg);
            }
        }

        /// <summary>
        /// Standby leaves the pruning timer running; its callback stops only after shutdown.
        /// </summary>
        public void Standby()
        {
            IfAdmin(x =>
                {
                    x.Standby();
                });
        }

        /// <summary>
        /// Needs an administrator. The timer is disposed first and the inner scheduler shut down,
        /// then the call blocks until any pruning pass in progress has finished.
        /// </summary>
        public void Shutdown()
        {
            IfAdmin(x =>
                {
                    ManualResetEvent mre = new ManualResetEvent(false);
                    // Dispose with a wait handle signals the event once queued callbacks have
                    // completed, and no new passes are started after this point.
                    pruning_timer.Dispose(mre);
                    x.Shutdown();
                    // Waited on after the inner shutdown, so a pass still running sees IsShutdown
                    // as true at its end and does not re-arm the timer.
                    mre.WaitOne();
                });
        }

        /// <summary>
        /// Same ordering as Shutdown(), forwarding the flag that says whether to wait for running
        /// jobs.
        /// </summary>
        public void Shutdown(bool waitForJobsToComplete)
        {
            IfAdmin(x =>
                {
                    ManualResetEvent mre = new ManualResetEvent(false);
                    pruning_timer.Dispose(mre);
                    x.Shutdown(waitForJobsToComplete);
                    mre.WaitOne();
                });
        }

        public DateTimeOffset? RunningSince
        {
            get { return m_sched.RunningSince; }
        }

        public int NumJobsExecuted
        {
            get { return m_sched.NumJobsExecuted; }
        }

        public bool SupportsPersistence
        {
            get { return m_sched.SupportsPersistence; }
        }

        public bool Clustered
        {
            get { return m_sched.Clustered; }
        }

        /// <summary>
        /// Scheduling needs Execute permission on the job being scheduled, checked against the
        /// detail's own group and name.
        /// </summary>
        public DateTimeOffset ScheduleJob(IJobDetail jobDetail, ITrigger trigger)
        {
            return this.IfAllowed(Permission.Execute,
                jobDetail,
                x => x.ScheduleJob(jobDetail, trigger));
        }

        /// <summary>
        /// The trigger alone is checked through the job named in its JobKey, which is looked up in
        /// the inner scheduler.
        /// </summary>
        public DateTimeOffset ScheduleJob(ITrigger trigger)
        {
            return this.IfAllowed(Permission.Execute,
                trigger.JobKey,
                x => x.ScheduleJob(trigger));

        }

        /// <summary>
        /// Counts stored jobs whose type is not FrameWorkJob across all groups, leaving out inkey
        /// so a replaced job is not counted twice. It reads the inner scheduler directly, so jobs
        /// are counted whether or not the caller may read them. The caller still needs Read with no
        /// group to run the count.
        /// </summary>
        private int NumJobs(JobKey inkey)
        {
            return this.IfAllowed(Permission.Read,
                x =>
                {
                    int count = 0;
                    IReadOnlyCollection<string> groups = m_sched.GetJobGroupNames();
                    foreach (var group in groups)
                    {
                        GroupMatcher<JobKey> matcher = GroupMatcher<JobKey>.GroupEquals(group);
                        IReadOnlyCollection<JobKey> jobs = m_sched.GetJobKeys(matcher);
                        foreach (var jk in jobs)
                        {
                            // Framework jobs are outside the license limit, both in this count and
                            // in AddJob.
                            if (m_sched.GetJobDetail(jk).JobType != typeof(FrameWorkJob))
                            {
                                // A null inkey counts everything; otherwise the job with the same
                                // key is skipped.
                                if (inkey == null || jk.CompareTo(inkey) != 0)
                                    ++count;
                            }
                        }
                    }
                    return count;
                });
        }

        /// <summary>
        /// Framework jobs skip the license test. Other jobs need a limit of 31 or 0, or one
        /// strictly above the count of other jobs. Trace with a limit of 5 and five stored jobs: a
        /// new job gives 5 &gt; 5, which is false, so it is refused; replacing one of the five
        /// counts 4, and 5 &gt; 4 allows it. The add itself needs Write on the job's group and
        /// name.
        /// </summary>
        public void AddJob(IJobDetail jobDetail, bool replace)
        {
            uint numjobs;
            // For a job that is not a framework job, GetMaxNumberCopies has already run by the
            // time numjobs is read below, so the messages use its value.
            if (jobDetail.JobType == typeof (FrameWorkJob) || (
                    ProcessUtils.GetMaxNumberCopies(out numjobs) &&
                        (numjobs == 31 || numjobs == 0 || numjobs > (uint) NumJobs(jobDetail.Key))))
            {
                IfAllowed(Permission.Write,
                    jobDetail,
                    x => x.AddJob(jobDetail, replace));
                return;
            }
            // A nonzero limit means the count was exceeded; 0 here means the license check failed.
            if (numjobs > 0)
            {
                string msg = string.Format("License does not allow creating more then {0} jobs", numjobs);
                log.Error(msg);
                throw new InvalidOperationException(msg);
            }
            else
            {
                string msg = "License not valid, Add job denied";
                log.Error(msg);
                throw new InvalidOperationException(msg);
            }
        }

        /// <summary>
        /// Same license rule and messages as the two-argument AddJob, also forwarding the flag for
        /// storing non-durable jobs.
        /// </summary>
        public void AddJob(IJobDetail jobDetail, bool replace, bool storeNonDurableWhileAwaitingScheduling)
        {
            uint numjobs;
            if (jobDetail.JobType == typeof (FrameWorkJob) || (
                    ProcessUtils.GetMaxNumberCopies(out numjobs) &&
                        (numjobs == 31 || numjobs == 0 || numjobs > (uint) NumJobs(jobDetail.Key))))
            {
                IfAllowed(Permission.Write,
                    jobDetail,
                    x => x.AddJob(jobDetail, replace, storeNonDurableWhileAwaitingScheduling));
            }
            else
            {
                if (numjobs > 0)
                {
                    string msg = string.Format("License does not allow creating more then {0} jobs", numjobs);
                    log.Error(msg);
                    throw new InvalidOperationException(msg);
                }
                else
                {
                    string msg = "License not valid, Add job denied";
                    log.Error(msg);
                    throw new InvalidOperationException(msg);
                }
            }
        }

        /// <summary>
        /// Group-level checks pass the group name and no job name to IsAllowed.
        /// </summary>
        public bool IsJobGroupPaused(string groupName)
        {
            return this.IfAllowed(Permission.Read,
                x => x.IsJobGroupPaused(groupName),
                groupName);
        }

        public bool IsTriggerGroupPaused(string groupName)
        {
            return this.IfAllowed(Permission.Read,
                x => x.IsTriggerGroupPaused(groupName),
                groupName);
        }

        public bool DeleteJob(JobKey jobKey)
        {
            return this.IfAllowed(Permission.Delete,
                jobKey,
               x => x.DeleteJob(jobKey));
        }

        public bool UnscheduleJob(TriggerKey triggerKey)
        {
            return this.IfAllowed(Permission.Execute,
                triggerKey,
                x => x.UnscheduleJob(triggerKey));
        }

        public DateTimeOffset? RescheduleJob(TriggerKey triggerKey, ITrigger newTrigger)
        {
            return this.IfAllowed(Permission.Execute,
                triggerKey,
                x => x.RescheduleJob(triggerKey, newTrigger));
        }

        public void TriggerJob(JobKey jobKey, JobDataMap data)
        {
            IfAllowed(Permission.Execute,
                jobKey,
                x => x.TriggerJob(jobKey, data));
        }

        public void TriggerJob(Quartz.Spi.IOperableTrigger trig)
        {
            IfAllowed(Permission.Execute,
                trig.JobKey,
                x => x.TriggerJob(trig));
        }

        public void PauseTrigger(TriggerKey triggerKey)
        {
            IfAllowed(Permission.Execute,
                triggerKey,
                x => x.PauseTrigger(triggerKey));
        }

        /// <summary>
        /// All-or-nothing: every trigger the matcher selects is checked through its job first, and
        /// one denied trigger stops the call with nothing paused. PauseJobs, ResumeTriggers and
        /// ResumeJobs work the same way.
        /// </summary>
        public void PauseTriggers(GroupMatcher<TriggerKey> matcher)
        {
            this.IfAllowed(Permission.Execute,
                x => x.GetTriggerKeys(matcher),
                (x, y) => x.PauseTrigger(y));
        }


        public void PauseJob(JobKey jobKey)
        {
            IfAllowed(Permission.Execute,
                jobKey,
                x => x.PauseJob(jobKey));
        }

        public void PauseJobs(GroupMatcher<JobKey> matcher)
        {
            this.IfAllowed(Permission.Execute,
                x => x.GetJobKeys(matcher),
                (x, y) => x.PauseJob(y));
        }

        public void ResumeTrigger(TriggerKey triggerKey)
        {
            IfAllowed(Permission.Execute,
                triggerKey,
                x => x.ResumeTrigger(triggerKey));
        }

        public void ResumeTriggers(GroupMatcher<TriggerKey> matcher)
        {
            this.IfAllowed(Permission.Execute,
                x => x.GetTriggerKeys(matcher),
                (x, y) => x.ResumeTrigger(y));
        }

        /// <summary>
        /// Group names are filtered by Read permission on each group.
        /// </summary>
        public IReadOnlyCollection<string> GetPausedTriggerGroups()
        {
            return this.FilterAllowed(Permission.Read,
                x => x.GetPausedTriggerGroups());
        }

        public void ResumeJob(JobKey jobKey)
        {
            IfAllowed(Permission.Execute,
                jobKey,
                x => x.ResumeJob(jobKey));
        }

        public void ResumeJobs(GroupMatcher<JobKey> matcher)
        {
            this.IfAllowed(Permission.Execute,
                x => x.GetJobKeys(matcher),
                (x, y) => x.ResumeJob(y));
        }

        public void PauseAll()
        {
            IfAdmin(x =>
                x.PauseAll());
        }

        public void ResumeAll()
        {
            IfAdmin(x =>
                x.ResumeAll());
        }

        /// <summary>
        /// Groups the caller cannot read are left out rather than refused.
        /// </summary>
        public IReadOnlyCollection<string> GetJobGroupNames()
        {
            return this.FilterAllowed(Permission.Read,
                x => x.GetJobGroupNames());
        }

        public IReadOnlyCollection<JobKey> GetJobKeys(GroupMatcher<JobKey> matcher)
        {
            // Each key is checked through its job detail, so one GetJobDetail call is made per
            // key.
            return this.FilterAllowed(Permission.Read,
                x => x.GetJobKeys(matcher),
                x => m_sched.GetJobDetail(x));
        }

        public IReadOnlyCollection<ITrigger> GetTriggersOfJob(JobKey jobKey)
        {
            return this.FilterAllowed(Permission.Read,
                x => x.GetTriggersOfJob(jobKey),
                x => m_sched.GetJobDetail(x.JobKey));
        }

        /// <summary>
        /// Trigger group names go to administrators only, unlike job group names, which are
        /// filtered.
        /// </summary>
        public IReadOnlyCollection<string> GetTriggerGroupNames()
        {
            return this.IfAdmin(x => x.GetTriggerGroupNames());
        }

        public IReadOnlyCollection<TriggerKey> GetTriggerKeys(GroupMatcher<TriggerKey> matcher)
        {
            // Each trigger key costs two lookups, trigger then job, and is kept only if its job is
            // readable.
            return this.FilterAllowed(Permission.Read,
                x => x.GetTriggerKeys(matcher),
                x => m_sched.GetJobDetail(m_sched.GetTrigger(x).JobKey));
        }

        public IJobDetail GetJobDetail(JobKey jobKey)
        {
            return this.IfAllowed(Permission.Read,
                jobKey,
                x => x.GetJobDetail(jobKey));
        }

        public ITrigger GetTrigger(TriggerKey triggerKey)
        {
            return this.IfAllowed(Permission.Read,
                triggerKey,
                x => x.GetTrigger(triggerKey));
        }

        public TriggerState GetTriggerState(TriggerKey triggerKey)
        {
            return this.IfAllowed(Permission.Read,
                triggerKey,
                x => x.GetTriggerState(triggerKey));
        }

        public void AddCalendar(string calName, ICalendar calendar, bool replace, bool updateTriggers)
        {
            IfAdmin(x =>
                x.AddCalendar(calName, calendar, replace, updateTriggers));
        }

        public bool DeleteCalendar(string calName)
        {
            return this.IfAdmin(x =>
                x.DeleteCalendar(calName));
        }

        /// <summary>
        /// Calendars can be read by any caller without a check, while adding and deleting them
        /// needs an administrator.
        /// </summary>
        public ICalendar GetCalendar(string calName)
        {
            return m_sched.GetCalendar(calName);
        }

        public IReadOnlyCollection<string> GetCalendarNames()
        {
            return m_sched.GetCalendarNames();
        }

        public bool Interrupt(JobKey jobKey)
        {
            return this.IfAllowed(Permission.Execute,
                jobKey,
                x => x.Interrupt(jobKey));
        }

        /// <summary>
        /// Interrupting by fire instance id is not tied to a job here, so it is limited to
        /// administrators.
        /// </summary>
        public bool Interrupt(string fireInstanceId)
        {
            return this.IfAdmin(x =>
                x.Interrupt(fireInstanceId));
        }

        public bool CheckExists(JobKey jobKey)
        {
            return this.IfAllowed(Permission.Read,
                jobKey,
                x => x.CheckExists(jobKey));
        }

        public bool CheckExists(TriggerKey triggerKey)
        {
            return this.IfAllowed(Permission.Read,
                triggerKey,
                x => x.CheckExists(triggerKey));
        }

        /// <summary>
        /// Unlike PauseJobs, keys the caller may not delete are dropped without an error, and the
        /// rest are deleted together.
        /// </summary>
        public bool DeleteJobs(IReadOnlyCollection<JobKey> jobKeys)
        {
            var filteredkeys = this.FilterAllowed(Permission.Delete,
                x => jobKeys, // ignored
                x => m_sched.GetJobDetail(x));

            // Called on the inner scheduler with the filtered list, so the result reflects only
            // permitted keys.
            return m_sched.DeleteJobs(filteredkeys);
        }

        /// <summary>
        /// Each job goes through the checked ScheduleJob, so a denied job throws after earlier
        /// entries have already been scheduled.
        /// </summary>
        public void ScheduleJobs(IReadOnlyDictionary<IJobDetail, IReadOnlyCollection<ITrigger>> triggersAndJobs, bool replace)
        {
            foreach (var entry in triggersAndJobs)
                ScheduleJob(entry.Key, entry.Value, replace);
        }

        public void ScheduleJob(IJobDetail jobDetail, IReadOnlyCollection<ITrigger> triggersForJob, bool replace)
        {
            IfAllowed(Permission.Execute,
                jobDetail,
                x => x.ScheduleJob(jobDetail, triggersForJob, replace));
        }

        /// <summary>
        /// Each trigger is kept when the caller has Write on its job; others are dropped silently
        /// before the inner call.
        /// </summary>
        public bool UnscheduleJobs(IReadOnlyCollection<TriggerKey> triggerKeys)
        {
            var filteredkeys = this.FilterAllowed(Permission.Write,
                x => triggerKeys, // ignored
                x => m_sched.GetJobDetail(m_sched.GetTrigger(x).JobKey));

            return m_sched.UnscheduleJobs(filteredkeys);
        }

        #endregion

        #region IRoboSchedulerExtensions wrappers

        /// <summary>
        /// Resolves a script path. A rooted path is returned only if the file exists. Otherwise the
        /// install directory plus namespace plus file name is tried, then the user settings
        /// directory the same way; the first existing file wins, or the result is null. With an
        /// impersonator, both directories come from the registry install directory and that user's
        /// data directory.
        /// </summary>
        private string GetLoadFilePath(Impersonator imp, string strNamespace, string strFilename)
        {
            if (Path.IsPathRooted(strFilename))
            {
                if (File.Exists(strFilename))
                    return strFilename;
                return null;
            }

            string installDir;
            string usersettings;
            if (imp == null)
                ConfigHelpers.GetConfigPaths(out installDir, out usersettings);
            else
                ConfigHelpers.GetConfigPaths(ScheduleStore.Store.Registry.InstallDir, out installDir, out usersettings, imp.UserDataDir);

            string finalpath = installDir;
            if (strNamespace != null && strNamespace.Length > 0)
                finalpath = Path.Combine(finalpath, strNamespace);
            if (strFilename != null && strFilename.Length > 0)
                finalpath = Path.Combine(finalpath, strFilename);
            if (File.Exists(finalpath))
                return finalpath;

            // When the user settings path is null, the second try starts from the already combined
            // first path.
            finalpath = usersettings ?? finalpath;
            if (strNamespace != null && strNamespace.Length > 0)
                finalpath = Path.Combine(finalpath, strNamespace);
            if (strFilename != null && strFilename.Length > 0)
                finalpath = Path.Combine(finalpath, strFilename);
            if (File.Exists(finalpath))
                return finalpath;

            return null;
        }

        /// <summary>
        /// Tells a caller with Write on the group whether a script, looked up under the Scripts
        /// folder, exists and can be opened for reading. The group's stored account is passed to an
        /// Impersonator when a logon is set. Any error gives false, while callers without Write get
        /// an exception instead.
        /// </summary>
        public bool ScriptAccessible(string group, string path)
        {
            if (IsAllowed(Permission.Write, group))
            {
                Group g = new Group(ScheduleStore.Store, group);

                string logon = g.Logon;
                Impersonator imp = null;
                if (logon != null)
                    imp = new Impersonator(g.UserName, g.Domain, g.Password);
                try
                {
                    string newpath = GetLoadFilePath(imp, "Scripts", path);
                    
                    if (newpath != null)
                    {
                        // The file is opened and closed at once only to prove it can be read.
                        // Sharing ReadWrite avoids a failure when another process has it open for
                        // writing.
                        using (FileStream workStream = new FileStream(newpath,
                            FileMode.Open,
                            FileAccess.Read,
                            FileShare.ReadWrite))
                        { }
                        return true;
                    }

                    return false;
                }
                catch
                {
                    return false;
                }
                finally
                {
                    // The impersonator is released on every return path, including the exception
                    // path.
                    if (imp != null)
                        imp.Dispose();
                }
            }
            else
            {
                throw new System.UnauthorizedAccessException("Scheduler permission denied testing script access for group " + group);
            }
        }

        // tests a job name to see if it would be a valid filename
        public static bool IsValidJobName(string path)
        {
            // Checks run in order and each failure returns false at once. Job names also serve as
            // folder names under the data and log roots, as the pruning walk shows.
            if (string.IsNullOrEmpty(path))
                return false;

            //Contains only whitespace. 
            //A name consisting only of whitespace is not a valid Quartz job name.

            if (string.IsNullOrWhiteSpace(path))
                return false;

            //Contains one or more of the following characters: < > : " / \ | ? * .
            //None of those characters are valid Quartz job name characters.

            // NOTE: I've added a few addition characters that could only cause 
            //       problems for url's  

            if (path.IndexOfAny(Path.GetInvalidPathChars()) != -1)
                return false;

            // The invalid file name characters include '/' and '\', so a name can never point into
            // another folder.
            if (path.IndexOfAny(Path.GetInvalidFileNameChars()) != -1)
                return false;

            //Is "." or "..", consists only of . characters, ends with the . character or ends with any whitespace 
            //or space characters (the ideographic space is excluded) or the ending . character respectively. 
            //Only names that end with non-whitespace non-. characters are acceptable names in Quartz jobs.

            string reservedWords = @"(^(PRN|AUX|NUL|CON|COM[1-9]|LPT[1-9]|(\.+)$)(\..*)?$)|(([\x00-\x1f\\?*:\"";" + char.ConvertFromUtf32(0x200B) + char.ConvertFromUtf32(0x200C) + "|/<>])+)|([\\. ]+$)";
            // Rejects reserved device names with or without an extension, control and special
            // characters, the zero-width space and zero-width non-joiner, and names ending in dots
            // or spaces. Trace: "CON.txt" matches the first part, and "report " matches the last.
            if (Regex.IsMatch(path, reservedWords, RegexOptions.CultureInvariant))
                return false;

            // Leading dots are refused, so ".job" fails here.
            var regex = new Regex(@"^\.+");
            if (regex.Match(path).Success)
                return false;

            // A trailing run of dots is refused here as well, so "job..." fails both this check
            // and the one above.
            regex = new Regex(@"\.+$");
            if (regex.Match(path).Success)
                return false;

            return true;
        }

        /// <summary>
        /// Renames a job by rewriting its name and group in the job details table. The caller needs
        /// Delete on the old job and Write on the new group. The new key must be free, the old job
        /// must not be executing, and the new name must pass IsValidJobName.
        /// </summary>
        public void RenameJob(JobKey old, JobKey key)
        {
            IfAllowed(Permission.Delete,
                old,
                x =>
                {
                    if (IsAllowed(Permission.Write, key.Group))
                    {
                        // Uses the store's own scheduler through its async API, blocking with
                        // GetAwaiter().GetResult(), rather than the wrapped one.
                        if (ScheduleStore.Store.Scheduler.CheckExists(key).GetAwaiter().GetResult())
                            throw new ObjectAlreadyExistsException(m_sched.GetJobDetail(key));

                        foreach (IJobExecutionContext context in ScheduleStore.Store.Scheduler.GetCurrentlyExecutingJobs().GetAwaiter().GetResult())
                            if (context.JobDetail.Key.Equals(old))
                                throw new InvalidOperationException("Can't rename running job");

                        if (!IsValidJobName(key.Name))
                            throw new InvalidDataException("Invalid job name - the following characters are illegal: < > : \" / \\ | ? *. Leading and trailing .'s are also not permitted.");

                        // A second running check, against the wrapped scheduler's view, throws a
                        // plain Exception.
                        foreach (IJobExecutionContext context in m_sched.CurrentlyExecutingJobs)
                            if (context.JobDetail.Key.Equals(old))
                                throw new Exception("Job cannot be renamed while executing: " + old.ToString());

                        // The update goes straight to the database, with the old and new keys
                        // bound as parameters.
                        ScheduleStore.Store.ExecNonQuery("UPDATE ROBO311_JOB_DETAILS SET JOB_NAME = @p1, JOB_GROUP = @p2 WHERE JOB_NAME = @p3 AND JOB_GROUP = @p4",
                            key.Name, key.Group, old.Name, old.Group);
                    }
                    else
                    {
                        // The denial names both keys and the caller, in the log and in the
                        // exception.
                        string msg = string.Format("permission denied for rename of {0} to {1} by {2}",
                            old,
                            key,
                            Thread.CurrentPrincipal.Identity.Name);
                        log.Error(msg);
                        throw new System.UnauthorizedAccessException(msg);
                    }
                });

        }

        /// <summary>
        /// Get all the groups that the user making the call is allowed to see
        /// </summary>
        /// <returns></returns>
        public string[] GetGroups()
        {
            // A set is used so a group reported by both the scheduler and the store is listed
            // once.
            var allnames = new HashSet<string>();
            // Goes through the filtered GetJobGroupNames, so only readable scheduler groups are
            // added here.
            foreach (string name in GetJobGroupNames())
                allnames.Add(name);
            // Stored groups are also listed when readable, which covers groups known to the store
            // but not reported by the scheduler.
            foreach (Group g in ScheduleStore.Store.GetItems<Group>(""))
            {
                if (!allnames.Contains(g.JobGroup))
                    if (IsAllowed(Permission.Read, g.JobGroup))
                        allnames.Add(g.JobGroup);
            }
            return allnames.ToArray();
        }

        /// <summary>
        /// Needs Delete on the group; the Group object loaded from the store carries out the
        /// removal.
        /// </summary>
        public void DeleteGroup(string group)
        {
            if (IsAllowed(Permission.Delete, group))
            {
                Group g = new Group(ScheduleStore.Store, group);
                g.DeleteGroup();
            }
            else
                throw new System.UnauthorizedAccessException("Could not delete job group " + group);
        }

        /// <summary>
        /// Constructing a Group for the name against the store is the whole operation; no further
        /// call is made on it.
        /// </summary>
        public void CreateGroup(string group)
        {
            if (IsAllowed(Permission.Delete, group))
            {
                new Group(ScheduleStore.Store, group);
            }
            else
                throw new System.UnauthorizedAccessException("Could not delete job group " + group);
        }

        /// <summary>
        /// Returns null or the account used for the FTP connection
        /// </summary>
        /// <param name="group"></param>
        /// <returns></returns>
        public string GetLogon(string group)
        {
            // Needs Read on the group. Load failures are logged as warnings and rethrown
            // unchanged.
            if (IsAllowed(Permission.Read, group))
            {
                try
                {
                    Group g = new Group(ScheduleStore.Store, group);
                    string logon = g.Logon;
                    if (logon == null)
                        return null;
                    else
                        return g.Logon;
                }
                catch (Exception e)
                {
                    log.Warn("could not load logon for " + group, e);
                    throw;
                }
            }
            else
                throw new System.UnauthorizedAccessException("Could not load job group " + group);
        }
        /// <summary>
        /// Saves, with Grant permission on the group, the account used for the group's jobs. A null
        /// logon clears domain, user and password. Otherwise the text is split on '\', and on '@'
        /// if that gives one part. One part means a user with no domain. Two parts are saved with
        /// the first part in the domain position, where the one-part case passes null. More than
        /// two parts throw. Trace: ".\svc", or "HOST\svc" on machine HOST, saves user svc with no
        /// domain.
        /// </summary>
        public void SetCredentials(string group, string logon, string password)
        {
            if (IsAllowed(Permission.Grant, group))
            {
                Group g = new Group(ScheduleStore.Store, group);
                if (logon == null)
                    g.SaveCredentials(null, null, null);
                else
                {
                    // See if this account is an NT domain account or not.
                    string[] t = logon.Split(new char[] { '\\' });
                    // The '@' form is tried only when no backslash is present.
                    if (t.Length == 1)
                        t = logon.Split(new char[] { '@' });
                    // "a\b\c" yields three parts and reaches the throw below.
                    if (t.Length == 1)
                        g.SaveCredentials(null, t[0], password);
                    else if (t.Length == 2)
                    {
                        // a local machine account is saved without a domain
                        if (t[0] == "." || t[0].ToUpper() == Environment.MachineName.ToUpper())
                            t[0] = null;

                        g.SaveCredentials(t[0], t[1], password);
                    }
                    else
                        throw new InvalidDataException(logon + " is not a valid logon");
                }
            }
        }

        #endregion

        #region RobofFTP-specific methods

        /// <summary>
        /// Return the list of jobs currently running
        /// </summary>
        /// <returns></returns>
        public JobKey[] RunningJobs()
        {
            // Built from the filtered executing contexts, so only readable running jobs are
            // listed.
            List<JobKey> r = new List<JobKey>();
            foreach (IJobExecutionContext jc in this.FilterAllowed(Permission.Read,
                    x => x.CurrentlyExecutingJobs,
                    x => x.JobDetail))
            {
                r.Add(jc.JobDetail.Key);
            }
            return r.ToArray();
        }

        /// <summary>
        /// Check if job is running, if so return runid, otherwise 0
        /// </summary>
        /// <param name="job"></param>
        /// <returns></returns>
        public long IsRunning(JobKey job)
        {
            // Scans the wrapped scheduler's executing contexts for an exact key match; the first
            // match decides the answer.
            KeyMatcher<JobKey> match = KeyMatcher<JobKey>.KeyEquals(job);
            foreach (IJobExecutionContext jc in m_sched.CurrentlyExecutingJobs)
            {
                if (match.IsMatch(jc.JobDetail.Key))
                {
                    // A running job the caller cannot read is reported as 0, the same as not
                    // running. A missing run id string also converts to 0.
                    if (IsAllowed(Permission.Read, jc.JobDetail))
                        return Convert.ToInt64(jc.MergedJobDataMap["runid"] as string);
                    else
                        return 0;
                }
            }
            return 0;
        }

        /// <summary>
        /// Return the run history of a job
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public RunStats[] JobHistory(JobKey key)
        {
            // Needs Read on the job.
            return this.IfAllowed(Permission.Read,
                key,
                x =>
                {
                    List<RunStats> data = new List<RunStats>();

                    DbCommand cmd;
                    // The query text comes from a per-provider lookup. The job name and group are
                    // formatted into it with single quotes doubled, so "it's" becomes "it''s".
                    SQLLookup sql = SQLLookupFactory.Load(ScheduleStore.Store.ProviderName);
                    string strQuery = string.Format(sql.GetFirst(SQLLookupQ.SELECT_JOBHISTORY_FORMAT), key.Name.Replace("'", "''"), key.Group.Replace("'", "''"));
                    using (IDataReader dr = ScheduleStore.Store.ExecQuery(strQuery, out cmd))
                    {
                        while (dr.Read())
                        {
                            RunStats rs = new RunStats();
                            // The stored time is taken as UTC by copying its ticks into a UTC
                            // DateTime, whatever kind the provider returned.
                            rs.started = new DateTime(dr.GetDateTime(0).Ticks, DateTimeKind.Utc);
                            // DateTime.MinValue stands for a run with no end time.
                            if (!dr.IsDBNull(1)) // SQLite returns NULL for ended if job failed 
                                rs.ended = new DateTime(dr.GetDateTime(1).Ticks, DateTimeKind.Utc);
                            else
                                rs.ended = DateTime.MinValue;
                            rs.result = dr.GetInt32(2);

                            data.Add(rs);

                        }
                    }
                    // The connection is closed after the reader is disposed; cmd is set by
                    // ExecQuery.
                    cmd.Connection.Close(); 
                    return data.ToArray();
                });
        }

        /// <summary>
        /// Exports all the data concerning one scheduler to a temporary file
        /// </summary>
        /// <param name="instance"></param>
        /// <param name="tempsdf"></param>
        /// <param name="decrypt"></param>
        /// <returns></returns>
        public JobKey[] ExportScheduleDB(string instance, string tempsdf, bool decrypt)
        {
            // Administrators only. Exporting under the running scheduler's own name is refused.
            return this.IfAdmin(x =>
                {
                    if (instance == ScheduleStore.Store.Scheduler.SchedulerName)
                        throw new InvalidOperationException("Can't create multiple schedulers with the same name");
             
                    return ImportExport.ExportSchedulerToDB(ScheduleStore.Store.Scheduler, ScheduleStore.Store.InstallDir, instance, tempsdf, decrypt);
                });
        }

        /// <summary>
        /// This function imports one schedule into the scheduler; It sets the script path to the right location on the
        /// machine.
        /// </summary>
        /// <param name="instance"></param>
        /// <param name="prefix"></param>
        /// <param name="dbdata"></param>
        /// <returns></returns>
        public JobKey[] ImportScheduleDB(string instance, string prefix, byte[] dbdata)
        {
            // A fixed temp file name is used, so each import overwrites the previous file.
            string path = Path.Combine(Path.GetTempPath(), "SchedulerImport.sdf");
            string prov = "System.Data.SqlServerCe.4.0";
            string source = "Data Source=" + path;

            return this.IfAdmin(x =>
                {
                    // write the data back to the temporary resource
                    using (FileStream fs = new FileStream(path, FileMode.Create))
                        fs.Write(dbdata, 0, dbdata.Length);

                    // The placeholder "|InstallDir|" is passed as the old install directory, so
                    // script paths that carry it are rewritten to this machine's install
                    // directory. The overload checks admin rights again.
                    return ImportScheduleDB("|InstallDir|", instance, prefix, source, prov);
                });
        }

        /// <summary>
        /// Imports the jobs of one scheduler instance from a database and returns their keys. The
        /// live scheduler is put in standby if it was running. Each job is stored with replace set
        /// and its triggers paused, then the groups are imported. The scheduler is started again in
        /// finally, whether or not the import succeeded.
        /// </summary>
        public JobKey[] ImportScheduleDB(string strOldInstallDir, string instance, string prefix, string source, string provider)
        {
            return this.IfAdmin(x =>
                {
                    if (instance == ScheduleStore.Store.Scheduler.SchedulerName)
                    {
                        throw new InvalidOperationException("Can't create multiple schedulers with the same name");
                    }

                    // Remembered so a scheduler that was already in standby stays that way
                    // afterwards.
                    bool restart = !ScheduleStore.Store.Scheduler.InStandbyMode;

                    // make it go into stand-by
                    if (restart)
                        ScheduleStore.Store.Scheduler.Standby().GetAwaiter().GetResult();

                    // A set keeps duplicate keys out of the result.
                    HashSet<JobKey> keys = new HashSet<JobKey>();
                    try
                    {
                        var items = ImportExport.GetDBSchedulerData(instance, prefix, source, provider);
                        // after standby, import each of the jobs in
                        foreach (var entry in items)
                        {
                            IJobDetail detail = entry.Key;
                            ISet<ITrigger> triggers = entry.Value;

                            // fix up install directory for the scripts
                            if (detail.JobDataMap.Contains("script"))
                            {
                                string strScript =
                                    (string)detail.JobDataMap["script"];

                                // Every occurrence of the old install directory in the script path
                                // is replaced; a script with no occurrence is kept as it is.
                                detail.JobDataMap["script"] = strScript.Replace(
                                    strOldInstallDir,
                                    ScheduleStore.Store.InstallDir);
                            }

                            // replace is true, so an existing job with the same key is overwritten
                            // together with its triggers.
                            ScheduleStore.Store.Scheduler.ScheduleJob(detail, triggers.ToList(), true).GetAwaiter().GetResult();

                            // make sure the tiggers are paused, otherwise there might already running jobs 
                            foreach (ITrigger trigger in
                                ScheduleStore.Store.Scheduler.GetTriggersOfJob(detail.Key).GetAwaiter().GetResult())
                            {
                                // Triggers are paused one by one so imported jobs do not fire when
                                // the scheduler restarts; they stay paused until resumed.
                                ScheduleStore.Store.Scheduler.PauseTrigger(trigger.Key).GetAwaiter().GetResult();
                            }

                            keys.Add(detail.Key);
                        }

                        // and the groups
                        ScheduleStore.Store.ImportGroups(provider, source, prefix);

                        return keys.ToArray();
                    }
                    finally
                    {
                        // Start runs even when the import threw, so the exception still propagates
                        // with the scheduler running again.
                        if (restart)
                            ScheduleStore.Store.Scheduler.Start().GetAwaiter().GetResult();
                    }
                });
        }

        #endregion wrappers

        #region Internal helper methods

        /// <summary>
        /// Runs func on the wrapped scheduler for administrators. Others get an
        /// UnauthorizedAccessException after a logged message naming the delegate's method and the
        /// caller.
        /// </summary>
        protected T IfAdmin<T>(Func<IRemotableQuartzScheduler, T> func)
        {
            if (IsAdmin())
                return func(m_sched);

            string msg = string.Format("permission denied for {0} to {1}",
                func.Method.Name,
                Thread.CurrentPrincipal.Identity.Name);
            log.Error(msg);
            throw new System.UnauthorizedAccessException(msg);
        }

        /// <summary>
        /// Action form of IfAdmin, with the same check and message.
        /// </summary>
        protected void IfAdmin(Action<IRemotableQuartzScheduler> action)
        {
            if (IsAdmin())
            {
                action(m_sched);
                return;
            }

            string msg = string.Format("permission denied for {0} to {1}",
                action.Method.Name,
                Thread.CurrentPrincipal.Identity.Name);
            log.Error(msg);
            throw new System.UnauthorizedAccessException(msg);
        }

        protected T IfAllowed<T>(Permission required, TriggerKey trigger, Func<IRemotableQuartzScheduler, T> func)
        {
            // all permissions vs. triggers are done via job permissions, that way
            // everyone who can execute the job can edit the trigger... 
            return IfAllowed(required, m_sched.GetJobDetail(m_sched.GetTrigger(trigger).JobKey), func);
        }

        /// <summary>
        /// Resolves the job through the wrapped scheduler and checks permission on its group and
        /// name.
        /// </summary>
        protected T IfAllowed<T>(Permission required, JobKey job, Func<IRemotableQuartzScheduler, T> func)
        {
            return IfAllowed(required, m_sched.GetJobDetail(job), func);
        }

        /// <summary>
        /// Core job check for functions: IsAllowed on the detail, then either func on the wrapped
        /// scheduler or a logged denial.
        /// </summary>
        protected T IfAllowed<T>(Permission required, IJobDetail job, Func<IRemotableQuartzScheduler, T> func)
        {
            if (IsAllowed(required, job))
                return func(m_sched);

            string msg = string.Format("permission denied for {0} to {1}",
                func.Method.Name,
                Thread.CurrentPrincipal.Identity.Name);
            log.Error(msg);
            throw new System.UnauthorizedAccessException(msg);
        }

        /// <summary>
        /// Trigger keys are mapped to their job with two lookups before the action form is checked.
        /// </summary>
        protected void IfAllowed(Permission required, TriggerKey trigger, Action<IRemotableQuartzScheduler> action)
        {
            IfAllowed(required, m_sched.GetJobDetail(m_sched.GetTrigger(trigger).JobKey), action);
        }

        protected void IfAllowed(Permission required, JobKey job, Action<IRemotableQuartzScheduler> action)
        {
            IfAllowed(required, m_sched.GetJobDetail(job), action);
        }

        /// <summary>
        /// Group-level check; without a group, IsAllowed receives null for both group and name.
        /// </summary>
        protected T IfAllowed<T>(Permission required, Func<IRemotableQuartzScheduler, T> action, string group = null)
        {
            if (IsAllowed(required, group))
                return action(m_sched);

            string msg = string.Format("permission denied for {0} to {1}",
                action.Method.Name,
                Thread.CurrentPrincipal.Identity.Name);
            log.Error(msg);
            throw new System.UnauthorizedAccessException(msg);
        }

        /// <summary>
        /// Action form of the job check; the denial message names the delegate's method.
        /// </summary>
        protected void IfAllowed(Permission required, IJobDetail job, Action<IRemotableQuartzScheduler> action)
        {
            if (IsAllowed(required, job))
            {
                action(m_sched);
                return;
            }

            string msg = string.Format("permission denied for {0} to {1}",
                action.Method.Name,
                Thread.CurrentPrincipal.Identity.Name);
            log.Error(msg);
            throw new System.UnauthorizedAccessException(msg);
        }

        /// <summary>
        /// All-or-nothing bulk action: every selected key is checked first and denied keys are
        /// collected. The action runs on the allowed keys only when none were denied. Trace: if a
        /// matcher selects three jobs and one is denied, the exception lists that one and none of
        /// the three is changed.
        /// </summary>
        protected void IfAllowed<T>(Permission required, Func<IRemotableQuartzScheduler, IEnumerable<T>> selector, Action<IRemotableQuartzScheduler, T> action)
            where T : Quartz.Util.Key<T>
        {
            List<T> allowedJobs = new List<T>();
            List<string> deniedJobs = new List<string>();
            foreach (var job in selector(m_sched))
            {
                // The dynamic cast picks the IsAllowed overload for JobKey or TriggerKey at run
                // time, since T is only known to be a Key<T>.
                if (IsAllowed(required, (dynamic)job))
                    allowedJobs.Add(job);
                else
                    deniedJobs.Add(job.ToString());
            }

            // don't do anything else if we aren't allowed
            if (deniedJobs.Count > 0)
                throw new UnauthorizedAccessException(
                    string.Format("Request denied for {0}, no changes made",
                        string.Join(", ", deniedJobs)));

            // do the requested action
            foreach (var job in allowedJobs)
                action(m_sched, job);
        }

        /// <summary>
        /// Return only the jobs that we can read
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="required"></param>
        /// <param name="selector"></param>
        /// <param name="jobber"></param>
        /// <returns></returns>
        protected IReadOnlyCollection<T> FilterAllowed<T>(Permission required, Func<IRemotableQuartzScheduler, IReadOnlyCollection<T>> selector, Func<T, IJobDetail> jobber)
        {
            // Unlike the bulk action, denied entries are dropped without error. jobber maps each
            // entry to the job whose permission decides it.
            List<T> allowedJobs = new List<T>();
            foreach (var job in selector(m_sched))
            {
                if (IsAllowed(required, jobber(job)))
                    allowedJobs.Add(job);
            }
            return allowedJobs;
        }

        /// <summary>
        /// Each string is checked as a group name.
        /// </summary>
        protected IReadOnlyCollection<string> FilterAllowed(Permission required, Func<IRemotableQuartzScheduler, IReadOnlyCollection<string>> selector)
        {
            List<string> allowedJobs = new List<string>();
            foreach (var job in selector(m_sched))
                if (IsAllowed(required, job))
                    allowedJobs.Add(job);
            return allowedJobs;
        }

        #endregion

        #region Access control queries

        /// <summary>
        /// Decides whether the calling thread's identity holds the permission for a group and an
        /// optional job name. Access is granted outright if the principal is not a Windows
        /// identity, or is the same account the process runs under. Otherwise the check runs while
        /// impersonating the caller, and on denial the admin cache gets a second chance.
        /// </summary>
        public bool IsAllowed(Permission required, string group, string name = null)
        {
            WindowsIdentity self = Thread.CurrentPrincipal.Identity as WindowsIdentity;
            // we don't need to impersonate if we are the requestor
            WindowsIdentity cur = WindowsIdentity.GetCurrent();

            bool allowed;
            // Calls made in-process by the service's own account, or without a Windows identity,
            // bypass every check.
            if (self == null || self.User == cur.User)
            {
                allowed = true;
            }
            else
            {
                // Both construction and the check run under the caller's token; the impersonation
                // ends when the using block exits.
                using (self.Impersonate())
                {
                    PermissionsManager p = new PermissionsManager(group, name);
                    allowed = p.CheckAccess(required);
                }
                // Administrator status from the cache overrides a denial.
                if (!allowed)
                    allowed = adminCache.IsAdministrator(self);
            }
            // Logged at debug level for every decision. self may be null, hence the
            // null-conditional access.
            log.DebugFormat("IsAllowed returning {0} for user {1} and group {2}", allowed, self?.Name, group);
            return allowed;
        }

        private bool IsAllowed(Permission required, IJobDetail job)
        {
            return IsAllowed(required, job.Key.Group, job.Key.Name);
        }

        private bool IsAllowed(Permission required, JobKey key)
        {
            return IsAllowed(required, key.Group, key.Name);
        }

        /// <summary>
        /// A copy of the key is built from name and group before the lookup; the job named by the
        /// trigger decides.
        /// </summary>
        private bool IsAllowed(Permission required, TriggerKey key)
        {
            TriggerKey k = new TriggerKey(key.Name, key.Group);
            return IsAllowed(required, m_sched.GetTrigger(k).JobKey);
        }

        /// <summary>
        /// Same identity rules as IsAllowed, but the check asks for all five permissions with no
        /// group or job, falling back to the admin cache.
        /// </summary>
        public bool IsAdmin()
        {
            WindowsIdentity self = Thread.CurrentPrincipal.Identity as WindowsIdentity;
            // we don't need to impersonate if we are the requestor
            WindowsIdentity cur = System.Security.Principal.WindowsIdentity.GetCurrent();

            bool allowed;
            if (self == null || self.User == cur.User)
            {
                allowed = true;
            }
            else
            {
                using (self.Impersonate())
                {
                    PermissionsManager p = new PermissionsManager(null, null);
                    allowed = p.CheckAccess(Permission.Read | Permission.Write | Permission.Delete | Permission.Execute | Permission.Grant);
                }
                if (!allowed)
                    allowed = adminCache.IsAdministrator(self);
            }

            log.DebugFormat("IsAdmin returning {0} for user {1}", allowed, self?.Name);
            return allowed;
        }
        #endregion

        #region ILifetimeService implementation

        // Keep this MarshalByRef object alive indefinitely.
        [SecurityPermission(SecurityAction.Demand,
            Flags = SecurityPermissionFlag.Infrastructure)]
        public override object InitializeLifetimeService()
        {
            // Returning null gives the remoting object an infinite lease, so it is not collected
            // while the service runs.
            return null;
        }

        #endregion
    }
}
