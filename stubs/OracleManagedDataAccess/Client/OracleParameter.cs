// Stands in for the Oracle managed client's OracleParameter (Oracle.ManagedDataAccess.Client).
namespace Oracle.ManagedDataAccess.Client
{
    public sealed class OracleParameter
    {
        public OracleParameter(string parameterName, OracleDbType oraType)
        {
            ParameterName = parameterName;
            OracleDbType = oraType;
        }

        public string ParameterName { get; set; }

        public OracleDbType OracleDbType { get; set; }

        public object Value { get; set; }
    }
}
