/*
 * Holds the manager's lock for a using block, reloading the file on entry if it changed. Dispose
 * releases the lock once and saves nothing.
 */
using System;

namespace RoboLibrary.Shared
{
    public class ReadLock : IDisposable
    {
        private ReaderWriterManager m_Manager;

        public ReadLock(ReaderWriterManager manager)
        {
            manager.Enter();
            m_Manager = manager;
        }

        public void Dispose()
        {
            if (m_Manager != null)
            {
                m_Manager.Exit();
                m_Manager = null;
            }
        }
    }
}
