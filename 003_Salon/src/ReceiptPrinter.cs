/*
 * Builds printed receipts and a daily sales report from WPF FlowDocument templates and sends them
 * to one print queue. Each print path loads a fresh template into the shared flowDocument field.
 * It fills the template's named sections and table row groups through the MakeSecContents,
 * TableInsertItem*Column and Set* helpers. It then calls SetPage, which stores the paginator, and
 * Printing, which sends that paginator to the queue chosen in the constructor. PrintReceipt picks
 * the builder from an Action value, and the builders read company and gift card data from the pos
 * field, so that field must be assigned before printing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Xps;
using SalonDB;

namespace Salon
{
  /// <summary>
  /// Holds one document at a time. flowDocument and paginator are overwritten by each print path,
  /// so two prints running interleaved on one instance would write into the same document.
  /// </summary>
  public class ReceiptPrinter
  {
    /// <summary>
    /// Supplies company, configuration, gift card and gift card history data to the builders. The
    /// constructor does not set it, so callers assign it before the first print. Otherwise the
    /// builders throw, and each one reports the error by message box.
    /// </summary>
    public Pos pos;

    /// <summary>
    /// In this class it serves as the print target. Its PrintQueue is set in the constructor, its
    /// PrintableArea sizes feed SetPage, and PrintDocument is called on it without the dialog being
    /// shown.
    /// </summary>
    public System.Windows.Controls.PrintDialog ReceiptPrintDialog = new System.Windows.Controls.PrintDialog();
    string PrinterName = null;
    /// <summary>
    /// The receipt being built. OpenFlowDocument replaces it at the start of each print, and every
    /// helper looks up named elements in it, so a helper called before any template has loaded
    /// throws, traces the error and returns false.
    /// </summary>
    FlowDocument flowDocument = null;
    /// <summary>
    /// Set by SetPage or SetPageToMediaSize and read by Printing. It keeps pointing at the previous
    /// document until one of those runs again for the new one.
    /// </summary>
    IDocumentPaginatorSource paginator = null;

    /// <summary>
    /// Selects the receipt layout in PrintReceipt. REFUND and VOID_REFUND have no case there, so
    /// passing either one prints nothing and PrintReceipt still returns true.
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
    };

    /// <summary>
    /// Resolves the queue once, so every later print from this instance goes to the queue found
    /// here.
    /// </summary>
    public ReceiptPrinter(string PrinterName)
    {
      this.PrinterName = PrinterName;

      SetPrinterName(PrinterName);
    }

    /// <summary>
    /// Assigns whatever GetPrinterQueue returns, which is null after a lookup error.
    /// </summary>
    private void SetPrinterName(string printerName)
    {
      ReceiptPrintDialog.PrintQueue = GetPrinterQueue(printerName);
    }

    /// <summary>
    /// Reports success without inspecting the printer or the queue.
    /// </summary>
    public bool CheckHealth()
    {
      return true;
    }

    /// <summary>
    /// Searches local and connected queues for one whose FullName equals the given name, using the
    /// ordinal, case-sensitive string ==. When nothing matches, including for a null name, it falls
    /// back to the default queue. Any exception is traced and returns null instead of the default
    /// queue.
    /// </summary>
    private PrintQueue GetPrinterQueue(string printerName)
    {
      try
      {
        var printServer = new PrintServer();

        EnumeratedPrintQueueTypes[] enumerationFlags = {
          EnumeratedPrintQueueTypes.Local, EnumeratedPrintQueueTypes.Connections
                    };

        var printQueues = printServer.GetPrintQueues(enumerationFlags);
        foreach (var pq in printQueues)
        {
          // A name that differs only in letter case does not match, and the loop ends in the
          // default-queue fallback.
          if (pq.FullName == printerName)
            return pq;
        }
      }
      catch (Exception ex)
      {
        Util.TraceErrMsg(ex, "Error");
        return null;
      }

      return System.Printing.LocalPrintServer.GetDefaultPrintQueue();

    }

    /// <summary>
    /// Application.LoadComponent builds a new object graph on each call, so no content from an
    /// earlier receipt carries over. A template that cannot be loaded, or whose root is not a
    /// FlowDocument, is reported by message box with its path. The method then returns false and
    /// the calling builder stops before printing, leaving the previous document in the field.
    /// </summary>
    private bool OpenFlowDocument(string filePath) {
      try {
        flowDocument = (FlowDocument) System.Windows.Application.LoadComponent(new Uri(filePath, UriKind.RelativeOrAbsolute));
        // The size is set on the document root so that text without its own size inherits it. The
        // helpers set a per-element size only when they are given a non-zero value.
        flowDocument.FontSize = Global.ReceiptFontSize;

      } catch (Exception ex) {
        MyMessageBox.Show(ex.Message + "\n\nFIle Path : " + filePath, MyMessageBox.STR_ERROR + " : OpenFlowDocument", MessageBoxButton.OK, MessageBoxImage.Hand);
        return false;
      }

      return true;
    }

    /// <summary>
    /// Does nothing and returns true when logos are disabled, the path is empty or the template has
    /// no ImgLogo element. The Uri constructor without a kind requires an absolute path, so a
    /// relative path throws UriFormatException, which is traced and returns false. Every builder
    /// that calls this then returns without printing anything.
    /// </summary>
    public bool SetLogoImage(string logoImagePath) {
      try {

        if (Global.EnReceiptPrintLogo) {
          if (!string.IsNullOrEmpty(logoImagePath)) {
            Image imgLogo = (Image)flowDocument.FindName("ImgLogo");
            if (imgLogo != null) {
              // First Convert the filepath to bitmap
              ImageSource logoFile = new BitmapImage(new Uri(logoImagePath));
              // Directly set the bitmap to the image control
              imgLogo.Source = logoFile;
            }
          }
        }

      } catch (Exception ex) {
        Util.TraceErrMsg(ex, "Error : SetLogoImage");
        return false;
      }

      return true;
    }

    /// <summary>
    /// Sizes the paginator to the full media size of the printer that the user picks.
    /// PrintQueue.CreateXpsDocumentWriter opens the system print dialog and fills imageableArea
    /// from the choice. If the dialog is cancelled, the area stays null and reading it throws; that
    /// exception is traced and the method returns false. Printing later sends the document through
    /// ReceiptPrintDialog, not through this writer.
    /// </summary>
    public bool SetPageToMediaSize() {
      try {
        int margin = Global.ReceiptPrinterMargin;

        System.Windows.Size pageSize = new System.Windows.Size(ReceiptPrintDialog.PrintableAreaWidth - margin * 2, (ReceiptPrintDialog.PrintableAreaHeight - 0) * 200);

        PrintDocumentImageableArea imageableArea = null;
        XpsDocumentWriter xpsdw = PrintQueue.CreateXpsDocumentWriter(ref imageableArea);

        DocumentPaginator paginator2 = ((IDocumentPaginatorSource)flowDocument).DocumentPaginator;

        // The media size is given in 1/96-inch units, the same units that PageSize uses.
        paginator2.PageSize = new System.Windows.Size(imageableArea.MediaSizeWidth, imageableArea.MediaSizeHeight);

        // Change dodument paginator page size (MaxPageWidth)
        paginator = flowDocument as IDocumentPaginatorSource;
        // Stores this document's paginator in the field that Printing reads, with the media size
        // applied.
        paginator.DocumentPaginator.PageSize = paginator2.PageSize;

      } catch (Exception ex) {
        Util.TraceErrMsg(ex, "Error");
        return false;
      }
      return true;
    }

    /// <summary>
    /// Width is the dialog's printable width minus the configured margin on both sides; height is
    /// the full printable height. For example, a printable width of 280 and a margin of 10 give a
    /// page width of 260. Every builder calls this after filling the document and before Printing,
    /// because Printing uses the paginator stored here.
    /// </summary>
    public bool SetPage() {
      try {
        int margin = Global.ReceiptPrinterMargin;

        System.Windows.Size pageSize = new System.Windows.Size(ReceiptPrintDialog.PrintableAreaWidth - (margin*2), (ReceiptPrintDialog.PrintableAreaHeight - 0));

        // Change dodument paginator page size (MaxPageWidth)
        paginator = flowDocument as IDocumentPaginatorSource;
        // Setting PageSize makes the flow layout wrap text to this width. Content taller than one
        // page continues on further pages.
        paginator.DocumentPaginator.PageSize = pageSize;

      } catch (Exception ex) {
        Util.TraceErrMsg(ex, "Error");
        return false;
      }
      return true;
    }

    /// <summary>
    /// Sends the paginator stored by the last SetPage to the dialog's queue as a job titled Print
    /// Receipt3, without showing a dialog. A null paginator or a print failure is traced and shown
    /// by message box, and the method returns false. The builders in this class do not check that
    /// result.
    /// </summary>
    public bool Printing() {

      try {
        // Print document
        ReceiptPrintDialog.PrintDocument(paginator.DocumentPaginator, "Print Receipt3");

      } catch (Exception ex) {
        Util.TraceErrMsg(ex, "Error");
        MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : Printing", MessageBoxButton.OK, MessageBoxImage.Hand);
        return false;
      }

      return true;

    }

    /// <summary>
    /// Prints a separate copy of the given document, laid out for the page and margins picked in
    /// the system print dialog, and leaves the document passed in unchanged.
    /// </summary>
    private void DoThePrint(System.Windows.Documents.FlowDocument document) {
      // Clone the source document's content into a new FlowDocument.
      // This is because the pagination for the printer needs to be
      // done differently than the pagination for the displayed page.
      // We print the copy, rather than the original FlowDocument.
      System.IO.MemoryStream s = new System.IO.MemoryStream();
      System.Windows.Documents.TextRange source =
          new System.Windows.Documents.TextRange(document.ContentStart, document.ContentEnd);
      source.Save(s, System.Windows.DataFormats.Xaml);
      System.Windows.Documents.FlowDocument doccopy = new System.Windows.Documents.FlowDocument();
      System.Windows.Documents.TextRange dest = new System.Windows.Documents.TextRange(doccopy.ContentStart, doccopy.ContentEnd);
      dest.Load(s, System.Windows.DataFormats.Xaml);

      {
        // Change the page layout of the document copy so
        // that the page height and width is equal to the printer
        // page size.
        // We also set the margins to something reasonable for printing.
        PrintDocumentImageableArea ia = null;
        System.Windows.Xps.XpsDocumentWriter xpsdw = System.Printing.PrintQueue.CreateXpsDocumentWriter(ref ia);

        // Cancelling the print dialog yields a null writer, and then nothing is written to the
        // printer.
        if (xpsdw != null && ia != null) {
          DocumentPaginator paginator = ((IDocumentPaginatorSource)doccopy).DocumentPaginator;
          paginator.PageSize = new System.Windows.Size(ia.MediaSizeWidth, ia.MediaSizeHeight);
          System.Windows.Thickness t = new System.Windows.Thickness(72);
          // Each padding side is the larger of the printer's unprintable edge and 72 units (three
          // quarters of an inch). For example, a media width of 816 with origin 20 and extent 776
          // leaves a right edge of 20, so the right padding becomes 72; an origin of 96 would make
          // the left padding 96.
          doccopy.PagePadding = new System.Windows.Thickness(
              Math.Max(ia.OriginWidth, t.Left)
                        , Math.Max(ia.OriginHeight, t.Top)
                        , Math.Max(ia.MediaSizeWidth - (ia.OriginWidth + ia.ExtentWidth), t.Right)
                        , Math.Max(ia.MediaSizeHeight - (ia.OriginHeight + ia.ExtentHeight), t.Bottom));

          // An infinite column width keeps the copy in a single column instead of letting the
          // layout split a wide page into several columns.
          doccopy.ColumnWidth = double.PositiveInfinity;

          // Send content to the printer.
          xpsdw.Write(paginator);
        }

      }
    }

    /// <summary>
    /// Adds a paragraph with no margin, the inherited font size and normal weight. The result is
    /// whatever the full overload returns.
    /// </summary>
    public bool MakeSecContents(string secName, TextAlignment textAlignment, string text) {
      bool result = false;
      try {
        result = MakeSecContents(secName, textAlignment, text, new Thickness(0, 0, 0, 0), 0, false);

      } catch (Exception ex) {
        Util.TraceErrMsg(ex, "Error");
        result = false;
      }

      return result;
    }

    /// <summary>
    /// Appends one paragraph to the end of the named Section, so lines appear in call order below
    /// anything added earlier. The text sits in a TextBlock hosted inside the paragraph. A fontSize
    /// of 0 keeps the inherited size, and bold uses SemiBold. A missing section adds nothing and
    /// still returns true, while an element of another type fails the cast and returns false.
    /// </summary>
    public bool MakeSecContents(string secName, TextAlignment textAlignment, string text, Thickness margin, double fontSize = 0, bool bold = false) {
      try {
        Section section = (Section)flowDocument.FindName(secName);
        if(section != null) {
          Paragraph paragraph = new Paragraph();
          paragraph.TextAlignment = textAlignment;
          paragraph.Margin = margin;
          TextBlock tb = new TextBlock();
          tb.Text = text;
          if (fontSize != 0)
            tb.FontSize = fontSize;

          if (bold)
            tb.FontWeight = FontWeights.SemiBold;

          paragraph.Inlines.Add(tb);
          section.Blocks.Add(paragraph);
        }
      } catch (Exception ex) {
        Util.TraceErrMsg(ex, "Error");
        return false;
      }

      return true;
    }

    /// <summary>
    /// Empties the named Section's blocks, including any content the template put there, but leaves
    /// the Section itself in place. Unknown names are ignored and still return true.
    /// </summary>
    public bool RemoveSec(string secName) {
      try {
        Section section = (Section) flowDocument.FindName(secName);
        if (section != null) {
          section.Blocks.Clear();
        }
      } catch (Exception ex) {
        Util.TraceErrMsg(ex, "Error");
        return false;
      }
      return true;
    }

    /// <summary>
    /// Replaces the text of a named Run in the template. A name that is not found changes nothing
    /// and returns true.
    /// </summary>
    public bool SetRunMessage(string name, string description) {
      try {
        Run run = (Run)flowDocument.FindName(name);
        if (run != null) {
          run.Text = description;
        }
      } catch (Exception ex) {
        Util.TraceErrMsg(ex, "Error");
        return false;
      }
      return true;
    }

    /// <summary>
    /// Follows the same lookup rule as SetRunMessage, for a named TextBlock. A name that belongs to
    /// an element of another type fails the cast and returns false.
    /// </summary>
    public bool SetTxtBlkMessage(string name, string description) {
      try {
        TextBlock txtBlock = (TextBlock)flowDocument.FindName(name);
        if (txtBlock != null) {
          txtBlock.Text = description;
        }
      } catch (Exception ex) {
        Util.TraceErrMsg(ex, "Error");
        return false;
      }
      return true;
    }

    /// <summary>
    /// Appends one row to the named TableRowGroup with four cells, each holding a paragraph with
    /// its own alignment. The Inlines collection initializer adds each string as a Run. A missing
    /// group adds nothing and returns true.
    /// </summary>
    public bool TableInsertItem4Column(string name, string desc1, TextAlignment align1, string desc2, TextAlignment align2, string desc3, TextAlignment align3, string desc4, TextAlignment align4, bool merge = false) {
      try {
        TableRowGroup tableRowGroup = (TableRowGroup) flowDocument.FindName(name);
        if (tableRowGroup != null) {
          TableRow tableRow = new TableRow();
          tableRowGroup.Rows.Add(tableRow);
          TableCell tableCell1 = new TableCell(new Paragraph {TextAlignment = align1, Inlines = { desc1 } });
          tableRow.Cells.Add(tableCell1);
          // With merge set, only desc1 is used and its cell spans all four columns; desc2 to desc4
          // and their alignments are ignored.
          if ( merge ) {
            tableCell1.ColumnSpan = 4;
            return true;
          }

          TableCell tableCell2 = new TableCell(new Paragraph { TextAlignment = align2, Inlines = { desc2 } });
          tableRow.Cells.Add(tableCell2);

          TableCell tableCell3 = new TableCell(new Paragraph { TextAlignment = align3, Inlines = { desc3 } });
          tableRow.Cells.Add(tableCell3);

          TableCell tableCell4 = new TableCell(new Paragraph { TextAlignment = align4, Inlines = { desc4 } });
          tableRow.Cells.Add(tableCell4);
        }

      } catch (Exception ex) {
        Util.TraceErrMsg(ex, "Error");
        return false;
      }

      return true;
    }

    /// <summary>
    /// Follows the same row rule as the four-column form but with three cells. fontSize 0 keeps the
    /// inherited size, bold applies SemiBold to every cell's paragraph, and merge makes the first
    /// cell span three columns and drops the rest.
    /// </summary>
    public bool TableInsertItem3Column(string name, string desc1, TextAlignment align1, string desc2, TextAlignment align2, string desc3, TextAlignment align3, bool merge = false, double fontSize = 0, bool bold = false) {
      try {
        TableRowGroup tableRowGroup = (TableRowGroup) flowDocument.FindName(name);
        if (tableRowGroup != null) {
          TableRow tableRow = new TableRow();
          tableRowGroup.Rows.Add(tableRow);
          Paragraph p1 = new Paragraph();
          p1.TextAlignment = align1;
          if (fontSize != 0) p1.FontSize = fontSize;
          if (bold) p1.FontWeight = FontWeights.SemiBold;
          p1.Inlines.Add(desc1);
          TableCell tableCell1 = new TableCell(p1);
          tableRow.Cells.Add(tableCell1);
          if ( merge ) {
            tableCell1.ColumnSpan = 3;
            return true;
          }

          Paragraph p2 = new Paragraph();
          p2.TextAlignment = align2;
          if (fontSize != 0) p2.FontSize = fontSize;
          if (bold) p2.FontWeight = FontWeights.SemiBold;
          p2.Inlines.Add(desc2);
          TableCell tableCell2 = new TableCell(p2);
          tableRow.Cells.Add(tableCell2);

          Paragraph p3 = new Paragraph();
          p3.TextAlignment = align3;
          if (fontSize != 0) p3.FontSize = fontSize;
          if (bold) p3.FontWeight = FontWeights.SemiBold;
          p3.Inlines.Add(desc3);
          TableCell tableCell3 = new TableCell(p3);
          tableRow.Cells.Add(tableCell3);
        }

      } catch (Exception ex) {
        Util.TraceErrMsg(ex, "Error");
        return false;
      }

      return true;
    }

    /// <summary>
    /// Two-cell form used for label and value pairs throughout the receipts. merge spans the first
    /// cell over both columns and drops desc2, as the gift card number row in
    /// PrintDetailByPayMethod does.
    /// </summary>
    public bool TableInsertItem2Column(string name, string desc1, TextAlignment align1, string desc2, TextAlignment align2, bool merge = false, double fontSize = 0, bool bold = false) {
      try {
        TableRowGroup tableRowGroup = (TableRowGroup) flowDocument.FindName(name);
        if (tableRowGroup != null) {
          TableRow tableRow = new TableRow();
          tableRowGroup.Rows.Add(tableRow);

          Paragraph p1 = new Paragraph();
          p1.TextAlignment = align1;
          if (fontSize != 0) p1.FontSize = fontSize;
          if (bold) p1.FontWeight = FontWeights.SemiBold;
          p1.Inlines.Add(desc1);
          TableCell tableCell1 = new TableCell(p1) ;
          tableRow.Cells.Add(tableCell1);
          if ( merge ) {
            tableCell1.ColumnSpan = 2;
            return true;
          }

          Paragraph p2 = new Paragraph();
          p2.TextAlignment = align2;
          if (fontSize != 0) p2.FontSize = fontSize;
          if (bold) p2.FontWeight = FontWeights.SemiBold;
          p2.Inlines.Add(desc2);
          TableCell tableCell2 = new TableCell(p2);
          tableRow.Cells.Add(tableCell2);
        }

      } catch (Exception ex) {
        Util.TraceErrMsg(ex, "Error");
        return false;
      }

      return true;
    }

    /// <summary>
    /// Always spans four columns, whatever the column count of the target group. The cell is
    /// centred, but the paragraph's own Left alignment is a local value that takes precedence over
    /// the inherited one, so the text prints left-aligned.
    /// </summary>
    public bool TableInsertItem1Column(string name, string text,  double fontSize = 0, bool bold = false) {
      try {
        TableRowGroup tableRowGroup = (TableRowGroup) flowDocument.FindName(name);
        if (tableRowGroup != null) {
          TableRow tableRow = new TableRow();
          tableRowGroup.Rows.Add(tableRow);

          Paragraph p1 = new Paragraph();
          p1.TextAlignment = TextAlignment.Left;
          if (fontSize != 0) p1.FontSize = fontSize;
          if (bold) p1.FontWeight = FontWeights.SemiBold;
          p1.Inlines.Add(text);

          TableCell tableCell1 = new TableCell(p1);
          tableCell1.TextAlignment = TextAlignment.Center;
          tableCell1.ColumnSpan = 4;
          tableRow.Cells.Add(tableCell1);
        }

      } catch (Exception ex) {
        Util.TraceErrMsg(ex, "Error");
        return false;
      }

      return true;
    }

    /// <summary>
    /// Returns the document most recently loaded by a print path, or null before the first
    /// successful load.
    /// </summary>
    public FlowDocument GetFlowDocument() {
      return flowDocument;
    }

    /// <summary>
    /// Dispatches to one builder based on the action. Each builder loads its own template and
    /// prints it as a separate job. Builders report their own failures and their return values are
    /// not checked, so true here means only that the dispatch itself did not throw, for instance on
    /// a null orderInfo.
    /// </summary>
    public bool PrintReceipt(ObservableCollection<OrderDetail> orders, Order orderInfo, Action action, CCTransaction cCTransaction = null) {
      try {
        switch (action) {
          case Action.SALE_CUSTOMER:
            // When combined card receipts are on (the config string must equal True exactly) and
            // the card amount is positive, the sale receipt is built and printed twice, labelled
            // Customer Copy and Merchant Copy. Otherwise it prints once with no label.
            if (PosSystemConfig.CombineCCReceipt == "True" && orderInfo.Payment_method_creditcard > 0) {
              PrintSaleReceiptCustomer(orders, orderInfo, cCTransaction, "Customer Copy");
              PrintSaleReceiptCustomer(orders, orderInfo, cCTransaction, "Merchant Copy");
            } else {
              PrintSaleReceiptCustomer(orders, orderInfo, cCTransaction, "");
            }
            break;

          case Action.SALE_STORE:
            PrintReceiptSaleStore(orders, orderInfo);
            break;

          case Action.VOID_CUSTOMER:
            // The test uses != 0 rather than > 0, so a negative card amount on a void also yields
            // two copies. The single-copy path passes no transaction, so the combined card block
            // is skipped.
            if (PosSystemConfig.CombineCCReceipt == "True" && orderInfo.Payment_method_creditcard != 0) {
              PrintVoidSaleCustomer(orders, orderInfo, cCTransaction, "Customer Copy");
              PrintVoidSaleCustomer(orders, orderInfo, cCTransaction, "Merchant Copy");
            } else {
              PrintVoidSaleCustomer(orders, orderInfo, null, "");
            }
            break;

          case Action.VOID_STORE:
            PrintVoidSaleStore(orders, orderInfo);
            break;

          // Both gift card void actions print this same layout, so customer and store copies look
          // alike.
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
      } catch (Exception ex) {
        MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : PrintReceipt", MessageBoxButton.OK, MessageBoxImage.Hand);
        return false;
      }
      return true;
    }

    /// <summary>
    /// Appends company lines and the payment date to SecHeader. The body builders called afterwards
    /// append their order and employee lines to the same section, so this method must run first for
    /// those lines to follow the company details.
    /// </summary>
    private void PrintHeader(ObservableCollection<OrderDetail> orders, Order orderInfo) {
      try {
        Company company = pos.company;

        if (Global.UseReceiptHeaderMessage)
          MakeSecContents("SecHeader", TextAlignment.Center, (Global.ReceiptHeaderMessage));

        if (Global.EnReceiptPrintCompanyName)
          MakeSecContents("SecHeader", TextAlignment.Center, company.Company_name);

        if (Global.EnReceiptPrintCorpName)
          if (!string.IsNullOrEmpty(company.Company_corporation_name))
            MakeSecContents("SecHeader", TextAlignment.Center, company.Company_corporation_name);

        // A non-empty second address line is joined to the first with a space, on a single line.
        if (!string.IsNullOrEmpty(company.Company_address2)) {
          string addr1 = string.Format("{0} {1}", company.Company_address1, company.Company_address2);
          MakeSecContents("SecHeader", TextAlignment.Center, addr1);
        } else {
          string addr1 = string.Format("{0}", company.Company_address1);
          MakeSecContents("SecHeader", TextAlignment.Center, addr1);
        }

        // Printed unconditionally. A town of Town, state ST and zip 12345 read Town, ST 12345, and
        // empty values still leave the comma.
        string addr2 = string.Format("{0}, {1} {2}", company.Company_city, company.Company_state, company.Company_zip);
        MakeSecContents("SecHeader", TextAlignment.Center, addr2);

        if (!string.IsNullOrEmpty(company.Company_phone)) {
          // The phone must contain digits only: 5551234567 formats as 555-123-4567. Any other
          // character makes Convert.ToUInt64 throw, and the catch then skips the website, email
          // and date lines as well.
          string phone = string.Format("{0:###-###-####}", Convert.ToUInt64(company.Company_phone));
          MakeSecContents("SecHeader", TextAlignment.Center, phone);
        }

        if (!string.IsNullOrEmpty(company.Company_website)) {
          string website = string.Format("{0}", company.Company_website);
          MakeSecContents("SecHeader", TextAlignment.Center, website);
        }

        if (!string.IsNullOrEmpty(company.Company_email)) {
          string email = string.Format("{0}", company.Company_email);
          MakeSecContents("SecHeader", TextAlignment.Center, email);
        }

        // Printed order date
        string info = string.Format("{0:MM/dd/yyyy hh:mm tt}",  orderInfo.DateTime_payment);
        // The date is right-aligned, with 10 units of space above and below, using a two-digit
        // month and day, a four-digit year and a 12-hour clock with AM/PM.
        MakeSecContents("SecHeader", TextAlignment.Right, info, new Thickness(0,10,0,10));

      } catch(Exception ex) {
        // An error stops the header where it occurs. Lines already added stay in the document, and
        // the caller goes on to print.
        MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : PrintHeader", MessageBoxButton.OK, MessageBoxImage.Hand);
      }
    }

    /// <summary>
    /// Adds the company receipt message when that option is enabled, then a single right-aligned
    /// period line that is added every time.
    /// </summary>
    private void PrintFoot() {
      try {
        Company company = pos.company;
        // Formatting through {0} turns a null message into an empty string instead of throwing.
        string companyMsg = string.Format("{0}", company.Receipt_message);

        if (Global.UseReceiptFooterMessage)
          MakeSecContents("SecFooter", TextAlignment.Center, companyMsg);

        MakeSecContents("SecFooter", TextAlignment.Right, ".");

      } catch (Exception ex) {
        MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR +  " : PrintFoot", MessageBoxButton.OK, MessageBoxImage.Hand);
      }
    }

    /// <summary>
    /// Stamps the current time, not the order time, and appends two empty paragraphs after it in
    /// SecFooter.
    /// </summary>
    private void PrintedDate() {
      try {
        string printedDate = string.Format("{0:MM/dd/yyyy hh:mm tt}", DateTime.Now);

        MakeSecContents("SecFooter", TextAlignment.Center, "Printed @ " + printedDate);
        MakeSecContents("SecFooter", TextAlignment.Center, string.Empty);
        MakeSecContents("SecFooter", TextAlignment.Center, string.Empty);

      } catch (Exception ex) {
        MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : PrintedDate", MessageBoxButton.OK, MessageBoxImage.Hand);
      }
    }

    /// <summary>
    /// Adds a left-aligned signature line surrounded by empty paragraphs in SecSignature. Store
    /// copies call this only for card payments that have both a transaction code and an auth code.
    /// </summary>
    private void PrintSignature() {
      try {
        MakeSecContents("SecSignature", TextAlignment.Center, string.Empty);
        MakeSecContents("SecSignature", TextAlignment.Center, string.Empty);
        MakeSecContents("SecSignature", TextAlignment.Left, string.Format("Signature : _______________________________"));
        MakeSecContents("SecSignature", TextAlignment.Center, string.Empty);

      } catch (Exception ex) {
        MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : PrintSignature", MessageBoxButton.OK, MessageBoxImage.Hand);
      }
    }

    // CombineCCReceipt
    private void PrintCreditCardInfoNew_2nd(ObservableCollection<OrderDetail> orders, Order orderInfo, CCTransaction cCTransaction) {
      // Writes the card transaction as plain paragraphs in SecSignature rather than as table rows.
      // It runs only when the card amount plus tip is non-zero. Each field line is skipped when
      // its value is empty, and a null transaction throws on the first field and is reported by
      // message box.
      try {

        if (orderInfo.Payment_method_creditcard + orderInfo.Order_tip != 0) {

          MakeSecContents("SecSignature", TextAlignment.Center, string.Empty);
          MakeSecContents("SecSignature", TextAlignment.Center, string.Empty);

          if (!string.IsNullOrEmpty(cCTransaction.CardType)) {
            MakeSecContents("SecSignature", TextAlignment.Left, ("Card Type    : " + cCTransaction.CardType));
          }
          if (!string.IsNullOrEmpty(cCTransaction.BogusNum)) {
            MakeSecContents("SecSignature", TextAlignment.Left, ("Last 4 Digit : " + cCTransaction.BogusNum));
          }
          if (!string.IsNullOrEmpty(cCTransaction.AID)) {
            MakeSecContents("SecSignature", TextAlignment.Left, "AID  : " + cCTransaction.AID);
          }
          if (!string.IsNullOrEmpty(cCTransaction.TC)) {
            MakeSecContents("SecSignature", TextAlignment.Left, "TC   : " + cCTransaction.TC);
          }
          if (!string.IsNullOrEmpty(cCTransaction.AuthCode)) {
            MakeSecContents("SecSignature", TextAlignment.Left, ("Auth. Code   : " + cCTransaction.AuthCode));
          }
          if (!string.IsNullOrEmpty(cCTransaction.RefNum)) {
            MakeSecContents("SecSignature", TextAlignment.Left, ("Ref. #       : " + cCTransaction.RefNum));
          }
          if (!string.IsNullOrEmpty(cCTransaction.EntryMode)) {
            MakeSecContents("SecSignature", TextAlignment.Left, ("Entry Mode    : " + cCTransaction.EntryMode));
          }

          MakeSecContents("SecSignature", TextAlignment.Center, string.Empty);

          // The tested literal is never empty, so the tip, total and signature write-in lines
          // below are added whenever this block runs.
          if (!string.IsNullOrEmpty("_")) {
            MakeSecContents("SecSignature", TextAlignment.Right, ("  Tip : _______________"));
          }

          MakeSecContents("SecSignature", TextAlignment.Center, string.Empty);

          if (!string.IsNullOrEmpty("_")) {
            MakeSecContents("SecSignature", TextAlignment.Right, ("Total : _______________"));
          }

          MakeSecContents("SecSignature", TextAlignment.Center, string.Empty);
          MakeSecContents("SecSignature", TextAlignment.Center, string.Empty);

          if (!string.IsNullOrEmpty("_")) {
            MakeSecContents("SecSignature", TextAlignment.Right, ("Signature : _____________________"));
          }

        }

      } catch (Exception ex) {
        MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : PrintCreditCardInfo", MessageBoxButton.OK, MessageBoxImage.Hand);
      }
    }

    // CombineCCReceipt
    private void PrintCreditCardInfoNew(ObservableCollection<OrderDetail> orders, Order orderInfo, CCTransaction cCTransaction, string copyInfo) {
      // Adds card details as label and value rows in TabRowCreditCard, then blank rows, write-in
      // rows for tip, total and signature, and finally the copy label in SecSignature. The whole
      // block is skipped when card amount plus tip is zero: card 0 with tip 0 prints nothing, but
      // card 0 with tip 5 still prints it.
      try {

        if (orderInfo.Payment_method_creditcard + orderInfo.Order_tip != 0) {

          if (!string.IsNullOrEmpty(cCTransaction.CardType)) {
            TableInsertItem2Column("TabRowCreditCard", "Card Type :", TextAlignment.Right, (cCTransaction.CardType), TextAlignment.Left);
          }
          if (!string.IsNullOrEmpty(cCTransaction.BogusNum)) {
            TableInsertItem2Column("TabRowCreditCard", "4 Digit :", TextAlignment.Right, (cCTransaction.BogusNum), TextAlignment.Left);
          }
          if (!string.IsNullOrEmpty(cCTransaction.AID)) {
            TableInsertItem2Column("TabRowCreditCard", "AID :", TextAlignment.Right, (cCTransaction.AID), TextAlignment.Left);
          }
          if (!string.IsNullOrEmpty(cCTransaction.TC)) {
            TableInsertItem2Column("TabRowCreditCard", "TC :", TextAlignment.Right, (cCTransaction.TC), TextAlignment.Left);

          }
          if (!string.IsNullOrEmpty(cCTransaction.AuthCode)) {
            TableInsertItem2Column("TabRowCreditCard", "Auth. # :", TextAlignment.Right, (cCTransaction.AuthCode), TextAlignment.Left);
          }
          if (!string.IsNullOrEmpty(cCTransaction.RefNum)) {
            TableInsertItem2Column("TabRowCreditCard", "Ref. # :", TextAlignment.Right, (cCTransaction.RefNum), TextAlignment.Left);
          }
          if (!string.IsNullOrEmpty(cCTransaction.EntryMode)) {
            TableInsertItem2Column("TabRowCreditCard", "Entry :", TextAlignment.Right, (cCTransaction.EntryMode), TextAlignment.Left);
          }

          TableInsertItem2Column("TabRowCreditCard", string.Empty, TextAlignment.Left, string.Empty, TextAlignment.Right);

          // The literal tested here is never empty, so these write-in rows are unconditional
          // inside the block.
          if (!string.IsNullOrEmpty("_")) {
            TableInsertItem2Column("TabRowCreditCard", " ", TextAlignment.Right, ("  Tip :__________"), TextAlignment.Right);
          }

          TableInsertItem2Column("TabRowCreditCard", string.Empty, TextAlignment.Left, string.Empty, TextAlignment.Right);

          if (!string.IsNullOrEmpty("_")) {
            TableInsertItem2Column("TabRowCreditCard", " ", TextAlignment.Right, ("Total :__________"), TextAlignment.Right);
          }

          TableInsertItem2Column("TabRowCreditCard", string.Empty, TextAlignment.Left, string.Empty, TextAlignment.Right);
          TableInsertItem2Column("TabRowCreditCard", string.Empty, TextAlignment.Left, string.Empty, TextAlignment.Right);

          if (!string.IsNullOrEmpty("_")) {
            TableInsertItem2Column("TabRowCreditCard", "Signature :", TextAlignment.Right, ("_________________"), TextAlignment.Right);
            
          }

          MakeSecContents("SecSignature", TextAlignment.Center, string.Empty);
          // An empty copyInfo still adds one empty paragraph after the blank one above it.
          MakeSecContents("SecSignature", TextAlignment.Center, copyInfo);


        }

      } catch (Exception ex) {
        MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : PrintCreditCardInfo", MessageBoxButton.OK, MessageBoxImage.Hand);
      }
    }

    // CombineCCReceipt
    private void PrintCreditCardInfoVoidNew(ObservableCollection<OrderDetail> orders, Order orderInfo, CCTransaction cCTransaction, string copyInfo) {
      // Void counterpart of the combined card block. It prints the same detail rows and copy
      // label, but only a signature write-in row and no tip or total lines.
      try {

        if (orderInfo.Payment_method_creditcard + orderInfo.Order_tip != 0) {

          if (!string.IsNullOrEmpty(cCTransaction.CardType)) {
            TableInsertItem2Column("TabRowCreditCard", "Card Type :", TextAlignment.Right, (cCTransaction.CardType), TextAlignment.Left);
          }
          if (!string.IsNullOrEmpty(cCTransaction.BogusNum)) {
            TableInsertItem2Column("TabRowCreditCard", "4 Digit :", TextAlignment.Right, (cCTransaction.BogusNum), TextAlignment.Left);
          }
          if (!string.IsNullOrEmpty(cCTransaction.AID)) {
            TableInsertItem2Column("TabRowCreditCard", "AID :", TextAlignment.Right, (cCTransaction.AID), TextAlignment.Left);
          }
          if (!string.IsNullOrEmpty(cCTransaction.TC)) {
            TableInsertItem2Column("TabRowCreditCard", "TC :", TextAlignment.Right, (cCTransaction.TC), TextAlignment.Left);

          }
          if (!string.IsNullOrEmpty(cCTransaction.AuthCode)) {
            TableInsertItem2Column("TabRowCreditCard", "Auth. # :", TextAlignment.Right, (cCTransaction.AuthCode), TextAlignment.Left);
          }
          if (!string.IsNullOrEmpty(cCTransaction.RefNum)) {
            TableInsertItem2Column("TabRowCreditCard", "Ref. # :", TextAlignment.Right, (cCTransaction.RefNum), TextAlignment.Left);
          }
          if (!string.IsNullOrEmpty(cCTransaction.EntryMode)) {
            TableInsertItem2Column("TabRowCreditCard", "Entry :", TextAlignment.Right, (cCTransaction.EntryMode), TextAlignment.Left);
          }

          TableInsertItem2Column("TabRowCreditCard", string.Empty, TextAlignment.Left, string.Empty, TextAlignment.Right);
          TableInsertItem2Column("TabRowCreditCard", string.Empty, TextAlignment.Left, string.Empty, TextAlignment.Right);

          if (!string.IsNullOrEmpty("_")) {
            TableInsertItem2Column("TabRowCreditCard", "Signature :", TextAlignment.Right, ("_________________"), TextAlignment.Right);

          }

          MakeSecContents("SecSignature", TextAlignment.Center, string.Empty);
          MakeSecContents("SecSignature", TextAlignment.Center, copyInfo);


        }

      } catch (Exception ex) {
        MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : PrintCreditCardInfo", MessageBoxButton.OK, MessageBoxImage.Hand);
      }
    }

    /// <summary>
    /// Prints card details stored on the order itself, not on a transaction object. It runs only
    /// when Global.bPC_Use is on, card amount plus tip is non-zero and the last-four code is
    /// present. The two blank rows go to TabRowCreditCard while the detail rows go to
    /// TabRowPaymentMethods, so they land in different tables of the template.
    /// </summary>
    private void PrintCreditCardInfo(ObservableCollection<OrderDetail> orders, Order orderInfo) {
      try {

        if (Global.bPC_Use && orderInfo.Payment_method_creditcard + orderInfo.Order_tip != 0 && !string.IsNullOrEmpty(orderInfo.Card_last_code)) {

          TableInsertItem2Column("TabRowCreditCard", string.Empty, TextAlignment.Left, string.Empty, TextAlignment.Right);
          TableInsertItem2Column("TabRowCreditCard", string.Empty, TextAlignment.Left, string.Empty, TextAlignment.Right);

          // Always true here, because the outer condition already requires this code.
          if (!string.IsNullOrEmpty(orderInfo.Card_last_code)) {
            TableInsertItem2Column("TabRowPaymentMethods", "Credit Card Last 4 Digit :", TextAlignment.Right, orderInfo.Card_last_code, TextAlignment.Right);
          }
          if (!string.IsNullOrEmpty(orderInfo.Card_type)) {
            TableInsertItem2Column("TabRowPaymentMethods", "Card Isser :", TextAlignment.Right, orderInfo.Card_type, TextAlignment.Right);
          }
          if (!string.IsNullOrEmpty(orderInfo.Card_holder)) {
            TableInsertItem2Column("TabRowPaymentMethods", "Card Holder :", TextAlignment.Right, orderInfo.Card_holder, TextAlignment.Right);
          }
          if (!string.IsNullOrEmpty(orderInfo.Card_auth_code)) {
            TableInsertItem2Column("TabRowPaymentMethods", "Auth. Code :", TextAlignment.Right, orderInfo.Card_auth_code, TextAlignment.Right);
          }
          if (!string.IsNullOrEmpty(orderInfo.Card_troutd)) {
            TableInsertItem2Column("TabRowPaymentMethods", "Trans. Code :", TextAlignment.Right, orderInfo.Card_troutd, TextAlignment.Right);
          }
          if (!string.IsNullOrEmpty(orderInfo.Card_sequence)) {
            TableInsertItem2Column("TabRowPaymentMethods", "Seq. Code :", TextAlignment.Right, orderInfo.Card_sequence, TextAlignment.Right);
          }

        }


      } catch (Exception ex) {
        MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : PrintCreditCardInfo", MessageBoxButton.OK, MessageBoxImage.Hand);
      }
    }

    /// <summary>
    /// Lists each non-zero payment method, then the point balance and the remaining gift card
    /// balance, all in TabRowPaymentMethods.
    /// </summary>
    private void PrintDetailByPayMethod(ObservableCollection<OrderDetail> orders, Order orderInfo) {
      try {

        double cash = orderInfo.Payment_method_cash;
        double card = orderInfo.Payment_method_creditcard;
        double check = orderInfo.Payment_method_check;
        double giftCard = orderInfo.Payment_method_giftcard;
        double point = orderInfo.Payment_method_savedpoint;
        double curPoint = orderInfo.Current_saved_point;
        double tipByCard = orderInfo.Order_tip;
        // Both tip variables read Order_tip, so the same tip is added to the card line and to the
        // check line whenever both methods are non-zero.
        double tipByCheck = orderInfo.Order_tip;
        double partialAmt = orderInfo.PartialApprovedDeposit;

        if (cash != 0)
          TableInsertItem2Column("TabRowPaymentMethods", "* Cash :", TextAlignment.Right, string.Format("{0:$#,##0.00}", cash), TextAlignment.Right);

        // The card line is card + tip - partial deposit, so card 50.00, tip 10.00 and partial
        // 20.00 print $40.00. With this single-section format a negative result prints with a
        // leading minus, as -$5.00.
        if (card != 0)
          TableInsertItem2Column("TabRowPaymentMethods", "* Credit Card :", TextAlignment.Right, string.Format("{0:$#,##0.00}", card + tipByCard - partialAmt), TextAlignment.Right);

        if (check != 0)
          TableInsertItem2Column("TabRowPaymentMethods", "* Check :", TextAlignment.Right, string.Format("{0:$#,##0.00}", check + tipByCheck), TextAlignment.Right);

        if (giftCard != 0)
          TableInsertItem2Column("TabRowPaymentMethods", "* Gift Card :", TextAlignment.Right, string.Format("{0:$#,##0.00}", giftCard), TextAlignment.Right);

        if (point != 0)
          TableInsertItem2Column("TabRowPaymentMethods", "* Point :",  TextAlignment.Right, string.Format("{0:$#,##0.00}", point), TextAlignment.Right);

        TableInsertItem2Column("TabRowPaymentMethods", string.Empty, TextAlignment.Right, string.Empty, TextAlignment.Right);

        // The config string must equal Enable exactly. A known customer always gets a balance
        // line, even at 0.00; a walk-in gets one only when the balance is non-zero. This format
        // prints no $ sign.
        if (pos.posSystemConfig.check_reward_card == "Enable") {
          if (orderInfo.Customer_id != 0) {
            TableInsertItem2Column("TabRowPaymentMethods", "Point Balance :", TextAlignment.Right, string.Format("{0:#,##0.00}", curPoint), TextAlignment.Right);
          } else if (curPoint != 0) {
            TableInsertItem2Column("TabRowPaymentMethods", "Point Balance :", TextAlignment.Right, string.Format("{0:#,##0.00}", curPoint), TextAlignment.Right);
          }
        }

        // Takes the first history entry whose use time matches the payment time to the second,
        // ignoring milliseconds. When two entries share that second, the one earlier in the list
        // wins.
        GiftCardHistory giftCardHistory = pos.giftcardhistoryList.Find(x => x.GiftCard_use_date.Year == orderInfo.DateTime_payment.Year
                                                              && x.GiftCard_use_date.Month == orderInfo.DateTime_payment.Month
                                                              && x.GiftCard_use_date.Day == orderInfo.DateTime_payment.Day
                                                              && x.GiftCard_use_date.Hour == orderInfo.DateTime_payment.Hour
                                                              && x.GiftCard_use_date.Minute == orderInfo.DateTime_payment.Minute
                                                              && x.GiftCard_use_date.Second == orderInfo.DateTime_payment.Second);
        if (giftCardHistory != null) {
          string usedGiftCardID = giftCardHistory.GiftCard_id;
          GiftCard usedGiftCard = pos.giftcardList.Find(x => x.GiftCard_id == usedGiftCardID);

          if (giftCardHistory.GiftCard_use_amount > 0) {
            // The balance is the card's current GiftCard_amount at print time. A history card id
            // with no matching card throws here, and the catch then skips the closing blank row.
            double balance = usedGiftCard.GiftCard_amount;
            TableInsertItem2Column("TabRowPaymentMethods", "Remained Gift Card Amount :", TextAlignment.Left, string.Format("{0:$#,##0.00}", balance), TextAlignment.Right);
            // merge is true, so the card number spans both columns and the empty second value is
            // dropped.
            TableInsertItem2Column("TabRowPaymentMethods", "  => Card # : " + orderInfo.Paid_giftcard_id, TextAlignment.Left, string.Empty, TextAlignment.Right, true);
          }
        }

        TableInsertItem2Column("TabRowPaymentMethods", string.Empty, TextAlignment.Left, string.Empty, TextAlignment.Right);
      } catch (Exception ex) {
        MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : PrintDetailByPayMethod", MessageBoxButton.OK, MessageBoxImage.Hand);
      }
    }

    /// <summary>
    /// Customer sale receipt: template, header, body, payment methods, the optional combined card
    /// block and the footer, then page sizing and printing. No logo is set on this path, unlike
    /// every other builder in this class.
    /// </summary>
    private bool PrintSaleReceiptCustomer(ObservableCollection<OrderDetail> orders, Order orderInfo, CCTransaction cCTransaction = null, string copyInfo = "") {    
      try {

        string xamlTemplate = @".\FlowDocument\FDocReceipt.xaml";
        string imgLogoFile = Global.LogoFile;

        if (!OpenFlowDocument(xamlTemplate))
          return false;

        PrintHeader(orders, orderInfo);

        // Both branches print the same body and payment lines. Only the integrated branch can add
        // the combined card block, and only when a transaction object was passed in.
        if (!Global.CreditCardIntegration) {        
            PrintSalesBody(orders, orderInfo);
            PrintDetailByPayMethod(orders, orderInfo);
        } else {
          if (Global.CreditCardIntegration) {
            PrintSalesBody(orders, orderInfo);
            PrintDetailByPayMethod(orders, orderInfo);

            if (PosSystemConfig.CombineCCReceipt == "True" && cCTransaction != null) {
              PrintCreditCardInfoNew(orders, orderInfo, cCTransaction, copyInfo);
            }
          }
        }

        // PrintFoot is used rather than PrintedDate, so this copy shows the receipt message but no
        // print time.
        PrintFoot();

        SetPage();
        Printing();

      } catch (Exception ex) {
        MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : PrintSaleReceiptCustomer", MessageBoxButton.OK, MessageBoxImage.Hand);
        return false;
      }

      return true;
    }

    /// <summary>
    /// Store copy of a sale. It adds the logo, the order-stored card details and, for qualifying
    /// card payments, a signature line, and it ends with the print time instead of the receipt
    /// message.
    /// </summary>
    private bool PrintReceiptSaleStore(ObservableCollection<OrderDetail> orders, Order orderInfo) {
      try {

        string xamlTemplate = @".\FlowDocument\FDocReceipt.xaml";
        string imgLogoFile = Global.LogoFile;

        if (!OpenFlowDocument(xamlTemplate))
          return false;

        if (!SetLogoImage(imgLogoFile))
          return false;

        PrintHeader(orders, orderInfo);

        PrintSalesBody(orders, orderInfo);

        PrintDetailByPayMethod(orders, orderInfo);

        PrintCreditCardInfo(orders, orderInfo);

        // The signature needs a non-zero card amount plus tip and both a transaction code and an
        // auth code. For example, a card sale without an auth code gets no signature line.
        if (Global.bPC_Use && orderInfo.Payment_method_creditcard + orderInfo.Order_tip != 0 && !string.IsNullOrEmpty(orderInfo.Card_troutd) && !string.IsNullOrEmpty(orderInfo.Card_auth_code)) {
            PrintSignature();
        }

        PrintedDate();

        SetPage();
        Printing();

      } catch (Exception ex) {
        MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : PrintReceiptSaleStore", MessageBoxButton.OK, MessageBoxImage.Hand);
        return false;
      }

      return true;
    }


    /// <summary>
    /// Appends the Order # (from Order_id) and the staff lines to SecHeader, then item rows to
    /// TabRowGrpItems and totals to TabRowTotal.
    /// </summary>
    private void PrintSalesBody(ObservableCollection<OrderDetail> orders, Order orderInfo) {
      try {

        double subtotal = orderInfo.Order_subtotal;
        double tax = orderInfo.Order_tax;
        double total = orderInfo.Payment_total_amount;
        double tendered = orderInfo.Tendered;
        double change = orderInfo.Change;
        double discount = orderInfo.Discount_amount;
        double tip = orderInfo.Order_tip;
        double cardAmt = orderInfo.Payment_method_creditcard;
        double checkAmt = orderInfo.Payment_method_check;

        double zeropay = orderInfo.Order_zeropay;
        double zeropayCashDC = orderInfo.Order_zeropayCashDC;

        MakeSecContents("SecHeader", TextAlignment.Left, string.Format("Order # : {0}", orderInfo.Order_id.ToString()));

        // The employee lines print only when the order has both an employee name and a non-zero
        // employee id.
        if (!string.IsNullOrEmpty(orderInfo.Employee_name)) {
          if (orderInfo.Employee_id != 0) {

            // A Hair business prints the order's single employee as Designer. Other businesses
            // list the distinct employee names from the items and also print the customer name.
            if (Global.sBusinessType == "Hair") {
              MakeSecContents("SecHeader", TextAlignment.Left, string.Format("Designer : {0}", orderInfo.Employee_name));
            } else {
              string empNameList = string.Empty;
              var list = new List<string>();
              foreach (OrderDetail orderDetail in orders) {
                // A name is skipped when it is empty or exactly matches a name already listed.
                string result = list.FirstOrDefault(s => s == orderDetail.Employee_name);
                if (string.IsNullOrEmpty(result) && !string.IsNullOrEmpty(orderDetail.Employee_name)) {
                  list.Add(orderDetail.Employee_name);
                }
              }

              // Names are joined with a comma and space and no trailing separator: X, Y, X and an
              // empty name give X, Y.
              string empName = string.Empty;
              for (int i = 0; i < list.Count; i++) {
                empName += list[i];
                if (i < list.Count - 1)
                  empName += ", ";
              }

              MakeSecContents("SecHeader", TextAlignment.Left, string.Format("Employee : {0}", empName));

              MakeSecContents("SecHeader", TextAlignment.Left, string.Format("Customer : {0}", orderInfo.Customer_name));
            }
          }
        }
        if (!string.IsNullOrEmpty(orderInfo.Control_employee_name)) {
          MakeSecContents("SecHeader", TextAlignment.Left, string.Format("Staff : {0}", orderInfo.Control_employee_name));
        }
        MakeSecContents("SecHeader", TextAlignment.Left, string.Empty);

        // Order Items
        foreach (OrderDetail orderDetail in orders) {
          // The first and third columns stay empty; the description goes in the second column and
          // the price in the fourth.
          TableInsertItem4Column("TabRowGrpItems", string.Empty, TextAlignment.Left, orderDetail.Item_description, TextAlignment.Left, string.Empty, TextAlignment.Right, string.Format("{0:$#,##0.00}", orderDetail.Item_price), TextAlignment.Right);

          // Item_type must equal Giftcard exactly for the card number row, which prints at size
          // 12.
          if (orderDetail.Item_type == "Giftcard") {
            TableInsertItem1Column("TabRowGrpItems", "  => Card # : " + orderDetail.GiftCard_id, 12, false);
          }
        }

        if (discount > 0) {
          if (zeropayCashDC > 0) {
            // The discount is split only when more than 0.50 is left after the cash DC part.
            // Discount 12.00 with zeropayCashDC 10.00 prints D/C -$2.00 and the DC line -$10.00.
            // Discount 10.40 with zeropayCashDC 10.00 prints only the -$10.00 line.
            if (discount - zeropayCashDC > 0.5) {
              TableInsertItem2Column("TabRowTotal", "D/C :", TextAlignment.Right, string.Format("{0:$#,##0.00}", (discount - zeropayCashDC) * -1), TextAlignment.Right);
              TableInsertItem2Column("TabRowTotal", PosSystemConfig.ZeropayCashDCDescription + " :", TextAlignment.Right, string.Format("{0:$#,##0.00}", zeropayCashDC * -1), TextAlignment.Right);
            } else {
              TableInsertItem2Column("TabRowTotal", PosSystemConfig.ZeropayCashDCDescription + " :", TextAlignment.Right, string.Format("{0:$#,##0.00}", zeropayCashDC * -1), TextAlignment.Right);
            }
          } else {
            TableInsertItem2Column("TabRowTotal", "D/C :", TextAlignment.Right, string.Format("{0:$#,##0.00}", discount * -1), TextAlignment.Right);
          }
        }

        // Tax and Total always print, even when they are 0.00.
        TableInsertItem2Column("TabRowTotal", "Tax :", TextAlignment.Right, string.Format("{0:$#,##0.00}", tax), TextAlignment.Right);
        TableInsertItem2Column("TabRowTotal", "Total :", TextAlignment.Right, string.Format("{0:$#,##0.00}", total), TextAlignment.Right);

        // The zeropay line needs the config string to equal True exactly and a positive amount.
        if (PosSystemConfig.Zeropay == "True" && zeropay > 0) {
          TableInsertItem2Column("TabRowTotal", PosSystemConfig.ZeropayDescription + " :", TextAlignment.Right, string.Format("{0:$#,##0.00}", zeropay), TextAlignment.Right);
        }

        TableInsertItem2Column("TabRowTotal", string.Empty, TextAlignment.Right, string.Empty, TextAlignment.Right);
        TableInsertItem2Column("TabRowTotal", "Customer's payment :", TextAlignment.Right, string.Format("{0:$#,##0.00}", tendered), TextAlignment.Right);
        TableInsertItem2Column("TabRowTotal", "Change :", TextAlignment.Right, string.Format("{0:$#,##0.00}", change), TextAlignment.Right);

        // Each tip line prints the full order tip when its payment method was used, even a 0.00
        // tip, so an order paid by both card and check shows the same tip twice.
        if (cardAmt > 0) {
            TableInsertItem2Column("TabRowTotal", "Tip (By Credit Card) :", TextAlignment.Right, string.Format("{0:$#,##0.00}", tip), TextAlignment.Right);
        }

        if (checkAmt > 0) {
            TableInsertItem2Column("TabRowTotal", "Tip (By Check) :", TextAlignment.Right, string.Format("{0:$#,##0.00}", tip), TextAlignment.Right);
        }

        TableInsertItem2Column("TabRowTotal", string.Empty, TextAlignment.Right, string.Empty, TextAlignment.Right);

      } catch (Exception ex) {
        MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : PrintSalesBody", MessageBoxButton.OK, MessageBoxImage.Hand);
      }
    }

    /// <summary>
    /// Store void copy. It prints the VOID SALE title, the void body with the reference order
    /// number, payment methods, order-stored card details and the conditional signature, and ends
    /// with the print time.
    /// </summary>
    private bool PrintVoidSaleStore(ObservableCollection<OrderDetail> orders, Order orderInfo) {
      try {

        string xamlTemplate = @".\FlowDocument\FDocReceipt.xaml";
        string imgLogoFile = Global.LogoFile;

        if (!OpenFlowDocument(xamlTemplate))
          return false;

        if (!SetLogoImage(imgLogoFile))
          return false;

        // Title
        MakeSecContents("SecTitle", TextAlignment.Center, "VOID SALE", new Thickness(0), Global.ReceiptTitleFontSize, true);


        PrintHeader(orders, orderInfo);

        PrintVoidBody(orders, orderInfo);

        PrintDetailByPayMethod(orders, orderInfo);

        PrintCreditCardInfo(orders, orderInfo);

        if (Global.bPC_Use && orderInfo.Payment_method_creditcard + orderInfo.Order_tip != 0 && !string.IsNullOrEmpty(orderInfo.Card_troutd) && !string.IsNullOrEmpty(orderInfo.Card_auth_code)) {
            PrintSignature();
        }

        PrintedDate();

        SetPage();
        Printing();

      } catch (Exception ex) {
        MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : PrintVoidSaleStore", MessageBoxButton.OK, MessageBoxImage.Hand);
        return false;
      }

      return true;
    }

    /// <summary>
    /// Customer void copy. It uses PrintSalesBody rather than PrintVoidBody, so its Order # is
    /// Order_id and its discount, zeropay and tip lines follow the sale rules, while the store void
    /// copy shows Ref_id.
    /// </summary>
    private bool PrintVoidSaleCustomer(ObservableCollection<OrderDetail> orders, Order orderInfo, CCTransaction cCTransaction = null, string copyInfo = "") {
      try {

        string xamlTemplate = @".\FlowDocument\FDocReceipt.xaml";
        string imgLogoFile = Global.LogoFile;

        if (!OpenFlowDocument(xamlTemplate))
          return false;

        if (!SetLogoImage(imgLogoFile))
          return false;

        // Title
        MakeSecContents("SecTitle", TextAlignment.Center, "VOID SALE", new Thickness(0), Global.ReceiptTitleFontSize, true);


        PrintHeader(orders, orderInfo);

        if (!Global.CreditCardIntegration) {
 
            PrintSalesBody(orders, orderInfo);
            PrintDetailByPayMethod(orders, orderInfo);
        } else {
          if (Global.CreditCardIntegration) {
            PrintSalesBody(orders, orderInfo);
            PrintDetailByPayMethod(orders, orderInfo);

            // Only this path uses the void card block, which has a signature row but no tip or
            // total write-ins.
            if (PosSystemConfig.CombineCCReceipt == "True" && cCTransaction != null) {
              PrintCreditCardInfoVoidNew(orders, orderInfo, cCTransaction, copyInfo);
            }
          }
        }

        PrintFoot();

        SetPage();
        Printing();

      } catch (Exception ex) {
        MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : PrintVoidSaleCustomer", MessageBoxButton.OK, MessageBoxImage.Hand);
        return false;
      }

      return true;
    }

    /// <summary>
    /// Void version of the sales body. The Order # line shows Ref_id, the discount is never split
    /// for cash DC, and there is no zeropay line and no customer line. The tip line prints only
    /// when the tip is positive and is always labelled as paid by credit card.
    /// </summary>
    private void PrintVoidBody(ObservableCollection<OrderDetail> orders, Order orderInfo) {
      try {

        double subtotal = orderInfo.Order_subtotal;
        double tax = orderInfo.Order_tax;
        double total = orderInfo.Payment_total_amount;
        double tendered = orderInfo.Tendered;
        double change = orderInfo.Change;
        double discount = orderInfo.Discount_amount;
        double tip = orderInfo.Order_tip;
        
        MakeSecContents("SecHeader", TextAlignment.Left, string.Format("Order # : {0}", orderInfo.Ref_id.ToString()));

        if (!string.IsNullOrEmpty(orderInfo.Employee_name)) {
          if (orderInfo.Employee_id != 0) {
            if (Global.sBusinessType == "Hair") {
              MakeSecContents("SecHeader", TextAlignment.Left, string.Format("Designer : {0}", orderInfo.Employee_name));
            } else {
              string empNameList = string.Empty;
              var list = new List<string>();
              foreach (OrderDetail orderDetail in orders) {
                // A name that is empty or already in the list is not added, so each employee
                // appears once, in first-seen order.
                string result = list.FirstOrDefault(s => s == orderDetail.Employee_name);
                if (string.IsNullOrEmpty(result) && !string.IsNullOrEmpty(orderDetail.Employee_name)) {
                  list.Add(orderDetail.Employee_name);
                }
              }

              string empName = string.Empty;
              for (int i = 0; i < list.Count; i++) {
                empName += list[i];
                if (i < list.Count - 1)
                  empName += ", ";
              }

              MakeSecContents("SecHeader", TextAlignment.Left, string.Format("Employee : {0}", empName));
            }
          }
        }
        if (!string.IsNullOrEmpty(orderInfo.Control_employee_name))
          MakeSecContents("SecHeader", TextAlignment.Left, string.Format("Staff : {0}", orderInfo.Control_employee_name));

        MakeSecContents("SecHeader", TextAlignment.Left, string.Empty);

        // Order Items
        foreach (OrderDetail orderDetail in orders) {
          TableInsertItem4Column("TabRowGrpItems", string.Empty, TextAlignment.Left, orderDetail.Item_description, TextAlignment.Left, string.Empty, TextAlignment.Right, string.Format("{0:$#,##0.00}", orderDetail.Item_price), TextAlignment.Right);

          if (orderDetail.Item_type == "Giftcard") {
            TableInsertItem1Column("TabRowGrpItems", "  => Card # : " + orderDetail.GiftCard_id, 12, false);
          }
        }

        if (discount > 0) {
          TableInsertItem2Column("TabRowTotal", "D/C :", TextAlignment.Right, string.Format("{0:$#,##0.00}", discount * -1), TextAlignment.Right);
        }

        TableInsertItem2Column("TabRowTotal", "Tax :", TextAlignment.Right, string.Format("{0:$#,##0.00}", tax), TextAlignment.Right);
        TableInsertItem2Column("TabRowTotal", "Total :", TextAlignment.Right, string.Format("{0:$#,##0.00}", total), TextAlignment.Right);

        TableInsertItem2Column("TabRowTotal", string.Empty, TextAlignment.Right, string.Empty, TextAlignment.Right);
        TableInsertItem2Column("TabRowTotal", "Customer's payment :", TextAlignment.Right, string.Format("{0:$#,##0.00}", tendered), TextAlignment.Right);
        TableInsertItem2Column("TabRowTotal", "Change :", TextAlignment.Right, string.Format("{0:$#,##0.00}", change), TextAlignment.Right);

        if (tip > 0) {
          TableInsertItem2Column("TabRowTotal", "Tip (By Credit Card) :", TextAlignment.Right, string.Format("{0:$#,##0.00}", tip), TextAlignment.Right);
        }

        TableInsertItem2Column("TabRowTotal", string.Empty, TextAlignment.Right, string.Empty, TextAlignment.Right);

      } catch (Exception ex) {
        MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : PrintVoidBody", MessageBoxButton.OK, MessageBoxImage.Hand);
      }
    }

    /// <summary>
    /// Gift card void receipt used for both the customer and the store action. It prints the VOID
    /// title, the items-only gift card body and the order-stored card details, then both the
    /// receipt message and the print time.
    /// </summary>
    private bool PrintVoidGiftCardReceiptAllParts(ObservableCollection<OrderDetail> orders, Order orderInfo) {
      try {

        string xamlTemplate = @".\FlowDocument\FDocReceipt.xaml";
        string imgLogoFile = Global.LogoFile;

        if (!OpenFlowDocument(xamlTemplate))
          return false;

        if (!SetLogoImage(imgLogoFile))
          return false;

        // Title
        MakeSecContents("SecTitle", TextAlignment.Center, "VOID", new Thickness(0), Global.ReceiptTitleFontSize, true);


        PrintHeader(orders, orderInfo);

        PrintVoidGiftCardBody(orders, orderInfo);

        PrintCreditCardInfo(orders, orderInfo);

        PrintFoot();
        PrintedDate();

        SetPage();
        Printing();

      } catch (Exception ex) {
        MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : PrintVoidGiftCardReceiptAllParts", MessageBoxButton.OK, MessageBoxImage.Hand);
        return false;
      }

      return true;
    }

    /// <summary>
    /// Same header lines as the void body, but with Order_id. It lists items and their card numbers
    /// and adds no discount, tax or total rows, only a closing blank row.
    /// </summary>
    private void PrintVoidGiftCardBody(ObservableCollection<OrderDetail> orders, Order orderInfo) {
      try {

        double subtotal = orderInfo.Order_subtotal;
        double tax = orderInfo.Order_tax;
        double total = orderInfo.Payment_total_amount;
        double tendered = orderInfo.Tendered;
        double change = orderInfo.Change;
        double discount = orderInfo.Discount_amount;
        double tip = orderInfo.Order_tip;

        MakeSecContents("SecHeader", TextAlignment.Left, string.Format("Order # : {0}", orderInfo.Order_id.ToString()));

        if (!string.IsNullOrEmpty(orderInfo.Employee_name)) {
          if (orderInfo.Employee_id != 0) {

            if (Global.sBusinessType == "Hair") {
              MakeSecContents("SecHeader", TextAlignment.Left, string.Format("Designer : {0}", orderInfo.Employee_name));
            } else {
              string empNameList = string.Empty;
              var list = new List<string>();
              foreach (OrderDetail orderDetail in orders) {
                string result = list.FirstOrDefault(s => s == orderDetail.Employee_name);
                if (string.IsNullOrEmpty(result) && !string.IsNullOrEmpty(orderDetail.Employee_name)) {
                  list.Add(orderDetail.Employee_name);
                }
              }

              string empName = string.Empty;
              for (int i = 0; i < list.Count; i++) {
                empName += list[i];
                if (i < list.Count - 1)
                  empName += ", ";
              }

              MakeSecContents("SecHeader", TextAlignment.Left, string.Format("Employee : {0}", empName));
            }
          }
        }
        if (!string.IsNullOrEmpty(orderInfo.Control_employee_name))
          MakeSecContents("SecHeader", TextAlignment.Left, string.Format("Staff : {0}", orderInfo.Control_employee_name));

        MakeSecContents("SecHeader", TextAlignment.Left, string.Empty);

        // Order Items
        foreach (OrderDetail orderDetail in orders) {
          TableInsertItem4Column("TabRowGrpItems", string.Empty, TextAlignment.Left, orderDetail.Item_description, TextAlignment.Left, string.Empty, TextAlignment.Right, string.Format("{0:$#,##0.00}", orderDetail.Item_price), TextAlignment.Right);

          if (orderDetail.Item_type == "Giftcard") {
            TableInsertItem1Column("TabRowGrpItems", "  => Card # : " + orderDetail.GiftCard_id, 12, false);
          }
        }

        TableInsertItem2Column("TabRowTotal", string.Empty, TextAlignment.Right, string.Empty, TextAlignment.Right);

      } catch (Exception ex) {
        MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : PrintVoidGiftCardBody", MessageBoxButton.OK, MessageBoxImage.Hand);
      }
    }

    /// <summary>
    /// Customer refund slip: REFUND title, header, refund body, order-stored card details, receipt
    /// message and print time. Unlike the store slip, it never adds a signature line.
    /// </summary>
    private bool PrintRefundCustomer(ObservableCollection<OrderDetail> orders, Order orderInfo) {
      try {

        string xamlTemplate = @".\FlowDocument\FDocReceipt.xaml";
        string imgLogoFile = Global.LogoFile;

        if (!OpenFlowDocument(xamlTemplate))
          return false;

        if (!SetLogoImage(imgLogoFile))
          return false;

        // Title
        MakeSecContents("SecTitle", TextAlignment.Center, "REFUND", new Thickness(0), Global.ReceiptTitleFontSize, true);

        PrintHeader(orders, orderInfo);

        PrintRefundBody(orders, orderInfo);

        PrintCreditCardInfo(orders, orderInfo);

        PrintFoot();
        PrintedDate();

        SetPage();
        Printing();

      } catch (Exception ex) {
        MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : PrintRefundCustomer", MessageBoxButton.OK, MessageBoxImage.Hand);
        return false;
      }

      return true;
    }

    /// <summary>
    /// Store refund slip. It matches the customer slip but adds the conditional signature line and
    /// leaves out the receipt message.
    /// </summary>
    private bool PrintRefundStore(ObservableCollection<OrderDetail> orders, Order orderInfo) {
      try {

        string xamlTemplate = @".\FlowDocument\FDocReceipt.xaml";
        string imgLogoFile = Global.LogoFile;

        if (!OpenFlowDocument(xamlTemplate))
          return false;

        if (!SetLogoImage(imgLogoFile))
          return false;

        // Title
        MakeSecContents("SecTitle", TextAlignment.Center, "REFUND", new Thickness(0), Global.ReceiptTitleFontSize, true);

        PrintHeader(orders, orderInfo);

        PrintRefundBody(orders, orderInfo);

        PrintCreditCardInfo(orders, orderInfo);

        if (Global.bPC_Use && orderInfo.Payment_method_creditcard + orderInfo.Order_tip != 0 && !string.IsNullOrEmpty(orderInfo.Card_troutd) && !string.IsNullOrEmpty(orderInfo.Card_auth_code)) {
            PrintSignature();
        }

        PrintedDate();

        SetPage();
        Printing();

      } catch (Exception ex) {
        MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : PrintRefundStore", MessageBoxButton.OK, MessageBoxImage.Hand);
        return false;
      }

      return true;
    }

    /// <summary>
    /// Shows the refund as the negated payment total: a stored total of -25.00 prints $25.00, while
    /// a positive 25.00 prints -$25.00. VOID # shows Order_id and Order # shows Ref_id, each only
    /// when non-zero.
    /// </summary>
    private bool PrintRefundBody(ObservableCollection<OrderDetail> orders, Order orderInfo) {
      try {

        double tendered = orderInfo.Payment_total_amount * -1;

        if (orderInfo.Order_id != 0)
          MakeSecContents("SecHeader", TextAlignment.Left, string.Format("VOID # : {0}", orderInfo.Order_id.ToString()));
        if (orderInfo.Ref_id != 0)
          MakeSecContents("SecHeader", TextAlignment.Left, string.Format("Order # : {0}", orderInfo.Ref_id.ToString()));

        MakeSecContents("SecHeader", TextAlignment.Left, string.Empty);

        TableInsertItem2Column("TabRowTotal", "Refund Amount :", TextAlignment.Right, string.Format("{0:$#,##0.00}", tendered), TextAlignment.Right);

        // Empties SecLine1 and SecLine2, removing whatever the template placed there. The tables,
        // including the refund amount row just added, are not affected.
        RemoveSec("SecLine1");
        RemoveSec("SecLine2");

        TableInsertItem2Column("TabRowTotal", string.Empty, TextAlignment.Right, string.Empty, TextAlignment.Right);

      } catch (Exception ex) {
        MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : PrintRefundBody", MessageBoxButton.OK, MessageBoxImage.Hand);
        return false;
      }

      return true;
    }

    /// <summary>
    /// Same layout as the customer refund but titled VOID REFUND. The amounts still come from
    /// PrintRefundBody.
    /// </summary>
    private bool PrintVoidRefundCustomer(ObservableCollection<OrderDetail> orders, Order orderInfo) {
      try {

        string xamlTemplate = @".\FlowDocument\FDocReceipt.xaml";
        string imgLogoFile = Global.LogoFile;

        if (!OpenFlowDocument(xamlTemplate))
          return false;

        if (!SetLogoImage(imgLogoFile))
          return false;

        // Title
        MakeSecContents("SecTitle", TextAlignment.Center, "VOID REFUND", new Thickness(0), Global.ReceiptTitleFontSize, true);

        PrintHeader(orders, orderInfo);

        PrintRefundBody(orders, orderInfo);

        PrintCreditCardInfo(orders, orderInfo);

        PrintFoot();
        PrintedDate();

        SetPage();
        Printing();

      } catch (Exception ex) {
        MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : PrintVoidRefundCustomer", MessageBoxButton.OK, MessageBoxImage.Hand);
        return false;
      }

      return true;
    }

    /// <summary>
    /// Store void-refund slip. SecLine1 and SecLine2 are cleared again after the print time.
    /// PrintRefundBody has already emptied them, and none of the calls in between write to those
    /// sections.
    /// </summary>
    private bool PrintVoidRefundStore(ObservableCollection<OrderDetail> orders, Order orderInfo) {
      try {

        string xamlTemplate = @".\FlowDocument\FDocReceipt.xaml";
        string imgLogoFile = Global.LogoFile;

        if (!OpenFlowDocument(xamlTemplate))
          return false;

        if (!SetLogoImage(imgLogoFile))
          return false;

        // Title
        MakeSecContents("SecTitle", TextAlignment.Center, "VOID REFUND", new Thickness(0), Global.ReceiptTitleFontSize, true);

        PrintHeader(orders, orderInfo);

        PrintRefundBody(orders, orderInfo);

        PrintCreditCardInfo(orders, orderInfo);

        if (Global.bPC_Use && orderInfo.Payment_method_creditcard + orderInfo.Order_tip != 0 && !string.IsNullOrEmpty(orderInfo.Card_troutd) && !string.IsNullOrEmpty(orderInfo.Card_auth_code)) {
            PrintSignature();
        }

        PrintedDate();

        RemoveSec("SecLine1");
        RemoveSec("SecLine2");

        SetPage();
        Printing();

      } catch (Exception ex) {
        MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : printVoidRefundStore", MessageBoxButton.OK, MessageBoxImage.Hand);
        return false;
      }

      return true;
    }

    /// <summary>
    /// Produces the same lines as PrintRefundBody, except that SecLine1 and SecLine2 are left as
    /// the template has them.
    /// </summary>
    private bool PrintVoidRefundBody(ObservableCollection<OrderDetail> orders, Order orderInfo) {
      try {

        double tendered = orderInfo.Payment_total_amount * -1;

        if (orderInfo.Order_id != 0)
          MakeSecContents("SecHeader", TextAlignment.Left, string.Format("VOID # : {0}", orderInfo.Order_id.ToString()));
        if (orderInfo.Ref_id != 0)
          MakeSecContents("SecHeader", TextAlignment.Left, string.Format("Order # : {0}", orderInfo.Ref_id.ToString()));

        MakeSecContents("SecHeader", TextAlignment.Left, string.Empty);

        TableInsertItem2Column("TabRowTotal", "Refund Amount :", TextAlignment.Right, string.Format("{0:$#,##0.00}", tendered), TextAlignment.Right);

        TableInsertItem2Column("TabRowTotal", string.Empty, TextAlignment.Right, string.Empty, TextAlignment.Right);

      } catch (Exception ex) {
        MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : PrintRefundBody", MessageBoxButton.OK, MessageBoxImage.Hand);
        return false;
      }

      return true;
    }

    /// <summary>
    /// Per-employee accumulator for the daily report. It holds quantities and amounts by item type,
    /// with Amount recomputed as their sum after each item, plus totals for tip, commission and
    /// discount.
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

    /// <summary>
    /// Builds a report for a date range from two sources: customer counts come from a direct query
    /// of the orders table, while every amount comes from the orderList argument. whichPart chooses
    /// the employee section, the summary section, or both. An exception from the query or the
    /// counts returns false without a message; exceptions after the template loads show a message
    /// box.
    /// </summary>
    public bool PrintDailySalesReport(List<Order> orderList, DateTime fromtDate, DateTime toDate, string whichPart) {

      try {
        // The connection is passed closed, so the adapter opens it and closes it again itself
        // during Fill.
        SqlConnection cnn = new SqlConnection(Global.DB_REMOTE_CONNECT_INFO);

        SqlDataAdapter adapter = new SqlDataAdapter();
        // Both bounds are inclusive and passed as parameters. A toDate set at midnight excludes
        // everything later on that day.
        adapter.SelectCommand = new SqlCommand(" select * from orders " +
                                                " where datetime_payment >= @fromDate and " +
                                                "  datetime_payment <= @toDate " +
                                                " order by datetime_payment ASC ", cnn);
        adapter.SelectCommand.CommandType = CommandType.Text;
        adapter.SelectCommand.Parameters.AddWithValue("@fromDate", fromtDate);
        adapter.SelectCommand.Parameters.AddWithValue("@toDate", toDate);

        DataSet ordersDataSet = new DataSet();
        adapter.Fill(ordersDataSet);
        var ordersTable = ordersDataSet.Tables[0];

        // Reserved means a non-zero customer_id and walk-in means zero, so ids 0, 12, 0, 7, 0 give
        // R:2 and W:3. The (int) cast requires a non-null int column; a DBNull value throws into
        // the silent outer catch.
        int resvNum = ordersTable.Rows.Cast<System.Data.DataRow>().Where(row => (int)row["customer_id"] != 0).Select(row => Convert.ToInt32(row["customer_id"])).Count();
        int walkNum = ordersTable.Rows.Cast<System.Data.DataRow>().Where(row => (int)row["customer_id"] == 0).Select(row => Convert.ToInt32(row["customer_id"])).Count();
        // The totals are fixed here, before the employee loop reuses resvNum and walkNum, so the
        // summary keeps the counts for the whole range.
        string numberOfCustomers = (resvNum + walkNum).ToString();
        string detailOfCustomers = "(R:" + resvNum.ToString() + ",W:" + walkNum.ToString() + ")";

        string xamlTemplate = @".\FlowDocument\FDocDailyReport.xaml";
        string imgLogoFile = Global.LogoFile;
        if (!OpenFlowDocument(xamlTemplate))
          return false;

        if (!SetLogoImage(imgLogoFile))
          return false;

        string deviderLine = "---------------------------------------------------------";
        string dateTime = string.Format("{0:MMM/dd/yyyy hh:mm tt}", DateTime.Now);

        try {
          double totalQty = 0;
          double totalSubtotal = 0;
          double totalTax = 0;
          double totalTip = 0;
          double totalCommission = 0;

          double totalZeropay = 0;

          double totalGiftCard = 0;
          double totalDiscount = 0;

          double totalCash = 0;
          double totalCreditCard = 0;
          double totalGiftCardPay = 0;
          double totalPoint = 0;

          Company company = pos.company;
          string companyName = company.Company_name;
          string corpName = company.Company_corporation_name;
          string addr1, addr2;
          string corpPhone = string.Empty;
          // This compares against the empty string only, so a null second address line takes the
          // first branch and leaves a trailing space.
          if (company.Company_address2 != string.Empty) {
            addr1 = string.Format("{0} {1}", company.Company_address1, company.Company_address2);
            addr2 = string.Format("{0}, {1} {2}", company.Company_city, company.Company_state, company.Company_zip);
          } else {
            addr1 = string.Format("{0}", company.Company_address1);
            addr2 = string.Format("{0}, {1} {2}", company.Company_city, company.Company_state, company.Company_zip);
          }
          // A phone with any non-digit character throws here, into the inner catch, and no report
          // prints.
          if (!string.IsNullOrEmpty(company.Company_phone)) {
            corpPhone = string.Format("{0:###-###-####}", Convert.ToUInt64(company.Company_phone));
          }

          MakeSecContents("SecHeader", TextAlignment.Left, deviderLine);

          // Unknown values, including null, fall through to Daily Report. The title is bold and
          // four units smaller than the receipt titles.
          switch (whichPart) {
            case "Both":
              MakeSecContents("SecHeader", TextAlignment.Center, "Summary Report", new Thickness(0), Global.ReceiptTitleFontSize - 4, true);
              break;
            case "Employee":
              MakeSecContents("SecHeader", TextAlignment.Center, "Employee's Summary", new Thickness(0), Global.ReceiptTitleFontSize - 4, true);
              break;
            case "Summary":
              MakeSecContents("SecHeader", TextAlignment.Center, "Summary Only Report", new Thickness(0), Global.ReceiptTitleFontSize - 4, true);
              break;
            default:
              MakeSecContents("SecHeader", TextAlignment.Center, "Daily Report", new Thickness(0), Global.ReceiptTitleFontSize - 4, true);
              break;
          }

          MakeSecContents("SecHeader", TextAlignment.Left, deviderLine);

          MakeSecContents("SecHeader", TextAlignment.Center, companyName);
          MakeSecContents("SecHeader", TextAlignment.Center, addr1);
          MakeSecContents("SecHeader", TextAlignment.Center, addr2);
          MakeSecContents("SecHeader", TextAlignment.Center, corpPhone);

          // Short date strings are compared, so two times on the same calendar day print a single
          // date. Otherwise both dates print, separated by a tilde.
          if (fromtDate.ToShortDateString() == toDate.ToShortDateString()) {
            MakeSecContents("SecHeader", TextAlignment.Center, string.Format("{0:MM/dd/yyyy}", fromtDate));
          } else {
            MakeSecContents("SecHeader", TextAlignment.Center, string.Format("{0:MM/dd/yyyy}", fromtDate) + "  ~  " + string.Format("{0:MM/dd/yyyy}", toDate));
          }

          MakeSecContents("SecHeader", TextAlignment.Left, string.Empty);

          #region Get Employee List
          List<DailySaleReport> dailySaleReportLines = new List<DailySaleReport>();

          // The list gets one line per distinct item Employee_id across all orders, in first-seen
          // order, keeping the first name seen for that id. The instance assigned here is replaced
          // on the first lookup.
          DailySaleReport dailySaleReportLine = new DailySaleReport();

          foreach (Order order in orderList) {
            foreach (OrderDetail ordDetail in order.OrderDetail) {
              dailySaleReportLine = dailySaleReportLines.Find(x => x.EmployeeID == ordDetail.Employee_id);
              if (dailySaleReportLine == null) {
                DailySaleReport newDailySaleReportLine = new DailySaleReport();
                newDailySaleReportLine.EmployeeID = ordDetail.Employee_id;
                newDailySaleReportLine.EmployeeName = ordDetail.Employee_name;
                dailySaleReportLines.Add(newDailySaleReportLine);
              }
            }
          }
          #endregion

          #region Accumulating

          // Accumulating
          foreach (Order order in orderList) {
            // Quantity adds services, products and gift cards for each order.
            totalQty += order.Order_service_qty + order.Order_product_qty + order.Order_giftcard_qty;
            totalSubtotal += order.Order_subtotal;
            totalTax += order.Order_tax;
            totalTip += order.Order_tip;

            totalZeropay += order.Order_zeropay;

            totalCommission += order.Commission_amount_service + order.Commission_amount_product;
            // This and totalGiftCardPay both read Payment_method_giftcard, so Sales By GiftCard
            // and the gift card payment line show the same figure.
            totalGiftCard += order.Payment_method_giftcard;
            totalDiscount += order.Discount_amount;

            // Cash is net of change: 100.00 paid in cash with 15.50 change adds 84.50.
            totalCash += order.Payment_method_cash - order.Change;
            totalCreditCard += order.Payment_method_creditcard;
            totalGiftCardPay += order.Payment_method_giftcard;
            totalPoint += order.Payment_method_savedpoint;

            foreach (OrderDetail ordDetail in order.OrderDetail) {
              // The lookup always finds a line, because the list was built from these same
              // details.
              dailySaleReportLine = dailySaleReportLines.Find(x => x.EmployeeID == ordDetail.Employee_id);
              // Item types other than the three cases add to no quantity or amount, but their tip,
              // commission and discount still count below.
              switch (ordDetail.Item_type) {
                case "Service":
                  dailySaleReportLine.ServiceQty += ordDetail.Item_qty;
                  dailySaleReportLine.ServiceAmount += ordDetail.Item_price;
                  break;
                case "Product":
                  dailySaleReportLine.ProductQty += ordDetail.Item_qty;
                  dailySaleReportLine.ProductAmount += ordDetail.Item_price;
                  break;
                case "Giftcard":
                  dailySaleReportLine.GiftCardQty += ordDetail.Item_qty;
                  dailySaleReportLine.GiftCardAmount += ordDetail.Item_price;
                  break;
              }
              dailySaleReportLine.Amount = dailySaleReportLine.ServiceAmount + dailySaleReportLine.ProductAmount + dailySaleReportLine.GiftCardAmount;
              // Employee tips come from each item's Card_tip, a different field from the Order_tip
              // used in the summary total.
              dailySaleReportLine.Tip += ordDetail.Card_tip;
              dailySaleReportLine.Commission += ordDetail.Commission_amount;
              dailySaleReportLine.Discount += ordDetail.Discount;
            }
          }


          #endregion

          // Employee blocks print for Employee or Both, one block per accumulated line.
          if (whichPart == "Employee" || whichPart == "Both") {
            foreach (DailySaleReport tmpDailySaleReport in dailySaleReportLines) {
              // Emplyee Name
              TableInsertItem3Column("TabRowDailyReport", tmpDailySaleReport.EmployeeName, TextAlignment.Left, string.Empty, TextAlignment.Left, string.Empty, TextAlignment.Left, true, 16, true);
              // Number of customers
              string gridCustomerInfo = "";
              if (ordersTable.Rows.Count > 0) {
                // Counts queried orders whose order-level employee_id matches. An employee who
                // appears only on item lines of orders owned by another employee therefore shows
                // zero customers.
                IEnumerable<DataRow> ordersDataRows = ordersTable.Rows.Cast<DataRow>().Where(myRow => (int)myRow["employee_id"] == tmpDailySaleReport.EmployeeID);
                List<Order> orderInfoList = new List<Order>();
                foreach (DataRow dr in ordersDataRows) {
                  Order orderInfo = new Order();
                  orderInfo.Customer_id = Convert.ToInt32(dr["customer_id"]);
                  orderInfo.Employee_id = Convert.ToInt32(dr["employee_id"]);
                  orderInfoList.Add(orderInfo);
                }

                // Reserved here means customer_id > 0, whereas the top count used != 0, so a
                // negative id counts as reserved there but as neither reserved nor walk-in here.
                List<Order> reservedOrderList = (from x in orderInfoList where x.Customer_id > 0 select x).ToList();
                walkNum = (from x in orderInfoList where x.Customer_id == 0 select x).ToList().Count();
                resvNum = reservedOrderList.Count();
                gridCustomerInfo = " (R:" + resvNum.ToString() + ", W:" + walkNum + ")";
              } else {
                // With no rows, both counts are zero and the bracketed breakdown is left off.
                resvNum = 0;
                walkNum = 0;
              }

              // This row is merged across all three columns, so the empty second and third values
              // are dropped.
              TableInsertItem3Column("TabRowDailyReport", "# of Customers : " + (resvNum + walkNum).ToString() + gridCustomerInfo, TextAlignment.Left, "", TextAlignment.Left, "", TextAlignment.Left, true);
              // Items,   Qty,   Amount
              TableInsertItem3Column("TabRowDailyReport", "Items", TextAlignment.Left, "Qty", TextAlignment.Right, "Amount", TextAlignment.Right);
              // '--------------------------------------------------------------
              TableInsertItem3Column("TabRowDailyReport", deviderLine, TextAlignment.Left, string.Empty, TextAlignment.Left, string.Empty, TextAlignment.Left, true);
              // Service  Qty Amount
              TableInsertItem3Column("TabRowDailyReport", "Service", TextAlignment.Left, string.Format("{0}", tmpDailySaleReport.ServiceQty), TextAlignment.Right, string.Format("{0:$#,##0.00}", tmpDailySaleReport.ServiceAmount), TextAlignment.Right);
              // Product  Qty Amount
              TableInsertItem3Column("TabRowDailyReport", "Product", TextAlignment.Left, string.Format("{0}", tmpDailySaleReport.ProductQty), TextAlignment.Right, string.Format("{0:$#,##0.00}", tmpDailySaleReport.ProductAmount), TextAlignment.Right);
              // GiftCard  Qty Amount
              TableInsertItem3Column("TabRowDailyReport", "GiftCard", TextAlignment.Left, string.Format("{0}", tmpDailySaleReport.GiftCardQty), TextAlignment.Right, string.Format("{0:$#,##0.00}", tmpDailySaleReport.GiftCardAmount), TextAlignment.Right);
              // Amount    $Amount
              TableInsertItem3Column("TabRowDailyReport", "Amount", TextAlignment.Left, string.Empty, TextAlignment.Right, string.Format("{0:$#,##0.00}", tmpDailySaleReport.Amount), TextAlignment.Right);
              // Tip   $Amount
              TableInsertItem3Column("TabRowDailyReport", "Tip", TextAlignment.Left, string.Empty, TextAlignment.Right, string.Format("{0:$#,##0.00}", tmpDailySaleReport.Tip), TextAlignment.Right);
              // Commission   $Amount
              TableInsertItem3Column("TabRowDailyReport", "Commission", TextAlignment.Left, string.Empty, TextAlignment.Right, string.Format("{0:$#,##0.00}", tmpDailySaleReport.Commission), TextAlignment.Right);
              // Discount   $Amount
              TableInsertItem3Column("TabRowDailyReport", "Discount", TextAlignment.Left, string.Empty, TextAlignment.Right, string.Format("{0:$#,##0.00}", tmpDailySaleReport.Discount), TextAlignment.Right);

              // Two blank rows separate one employee block from the next.
              TableInsertItem3Column("TabRowDailyReport", string.Empty, TextAlignment.Left, string.Empty, TextAlignment.Left, string.Empty, TextAlignment.Left);
              TableInsertItem3Column("TabRowDailyReport", string.Empty, TextAlignment.Left, string.Empty, TextAlignment.Left, string.Empty, TextAlignment.Left);
            }
          }

          // The summary prints for Summary or Both.
          if (whichPart == "Summary" || whichPart == "Both") {
            double totalSubTax = totalSubtotal + totalTax;
            double totalGrossSales = totalSubTax + totalTip + totalZeropay;
            // Net income is subtotal minus commission, discount, gift card payments and points,
            // excluding tax, tip and zeropay: 1000 - 300 - 50 - 100 - 20 = 530.
            double netIncome = totalSubtotal - totalCommission - totalDiscount - totalGiftCardPay - totalPoint;

            // ===================== The final summary total of the all
            TableInsertItem2Column("TabRowTotal", "Total Summary", TextAlignment.Center, string.Empty, TextAlignment.Center, true, 18, true);
            // # of customers
            TableInsertItem2Column("TabRowTotal", "# of Customers : " + numberOfCustomers + " " + detailOfCustomers, TextAlignment.Right, "", TextAlignment.Right, true);

            // Qty, sales, tax, gross sales
            TableInsertItem2Column("TabRowTotal", "Qty", TextAlignment.Right, string.Format("{0:0.00}", totalQty), TextAlignment.Right);
            // Sales and Gross Sales add zeropay on top of the subtotal, and Total adds the tip as
            // well. Subtotal 1000, tax 80, zeropay 20 and tip 60 give Sales 1020, Gross Sales 1100
            // and Total 1160.
            TableInsertItem2Column("TabRowTotal", "Sales", TextAlignment.Right, string.Format("{0:$#,##0.00}", totalSubtotal + totalZeropay), TextAlignment.Right);
            TableInsertItem2Column("TabRowTotal", "Tax", TextAlignment.Right, string.Format("{0:$#,##0.00}", totalTax), TextAlignment.Right);
            TableInsertItem2Column("TabRowTotal", "Gross Sales", TextAlignment.Right, string.Format("{0:$#,##0.00}", totalSubTax + totalZeropay), TextAlignment.Right);

            TableInsertItem2Column("TabRowTotal", "Tip", TextAlignment.Right, string.Format("{0:$#,##0.00}", totalTip), TextAlignment.Right);
            TableInsertItem2Column("TabRowTotal", "Total", TextAlignment.Right, string.Format("{0:$#,##0.00}", totalSubTax + totalTip + totalZeropay), TextAlignment.Right);

            // When zeropay is enabled, its line prints even at 0.00, after a merged blank row.
            if (PosSystemConfig.Zeropay == "True") {
              TableInsertItem2Column("TabRowTotal", string.Empty, TextAlignment.Right, string.Empty, TextAlignment.Right, true);
              TableInsertItem2Column("TabRowTotal", "Zeropay", TextAlignment.Right, string.Format("{0:$#,##0.00}", totalZeropay), TextAlignment.Right);
            }
            TableInsertItem2Column("TabRowTotal", string.Empty, TextAlignment.Right, string.Empty, TextAlignment.Right, true);

            // Commission, gift card, discount, net income
            TableInsertItem2Column("TabRowTotal", "Commission", TextAlignment.Right, string.Format("{0:$#,##0.00}", totalCommission), TextAlignment.Right);
            TableInsertItem2Column("TabRowTotal", "Sales By GiftCard", TextAlignment.Right, string.Format("{0:$#,##0.00}", totalGiftCard), TextAlignment.Right);
            TableInsertItem2Column("TabRowTotal", "Discount", TextAlignment.Right, string.Format("{0:$#,##0.00}", totalDiscount), TextAlignment.Right);
            TableInsertItem2Column("TabRowTotal", "Net Income", TextAlignment.Right, string.Format("{0:$#,##0.00}", netIncome), TextAlignment.Right);
            TableInsertItem2Column("TabRowTotal", string.Empty, TextAlignment.Right, string.Empty, TextAlignment.Right, true);

            // P.M totals
            TableInsertItem2Column("TabRowPaymentMethods", "* Cash :", TextAlignment.Right, string.Format("{0:$#,##0.00}", totalCash), TextAlignment.Right);
            // The payment method totals go into their own table. The cash line above it is net of
            // change, while the card, gift card and point lines are plain sums.
            TableInsertItem2Column("TabRowPaymentMethods", "* Credit Card :", TextAlignment.Right, string.Format("{0:$#,##0.00}", totalCreditCard), TextAlignment.Right);
            TableInsertItem2Column("TabRowPaymentMethods", "* Gift Card :", TextAlignment.Right, string.Format("{0:$#,##0.00}", totalGiftCardPay), TextAlignment.Right);
            TableInsertItem2Column("TabRowPaymentMethods", "* Point :", TextAlignment.Right, string.Format("{0:$#,##0.00}", totalPoint), TextAlignment.Right);
          }

          // The footer carries the current time, framed by empty paragraphs.
          string printedDate = string.Format("{0:MM/dd/yyyy hh:mm tt}", DateTime.Now);

          MakeSecContents("SecFooter", TextAlignment.Center, string.Empty);
          MakeSecContents("SecFooter", TextAlignment.Center, "Printed @ " + printedDate);
          MakeSecContents("SecFooter", TextAlignment.Center, string.Empty);
          MakeSecContents("SecFooter", TextAlignment.Center, string.Empty);

          // Page sizing and printing run exactly as they do for the receipts.
          SetPage();
          Printing();

        } catch (Exception ex) {
          // Errors here use the plain WPF message box, unlike the receipt builders.
          System.Windows.MessageBox.Show(ex.Message, "Error : PrintDailySalesReport in ReceiptPrinter.cs ", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
          return false;
        }
      } catch {
        // Returns false without showing any message.
        return false;
      }

      return true;
    }

  }
}
