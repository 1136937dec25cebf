using Common.Logging;
using System;
using System.Data;
using System.Collections.Specialized;
using System.Security.Principal;
using Quartz;
using Quartz.Impl;
using System.Text;
using System.Diagnostics;
using System.Data.Common;


namespace RoboLibrary.Schedule
{
    [DisallowConcurrentExecution]
    public class FrameWorkJob : RoboJob
    {
        protected override string GetArguments(JobDataMap data)
        {
            string run = data.GetString(RoboJob.PropertyRunID);
            // A run id of "-1" cancels the launch. Execute catches the OperationCanceledException
            // and reports result 0 rather than a failed job.
            if (run == "-1")
                throw new OperationCanceledException(); 
                
            // The master script gets the job name as -p1 and the group as -p2. -v passes the
            // scheduler's own process id.
            return string.Format("-v {0} -t stdout -e {1} -s \"FrameWork\\master.s\" -p1 \"{2}\" -p2 \"{3}\"", Process.GetCurrentProcess().Id, run, jobKey.Name, jobKey.Group);
        }

        /// <summary>
        /// Sets the environment variables that pass to the robo frame work.
        /// We set variables that the user must override with a value, or to use the defaults.
        /// To use a variable we don't include it or include it with no value. This means that
        /// as new variables are added to the framework, we don't have to keep a list of seldom
        /// used values here.
        /// </summary>
        /// <param name="env">Variable/value set to fille in.</param>
        /// <param name="sid">security identifier for the user to be used (or null)</param>
        protected override void SetEnvironment(StringDictionary env, SecurityIdentifier sid)
        {
            base.SetEnvironment(env, sid);

            DbCommand dbCommand;
            // The left join pairs the 'Default' row with this group's row. The group's value wins
            // unless it is null, or empty in the case of prune_old_data, so unset group settings
            // fall back to Default. If no 'Default' row exists, no row comes back.
            using (DbDataReader reader = ScheduleStore.Store.ExecQuery("select CASE WHEN g2.prune_old_data <> '' THEN g2.prune_old_data ELSE g1.prune_old_data END as prune_old_data, coalesce(g2.attach_log_files, g1.attach_log_files) as attach_log_files, coalesce(g2.email_to, g1.email_to) as email_to, coalesce(g2.message_body, g1.message_body) as message_body, coalesce(g2.message_subject, g1.message_subject) as message_subject from ROBO311_JOB_GROUPS g1 left outer join ROBO311_JOB_GROUPS g2 on g1.job_group = 'Default' and g2.job_group = @p1 where g1.job_group = 'Default' and(g2.job_group = @p1 or g2.job_group is null);", out dbCommand, jobKey.Group))
            {
                foreach (IDataRecord record in reader)
                {
                    for (int i = 0; i < record.FieldCount; i++)
                    {
                        // Null columns leave the variable unset, so the framework uses its own
                        // default.
                        if (!record.IsDBNull(i))
                        {
                            string value = record.GetValue(i).ToString();
                            env[record.GetName(i)] = value;
                        }
                    }

                    // Only the first row is used. Returning from inside the loop still disposes
                    // the reader through the using block.
                    dbCommand.Connection.Close();
                    return;
                }
            }

            dbCommand.Connection.Close();
            // This is reached only when the query returned no row.
            throw new JobExecutionException("Could not retrieve settings for " + jobKey.ToString());
        }
    }
}
