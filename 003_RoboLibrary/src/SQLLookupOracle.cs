/*
 * Maps each SQLLookupQ key to the Oracle SQL for it, stored as an array of statements, so one key
 * can stand for a whole schema build or for a single query. The private constructor fills the
 * dictionary once, and getInstance hands out the single shared instance that holds it. Callers
 * read entries through Get, which returns a key's statements in order, or through GetFirst, which
 * returns only the first. A key with no entry throws. Several arrays depend on their statements
 * running in array order, and on tables created by other keys.
 */
using System.Collections.Generic;

namespace RoboLibrary
{
    /// <summary>
    /// A key with no entry here makes Get throw, so every key used against Oracle must be assigned
    /// in the constructor.
    /// </summary>
    public class SQLLookupOracle : SQLLookup
    {
        /// <summary>
        /// Stays null until the first getInstance call creates the instance.
        /// </summary>
        private static SQLLookupOracle _instance;

        /// <summary>
        /// Each array is stored in execution order. Assigning the same key twice through the
        /// indexer replaces the earlier array rather than throwing.
        /// </summary>
        private Dictionary<SQLLookupQ, string[]> table = new Dictionary<SQLLookupQ, string[]>();

        /// <summary>
        /// Private, so getInstance is the only way to obtain the table. All SQL text is fixed here,
        /// and nothing in this class changes it afterwards.
        /// </summary>
        private SQLLookupOracle()
        {
            // Two statements: the first creates the key/value config table and the second seeds
            // its dbversion row with '03.11.00'. The INSERT fails unless the CREATE runs first,
            // and running the pair a second time fails on the existing table.
            table[SQLLookupQ.CREATE_DBVERS] = new string[] { @"CREATE TABLE config( key VARCHAR2(64) NOT NULL PRIMARY KEY, value LONG )",
                                                             @"INSERT INTO config VALUES ('dbversion', '03.11.00')" };
            // Writes the same '03.11.00' that CREATE_DBVERS seeds, for databases whose config
            // table already exists. It affects zero rows when no dbversion row is present.
            table[SQLLookupQ.UPDATE_DBVERS] = new string[] { @"UPDATE config set value = '03.11.00' where key = 'dbversion'" };
            // Adds TIME_ZONE_ID to the Robo310_ simprop trigger table, the same column that
            // Robo311_simprop_triggers in CREATE_QUARTZ26 is created with.
            table[SQLLookupQ.UPDATE_QUARTZ25TO26] = new string[] { @"alter table Robo310_SIMPROP_TRIGGERS add TIME_ZONE_ID VARCHAR2(80)" };
            // Builds the job store, and order matters. job_details comes first because triggers
            // has a foreign key to it. triggers comes before the simple, cron, simprop and blob
            // trigger tables, which each reference it by (SCHED_NAME, TRIGGER_NAME,
            // TRIGGER_GROUP). Calendars, paused groups, fired triggers, scheduler state and locks
            // carry no foreign keys. The indexes come last because each one needs its table. Every
            // primary key and index leads with SCHED_NAME, so rows are separated per scheduler
            // name.
            table[SQLLookupQ.CREATE_QUARTZ26] = new string[] {@"CREATE TABLE Robo311_job_details
                              (
                                SCHED_NAME VARCHAR2(120) NOT NULL,
                                JOB_NAME  VARCHAR2(200) NOT NULL,
                                JOB_GROUP VARCHAR2(200) NOT NULL,
                                DESCRIPTION VARCHAR2(250) NULL,
                                JOB_CLASS_NAME   VARCHAR2(250) NOT NULL, 
                                IS_DURABLE VARCHAR2(1) NOT NULL,
                                IS_NONCONCURRENT VARCHAR2(1) NOT NULL,
                                IS_UPDATE_DATA VARCHAR2(1) NOT NULL,
                                REQUESTS_RECOVERY VARCHAR2(1) NOT NULL,
                                JOB_DATA BLOB NULL,
                                CONSTRAINT Robo311_JOB_DETAILS_PK PRIMARY KEY (SCHED_NAME,JOB_NAME,JOB_GROUP)
                            )",
                @"CREATE TABLE Robo311_triggers
                              (
                                SCHED_NAME VARCHAR2(120) NOT NULL,
                                TRIGGER_NAME VARCHAR2(200) NOT NULL,
                                TRIGGER_GROUP VARCHAR2(200) NOT NULL,
                                JOB_NAME  VARCHAR2(200) NOT NULL, 
                                JOB_GROUP VARCHAR2(200) NOT NULL,
                                DESCRIPTION VARCHAR2(250) NULL,
                                NEXT_FIRE_TIME NUMBER(19) NULL,
                                PREV_FIRE_TIME NUMBER(19) NULL,
                                PRIORITY NUMBER(13) NULL,
                                TRIGGER_STATE VARCHAR2(16) NOT NULL,
                                TRIGGER_TYPE VARCHAR2(8) NOT NULL,
                                START_TIME NUMBER(19) NOT NULL,
                                END_TIME NUMBER(19) NULL,
                                CALENDAR_NAME VARCHAR2(200) NULL,
                                MISFIRE_INSTR NUMBER(2) NULL,
                                JOB_DATA BLOB NULL,
                                CONSTRAINT Robo311_TRIGGERS_PK PRIMARY KEY (SCHED_NAME,TRIGGER_NAME,TRIGGER_GROUP),
                                CONSTRAINT Robo311_TRIGGER_TO_JOBS_FK FOREIGN KEY (SCHED_NAME,JOB_NAME,JOB_GROUP) 
                                  REFERENCES Robo311_JOB_DETAILS(SCHED_NAME,JOB_NAME,JOB_GROUP) 
                            )",
                @"CREATE TABLE Robo311_simple_triggers
                              (
                                SCHED_NAME VARCHAR2(120) NOT NULL,
                                TRIGGER_NAME VARCHAR2(200) NOT NULL,
                                TRIGGER_GROUP VARCHAR2(200) NOT NULL,
                                REPEAT_COUNT NUMBER(7) NOT NULL,
                                REPEAT_INTERVAL NUMBER(12) NOT NULL,
                                TIMES_TRIGGERED NUMBER(10) NOT NULL,
                                CONSTRAINT Robo311_SIMPLE_TRIG_PK PRIMARY KEY (SCHED_NAME,TRIGGER_NAME,TRIGGER_GROUP),
                                CONSTRAINT Robo311_SIMPLE_TRIG_TO_TRIG_FK FOREIGN KEY (SCHED_NAME,TRIGGER_NAME,TRIGGER_GROUP) 
	                            REFERENCES Robo311_TRIGGERS(SCHED_NAME,TRIGGER_NAME,TRIGGER_GROUP)
                            )",
                @"CREATE TABLE Robo311_cron_triggers
                              (
                                SCHED_NAME VARCHAR2(120) NOT NULL,
                                TRIGGER_NAME VARCHAR2(200) NOT NULL,
                                TRIGGER_GROUP VARCHAR2(200) NOT NULL,
                                CRON_EXPRESSION VARCHAR2(120) NOT NULL,
                                TIME_ZONE_ID VARCHAR2(80),
                                CONSTRAINT Robo311_CRON_TRIG_PK PRIMARY KEY (SCHED_NAME,TRIGGER_NAME,TRIGGER_GROUP),
                                CONSTRAINT Robo311_CRON_TRIG_TO_TRIG_FK FOREIGN KEY (SCHED_NAME,TRIGGER_NAME,TRIGGER_GROUP) 
                                  REFERENCES Robo311_TRIGGERS(SCHED_NAME,TRIGGER_NAME,TRIGGER_GROUP)
                            )",
                @"CREATE TABLE Robo311_simprop_triggers
                              (          
                                SCHED_NAME VARCHAR2(120) NOT NULL,
                                TRIGGER_NAME VARCHAR2(200) NOT NULL,
                                TRIGGER_GROUP VARCHAR2(200) NOT NULL,
                                STR_PROP_1 VARCHAR2(512) NULL,
                                STR_PROP_2 VARCHAR2(512) NULL,
                                STR_PROP_3 VARCHAR2(512) NULL,
                                INT_PROP_1 NUMBER(10) NULL,
                                INT_PROP_2 NUMBER(10) NULL,
                                LONG_PROP_1 NUMBER(13) NULL,
                                LONG_PROP_2 NUMBER(13) NULL,
                                DEC_PROP_1 NUMERIC(13,4) NULL,
                                DEC_PROP_2 NUMERIC(13,4) NULL,
                                BOOL_PROP_1 VARCHAR2(1) NULL,
                                BOOL_PROP_2 VARCHAR2(1) NULL,
                                TIME_ZONE_ID VARCHAR2(80) NULL,
                                CONSTRAINT Robo311_SIMPROP_TRIG_PK PRIMARY KEY (SCHED_NAME,TRIGGER_NAME,TRIGGER_GROUP),
                                CONSTRAINT Robo311_SIMPROP_TRIG_TO_TRIG_FK FOREIGN KEY (SCHED_NAME,TRIGGER_NAME,TRIGGER_GROUP) 
                                  REFERENCES Robo311_TRIGGERS(SCHED_NAME,TRIGGER_NAME,TRIGGER_GROUP)
                            )",
                @"CREATE TABLE Robo311_blob_triggers
                              (
                                SCHED_NAME VARCHAR2(120) NOT NULL,
                                TRIGGER_NAME VARCHAR2(200) NOT NULL,
                                TRIGGER_GROUP VARCHAR2(200) NOT NULL,
                                BLOB_DATA BLOB NULL,
                                CONSTRAINT Robo311_BLOB_TRIG_PK PRIMARY KEY (SCHED_NAME,TRIGGER_NAME,TRIGGER_GROUP),
                                CONSTRAINT Robo311_BLOB_TRIG_TO_TRIG_FK FOREIGN KEY (SCHED_NAME,TRIGGER_NAME,TRIGGER_GROUP) 
                                    REFERENCES Robo311_TRIGGERS(SCHED_NAME,TRIGGER_NAME,TRIGGER_GROUP)
                            )",
                @"CREATE TABLE Robo311_calendars
                              (
                                SCHED_NAME VARCHAR2(120) NOT NULL,
                                CALENDAR_NAME  VARCHAR2(200) NOT NULL, 
                                CALENDAR BLOB NOT NULL,
                                CONSTRAINT Robo311_CALENDARS_PK PRIMARY KEY (SCHED_NAME,CALENDAR_NAME)
                            )",
                @"CREATE TABLE Robo311_paused_trigger_grps
                              (
                                SCHED_NAME VARCHAR2(120) NOT NULL,
                                TRIGGER_GROUP  VARCHAR2(200) NOT NULL, 
                                CONSTRAINT Robo311_PAUSED_TRIG_GRPS_PK PRIMARY KEY (SCHED_NAME,TRIGGER_GROUP)
                            )",
                @"CREATE TABLE Robo311_fired_triggers 
                              (
                                SCHED_NAME VARCHAR2(120) NOT NULL,
                                ENTRY_ID VARCHAR2(140) NOT NULL,
                                TRIGGER_NAME VARCHAR2(200) NOT NULL,
                                TRIGGER_GROUP VARCHAR2(200) NOT NULL,
                                INSTANCE_NAME VARCHAR2(200) NOT NULL,
                                FIRED_TIME NUMBER(19) NOT NULL,
                                SCHED_TIME NUMBER(19) NOT NULL,
	                            PRIORITY NUMBER(13) NOT NULL,
                                STATE VARCHAR2(16) NOT NULL,
                                JOB_NAME VARCHAR2(200) NULL,
                                JOB_GROUP VARCHAR2(200) NULL,
                                IS_NONCONCURRENT VARCHAR2(1) NULL,
                                REQUESTS_RECOVERY VARCHAR2(1) NULL,
                                CONSTRAINT Robo311_FIRED_TRIGGER_PK PRIMARY KEY (SCHED_NAME,ENTRY_ID)
                            )",
                @"CREATE TABLE Robo311_scheduler_state 
                              (
                                SCHED_NAME VARCHAR2(120) NOT NULL,
                                INSTANCE_NAME VARCHAR2(200) NOT NULL,
                                LAST_CHECKIN_TIME NUMBER(19) NOT NULL,
                                CHECKIN_INTERVAL NUMBER(13) NOT NULL,
                                CONSTRAINT Robo311_SCHEDULER_STATE_PK PRIMARY KEY (SCHED_NAME,INSTANCE_NAME)
                            )",
                @"CREATE TABLE Robo311_locks
                              (
                                SCHED_NAME VARCHAR2(120) NOT NULL,
                                LOCK_NAME  VARCHAR2(40) NOT NULL, 
                                CONSTRAINT Robo311_LOCKS_PK PRIMARY KEY (SCHED_NAME,LOCK_NAME)
                            )",
                "create index idx_ROBO311_j_req_recovery on Robo311_job_details(SCHED_NAME,REQUESTS_RECOVERY)",
                "create index idx_ROBO311_j_grp on Robo311_job_details(SCHED_NAME,JOB_GROUP)",
                "create index idx_ROBO311_t_j on Robo311_triggers(SCHED_NAME,JOB_NAME,JOB_GROUP)",
                "create index idx_ROBO311_t_jg on Robo311_triggers(SCHED_NAME,JOB_GROUP)",
                "create index idx_ROBO311_t_c on Robo311_triggers(SCHED_NAME,CALENDAR_NAME)",
                "create index idx_ROBO311_t_g on Robo311_triggers(SCHED_NAME,TRIGGER_GROUP)",
                "create index idx_ROBO311_t_state on Robo311_triggers(SCHED_NAME,TRIGGER_STATE)",
                "create index idx_ROBO311_t_n_state on Robo311_triggers(SCHED_NAME,TRIGGER_NAME,TRIGGER_GROUP,TRIGGER_STATE)",
                "create index idx_ROBO311_t_n_g_state on Robo311_triggers(SCHED_NAME,TRIGGER_GROUP,TRIGGER_STATE)",
                "create index idx_ROBO311_t_next_fire_time on Robo311_triggers(SCHED_NAME,NEXT_FIRE_TIME)",
                "create index idx_ROBO311_t_nft_st on Robo311_triggers(SCHED_NAME,TRIGGER_STATE,NEXT_FIRE_TIME)",
                "create index idx_ROBO311_t_nft_misfire on Robo311_triggers(SCHED_NAME,MISFIRE_INSTR,NEXT_FIRE_TIME)",
                "create index idx_ROBO311_t_nft_st_misfire on Robo311_triggers(SCHED_NAME,MISFIRE_INSTR,NEXT_FIRE_TIME,TRIGGER_STATE)",
                "create index idx_ROBO311_t_nft_st_misfire_grp on Robo311_triggers(SCHED_NAME,MISFIRE_INSTR,NEXT_FIRE_TIME,TRIGGER_GROUP,TRIGGER_STATE)",
                "create index idx_ROBO311_ft_trig_inst_name on Robo311_fired_triggers(SCHED_NAME,INSTANCE_NAME)",
                "create index idx_ROBO311_ft_inst_job_req_rcvry on Robo311_fired_triggers(SCHED_NAME,INSTANCE_NAME,REQUESTS_RECOVERY)",
                "create index idx_ROBO311_ft_j_g on Robo311_fired_triggers(SCHED_NAME,JOB_NAME,JOB_GROUP)",
                "create index idx_ROBO311_ft_jg on Robo311_fired_triggers(SCHED_NAME,JOB_GROUP)",
                "create index idx_ROBO311_ft_t_g on Robo311_fired_triggers(SCHED_NAME,TRIGGER_NAME,TRIGGER_GROUP)",
                "create index idx_ROBO311_ft_tg on Robo311_fired_triggers(SCHED_NAME,TRIGGER_GROUP)"
            };
            // These tables need CREATE_QUARTZ26 to have run first, because FK_Robo311_run_job
            // references Robo311_JOB_DETAILS. The four tables are created before the ALTERs that
            // link them. Deletes cascade: removing a job detail removes its runs, and removing a
            // run removes its dashboard and file_tracking rows. The final INSERT seeds a 'Default'
            // group with prune_old_data '-12 months' and attach_log_files 1. In the verbatim
            // string each doubled quote yields one double quote, so the stored subject reads
            // %job_name & " failed at " & %step_name.
            table[SQLLookupQ.CREATE_SCHEDULER311] = new string[] { @"CREATE TABLE Robo311_RUN (
                            ID NUMBER(10) GENERATED ALWAYS AS IDENTITY PRIMARY KEY,
                            SCHED_NAME VARCHAR2(100) NOT NULL,
                            JOB_NAME VARCHAR2(150) NOT NULL,
                            JOB_GROUP VARCHAR2(150) NOT NULL,
                            TRIGGER_NAME VARCHAR2(150) NOT NULL,
                            TRIGGER_GROUP VARCHAR2(150) NOT NULL,
                            Tag VARCHAR2(260) NULL,
                            due TIMESTAMP(3) NULL,
                            started TIMESTAMP(3) NULL,
                            ended TIMESTAMP(3) NULL,
                            result NUMBER(10) DEFAULT 0 NOT NULL,
                            ProcID NUMBER(10) NULL,
                            stamp TIMESTAMP(3) NULL)",
                                                                @"CREATE TABLE Robo311_JOB_GROUPS (
                            job_group VARCHAR2(50) NOT NULL PRIMARY KEY,
                            prune_old_data VARCHAR2(50) NULL,
                            email_from VARCHAR2(50) NULL,
                            email_to VARCHAR2(255) NULL,
                            message_subject VARCHAR2(255) NULL,
                            message_body VARCHAR2(2000) NULL,
                            attach_log_files NUMBER(3) NULL,
                            pager_to VARCHAR2(255) NULL,
                            pager_body VARCHAR2(2000) NULL,
                            credentials RAW(512) NULL)",
                                                                @"CREATE TABLE Robo311_dashboard (
                            ID NUMBER(10) GENERATED ALWAYS AS IDENTITY PRIMARY KEY,
                            run NUMBER(10) NULL,
                            service VARCHAR2(261) NULL,
                            message VARCHAR2(4000) NOT NULL,
                            status VARCHAR2(8) NULL,
                            stamp TIMESTAMP(3) DEFAULT SYSTIMESTAMP NOT NULL)",
                                                                @"CREATE TABLE Robo311_file_tracking (
                            run NUMBER(10) NOT NULL,
                            source_site VARCHAR2(260) NULL,
                            source_file VARCHAR2(260) NOT NULL,
                            source_file_size NUMBER(19) NULL,
                            source_file_modified NCHAR(25) NULL,
                            target_file VARCHAR2(260) NULL,
                            target_site VARCHAR2(260) NULL,
                            step_name VARCHAR2(50) NOT NULL,
                            step_details VARCHAR2(300) NOT NULL,
                            result NUMBER(10) NOT NULL,
                            stamp TIMESTAMP(3) DEFAULT SYSTIMESTAMP NOT NULL)",
                                                                @"ALTER TABLE Robo311_file_tracking ADD CONSTRAINT FK_Robo311_tracking_run FOREIGN KEY(RUN) REFERENCES Robo311_RUN (ID) ON DELETE CASCADE",
                                                                @"ALTER TABLE Robo311_dashboard ADD CONSTRAINT FK_Robo311_dashboard_run FOREIGN KEY(run) REFERENCES Robo311_RUN (ID) ON DELETE CASCADE",
                                                                @"ALTER TABLE Robo311_RUN ADD CONSTRAINT FK_Robo311_run_job FOREIGN KEY(SCHED_NAME, JOB_NAME, JOB_GROUP) REFERENCES Robo311_JOB_DETAILS (SCHED_NAME, JOB_NAME, JOB_GROUP) ON DELETE CASCADE",
                                                                @"CREATE INDEX idx_dashboard_run_status ON ROBO311_dashboard(run,status)",
                                                                @"CREATE INDEX IDX_ROBO311_file_tracking_run ON ROBO311_file_tracking(run)",
                                                                @"CREATE INDEX IDX_ROBO311_RUN_NAME_GROUP ON ROBO311_RUN(JOB_NAME, JOB_GROUP, ID, started, ended, result)",
                                                                @"INSERT INTO Robo311_JOB_GROUPS (job_group, prune_old_data, email_from, email_to, message_subject, message_body, attach_log_files) values ('Default', '-12 months', '', '', '%job_name & "" failed at "" & %step_name', '%job_name & "" failed at "" & %step_name & %crlf & %error_string &  %crlf & %job_details', 1)"

            };
            // Returns the stored schema version as one row, or no rows when config has no
            // dbversion entry.
            table[SQLLookupQ.GET_CONFIG_DBVERSION] = new string[]{@"SELECT value from config where key = 'dbversion'"
            };
            // Reads the 'origdb' entry. No statement in this class writes it; only
            // CLEAR_CONFIG_ORIGDB below touches it.
            table[SQLLookupQ.GET_CONFIG_ORIGDB] = new string[]{@"SELECT value from config where key = 'origdb'"
            };
            // Deleting when no origdb row exists affects zero rows rather than failing.
            table[SQLLookupQ.CLEAR_CONFIG_ORIGDB] = new string[] { "DELETE from config where key = 'origdb'" };
            // Oracle requires a FROM clause, so the server time is selected from the one-row DUAL
            // table.
            table[SQLLookupQ.SELECT_TIMESTAMP] = new string[]{@"SELECT SYSTIMESTAMP FROM DUAL"
            };
            // A bare expression, not a statement. It only works when embedded in other SQL, for
            // example as a column value; executed alone it is not valid SQL.
            table[SQLLookupQ.TIMESTAMP_FUNCTION] = new string[]{@"SYSTIMESTAMP"
            };
            // A composite format string in which {0} and {1} take the job name and group, with the
            // scheduler name fixed to 'RoboScheduler0311'. The inner query keeps at most the 100
            // most recently started runs and skips runs with no started time. The outer ORDER BY
            // sorts again because a subquery's row order is not guaranteed to reach the outer
            // result.
            table[SQLLookupQ.SELECT_JOBHISTORY_FORMAT] = new string[]{@"SELECT * FROM (SELECT started, ended, result FROM Robo311_RUN WHERE SCHED_NAME = 'RoboScheduler0311' AND JOB_NAME = '{0}' AND JOB_GROUP = '{1}' AND started is not null ORDER BY started DESC FETCH FIRST 100 ROWS ONLY) ORDER BY started DESC "
            };
            // Returns one row per job whose JOB_CLASS_NAME is the FrameWorkJob class. Each job is
            // joined to its newest run (the highest ID for its name and group) and to that run's
            // newest dashboard row with a non-null status. For status, an unended run with a
            // dashboard status shows that status. Otherwise result 0 or NULL gives 'Good', where
            // NULL also covers jobs that never ran, and any other result gives 'Bad'. For example,
            // a latest run that ended with result 2 shows LastTime as its started time, an empty
            // NextTime and 'Bad'.
            table[SQLLookupQ.DEFAULT_PAGE_GET_JOBS] = new string[] {
                @"select
    job.job_name as Name,
    job.JOB_GROUP as GroupName,    
    CASE WHEN run.id IS NOT NULL AND run.ended IS NULL THEN 'Running'
        ELSE ''
        END as NextTime,    
    CASE WHEN run.id IS NOT NULL AND run.ended IS NULL THEN 'Running'
         WHEN run.id IS NOT NULL THEN CAST(run.started as VARCHAR(255))
         ELSE 'Never'
         END as LastTime,
    dash.message as message,
    CASE WHEN run.ended IS Null and dash.status Is Not NULL THEN dash.status
         WHEN run.result = 0 THEN 'Good' 
         WHEN run.result IS NULL THEN 'Good' 
         ELSE 'Bad'
        END as status
    FROM Robo311_job_details job 
    left join (select job_name, job_group, max(id) as id from ROBO311_RUN group by job_name, job_group) run_join on (run_join.JOB_NAME = job.JOB_NAME and run_join.JOB_GROUP = job.JOB_GROUP)
    left join ROBO311_RUN run on run.id = run_join.id
    left join (select run, max(id) as id from ROBO311_dashboard WHERE status is not null group by run) dash_join on dash_join.run = run.ID
    left join ROBO311_dashboard dash on dash.id = dash_join.id
    WHERE job.JOB_CLASS_NAME = 'RoboLibrary.Schedule.FrameWorkJob, RoboLibrary' order by job.job_group, job.job_name " };
            // Lists every run of one job, with :p1 bound to the job name and :p2 to the group.
            // Each run is joined to its highest-ID dashboard row whether or not that row has a
            // status, so the message shown is the last one written. Duration is 'Running' while
            // ended is null. Otherwise it is the 12 characters starting at position 12 of the text
            // form of ended minus started. Rows come newest started first, and ID breaks ties.
            table[SQLLookupQ.LISTRUNS_PAGE_GET_RUNS] = new string[] {
                @"SELECT ROBO311_RUN.ID AS id,
ROBO311_RUN.started AS Started, 
CASE 
    WHEN ROBO311_RUN.ended IS NULL THEN 'Running' 
    ELSE SUBSTR(CAST(ROBO311_RUN.ended - ROBO311_RUN.started as VARCHAR2(100)), 12, 12)
END AS Duration, 
dm.message AS Message, 
ROBO311_RUN.result as Result
FROM ROBO311_RUN  
LEFT OUTER JOIN 
(
  SELECT ROBO311_dashboard.run,
         ROBO311_dashboard.message,
         ROBO311_dashboard.status
  FROM ROBO311_dashboard
  INNER JOIN
    (SELECT run, MAX(ID) AS id FROM ROBO311_dashboard GROUP BY run) drs
    ON drs.run = ROBO311_dashboard.run AND drs.id = ROBO311_dashboard.ID
)  dm
ON dm.run = ROBO311_RUN.ID WHERE (ROBO311_RUN.JOB_NAME = :p1) AND (ROBO311_RUN.JOB_GROUP = :p2)
ORDER BY ROBO311_RUN.started DESC, ROBO311_RUN.id DESC " };
        }

        /// <summary>
        /// Creates the instance on the first call; every later call returns that same object, so
        /// all callers share one table.
        /// </summary>
        public static SQLLookupOracle getInstance()
        {
            if (_instance == null)
            {
                _instance = new SQLLookupOracle();
            }
            return _instance;
        }

        /// <summary>
        /// Returns the stored array itself, not a copy, so a caller that changes an element changes
        /// what later callers receive. When a key was never assigned in the constructor, it throws
        /// a System.Exception that names the key.
        /// </summary>
        public string[] Get(SQLLookupQ key)
        {
            // This check turns a missing key into the message below instead of the dictionary's
            // own KeyNotFoundException.
            if (table.ContainsKey(key))
            {
                return table[key];
            }
            else
            {
                throw new System.Exception("Key \"" + key + "\" was not found in SQLLookupOracle");
            }
        }

        /// <summary>
        /// Suits keys whose array holds one statement, such as GET_CONFIG_DBVERSION. For
        /// CREATE_DBVERS it returns only the CREATE and drops the INSERT. A missing key throws in
        /// Get before any indexing happens.
        /// </summary>
        public string GetFirst(SQLLookupQ key)
        {
            return Get(key)[0];
        }
    }
}
