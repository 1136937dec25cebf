// Stands in for System.Management.ManagementObjectCollection of the .NET Framework.
using System.Collections;
using System.Collections.Generic;

namespace System.Management
{
    public class ManagementObjectCollection : ICollection, IEnumerable, IDisposable
    {
        private readonly List<ManagementObject> m_Objects;

        internal ManagementObjectCollection(List<ManagementObject> objects)
        {
            m_Objects = objects;
        }

        public int Count
        {
            get { return m_Objects.Count; }
        }

        public bool IsSynchronized
        {
            get { return false; }
        }

        public object SyncRoot
        {
            get { return this; }
        }

        public void CopyTo(Array array, int index)
        {
            ((ICollection)m_Objects).CopyTo(array, index);
        }

        public IEnumerator GetEnumerator()
        {
            return m_Objects.GetEnumerator();
        }

        /// <summary>
        /// Disposing does nothing in this stub, which holds its objects in a list, whereas the real
        /// collection releases the WMI enumerator behind it.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
