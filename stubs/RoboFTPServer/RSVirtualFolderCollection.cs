// Stands in for the FTP server service's collection of a user's virtual folders, indexed from 1.
using System.Collections;
using System.Collections.Generic;

namespace RoboFTPServer
{
    public class RSVirtualFolderCollection : IEnumerable
    {
        private readonly List<RSVirtualFolder> m_Items = new List<RSVirtualFolder>();

        public int Count
        {
            get { return m_Items.Count; }
        }

        public RSVirtualFolder this[int index]
        {
            get { return m_Items[index - 1]; }
        }

        public void Add(RSVirtualFolder folder)
        {
            if (folder == null)
            {
                throw new System.ArgumentNullException("folder");
            }
            m_Items.Add(folder);
        }

        public void Clear()
        {
            m_Items.Clear();
        }

        public IEnumerator GetEnumerator()
        {
            return m_Items.GetEnumerator();
        }
    }
}
