/*
 * Builds receipts and daily sales reports for a WPF point-of-sale program by filling named parts
 * of a XAML FlowDocument template and sending the result to a print queue. The constructor picks a
 * PrintQueue by name for a shared PrintDialog. Every print path then runs in the same order:
 * OpenFlowDocument loads the template into the flowDocument field, and SetLogoImage fills in the
 * logo. Section builders then append paragraphs and table rows to elements found by name, such as
 * SecHeader or TabRowTotal, before SetPage sizes the pages and Printing hands the paginator to the
 * queue. PrintReceipt picks a layout from an Action value, and PrintDailySalesReport totals a list
 * of orders overall and per employee. The building steps catch their own exceptions and either
 * return false or show a message box, so a step that fails usually lets the later steps run.
 */
namespace Salon
{
    using SalonDB;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Printing;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// Holds one print target and one document being built. The flowDocument and paginator fields
    /// are overwritten by every print call, so one instance builds one document at a time, and each
    /// receipt or report starts from a fresh template load.
    /// </summary>
    public class ReceiptPrinter
    {
        /// <summary>
        /// Supplies company details, gift card history and the gift card list. PrintHeader,
        /// PrintFoot, PrintDetailByPayMethod and PrintDailySalesReport read it with no null check.
        /// It has to be assigned after construction and before any receipt is printed; otherwise
        /// those steps fail into their catch blocks.
        /// </summary>
        public Pos pos;
        /// <summary>
        /// Queue name given to the constructor. It is stored here, but the queue lookup works from
        /// the constructor argument directly.
        /// </summary>
        private string PrinterName;
        /// <summary>
        /// Created with the instance and reused for every job. Its PrintQueue is set once in the
        /// constructor, and its printable-area values drive the page size in SetPage. In this class
        /// only PrintDocument and those area values are used on it.
        /// </summary>
        public PrintDialog ReceiptPrintDialog = new PrintDialog();
        /// <summary>
        /// The document currently being built. It is replaced by each successful OpenFlowDocument
        /// call and is null until the first one.
        /// </summary>
        private FlowDocument flowDocument;

        /// <summary>
        /// Set by SetPage to the current flowDocument and read by Printing. SetPage therefore has
        /// to run after the content is built and before Printing, or Printing finds null or the
        /// previous document.
        /// </summary>
        private IDocumentPaginatorSource paginator;

        /// <summary>
        /// The queue is chosen once, at construction. A printer added or renamed later is not
        /// picked up by this instance.
        /// </summary>
        public ReceiptPrinter(string PrinterName)
        {
            this.PrinterName = PrinterName;
            SetPrinterName(PrinterName);
        }
        private void SetPrinterName(string printerName)
        {
            // Whatever GetPrinterQueue returns is stored as it is, including null when the queue
            // lookup threw.
            ReceiptPrintDialog.PrintQueue = GetPrinterQueue(printerName);
        }
        public Boolean CheckHealth()
        {
            return true;
        }
        /// <summary>
        /// Walks the local and connected queues and returns the first one whose FullName equals
        /// printerName. If none matches, including for a null or empty name, it falls back to the
        /// local default queue. If enumeration throws, the exception goes to Util.TraceErrMsg and
        /// null is returned instead of the default.
        /// </summary>
        private PrintQueue GetPrinterQueue(string printerName)
        {
            try
            {
                var printServer = new PrintServer();

                // Local covers queues installed on this machine and Connections covers shared
                // printers the user has connected to. Both kinds are searched in one pass.
                foreach (PrintQueue pq in printServer.GetPrintQueues(new[] { EnumeratedPrintQueueTypes.Local, EnumeratedPrintQueueTypes.Connections }))
                {
                    // Plain string equality, so case and any server prefix in the full name must
                    // match exactly.
                    if (pq.FullName == printerName)
                        return pq;
                }
            }
            catch (Exception ex)
            {
                Util.TraceErrMsg(ex);
                return null;
            }

            // Reached only when no queue matched. This call sits outside the try, so an exception
            // here goes up to the constructor instead of being traced.
            return LocalPrintServer.GetDefaultPrintQueue();
        }
        /// <summary>
        /// Loads the XAML template at filePath, which may be a relative or an absolute URI, into
        /// flowDocument. It then sets the document-wide font size from Global.ReceiptFontSize;
        /// paragraphs and text blocks added later inherit that size unless they set their own. On
        /// failure a message box shows the error with the path and false is returned, and every
        /// print method stops at that point before adding anything.
        /// </summary>
        private Boolean OpenFlowDocument(string filePath)
        {
            try
            {
                // The cast throws InvalidCastException if the template root is not a FlowDocument.
                // That is handled by the same catch as a missing file.
                flowDocument = (FlowDocument)Application.LoadComponent(new Uri(filePath, UriKind.RelativeOrAbsolute));
                flowDocument.FontSize = Global.ReceiptFontSize;
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message + "\n\nFIle Path : " + filePath, MyMessageBox.STR_ERROR + " : OpenFlowDocument");
                return false;
            }
            return true;
        }
        /// <summary>
        /// Returns true without touching anything in three cases: Global.EnReceiptPrintLogo is off,
        /// the path is null or empty, or the template has no element named ImgLogo. Otherwise the
        /// path must form an absolute URI such as a full file path, because new Uri(string) without
        /// a UriKind rejects relative strings. Any failure is traced and returns false, and the
        /// calling print method then stops without printing.
        /// </summary>
        public Boolean SetLogoImage(string logoImagePath)
        {
            try
            {
                if (Global.EnReceiptPrintLogo)
                {
                    if (!string.IsNullOrEmpty(logoImagePath))
                    {
                        // FindName returns null for an absent name, which the next check handles.
                        // An element named ImgLogo that is not an Image makes the cast throw
                        // instead.
                        Image image = (Image)flowDocument.FindName("ImgLogo");

                        if (image != null)
                        {
                            // BitmapImage loads the picture from the URI, and assigning it to the
                            // template's Image shows it wherever the template placed the logo.
                            ImageSource imageSource = new BitmapImage(new Uri(logoImagePath));
                            image.Source = imageSource;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Util.TraceErrMsg(ex, "Error : SetLogoImage");
                return false;
            }
            return true;
        }
        /// <summary>
        /// Sets the page size from the dialog's printable area. The width loses the margin on both
        /// sides and the height is used in full. With a printable width of 280 and
        /// Global.ReceiptPrinterMargin of 10, pages are 260 wide. It returns false after tracing if
        /// flowDocument is null or reading the area throws.
        /// </summary>
        public Boolean SetPage()
        {
            try
            {
                var margin = Global.ReceiptPrinterMargin;
                Size docPageSize = new Size(ReceiptPrintDialog.PrintableAreaWidth - (margin * 2), ReceiptPrintDialog.PrintableAreaHeight - 0);
                // The same document object is kept in paginator, so Printing prints with the page
                // size set on the next line.
                paginator = flowDocument;
                paginator.DocumentPaginator.PageSize = docPageSize;
            }
            catch (Exception ex)
            {
                Util.TraceErrMsg(ex);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Sends the paginated document to ReceiptPrintDialog's queue under the job description
        /// "Print Receipt". If SetPage has not run, paginator is null. The resulting exception is
        /// traced, shown in a message box and reported as false.
        /// </summary>
        public Boolean Printing()
        {
            try
            {
                ReceiptPrintDialog.PrintDocument(paginator.DocumentPaginator, "Print Receipt");
            }
            catch (Exception ex)
            {
                Util.TraceErrMsg(ex);
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : Printing");
                return false;
            }
            return true;
        }
        /// <summary>
        /// Shorthand for the full overload with no margin, the inherited font size and normal
        /// weight.
        /// </summary>
        public Boolean MakeSecContents(string secName, TextAlignment textAlignment, string text)
        {
            Boolean retVal = false;
            try
            {
                retVal = MakeSecContents(secName, textAlignment, text, new Thickness(0), 0, false);
            }
            catch (Exception ex)
            {
                Util.TraceErrMsg(ex);
                retVal = false;
            }
            return retVal;
        }
        /// <summary>
        /// Appends one paragraph to the Section named secName. The text is placed in a TextBlock
        /// hosted inline in that paragraph. A fontSize of 0 keeps the size inherited from the
        /// document, and bold selects SemiBold rather than Bold. A missing section is skipped and
        /// still returns true. An element of another type with that name makes the cast throw,
        /// which returns false.
        /// </summary>
        public Boolean MakeSecContents(string secName, TextAlignment textAlignment, string text, Thickness margin, double fontSize = 0, Boolean bold = false)
        {
            try
            {
                System.Windows.Documents.Section section = (System.Windows.Documents.Section)flowDocument.FindName(secName);

                if (section != null)
                {
                    // Each call makes a new Paragraph, so repeated calls stack lines in call
                    // order. An empty string gives a blank spacer line, which the layout methods
                    // use for vertical space.
                    Paragraph paragraph = new Paragraph();
                    paragraph.TextAlignment = textAlignment;
                    paragraph.Margin = margin;
                    System.Windows.Controls.TextBlock textBlock = new System.Windows.Controls.TextBlock();
                    textBlock.Text = text;

                    // Zero acts as "not given". Any other value, including a negative one, is
                    // assigned as is.
                    if (fontSize != 0)
                    {
                        textBlock.FontSize = fontSize;
                    }

                    if (bold)
                    {
                        textBlock.FontWeight = FontWeights.SemiBold;
                    }

                    paragraph.Inlines.Add(textBlock);
                    // Added after any blocks the template already holds in that section.
                    section.Blocks.Add(paragraph);
                }
            }
            catch (Exception ex)
            {
                Util.TraceErrMsg(ex);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Empties the named Section's blocks and keeps the section in the document. A missing name
        /// is ignored and returns true.
        /// </summary>
        public Boolean RemoveSec(string secName)
        {
            try
            {
                System.Windows.Documents.Section section = (System.Windows.Documents.Section)flowDocument.FindName(secName);

                if (section != null)
                {
                    section.Blocks.Clear();
                }
            }
            catch (Exception ex)
            {
                Util.TraceErrMsg(ex);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Replaces the text of a Run named in the template. A missing name leaves the document
        /// unchanged and returns true. An element of another type with that name fails the cast,
        /// which returns false.
        /// </summary>
        public Boolean SetRunMessage(string name, string description)
        {
            try
            {
                System.Windows.Documents.Run textElement = (System.Windows.Documents.Run)flowDocument.FindName(name);

                if (textElement != null)
                {
                    textElement.Text = description;
                }
            }
            catch (Exception ex)
            {
                Util.TraceErrMsg(ex);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Works like SetRunMessage for a TextBlock element. Only Text is replaced, so the
        /// formatting set in the template stays.
        /// </summary>
        public Boolean SetTxtBlkMessage(string name, string description)
        {
            try
            {
                System.Windows.Controls.TextBlock textElement = (System.Windows.Controls.TextBlock)flowDocument.FindName(name);

                if (textElement != null)
                {
                    textElement.Text = description;
                }
            }
            catch (Exception ex)
            {
                Util.TraceErrMsg(ex);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Appends a row to the TableRowGroup named name, or does nothing and returns true if the
        /// group is missing. The row joins the group before its cells are created. With merge set,
        /// the first cell alone spans all four columns, and desc2 to desc4 with their alignments
        /// are ignored.
        /// </summary>
        public Boolean TableInsertItem4Column(string name, 
                                                string desc1, TextAlignment align1,
                                                string desc2, TextAlignment align2,
                                                string desc3, TextAlignment align3,
                                                string desc4, TextAlignment align4,
                                            Boolean merge = false)
        {
            try
            {
                System.Windows.Documents.TableRowGroup tableRowGroup = (System.Windows.Documents.TableRowGroup)flowDocument.FindName(name);

                if (tableRowGroup != null)
                {
                    // Create the TableRow and TableCell
                    TableRow tr = new TableRow();

                    // Add the TableRow to the TableRowGroup
                    tableRowGroup.Rows.Add(tr);

                    // The collection initializer adds desc1 as a string, which the paragraph's
                    // InlineCollection wraps in a Run.
                    TableCell tc1 = new TableCell(new Paragraph() { TextAlignment = align1, Inlines = { desc1 } });
                    tr.Cells.Add(tc1);

                    if (merge)
                    {
                        // Returning early leaves the row with a single cell that spans the width.
                        // The result is true, the same as on the normal path.
                        tc1.ColumnSpan = 4;
                        return true;
                    }

                    TableCell tc2 = new TableCell(new Paragraph() { TextAlignment = align2, Inlines = { desc2 } });
                    tr.Cells.Add(tc2);

                    TableCell tc3 = new TableCell(new Paragraph() { TextAlignment = align3, Inlines = { desc3 } });
                    tr.Cells.Add(tc3);

                    TableCell tc4 = new TableCell(new Paragraph() { TextAlignment = align4, Inlines = { desc4 } });
                    tr.Cells.Add(tc4);  
                }
            }
            catch (Exception ex)
            {
                Util.TraceErrMsg(ex);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Three-cell version of the row builder that also takes fontSize and bold. These are
        /// applied to each cell's paragraph: 0 keeps the inherited size and bold means SemiBold.
        /// With merge, the first cell spans three columns and the method returns before desc2 and
        /// desc3 are used.
        /// </summary>
        public Boolean TableInsertItem3Column(string name,
                                                string desc1, TextAlignment align1,
                                                string desc2, TextAlignment align2,
                                                string desc3, TextAlignment align3,
                                            Boolean merge = false,
                                            double fontSize = 0,
                                            Boolean bold = false)
        {
            try
            {
                System.Windows.Documents.TableRowGroup tableRowGroup = (System.Windows.Documents.TableRowGroup)flowDocument.FindName(name);

                if (tableRowGroup != null)
                {
                    // Create the TableRow and TableCell
                    TableRow tr = new TableRow();

                    // Add the TableRow to the TableRowGroup
                    tableRowGroup.Rows.Add(tr);


                    Paragraph paragraph1 = new Paragraph();
                    paragraph1.TextAlignment = align1;

                    // Each of the three paragraphs gets the same size and weight checks, so a row
                    // is styled uniformly.
                    if (fontSize != 0)
                    {
                        paragraph1.FontSize = fontSize;
                    }

                    if (bold)
                    {
                        paragraph1.FontWeight = FontWeights.SemiBold;
                    }

                    paragraph1.Inlines.Add(desc1);

                    TableCell tc1 = new TableCell(paragraph1);
                    tr.Cells.Add(tc1);

                    if (merge)
                    {
                        // The daily report uses this for employee names and for the dashed rule,
                        // so they run across the full row width.
                        tc1.ColumnSpan = 3;
                        return true;
                    }

                    Paragraph paragraph2 = new Paragraph();
                    paragraph2.TextAlignment = align2;

                    if (fontSize != 0)
                    {
                        paragraph2.FontSize = fontSize;
                    }

                    if (bold)
                    {
                        paragraph2.FontWeight = FontWeights.SemiBold;
                    }

                    paragraph2.Inlines.Add(desc2);

                    TableCell tc2 = new TableCell(paragraph2);
                    tr.Cells.Add(tc2);

                    Paragraph paragraph3 = new Paragraph();
                    paragraph3.TextAlignment = align3;

                    if (fontSize != 0)
                    {
                        paragraph3.FontSize = fontSize;
                    }

                    if (bold)
                    {
                        paragraph3.FontWeight = FontWeights.SemiBold;
                    }

                    paragraph3.Inlines.Add(desc3);

                    TableCell tc3 = new TableCell(paragraph3);
                    tr.Cells.Add(tc3);
                }
            }
            catch (Exception ex)
            {
                Util.TraceErrMsg(ex);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Two-cell version used for label/amount pairs and, with empty strings, for blank spacer
        /// rows. With merge, the first cell spans both columns and desc2 is ignored.
        /// </summary>
        public Boolean TableInsertItem2Column(string name,
                                                string desc1, TextAlignment align1,
                                                string desc2, TextAlignment align2,
                                            Boolean merge = false,
                                            double fontSize = 0,
                                            Boolean bold = false)
        {
            try
            {
                System.Windows.Documents.TableRowGroup tableRowGroup = (System.Windows.Documents.TableRowGroup)flowDocument.FindName(name);

                if (tableRowGroup != null)
                {
                    // Create the TableRow and TableCell
                    TableRow tr = new TableRow();

                    // Add the TableRow to the TableRowGroup
                    tableRowGroup.Rows.Add(tr);


                    Paragraph paragraph1 = new Paragraph();
                    paragraph1.TextAlignment = align1;

                    if (fontSize != 0)
                    {
                        paragraph1.FontSize = fontSize;
                    }

                    if (bold)
                    {
                        paragraph1.FontWeight = FontWeights.SemiBold;
                    }

                    paragraph1.Inlines.Add(desc1);

                    TableCell tc1 = new TableCell(paragraph1);
                    tr.Cells.Add(tc1);


                    if (merge)
                    {
                        // Merged rows serve both as full-width labels, such as a gift card number,
                        // and as full-width separators when the text is empty.
                        tc1.ColumnSpan = 2;
                        return true;

                    }


                    Paragraph paragraph2 = new Paragraph();
                    paragraph2.TextAlignment = align2;

                    if (fontSize != 0)
                    {
                        paragraph2.FontSize = fontSize;
                    }

                    if (bold)
                    {
                        paragraph2.FontWeight = FontWeights.SemiBold;
                    }

                    paragraph2.Inlines.Add(desc2);

                    TableCell tc2 = new TableCell(paragraph2);
                    tr.Cells.Add(tc2);




                }
            }
            catch (Exception ex)
            {
                Util.TraceErrMsg(ex);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Adds a full-width row (ColumnSpan 4) holding one left-aligned paragraph. Its fontSize
        /// and bold follow the same rules as the other row builders.
        /// </summary>
        public Boolean TableInsertItem1Column(string name, string text, double fontSize = 0, Boolean bold = false)
        {
            try
            {
                System.Windows.Documents.TableRowGroup tableRowGroup = (System.Windows.Documents.TableRowGroup)flowDocument.FindName(name);

                if (tableRowGroup != null)
                {
                    // Create the TableRow and TableCell
                    TableRow tr = new TableRow();

                    // Add the TableRow to the TableRowGroup
                    tableRowGroup.Rows.Add(tr);


                    Paragraph paragraph1 = new Paragraph();
                    paragraph1.TextAlignment = TextAlignment.Left;

                    if (fontSize != 0)
                    {
                        paragraph1.FontSize = fontSize;
                    }

                    if (bold)
                    {
                        paragraph1.FontWeight = FontWeights.SemiBold;
                    }

                    paragraph1.Inlines.Add(text);

                    TableCell tc1 = new TableCell(paragraph1);
                    // The cell is set to Center, but the paragraph inside has its own local Left
                    // value, and that value is what aligns the text.
                    tc1.TextAlignment = TextAlignment.Center;
                    tc1.ColumnSpan = 4;
                    tr.Cells.Add(tc1);
                }
            }
            catch (Exception ex)
            {
                Util.TraceErrMsg(ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the document from the last OpenFlowDocument along with all the content added to
        /// it. Before any template has loaded it returns null.
        /// </summary>
        public FlowDocument GetFlowDocument()
        {
            return flowDocument;
        }

        #region Making Reciept 

        /// <summary>
        /// Selects the receipt layout in PrintReceipt. For most pairs, the customer variant ends
        /// with the footer message and the store variant can add a signature block instead.
        /// </summary>
        public enum Action
        {
            SALE_CUSTOMER,
            SALE_STORE,
            VOID_CUSTOMER,
            VOID_STORE,
            REFUND,
            REFUND_CUSTOMER,
            REFUND_STORE,
            VOID_REFUND,
            VOID_REFUND_CUSTOMER,
            VOID_REFUND_STORE,
            VOID_GIFTCARD_CUSTOMER,
            VOID_GIFTCARD_STORE
        }
        /// <summary>
        /// Calls one layout builder for each handled Action. REFUND and VOID_REFUND have no case,
        /// so they print nothing and return true, and both gift card void values share one layout.
        /// The builders' own true or false results are not passed on: this method returns false
        /// only if an exception escapes them, which their catch blocks mostly prevent.
        /// </summary>
        public Boolean PrintReceipt(ObservableCollection<OrderDetail> orders, Order orderInfo, Action action)
        {
            try
            {
                switch (action)
                {
                    case Action.SALE_CUSTOMER:
                        PrintSaleReceiptCustomer(orders, orderInfo);
                        break;
                    case Action.SALE_STORE:
                        PrintReceiptSaleStore(orders, orderInfo);
                        break;
                    case Action.VOID_CUSTOMER:
                        PrintVoidSaleCustomer(orders, orderInfo);
                        break;
                    case Action.VOID_STORE:
                        PrintVoidSaleStore(orders, orderInfo);
                        break;
                    case Action.VOID_GIFTCARD_CUSTOMER:
                        PrintVoidGiftCardReceiptAllParts(orders, orderInfo);
                        break;
                    case Action.VOID_GIFTCARD_STORE:
                        PrintVoidGiftCardReceiptAllParts(orders, orderInfo);
                        break;
                    case Action.REFUND_CUSTOMER:
                        PrintRefundCustomer(orders, orderInfo);
                        break;
                    case Action.REFUND_STORE:
                        PrintRefundStore(orders, orderInfo);
                        break;
                    case Action.VOID_REFUND_CUSTOMER:
                        PrintVoidRefundCustomer(orders, orderInfo);
                        break;
                    case Action.VOID_REFUND_STORE:
                        PrintVoidRefundStore(orders, orderInfo);
                        break;


                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : PrintReceipt");
                return false;
            }
            return true;
        }

        #region Receipt Main Parts 

        /// <summary>
        /// Appends the store block to SecHeader in a fixed order. First come the optional header
        /// message with two blank lines and the optional company and corporation names. Then the
        /// address follows on one line, with address2 only when present, and after it come city,
        /// state and zip. Phone, website and email follow when present, and last comes the payment
        /// time, right-aligned with 10 units of space above and below.
        /// </summary>
        private void PrintHeader(ObservableCollection<OrderDetail> orders, Order orderInfo)
        {
            try
            {
                Company company = pos.company;

                if (Global.UseReceiptHeaderMessage)
                {
                    // The header message is followed by two empty paragraphs, which separate it
                    // from the company lines.
                    MakeSecContents("SecHeader", TextAlignment.Center, Global.ReceiptHeaderMessage);
                    MakeSecContents("SecHeader", TextAlignment.Center, string.Empty); ;
                    MakeSecContents("SecHeader", TextAlignment.Center, string.Empty);
                }
                if (Global.EnReceiptPrintCompanyName)
                {
                    MakeSecContents("SecHeader", TextAlignment.Center, company.Company_name);
                }
                if (Global.EnReceiptPrintCorpName)
                {
                    if (!string.IsNullOrEmpty(company.Company_corporation_name))
                    {
                        MakeSecContents("SecHeader", TextAlignment.Center, company.Company_corporation_name);
                    }
                }
                if (!string.IsNullOrEmpty(company.Company_address2))
                {
                    MakeSecContents("SecHeader", TextAlignment.Center, string.Format("{0} {1}", company.Company_address1, company.Company_address2));
                }
                else
                {
                    MakeSecContents("SecHeader", TextAlignment.Center, string.Format("{0}", company.Company_address1));
                }
                MakeSecContents("SecHeader", TextAlignment.Center, string.Format("{0}, {1} {2}", company.Company_city, company.Company_state, company.Company_zip));

                if (!string.IsNullOrEmpty(company.Company_phone))
                {
                    // The phone string must be digits only. Convert.ToUInt64 turns 5551234567 into
                    // a number that the ###-###-#### format prints as 555-123-4567. Any other
                    // character throws, and the catch shows a message box. The website, email and
                    // date lines are then missing from this receipt.
                    MakeSecContents("SecHeader", TextAlignment.Center, string.Format("{0:###-###-####}", Convert.ToUInt64(company.Company_phone))); ;
                }
                if (!string.IsNullOrEmpty(company.Company_website))
                {
                    MakeSecContents("SecHeader", TextAlignment.Center, string.Format("{0}", company.Company_website));
                }
                if (!string.IsNullOrEmpty(company.Company_email))
                {
                    MakeSecContents("SecHeader", TextAlignment.Center, string.Format("{0}", company.Company_email));
                }

                // hh with tt gives a 12-hour clock, so a payment at 14:05 prints as 02:05 PM.
                MakeSecContents("SecHeader", TextAlignment.Right, string.Format("{0:MM/dd/yyyy hh:mm tt}", orderInfo.DateTime_payment), new Thickness(0, 10, 0, 10));

            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : PrintHeader");
            }
        }
        /// <summary>
        /// Adds the company's receipt message to SecFooter when Global.UseReceiptFooterMessage is
        /// on. Two blank lines are added in either case.
        /// </summary>
        private void PrintFoot()
        {
            try
            {
                // Formatting through {0} turns a null message into an empty string. The message is
                // read even when the footer message is disabled, so a null pos still ends in the
                // catch.
                string retMessage = String.Format("{0}", pos.company.Receipt_message);

                if (Global.UseReceiptFooterMessage)
                {
                    MakeSecContents("SecFooter", TextAlignment.Center, retMessage);
                }
                MakeSecContents("SecFooter", TextAlignment.Center, string.Empty);
                MakeSecContents("SecFooter", TextAlignment.Center, string.Empty);

            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : PrintFoot");
            }
        }
        /// <summary>
        /// Stamps the local time at printing, not the order time, in SecFooter. Two blank lines
        /// follow to add space after the text.
        /// </summary>
        private void PrintedDate()
        {
            try
            {
                string now = String.Format("{0:MM/dd/yyyy hh:mm tt}", System.DateTime.Now);
                MakeSecContents("SecFooter", TextAlignment.Center, "Printed @ " + now);

                MakeSecContents("SecFooter", TextAlignment.Center, string.Empty);
                MakeSecContents("SecFooter", TextAlignment.Center, string.Empty);
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : PrintedDate");
            }
        }
        /// <summary>
        /// Adds a signature line to SecSignature, with two blank lines above and one below. The
        /// store-copy builders call it only for card payments that carry both a transaction code
        /// and an authorization code.
        /// </summary>
        private void PrintSignature()
        {
            try
            {
                MakeSecContents("SecSignature", TextAlignment.Center, string.Empty);
                MakeSecContents("SecSignature", TextAlignment.Center, string.Empty);
                MakeSecContents("SecSignature", TextAlignment.Left, "Signature : _______________________________");
                MakeSecContents("SecSignature", TextAlignment.Center, string.Empty);
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : PrintSignature");
            }
        }
        /// <summary>
        /// Runs only when Global.bPC_Use is set, the card amount plus tip is not zero, and a
        /// last-four code exists. It puts two blank rows in TabRowCreditCard. It then adds one
        /// label/value row to TabRowPaymentMethods for each non-empty card field, after any
        /// payment-method rows already there.
        /// </summary>
        private void PrintCreditCardInfo(ObservableCollection<OrderDetail> orders, Order orderInfo)
        {
            try
            {
                // The sum decides, not the card amount alone: card 0 with tip 0 skips the block,
                // while card 0 with tip 5 passes this part of the test.
                if (Global.bPC_Use && (orderInfo.Payment_method_creditcard + orderInfo.Order_tip) != 0 
                    && !string.IsNullOrEmpty(orderInfo.Card_last_code))
                {
                    TableInsertItem2Column("TabRowCreditCard", string.Empty, TextAlignment.Left, string.Empty, TextAlignment.Right);
                    TableInsertItem2Column("TabRowCreditCard", string.Empty, TextAlignment.Left, string.Empty, TextAlignment.Right);

                    if (!string.IsNullOrEmpty(orderInfo.Card_last_code))
                    {
                        TableInsertItem2Column("TabRowPaymentMethods", "Credit Card Last 4 Digit :", TextAlignment.Right, orderInfo.Card_last_code, TextAlignment.Right);
                    }
                    if (!string.IsNullOrEmpty(orderInfo.Card_type))
                    {
                        TableInsertItem2Column("TabRowPaymentMethods", "Card Isser :", TextAlignment.Right, orderInfo.Card_type, TextAlignment.Right);
                    }

                    if (!string.IsNullOrEmpty(orderInfo.Card_holder))
                    {
                        TableInsertItem2Column("TabRowPaymentMethods", "Card Holder :", TextAlignment.Right, orderInfo.Card_holder, TextAlignment.Right);

                    }
                    if (!string.IsNullOrEmpty(orderInfo.Card_auth_code))
                    {
                        TableInsertItem2Column("TabRowPaymentMethods", "Auth. Code :", TextAlignment.Right, orderInfo.Card_auth_code, TextAlignment.Right);
                    }
                    if (!string.IsNullOrEmpty(orderInfo.Card_troutd))
                    {
                        TableInsertItem2Column("TabRowPaymentMethods", "Trans. Code :", TextAlignment.Right, orderInfo.Card_troutd, TextAlignment.Right);
                    }
                    if (!string.IsNullOrEmpty(orderInfo.Card_sequence))
                    {
                        TableInsertItem2Column("TabRowPaymentMethods", "Seq. Code :", TextAlignment.Right, orderInfo.Card_sequence, TextAlignment.Right);
                    }
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : PrintCreditCardInfo");
            }
        }
        /// <summary>
        /// Lists each non-zero tender in TabRowPaymentMethods, followed by a blank row and the
        /// point balance. When a gift card use matches this payment, the remaining card balance
        /// comes next, and a closing blank row ends the section. Amounts use $#,##0.00, so 1234.5
        /// prints as $1,234.50 and -20 as -$20.00.
        /// </summary>
        private void PrintDetailByPayMethod(ObservableCollection<OrderDetail> orders, Order orderInfo)
        {
            try
            {

                double pCash = orderInfo.Payment_method_cash;
                double pCard = orderInfo.Payment_method_creditcard;
                double pCheck = orderInfo.Payment_method_check;
                double pGiftCard = orderInfo.Payment_method_giftcard;
                double pPoint = orderInfo.Payment_method_savedpoint;
                double CurrentPoint = orderInfo.Current_saved_point;
                double orderTipCard = orderInfo.Order_tip;
                // Both tip locals hold Order_tip. The card row and the check row each add it, so
                // card 50 with tip 8 prints $58.00.
                double orderTipCheck = orderInfo.Order_tip;

                if (pCash != 0)
                {
                    TableInsertItem2Column("TabRowPaymentMethods", "* Cash :", TextAlignment.Right, string.Format("{0:$#,##0.00}", pCash), TextAlignment.Right);
                }
                if (pCard != 0)
                {
                    TableInsertItem2Column("TabRowPaymentMethods", "* Credit Card :", TextAlignment.Right, string.Format("{0:$#,##0.00}", pCard + orderTipCard), TextAlignment.Right);
                }
                if (pCheck != 0)
                {
                    TableInsertItem2Column("TabRowPaymentMethods", "* Check :", TextAlignment.Right, string.Format("{0:$#,##0.00}", pCheck + orderTipCheck), TextAlignment.Right);
                }
                if (pGiftCard != 0)
                {
                    TableInsertItem2Column("TabRowPaymentMethods", "* Gift Card :", TextAlignment.Right, string.Format("{0:$#,##0.00}", pGiftCard), TextAlignment.Right);
                }
                if (pPoint != 0)
                {
                    TableInsertItem2Column("TabRowPaymentMethods", "* Point :", TextAlignment.Right, string.Format("{0:$#,##0.00}", pPoint), TextAlignment.Right);
                }
                TableInsertItem2Column("TabRowPaymentMethods", string.Empty, TextAlignment.Right, string.Empty, TextAlignment.Right);
                // An order with a customer always shows the balance, even 0.00. Without a customer
                // (id 0), the balance appears only when it is not zero. This format has no $ sign
                // because the value is points.
                if (orderInfo.Customer_id != 0)
                {
                    TableInsertItem2Column("TabRowPaymentMethods", "Point Balance :", TextAlignment.Right, string.Format("{0:#,##0.00}", CurrentPoint), TextAlignment.Right);
                }
                else
                {
                    if (CurrentPoint != 0)
                    {
                        TableInsertItem2Column("TabRowPaymentMethods", "Point Balance :", TextAlignment.Right, string.Format("{0:#,##0.00}", CurrentPoint), TextAlignment.Right);
                    }
                }
                // The gift card use is matched by payment time to the second, and milliseconds are
                // ignored. List.Find returns the first history entry with that timestamp.
                GiftCardHistory gchist = pos.giftcardhistoryList.Find(x => (x.GiftCard_use_date.Year == orderInfo.DateTime_payment.Year &&
                                                                            x.GiftCard_use_date.Month == orderInfo.DateTime_payment.Month &&
                                                                            x.GiftCard_use_date.Day == orderInfo.DateTime_payment.Day &&
                                                                            x.GiftCard_use_date.Hour == orderInfo.DateTime_payment.Hour &&
                                                                            x.GiftCard_use_date.Minute == orderInfo.DateTime_payment.Minute &&
                                                                            x.GiftCard_use_date.Second == orderInfo.DateTime_payment.Second));
                if (gchist != null)
                {
                    string usedGiftCardID = gchist.GiftCard_id;
                    // If no card with that id is in pos.giftcardList, giftcard is null and reading
                    // its amount below throws. The section then ends in the catch with only the
                    // rows added so far.
                    GiftCard giftcard = pos.giftcardList.Find(x => x.GiftCard_id == usedGiftCardID);
                    if (gchist.GiftCard_use_amount > 0)
                    {
                        // The value shown is the card's current GiftCard_amount from the list, not
                        // the amount used in this payment.
                        double usedGiftCardAmount = giftcard.GiftCard_amount;
                        TableInsertItem2Column("TabRowPaymentMethods", "Remained Gift Card Amount :", TextAlignment.Left, string.Format("{0:$#,##0.00}", usedGiftCardAmount), TextAlignment.Right);
                        // The card number comes from orderInfo.Paid_giftcard_id, not from the
                        // history entry. merge makes the row span both columns.
                        TableInsertItem2Column("TabRowPaymentMethods", "  => Card # : " + orderInfo.Paid_giftcard_id, TextAlignment.Left, string.Empty, TextAlignment.Right, true);
                    }
                }

                TableInsertItem2Column("TabRowPaymentMethods", string.Empty, TextAlignment.Left, string.Empty, TextAlignment.Right);
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : PrintDetailByPayMethod");
            }
        }

        #region Printing Reciept Type 

        /// <summary>
        /// Customer copy of a sale: header, body, payment methods, card details, footer message and
        /// print time. A failed load or logo step returns false before anything is built. The
        /// results of SetPage and Printing are not checked, so a failed print still returns true
        /// after Printing shows its own message.
        /// </summary>
        private Boolean PrintSaleReceiptCustomer(ObservableCollection<OrderDetail> orders, Order orderInfo)
        {
            try
            {
                string filePath = ".\\FlowDocument\\FDocReceipt.xaml";
                string logoImagePath = Global.LogoFile;

                if (!OpenFlowDocument(filePath)) return false;
                if (!SetLogoImage(logoImagePath)) return false;

                PrintHeader(orders, orderInfo);

                // Both branches make the same two calls, so Global.CreditCardIntegration does not
                // change what is added here.
                if (!Global.CreditCardIntegration)
                {
                    PrintSalesBody(orders, orderInfo);
                    PrintDetailByPayMethod(orders, orderInfo);
                }
                else if (Global.CreditCardIntegration)
                {
                    PrintSalesBody(orders, orderInfo);
                    PrintDetailByPayMethod(orders, orderInfo);
                }

                PrintCreditCardInfo(orders, orderInfo);
                PrintFoot();
                PrintedDate();

                SetPage();
                Printing();

            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : PrintSaleReceiptCustomer");
                return false;
            }
            return true;
        }
        /// <summary>
        /// Store copy of a sale. It has no footer message. It adds a signature block when card
        /// processing is on, the card total plus tip is not zero, and both the transaction and
        /// authorization codes are present.
        /// </summary>
        private Boolean PrintReceiptSaleStore(ObservableCollection<OrderDetail> orders, Order orderInfo)
        {
            try
            {
                #region Making Store Receipt 


                #region Common Parts

                string filePath = ".\\FlowDocument\\FDocReceipt.xaml";
                string logoImagePath = Global.LogoFile;

                if (!OpenFlowDocument(filePath)) return false;
                if (!SetLogoImage(logoImagePath)) return false;

                #endregion

                PrintHeader(orders, orderInfo);
                PrintSalesBody(orders, orderInfo);
                PrintDetailByPayMethod(orders, orderInfo);
                PrintCreditCardInfo(orders, orderInfo);


                if (Global.bPC_Use && (orderInfo.Payment_method_creditcard + orderInfo.Order_tip) != 0
                    && (!string.IsNullOrEmpty(orderInfo.Card_troutd) && !string.IsNullOrEmpty(orderInfo.Card_auth_code)))
                {
                    PrintSignature();
                }

                PrintedDate();

                SetPage();
                Printing();

                #endregion
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : PrintReceiptSaleStore");
                return false;
            }
            return true;
        }
        /// <summary>
        /// Adds the order number, staff names and customer to SecHeader and one row per item to
        /// TabRowGrpItems. It then adds discount, tax, total, tendered, change and tip rows to
        /// TabRowTotal. If something throws partway through, the rows already added stay and a
        /// message box is shown, and the caller still prints the receipt.
        /// </summary>
        private void PrintSalesBody(ObservableCollection<OrderDetail> orders, Order orderInfo)
        {
            try
            {
                // SubTotal Amount
                double ordSubTotal = orderInfo.Order_subtotal;
                // Tax Amount 
                double ordTax = orderInfo.Order_tax;
                // Total Payment Amount 
                double ordTotalPayAmount = orderInfo.Payment_total_amount;
                // Tendered Amount
                double ordTendered = orderInfo.Tendered;
                // Change Amount 
                double ordChange = orderInfo.Change;
                // Discount Amount 
                double ordDiscountAmt = orderInfo.Discount_amount;
                // Tip 
                double ordTip = orderInfo.Order_tip;
                // Paid CreditCard
                double ordCreditCardAmount = orderInfo.Payment_method_creditcard;
                // Paid Check 
                double ordCheckAmount = orderInfo.Payment_method_check;

                #region Header

                MakeSecContents("SecHeader", TextAlignment.Left, string.Format("Order # : {0}", orderInfo.Order_id.ToString()));
                // Names print only when the order has both an employee name and a non-zero
                // employee id. For business type "Hair" the order's own employee is shown. For any
                // other type, the distinct non-empty names from the detail lines are joined in
                // first-seen order, so lines by A, B, A give "A, B", and the customer name
                // follows.
                if (!string.IsNullOrEmpty(orderInfo.Employee_name) && orderInfo.Employee_id != 0)
                {
                    if (Global.sBusinessType == "Hair")
                    {
                        MakeSecContents("SecHeader", TextAlignment.Left, string.Format("Designer : {0}", orderInfo.Employee_name));
                    }
                    else // If business type is Beauty
                    {
                        string empGot = string.Empty;
                        List<string> empList = new List<string>();

                        foreach (OrderDetail orderDetail in orders)
                        {

                            //if employee is not yet in the empList
                            if (!String.IsNullOrEmpty(orderDetail.Employee_name) && !empList.Contains(orderDetail.Employee_name))
                            {
                                empList.Add(orderDetail.Employee_name);
                            }
                        } // end of foreach

                        // print Employee's name we got from orders
                        empGot = string.Empty;

                        // A separator follows every name except the last, so a single name prints
                        // without a comma. An empty list prints "Employee : " with nothing after
                        // it.
                        for (int i = 0; i < empList.Count; i++)
                        {
                            empGot += empList[i];
                            if (!(i == empList.Count - 1))
                            {
                                empGot += ", ";
                            }
                        }

                        MakeSecContents("SecHeader", TextAlignment.Left, string.Format("Employee : {0}", empGot));
                        MakeSecContents("SecHeader", TextAlignment.Left, string.Format("Customer : {0}", orderInfo.Customer_name));
                    }
                }
                if (!string.IsNullOrEmpty(orderInfo.Control_employee_name))
                {
                    MakeSecContents("SecHeader", TextAlignment.Left, string.Format("Staff : {0}", orderInfo.Control_employee_name));
                }
                MakeSecContents("SecHeader", TextAlignment.Left, string.Empty);


                #endregion

                #region Items

                foreach (OrderDetail od in orders)
                {
                    // The first and third columns stay empty, leaving the description in column
                    // two and the price in column four.
                    TableInsertItem4Column("TabRowGrpItems",
                                            string.Empty, TextAlignment.Left,
                                            od.Item_description, TextAlignment.Left,
                                            string.Empty, TextAlignment.Right,
                                            string.Format("{0:$#,##0.00}", od.Item_price), TextAlignment.Right);

                    if (od.Item_type == "Giftcard")
                    {
                        // Gift card items get an extra full-width row with the card number at font
                        // size 12.
                        TableInsertItem1Column("TabRowGrpItems", "  => Card # : " + od.GiftCard_id, 12);
                    }


                } 

                #endregion

                #region Total with Tax, Tip and Change

                if (ordDiscountAmt > 0)
                {
                    // The discount is shown negated, so 5 prints as -$5.00. A zero or negative
                    // discount gets no row.
                    TableInsertItem2Column("TabRowTotal", "D/C :", TextAlignment.Right, string.Format("{0:$#,##0.00}", ordDiscountAmt * -1), TextAlignment.Right);
                }

                TableInsertItem2Column("TabRowTotal", "Tax :", TextAlignment.Right, string.Format("{0:$#,##0.00}", ordTax), TextAlignment.Right);

                TableInsertItem2Column("TabRowTotal", "Total :", TextAlignment.Right, string.Format("{0:$#,##0.00}", ordTotalPayAmount), TextAlignment.Right);

                TableInsertItem2Column("TabRowTotal", string.Empty, TextAlignment.Right, string.Empty, TextAlignment.Right);

                TableInsertItem2Column("TabRowTotal", "Customer's payment :", TextAlignment.Right, string.Format("{0:$#,##0.00}", ordTendered), TextAlignment.Right);

                TableInsertItem2Column("TabRowTotal", "Change :", TextAlignment.Right, string.Format("{0:$#,##0.00}", ordChange), TextAlignment.Right);

                // The tip label follows the tender used. An order with both card and check amounts
                // gets two tip rows with the same Order_tip value.
                if (ordCreditCardAmount > 0)
                {
                    TableInsertItem2Column("TabRowTotal", "Tip (By Credit Card) :", TextAlignment.Right, string.Format("{0:$#,##0.00}", ordTip), TextAlignment.Right);
                }
                if (ordCheckAmount > 0)
                {
                    TableInsertItem2Column("TabRowTotal", "Tip (By Check) :", TextAlignment.Right, string.Format("{0:$#,##0.00}", ordTip), TextAlignment.Right);
                }
                TableInsertItem2Column("TabRowTotal", string.Empty, TextAlignment.Right, string.Empty, TextAlignment.Right);

                #endregion

            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : PrintSalesBody");
            }
        }

        /// <summary>
        /// Store copy of a voided sale. It matches the sale store copy, but adds a bold VOID SALE
        /// title in SecTitle and uses the void body, which shows the void number and the original
        /// order number.
        /// </summary>
        private Boolean PrintVoidSaleStore(ObservableCollection<OrderDetail> orders, Order orderInfo)
        {
            try
            {
                #region Making Void Sale Store Receipt 


                #region Common Parts

                string filePath = ".\\FlowDocument\\FDocReceipt.xaml";
                string logoImagePath = Global.LogoFile;

                if (!OpenFlowDocument(filePath)) return false;
                if (!SetLogoImage(logoImagePath)) return false;

                // Global.ReceiptTitleFontSize overrides the document font size for this title line
                // only.
                MakeSecContents("SecTitle", TextAlignment.Center, "VOID SALE", new Thickness(0), Global.ReceiptTitleFontSize, true);
                #endregion

                PrintHeader(orders, orderInfo);
                PrintVoidBody(orders, orderInfo);
                PrintDetailByPayMethod(orders, orderInfo);
                PrintCreditCardInfo(orders, orderInfo);

                if (Global.bPC_Use && (orderInfo.Payment_method_creditcard + orderInfo.Order_tip) != 0
                    && (!string.IsNullOrEmpty(orderInfo.Card_troutd) && !string.IsNullOrEmpty(orderInfo.Card_auth_code)))
                {
                    PrintSignature();
                }

                PrintedDate();

                SetPage();
                Printing();


                #endregion
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : PrintVoidSaleStore");
                return false;
            }
            return true;
        }
        /// <summary>
        /// Customer copy of a voided sale: title, header, void body, payment methods, card details,
        /// footer message and print time. It has no signature block.
        /// </summary>
        private Boolean PrintVoidSaleCustomer(ObservableCollection<OrderDetail> orders, Order orderInfo)
        {
            try
            {
                #region Making Void Sale Customer Receipt 


                #region Common Parts

                string filePath = ".\\FlowDocument\\FDocReceipt.xaml";
                string logoImagePath = Global.LogoFile;

                if (!OpenFlowDocument(filePath)) return false;
                if (!SetLogoImage(logoImagePath)) return false;

                MakeSecContents("SecTitle", TextAlignment.Center, "VOID SALE", new Thickness(0), Global.ReceiptTitleFontSize, true);

                #endregion

                PrintHeader(orders, orderInfo);
                PrintVoidBody(orders, orderInfo);
                PrintDetailByPayMethod(orders, orderInfo);
                PrintCreditCardInfo(orders, orderInfo);
                PrintFoot();
                PrintedDate();

                SetPage();
                Printing();

                #endregion
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : PrintVoidSaleCustomer");
                return false;
            }
            return true;
        }
        /// <summary>
        /// Works like PrintSalesBody, with three differences. The header shows Order_id as the VOID
        /// number and Ref_id as the original order number, and there is no customer line. Any
        /// positive tip is labelled as a credit card tip, whatever tender was used.
        /// </summary>
        private void PrintVoidBody(ObservableCollection<OrderDetail> orders, Order orderInfo)
        {
            try
            {
                // SubTotal Amount
                double ordSubTotal = orderInfo.Order_subtotal;
                // Tax Amount 
                double ordTax = orderInfo.Order_tax;
                // Total Payment Amount 
                double ordTotalPayAmount = orderInfo.Payment_total_amount;
                // Tendered Amount
                double ordTendered = orderInfo.Tendered;
                // Change Amount 
                double ordChange = orderInfo.Change;
                // Discount Amount 
                double ordDiscountAmt = orderInfo.Discount_amount;
                // Tip 
                double ordTip = orderInfo.Order_tip;

                #region Header

                MakeSecContents("SecHeader", TextAlignment.Left, string.Format("VOID  # : {0}", orderInfo.Order_id.ToString()));
                // Ref_id links the void to the sale it cancels. It is printed even when it is 0.
                MakeSecContents("SecHeader", TextAlignment.Left, string.Format("Order # : {0}", orderInfo.Ref_id.ToString()));
                if (!string.IsNullOrEmpty(orderInfo.Employee_name) && orderInfo.Employee_id != 0)
                {
                    if (Global.sBusinessType == "Hair")
                    {
                        MakeSecContents("SecHeader", TextAlignment.Left, string.Format("Designer : {0}", orderInfo.Employee_name));
                    }
                    else // If business type is Beauty
                    {
                        string empGot = string.Empty;
                        List<string> empList = new List<string>();

                        foreach (OrderDetail orderDetail in orders)
                        {

                            //if employee is not yet in the empList
                            if (!String.IsNullOrEmpty(orderDetail.Employee_name) && !empList.Contains(orderDetail.Employee_name))
                            {
                                empList.Add(orderDetail.Employee_name);
                            }
                        } // end of foreach

                        // print Employee's name we got from orders
                        empGot = string.Empty;

                        for (int i = 0; i < empList.Count; i++)
                        {
                            empGot += empList[i];
                            if (!(i == empList.Count - 1))
                            {
                                empGot += ", ";
                            }
                        }

                        MakeSecContents("SecHeader", TextAlignment.Left, string.Format("Employee : {0}", empGot));
                    }
                }
                if (!string.IsNullOrEmpty(orderInfo.Control_employee_name))
                {
                    MakeSecContents("SecHeader", TextAlignment.Left, string.Format("Staff : {0}", orderInfo.Control_employee_name));
                }
                MakeSecContents("SecHeader", TextAlignment.Left, string.Empty);


                #endregion

                #region Items

                foreach (OrderDetail od in orders)
                {
                    TableInsertItem4Column("TabRowGrpItems",
                                            string.Empty, TextAlignment.Left,
                                            od.Item_description, TextAlignment.Left,
                                            string.Empty, TextAlignment.Right,
                                            string.Format("{0:$#,##0.00}", od.Item_price), TextAlignment.Right);

                    if (od.Item_type == "Giftcard")
                    {
                        TableInsertItem1Column("TabRowGrpItems", "  => Card # : " + od.GiftCard_id, 12);
                    }

                }

                #endregion

                #region Total with Tax, Tip and Change

                if (ordDiscountAmt > 0)
                {
                    TableInsertItem2Column("TabRowTotal", "D/C :", TextAlignment.Right, string.Format("{0:$#,##0.00}", ordDiscountAmt * -1), TextAlignment.Right);
                }

                TableInsertItem2Column("TabRowTotal", "Tax :", TextAlignment.Right, string.Format("{0:$#,##0.00}", ordTax), TextAlignment.Right);

                TableInsertItem2Column("TabRowTotal", "Total :", TextAlignment.Right, string.Format("{0:$#,##0.00}", ordTotalPayAmount), TextAlignment.Right);

                TableInsertItem2Column("TabRowTotal", string.Empty, TextAlignment.Right, string.Empty, TextAlignment.Right);

                TableInsertItem2Column("TabRowTotal", "Customer's payment :", TextAlignment.Right, string.Format("{0:$#,##0.00}", ordTendered), TextAlignment.Right);

                TableInsertItem2Column("TabRowTotal", "Change :", TextAlignment.Right, string.Format("{0:$#,##0.00}", ordChange), TextAlignment.Right);

                if (ordTip > 0)
                {
                    TableInsertItem2Column("TabRowTotal", "Tip (By Credit Card) :", TextAlignment.Right, string.Format("{0:$#,##0.00}", ordTip), TextAlignment.Right);
                }

                TableInsertItem2Column("TabRowTotal", string.Empty, TextAlignment.Right, string.Empty, TextAlignment.Right);


                #endregion



            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : PrintVoidBody");
            }
        }
        /// <summary>
        /// Layout used for both gift card void actions, so the customer and store copies are the
        /// same. It prints a VOID title, the header, the gift card void body, card details, footer
        /// message and print time. It has no payment-method breakdown and no signature block.
        /// </summary>
        private Boolean PrintVoidGiftCardReceiptAllParts(ObservableCollection<OrderDetail> orders, Order orderInfo)
        {
            try
            {
                #region Making  Void Giftcard Receipt All Parts

                #region Common Parts

                string filePath = ".\\FlowDocument\\FDocReceipt.xaml";
                string logoImagePath = Global.LogoFile;

                if (!OpenFlowDocument(filePath)) return false;
                if (!SetLogoImage(logoImagePath)) return false;

                MakeSecContents("SecTitle", TextAlignment.Center, "VOID", new Thickness(0), Global.ReceiptTitleFontSize, true);

                #endregion

                PrintHeader(orders, orderInfo);
                PrintVoidGiftCardBody(orders, orderInfo);
                PrintCreditCardInfo(orders, orderInfo);
                PrintFoot();
                PrintedDate();

                SetPage();
                Printing();

                #endregion
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : PrintVoidGiftCardReceiptAllParts");
                return false;
            }
            return true;
        }
        /// <summary>
        /// Prints the order number, staff and item rows like the sale body, but no money totals.
        /// TabRowTotal gets only one blank row.
        /// </summary>
        private void PrintVoidGiftCardBody(ObservableCollection<OrderDetail> orders, Order orderInfo)
        {
            try
            {
                // SubTotal Amount
                double ordSubTotal = orderInfo.Order_subtotal;
                // Tax Amount 
                double ordTax = orderInfo.Order_tax;
                // Total Payment Amount 
                double ordTotalPayAmount = orderInfo.Payment_total_amount;
                // Tendered Amount
                double ordTendered = orderInfo.Tendered;
                // Change Amount 
                double ordChange = orderInfo.Change;
                // Discount Amount 
                double ordDiscountAmt = orderInfo.Discount_amount;
                // Tip 
                double ordTip = orderInfo.Order_tip;

                #region Header

                MakeSecContents("SecHeader", TextAlignment.Left, string.Format("Order # : {0}", orderInfo.Order_id.ToString()));
                if (!string.IsNullOrEmpty(orderInfo.Employee_name) && orderInfo.Employee_id != 0)
                {
                    if (Global.sBusinessType == "Hair")
                    {
                        MakeSecContents("SecHeader", TextAlignment.Left, string.Format("Designer : {0}", orderInfo.Employee_name));
                    }
                    else // If business type is Beauty
                    {
                        string empGot = string.Empty;
                        List<string> empList = new List<string>();

                        foreach (OrderDetail orderDetail in orders)
                        {

                            //if employee is not yet in the empList
                            if (!String.IsNullOrEmpty(orderDetail.Employee_name) && !empList.Contains(orderDetail.Employee_name))
                            {
                                empList.Add(orderDetail.Employee_name);
                            }
                        } // end of foreach

                        // print Employee's name we got from orders
                        empGot = string.Empty;

                        for (int i = 0; i < empList.Count; i++)
                        {
                            empGot += empList[i];
                            if (!(i == empList.Count - 1))
                            {
                                empGot += ", ";
                            }
                        }

                        MakeSecContents("SecHeader", TextAlignment.Left, string.Format("Employee : {0}", empGot));
                    }
                }
                if (!string.IsNullOrEmpty(orderInfo.Control_employee_name))
                {
                    MakeSecContents("SecHeader", TextAlignment.Left, string.Format("Staff : {0}", orderInfo.Control_employee_name));
                }
                MakeSecContents("SecHeader", TextAlignment.Left, string.Empty);


                #endregion

                #region Items

                foreach (OrderDetail od in orders)
                {
                    TableInsertItem4Column("TabRowGrpItems",
                                            string.Empty, TextAlignment.Left,
                                            od.Item_description, TextAlignment.Left,
                                            string.Empty, TextAlignment.Right,
                                            string.Format("{0:$#,##0.00}", od.Item_price), TextAlignment.Right);

                    if (od.Item_type == "Giftcard")
                    {
                        TableInsertItem1Column("TabRowGrpItems", "  => Card # : " + od.GiftCard_id, 12);
                    }

                }

                #endregion

                TableInsertItem2Column("TabRowTotal", string.Empty, TextAlignment.Right, string.Empty, TextAlignment.Right);
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : PrintVoidGiftCardBody");
            }
        }

        /// <summary>
        /// Customer copy of a refund under a REFUND title. The body shows only the refund amount,
        /// followed by card details, footer message and print time.
        /// </summary>
        private Boolean PrintRefundCustomer(ObservableCollection<OrderDetail> orders, Order orderInfo)
        {
            try
            {
                string filePath = ".\\FlowDocument\\FDocReceipt.xaml";
                string logoImagePath = Global.LogoFile;

                if (!OpenFlowDocument(filePath)) return false;
                if (!SetLogoImage(logoImagePath)) return false;

                MakeSecContents("SecTitle", TextAlignment.Center, "REFUND", new Thickness(0), Global.ReceiptTitleFontSize, true);

                PrintHeader(orders, orderInfo);
                PrintRefundBody(orders, orderInfo);
                PrintCreditCardInfo(orders, orderInfo);
                PrintFoot();
                PrintedDate();

                SetPage();
                Printing();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : PrintRefundCustomer");
                return false;
            }
            return true;
        }
        /// <summary>
        /// Store copy of a refund. It matches the customer copy, but has the conditional signature
        /// block in place of the footer message.
        /// </summary>
        private Boolean PrintRefundStore(ObservableCollection<OrderDetail> orders, Order orderInfo)
        {
            try
            {
                #region Common Parts

                string filePath = ".\\FlowDocument\\FDocReceipt.xaml";
                string logoImagePath = Global.LogoFile;

                if (!OpenFlowDocument(filePath)) return false;
                if (!SetLogoImage(logoImagePath)) return false;

                MakeSecContents("SecTitle", TextAlignment.Center, "REFUND", new Thickness(0), Global.ReceiptTitleFontSize, true);
                #endregion

                PrintHeader(orders, orderInfo);
                PrintRefundBody(orders, orderInfo);
                PrintCreditCardInfo(orders, orderInfo);

                if (Global.bPC_Use && (orderInfo.Payment_method_creditcard + orderInfo.Order_tip) != 0
                    && (!string.IsNullOrEmpty(orderInfo.Card_troutd) && !string.IsNullOrEmpty(orderInfo.Card_auth_code)))
                {
                    PrintSignature();
                }

                PrintedDate();

                SetPage();
                Printing();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : PrintRefundStore");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes the VOID and Order numbers to SecHeader, each only when it is not zero, followed
        /// by a single Refund Amount row. The amount is Payment_total_amount with its sign flipped,
        /// so 40 prints as -$40.00 and a stored -40 prints as $40.00.
        /// </summary>
        private Boolean PrintRefundBody(ObservableCollection<OrderDetail> orders, Order orderInfo)
        {
            try
            {

                #region Header 
                double refundAmt = orderInfo.Payment_total_amount * -1;

                if (orderInfo.Order_id != 0)
                {
                    MakeSecContents("SecHeader", TextAlignment.Left, string.Format("VOID # : {0}", orderInfo.Order_id.ToString()));
                }
                if (orderInfo.Ref_id != 0)
                {
                    MakeSecContents("SecHeader", TextAlignment.Left, string.Format("Order # : {0}", orderInfo.Ref_id.ToString()));
                }
                MakeSecContents("SecHeader", TextAlignment.Left, string.Empty);
                #endregion

                #region Items 

                TableInsertItem2Column("TabRowTotal", "Refund Amount :", TextAlignment.Right, string.Format("{0:$#,##0.00}", refundAmt), TextAlignment.Right);

                // Emptying these sections removes whatever blocks the template holds there for
                // this receipt; the sections themselves remain.
                RemoveSec("SecLine1");
                RemoveSec("SecLine2");
                // This trailing blank row matches the spacer that ends the other bodies' totals.
                TableInsertItem2Column("TabRowTotal", string.Empty, TextAlignment.Right, string.Empty, TextAlignment.Right);

                #endregion



            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : PrintRefundBody");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Customer copy under a VOID REFUND title. It reuses PrintRefundBody, so apart from the
        /// title the layout matches the refund customer receipt.
        /// </summary>
        private Boolean PrintVoidRefundCustomer(ObservableCollection<OrderDetail> orders, Order orderInfo)
        {
            try
            {
                #region Common Parts

                string filePath = ".\\FlowDocument\\FDocReceipt.xaml";
                string logoImagePath = Global.LogoFile;

                if (!OpenFlowDocument(filePath)) return false;
                if (!SetLogoImage(logoImagePath)) return false;

                MakeSecContents("SecTitle", TextAlignment.Center, "VOID REFUND", new Thickness(0), Global.ReceiptTitleFontSize, true);
                #endregion

                PrintHeader(orders, orderInfo);
                PrintRefundBody(orders, orderInfo);
                PrintCreditCardInfo(orders, orderInfo);
                PrintFoot();
                PrintedDate();

                SetPage();
                Printing();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : PrintVoidRefundCustomer");
                return false;
            }
            return true;
        }
        /// <summary>
        /// Store copy under a VOID REFUND title, with the conditional signature block and no footer
        /// message. The body comes from PrintRefundBody.
        /// </summary>
        private Boolean PrintVoidRefundStore(ObservableCollection<OrderDetail> orders, Order orderInfo)
        {
            try
            {
                #region Common Parts

                string filePath = ".\\FlowDocument\\FDocReceipt.xaml";
                string logoImagePath = Global.LogoFile;

                if (!OpenFlowDocument(filePath)) return false;
                if (!SetLogoImage(logoImagePath)) return false;

                MakeSecContents("SecTitle", TextAlignment.Center, "VOID REFUND", new Thickness(0), Global.ReceiptTitleFontSize, true);
                #endregion

                PrintHeader(orders, orderInfo);
                PrintRefundBody(orders, orderInfo);
                PrintCreditCardInfo(orders, orderInfo);

                if (Global.bPC_Use && (orderInfo.Payment_method_creditcard + orderInfo.Order_tip) != 0
                    && (!string.IsNullOrEmpty(orderInfo.Card_troutd) && !string.IsNullOrEmpty(orderInfo.Card_auth_code)))
                {
                    PrintSignature();
                }


                PrintedDate();

                RemoveSec("SecLine1");
                RemoveSec("SecLine2");

                SetPage();
                Printing();


            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : printVoidRefundStore");
                return false;
            }
            return true;
        }
        /// <summary>
        /// Builds the same header and Refund Amount row as PrintRefundBody, with the same sign
        /// flip. It leaves SecLine1 and SecLine2 as the template has them.
        /// </summary>
        private Boolean PrintVoidRefundBody(ObservableCollection<OrderDetail> orders, Order orderInfo)
        {
            try
            {
                #region Header 
                double refundAmt = orderInfo.Payment_total_amount * -1;

                if (orderInfo.Order_id != 0)
                {
                    MakeSecContents("SecHeader", TextAlignment.Left, string.Format("VOID # : {0}", orderInfo.Order_id.ToString()));
                }
                if (orderInfo.Ref_id != 0)
                {
                    MakeSecContents("SecHeader", TextAlignment.Left, string.Format("Order # : {0}", orderInfo.Ref_id.ToString()));
                }
                MakeSecContents("SecHeader", TextAlignment.Left, string.Empty);
                #endregion

                #region Items 

                TableInsertItem2Column("TabRowTotal", "Refund Amount :", TextAlignment.Right, string.Format("{0:$#,##0.00}", refundAmt), TextAlignment.Right);
                TableInsertItem2Column("TabRowTotal", string.Empty, TextAlignment.Right, string.Empty, TextAlignment.Right);

                #endregion



            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : PrintRefundBody");
                return false;
            }
            return true;
        }
        #endregion

        #endregion




        #region Daily Sale Reports 

        /// <summary>
        /// Builds a report from FDocDailyReport.xaml for the given orders. whichPart picks the
        /// title and sections: "Employee" prints per-employee blocks, "Summary" prints grand and
        /// tender totals, and "Both" prints both. Any other value prints only the title, store
        /// block, dates and footer. Every order in orderList is counted, whatever the dates;
        /// fromtDate and toDate are only printed.
        /// </summary>
        public Boolean PrintDailySalesReport(List<Order> orderList, DateTime fromtDate, DateTime toDate, string whichPart)
        {
            try
            {
              
                #region Common Parts

                string filePath = ".\\FlowDocument\\FDocDailyReport.xaml";
                string logoImagePath = Global.LogoFile;

                if (!OpenFlowDocument(filePath)) return false;
                if (!SetLogoImage(logoImagePath)) return false;


                // Dashed rule text, placed around the title and under each employee's column
                // titles.
                string line = "---------------------------------------------------------";

                string now = String.Format("{0:MMM/dd/yyyy hh:mm tt}", System.DateTime.Now);


                #endregion
                // Inner try: a failure while building shows a message box and returns false
                // without printing. The outer catch returns false without any message.
                try
                {
                    #region Report Total Information

                    double orderQty = 0;

                    double totOrderSubTotal = 0;
                    double totOrderTax = 0;
                    double totOrderGrossSales = 0;
                    double totTip = 0;
                    double totTotal = 0;
                    double totCommission = 0;
                    double totGiftCardDelete = 0;
                    double totDiscount = 0;
                    double totNetIncome = 0;
                    double totalCash = 0;
                    double totalCreditCard = 0;
                    double totalGiftCard = 0;
                    double totalPoint = 0;

                    #endregion

                    #region Getting Report List for Each Employee
                    // Get each employee
                    Company company = pos.company;
                    string company_name = company.Company_name;
                    string company_corporation_name = company.Company_corporation_name;
                    string company_address1, company_address2;
                    string company_city_state_zip = string.Empty;
                    string company_phone = string.Empty;

                    // A null Company_address2 is not equal to string.Empty, so it takes this
                    // branch. Formatting then turns null into nothing and leaves a trailing space
                    // after address1. The city, state and zip line is the same in both branches.
                    if (company.Company_address2 != string.Empty)
                    {
                        company_address1 = string.Format("{0} {1}", company.Company_address1, company.Company_address2);
                        company_city_state_zip = string.Format("{0}, {1} {2}", company.Company_city, company.Company_state, company.Company_zip);
                    }
                    else
                    {
                        company_address1 = string.Format("{0}", company.Company_address1);
                        company_city_state_zip = string.Format("{0}, {1} {2}", company.Company_city, company.Company_state, company.Company_zip);
                    }

                    if (!string.IsNullOrEmpty(company.Company_phone))
                    {
                        // This uses the same digits-only rule as PrintHeader. Here a bad phone
                        // string sends the whole report to the inner catch, so nothing prints.
                        company_phone = string.Format("{0:###-###-####}", Convert.ToUInt64(company.Company_phone));
                    }


                    // Add Header 
                    MakeSecContents("SecHeader", TextAlignment.Left, line, new Thickness(0));
                    // The title wording follows whichPart; an unknown value falls back to "Daily
                    // Report".
                    switch (whichPart)
                    {
                        case "Both":
                            MakeSecContents("SecHeader", TextAlignment.Center, "Summary Report", new Thickness(0), Global.ReceiptTitleFontSize, true);
                            break;
                        case "Employee":
                            MakeSecContents("SecHeader", TextAlignment.Center, "Employee's Summary", new Thickness(0), Global.ReceiptTitleFontSize, true);
                            break;
                        case "Summary":
                            MakeSecContents("SecHeader", TextAlignment.Center, "Summary Only Report", new Thickness(0), Global.ReceiptTitleFontSize, true);
                            break;
                        default:
                            MakeSecContents("SecHeader", TextAlignment.Center, "Daily Report", new Thickness(0), Global.ReceiptTitleFontSize, true);
                            break;
                    }
                    MakeSecContents("SecHeader", TextAlignment.Left, line, new Thickness(0));
                    MakeSecContents("SecHeader", TextAlignment.Center, company_name);
                    MakeSecContents("SecHeader", TextAlignment.Center, company_address1);
                    MakeSecContents("SecHeader", TextAlignment.Center, company_city_state_zip);
                    // The phone line is added even when empty, which leaves a blank line in the
                    // header.
                    MakeSecContents("SecHeader", TextAlignment.Center, company_phone);

                    // Dates are compared by their short date text, so the time of day is ignored.
                    // The same day with different times prints one date; otherwise a "from ~ to"
                    // range prints.
                    if (fromtDate.ToShortDateString() == toDate.ToShortDateString())
                    {
                        MakeSecContents("SecHeader", TextAlignment.Center, string.Format("{0:MM/dd/yyyy}", fromtDate));
                    }
                    else
                    {
                        MakeSecContents("SecHeader", TextAlignment.Center, string.Format("{0:MM/dd/yyyy}", fromtDate) + "  ~  " + string.Format("{0:MM/dd/yyyy}", toDate));
                    }

                    MakeSecContents("SecHeader", TextAlignment.Left, string.Empty);

                    // Making Employee's sales 
                    List<DailySaleReport> drlist = new List<DailySaleReport>();
                    // This first instance is replaced by the first Find; dr is only a working
                    // reference.
                    DailySaleReport dr = new DailySaleReport();

                    #region Create a employee list excepting overlap

                    // Setting header for each employee 
                    foreach (Order order in orderList)
                    {
                        // First pass: it creates one DailySaleReport per distinct Employee_id
                        // across all detail lines. Each is named from the first line seen with
                        // that id. Lines whose id is 0 share one entry.
                        foreach (OrderDetail ordDetail in order.OrderDetail)
                        {

                            dr = drlist.Find(x => x.EmployeeID == ordDetail.Employee_id);
                            if (dr == null)
                            {
                                DailySaleReport ds = new DailySaleReport();
                                ds.EmployeeID = ordDetail.Employee_id;
                                ds.EmployeeName = ordDetail.Employee_name;
                                drlist.Add(ds);
                            }

                        }
                    }


                    #endregion

                    #region Count each amounts

                    // Second pass: each order adds to the report-wide sums and each detail line
                    // adds to its employee's entry. The Find below cannot return null, because the
                    // first pass created an entry for every id the same loop meets.
                    foreach (Order order in orderList)
                    {
                        // orderQty adds service, product and gift card quantities, order by order.
                        orderQty += order.Order_service_qty + order.Order_product_qty + order.Order_giftcard_qty;
                        totOrderSubTotal += order.Order_subtotal;
                        totOrderTax += order.Order_tax;

                        totTip += order.Order_tip;
                        totCommission += order.Commission_amount_service + order.Commission_amount_product;
                        // totGiftCardDelete and totalGiftCard both add Payment_method_giftcard.
                        // The first feeds Net Income and the second feeds the tender list.
                        totGiftCardDelete += order.Payment_method_giftcard;
                        totDiscount += order.Discount_amount;
                        // Cash is counted net of change, so 100 tendered in cash with 15 change
                        // adds 85.
                        totalCash += (order.Payment_method_cash - order.Change);
                        totalCreditCard += order.Payment_method_creditcard;
                        totalGiftCard += order.Payment_method_giftcard;
                        totalPoint += order.Payment_method_savedpoint;

                        foreach (OrderDetail ordDetail in order.OrderDetail)
                        {
                            dr = drlist.Find(x => x.EmployeeID == ordDetail.Employee_id);
                            // Only the Service, Product and Giftcard types add to quantity and
                            // amount. A line of any other type still adds its tip, commission and
                            // discount below.
                            switch (ordDetail.Item_type)
                            {
                                case "Service":
                                    dr.ServiceQty += ordDetail.Item_qty;
                                    dr.ServiceAmount += ordDetail.Item_price;
                                    break;
                                case "Product":
                                    dr.ProductQty += ordDetail.Item_qty;
                                    dr.ProductAmount += ordDetail.Item_price;
                                    break;
                                case "Giftcard":
                                    dr.GiftCardQty += ordDetail.Item_qty;
                                    dr.GiftCardAmount += ordDetail.Item_price;
                                    break;
                                default:
                                    break;
                            }

                            // Amount is recomputed from the three running sums after each line, so
                            // it always equals their total.
                            dr.Amount = dr.ServiceAmount + dr.ProductAmount + dr.GiftCardAmount;
                            // Per-employee tips come from each line's Card_tip, while the summary
                            // tip adds the orders' Order_tip.
                            dr.Tip += ordDetail.Card_tip;
                            dr.Commission += ordDetail.Commission_amount;
                            dr.Discount += ordDetail.Discount;

                        }
                    }


                    #endregion

                    #region print Employee's Summary

                    if (whichPart == "Employee" || whichPart == "Both")
                    {
                        foreach (DailySaleReport dsr in drlist)
                        {
                            // Each employee block opens with the name as a merged, bold row at
                            // size 16. Column titles, a rule, the three item categories, the money
                            // lines and two blank rows follow.
                            TableInsertItem3Column("TabRowDailyReport", dsr.EmployeeName, TextAlignment.Left, string.Empty, TextAlignment.Left, string.Empty, TextAlignment.Left, true, 16, true);

                            TableInsertItem3Column("TabRowDailyReport", "Items", TextAlignment.Left, "Qty", TextAlignment.Right, "Amount", TextAlignment.Right);
                            TableInsertItem3Column("TabRowDailyReport", line, TextAlignment.Left, string.Empty, TextAlignment.Left, string.Empty, TextAlignment.Left, true);
                            TableInsertItem3Column("TabRowDailyReport", "Service", TextAlignment.Left, string.Format("{0}", dsr.ServiceQty), TextAlignment.Right, string.Format("{0:$#,##0.00}", dsr.ServiceAmount), TextAlignment.Right);

                            TableInsertItem3Column("TabRowDailyReport", "Product", TextAlignment.Left, string.Format("{0}", dsr.ProductQty), TextAlignment.Right, string.Format("{0:$#,##0.00}", dsr.ProductAmount), TextAlignment.Right);

                            TableInsertItem3Column("TabRowDailyReport", "GiftCard", TextAlignment.Left, string.Format("{0}", dsr.GiftCardQty), TextAlignment.Right, string.Format("{0:$#,##0.00}", dsr.GiftCardAmount), TextAlignment.Right);


                            TableInsertItem3Column("TabRowDailyReport", "Amount", TextAlignment.Left, string.Empty, TextAlignment.Right, string.Format("{0:$#,##0.00}", dsr.Amount), TextAlignment.Right);
                            TableInsertItem3Column("TabRowDailyReport", "Tip", TextAlignment.Left, string.Empty, TextAlignment.Right, string.Format("{0:$#,##0.00}", dsr.Tip), TextAlignment.Right);


                            TableInsertItem3Column("TabRowDailyReport", "Commission", TextAlignment.Left, string.Empty, TextAlignment.Right, string.Format("{0:$#,##0.00}", dsr.Commission), TextAlignment.Right);

                            TableInsertItem3Column("TabRowDailyReport", "Discount", TextAlignment.Left, string.Empty, TextAlignment.Right, string.Format("{0:$#,##0.00}", dsr.Discount), TextAlignment.Right);


                            TableInsertItem3Column("TabRowDailyReport", string.Empty, TextAlignment.Left, string.Empty, TextAlignment.Left, string.Empty, TextAlignment.Left);
                            TableInsertItem3Column("TabRowDailyReport", string.Empty, TextAlignment.Left, string.Empty, TextAlignment.Left, string.Empty, TextAlignment.Left);

                        }
                    }

                    #endregion

                    #region Prints Report grand total

                    if (whichPart == "Summary" || whichPart == "Both")
                    {
                        // Worked example: subtotal 1000, tax 80 and tip 120 give gross 1080 and
                        // total 1200. With commission 300, discount 50, gift card 100 and points
                        // 20, net income is 1000 - 300 - 50 - 100 - 20 = 530.
                        totOrderGrossSales = totOrderSubTotal + totOrderTax;
                        totTotal = totOrderGrossSales + totTip;
                        totNetIncome = totOrderSubTotal - totCommission - totDiscount - totGiftCardDelete - totalPoint;


                        TableInsertItem2Column("TabRowTotal", "Total Summary", TextAlignment.Center, string.Empty, TextAlignment.Center, true, 18, true);
                        // Quantity uses the 0.00 format, so 12 items print as 12.00.
                        TableInsertItem2Column("TabRowTotal", "Qty", TextAlignment.Right, string.Format("{0:0.00}", orderQty), TextAlignment.Right);
                        TableInsertItem2Column("TabRowTotal", "Sales", TextAlignment.Right, string.Format("{0:$#,##0.00}", totOrderSubTotal), TextAlignment.Right);
                        TableInsertItem2Column("TabRowTotal", "Tax", TextAlignment.Right, string.Format("{0:$#,##0.00}", totOrderTax), TextAlignment.Right);
                        TableInsertItem2Column("TabRowTotal", "Gross Sales", TextAlignment.Right, string.Format("{0:$#,##0.00}", totOrderGrossSales), TextAlignment.Right);
                        TableInsertItem2Column("TabRowTotal", "Tip", TextAlignment.Right, string.Format("{0:$#,##0.00}", totTip), TextAlignment.Right);
                        TableInsertItem2Column("TabRowTotal", "Total", TextAlignment.Right, string.Format("{0:$#,##0.00}", totTotal), TextAlignment.Right);


                        // Merged empty rows separate the sales group from the deductions group and
                        // close it off.
                        TableInsertItem2Column("TabRowTotal", string.Empty, TextAlignment.Right, string.Empty, TextAlignment.Right, true);
                        TableInsertItem2Column("TabRowTotal", "Commission", TextAlignment.Right, string.Format("{0:$#,##0.00}", totCommission), TextAlignment.Right);
                        TableInsertItem2Column("TabRowTotal", "Sales By GiftCard", TextAlignment.Right, string.Format("{0:$#,##0.00}", totGiftCardDelete), TextAlignment.Right);
                        TableInsertItem2Column("TabRowTotal", "Discount", TextAlignment.Right, string.Format("{0:$#,##0.00}", totDiscount), TextAlignment.Right);
                        TableInsertItem2Column("TabRowTotal", "Net Income", TextAlignment.Right, string.Format("{0:$#,##0.00}", totNetIncome), TextAlignment.Right);
                        TableInsertItem2Column("TabRowTotal", string.Empty, TextAlignment.Right, string.Empty, TextAlignment.Right, true);


                        // Tender totals go to TabRowPaymentMethods and print even when they are
                        // zero, unlike on the single receipts.
                        TableInsertItem2Column("TabRowPaymentMethods", "* Cash :", TextAlignment.Right, string.Format("{0:$#,##0.00}", totalCash), TextAlignment.Right);
                        TableInsertItem2Column("TabRowPaymentMethods", "* Credit Card :", TextAlignment.Right, string.Format("{0:$#,##0.00}", totalCreditCard), TextAlignment.Right);
                        TableInsertItem2Column("TabRowPaymentMethods", "* Gift Card :", TextAlignment.Right, string.Format("{0:$#,##0.00}", totalGiftCard), TextAlignment.Right);
                        TableInsertItem2Column("TabRowPaymentMethods", "* Point :", TextAlignment.Right, string.Format("{0:$#,##0.00}", totalPoint), TextAlignment.Right);

                    }

                    #endregion
                    #endregion
                    // The footer time uses the same 12-hour format as the receipts, with blank
                    // lines around it for space.
                    string now1 = String.Format("{0:MM/dd/yyyy hh:mm tt}", System.DateTime.Now);

                    MakeSecContents("SecFooter", TextAlignment.Center, string.Empty);
                    MakeSecContents("SecFooter", TextAlignment.Center, "Printed @ " + now1);
                    MakeSecContents("SecFooter", TextAlignment.Center, string.Empty);
                    MakeSecContents("SecFooter", TextAlignment.Center, string.Empty);

                    SetPage();
                    Printing();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error : PrintDailySalesReport in ReceiptPrinter.cs ");
                    return false;
                }
            }
            catch
            {
                return false;
            }


            return true;
        }

        /// <summary>
        /// Per-employee totals filled in by PrintDailySalesReport. Quantities are ints and money
        /// values are doubles. Amount holds the sum of the three category amounts.
        /// </summary>
        public class DailySaleReport
        {
            public int EmployeeID { get; set; }
            public string EmployeeName { get; set; }
            public int ServiceQty { get; set; }
            public double ServiceAmount { get; set; }
            public int ProductQty { get; set; }
            public double ProductAmount { get; set; }
            public int GiftCardQty { get; set; }
            public double GiftCardAmount { get; set; }

            public double Amount { get; set; }
            public double Tip { get; set; }
            public double Commission { get; set; }
            public double Discount { get; set; }
            public double Customers { get; set; }
        }

        #endregion


        #endregion
    }
}
