namespace RoboLibrary.Schedule
{
    /// <summary>
    /// A job editor that shows a saved schedule; JobScheduleBase.DeserializeSchedule calls the
    /// overload for the schedule's kind, or DefaultSchedule when there is none.
    /// </summary>
    public interface IDeserializeSchedule
    {
        void DeserializeSchedule(JobScheduleCron schedule);

        void DeserializeSchedule(JobScheduleInterval schedule);

        void DeserializeSchedule(JobScheduleMonthly schedule);

        void DeserializeSchedule(JobScheduleOnce schedule);

        void DeserializeSchedule(JobScheduleWeekly schedule);

        void DeserializeSchedule(JobScheduleContinuously schedule);

        void DefaultSchedule();
    }
}
