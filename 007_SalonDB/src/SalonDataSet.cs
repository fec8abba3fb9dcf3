using System.Data;

namespace SalonDB
{
    /// <summary>
    /// The data set that appointment reads are filled into; each table takes its columns from the
    /// query that fills it.
    /// </summary>
    public class SalonDataSet : DataSet
    {
        public DataTable Appointments { get; } = new DataTable("appointments");
        public DataTable Appointment_Details { get; } = new DataTable("appointment_details");

        public SalonDataSet()
        {
            Tables.Add(Appointments);
            Tables.Add(Appointment_Details);
        }
    }
}
