// Stands in for the FTP server service's collection of a server's user accounts, indexed from 1;
// user names are unique without regard to case.
using System;
using System.Collections;
using System.Collections.Generic;

namespace RoboFTPServer
{
    public class RSUserCollection : IEnumerable
    {
        private readonly List<RSUserConfig> m_Items = new List<RSUserConfig>();

        public int Count
        {
            get { return m_Items.Count; }
        }

        public RSUserConfig this[int index]
        {
            get { return m_Items[index - 1]; }
        }

        public void Add(RSUserConfig user)
        {
            if (user == null)
            {
                throw new ArgumentNullException("user");
            }
            RSUserConfig existing = GetUser(user.Name);
            if (existing != null && existing != user)
            {
                throw new ArgumentException(string.Format("A user named '{0}' already exists.", user.Name));
            }
            if (existing == null)
            {
                m_Items.Add(user);
            }
        }

        public void Remove(int index)
        {
            m_Items.RemoveAt(index - 1);
        }

        public RSUserConfig GetUser(string name)
        {
            foreach (RSUserConfig user in m_Items)
            {
                if (string.Equals(user.Name, name, StringComparison.OrdinalIgnoreCase))
                {
                    return user;
                }
            }
            return null;
        }

        public IEnumerator GetEnumerator()
        {
            return m_Items.GetEnumerator();
        }
    }
}
