/*
 * Runs parameterized SQL against a SQL Server Compact, SQL Server or Oracle database, picking the
 * SQL dialect by testing whether ProviderName contains "SqlServerCe" or "Oracle". Rows map to
 * objects by type: DbName turns a type into a prefixed table name, and each row is passed to that
 * type's public static Factory method. Every command goes through CreateCommand, which opens a
 * fresh connection that the caller must close, binds the arguments as p1, p2 and so on, and relies
 * on the provider factory opened lazily from the values Reset copies out of the configuration.
 * Most execution paths retry a failed statement once after a long sleep, and statements pass
 * through oracleQueryTranslator first, which rewrites them only for Oracle.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlServerCe;
using System.Data.SqlTypes;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Common.Logging;
using Microsoft.Win32;

namespace RoboLibrary
{
	public class DataStore : DataConfig
	{
		public const string SchedulerInstance = "RoboScheduler0311";
		/// <summary>
		/// Put in front of every table name that DbName builds, so all tables used here share one
		/// namespace.
		/// </summary>
		public const string SchedulerPrefix = "ROBO311_";
		protected readonly ILog log = LogManager.GetLogger<DataStore>();
		/// <summary>
		/// Copied from the configuration by Reset; CreateCommand and the lazy provider factory read
		/// these rather than the config properties.
		/// </summary>
		string strProviderName;
		string strConnectionString;
		/// <summary>
		/// Uses the admin-scope XML configuration.
		/// </summary>
		public DataStore(string ExeName)
			: this(new RoboConfigManager<RoboXMLConfig>(ConfigScope.admin), ExeName)
		{
		}

		public DataStore(IConfigManager reg, string ExeName)
			: base(reg, ExeName)
		{
			// Set before Reset and before any connection opens, so that a "|DataDirectory|" token
			// in the connection string resolves to DataDir.
			AppDomain.CurrentDomain.SetData("DataDirectory", DataDir);
			Reset();
		}

		/// <summary>
		/// Keeps only the text after the last '.' of the full type name and adds the prefix, for
		/// example a type ending in ".SchedulerJob" gives "ROBO311_Job" and ".Group" gives
		/// "ROBO311_job_groups"; any other name is used as it is.
		/// </summary>
		string DbName(Type type)
		{
			string name = type.FullName;
			name = name.Substring(name.LastIndexOf('.') + 1);
			if (name == "SchedulerJob")
			{
				name = "Job";
			}
			else if (name == "Group")
			{
				name = "job_groups";
			}
			return SchedulerPrefix + name;
		}


		public IEnumerable<T> GetItems<T>(string strWhere, params object[] parameters) where T : class
		{
			string strType = DbName(typeof(T));

			string strQuery = string.Format("SELECT {0}.* from {0} {1} ", strType, strWhere);

			DbCommand command = null;
			using (DbDataReader reader = ExecQuery(strQuery, out command, parameters))
			{
				foreach (IDataRecord record in reader)
				{
					// The record passed in is the live reader positioned on the current row, so
					// Factory has to read every value it needs before the next row is fetched.
					MethodInfo maybe_factory = typeof(T).GetMethod("Factory",
						BindingFlags.Static | BindingFlags.Public);
					yield return maybe_factory.Invoke(null, new object[] { this, record }) as T;
				}
			}
			// Only reached once enumeration runs past the last row and the reader has been
			// disposed.
			command.Connection.Close();
		}

		/// <summary>
		/// Builds the same SELECT as GetItems but stops at the first row, closing the connection
		/// before it returns; null comes back when no row matches.
		/// </summary>
		public IDataRecord GetRecord<T>(string strWhere, params object[] parameters)
			where T : class
		{
			string strType = DbName(typeof(T));
			string strQuery = string.Format("SELECT {0}.* from {0} {1} ", strType, strWhere);

			DbCommand command = null;
			using (DbDataReader reader = ExecQuery(strQuery, out command, parameters))
			{
				foreach (IDataRecord record in reader)
				{
					command.Connection.Close();
					return record;
				}
			}
			command.Connection.Close();
			return null;
		}

		/// <summary>
		/// Returns null when no row matches; otherwise the type's Factory builds the object from
		/// the first row.
		/// </summary>
		public T GetSingleton<T>(string strWhere, params object[] parameters)
			where T : class
		{
			IDataRecord record = GetRecord<T>(strWhere, parameters);
			if (record != null)
			{
				MethodInfo info = typeof(T).GetMethod("Factory", BindingFlags.Static | BindingFlags.Public);
				return info.Invoke(null, new object[] { this, record }) as T;
			}
			return null;
		}

		/// <summary>
		/// strWhere is appended verbatim, so an empty string deletes every row of the table. Goes
		/// through ExecNonQuery and therefore gets its one retry.
		/// </summary>
		public void Delete<T>(string strWhere, params object[] parameters)
			where T : class
		{
			string strType = DbName(typeof(T));
			string strQuery = "DELETE FROM " + strType + " " + strWhere;

			ExecNonQuery(strQuery, parameters);
		}

		public void Update<T, K>(string strID, K ID, string strField, object oValue)
		{
			string strType = DbName(typeof(T));
			string strSQL = string.Format("UPDATE {0} SET {1} = @p1 WHERE {2} = @p2", strType, strField, strID);
			strSQL = oracleQueryTranslator(strSQL);

			ExecNonQuery(strSQL, oValue, ID);
		}

		public void Update<T>(int ID, string strField, object oValue)
		{
			Update<T, int>("ID", ID, strField, oValue);
		}

		public void Update<T>(string strField, object oValue, string strWhere, params object[] parameters)
		{
			string strType = DbName(typeof(T));
			string strSQL = "UPDATE " + strType + " SET " + strField + " = @p0 " + strWhere;
			strSQL = oracleQueryTranslator(strSQL);

			try
			{
				DbCommand command = CreateCommand(strSQL, parameters);
				AddParameter(command, oValue, 0);
				command.ExecuteNonQuery();
				command.Connection.Close();
			}
			catch
			{
				Thread.Sleep(60000);
				DbCommand command = CreateCommand(strSQL, parameters);
				AddParameter(command, oValue, 0);
				command.ExecuteNonQuery();
				command.Connection.Close();
			}
		}


		/// <summary>
		/// Maps a CLR value to a named DbParameter. null and DateTime.MinValue are stored as
		/// DBNull, and SqlBinary and SqlBoolean are unwrapped to their values. Any type not listed,
		/// such as long, double or Guid, throws InvalidDataException, which the calling Exec method
		/// then treats like any other failed attempt.
		/// </summary>
		private void AddParameter(DbCommand command, object value, int offset)
		{
			DbParameter maybe_dbp = dbProviderFactory.CreateParameter();
			if (value == null)
			{
				value = DBNull.Value;
			}
			else if (value is int)
			{
				maybe_dbp.DbType = DbType.Int32;
			}
			else if (value is DateTime)
			{
				maybe_dbp.DbType = DbType.DateTime;
				if (DateTime.MinValue == (DateTime)value)
				{
					value = DBNull.Value;
				}
			}
			else if (value is bool)
			{
				maybe_dbp.DbType = DbType.Boolean;
			}
			else if (value is bool?)
			{
				maybe_dbp.DbType = DbType.Boolean;
				bool? nbool = value as bool?;
				if (nbool.HasValue)
				{
					value = ((bool?)value).Value;
				}
				else
				{
					value = DBNull.Value;
				}
			}
			else if (value.GetType() == typeof(byte[]))
			{
				maybe_dbp.DbType = DbType.Binary;
			}
			else if (value.GetType() == typeof(string))
			{
				maybe_dbp.DbType = DbType.String;
			}
			else if (value.GetType() == typeof(SqlBinary))
			{
				maybe_dbp.DbType = DbType.Binary;
				SqlBinary sb = (SqlBinary)value;
				if (sb.IsNull)
				{
					value = DBNull.Value;
				}
				else
				{
					value = sb.Value;
				}
			}
			else if (value.GetType() == typeof(SqlBoolean))
			{
				maybe_dbp.DbType = DbType.Boolean;
				SqlBoolean sbb = (SqlBoolean)value;
				if (sbb.IsNull)
				{
					value = DBNull.Value;
				}
				else
				{
					value = sbb.Value;
				}
			}
			else if (value.GetType() != typeof(DBNull))
			{
				throw new InvalidDataException("Unknown db parameter type " + value.GetType().ToString());
			}

			// This name matches the @pN placeholder, or :pN once Oracle translation has run.
			maybe_dbp.ParameterName = "p" + offset;
			// Workaround "ORA-06553: PLS-306: wrong number or types of arguments in call to 'SETMYVALUE'" error
			// http://dbaspot.com/oracle-server/151147-odp2-enhanced-managed-dotnet-driver-incorrectly-binds-boolean-parameter-number-column-clb.html
			if (maybe_dbp.DbType == DbType.Boolean && ProviderName[0] == 'O')
			{
				maybe_dbp.DbType = DbType.Byte;
			}
			maybe_dbp.Value = value;
			command.Parameters.Add(maybe_dbp);
			log.DebugFormat("parameter {0} = {1}, type = {2}", maybe_dbp.ParameterName, value, Enum.GetName(typeof(DbType), maybe_dbp.DbType));
		}

		/// <summary>
		/// Uses reflection so the same code works with any provider: only a command type that has
		/// an InitialLONGFetchSize property, as the Oracle managed command does, gets it set to -1
		/// so LONG columns are fetched in full.
		/// </summary>
		private void ForceOracleLongFetch(DbCommand command)
		{
			PropertyInfo pi = command.GetType().GetProperty("InitialLONGFetchSize");
			if (pi != null)
			{
				pi.SetValue(command, -1, null);
			}
		}

		/// <summary>
		/// Each call opens a new connection, and the caller owns it: every path that uses the
		/// command closes command.Connection itself.
		/// </summary>
		protected DbCommand CreateCommand(string strQuery, params object[] parameters)
		{
			DbConnection connection = GetConnection(dbProviderFactory, strConnectionString);
			DbCommand command = connection.CreateCommand();
			ForceOracleLongFetch(command);
			command.CommandText = strQuery;
			log.DebugFormat("sqlQuery: {0}, DataDirectory = {1}", strQuery, AppDomain.CurrentDomain.GetData("DataDirectory"));
			
			int n = 0;
			foreach (object o in parameters)
				AddParameter(command, o, ++n);
			return command;
		}

		private DbProviderFactory _dbProviderFactory = null;
		/// <summary>
		/// Opened on first use, which also creates a missing SQL Server Compact file. Reset does
		/// not clear this cache, so the factory made on first use is kept for the life of the
		/// object.
		/// </summary>
		protected DbProviderFactory dbProviderFactory
		{
			get
			{
				if (_dbProviderFactory == null)
				{
					_dbProviderFactory = OpenOrCreateDB(strProviderName, strConnectionString, DataDir);
				}
				return _dbProviderFactory;
			}
		}

		/// <summary>
		/// Runs each statement as its own call, without retry, and goes on after a failure.
		/// ExecOnceNonQuery still logs the failure before the exception is swallowed here.
		/// </summary>
		protected void ExecNonQueryBatch(string[] batch)
		{
			foreach (string s in batch)
			{
				try
				{
					ExecOnceNonQuery(s);
				}
				catch (Exception)
				{
					// ignore error, good chance table or index already exists
				}
			}
		}

		/// <summary>
		/// Same as ExecNonQuery but without the retry: a failure is logged and rethrown at once,
		/// wrapped with the query text.
		/// </summary>
		public void ExecOnceNonQuery(string strQuery, params object[] parameters)
		{
			try
			{
				strQuery = oracleQueryTranslator(strQuery);

				DbCommand command = CreateCommand(strQuery, parameters);
				try
				{
					command.ExecuteNonQuery();
				}
				finally
				{
					command.Connection.Close();
				}
			}
			catch (Exception ex)
			{
				log.Error(string.Format("Query Failed: {0}", strQuery), ex);
				throw new Exception(string.Format("Query Failed: {0}", strQuery), ex);
			}
		}

		/// <summary>
		/// On any failure, whether opening the connection or running the statement, it waits 60
		/// seconds and tries once more with the already translated query. Only the second failure
		/// is logged and rethrown.
		/// </summary>
		public void ExecNonQuery(string strQuery, params object[] parameters)
		{
			try
			{
				strQuery = oracleQueryTranslator(strQuery);

				DbCommand command = CreateCommand(strQuery, parameters);
				try
				{
					command.ExecuteNonQuery();
				}
				finally
				{
					command.Connection.Close();
				}
			}
			catch
			{
				// try once more in case of deadlock
				Thread.Sleep(60000);

				try
				{
					DbCommand command = CreateCommand(strQuery, parameters);
					try
					{
						command.ExecuteNonQuery();
					}
					finally
					{
						command.Connection.Close();
					}
				}
				catch (Exception ex)
				{
					log.ErrorFormat("Query Failed: {0}, {1}", strQuery, ex.Message);
					throw new Exception(string.Format("Query Failed: {0}", strQuery), ex);
				}
			}
		}


		/// <summary>
		/// Returns an open reader whose connection stays open. The caller must dispose the reader
		/// and then close command.Connection, as GetItems and GetRecord do.
		/// </summary>
		public DbDataReader ExecQuery(string strQuery, out DbCommand command, params object[] parameters)
		{
			strQuery = oracleQueryTranslator(strQuery);

			command = null;

			try
			{
				command = CreateCommand(strQuery, parameters);
				return command.ExecuteReader();
			}
			catch
			{
				// command is still null here when the connection itself failed to open, so there
				// is nothing to close.
				if (command != null)
				{
					command.Connection.Close();
					command = null;
				}
				// try once more in case of deadlock
				Thread.Sleep(60000);

				try
				{
					command = CreateCommand(strQuery, parameters);
					return command.ExecuteReader();
				}
				catch (Exception ex)
				{
					if (command != null)
					{
						command.Connection.Close();
						command = null;
					}
					log.ErrorFormat("Query Failed: {0}, {1}", strQuery, ex.Message);
					throw new Exception(string.Format("Query Failed: {0}", strQuery), ex);
				}
			}
		}

		private string oracleQueryTranslator(string q)
		{
			if (ProviderName.Contains("Oracle"))
			{
				StringBuilder sb = new StringBuilder(q.Length);
				int state = 0;
				for (int i = 0; i < q.Length; i++)
				{
					char c = q[i];
					if (c == '[' && (state & 2) == 0)
					{
						state |= 1;
					}
					else if (c == ']' && (state & 2) == 0)
					{
						state &= ~1;
					}
					else if (c == '\'')
					{
						if ((state & 2) == 0)
						{ state |= 2; }
						else
						{ state &= ~2; }
					}

					if (c == '@' && (state & 2) == 0 && (state & 1) == 0)
						sb.Append(':');
					// [squarebrackets] obfuscate keywords
					else if ((state & 1) != 0)
						sb.Append(Char.ToUpper(c));
					else if (c == '[' && (state & 2) == 0)
					{
						sb.Append('\"');
					}
					else if (c == ']' && (state & 2) == 0)
					{
						sb.Append('\"');
					}
					else sb.Append(c);
				}
				q = sb.ToString();

				// Trims ';', CR and LF from both ends, because an Oracle command text holds one
				// statement without a terminating semicolon.
				q = q.Trim(new char[] { ';', '\r', '\n' });
			}

			return q;
		}

		/// <summary>
		/// Returns the first column of the first row. On the first attempt, both no row and DBNull
		/// come back as null, which is what the *Exists methods test for.
		/// </summary>
		public object ExecScalar(string strQuery, params object[] parameters)
		{
			strQuery = oracleQueryTranslator(strQuery);

			try
			{
				DbCommand command = CreateCommand(strQuery, parameters);

				try
				{
					object ans = command.ExecuteScalar();
					if (ans is DBNull)
						return null;
					else
						return ans;
				}
				finally
				{
					command.Connection.Close();
				}
			}
			catch
			{
				// try once more in case of deadlock
				Thread.Sleep(60000);

				try
				{
					DbCommand command = CreateCommand(strQuery, parameters);

					try
					{
						return command.ExecuteScalar();
					}
					finally
					{
						command.Connection.Close();
					}
				}
				catch (Exception ex)
				{
					log.ErrorFormat("Query Failed: {0}, {1}", strQuery, ex.Message);
					throw new Exception(string.Format("Query Failed: {0}", strQuery), ex);
				}
			}
		}

		// clever way to get around INSERT not returning a value in some databases
		private int ExecInsertOracle(string strQuery, string tableName, string colName, params object[] parameters)
		{
			strQuery = oracleQueryTranslator(strQuery);

			try
			{
				Oracle.ManagedDataAccess.Client.OracleCommand command = null;
				strQuery += " RETURNING ID INTO :returnId";

				try
				{
					command = CreateCommand(strQuery, parameters) as Oracle.ManagedDataAccess.Client.OracleCommand;
					Oracle.ManagedDataAccess.Client.OracleParameter returnParamater = command.Parameters.Add(new Oracle.ManagedDataAccess.Client.OracleParameter("returnId",
						Oracle.ManagedDataAccess.Client.OracleDbType.Decimal));
					command.ExecuteNonQuery();
					Oracle.ManagedDataAccess.Types.OracleDecimal val = (Oracle.ManagedDataAccess.Types.OracleDecimal)returnParamater.Value;
					return Convert.ToInt32(val.Value);
				}
				catch
				{
					if (command != null)
						command.Connection.Close();
					// try once more in case of deadlock
					Thread.Sleep(90000);

					command = CreateCommand(strQuery, parameters) as Oracle.ManagedDataAccess.Client.OracleCommand;
					Oracle.ManagedDataAccess.Client.OracleParameter returnParamater = command.Parameters.Add(new Oracle.ManagedDataAccess.Client.OracleParameter("returnId",
						Oracle.ManagedDataAccess.Client.OracleDbType.Int32));
					command.ExecuteNonQuery();
					return Convert.ToInt32(returnParamater.Value);
				}
				finally
				{
					// Closes the connection only if it is still open, since the catch block may
					// already have closed it.
					if (command != null && command.Connection.State != ConnectionState.Closed)
						command.Connection.Close();
					command.Dispose();
				}
			}
			catch (Exception ex)
			{
				log.ErrorFormat("Query Failed: {0}, {1}", strQuery, ex.Message);
				throw new Exception(string.Format("Query Failed: {0}", strQuery), ex);
			}
		}

		private int ExecInsertMsSQL(string strQuery, params object[] parameters)
		{
			try
			{
				DbCommand command = null;

				try
				{
					command = CreateCommand(strQuery, parameters);
					command.ExecuteNonQuery();
				}
				catch
				{
					if (command != null)
					{
						command.Connection.Close();
					}
					// try once more in case of deadlock
					Thread.Sleep(90000);

					command = CreateCommand(strQuery, parameters);
					command.ExecuteNonQuery();
				}

				// SqlCe does not support more than one command per connection
				// but SQL Server demands it for @@identity & scopte_identity()
				// http://connect.microsoft.com/SQLServer/feedback/details/294515/sqlce-does-not-close-connections
				command = command.Connection.CreateCommand();
				// Reassigned so that a failure from here on logs the identity query rather than
				// the insert.
				strQuery = "SELECT @@IDENTITY as [Identity]";
				command.CommandText = "SELECT @@IDENTITY as [Identity]";
				object val = command.ExecuteScalar();
				command.Connection.Close();

				// DBNull here means the insert produced no identity value, for example on a table
				// without an identity column.
				if (DBNull.Value.Equals(val))
					throw new Exception("Could not get identity of last insert!");

				return Convert.ToInt32(val);
			}
			catch (Exception ex)
			{
				log.ErrorFormat("Query Failed: {0}, {1}", strQuery, ex.Message);
				throw new Exception(string.Format("Query Failed: {0}", strQuery), ex);
			}
		}

		public int ExecInsert(string strQuery, string tableName, string colName,
			params object[] parameters)
		{
			if (ProviderName.Contains("Oracle"))
				return ExecInsertOracle(strQuery, tableName, colName, parameters);

			return ExecInsertMsSQL(strQuery, parameters);
		}

		/// <summary>
		/// Picks the catalog query for the provider and counts any non-null first column as a
		/// match. Because ExecScalar retries, a failing lookup takes at least 60 seconds; with
		/// bFalseOnError the failure becomes false instead of an exception.
		/// </summary>
		public bool ConstraintExists(string strConstraint, bool bFalseOnError)
		{
			bool bExists = false;
			string strQuery = "";

			try
			{
				if (ProviderName.Contains("SqlServerCe"))
					strQuery = "SELECT * FROM INFORMATION_SCHEMA.TABLE_CONSTRAINTS WHERE [CONSTRAINT_NAME] = @p1";
				else if (ProviderName.Contains("Oracle"))
					strQuery = "SELECT * FROM USER_CONSTRAINTS WHERE UPPER(CONSTRAINT_NAME) = UPPER(@p1)";
				else
					strQuery = "SELECT * FROM sys.objects WHERE type_desc LIKE '%CONSTRAINT' AND name = @p1";

				if (ExecScalar(strQuery, strConstraint) != null)
					bExists = true;
			}
			catch (Exception ex)
			{
				if (bFalseOnError)
				{
					bExists = false;
				}
				else
				{
					throw new Exception(string.Format("ConstraintExists Failed for: {0}" + Environment.NewLine + "{1}", strConstraint, strQuery), ex);
				}
			}

			return bExists;
		}

		public bool TableExists(string strTable, bool bFalseOnError)
		{
			bool bExists = false;
			string strQuery = "";

			try
			{
				if (ProviderName.Contains("SqlServerCe"))
					strQuery = "SELECT * FROM INFORMATION_SCHEMA.TABLES WHERE [TABLE_NAME] = @p1";
				else if (ProviderName.Contains("Oracle"))
					strQuery = "SELECT * FROM user_objects WHERE object_type IN ('TABLE','VIEW') AND UPPER(object_name) = UPPER(@p1)";
				else
					strQuery = "SELECT * FROM sys.tables WHERE name = @p1";

				// Calls CreateCommand directly rather than ExecScalar, so this check has no retry
				// and no 60 second wait, and a failure surfaces at once.
				DbCommand command = CreateCommand(oracleQueryTranslator(strQuery), strTable);

				try
				{
					object val = command.ExecuteScalar();
					if (val != null && !(val is DBNull))
					{
						bExists = true;
					}
				}
				finally
				{
					command.Connection.Close();
				}
			}
			catch (Exception ex)
			{
				if (bFalseOnError)
				{
					bExists = false;
				}
				else
				{
					throw new Exception(string.Format("TableExists Failed for: {0}" + Environment.NewLine + "{1}", strTable, strQuery), ex);
				}
			}

			return bExists;
		}

		/// <summary>
		/// Same pattern as ConstraintExists, restricted to primary-key constraints on the named
		/// table.
		/// </summary>
		public bool TablePrimaryKeyExists(string strTable, bool bFalseOnError)
		{
			bool bExists = false;
			string strQuery = "";

			try
			{
				if (ProviderName.Contains("SqlServerCe"))
					strQuery = "SELECT * FROM INFORMATION_SCHEMA.TABLE_CONSTRAINTS WHERE [CONSTRAINT_TYPE] = 'PRIMARY KEY' AND [TABLE_NAME] = @p1";
				else if (ProviderName.Contains("Oracle"))
					strQuery = "SELECT * FROM USER_CONSTRAINTS WHERE CONSTRAINT_TYPE = 'P'  AND UPPER(TABLE_NAME) = UPPER(@p1)";
				else
					strQuery = "SELECT * FROM sys.key_constraints WHERE type = 'PK' AND parent_object_id = OBJECT_ID(@p1)";

				if (ExecScalar(strQuery, strTable) != null)
					bExists = true;
			}
			catch (Exception ex)
			{
				if (bFalseOnError)
				{
					bExists = false;
				}
				else
				{
					throw new Exception(string.Format("TablePrimaryKeyExists Failed for: {0}" + Environment.NewLine + "{1}", strTable, strQuery), ex);
				}
			}

			return bExists;
		}

		/// <summary>
		/// On Oracle the column name is compared case-insensitively, while the table name must
		/// match exactly as stored.
		/// </summary>
		public bool ColumnExists(string strColumn, string strTable, bool bFalseOnError)
		{
			bool bExists = false;
			string strQuery = "";

			try
			{
				if (ProviderName.Contains("SqlServerCe"))
					strQuery = "SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE [COLUMN_NAME] = @p1 AND [TABLE_NAME] = @p2";
				else if (ProviderName.Contains("Oracle"))
					strQuery = "SELECT column_name FROM   all_tab_cols WHERE UPPER(column_name) = UPPER(@p1) AND TABLE_NAME = (@p2)";
				else
					strQuery = "SELECT * FROM sys.columns WHERE Name = @p1 AND Object_ID = Object_ID(@p2)";

				if (ExecScalar(strQuery, strColumn, strTable) != null)
					bExists = true;
			}
			catch (Exception ex)
			{
				if (bFalseOnError)
				{
					bExists = false;
				}
				else
				{
					throw new Exception(string.Format("ColumnExists Failed for: {0} {1}" + Environment.NewLine + "{2}", strColumn, strTable, strQuery), ex);
				}
			}

			return bExists;
		}

		/// <summary>
		/// Same pattern as ColumnExists, looking up an index on the named table.
		/// </summary>
		public bool IndexExists(string strIndex, string strTable, bool bFalseOnError)
		{
			bool bExists = false;
			string strQuery = "";

			try
			{
				if (ProviderName.Contains("SqlServerCe"))
					strQuery = "SELECT * FROM INFORMATION_SCHEMA.INDEXES WHERE [INDEX_NAME] = @p1 AND [TABLE_NAME] = @p2";
				else if (ProviderName.Contains("Oracle"))
					strQuery = "SELECT * FROM user_indexes WHERE UPPER(INDEX_NAME) = UPPER(@p1) AND UPPER(TABLE_NAME) = UPPER(@p2)";
				else
					strQuery = "SELECT * FROM sys.indexes WHERE Name = @p1 AND Object_ID = Object_ID(@p2)";

				if (ExecScalar(strQuery, strIndex, strTable) != null)
					bExists = true;
			}
			catch (Exception ex)
			{
				if (bFalseOnError)
				{
					bExists = false;
				}
				else
				{
					throw new Exception(string.Format("ColumnExists Failed for: {0} {1}" + Environment.NewLine + "{2}", strIndex, strTable, strQuery), ex);
				}
			}

			return bExists;
		}

		/// <summary>
		/// Reads the database server's current time through a provider-specific query from
		/// SQLLookup. Any failure, including a null result that cannot be cast to DateTime, is
		/// wrapped and rethrown.
		/// </summary>
		public DateTime DataStoreTime
		{
			get
			{
				DateTime dtRes = DateTime.MinValue;
				try
				{
					SQLLookup sqlLookup = SQLLookupFactory.Load(ProviderName);
					dtRes = (DateTime)ExecScalar(sqlLookup.GetFirst(SQLLookupQ.SELECT_TIMESTAMP));
				}
				catch (Exception ex)
				{
					throw new Exception(string.Format("DataStoreTime() failed."), ex);
				}

				return dtRes;
			}
		}

		/// <summary>
		/// Static, so one cached path is shared by every instance once Get39ProgramDataDir has run.
		/// </summary>
		static string strPrevInstallDir = null;

		protected static DbConnection GetConnection(DbProviderFactory factory, string connstring)
		{
			DbConnection conn = factory.CreateConnection();
			conn.ConnectionString = connstring;
			conn.Open();
			return conn;
		}

		/// <summary>
		/// Defaults to the system directory and replaces it with the InstallDir value of an earlier
		/// install's registry key when that key exists. The result is cached even when the lookup
		/// fails, and it ends with a separator so callers can append a file name directly.
		/// </summary>
		protected string Get39ProgramDataDir()
		{
			if (strPrevInstallDir == null)
			{
				strPrevInstallDir = Environment.SystemDirectory;
				RegistryKey rk = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Robo-FTP 3.9");
				if (rk != null)
				{
					try
					{
						strPrevInstallDir = (string)rk.GetValue("InstallDir", "");
						log.InfoFormat("Found Robo-FTP 3.9 installed at {0}", strPrevInstallDir);
					}
					catch
					{
					}
				}
			}

			return strPrevInstallDir + @"\ProgramData\";
		}

		protected string Get39UserDataDir()
		{
			// Builds a folder under the user's Documents path and ends it with a separator,
			// matching Get39ProgramDataDir.
			return Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\Robo-FTP 3.9\";
		}

		/// <summary>
		/// Called after the database connection is estabished.
		/// </summary>
		internal void CreateBaseSchema()
		{
			SQLLookup sqlLookup = SQLLookupFactory.Load(ProviderName);

			// The presence of the "config" table stands for the whole schema: if it exists, no
			// creation statement runs, even if other tables are missing. Statement errors are
			// ignored by ExecNonQueryBatch.
			if (!TableExists("config", true))
			{
				ExecNonQueryBatch(sqlLookup.Get(SQLLookupQ.CREATE_QUARTZ26));
				ExecNonQueryBatch(sqlLookup.Get(SQLLookupQ.CREATE_SCHEDULER311));
			}
		}


		/// <summary>
		/// Looks for FilePart in the program-data and user folders of an earlier install, trying
		/// the 3.10 paths first and the 3.9 ones if those cannot be found, and returns whichever
		/// copy was written later. A missing file counts as DateTime.MinValue, so if one copy is
		/// missing the other wins.
		/// </summary>
		protected string FindPrevPreferredFile(string FilePart)
		{
			DateTime dtProgFile = DateTime.MinValue;
			DateTime dtUserFile = DateTime.MinValue;
			string strProgFile;
			string strUserFile;
			try
			{
				string strInstallDir310 = ConfigHelpers.GetInstallDir("3.10");

				string strProgData310;
				string strUser310;
				ConfigHelpers.GetConfigPaths(strInstallDir310, out strProgData310, out strUser310);

				strProgFile = Path.Combine(strProgData310, FilePart);
				strUserFile = Path.Combine(strUser310, FilePart);
			}
			catch
			{
				// Okay, maybe we never had 3.10 ... could happen
				strProgFile = Get39ProgramDataDir() + FilePart;
				strUserFile = Get39UserDataDir() + FilePart;
			}

			if (File.Exists(strProgFile))
			{
				dtProgFile = File.GetLastWriteTime(strProgFile);
			}
			else
			{
				log.InfoFormat("File {0} not found", strProgFile);
			}

			if (File.Exists(strUserFile))
			{
				dtUserFile = File.GetLastWriteTime(strUserFile);
			}
			else
			{
				log.InfoFormat("File {0} not found", strUserFile);
			}

			if (dtProgFile > dtUserFile)
			{
				return strProgFile;
			}
			else if (dtUserFile > dtProgFile)
			{
				return strUserFile;
			}
			else
			{
				// Reached when both timestamps are equal, including when neither file exists.
				// FilePart must then be at least 13 characters long, or Substring throws; an empty
				// lookup result becomes null.
				string s = Registry.GetLoadFilePath(@"FrameWork\ini", FilePart.Substring(13));
				if (s.Length == 0)
				{
					return null;
				}

				return s;
			}
		}

		/// <param name="strProviderName"></param>
		/// <param name="strConnectionString"></param>
		/// <param name="dataDir">location of where actual file goes</param>
		public static DbProviderFactory OpenOrCreateDB(string strProviderName, string strConnectionString, string dataDir)
		{
			try
			{
				if (strProviderName.Contains("SqlServerCe"))
				{
					// make sure the database exists
					DbConnectionStringBuilder dbConn = new DbConnectionStringBuilder();
					dbConn.ConnectionString = strConnectionString;
					if (dbConn.ContainsKey("Data Source"))
					{
						// File.Exists does not understand the "|DataDirectory|" token, so it is
						// replaced by hand with dataDir.
						string filename = dbConn["Data Source"].ToString().Replace("|DataDirectory|", dataDir);
						if (!File.Exists(filename))
						{
							SqlCeEngine eng = new SqlCeEngine(strConnectionString);
							eng.CreateDatabase();
							LogManager.GetLogger<DataStore>().InfoFormat("Created new sqlce database {0}", filename);
						}
					}
				}

				DbProviderFactory DbFactory = DbProviderFactories.GetFactory(strProviderName);
				using (DbConnection objConn = DbFactory.CreateConnection())
				{
					objConn.ConnectionString = strConnectionString;
					objConn.Open();
					objConn.Close();
				}

				return DbFactory;
			}
			catch (Exception ex)
			{
				LogManager.GetLogger<DataStore>().FatalFormat("Could not connect to {0} using {1}",
					ex, strConnectionString, strProviderName);
				throw;
			}
		}

		/// <summary>
		/// Reset the database connection
		/// </summary>
		public void Reset()
		{
			try
			{
				strProviderName = ProviderName;
				strConnectionString = ConnectionString;
			}
			catch (DbException dbe)
			{
				string msg = string.Format("Could not connect to {0} using {1} from {2} ({3} dd = {4}",
					ConnectionString, ProviderName, config.FilePath, InstallDir, AppDomain.CurrentDomain.GetData("DataDirectory")
				);
				log.Fatal(msg, dbe);
				throw dbe;
			}
			catch (Exception ex)
			{
				string msg = string.Format("Could not connect to {0} using {1} from {2} ({3} dd = {4}",
					ConnectionString, ProviderName, config.FilePath, InstallDir, AppDomain.CurrentDomain.GetData("DataDirectory")
				);
				log.Fatal(msg, ex);
				throw ex;
			}
		}



	}
}
