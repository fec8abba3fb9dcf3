// Stand-in for the Crystal Reports engine (CrystalDecisions.CrystalReports.Engine), a report
// renderer that no registry serves. It is not rebuilt: a report takes the file, data and export
// settings it is given, and prints or exports nothing.
using System.ComponentModel;
using CrystalDecisions.Shared;

namespace CrystalDecisions.CrystalReports.Engine
{
    public class ReportDocument : Component
    {
        public ExportOptions ExportOptions { get; } = new ExportOptions();

        public void Load(string filename)
        {
        }

        public void SetDataSource(object dataSource)
        {
        }

        /// <summary>Writes no file: there is no renderer behind the stand-in.</summary>
        public void Export()
        {
        }

        public void Close()
        {
        }
    }
}
