/*
 * Runs the return menu: VOID opens a separate void dialog, REFUND reads a swiped card, asks for an
 * amount, sends a REFUND request through PCCharge and saves a negative-amount order, and VOID
 * REFUND lists REFUND orders in a chosen date range and voids the picked one by its troutd code.
 * Both card paths map each PCCharge result to a message and return early on every failure result,
 * so no order is written for those. After a successful save, printRecipt stores the order and
 * transaction kind in fields that the receipt worker reads, then starts the receipt and cash
 * drawer background workers. Those workers are created in Window_Loaded, so that handler must run
 * before any print request.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.ComponentModel;
using SalonDB;

namespace Salon
{
    public partial class ManagementSalesReturnMenuWindow : Window
    {
        /// <summary>
        /// Set by the caller before the window is shown; it is handed to every child dialog and
        /// used by the OPOS receipt and drawer calls, so it must be non-null when those run.
        /// </summary>
        public Pos pos;
        /// <summary>
        /// Created in Window_Loaded only when a Windows or OPOS receipt printer is available and
        /// null otherwise, which is why printRecipt checks the same flags before starting it.
        /// </summary>
        private BackgroundWorker _bgWorkerReceiptPrinter;
        /// <summary>
        /// Created in Window_Loaded only when a Windows or OPOS cash drawer is available and null
        /// otherwise; printRecipt checks the same flags before starting it.
        /// </summary>
        private BackgroundWorker _bgWorkerCashDrawer;
        /// <summary>
        /// Shared with ExcuteBgWorkReceiptPrint: printRecipt writes this and gReceiptAction on the
        /// UI thread just before starting the worker, which reads them on a pool thread instead of
        /// taking them as an argument.
        /// </summary>
        private Order printOrder;
        private PCCharge.TRANSACTION gReceiptAction;

        public ManagementSalesReturnMenuWindow()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        /// <summary>
        /// Shows the refund buttons only when a card can be swiped through OPOS or PCCharge is in
        /// use. Each device pair registers the same handler whichever flag matched, and that
        /// handler picks the Windows or OPOS device again at run time, with Windows taking
        /// precedence.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (Global.AvailOposSwipeCard || Global.bPC_Use)
                grdRefund.Visibility = Visibility.Visible;
            else
                grdRefund.Visibility = Visibility.Collapsed;
            if (Global.AvailWinCashDrawer)
            {
                _bgWorkerCashDrawer = new BackgroundWorker();
                _bgWorkerCashDrawer.DoWork += new DoWorkEventHandler(ExcuteBgWorkCashDrawer);
            }
            else if (Global.AvailOposCashDrawer)
            {
                _bgWorkerCashDrawer = new BackgroundWorker();
                _bgWorkerCashDrawer.DoWork += new DoWorkEventHandler(ExcuteBgWorkCashDrawer);
            }
            if (Global.AvailWinReceiptPrinter)
            {
                _bgWorkerReceiptPrinter = new BackgroundWorker();
                _bgWorkerReceiptPrinter.DoWork += new DoWorkEventHandler(ExcuteBgWorkReceiptPrint);
                _bgWorkerReceiptPrinter.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BgWorkReceiptPrintCompleted);
            }
            else if (Global.AvailOposReceiptPrinter)
            {
                _bgWorkerReceiptPrinter = new BackgroundWorker();
                _bgWorkerReceiptPrinter.DoWork += new DoWorkEventHandler(ExcuteBgWorkReceiptPrint);
                _bgWorkerReceiptPrinter.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BgWorkReceiptPrintCompleted);
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Opens the void dialog modally for a VOID transaction; DialogResult is a nullable bool,
        /// so only an explicit false closes this menu as well, while true or null leave it open.
        /// </summary>
        private void btnVoid_Click(object sender, RoutedEventArgs e)
        {
            ManagementSalesVoidMenuWindow window = new ManagementSalesVoidMenuWindow
            {
                pos = pos,
                Owner = this,
                pcTrans = PCCharge.TRANSACTION.VOID
            };
            window.ShowDialog();

            if (window.DialogResult == false)
                Close();
        }

        /// <summary>
        /// Refund flow: read a card, get an amount, send REFUND, save a negative order, then
        /// optionally print. Any exception thrown by these steps is caught and shown, leaving the
        /// window open.
        /// </summary>
        private void btnRefund_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                PopupSwipeCardWindow CardReadWindow = new PopupSwipeCardWindow();
                CardReadWindow.pos = pos;
                CardReadWindow.title = "SWIPE CREDIT CARD";
                CardReadWindow.isCreditCard = true;
                CardReadWindow.message = "Swipe a credit card.";
                CardReadWindow.amount = string.Empty;
                CardReadWindow.ShowDialog();
                // Cancelling the swipe, or a read with no account number, ends the flow before any
                // amount is asked for.
                if (CardReadWindow.newCard == null || string.IsNullOrEmpty(CardReadWindow.newCard.CardAccountNumber))
                    return;

                Card card = CardReadWindow.newCard;
                // The nested object initializers set Text on the dialog's existing text boxes,
                // prefilling them with the swiped card's number, expiry and holder.
                PopupGetRefundWindow window = new PopupGetRefundWindow
                {
                    pos = this.pos,
                    txtBoxCardID =
                    {
                        Text = card.CardAccountNumber
                    },
                    txtBoxCardExpDate =
                    {
                        Text = card.CardExpDate
                    },
                    txtBoxCardHolder =
                    {
                        Text = card.CardHolderName
                    }
                };
                window.ShowDialog();
                // Read after the amount dialog closes; this value is used as is for both the
                // charge request and the stored order.
                double refundAmt = window.cardRefundAmount;
                if (refundAmt <= 0)
                    return;

                // Started as a background STA thread running ThreadProcessing; STA is the
                // apartment a WPF window needs, and IsBackground keeps the thread from holding the
                // process open at exit.
                Thread threadProcessing = new Thread(new ThreadStart(ThreadProcessing));
                threadProcessing.Name = "Popup Card Processing Window";
                threadProcessing.Priority = ThreadPriority.Highest;
                threadProcessing.IsBackground = true;
                threadProcessing.SetApartmentState(ApartmentState.STA);
                threadProcessing.Start();

                PCCharge pccs = new PCCharge();
                pccs.cardNumber = card.CardAccountNumber;
                pccs.cardExpDate = card.CardExpDate;
                pccs.TrackData = card.Track2Data;
                pccs.member = card.CardHolderName;
                // The format gives two decimals and at least one integer digit, e.g. 12.5 becomes
                // "12.50" and 0.4 becomes "0.40".
                pccs.cardAmount = String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:##0.00}", refundAmt);

                // Every branch aborts the thread and reactivates this window. SUCCESS_OK,
                // SUCCESS_WAITING, SUCCESS_VOID (after its message) and FAILURE_REQUIRING_DEVICE
                // break out and go on to save the order; every other result shows its message and
                // returns with nothing written.
                switch (pccs.StartPCCharge(PCCharge.TRANSACTION.REFUND))
                {
                    case SalonDB.PCCharge.PCResult.SUCCESS_OK:
                        threadProcessing.Abort();
                        this.Activate();
                        break;
                    // 결재 대기중입니다
                    case SalonDB.PCCharge.PCResult.SUCCESS_WAITING:
                        threadProcessing.Abort();
                        this.Activate();
                        break;
                    case SalonDB.PCCharge.PCResult.SUCCESS_VOID:
                        threadProcessing.Abort();
                        this.Activate();
                        MyMessageBox.Show("Voided!", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.None);
                        break;
                    case SalonDB.PCCharge.PCResult.FAILURE_REQUIRING_DEVICE:
                        threadProcessing.Abort();
                        this.Activate();
                        break;
                    case SalonDB.PCCharge.PCResult.FAILURE_NOT_CAPTURED:
                        threadProcessing.Abort();
                        this.Activate();
                        MyMessageBox.Show("Card Error. Please check if the credit card number is correct.", "PCCharge Server : NOT_CAPTURED", MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    case SalonDB.PCCharge.PCResult.FAILURE_NOT_APPROVED:
                        threadProcessing.Abort();
                        this.Activate();
                        MyMessageBox.Show("Declined.", "PCCharge Server : NOT_APPROVED", MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    case SalonDB.PCCharge.PCResult.FAILURE_CANCELED:
                        threadProcessing.Abort();
                        this.Activate();
                        MyMessageBox.Show("CANCELED Complete!", "PCCharge Server : CANCELED", MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    case SalonDB.PCCharge.PCResult.FAILURE_SALE_NOT_FOUND:
                        threadProcessing.Abort();
                        this.Activate();
                        MyMessageBox.Show("Sale was not found. It may have settled already.", "PCCharge Server : SALE_NOT_FOUND", MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    case SalonDB.PCCharge.PCResult.FAILURE_CREDIT_NOT_FOUND:
                        threadProcessing.Abort();
                        this.Activate();
                        MyMessageBox.Show("Credit was not found. It may have settled already.", "PCCharge Server : CREDIT_NOT_FOUND", MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    // PCCharge is must running
                    case SalonDB.PCCharge.PCResult.FAILURE_NOT_RUNNING_PCCHARGE_DEVICE:
                        threadProcessing.Abort();
                        this.Activate();
                        MyMessageBox.Show("PcCharge must be running to swipe a card.", "PCCharge Server", MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    // INVALID TRANSACTION
                    case SalonDB.PCCharge.PCResult.FAILURE_INVALID_TRANS:
                        threadProcessing.Abort();
                        this.Activate();
                        MyMessageBox.Show("Invalid Card. Process cannot be completed.", "PCCharge Server", MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    default:
                        threadProcessing.Abort();
                        this.Activate();
                        // With no authCode the gateway is reported as not running; otherwise the
                        // authCode text itself is shown as the error message.
                        if (pccs.authCode == null)
                            MyMessageBox.Show("Payment Gateway is not running.", "PCCharge Server", MessageBoxButton.OK, MessageBoxImage.Error);
                        else
                            MyMessageBox.Show(pccs.authCode, "PCCharge Server", MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                }
                // The issuer returned by PCCharge becomes the card type stored on the order.
                card.CardIssuer = pccs.issuer;
                Order order = new Order();
                // All money fields are stored negated: a 25.00 refund is saved as -25.00 in
                // subtotal, total, payment total and the credit card amount.
                order.Order_subtotal = refundAmt * (-1.0);
                order.Order_total = refundAmt * (-1.0);
                order.Payment_total_amount = refundAmt * (-1.0);
                order.Payment_method_creditcard = refundAmt * (-1.0);
                order.DateTime_payment = DateTime.Now;
                // Only the truncated account number is kept on the order, together with holder and
                // expiry.
                order.Card_last_code = card.CardAccountNumberTruncation;
                order.Card_holder = card.CardHolderName;
                order.Card_exp_date = card.CardExpDate;
                order.Card_type = card.CardIssuer;
                // REFUND is the status the VOID REFUND query filters on, so this row becomes
                // selectable there.
                order.Card_status = "REFUND";
                // The troutd code saved here is what btnVoidRefund_Click later sends back to
                // PCCharge to identify this refund.
                order.Card_troutd = pccs.troutDCode;
                order.Card_auth_code = pccs.authCode;
                order.Employee_name = "(REFUND)";
                order.Customer_name = "(REFUND)";

                // If the save fails the method returns without a receipt or success message and
                // leaves the window open, although PCCharge already returned one of the results
                // that continue here.
                if (order.addOrderToDB() is false)
                    return;

                // Printing is optional on this path; a No answer skips both the receipts and the
                // cash drawer.
                if (MyMessageBox.Show("Do you want to print a receipt?", MyMessageBox.STR_QUESTION, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    printRecipt(order, PCCharge.TRANSACTION.REFUND);

                MyMessageBox.Show("Refund Successful!", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.None);

                this.Close();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show("Error in btnOrderID_Click Function.\n\n" + ex.Message, MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Void-refund flow: pick a date range, pick a stored REFUND order, send VOID_REFUND with
        /// its troutd code, then save a new voided row, mark the original and print. Exceptions are
        /// caught and shown, leaving the window open.
        /// </summary>
        private void btnVoidRefund_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                PopupGetDateWindow dateWindow = new PopupGetDateWindow();
                dateWindow.ShowDialog();
                // Convert.ToDateTime(null) yields DateTime.MinValue, so an unset start or end date
                // ends the flow before any query runs.
                if (dateWindow.dateFrom == Convert.ToDateTime(null) ||
                    dateWindow.dateTo == Convert.ToDateTime(null))
                    return;

                Order orderTemp = new Order();
                List<Order> orderList = new List<Order>();
                // Both dates passed the check above, so every guard below is true and the text
                // always becomes SELECT * FROM orders WHERE datetime_payment >= from AND
                // datetime_payment <= to AND card_status = 'REFUND'. Both bounds are inclusive, and
                // the dates are embedded in the invariant sortable ("s") format.
                string conditionNQuery = string.Empty;
                conditionNQuery += "SELECT * ";
                conditionNQuery += "FROM orders ";
                conditionNQuery += "WHERE ";
                if (dateWindow.dateFrom != Convert.ToDateTime(null))
                    conditionNQuery += "orders.datetime_payment >= '" + dateWindow.dateFrom.ToString("s", System.Globalization.CultureInfo.InvariantCulture) + "' ";
                if (dateWindow.dateFrom != Convert.ToDateTime(null) &&
                    dateWindow.dateTo != Convert.ToDateTime(null))
                    conditionNQuery += "AND ";
                if (dateWindow.dateFrom != Convert.ToDateTime(null))
                    conditionNQuery += "orders.datetime_payment <= '" + dateWindow.dateTo.ToString("s", System.Globalization.CultureInfo.InvariantCulture) + "' ";
                if (dateWindow.dateFrom != Convert.ToDateTime(null) ||
                    dateWindow.dateTo != Convert.ToDateTime(null))
                    conditionNQuery += "AND ";
                conditionNQuery += "card_status = 'REFUND' ";

                // QueryGetOrderInfo is given the list and the query text; the list is then handed
                // to the picker as is.
                orderTemp.QueryGetOrderInfo(orderList, conditionNQuery);

                ManagementSalesVoidWindow window = new ManagementSalesVoidWindow();
                window.pos = this.pos;
                window.orderList = orderList;
                window.ShowDialog();
                // Closing the picker without a choice leaves selectedOrder null and ends the flow
                // with nothing sent.
                if (window.selectedOrder == null)
                    return;

                Order order = window.selectedOrder;

                Thread threadProcessing = new Thread(new ThreadStart(ThreadProcessing));
                threadProcessing.Name = "Popup Card Processing Window";
                threadProcessing.Priority = ThreadPriority.Highest;
                threadProcessing.IsBackground = true;
                threadProcessing.SetApartmentState(ApartmentState.STA);
                threadProcessing.Start();

                PCCharge pccs = new PCCharge();
                // Only the troutd code stored with the refund is sent; no card data is needed for
                // this request.
                pccs.troutDCode = order.Card_troutd;

                // As in the refund path, the results that break continue to the database writes
                // and the rest return before any change. Here FAILURE_REQUIRING_DEVICE also shows
                // a refund success message before continuing.
                switch (pccs.StartPCCharge(PCCharge.TRANSACTION.VOID_REFUND))
                {
                    case SalonDB.PCCharge.PCResult.SUCCESS_OK:
                        threadProcessing.Abort();
                        this.Activate();
                        break;
                    case SalonDB.PCCharge.PCResult.SUCCESS_WAITING:
                        threadProcessing.Abort();
                        this.Activate();
                        break;
                    case SalonDB.PCCharge.PCResult.SUCCESS_VOID:
                        threadProcessing.Abort();
                        this.Activate();
                        break;
                    case SalonDB.PCCharge.PCResult.FAILURE_REQUIRING_DEVICE:
                        threadProcessing.Abort();
                        this.Activate();
                        MyMessageBox.Show("Refund Successful!", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.None);
                        break;
                    case SalonDB.PCCharge.PCResult.FAILURE_NOT_CAPTURED:
                        threadProcessing.Abort();
                        this.Activate();
                        MyMessageBox.Show("Card Error. Please check if the credit card number is correct.", "PCCharge Server", MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    case SalonDB.PCCharge.PCResult.FAILURE_NOT_APPROVED:
                        threadProcessing.Abort();
                        this.Activate();
                        MyMessageBox.Show("Declined.", "PCCharge Server", MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    case SalonDB.PCCharge.PCResult.FAILURE_CANCELED:
                        threadProcessing.Abort();
                        this.Activate();
                        MyMessageBox.Show("CANCELED Complete!", "PCCharge Server", MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    case SalonDB.PCCharge.PCResult.FAILURE_SALE_NOT_FOUND:
                        threadProcessing.Abort();
                        this.Activate();
                        MyMessageBox.Show("Sale was not found. It may have settled already.", "PCCharge Server", MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    case SalonDB.PCCharge.PCResult.FAILURE_CREDIT_NOT_FOUND:
                        threadProcessing.Abort();
                        this.Activate();
                        MyMessageBox.Show("Credit was not found. It may have settled already.", "PCCharge Server", MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    // PCCharge is must running
                    case SalonDB.PCCharge.PCResult.FAILURE_NOT_RUNNING_PCCHARGE_DEVICE:
                        threadProcessing.Abort();
                        this.Activate();
                        MyMessageBox.Show("PC-Charge must be running to swipe a card.", "PCCharge Server", MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    // INVALID TRANSACTION
                    case SalonDB.PCCharge.PCResult.FAILURE_INVALID_TRANS:
                        threadProcessing.Abort();
                        this.Activate();
                        MyMessageBox.Show("Invalid Card. Process cannot be completed.", "PCCharge Server", MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    default:
                        threadProcessing.Abort();
                        this.Activate();
                        if (pccs.authCode == null)
                            MyMessageBox.Show("Payment Gateway is not running.", "PCCharge Server", MessageBoxButton.OK, MessageBoxImage.Error);
                        else
                            MyMessageBox.Show(pccs.authCode, "PCCharge Server", MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                }

                // The object returned by CloneAndCancel becomes a new VOIDED REFUND row with the
                // current time, the new auth and sequence codes, an empty troutd and Ref_id
                // pointing back to the refunded order.
                Order newOrder = (Order)order.CloneAndCancel();
                newOrder.DateTime_payment = DateTime.Now;
                newOrder.Card_status = "VOIDED REFUND";
                newOrder.Card_troutd = string.Empty;
                newOrder.Card_auth_code = pccs.authCode;
                newOrder.Card_sequence = pccs.sequenceCode;
                newOrder.Ref_id = order.Order_id;
                newOrder.Employee_name = "(REFUND)";
                newOrder.Customer_name = "(REFUND)";
                if (newOrder.addOrderToDB() is false)
                    return;

                // Marking the original VOID REFUND takes it out of the card_status = 'REFUND'
                // query, so it cannot be listed and voided again; if this update fails the method
                // returns before printing.
                order.Card_status = "VOID REFUND";
                if (order.updateOrderToDB() is false)
                    return;
                
                // Unlike the refund path, the receipt is printed here without asking.
                printRecipt(newOrder, PCCharge.TRANSACTION.VOID_REFUND);

                MyMessageBox.Show("Void Successful!", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.None);

                this.Close();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show("Error in btnOrderID_Click Function.\n\n" + ex.Message, MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Thread body that shows ProcessbarWindow modally on its own thread; ShowDialog blocks
        /// until that window closes, and a ThreadInterruptedException closes it.
        /// </summary>
        private void ThreadProcessing()
        {
            ProcessbarWindow window = new ProcessbarWindow();
            try
            {
                window = new ProcessbarWindow();
                window.ShowDialog();
            }
            catch (ThreadInterruptedException)
            {
                window.Close();
            }
        }

        /// <summary>
        /// The order and kind go into the shared fields before the worker starts because the
        /// handler reads them from there. With no receipt printer configured it shows a notice and
        /// returns, so the cash drawer is not opened either. The 5000 arrives as e.Argument, which
        /// neither handler reads.
        /// </summary>
        private void printRecipt(Order order, PCCharge.TRANSACTION receiptAction)
        {
            try
            {
                printOrder = order;
                gReceiptAction = receiptAction;

                // Calling RunWorkerAsync while the worker is still busy throws
                // InvalidOperationException, which the catch below reports.
                if (Global.AvailWinReceiptPrinter || Global.AvailOposReceiptPrinter)
                    _bgWorkerReceiptPrinter.RunWorkerAsync(5000);
                else
                {
                    MyMessageBox.Show("Receipt Printer is not set up.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
                // The drawer worker starts right after the print worker, so both run concurrently
                // rather than one after the other.
                if (Global.AvailWinCashDrawer || Global.AvailOposCashDrawer)
                    _bgWorkerCashDrawer.RunWorkerAsync(5000);
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error : printRecipt", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Runs on a pool thread and prints nothing unless PCCharge is in use. The Windows printer
        /// branch uses Dispatcher.Invoke, so the ReceiptPrinter is created and used on the UI
        /// thread while this worker waits; the OPOS branch prints directly from the worker thread.
        /// </summary>
        private void ExcuteBgWorkReceiptPrint(object sender, DoWorkEventArgs e)
        {
            if (Global.bPC_Use)
            {
                switch (gReceiptAction)
                {
                    case PCCharge.TRANSACTION.REFUND:
                        if (Global.AvailWinReceiptPrinter)
                        {
                            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, (ThreadStart)(() =>
                            {
                                ReceiptPrinter receipt = new ReceiptPrinter(Global.ReceiptPrinterName);
                                receipt.pos = this.pos;
                                // Prints only when the credit card amount plus tip is nonzero and
                                // a truncated card number exists; a 25.00 refund with no tip sums
                                // to -25.00, so both the store and customer copies print.
                                if (printOrder.Payment_method_creditcard + printOrder.Order_tip != 0 && !string.IsNullOrEmpty(printOrder.Card_last_code))
                                {
                                    receipt.PrintReceipt(printOrder.OrderDetail, printOrder, ReceiptPrinter.Action.REFUND_STORE, null);
                                    receipt.PrintReceipt(printOrder.OrderDetail, printOrder, ReceiptPrinter.Action.REFUND_CUSTOMER, null);
                                }
                            }));
                        }
                        else if (Global.AvailOposReceiptPrinter && Global.AvailOposSwipeCard && Global.bPC_Use && printOrder.Payment_method_creditcard + printOrder.Order_tip != 0 && !string.IsNullOrEmpty(printOrder.Card_last_code))
                        {
                            // The OPOS path also requires an OPOS swipe reader and the same amount
                            // and card checks as the Windows path before printing the store copy
                            // and then the customer copy.
                            this.pos.receiptPrint.printReceipt(printOrder.OrderDetail, printOrder, OposReceiptPrint.ACTION.REFUND_STORE);
                            this.pos.receiptPrint.printReceipt(printOrder.OrderDetail, printOrder, OposReceiptPrint.ACTION.REFUND_CUSTOMER);
                        }
                        break;
                    // Same checks as REFUND; the amounts tested here are whatever CloneAndCancel
                    // left on the new voided row.
                    case PCCharge.TRANSACTION.VOID_REFUND:
                        if (Global.AvailWinReceiptPrinter)
                        {
                            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, (ThreadStart)(() =>
                            {
                                ReceiptPrinter receipt = new ReceiptPrinter(Global.ReceiptPrinterName);
                                receipt.pos = this.pos;
                                if (printOrder.Payment_method_creditcard + printOrder.Order_tip != 0 && !string.IsNullOrEmpty(printOrder.Card_last_code))
                                {
                                    receipt.PrintReceipt(printOrder.OrderDetail, printOrder, ReceiptPrinter.Action.VOID_REFUND_STORE, null);
                                    receipt.PrintReceipt(printOrder.OrderDetail, printOrder, ReceiptPrinter.Action.VOID_REFUND_CUSTOMER, null);
                                }
                            }));
                        }
                        else if (Global.AvailOposReceiptPrinter && Global.AvailOposSwipeCard && Global.bPC_Use && printOrder.Payment_method_creditcard + printOrder.Order_tip != 0 && !string.IsNullOrEmpty(printOrder.Card_last_code))
                        {
                            this.pos.receiptPrint.printReceipt(printOrder.OrderDetail, printOrder, OposReceiptPrint.ACTION.VOID_REFUND_STORE);
                            this.pos.receiptPrint.printReceipt(printOrder.OrderDetail, printOrder, OposReceiptPrint.ACTION.VOID_REFUND_CUSTOMER);
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        private void BgWorkReceiptPrintCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
                MyMessageBox.Show(e.Error.Message, "Error : ExcuteBgWorkReceiptPrint", MessageBoxButton.OK, MessageBoxImage.Error);
        }

        /// <summary>
        /// The Windows drawer takes precedence and is driven through the receipt printer's name;
        /// when none is set, the print dialog queue's full name is stored in
        /// Global.ReceiptPrinterName and reused by later calls. The OPOS drawer opens only when
        /// pos.receiptPrint and pos.cashDrawer both exist, and only a missing receiptPrint shows a
        /// notice.
        /// </summary>
        private void ExcuteBgWorkCashDrawer(object sender, DoWorkEventArgs e)
        {
            try
            {
                if (Global.AvailWinCashDrawer)
                {
                    if (string.IsNullOrEmpty(Global.ReceiptPrinterName))
                        Global.ReceiptPrinterName = new ReceiptPrinter(Global.ReceiptPrinterName).ReceiptPrintDialog.PrintQueue.FullName;
                    UsbCashDrawer cashDrawer = new UsbCashDrawer(Global.ReceiptPrinterName);
                    // The device is opened before the drawer is kicked and closed right after, so
                    // nothing stays open between calls.
                    cashDrawer.OpenDevice();
                    try
                    {
                        cashDrawer.OpenCashDrawer();
                    }
                    finally
                    {
                        cashDrawer.CloseDevice();
                    }
                }
                else if (Global.AvailOposCashDrawer)
                {
                    if (pos.receiptPrint != null)
                    {
                        if (pos.cashDrawer != null && Global.AvailOposCashDrawer)
                        {
                            pos.cashDrawer.openCashDrawer();
                        }
                    }
                    else
                        MyMessageBox.Show("Cash Drawer is not set up.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error : ExcuteBgWorkCashDrawer", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
