using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Quartz;
using RoboLibrary;
using RoboLibrary.Schedule;
using RoboLibraryExample;

namespace RoboServer.Tests
{
    /// <summary>
    /// RoboLibrary's example program, started on the test install as the scheduler service that
    /// clients reach, and stopped when disposed.
    /// </summary>
    public sealed class ExampleHost : IDisposable
    {
        private readonly Process process;

        public ExampleHost()
        {
            string exe = typeof(ExampleWindow).Assembly.Location;
            process = Process.Start(new ProcessStartInfo(exe, "-service") { UseShellExecute = false, RedirectStandardInput = true });
            for (DateTime until = DateTime.Now.AddSeconds(60); ; Thread.Sleep(200))
            {
                try
                {
                    using (TcpClient probe = new TcpClient())
                    {
                        probe.Connect(IPAddress.Loopback, TestInstall.SchedulerPort);
                    }
                    return;
                }
                catch (SocketException)
                {
                    if (process.HasExited || DateTime.Now > until)
                    {
                        Dispose();
                        throw new TimeoutException("The example program exported no scheduler");
                    }
                }
            }
        }

        /// <summary>
        /// The scheduler a client of this process reaches through ScheduleStore(null). A store made
        /// earlier in the run, when no scheduler was there to reach, stays the process's store
        /// without one; the proxy is then made as its constructor makes it.
        /// </summary>
        public static IScheduler Client()
        {
            bool first = ScheduleStore.Store == null;
            ScheduleStore store = new ScheduleStore(null);
            if (!first && store.Scheduler == null)
            {
                DataConfig.s_scheduler = ScheduleStore.Store.CreateProxiedScheduler();
            }
            return store.Scheduler;
        }

        public void Dispose()
        {
            process.StandardInput.Close();
            if (!process.WaitForExit(20000))
            {
                process.Kill();
            }
            process.WaitForExit();
            process.Dispose();
        }
    }
}
