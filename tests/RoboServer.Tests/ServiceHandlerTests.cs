/*
 * Stops a service through a ServiceHandler bound to a one-row grid, then checks that starting it
 * is refused with a licence message. The service's state is read from a tab-separated table in the
 * install folder. The test appends a row to that table that starts as Running, next to a copied
 * SrvInstaller.exe.
 */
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

        /// <summary>
        /// Returns the fifth tab-separated field of the row whose first field is the service name,
        /// e.g. "Running" for the row appended below. Single throws if that row is missing or
        /// appears twice.
        /// </summary>
        private static string State(string service)
        {
            return File.ReadAllLines(Table).Select(line => line.Split('\t')).Single(f => f[0] == service)[4];
        }

        [Fact]
        public void StopOnAServiceRowStopsTheServiceAndStartIsRefusedByTheLicence()
        {
            Directory.CreateDirectory(TestInstall.Dir);
            File.Copy(Path.Combine(Path.GetDirectoryName(typeof(ServiceHandlerTests).Assembly.Location), "SrvInstaller.exe"), Path.Combine(TestInstall.Dir, "SrvInstaller.exe"), true);
            File.AppendAllText(Table, "RowService\tRow service\tManual\tLocalSystem\tRunning\t\t\n");
            IConfigManager registry = new RoboConfigManager<RoboXMLConfig>(ConfigScope.admin);
            registry.Write(@"ServicesDefined\RowService\StartService", false);

            using (DataGridView grid = new DataGridView())
            {
                grid.Columns.Add("service", "Service");
                grid.Columns.Add("status", "Status");
                grid.Columns.Add(new DataGridViewImageColumn());
                DataGridViewRow row = grid.Rows[grid.Rows.Add("RowService", "", null)];
                ServiceHandler handler = new ServiceHandler(registry, row);

                using (Process stop = handler.StopService())
                {
                    stop.WaitForExit();
                    Assert.Equal((int)Win32.SrvError.e_sstart_no_error, stop.ExitCode);
                }
                Assert.Equal("Stopped", State("RowService"));

                string refusal = null;
                using (new Dialogs().ThenMessage(text => refusal = text))
                {
                    handler.StartService();
                    // The refusal arrives as a message box while this loop pumps window messages
                    // for at most 200 rounds of 50 ms, about 10 seconds; the state must still read
                    // Stopped afterwards.
                    for (int wait = 0; wait < 200 && refusal == null; wait++)
                    {
                        Application.DoEvents();
                        Thread.Sleep(50);
                    }
                }
                Assert.EndsWith("License Failure", refusal);
                Assert.Equal("Stopped", State("RowService"));
                handler.Dispose();
            }
        }
    }
}
