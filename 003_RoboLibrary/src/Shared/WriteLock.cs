/*
 * Holds the manager's lock for a using block. Dispose saves the document and then releases the
 * lock even if saving throws; a second Dispose does nothing.
 */
using System;

namespace RoboLibrary.Shared
{
    public class WriteLock : IDisposable
    {
        private ReaderWriterManager m_Manager;

        public WriteLock(ReaderWriterManager manager)
        {
            manager.Enter();
            m_Manager = manager;
        }

        public void Dispose()
        {
            if (m_Manager != null)
            {
                try
                {
                    m_Manager.SaveDocument();
                }
                finally
                {
                    m_Manager.Exit();
                    m_Manager = null;
                }
            }
        }
    }
}
