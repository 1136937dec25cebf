/*
 * Holds the SQL Server text for each SQLLookupQ key it stores: schema creation and upgrade
 * scripts, config reads, and the queries behind the job list and run list pages. The private
 * constructor fills a dictionary once, getInstance creates the one shared object on first use, and
 * Get or GetFirst read from it. Keys with several statements hold one statement per array element,
 * in the order they must run. Nothing here opens a connection or runs SQL.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RoboLibrary
{
    /// <summary>
    /// Derives from SQLLookup; SQLLookupFactory returns this type for any provider string that
    /// lacks "Oracle".
    /// </summary>
    public class SQLLookupMS : SQLLookup
    {
        /// <summary>
        /// Null until the first getInstance call builds it; after that every call returns this same
        /// object and its table.
        /// </summary>
        static SQLLookupMS _instance = null;

        /// <summary>
        /// Filled only by the constructor; a key with no entry here makes Get throw, so each key
        /// queried at runtime needs an assignment below.
        /// </summary>
        Dictionary<SQLLookupQ, String[]> table = new Dictionary<SQLLookupQ, String[]>();

        /// <summary>
        /// Private so instances come only from getInstance; each assignment below stores by key, so
        /// a repeated key would keep only its last array.
        /// </summary>
        private SQLLookupMS() {
            // Creates the key/value config table and seeds its dbversion row; the INSERT needs the
            // table first, so callers must run the whole array, not just GetFirst.
            table[SQLLookupQ.CREATE_DBVERS] = new string[] { "CREATE TABLE [config]( [key] NVARCHAR(64) NOT NULL PRIMARY KEY, [value] NTEXT );",
                "INSERT INTO [config] VALUES ('dbversion', '03.11.00');" };
            // Writes the same version value that CREATE_DBVERS inserts, so a new and an upgraded
            // database end with matching dbversion rows; change both strings together.
            table[SQLLookupQ.UPDATE_DBVERS] = new string[] { "UPDATE [config] set [value] = '03.11.00' where [key] = 'dbversion'" };
            // Adds TIME_ZONE_ID to an existing Robo310-prefixed table, not to one of the Robo311
            // tables this class creates.
            table[SQLLookupQ.UPDATE_QUARTZ25TO26] = new string[] { "alter table [Robo310_SIMPROP_TRIGGERS] ADD [TIME_ZONE_ID] NVARCHAR(80)" };
            // Job-store schema in a required order: every CREATE TABLE, then primary keys, then
            // foreign keys, then indexes. SQL Server needs a referenced key to exist, so each
            // foreign key follows the primary key it points at, for example PK_ROBO311_TRIGGERS
            // before the cron, simple and simprop trigger tables reference it. Only those three
            // tables and Robo311_TRIGGERS get foreign keys. Through the cascades, deleting a
            // Robo311_JOB_DETAILS row removes its triggers and their cron, simple and simprop
            // rows.
            table[SQLLookupQ.CREATE_QUARTZ26] = new string[] { 
                @"CREATE TABLE [Robo311_CALENDARS] (
                            [SCHED_NAME] [NVARCHAR] (100)  NOT NULL ,
                            [CALENDAR_NAME] [NVARCHAR] (200)  NOT NULL ,
                            [CALENDAR] [IMAGE] NOT NULL
                        )"
                ,
                @"CREATE TABLE [Robo311_CRON_TRIGGERS] (
                            [SCHED_NAME] [NVARCHAR] (100)  NOT NULL ,
                            [TRIGGER_NAME] [NVARCHAR] (150)  NOT NULL ,
                            [TRIGGER_GROUP] [NVARCHAR] (150)  NOT NULL ,
                            [CRON_EXPRESSION] [NVARCHAR] (120)  NOT NULL ,
                            [TIME_ZONE_ID] [NVARCHAR] (80) 
                        )"
                ,
                @"CREATE TABLE [Robo311_FIRED_TRIGGERS] (
                            [SCHED_NAME] [NVARCHAR] (100)  NOT NULL ,
                            [ENTRY_ID] [NVARCHAR] (95)  NOT NULL ,
                            [TRIGGER_NAME] [NVARCHAR] (150)  NOT NULL ,
                            [TRIGGER_GROUP] [NVARCHAR] (150)  NOT NULL ,
                            [INSTANCE_NAME] [NVARCHAR] (200)  NOT NULL ,
                            [FIRED_TIME] [BIGINT] NOT NULL ,
                            [SCHED_TIME] [BIGINT] NOT NULL ,
                            [PRIORITY] [INTEGER] NOT NULL ,
                            [STATE] [NVARCHAR] (16)  NOT NULL,
                            [JOB_NAME] [NVARCHAR] (150)  NULL ,
                            [JOB_GROUP] [NVARCHAR] (150)  NULL ,
                            [IS_NONCONCURRENT] BIT  NULL ,
                            [REQUESTS_RECOVERY] BIT  NULL
                        )"
                ,
                @"CREATE TABLE [Robo311_PAUSED_TRIGGER_GRPS] (
                          [SCHED_NAME] [NVARCHAR] (100)  NOT NULL ,
                          [TRIGGER_GROUP] [NVARCHAR] (150)  NOT NULL 
                        )"
                ,
                @"CREATE TABLE [Robo311_SCHEDULER_STATE] (
                          [SCHED_NAME] [NVARCHAR] (100)  NOT NULL ,
                          [INSTANCE_NAME] [NVARCHAR] (200)  NOT NULL ,
                          [LAST_CHECKIN_TIME] [BIGINT] NOT NULL ,
                          [CHECKIN_INTERVAL] [BIGINT] NOT NULL
                        )"
                ,
                @"CREATE TABLE [Robo311_LOCKS] (
                          [SCHED_NAME] [NVARCHAR] (100)  NOT NULL ,
                          [LOCK_NAME] [NVARCHAR] (40)  NOT NULL 
                        )"
                ,
                @"CREATE TABLE [Robo311_JOB_DETAILS] (
                          [SCHED_NAME] [NVARCHAR] (100)  NOT NULL ,
                          [JOB_NAME] [NVARCHAR] (150)  NOT NULL ,
                          [JOB_GROUP] [NVARCHAR] (150)  NOT NULL ,
                          [DESCRIPTION] [NVARCHAR] (250) NULL ,
                          [JOB_CLASS_NAME] [NVARCHAR] (250)  NOT NULL ,
                          [IS_DURABLE] BIT  NOT NULL ,
                          [IS_NONCONCURRENT] BIT  NOT NULL ,
                          [IS_UPDATE_DATA] BIT  NOT NULL ,
                          [REQUESTS_RECOVERY] BIT  NOT NULL ,
                          [JOB_DATA] [IMAGE] NULL
                        )"
                ,
                @"CREATE TABLE [Robo311_SIMPLE_TRIGGERS] (
                          [SCHED_NAME] [NVARCHAR] (100)  NOT NULL ,
                          [TRIGGER_NAME] [NVARCHAR] (150)  NOT NULL ,
                          [TRIGGER_GROUP] [NVARCHAR] (150)  NOT NULL ,
                          [REPEAT_COUNT] [INTEGER] NOT NULL ,
                          [REPEAT_INTERVAL] [BIGINT] NOT NULL ,
                          [TIMES_TRIGGERED] [INTEGER] NOT NULL
                        )"
                ,
                @"CREATE TABLE [Robo311_SIMPROP_TRIGGERS] (
                          [SCHED_NAME] [NVARCHAR] (100)  NOT NULL ,
                          [TRIGGER_NAME] [NVARCHAR] (150)  NOT NULL ,
                          [TRIGGER_GROUP] [NVARCHAR] (150)  NOT NULL ,
                          [STR_PROP_1] [NVARCHAR] (512) NULL,
                          [STR_PROP_2] [NVARCHAR] (512) NULL,
                          [STR_PROP_3] [NVARCHAR] (512) NULL,
                          [INT_PROP_1] [INT] NULL,
                          [INT_PROP_2] [INT] NULL,
                          [LONG_PROP_1] [BIGINT] NULL,
                          [LONG_PROP_2] [BIGINT] NULL,
                          [DEC_PROP_1] [NUMERIC] (13,4) NULL,
                          [DEC_PROP_2] [NUMERIC] (13,4) NULL,
                          [BOOL_PROP_1] BIT NULL,
                          [BOOL_PROP_2] BIT NULL,
                          [TIME_ZONE_ID] [NVARCHAR] (80) NULL
                        )"
                ,
                @"CREATE TABLE [Robo311_BLOB_TRIGGERS] (
                          [SCHED_NAME] [NVARCHAR] (100)  NOT NULL ,
                          [TRIGGER_NAME] [NVARCHAR] (150)  NOT NULL ,
                          [TRIGGER_GROUP] [NVARCHAR] (150)  NOT NULL ,
                          [BLOB_DATA] [IMAGE] NULL
                        )"
                ,
                @"CREATE TABLE [Robo311_TRIGGERS] (
                          [SCHED_NAME] [NVARCHAR] (100)  NOT NULL ,
                          [TRIGGER_NAME] [NVARCHAR] (150)  NOT NULL ,
                          [TRIGGER_GROUP] [NVARCHAR] (150)  NOT NULL ,
                          [JOB_NAME] [NVARCHAR] (150)  NOT NULL ,
                          [JOB_GROUP] [NVARCHAR] (150)  NOT NULL ,
                          [DESCRIPTION] [NVARCHAR] (250) NULL ,
                          [NEXT_FIRE_TIME] [BIGINT] NULL ,
                          [PREV_FIRE_TIME] [BIGINT] NULL ,
                          [PRIORITY] [INTEGER] NULL ,
                          [TRIGGER_STATE] [NVARCHAR] (16)  NOT NULL ,
                          [TRIGGER_TYPE] [NVARCHAR] (8)  NOT NULL ,
                          [START_TIME] [BIGINT] NOT NULL ,
                          [END_TIME] [BIGINT] NULL ,
                          [CALENDAR_NAME] [NVARCHAR] (200)  NULL ,
                          [MISFIRE_INSTR] [INTEGER] NULL ,
                          [JOB_DATA] [IMAGE] NULL
                        )"
                ,
                @"ALTER TABLE [Robo311_CALENDARS]  ADD
                        CONSTRAINT [PK_ROBO311_CALENDARS] PRIMARY KEY 
                        (
                          [SCHED_NAME],
                          [CALENDAR_NAME]
                        ) "
                ,
                @"ALTER TABLE [Robo311_CRON_TRIGGERS] ADD
                          CONSTRAINT [PK_ROBO311_CRON_TRIGGERS] PRIMARY KEY 
                          (
                            [SCHED_NAME],
                            [TRIGGER_NAME],
                            [TRIGGER_GROUP]
                          )"
                ,
                @"ALTER TABLE [Robo311_FIRED_TRIGGERS] ADD
                          CONSTRAINT [PK_ROBO311_FIRED_TRIGGERS] PRIMARY KEY 
                          (
                            [SCHED_NAME],
                            [ENTRY_ID]
                          ) "
                ,
                @"ALTER TABLE [Robo311_PAUSED_TRIGGER_GRPS] ADD
                            CONSTRAINT [PK_ROBO311_PAUSED_TRIGGER_GRPS] PRIMARY KEY 
                            (
                            [SCHED_NAME],
                            [TRIGGER_GROUP]
                            )"
                ,
                @"ALTER TABLE [Robo311_SCHEDULER_STATE] ADD
                            CONSTRAINT [PK_ROBO311_SCHEDULER_STATE] PRIMARY KEY 
                            (
                            [SCHED_NAME],
                            [INSTANCE_NAME]
                            )"
                ,
                @"ALTER TABLE [Robo311_LOCKS] ADD
                          CONSTRAINT [PK_ROBO311_LOCKS] PRIMARY KEY 
                          (
                            [SCHED_NAME],
                            [LOCK_NAME]
                          )"
                ,
                @"ALTER TABLE [Robo311_JOB_DETAILS] ADD
                          CONSTRAINT [PK_ROBO311_JOB_DETAILS] PRIMARY KEY 
                          (
                            [SCHED_NAME],
                            [JOB_NAME],
                            [JOB_GROUP]
                          )"
                ,
                @"ALTER TABLE [Robo311_SIMPLE_TRIGGERS] ADD
                          CONSTRAINT [PK_ROBO311_SIMPLE_TRIGGERS] PRIMARY KEY 
                          (
                            [SCHED_NAME],
                            [TRIGGER_NAME],
                            [TRIGGER_GROUP]
                          )"
                ,
                @"ALTER TABLE [Robo311_SIMPROP_TRIGGERS] ADD
                          CONSTRAINT [PK_ROBO311_SIMPROP_TRIGGERS] PRIMARY KEY 
                          (
                            [SCHED_NAME],
                            [TRIGGER_NAME],
                            [TRIGGER_GROUP]
                          )"
                ,
                @"ALTER TABLE [Robo311_TRIGGERS] ADD
                          CONSTRAINT [PK_ROBO311_TRIGGERS] PRIMARY KEY 
                          (
                            [SCHED_NAME],
                            [TRIGGER_NAME],
                            [TRIGGER_GROUP]
                          )"
                ,
                @"ALTER TABLE [Robo311_CRON_TRIGGERS] ADD
                          CONSTRAINT [FK_ROBO311_CRON_TRIGGERS_ROBO311_TRIGGERS] FOREIGN KEY
                          (
                            [SCHED_NAME],
                            [TRIGGER_NAME],
                            [TRIGGER_GROUP]
                          ) REFERENCES [Robo311_TRIGGERS] (
                            [SCHED_NAME],
                            [TRIGGER_NAME],
                            [TRIGGER_GROUP]
                          ) ON DELETE CASCADE ON UPDATE CASCADE"
                ,
                @"ALTER TABLE [Robo311_SIMPLE_TRIGGERS] ADD
                          CONSTRAINT [FK_ROBO311_SIMPLE_TRIGGERS_ROBO311_TRIGGERS] FOREIGN KEY
                          (
                            [SCHED_NAME],
                            [TRIGGER_NAME],
                            [TRIGGER_GROUP]
                          ) REFERENCES [Robo311_TRIGGERS] (
                            [SCHED_NAME],
                            [TRIGGER_NAME],
                            [TRIGGER_GROUP]
                          ) ON DELETE CASCADE ON UPDATE CASCADE"
                ,
                @"ALTER TABLE [Robo311_SIMPROP_TRIGGERS] ADD
                          CONSTRAINT [FK_ROBO311_SIMPROP_TRIGGERS_ROBO311_TRIGGERS] FOREIGN KEY
                          (
	                        [SCHED_NAME],
                            [TRIGGER_NAME],
                            [TRIGGER_GROUP]
                          ) REFERENCES [Robo311_TRIGGERS] (
                            [SCHED_NAME],
                            [TRIGGER_NAME],
                            [TRIGGER_GROUP]
                          ) ON DELETE CASCADE ON UPDATE CASCADE"
                ,
                @"ALTER TABLE [Robo311_TRIGGERS] ADD
                          CONSTRAINT [FK_ROBO311_TRIGGERS_ROBO311_JOB_DETAILS] FOREIGN KEY
                          (
                            [SCHED_NAME],
                            [JOB_NAME],
                            [JOB_GROUP]
                          ) REFERENCES [Robo311_JOB_DETAILS] (
                            [SCHED_NAME],
                            [JOB_NAME],
                            [JOB_GROUP]
                          ) ON DELETE CASCADE ON UPDATE CASCADE"
                ,
                @"CREATE INDEX IDX_ROBO311_T_J ON Robo311_TRIGGERS(SCHED_NAME,JOB_NAME,JOB_GROUP)"
                ,
                @"CREATE INDEX IDX_ROBO311_T_JG ON Robo311_TRIGGERS(SCHED_NAME,JOB_GROUP)"
                ,
                @"CREATE INDEX IDX_ROBO311_T_C ON Robo311_TRIGGERS(SCHED_NAME,CALENDAR_NAME)"
                ,
                @"CREATE INDEX IDX_ROBO311_T_G ON Robo311_TRIGGERS(SCHED_NAME,TRIGGER_GROUP)"
                ,
                @"CREATE INDEX IDX_ROBO311_T_STATE ON Robo311_TRIGGERS(SCHED_NAME,TRIGGER_STATE)"
                ,
                @"CREATE INDEX IDX_ROBO311_T_N_STATE ON Robo311_TRIGGERS(SCHED_NAME,TRIGGER_NAME,TRIGGER_GROUP,TRIGGER_STATE)"
                ,
                @"CREATE INDEX IDX_ROBO311_T_N_G_STATE ON Robo311_TRIGGERS(SCHED_NAME,TRIGGER_GROUP,TRIGGER_STATE)"
                ,
                @"CREATE INDEX IDX_ROBO311_T_NEXT_FIRE_TIME ON Robo311_TRIGGERS(SCHED_NAME,NEXT_FIRE_TIME)"
                ,
                @"CREATE INDEX IDX_ROBO311_T_NFT_ST ON Robo311_TRIGGERS(SCHED_NAME,TRIGGER_STATE,NEXT_FIRE_TIME)"
                ,
                @"CREATE INDEX IDX_ROBO311_T_NFT_MISFIRE ON Robo311_TRIGGERS(SCHED_NAME,MISFIRE_INSTR,NEXT_FIRE_TIME)"
                ,
                @"CREATE INDEX IDX_ROBO311_T_NFT_ST_MISFIRE ON Robo311_TRIGGERS(SCHED_NAME,MISFIRE_INSTR,NEXT_FIRE_TIME,TRIGGER_STATE)"
                ,
                @"CREATE INDEX IDX_ROBO311_T_NFT_ST_MISFIRE_GRP ON Robo311_TRIGGERS(SCHED_NAME,MISFIRE_INSTR,NEXT_FIRE_TIME,TRIGGER_GROUP,TRIGGER_STATE)"
                ,
                @"CREATE INDEX IDX_ROBO311_FT_TRIG_INST_NAME ON Robo311_FIRED_TRIGGERS(SCHED_NAME,INSTANCE_NAME)"
                ,
                @"CREATE INDEX IDX_ROBO311_FT_INST_JOB_REQ_RCVRY ON Robo311_FIRED_TRIGGERS(SCHED_NAME,INSTANCE_NAME,REQUESTS_RECOVERY)"
                ,
                @"CREATE INDEX IDX_ROBO311_FT_J_G ON Robo311_FIRED_TRIGGERS(SCHED_NAME,JOB_NAME,JOB_GROUP)"
                ,
                @"CREATE INDEX IDX_ROBO311_FT_JG ON Robo311_FIRED_TRIGGERS(SCHED_NAME,JOB_GROUP)"
                ,
                @"CREATE INDEX IDX_ROBO311_FT_T_G ON Robo311_FIRED_TRIGGERS(SCHED_NAME,TRIGGER_NAME,TRIGGER_GROUP)"
                ,
                @"CREATE INDEX IDX_ROBO311_FT_TG ON Robo311_FIRED_TRIGGERS(SCHED_NAME,TRIGGER_GROUP)"
            };
            // Builds on the job-store schema, so CREATE_QUARTZ26 must run first:
            // FK_Robo311_run_job references Robo311_JOB_DETAILS. Robo311_RUN is created first, and
            // the constraints come after all tables exist, since dashboard and file tracking both
            // reference RUN.ID. Deleting a job-details row cascades to its runs and then to each
            // run's dashboard and file-tracking rows. The final INSERT seeds a 'Default' group
            // with '-12 months' pruning, empty sender and recipient, log attachment on, and
            // subject and body templates whose %job_name-style markers are stored as plain text.
            table[SQLLookupQ.CREATE_SCHEDULER311] = new string[] { 
                @"CREATE TABLE Robo311_RUN (
	                        [ID] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
	                        [SCHED_NAME] [nvarchar](100) NOT NULL,
	                        [JOB_NAME] [nvarchar](150) NOT NULL,
	                        [JOB_GROUP] [nvarchar](150) NOT NULL,
	                        [TRIGGER_NAME] [nvarchar](150) NOT NULL,
	                        [TRIGGER_GROUP] [nvarchar](150) NOT NULL,
	                        [Tag] [nvarchar](260) NULL,
	                        [due] [datetime] NULL,
	                        [started] [datetime] NULL,
	                        [ended] [datetime] NULL,
	                        [result] [int] NOT NULL default 0,
                            [ProcID] [int] NULL,
                            [stamp] [datetime] NULL);"
                ,
                @"CREATE TABLE Robo311_JOB_GROUPS(
                            job_group NVARCHAR(50) NOT NULL PRIMARY KEY,
                            prune_old_data NVARCHAR(50) NULL,
                            email_from NVARCHAR(50) NULL,
                            email_to NVARCHAR(255) NULL,
                            message_subject NVARCHAR(50) NULL,
                            message_body NVARCHAR(2000) NULL,
                            attach_log_files BIT NULL,
                            pager_to NVARCHAR(255) NULL,
                            pager_body NVARCHAR(2000) NULL,
                            credentials VARBINARY(512) NULL);"
                ,
                @"CREATE TABLE [Robo311_dashboard](
	                        ID INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
	                        run INT NULL,
	                        service NVARCHAR(261) NULL,
	                        message NVARCHAR(4000) NOT NULL,
	                        status NVARCHAR(8) NULL,
	                        stamp DATETIME NOT NULL DEFAULT GetDate());"
                ,
                @"CREATE TABLE [Robo311_file_tracking](
	                        [run] [int] NOT NULL,
	                        [source_site] [nvarchar](260) NULL,
	                        [source_file] [nvarchar](260) NOT NULL,
	                        [source_file_size] [bigint] NULL,
	                        [source_file_modified] [nchar](25) NULL,
	                        [target_file] [nvarchar](260) NULL,
	                        [target_site] [nvarchar](260) NULL,
	                        [step_name] [nvarchar](50) NOT NULL,
	                        [step_details] [nvarchar](300) NULL,
	                        [result] [int] NOT NULL,
	                        [stamp] [datetime] NOT NULL);"
                ,
                "ALTER TABLE [Robo311_file_tracking] ADD CONSTRAINT [DF_file_tracking_stamp]  DEFAULT (getdate()) FOR [stamp];"
                ,
                "ALTER TABLE [Robo311_file_tracking] ADD CONSTRAINT [FK_Robo311_tracking_run] FOREIGN KEY([RUN]) REFERENCES [Robo311_RUN]([ID]) ON DELETE CASCADE ON UPDATE CASCADE;"
                ,
                "ALTER TABLE [Robo311_dashboard] ADD CONSTRAINT FK_Robo311_dashboard_run FOREIGN KEY([run]) REFERENCES Robo311_RUN ([ID]) ON DELETE CASCADE ON UPDATE CASCADE;"
                ,
                "ALTER TABLE [Robo311_RUN] ADD CONSTRAINT [FK_Robo311_run_job] FOREIGN KEY([SCHED_NAME], [JOB_NAME], [JOB_GROUP]) REFERENCES [Robo311_JOB_DETAILS] ([SCHED_NAME], [JOB_NAME], [JOB_GROUP]) ON DELETE CASCADE ON UPDATE CASCADE;"
                ,
                "CREATE NONCLUSTERED INDEX [idx_dashboard_run_status] ON [ROBO311_dashboard] ([run],[status])"
                ,
                @"CREATE INDEX [IDX_ROBO311_file_tracking_run] ON [ROBO311_file_tracking] ([run])"
                ,
                "CREATE INDEX [IDX_ROBO311_RUN_NAME_GROUP] ON [ROBO311_RUN] ([JOB_NAME], [JOB_GROUP], [ID], [started], [ended], [result])"
                ,
                "INSERT INTO [Robo311_JOB_GROUPS] (job_group, prune_old_data, email_from, email_to, message_subject, message_body, attach_log_files) values ('Default', '-12 months', '', '', '%job_name & \" failed at \" & %step_name', '%job_name & \" failed at \" & %step_name & %crlf & %error_string &  %crlf & %job_details', 1);"
            };
            // Each reads one value from the config key/value table by key; CREATE_DBVERS never
            // inserts an origdb row, so that lookup can return no row.
            table[SQLLookupQ.GET_CONFIG_DBVERSION] = new string[] { "SELECT value from config where [key] = 'dbversion'" };
            table[SQLLookupQ.GET_CONFIG_ORIGDB] = new string[] { "SELECT value from config where [key] = 'origdb'" };
            // Removes the origdb row; when no such row exists it deletes nothing and is not an
            // error.
            table[SQLLookupQ.CLEAR_CONFIG_ORIGDB] = new string[] { "DELETE from config where [key] = 'origdb'" };
            // A complete query that returns the server's current date and time as a single value.
            table[SQLLookupQ.SELECT_TIMESTAMP] = new string[] { "SELECT GETDATE()" };
            // Only the function call with no SELECT, for splicing into other SQL, such as a column
            // default or an INSERT value.
            table[SQLLookupQ.TIMESTAMP_FUNCTION] = new string[] { "GetDate()" };
            // Composite format string where {0} is the job name and {1} the job group;
            // string.Format(text, "Backup", "Nightly") yields JOB_NAME = 'Backup' AND JOB_GROUP =
            // 'Nightly'. The scheduler name is fixed in the text. Runs with no start time are
            // skipped, and at most the 100 latest starts come back, newest first.
            table[SQLLookupQ.SELECT_JOBHISTORY_FORMAT] = new string[] { "SELECT TOP 100 started, ended, result FROM Robo311_RUN WHERE SCHED_NAME = 'RoboScheduler0311' AND JOB_NAME = '{0}' AND JOB_GROUP = '{1}' AND started is not null ORDER BY started DESC " };
            // One row per job whose JOB_CLASS_NAME is the FrameWorkJob type, ordered by group then
            // name. run_join picks each job's highest RUN.ID, grouping on name and group only, and
            // dash_join picks that run's latest dashboard row that has a status. A job with no
            // runs shows LastTime 'Never' and status 'Good', since run.result is then null. An
            // unfinished latest run shows 'Running' and takes any dashboard status. A finished run
            // with result 0 is 'Good'; any other result, such as 2, is 'Bad'.
            table[SQLLookupQ.DEFAULT_PAGE_GET_JOBS] = new string[] {
            @"select job.job_name as Name, job.JOB_GROUP as GroupName,
CASE WHEN run.id IS NOT NULL AND run.ended IS NULL THEN 'Running' ELSE '' END as NextTime,
CASE WHEN run.id IS NOT NULL AND run.ended IS NULL THEN 'Running' 
     WHEN run.id IS NOT NULL THEN CAST(run.started as NVARCHAR) ELSE 'Never' END as LastTime,
dash.message as message,
CASE WHEN run.ended IS Null and dash.status Is Not NULL THEN dash.status
     WHEN run.result = 0 THEN 'Good' 
  	 WHEN run.result IS NULL THEN 'Good' 
	 ELSE 'Bad'
END as status
from Robo311_job_details job 
left join (select job_name, job_group, max(id) as id from ROBO311_RUN group by job_name, job_group) run_join on (run_join.JOB_NAME = job.JOB_NAME and run_join.JOB_GROUP = job.JOB_GROUP)
left join ROBO311_RUN run on run.id = run_join.id
left join (select run, max(id) as id from ROBO311_dashboard WHERE status is not null group by run) dash_join on dash_join.run = run.ID
left join ROBO311_dashboard dash on dash.id = dash_join.id
where job.JOB_CLASS_NAME = 'RoboLibrary.Schedule.FrameWorkJob, RoboLibrary' order by job.job_group, job.job_name"
 };
            // Every run of one job, bound through the @p1 (job name) and @p2 (job group)
            // parameters, newest start first, with ID breaking ties. The dm subquery keeps each
            // run's highest-ID dashboard row whatever its status, unlike the job list query.
            // Duration is 'Running' until ended is set, otherwise the DATEDIFF second count plus '
            // seconds': started 10:00:00 and ended 10:01:30 give '90 seconds'.
            table[SQLLookupQ.LISTRUNS_PAGE_GET_RUNS] = new string[] {
@"SELECT r.ID AS [id],
r.started AS [Started], 
CASE 
    WHEN r.ended IS NULL THEN 'Running' 
    ELSE CAST(DATEDIFF(ss , r.[started] , r.ended) AS nvarchar(50)) + ' seconds' 
END AS [Duration], 
dm.message AS [Message], 
r.result as [Result]
FROM ROBO311_RUN AS r 
LEFT OUTER JOIN 
(SELECT d.run, d.message, d.status FROM ROBO311_dashboard AS d INNER JOIN (SELECT run, MAX(ID) AS [id] FROM ROBO311_dashboard GROUP BY run) AS 
    drs ON drs.run = d.run AND drs.id = d.ID) AS dm ON dm.run = r.ID WHERE (r.JOB_NAME = @p1) AND (r.JOB_GROUP = @p2) ORDER BY r.started DESC, r.id DESC"
 };
        }

        /// <summary>
        /// Creates the shared instance on the first call and builds the whole table then; every
        /// later call returns that same object.
        /// </summary>
        public static new SQLLookupMS getInstance() {
            if (_instance == null)
            {
                // The only place the constructor runs, so the table is built once, on first use.
                _instance = new SQLLookupMS();
            }
            return _instance;
        }

        /// <summary>
        /// Returns the array the constructor stored for the key, in execution order, and not a
        /// copy.
        /// </summary>
        public string[] Get(SQLLookupQ key)
        {
            // Checked first so a missing key gets the message below instead of the dictionary's
            // KeyNotFoundException.
            if (table.ContainsKey(key)) {
                return table[key];
            }
            // A plain Exception whose message holds the enum member's name, so the log shows which
            // key lacks an entry in the constructor.
            throw new Exception("Key \"" + key + "\" was not found in SQLLookupMS");
        }

        /// <summary>
        /// Returns only element 0, which suits single-statement keys; for CREATE_DBVERS it gives
        /// just the CREATE TABLE and drops the seeding INSERT.
        /// </summary>
        public string GetFirst(SQLLookupQ key)
        {
            // Unknown keys throw from Get before any indexing happens.
            return Get(key)[0];
        }
    }
}
