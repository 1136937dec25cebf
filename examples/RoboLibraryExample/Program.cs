/*
 * Runs the example window, or with "-service" as the first argument hosts a Quartz scheduler in
 * the console instead. The scheduler is built from ImportExport.QuartzConfig and tied to the
 * admin-scope configuration through ScheduleStore.
 */
using System;
using System.Windows.Forms;
using Common.Logging;
using Quartz;
using Quartz.Impl;
using RoboLibrary;
using RoboLibrary.Schedule;

namespace RoboLibraryExample
{
    static class Program
    {
        private static ILog logger = LogManager.GetLogger(typeof(Program));

        [STAThread]
        static void Main(string[] args)
        {
            // Only an exact "-service" first argument selects the scheduler; any other arguments
            // open the window.
            if (args.Length > 0 && args[0] == "-service")
            {
                HostScheduler();
                return;
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new ExampleWindow());
        }

        /// <summary>
        /// The scheduler service's part, until its standard input ends or a line is entered.
        /// </summary>
        static void HostScheduler()
        {
            // Quartz's asynchronous calls are waited on synchronously with
            // GetAwaiter().GetResult().
            IScheduler scheduler = new StdSchedulerFactory(ImportExport.QuartzConfig).GetScheduler().GetAwaiter().GetResult();
            new ScheduleStore(new RoboConfigManager<RoboXMLConfig>(ConfigScope.admin), scheduler);
            uint copies;
            // The scheduler starts only when GetMaxNumberCopies succeeds; otherwise the error is
            // logged and the code still waits for input, then shuts down the unstarted scheduler.
            if (ProcessUtils.GetMaxNumberCopies(out copies))
            {
                scheduler.Start().GetAwaiter().GetResult();
            }
            else
            {
                logger.Error("License not valid, Scheduler can't start");
            }

            Console.WriteLine("Scheduler exported; press Enter to stop it.");
            Console.ReadLine();
            scheduler.Shutdown().GetAwaiter().GetResult();
        }
    }
}
