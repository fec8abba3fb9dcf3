using System.Data;

namespace SalonDB
{
    /// <summary>
    /// The data set that appointment reads and the Crystal reports are filled into: one table per
    /// table or view read, each taking its columns from the query that fills it.
    /// </summary>
    public class SalonDataSet : DataSet
    {
        public DataTable Appointments { get; private set; }
        public DataTable Appointment_Details { get; private set; }
        public DataTable customers { get; private set; }
        public DataTable employees { get; private set; }
        public DataTable employee_clockinout { get; private set; }
        public DataTable orders { get; private set; }
        public DataTable order_details { get; private set; }
        public DataTable viewAppointment { get; private set; }
        public DataTable viewSaleDetail { get; private set; }
        public DataTable RewardPointChangeHistory { get; private set; }

        public SalonDataSet()
        {
            DataSetName = "SalonDataSet";
            Appointments = Tables.Add("appointments");
            Appointment_Details = Tables.Add("appointment_details");
            customers = Tables.Add("customers");
            employees = Tables.Add("employees");
            employee_clockinout = Tables.Add("employee_clockinout");
            orders = Tables.Add("orders");
            order_details = Tables.Add("order_details");
            viewAppointment = Tables.Add("viewAppointment");
            viewSaleDetail = Tables.Add("viewSaleDetail");
            RewardPointChangeHistory = Tables.Add("RewardPointChangeHistory");
        }
    }
}
