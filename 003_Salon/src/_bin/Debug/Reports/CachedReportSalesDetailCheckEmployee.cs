/*
 * Gives the Crystal Reports cache a component that builds a ReportSalesDetailCheckEmployee
 * document and states how that document may be cached. The cache calls CreateReport for a new
 * document, which takes this component's Site. The properties report fixed settings: cacheable, no
 * shared database logon, and the default timeout constant. A null custom key leaves the key to the
 * cache's default.
 */
using System;
using System.Drawing.Design;
using System.Runtime.Serialization.Formatters;
using System.ComponentModel;
using System.Security.Permissions;
using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.ReportSource;
namespace Salon.bin.Debug.Reports
{
    [System.Drawing.ToolboxBitmapAttribute(typeof(ExportOptions), "report.bmp")]
    public class CachedReportSalesDetailCheckEmployee
      : Component,
        ICachedReport
    {
        public CachedReportSalesDetailCheckEmployee()
        {
        }

        [BrowsableAttribute(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public virtual bool IsCacheable
        {
            get
            {
                // Stays true whatever is assigned, so callers cannot turn caching off for this
                // report.
                return true;
            }

            set
            {
                //just ignore it
            }
        }

        [BrowsableAttribute(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public virtual bool ShareDBLogonInfo
        {
            get
            {
                // Stays false, so database logon info is not shared between cached instances.
                return false;
            }

            set
            {
                //just ignore it
            }
        }

        [BrowsableAttribute(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public virtual TimeSpan CacheTimeOut
        {
            get
            {
                return CachedReportConstants.DEFAULT_TIMEOUT;
            }

            set
            {
                //just ignore it
            }
        }

        public virtual ReportDocument CreateReport()
        {
            // Copying Site places the new document in the same container as this component.
            return new ReportSalesDetailCheckEmployee() { Site = this.Site };
        }

        public virtual string GetCustomizedCacheKey(RequestContext request)
        {
            return null;
            //just use default caching mechanism
        }
    }
}
