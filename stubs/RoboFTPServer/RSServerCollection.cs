// Stands in for the FTP server service's collection of its servers, indexed from 1 in the order
// added (the console adds the FTP server first and the SFTP server second).
using System;
using System.Collections;
using System.Collections.Generic;

namespace RoboFTPServer
{
    public class RSServerCollection : IEnumerable
    {
        private readonly List<RSServerConfig> m_Items = new List<RSServerConfig>();

        public int Count
        {
            get { return m_Items.Count; }
        }

        public RSServerConfig this[int index]
        {
            get { return m_Items[index - 1]; }
        }

        public void Add(RSServerConfig server)
        {
            if (server == null)
            {
                throw new ArgumentNullException("server");
            }
            if (server.Owner != null && server.Owner != this)
            {
                throw new ArgumentException("The server already belongs to a configuration.");
            }
            if (server.Owner == null)
            {
                server.Owner = this;
                m_Items.Add(server);
            }
        }

        public IEnumerator GetEnumerator()
        {
            return m_Items.GetEnumerator();
        }

        internal int IndexOf(RSServerConfig server)
        {
            return m_Items.IndexOf(server) + 1;
        }
    }
}
