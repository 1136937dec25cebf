/*
 * Defines the schedule settings a job can carry and converts them to and from XML text. Every
 * concrete schedule goes through a serializer built for the abstract base, so the XmlInclude lists
 * on the base and on JobScheduleOnce decide which subclasses can appear in the text. The element's
 * type attribute picks the class again when the text is read back. DeserializeSchedule reads such
 * text and passes the concrete object to the matching overload on an IDeserializeSchedule
 * receiver. It falls back to the receiver's DefaultSchedule when the text is empty, cannot be
 * read, or is of a kind it has no case for.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using Quartz;

namespace RoboLibrary.Schedule
{
    /// <summary>
    /// Interval and Weekly are listed on JobScheduleOnce rather than here. A new schedule class
    /// must be added to one of these lists, or serializing it through the base type throws.
    /// </summary>
    [XmlInclude(typeof(JobScheduleContinuously))]
    [XmlInclude(typeof(JobScheduleNone))]
    [XmlInclude(typeof(JobScheduleOnce))]
    [XmlInclude(typeof(JobScheduleMonthly))]
    [XmlInclude(typeof(JobScheduleCron))]
    public abstract class JobScheduleBase
    {
        public bool ExcludeHolidays;

        /// <summary>
        /// The kind comes from the concrete class, not from the stored XML, so it cannot disagree
        /// with the type named in the text. DeserializeSchedule switches on it.
        /// </summary>
        [XmlIgnore] 
        public abstract ScheduleType Type
        {
            get;
        }

        protected JobScheduleBase()
        {
            this.ExcludeHolidays = false;
        }

        public JobScheduleBase(bool excludeHolidays)
        {
            this.ExcludeHolidays = excludeHolidays;
        }

        /// <summary>
        /// The serializer is built for the base type even when this is a subclass, so the output
        /// records the concrete class and Deserialize can rebuild it.
        /// </summary>
        public String Serialize()
        {
            XmlSerializer xs = new XmlSerializer(typeof(JobScheduleBase));
            StringBuilder sb = new StringBuilder();
            System.IO.TextWriter tw = new System.IO.StringWriter(sb);
            xs.Serialize(tw, this);
            return sb.ToString();
        }

        /// <summary>
        /// DTD processing is ignored and the reader has no resolver, so external DTDs and entities
        /// are not fetched while parsing.
        /// </summary>
        public static JobScheduleBase Deserialize(String schedule)
        {
            XmlSerializer xs = new XmlSerializer(typeof(JobScheduleBase));
            System.IO.TextReader tr = new System.IO.StringReader(schedule);
            System.Xml.XmlReaderSettings settings = new System.Xml.XmlReaderSettings();
            settings.DtdProcessing = System.Xml.DtdProcessing.Ignore;
            settings.XmlResolver = null;
            return xs.Deserialize(System.Xml.XmlReader.Create(tr, settings)) as JobScheduleBase;
        }

        /// <summary>
        /// Null or empty text, any exception while parsing, and a kind with no case, such as None,
        /// all end in DefaultSchedule. Each case casts to its own class, so the compiler picks the
        /// matching DeserializeSchedule overload.
        /// </summary>
        public static void DeserializeSchedule<UIObject>(UIObject o, string xml) where UIObject : IDeserializeSchedule
        {
            if (xml != null && xml.Length > 0)
            {
                try
                {
                    // If parsing yields null, reading Type below throws, and the catch still
                    // routes the call to DefaultSchedule.
                    JobScheduleBase schedBase = JobScheduleBase.Deserialize(xml);
                    switch (schedBase.Type)
                    {
                        case ScheduleType.Cron:
                            o.DeserializeSchedule(schedBase as JobScheduleCron);
                            break;
                        case ScheduleType.Interval:
                            o.DeserializeSchedule(schedBase as JobScheduleInterval);
                            break;
                        case ScheduleType.Monthly:
                            o.DeserializeSchedule(schedBase as JobScheduleMonthly);
                            break;
                        case ScheduleType.Once:
                            o.DeserializeSchedule(schedBase as JobScheduleOnce);
                            break;
                        case ScheduleType.Weekly:
                            o.DeserializeSchedule(schedBase as JobScheduleWeekly);
                            break;
                        case ScheduleType.Continuously:
                            o.DeserializeSchedule(schedBase as JobScheduleContinuously);
                            break;
                        default:
                            o.DefaultSchedule();
                            break;
                    }
                }
                catch (Exception)
                {
                    o.DefaultSchedule();
                }
            }
            else
            {
                o.DefaultSchedule();
            }
        }
        
    }

    /// <summary>
    /// Carries only ExcludeHolidays. DeserializeSchedule sends this kind to DefaultSchedule because
    /// its switch has no None case.
    /// </summary>
    public class JobScheduleNone : JobScheduleBase
    {
        [XmlIgnore]
        public override ScheduleType Type
        {
            get {
                return ScheduleType.None;
            }
        }

    }

    /// <summary>
    /// These includes let a serializer built for the base type reach the two subclasses, which
    /// inherit the start date and time fields below.
    /// </summary>
    [XmlInclude(typeof(JobScheduleInterval))]
    [XmlInclude(typeof(JobScheduleWeekly))]
    public class JobScheduleOnce : JobScheduleBase
    {
        /// <summary>
        /// The time of day is split into hour and minute strings plus the StartTimePM flag, and
        /// StartDate holds the day.
        /// </summary>
        public string StartTimeHours;
        public string StartTimeMinutes;
        public bool StartTimePM;
        public DateTime StartDate;

        [XmlIgnore] 
        public override ScheduleType Type
        {
            get
            {
                return ScheduleType.Once;
            }
        }

        public JobScheduleOnce(bool excludeHolidays, DateTime Day, string startHours, string startMinutes, bool pm) : base(excludeHolidays)
        {
            this.StartDate = Day;
            this.StartTimeHours = startHours;
            this.StartTimeMinutes = startMinutes;
            this.StartTimePM = pm;
        }

        protected JobScheduleOnce()
        {
        }
    }



    public class JobScheduleInterval : JobScheduleOnce
    {


        /// <summary>
        /// The repeat count is kept as text next to the Quartz IntervalUnit it goes with.
        /// </summary>
        public string RepeatNumber;
        public IntervalUnit RepeatInterval;

        [XmlIgnore]
        public override ScheduleType Type
        {
            get { return ScheduleType.Interval; }
        }

        public JobScheduleInterval(bool excludeHolidays, IntervalUnit unit, string count, DateTime Day, string startHours, string startMinutes, bool pm)
            : base(excludeHolidays, Day, startHours, startMinutes, pm)
        {
            this.RepeatInterval = unit;
            this.RepeatNumber = count;
        }

        protected JobScheduleInterval()
        {
        }
    }

    public class JobScheduleWeekly : JobScheduleOnce
    {
        public string RepeatWeeks;
        public List<DayOfWeek> Days;

        [XmlIgnore]
        public override ScheduleType Type
        {
            get { return ScheduleType.Weekly; }
        }

        public JobScheduleWeekly(bool excludeHolidays, List<DayOfWeek> weekDays, string count, DateTime Day, string startHours, string startMinutes, bool pm)
            : base(excludeHolidays, Day, startHours, startMinutes, pm)
        {
            this.Days = weekDays;
            this.RepeatWeeks = count;
        }

        protected JobScheduleWeekly()
        {
        }
    }

    public class JobScheduleMonthly : JobScheduleBase
    {
        public string StartTimeHours;
        public string StartTimeMinutes;
        public bool StartTimePM;
        /// <summary>
        /// The constructor sets only ExcludeHolidays. Every field below keeps its default until the
        /// caller assigns it.
        /// </summary>
        public bool UseDateList;

        public DayOfWeek Day;
        public string Week;
        public List<int> SelectedDates;
        public bool NearestWeekday;
        public bool LastWeekday;
        public bool LastDay;
        public List<int> Months;

        [XmlIgnore] 
        public override ScheduleType Type 
        {
            get 
            {
                return ScheduleType.Monthly;
            }
        }

        public JobScheduleMonthly(bool excludeHolidays)
            : base(excludeHolidays)
        {
        }

        protected JobScheduleMonthly()
        {
        }
    }

    public class JobScheduleCron : JobScheduleBase
    {
        /// <summary>
        /// Holds the Quartz cron text exactly as given. Nothing here checks that it parses.
        /// </summary>
        public string CronExpression;

        [XmlIgnore] 
        public override ScheduleType Type 
        { 
            get { 
                return ScheduleType.Cron; 
            } 
        }

        

        public JobScheduleCron(bool excludeHolidays, string cronString)
            : base(excludeHolidays)
        {
            this.CronExpression = cronString;
        }

        protected JobScheduleCron()
        {
        }
    }

    /// <summary>
    /// The fixed Quartz expression begins with a seconds field. Every field is a wildcard, with ?
    /// for day-of-month, so it fires every second. Type reports Continuously, so
    /// DeserializeSchedule sends it to its own overload and not the Cron one.
    /// </summary>
    public class JobScheduleContinuously : JobScheduleCron
    {
        [XmlIgnore]
        public override ScheduleType Type { get { return ScheduleType.Continuously; } }

        public JobScheduleContinuously(bool excludeHolidays)
            : base(excludeHolidays, "* * * ? * *")
        {
        }

        protected JobScheduleContinuously()
        {
        }
    }
}
