// Stands in for SQL Server Compact 4.0's T-SQL dialect (System.Data.SqlServerCe): rewrites the
// forms the scheduler's SQL uses into SQLite's. ALTER TABLE ... ADD CONSTRAINT, which SQLite
// lacks, rebuilds the table with the constraint in its definition.
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    internal static class SqlCeSyntax
    {
        private const RegexOptions Options =
            RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.CultureInvariant;

        private static readonly Regex AlterAddConstraint = new Regex(
            @"^\s*ALTER\s+TABLE\s+(\[[^\]]+\]|\w+)\s+ADD\s+CONSTRAINT\s+(\[[^\]]+\]|\w+)\s+(.*?)[\s;]*$", Options);
        private static readonly Regex DefaultFor = new Regex(@"^DEFAULT\s+(.*)\s+FOR\s+(\[[^\]]+\]|\w+)$", Options);
        private static readonly Regex TableDefinition = new Regex(@"^\s*(CREATE|ALTER)\s+TABLE\b", Options);
        private static readonly Regex BracketedType = new Regex(
            @"\[(nvarchar|nchar|ntext|varbinary|image|int|integer|bigint|datetime|numeric)\]", Options);
        private static readonly Regex Identity = new Regex(
            @"\bINT\s+IDENTITY\s*\(\s*\d+\s*,\s*\d+\s*\)\s+NOT\s+NULL\s+PRIMARY\s+KEY", Options);
        private static readonly Regex TextType = new Regex(@"\bN?VARCHAR\s*\(\s*\d+\s*\)|\bNCHAR\s*\(\s*\d+\s*\)|\bNTEXT\b", Options);
        private static readonly Regex GetDate = new Regex(@"\bGETDATE\s*\(\s*\)", Options);
        private static readonly Regex LastIdentity = new Regex(@"@@IDENTITY\b", Options);
        private static readonly Regex InformationSchemaTables = new Regex(@"\bINFORMATION_SCHEMA\.TABLES\b", Options);
        private static readonly Regex NonClustered = new Regex(@"\bNONCLUSTERED\s+INDEX\b", Options);
        private static readonly Regex Top = new Regex(@"^(\s*SELECT\s+)TOP\s+(\d+)\s+(.*?)[\s;]*$", Options);

        public static string ToSqlite(string sql)
        {
            sql = BracketedType.Replace(sql, "$1");
            sql = Identity.Replace(sql, "INTEGER PRIMARY KEY AUTOINCREMENT");
            if (TableDefinition.IsMatch(sql))
            {
                // SQL CE compares text without regard to case.
                sql = TextType.Replace(sql, "$0 COLLATE NOCASE");
            }
            sql = GetDate.Replace(sql, "(datetime('now', 'localtime'))");
            sql = LastIdentity.Replace(sql, "last_insert_rowid()");
            // The view put in its place has only a TABLE_NAME column, compared without regard to
            // case, where SQL CE's INFORMATION_SCHEMA.TABLES also has other columns such as
            // TABLE_TYPE.
            sql = InformationSchemaTables.Replace(sql,
                "(SELECT name COLLATE NOCASE AS TABLE_NAME FROM sqlite_master WHERE type = 'table')");
            sql = NonClustered.Replace(sql, "INDEX");

            // Only a SELECT TOP with a bare number at the very start becomes LIMIT: SELECT TOP 5 *
            // FROM Jobs; gives SELECT * FROM Jobs LIMIT 5, with the semicolon dropped, while a TOP
            // in a subquery or written TOP (5) reaches SQLite unchanged, and SQLite has no TOP.
            Match top = Top.Match(sql);
            if (top.Success)
            {
                sql = top.Groups[1].Value + top.Groups[3].Value + " LIMIT " + top.Groups[2].Value;
            }
            return sql;
        }

        public static bool AddsConstraint(string sql)
        {
            return AlterAddConstraint.IsMatch(sql);
        }

        /// <summary>
        /// Copies the table into a new one whose definition holds the constraint (a primary or
        /// foreign key, or a column DEFAULT ... FOR column), then puts its indexes back.
        /// </summary>
        public static void AddConstraint(SqliteConnection connection, string sql)
        {
            Match match = AlterAddConstraint.Match(sql);
            string table = Unquote(match.Groups[1].Value);
            string constraint = ToSqlite(match.Groups[3].Value);

            string create = null;
            List<string> others = new List<string>();
            using (SqliteCommand read = connection.CreateCommand())
            {
                read.CommandText = "SELECT type, name, sql FROM sqlite_master WHERE tbl_name = @table COLLATE NOCASE AND sql IS NOT NULL";
                SqliteParameter parameter = read.CreateParameter();
                parameter.ParameterName = "@table";
                parameter.Value = table;
                read.Parameters.Add(parameter);
                using (SqliteDataReader reader = read.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        if (reader.GetString(0) == "table")
                        {
                            table = reader.GetString(1);
                            create = reader.GetString(2);
                        }
                        else
                        {
                            others.Add(reader.GetString(2));
                        }
                    }
                }
            }
            if (create == null)
            {
                throw new DataException("no such table: " + table);
            }

            List<string> parts = SplitDefinition(create);
            Match columnDefault = DefaultFor.Match(constraint);
            if (columnDefault.Success)
            {
                string column = Unquote(columnDefault.Groups[2].Value);
                int ix = parts.FindIndex(p => string.Equals(Unquote(p.Trim().Split(' ', '\t', '\r', '\n')[0]),
                    column, StringComparison.OrdinalIgnoreCase));
                if (ix < 0)
                {
                    throw new DataException("no such column: " + column);
                }
                parts[ix] = parts[ix].TrimEnd() + " DEFAULT " + columnDefault.Groups[1].Value;
            }
            else
            {
                parts.Add("CONSTRAINT " + match.Groups[2].Value + " " + constraint);
            }

            string copy = "[" + table + "__sqlce]";
            StringBuilder script = new StringBuilder();
            script.Append("BEGIN; CREATE TABLE ").Append(copy).Append(" (").Append(string.Join(",", parts)).Append(");");
            script.Append(" INSERT INTO ").Append(copy).Append(" SELECT * FROM [").Append(table).Append("];");
            script.Append(" DROP TABLE [").Append(table).Append("];");
            script.Append(" ALTER TABLE ").Append(copy).Append(" RENAME TO [").Append(table).Append("];");
            foreach (string other in others)
            {
                script.Append(' ').Append(other).Append(';');
            }
            script.Append(" COMMIT;");

            // Foreign keys stay off while the table is copied, dropped and renamed, so rows of
            // other tables that refer to it are neither checked nor cascaded during the rebuild,
            // and an added foreign key is not checked against rows already there.
            Execute(connection, "PRAGMA foreign_keys = OFF");
            try
            {
                Execute(connection, script.ToString());
            }
            catch
            {
                try
                {
                    Execute(connection, "ROLLBACK");
                }
                catch (SqliteException)
                {
                }
                throw;
            }
            finally
            {
                Execute(connection, "PRAGMA foreign_keys = ON");
            }
        }

        private static void Execute(SqliteConnection connection, string sql)
        {
            using (SqliteCommand command = connection.CreateCommand())
            {
                command.CommandText = sql;
                command.ExecuteNonQuery();
            }
        }

        private static string Unquote(string name)
        {
            return name.Trim().Trim('[', ']', '"', '`');
        }

        /// <summary>
        /// The column and constraint definitions between the outer parentheses of a CREATE TABLE.
        /// </summary>
        private static List<string> SplitDefinition(string create)
        {
            List<string> parts = new List<string>();
            int start = create.IndexOf('(') + 1;
            int end = create.LastIndexOf(')');
            int depth = 0;
            bool quoted = false;
            int from = start;
            for (int i = start; i < end; i++)
            {
                char c = create[i];
                if (c == '\'')
                {
                    quoted = !quoted;
                }
                else if (!quoted && c == '(')
                {
                    depth++;
                }
                else if (!quoted && c == ')')
                {
                    depth--;
                }
                else if (!quoted && depth == 0 && c == ',')
                {
                    parts.Add(create.Substring(from, i - from));
                    from = i + 1;
                }
            }
            parts.Add(create.Substring(from, end - from));
            return parts;
        }
    }
}
