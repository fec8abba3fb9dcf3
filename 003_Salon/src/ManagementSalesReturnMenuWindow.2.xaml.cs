/*
 * Runs the refund and void-refund screens of the point of sale. A card refund is swiped, sent to
 * the PCCharge gateway as PC_REFUND and saved as a negative order. A void refund lets the user
 * pick a stored refund order by date and sends its troutd code as PC_VOID. Both flows start a
 * second STA thread that shows ProcessbarWindow while the gateway call blocks the UI thread, and
 * abort that thread once a result comes back. When the result lets the flow go on, the order is
 * written to the database and printRecipt passes the order and action through fields to
 * BackgroundWorkers that print the store and customer copies and open the cash drawer, so
 * Window_Loaded must have created those workers first.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Salon.Media;
using Salon.Promotion;
using Microsoft.Win32;
using SalonDB;

namespace Salon
{
    /// <summary>
    /// ManagementSalesReturnMenuWindow.xaml
    /// </summary>
    public partial class ManagementSalesReturnMenuWindow : Window
    {
        /// <summary>
        /// Point of sale object set by the opener; handed to the child dialogs and used by the OPOS
        /// printer and cash drawer paths.
        /// </summary>
        public Pos pos;
        /// <summary>
        /// Created in Window_Loaded only when a Windows or OPOS receipt printer is available;
        /// otherwise it stays null.
        /// </summary>
        private System.ComponentModel.BackgroundWorker _bgWorkerReceiptPrinter;
        /// <summary>
        /// Created in Window_Loaded only when a Windows or OPOS cash drawer is available; otherwise
        /// it stays null.
        /// </summary>
        private System.ComponentModel.BackgroundWorker _bgWorkerCashDrawer;
        /// <summary>
        /// Set by printRecipt just before the print worker starts and read by
        /// ExcuteBgWorkReceiptPrint on the worker thread.
        /// </summary>
        private Order printOrder;
        /// <summary>
        /// Chooses refund or void-refund receipts in ExcuteBgWorkReceiptPrint; set together with
        /// printOrder.
        /// </summary>
        private PCCharge.TRANSACTION gReceiptAction;

        public ManagementSalesReturnMenuWindow()
        {
            InitializeComponent();

            Util.FullScreen(this);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The refund buttons show only when a swipe reader or PCCharge is in use; Hidden still
            // keeps the grid's layout space.
            if (Global.AvailOposSwipeCard || Global.bPC_Use) { grdRefund.Visibility = Visibility.Visible; }
            else { grdRefund.Visibility = Visibility.Hidden; }

            // Both branches wire the same handler, which itself checks the Windows flag first, so
            // the Windows drawer wins when both are set.
            if (Global.AvailWinCashDrawer)
            {
                _bgWorkerCashDrawer = new System.ComponentModel.BackgroundWorker();
                _bgWorkerCashDrawer.DoWork += ExcuteBgWorkCashDrawer;
            }
            else if (Global.AvailOposCashDrawer)
            {
                _bgWorkerCashDrawer = new System.ComponentModel.BackgroundWorker();
                _bgWorkerCashDrawer.DoWork += ExcuteBgWorkCashDrawer;
            }

            // As with the drawer, both printer kinds share one handler that picks the Windows or
            // OPOS path at run time.
            if (Global.AvailWinReceiptPrinter)
            {
                _bgWorkerReceiptPrinter = new System.ComponentModel.BackgroundWorker();
                _bgWorkerReceiptPrinter.DoWork += ExcuteBgWorkReceiptPrint;
                _bgWorkerReceiptPrinter.RunWorkerCompleted += BgWorkReceiptPrintCompleted;
            }
            else if (Global.AvailOposReceiptPrinter)
            {
                _bgWorkerReceiptPrinter = new System.ComponentModel.BackgroundWorker();
                _bgWorkerReceiptPrinter.DoWork += ExcuteBgWorkReceiptPrint;
                _bgWorkerReceiptPrinter.RunWorkerCompleted += BgWorkReceiptPrintCompleted;
            }
        }
        
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnVoid_Click(object sender, RoutedEventArgs e)
        {
            // The void menu opens modally with PC_VOID_SALE, so this handler returns only after
            // that window closes.
            ManagementSalesVoidMenuWindow MSV = new ManagementSalesVoidMenuWindow();
            MSV.pos = this.pos;
            MSV.Owner = this;
            MSV.pcTrans = PCCharge.TRANSACTION.PC_VOID_SALE;
            MSV.ShowDialog();
        }

        private void btnRefund_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                #region Refund

                // The swipe dialog is shown with an empty amount, since the refund amount is asked
                // for afterwards.
                PopupSwipeCardWindow pswp = new PopupSwipeCardWindow();
                pswp.pos = this.pos;
                pswp.title = "SWIPE CREDIT CARD";
                pswp.isCreditCard = true;
                pswp.message = "Swipe a credit card.";
                pswp.amount = string.Empty;
                pswp.ShowDialog();

                // No card object or an empty account number means the swipe was cancelled or
                // failed, and nothing is sent to the gateway.
                if (pswp.newCard == null || String.IsNullOrEmpty(pswp.newCard.CardAccountNumber))
                    return;

                SalonDB.Card userCard = pswp.newCard;

                // The refund dialog is prefilled with the swiped card's number, expiry date and
                // holder so the user only enters the amount.
                PopupGetRefundWindow pgrw = new PopupGetRefundWindow();
                pgrw.pos = this.pos;
                pgrw.txtBoxCardID.Text = userCard.CardAccountNumber;
                pgrw.txtBoxCardExpDate.Text = userCard.CardExpDate;
                pgrw.txtBoxCardHolder.Text = userCard.CardHolderName;
                pgrw.ShowDialog();

                double cardRefundAmount = pgrw.cardRefundAmount;
                // An amount of zero or less ends the flow before any gateway call is made.
                if (cardRefundAmount <= 0)
                    return;

                // WPF windows need an STA thread with their own message loop; this one keeps the
                // progress animation alive while StartPCCharge blocks the UI thread, and
                // IsBackground stops it from holding the process open.
                Thread t = new Thread(treadProcessing);
                t.Name = "Popup Card Processing Window";
                t.Priority = ThreadPriority.Highest;
                t.IsBackground = true;
                t.SetApartmentState(ApartmentState.STA);
                t.Start();

                PCCharge pcCharge = new PCCharge();
                pcCharge.cardNumber = userCard.CardAccountNumber;
                pcCharge.cardExpDate = userCard.CardExpDate;
                pcCharge.TrackData = userCard.Track2Data;
                pcCharge.member = userCard.CardHolderName;
                // Formats the amount with two decimals and a dot separator whatever the local
                // culture, e.g. 5 becomes "5.00" and 1234.5 becomes "1234.50".
                pcCharge.cardAmount = String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:##0.00}", cardRefundAmount);

                PCCharge.PCResult result = pcCharge.StartPCCharge(PCCharge.TRANSACTION.PC_REFUND);

                // OK, HOMEPAGE, ALREADY_VOIDED and REQUIRE_SIGNATURE fall through to saving the
                // order; each other result ends the flow after a message.
                if (result == PCCharge.PCResult.PC_OK)
                {
                    t.Abort();

                    this.Activate();
                }
                else if (result == PCCharge.PCResult.PC_HOMEPAGE)
                {
                    t.Abort();

                    this.Activate();
                }
                else if (result == PCCharge.PCResult.PC_ALREADY_VOIDED)
                {
                    t.Abort();

                    this.Activate();

                    // After this message the flow still goes on and saves the refund order.
                    MyMessageBox.Show("Voided!", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.None);
                }
                else if (result == PCCharge.PCResult.PC_REQUIRE_SIGNATURE)
                {
                    t.Abort();

                    this.Activate();
                }
                else if (result == PCCharge.PCResult.PC_RESPONSE_NOT_CAPTURED)
                {
                    t.Abort();

                    this.Activate();

                    MyMessageBox.Show("Card Error. Please check if the credit card number is correct.", "PCCharge Server : NOT_CAPTURED", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                else if (result == PCCharge.PCResult.PC_RESPONSE_NOT_APPROVED)
                {
                    t.Abort();

                    this.Activate();

                    MyMessageBox.Show("Declined.", "PCCharge Server : NOT_APPROVED", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                else if (result == PCCharge.PCResult.PC_RESPONSE_CANCELED)
                {
                    t.Abort();

                    this.Activate();

                    MyMessageBox.Show("CANCELED Complete!", "PCCharge Server : CANCELED", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                else if (result == PCCharge.PCResult.PC_RESPONSE_SALE_NOT_FOUND)
                {
                    t.Abort();

                    this.Activate();

                    MyMessageBox.Show("Sale was not found. It may have settled already.", "PCCharge Server : SALE_NOT_FOUND", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                else if (result == PCCharge.PCResult.PC_RESPONSE_CREDIT_NOT_FOUND)
                {
                    t.Abort();

                    this.Activate();

                    MyMessageBox.Show("Credit was not found. It may have settled already.", "PCCharge Server : CREDIT_NOT_FOUND", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                else if (result == PCCharge.PCResult.PC_RUN_APP_FIRST)
                {
                    t.Abort();

                    this.Activate();

                    MyMessageBox.Show("PcCharge must be running to swipe a card.", "PCCharge Server", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                else if (result == PCCharge.PCResult.PC_INVALID_CARD)
                {
                    t.Abort();

                    this.Activate();

                    MyMessageBox.Show("Invalid Card. Process cannot be completed.", "PCCharge Server", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                else
                {
                    // Any result not listed above lands here; a null authCode is shown as the
                    // gateway not running, otherwise the authCode text itself is shown as the
                    // message.
                    t.Abort();

                    this.Activate();

                    if (pcCharge.authCode == null)
                    {
                        MyMessageBox.Show("Payment Gateway is not running.", "PCCharge Server", MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                    else
                    {
                        MyMessageBox.Show(pcCharge.authCode, "PCCharge Server", MessageBoxButton.OK, MessageBoxImage.Hand);
                    }

                    return;
                }

                // The issuer comes from the gateway reply and is copied into Card_type below.
                userCard.CardIssuer = pcCharge.issuer;

                // Save Order
                Order newOrder = new Order();
                // Refunds are stored as negative sales, e.g. a refund of 25 puts -25 into the
                // subtotal, total, payment total and credit card amount.
                newOrder.Order_subtotal = cardRefundAmount * (-1);
                newOrder.Order_total = cardRefundAmount * (-1);
                newOrder.Payment_total_amount = cardRefundAmount * (-1);
                newOrder.Payment_method_creditcard = cardRefundAmount * (-1);
                newOrder.DateTime_payment = DateTime.Now;
                // Only the truncated account number is kept on the order.
                newOrder.Card_last_code = userCard.CardAccountNumberTruncation;
                newOrder.Card_holder = userCard.CardHolderName;
                newOrder.Card_exp_date = userCard.CardExpDate;
                newOrder.Card_type = userCard.CardIssuer;
                newOrder.Card_status = "REFUND";
                newOrder.Card_troutd = pcCharge.troutDCode;
                newOrder.Card_auth_code = pcCharge.authCode;

                // Placeholder names mark the row as a refund, since no employee or customer is
                // tied to it.
                newOrder.Employee_name = "(REFUND)";

                newOrder.Customer_name = "(REFUND)";

                // By this point the gateway call has already completed; a failed insert just ends
                // the handler here with the window left open.
                if (newOrder.addOrderToDB() == false)
                    return;

                // printRecipt only starts the background workers, so the success message below can
                // appear while printing is still running.
                if (MyMessageBox.Show("Do you want to print a receipt?", MyMessageBox.STR_QUESTION, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    printRecipt(newOrder, PCCharge.TRANSACTION.PC_REFUND);
                }

                MyMessageBox.Show("Refund Successful!", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.None);

                this.Close();
                #endregion
            }
            catch (Exception ex)
            {
                MyMessageBox.Show("Error in btnOrderID_Click Function.\n\n" + ex.Message, MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnVoidRefund_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                #region Void Refund

                // Get Date
                PopupGetDateWindow pgdw = new PopupGetDateWindow();
                // The date dialog is modal; its dateFrom and dateTo stay at the default DateTime
                // when no range is chosen.
                pgdw.ShowDialog();

                // Either bound left at default cancels, so below both bounds are always set and
                // every condition holds, giving "SELECT * FROM orders WHERE
                // orders.datetime_payment >= 'from' AND orders.datetime_payment <= 'to' AND
                // card_status = 'REFUND' ".
                if (pgdw.dateFrom == new DateTime() || pgdw.dateTo == new DateTime())
                    return;

                // Get Refund Orders
                Order orderRef = new Order();
                List<Order> orderList = new List<Order>();

                string sqlCmd = string.Empty;
                sqlCmd += "SELECT * ";
                sqlCmd += "FROM orders ";
                sqlCmd += "WHERE ";

                if (pgdw.dateFrom != new DateTime())
                {
                    // The "s" format writes the sortable yyyy-MM-ddTHH:mm:ss form, independent of
                    // culture.
                    sqlCmd += "orders.datetime_payment >= '" + pgdw.dateFrom.ToString("s", System.Globalization.CultureInfo.InvariantCulture) + "' ";
                }
                if (pgdw.dateFrom != new DateTime() && pgdw.dateTo != new DateTime())
                {
                    sqlCmd += "AND ";
                }
                if (pgdw.dateFrom != new DateTime())
                {
                    sqlCmd += "orders.datetime_payment <= '" + pgdw.dateTo.ToString("s", System.Globalization.CultureInfo.InvariantCulture) + "' ";
                }
                if (pgdw.dateFrom != new DateTime() || pgdw.dateTo != new DateTime())
                {
                    sqlCmd += "AND ";
                }
                sqlCmd += "card_status = 'REFUND' ";

                // Fills orderList with the matching rows; the list may be empty, and the selection
                // window is shown either way.
                orderRef.QueryGetOrderInfo(orderList, sqlCmd);

                ManagementSalesVoidWindow selectOrderWindow = new ManagementSalesVoidWindow();
                selectOrderWindow.pos = this.pos;
                selectOrderWindow.orderList = orderList;
                selectOrderWindow.ShowDialog();

                // Closing the selection window without a choice leaves selectedOrder null and ends
                // the flow.
                if (selectOrderWindow.selectedOrder == null)
                    return;

                Order selectedOrder = selectOrderWindow.selectedOrder;

                Thread t = new Thread(treadProcessing);
                t.Name = "Popup Card Processing Window";
                t.Priority = ThreadPriority.Highest;
                t.IsBackground = true;
                t.SetApartmentState(ApartmentState.STA);
                t.Start();

                PCCharge pcCharge = new PCCharge();
                // Only the stored troutd code of the refund is sent to void it; no card data is
                // needed.
                pcCharge.troutDCode = selectedOrder.Card_troutd;

                PCCharge.PCResult result = pcCharge.StartPCCharge(PCCharge.TRANSACTION.PC_VOID);

                // As in the refund flow, OK, HOMEPAGE, ALREADY_VOIDED and REQUIRE_SIGNATURE go on
                // to save the void, and the other results return.
                if (result == PCCharge.PCResult.PC_OK)
                {
                    t.Abort();

                    this.Activate();
                }
                else if (result == PCCharge.PCResult.PC_HOMEPAGE)
                {
                    t.Abort();

                    this.Activate();
                }
                else if (result == PCCharge.PCResult.PC_ALREADY_VOIDED)
                {
                    t.Abort();

                    this.Activate();
                }
                else if (result == PCCharge.PCResult.PC_REQUIRE_SIGNATURE)
                {
                    t.Abort();

                    this.Activate();

                    // This message is shown and the flow still continues, so the user later sees
                    // "Void Successful!" as well.
                    MyMessageBox.Show("Refund Successful!", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.None);
                }
                else if (result == PCCharge.PCResult.PC_RESPONSE_NOT_CAPTURED)
                {
                    t.Abort();

                    this.Activate();

                    MyMessageBox.Show("Card Error. Please check if the credit card number is correct.", "PCCharge Server", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                else if (result == PCCharge.PCResult.PC_RESPONSE_NOT_APPROVED)
                {
                    t.Abort();

                    this.Activate();

                    MyMessageBox.Show("Declined.", "PCCharge Server", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                else if (result == PCCharge.PCResult.PC_RESPONSE_CANCELED)
                {
                    t.Abort();

                    this.Activate();

                    MyMessageBox.Show("CANCELED Complete!", "PCCharge Server", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                else if (result == PCCharge.PCResult.PC_RESPONSE_SALE_NOT_FOUND)
                {
                    t.Abort();

                    this.Activate();

                    MyMessageBox.Show("Sale was not found. It may have settled already.", "PCCharge Server", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                else if (result == PCCharge.PCResult.PC_RESPONSE_CREDIT_NOT_FOUND)
                {
                    t.Abort();

                    this.Activate();

                    MyMessageBox.Show("Credit was not found. It may have settled already.", "PCCharge Server", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                else if (result == PCCharge.PCResult.PC_RUN_APP_FIRST)
                {
                    t.Abort();

                    this.Activate();

                    MyMessageBox.Show("PC-Charge must be running to swipe a card.", "PCCharge Server", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                else if (result == PCCharge.PCResult.PC_INVALID_CARD)
                {
                    t.Abort();

                    this.Activate();

                    MyMessageBox.Show("Invalid Card. Process cannot be completed.", "PCCharge Server", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                else
                {
                    t.Abort();

                    this.Activate();

                    if (pcCharge.authCode == null)
                    {
                        MyMessageBox.Show("Payment Gateway is not running.", "PCCharge Server", MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                    else
                    {
                        MyMessageBox.Show(pcCharge.authCode, "PCCharge Server", MessageBoxButton.OK, MessageBoxImage.Hand);
                    }

                    return;
                }

                // The new row records the void and is built from the selected refund by
                // CloneAndCancel.
                Order newOrder = (Order)selectedOrder.CloneAndCancel();

                newOrder.DateTime_payment = DateTime.Now;
                newOrder.Card_status = "VOIDED REFUND";
                // The troutd code is cleared on the new row; the original refund keeps its own
                // code.
                newOrder.Card_troutd = string.Empty;
                newOrder.Card_auth_code = pcCharge.authCode;
                newOrder.Card_sequence = pcCharge.sequenceCode;
                // Ref_id links the void row back to the refund it cancels.
                newOrder.Ref_id = selectedOrder.Order_id;

                newOrder.Employee_name = "(REFUND)";

                newOrder.Customer_name = "(REFUND)";

                // The new row is inserted before the original is updated: if the insert fails
                // nothing is changed, and if the update fails the void row stays without the
                // original being marked.
                if (newOrder.addOrderToDB() == false)
                    return;

                // Once the status is no longer 'REFUND', the date query above no longer returns
                // this order, so it can't be voided twice.
                selectedOrder.Card_status = "VOID REFUND";

                if (selectedOrder.updateOrderToDB() == false)
                    return;

                // Unlike a refund, the void receipt is printed without asking the user.
                printRecipt(newOrder, PCCharge.TRANSACTION.PC_VOID);

                MyMessageBox.Show("Void Successful!", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.None);

                this.Close();
                #endregion
            }
            catch (Exception ex)
            {
                MyMessageBox.Show("Error in btnOrderID_Click Function.\n\n" + ex.Message, MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Body of the progress thread; ShowDialog blocks this thread in the window's own message
        /// loop until the window closes or the thread ends.
        /// </summary>
        private void treadProcessing()
        {
            ProcessbarWindow p = new ProcessbarWindow();
            try
            {
                p = new ProcessbarWindow();
                p.ShowDialog();
            }
            catch (ThreadInterruptedException)
            {
                // Only an interrupt closes the window here; the callers end the thread with Abort
                // instead.
                p.Close();
            }
        }

        /// <summary>
        /// Hands the order to the print worker and then, if a drawer exists, starts the drawer
        /// worker; neither is awaited.
        /// </summary>
        private void printRecipt(Order order, PCCharge.TRANSACTION receiptAction)
        {
            try
            {
                // These fields must be set before RunWorkerAsync, since the worker reads them on
                // another thread.
                printOrder = order;
                gReceiptAction = receiptAction;

                if (Global.AvailWinReceiptPrinter || Global.AvailOposReceiptPrinter)
                {
                    // The 5000 argument reaches DoWork as e.Argument, which the handler does not
                    // read; calling RunWorkerAsync while the worker is still busy throws
                    // InvalidOperationException, which lands in the catch below.
                    _bgWorkerReceiptPrinter.RunWorkerAsync(5000);
                }
                else
                {
                    // Without a receipt printer the method returns here, so the cash drawer is not
                    // opened either.
                    MyMessageBox.Show("Receipt Printer is not set up.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                if (Global.AvailWinCashDrawer || Global.AvailOposCashDrawer)
                {
                    _bgWorkerCashDrawer.RunWorkerAsync(5000);
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error : printRecipt", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread; it prints only when PCCharge is in use, and otherwise
        /// finishes without printing.
        /// </summary>
        private void ExcuteBgWorkReceiptPrint(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            if (Global.bPC_Use)
            {
                // PCCharge Receipt
                if (this.gReceiptAction == PCCharge.TRANSACTION.PC_REFUND)
                {
                    if (Global.AvailWinReceiptPrinter)
                    {
                        // Invoke runs the Windows printer work on the UI thread and blocks this
                        // worker until it is done.
                        Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                        (System.Threading.ThreadStart)(() =>
                        {
                            ReceiptPrinter rp = new ReceiptPrinter(Global.ReceiptPrinterName);
                            rp.pos = pos;
                            // Prints only card orders with a nonzero amount, e.g. a refund of 25
                            // has a credit card amount of -25, so with a zero tip the sum is -25
                            // and both copies are printed.
                            if (printOrder.Payment_method_creditcard + printOrder.Order_tip != 0 && !string.IsNullOrEmpty(printOrder.Card_last_code))
                            {
                                rp.PrintReceipt(printOrder.OrderDetail, printOrder, ReceiptPrinter.Action.REFUND_STORE);
                                rp.PrintReceipt(printOrder.OrderDetail, printOrder, ReceiptPrinter.Action.REFUND_CUSTOMER);
                            }
                        }));
                    }
                    else if (Global.AvailOposReceiptPrinter && Global.AvailOposSwipeCard && Global.bPC_Use && printOrder.Payment_method_creditcard + printOrder.Order_tip != 0 && !string.IsNullOrEmpty(printOrder.Card_last_code))
                    {
                        // The OPOS path prints straight from the worker thread and also requires a
                        // swipe reader and a card amount.
                        pos.receiptPrint.printReceipt(printOrder.OrderDetail, printOrder, OposReceiptPrint.ACTION.REFUND_STORE);
                        pos.receiptPrint.printReceipt(printOrder.OrderDetail, printOrder, OposReceiptPrint.ACTION.REFUND_CUSTOMER);
                    }
                }
                else if (this.gReceiptAction == PCCharge.TRANSACTION.PC_VOID)
                {
                    // Same two-copy pattern as the refund branch, using the void-refund receipt
                    // actions.
                    if (Global.AvailWinReceiptPrinter)
                    {
                        Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                        (System.Threading.ThreadStart)(() =>
                        {
                            ReceiptPrinter rp = new ReceiptPrinter(Global.ReceiptPrinterName);
                            rp.pos = pos;
                            if (printOrder.Payment_method_creditcard + printOrder.Order_tip != 0 && !string.IsNullOrEmpty(printOrder.Card_last_code))
                            {
                                rp.PrintReceipt(printOrder.OrderDetail, printOrder, ReceiptPrinter.Action.VOID_REFUND_STORE);
                                rp.PrintReceipt(printOrder.OrderDetail, printOrder, ReceiptPrinter.Action.VOID_REFUND_CUSTOMER);
                            }
                        }));
                    }
                    else if (Global.AvailOposReceiptPrinter && Global.AvailOposSwipeCard && Global.bPC_Use && printOrder.Payment_method_creditcard + printOrder.Order_tip != 0 && !string.IsNullOrEmpty(printOrder.Card_last_code))
                    {
                        pos.receiptPrint.printReceipt(printOrder.OrderDetail, printOrder, OposReceiptPrint.ACTION.VOID_REFUND_STORE);
                        pos.receiptPrint.printReceipt(printOrder.OrderDetail, printOrder, OposReceiptPrint.ACTION.VOID_REFUND_CUSTOMER);
                    }
                }
            }
        }

        /// <summary>
        /// Runs after DoWork ends; e.Error holds any exception thrown in DoWork, including one
        /// raised inside the dispatcher call.
        /// </summary>
        private void BgWorkReceiptPrintCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
                MyMessageBox.Show(e.Error.Message, "Error : ExcuteBgWorkReceiptPrint", MessageBoxButton.OK, MessageBoxImage.Error);
        }

        /// <summary>
        /// Opens the drawer through the Windows receipt printer's USB link or through the OPOS
        /// device held by pos.
        /// </summary>
        private void ExcuteBgWorkCashDrawer(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                #region Cash Drawer
                // Receipt Printer
                if (Global.AvailWinCashDrawer)
                {
                    // With no printer name set, the print queue chosen in a ReceiptPrinter's print
                    // dialog is used and kept in Global, so later calls skip this step.
                    if (string.IsNullOrEmpty(Global.ReceiptPrinterName))
                    {
                        Global.ReceiptPrinterName = new ReceiptPrinter(Global.ReceiptPrinterName).ReceiptPrintDialog.PrintQueue.FullName;
                    }

                    UsbCashDrawer usbCashDrawer = new UsbCashDrawer(Global.ReceiptPrinterName);
                    usbCashDrawer.OpenDevice();
                    // The finally closes the device even when opening the drawer throws.
                    try
                    {
                        usbCashDrawer.OpenCashDrawer();
                    }
                    finally
                    {
                        usbCashDrawer.CloseDevice();
                    }
                }
                else if (Global.AvailOposCashDrawer)
                {
                    // The OPOS drawer is used only when pos has a receipt printer; a null
                    // cashDrawer does nothing and shows no message.
                    if (pos.receiptPrint != null)
                    {
                        if (pos.cashDrawer != null)
                        {
                            if (Global.AvailOposCashDrawer)
                            {
                                pos.cashDrawer.openCashDrawer();
                            }
                        }
                    }
                    else
                    {
                        MyMessageBox.Show("Cash Drawer is not set up.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Errors are shown here rather than through e.Error, so the drawer worker always
                // completes without an error.
                MyMessageBox.Show(ex.Message, "Error : ExcuteBgWorkCashDrawer", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }

    /// <summary>
    /// ProcessbarWindow.xaml
    /// </summary>
    public partial class ProcessbarWindow : Window
    {
        public Pos pos;

        /// <summary>
        /// Progress window shown by treadProcessing while a gateway call runs; it covers the whole
        /// screen.
        /// </summary>
        public ProcessbarWindow()
        {
            InitializeComponent();

            Util.FullScreen(this);
        }

        /// <summary>
        /// The GIF animation starts only after the content has been drawn for the first time.
        /// </summary>
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            try
            {
                GIFCtrl.StartAnimate();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error : Window_ContentRendered", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Restarts the animation on demand; failures are shown rather than thrown.
        /// </summary>
        private void btnStart_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                GIFCtrl.StartAnimate();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error : btnStart_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Stops the animation without closing the window.
        /// </summary>
        private void btnStop_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                GIFCtrl.StopAnimate();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error : btnStop_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
