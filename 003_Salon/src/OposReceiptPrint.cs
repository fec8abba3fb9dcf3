/*
 * Drives an OPOS receipt printer through the Microsoft Point of Service library to print sale,
 * void, refund and gift card void receipts and a daily sales report. loadReceiptPrint opens,
 * claims and enables the device held in receiptPrinter, loadDeviceConfiguration then registers a
 * logo bitmap, and unloadReceiptPrint disables, releases and closes it. printReceipt opens a print
 * transaction and picks a layout method by ACTION. Each layout chains header, body, payment, card,
 * footer and cut sections, and paperCut ends the transaction. Every section passes
 * PosControlException up so that printReceipt can offer a reprint. The MakePrint helpers lay lines
 * out as padded fixed-width text, and pos supplies company, employee and gift card data.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.PointOfService;
using System.Windows;
using SalonDB;
using System.IO;
using System.Globalization;

namespace Salon
{
    /// <summary>
    /// One instance owns one printer connection. Every print method reads receiptPrinter without a
    /// null check, so loadReceiptPrint must have succeeded before any of them is called.
    /// </summary>
    public class OposReceiptPrint
    {
        /// <summary>
        /// Selects the receipt layout in printReceipt. Store variants can add a signature line, and
        /// customer variants print the footer. REFUND and VOID_REFUND match no case in
        /// printReceipt's switch, so nothing is printed for them.
        /// </summary>
        public enum ACTION { SALE_CUSTOMER, SALE_STORE, VOID_CUSTOMER, VOID_STORE, REFUND, REFUND_CUSTOMER, REFUND_STORE, VOID_REFUND, VOID_REFUND_CUSTOMER,VOID_REFUND_STORE,VOID_GIFTCARD_CUSTOMER, VOID_GIFTCARD_STORE }

        private const int MAX_LINE_WIDTHS = 2;
             

        /// <summary>
        /// Device handle shared by every method. It is null until loadReceiptPrint creates it and
        /// keeps its value after unloadReceiptPrint closes it.
        /// </summary>
        private PosPrinter receiptPrinter = null;

        /// <summary>
        /// Supplies the company details for headers and the footer message, the employee list used
        /// by void receipts, and the gift card lists used for remaining balances. It must be
        /// assigned before any print call.
        /// </summary>
        public Pos pos;
        #region Devcie loader & load & unload

        public OposReceiptPrint()
        {
            
        }
        /// <summary>
        /// Registers Logo.jpg from the working directory as bitmap number 1, so that printHeader
        /// can print it with ESC|1B. It acts only once the device is enabled, so it belongs after a
        /// successful loadReceiptPrint. Otherwise it does nothing and still returns true.
        /// </summary>
        public bool loadDeviceConfiguration()
        {
            try
            {
                if (receiptPrinter != null && receiptPrinter.DeviceEnabled)
                {

                    
                    string path_logo = Directory.GetCurrentDirectory() + "\\";
                    path_logo = path_logo + "Logo.jpg";
                    if (receiptPrinter.CapRecBitmap)
                    {
                        bool logoRegistered = false;
                        // Makes up to five attempts. Only the failure whose message reads "It is
                        // not initialized." waits one second before the next try, and any other
                        // PosControlException retries at once. After a fifth failure the method
                        // still returns true with no logo registered.
                        for (int i = 0; i < 5; i++)
                        {
                            try
                            {

                                // The width is two thirds of RecLineWidth in dots, for example 576
                                // - 192 = 384. -2 is the UnifiedPOS centre alignment value, so the
                                // logo prints centred.
                                receiptPrinter.SetBitmap(1, PrinterStation.Receipt, path_logo, receiptPrinter.RecLineWidth - (receiptPrinter.RecLineWidth/3), -2);
                                logoRegistered = true;
                                break;
                            }
                            catch (PosControlException ex)
                            {
                                if (ex.ErrorCode == ErrorCode.Failure && ex.ErrorCodeExtended == 0 && ex.Message == "It is not initialized.")
                                {
                                    System.Threading.Thread.Sleep(1000);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions other than the PosControlException handled in the retry loop end up
                // here and make the method return false.
                MessageBox.Show(ex.Message, "Error : loadDeviceConfiguration", MessageBoxButton.OK, MessageBoxImage.Hand);
                return (false);
            }
            return (true);
        }

        /// <summary>
        /// Finds the device registered under the logical name PosPrinter, then opens, claims and
        /// enables it in that order. The OPOS model needs Open before Claim and Claim before
        /// DeviceEnabled. Returns true only when all three steps succeed.
        /// </summary>
        public bool loadReceiptPrint()
        {
            bool ret;
            string strPosPrinter = "PosPrinter";
            try
            {
                PosExplorer posExplorer = new PosExplorer();
                DeviceInfo deviceInfoReceipt = null;

                // A failure to find or create the service object is reported here, and the method
                // returns false before Open is tried.
                try
                {
                    deviceInfoReceipt = posExplorer.GetDevice("PosPrinter", strPosPrinter);
                    receiptPrinter = (PosPrinter)posExplorer.CreateInstance(deviceInfoReceipt);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Failed to load receipt print driver\r\n\r\n" + ex.Message, "Error : Receipt Printer1", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return (false);
                }

                receiptPrinter.Open();

                // Claim waits up to 1000 ms for exclusive access. If the printer stays held
                // elsewhere it throws PosControlException, which the catch below handles.
                receiptPrinter.Claim(1000);

                // Enabling comes last and makes the printer ready for output.
                // loadDeviceConfiguration checks this flag before it registers the logo.
                receiptPrinter.DeviceEnabled = true;

                ret = true;
            }
            catch (PosControlException ex)
            {
                ret = false;
                MessageBox.Show("Failed to open receipt print driver\r\n\r\n" + ex.Message, "Error : Receipt Printer2", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                // Closes the device again so a later call can open it from a closed state. A
                // failing Close is ignored because the method is already returning false.
                if (receiptPrinter != null && receiptPrinter.State != ControlState.Closed)
                {
                    try
                    {
                        receiptPrinter.Close();
                    }
                    catch (PosControlException)
                    {
                    }
                }
            }

            return (ret);
        }



        /// <summary>
        /// Builds one line with strBuf at the left and strPrice flush right in a line iLineChars
        /// wide. For example, 42 columns with "Tax " and "$1.50" give 42 - (4 + 0 + 5) = 33 spaces.
        /// When the texts are wider than the line, iSpaces is zero or negative, no spaces are added
        /// and the returned line is longer than iLineChars.
        /// </summary>
        public string MakePrintString(int iLineChars, string strBuf, string strPrice)
        {
            int    i;
            int    iSpaces;
            int    iNum=0;
            string strSpaces = "";



            // A null strBuf or strPrice throws inside the try and the exception is swallowed. The
            // return below then joins the null as empty text with no padding.
            try
            {

                for (i = 0; i < strBuf.Length; i++)
                {
                    // Characters in the Unicode OtherLetter category, such as CJK ideographs,
                    // count as two columns. A description of 4 Latin letters and 2 ideographs
                    // counts as 6 + 2 = 8 columns.
                    if (System.Char.GetUnicodeCategory(strBuf[i]) == UnicodeCategory.OtherLetter)
                    {
                        iNum++;

                    }
                }

                
                // Calculates how many spaces are required between the two strings to align the next one at the far right edge of the line.
                iSpaces = iLineChars - (strBuf.Length + iNum + strPrice.Length);
                for (i = 0; i < iSpaces; i++)
                {
                    strSpaces += " ";
                }
            }
            catch (Exception)
            {
            }
            return strBuf + strSpaces + strPrice;
        }

        /// <summary>
        /// Right-aligns like MakePrintString but puts a fixed 20-space indent before strBuf, for
        /// the payment method breakdown. With 42 columns, "* Cash" and "$12.00" give 42 - (6 + 6 +
        /// 20) = 10 spaces, so the amount ends at column 42. Double-width characters are not
        /// counted here.
        /// </summary>
        public string MakePrintStringPaidMethod(int iLineChars, string strBuf, string strPrice)
        {
            int i;
            int iSpaces;
            string strSpaces = "";
            int iStartSpaceLength = 20;

            string strStartSpaces = "";
           

            try
            {
                // Calculates how many spaces are required between the two strings to align the next one at the far right edge of the line.
                iSpaces = iLineChars - (strBuf.Length + strPrice.Length + iStartSpaceLength);
                for (i = 0; i < iStartSpaceLength; i++)
                {
                    strStartSpaces += " ";
                }


                for (i = 0; i < iSpaces; i++)
                {
                    strSpaces += " ";
                }
            }
            catch (Exception)
            {
            }
            return strStartSpaces + strBuf + strSpaces + strPrice;
        }


        /// <summary>
        /// Repeats strBuf iLineChars times. A one-character string such as "-" gives a rule exactly
        /// one line wide, and a longer string gives a proportionally longer result.
        /// </summary>
        public string MakePrintLine(int iLineChars, string strBuf)
        {
            int i;
            string strBufs = "";
            try
            {
                for (i = 0; i < iLineChars; i++)
                {
                    strBufs += strBuf;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error : ", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            return strBufs;
        }

        /// <summary>
        /// Lays out three columns: strBuf at the left, strQty ending at column iCenterPosition, and
        /// strPrice ending at iLineChars. With 42 columns, centre 30, "Service", "3" and "$120.00":
        /// 30 - (7 + 1) = 22 spaces, then 42 - 30 - 7 = 5 spaces, 42 characters in all. A negative
        /// gap adds no spaces and pushes the later columns right.
        /// </summary>
        public string MakePrintThreeString(int iLineChars, int iCenterPosition, string strBuf, string strQty, string strPrice)
        {
            string strPrevSpaces = "";            
            string strAfterSpaces = "";
            int iPrevSpace = 0;
            int iAfterSpace = 0;

            try
            {
                int len1 = strBuf.Length;
                int len2 = strQty.Length;
                int len3 = strPrice.Length;

                iPrevSpace = iCenterPosition - (strBuf.Length + strQty.Length);
                iAfterSpace = iLineChars - iCenterPosition - strPrice.Length;

                for (int i = 0; i < iPrevSpace; i++)
                {
                    strPrevSpaces += " ";
                }
                for (int i = 0; i < iAfterSpace; i++)
                {
                    strAfterSpaces += " ";
                }

            }
            catch (Exception)
            {
            }
            return strBuf + strPrevSpaces + strQty + strAfterSpaces + strPrice;
        }

        /// <summary>
        /// Turns a PosControlException into display text. Extended codes 201 to 204 return only the
        /// message. Any other code puts the ErrorCode and ErrorCodeExtended values on their own
        /// lines before the message.
        /// </summary>
        public string GetErrorCode(PosControlException ex)
        {
            string retMessage = "";

            switch (ex.ErrorCodeExtended)
            {
                case 201:
                    retMessage = ex.Message;
                    break;
                case 202:
                    retMessage = ex.Message;
                    break;
                case 203:
                    retMessage = ex.Message;
                    break;
                case 204:
                    retMessage = ex.Message;
                    break;
                default:
                    String errorCode = ex.ErrorCode.ToString();
                    String errorCodeExtended = ex.ErrorCodeExtended.ToString();
                    retMessage = "ErrorCode =" + errorCode + '\n' + "ErrorCodeExtended =" + errorCodeExtended + '\n' + ex.Message;
                    break;
            }
            return (retMessage);
        }

        /// <summary>
        /// Reverses loadReceiptPrint: disable, release, then close. Returns true only when the
        /// device was enabled and both disabling and releasing succeeded. A null or disabled
        /// printer returns false without closing anything.
        /// </summary>
        public bool unloadReceiptPrint()
        {
            bool ret = false;

            try
            {
                if (receiptPrinter != null)
                {
                    if (receiptPrinter.DeviceEnabled == true)
                    {
                        try
                        {
                            receiptPrinter.DeviceEnabled = false;
                            receiptPrinter.Release();
                            ret = true;
                        }
                        catch (PosControlException)
                        {
                            ret = false;
                        }
                        finally
                        {
                            // Close runs even after a failed Release. An exception from Close
                            // itself falls to the outer catch, which returns false.
                            receiptPrinter.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error : unloadReceiptPrint", MessageBoxButton.OK, MessageBoxImage.Hand);
                return (false);
            }
            return (ret);
        }

        #endregion

        /// <summary>
        /// Prints one message in normal style inside a print transaction and offers a retry on
        /// failure. Yes restarts the transaction. No leaves the loop and keeps any buffered output.
        /// Cancel clears the output first and then leaves. After leaving the loop, the transaction
        /// is ended so that the buffer prints.
        /// </summary>
        public void printTEST(String message)
        {
            try
            {
                // CapRecPresent tells whether the device has a receipt station at all. Without
                // one, only a message is shown.
                if (receiptPrinter.CapRecPresent == true)
                {
                    // The loop runs once on success and runs again only when the operator answers
                    // Yes.
                    for (; ; )
                    {
                        // Begin a transaction  
                        try
                        {
                            // Starts buffering. Output given after this is held until
                            // TransactionPrint is called again with Normal.
                            receiptPrinter.TransactionPrint(PrinterStation.Receipt, PrinterTransactionControl.Transaction);
                        }
                        catch (PosControlException)
                        {
                            MessageBox.Show("Cannot use a POS Printer.", "Printer_SampleStep16", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                            return;
                        }


                        // Perform output processing   
                        try
                        {
                            // ESC|N resets the character attributes to normal before the message
                            // text.
                            receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001b|N" + message);
                            break;
                        }
                        catch (PosControlException)
                        {
                            MessageBoxResult ans = MessageBox.Show("Failed to output to printer.\n\nRetry?", "Error : Receipt Printer", MessageBoxButton.YesNoCancel, MessageBoxImage.Hand);
                            if (ans == MessageBoxResult.Yes)
                            {
                                try
                                {
                                    receiptPrinter.ClearOutput();
                                }
                                catch (PosControlException)
                                {
                                }
                                // Choosing Yes clears buffered output and goes round the loop to
                                // print the message again.
                                continue;
                            }
                            // No leaves the loop without clearing, so the buffered output is sent
                            // when the transaction is ended below.
                            if (ans == MessageBoxResult.No)
                            {
                                break;
                            }
                            if (ans == MessageBoxResult.Cancel)
                            {
                                try
                                {
                                    receiptPrinter.ClearOutput();
                                }
                                catch (PosControlException)
                                {
                                }
                                break;
                            }
                        }
                    }


                    // Polls every 100 ms, with no time limit, until the device reports Idle. It
                    // then ends the transaction, which sends the buffered output to the printer.
                    while (receiptPrinter.State != ControlState.Idle)
                    {
                        try
                        {
                            System.Threading.Thread.Sleep(100);
                        }
                        catch (Exception)
                        {
                        }
                    }
                    receiptPrinter.TransactionPrint(PrinterStation.Receipt, PrinterTransactionControl.Normal);
                }
                else
                {
                    MessageBox.Show("Cannot use a Receipt Stateion.", "Printer_SampleStep16", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }

            }
            catch (PosControlException)
            {
                // Reached when ending the transaction or reading the state fails. The buffered
                // output is discarded.
                receiptPrinter.ClearOutput();
            }
        }

    #region Print Receipt

        #region Whole Receipt Method

        /// <summary>
        /// Prints the logo or store name, the name again in double width, then an optional
        /// corporation name, the address, phone and email. A non-printer error is reported and ends
        /// the header early. A PosControlException is passed up to the caller's retry.
        /// </summary>
        private void printHeader(ObservableCollection<OrderDetail> Orders, Order orderInfo)
        {
            try
            {
                
                Company company = pos.company;
                string name = company.Company_name;
                string corporationName = company.Company_corporation_name;
                string address1, address2;
                // Only an empty Company_address2 selects the single-part first line. A null value
                // goes to the first branch and prints address1 followed by a space.
                if (company.Company_address2 != string.Empty)
                {
                    address1 = String.Format("{0} {1}\n", company.Company_address1, company.Company_address2);
                    address2 = String.Format("{0}, {1} {2}\n", company.Company_city, company.Company_state, company.Company_zip);
                }
                else
                {
                    address1 = String.Format("{0}\n", company.Company_address1);
                    address2 = String.Format("{0}, {1} {2}\n", company.Company_city, company.Company_state, company.Company_zip);
                }

                string phone = String.Empty;
                // The phone must be digits only. Convert.ToUInt64 throws FormatException for text
                // such as dashes, and the catch then reports it and skips the rest of the header.
                // Ten digits 1234567890 format as 123-456-7890.
                if (!String.IsNullOrEmpty(company.Company_phone))
                {
                    phone = String.Format("TEL: {0:###-###-####}\n", Convert.ToUInt64(company.Company_phone));
                }
                string email = String.Empty;
                if (!String.IsNullOrEmpty(company.Company_email))
                {
                    email = String.Format("Email: {0}\n", company.Company_email);
                }

                //Print Logo
                if (receiptPrinter.CapRecBitmap)
                {
                    // ESC|1B prints bitmap number 1, the logo registered by
                    // loadDeviceConfiguration. Without bitmap support the centred name takes its
                    // place, so the name then appears twice.
                    receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001b|1B");
                }
                else
                {
                    receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001b|cA" + name + "\n");
                }
                // ESC|cA centres the line and ESC|2C selects double width for it.
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001b|cA\u001b|2C" + name + "\n");
                // ESC|nuF feeds n units of paper. Two 10-unit feeds separate the name from the
                // lines below.
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001b|10uF");
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001b|10uF");
                // Only a null corporation name is skipped. An empty one prints a blank
                // right-aligned line.
                if (corporationName != null)
                {
                    receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001b|rA" + corporationName + "\n");
                }
                // Each address string carries its own newline. An empty phone string prints just
                // the ESC|N reset with no text.
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|N" + address1);
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|N" + address2);
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|N" + phone);
                if (!String.IsNullOrEmpty(company.Company_email))
                {
                    receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|N" + email);
                }

            }
            catch (Exception ex)
            {
                // PosControlException is rethrown so printReceipt can offer a reprint. Any other
                // exception is reported, and the method returns so the layout goes on with its
                // next section.
                if (ex is PosControlException) throw;
                MessageBox.Show(ex.Message, "Error : printHeader", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Prints the store's receipt message and the time of printing, not the payment time, each
        /// centred between 20-unit feeds. String.Format turns a null Receipt_message into empty
        /// text, so a blank centred line prints.
        /// </summary>
        private void printFoot()
        {
            try
            {
                // MMM dd,yyyy hh:mm tt gives a 12-hour time with the current culture's AM/PM
                // designator.
                string printTime = string.Format("{0:MMM dd,yyyy hh:mm tt}", DateTime.Now);
                string receiptMsg = String.Format("{0}", pos.company.Receipt_message);
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001b|20uF");
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001b|20uF");
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001b|20uF");
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|cA" + receiptMsg + "\n");
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001b|20uF");
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|cAPrinted Date : " + printTime + "\n");
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001b|20uF");

            }
            catch (Exception ex)
            {
                // Printer failures go up to printReceipt's retry. Other errors are only reported.
                if (ex is PosControlException) throw;
                MessageBox.Show(ex.Message, "Error : printFoot", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Feeds the paper past the cutter, cuts, waits for the printer to go idle and ends the
        /// print transaction opened by printReceipt. Every receipt layout calls this last, so the
        /// receipt's buffered output is sent only when this runs.
        /// </summary>
        private void paperCut()
        {
            try
            {
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|20uF");
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|20uF");
                // ESC|nlF feeds n whole lines. RecLinesToPaperCut is the line count the device
                // reports between the print position and the cutter, so the last printed line
                // clears the blade.
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|" + receiptPrinter.RecLinesToPaperCut + "lF");
                if (receiptPrinter.CapRecPaperCut)
                {
                    // 100 requests a full cut. It is tried only when the device reports cutting
                    // capability; otherwise the paper is only fed.
                    receiptPrinter.CutPaper(100);
                }

                // Polls every 100 ms without a time limit until the device reports Idle.
                while (receiptPrinter.State != ControlState.Idle)
                {
                    try
                    {
                        System.Threading.Thread.Sleep(100);
                    }
                    catch (Exception)
                    {
                    }
                }
                // Ending the transaction here sends all of the receipt's buffered output at once.
                receiptPrinter.TransactionPrint(PrinterStation.Receipt, PrinterTransactionControl.Normal);
            }
            catch (Exception ex)
            {
                if (ex is PosControlException) throw;
                MessageBox.Show(ex.Message, "Error : paperCut", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Prints a full-width underlined line starting with "Signature : " for a signature on the
        /// store copy. MakePrintString puts " " at the right end, so with 42 columns 42 - (12 + 1)
        /// = 29 spaces follow and the ESC|uC underline runs the whole width.
        /// </summary>
        private void printSignature()
        {
            try
            {
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001b|20uF");
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001b|20uF");
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001b|20uF");
                string strBuf = MakePrintString(receiptPrinter.RecLineChars, "Signature : ", " ");
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|uC" + strBuf + "\n");
            }
            catch (Exception ex)
            {

                if (ex is PosControlException) throw;
                MessageBox.Show(ex.Message, "Error : printSignature", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Prints card details only when four conditions hold: swipe card support is on, bPC_Use is
        /// on, the card amount plus tip is non-zero, and the card's last digits are known. Each
        /// later field prints only if it is non-empty. Some callers check part of these conditions
        /// again before calling.
        /// </summary>
        private void printCreditCardInfo(ObservableCollection<OrderDetail> Orders, Order orderInfo)
        {
            try
            {
                if (Global.AvailOposSwipeCard)
                {
                    if (Global.bPC_Use)
                    {
                        // The tip is added in, so the card details can print for an order with a
                        // zero card payment but a non-zero tip.
                        if(orderInfo.Payment_method_creditcard + orderInfo.Order_tip != 0)
                        {
                            if (!string.IsNullOrEmpty(orderInfo.Card_last_code))
                            {
                                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001b|20uF");
                                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001b|20uF");

                                if (!string.IsNullOrEmpty(orderInfo.Card_last_code))
                                {
                                    receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|N" + "Credit Card Last 4 Digit : " + orderInfo.Card_last_code + "\n");
                                }
                                if (!string.IsNullOrEmpty(orderInfo.Card_type))
                                {
                                    receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|N" + "Card Isser : " + orderInfo.Card_type + "\n");
                                }
                                if (!string.IsNullOrEmpty(orderInfo.Card_holder))
                                {
                                    receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|N" + "Card Holder : " + orderInfo.Card_holder + "\n");
                                }
                                if (!string.IsNullOrEmpty(orderInfo.Card_auth_code))
                                {
                                    receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|N" + "Auth. Code : " + orderInfo.Card_auth_code + "\n");
                                }
                                if (!string.IsNullOrEmpty(orderInfo.Card_troutd))
                                {
                                    receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|N" + "Trans. Code : " + orderInfo.Card_troutd + "\n");
                                }
                                if (!string.IsNullOrEmpty(orderInfo.Card_sequence))
                                {
                                    receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|N" + "Seq. Code : " + orderInfo.Card_sequence + "\n");
                                }
                            }                             
                        }
                    }

                  }
            }
            catch (Exception ex)
            {
                if (ex is PosControlException) throw;
                MessageBox.Show(ex.Message, "Error : printCreditCardInfo", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Prints one receipt layout, chosen by action, inside a print transaction and reports the
        /// outcome. FAIL_ETC means the transaction could not start or there is no receipt station.
        /// FAIL_ORDERING means a PosControlException escaped, including one raised during a
        /// reprint. SUCCESS covers a finished print and also the operator answering No after a
        /// failure.
        /// </summary>
        public Global.Rtn_Receipt printReceipt(ObservableCollection<OrderDetail> Orders, Order orderInfo, ACTION action)
        {
            try
            {
                if (receiptPrinter.CapRecPresent == true)
                {
                    // Each layout method reports other exceptions in a message box and passes a
                    // PosControlException on, so a printer failure reaches the catch below.
                    for (; ; )
                    {
                        // Begin a transaction  
                        try
                        {
                            // Starts buffering. If this throws, the method returns FAIL_ETC
                            // without printing anything.
                            receiptPrinter.TransactionPrint(PrinterStation.Receipt, PrinterTransactionControl.Transaction);
                        }
                        catch (PosControlException)
                        {
                            // The payment window prints from a worker thread, so the box is shown on the UI thread.
                            Application.Current.Dispatcher.Invoke(() => MyMessageBox.Show("Cannot use a POS Printer.", "Printer_SampleStep16", MessageBoxButton.OK, MessageBoxImage.Exclamation));
                            return Global.Rtn_Receipt.FAIL_ETC;
                        }


                        // Perform output processing   
                        try
                        {
                            // Each layout ends the transaction itself through paperCut, so this
                            // method never calls TransactionPrint with Normal.
                            switch (action)
                            {
                                case ACTION.SALE_CUSTOMER:
                                    printReceiptSaleCustomer(Orders, orderInfo);
                                    break;
                                case ACTION.SALE_STORE:
                                    printReceiptSaleStore(Orders, orderInfo);
                                    break;
                                case ACTION.VOID_CUSTOMER:
                                    printVoidSaleCustomer(Orders, orderInfo);
                                    break;
                                case ACTION.VOID_STORE:
                                    printVoidSaleStore(Orders, orderInfo);
                                    break;
                                case ACTION.VOID_GIFTCARD_CUSTOMER:
                                    // Both gift card void actions print the same layout.
                                    printVoidGiftCardReceiptAllParts(Orders, orderInfo);
                                    break;
                                case ACTION.VOID_GIFTCARD_STORE:
                                    printVoidGiftCardReceiptAllParts(Orders, orderInfo);
                                    break;
                                case ACTION.REFUND_CUSTOMER:
                                    printRefundCustomer(Orders, orderInfo);
                                    break;
                                case ACTION.REFUND_STORE:
                                    printRefundStore(Orders, orderInfo);
                                    break;
                                case ACTION.VOID_REFUND_CUSTOMER:
                                    printVoidRefundCustomer(Orders, orderInfo);
                                    break;
                                case ACTION.VOID_REFUND_STORE:
                                    printVoidRefundStore(Orders, orderInfo);
                                    break;
                            }

                            // Leaving the loop after a successful print leads to SUCCESS.
                            break;
                        }
                        catch (PosControlException)
                        {


                            // Dispatcher.Invoke runs the box on the UI thread and hands its answer
                            // back to this thread.
                            MessageBoxResult ans = Application.Current.Dispatcher.Invoke(() => MyMessageBox.Show("Failed to output to printer. Please, check receipt print's paper roll.\nThen do you want to re-print receipt?", MyMessageBox.STR_ERROR, MessageBoxButton.YesNo, MessageBoxImage.Hand));
                            if (ans == MessageBoxResult.Yes)
                            {
                                // On Yes the buffered output is cleared and the layout printed
                                // once more without going round the loop. If ClearOutput or the
                                // reprint throws PosControlException, the outer catch clears again
                                // and returns FAIL_ORDERING.
                                receiptPrinter.ClearOutput();

                                switch (action)
                                {
                                    case ACTION.SALE_CUSTOMER:
                                        printReceiptSaleCustomer(Orders, orderInfo);
                                        break;
                                    case ACTION.SALE_STORE:
                                        printReceiptSaleStore(Orders, orderInfo);
                                        break;
                                    case ACTION.VOID_CUSTOMER:
                                        printVoidSaleCustomer(Orders, orderInfo);
                                        break;
                                    case ACTION.VOID_STORE:
                                        printVoidSaleStore(Orders, orderInfo);
                                        break;
                                    case ACTION.VOID_GIFTCARD_CUSTOMER:
                                        printVoidGiftCardReceiptAllParts(Orders, orderInfo);
                                        break;
                                    case ACTION.VOID_GIFTCARD_STORE:
                                        printVoidGiftCardReceiptAllParts(Orders, orderInfo);
                                        break;
                                    case ACTION.REFUND_CUSTOMER:
                                        printRefundCustomer(Orders, orderInfo);
                                        break;
                                    case ACTION.REFUND_STORE:
                                        printRefundStore(Orders, orderInfo);
                                        break;
                                    case ACTION.VOID_REFUND_CUSTOMER:
                                        printVoidRefundCustomer(Orders, orderInfo);
                                        break;
                                    case ACTION.VOID_REFUND_STORE:
                                        printVoidRefundStore(Orders, orderInfo);
                                        break;
                                }
                                break;
                            }
                            if (ans == MessageBoxResult.No)
                            {
                                break;
                            }

                            // An answer other than Yes or No clears the output and goes round the
                            // loop, which starts a new transaction.
                            try
                            {
                                receiptPrinter.ClearOutput();
                            }
                            catch (PosControlException)
                            {
                            }
                        }
                    }
                }
                else
                {
                    Application.Current.Dispatcher.Invoke(() => MyMessageBox.Show("Cannot use a Receipt Stateion.", "Printer_SampleStep16", MessageBoxButton.OK, MessageBoxImage.Exclamation));
                    return Global.Rtn_Receipt.FAIL_ETC;
                }

            }
            catch (PosControlException)
            {
                receiptPrinter.ClearOutput();
                return Global.Rtn_Receipt.FAIL_ORDERING;
            }
            return Global.Rtn_Receipt.SUCCESS;
        }

        /// <summary>
        /// Prints the sale section: order number, payment time, employee and staff names, each item
        /// with its price, then discount, tax, total, tendered amount, change and card tip. Amounts
        /// use $#,##0.00, so 1234.5 prints as $1,234.50 and a negative value gets a leading minus.
        /// </summary>
        private void printSalesBody(ObservableCollection<OrderDetail> Orders, Order orderInfo)
        {
            try
            {
                double subtotal = orderInfo.Order_subtotal, taxes = orderInfo.Order_tax, total = orderInfo.Payment_total_amount;
                double paymentCustomer = orderInfo.Tendered, change = orderInfo.Change, discount = orderInfo.Discount_amount;
                double tipCC = orderInfo.Order_tip;
                string line = "";
                // The section shows the stored payment time, while printFoot adds the time of
                // printing.
                string printTime = string.Format("{0:MMM dd,yyyy hh:mm tt}", orderInfo.DateTime_payment);

                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|10uF");
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|10uF");
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|rAOrder # : " + orderInfo.Order_id.ToString() + "\n");
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|20uF");
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|cA" + printTime + "\n");
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|20uF");

                // The employee line needs both a name and a non-zero id on the order. For the Hair
                // business type only the order's name prints. Otherwise the distinct non-empty
                // names from the item lines are joined, so items by A, B and A print "A, B".
                if (!String.IsNullOrEmpty(orderInfo.Employee_name) && orderInfo.Employee_id != 0)
                {
                    if (Global.sBusinessType == "Hair") {
                        receiptPrinter.PrintNormal(PrinterStation.Receipt, "Designer : " + orderInfo.Employee_name + "\n");
                    } else {
                        receiptPrinter.PrintNormal(PrinterStation.Receipt, "Employee : ");
                        string tempOutString = string.Empty;
                        List<string> empNames = new List<string>();
                        foreach (OrderDetail orderDetail in Orders) {
                            // Adds each distinct, non-empty name once.
                            if (!string.IsNullOrEmpty(orderDetail.Employee_name) && !empNames.Contains(orderDetail.Employee_name)) { empNames.Add(orderDetail.Employee_name); }
                        }
                        string empOutString = string.Empty;
                        for (int i = 0; i < empNames.Count; ++i) {
                            empOutString += empNames[i];
                            if (i < empNames.Count-1) { empOutString += ", "; }
                        }
                        receiptPrinter.PrintNormal(PrinterStation.Receipt, empOutString + "\n");
                    }
                }
                // Staff is the order's Control_employee_name and prints whenever it is non-empty,
                // whether or not the employee line printed.
                if (!String.IsNullOrEmpty(orderInfo.Control_employee_name))
                {
                    receiptPrinter.PrintNormal(PrinterStation.Receipt, "Staff : " + orderInfo.Control_employee_name + "\n");
                }
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|20uF");

                // Each item gets one line with its description at the left and its price at the
                // right. Gift card items add a second line with the card number from the item's
                // GiftCard_id.
                foreach (OrderDetail itemLine in Orders)
                {
                    line = MakePrintString(receiptPrinter.RecLineChars, itemLine.Item_description, string.Format("{0:$#,##0.00}", itemLine.Item_price));
                    receiptPrinter.PrintNormal(PrinterStation.Receipt, line + "\n");

                    if (itemLine.Item_type == "Giftcard")
                    {
                        line = MakePrintString(receiptPrinter.RecLineChars, "  => Card # : " + itemLine.GiftCard_id, string.Empty);
                        receiptPrinter.PrintNormal(PrinterStation.Receipt, line + "\n");
                    }

                }

                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|10uF");                
                
                if (discount > 0)
                {
                    // The discount is shown negated, so 5 prints as -$5.00.
                    line = MakePrintString(receiptPrinter.RecLineChars, "D/C", string.Format("{0:$#,##0.00}", discount * -1));
                    receiptPrinter.PrintNormal(PrinterStation.Receipt, line + "\n");
                    receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|10uF");
                }

                line = MakePrintString(receiptPrinter.RecLineChars, "Tax ", string.Format("{0:$#,##0.00}", taxes));
                // ESC|uC underlines the tax line, which rules it off above the total.
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|uC" + line + "\n");

                // The total prints bold and double width, so only half the columns fit. The line
                // is laid out for RecLineChars/2, for example 42 / 2 = 21, where "Total" and
                // "$45.00" leave 10 spaces.
                line = MakePrintString(receiptPrinter.RecLineChars/2, "Total", string.Format("{0:$#,##0.00}", total));
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|bC\u001B|2C" + line + "\n");

                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|20uF");
                line = MakePrintString(receiptPrinter.RecLineChars, "Customer's payment", string.Format("{0:$#,##0.00}", paymentCustomer));
                receiptPrinter.PrintNormal(PrinterStation.Receipt, line + "\n");
                line = MakePrintString(receiptPrinter.RecLineChars, "Change", string.Format("{0:$#,##0.00}", change));
                receiptPrinter.PrintNormal(PrinterStation.Receipt, line + "\n");
                // The tip line appears only for a positive tip.
                if (tipCC > 0)
                {
                    line = MakePrintString(receiptPrinter.RecLineChars, "Tip (By Credit Card)", string.Format("{0:$#,##0.00}", tipCC));
                    receiptPrinter.PrintNormal(PrinterStation.Receipt, line + "\n");
                }
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|20uF");
            }
            catch (Exception ex)
            {
                if (ex is PosControlException) throw;
                MessageBox.Show(ex.Message, "Error : printSalesBody", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Lists each non-zero payment method indented by 20 spaces. It then prints the customer's
        /// point balance and, when a gift card was used at this payment, the card's remaining
        /// amount.
        /// </summary>
        private void printDetailByPayMethod(ObservableCollection<OrderDetail> Orders, Order orderInfo)
        {
            try
            {
                double paidCash = orderInfo.Payment_method_cash;
                double paidCC = orderInfo.Payment_method_creditcard;
                double paidCheck = orderInfo.Payment_method_check;
                double paidGC = orderInfo.Payment_method_giftcard;
                double paidPoint = orderInfo.Payment_method_savedpoint;
                double savedPoint = orderInfo.Current_saved_point;
                double tipCC = orderInfo.Order_tip;

                double chkTip = orderInfo.Order_tip;

                string line = "";
                if (paidCash != 0)
                {
                    line = MakePrintStringPaidMethod(receiptPrinter.RecLineChars, "* Cash", string.Format("{0:$#,##0.00}", paidCash));
                    receiptPrinter.PrintNormal(PrinterStation.Receipt, line + "\n");
                }

                // Card amounts include the order tip, so this line can be higher than
                // the sale total. For example, $40 on the card plus a $5 tip prints $45.00.
                if (paidCC != 0 || tipCC != 0)
                {
                    line = MakePrintStringPaidMethod(receiptPrinter.RecLineChars, "* Credit Card", string.Format("{0:$#,##0.00}", (paidCC + tipCC)));
                    receiptPrinter.PrintNormal(PrinterStation.Receipt, line + "\n");
                }
                if (paidCheck != 0)
                {
                    line = MakePrintStringPaidMethod(receiptPrinter.RecLineChars, "* Check", string.Format("{0:$#,##0.00}", paidCheck));
                    receiptPrinter.PrintNormal(PrinterStation.Receipt, line + "\n");
                }
                if (paidGC != 0)
                {
                    line = MakePrintStringPaidMethod(receiptPrinter.RecLineChars, "* Gift Card", string.Format("{0:$#,##0.00}", paidGC));
                    receiptPrinter.PrintNormal(PrinterStation.Receipt, line + "\n");
                }
                if (paidPoint != 0)
                {
                    // Points print without a dollar sign.
                    line = MakePrintStringPaidMethod(receiptPrinter.RecLineChars, "* Point", string.Format("{0:#,##0.00}", paidPoint));
                    receiptPrinter.PrintNormal(PrinterStation.Receipt, line + "\n");
                }


                // A known customer always gets a balance line, even at zero. For an order with no
                // customer id, the line prints only when the balance is non-zero.
                if (orderInfo.Customer_id != 0)
                {
                    receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|20uF");
                    line = MakePrintString(receiptPrinter.RecLineChars, "Point Balance", string.Format("{0:#,##0.00}", savedPoint));
                    receiptPrinter.PrintNormal(PrinterStation.Receipt, line + "\n");
                }
                else
                {
                    if (savedPoint != 0)
                    {
                        receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|20uF");
                        line = MakePrintString(receiptPrinter.RecLineChars, "Point Balance", string.Format("{0:#,##0.00}", savedPoint));
                        receiptPrinter.PrintNormal(PrinterStation.Receipt, line + "\n");
                    }
                }

                // Links the order to a gift card use by matching the use time to the payment time
                // down to the second. Milliseconds are ignored, and the first matching history
                // entry in the list wins.
                GiftCardHistory gcHistory = pos.giftcardhistoryList.Find(x => 
                    x.GiftCard_use_date.Year == orderInfo.DateTime_payment.Year &&
                    x.GiftCard_use_date.Month == orderInfo.DateTime_payment.Month &&
                    x.GiftCard_use_date.Day == orderInfo.DateTime_payment.Day &&
                    x.GiftCard_use_date.Hour == orderInfo.DateTime_payment.Hour &&
                    x.GiftCard_use_date.Minute == orderInfo.DateTime_payment.Minute &&
                    x.GiftCard_use_date.Second == orderInfo.DateTime_payment.Second);
                if (gcHistory != null) {
                    string usedGiftCardID = gcHistory.GiftCard_id;
                    GiftCard usedGiftCard = pos.giftcardList.Find(x => x.GiftCard_id == usedGiftCardID);
                    // Only a positive use amount prints the card's current balance from
                    // giftcardList, with the card number from the order's Paid_giftcard_id. A
                    // history id with no card in giftcardList leaves usedGiftCard null, and the
                    // exception that follows is reported by the catch.
                    if (gcHistory.GiftCard_use_amount > 0) {
                        double remainGiftCardAmount = usedGiftCard.GiftCard_amount;
                        receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|20uF");
                        // The dollar sign is literal text in this format, so a balance of 12.5
                        // prints $12.50.
                        line = MakePrintString(receiptPrinter.RecLineChars, "Remained Gift Card Amount", string.Format("${0:#,##0.00}", remainGiftCardAmount));
                        receiptPrinter.PrintNormal(PrinterStation.Receipt, line + "\n");
                        line = MakePrintString(receiptPrinter.RecLineChars, "  => Card # : " + orderInfo.Paid_giftcard_id, string.Empty);
                        receiptPrinter.PrintNormal(PrinterStation.Receipt, line + "\n");
                    }
                }

                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|20uF");
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|20uF");
            }
            catch (Exception ex)
            {
                if (ex is PosControlException) throw;
                MessageBox.Show(ex.Message, "Error : printDetailByPayMethod", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        #endregion

        /// <summary>
        /// Customer copy of a sale: header, items, payment breakdown, card details when bPC_Use is
        /// on and a card or tip was used, footer, then the cut that ends the transaction.
        /// </summary>
        private void printReceiptSaleCustomer(ObservableCollection<OrderDetail> Orders, Order orderInfo)
        {
            try
            {
                printHeader(Orders, orderInfo);
                printSalesBody(Orders, orderInfo);
                printDetailByPayMethod(Orders, orderInfo);
                if (Global.bPC_Use)
                {
                    if (orderInfo.Payment_method_creditcard + orderInfo.Order_tip != 0)
                    {
                        printCreditCardInfo(Orders, orderInfo);
                    }
                }
                printFoot();
                paperCut();

            }
            catch (Exception ex)
            {
                if (ex is PosControlException) throw;
                MessageBox.Show(ex.Message, "Error : printReceiptSaleCustomer", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Store copy of a sale. It is like the customer copy but has no footer. It adds a
        /// signature line when four conditions hold: swipe support is on, bPC_Use is on, the card
        /// amount plus tip is non-zero, and both the transaction code and the authorization code
        /// are present.
        /// </summary>
        private void printReceiptSaleStore(ObservableCollection<OrderDetail> Orders, Order orderInfo)
        {
            try
            {
                printHeader(Orders, orderInfo);
                printSalesBody(Orders, orderInfo);
                printDetailByPayMethod(Orders, orderInfo);
                printCreditCardInfo(Orders, orderInfo);
                if (Global.AvailOposSwipeCard && Global.bPC_Use)
                {
                    if (orderInfo.Payment_method_creditcard + orderInfo.Order_tip != 0)
                    {
                        if(!string.IsNullOrEmpty(orderInfo.Card_troutd) && !string.IsNullOrEmpty(orderInfo.Card_auth_code))
                        {
                            printSignature();
                        }
                        
                    }
                    
                }
                 
                paperCut();
            }
            catch (Exception ex)
            {
                if (ex is PosControlException) throw;
                MessageBox.Show(ex.Message, "Error : printReceiptSaleStore", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Store copy of a voided sale, titled VOID SALE in bold double width above the header.
        /// Unlike the sale store copy it prints the footer, and its signature line needs only the
        /// card's last digits.
        /// </summary>
        private void printVoidSaleStore(ObservableCollection<OrderDetail> Orders, Order orderInfo)
        {
            try
            {
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|bC\u001B|cA\u001B|2CVOID SALE\n");               
                printHeader(Orders, orderInfo);                
                printVoidBody(Orders, orderInfo);
                printDetailByPayMethod(Orders, orderInfo);
                printCreditCardInfo(Orders, orderInfo);

                if (Global.AvailOposSwipeCard && Global.bPC_Use)
                {
                    if (orderInfo.Payment_method_creditcard + orderInfo.Order_tip != 0)
                    {
                        if (!string.IsNullOrEmpty(orderInfo.Card_last_code))
                        {
                            printSignature();
                        }
                        
                    }
                }

                printFoot();
                paperCut();

            }
            catch (Exception ex)
            {
                if (ex is PosControlException) throw;
                MessageBox.Show(ex.Message, "Error : printVoidSaleStore", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Customer copy of a voided sale. It has the same title and sections as the store copy but
        /// no signature line.
        /// </summary>
        private void printVoidSaleCustomer(ObservableCollection<OrderDetail> Orders, Order orderInfo)
        {
            try
            {
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|bC\u001B|cA\u001B|2CVOID SALE\n");               
                printHeader(Orders, orderInfo);                
                printVoidBody(Orders, orderInfo);
                printDetailByPayMethod(Orders, orderInfo);
                if (Global.bPC_Use)
                {
                    if (orderInfo.Payment_method_creditcard + orderInfo.Order_tip != 0)
                    {
                        printCreditCardInfo(Orders, orderInfo);
                    }
                }

                printFoot();
                paperCut();

            }
            catch (Exception ex)
            {
                if (ex is PosControlException) throw;
                MessageBox.Show(ex.Message, "Error : printVoidSaleCustomer", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Void section. It prints the void order's own id as VOID # and the original order from
        /// Ref_id as Order #, each only when non-zero. The designer is looked up by id in
        /// pos.employeeList, not read from the order. Tendered amount and change print only when
        /// positive.
        /// </summary>
        private void printVoidBody(ObservableCollection<OrderDetail> Orders, Order orderInfo)
        {
            try
            {
                double subtotal = orderInfo.Order_subtotal, taxes = orderInfo.Order_tax, total = orderInfo.Payment_total_amount;
                double paymentCustomer = orderInfo.Tendered, change = orderInfo.Change, discount = orderInfo.Discount_amount;
                double tipCC = orderInfo.Order_tip;
                string line = "";
                string printTime = string.Format("{0:MMM dd,yyyy hh:mm tt}", orderInfo.DateTime_payment);

                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|10uF");
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|10uF");
                if (orderInfo.Order_id != 0)
                {
                    receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|rAVOID # : " + orderInfo.Order_id.ToString() + "\n");
                }
                if (orderInfo.Ref_id != 0)
                {
                    receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|rAOrder # : " + orderInfo.Ref_id.ToString() + "\n");
                }
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|20uF");
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|cA" + printTime + "\n");
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|20uF");
                // Int32.ToString is never empty, so the designer is always looked up. An id with
                // no matching employee prints no designer line.
                if (!String.IsNullOrEmpty(orderInfo.Employee_id.ToString()))
                {
                    Employee emp = pos.employeeList.Find(y => y.Employee_id == orderInfo.Employee_id);
                    if (emp != null)
                        receiptPrinter.PrintNormal(PrinterStation.Receipt, "Designer : " + emp.Employee_name + "\n");
                }
                if (!String.IsNullOrEmpty(orderInfo.Control_employee_name))
                {
                    receiptPrinter.PrintNormal(PrinterStation.Receipt, "Staff : " + orderInfo.Control_employee_name + "\n");
                }

                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|20uF");
                foreach (OrderDetail itemLine in Orders)
                {
                    line = MakePrintString(receiptPrinter.RecLineChars, itemLine.Item_description, string.Format("{0:$#,##0.00}", itemLine.Item_price));
                    receiptPrinter.PrintNormal(PrinterStation.Receipt, line + "\n");

                    if (itemLine.Item_type == "Giftcard")
                    {
                        // Reads the card number through the item's GiftCard object, which must be
                        // set for every Giftcard item. Otherwise the exception that follows is
                        // reported and the rest of the section is skipped.
                        line = MakePrintString(receiptPrinter.RecLineChars, "  => Card # : " + itemLine.GiftCard.GiftCard_id, string.Empty);
                        receiptPrinter.PrintNormal(PrinterStation.Receipt, line + "\n");
                    }

                }

                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|10uF");

                if (discount > 0)
                {
                    line = MakePrintString(receiptPrinter.RecLineChars, "D/C", string.Format("{0:$#,##0.00}", discount * -1));
                    receiptPrinter.PrintNormal(PrinterStation.Receipt, line + "\n");
                    receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|10uF");
                }


                line = MakePrintString(receiptPrinter.RecLineChars, "Tax ", string.Format("{0:$#,##0.00}", taxes));
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|uC" + line + "\n");

                // Laid out for half the columns because the total is double width, as in
                // printSalesBody.
                line = MakePrintString(receiptPrinter.RecLineChars / 2, "Total", string.Format("{0:$#,##0.00}", total));
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|bC\u001B|2C" + line + "\n");

                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|20uF");

                if (paymentCustomer > 0)
                {
                    line = MakePrintString(receiptPrinter.RecLineChars, "Customer's payment", string.Format("{0:$#,##0.00}", paymentCustomer));
                    receiptPrinter.PrintNormal(PrinterStation.Receipt, line + "\n");
                }
                if (change > 0)
                {
                    line = MakePrintString(receiptPrinter.RecLineChars, "Change", string.Format("{0:$#,##0.00}", change));
                    receiptPrinter.PrintNormal(PrinterStation.Receipt, line + "\n");
                }
                if (tipCC > 0)
                {
                    line = MakePrintString(receiptPrinter.RecLineChars, "Tip (By Credit Card)", string.Format("{0:$#,##0.00}", tipCC));
                    receiptPrinter.PrintNormal(PrinterStation.Receipt, line + "\n");
                }

                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|20uF");
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|20uF");
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|20uF");
            }
            catch (Exception ex)
            {
                if (ex is PosControlException) throw;
                MessageBox.Show(ex.Message, "Error : printVoidBody", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Gift card void receipt, used for both the customer and the store action: header, gift
        /// card body, card details, footer and cut. It has no title line and no signature.
        /// </summary>
        private void printVoidGiftCardReceiptAllParts(ObservableCollection<OrderDetail> Orders, Order orderInfo)
        {
            try
            {
                printHeader(Orders, orderInfo);
                printVoidGiftCardBody(Orders, orderInfo);
                printCreditCardInfo(Orders, orderInfo);
                printFoot();
                paperCut();               
            }
            catch (Exception ex)
            {
                if (ex is PosControlException) throw;
                MessageBox.Show(ex.Message, "Error : printVoidGiftCardReceiptAllParts", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Prints the order number, time and each item with its price, gift card items with their
        /// card number, then the staff name. No tax, total or payments appear in this section.
        /// </summary>
        private void printVoidGiftCardBody(ObservableCollection<OrderDetail> Orders, Order orderInfo)
        {
            try
            {
                double subtotal = orderInfo.Order_subtotal, taxes = orderInfo.Order_tax, total = orderInfo.Payment_total_amount;
                double paymentCustomer = orderInfo.Tendered, change = orderInfo.Change, discount = orderInfo.Discount_amount;
                string line = "";
                string control_emp = string.Empty;
                string printTime = string.Format("{0:MMM dd,yyyy hh:mm tt}", orderInfo.DateTime_payment);

                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|10uF");
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|10uF");
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|rAOrder # : " + orderInfo.Order_id.ToString() + "\n");
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|20uF");
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|cA" + printTime + "\n");
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|20uF");
                foreach (OrderDetail itemLine in Orders)
                {
                    line = MakePrintString(receiptPrinter.RecLineChars, itemLine.Item_description, string.Format("{0:$#,##0.00}", itemLine.Item_price));
                    receiptPrinter.PrintNormal(PrinterStation.Receipt, line + "\n");

                    // Card numbers here use the ==> prefix and come from the item's GiftCard
                    // object.
                    if (itemLine.Item_type == "Giftcard")
                    {
                        line = MakePrintString(receiptPrinter.RecLineChars, "  ==> Card # : " + itemLine.GiftCard.GiftCard_id, string.Empty);
                        receiptPrinter.PrintNormal(PrinterStation.Receipt, line + "\n");
                        // The staff name comes from the gift card item lines. With several such
                        // lines, the last one read is printed.
                        control_emp = itemLine.Control_employee_name;
                    }
                }
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|20uF");
                if (!string.IsNullOrEmpty(control_emp))
                {
                    receiptPrinter.PrintNormal(PrinterStation.Receipt, "Staff : " + control_emp + "\n");
                }

                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|10uF");

                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|20uF");
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|20uF");
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|20uF");
            }
            catch (Exception ex)
            {
                if (ex is PosControlException) throw;
                MessageBox.Show(ex.Message, "Error : printVoidGiftCardBody", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Customer copy of a refund, titled REFUND: header, refund amount section, card details,
        /// footer and cut.
        /// </summary>
        private void printRefundCustomer(ObservableCollection<OrderDetail> Orders, Order orderInfo)
        {
            try
            {
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|bC\u001B|cA\u001B|2CREFUND\n");               
                printHeader(Orders, orderInfo);                
                printRefundBody(Orders, orderInfo);
                printCreditCardInfo(Orders, orderInfo);
               
                printFoot();
                paperCut();
            }
            catch (Exception ex)
            {
                if (ex is PosControlException) throw;
                MessageBox.Show(ex.Message, "Error : printRefundCustomer", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Store copy of a refund. It has no footer and adds a signature line when card details are
        /// in use and the last digits are known. Two extra 10-unit feeds come before the cut.
        /// </summary>
        private void printRefundStore(ObservableCollection<OrderDetail> Orders, Order orderInfo)
        {
            try
            {
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|bC\u001B|cA\u001B|2CREFUND\n");
                printHeader(Orders, orderInfo);
                printRefundBody(Orders, orderInfo);
                printCreditCardInfo(Orders, orderInfo);
                if (Global.AvailOposSwipeCard && Global.bPC_Use)
                {
                    if (orderInfo.Payment_method_creditcard + orderInfo.Order_tip != 0)
                    {

                        if (!string.IsNullOrEmpty(orderInfo.Card_last_code))
                        {
                            printSignature();
                        }

                    }
                }
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|10uF");
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|10uF");
                
                paperCut();

            }
            catch (Exception ex)
            {
                if (ex is PosControlException) throw;
                MessageBox.Show(ex.Message, "Error : printRefundStore", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Refund section: the order's own id as VOID #, the original order from Ref_id as Order #,
        /// the payment time, and the refund amount in bold double width. The amount is negated, so
        /// a Payment_total_amount of 30 prints -$30.00 and a value that is already negative prints
        /// as positive.
        /// </summary>
        private void printRefundBody(ObservableCollection<OrderDetail> Orders, Order orderInfo)
        {
            try
            {

                double amount = orderInfo.Payment_total_amount * -1;

                string line = "";

                string printTime = string.Format("{0:MMM dd,yyyy hh:mm tt}", orderInfo.DateTime_payment);

                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|10uF");
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|10uF");
                if (orderInfo.Order_id != 0)
                {
                    receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|rAVOID # : " + orderInfo.Order_id.ToString() + "\n");
                }
                if (orderInfo.Ref_id != 0)
                {
                    receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|rAOrder # : " + orderInfo.Ref_id.ToString() + "\n");
                }
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|20uF");
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|cA" + printTime + "\n");
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|20uF");
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|20uF");
                // Half the columns again because of double width. With 42 columns, 21 - (13 + 7) =
                // 1 space separates Refund Amount from -$30.00.
                line = MakePrintString(receiptPrinter.RecLineChars/2, "Refund Amount", string.Format("{0:$#,##0.00}", amount));
                receiptPrinter.PrintNormal(PrinterStation.Receipt,  "\u001B|bC\u001B|2C" +  line + "\n");


                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|20uF");
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|20uF");
            }
            catch (Exception ex)
            {
                if (ex is PosControlException) throw;
                MessageBox.Show(ex.Message, "Error : printRefundBody", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Customer copy of a voided refund, titled VOID REFUND. It reuses the refund section, so
        /// the amount prints negated as for a refund.
        /// </summary>
        private void printVoidRefundCustomer(ObservableCollection<OrderDetail> Orders, Order orderInfo)
        {
            try
            {
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|bC\u001B|cA\u001B|2CVOID REFUND\n");                
                printHeader(Orders, orderInfo);                
                printRefundBody(Orders, orderInfo);
                printCreditCardInfo(Orders, orderInfo);
                printFoot();
                paperCut();

            }
            catch (Exception ex)
            {
                if (ex is PosControlException) throw;
                MessageBox.Show(ex.Message, "Error : printVoidRefundCustomer", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Store copy of a voided refund. It has the same sections as the refund store copy under a
        /// VOID REFUND title.
        /// </summary>
        private void printVoidRefundStore(ObservableCollection<OrderDetail> Orders, Order orderInfo)
        {
            try
            {
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|bC\u001B|cA\u001B|2CVOID REFUND\n");                
                printHeader(Orders, orderInfo);                
                printRefundBody(Orders, orderInfo);
                printCreditCardInfo(Orders, orderInfo);
                if (Global.AvailOposSwipeCard && Global.bPC_Use)
                {
                    if (orderInfo.Payment_method_creditcard + orderInfo.Order_tip != 0)
                    {

                        if (!string.IsNullOrEmpty(orderInfo.Card_last_code))
                        {
                            printSignature();
                        }

                    }
                }
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|10uF");
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|10uF");
                paperCut();

            }
            catch (Exception ex)
            {
                if (ex is PosControlException) throw;
                MessageBox.Show(ex.Message, "Error : printVoidRefundStore", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Prints the same output as printRefundBody. Its catch reports every exception,
        /// PosControlException included, and does not pass printer failures upward.
        /// </summary>
        private void printVoidRefundBody(ObservableCollection<OrderDetail> Orders, Order orderInfo)
        {
            try
            {

                double amount = orderInfo.Payment_total_amount * -1;

                string line = "";

                string printTime = string.Format("{0:MMM dd,yyyy hh:mm tt}", orderInfo.DateTime_payment);

                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|10uF");
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|10uF");
                if (orderInfo.Order_id != 0)
                {
                    receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|rAVOID # : " + orderInfo.Order_id.ToString() + "\n");
                }
                if (orderInfo.Ref_id != 0)
                {
                    receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|rAOrder # : " + orderInfo.Ref_id.ToString() + "\n");
                }
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|20uF");
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|cA" + printTime + "\n");
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|20uF");
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|20uF");
                line = MakePrintString(receiptPrinter.RecLineChars / 2, "Refund Amount", string.Format("{0:$#,##0.00}", amount));
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|bC\u001B|2C" + line + "\n");


                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|20uF");
                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|20uF");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error : printVoidRefundBody", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

    #endregion

        

    #region Print DailySales
        /// <summary>
        /// One row of the daily report for each employee id. It holds item counts and amounts by
        /// item type, with tip, commission and discount summed from the item lines. Amount is kept
        /// equal to the three type amounts added together.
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
        /// Prints the daily report for orderList inside one print transaction. A header with store
        /// details and the date range comes first. Depending on whichPart, per-employee blocks, a
        /// summary, or both follow, and then a cut. whichPart is compared exactly to Employee,
        /// Summary and Both; any other value prints only the header and the cut. Unlike
        /// printReceipt, this method ends the transaction itself.
        /// </summary>
        public void printDailySalesReport(List<Order> orderList, DateTime fromtDate, DateTime toDate, string whichPart)
        {

            string strTimeShort = String.Format("{0:MMM dd,yyyy hh:mm tt}", DateTime.Now);
            
            

            int[] strOrderID = new int[2];
            

            try
            {
                if (receiptPrinter.CapRecPresent == true)
                {
                    // Loops only to retry after a printer failure. A complete report leaves
                    // through the break after the cut.
                    for (; ; )
                    {
                        // Begin a transaction  
                        try
                        {
                            receiptPrinter.TransactionPrint(PrinterStation.Receipt, PrinterTransactionControl.Transaction);
                        }
                        catch (PosControlException)
                        {
                            MessageBox.Show("Cannot use a POS Printer.", "Printer_SampleStep16", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                            // Returns without ending a transaction, since none was started.
                            return;
                        }


                        // Perform output processing   
                        try
                        {
                            #region Header

                            // All totals are declared inside the try, so a Yes retry starts them
                            // from zero and recalculates the whole report.
                            string line;
                            Double totalQty = 0;
                            Double totalSales = 0;
                            Double totalGross = 0;
                            Double totalTax = 0;
                            Double totalWithTip = 0;
                            Double totalTip = 0;
                            Double totalDisc = 0;
                            Double totalCommission = 0;
                            Double totalGiftCardSales = 0;
                            Double totalCash = 0;
                            Double totalCC = 0;
                            Double totalGiftCard = 0;
                            Double totalNetIncome = 0;
                            Double totalPoint = 0;


                            Company company = pos.company;
                            string companyName = company.Company_name;
                            string corporationName = company.Company_corporation_name;
                            string addr1, addr2;
                            if (company.Company_address2 != string.Empty)
                            {
                                addr1 = String.Format("{0} {1}\n", company.Company_address1, company.Company_address2);
                                addr2 = String.Format("{0}, {1} {2}\n", company.Company_city, company.Company_state, company.Company_zip);
                            }
                            else
                            {
                                addr1 = String.Format("{0}\n", company.Company_address1);
                                addr2 = String.Format("{0}, {1} {2}\n", company.Company_city, company.Company_state, company.Company_zip);
                            }
                            // A digits-only phone is formatted, any other non-empty phone is
                            // printed as stored, and an empty one is left out.
                            string phone = String.Empty;
                            ulong phoneDigits;
                            if (UInt64.TryParse(company.Company_phone, out phoneDigits))
                            {
                                phone = String.Format("TEL: {0:###-###-####}\n", phoneDigits);
                            }
                            else if (!String.IsNullOrEmpty(company.Company_phone))
                            {
                                phone = String.Format("TEL: {0}\n", company.Company_phone);
                            }
                            
                            // A rule of dashes, one line wide, goes above and below the title.
                            line = MakePrintLine(receiptPrinter.RecLineChars, "-");

                            receiptPrinter.PrintNormal(PrinterStation.Receipt, line + "\n");
                            receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|cA\u001B|2CDaily Report\n");

                            line = MakePrintLine(receiptPrinter.RecLineChars, "-");
                            receiptPrinter.PrintNormal(PrinterStation.Receipt, line + "\n");

                            receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|10uF");
                            receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|10uF");
                            receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|cA\u001B|2C" + companyName + "\n");
                            receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|10uF");
                            receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|10uF");
                            if (corporationName != null)
                            {
                                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|rA" + corporationName + "\n");
                            }
                            receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|10uF");
                            receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|10uF");
                            receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|N" + addr1);
                            receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|N" + addr2);
                            receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|N" + phone);
                            receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|20uF");

                            // ToShortDateString uses the current culture's short date pattern.
                            receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|cA" + fromtDate.ToShortDateString() + " - " + toDate.ToShortDateString() + "\n");
                            receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|20uF");

                            #endregion

                            #region Middle - Part by Part

                            #region INITIALIZE LIST

                            // The first pass creates one row for each distinct Employee_id across
                            // all item lines, named after the first line seen with that id. Every
                            // id is added here, so the lookup in the second pass always finds a
                            // row.
                            List<DailySaleReport> dsrList = new List<DailySaleReport>();

                            

                            foreach (Order order in orderList)
                            {
                                foreach (OrderDetail item in order.OrderDetail)
                                {
                                    DailySaleReport dsr = dsrList.Find(x => x.EmployeeID == item.Employee_id);
                                    if (dsr == null)
                                    {
                                        DailySaleReport newDsr = new DailySaleReport();
                                        newDsr.EmployeeID = item.Employee_id;
                                        newDsr.EmployeeName = item.Employee_name;
                                        dsrList.Add(newDsr);
                                    }
                                }
                            }

                            

                            #endregion


                            // The second pass adds the order-level totals and puts each item line
                            // into its employee's row.
                            foreach (Order order in orderList)
                            {
                                totalQty += order.Order_service_qty + order.Order_product_qty + order.Order_giftcard_qty;
                                totalSales += order.Order_subtotal;
                                totalTax += order.Order_tax;
                                totalTip += order.Order_tip;
                                totalCommission += order.Commission_amount_service + order.Commission_amount_product;
                                // Gift card sales and gift card payments both add
                                // Payment_method_giftcard, so the two printed figures are always
                                // equal.
                                totalGiftCardSales += order.Payment_method_giftcard;
                                totalDisc += order.Discount_amount;
                                // Cash counts net of change, so 100 tendered with 20 change adds
                                // 80.
                                totalCash += (order.Payment_method_cash - order.Change);
                                totalCC += order.Payment_method_creditcard;
                                totalGiftCard += order.Payment_method_giftcard;
                                totalPoint += order.Payment_method_savedpoint;
                                
                                foreach (OrderDetail item in order.OrderDetail)
                                {
                                    DailySaleReport dsr = dsrList.Find(x => x.EmployeeID == item.Employee_id);
                                    // Only the three known item types add to counts and amounts. A
                                    // line of any other type still adds its tip, commission and
                                    // discount.
                                    switch (item.Item_type) {
                                        case "Service":
                                            dsr.ServiceQty += item.Item_qty;
                                            dsr.ServiceAmount += item.Item_price;
                                            break;
                                        case "Product":
                                            dsr.ProductQty += item.Item_qty;
                                            dsr.ProductAmount += item.Item_price;
                                            break;
                                        case "Giftcard":
                                            dsr.GiftCardQty += item.Item_qty;
                                            dsr.GiftCardAmount += item.Item_price;
                                            break;
                                    }

                                    // Recomputed after every item, so it always equals the sum of
                                    // the three type amounts.
                                    dsr.Amount = dsr.ServiceAmount + dsr.ProductAmount + dsr.GiftCardAmount;
                                    dsr.Tip += item.Card_tip;
                                    dsr.Commission += item.Commission_amount;
                                    dsr.Discount += item.Discount;
                                }
                            }

                            // Each employee gets a bold double-width name and an Items/Qty/Amount
                            // table with the quantity ending at column 30. Amount, tip, commission
                            // and discount lines follow.
                            if (whichPart == "Employee" || whichPart == "Both")
                            {

                                foreach (DailySaleReport dsr in dsrList)
                                {
                                    receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|bC\u001B|2C" + dsr.EmployeeName + "\n");
                                    // The heading row uses the same column layout as the rows
                                    // below, so Qty ends at column 30 and Amount at the right
                                    // edge.
                                    line = MakePrintThreeString(receiptPrinter.RecLineChars, 30, "Items", "Qty", "Amount");
                                    receiptPrinter.PrintNormal(PrinterStation.Receipt, line + "\n");
                                    line = MakePrintLine(receiptPrinter.RecLineChars, "-");
                                    receiptPrinter.PrintNormal(PrinterStation.Receipt, line + "\n");
                                    line = MakePrintThreeString(receiptPrinter.RecLineChars, 30, "Service", String.Format("{0}", dsr.ServiceQty), String.Format("{0:$#,##0.00}", dsr.ServiceAmount));
                                    receiptPrinter.PrintNormal(PrinterStation.Receipt, line + "\n");
                                    line = MakePrintThreeString(receiptPrinter.RecLineChars, 30, "Product", String.Format("{0}", dsr.ProductQty), String.Format("{0:$#,##0.00}", dsr.ProductAmount));
                                    receiptPrinter.PrintNormal(PrinterStation.Receipt, line + "\n");
                                    line = MakePrintThreeString(receiptPrinter.RecLineChars, 30, "GiftCard", String.Format("{0}", dsr.GiftCardQty), String.Format("{0:$#,##0.00}", dsr.GiftCardAmount));
                                    receiptPrinter.PrintNormal(PrinterStation.Receipt, line + "\n");
                                    
                                    line = MakePrintString(receiptPrinter.RecLineChars, "Amount", String.Format("{0:$#,##0.00}", dsr.Amount));
                                    receiptPrinter.PrintNormal(PrinterStation.Receipt, line + "\n");
                                    line = MakePrintString(receiptPrinter.RecLineChars, "Tip", String.Format("{0:$#,##0.00}", dsr.Tip));
                                    receiptPrinter.PrintNormal(PrinterStation.Receipt, line + "\n");
                                    line = MakePrintString(receiptPrinter.RecLineChars, "Commission", String.Format("{0:$#,##0.00}", dsr.Commission));
                                    receiptPrinter.PrintNormal(PrinterStation.Receipt, line + "\n");
                                    line = MakePrintString(receiptPrinter.RecLineChars, "Discount", String.Format("{0:$#,##0.00}", dsr.Discount));
                                    receiptPrinter.PrintNormal(PrinterStation.Receipt, line + "\n");
                                    receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|20uF");
                                    receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|20uF");

                                }
                                // A line of spaces printed underlined gives a full-width rule
                                // after the last employee block.
                                line = MakePrintString(receiptPrinter.RecLineChars, " ", " ");
                                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|uC" + line + "\n");
                                receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|20uF");
                            }
                            
                            #endregion

                            #region Calculations & Print End Part

                            if (whichPart == "Summary" || whichPart == "Both") { 

                            // Gross is sales plus tax, and the final total adds the tips to it.
                            totalGross = totalSales + totalTax;
                            totalWithTip = totalGross + totalTip;
                            // Net income takes commission, discount, gift card payments and point
                            // payments off sales. For example, 500 - 100 - 20 - 50 - 10 = 320.
                            totalNetIncome = totalSales - totalCommission - totalDisc - totalGiftCardSales - totalPoint;


                            receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|cA\u001B|2CTotal Summary\n");
                            receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|20uF");

                            // totalQty is a Double formatted with {0}, so whole counts print
                            // without decimals, for example 12.
                            line = MakePrintString(receiptPrinter.RecLineChars, "Qty", String.Format("{0}", totalQty));
                            receiptPrinter.PrintNormal(PrinterStation.Receipt, line + "\n");
                            line = MakePrintString(receiptPrinter.RecLineChars, "Sales", String.Format("{0:$#,##0.00}", totalSales));
                            receiptPrinter.PrintNormal(PrinterStation.Receipt, line + "\n");
                            line = MakePrintString(receiptPrinter.RecLineChars, "Tax", String.Format("{0:$#,##0.00}", totalTax));
                            receiptPrinter.PrintNormal(PrinterStation.Receipt, line + "\n");
                            line = MakePrintString(receiptPrinter.RecLineChars, "Gross Sales", String.Format("{0:$#,##0.00}", totalGross));
                            receiptPrinter.PrintNormal(PrinterStation.Receipt, line + "\n");
                            line = MakePrintString(receiptPrinter.RecLineChars, "Tip", String.Format("{0:$#,##0.00}", totalTip));
                            receiptPrinter.PrintNormal(PrinterStation.Receipt, line + "\n");
                            line = MakePrintString(receiptPrinter.RecLineChars, "Total", String.Format("{0:$#,##0.00}", totalWithTip));
                            receiptPrinter.PrintNormal(PrinterStation.Receipt, line + "\n");

                            receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|20uF");
                            receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|20uF");


                            line = MakePrintString(receiptPrinter.RecLineChars, "Commission", String.Format("{0:$#,##0.00}", totalCommission));
                            receiptPrinter.PrintNormal(PrinterStation.Receipt, line + "\n");
                            line = MakePrintString(receiptPrinter.RecLineChars, "Sales By GiftCard", String.Format("{0:$#,##0.00}", totalGiftCardSales));
                            receiptPrinter.PrintNormal(PrinterStation.Receipt, line + "\n");
                            line = MakePrintString(receiptPrinter.RecLineChars, "Discount", String.Format("{0:$#,##0.00}", totalDisc));
                            receiptPrinter.PrintNormal(PrinterStation.Receipt, line + "\n");
                            line = MakePrintString(receiptPrinter.RecLineChars, "Net Income", String.Format("{0:$#,##0.00}", totalNetIncome));
                            receiptPrinter.PrintNormal(PrinterStation.Receipt, line + "\n");

                            receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|20uF");
                            receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|20uF");
                            // All four payment lines print even at zero, while the receipt
                            // breakdown skips zero amounts.
                            line = MakePrintStringPaidMethod(receiptPrinter.RecLineChars, "* Cash", String.Format("${0:#,##0.00}", totalCash));
                            receiptPrinter.PrintNormal(PrinterStation.Receipt, line + "\n");
                            line = MakePrintStringPaidMethod(receiptPrinter.RecLineChars, "* Credit Card", String.Format("${0:#,##0.00}", totalCC));
                            receiptPrinter.PrintNormal(PrinterStation.Receipt, line + "\n");
                            line = MakePrintStringPaidMethod(receiptPrinter.RecLineChars, "* Gift Card", String.Format("${0:#,##0.00}", totalGiftCard));
                            receiptPrinter.PrintNormal(PrinterStation.Receipt, line + "\n");
                            line = MakePrintStringPaidMethod(receiptPrinter.RecLineChars, "* Point", String.Format("{0:#,##0.00}", totalPoint));
                            receiptPrinter.PrintNormal(PrinterStation.Receipt, line + "\n");

                            receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|20uF");
                            }

                            #endregion

                            receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|20uF");
                            receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|20uF");

                            // Feeds the device's lines-to-cutter count and cuts when supported, as
                            // paperCut does. Here the transaction is ended after the loop below.
                            receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B|" + receiptPrinter.RecLinesToPaperCut + "lF");
                            if (receiptPrinter.CapRecPaperCut)
                            {
                                receiptPrinter.CutPaper(100);
                            }
                            break;
                        }
                        catch (PosControlException)
                        {
                            // This box is shown with MessageBox directly, not through the
                            // dispatcher as in printReceipt, so it opens on whichever thread calls
                            // this method.
                            MessageBoxResult ans = MessageBox.Show("Failed to output to printer.\n\nRetry?", "Error : Receipt Printer", MessageBoxButton.YesNoCancel, MessageBoxImage.Hand);
                            if (ans == MessageBoxResult.Yes)
                            {
                                try
                                {
                                    receiptPrinter.ClearOutput();
                                }
                                catch (PosControlException)
                                {
                                }
                                // Choosing Yes clears the output and goes round the loop again,
                                // which starts a new transaction and prints the whole report again.
                                continue;
                            }
                            if (ans == MessageBoxResult.No)
                            {
                                // No leaves the loop without clearing output, so whatever was
                                // buffered is sent when the transaction is ended below.
                                break;
                            }
                            // Choosing Cancel clears the output and leaves the loop, so the
                            // transaction is ended below without a reprint.
                            if (ans == MessageBoxResult.Cancel)
                            {
                                try
                                {
                                    receiptPrinter.ClearOutput();
                                }
                                catch (PosControlException)
                                {
                                }
                                break;
                            }
                        }
                    }


                    // Waits, polling every 100 ms without a time limit, for the device to go idle
                    // before ending the transaction.
                    while (receiptPrinter.State != ControlState.Idle)
                    {
                        try
                        {
                            System.Threading.Thread.Sleep(100);
                        }
                        catch (Exception)
                        {
                        }
                    }
                    receiptPrinter.TransactionPrint(PrinterStation.Receipt, PrinterTransactionControl.Normal);
                }
                else
                {
                    MessageBox.Show("Cannot use a Receipt Stateion.", "Printer_SampleStep16", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }

            }
            catch (PosControlException)
            {
                // Reached if reading the state or ending the transaction fails. The buffered
                // output is discarded.
                receiptPrinter.ClearOutput();
            }
        }
        #endregion
    }
}
