/*
 * All access goes through one monitor. The recorded last write time is the shared state: Load and
 * SaveDocument set it, and Enter reloads only when the file's time differs, so the manager's own
 * saves never cause a reload.
 */
using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Xml;

namespace RoboLibrary.Shared
{
    /// <summary>
    /// Holds one XML settings file. Locks are taken through ReadLock and WriteLock; each lock
    /// reloads the file when another writer changed it, and a WriteLock saves it when released.
    /// </summary>
    public class ReaderWriterManager : IDisposable
    {
        private readonly object m_Sync = new object();
        private readonly string m_RootXPath;
        private readonly string m_DefaultXml;
        private DateTime m_LoadedWriteTime = DateTime.MinValue;

        public ReaderWriterManager(string fileName, string rootXPath, string defaultXml)
        {
            FileName = fileName;
            m_RootXPath = rootXPath;
            m_DefaultXml = defaultXml;
            Document = new XmlDocument();
            Load();
            // If the file is missing but default XML was loaded, the defaults are written out so
            // the file exists. A failed write is ignored, and CanWrite then reports false.
            if (!File.Exists(FileName) && Readable)
            {
                try
                {
                    SaveDocument();
                }
                catch (Exception)
                {
                }
            }
            Writable = CanWrite();
        }

        public string FileName { get; private set; }
        public XmlDocument Document { get; private set; }
        public bool Readable { get; private set; }
        public bool Writable { get; private set; }

        /// <summary>
        /// A file is accepted only if it parses and, when a root XPath is given, has a node there.
        /// Otherwise any default XML is loaded into the existing Document; with no default,
        /// Readable stays false and Document keeps its old content.
        /// </summary>
        private void Load()
        {
            Readable = false;
            try
            {
                if (File.Exists(FileName))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(FileName);
                    // The time is recorded before the root check, so a rejected file is not
                    // reloaded until it changes again.
                    m_LoadedWriteTime = File.GetLastWriteTimeUtc(FileName);
                    if (m_RootXPath == null || doc.SelectSingleNode(m_RootXPath) != null)
                    {
                        Document = doc;
                        Readable = true;
                        return;
                    }
                }
            }
            catch (Exception)
            {
            }
            if (m_DefaultXml != null)
            {
                Document.LoadXml(m_DefaultXml);
                Readable = true;
            }
        }

        /// <summary>
        /// Opens the existing file for read and write and closes it at once; a missing file or any
        /// failure gives false.
        /// </summary>
        private bool CanWrite()
        {
            try
            {
                using (new FileStream(FileName, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite))
                {
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// If the check throws, the monitor is released before rethrowing, because the lock
        /// object's constructor never finishes and its Dispose would never run.
        /// </summary>
        internal void Enter()
        {
            System.Threading.Monitor.Enter(m_Sync);
            try
            {
                if (File.Exists(FileName) && File.GetLastWriteTimeUtc(FileName) != m_LoadedWriteTime)
                    Load();
            }
            catch (Exception)
            {
                System.Threading.Monitor.Exit(m_Sync);
                throw;
            }
        }

        internal void Exit()
        {
            System.Threading.Monitor.Exit(m_Sync);
        }

        /// <summary>
        /// The monitor is reentrant, so WriteLock can call this while already holding it. The
        /// directory is created if needed, the file is truncated and rewritten, and the new write
        /// time is recorded.
        /// </summary>
        public void SaveDocument()
        {
            lock (m_Sync)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(FileName));
                using (FileStream fs = new FileStream(FileName, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    Document.Save(fs);
                }
                m_LoadedWriteTime = File.GetLastWriteTimeUtc(FileName);
                Writable = true;
            }
        }

        /// <summary>
        /// Gives the current user full control of the settings file.
        /// </summary>
        public void SetCurrentUserPermission()
        {
            FileSecurity security = File.GetAccessControl(FileName);
            security.AddAccessRule(new FileSystemAccessRule(WindowsIdentity.GetCurrent().User,
                FileSystemRights.FullControl, AccessControlType.Allow));
            File.SetAccessControl(FileName, security);
        }

        public void Dispose()
        {
        }
    }
}
