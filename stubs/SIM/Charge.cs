// Stand-in for the PC-Charge client library (namespace SIM) that SalonDB.PCCharge drives: it holds the request
// fields and checks the card itself, but no payment server is reached, so Process() answers as if
// the server were not running, and no reply is ever read.
using System;
using System.Linq;

namespace SIM
{
	public class Charge
	{
		public enum Command { LoggedSale, LoggedVoid, LoggedReturn, LoggedVoidReturn, EODReportOnly, EOD }
		public enum CommType { LAN }
		public enum PaymentSoftware { CreditCard }

		public Command Action;
		public CommType CommMethod;
		public PaymentSoftware PaymentEngine;
		public string IPAddress, Port, Processor, MerchantNumber, UserID;
		public long Timeout;
		public string Card, ExpDate, Amount, Member, Ticket, AuthCode, Track, TroutD;

		private string result, replyAuthCode, replyTroutD, seqNum;

		/// <summary>
		/// Luhn check of the card number: digits only, 13 to 19 of them.
		/// </summary>
		public bool VerifyCreditCard(string cardNumber)
		{
			if (cardNumber == null || cardNumber.Length < 13 || cardNumber.Length > 19 || !cardNumber.All(char.IsDigit))
			{
				return false;
			}
			int sum = 0;
			for (int i = 0; i < cardNumber.Length; i++)
			{
				int digit = cardNumber[cardNumber.Length - 1 - i] - '0';
				if (i % 2 == 1)
				{
					digit *= 2;
					if (digit > 9) digit -= 9;
				}
				sum += digit;
			}
			return sum % 10 == 0;
		}

		/// <summary>
		/// Sends the request to the payment server; no server is reached here, so it is false.
		/// </summary>
		public bool Process()
		{
			return false;
		}

		public string GetResult() { return result; }
		public string GetAuthCode() { return replyAuthCode; }
		public string GetTroutD() { return replyTroutD; }
		public string GetIntenalSeqNum() { return seqNum; }

		/// <summary>
		/// The card brand from the number's leading digits; empty when none matches.
		/// </summary>
		public string GetIssuer(string cardNumber)
		{
			if (string.IsNullOrEmpty(cardNumber)) return string.Empty;
			if (cardNumber.StartsWith("4")) return "VISA";
			if (cardNumber.StartsWith("34") || cardNumber.StartsWith("37")) return "AMEX";
			if (cardNumber.Length >= 2 && cardNumber[0] == '5' && cardNumber[1] >= '1' && cardNumber[1] <= '5') return "MASTERCARD";
			if (cardNumber.StartsWith("6011") || cardNumber.StartsWith("65")) return "DISCOVER";
			return string.Empty;
		}

		/// <summary>
		/// Empties the request and reply fields so nothing carries into the next transaction.
		/// </summary>
		public void ClearProps()
		{
			Card = ExpDate = Amount = Member = Ticket = AuthCode = Track = TroutD = null;
			result = replyAuthCode = replyTroutD = seqNum = null;
		}
	}
}
