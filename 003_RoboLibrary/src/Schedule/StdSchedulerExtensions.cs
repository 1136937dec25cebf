using Quartz.Impl;

namespace RoboLibrary.Schedule
{
    public static class StdSchedulerExtensions
    {
        /// <summary>
        /// Shuts down a scheduler opened for one task, waiting until it has stopped.
        /// </summary>
        public static void Dispose(this StdScheduler scheduler)
        {
            scheduler.Shutdown().GetAwaiter().GetResult();
        }
    }
}
