// Stand-in for Adastra.RichEditorLibrary, a rich-text editor control that no registry serves: a
// WPF RichTextBox whose HTML is the markup typed in it, with the custom text items offered in its
// context menu.
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Adastra.RichEditorLibrary
{
    public class RichTextEditor : RichTextBox
    {
        public string HTML
        {
            get { return new TextRange(Document.ContentStart, Document.ContentEnd).Text.TrimEnd('\r', '\n'); }
            set { Document = new FlowDocument(new Paragraph(new Run(value))); }
        }

        /// <summary>Key to insert at the caret, by the label shown in the context menu.</summary>
        public Dictionary<string, string> InsertCustomTextItems
        {
            set
            {
                ContextMenu = new ContextMenu();
                foreach (KeyValuePair<string, string> item in value)
                {
                    MenuItem menuItem = new MenuItem { Header = item.Value };
                    menuItem.Click += (sender, e) => CaretPosition.InsertTextInRun(item.Key);
                    ContextMenu.Items.Add(menuItem);
                }
            }
        }
    }
}
