// Stand-in for the Crystal Reports runtime (CrystalDecisions.Shared), a report renderer that no
// registry serves: the export settings and report parameters the salon program fills in. They
// are only held; the stand-in renders nothing.
using System;
using System.Collections.Generic;

namespace CrystalDecisions.Shared
{
    public enum ExportDestinationType
    {
        DiskFile
    }

    public enum ExportFormatType
    {
        PortableDocFormat
    }

    public class DiskFileDestinationOptions
    {
        public string DiskFileName { get; set; }
    }

    public class PdfRtfWordFormatOptions
    {
    }

    public class ExportOptions
    {
        public ExportDestinationType ExportDestinationType { get; set; }
        public ExportFormatType ExportFormatType { get; set; }
        public object DestinationOptions { get; set; }
        public object FormatOptions { get; set; }
    }

    public enum ParameterValueKind
    {
        NumberParameter,
        CurrencyParameter,
        DateParameter,
        StringParameter
    }

    public class ParameterValue
    {
    }

    public class ParameterDiscreteValue : ParameterValue
    {
        public object Value { get; set; }
    }

    public class ParameterValues : List<ParameterValue>
    {
    }

    public class ParameterField
    {
        public string Name { get; set; }
        public ParameterValueKind ParameterValueType { get; set; }
        public ParameterValues CurrentValues { get; } = new ParameterValues();
        public bool HasCurrentValue { get; set; }
    }

    public class ParameterFields : List<ParameterField>
    {
    }
}
