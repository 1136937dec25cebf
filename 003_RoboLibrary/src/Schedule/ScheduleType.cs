/*
 * Kinds of job schedule the edit form offers and turns into triggers.
 */
namespace RoboLibrary.Schedule
{
    public enum ScheduleType
    {
        None,
        Once,
        Interval,
        Weekly,
        Monthly,
        Cron,
        Continuously
    }
}
