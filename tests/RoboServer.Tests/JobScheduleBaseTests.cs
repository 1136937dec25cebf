using System;
using System.Collections.Generic;
using RoboLibrary.Schedule;
using Xunit;

namespace RoboServer.Tests
{
    public class JobScheduleBaseTests
    {
        /// <summary>
        /// Records which overload DeserializeSchedule dispatched to.
        /// </summary>
        private class Editor : IDeserializeSchedule
        {
            public string Seen;

            public void DeserializeSchedule(JobScheduleCron schedule)
            {
                Seen = "Cron " + schedule.CronExpression;
            }

            public void DeserializeSchedule(JobScheduleInterval schedule)
            {
                Seen = "Interval";
            }

            public void DeserializeSchedule(JobScheduleMonthly schedule)
            {
                Seen = "Monthly";
            }

            public void DeserializeSchedule(JobScheduleOnce schedule)
            {
                Seen = "Once";
            }

            public void DeserializeSchedule(JobScheduleWeekly schedule)
            {
                Seen = "Weekly " + string.Join(",", schedule.Days);
            }

            public void DeserializeSchedule(JobScheduleContinuously schedule)
            {
                Seen = "Continuously " + schedule.CronExpression;
            }

            public void DefaultSchedule()
            {
                Seen = "Default";
            }
        }

        [Fact]
        public void WeeklyScheduleSurvivesSerialisation()
        {
            // Hours and minutes are passed as strings. "9", "30" and the PM flag read back as 9:30
            // PM.
            JobScheduleWeekly weekly = new JobScheduleWeekly(true, new List<DayOfWeek> { DayOfWeek.Monday, DayOfWeek.Friday },
                "2", new DateTime(2024, 5, 6), "9", "30", true);

            JobScheduleWeekly back = (JobScheduleWeekly)JobScheduleBase.Deserialize(weekly.Serialize());

            Assert.Equal(ScheduleType.Weekly, back.Type);
            Assert.True(back.ExcludeHolidays);
            Assert.Equal("Monday,Friday", string.Join(",", back.Days));
            Assert.Equal("2", back.RepeatWeeks);
            Assert.Equal(new DateTime(2024, 5, 6), back.StartDate);
            Assert.Equal("9:30 PM", back.StartTimeHours + ":" + back.StartTimeMinutes + (back.StartTimePM ? " PM" : " AM"));
        }

        [Fact]
        public void DeserializeScheduleCallsTheEditorForTheSavedKind()
        {
            Editor editor = new Editor();

            JobScheduleBase.DeserializeSchedule(editor, new JobScheduleContinuously(false).Serialize());
            // A new continuous schedule carries the fixed cron expression shown.
            Assert.Equal("Continuously * * * ? * *", editor.Seen);

            JobScheduleBase.DeserializeSchedule(editor, new JobScheduleCron(false, "0 30 2 ? * 1").Serialize());
            Assert.Equal("Cron 0 30 2 ? * 1", editor.Seen);

            // Text that is not a schedule falls back to DefaultSchedule rather than throwing.
            JobScheduleBase.DeserializeSchedule(editor, "not a schedule");
            Assert.Equal("Default", editor.Seen);
        }
    }
}
