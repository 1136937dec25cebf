// Stands in for SQL Server Compact 4.0's SqlCeProviderFactory (System.Data.SqlServerCe): the
// ADO.NET factory behind the provider name System.Data.SqlServerCe.4.0, handing on to SQLite.
using System.Data.Common;
using System.Reflection;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeProviderFactory : DbProviderFactory
    {
        public static readonly SqlCeProviderFactory Instance = new SqlCeProviderFactory();

        private const string InvariantName = "System.Data.SqlServerCe.4.0";

        static SqlCeProviderFactory()
        {
            Register();
        }

        /// <summary>
        /// Adds the provider name to the table DbProviderFactories.GetFactory reads (which
        /// GetFactoryClasses fills first), unless a configuration file has already registered it.
        /// </summary>
        private static void Register()
        {
            DbProviderFactories.GetFactoryClasses();
            FieldInfo field = typeof(DbProviderFactories).GetField("_providerTable",
                BindingFlags.NonPublic | BindingFlags.Static);
            DataTable table = field == null ? null : field.GetValue(null) as DataTable;
            if (table == null)
            {
                return;
            }

            lock (table)
            {
                if (table.Select("InvariantName = '" + InvariantName + "'").Length == 0)
                {
                    table.Rows.Add("SQL Server Compact 4.0 (SQLite)", "SQL Server Compact 4.0 over SQLite",
                        InvariantName, typeof(SqlCeProviderFactory).AssemblyQualifiedName);
                }
            }
        }

        public override DbConnection CreateConnection()
        {
            return new SqlCeConnection();
        }

        public override DbCommand CreateCommand()
        {
            return new SqlCeCommand();
        }

        public override DbParameter CreateParameter()
        {
            return new SqliteParameter();
        }

        public override DbConnectionStringBuilder CreateConnectionStringBuilder()
        {
            return new DbConnectionStringBuilder();
        }
    }
}
