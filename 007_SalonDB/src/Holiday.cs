/*
 * Holds one holiday record: an ID, a weekday, a date and a name, each a private field behind a
 * plain get/set property with no checks. DayOfWeek is set on its own and is not derived from Date.
 */
using System;

namespace SalonDB
{
    public class Holiday
    {
        private int holiday_id;
        private DayOfWeek dayOfWeek;
        private DateTime date;
        private string nameOfHoliday;

        public int Holiday_id
        {
            get { return holiday_id; }
            set { holiday_id = value; }
        }

        public DayOfWeek DayOfWeek
        {
            get { return dayOfWeek; }
            set { dayOfWeek = value; }
        }

        public DateTime Date
        {
            get { return date; }
            set { date = value; }
        }

        public string NameOfHoliday
        {
            get { return nameOfHoliday; }
            set { nameOfHoliday = value; }
        }
    }
}
