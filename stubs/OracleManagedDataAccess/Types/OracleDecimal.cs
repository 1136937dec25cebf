// Stands in for the Oracle managed client's OracleDecimal (Oracle.ManagedDataAccess.Types).
namespace Oracle.ManagedDataAccess.Types
{
    public struct OracleDecimal
    {
        public OracleDecimal(decimal value)
        {
            Value = value;
        }

        public decimal Value { get; private set; }
    }
}
