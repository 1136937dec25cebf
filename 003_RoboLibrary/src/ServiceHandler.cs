/*
 * Binds one grid row to a service whose name is in the row's first cell, and shows that service's
 * pipe output in the row. It starts and stops the service by running SrvInstaller.exe from the
 * configured install folder. After a successful start, a pool thread connects the pipe, and
 * StartRead arms an optional watchdog from the NATO setting before reading. If the watchdog fires,
 * the service is stopped, started again through ServiceController and the pipe reconnected; if the
 * pipe ends while running, one reconnect is tried. Status text goes to the second cell and an icon
 * to the third, both set on the grid's UI thread.
 */
using System;
using System.Collections.Generic;
using System.IO.Pipes;
using System.Diagnostics;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using System.Drawing;
using System.ServiceProcess;
using System.ComponentModel;
using RoboLibrary.Properties;

namespace RoboLibrary
{
    public class ServiceHandler : PipeProcess
    {
        /// <summary>
        /// Icons for the third cell, chosen by status in UpdateStatus; Defaulticon serves any other
        /// non-empty status.
        /// </summary>
        private static Icon Defaulticon = new Icon(Resources.iconAcceptable, 16, 16);
        private static Icon Badicon = new Icon(Resources.iconBad, 16, 16);
        private static Icon Acceptableicon = new Icon(Resources.iconAcceptableAlt, 16, 16);
        private static Icon Goodicon = new Icon(Resources.iconGood, 16, 16);

        /// <summary>
        /// The row this handler shows; its Tag points back here.
        /// </summary>
        protected DataGridViewRow m_ServiceRow;
        private IConfigManager m_Registry;

        private delegate void RemoveRowDelegate(DataGridViewRow row);

        /// <summary>
        /// The first cell supplies both the pipe name suffix and the ServicesDefined key that holds
        /// this service's settings.
        /// </summary>
        public ServiceHandler(IConfigManager registry, DataGridViewRow row) : base(row.Cells[0].Value.ToString())
        {
            m_ServiceRow = row;
            row.Tag = this;
            m_Registry = registry.DescendPath(@"ServicesDefined\" + row.Cells[0].Value, false);
            // There is no watchdog until StartRead reads the NATO setting.
            m_tNato = null;
        }

        /// <summary>
        /// Starts the service only if StartService is set in its settings; a null m_Registry skips
        /// it.
        /// </summary>
        public void StartServiceIfAuto()
        {
            if (m_Registry == null)
            {
                return;
            }

            if (m_Registry.Read("StartService", false))
            {
                StartService();
            }
        }

        /// <summary>
        /// NATO is read in seconds, so 60 gives a 60000 ms one-shot timer, and 0 or less leaves no
        /// watchdog. The old timer is disposed first so only one can fire.
        /// </summary>
        private void StartRead()
        {
            m_nNato = m_Registry.Read<int>("NATO",0) * 1000;
            if (m_tNato != null)
            {
                m_tNato.Dispose();
            }
            if (m_nNato > 0)
            {
                m_tNato = new System.Threading.Timer(new TimerCallback(TimeoutHandler), null, m_nNato, -1);
            }
            else
            {
                m_tNato = null;
            }

            BeginRead();
        }


        /// <summary>
        /// Attaches to a service that may already be running. ConnectPipe reports its own failures
        /// by returning false, and anything else thrown shows Service Down.
        /// </summary>
        public void StartThread(int waitforseconds)
        {
            try
            {
                if (ConnectPipe(waitforseconds))
                {
                    StartRead();
                }
            }
            catch(Exception ex)
            {
                logger.Debug("Could not connect to pipe",ex);
                UpdateStatus("Service Down", "");
            }
        }

        /// <summary>
        /// Runs the helper asynchronously; the Exited handler maps its exit code to a status update
        /// or a message box.
        /// </summary>
        public void StartService()
        {
            Process proc = new Process();
            proc.StartInfo.FileName = m_Registry.InstallDir + "SrvInstaller.exe";
            proc.StartInfo.Arguments = "-dstrt " + m_ServiceRow.Cells[0].Value;
            proc.EnableRaisingEvents = true;
            // Raised on a thread pool thread because no SynchronizingObject is set, so
            // UpdateStatus has to marshal to the grid.
            proc.Exited += delegate(object sender, EventArgs o)
            {
                Win32Exception ex;

                switch (proc.ExitCode)
                {
                    case (int)Win32.SrvError.e_sstart_no_error:
                        UpdateStatus("Service Starting", "none");
                        // Connects off the exit callback and allows up to 30 seconds for the pipe
                        // to appear after the service starts.
                        ThreadPool.QueueUserWorkItem(delegate(Object state)
                        {
                            if (ConnectPipe(30))
                            {
                                StartRead();

                            }
                            else
                            {
                                UpdateStatus("Service timed out", "bad");
                            }
                        });
                        break;

                    case (int)Win32.SrvError.e_sstart_license_failed:
                        MessageBox.Show("Robo-FTP License Failure", "Dashboard");
                        break;

                    case (int)Win32.SrvError.e_sstart_max_svc_reached:
                        MessageBox.Show("Maximum number of supported Robo-FTP services currently active", "Dashboard");
                        break;

                    case (int)Win32.SrvError.e_sstart_service_install:
                        MessageBox.Show("Could not install service into services manager", "Dashboard");
                        break;

                    case (int)Win32.SrvError.e_sstart_reg_alter_failed:
                        MessageBox.Show("Could not alter service definition", "Dashboard");
                        break;

                    case (int)Win32.SrvError.e_sstart_reg_read_failed:
                        MessageBox.Show("Could not read from registry", "Dashboard");
                        break;

                    case (int)Win32.SrvError.e_sstart_script_read_failed:
                        MessageBox.Show("Could not read script file", "Dashboard");
                        break;

                    case (int)Win32.SrvError.e_sstart_invalid_name:
                        MessageBox.Show("Invalid service name", "Dashboard");
                        break;

                    case (int)Win32.SrvError.e_sstart_already_installed:
                        MessageBox.Show("Service already installed.", "Dashboard");
                        break;


                    default:
                        // Other positive codes are read as Windows error codes to get a system
                        // message; zero or negative ones are shown as plain numbers.
                        if (proc.ExitCode > 0)
                        {
                            ex = new Win32Exception(proc.ExitCode);
                            MessageBox.Show("Error Starting Service: " + ex.Message, "Dashboard");

                        }
                        else
                        {
                            MessageBox.Show("Unexpected error Starting Service: " + proc.ExitCode, "Dashboard");
                        }
                        break;
                }
            };
            proc.Start();
        }

        /// <summary>
        /// Returns the helper process so the caller can wait on it; the row and the settings stay.
        /// </summary>
        public Process StopService()
        {
            ProcessStartInfo p = new ProcessStartInfo();
            p.FileName = m_Registry.InstallDir + "SrvInstaller.exe";
            p.Arguments = "-dstop " + m_ServiceRow.Cells[0].Value;
            return Process.Start(p);
        }

        /// <summary>
        /// Stops the service, then on exit removes its settings key and its grid row; the passed
        /// registry supplies both the install folder and the key root.
        /// </summary>
        public void DeleteService(IConfigManager registry)
        {
            Process p = new Process();
            p.StartInfo.FileName = System.IO.Path.Combine(registry.InstallDir, "SrvInstaller.exe");
            p.StartInfo.Arguments = "-dstop " + m_ServiceRow.Cells[0].Value;
            p.EnableRaisingEvents = true;
            p.SynchronizingObject = m_ServiceRow.DataGridView;
            p.Exited += delegate(object sender, EventArgs o)
            {
                registry.DeleteKey(@"ServicesDefined\" + m_ServiceRow.Cells[0].Value);
                // This runs on the grid's UI thread because the grid is the process's
                // SynchronizingObject.
                m_ServiceRow.DataGridView.Rows.Remove(m_ServiceRow);
            };
            p.Start();

        }

        /// <summary>
        /// Through Dispose, this also clears m_bRun and closes the log window.
        /// </summary>
        public void DisconnectPipe()
        {
            Dispose();
        }

        /// <summary>
        /// Stops the timer so it cannot fire again while the restart runs; the work goes to a pool
        /// thread because stopping and starting each wait up to a minute.
        /// </summary>
        public void TimeoutHandler(Object state)
        {
            m_tNato.Change(-1, -1);

            ThreadPool.QueueUserWorkItem(delegate(Object o)
               {
                   string name=m_ServiceRow.Cells[0].Value as string;

                   ServiceController sc = new ServiceController(name);

                   try
                   {
                       // WaitForStatus throws if the state is not reached within one minute, which
                       // lands in the catch below.
                       if (sc.Status != ServiceControllerStatus.Stopped)
                       {
                           sc.Stop();
                           sc.WaitForStatus(ServiceControllerStatus.Stopped, new TimeSpan(0, 1, 0));
                       }

                       UpdateStatus("Restarting Service", "good");

                       sc.Start();
                       sc.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(0, 1, 0));

                       // Re-armed before reconnecting, so a restart that yields no data is retried
                       // after another interval.
                       m_tNato.Change(m_nNato, -1);

                       if (ConnectPipe(30))
                       {
                           StartRead();
                       }
                       else
                       {
                           UpdateStatus("Service timed out", "bad");
                       }
                   }
                   catch (Exception ex)
                   {
                       logger.Error("Could not restart service for nato",ex);
                       // Re-arms so the next interval retries the restart; if a new StartRead has
                       // already disposed the timer, the exception is ignored.
                       try
                       {
                           m_tNato.Change(m_nNato, -1);
                       }
                       catch (ObjectDisposedException)
                       {
                       }
                   }
               });
        }

        /// <summary>
        /// Runs when the pipe ends or a read fails, and is skipped after Dispose (pipe null or
        /// m_bRun false). ConnectPipe(0) makes a single attempt, which fails at once if the pipe no
        /// longer exists.
        /// </summary>
        protected override void PipeExceptionHandler(Exception ex)
        {
            if (pipe != null && m_bRun)
            {
                if (ConnectPipe(0))
                {
                    StartRead();
                }
                else
                {
                    UpdateStatus("Service Stopped", "");
                }
            }
        }

        /// <summary>
        /// Examples: status "warning" shows Acceptableicon, "error" shows Badicon and "none" shows
        /// Defaulticon; a null or empty status changes only the text.
        /// </summary>
        protected override void UpdateStatus(string m, string s)
        {
            Action<string,string> act=delegate(string message , string status)
            {
                // Cell errors are swallowed so a status update cannot throw into the read callback
                // or timer thread that raised it.
                try
                {
                    m_ServiceRow.Cells[1].Value = message;

                    if (status != null && status.Length > 0)
                    {
                        if (status == "bad" || status.StartsWith("err"))
                        {
                            m_ServiceRow.Cells[2].Value = Badicon;
                        }
                        else if (status == "good")
                        {
                            m_ServiceRow.Cells[2].Value = Goodicon;
                        }
                        else if (status == "accept" || status.StartsWith("warn"))
                        {
                            m_ServiceRow.Cells[2].Value = Acceptableicon;
                        }
                        else
                        {
                            m_ServiceRow.Cells[2].Value = Defaulticon;
                        }
                    }
                    m_ServiceRow.DataGridView.Update();
                }
                catch
                {
                }
            };

            // A row removed from its grid has no DataGridView, so the update is dropped.
            DataGridView dgv = m_ServiceRow.DataGridView;

            if (dgv != null)
            {
                if (dgv.InvokeRequired)
                {
                    // Invoke blocks the calling thread until the UI thread has applied the change.
                    dgv.Invoke(act, m, s);
                }
                else
                {
                    act(m, s);
                }
            }
        }
    }
}
