using System;
using Xunit;

namespace Salon.Tests
{
    // The rules TimeslotPanel places bookings by: which day column and how far below the opening
    // hour a booking starts, and which bookings are hidden.
    public class AppointmentTimeslotTests
    {
        [Fact]
        public void BookingIsPlacedInItsDayColumnBelowTheOpeningHour()
        {
            DateRange week = new DateRange() { Start = new DateTime(2026, 12, 14), End = new DateTime(2026, 12, 21) };
            TimeRange hours = new TimeRange() { Start = TimeSpan.FromHours(9), End = TimeSpan.FromHours(18) };
            DateTime start = new DateTime(2026, 12, 16, 10, 30, 0);

            Assert.Equal(7, week.TotalDays);
            Assert.Equal(2, week.NormalizeDay(start));
            Assert.Equal(90, hours.NormalizeMinutes(start));
            Assert.Equal(540, hours.TotalMinutes);
        }

        [Fact]
        public void BookingOutsideTheShownDaysOrHoursIsHidden()
        {
            DateRange day = new DateRange() { Start = new DateTime(2026, 12, 16), End = new DateTime(2026, 12, 17) };
            TimeRange hours = new TimeRange() { Start = TimeSpan.FromHours(9), End = TimeSpan.FromHours(18) };
            DateTime morning = new DateTime(2026, 12, 16, 9, 0, 0);

            Assert.True(day.IsValid(morning, morning.AddHours(1)) && hours.IsValid(morning, morning.AddHours(1)));
            Assert.False(day.IsValid(morning.AddDays(1), morning.AddDays(1).AddHours(1)));
            Assert.False(hours.IsValid(morning.AddHours(-1), morning));
            Assert.False(hours.IsValid(morning.AddHours(9), morning.AddHours(10)));
            Assert.False(day.IsValid(null, morning));
        }
    }
}
