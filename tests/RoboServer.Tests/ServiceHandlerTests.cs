using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using RoboLibrary;
using Xunit;

namespace RoboServer.Tests
{
    public class ServiceHandlerTests
    {
        private static readonly string Table = Path.Combine(TestInstall.Dir, "ServiceTable.txt");

        private static string State(string service)
        {
            return File.ReadAllLines(Table).Select(line => line.Split('\t')).Single(f => f[0] == service)[4];
        }

        [Fact]
        public void StartAndStopOnAServiceRowChangeTheServiceState()
        {
            Directory.CreateDirectory(TestInstall.Dir);
            File.Copy(Path.Combine(Path.GetDirectoryName(typeof(ServiceHandlerTests).Assembly.Location), "SrvInstaller.exe"), Path.Combine(TestInstall.Dir, "SrvInstaller.exe"), true);
            File.AppendAllText(Table, "RowService\tRow service\tManual\tLocalSystem\tStopped\t\t\n");
            IConfigManager registry = new RoboConfigManager<RoboXMLConfig>(ConfigScope.admin);
            registry.Write(@"ServicesDefined\RowService\StartService", false);

            using (DataGridView grid = new DataGridView())
            {
                grid.Columns.Add("service", "Service");
                grid.Columns.Add("status", "Status");
                grid.Columns.Add(new DataGridViewImageColumn());
                DataGridViewRow row = grid.Rows[grid.Rows.Add("RowService", "", null)];
                ServiceHandler handler = new ServiceHandler(registry, row);

                handler.StartService();
                for (int wait = 0; wait < 100 && (string)row.Cells[1].Value != "Service Starting"; wait++)
                {
                    Thread.Sleep(100);
                }
                Assert.Equal("Service Starting", row.Cells[1].Value);
                Assert.Equal("Running", State("RowService"));

                using (Process stop = handler.StopService())
                {
                    stop.WaitForExit();
                    Assert.Equal((int)Win32.SrvError.e_sstart_no_error, stop.ExitCode);
                }
                Assert.Equal("Stopped", State("RowService"));
                handler.Dispose();
            }
        }
    }
}
