// Stands in for the Oracle managed client's OracleDbType (Oracle.ManagedDataAccess.Client).
namespace Oracle.ManagedDataAccess.Client
{
    public enum OracleDbType
    {
        Decimal = 107,
        Int32 = 112
    }
}
