// Stands in for SQL Server Compact 4.0's SqlCeCommand (System.Data.SqlServerCe): runs its T-SQL
// on SQLite after SqlCeSyntax has rewritten it. A reader reads its rows at once, so that, as with
// SQL CE, other connections can write while it is gone through.
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeCommand : DbCommand
    {
        private readonly SqliteCommand inner = new SqliteCommand();
        private SqlCeConnection connection;
        private string commandText = "";

        public override string CommandText
        {
            get { return commandText; }
            set { commandText = value ?? ""; }
        }

        public override int CommandTimeout
        {
            get { return inner.CommandTimeout; }
            set { inner.CommandTimeout = value; }
        }

        public override CommandType CommandType
        {
            get { return inner.CommandType; }
            set { inner.CommandType = value; }
        }

        public override bool DesignTimeVisible { get; set; }

        public override UpdateRowSource UpdatedRowSource
        {
            get { return inner.UpdatedRowSource; }
            set { inner.UpdatedRowSource = value; }
        }

        protected override DbConnection DbConnection
        {
            get { return connection; }
            set
            {
                connection = (SqlCeConnection)value;
                inner.Connection = connection == null ? null : connection.Inner;
            }
        }

        protected override DbParameterCollection DbParameterCollection
        {
            get { return inner.Parameters; }
        }

        protected override DbTransaction DbTransaction
        {
            get { return inner.Transaction; }
            set { inner.Transaction = value as SqliteTransaction; }
        }

        public override void Cancel()
        {
            inner.Cancel();
        }

        /// <summary>
        /// Prepare does nothing here, where SQL CE's compiles the command; the T-SQL is instead
        /// rewritten for SQLite afresh on each Execute call.
        /// </summary>
        public override void Prepare()
        {
        }

        protected override DbParameter CreateDbParameter()
        {
            return inner.CreateParameter();
        }

        public override int ExecuteNonQuery()
        {
            if (SqlCeSyntax.AddsConstraint(commandText))
            {
                SqlCeSyntax.AddConstraint(connection.Inner, commandText);
                return 0;
            }
            inner.CommandText = SqlCeSyntax.ToSqlite(commandText);
            return inner.ExecuteNonQuery();
        }

        public override object ExecuteScalar()
        {
            inner.CommandText = SqlCeSyntax.ToSqlite(commandText);
            return inner.ExecuteScalar();
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            inner.CommandText = SqlCeSyntax.ToSqlite(commandText);
            DataTable rows = new DataTable();
            using (DbDataReader reader = inner.ExecuteReader(behavior))
            {
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    string name = reader.GetName(i);
                    // A repeated column name, as a join can give, gets its position appended (a
                    // second Id at position 3 becomes Id_3), since a DataTable refuses duplicates;
                    // a SQL CE reader would report both as Id.
                    rows.Columns.Add(rows.Columns.Contains(name) ? name + "_" + i : name, reader.GetFieldType(i));
                }
                object[] values = new object[reader.FieldCount];
                while (reader.Read())
                {
                    reader.GetValues(values);
                    rows.Rows.Add(values);
                }
            }
            return rows.CreateDataReader();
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
