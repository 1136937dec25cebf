// Stands in for System.Management.ManagementObjectSearcher of the .NET Framework, which Mono does
// not implement: it answers WQL select queries on Win32_Service from the service table
// (ServiceTable.cs), with where clauses of equality tests joined by "and".
using System.Collections.Generic;
using System.ComponentModel;
using System.ServiceProcess;
using System.Text;
using System.Text.RegularExpressions;

namespace System.Management
{
    public class ManagementObjectSearcher : Component
    {
        /// <summary>
        /// Only these eight of Win32_Service's properties exist here, so selecting or testing any
        /// other one, such as ProcessId, throws, though WMI has it.
        /// </summary>
        private static readonly string[] ServiceProperties =
        {
            "Name", "DisplayName", "Description", "PathName", "StartMode", "StartName", "State", "Started"
        };

        private static readonly Regex SelectPattern = new Regex(
            @"^\s*select\s+(?<props>.+?)\s+from\s+(?<class>\w+)(\s+where\s+(?<where>.+?))?\s*$",
            RegexOptions.IgnoreCase | RegexOptions.Singleline);

        private static readonly Regex ConditionPattern = new Regex(
            @"\G\s*(?<prop>\w+)\s*=\s*(?:'(?<value>(?:\\.|[^'\\])*)'|""(?<value>(?:\\.|[^""\\])*)"")\s*(?:and\b|$)",
            RegexOptions.IgnoreCase);

        private readonly ObjectQuery m_Query;

        public ManagementObjectSearcher(ObjectQuery query)
        {
            m_Query = query;
        }

        public ManagementObjectCollection Get()
        {
            Match select = SelectPattern.Match(m_Query.QueryString ?? "");
            if (!select.Success)
            {
                throw new ManagementException("Invalid query");
            }
            // Any class other than Win32_Service throws here, whereas the real searcher passes the
            // query to WMI for whatever class it names.
            if (!string.Equals(select.Groups["class"].Value, "Win32_Service", StringComparison.OrdinalIgnoreCase))
            {
                throw new ManagementException("Invalid class");
            }

            List<string> selected = new List<string>();
            string props = select.Groups["props"].Value.Trim();
            if (props == "*")
            {
                selected.AddRange(ServiceProperties);
            }
            else
            {
                foreach (string prop in props.Split(','))
                {
                    selected.Add(PropertyName(prop.Trim()));
                }
            }

            List<KeyValuePair<string, string>> conditions = new List<KeyValuePair<string, string>>();
            if (select.Groups["where"].Success)
            {
                string where = select.Groups["where"].Value;
                int position = 0;
                while (position < where.Length)
                {
                    Match condition = ConditionPattern.Match(where, position);
                    if (!condition.Success || condition.Length == 0)
                    {
                        throw new ManagementException("Invalid query");
                    }
                    conditions.Add(new KeyValuePair<string, string>(PropertyName(condition.Groups["prop"].Value),
                        Unescape(condition.Groups["value"].Value)));
                    position = condition.Index + condition.Length;
                }
            }

            List<ManagementObject> result = new List<ManagementObject>();
            foreach (ServiceEntry entry in ServiceTable.Load())
            {
                Dictionary<string, object> all = Properties(entry);
                bool matches = true;
                foreach (KeyValuePair<string, string> condition in conditions)
                {
                    if (!string.Equals(Convert.ToString(all[condition.Key]), condition.Value, StringComparison.OrdinalIgnoreCase))
                    {
                        matches = false;
                    }
                }
                if (matches)
                {
                    Dictionary<string, object> values = new Dictionary<string, object>();
                    foreach (string prop in selected)
                    {
                        values[prop] = all[prop];
                    }
                    result.Add(new ManagementObject(values));
                }
            }
            return new ManagementObjectCollection(result);
        }

        private static string PropertyName(string name)
        {
            foreach (string prop in ServiceProperties)
            {
                if (string.Equals(prop, name, StringComparison.OrdinalIgnoreCase))
                {
                    return prop;
                }
            }
            throw new ManagementException("Invalid query");
        }

        private static string Unescape(string value)
        {
            StringBuilder text = new StringBuilder();
            for (int i = 0; i < value.Length; i++)
            {
                if (value[i] == '\\' && i + 1 < value.Length)
                {
                    i++;
                }
                text.Append(value[i]);
            }
            return text.ToString();
        }

        private static Dictionary<string, object> Properties(ServiceEntry entry)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            values["Name"] = entry.Name;
            values["DisplayName"] = entry.DisplayName;
            values["Description"] = entry.Description;
            values["PathName"] = entry.PathName;
            values["StartMode"] = entry.StartMode;
            values["StartName"] = entry.StartName;
            values["State"] = Regex.Replace(entry.State, "(?<=[a-z])(?=[A-Z])", " ");
            values["Started"] = string.Equals(entry.State, "Running", StringComparison.OrdinalIgnoreCase);
            return values;
        }
    }
}
