// Stand-in for the Crystal Reports viewer for WPF (SAPBusinessObjects.WPF.Viewer), a report
// renderer that no registry serves. It is not rebuilt: the viewer keeps the report and settings it
// is given and shows an empty page, with no pages counted.
using System.Windows;
using System.Windows.Controls;
using CrystalDecisions.Shared;

namespace SAPBusinessObjects.WPF.Viewer
{
    public class CrystalReportsViewer : ContentControl
    {
        public ViewerCore ViewerCore { get; } = new ViewerCore();
        public Window Owner { get; set; }
    }

    public class ViewerCore : DependencyObject
    {
        public static readonly DependencyProperty TotalPageNumberProperty =
            DependencyProperty.Register("TotalPageNumber", typeof(int), typeof(ViewerCore), new PropertyMetadata(0));

        public object ReportSource { get; set; }
        public ParameterFields ParameterFieldInfo { get; set; }
        public Constants.SidePanelKind ToggleSidePanel { get; set; }
        public bool ReuseParameterWhenRefresh { get; set; }
        public bool EnableRefresh { get; set; }

        public void Zoom(int percent)
        {
        }
    }

    public static class Constants
    {
        public enum SidePanelKind
        {
            None,
            GroupTree
        }
    }
}
