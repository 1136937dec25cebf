// Stands in for System.Management.ObjectQuery of the .NET Framework.
namespace System.Management
{
    public class ObjectQuery
    {
        public ObjectQuery(string query)
        {
            QueryString = query;
        }

        public string QueryLanguage
        {
            get { return "WQL"; }
        }

        public virtual string QueryString { get; set; }
    }
}
