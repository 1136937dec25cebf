// Stands in for SQL Server Compact 4.0's SqlCeEngine (System.Data.SqlServerCe): CreateDatabase
// makes an empty SQLite database file at the connection string's Data Source.
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeEngine : IDisposable
    {
        public SqlCeEngine()
        {
        }

        public SqlCeEngine(string connectionString)
        {
            LocalConnectionString = connectionString;
        }

        public string LocalConnectionString { get; set; }

        public void CreateDatabase()
        {
            string file = SqlCeConnection.DataSourceFile(LocalConnectionString);
            if (File.Exists(file))
            {
                throw new IOException("The database file already exists: " + file);
            }

            string dir = Path.GetDirectoryName(file);
            if (!string.IsNullOrEmpty(dir))
            {
                Directory.CreateDirectory(dir);
            }
            SqliteConnection.CreateFile(file);
            GC.KeepAlive(SqlCeProviderFactory.Instance);
        }

        public void Dispose()
        {
        }
    }
}
