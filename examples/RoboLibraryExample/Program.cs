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
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            IScheduler scheduler = new StdSchedulerFactory(ImportExport.QuartzConfig).GetScheduler().GetAwaiter().GetResult();
            new ScheduleStore(new RoboConfigManager<RoboXMLConfig>(ConfigScope.admin), scheduler);
            uint copies;
            if (ProcessUtils.GetMaxNumberCopies(out copies))
            {
                scheduler.Start().GetAwaiter().GetResult();
            }
            else
            {
                logger.Error("License not valid, Scheduler can't start");
            }

            try
            {
                Application.Run(new ExampleWindow());
            }
            finally
            {
                scheduler.Shutdown().GetAwaiter().GetResult();
            }
        }
    }
}
