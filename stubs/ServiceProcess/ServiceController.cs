// Stands in for System.ServiceProcess.ServiceController of the .NET Framework, which Mono does
// not implement: it reads and changes the services in the service table (ServiceTable.cs).
using System.ComponentModel;
using System.IO;
using System.Threading;

namespace System.ServiceProcess
{
    public class ServiceController : Component
    {
        private const int ERROR_FILE_NOT_FOUND = 2;
        private const int ERROR_SERVICE_ALREADY_RUNNING = 1056;
        private const int ERROR_SERVICE_DISABLED = 1058;
        private const int ERROR_SERVICE_DOES_NOT_EXIST = 1060;
        private const int ERROR_SERVICE_NOT_ACTIVE = 1062;

        private string m_Name;
        private bool m_StatusKnown;
        private ServiceControllerStatus m_Status;

        public ServiceController(string name)
        {
            m_Name = name;
        }

        public string ServiceName
        {
            get { return m_Name; }
            set
            {
                m_Name = value;
                Refresh();
            }
        }

        /// <summary>
        /// Read from the table once and kept until Refresh, Close or WaitForStatus.
        /// </summary>
        public ServiceControllerStatus Status
        {
            get
            {
                if (!m_StatusKnown)
                {
                    ServiceEntry entry = ServiceTable.Find(m_Name);
                    if (entry == null)
                    {
                        throw new InvalidOperationException(string.Format("Service {0} was not found on computer '.'.", m_Name),
                            new Win32Exception(ERROR_SERVICE_DOES_NOT_EXIST));
                    }
                    m_Status = ParseState(entry.State);
                    m_StatusKnown = true;
                }
                return m_Status;
            }
        }

        /// <summary>
        /// Marks the service as running. It must exist, not be disabled, be stopped, and its
        /// executable (PathName) must exist.
        /// </summary>
        public void Start()
        {
            Exception error = null;
            ServiceTable.Update(entries =>
            {
                ServiceEntry entry = ServiceTable.Find(entries, m_Name);
                if (entry == null)
                {
                    error = CannotOpen();
                }
                else if (string.Equals(entry.StartMode, "Disabled", StringComparison.OrdinalIgnoreCase))
                {
                    error = CannotStart(ERROR_SERVICE_DISABLED);
                }
                else if (ParseState(entry.State) != ServiceControllerStatus.Stopped)
                {
                    error = CannotStart(ERROR_SERVICE_ALREADY_RUNNING);
                }
                else if (!File.Exists(entry.PathName))
                {
                    error = CannotStart(ERROR_FILE_NOT_FOUND);
                }
                else
                {
                    // The state becomes Running at once and nothing is launched, unlike the .NET
                    // Framework, where Start only asks the service to run and the status goes
                    // through StartPending.
                    entry.State = ServiceControllerStatus.Running.ToString();
                }
            });
            if (error != null)
            {
                throw error;
            }
        }

        public void Stop()
        {
            Exception error = null;
            ServiceTable.Update(entries =>
            {
                ServiceEntry entry = ServiceTable.Find(entries, m_Name);
                if (entry == null)
                {
                    error = CannotOpen();
                }
                else if (ParseState(entry.State) == ServiceControllerStatus.Stopped)
                {
                    error = new InvalidOperationException(string.Format("Cannot stop {0} service on computer '.'.", m_Name),
                        new Win32Exception(ERROR_SERVICE_NOT_ACTIVE));
                }
                else
                {
                    // The state becomes Stopped at once and running dependents are left alone,
                    // unlike the .NET Framework, which stops them first and goes through
                    // StopPending.
                    entry.State = ServiceControllerStatus.Stopped.ToString();
                }
            });
            if (error != null)
            {
                throw error;
            }
            m_Status = ServiceControllerStatus.Stopped;
            m_StatusKnown = true;
        }

        public void WaitForStatus(ServiceControllerStatus desiredStatus, TimeSpan timeout)
        {
            DateTime end = DateTime.UtcNow + timeout;
            Refresh();
            while (Status != desiredStatus)
            {
                if (DateTime.UtcNow >= end)
                {
                    throw new TimeoutException("Time out has expired and the operation has not been completed.");
                }
                Thread.Sleep(250);
                Refresh();
            }
        }

        public void Refresh()
        {
            m_StatusKnown = false;
        }

        public void Close()
        {
            m_StatusKnown = false;
        }

        private Exception CannotOpen()
        {
            return new InvalidOperationException(string.Format("Cannot open {0} service on computer '.'.", m_Name),
                new Win32Exception(ERROR_SERVICE_DOES_NOT_EXIST));
        }

        private Exception CannotStart(int error)
        {
            return new InvalidOperationException(string.Format("Cannot start service {0} on computer '.'.", m_Name),
                new Win32Exception(error));
        }

        private static ServiceControllerStatus ParseState(string state)
        {
            ServiceControllerStatus status;
            if (Enum.TryParse((state ?? "").Replace(" ", ""), true, out status))
            {
                return status;
            }
            return ServiceControllerStatus.Stopped;
        }
    }
}
