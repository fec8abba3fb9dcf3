using System;
using SalonDB;
using Xunit;

namespace Salon.Tests
{
    // The edit window works on clones of the board's appointments (deepCopyAppointmentList), so a
    // change made there leaves the booked appointment alone until it is saved.
    public class AppointmentEditTests
    {
        [Fact]
        public void EditingACloneLeavesTheBookedAppointmentAlone()
        {
            DateTime ten = new DateTime(2026, 12, 16, 10, 0, 0);
            Appointment booked = new Appointment() { Appointment_id = 7, Appointment_employee_id = 2, Appointment_startTime = ten, Appointment_status = "Appointment" };
            Appointment copy = (Appointment)booked.Clone();
            Assert.True(copy.IsSame(booked));

            copy.Appointment_startTime = ten.AddHours(1);
            copy.Appointment_employee_id = 3;

            Assert.Equal(ten, booked.Appointment_startTime);
            Assert.Equal(2, booked.Appointment_employee_id);
            Assert.False(copy.IsSame(booked));
        }
    }
}
