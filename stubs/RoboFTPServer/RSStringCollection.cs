// Stands in for the FTP server service's RSStringCollection: a list of strings indexed from 1.
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;

namespace RoboFTPServer
{
    public class RSStringCollection : IEnumerable
    {
        private readonly List<string> m_Items = new List<string>();

        public int Count
        {
            get { return m_Items.Count; }
        }

        public string this[int index]
        {
            get { return m_Items[index - 1]; }
        }

        public void Add(string value)
        {
            m_Items.Add(value ?? "");
        }

        public void Clear()
        {
            m_Items.Clear();
        }

        public IEnumerator GetEnumerator()
        {
            return m_Items.GetEnumerator();
        }

        internal void Write(XElement parent, string name)
        {
            foreach (string item in m_Items)
            {
                parent.Add(new XElement(name, item));
            }
        }

        internal void Read(XElement parent, string name)
        {
            foreach (XElement element in parent.Elements(name))
            {
                m_Items.Add(element.Value);
            }
        }
    }
}
