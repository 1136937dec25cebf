// Stands in for the Oracle managed client's OracleParameterCollection (Oracle.ManagedDataAccess.Client).
using System;

namespace Oracle.ManagedDataAccess.Client
{
    public sealed class OracleParameterCollection
    {
        public OracleParameter Add(OracleParameter param)
        {
            throw new NotSupportedException("The Oracle client is not available");
        }
    }
}
