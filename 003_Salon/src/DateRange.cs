/*
 * The days a TimeslotPanel shows, one column a day from Start (inclusive) to End (exclusive).
 * The panel asks it which column a booking falls in and what each column's header reads.
 */
using System;

namespace Salon
{
    public class DateRange
    {
        public DateTime Start { get; set; } = DateTime.Today;
        public DateTime End { get; set; } = DateTime.Today.AddDays(1);

        public int TotalDays
        {
            get { return (End.Date - Start.Date).Days; }
        }

        /// <summary>
        /// True when both times are given and the start falls on one of the shown days.
        /// </summary>
        public bool IsValid(DateTime? start, DateTime? end)
        {
            return start.HasValue && end.HasValue && start.Value.Date >= Start.Date && start.Value.Date < End.Date;
        }

        /// <summary>
        /// The column of the day of the given time, 0 for Start.
        /// </summary>
        public int NormalizeDay(DateTime time)
        {
            return (time.Date - Start.Date).Days;
        }

        public string FriendlyDateStringByDayOffset(int offset)
        {
            return Start.Date.AddDays(offset).ToString("ddd M/d");
        }
    }
}
