// Stands in for System.Management.SelectQuery of the .NET Framework: a WQL select query, or a
// bare class name that selects every property of that class.
namespace System.Management
{
    public class SelectQuery : ObjectQuery
    {
        public SelectQuery(string queryOrClassName)
            : base(queryOrClassName.Trim().IndexOf(' ') < 0 ? "select * from " + queryOrClassName.Trim() : queryOrClassName)
        {
        }
    }
}
