using System.Data;

namespace Salon
{
    /// <summary>
    /// The data set handed to the Crystal reports: one table per table or view that the reports
    /// read, each filled by the callers' own queries (the adapters create the columns from the
    /// selected rows).
    /// </summary>
    public class SalonDataSet : DataSet
    {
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
