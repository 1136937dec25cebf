/*
 * Keeps one row of ROBO311_JOB_GROUPS in memory and writes each change straight back through the
 * ScheduleStore's Update, with a static Default group that every other group falls back on. For a
 * group other than Default, a null field means "inherit": each getter then returns Default's
 * value, and each setter stores DBNull instead of a value equal to Default's, so only real
 * overrides reach the database. Default must exist before any other group reads or writes a
 * setting, so every constructor calls InitDefaultGroup, directly or through Refresh, before
 * touching settings. Credentials are held as an encrypted blob and decrypted lazily into a
 * domain/user/password cache guarded by a lock on the instance.
 */
using System;
using System.Linq;
using System.IO;
using System.Data;
using Common.Logging;
using Microsoft.Win32;
using System.Security;
using System.Security.Principal;
using System.Runtime.Serialization.Formatters.Binary;

namespace RoboLibrary.Schedule
{
    /// <summary>
    /// a group of jobs with emailing and credential information
    /// </summary>
    public class Group
    {
        /// <summary>
        /// Store that the setters, DeleteGroup and the constructors use for every read and write;
        /// each constructor sets it before any database call.
        /// </summary>
        ScheduleStore m_Store;

        /// <summary>
        /// Key of this group's row; every Update call and query filters on it.
        /// </summary>
        string job_group;

        /// <summary>
        /// job group name, assigned when object is constructed
        /// </summary>
        public string JobGroup
        {
            get { return job_group; }
            private set
            {
                // The constructors and Refresh recognise the default group only by the name
                // "Default", so that group refuses a new name.
                if (default_) throw new InvalidOperationException("Job group default cannot be renamed!");

                if (job_group != value)
                {
                    // The row is located by the old name, so the update must run before the field
                    // takes the new value.
                    m_Store.Update<Group, string>("Job_group", job_group, "job_group", value);
                    job_group = value;
                }
            }
        }

        public static void InitDefaultGroup(ScheduleStore store)
        {
            // Double-checked: the outer test skips the lock once Default exists, and the inner
            // test stops two threads that both passed the outer test from building it twice. The
            // first store passed in is kept; later calls with another store leave Default as it
            // is.
            if (Default == null)
                lock (typeof(Group))
                {
                    if (Default == null)
                    {
                        // This constructor reaches Refresh, which sees the name "Default", sets
                        // default_ and so does not call back into InitDefaultGroup.
                        Default = new Group(store, "Default");
                    }
                }
        }

        /// <summary>
        /// Own value of the retention setting; null on a non-default group means the Default
        /// group's value applies.
        /// </summary>
        string prune_old_data;
        /// <summary>
        /// how long to retain log entries, 30, months
        /// </summary>
        public string PruneOldData
        {
            get
            {
                // Example: with Default holding "30" and this group's field null, the getter
                // returns "30".
                if (!default_ && prune_old_data == null)
                    return Default.PruneOldData;

                return prune_old_data;
            }
            set
            {
                // Compares against the stored field, not the inherited value, so assigning the
                // inherited value to a group whose field is null still runs the branch below and
                // writes DBNull again.
                if (prune_old_data != value)
                {
                    // A value equal to Default's is stored as DBNull rather than copied, so a
                    // later change to Default also reaches this group.
                    if (!default_ && value == Default.PruneOldData)
                    {
                        m_Store.Update<Group, string>("Job_group", job_group, "prune_old_data", DBNull.Value);
                        prune_old_data = null;
                    }
                    else
                    {
                        m_Store.Update<Group, string>("Job_group", job_group, "prune_old_data", value);
                        prune_old_data = value;
                    }
                }
            }
        }


        /// <summary>
        /// number of jobs outside the default group, from the database
        /// </summary>
        public static int Count
        {
            // Uses the static ScheduleStore.Store rather than any group's m_Store, and counts job
            // rows, not group rows.
            get { return Convert.ToInt32(ScheduleStore.Store.ExecScalar("SELECT count(*) FROM ROBO311_JOB_DETAILS WHERE JOB_GROUP != 'Default'")); }
        }

        string email_from; // email_from address to use
        /// <summary>
        /// email from address
        /// </summary>
        public string EmailFrom
        {
            get
            {
                // Same inherit rule as PruneOldData: a null field defers to Default.
                if (!default_ && email_from == null)
                    return Default.EmailFrom;

                return email_from;
            }
            set
            {
                if (email_from != value)
                {
                    // Equal to Default's address, so the column is cleared and the group goes back
                    // to inheriting it.
                    if (!default_ && value == Default.EmailFrom)
                    {
                        m_Store.Update<Group, string>("Job_group", job_group, "email_from", DBNull.Value);
                        email_from = null;
                    }
                    else
                    {
                        m_Store.Update<Group, string>("Job_group", job_group, "email_from", value);
                        email_from = value;
                    }
                }
            }
        }

        string email_to; // email_to address to use
        /// <summary>
        /// email to address(es)
        /// </summary>
        public string EmailTo
        {
            get
            {
                // A null field on a non-default group returns Default's recipients.
                if (!default_ && email_to == null)
                    return Default.EmailTo;

                return email_to;
            }
            set
            {
                if (email_to != value)
                {
                    if (!default_ && value == Default.EmailTo)
                    {
                        m_Store.Update<Group, string>("Job_group", job_group, "email_to", DBNull.Value);
                        email_to = null;
                    }
                    else
                    {
                        m_Store.Update<Group, string>("Job_group", job_group, "email_to", value);
                        email_to = value;
                    }
                }
            }
        }

        string pager_to; // pager_to address to use
        /// <summary>
        /// pager to address(es)
        /// </summary>
        public string PagerTo
        {
            get
            {
                if (!default_ && pager_to == null)
                    return Default.PagerTo;

                return pager_to;
            }
            set
            {
                if (pager_to != value)
                {
                    // Same rule as the other text settings: matching Default clears the column
                    // instead of duplicating the value.
                    if (!default_ && value == Default.PagerTo)
                    {
                        m_Store.Update<Group, string>("Job_group", job_group, "pager_to", DBNull.Value);
                        pager_to = null;
                    }
                    else
                    {
                        m_Store.Update<Group, string>("Job_group", job_group, "pager_to", value);
                        pager_to = value;
                    }
                }
            }
        }

        string message_subject; // subject_template used to form message subject
        /// <summary>
        /// message subject
        /// </summary>
        public string MessageSubject
        {
            get
            {
                if (!default_ && message_subject == null)
                    return Default.MessageSubject;

                return message_subject;
            }
            set
            {
                if (message_subject != value)
                {
                    // Clearing instead of copying keeps this group tracking whatever subject
                    // Default holds later.
                    if (!default_ && value == Default.MessageSubject)
                    {
                        m_Store.Update<Group, string>("Job_group", job_group, "message_subject", DBNull.Value);
                        message_subject = null;
                    }
                    else
                    {
                        m_Store.Update<Group, string>("Job_group", job_group, "message_subject", value);
                        message_subject = value;
                    }
                }
            }
        }

        string message_body; // text format email to include in body, including {tags} for table data
        /// <summary>
        /// email message body
        /// </summary>
        public string MessageBody
        {
            get
            {
                // Templates inherit like the addresses: a null field shows Default's body.
                if (!default_ && message_body == null)
                    return Default.MessageBody;

                return message_body;
            }
            set
            {
                if (message_body != value)
                {
                    if (!default_ && value == Default.MessageBody)
                    {
                        m_Store.Update<Group, string>("Job_group", job_group, "message_body", DBNull.Value);
                        message_body = null;
                    }
                    else
                    {
                        m_Store.Update<Group, string>("Job_group", job_group, "message_body", value);
                        message_body = value;
                    }
                }
            }
        }

        string pager_body; // body_template used to form message body
        /// <summary>
        /// pager message body
        /// </summary>
        public string PagerBody
        {
            get
            {
                if (!default_ && pager_body == null)
                    return Default.PagerBody;

                return pager_body;
            }
            set
            {
                if (pager_body != value)
                {
                    // Same inherit-or-override rule as MessageBody.
                    if (!default_ && value == Default.PagerBody)
                    {
                        m_Store.Update<Group, string>("Job_group", job_group, "pager_body", DBNull.Value);
                        pager_body = null;
                    }
                    else
                    {
                        m_Store.Update<Group, string>("Job_group", job_group, "pager_body", value);
                        pager_body = value;
                    }
                }
            }
        }

        bool? attach_log_files; // attach log files to emails
        /// <summary>
        /// indicates whether log files are attached to email messages
        /// </summary>
        public bool AttachLogFiles
        {
            get
            {
                // A stored value, true or false, wins over any fallback.
                if (attach_log_files != null)
                    return attach_log_files.Value;

                // A non-default group with no own value follows Default, whose getter ends in true
                // if nothing is stored.
                if (!default_)
                    return Default.AttachLogFiles;

                // Only the Default group with no stored value gets here: it persists true through
                // the setter, so later reads hit the field.
                AttachLogFiles = true;
                return true;
            }
            set
            {
                // Comparing bool? with bool: a null field always differs from the value, so the
                // first assignment always writes.
                if (attach_log_files != value)
                {
                    if (!default_ && value == Default.AttachLogFiles)
                    {
                        m_Store.Update<Group, string>("Job_group", job_group, "attach_log_files", DBNull.Value);
                        attach_log_files = null;
                    }
                    else
                    {
                        m_Store.Update<Group, string>("Job_group", job_group, "attach_log_files", value);
                        attach_log_files = value;
                    }
                }
            }
        }

        byte[] credentials; // encrypted user identity for running jobs
        /// <summary>
        /// The getter returns a freshly decrypted copy of the blob, or null when none is stored.
        /// </summary>
        internal byte[] Credentials
        {
            get
            {
                if (credentials == null)
                    return null;

                return ConfigHelpers.DeCryptBlob(credentials);
            }
            private set
            {
                // Writes only when a non-null value differs byte for byte from the decrypted
                // current blob, or when there was no blob; assigning null leaves stored
                // credentials unchanged.
                if ((credentials != null && value != null && !ConfigHelpers.DeCryptBlob(credentials).SequenceEqual(value)) ||
                    credentials == null && value != null)
                {
                    byte[] enc = ConfigHelpers.EnCryptBlob(value);
                    m_Store.Update<Group, string>("Job_group", job_group, "credentials", enc);
                    // The field and the cleared cache change together under the same lock
                    // InitValArray takes, so a reader never pairs the new blob with an old parsed
                    // array.
                    lock (this)
                    {
                        credentials = enc;
                        // Resetting val makes the next Domain, UserName, Logon or Password read
                        // parse the new blob.
                        val = null;
                    }
                }
            }
        }
        /// <summary>
        /// Turns the blob into a domain/user/password array; a missing or empty blob, or any
        /// failure to decrypt or deserialize, gives three nulls, so callers see no credentials
        /// rather than an exception.
        /// </summary>
        string[] ParseCredentials()
        {
            if (credentials == null || credentials.Length == 0)
                return new string[3];

            try
            {
                BinaryFormatter bf = new BinaryFormatter();

                return (string[])bf.Deserialize(new MemoryStream(ConfigHelpers.DeCryptBlob(credentials)));
            }
            catch (Exception ex)
            {
                // The warning names the group so the failing row can be found; the exception is
                // logged, not rethrown.
                LogManager.GetLogger<Group>().Warn("Could not decrypt credentials for " + job_group, ex);
                return new string[3];
            }
        }

        /// <summary>
        /// Serializes the strings with BinaryFormatter, encrypts the result and stores it; readers
        /// index the cache as domain, user, password, so callers pass them in that order.
        /// </summary>
        internal void SaveCredentials(params string[] creds)
        {
            BinaryFormatter bf = new BinaryFormatter();
            MemoryStream ms = new MemoryStream();
            bf.Serialize(ms, creds);
            byte[] enc = ConfigHelpers.EnCryptBlob(ms.ToArray());
            m_Store.Update<Group, string>("Job_group", job_group, "credentials", enc);

            lock (this)
            {
                credentials = enc;
                // Caches the plain strings directly, so reads after a save skip the
                // decrypt-and-deserialize path.
                val = creds;
            }

            GC.Collect();
        }

        void InitValArray()
        {
            // Fills val on first use only; Credentials and SaveCredentials replace val under the
            // same lock, so the check and the fill cannot interleave with them.
            lock (this)
            {
                if (val == null)
                    val = ParseCredentials(); // don't decrypt until needed
            }
        }

        internal string Logon
        {
            get
            {
                InitValArray();

                // No user name means no logon, whatever the domain.
                if (val[1] == null)
                    return null;

                // Without a domain the account is qualified with ".\", e.g. user svc gives .\svc;
                // with domain dom it gives dom\svc.
                if (val[0] == null)
                    return ".\\" + val[1];

                return string.Format(@"{0}\{1}", val[0], val[1]);
            }
        }

        public string Domain
        {
            get { InitValArray(); return val[0]; }
        }

        public string UserName
        {
            get { InitValArray(); return val[1]; }
        }

        public SecureString Password
        {
            get
            {
                InitValArray();

                if (val[2] == null)
                    return null;

                // Each call builds a new SecureString from the cached plain password, so the
                // caller owns the returned instance.
                SecureString ss = new SecureString();
                foreach (char c in val[2])
                    ss.AppendChar(c);
                return ss;
            }
        }

        /// <summary>
        /// Starts null; InitValArray fills it on first read, the Credentials setter resets it to
        /// null, and SaveCredentials or DeleteCredentials replace it.
        /// </summary>
        string[] val; // [0] = domain [1] = user; [2] = password

        /// <summary>
        /// delete a group that has no jobs assigned to it
        /// </summary>
        public void DeleteGroup()
        {
            // Counts jobs still assigned to this group; the row is removed only when none remain,
            // otherwise nothing is deleted and an exception is raised.
            int c = Convert.ToInt32(m_Store.ExecScalar("SELECT count(*) FROM ROBO311_JOB_DETAILS WHERE JOB_GROUP = @p1", job_group));

            if (c == 0)
                m_Store.ExecNonQuery("DELETE FROM ROBO311_JOB_GROUPS WHERE JOB_GROUP = @p1", job_group);
            else
                throw new InvalidOperationException("Can't delete job group that still has jobs assigned to it.");
        }

        internal Group(ScheduleStore store, string group)
        {
            m_Store = store;
            job_group = group;
            // GetRecord gives null when no row matches; Refresh then inserts a bare row for this
            // name.
            Refresh(store.GetRecord<Group>("WHERE job_group = @p1", group));
        }

        /// <summary>
        /// Used by Factory for rows the store has already read; the name comes from the record's
        /// job_group column.
        /// </summary>
        internal Group(ScheduleStore store, IDataRecord record)
        {
            m_Store = store;
            job_group = (string)record["job_group"];
            Refresh(record);
        }

        /// <summary>
        /// create a job_group object from the provided job_group, and insert or update the database
        /// </summary>
        /// <param name="store">BLL store provides database connection</param>
        /// <param name="group">contains data to update or insert</param>
        public Group(ScheduleStore store, GroupDetails group)
        {
            m_Store = store;

            job_group = group.job_group;

            // Non-default groups need Default in place before the setters below compare against
            // it.
            if (job_group != "Default")
                InitDefaultGroup(m_Store);
            else
                default_ = true;

            var rec = store.GetRecord<Group>("WHERE job_group = @p1", job_group);;

            if(rec != null)
            {
                // Refresh loads the stored row, then each setter writes only the values that
                // differ, turning any equal to Default's into DBNull.
                Refresh(rec);
                // ok already in there, but update values? OK Do it
                PruneOldData = group.prune_old_data;
                EmailFrom = group.email_from;
                EmailTo = group.email_to;
                MessageBody = group.message_body;
                MessageSubject = group.message_subject;
                // attach_log_files and credentials are applied only when supplied, so a null there
                // keeps the stored value; the string settings are always assigned.
                if (group.attach_log_files != null) AttachLogFiles = group.attach_log_files.Value;
                if (group.credentials != null) Credentials = group.credentials;
                PagerTo = group.pager_to;
                PagerBody = group.pager_body;
            }
            else if (default_)
            {
                // A new Default row receives every setting as given, without credentials.
                store.ExecNonQuery("INSERT INTO ROBO311_JOB_GROUPS " +
                    "(job_group, prune_old_data, email_from, email_to, message_body, message_subject, attach_log_files, pager_to, pager_body)" +
                    " VALUES (@p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9)",
                job_group, group.prune_old_data, group.email_from, group.email_to, group.message_body, group.message_subject,
                group.attach_log_files, group.pager_to, group.pager_body);
            }
            else
            {
                // new record, send data
                store.ExecNonQuery("INSERT INTO ROBO311_JOB_GROUPS " +
                    "(job_group, prune_old_data, email_from, email_to, message_body, message_subject, attach_log_files, pager_to, pager_body)" +
                    " VALUES (@p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9)",
                job_group, group.prune_old_data, group.email_from, group.email_to, group.message_body, group.message_subject,
                group.attach_log_files, group.pager_to, group.pager_body);

                // Credentials go through the setter so they are encrypted before storage; a null
                // value writes nothing.
                Credentials = group.credentials;
            }
        }

        /// <summary>
        /// Copies a row into the fields; values equal to Default's are then cleared through the
        /// setters, so a non-default row that repeats Default's settings is rewritten to inherit
        /// them.
        /// </summary>
        void Refresh(IDataRecord record)
        {
            if (job_group != "Default")
                InitDefaultGroup(m_Store);
            else
                default_ = true;

            // No row yet: insert one holding only the name, leaving every setting null, i.e.
            // inherited for non-default groups.
            if (record == null)
            {
                m_Store.ExecNonQuery("INSERT INTO ROBO311_JOB_GROUPS (job_group) VALUES (@p1)", job_group);
                return;
            }

            // don't inherit from default, but set defaults for new groups
            prune_old_data = record["prune_old_data"] as string;
            // Example: Default holds "30" and this row also holds "30"; the setter is called with
            // null, writes that to the column and clears the field, so reads now come from
            // Default.
            if (!default_ && prune_old_data == Default.PruneOldData)
                PruneOldData = null;

            email_from = record["email_from"] as string;
            if (!default_ && email_from == Default.EmailFrom)
                EmailFrom = null;

            email_to = record["email_to"] as string;
            if (!default_ && email_to == Default.EmailTo)
                EmailTo = null;

            message_body = record["message_body"] as string;
            if (!default_ && message_body == Default.MessageBody)
                MessageBody = null;

            message_subject = record["message_subject"] as string;
            if (!default_ && message_subject == Default.MessageSubject)
                MessageSubject = null;

            // The as cast gives null for DBNull, which leaves the setting inherited.
            attach_log_files = record["attach_log_files"] as bool?;
            if (!default_ && attach_log_files != null && attach_log_files == Default.AttachLogFiles)
            {
                attach_log_files = null;
                // The field is nulled first so the setter sees a change; with the value equal to
                // Default's it then writes DBNull and keeps the field null.
                AttachLogFiles = Default.AttachLogFiles;
            }

            // The blob stays encrypted here; it is only decrypted when a credential property is
            // read.
            credentials = record["credentials"] as byte[];

            pager_to = record["pager_to"] as string;
            if (!default_ && pager_to == Default.PagerTo)
                PagerTo = null;

            pager_body = record["pager_body"] as string;
            if (!default_ && pager_body == Default.PagerBody)
                PagerBody = null;

        }

        /// <summary>
        /// Builds a group from an already-read row, without a second query.
        /// </summary>
        public static Group Factory(ScheduleStore store, IDataRecord record)
        {
            return new Group(store, record);
        }

        internal void DeleteCredentials()
        {
            // Clears the stored blob and sets the cache to three nulls, so Domain, UserName, Logon
            // and Password return null afterwards.
            m_Store.Update<Group, string>("Job_group", job_group, "credentials", DBNull.Value);

            val = new string[3];
            GC.Collect();
        }

        /// <summary>
        /// Shared fallback group, set once by InitDefaultGroup; every non-default getter reads it.
        /// </summary>
        private static Group Default;
        /// <summary>
        /// True only for the group named "Default", set in Refresh or the GroupDetails constructor.
        /// </summary>
        bool default_;
    }
}
