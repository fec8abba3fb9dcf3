/*
 * Runs a credit card charge or tip adjustment on a payment terminal through the POSLink library,
 * from a modal WinForms dialog with a keypad for the amount. When the form is shown it puts the
 * terminal's TCP settings on the shared PosLink and, outside tip-later mode, clicks Charge itself.
 * Charge builds a PaymentRequest and starts two background threads: one blocks in ProcessTrans,
 * the other polls terminal status. The result is marshalled back to the UI thread. There, EMV tags
 * parsed from the response's extension data fill the shared fields, the transaction is inserted
 * into CCTransactions or its tip is updated, a log line is appended, receipts print and
 * DialogResult is set.
 */
using POSLink;
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Data.SqlClient;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

namespace Salon
{
  /// <summary>
  /// Inputs such as Total, InvoiceNos, CustomerName, TransType, TipLater, RefNum and
  /// CCTransactionsID are read from public properties, and outcomes such as Approval, AuthCode,
  /// RefNum, CCardTransaction and CCTransactionsID are written back to them, so the inputs must be
  /// set before the form is shown.
  /// </summary>
  public class dlgPaymentSP30 : System.Windows.Forms.Form

  {
    /// <summary>
    /// When true, the next keypad digit or backspace clears txtPay first, so a new amount replaces
    /// the selected one instead of being appended to it.
    /// </summary>
    private bool FirstKeyAfterChange = false;
    private string PrinterName = "";
    /// <summary>
    /// Holds the code mapped from the terminal's PLEntryMode by getEMVData or getNameOnCard: "0"
    /// becomes "3", "1" becomes "21", "4" becomes "1", and anything else becomes "99" followed by
    /// the raw value; entry-mode labels and receipt lines key off these codes.
    /// </summary>
    private string EntryKind = "";
    /// <summary>
    /// Cardholder name from the PLNameOnCard tag; it is stored as NameOnCard and printed under the
    /// merchant copy's signature line.
    /// </summary>
    private string nameOnCard = "";
    /// <summary>
    /// EMV values read by getEMVData only for chip entries; each parse resets them to empty first,
    /// so a non-chip transaction leaves them empty rather than keeping an earlier card's values.
    /// </summary>
    private string emvTC = "";
    private string emvTVR = "";
    private string emvAID = "";
    private string emvTSI = "";
    private string emvATC = "";
    private string appLaB = "";
    private string CVM = "";
    private string CARDBIN = "";
    private string ExtDate = "";
    /// <summary>
    /// Raw PLEntryMode value before mapping; printCCReceipt receives it and adds the AID and TC
    /// lines only when it is "4".
    /// </summary>
    private string PLEntryMode = "";

    private string chargeUsingTokenURL = "https://secure.suregate.net/ws/cardsafe.asmx/ProcessCreditCard?";


    WaitForm waitForm = new WaitForm();

    /// <summary>
    /// The only PosLink instance. RunTransaction and PollTerminalStatus both use it, and the Cancel
    /// button uses it from the UI thread.
    /// </summary>
    private PosLink posLink = new PosLink();
    /// <summary>
    /// Outcome of the last ProcessTrans call, written on the transaction thread and read inside the
    /// Invoke block that follows it.
    /// </summary>
    private ProcessTransResult result = new ProcessTransResult();


    /// <summary>
    /// Added to panel4 at load. When checked, a full approval skips receipt printing; partial
    /// approvals print regardless.
    /// </summary>
    BigCheckBox cbNoPrint = new BigCheckBox();

    public Pos pos;

    private delegate void myDelegate1();

    public string TestParameter { get; set; }
    public SalonDB.CCTransaction CCardTransaction { get; set; }

    /// <summary>
    /// OriginalTotal, Discount, Tax and FinalCardAmountDue are read only by printCCReceipt, to
    /// decide whether the subtotal and discount lines appear.
    /// </summary>
    public decimal OriginalTotal { get; set; }
    public decimal Discount { get; set; }
    public decimal Tax { get; set; }
    public decimal FinalCardAmountDue { get; set; }

    /// <summary>
    /// Saved as Zeropay on every inserted row; when above zero the receipts split the charge into
    /// TOTAL (amount minus ZeroPay) and a line labelled with ZeropayDescription.
    /// </summary>
    public decimal ZeroPay
    { get; set; }

    /// <summary>
    /// Amount due as text. It is copied into txtPay when the form is shown and compared with
    /// ProcessedTotal to decide the "* " invoice prefix.
    /// </summary>
    public string Total { get; set; }
    /// <summary>
    /// Requested amount from the response, in dollars; the separate-terminal path sets it from
    /// txtPay instead.
    /// </summary>
    public decimal ProcessedTotal { get; set; }
    public string CustomerName { get; set; }
    public string InvoiceNos { get; set; }
    public int CustomerID { get; set; }
    public bool boEditInvoice { get; set; }
    /// <summary>
    /// "ADJUST" makes the charge a tip adjustment against RefNum and enables the keypad at load;
    /// any other value sends a SALE.
    /// </summary>
    public string TransType { get; set; }
    public string AuthCode { get; set; }
    public bool Approval { get; set; }
    public string RefNum { get; set; }
    /// <summary>
    /// The value "TipLater" stops the automatic charge when the form is shown and relabels the
    /// Charge button.
    /// </summary>
    public string TipLater { get; set; }
    /// <summary>
    /// Row ID returned by the last insert in saveTrToDB, or -1 if that insert failed; updateTip
    /// uses it as the row to update.
    /// </summary>
    public int CCTransactionsID { get; set; }
    public int PrepayOrPickup { get; set; }
    public decimal PickupAmt { get; set; }
    public string RefNo { get; set; }
    /// <summary>
    /// BPartialApproved, RefNo and PartialApprovedAmount are set only on a partial approval.
    /// </summary>
    public bool BPartialApproved { get; set; }
    public string PartialApprovedAmount { get; set; }
    /// <summary>
    /// ApprovedAmount and ReqeustAmount are in dollars, converted from the cent strings in the
    /// response.
    /// </summary>
    public decimal ApprovedAmount { get; set; }
    public decimal ReqeustAmount { get; set; }
    public string TokenNo { get; set; }

    public string Last4 { get; set; }
    public string ExpDate { get; set; }
    public string CardType { get; set; }

    private string accountInfo;
    private string addressZipcode;
    Thread statusThread;

    public string AccountInfo
    {
      get { return accountInfo; }
      set { accountInfo = value; }
    }

    public string AddressZipcode
    {
      get { return addressZipcode; }
      set { addressZipcode = value; }
    }

    public dlgPaymentSP30()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Places the no-print checkbox. In ADJUST mode it also turns on the keypad buttons, which
    /// start disabled.
    /// </summary>
    private void dlgPaymentSP30_Load(object sender, EventArgs e)
    {
      cbNoPrint.Location = new Point(530, 12);
      cbNoPrint.ForeColor = Color.DarkRed;
      cbNoPrint.Font = new Font("Arial", 18, FontStyle.Bold);
      panel4.Controls.Add(cbNoPrint);

      if (TransType == "ADJUST")
      {
        enableNumberPad();
      }
    }

    private void dlgPaymentSP30_Shown(object sender, EventArgs e)
    {
      txtPay.Text = Total;
      PrinterName = SalonDB.Global.ReceiptPrinterName;

      btnCancel.Visible = false;

      cbNoPrint.Visible = false;

      bool chargeUsingToken = TokenNo != "" ? true : false;
      // Comm settings must be on posLink before the automatic charge below starts ProcessTrans.
      SP30_Payment_Request();


      // Any TipLater value other than "TipLater", null included, charges Total at once; in
      // tip-later mode txtPay is left editable and the user confirms with Process Tip.
      if (TipLater != "TipLater")
        btnCharge.PerformClick();
      else if (TipLater == "TipLater")
      {
        btnCharge.Text = "Process Tip";
        btnChange.Visible = false;
        txtPay.ReadOnly = false;
      }
    }



    //Number Pad (Keypad) Handlers..
    private void Number_Clicked(object sender, EventArgs e)
    {

      // Keypad input is ignored while txtPay is read-only, which lasts until tip-later mode or
      // btnChange makes it editable.
      if (txtPay.ReadOnly == true)
        return;

      string formerValue = (sender as Button).Text;
      decimal newValue =  0;

      if (FirstKeyAfterChange == true)
      {
        txtPay.Text = "";
        FirstKeyAfterChange = false;
      }

      // On an empty box the key becomes the cents: "5" gives 0.05.
      if (txtPay.Text == "")
      {
        newValue =  Convert.ToDecimal(formerValue) / 100;
        txtPay.Text = string.Format("{0:0.00}", newValue);
        return;
      }

      // Otherwise the key is appended to the text and the number shifted left. "0.05" then "3"
      // gives "0.053" times 10 = 0.53, and "0.53" then "00" gives "0.5300" times 100 = 53.00, so
      // digits enter from the right with two decimals kept.
      if (formerValue == "00")
      {
        formerValue = txtPay.Text + formerValue;
        newValue =  Convert.ToDecimal(formerValue) * 100;
      }
      else
      {
        formerValue = txtPay.Text + formerValue;
        newValue =  Convert.ToDecimal(formerValue) * 10;
      }

      txtPay.Text = string.Format("{0:0.00}", newValue);
    }

    /// <summary>
    /// Backspace trims the last character of the text as is, without re-shifting. "53.00" becomes
    /// "53.0", and a following "7" then gives "53.07" times 10 = 530.70.
    /// </summary>
    private void btnBack_Click(object sender, EventArgs e)
    {
      if (txtPay.ReadOnly == true)
        return;

      if (FirstKeyAfterChange == true)
      {
        txtPay.Text = "";
        FirstKeyAfterChange = false;
        return;
      }

      if (txtPay.Text.ToString().Length == 1)
      {
        txtPay.Text = "";
        return;
      }
      if (txtPay.Text.ToString().Length > 0)
          txtPay.Text = txtPay.Text.ToString().Substring(0, txtPay.Text.Length - 1);
    }
    /// <summary>
    /// With Cancel hidden, this makes txtPay editable, selects its text and arms
    /// FirstKeyAfterChange so the next key starts a fresh amount; otherwise it only shows Return.
    /// </summary>
    private void btnChange_Click(object sender, EventArgs e)
    {
      if (btnCancel.Visible == false)
      {
        txtPay.ReadOnly = false;
        txtPay.Focus();
        txtPay.SelectAll();
        FirstKeyAfterChange = true;
      }
      else
      {
        btnReturn.Visible = true;
      }
    }

    private void btnCancel_Click(object sender, EventArgs e)
    {
      // CancelTrans is called from the UI thread while ProcessTrans is still blocked on the
      // transaction thread, using the same posLink.
      posLink.CancelTrans();
      if (waitForm.Visible == true)
      {
        waitForm.Info0.Text = "POSLink is Cancelling, Please wait";
      }
      // Stops the status poller. RunTransaction returns on its own once the terminal reports the
      // cancel.
      statusThread.Abort();
    }

    /// <summary>
    /// Validates the amount, locks the buttons, builds the terminal request and starts the
    /// transaction and status threads. An empty amount returns silently.
    /// </summary>
    private void btnCharge_Click(object sender,  EventArgs e)
    {
      if (txtPay.Text == "")
          return;

      decimal minimumAmount = (decimal).03;

      // Amounts under 0.03, such as "0.02", are refused with a message and nothing is sent.
      if (Convert.ToDecimal(txtPay.Text) < minimumAmount)
      {
        new dlgOK()
        {
          StrInformation = "Payment cannot be less than due amount!"
        }.ShowDialog();

        return;
      }

      // Charge, Cancel and Terminal are hidden and Return is disabled until RunTransaction's UI
      // block restores Charge and Return, so no second charge can start while one is pending.
      btnCharge.Visible = false;
      btnCancel.Visible = false;
      btnTerminal.Visible = false;
      btnReturn.Enabled = false;

      // RunTransaction hands its control updates to the UI thread through Invoke. This still turns
      // off the WinForms cross-thread check.
      CheckForIllegalCrossThreadCalls = false;
      waitForm.Info0.Text = "Creditcard Is Processing, Please Insert it.";

      PaymentRequest paymentRequest = new PaymentRequest();
      paymentRequest.TenderType = paymentRequest.ParseTenderType("CREDIT");

      // ADJUST is sent against the original RefNum; anything else is a SALE with an empty original
      // reference.
      if (TransType == "ADJUST")
        paymentRequest.TransType = paymentRequest.ParseTransType("ADJUST");
      else
        paymentRequest.TransType = paymentRequest.ParseTransType("SALE");

      string Amt = txtPay.Text;

      if (Amt == "")
      {
        paymentRequest.Amount = "";
      }
      else
      {
        // The terminal takes the amount in cents as a plain number: "12.50" becomes 1250 and is
        // sent as "1250".
        paymentRequest.Amount = Convert.ToString(Convert.ToDouble(Amt) * 100 );
      }

      if (TransType == "ADJUST")
        paymentRequest.OrigRefNum = RefNum;
      else
        paymentRequest.OrigRefNum = "";

      paymentRequest.InvNum = "";
      paymentRequest.UserID = "";
      paymentRequest.PassWord = "";
      paymentRequest.ClerkID = "";
      paymentRequest.ServerID = "";
      paymentRequest.ECRRefNum = "1";
      paymentRequest.PONum = "";
      paymentRequest.Street = "";
      paymentRequest.Zip = "";
      paymentRequest.CssPath = "";
      paymentRequest.ExtData = "";
      paymentRequest.AuthCode = "";

      waitForm.Show();

      // The request must be on posLink before ProcessTrans runs on the transaction thread started
      // below.
      posLink.PaymentRequest = paymentRequest;

      // RunTransaction blocks on ProcessTrans while PollTerminalStatus polls terminal status. Both
      // are background threads, so neither keeps the process alive after the form closes.
      Thread transThread = new Thread(new ThreadStart(RunTransaction));


      #region Asynchronously with Action Delegate
      statusThread = new Thread(new ThreadStart(PollTerminalStatus));
      #endregion

      // Run threads...
      transThread.IsBackground = true;
      transThread.Start();

      statusThread.IsBackground = true;
      statusThread.Start();
    }

    private void threadTrans()
    {

    }

  /// <summary>
  /// Runs on the background thread. It blocks in ProcessTrans, then does all result handling inside
  /// one Invoke, so UI changes, database writes, printing and dialogs run on the UI thread.
  /// Branches are: terminal OK with ResultCode "000000" (partial or full approval), terminal OK
  /// with any other code (decline), timeout, and other failures. An exception closes the wait form
  /// and leaves through Return.
  /// </summary>
  private void RunTransaction()
  {
    try
    {
      myDelegate1 ThreadWork = new myDelegate1(threadTrans);

      result = posLink.ProcessTrans();

      this.Invoke(ThreadWork);

      this.Invoke((MethodInvoker)delegate
      {
      waitForm.Hide();

      // OK means the exchange with the terminal completed; whether the card was approved is
      // decided by ResultCode below.
      if (result.Code == ProcessTransResultCode.OK)
      {
        // Cleared first so that a missing response leaves no card data from an earlier attempt.
        CardType = "";
        nameOnCard = "";

        PaymentResponse paymentReport = posLink.PaymentResponse;

        if (paymentReport != null && paymentReport.ResultCode != null)
        {
          string resultCode = paymentReport.ResultCode;
          string resultText =  paymentReport.ResultTxt;
          string refNum =  paymentReport.RefNum;
          string rawResponse = paymentReport.RawResponse;
          string avsResult =  paymentReport.AvsResponse;
          string cvResult =  paymentReport.CvResponse;
          string timeStamp =  paymentReport.Timestamp;
          string gatewayResultCode =  paymentReport.HostCode;
          string amount =  paymentReport.RequestedAmount;
          string approvedAmount =  paymentReport.ApprovedAmount;
          string remainingBalance =  paymentReport.RemainingBalance;
          string remainingAmount =  paymentReport.ExtraBalance;
          string tdsResponse =  paymentReport.HostResponse;
          string bogusAccountNum =  paymentReport.BogusAccountNum;
          string cardType =  paymentReport.CardType;
          string comment =  paymentReport.Message;
          string extData =    paymentReport.ExtData;
          string authCode =   paymentReport.AuthCode;

          CardType = cardType;
          string extensionData = extData;

          // "000000" is treated as approved; every other ResultCode goes to the decline branch.
          if (resultCode == "000000")
          {
            // Must run before the entry mode is chosen and before saving, because it sets
            // EntryKind, nameOnCard and the EMV fields that the following steps read.
            getEMVData(extensionData);

            string entryMode = "";
            // Mapped codes become labels: "1" chip, "21" swiped, "3" key in; any other code leaves
            // the label empty.
            if (EntryKind == "1")
            {
              entryMode = "Chip";
            }
            else if (EntryKind == "21")
            {
              entryMode = "Swipped";
            }

            if (EntryKind == "3")
            {
              entryMode = "Key In";
            }

            // Response amounts are in cents. A requested "5000" and approved "3000" give 50.00 and
            // 30.00, which takes the partial-approval branch.
            ReqeustAmount = Convert.ToDecimal(paymentReport.RequestedAmount) * 0.01m;
            ApprovedAmount = Convert.ToDecimal(paymentReport.ApprovedAmount) * 0.01m;

            if (ReqeustAmount > ApprovedAmount)
            {
              RefNo = refNum;
              BPartialApproved = true;
              PartialApprovedAmount = ApprovedAmount.ToString();

              // txtPay is set to the approved amount before saving, because saveTrToDB stores
              // txtPay as the amount and the merchant copy prints it. The partial row is saved
              // with Kinds "22" and a "* " invoice prefix.
              txtPay.Text = PartialApprovedAmount;

              CCardTransaction = new SalonDB.CCTransaction();
              CCardTransaction.AID = emvAID;
              CCardTransaction.Amount = Convert.ToDecimal(paymentReport.ApprovedAmount);
              CCardTransaction.AuthCode = paymentReport.AuthCode;
              CCardTransaction.BatchNum = "-1";
              CCardTransaction.BogusNum = paymentReport.BogusAccountNum;
              CCardTransaction.CardType = paymentReport.CardType;
              CCardTransaction.Comment = "";
              CCardTransaction.EntryMode = entryMode;
              CCardTransaction.ExpDate = "";
              CCardTransaction.ID = -1;
              CCardTransaction.InvoiceNo = (InvoiceNos);
              CCardTransaction.Kinds = 1;
              CCardTransaction.Message = "";
              CCardTransaction.Name = (CustomerName);
              CCardTransaction.NameOnCard = (CustomerName);
              CCardTransaction.RefNum = paymentReport.RefNum;
              CCardTransaction.Status = 1;
              CCardTransaction.StrExt1 = "";
              CCardTransaction.StrExt2 = "";
              CCardTransaction.TC = emvTC;
              CCardTransaction.Tip = 0;
              CCardTransaction.TrDate = System.DateTime.Now;
              CCardTransaction.Zeropay = ZeroPay;

              writeMessageToFile(paymentReport.BogusAccountNum + " :" + paymentReport.ApprovedAmount + " " + paymentReport.AuthCode + " " + paymentReport.ResultCode + " "
                + paymentReport.ResultTxt + paymentReport.RefNum + " " + paymentReport.ExtData);

              saveTrToDB(paymentReport.BogusAccountNum, "",
                paymentReport.AuthCode,
                paymentReport.RefNum,
                paymentReport.ResultTxt,
                paymentReport.Message, "22", "* " + InvoiceNos,
                emvAID,
                emvTC,
                entryMode);

              printCCReceipt(paymentReport.AuthCode, paymentReport.CardType, paymentReport.BogusAccountNum, paymentReport.RefNum, emvAID, emvTC, PLEntryMode);

              DialogResult = DialogResult.OK;
            }
            else
            {
              CCardTransaction = new SalonDB.CCTransaction();
              CCardTransaction.AID = emvAID;
              CCardTransaction.Amount = Convert.ToDecimal(paymentReport.ApprovedAmount);
              CCardTransaction.AuthCode = paymentReport.AuthCode;
              CCardTransaction.BatchNum = "-1";
              CCardTransaction.BogusNum = paymentReport.BogusAccountNum;
              CCardTransaction.CardType = paymentReport.CardType;
              CCardTransaction.Comment = "";
              CCardTransaction.EntryMode = entryMode;
              CCardTransaction.ExpDate = "";
              CCardTransaction.ID = -1;
              CCardTransaction.InvoiceNo = (InvoiceNos);
              CCardTransaction.Kinds = 1;
              CCardTransaction.Message = "";
              CCardTransaction.Name = (CustomerName);
              CCardTransaction.NameOnCard = (CustomerName);
              CCardTransaction.RefNum = paymentReport.RefNum;
              CCardTransaction.Status = 1;
              CCardTransaction.StrExt1 = "";
              CCardTransaction.StrExt2 = "";
              CCardTransaction.TC = emvTC;
              CCardTransaction.Tip = 0;
              CCardTransaction.TrDate = System.DateTime.Now;
              CCardTransaction.Zeropay = ZeroPay;

              // A receipt is printed here only when the no-print box is clear, the transaction is
              // not an ADJUST, and CombineCCReceipt is exactly the string "False".
              if (cbNoPrint.Checked == false)
              {
                if (TransType != "ADJUST")
                {
                  if (SalonDB.PosSystemConfig.CombineCCReceipt == "False")
                  {
                    printCCReceipt(paymentReport.AuthCode, paymentReport.CardType, paymentReport.BogusAccountNum, paymentReport.RefNum, emvAID, emvTC, PLEntryMode);
                  }
                }
              }

              writeMessageToFile(paymentReport.BogusAccountNum + " :" + paymentReport.ApprovedAmount + " " + paymentReport.AuthCode + " " + paymentReport.ResultCode + " "
                + paymentReport.ResultTxt + paymentReport.RefNum + " " + paymentReport.ExtData);

              Approval = true;
              AuthCode = authCode;
              RefNum = refNum;

              // Requested amount in dollars: "4500" gives 45.00.
              ProcessedTotal = Convert.ToDecimal(paymentReport.RequestedAmount) * 0.01m;

              // Keeps the first 20 characters, which fits the 20-character InvoiceNos column.
              if (InvoiceNos.Length > 20)
                InvoiceNos = InvoiceNos.Substring(0, 20);


              // An ADJUST updates the tip on the existing row CCTransactionsID instead of
              // inserting a new one.
              if (TransType == "ADJUST")
              {
                updateTip();
              }
              else
              {
                // When more was charged than Total, for example 45.00 against "40.00", the invoice
                // is stored as "* " plus the invoice number; otherwise it is stored plainly. Kinds
                // carries the mapped EntryKind code.
                if (ProcessedTotal > Convert.ToDecimal(Total))
                  saveTrToDB(paymentReport.BogusAccountNum, "",
                        paymentReport.AuthCode,
                        paymentReport.RefNum,
                        paymentReport.ResultTxt,
                        paymentReport.Message, EntryKind, "* " + InvoiceNos,
                        emvAID,
                        emvTC,
                        entryMode);
                else
                  saveTrToDB(paymentReport.BogusAccountNum, "",
                        paymentReport.AuthCode,
                        paymentReport.RefNum,
                        paymentReport.ResultTxt,
                        paymentReport.Message, EntryKind, InvoiceNos,
                        emvAID,
                        emvTC,
                        entryMode);
              }

              DialogResult = DialogResult.OK;
            }
          }
          else
          {
            Approval = false;

            writeMessageToFile(paymentReport.BogusAccountNum + " :" + paymentReport.ApprovedAmount + " " + paymentReport.AuthCode + " " + paymentReport.ResultCode + " "
              + paymentReport.ResultTxt + paymentReport.RefNum + " " + paymentReport.ExtData);

            // A result text of ABORTED, in any letter case, is logged but not stored. Other
            // declines are inserted with AuthCode "-1", which saveTrToDB turns into Status -1.
            if (paymentReport.ResultTxt.ToUpper() != "ABORTED")
            {
              saveTrToDB(paymentReport.BogusAccountNum, "",
                 "-1",
                 paymentReport.RefNum,
                 paymentReport.ResultTxt,
                 paymentReport.Message, "1", InvoiceNos,
                 "",
                 "",
                 "");

            }

            // The form drops TopMost while the message dialog, itself topmost, is open, so the
            // message shows above it; TopMost is restored afterwards.
            TopMost = false;

            new dlgOK()
            {
              TopMost = true,
              StrInformation = paymentReport.ResultTxt + " : " + paymentReport.Message,
            }.ShowDialog();

            TopMost = true;

            // Return is re-enabled so the user can leave after a decline; Charge is restored at
            // the end of the block.
            btnReturn.Enabled = true;
          }

        }
        else
        {
          System.Windows.Forms.MessageBox.Show("Unknown error: pg.PaymentResponse is null.");
        }
      }
      else if (result.Code == ProcessTransResultCode.TimeOut)
      {
        TopMost = false;

        new dlgOK()
        {
          TopMost = true,
          StrInformation = "Action Timeout!",
        }.ShowDialog();

        TopMost = true;
      }
      else  // Process Failures..
      {
        TopMost = false;

        new dlgOK()
        {
          TopMost = true,
          StrInformation = "Error Processing Payment "+result.Msg,
        }.ShowDialog();

        TopMost = true;
      
      }
      // Runs after every branch: it restores Charge and Return and stops the poller. On approval
      // DialogResult has already been set, which closes the modal form.
      Focus();
      btnCharge.Enabled = true;
      btnCharge.Visible = true;
      btnReturn.Enabled = true;
      statusThread.Abort();
      });
    }
    catch (Exception ex)
    {
      // Shows a retry message, stops the poller, closes the wait form and clicks Return, which
      // sets DialogResult to Cancel.
      this.Invoke((MethodInvoker)delegate
      {
      TopMost = false;

      new dlgOK()
      {
        TopMost = true,
        StrInformation = "Error - Please Try again.",
      }.ShowDialog();

        TopMost = true;

            statusThread.Abort();
            waitForm.Close();
            btnReturn.Enabled = true;
            btnReturn.PerformClick();
      });
      }
    }

    /// <summary>
    /// Pulls tag values out of the extension data by splitting on the opening and then the closing
    /// tag. PLNameOnCard may be missing, which gives "". PLEntryMode is required: if it is absent,
    /// indexing [1] throws, the catch shows a message, and EntryKind keeps its previous value. For
    /// chip entries, a missing TC, TVR, AID, TSI, ATC or APPLAB tag throws the same way and stops
    /// the remaining reads.
    /// </summary>
    private void getEMVData(string parData)
    {
      try
      {
        nameOnCard = "";
        appLaB = "";
        emvAID = "";
        emvATC = "";
        emvTC = "";
        emvTSI = "";
        emvTVR = "";

        // For "x<PLNameOnCard>ABC</PLNameOnCard>y", the first split gives "x" and
        // "ABC</PLNameOnCard>y", and the second gives "ABC" and "y", so element 0 is the value.
        string[] stringElements = parData.Split(new[] { "<PLNameOnCard>" }, StringSplitOptions.None);

        if (stringElements.Count() >=2)
        {
          string[] childitemContent = stringElements[1].Split(new[] { "</PLNameOnCard>" }, StringSplitOptions.None);

          if (childitemContent.Count() > 1)
            nameOnCard = childitemContent[0];
          else
            nameOnCard = "";
        }
        else
        {
          nameOnCard = "";
        }
        

        stringElements = parData.Split(new[] { "<PLEntryMode>" }, StringSplitOptions.None)[1].Split(new[] { "</PLEntryMode>" }, StringSplitOptions.None);

        // The raw value is kept in PLEntryMode before EntryKind is mapped.
        EntryKind = PLEntryMode = stringElements[0];

        if (stringElements[0] == "0")
          EntryKind = "3";
        else if (stringElements[0] == "1")
          EntryKind = "21";
        else if (stringElements[0] == "4")
          EntryKind = "1";
        else
          EntryKind = "99" + stringElements[0];

        
        // Only chip entries, raw "4" mapped to "1", go on to read the EMV tags.
        if (EntryKind != "1")
          return;

        stringElements = parData.Split(new[] { "<TC>" }, StringSplitOptions.None)[1].Split(new[] { "</TC>" }, StringSplitOptions.None);
        emvTC = stringElements[0];

        
        stringElements = parData.Split(new[] { "<TVR>" }, StringSplitOptions.None)[1].Split(new[] { "</TVR>" }, StringSplitOptions.None);
        emvTVR = stringElements[0];


        stringElements = parData.Split(new[] { "<AID>" }, StringSplitOptions.None)[1].Split(new[] { "</AID>" }, StringSplitOptions.None);
        emvAID = stringElements[0];


        stringElements = parData.Split(new[] { "<TSI>" }, StringSplitOptions.None)[1].Split(new[] { "</TSI>" }, StringSplitOptions.None);
        emvTSI = stringElements[0];


        stringElements = parData.Split(new[] { "<ATC>" }, StringSplitOptions.None)[1].Split(new[] { "</ATC>" }, StringSplitOptions.None);
        emvATC = stringElements[0];

        stringElements = parData.Split(new[] { "<APPLAB>" }, StringSplitOptions.None)[1].Split(new[] { "</APPLAB>" }, StringSplitOptions.None);
        appLaB = stringElements[0];

        // The application label is cut to its first 10 characters.
        if (appLaB.Length >10)
          appLaB = appLaB.Substring(0,10);
      }
      catch (Exception ex)
      {
        MessageBox.Show("NameOnCard(): " + ex.ToString());
      }
    }


 /// <summary>
 /// Loops until the thread is aborted, reading the reported status from the shared posLink and
 /// showing a message box for statuses 0 through 4; other values show nothing. MessageBox.Show
 /// blocks this thread until dismissed, so the next poll waits for it.
 /// </summary>
 private void PollTerminalStatus()
  {
    int status = 9;
    while (true)
    {
      status = posLink.GetReportedStatus();

      if (status == 0)
        System.Windows.Forms.MessageBox.Show("Ready for swipe card/input account.");
      else if (status == 1)
        System.Windows.Forms.MessageBox.Show("Ready for PIN entry.");
      else if (status == 2)
        System.Windows.Forms.MessageBox.Show("Ready for Signature.");
      else if (status == 3)
        System.Windows.Forms.MessageBox.Show("Ready for Online Processing.");
      else if (status == 4)
        System.Windows.Forms.MessageBox.Show("Ready for second card input.");
    }
  }

    /// <summary>
    /// Inserts one CCTransactions row and stores the new identity in CCTransactionsID. The amount
    /// comes from txtPay and the card type and name from fields, not from the arguments. Errors are
    /// shown in a message box and not rethrown.
    /// </summary>
    private void saveTrToDB(string parBogus, string parExpDate, string parAuthCode, string parRefNum, string parResultText,string parMessage, string parKinds,string parInvoiceNos,string parAID,string parTC,string parEntryMode)
    {
      try
      {
        // Reset first so that a failed insert leaves -1.
        CCTransactionsID = -1;

        using (SqlConnection con = new SqlConnection(SalonDB.Global.DB_REMOTE_CONNECT_INFO))
        {

        con.Open();
        
        SqlCommand cmd = con.CreateCommand();
        var trDate = DateTime.Now;

        // Sales from midnight to 03:59 are dated to the previous day: one made at 02:15 is stored
        // as 23:59:58 of the day before. Hours 0 to 3 are always AM, so both tests select the same
        // hours.
        if (trDate.ToString("tt", System.Globalization.CultureInfo.InvariantCulture) == "AM" &&  trDate.Hour >= 0 && trDate.Hour <= 3)
        {
          trDate = trDate.AddDays(-1);
          trDate = new DateTime(trDate.Year,trDate.Month,trDate.Day,23,59,58);
        }

        // The trailing SELECT returns the identity created by this insert, read below through
        // ExecuteScalar.
        cmd.CommandText = "insert into CCTransactions ( TrDate, Amount, Name, BogusNum, ExpDate, AuthCode, RefNum, Message, Comment, Kinds, InvoiceNos, Tip, Status, NameOnCard, CardType, BatchNum, Zeropay, AID, TC, EntryMode  )  values (@TrDate, @Amount, @Name, @BogusNum, @ExpDate, @AuthCode, @RefNum, @Message, @Comment, @Kinds, @InvoiceNos, @Tip, @Status, @NameOnCard, @CardType, @BatchNum, @Zeropay, @AID, @TC, @EntryMode );SELECT CAST(scope_identity() AS int); ";

        cmd.Parameters.Add("@TrDate", SqlDbType.DateTime);
        cmd.Parameters.Add("@Amount", SqlDbType.Money);
        cmd.Parameters.Add("@Name", SqlDbType.VarChar, 20);
        cmd.Parameters.Add("@BogusNum", SqlDbType.VarChar, 4);
        cmd.Parameters.Add("@ExpDate", SqlDbType.VarChar, 6);
        cmd.Parameters.Add("@AuthCode", SqlDbType.VarChar, 15);
        cmd.Parameters.Add("@RefNum", SqlDbType.VarChar, 5);
        cmd.Parameters.Add("@Message", SqlDbType.VarChar, 20);
        cmd.Parameters.Add("@Comment", SqlDbType.VarChar, 20);
        cmd.Parameters.Add("@Kinds", SqlDbType.Int);
        cmd.Parameters.Add("@InvoiceNos", SqlDbType.VarChar, 20);
        cmd.Parameters.Add("@Tip", SqlDbType.Money);
        cmd.Parameters.Add("@Status", SqlDbType.Int);
        cmd.Parameters.Add("@CardType", SqlDbType.VarChar, 20);
        cmd.Parameters.Add("@NameOnCard", SqlDbType.VarChar, 20);

        cmd.Parameters.Add("@BatchNum", SqlDbType.VarChar, 10);
        cmd.Parameters.Add("@Zeropay", SqlDbType.Money);
        cmd.Parameters.Add("@AID", SqlDbType.VarChar, 30);
        cmd.Parameters.Add("@TC", SqlDbType.VarChar, 30);
        cmd.Parameters.Add("@EntryMode", SqlDbType.VarChar, 15);

        cmd.Parameters["@TrDate"].Value = trDate;
        cmd.Parameters["@Amount"].Value = Convert.ToDecimal(txtPay.Text);

        // Name is cut to 20 characters; null becomes "".
        if (CustomerName != null)
        {
          if (CustomerName.Length <= 20)
          {
            cmd.Parameters["@Name"].Value = (CustomerName);
          }
          else
          {
            cmd.Parameters["@Name"].Value = CustomerName.Substring(0, 20);
          }
        }
        else
        {
          cmd.Parameters["@Name"].Value = "";
        }

        // Null string arguments become "", so these parameters never carry null; AID, TC and
        // EntryMode are passed unchanged.
        cmd.Parameters["@BogusNum"].Value = (parBogus == null) ? "" : parBogus;
        cmd.Parameters["@ExpDate"].Value = (parExpDate == null) ? "" : parExpDate;
        cmd.Parameters["@AuthCode"].Value = (parAuthCode == null) ? "" : parAuthCode;
        cmd.Parameters["@RefNum"].Value = (parRefNum == null) ? "" : parRefNum;
        cmd.Parameters["@Message"].Value = (parResultText == null) ? "" : parResultText;
        cmd.Parameters["@Comment"].Value = (parMessage == null) ? "" : parMessage;
        cmd.Parameters["@Kinds"].Value = (parKinds == null) ? "" : parKinds;
        cmd.Parameters["@InvoiceNos"].Value = (parInvoiceNos == null) ? "" : parInvoiceNos;
        cmd.Parameters["@Tip"].Value = 0;

        cmd.Parameters["@CardType"].Value = (CardType == null) ? "" : CardType;
        cmd.Parameters["@nameOnCard"].Value = (nameOnCard == null) ? "" : nameOnCard;

        cmd.Parameters["@BatchNum"].Value = "-1";
        cmd.Parameters["@Zeropay"].Value = ZeroPay;
        cmd.Parameters["@AID"].Value = parAID;
        cmd.Parameters["@TC"].Value = parTC;

        cmd.Parameters["@EntryMode"].Value = parEntryMode;

        // Status -1 marks rows whose auth code is "-1" (declines); all others get 1, including
        // "Terminal" rows.
        if (parAuthCode == "-1")
        {
          cmd.Parameters["@Status"].Value = -1;
        }
        else
        {
          cmd.Parameters["@Status"].Value = 1;
        }

        CCTransactionsID = (int)cmd.ExecuteScalar();

        con.Close();
        }

      }
      catch (Exception ex)
      {
        MessageBox.Show(" saveTrToDB() : " + ex.Message.ToString());
      }
    }

    /// <summary>
    /// Writes txtPay as the tip to four tables in turn on one connection: the CCTransactions row
    /// CCTransactionsID (Status 2), the order, the first order_details row of that order, and its
    /// payments. InvoiceNos is used as the numeric order id. Each statement commits on its own, so
    /// if one throws, the earlier updates stay applied and the error is shown.
    /// </summary>
    private void updateTip()
    {
      try
      {
        using (SqlConnection con = new SqlConnection(SalonDB.Global.DB_REMOTE_CONNECT_INFO))
        {
        con.Open();
        SqlCommand cmd = con.CreateCommand();

        cmd.CommandText = "Update CCTransactions set Tip=@Tip, Status=@Status Where ID = @ID ";

        cmd.Parameters.Add("@Tip", SqlDbType.Money);
        cmd.Parameters.Add("@Status", SqlDbType.Int);
        cmd.Parameters.Add("@ID", SqlDbType.Int);

        cmd.Parameters["@Tip"].Value = Convert.ToDecimal(txtPay.Text);
        cmd.Parameters["@Status"].Value = 2;
        cmd.Parameters["@ID"].Value = CCTransactionsID;

        cmd.ExecuteNonQuery();


        SqlCommand cmdOrders = con.CreateCommand();

        cmdOrders.CommandText = "update orders set order_tip =@Tip Where order_id = @ID  ";

        cmdOrders.Parameters.Add("@Tip", SqlDbType.Money);
        cmdOrders.Parameters.Add("@ID", SqlDbType.BigInt);

        cmdOrders.Parameters["@Tip"].Value = Convert.ToDecimal(txtPay.Text);
        // InvoiceNos is a string sent as BigInt; a non-numeric value makes the command fail and
        // ends in the catch.
        cmdOrders.Parameters["@ID"].Value = InvoiceNos;

        cmdOrders.ExecuteNonQuery();


        SqlCommand cmdOrderDetails = con.CreateCommand();

        cmdOrderDetails.CommandText = "update  order_details set card_tip =@Tip Where order_detail_id =  ( Select Top 1 order_detail_id  From order_details where order_id = @ID )  ";

        cmdOrderDetails.Parameters.Add("@Tip", SqlDbType.Money);
        cmdOrderDetails.Parameters.Add("@ID", SqlDbType.BigInt);

        cmdOrderDetails.Parameters["@Tip"].Value = Convert.ToDecimal(txtPay.Text);
        cmdOrderDetails.Parameters["@ID"].Value = InvoiceNos;

        cmdOrderDetails.ExecuteNonQuery();

        SqlCommand cmdPayments = con.CreateCommand();

        cmdPayments.CommandText = "update payments set payment_tip = @Tip Where order_id = @ID  ";

        cmdPayments.Parameters.Add("@Tip", SqlDbType.Money);
        cmdPayments.Parameters.Add("@ID", SqlDbType.BigInt);

        cmdPayments.Parameters["@Tip"].Value = Convert.ToDecimal(txtPay.Text);
        cmdPayments.Parameters["@ID"].Value = InvoiceNos;

        cmdPayments.ExecuteNonQuery();

        con.Close();
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show("updateTip() : " + ex.Message.ToString());
      }
    }

    private void saveDepositToIncomTB(decimal parAmount, string parInvoice, int parPayType, decimal parCash, decimal parCard, decimal parCheck, string AuthCode)
    {
      ;
    }

    /// <summary>
    /// Copies port, IP address and timeout from the global settings. CommType is assigned twice and
    /// the later "TCP" value is the one left on the settings, so the connection type is TCP to
    /// CreditCardIPAddress and CreditCardPort.
    /// </summary>
    private void SP30_Payment_Request()
    {
      try
      {
        CommSetting commInfo = new CommSetting();

        commInfo.DestPort = SalonDB.Global.CreditCardPort;
        commInfo.DestIP = SalonDB.Global.CreditCardIPAddress;
        commInfo.TimeOut =  SalonDB.Global.CreditCardTimeOut;
        commInfo.CommType = "UART";
        commInfo.SerialPort = "COM4";
        commInfo.BaudRate = "9600";
        commInfo.CommType = "TCP";

        posLink.CommSetting = commInfo;

      }
      catch (Exception ex)
      {
        MessageBox.Show("SP30_Payment_Request(): " + ex.ToString());
      }
    }


    /// <summary>
    /// Applies the same PLEntryMode mapping as getEMVData, setting EntryKind as a side effect, then
    /// returns the PLNameOnCard contents, or "" when the tag is missing. A missing PLEntryMode
    /// throws, the catch shows a message, and "" is returned.
    /// </summary>
    private string getNameOnCard(string parData)
    {
      string retString = "";
      try
      {
        string[] stringElements = parData.Split(new[] { "<PLEntryMode>" }, StringSplitOptions.None)[1].Split(new[] { "</PLEntryMode>" }, StringSplitOptions.None);
        EntryKind = stringElements[0];

        if (stringElements[0] == "0")
          EntryKind = "3";
        else if (stringElements[0] == "1")
          EntryKind = "21";
        else if (stringElements[0] == "4")
          EntryKind = "1";
        else
          EntryKind = "99" + stringElements[0];

        stringElements = parData.Split(new[] { "<PLNameOnCard>" }, StringSplitOptions.None);

        if (stringElements.Count() < 2)
          return retString;

        string[] childitemContent = stringElements[1].Split(new[] { "</PLNameOnCard>" }, StringSplitOptions.None);
        if (childitemContent.Count() > 1)
          retString = childitemContent[0];
        else
          retString = "";
      }
      catch(Exception ex)
      {
        MessageBox.Show("NameOnCard(): " + ex.ToString());
      }

      return retString;
    }

    /// <summary>
    /// Builds receipt text with EscPrinterHelper control strings and prints to PrinterName. The
    /// customer copy prints only when NoOfCCReceipt is above 1. The merchant copy always prints and
    /// adds a signature line. Entry-mode lines follow the mapped EntryKind, while the AID and TC
    /// lines follow the raw parEntryMode.
    /// </summary>
    private void printCCReceipt(string parAuthCode, string parCardType, string parBogusAccountNum, string parRefNo, string parEmvAID, string parEmvTC, string parEntryMode)
    {
      string indent = "     ";

      string rightPad =  "     ";
      string receipt = "";


      string entryMode = "";
      if (EntryKind == "1")
      {
        entryMode = "Chip";
      }
      else if (EntryKind == "21")
      {
        entryMode = "Swipped";
      }

      if (EntryKind == "3")
      {
        entryMode = "Key In";
      }


      string bizName = "";

      if (SalonDB.Global.BusinessName.Length > 24)
      {
        var bizForm = SalonDB.Global.BusinessName.Split(' ');
        if (bizForm.Length == 3)
        {
          bizName = bizForm[0].Trim() + " " + bizForm[1].Trim() + "\n" + bizForm[2].Trim();
        }
        else if (bizForm.Length == 4)
        {
          bizName = bizForm[0].Trim() + " " + bizForm[1].Trim() + "\n" + bizForm[2].Trim() + " " + bizForm[3].Trim();
        }
        else if (bizForm.Length == 5)
        {
          bizName = bizForm[0].Trim() + " " + bizForm[1].Trim() + "\n" + bizForm[2].Trim() + " " + bizForm[3].Trim() + " " + bizForm[4].Trim();

          for (int i = 0; i < 5; i++)
          {
            if (bizForm[i] == "AND")
              bizForm[i] = "\n" + bizForm[i].ToLower() + "\n";
          }

          bizName = bizName.Replace("\n\n", "\n");
        }
        else
        {
          bizName = SalonDB.Global.BusinessName;
        }
      }
      else
      {
        bizName = SalonDB.Global.BusinessName;
      }

      bizName = SalonDB.Global.BusinessName;

      string bizPhone = "";
      // A 10-character phone number is split 3-3-4: "5551234567" prints as "555-123-4567"; any
      // other length prints as stored.
      if (SalonDB.Global.BusinessPhoneNo.Length == 10)
      {
        bizPhone = (SalonDB.Global.BusinessPhoneNo).Substring(0, 3) + "-" + (SalonDB.Global.BusinessPhoneNo).Substring(3, 3) + "-" + (SalonDB.Global.BusinessPhoneNo).Substring(6, 4);
      }
      else
      {
        bizPhone = SalonDB.Global.BusinessPhoneNo;
      }

      receipt = EscPrinterHelper.escClear + EscPrinterHelper.escCenter + EscPrinterHelper.escEmpOn + bizName + "\n";
      receipt = receipt + EscPrinterHelper.escBigCharOff + bizPhone + "\n";
      receipt = receipt + EscPrinterHelper.escBigCharOff + SalonDB.Global.BusinessAddress + "\n" + SalonDB.Global.BusinessCity + " " + SalonDB.Global.BusinessState + " " + SalonDB.Global.BusinessZipcode + "\n";
      receipt = receipt + "\n";


      receipt = receipt + EscPrinterHelper.escClear + EscPrinterHelper.escRight + string.Format("{0:d}", DateTime.Now) + " " + string.Format("{0:T}", DateTime.Now)
        + rightPad  + "\n";

      if (!string.IsNullOrEmpty(CustomerName))
      {
        receipt = receipt + EscPrinterHelper.escLeft + indent + "Name      : " + CustomerName.ToUpper() + "\n";
      }

      receipt = receipt + EscPrinterHelper.escLeft + indent + "Card Type : " + parCardType + "\n";
      receipt = receipt + EscPrinterHelper.escLeft + indent + "Card Num  : ************" + parBogusAccountNum + "\n";

      // Raw mode "4" (chip) adds the AID and TC lines.
      if (parEntryMode == "4")
      {
        receipt = receipt + EscPrinterHelper.escLeft + indent + "AID       : " + parEmvAID + "\n";
        receipt = receipt + EscPrinterHelper.escLeft + indent + "TC        : " + parEmvTC + "\n";
      }

      receipt = receipt + EscPrinterHelper.escLeft + indent + "AuthCode  : " + parAuthCode + "\n";
      receipt = receipt + EscPrinterHelper.escLeft + indent + "Ref. Num  : " + parRefNo + "\n";

      // The entry-mode line appears only for the three mapped codes that have a label.
      if ((EntryKind == "1") || (EntryKind == "21") || (EntryKind == "3"))
        receipt = receipt + EscPrinterHelper.escLeft + indent + "Entry Mode: " + entryMode + "\n";

      receipt = receipt + "\n";
      receipt = receipt + EscPrinterHelper.escLeft + indent + "Receipt No.  : " + InvoiceNos + "\n\n";

      // Discount lines print only when the totals reconcile. OriginalTotal 50, Discount 5 and Tax
      // 4 give 49; if FinalCardAmountDue is 49, SUBTOTAL $54.00 and DISCOUNT $5.00 are printed.
      if (Discount > 0 && OriginalTotal - Discount + Tax == FinalCardAmountDue)
      {
        receipt = receipt + EscPrinterHelper.escRight + "SUBTOTAL : " + ("$" + (OriginalTotal + Tax).ToString("0.00",System.Globalization.CultureInfo.InvariantCulture)).PadLeft(9) + "\n";
        receipt = receipt + EscPrinterHelper.escRight + "DISCOUNT : " + ("$" + Discount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(9) + "\n";
      }

      // With ZeroPay, txtPay "52.00" and ZeroPay 2 print TOTAL $50.00, the ZeroPay line $2.00 and
      // AMOUNT $52.00.
      if (ZeroPay > 0)
      {
        receipt = receipt + EscPrinterHelper.escRight + "TOTAL : " + ("$" + (Convert.ToDecimal(txtPay.Text) - ZeroPay).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(9) + "\n";
        receipt = receipt + EscPrinterHelper.escRight + SalonDB.PosSystemConfig.ZeropayDescription + " : " + ("$" + ZeroPay.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(9) + "\n";
        receipt = receipt + EscPrinterHelper.escRight + "AMOUNT : " + ("$" + txtPay.Text.Trim()).PadLeft(9) + "\n\n";
      }
      else
      {
        // Without ZeroPay, the customer copy prints ApprovedAmount in current-culture currency
        // format, while the merchant copy below prints the txtPay text.
        receipt = receipt + EscPrinterHelper.escRight + "AMOUNT : " + ( ApprovedAmount.ToString("C")).PadLeft(9) + "\n\n";
      }

      if (SalonDB.PosSystemConfig.TipPrinting.Trim() =="True")
      {
                receipt = receipt + EscPrinterHelper.escRight + "TIP   __________________" + rightPad + "\n\n";
        receipt = receipt + EscPrinterHelper.escRight + "TOTAL __________________" + rightPad + "\n\n";
      }
      receipt = receipt + EscPrinterHelper.escCenter + "APPROVED\n\n";
      receipt = receipt + EscPrinterHelper.escCenter + "CUSTOMER COPY\n\n";
      receipt = receipt + "\n";

      receipt = receipt + EscPrinterHelper.escCutPaperAfterFeed;
      receipt = receipt + "\n";


      if (SalonDB.PosSystemConfig.NoOfCCReceipt > 1)
      {
        EscPrinterHelper.PrintString(PrinterName, receipt);
      }


      receipt = "";
      receipt = EscPrinterHelper.escClear + EscPrinterHelper.escCenter + EscPrinterHelper.escEmpOn + bizName + "\n";
      receipt = receipt + EscPrinterHelper.escBigCharOff + bizPhone + "\n";
      receipt = receipt + EscPrinterHelper.escBigCharOff + SalonDB.Global.BusinessAddress + "\n" + SalonDB.Global.BusinessCity + " " + SalonDB.Global.BusinessState + " " + SalonDB.Global.BusinessZipcode + "\n";
      receipt = receipt + "\n";
      receipt = receipt + EscPrinterHelper.escRight + string.Format("{0:d}", DateTime.Now) + " " + string.Format("{0:T}", DateTime.Now) + rightPad + "\n";
      if (!string.IsNullOrEmpty(CustomerName))
      {
        receipt = receipt + EscPrinterHelper.escLeft + indent + "Name      : " + CustomerName.ToUpper() + "\n";
      }

      receipt = receipt + EscPrinterHelper.escLeft + indent + "Card Type : " + parCardType + "\n";
      receipt = receipt + EscPrinterHelper.escLeft + indent + "Card Num  : ************" + parBogusAccountNum + "\n";

      if (parEntryMode == "4")
      {
        receipt = receipt + EscPrinterHelper.escLeft + indent + "AID       : " + parEmvAID + "\n";
        receipt = receipt + EscPrinterHelper.escLeft + indent + "TC        : " + parEmvTC + "\n";
      }

      receipt = receipt + EscPrinterHelper.escLeft + indent + "AuthCode  : " + parAuthCode + "\n";
      receipt = receipt + EscPrinterHelper.escLeft + indent + "Ref. Num  : " + parRefNo + "\n";


      if ((EntryKind == "1") || (EntryKind == "21") || (EntryKind == "3"))
        receipt = receipt + EscPrinterHelper.escLeft + indent + "Entry Mode: " + entryMode + "\n";

      receipt = receipt + "\n";

      receipt = receipt + EscPrinterHelper.escLeft + indent + "Receipt No. : " + InvoiceNos + "\n\n";

      if (Discount > 0 && OriginalTotal - Discount + Tax == FinalCardAmountDue)
      {
        receipt = receipt + EscPrinterHelper.escRight + "SUBTOTAL : " +  ("$" + (OriginalTotal + Tax).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(9) + "\n";
        receipt = receipt + EscPrinterHelper.escRight + "DISCOUNT : " + ("$" + Discount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(9) + "\n";
      }

      if (ZeroPay > 0)
      {
        receipt = receipt + EscPrinterHelper.escRight + "TOTAL : " + ("$" + (Convert.ToDecimal(txtPay.Text) - ZeroPay).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(9) + "\n";
        receipt = receipt + EscPrinterHelper.escRight + SalonDB.PosSystemConfig.ZeropayDescription + " : " + ("$" + ZeroPay.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(9) + "\n";
        receipt = receipt + EscPrinterHelper.escRight + "AMOUNT : " + ("$" + txtPay.Text.Trim()).PadLeft(9) + "\n\n";
      }
      else
      {
        receipt = receipt + EscPrinterHelper.escRight + "AMOUNT : " + ("$" + txtPay.Text.Trim()).PadLeft(9) + "\n\n";
      }

      if (SalonDB.PosSystemConfig.TipPrinting.Trim() == "True")
      {
        receipt = receipt + EscPrinterHelper.escRight + "TIP   __________________" + rightPad + "\n\n";
        receipt = receipt + EscPrinterHelper.escRight + "TOTAL __________________" + rightPad  + "\n\n";
      }

      receipt = receipt + "\n";

      receipt = receipt + indent + "Signature : _________________________\n";

      // The cardholder name goes under the signature line for every entry label except swiped.
      if (entryMode != "Swipped")
      {
        receipt = receipt + indent + "            " + nameOnCard + "\n\n";
      }
      receipt = receipt + EscPrinterHelper.escCenter + "APPROVED\n\n";
      receipt = receipt + EscPrinterHelper.escCenter + "MERCHANT COPY\n\n";
      receipt = receipt + "\n";

      receipt = receipt + EscPrinterHelper.escCutPaperAfterFeed;
      receipt = receipt + "\n";
      EscPrinterHelper.PrintString(PrinterName, receipt);
    }


    private void writeHistoryNreturn(string parResultMessage, string parAuthCode, string parHostResponse)
    {

    }

    /// <summary>
    /// Appends a timestamp and the message to a daily file in a logs folder under the current
    /// working directory, creating the folder if needed. The file name is month, day and year,
    /// without zero padding, followed by "-CardLog.txt". Errors are shown in a message box and not
    /// thrown.
    /// </summary>
    public static void writeMessageToFile(string parMessage)
    {
      try
      {
        string getCurrentDirectory = Directory.GetCurrentDirectory();
        string folder = getCurrentDirectory + "\\logs";

        if (!Directory.Exists(folder))
        {
          Directory.CreateDirectory(folder);
        }

        string getMonth = DateTime.Now.Month.ToString();
        string getDay = DateTime.Now.Day.ToString();
        string getYear = DateTime.Now.Year.ToString();
        string fileName = getMonth + getDay + getYear + "-CardLog.txt";
        string path = Path.Combine(folder, fileName);

        using (var tw = new StreamWriter(path, true))
        {
          tw.Write(DateTime.Now + "  ");
          tw.WriteLine(parMessage);
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show("Ticket - Error : " + ex.Message.ToString());
      }
    }

    /// <summary>
    /// Setting DialogResult closes the modal form with Cancel.
    /// </summary>
    private void btnReturn_Click(object sender, EventArgs e)
    {
      DialogResult = DialogResult.Cancel;
    }

    /// <summary>
    /// Records a payment taken on a separate terminal: the row has "Terminal" markers, Kinds 10 and
    /// Status 1, and its amount is taken from txtPay. The form then closes with OK.
    /// </summary>
    private void btnTerminal_Click(object sender, EventArgs e)
    {
      saveTrToDB("", "", "Terminal", "", "Terminal","Terminal","10",InvoiceNos, "", "", "");

      ProcessedTotal = Convert.ToDecimal(txtPay.Text);
      saveDepositToIncomTB((ProcessedTotal - PickupAmt), InvoiceNos, 2, 0, (ProcessedTotal - PickupAmt), 0, "Terminal");
      DialogResult = DialogResult.OK;
    }

    private void btnRecurring_Click(object sender, EventArgs e)
    {
      ;
    }

    /// <summary>
    /// Moves the reader to the first element with the given name and returns that element's text
    /// content.
    /// </summary>
    private string readXml(string xmlString, string element)
    {
      string retString = "";
      using (var reader = XmlReader.Create(new StringReader(xmlString)))
      {
        reader.ReadToFollowing(element);
        retString = reader.ReadElementContentAsString();
      }
      return retString;
    }


    /// <summary>
    /// The designer creates the keypad and backspace disabled; this turns them on.
    /// </summary>
    private void enableNumberPad()
    {
      //Keypad...
      b0.Enabled = true;
      b1.Enabled = true;
      b2.Enabled = true;
      b3.Enabled = true;
      b4.Enabled = true;
      b5.Enabled = true;
      b6.Enabled = true;
      b7.Enabled = true;
      b8.Enabled = true;
      b9.Enabled = true;
      b00.Enabled = true;
      btnBack.Enabled = true;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }


    private TextBox txtPay;
    /// <summary>
    /// Every digit button is wired to Number_Clicked. The keypad, backspace and Change start
    /// disabled, txtPay starts read-only, and Cancel, Terminal and the Cardsafe button start
    /// hidden.
    /// </summary>
    private void InitializeComponent()
    {
      this.panel1 = new System.Windows.Forms.Panel();
      this.panel4 = new System.Windows.Forms.Panel();
      this.btnRecurring = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.btnTerminal = new System.Windows.Forms.Button();
      this.btnChange = new System.Windows.Forms.Button();
      this.txtPay = new System.Windows.Forms.TextBox();
      this.btnBack = new System.Windows.Forms.Button();
      this.btnReturn = new System.Windows.Forms.Button();
      this.b3 = new System.Windows.Forms.Button();
      this.btnCharge = new System.Windows.Forms.Button();
      this.b6 = new System.Windows.Forms.Button();
      this.b9 = new System.Windows.Forms.Button();
      this.b00 = new System.Windows.Forms.Button();
      this.b2 = new System.Windows.Forms.Button();
      this.b5 = new System.Windows.Forms.Button();
      this.b8 = new System.Windows.Forms.Button();
      this.b0 = new System.Windows.Forms.Button();
      this.b1 = new System.Windows.Forms.Button();
      this.b4 = new System.Windows.Forms.Button();
      this.b7 = new System.Windows.Forms.Button();
      this.panel1.SuspendLayout();
      this.panel4.SuspendLayout();
      this.SuspendLayout();
      // 
      // panel1
      // 
      this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(239)))), ((int)(((byte)(252)))));
      this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.panel1.Controls.Add(this.panel4);
      this.panel1.Location = new System.Drawing.Point(11, 10);
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size(888, 690);
      this.panel1.TabIndex = 3;
      // 
      // panel4
      // 
      this.panel4.BackColor = System.Drawing.Color.WhiteSmoke;
      this.panel4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.panel4.Controls.Add(this.btnRecurring);
      this.panel4.Controls.Add(this.btnCancel);
      this.panel4.Controls.Add(this.btnTerminal);
      this.panel4.Controls.Add(this.btnChange);
      this.panel4.Controls.Add(this.txtPay);
      this.panel4.Controls.Add(this.btnBack);
      this.panel4.Controls.Add(this.btnReturn);
      this.panel4.Controls.Add(this.b3);
      this.panel4.Controls.Add(this.btnCharge);
      this.panel4.Controls.Add(this.b6);
      this.panel4.Controls.Add(this.b9);
      this.panel4.Controls.Add(this.b00);
      this.panel4.Controls.Add(this.b2);
      this.panel4.Controls.Add(this.b5);
      this.panel4.Controls.Add(this.b8);
      this.panel4.Controls.Add(this.b0);
      this.panel4.Controls.Add(this.b1);
      this.panel4.Controls.Add(this.b4);
      this.panel4.Controls.Add(this.b7);
      this.panel4.Location = new System.Drawing.Point(28, 27);
      this.panel4.Name = "panel4";
      this.panel4.Size = new System.Drawing.Size(831, 631);
      this.panel4.TabIndex = 24;
      // 
      // btnRecurring
      // 
      this.btnRecurring.BackColor = System.Drawing.Color.DarkGreen;
      this.btnRecurring.FlatAppearance.BorderColor = System.Drawing.Color.Black;
      this.btnRecurring.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.btnRecurring.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
      this.btnRecurring.ForeColor = System.Drawing.SystemColors.Control;
      this.btnRecurring.Location = new System.Drawing.Point(517, 300);
      this.btnRecurring.Name = "btnRecurring";
      this.btnRecurring.Size = new System.Drawing.Size(222, 83);
      this.btnRecurring.TabIndex = 29;
      this.btnRecurring.Text = "Charge w/ Cardsafe";
      this.btnRecurring.UseVisualStyleBackColor = false;
      this.btnRecurring.Visible = false;
      this.btnRecurring.Click += new System.EventHandler(this.btnRecurring_Click);
      // 
      // btnCancel
      // 
      this.btnCancel.BackColor = System.Drawing.Color.DarkRed;
      this.btnCancel.FlatAppearance.BorderColor = System.Drawing.Color.Black;
      this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
      this.btnCancel.ForeColor = System.Drawing.SystemColors.Control;
      this.btnCancel.Location = new System.Drawing.Point(517, 21);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(222, 83);
      this.btnCancel.TabIndex = 28;
      this.btnCancel.Text = "Cancel";
      this.btnCancel.UseVisualStyleBackColor = false;
      this.btnCancel.Visible = false;
      this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
      // 
      // btnTerminal
      // 
      this.btnTerminal.BackColor = System.Drawing.Color.LimeGreen;
      this.btnTerminal.FlatAppearance.BorderColor = System.Drawing.Color.Black;
      this.btnTerminal.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.btnTerminal.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
      this.btnTerminal.ForeColor = System.Drawing.SystemColors.Control;
      this.btnTerminal.Location = new System.Drawing.Point(517, 403);
      this.btnTerminal.Name = "btnTerminal";
      this.btnTerminal.Size = new System.Drawing.Size(222, 83);
      this.btnTerminal.TabIndex = 27;
      this.btnTerminal.Text = "Seperate Terminal";
      this.btnTerminal.UseVisualStyleBackColor = false;
      this.btnTerminal.Visible = false;
      this.btnTerminal.Click += new System.EventHandler(this.btnTerminal_Click);
      // 
      // btnChange
      // 
      this.btnChange.BackColor = System.Drawing.Color.Black;
      this.btnChange.Enabled = false;
      this.btnChange.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.btnChange.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.btnChange.ForeColor = System.Drawing.Color.White;
      this.btnChange.Location = new System.Drawing.Point(19, 30);
      this.btnChange.Name = "btnChange";
      this.btnChange.Size = new System.Drawing.Size(120, 68);
      this.btnChange.TabIndex = 26;
      this.btnChange.Text = "AMOUNT";
      this.btnChange.UseVisualStyleBackColor = false;
      this.btnChange.Click += new System.EventHandler(this.btnChange_Click);
      // 
      // txtPay
      // 
      this.txtPay.Font = new System.Drawing.Font("Microsoft Sans Serif", 40F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.txtPay.Location = new System.Drawing.Point(160, 30);
      this.txtPay.Name = "txtPay";
      this.txtPay.ReadOnly = true;
      this.txtPay.Size = new System.Drawing.Size(261, 68);
      this.txtPay.TabIndex = 25;
      this.txtPay.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      // 
      // btnBack
      // 
      this.btnBack.BackColor = System.Drawing.Color.Silver;
      this.btnBack.Enabled = false;
      this.btnBack.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.btnBack.Font = new System.Drawing.Font("Microsoft Sans Serif", 30F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.btnBack.Location = new System.Drawing.Point(301, 493);
      this.btnBack.Name = "btnBack";
      this.btnBack.Size = new System.Drawing.Size(120, 100);
      this.btnBack.TabIndex = 24;
      this.btnBack.Text = "<";
      this.btnBack.UseVisualStyleBackColor = false;
      this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
      // 
      // btnReturn
      // 
      this.btnReturn.BackColor = System.Drawing.Color.DarkRed;
      this.btnReturn.FlatAppearance.BorderColor = System.Drawing.Color.Black;
      this.btnReturn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.btnReturn.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
      this.btnReturn.ForeColor = System.Drawing.SystemColors.Control;
      this.btnReturn.Location = new System.Drawing.Point(517, 510);
      this.btnReturn.Name = "btnReturn";
      this.btnReturn.Size = new System.Drawing.Size(222, 83);
      this.btnReturn.TabIndex = 23;
      this.btnReturn.Text = "Return";
      this.btnReturn.UseVisualStyleBackColor = false;
      this.btnReturn.Click += new System.EventHandler(this.btnReturn_Click);
      // 
      // b3
      // 
      this.b3.BackColor = System.Drawing.Color.Silver;
      this.b3.Enabled = false;
      this.b3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.b3.Font = new System.Drawing.Font("Microsoft Sans Serif", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.b3.Location = new System.Drawing.Point(301, 375);
      this.b3.Name = "b3";
      this.b3.Size = new System.Drawing.Size(120, 100);
      this.b3.TabIndex = 14;
      this.b3.Text = "3";
      this.b3.UseVisualStyleBackColor = false;
      this.b3.Click += new System.EventHandler(this.Number_Clicked);
      // 
      // btnCharge
      // 
      this.btnCharge.BackColor = System.Drawing.Color.DarkGreen;
      this.btnCharge.FlatAppearance.BorderColor = System.Drawing.Color.Black;
      this.btnCharge.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.btnCharge.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
      this.btnCharge.ForeColor = System.Drawing.SystemColors.Control;
      this.btnCharge.Location = new System.Drawing.Point(517, 133);
      this.btnCharge.Name = "btnCharge";
      this.btnCharge.Size = new System.Drawing.Size(222, 136);
      this.btnCharge.TabIndex = 22;
      this.btnCharge.Text = "Charge";
      this.btnCharge.UseVisualStyleBackColor = false;
      this.btnCharge.Click += new System.EventHandler(this.btnCharge_Click);
      // 
      // b6
      // 
      this.b6.BackColor = System.Drawing.Color.Silver;
      this.b6.Enabled = false;
      this.b6.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.b6.Font = new System.Drawing.Font("Microsoft Sans Serif", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.b6.Location = new System.Drawing.Point(301, 255);
      this.b6.Name = "b6";
      this.b6.Size = new System.Drawing.Size(120, 100);
      this.b6.TabIndex = 13;
      this.b6.Text = "6";
      this.b6.UseVisualStyleBackColor = false;
      this.b6.Click += new System.EventHandler(this.Number_Clicked);
      // 
      // b9
      // 
      this.b9.BackColor = System.Drawing.Color.Silver;
      this.b9.Enabled = false;
      this.b9.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.b9.Font = new System.Drawing.Font("Microsoft Sans Serif", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.b9.Location = new System.Drawing.Point(301, 140);
      this.b9.Name = "b9";
      this.b9.Size = new System.Drawing.Size(120, 100);
      this.b9.TabIndex = 12;
      this.b9.Text = "9";
      this.b9.UseVisualStyleBackColor = false;
      this.b9.Click += new System.EventHandler(this.Number_Clicked);
      // 
      // b00
      // 
      this.b00.BackColor = System.Drawing.Color.Silver;
      this.b00.Enabled = false;
      this.b00.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.b00.Font = new System.Drawing.Font("Microsoft Sans Serif", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.b00.Location = new System.Drawing.Point(160, 493);
      this.b00.Name = "b00";
      this.b00.Size = new System.Drawing.Size(120, 100);
      this.b00.TabIndex = 11;
      this.b00.Text = "00";
      this.b00.UseVisualStyleBackColor = false;
      this.b00.Click += new System.EventHandler(this.Number_Clicked);
      // 
      // b2
      // 
      this.b2.BackColor = System.Drawing.Color.Silver;
      this.b2.Enabled = false;
      this.b2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.b2.Font = new System.Drawing.Font("Microsoft Sans Serif", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.b2.Location = new System.Drawing.Point(160, 375);
      this.b2.Name = "b2";
      this.b2.Size = new System.Drawing.Size(120, 100);
      this.b2.TabIndex = 10;
      this.b2.Text = "2";
      this.b2.UseVisualStyleBackColor = false;
      this.b2.Click += new System.EventHandler(this.Number_Clicked);
      // 
      // b5
      // 
      this.b5.BackColor = System.Drawing.Color.Silver;
      this.b5.Enabled = false;
      this.b5.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.b5.Font = new System.Drawing.Font("Microsoft Sans Serif", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.b5.Location = new System.Drawing.Point(160, 255);
      this.b5.Name = "b5";
      this.b5.Size = new System.Drawing.Size(120, 100);
      this.b5.TabIndex = 9;
      this.b5.Text = "5";
      this.b5.UseVisualStyleBackColor = false;
      this.b5.Click += new System.EventHandler(this.Number_Clicked);
      // 
      // b8
      // 
      this.b8.BackColor = System.Drawing.Color.Silver;
      this.b8.Enabled = false;
      this.b8.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.b8.Font = new System.Drawing.Font("Microsoft Sans Serif", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.b8.Location = new System.Drawing.Point(160, 140);
      this.b8.Name = "b8";
      this.b8.Size = new System.Drawing.Size(120, 100);
      this.b8.TabIndex = 8;
      this.b8.Text = "8";
      this.b8.UseVisualStyleBackColor = false;
      this.b8.Click += new System.EventHandler(this.Number_Clicked);
      // 
      // b0
      // 
      this.b0.BackColor = System.Drawing.Color.Silver;
      this.b0.Enabled = false;
      this.b0.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.b0.Font = new System.Drawing.Font("Microsoft Sans Serif", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.b0.Location = new System.Drawing.Point(19, 493);
      this.b0.Name = "b0";
      this.b0.Size = new System.Drawing.Size(120, 100);
      this.b0.TabIndex = 7;
      this.b0.Text = "0";
      this.b0.UseVisualStyleBackColor = false;
      this.b0.Click += new System.EventHandler(this.Number_Clicked);
      // 
      // b1
      // 
      this.b1.BackColor = System.Drawing.Color.Silver;
      this.b1.Enabled = false;
      this.b1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.b1.Font = new System.Drawing.Font("Microsoft Sans Serif", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.b1.Location = new System.Drawing.Point(19, 375);
      this.b1.Name = "b1";
      this.b1.Size = new System.Drawing.Size(120, 100);
      this.b1.TabIndex = 6;
      this.b1.Text = "1";
      this.b1.UseVisualStyleBackColor = false;
      this.b1.Click += new System.EventHandler(this.Number_Clicked);
      // 
      // b4
      // 
      this.b4.BackColor = System.Drawing.Color.Silver;
      this.b4.Enabled = false;
      this.b4.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.b4.Font = new System.Drawing.Font("Microsoft Sans Serif", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.b4.Location = new System.Drawing.Point(19, 255);
      this.b4.Name = "b4";
      this.b4.Size = new System.Drawing.Size(120, 100);
      this.b4.TabIndex = 5;
      this.b4.Text = "4";
      this.b4.UseVisualStyleBackColor = false;
      this.b4.Click += new System.EventHandler(this.Number_Clicked);
      // 
      // b7
      // 
      this.b7.BackColor = System.Drawing.Color.Silver;
      this.b7.Enabled = false;
      this.b7.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.b7.Font = new System.Drawing.Font("Microsoft Sans Serif", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.b7.Location = new System.Drawing.Point(19, 140);
      this.b7.Name = "b7";
      this.b7.Size = new System.Drawing.Size(120, 100);
      this.b7.TabIndex = 4;
      this.b7.Text = "7";
      this.b7.UseVisualStyleBackColor = false;
      this.b7.Click += new System.EventHandler(this.Number_Clicked);
      // 
      // dlgPaymentSP30
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.DodgerBlue;
      this.ClientSize = new System.Drawing.Size(910, 710);
      this.Controls.Add(this.panel1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.Name = "dlgPaymentSP30";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "dlgPaymentSP30";
      this.Load += new System.EventHandler(this.dlgPaymentSP30_Load);
      this.Shown += new System.EventHandler(this.dlgPaymentSP30_Shown);
      this.panel1.ResumeLayout(false);
      this.panel4.ResumeLayout(false);
      this.panel4.PerformLayout();
      this.ResumeLayout(false);

    }
    private System.ComponentModel.IContainer components = null;
    private Panel panel1;
    private Panel panel4;
    private Button btnRecurring;
    private Button btnCancel;
    private Button btnTerminal;
    private Button btnChange;
    private Button btnBack;
    private Button btnReturn;
    private Button b3;
    private Button btnCharge;
    private Button b6;
    private Button b9;
    private Button b00;
    private Button b2;
    private Button b5;
    private Button b8;
    private Button b0;
    private Button b1;
    private Button b4;
    private Button b7;
  }
}
