// Stand-in for the PAX card-terminal SDK (POSLink), which no registry serves. The terminal is a
// device and is not rebuilt: every transaction answers as an unreachable terminal does, with an
// error and no response, so nothing is ever approved.
using System;

namespace POSLink
{
    public class CommSetting
    {
        public string CommType { get; set; }
        public string TimeOut { get; set; }
        public string SerialPort { get; set; }
        public string BaudRate { get; set; }
        public string DestIP { get; set; }
        public string DestPort { get; set; }
    }

    public class PaymentRequest
    {
        private static readonly string[] TenderTypes = { "CREDIT" };
        private static readonly string[] TransTypes = { "SALE", "RETURN", "ADJUST", "VOID" };

        public int TenderType { get; set; }
        public int TransType { get; set; }
        public string Amount { get; set; }
        public string OrigRefNum { get; set; }
        public string InvNum { get; set; }
        public string UserID { get; set; }
        public string PassWord { get; set; }
        public string ClerkID { get; set; }
        public string ServerID { get; set; }
        public string ECRRefNum { get; set; }
        public string PONum { get; set; }
        public string Street { get; set; }
        public string Zip { get; set; }
        public string CssPath { get; set; }
        public string ExtData { get; set; }
        public string AuthCode { get; set; }

        /// <summary>The code of a tender name; -1 when the name is unknown.</summary>
        public int ParseTenderType(string name)
        {
            return Array.IndexOf(TenderTypes, name.ToUpperInvariant());
        }

        /// <summary>The code of a transaction name; -1 when the name is unknown.</summary>
        public int ParseTransType(string name)
        {
            return Array.IndexOf(TransTypes, name.ToUpperInvariant());
        }
    }

    public class PaymentResponse
    {
        public string ResultCode { get; }
        public string ResultTxt { get; }
        public string Message { get; }
        public string RefNum { get; }
        public string Timestamp { get; }
        public string HostCode { get; }
        public string HostResponse { get; }
        public string RequestedAmount { get; }
        public string ApprovedAmount { get; }
        public string RemainingBalance { get; }
        public string ExtraBalance { get; }
        public string BogusAccountNum { get; }
        public string CardType { get; }
        public string AuthCode { get; }
        public string AvsResponse { get; }
        public string CvResponse { get; }
        public string RawResponse { get; }
        public string ExtData { get; }
    }

    public class BatchRequest
    {
        public int TransType { get; set; }
        public string Timestamp { get; set; }
    }

    public class BatchResponse
    {
        public string ResultCode { get; }
        public string BatchNum { get; }
        public string CreditCount { get; }
        public string CreditAmount { get; }
        public string MID { get; }
    }

    public enum ProcessTransResultCode
    {
        OK,
        TimeOut,
        ERROR
    }

    public class ProcessTransResult
    {
        public ProcessTransResultCode Code { get; set; }
        public string Msg { get; set; }
    }

    public class PosLink
    {
        public CommSetting CommSetting { get; set; }
        public PaymentRequest PaymentRequest { get; set; }
        public BatchRequest BatchRequest { get; set; }
        public PaymentResponse PaymentResponse { get; private set; }
        public BatchResponse BatchResponse { get; private set; }

        /// <summary>Fails as when the terminal at CommSetting cannot be reached; no response is set.</summary>
        public ProcessTransResult ProcessTrans()
        {
            PaymentResponse = null;
            BatchResponse = null;
            string where = CommSetting == null ? "" : " at " + CommSetting.DestIP + ":" + CommSetting.DestPort;
            return new ProcessTransResult { Code = ProcessTransResultCode.ERROR, Msg = "The terminal" + where + " cannot be reached." };
        }

        public void CancelTrans()
        {
        }

        /// <summary>The terminal reports no status: -1.</summary>
        public int GetReportedStatus()
        {
            return -1;
        }
    }
}
