// Stands in for the FTP server service's storage of one configuration object's settings: named
// values kept as text, written to and read from XML attributes of the configuration file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;

namespace RoboFTPServer
{
    internal sealed class SettingBag
    {
        private readonly Dictionary<string, string> m_Values = new Dictionary<string, string>();
        private readonly Dictionary<string, string> m_Defaults;

        public SettingBag(Dictionary<string, string> defaults)
        {
            m_Defaults = defaults;
        }

        public string GetString(string name)
        {
            string value;
            if (m_Values.TryGetValue(name, out value) || m_Defaults.TryGetValue(name, out value))
            {
                return value;
            }
            return "";
        }

        public int GetInt(string name)
        {
            int value;
            return int.TryParse(GetString(name), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        public bool GetBool(string name)
        {
            return string.Equals(GetString(name), "true", StringComparison.OrdinalIgnoreCase);
        }

        public T GetEnum<T>(string name) where T : struct
        {
            T value;
            return Enum.TryParse(GetString(name), out value) ? value : default(T);
        }

        public void Set(string name, string value)
        {
            m_Values[name] = value ?? "";
        }

        public void Set(string name, int value)
        {
            m_Values[name] = value.ToString(CultureInfo.InvariantCulture);
        }

        public void Set(string name, bool value)
        {
            m_Values[name] = value ? "true" : "false";
        }

        public void Set<T>(string name, T value) where T : struct
        {
            m_Values[name] = value.ToString();
        }

        public void Write(XElement element)
        {
            foreach (KeyValuePair<string, string> pair in m_Defaults)
            {
                element.SetAttributeValue(pair.Key, GetString(pair.Key));
            }
            foreach (KeyValuePair<string, string> pair in m_Values)
            {
                element.SetAttributeValue(pair.Key, pair.Value);
            }
        }

        public void Read(XElement element)
        {
            foreach (XAttribute attribute in element.Attributes())
            {
                m_Values[attribute.Name.LocalName] = attribute.Value;
            }
        }
    }
}
