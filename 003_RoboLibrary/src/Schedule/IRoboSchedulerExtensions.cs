/*
 * Declares scheduler calls beyond Quartz's own: job groups and their logons, renaming jobs,
 * running jobs and their history, and exporting or importing the schedule database.
 */
using Quartz;

namespace RoboLibrary.Schedule
{
    /// <summary>
    /// The scheduler service's calls beyond Quartz's, reached through the remoting proxy.
    /// </summary>
    public interface IRoboSchedulerExtensions
    {
        bool ScriptAccessible(string group, string path);

        void RenameJob(JobKey old, JobKey key);

        string[] GetGroups();

        void DeleteGroup(string group);

        void CreateGroup(string group);

        string GetLogon(string group);

        void SetCredentials(string group, string logon, string password);

        JobKey[] RunningJobs();

        long IsRunning(JobKey job);

        RunStats[] JobHistory(JobKey key);

        JobKey[] ExportScheduleDB(string instance, string tempsdf, bool decrypt);

        /// <summary>
        /// This overload takes the database as bytes; the next reads it from a source through a
        /// provider, with an old install directory.
        /// </summary>
        JobKey[] ImportScheduleDB(string instance, string prefix, byte[] dbdata);

        JobKey[] ImportScheduleDB(string strOldInstallDir, string instance, string prefix, string source, string provider);
    }
}
