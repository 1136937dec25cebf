// Stands in for the Oracle managed client's OracleCommand (Oracle.ManagedDataAccess.Client); the
// Oracle client is not available, so nothing here runs a command.
using System;
using System.Data;
using System.Data.Common;

namespace Oracle.ManagedDataAccess.Client
{
    public sealed class OracleCommand : DbCommand
    {
        private readonly OracleParameterCollection parameters = new OracleParameterCollection();

        public new OracleParameterCollection Parameters
        {
            get { return parameters; }
        }

        public override string CommandText { get; set; }

        public override int CommandTimeout { get; set; }

        public override CommandType CommandType { get; set; }

        public override bool DesignTimeVisible { get; set; }

        public override UpdateRowSource UpdatedRowSource { get; set; }

        protected override DbConnection DbConnection { get; set; }

        protected override DbTransaction DbTransaction { get; set; }

        /// <summary>
        /// Throws here, so DbCommand.Parameters fails; the Oracle client returns its parameter
        /// collection.
        /// </summary>
        protected override DbParameterCollection DbParameterCollection
        {
            get { throw NotAvailable(); }
        }

        /// <summary>
        /// Does nothing here, whereas the Oracle client tries to stop a running command.
        /// </summary>
        public override void Cancel()
        {
        }

        public override void Prepare()
        {
            throw NotAvailable();
        }

        public override int ExecuteNonQuery()
        {
            throw NotAvailable();
        }

        public override object ExecuteScalar()
        {
            throw NotAvailable();
        }

        protected override DbParameter CreateDbParameter()
        {
            throw NotAvailable();
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            throw NotAvailable();
        }

        private static NotSupportedException NotAvailable()
        {
            return new NotSupportedException("The Oracle client is not available");
        }
    }
}
