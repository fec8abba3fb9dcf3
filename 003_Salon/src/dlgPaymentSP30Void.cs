/*
 * Runs a credit-card void or refund through a PAX terminal via the POSLink library, then prints,
 * records and closes. When the form is shown, the amount and reference number are loaded and the
 * terminal connection is configured. Charge builds a PaymentRequest and starts two background
 * threads: RunTransaction blocks in ProcessTrans and then marshals back to the UI thread, while
 * PollTerminalStatus reports terminal prompts until RunTransaction aborts it. The caller reads
 * Approval, AuthCode and ProcessedTotal once the dialog returns OK. The posLink instance, the
 * result field and statusThread are shared between the UI thread and these workers.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using POSLink;

namespace Salon
{
    public partial class dlgPaymentSP30Void : Form
    {
        /// <summary>
        /// Set to "VOID" or "REFUND" in btnCharge_Click. It appears on the printed receipt and is
        /// appended to the comment saved on approval, so it stays empty for any other Type.
        /// </summary>
        string VoidOrRefund = "";
        /// <summary>
        /// One instance is reused for each attempt. btnCharge_Click shows it without blocking,
        /// btnCancel_Click changes its text, and RunTransaction hides it once ProcessTrans has
        /// returned.
        /// </summary>
        WaitForm waitForm = new WaitForm();
        /// <summary>
        /// Holds the CommSetting from SP30_Payment_Request, the PaymentRequest from btnCharge_Click
        /// and the PaymentResponse read in RunTransaction, so all three steps must use this same
        /// object.
        /// </summary>
        PosLink    posLink      = new PosLink();

        /// <summary>
        /// Written on the worker thread by ProcessTrans and read on the UI thread after Invoke.
        /// Invoke waits for the UI call to finish, so the two threads never touch it at the same
        /// time.
        /// </summary>
        ProcessTransResult result = new ProcessTransResult();

        /// <summary>
        /// Kept in a field so that RunTransaction can abort the polling loop once the transaction
        /// has finished.
        /// </summary>
        Thread statusThread;

        /// <summary>
        /// Set by btnChange_Click. The next keypad press or backspace clears txtPay first, so the
        /// operator's new entry replaces the old amount instead of adding to it.
        /// </summary>
        bool FirstKeyAfterChange = false;

        /// <summary>
        /// Parameterless signature that lets RunTransaction pass itself to Invoke.
        /// </summary>
        private delegate void myDelegate1();

        private void threadTrans()
        {


        }



        /// <summary>
        /// Starts on a worker thread from btnCharge_Click; after ProcessTrans the rest runs on the
        /// UI thread. ProcessTrans returns only when the
        /// terminal answers, times out or is cancelled. On approval it prints, records and closes
        /// the dialog with OK. On decline it records the attempt and restores the buttons.
        /// </summary>
        private void RunTransaction()
        {
            // The same method runs twice. The first pass is on the worker thread, where
            // InvokeRequired is true, and only calls ProcessTrans. Invoke then re-enters the
            // method on the UI thread, which is allowed to touch controls.
            myDelegate1 main = new myDelegate1(RunTransaction);
            if (this.InvokeRequired)
            {
                // Blocks until the terminal replies, times out or is cancelled. Doing this on the
                // worker thread keeps the UI free, so Cancel can still be clicked.
                this.result = this.posLink.ProcessTrans();
                this.Invoke(main);
                return;
            }
            waitForm.Hide();

            // The transport result is checked first. The approval code inside the PaymentResponse
            // only counts once communication itself returned OK.
            if (result.Code == ProcessTransResultCode.OK)
            {
                PaymentResponse rsp = posLink.PaymentResponse;

                if (rsp != null)
                {
                    if (rsp.ResultCode != null)
                    {
                        string rsp_ResultCode = rsp.ResultCode;

                        string rsp_ResultTxt = rsp.ResultTxt;

                        string rsp_Refnum = rsp.RefNum;

                        string rsp_RawResponse = rsp.RawResponse;

                        string rsp_AvsResponse = rsp.AvsResponse;

                        string rsp_CvResponse = rsp.CvResponse;

                        string rsp_Timestamp = rsp.Timestamp;

                        string rsp_HostCode = rsp.HostCode;

                        string rsp_RequestedAmount = rsp.RequestedAmount;

                        string rsp_ApprovedAmount = rsp.ApprovedAmount;

                        string rsp_RemainingBalance = rsp.RemainingBalance;

                        string rsp_ExtraBalance = rsp.ExtraBalance;

                        string rsp_HostResponse = rsp.HostResponse;

                        string rsp_BogusAccountNum = rsp.BogusAccountNum;

                        string rsp_CardType = rsp.CardType;

                        string rsp_Message = rsp.Message;

                        string rsp_ExtData = rsp.ExtData;

                        string rsp_AuthCode = rsp.AuthCode;

                        // Only "000000" is treated as approved. Every other code, including an
                        // aborted request, takes the decline branch.
                        if (rsp_ResultCode == "000000")
                        {
                            // This is an exact string comparison, so a value such as "false" in
                            // different casing skips the receipt here.
                            if (SalonDB.PosSystemConfig.CombineCCReceipt == "False")
                            {
                                printCCReceipt(rsp_AuthCode , rsp_CardType , rsp_BogusAccountNum , rsp_Refnum);
                            }

                            writeHistoryNreturn(rsp_Message, rsp_AuthCode, rsp_HostResponse);


                            this.Approval         = true;

                            this.AuthCode         = rsp_AuthCode;

                            // The amount saved is the text in txtPay, not the approved amount.
                            // Kinds "1" is a string that the Int parameter converts when the
                            // command runs.
                            saveTrToDB(rsp_BogusAccountNum, "", rsp_AuthCode, rsp_Refnum, rsp_ResultTxt, rsp_Message + " " + VoidOrRefund, "1", this.InvoiceNos);

                            // ApprovedAmount comes back in cents, so "1234" becomes -12.34. The
                            // sign is negative because the money goes back to the card. A null
                            // string converts to 0. Text that is not a number throws
                            // FormatException here.
                            this.ProcessedTotal = Convert.ToDecimal(rsp_ApprovedAmount) * -0.01M;

                            // ProcessedTotal has to be computed on the line above, because it is
                            // passed here as the amount.
                            saveDepositToIncomTB(ProcessedTotal, this.InvoiceNos, 2, 0, ProcessedTotal, 0 , rsp_AuthCode);

                            // Setting DialogResult on a modal form closes it, but only after this
                            // method returns. The button reset and the thread abort below still
                            // run.
                            this.DialogResult = DialogResult.OK;
                        }
                        else
                        {
                            this.Approval = false;
                            // Runs before the ResultTxt check, so a null ResultTxt on the next
                            // line throws NullReferenceException only after this call.
                            writeHistoryNreturn(rsp_Message, rsp_AuthCode, rsp_HostResponse);

                            // An aborted request, such as one cancelled with btnCancel, is not
                            // written to CCTransactions. All other declines are saved with
                            // AuthCode "-1".
                            if (rsp_ResultTxt.ToUpper() == "ABORTED")
                            {
                                // Do Nothing
                            }
                            else
                            {
                                saveTrToDB(rsp_BogusAccountNum, "", "-1", rsp_Refnum, rsp_ResultTxt, rsp_Message, "1" , this.InvoiceNos);
                            }

                            // Shown modally on the UI thread, so the rest of this method waits
                            // until the operator dismisses it.
                            dlgOK dlg = new dlgOK();

                            dlg.StrInformation = rsp_ResultTxt + " : " + rsp_Message;

                            dlg.ShowDialog();

                            // Charge and Return come back when the notice is closed with OK, and
                            // again after every outcome below.
                            if (dlg.DialogResult == DialogResult.OK)
                            {
                                btnCharge.Visible = true;
                                btnCancel.Visible = false;
                                btnReturn.Visible = true;
                            }
                            
                            
                        }

                        
                    }
                    else
                    {
                        // Reached when a response exists but has no ResultCode. The text is the
                        // same as in the null-response case.
                        MessageBox.Show("Unknown error: pg.PaymentResponse is null.");
                    }
                    
                }
                else
                {
                    MessageBox.Show("Unknown error: pg.PaymentResponse is null.");
                }
               
            }
            else if (result.Code == ProcessTransResultCode.TimeOut)
            {
                // A timeout gives no PaymentResponse, so nothing is printed or saved.
                MessageBox.Show("Action Timeout.");
            }
            else
            {
                // Covers every other ProcessTransResultCode, showing POSLink's own message.
                MessageBox.Show(result.Msg, "Error Processing Payment", MessageBoxButtons.OK);
            }

            // Every path ends here, approved or not, so the buttons hidden in btnCharge_Click come
            // back for another attempt.
            this.Focus();

            btnCharge.Enabled = true;
            btnReturn.Enabled = true;
            btnCharge.Visible = true;
            btnCancel.Visible = false;
            btnReturn.Visible = true;

            // Ends the endless loop in PollTerminalStatus. On .NET Framework, Abort raises
            // ThreadAbortException inside that thread.
            statusThread.Abort();
        }





        /// <summary>
        /// Loops without a delay or an exit condition and stops only when RunTransaction aborts the
        /// thread. Status values 0 to 4 each show a prompt message. Any other value shows nothing
        /// and the loop polls again straight away.
        /// </summary>
        private void PollTerminalStatus()
        {
            // The starting 9 matches none of the handled codes, and it is replaced on the first
            // pass anyway.
            int status = 9;
            while (true)
            {
                status = this.posLink.GetReportedStatus();
                if (status == 0)
                {
                    MessageBox.Show("Ready for swipe card/input account.");
                }
                else
                {
                    if (status == 1)
                    {
                        MessageBox.Show("Ready for PIN entry.");
                    }
                    else
                    {
                        if (status == 2)
                        {
                            MessageBox.Show("Ready for Signature.");
                        }
                        else
                        {
                            if (status == 3)
                            {
                                MessageBox.Show("Ready for Online Processing.");
                            }
                            else
                            {
                                if (status == 4)
                                {
                                    MessageBox.Show("Ready for second card input.");
                                }
                            }
                        }
                    }
                }
            }
        }




        /// <summary>
        /// Inserts one CCTransactions row per call, opening and disposing its own connection. Nulls
        /// become empty strings, Tip is always 0 and Status is always 9. Any failure, including a
        /// txtPay amount that will not convert, is shown in a message box and not rethrown, so the
        /// caller continues either way.
        /// </summary>
        private void saveTrToDB(string parBogus , string parExpDate , string parAuthCode , string parRefNum , string parResultText , string parMessage , string parKinds , string parInvoiceNos )
        {
            SqlConnection conn = null;
            try
            {
                conn = new SqlConnection(SalonDB.Global.DB_REMOTE_CONNECT_INFO);
                conn.Open();
                SqlCommand cmd = conn.CreateCommand();

                cmd.CommandText = "insert into CCTransactions ( TrDate, Amount, Name, BogusNum, ExpDate, AuthCode, RefNum, Message, Comment, Kinds, InvoiceNos, Tip, Status  ) ";
                cmd.CommandText += " values (@TrDate, @Amount, @Name, @BogusNum, @ExpDate, @AuthCode, @RefNum, @Message, @Comment, @Kinds, @InvoiceNos, @Tip, @Status ) ";

                cmd.Parameters.Add("@TrDate", System.Data.SqlDbType.DateTime);
                cmd.Parameters.Add("@Amount", System.Data.SqlDbType.Money);
                cmd.Parameters.Add("@Name", System.Data.SqlDbType.VarChar, 20);
                cmd.Parameters.Add("@BogusNum", System.Data.SqlDbType.VarChar, 4);
                cmd.Parameters.Add("@ExpDate", System.Data.SqlDbType.VarChar, 6);
                cmd.Parameters.Add("@AuthCode", System.Data.SqlDbType.VarChar, 15);
                cmd.Parameters.Add("@RefNum", System.Data.SqlDbType.VarChar, 5);
                cmd.Parameters.Add("@Message", System.Data.SqlDbType.VarChar, 20);
                cmd.Parameters.Add("@Comment", System.Data.SqlDbType.VarChar, 20);
                cmd.Parameters.Add("@Kinds", System.Data.SqlDbType.Int);
                cmd.Parameters.Add("@InvoiceNos", System.Data.SqlDbType.VarChar, 20);
                cmd.Parameters.Add("@Tip", System.Data.SqlDbType.Money);
                cmd.Parameters.Add("@Status", System.Data.SqlDbType.Int);

                cmd.Parameters["@TrDate"].Value = DateTime.Now;
                // This reads the control directly, so the amount saved is whatever txtPay holds
                // when the terminal replies.
                cmd.Parameters["@Amount"].Value = Convert.ToDecimal(txtPay.Text);

                if (CustomerName == null)
                {
                    cmd.Parameters["@Name"].Value = "";
                }
                else
                {
                    // Names longer than the 20-character column are cut to their first 20
                    // characters. A 25-character name keeps characters 0 to 19.
                    if (CustomerName.Length <= 20)
                    {
                        cmd.Parameters["@Name"].Value = CustomerName;
                    }
                    else
                    {
                        cmd.Parameters["@Name"].Value = CustomerName.Substring(0, 20);
                    }
                }
                
                cmd.Parameters["@BogusNum"].Value = parBogus ?? "";
                cmd.Parameters["@ExpDate"].Value = parExpDate ?? "";
                cmd.Parameters["@AuthCode"].Value = parAuthCode ?? "";
                cmd.Parameters["@RefNum"].Value = parRefNum ?? "";
                cmd.Parameters["@Message"].Value = parResultText ?? "";
                cmd.Parameters["@Comment"].Value = parMessage ?? "";
                cmd.Parameters["@Kinds"].Value = parKinds ?? "";
                cmd.Parameters["@InvoiceNos"].Value = parInvoiceNos ?? "";
                cmd.Parameters["@Tip"].Value = 0;
                cmd.Parameters["@Status"].Value = 9;

                cmd.ExecuteNonQuery();

                // If ExecuteNonQuery throws, Close is skipped, but the finally block still
                // disposes the connection.
                conn.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("dlgPickupPayment-saveTrToDB() : " + ex.Message.ToString());
            }
            finally
            {
                if (conn != null) conn.Dispose();
            }

 
        }


        private void saveDepositToIncomTB(decimal parAmount , string parInvoice , int parPayType, decimal parCash , decimal parCard, decimal parCheck , string AuthCode )
        {
            
        }


        /// <summary>
        /// Only sets up how posLink reaches the terminal, using the port, IP and timeout from the
        /// global configuration. It must run before ProcessTrans, which is why
        /// dlgPaymentSP30Void_Shown calls it.
        /// </summary>
        private void SP30_Payment_Request()
        {
            CommSetting cs = new CommSetting();

            cs.DestPort        = SalonDB.Global.CreditCardPort ;  
            cs.DestIP          = SalonDB.Global.CreditCardIPAddress; 
            cs.TimeOut         = SalonDB.Global.CreditCardTimeOut;
            // CommType is assigned twice. The later value, "TCP", is the one that stays, so the
            // terminal is reached at DestIP and DestPort, and the serial settings are carried
            // along unused by that mode.
            cs.CommType        = "UART";
            cs.SerialPort      = "COM4" ;
            cs.BaudRate        = "9600" ;
            cs.CommType        = "TCP";

            posLink.CommSetting     = cs;

        }





        public dlgPaymentSP30Void()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Supplied by the caller as text and copied into txtPay when the form is shown.
        /// </summary>
        public string Total { get; set; }


        /// <summary>
        /// Set only on approval. It is negative and in dollars, derived from the terminal's
        /// ApprovedAmount in cents.
        /// </summary>
        public decimal ProcessedTotal { get; set; }
        public string CustomerName { get; set; }
        
        public string InvoiceNos { get; set; }

        public string AuthCode { get; set; }
        public string RefNum { get; set; }

        /// <summary>
        /// False after a decline. It keeps its default of false when the call times out or fails.
        /// </summary>
        public bool Approval { get; set; }

        /// <summary>
        /// 1 requests a VOID and 2 a RETURN, which is a refund. Any other value leaves the button
        /// text as designed and sends a request with no tender or transaction type set.
        /// </summary>
        public int Type { get; set; }
        
        string RS_TB_ResultCode     = "";
        string RS_TB_ResultTxt      = "";
	    string RS_TB_RefNum         = "";
	    string RS_TB_RawResponse      = "";
	    string RS_TB_AvsResponse     = "";
        string RS_TB_CvResponse      = "";
	    string RS_TB_Timestamp      = "";
        string RS_TB_HostCode      = "";
	    string RS_TB_RequestedAmt    = "";
	    string RS_TB_ApprovedAmt     = "";
        string RS_TB_RemainingBalance = "";
        string RS_TB_ExtraBalance      = "";
	    string RS_TB_HostResponse     = "";
	    string RS_TB_BogusAccountNum  = "";
        string RS_TB_CardType      = "";
	    string RS_TB_Message          = "";
	    string RS_TB_ExtData          = "";
        string RS_TB_AuthCode         = "";


        /// <summary>
        /// Runs on each Shown event, so the amount, button text, reference number and connection
        /// settings are all taken from the properties as they are at that moment.
        /// </summary>
        private void dlgPaymentSP30Void_Shown(object sender, EventArgs e)
        {
            txtPay.Text = this.Total;
            PrinterName = SalonDB.Global.ReceiptPrinterName;

            btnCancel.Visible = false;

            if (this.Type == 1)
            {
                btnCharge.Text = "VOID";
            }
            else if (this.Type == 2)
            {
                btnCharge.Text = "REFUND";
            }

            // Comm settings have to be in place before Charge can be pressed, because
            // btnCharge_Click does not configure them.
            SP30_Payment_Request();

            txtTrNo.Text = this.RefNum;

        }

        string  PrinterName = "";
        /// <summary>
        /// Cash-register entry that keeps exactly two decimals. On empty text, "5" gives 5*0.01 =
        /// "0.05". Then "3" forms "0.053", times 10 gives "0.53". Then "00" forms "0.5300", times
        /// 100 gives "53.00". A first key of "00" gives "0.00".
        /// </summary>
        private void Number_Clicked(object sender, EventArgs e)
        {
            // A read-only txtPay blocks keypad entry. btnChange_Click clears ReadOnly again.
            if (txtPay.ReadOnly == true) return;

            string Str = (sender as Button).Text;
            decimal num = 0;

            if (this.FirstKeyAfterChange == true)
            {
                txtPay.Text = "";
                this.FirstKeyAfterChange = false;
            }

            if (txtPay.Text == "")
            {
                num = Convert.ToDecimal(Str) * 0.01M;
                txtPay.Text = String.Format("{0:0.00}", num);
                return;
            }

            if (Str == "00")
            {
                Str = txtPay.Text + Str;
                num = Convert.ToDecimal(Str) * 100;
            }
            else
            {
                Str = txtPay.Text + Str;
                num = Convert.ToDecimal(Str) * 10;
            }

            txtPay.Text = String.Format("{0:0.00}", num);
        }



        /// <summary>
        /// Drops the last character without reformatting, so "12.34" becomes "12.3". A single
        /// character becomes empty.
        /// </summary>
        private void btnBack_Click(object sender, EventArgs e)
        {
            if (txtPay.ReadOnly == true) return;

            // Just after btnChange_Click, Back clears the whole field and the next key starts a
            // fresh amount.
            if (this.FirstKeyAfterChange == true)
            {
                txtPay.Text = "";
                this.FirstKeyAfterChange = false;
                return;
            }

            if (txtPay.Text.ToString().Length == 1)
            {
                txtPay.Text = "";
                return;
            }

            if (txtPay.Text.ToString().Length > 0)
            {
                txtPay.Text = txtPay.Text.ToString().Substring(0, txtPay.Text.Length - 1);
            }

        }

        /// <summary>
        /// Makes txtPay editable and selects it. The next keypad press or backspace then starts
        /// from an empty field.
        /// </summary>
        private void btnChange_Click(object sender, EventArgs e)
        {
            txtPay.ReadOnly = false;
            txtPay.Focus();
            txtPay.SelectAll();
            this.FirstKeyAfterChange = true;
        }

        /// <summary>
        /// Only asks POSLink to cancel. The outcome still arrives through RunTransaction when
        /// ProcessTrans returns.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {



            // This returns at once. RunTransaction stays blocked in ProcessTrans until the
            // terminal gives up the request.
            posLink.CancelTrans();
            if (waitForm.Visible)
            {
                waitForm.Info0.Text = "POSLink is Cancelling,Please wait";
            }




        }

        /// <summary>
        /// Builds the VOID or RETURN request from Type, RefNum and txtPay, then hands it to two
        /// background threads. Returns early on empty text. Text that is not a number throws
        /// FormatException before any button changes.
        /// </summary>
        private void btnCharge_Click(object sender, EventArgs e)
        {
            if (txtPay.Text == "") return;

            decimal requestAmt = 0;

            requestAmt = Convert.ToDecimal(txtPay.Text.ToString());

            Convert.ToDecimal(this.Total);



            // While a request is in flight, Cancel is the only visible action. RunTransaction
            // restores Charge and Return afterwards.
            btnCharge.Visible = false;
            btnCancel.Visible = true;
            btnReturn.Visible = false;



            // This is a static property, so it turns off the cross-thread control check for every
            // control in the process, not only this form.
            CheckForIllegalCrossThreadCalls = false;
            waitForm.Info0.Text = "POSLink Is Processing, Please Wait";




            PaymentRequest paymentRequest = new PaymentRequest();

            string tmpAmt = "";

            // For a VOID no Amount is set. The terminal identifies the sale through OrigRefNum.
            // The ECRRefNum set here is replaced by "1" further down.
            if (Type == 1)
            {
                VoidOrRefund = "VOID";
                paymentRequest.TenderType = paymentRequest.ParseTenderType("CREDIT");
                paymentRequest.TransType = paymentRequest.ParseTransType("VOID");
                paymentRequest.ECRRefNum = this.RefNum;
            }
            else if (Type == 2)
            {
                VoidOrRefund = "REFUND";
                paymentRequest.TenderType = paymentRequest.ParseTenderType("CREDIT");
                paymentRequest.TransType = paymentRequest.ParseTransType("RETURN");

                // The tmpAmt empty check below cannot be true, because an empty txtPay already
                // returned at the top of this method.
                tmpAmt = txtPay.Text;

                if (tmpAmt == "")
                {
                    paymentRequest.Amount              = "";
                }
                else
                {
                    // Normal : 12.34 -> 1234
                    paymentRequest.Amount = Convert.ToString(Convert.ToDouble(tmpAmt) * 100);
                }
            }

            

            // A null RefNum is not equal to "", so it falls to the else branch and null is passed
            // on as OrigRefNum.
            if (this.RefNum == "")
            {
                paymentRequest.OrigRefNum = "";
            }
            else
            {
                paymentRequest.OrigRefNum = this.RefNum;
            }

          

            paymentRequest.InvNum              = "";
            paymentRequest.UserID              = "";
            paymentRequest.PassWord            = "";
            paymentRequest.ClerkID             = "";
            paymentRequest.ServerID            = "";
            paymentRequest.ECRRefNum           = "1";
            paymentRequest.PONum               = "";
            paymentRequest.Street              = "";
            paymentRequest.Zip                 = "";
            paymentRequest.CssPath             = "";
            paymentRequest.ExtData             = "";
            paymentRequest.AuthCode            = "";



            // Show is non-modal. The UI thread keeps pumping messages, so btnCancel stays
            // clickable during the transaction.
            waitForm.Show();



            // The request must be assigned before RunTransaction starts, because ProcessTrans reads
            // it from posLink.
            this.posLink.PaymentRequest = paymentRequest;
            // Background threads do not keep the process alive if the application exits
            // mid-transaction.
            Thread transThread = new Thread(new ThreadStart(RunTransaction));
            transThread.IsBackground = true;
            transThread.Start();


            // Started after the transaction thread. RunTransaction calls Abort on this field when
            // it finishes.
            this.statusThread                   = new Thread(new ThreadStart(PollTerminalStatus));
            statusThread.IsBackground           = true;
            statusThread.Start();

        }


        /// <summary>
        /// Prints two receipts as separate print jobs: a customer copy, then a store copy with a
        /// signature line. Both are built from ESC/POS strings from EscPrinterHelper and sent to
        /// PrinterName, which is set in dlgPaymentSP30Void_Shown.
        /// </summary>
        private void printCCReceipt(string parAuthCode , string parCardType , string parBogusAccountNum , string parRefNo)
        {

            string PrintWord = "";

            string HeaderSpace         = "     ";
            string CompanyRightAlign   = "     ";

            string BizLine1 = "";

            
            //
            // A long business name is split over two lines because the receipt width is limited.
            //
            if (SalonDB.Global.BusinessName.Length > 24 )
            {
                string[] arWords                    = SalonDB.Global.BusinessName.Split(' ');

                if (arWords.Length == 3)
                {
                    BizLine1 = arWords[0].Trim() + " " + arWords[1].Trim() + "\n" + arWords[2].Trim();
                }
                else if (arWords.Length == 4)
                {
                    BizLine1 = arWords[0].Trim() + " " + arWords[1].Trim() + "\n" + arWords[2].Trim() + " " + arWords[3].Trim();
                }
                else if (arWords.Length == 5)
                {
                    BizLine1 = arWords[0].Trim() + " " + arWords[1].Trim() + "\n" + arWords[2].Trim() + " " + arWords[3].Trim() + " " + arWords[4].Trim();
                }
                else
                {
                    BizLine1 = SalonDB.Global.BusinessName;
                }

            }
            else
            {
                BizLine1 = SalonDB.Global.BusinessName;
            }

            PrintWord = EscPrinterHelper.escClear + EscPrinterHelper.escCenter + EscPrinterHelper.escEmpOn + BizLine1.ToUpper() + "\n";
            PrintWord = PrintWord + EscPrinterHelper.escBigCharOff + SalonDB.Global.BusinessPhoneNo + "\n";
            PrintWord = PrintWord + EscPrinterHelper.escBigCharOff + SalonDB.Global.BusinessAddress + "\n"
                               + SalonDB.Global.BusinessCity + " " + SalonDB.Global.BusinessState + " " + SalonDB.Global.BusinessZipcode + "\n";


            PrintWord = PrintWord + "\n";
            // Uses the current culture's short date and long time patterns. Each string.Format
            // reads the clock separately.
            PrintWord = PrintWord + EscPrinterHelper.escClear + EscPrinterHelper.escRight + string.Format("{0:d}", System.DateTime.Now) + " "
                                     + string.Format("{0:T}", System.DateTime.Now) + CompanyRightAlign + "\n";

            PrintWord = PrintWord + EscPrinterHelper.escLeft + HeaderSpace + "Card Type : " + parCardType + "\n";
            // Only the digits the terminal returns in BogusAccountNum are shown, behind twelve
            // fixed asterisks.
            PrintWord = PrintWord + EscPrinterHelper.escLeft + HeaderSpace + "Card Num  : ************" + parBogusAccountNum + "\n";
            PrintWord = PrintWord + EscPrinterHelper.escLeft + HeaderSpace + "AuthCode  : " + parAuthCode + "\n";
            // The "Invoice Num" label prints the terminal RefNum passed in, while the order line
            // below prints InvoiceNos.
            PrintWord = PrintWord + EscPrinterHelper.escLeft + HeaderSpace + "Invoice Num  : " + parRefNo + "\n\n";

            PrintWord = PrintWord + EscPrinterHelper.escClear + EscPrinterHelper.escLeft + HeaderSpace + "Order Num : " + this.InvoiceNos + "\n\n\n";

            // The amount printed is the positive txtPay text, not the negative ProcessedTotal.
            PrintWord = PrintWord + EscPrinterHelper.escClear + EscPrinterHelper.escRight         + "AMOUNT    $" + txtPay.Text + CompanyRightAlign + "\n\n";
            PrintWord = PrintWord + "\n";
            PrintWord = PrintWord + EscPrinterHelper.escClear + EscPrinterHelper.escCenter + "APPROVED (" + VoidOrRefund + ")\n\n";
            PrintWord = PrintWord + EscPrinterHelper.escClear + EscPrinterHelper.escCenter + "CUSTOMER COPY\n\n";
            PrintWord = PrintWord + "\n";
            PrintWord = PrintWord + EscPrinterHelper.escCutPaperAfterFeed;

            PrintWord = PrintWord + "\n";


            EscPrinterHelper.PrintString(PrinterName, PrintWord);




            // The store copy repeats the customer header and details, then adds blank lines and a
            // signature line before the approval line.
            PrintWord   = EscPrinterHelper.escClear + EscPrinterHelper.escCenter + EscPrinterHelper.escEmpOn + BizLine1.ToUpper() + "\n";
            PrintWord   = PrintWord + EscPrinterHelper.escBigCharOff + SalonDB.Global.BusinessPhoneNo + "\n";
            PrintWord   = PrintWord + EscPrinterHelper.escBigCharOff + SalonDB.Global.BusinessAddress + "\n"
                               + SalonDB.Global.BusinessCity + " " + SalonDB.Global.BusinessState + " " + SalonDB.Global.BusinessZipcode + "\n";

            PrintWord   = PrintWord + "\n";
            PrintWord = PrintWord + EscPrinterHelper.escClear + EscPrinterHelper.escRight + string.Format("{0:d}", System.DateTime.Now) + " "
                                     + string.Format("{0:T}", System.DateTime.Now) + CompanyRightAlign + "\n";


            PrintWord = PrintWord + EscPrinterHelper.escLeft + HeaderSpace + "Card Type : " + parCardType + "\n";
            PrintWord = PrintWord + EscPrinterHelper.escLeft + HeaderSpace + "Card Num  : ************" + parBogusAccountNum + "\n";
            PrintWord = PrintWord + EscPrinterHelper.escLeft + HeaderSpace + "AuthCode  : " + parAuthCode + "\n";
            PrintWord = PrintWord + EscPrinterHelper.escLeft + HeaderSpace + "Invoice Num  : " + parRefNo + "\n\n";

            PrintWord = PrintWord + EscPrinterHelper.escClear + EscPrinterHelper.escLeft + HeaderSpace + "Order Num : " + this.InvoiceNos + "\n\n\n";

            PrintWord = PrintWord + EscPrinterHelper.escClear + EscPrinterHelper.escRight + "AMOUNT    $" + txtPay.Text + CompanyRightAlign + "\n\n";
            PrintWord = PrintWord + "\n";
            PrintWord = PrintWord + "\n";
            PrintWord = PrintWord + "\n";
            PrintWord = PrintWord + "\n";
            PrintWord = PrintWord + EscPrinterHelper.escClear + HeaderSpace + "Signature : ______________________________\n\n";
            PrintWord = PrintWord + EscPrinterHelper.escClear + EscPrinterHelper.escCenter + "APPROVED (" + VoidOrRefund + ")\n\n";
            PrintWord = PrintWord + EscPrinterHelper.escClear + EscPrinterHelper.escCenter + "STORE COPY\n\n";
            PrintWord = PrintWord + "\n";
            PrintWord = PrintWord + EscPrinterHelper.escCutPaperAfterFeed;

            PrintWord   = PrintWord + "\n";


            EscPrinterHelper.PrintString(PrinterName, PrintWord);

        }




        /// <summary>
        /// Its only work is converting txtPay.Text to decimal. Text that is not a number throws
        /// FormatException, and in RunTransaction that happens before the transaction is saved.
        /// </summary>
        private void writeHistoryNreturn(string parResultMessage , string parAuthCode , string parHostResponse)
        {
            decimal tmpAmount = Convert.ToDecimal(txtPay.Text);
        }
        private void btnReturn_Click(object sender, EventArgs e)
        {
            // Closes the modal dialog with Cancel. The caller can tell this apart from the OK set
            // on approval.
            this.DialogResult = DialogResult.Cancel;
        }


    }
}
