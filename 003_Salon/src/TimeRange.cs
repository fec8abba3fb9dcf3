/*
 * The hours of the day a TimeslotPanel shows, from Start to End as times of day. The panel asks it
 * whether a booking falls within them and how far down from Start it begins.
 */
using System;

namespace Salon
{
    public class TimeRange
    {
        public TimeSpan Start { get; set; } = TimeSpan.Zero;
        public TimeSpan End { get; set; } = TimeSpan.FromHours(24);

        public double TotalHours
        {
            get { return (End - Start).TotalHours; }
        }

        public double TotalMinutes
        {
            get { return (End - Start).TotalMinutes; }
        }

        /// <summary>
        /// True when both times are given and the start's time of day lies within the range.
        /// </summary>
        public bool IsValid(DateTime? start, DateTime? end)
        {
            return start.HasValue && end.HasValue && start.Value.TimeOfDay >= Start && start.Value.TimeOfDay < End;
        }

        /// <summary>
        /// Minutes from Start to the given time's time of day.
        /// </summary>
        public double NormalizeMinutes(DateTime time)
        {
            return (time.TimeOfDay - Start).TotalMinutes;
        }
    }
}
