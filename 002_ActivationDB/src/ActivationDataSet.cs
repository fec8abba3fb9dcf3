using System.Data;

namespace ActivationDB
{
    /// <summary>
    /// The tables that the view models fill from SQL Server; their columns come from the query.
    /// </summary>
    public class ActivationDataSet : DataSet
    {
        public DataTable Models { get; } = new DataTable("Models");
        public DataTable SerialNumbers { get; } = new DataTable("SerialNumbers");
        public DataTable ActivateRecordHistorys { get; } = new DataTable("ActivateRecordHistorys");

        public ActivationDataSet()
        {
            Tables.Add(Models);
            Tables.Add(SerialNumbers);
            Tables.Add(ActivateRecordHistorys);
        }
    }
}
