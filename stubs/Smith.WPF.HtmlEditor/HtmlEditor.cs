// Stand-in for Smith.WPF.HtmlEditor, an HTML editor control that no registry serves: a WPF
// RichTextBox whose ContentHtml is the markup typed in it.
using System.Windows.Controls;
using System.Windows.Documents;

namespace Smith.WPF.HtmlEditor
{
    public class HtmlEditor : RichTextBox
    {
        public string ContentHtml
        {
            get { return new TextRange(Document.ContentStart, Document.ContentEnd).Text.TrimEnd('\r', '\n'); }
            set { Document = new FlowDocument(new Paragraph(new Run(value))); }
        }
    }
}
