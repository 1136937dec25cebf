// Stands in for System.Management.ManagementObject of the .NET Framework.
using System.Collections.Generic;

namespace System.Management
{
    public class ManagementObject : ManagementBaseObject
    {
        internal ManagementObject(Dictionary<string, object> properties)
            : base(properties)
        {
        }
    }
}
