using System;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Xml.Linq;
using RoboLibrary.Schedule;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RoboServer.Tests
{
    /// <summary>
    /// The install folder ConfigHelpers falls back to when no install is registered: under the
    /// temp folder, which tests/run.sh makes new for each run.
    /// </summary>
    public static class TestInstall
    {
        public static readonly string Dir = Path.Combine(Path.GetTempPath(), "Robo-FTP Server 3.5");

        /// <summary>
        /// The scheduler's port in this run's install: a free one, so no test reaches the
        /// scheduler of another run or program.
        /// </summary>
        public static readonly int SchedulerPort;

        static TestInstall()
        {
            SchedulerPort = FreePort();

            // The scheduler's built-in settings, with this port, as the scheduler service's
            // settings file in the install folder.
            NameValueCollection settings = ImportExport.QuartzConfig;
            Directory.CreateDirectory(Dir);
            new XElement("configuration",
                new XElement("configSections", new XElement("section", new XAttribute("name", "quartz"),
                    new XAttribute("type", typeof(AppSettingsSection).AssemblyQualifiedName))),
                new XElement("quartz", settings.AllKeys.Select(key => Setting(key, settings[key]))),
                new XElement("appSettings", Setting("quartz.scheduler.exporter.port", SchedulerPort.ToString())))
                .Save(Path.Combine(Dir, "SchedulerService.exe.config"));
        }

        private static XElement Setting(string key, string value)
        {
            return new XElement("add", new XAttribute("key", key), new XAttribute("value", value));
        }

        /// <summary>
        /// A loopback port that no listener holds now.
        /// </summary>
        public static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public static string NewFolder(string name)
        {
            string dir = Path.Combine(Path.GetTempPath(), name + "-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
