/*
 * Runs card transactions through a SIM.Charge object. It fills the object from the connection
 * settings and the public card fields, then calls Process. The text result it gets back is mapped
 * onto the PCResult codes. StartPCCharge picks the Charge command from a TRANSACTION value and
 * then runs ProcessCardTransaction synchronously. The shared Charge instance is cleared after each
 * attempt, but the public fields keep their values between calls.
 */
using System;
using System.Windows;
using SIM;

namespace SalonDB
{
	public class PCCharge
	{
		#region ENUM
		/// <summary>
		/// Several names share one numeric value, so only one of them can appear as a case label in
		/// a switch. PC_ERROR equals SALE_NOT_FOUND (7), not ERROR (9), and PC_INVALID_TRANS equals
		/// ERROR_INVALID_TROUTD (10).
		/// </summary>
		public enum PCResult
		{
			CAPTURED = 0,
			APPROVED = 1,
			VOIDED = 2,
			PROCESSED = 3,
			NOT_CAPTURED = 4,
			NOT_APPROVED = 5,
			CANCELED = 6,
			SALE_NOT_FOUND = 7,
			CREDIT_NOT_FOUND = 8,
			ERROR = 9,
			ERROR_INVALID_TROUTD = 10,
			NOT_RUN_SERVER = 11,
			INVALID_CARD = 12,
			// The names the return and void windows give the same results
			SUCCESS_OK = CAPTURED, SUCCESS_WAITING = APPROVED, SUCCESS_VOID = VOIDED, FAILURE_REQUIRING_DEVICE = PROCESSED,
			FAILURE_NOT_CAPTURED = NOT_CAPTURED, FAILURE_NOT_APPROVED = NOT_APPROVED, FAILURE_CANCELED = CANCELED,
			FAILURE_SALE_NOT_FOUND = SALE_NOT_FOUND, FAILURE_CREDIT_NOT_FOUND = CREDIT_NOT_FOUND,
			FAILURE_NOT_RUNNING_PCCHARGE_DEVICE = NOT_RUN_SERVER, FAILURE_INVALID_TRANS = INVALID_CARD,
			PC_SUCCESS = CAPTURED, PC_SUBMIT = APPROVED, PC_SUBMITTER = VOIDED, PC_SETTLE = PROCESSED,
			PC_CARD_ERROR = NOT_CAPTURED, PC_DECLINED = NOT_APPROVED, PC_CANCEL = CANCELED, PC_ERROR = SALE_NOT_FOUND,
			PC_DISCONNECT = NOT_RUN_SERVER, PC_INVALID_CARD = INVALID_CARD, PC_INVALID_TRANS = ERROR_INVALID_TROUTD,
		}
		/// <summary>
		/// The values are not contiguous: 4, 5 and 7–29 are unused. REFUND and VOID_REFUND are
		/// aliases, so they take the RETURN and VOID_RETURN branches in StartPCCharge.
		/// </summary>
		public enum TRANSACTION
		{
			SALE = 1,
			RETURN = 2,
			VOID = 3,
			VOID_RETURN = 6,
			BATCH_INQUIRY = 30,
			BATCH_SETTLE = 31,
			REFUND = RETURN, VOID_REFUND = VOID_RETURN,
		}

		#endregion

		#region "Const"

		public const string STATUS_SALE = "SALE";
		public const string STATUS_ACTIVE = "ACTIVE";
		public const string STATUS_REFUND = "REFUND";
		public const string STATUS_REFUND_STR = "(REFUND)";
		public const string STATUS_VOID_SALE = "VOID SALE";
		public const string STATUS_VOID_ACTIVE = "VOID ACTIVE";
		public const string STATUS_VOID_REFUND = "VOID REFUND";
		public const string STATUS_VOIDED_SALE = "VOIDED SALE";
		public const string STATUS_VOIDED_ACTIVE = "VOIDED ACTIVE";
		public const string STATUS_VOIDED_REFUND = "VOIDED REFUND";
		#endregion

		#region "Variable"

		private System.Threading.Thread TransactionThread;

		/// <summary>
		/// One Charge instance is reused for every transaction this object runs; ClearProps resets
		/// it after each attempt.
		/// </summary>
		private Charge _UPED = new Charge();

		public Charge UPED
		{
			get
			{
				return _UPED;
			}
			set
			{
				_UPED = value;
			}
		}

		public String ipAddress;
		public String portNumber;
		public String timeout;
		public String processor;
		public String merchantNumber;
		public String userID;
		public String cardNumber;
		public String cardExpDate;
		public String member;
		public String TrackData;
		public String cardAmount;
		public String result;
		public String ticket;
		public String troutDCode;
		public String sequenceCode;
		public String authCode;
		public string issuer;
		public string cardNumberTruncation;

		#endregion

		/// <summary>
		/// Connection and login values are copied once, at construction, so later changes to Global
		/// do not reach an existing instance. userID joins three settings with pipes, so user "a",
		/// manager "b" and password "c" give "a|b|c".
		/// </summary>
		public PCCharge()
		{
			ipAddress = Global.sPC_IP;
			portNumber = Global.sPC_Port;
			timeout = Global.sPC_TimeOut;

			processor = Global.sPC_Processor;
			merchantNumber = Global.sPC_ManagerId;
			userID = string.Format("{0}|{1}|{2}", Global.sPC_UserId, Global.sPC_ManagerId, Global.sPC_ManagerPwd);
		}

		/// <summary>
		/// A value with no case here leaves UPED.Action as it already was before processing runs.
		/// </summary>
		public PCResult StartPCCharge(TRANSACTION action)
		{
			switch (action)
			{
				case TRANSACTION.SALE:
					UPED.Action = Charge.Command.LoggedSale;
					break;
				case TRANSACTION.VOID:
					UPED.Action = Charge.Command.LoggedVoid;
					break;
				case TRANSACTION.RETURN:
					UPED.Action = Charge.Command.LoggedReturn;
					break;
				case TRANSACTION.VOID_RETURN:
					UPED.Action = Charge.Command.LoggedVoidReturn;
					break;
				case TRANSACTION.BATCH_INQUIRY:
					UPED.Action = Charge.Command.EODReportOnly;
					break;
				case TRANSACTION.BATCH_SETTLE:
					UPED.Action = Charge.Command.EOD;
					break;
			}


			return ProcessCardTransaction();
		}


		#region "Transaction Runners"

		private void RunTransaction_Sale()
		{
			ProcessCardTransaction();
		}

		/// <summary>
		/// ProcessCardTransaction copies troutDCode again, so this early assignment only matters if
		/// that field changes in between.
		/// </summary>
		private void RunTransaction_VoidSale()
		{
			if (!string.IsNullOrEmpty(troutDCode))
			{
				UPED.TroutD = troutDCode;
			}
			ProcessCardTransaction();
		}

		private void RunTransaction_Refund()
		{
			ProcessCardTransaction();
		}

		private void RunTransaction_VoidRefund()
		{
			if (!string.IsNullOrEmpty(troutDCode))
			{
				UPED.TroutD = troutDCode;
			}
			ProcessCardTransaction();
		}

		#endregion

		/// <summary>
		/// Main Process Transaction. This transaction will block UI thread until it is processed
		/// </summary>
		private PCResult ProcessCardTransaction()
		{
			try
			{
				// These settings are written on every call because the ClearProps call at the end
				// of the previous attempt resets the Charge object.
				UPED.CommMethod = Charge.CommType.LAN;
				UPED.IPAddress = ipAddress;
				UPED.Port = portNumber;
				// Non-numeric timeout text throws here; the catch below then returns ERROR. A null
				// timeout converts to 0.
				UPED.Timeout = Convert.ToInt64(timeout);

				UPED.PaymentEngine = Charge.PaymentSoftware.CreditCard;
				UPED.Processor = processor;
				UPED.MerchantNumber = merchantNumber;
				UPED.UserID = userID;

				// Empty or null fields are skipped rather than sent as blanks.
				if (!string.IsNullOrEmpty(cardNumber))
				{
					UPED.Card = cardNumber;
				}

				if (!string.IsNullOrEmpty(cardExpDate))
				{
					UPED.ExpDate = cardExpDate;
				}

				if (!string.IsNullOrEmpty(cardAmount))
				{
					UPED.Amount = cardAmount;
				}

				if (!string.IsNullOrEmpty(member))
				{
					UPED.Member = member;
				}

				if (!string.IsNullOrEmpty(ticket))
				{
					UPED.Ticket = ticket;
				}

				if (!string.IsNullOrEmpty(authCode))
				{
					UPED.AuthCode = authCode;
				}

				if (!string.IsNullOrEmpty(TrackData))
				{
					UPED.Track = TrackData;
				}

				if (!string.IsNullOrEmpty(troutDCode))
				{
					UPED.TroutD = troutDCode;
				}

				// The card is checked locally only when a number was supplied. A swipe with track
				// data alone skips this check.
				if (!string.IsNullOrEmpty(cardNumber))
				{
					if (!UPED.VerifyCreditCard(cardNumber))
					{
						UPED.ClearProps();
						return PCResult.INVALID_CARD;
					}
				}

				PCResult transactionResult;

				// A false return from Process is reported as NOT_RUN_SERVER, without reading any
				// result fields.
				if (UPED.Process())
				{
					// These fields are overwritten with the response. troutDCode now holds the
					// returned value, so a later call on the same object sends it unless the
					// caller resets it.
					result = UPED.GetResult();
					authCode = UPED.GetAuthCode();
					troutDCode = UPED.GetTroutD();
					sequenceCode = UPED.GetIntenalSeqNum();
					issuer = UPED.GetIssuer(cardNumber);

					// Matching ignores case, so "Not Captured" becomes NOT_CAPTURED. A null result
					// throws here and ends as ERROR through the catch.
					switch (result.ToUpper())
					{
						case "CAPTURED":
							transactionResult = PCResult.CAPTURED;
							break;
						case "APPROVED":
							transactionResult = PCResult.APPROVED;
							break;
						case "VOIDED":
							transactionResult = PCResult.VOIDED;
							break;
						case "PROCESSED":
							transactionResult = PCResult.PROCESSED;
							break;
						case "NOT CAPTURED":
							transactionResult = PCResult.NOT_CAPTURED;
							break;
						case "NOT APPROVED":
							transactionResult = PCResult.NOT_APPROVED;
							break;
						case "CANCELED":
							transactionResult = PCResult.CANCELED;
							break;
						case "SALE NOT FOUND":
							transactionResult = PCResult.SALE_NOT_FOUND;
							break;
						case "CREDIT NOT FOUND":
							transactionResult = PCResult.CREDIT_NOT_FOUND;
							break;
						case "ERROR":
							// For an ERROR result, the auth code text is read to tell an invalid
							// transaction reference apart from other errors.
							if (authCode == "Invalid TroutD")
							{
								transactionResult = PCResult.ERROR_INVALID_TROUTD;
							}
							else
							{
								transactionResult = PCResult.ERROR;
							}
							break;
						default:
							transactionResult = PCResult.ERROR;
							break;
					}

				}
				else
				{
					transactionResult = PCResult.NOT_RUN_SERVER;
				}

				// The Charge object is cleared on every exit path: success, card rejection and
				// exceptions.
				UPED.ClearProps();

				return transactionResult;
			}
			catch (Exception)
			{
				UPED.ClearProps();
				
			}

			return PCResult.ERROR;
		}

		/// <summary>
		/// Clears the Charge state and then blocks the calling thread for one second.
		/// </summary>
		private void cmdCancelUS_Click(object sender, EventArgs e)
		{
			UPED.ClearProps();
			System.Threading.Thread.Sleep(1000);
		}

		#region "Event Handler"
		private void WriteToConsole(string line)
		{
		}

		private void UPED_Cancel()
		{
		}

		private void UPED_CardSwipe()
		{
			MessageBox.Show("Called UPED_CardSwipe()");
		}

		private void UPED_Err()
		{
		}



		#endregion
	}
}
