// Stands in for System.Management.ManagementBaseObject of the .NET Framework: the properties a
// query selected, looked up by name without regard to case.
using System.Collections.Generic;

namespace System.Management
{
    public class ManagementBaseObject
    {
        private readonly Dictionary<string, object> m_Properties;

        internal ManagementBaseObject(Dictionary<string, object> properties)
        {
            m_Properties = new Dictionary<string, object>(properties, StringComparer.OrdinalIgnoreCase);
        }

        public object this[string propertyName]
        {
            get
            {
                object value;
                if (!m_Properties.TryGetValue(propertyName, out value))
                {
                    throw new ManagementException("Not found");
                }
                return value;
            }
        }
    }
}
