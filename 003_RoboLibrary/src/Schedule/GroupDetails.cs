/*
 * Holds one job group's settings read from a database record, with the credentials blob either
 * decrypted or dropped depending on which constructor is used.
 */
using System;
using System.Data;

namespace RoboLibrary.Schedule
{
	[Serializable]
	public struct GroupDetails
	{
		/// <summary>
		/// The "as" casts give null for DBNull or for a column of another type, so an empty value
		/// shows as null instead of throwing.
		/// </summary>
		public GroupDetails(IDataRecord record) : this()
		{
            job_group = record["job_group"] as string;
            prune_old_data = record["prune_old_data"] as string;
            email_from = record["email_from"] as string;
            email_to = record["email_to"] as string;
            message_subject = record["message_subject"] as string;
            message_body = record["message_body"] as string;
            attach_log_files = record["attach_log_files"] as bool?;
            pager_to = record["pager_to"] as string;
            pager_body = record["pager_body"] as string;
            
            credentials = record["credentials"] as byte[];
        }

		/// <summary>
		/// With decrypt true, a present blob is replaced by its decrypted form. With false, the
		/// blob is cleared so no credentials are carried.
		/// </summary>
		public GroupDetails(IDataRecord record, bool decrypt) : this(record)
		{
			if (decrypt)
			{
				if (credentials != null)
				{
					credentials = ConfigHelpers.DeCryptBlob(credentials);
				}
			}
			else
			{
				credentials = null;
			}
		}

		public string job_group { get; private set; }
        public string prune_old_data { get; private set; }
        public string email_from { get; private set; }
        public string email_to { get; private set; }
        public string message_subject { get; private set; }
        public string message_body { get; private set; }
        public bool? attach_log_files { get; private set; }
		public string pager_to { get; private set; }
		public string pager_body { get; private set; }
		public byte[] credentials { get; private set; }
	}
}
