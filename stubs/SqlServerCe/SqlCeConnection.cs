// Stands in for SQL Server Compact 4.0's SqlCeConnection (System.Data.SqlServerCe): a connection
// to the SQLite file named by Data Source, with |DataDirectory| expanded the way SQL CE does.
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeConnection : DbConnection
    {
        private const string DataDirectory = "|DataDirectory|";

        private readonly SqliteConnection inner = new SqliteConnection();
        private string connectionString = "";

        public SqlCeConnection()
        {
        }

        public SqlCeConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        internal SqliteConnection Inner
        {
            get { return inner; }
        }

        /// <summary>
        /// The file a SQL CE connection string names, with separators of this system.
        /// </summary>
        internal static string DataSourceFile(string connectionString)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = connectionString;
            object source;
            if (!builder.TryGetValue("Data Source", out source))
            {
                throw new ArgumentException("No Data Source in " + connectionString);
            }

            string file = source.ToString();
            if (file.StartsWith(DataDirectory, StringComparison.OrdinalIgnoreCase))
            {
                string dir = AppDomain.CurrentDomain.GetData("DataDirectory") as string
                    ?? AppDomain.CurrentDomain.BaseDirectory;
                file = Path.Combine(dir, file.Substring(DataDirectory.Length).TrimStart('\\', '/'));
            }
            return file.Replace('\\', Path.DirectorySeparatorChar);
        }

        public override string ConnectionString
        {
            get { return connectionString; }
            set
            {
                connectionString = value ?? "";
                SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder();
                builder.DataSource = DataSourceFile(connectionString);
                inner.ConnectionString = builder.ToString();
            }
        }

        public override string Database
        {
            get { return inner.Database; }
        }

        public override string DataSource
        {
            get { return inner.DataSource; }
        }

        public override string ServerVersion
        {
            // A fixed version string, where SQL CE reports the version of the engine it runs on.
            get { return "4.0.8876.1"; }
        }

        public override ConnectionState State
        {
            get { return inner.State; }
        }

        public override void ChangeDatabase(string databaseName)
        {
            inner.ChangeDatabase(databaseName);
        }

        public override void Open()
        {
            inner.Open();
            using (SqliteCommand pragma = inner.CreateCommand())
            {
                pragma.CommandText = "PRAGMA foreign_keys = ON";
                pragma.ExecuteNonQuery();
            }
        }

        public override void Close()
        {
            inner.Close();
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return inner.BeginTransaction(isolationLevel);
        }

        protected override DbCommand CreateDbCommand()
        {
            SqlCeCommand command = new SqlCeCommand();
            command.Connection = this;
            return command;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                inner.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
