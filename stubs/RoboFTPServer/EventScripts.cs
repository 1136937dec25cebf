// Stands in for the FTP server service's per-event script settings of a server or a user.
using System.Collections.Generic;
using System.Xml.Linq;

namespace RoboFTPServer
{
    internal sealed class EventScripts
    {
        private readonly Dictionary<ServerEvents, string> m_Scripts = new Dictionary<ServerEvents, string>();

        public string this[ServerEvents e]
        {
            get
            {
                string script;
                return m_Scripts.TryGetValue(e, out script) ? script : "";
            }
            set { m_Scripts[e] = value ?? ""; }
        }

        public void Write(XElement parent)
        {
            foreach (KeyValuePair<ServerEvents, string> pair in m_Scripts)
            {
                parent.Add(new XElement("Event", new XAttribute("Type", pair.Key.ToString()), pair.Value));
            }
        }

        public void Read(XElement parent)
        {
            foreach (XElement element in parent.Elements("Event"))
            {
                ServerEvents e;
                if (System.Enum.TryParse((string)element.Attribute("Type"), out e))
                {
                    m_Scripts[e] = element.Value;
                }
            }
        }
    }
}
