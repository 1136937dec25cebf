/*
 * Runs a scheduled job by launching an executable from the configured install directory as a child
 * process, optionally under the account set for the job's group. Execute builds the command line
 * through the virtual GetArguments. RunNativeCommand resolves the account, grants it access to
 * this process's window station and desktop, fills the environment through the virtual
 * SetEnvironment and starts the child under a static lock. FrameWorkJob overrides both hooks and
 * gets stdout and stdin redirected to a FrameWorkJobOutputHandler. Interrupt, reached from the
 * cancellation token or the hang watchdog, asks the child to quit and kills it after 15 seconds.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using System.IO;
using System.Data.Common;
using System.ServiceProcess;
using System.Collections.Specialized;
using System.Threading.Tasks;
using Microsoft.Win32;
using Common.Logging;
using Quartz;
using RoboLibrary;
using RoboLibrary.Native;
using RoboLibrary.Security.AccessControl;

namespace RoboLibrary.Schedule
{
    [DisallowConcurrentExecution]
    [PersistJobDataAfterExecution]
    public class RoboJob : IJob
    {
        #region Original Globals

        /// <summary>
        /// Keys into the job data map. The "%1" to "%9" entries become the -p1 to -p9 arguments,
        /// and the "Last..." entries are written back after each successful run.
        /// </summary>
        public const string PropertyScript = "script";
        public const string PropertyRunID = "runid";
        public const string PropertyArg1 = "%1";
        public const string PropertyArg2 = "%2";
        public const string PropertyArg3 = "%3";
        public const string PropertyArg4 = "%4";
        public const string PropertyArg5 = "%5";
        public const string PropertyArg6 = "%6";
        public const string PropertyArg7 = "%7";
        public const string PropertyArg8 = "%8";
        public const string PropertyArg9 = "%9";
        public const string PropertyLastTime = "LastTime";
        public const string PropertyLastResult = "LastResult";
        public const string PropertyLastRunID = "LastRun";
        public const string UIState = "uistate";
        public const string PropertyCredName = "JobCredentials";
        /// <summary>
        /// Parsed with Convert.ToBoolean when present, so the stored text must read true or false.
        /// When absent, the job waits for the child to exit.
        /// </summary>
        public const string PropertyWaitForProcess = "waitForProcess";
        const string StreamTypeStandardOutput = "stdout";
        const string StreamTypeError = "stderr";

        /// <summary>
        /// Shared by every job instance so only one child is started, and its output handler
        /// attached, at a time.
        /// </summary>
        private static object startProcCritSec = new object();
        private static IConfigManager s_registry = new RoboConfigManager<RoboXMLConfig>(ConfigScope.admin);
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern uint RegisterWindowMessage(string strMessage);
        [DllImport("user32", CharSet = CharSet.Auto, SetLastError = true)]
        static extern IntPtr PostMessage(IntPtr hwnd, uint msg, IntPtr wparam, IntPtr lparam); 

        /// <summary>
        /// RegisterWindowMessage gives the same message number to every process that registers this
        /// string, which lets a child that registers it recognise the quit request.
        /// </summary>
        public static uint WM_QUIT_ROBO_SCHEDULER = RegisterWindowMessage("WM_QUIT_ROBO_SCHEDULER");
        static IntPtr HWND_BROADCAST = (IntPtr)0xffff;

        #endregion

        private readonly ILog log;
        protected ILog Log { get { return log; } }
        protected Process m_Process;
        protected bool m_Cancel;
        protected int runid;
        /// <summary>
        /// jobKey and runid are filled in by Execute before GetArguments and RunNativeCommand read
        /// them.
        /// </summary>
        protected JobKey jobKey;
        String fireInstanceID;
        public RoboJob()
        {
            log = LogManager.GetLogger<RoboJob>();
        }

        /// <summary>
        /// Get the command line arguments to start a robo simple job
        /// </summary>
        /// <param name="data"> The merged job data map</param>
        /// <returns>A string containing the command line args</returns>
        protected virtual string GetArguments(JobDataMap data)
        {
            // Example: a map with "%1" = "a", "%3" = "b" and script "x.s" gives args " -p1 a -p3
            // b". The result then ends with -s "x.s"  -p1 a -p3 b; values are appended unquoted.
            String args = "";
            int i;
            Object OP;
            String script;
            for (i = 1; i < 10; i++)
            {
                if (data.TryGetValue("%" + i, out OP))
                {
                    args += " -p" + i + " " + OP;
                }
            }

            script = data.GetString(PropertyScript);
            return string.Format("-v {0} -t \"{1}\" -e {2} -s \"{3}\" {4}", Process.GetCurrentProcess().Id, jobKey,  runid, script, args);
        }

        /// <summary>
        /// Returns FileInfo.FullName for the path; it is used on TEMP before the profile prefix is
        /// replaced.
        /// </summary>
        private string LongFileName(string short_name)
        {
            FileInfo tmp = new FileInfo(short_name);
            return tmp.FullName;
        }
        protected virtual void SetEnvironment(StringDictionary env, SecurityIdentifier sid)
        {
            // With no SID, as when the job runs as the service user, the inherited environment is
            // left as is.
            if (sid != null)
            {
                // The target user's profile folder comes from the ProfileList registry entry for
                // the SID. If that entry is missing, the method returns and TEMP, TMP and
                // USERPROFILE stay as the service's.
                RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\ProfileList\" + sid);
                if (key == null)
                    return;
                string myProfile = (string)key.GetValue("ProfileImagePath");
                string originalProfile = Environment.GetEnvironmentVariable("USERPROFILE");
                string tempDir = Environment.GetEnvironmentVariable("TEMP");
                if (!tempDir.StartsWith(originalProfile, StringComparison.CurrentCultureIgnoreCase))
                    tempDir = LongFileName(tempDir);

                // Example: service profile C:\Users\svc with TEMP C:\Users\svc\AppData\Local\Temp
                // and target profile C:\Users\bob gives TEMP and TMP
                // C:\Users\bob\AppData\Local\Temp.
                tempDir = tempDir.Replace(originalProfile, myProfile);
                log.DebugFormat("srcprofile = {0}, dstprofile = {1}", originalProfile, myProfile);
                log.InfoFormat("Setting TEMP = {0}", tempDir);

                env["USERPROFILE"] = myProfile;
                env["TEMP"] = tempDir;
                env["TMP"] = tempDir;
            }
        }

        public virtual Task Execute(IJobExecutionContext context)
        {
            // Registering Interrupt on the scheduler's cancellation token lets a Quartz interrupt
            // stop the child process.
            context.CancellationToken.Register(Interrupt);
            try
            {
                jobKey = context.JobDetail.Key;
                JobDataMap dataMap = context.MergedJobDataMap;
                string currentDir = Environment.CurrentDirectory;

                string roboCommand = String.Format("{0}{1}", s_registry.InstallDir, "Robo-FTP.exe");
                // runid must be set before GetArguments, which embeds it in the command line.
                runid = Convert.ToInt32(dataMap.GetString(PropertyRunID));
                context.Result = RunNativeCommand(roboCommand, GetArguments(dataMap), currentDir, dataMap);
                // These go to the job's own data map, which PersistJobDataAfterExecution keeps for
                // the next run; they are skipped when the run is cancelled or fails.
                context.JobDetail.JobDataMap.PutAsString(RoboJob.PropertyLastTime, DateTime.Now);
                context.JobDetail.JobDataMap.Put(RoboJob.PropertyLastResult, context.Result.ToString());
                context.JobDetail.JobDataMap.PutAsString(RoboJob.PropertyLastRunID, runid);
                fireInstanceID = context.FireInstanceId;
            }
            catch (JobExecutionException) { throw; }
            catch (OperationCanceledException)
            {
                // A cancelled job, such as a FrameWorkJob whose run id is "-1", ends with result 0
                // and no error.
                context.Result = 0;
            } 
            catch (Exception e)
            {
                Log.Error("Job execution failed", e);
                throw;
            } 
            return Task.CompletedTask;
        }

        private int RunNativeCommand(string command, string parameters, string workingDirectory, JobDataMap data)
        {
            int exitCode = -1;
            try
            {
                Log.InfoFormat("About to run {0} {1}...", command, parameters);
                bool waitForProcess = true;
                if (data.ContainsKey(RoboJob.PropertyWaitForProcess))
                    waitForProcess = Convert.ToBoolean(data.GetString(RoboJob.PropertyWaitForProcess));

                // Only FrameWorkJob gets stdin and stdout redirected; stderr is never redirected.
                bool captureOutput = this is FrameWorkJob ? true : false; 
                ProcessStartInfo startinfo = new ProcessStartInfo(command, parameters);
                startinfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                startinfo.CreateNoWindow = true;
                startinfo.UseShellExecute = false;
                startinfo.ErrorDialog = false;
                startinfo.RedirectStandardError = false;
                startinfo.RedirectStandardOutput = captureOutput;
                startinfo.RedirectStandardInput = captureOutput;
                SecurityIdentifier sid = null;
                // Jobs in the "Default" group, and groups with no user name, run as the service
                // account with sid left null.
                if (jobKey.Group != "Default")
                {
                    Group group = new Group(ScheduleStore.Store, jobKey.Group);
                    string username = group.UserName;
                    if (username != null)
                    {
                        // A null domain means a local account, resolved against this machine's
                        // name.
                        if (group.Domain == null) //local user
                        {
                            sid = new NTAccount(Environment.MachineName, group.UserName).Translate(typeof(SecurityIdentifier)) as SecurityIdentifier;
                            startinfo.Domain = Environment.MachineName;
                            log.DebugFormat("Starting {0} {1} as {2}", command, parameters, username);
                        }
                        else
                        {
                            sid = new NTAccount(group.Domain, group.UserName).Translate(typeof(SecurityIdentifier)) as SecurityIdentifier;
                            startinfo.Domain = group.Domain;
                            log.DebugFormat("Starting {0} {1} as {2}\\{3}", command, parameters, startinfo.Domain, username);
                        }

                        // The child runs under another account on this process's window station
                        // and desktop, so that account's SID is granted full access to both before
                        // the start.
                        using (GenericSafeHandle hSecurityWindowStation = new GenericSafeHandle(NativeMethods.GetProcessWindowStation()))
                        {
                            using (WindowStationSecurity windowStationSecurity = new WindowStationSecurity(NativeMethods.GetProcessWindowStation(), AccessControlSections.Access))
                            {
                                windowStationSecurity.AddAccessRule(new WindowStationAccessRule(sid, WindowStationRights.AllAccess, AccessControlType.Allow));
                                windowStationSecurity.AcceptChanges();
                                using (DesktopSecurity desktopSecurity = new DesktopSecurity(NativeMethods.GetProcessDesktop(), AccessControlSections.Access))
                                {
                                    desktopSecurity.AddAccessRule(new DesktopAccessRule(sid, DesktopRights.AllAccess, AccessControlType.Allow));
                                    desktopSecurity.AcceptChanges();
                                }
                            }
                        }

                        startinfo.UserName = username;
                        startinfo.Password = group.Password;
                        startinfo.LoadUserProfile = true;
                        startinfo.WorkingDirectory = Environment.GetEnvironmentVariable("AllUsersProfile");
                    }
                    else
                    {
                        log.DebugFormat("Starting {0} {1} as service user", command, parameters);
                    }

                }
                else
                {
                    log.DebugFormat("Starting {0} {1} as service user", command, parameters);
                }

                // Runs after the account is chosen, because it rewrites profile paths for that
                // account's SID.
                SetEnvironment(startinfo.EnvironmentVariables, sid);
                FrameWorkJobOutputHandler stdoutHandler = null;
                // Attaching the output handler inside the lock, right after the start, lets its
                // reading begin before another job can start a process.
                lock (startProcCritSec)
                {
                    m_Process = Process.Start(startinfo);
                    if (captureOutput)
                        stdoutHandler = new FrameWorkJobOutputHandler(jobKey, m_Process, Log, runid, this);
                    m_Process.WaitForInputIdle();
                }
                Log.InfoFormat("Launched {0}, process id {1}", jobKey, m_Process.Id);
                // Without waiting, the job reports 0 as soon as the child has launched.
                if (waitForProcess)
                {
                    // Waiting for the handler after the exit lets it finish reading stdout and
                    // dispose its watchdog before the exit code is returned.
                    m_Process.WaitForExit(); 
                    if(stdoutHandler != null)
                        stdoutHandler.WaitForClose();
                    exitCode = m_Process.ExitCode;
                }
                else
                    exitCode = 0; 
            }
            catch (Exception ex)
            {
                // Any failure in launching or waiting is logged and rethrown as a
                // JobExecutionException that does not ask Quartz to refire immediately.
                log.ErrorFormat("Could not run job {0}", ex, jobKey);
                throw new JobExecutionException("Error launching robo command: " + ex.Message, ex, false);
            }

            return exitCode;
        }

        /// <summary>
        /// Called by the IScheduler when a user interrupts the job.
        /// </summary>
        public void Interrupt()
        {
            // Sets m_Cancel and, if the child is still running, broadcasts the quit message with
            // the child's process id as wParam.
            lock (this)
            {
                m_Cancel = true;
                if (m_Process != null)
                {
                    if (!m_Process.HasExited)
                    {
                        m_Process.WaitForInputIdle();
                        IntPtr retval = PostMessage(HWND_BROADCAST, WM_QUIT_ROBO_SCHEDULER, new IntPtr(m_Process.Id), IntPtr.Zero);
                        // PostMessage returns zero on failure, reported here with the last Win32
                        // error.
                        if (retval.ToInt32() == 0)
                        {
                            throw new Exception("Could not send WM_QUIT_ROBO_SCHEDULER message",
                                new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error()));
                        }
                        // The child gets 15000 ms, i.e. 15 seconds, to exit before it is killed.
                        m_Process.WaitForExit(15000);
                        if (!m_Process.HasExited)
                        {
                            m_Process.Kill();
                        }
                    }
                }
            }
        }
    }
}
