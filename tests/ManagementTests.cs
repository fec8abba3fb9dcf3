using SalonDB;
using SalonDB.Model;
using Xunit;

namespace Salon.Tests
{
    public class ManagementReportTests
    {
        [Fact]
        public void ReportWindowChoices_ReachTheCasesOfTheReportViewer()
        {
            // ReportWindow sets these names; reportswindow picks the .rpt file by the others.
            Assert.Equal(Global.eReportType.SALES_BY_EMPLOYEE_SUMMARY, Global.eReportType.SaleByEmployeeSummary);
            Assert.Equal(Global.eReportType.SALES_BY_EMPLOYEE_DETAIL, Global.eReportType.SaleByEmployeeDetail);
            Assert.Equal(Global.eReportType.SALES_BY_CUSTOMER_SUMMARY, Global.eReportType.SaleByCustomerSummary);
            Assert.Equal(Global.eReportType.SALES_BY_CUSTOMER_DETAIL, Global.eReportType.SaleByCustomerDetail);
            Assert.Equal(Global.eReportType.SALES_BY_CATEGORY, Global.eReportType.SaleByCategoryDetail);
            Assert.Equal(Global.eReportType.SALES_BY_CATEGORY_CUSTOMER_DETAIL, Global.eReportType.SaleByCategoryCustomerDetail);
            Assert.Equal(Global.eReportType.CLOCKINOUT, Global.eReportType.ClockInOut);
            Assert.Equal(Global.eReportType.APPOINTMENT_BY_RESOURCE, Global.eReportType.Appointment);
            Assert.Equal(Global.eReportType.REWARD_POINT_CHARGE_HISTORY, Global.eReportType.PointChangeHistory);
            Assert.NotEqual(Global.eReportType.SALES_BY_CATEGORY, Global.eReportType.SALES_BY_CATEGORY_SUMMARY);
        }
    }

    public class ManagementCloudTests
    {
        [Fact]
        public void CloudTest_FailsWithTheReasonWhenNoServerAnswers()
        {
            MysqlConnection conn = MysqlConnection.Instance();
            conn.DatabaseName = "evsarel_nailreport";

            Assert.False(conn.IsConnect("localhost;Port=1", "salon"));
            Assert.False(string.IsNullOrEmpty(conn.ErrorMessage));
        }
    }
}
