using System;

namespace RoboLibrary.Schedule
{
    /// <summary>
    /// One run of a job; ended is DateTime.MinValue while the run has not ended.
    /// </summary>
    [Serializable]
    public class RunStats
    {
        public DateTime started;
        public DateTime ended;
        public int result;
    }
}
