/*
 * Holds one weekday's schedule entry: the day, the opening and closing times as DateTime values,
 * and an open-or-closed flag, all exposed as plain get/set properties with no checks between them.
 */
using System;
using System.Xml.Serialization;

namespace SalonDB
{
    public class WorkTime
    {
        private DayOfWeek dayOfWeek;
        private DateTime openTime;
        private DateTime closeTime;
        private bool openOrClose;

        public DayOfWeek DayOfWeek {
            get { return dayOfWeek; }
            set { dayOfWeek = value; }
        }
        public DateTime OpenTime
        {
            get { return openTime; }
            set { openTime = value; }
        }
        public DateTime CloseTime
        {
            get { return closeTime; }
            set { closeTime = value; }
        }

        /// <summary>
        /// Nothing here ties this flag to the times, so a closed day still keeps whatever OpenTime
        /// and CloseTime were set.
        /// </summary>
        public bool OpenOrClose
        {
            get { return openOrClose; }
            set { openOrClose = value; }
        }
    }
}
