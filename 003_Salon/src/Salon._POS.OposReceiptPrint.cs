/*
 * Prints receipts and a daily sales report on a Microsoft POS for .NET receipt printer by sending
 * UnifiedPOS escape sequences through PrintNormal. A caller first opens, claims and enables the
 * device with loadReceiptPrint, then may store the logo bitmap with loadDeviceConfiguration, and
 * must set pos before printing because the header, footer and payment sections read company data
 * and lists from it. printReceipt opens a print transaction and picks a receipt routine from the
 * ACTION value. Each routine chains the header, body, payment and card sections and ends with
 * paperCut, which cuts the paper and closes that same transaction. The padding helpers lay text
 * out in fixed columns sized from RecLineChars.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Linq;
using System.Windows.Documents;
using System.Collections.Generic;
using SalonDB;
using System.IO;
using System.Drawing.Imaging;
using Telerik.Windows.Controls;
using Microsoft.PointOfService;
using System.Collections.ObjectModel;

namespace Salon
{
	/// <summary>
	/// Holds a single PosPrinter for its whole lifetime. The device must be loaded before any print
	/// call, because no print method checks receiptPrinter for null.
	/// </summary>
	public class OposReceiptPrint
	{
		const int MAX_LINE_WIDTHS = 2;

		/// <summary>
		/// Selects the receipt layout in printReceipt. The _CUSTOMER and _STORE pairs differ in
		/// whether the footer or a signature line is printed. Both VOID_GIFTCARD values lead to the
		/// same routine.
		/// </summary>
		public enum ACTION
		{
			SALE_CUSTOMER, SALE_STORE, VOID_CUSTOMER, VOID_STORE, REFUND, REFUND_CUSTOMER, REFUND_STORE, 
			VOID_REFUND, VOID_REFUND_CUSTOMER, VOID_REFUND_STORE,
			VOID_GIFTCARD_CUSTOMER, VOID_GIFTCARD_STORE
		};

		/// <summary>
		/// Stays null until loadReceiptPrint creates it from PosExplorer. After that it is shared
		/// by every print and unload method.
		/// </summary>
		private PosPrinter receiptPrinter = null;

		/// <summary>
		/// Supplies company details, gift card lists and employee lists to the print routines. It
		/// has to be assigned before any receipt or report is printed.
		/// </summary>
		public Pos pos;

		public OposReceiptPrint()
		{
		}

		/// <summary>
		/// Stores Logo.jpg from the working directory as printer bitmap 1, which printHeader later
		/// prints with ESC|1B. This only has an effect once loadReceiptPrint has enabled the
		/// device. Failures inside the retry loop are caught there, so only errors outside it show
		/// a message and return false.
		/// </summary>
		public bool loadDeviceConfiguration()
		{
			try
			{
				if (receiptPrinter != null)
				{
					if (receiptPrinter.DeviceEnabled)
					{
						// The logo is looked up in the process's current directory, so it depends
						// on where the program was started, not on where the executable lives.
						String sLogoFullPath = System.IO.Directory.GetCurrentDirectory() + (@"\");
						sLogoFullPath += "Logo.jpg";

						if (receiptPrinter.CapRecBitmap == true)
						{
							bool success = false;
							// Makes up to five attempts. Only the "It is not initialized." failure
							// waits one second before the next try. Any other PosControlException
							// is retried straight away, and a success ends the loop at once.
							for (int tryCount = 0; tryCount < 5; tryCount++)
							{
								try
								{
									// The width passed is two thirds of RecLineWidth. For example,
									// 576 dots minus 576/3 = 192 gives a 384-dot logo. An
									// alignment of -2 is the UnifiedPOS code for a centered
									// bitmap.
									receiptPrinter
										.SetBitmap(
											1
											, PrinterStation.Receipt
											, sLogoFullPath
											, receiptPrinter.RecLineWidth - (int)(receiptPrinter.RecLineWidth / 3)
											, -2);
									success = true;
									break;
								}
								catch (PosControlException e)
								{
									if (e.ErrorCode == ErrorCode.Failure && e.ErrorCodeExtended == 0 && e.Message == "It is not initialized.")
									{
										System.Threading.Thread.Sleep(1000);
									}
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Error : loadDeviceConfiguration", MessageBoxButton.OK, MessageBoxImage.Hand);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Finds the logical device named "PosPrinter" through PosExplorer and brings it to the
		/// enabled state. It returns false and shows a warning when the driver cannot be found,
		/// created, opened or claimed.
		/// </summary>
		public bool loadReceiptPrint()
		{
			bool bRtn = false;
			string logicalDeviceName = "PosPrinter";
			try
			{
				PosExplorer posexp = new PosExplorer();

				DeviceInfo device = null;
				try
				{
					// If no device with this logical name is installed, the lookup or the cast
					// fails here. That error gets its own message and returns before Open is
					// called.
					device = posexp.GetDevice("PosPrinter", logicalDeviceName);
					receiptPrinter = (PosPrinter)(posexp.CreateInstance(device));
				}
				catch(Exception exp)
				{
					MessageBox.Show("Failed to load receipt print driver" + "\r\n\r\n" + exp.Message, "Error : Receipt Printer1", MessageBoxButton.OK, MessageBoxImage.Warning);
					return false;
				}

				// UnifiedPOS requires this order: Open, then Claim for exclusive use (waiting up
				// to 1000 ms), then enabling the device. Skipping a step makes later print calls
				// throw PosControlException.
				receiptPrinter.Open();
				receiptPrinter.Claim(1000);

				receiptPrinter.DeviceEnabled = true;

				bRtn = true;
			}
			catch (PosControlException exp)
			{
				bRtn = false;
				try
				{
					receiptPrinter.Close();
				}
				catch (PosControlException)
				{
				}
				MessageBox.Show("Failed to open receipt print driver\r\n\r\n" + exp.Message, "Error : Receipt Printer2", MessageBoxButton.OK, MessageBoxImage.Warning);
			}

			return bRtn;
		}

		/// <summary>
		/// Builds one line with strBuf on the left and strPrice pushed to the right edge of
		/// iLineChars columns. Any exception leaves the padding as built so far and still returns
		/// the joined text.
		/// </summary>
		public string MakePrintString(int iLineChars, string strBuf, string strPrice)
		{
			int ilen = 0;
			int icharLen = 0;
			string spaces = "";

			try
			{
				// Characters in the OtherLetter category, such as CJK ideographs, are counted
				// again because they take two columns. Two such letters in strBuf therefore use
				// four columns.
				for (int k = 0; k < strBuf.Length; k++)
				{
					if (System.Char.GetUnicodeCategory(strBuf[k]) == System.Globalization.UnicodeCategory.OtherLetter)
					{
						icharLen++;
					}
				}

				// With 42 columns, "Tax " (4) and "$1.50" (5), there are 33 spaces. When the text
				// is wider than the line, ilen is negative, the loop adds nothing, and the line is
				// printed unpadded and may wrap.
				ilen = iLineChars - (strBuf.Length + icharLen + strPrice.Length);
				for (int j = 0; j < ilen; j++)
				{
					spaces = spaces + " ";
				}
			}
			catch (Exception)
			{
			}
			return strBuf + spaces + strPrice;
		}

		/// <summary>
		/// Like MakePrintString, but it first indents the label by 20 spaces so payment-method
		/// lines sit under the main amounts. The price still ends at the right edge.
		/// </summary>
		public string MakePrintStringPaidMethod(int iLineChars, string strBuf, string strPrice)
		{
			int ilen = 0;
			string spaces = "";
			string spaces_2nd = "";
			int iSpaceforHeader = 20;
			try
			{
				// With 42 columns, "* Cash" (6) and "$20.00" (6) give 42 - (6 + 6 + 20) = 10
				// spaces between the label and the amount, after the 20-space indent.
				ilen = iLineChars - (strBuf.Length + strPrice.Length + iSpaceforHeader);
				for (int j = 0; j < iSpaceforHeader; j++)
				{
					spaces_2nd = spaces_2nd + " ";
				}
				for (int j = 0; j < ilen; j++)
				{
					spaces = spaces + " ";
				}
			}
			catch (Exception)
			{
			}
			return spaces_2nd + strBuf + spaces + strPrice;
		}

		/// <summary>
		/// Repeats strBuf iLineChars times. With "-" and 42 columns this gives a full-width rule. A
		/// longer strBuf multiplies the length and overruns the line.
		/// </summary>
		public string MakePrintLine(int iLineChars, string strBuf)
		{
			int ilen = 0;
			string spaces = "";
			try
			{
				ilen = iLineChars;
				for (int j = 0; j < ilen; j++)
				{
					spaces = spaces + strBuf;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Error : ", MessageBoxButton.OK, MessageBoxImage.Hand);
			}

			return spaces;
		}

		/// <summary>
		/// Lays out three columns: the label at the left, strQty ending at column iCenterPosition,
		/// and strPrice ending at the right edge.
		/// </summary>
		public string MakePrintThreeString(int iLineChars, int iCenterPosition, string strBuf, string strQty, string strPrice)
		{
			string spaces = "";
			string spaces2 = "";
			int ilen1 = 0;
			int ilen2 = 0;

			try
			{
				int itmp = strBuf.Length;
				itmp = strQty.Length;
				itmp = strPrice.Length;

				// With 42 columns, a center of 30, "Service" (7), "3" (1) and "$45.00" (6), the
				// gaps are 30 - 8 = 22 and 42 - 30 - 6 = 6 spaces. Negative gaps add no spaces.
				ilen1 = iCenterPosition - (strBuf.Length + strQty.Length);
				ilen2 = iLineChars - iCenterPosition - strPrice.Length;

				for (int j = 0; j < ilen1; j++)
				{
					spaces = spaces + " ";
				}
				for (int j = 0; j < ilen2; j++)
				{
					spaces2 = spaces2 + " ";
				}
			}
			catch (Exception)
			{
			}
			return strBuf + spaces + strQty + spaces2 + strPrice;
		}

		/// <summary>
		/// Turns a PosControlException into display text. For the listed extended codes it uses
		/// only the message. For any other code it puts ErrorCode, the numeric ErrorCodeExtended
		/// and the message on separate lines.
		/// </summary>
		public string GetErrorCode(PosControlException ex)
		{
			string sError = string.Empty;

			switch ((int)ex.ErrorCodeExtended)
			{
				case 201:
				case 202:
				case 203:
				case 204:
					// エラー内容を直接表示
					sError = ex.Message;
					break;
				default:
					sError = "ErrorCode ="
					   + ex.ErrorCode.ToString()
					   + "\nErrorCodeExtended ="
					   + ((int)ex.ErrorCodeExtended).ToString()
					   + "\n"
					   + ex.Message;
					break;
			}

			return sError;
		}

		/// <summary>
		/// Undoes loadReceiptPrint in reverse order: disable, then release the claim, then close.
		/// It does nothing and returns false when the printer was never loaded or is not enabled.
		/// </summary>
		public bool unloadReceiptPrint()
		{
			bool bRtn = false;
			try
			{
				if (receiptPrinter != null && receiptPrinter.DeviceEnabled)
				{
					try
					{
						receiptPrinter.DeviceEnabled = false;
						receiptPrinter.Release();
						bRtn = true;
					}
					catch (PosControlException)
					{
						bRtn = false;
					}
					finally
					{
						// Close runs even when disabling or releasing threw. The device is
						// therefore closed whenever this branch was entered, and bRtn reports only
						// whether the release succeeded.
						this.receiptPrinter.Close();
					}
				}
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message, "Error : unloadReceiptPrint", MessageBoxButton.OK, MessageBoxImage.Hand);
				return false;
			}

			return bRtn;
		}

		/// <summary>
		/// Prints one message in a print transaction, the same way printReceipt does. It is used to
		/// check that the printer can print a line.
		/// </summary>
		public void printTEST(String message)
		{
			try
			{
				if (receiptPrinter.CapRecPresent == true)
				{
					while (true)
					{
						try
						{
							// Starting a transaction makes the following PrintNormal calls buffer
							// until TransactionPrint is called again with Normal. If the
							// transaction cannot start, the method gives up without printing.
							receiptPrinter.TransactionPrint(PrinterStation.Receipt, PrinterTransactionControl.Transaction);
						}
						catch (PosControlException)
						{
							MessageBox.Show("Cannot use a POS Printer.", "Printer_SampleStep16", MessageBoxButton.OK, MessageBoxImage.Exclamation);
							return;
						}

						try
						{
							// ESC|N resets any bold, double-size or underline attributes before
							// the message. Success leaves the loop and goes on to the idle wait.
							receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|N" + message);
							break;
						}
						catch (PosControlException)
						{
							// The loop repeats when the dialog ends with Yes or Cancel, after the
							// buffered output is cleared. No goes on to wait for idle and end the
							// transaction.
							MessageBoxResult result = MessageBox.Show("Failed to output to printer.\n\nRetry?",
								"Error : Receipt Printer",
								MessageBoxButton.YesNoCancel, MessageBoxImage.Hand);
							if (result == MessageBoxResult.Yes)
							{
								try
								{
									receiptPrinter.ClearOutput();
								}
								catch (PosControlException)
								{
								}
								continue;
							}
							else if (result == MessageBoxResult.No)
							{
								break;
							}
							else
							{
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

					// Polls every 100 ms until the device reports Idle. Ending the transaction
					// while output is still in progress could fail, so the wait comes first.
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

					// Ends the transaction, and the printer outputs everything buffered since it
					// started.
					receiptPrinter.TransactionPrint(PrinterStation.Receipt, PrinterTransactionControl.Normal);
				}
				else
				{
					MessageBox.Show("Cannot use a Receipt Stateion.", "Printer_SampleStep16", MessageBoxButton.OK, MessageBoxImage.Exclamation);
				}
			}
			catch (PosControlException)
			{
				// Catches device errors from the capability check, the idle wait or the final
				// TransactionPrint, and discards any pending output.
				receiptPrinter.ClearOutput();
			}
		}

		/// <summary>
		/// Prints the shop block that opens every receipt: the logo or name, the double-wide name,
		/// the corporation name, the address, phone and email. Its parameters are not read.
		/// </summary>
		private void printHeader(ObservableCollection<OrderDetail> Orders, Order orderInfo)
		{
			try
			{
				Company comp = pos.company;

				string strCompName = comp.Company_name;
				string strCompCorpName = comp.Company_corporation_name;
				string strCompAddress = string.Empty;
				string strCompCSZ = string.Empty;

				// Address2 is joined onto the first address line only when it is not empty. The
				// city, state and zip line has the same format in both branches.
				if (comp.Company_address2 != String.Empty)
				{
					strCompAddress = string.Format("{0} {1}\n", comp.Company_address1, comp.Company_address2);
					strCompCSZ = string.Format("{0}, {1} {2}\n", comp.Company_city, comp.Company_state, comp.Company_zip);
				}
				else
				{
					strCompAddress = string.Format("{0}\n", comp.Company_address1);
					strCompCSZ = string.Format("{0}, {1} {2}\n", comp.Company_city, comp.Company_state, comp.Company_zip);
				}

				String strCompTel = string.Empty;
				if (!string.IsNullOrEmpty(comp.Company_phone))
				{
					// The phone digits are parsed as a number so the custom format can insert
					// dashes: "1234567890" becomes "123-456-7890". Other characters are ignored,
					// and a phone that cannot be parsed is printed as stored.
					strCompTel = FormatCompanyTel(comp.Company_phone);
				}

				String strCompEmail = string.Empty;
				if (!string.IsNullOrEmpty(comp.Company_email))
				{
					strCompEmail = string.Format("Email: {0}\n", comp.Company_email);
				}

				// ESC|1B prints the bitmap stored as number 1 by loadDeviceConfiguration. Printers
				// without bitmap support print the centered name instead.
				if (receiptPrinter.CapRecBitmap == true)
				{
					receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001b" + "|1B");
				}
				else
				{
					receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|cA" + strCompName + "\n");
				}

				// ESC|cA centers and ESC|2C selects double-wide text. The name is printed here
				// whether or not the logo was printed above.
				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|cA" + "\u001B" + "|2C" + strCompName + "\n");

				// ESC|#uF feeds the paper by # units rather than whole lines, which gives a small
				// gap.
				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|10uF");
				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|10uF");

				// ESC|rA right-aligns. The corporation name line is skipped only when it is null,
				// so an empty string still prints a blank line.
				if (strCompCorpName != null) receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|rA" + strCompCorpName + "\n");
				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|N" + strCompAddress);
				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|N" + strCompCSZ);
				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|N" + strCompTel);
				if (!string.IsNullOrEmpty(comp.Company_email))
				{
					receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|N" + strCompEmail);
				}
			}
			catch (PosControlException)
			{
				throw;
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message, "Error : printHeader", MessageBoxButton.OK, MessageBoxImage.Hand);
			}
		}

		private static string FormatCompanyTel(string phone)
		{
			if (string.IsNullOrEmpty(phone))
				return string.Empty;
			ulong uPhone;
			if (UInt64.TryParse(new string(phone.Where(char.IsDigit).ToArray()), out uPhone))
				return string.Format("TEL: {0:###-###-####}\n", uPhone);
			return string.Format("TEL: {0}\n", phone);
		}

		/// <summary>
		/// Prints the footer: the shop's receipt message and the time of printing, both centered.
		/// The time comes from the local clock, not from the order.
		/// </summary>
		private void printFoot()
		{
			try
			{
				string strToday = string.Format("{0:MMM dd,yyyy hh:mm tt}", System.DateTime.Now);

				string strReceiptMessage = string.Format("{0}", pos.company.Receipt_message);

				// Three 20-unit feeds separate the footer from the body above it.
				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|20uF");
				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|20uF");
				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|20uF");

				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|cA" + strReceiptMessage + "\n");

				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|20uF");

				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|cA" + "Printed Date : " + strToday + "\n");

				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|20uF");
			}
			catch (PosControlException)
			{
				throw;
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message, "Error : printFoot", MessageBoxButton.OK, MessageBoxImage.Hand);
			}
		}

		/// <summary>
		/// Finishes every receipt. It feeds the paper past the cutter, cuts if the printer can,
		/// waits for idle, and closes the transaction that printReceipt opened. Any receipt routine
		/// that skips this leaves its output buffered in the open transaction.
		/// </summary>
		private void paperCut()
		{
			try
			{
				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|20uF");
				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|20uF");
				// ESC|#lF feeds # whole lines. RecLinesToPaperCut is the number the device needs
				// to move the last printed line past the cutter.
				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|" + receiptPrinter.RecLinesToPaperCut + "lF");

				if (receiptPrinter.CapRecPaperCut == true)
				{
					// The argument is the cut percentage. 100 requests a full cut.
					receiptPrinter.CutPaper(100);
				}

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

				// Ends the transaction and releases the buffered receipt to the printer. In
				// printReceipt this is what actually prints the receipt.
				receiptPrinter.TransactionPrint(PrinterStation.Receipt, PrinterTransactionControl.Normal);
			}
			catch (PosControlException)
			{
				throw;
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message, "Error : paperCut", MessageBoxButton.OK, MessageBoxImage.Hand);
			}
		}

		/// <summary>
		/// Adds an underlined signature line after three feeds. It is used on store copies of card
		/// payments.
		/// </summary>
		private void printSignature()
		{
			try
			{
				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|20uF");
				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|20uF");
				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|20uF");

				// Padding to the full line width with a trailing space makes ESC|uC underline the
				// whole line. That gives the customer a line to sign on.
				string buf = MakePrintString(receiptPrinter.RecLineChars, "Signature : ", " ");
				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|uC" + buf + "\n");

			}
			catch (PosControlException)
			{
				throw;
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message, "Error : printSignature", MessageBoxButton.OK, MessageBoxImage.Hand);
			}
		}

		/// <summary>
		/// Prints whichever stored card-transaction fields are not empty. It prints nothing unless
		/// the card-swipe path was in use for this order.
		/// </summary>
		private void printCreditCardInfo(ObservableCollection<OrderDetail> Orders, Order orderInfo)
		{
			try
			{
				// All four conditions must hold: the swipe device is available, Global.bPC_Use is
				// set, the card amount plus tip is not zero, and a last-four code is stored. A
				// cash-only order skips the section.
				if (Global.AvailOposSwipeCard && Global.bPC_Use && orderInfo.Payment_method_creditcard + orderInfo.Order_tip != 0 && !string.IsNullOrEmpty(orderInfo.Card_last_code))
				{
					receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|20uF");
					receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|20uF");

					if (!string.IsNullOrEmpty(orderInfo.Card_last_code))
						receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|N" + "Credit Card Last 4 Digit : " + orderInfo.Card_last_code + "\n");

					if (!string.IsNullOrEmpty(orderInfo.Card_type))
						receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|N" + "Card Isser : " + orderInfo.Card_type + "\n");

					if (!string.IsNullOrEmpty(orderInfo.Card_holder))
						receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|N" + "Card Holder : " + orderInfo.Card_holder + "\n");

					if (!string.IsNullOrEmpty(orderInfo.Card_auth_code))
						receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|N" + "Auth. Code : " + orderInfo.Card_auth_code + "\n");

					if (!string.IsNullOrEmpty(orderInfo.Card_troutd))
						receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|N" + "Trans. Code : " + orderInfo.Card_troutd + "\n");

					if (!string.IsNullOrEmpty(orderInfo.Card_sequence))
						receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|N" + "Seq. Code : " + orderInfo.Card_sequence + "\n");
				}
			}
			catch (PosControlException)
			{
				throw;
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message, "Error : printCreditCardInfo", MessageBoxButton.OK, MessageBoxImage.Hand);
			}
		}

		/// <summary>
		/// Entry point for all order receipts. It opens a print transaction and runs the routine
		/// chosen by action. It returns Err when the transaction cannot start or the receipt
		/// station is missing, DriverErr on a device error outside the loop, and NoErr otherwise.
		/// </summary>
		public Global.Rtn_Receipt printReceipt(ObservableCollection<OrderDetail> Orders, Order orderInfo, ACTION action)
		{
			try
			{
				if (receiptPrinter.CapRecPresent == true)
				{
					while (true)
					{
						try
						{
							// The transaction opened here is closed by paperCut at the end of the
							// chosen routine.
							receiptPrinter.TransactionPrint(PrinterStation.Receipt, PrinterTransactionControl.Transaction);
						}
						catch (PosControlException)
						{
							MyMessageBox.Show("Cannot use a POS Printer.", "Printer_SampleStep16", MessageBoxButton.OK, MessageBoxImage.Exclamation);
							return Global.Rtn_Receipt.Err;
						}

						try
						{
							// Both VOID_GIFTCARD values print the same layout. Any value without a
							// case prints nothing, yet the method still returns NoErr.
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
								default:
									break;
							}
							break;
						}
						catch (PosControlException)
						{
							// If the user agrees, pending output is cleared and the same routine
							// is called once more. That second attempt is not wrapped in this
							// handler.
							MessageBoxResult result = MyMessageBox.Show("Failed to output to printer. Please, check receipt print's paper roll.\nThen do you want to re-print receipt?",
								MyMessageBox.STR_ERROR,
								MessageBoxButton.YesNo, MessageBoxImage.Hand);
							if (result == MessageBoxResult.Yes)
							{
								// Discarding the failed output first keeps a partial receipt from
								// being printed ahead of the new one.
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
									default:
										break;
								}
								break;
							}
							else if (result == MessageBoxResult.No)
							{
								break;
							}
							else
							{
								try
								{
									// Only a dialog result other than Yes or No reaches this
									// branch. The output is cleared and the while loop starts the
									// transaction again.
									receiptPrinter.ClearOutput();
								}
								catch (PosControlException)
								{
								}
							}
						}
					}
				}
				else
				{
					MyMessageBox.Show("Cannot use a Receipt Stateion.", "Printer_SampleStep16", MessageBoxButton.OK, MessageBoxImage.Exclamation);
					return Global.Rtn_Receipt.Err;
				}
			}
			catch (PosControlException)
			{
				// Pending output is discarded so the next receipt does not start after a
				// half-printed one.
				receiptPrinter.ClearOutput();
				return Global.Rtn_Receipt.DriverErr;
			}

			return Global.Rtn_Receipt.NoErr;
		}

		/// <summary>
		/// Prints the sale body: order number, payment time, who served the customer, one line per
		/// item, discount, tax, a double-size total, tendered amount, change and card tip. subtotal
		/// is read but not printed.
		/// </summary>
		private void printSalesBody(ObservableCollection<OrderDetail> Orders, Order orderInfo)
		{
			try
			{
				double order_subtotal = orderInfo.Order_subtotal;
				double order_tax = orderInfo.Order_tax;
				double order_total = orderInfo.Payment_total_amount;
				double amount_tendered = orderInfo.Tendered;
				double amount_change = orderInfo.Change;
				double order_discount = orderInfo.Discount_amount;
				double order_tip = orderInfo.Order_tip;

				string buf = "";
				DateTime dt = orderInfo.DateTime_payment;
				string strDT = string.Format("{0:MMM dd,yyyy hh:mm tt}", dt);

				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|10uF");
				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|10uF");
				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|rA" + "Order # : " + orderInfo.Order_id + "\n");
				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|20uF");
				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|cA" + strDT + "\n");
				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|20uF");

				// The served-by line prints only when the order has both a name and a non-zero
				// employee id. For the "Hair" business type the order's employee is printed as
				// Designer.
				if (!string.IsNullOrEmpty(orderInfo.Employee_name) && orderInfo.Employee_id != 0)
				{
					if (Global.sBusinessType == "Hair")
					{
						receiptPrinter.PrintNormal(PrinterStation.Receipt, "Designer : " + orderInfo.Employee_name + "\n");
					}
					else
					{
						receiptPrinter.PrintNormal(PrinterStation.Receipt, "Employee : ");
						string sEmpName = string.Empty;

						// Collects the distinct, non-empty employee names from the item lines in
						// order of first appearance.
						List<string> listTmpEmp = new List<string>() { };

						foreach (OrderDetail ordDetail in Orders)
						{
							if (!string.IsNullOrEmpty(ordDetail.Employee_name) && !listTmpEmp.Contains(ordDetail.Employee_name))
							{
								listTmpEmp.Add(ordDetail.Employee_name);
							}
						}

						// Joins the names with ", " and no trailing separator. ["A", "B"] prints
						// as "A, B".
						string sTmp = string.Empty;
						for (int i = 0; i < listTmpEmp.Count; i++)
						{
							sTmp += listTmpEmp[i];
							if (i < listTmpEmp.Count - 1)
								sTmp += ", ";
						}

						receiptPrinter.PrintNormal(PrinterStation.Receipt, sTmp + "\n");
					}
				}
				if (!string.IsNullOrEmpty(orderInfo.Control_employee_name))
				{
					receiptPrinter.PrintNormal(PrinterStation.Receipt, "Staff : " + orderInfo.Control_employee_name + "\n");
				}

				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|20uF");

				// Each item line pads its description against the price. Gift-card items get a
				// second line with the card number.
				foreach (OrderDetail ordDetail in Orders)
				{
					buf = MakePrintString(receiptPrinter.RecLineChars, ordDetail.Item_description, string.Format("{0:$#,##0.00}", ordDetail.Item_price));
					receiptPrinter.PrintNormal(PrinterStation.Receipt, buf + "\n");
					if (ordDetail.Item_type == "Giftcard")
					{
						buf = MakePrintString(receiptPrinter.RecLineChars, "  => Card # : " + ordDetail.GiftCard_id, string.Empty);
						receiptPrinter.PrintNormal(PrinterStation.Receipt, buf + "\n");
					}
				}
				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|10uF");

				// The discount is printed negated. A Discount_amount of 5 shows as "-$5.00",
				// because the single-section custom format puts the minus sign before "$".
				if (order_discount > 0)
				{
					buf = MakePrintString(receiptPrinter.RecLineChars, "D/C", string.Format("{0:$#,##0.00}", order_discount * -1));
					receiptPrinter.PrintNormal(PrinterStation.Receipt, buf + "\n");
					receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|10uF");
				}

				buf = MakePrintString(receiptPrinter.RecLineChars, "Tax ", string.Format("{0:$#,##0.00}", order_tax));
				// ESC|uC underlines the tax line, and that line marks off the total below.
				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|uC" + buf + "\n");

				// Half of RecLineChars is used because ESC|2C doubles the character width. With 42
				// columns, "Total" (5) and "$12.00" (6) are padded to 21 columns with 10 spaces.
				buf = MakePrintString(receiptPrinter.RecLineChars / 2, "Total", string.Format("{0:$#,##0.00}", order_total));
				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|bC" + "\u001B" + "|2C" + buf + "\n");

				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|20uF");
				// Tendered and change always print on a sale receipt, even when zero.
				// printVoidBody shows them only when positive.
				buf = MakePrintString(receiptPrinter.RecLineChars, "Customer's payment", string.Format("{0:$#,##0.00}", amount_tendered));
				receiptPrinter.PrintNormal(PrinterStation.Receipt, buf + "\n");
				buf = MakePrintString(receiptPrinter.RecLineChars, "Change", string.Format("{0:$#,##0.00}", amount_change));
				receiptPrinter.PrintNormal(PrinterStation.Receipt, buf + "\n");

				// The tip is listed apart from the total and is printed only when positive.
				if (order_tip > 0)
				{
					buf = MakePrintString(receiptPrinter.RecLineChars, "Tip (By Credit Card)", string.Format("{0:$#,##0.00}", order_tip));
					receiptPrinter.PrintNormal(PrinterStation.Receipt, buf + "\n");
				}

				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|20uF");
			}
			catch (PosControlException)
			{
				throw;
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message, "Error : printSalesBody", MessageBoxButton.OK, MessageBoxImage.Hand);
			}
		}

		/// <summary>
		/// Prints the non-zero amounts per payment method with MakePrintStringPaidMethod's indent.
		/// It then prints the point balance and, when a gift card was used at this payment time,
		/// the card's remaining balance.
		/// </summary>
		private void printDetailByPayMethod(ObservableCollection<OrderDetail> Orders, Order orderInfo)
		{
			try
			{
				double pay_amount_cash = orderInfo.Payment_method_cash;
				double pay_amount_credit = orderInfo.Payment_method_creditcard;
				double pay_amount_check = orderInfo.Payment_method_check;
				double pay_amount_gift = orderInfo.Payment_method_giftcard;
				double pay_amount_point = orderInfo.Payment_method_savedpoint;
				double pay_amount_point_total = orderInfo.Current_saved_point;
				double pay_amount_tip = orderInfo.Order_tip;
				double pay_amount_credit_include_tip = orderInfo.Order_tip;

				string buf = "";

				// Each method prints only when its amount is non-zero, so a cash-only sale shows a
				// single "* Cash" line.
				if (pay_amount_cash != 0)
				{
					buf = MakePrintStringPaidMethod(receiptPrinter.RecLineChars, "* Cash", string.Format("{0:$#,##0.00}", pay_amount_cash));
					receiptPrinter.PrintNormal(PrinterStation.Receipt, buf + "\n");
				}

				// The card line shows the card amount plus the tip. A $40 card charge with a $6
				// tip prints as $46.00.
				if (pay_amount_credit != 0 || pay_amount_tip != 0)
				{
					buf = MakePrintStringPaidMethod(receiptPrinter.RecLineChars,
						"* Credit Card", string.Format("{0:$#,##0.00}", pay_amount_credit + pay_amount_tip));
					receiptPrinter.PrintNormal(PrinterStation.Receipt, buf + "\n");
				}

				if (pay_amount_check != 0)
				{
					buf = MakePrintStringPaidMethod(receiptPrinter.RecLineChars,
						"* Check", string.Format("{0:$#,##0.00}", pay_amount_check));
					receiptPrinter.PrintNormal(PrinterStation.Receipt, buf + "\n");
				}

				if (pay_amount_gift != 0)
				{
					buf = MakePrintStringPaidMethod(receiptPrinter.RecLineChars,
						"* Gift Card", string.Format("{0:$#,##0.00}", pay_amount_gift));
					receiptPrinter.PrintNormal(PrinterStation.Receipt, buf + "\n");
				}

				// Points are formatted without a currency sign because they are not money.
				if (pay_amount_point != 0)
				{
					buf = MakePrintStringPaidMethod(receiptPrinter.RecLineChars,
						"* Point", string.Format("{0:#,##0.00}", pay_amount_point));
					receiptPrinter.PrintNormal(PrinterStation.Receipt, buf + "\n");
				}

				// The point balance prints for any order linked to a customer, even when the
				// balance is 0. For walk-in orders it prints only when the balance is not zero.
				if(orderInfo.Customer_id != 0)
				{
					receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|20uF");

					buf = MakePrintString(receiptPrinter.RecLineChars,
						"Point Balance", string.Format("{0:#,##0.00}", pay_amount_point_total));
					receiptPrinter.PrintNormal(PrinterStation.Receipt, buf + "\n");
				}
				else
				{
					if (pay_amount_point_total != 0)
					{
						receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|20uF");

						buf = MakePrintString(receiptPrinter.RecLineChars,
							"Point Balance", string.Format("{0:#,##0.00}", pay_amount_point_total));
						receiptPrinter.PrintNormal(PrinterStation.Receipt, buf + "\n");
					}
				}

				// Finds the gift card use for this payment by matching the date and time down to
				// the second. Milliseconds are ignored, and the first match in the list wins.
				GiftCardHistory giftCardHist = pos.giftcardhistoryList.Find(
					x => x.GiftCard_use_date.Year == orderInfo.DateTime_payment.Year &&
						 x.GiftCard_use_date.Month == orderInfo.DateTime_payment.Month &&
						 x.GiftCard_use_date.Day == orderInfo.DateTime_payment.Day &&
						 x.GiftCard_use_date.Hour == orderInfo.DateTime_payment.Hour &&
						 x.GiftCard_use_date.Minute == orderInfo.DateTime_payment.Minute &&
						 x.GiftCard_use_date.Second == orderInfo.DateTime_payment.Second
					);

				if (giftCardHist != null)
				{
					string usedGiftCardID = giftCardHist.GiftCard_id;
					GiftCard usedGiftCard = pos.giftcardList.Find(x => x.GiftCard_id == usedGiftCardID);

					// The remaining balance is read from the card record in pos.giftcardList. The
					// card number printed under it comes from orderInfo.Paid_giftcard_id.
					if (giftCardHist.GiftCard_use_amount > 0)
					{
						double remainGiftCardAmount = usedGiftCard.GiftCard_amount;

						receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|20uF");
						buf = MakePrintString(receiptPrinter.RecLineChars,
							"Remained Gift Card Amount", string.Format("${0:#,##0.00}", remainGiftCardAmount));
						receiptPrinter.PrintNormal(PrinterStation.Receipt, buf + "\n");
						buf = MakePrintString(receiptPrinter.RecLineChars,
							"  => Card # : " + orderInfo.Paid_giftcard_id, string.Empty);
						receiptPrinter.PrintNormal(PrinterStation.Receipt, buf + "\n");
					}
				}

				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|20uF");
				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|20uF");
			}
			catch (PosControlException)
			{
				throw;
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message, "Error : printDetailByPayMethod", MessageBoxButton.OK, MessageBoxImage.Hand);
			}
		}
		/// <summary>
		/// Customer copy of a sale: header, body, payment methods, card details, footer and cut, in
		/// that order. paperCut must come last because it closes the print transaction.
		/// </summary>
		private void printReceiptSaleCustomer(ObservableCollection<OrderDetail> Orders, Order orderInfo)
		{
			try
			{
				printHeader(Orders, orderInfo);
				printSalesBody(Orders, orderInfo);
				printDetailByPayMethod(Orders, orderInfo);
				printCreditCardInfo(Orders, orderInfo);
				printFoot();
				paperCut();
			}
			catch (PosControlException)
			{
				throw;
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message, "Error : printReceiptSaleCustomer", MessageBoxButton.OK, MessageBoxImage.Hand);
			}
		}

		/// <summary>
		/// Store copy of a sale. It has no footer and adds a signature line for a card payment.
		/// </summary>
		private void printReceiptSaleStore(ObservableCollection<OrderDetail> Orders, Order orderInfo)
		{
			try
			{
				printHeader(Orders, orderInfo);
				printSalesBody(Orders, orderInfo);
				printDetailByPayMethod(Orders, orderInfo);
				printCreditCardInfo(Orders, orderInfo);
				// The signature line requires both a transaction code and an authorization code,
				// on top of the conditions used in printCreditCardInfo.
				if (Global.AvailOposSwipeCard && Global.bPC_Use && orderInfo.Payment_method_creditcard + orderInfo.Order_tip != 0
						&& !string.IsNullOrEmpty(orderInfo.Card_troutd) && !string.IsNullOrEmpty(orderInfo.Card_auth_code))
				{
					printSignature();
				}

				paperCut();
			}
			catch (PosControlException)
			{
				throw;
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message, "Error : printReceiptSaleStore", MessageBoxButton.OK, MessageBoxImage.Hand);
			}

		}

		/// <summary>
		/// Store copy of a voided sale, with the VOID SALE banner above the shop header. Its
		/// signature condition uses the last-four code, unlike printReceiptSaleStore.
		/// </summary>
		private void printVoidSaleStore(ObservableCollection<OrderDetail> Orders, Order orderInfo)
		{
			try
			{
				// ESC|bC, ESC|cA and ESC|2C together give a bold, centered, double-wide banner
				// line.
				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|bC" + "\u001B" + "|cA" + "\u001B" + "|2C" + "VOID SALE\n");

				printHeader(Orders, orderInfo);
				printVoidBody(Orders, orderInfo);
				printDetailByPayMethod(Orders, orderInfo);
				printCreditCardInfo(Orders, orderInfo);
				if (Global.AvailOposSwipeCard && Global.bPC_Use && orderInfo.Payment_method_creditcard + orderInfo.Order_tip != 0 && !string.IsNullOrEmpty(orderInfo.Card_last_code))
				{
					printSignature();
				}

				printFoot();
				paperCut();
			}
			catch (PosControlException)
			{
				throw;
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message, "Error : printVoidSaleStore", MessageBoxButton.OK, MessageBoxImage.Hand);
			}
		}

		/// <summary>
		/// Customer copy of a voided sale. It has the same sections as the store copy but no
		/// signature line.
		/// </summary>
		private void printVoidSaleCustomer(ObservableCollection<OrderDetail> Orders, Order orderInfo)
		{
			try
			{
				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|bC" + "\u001B" + "|cA" + "\u001B" + "|2C" + "VOID SALE\n");

				printHeader(Orders, orderInfo);
				printVoidBody(Orders, orderInfo);
				printDetailByPayMethod(Orders, orderInfo);
				printCreditCardInfo(Orders, orderInfo);
				printFoot();
				paperCut();
			}
			catch (PosControlException)
			{
				throw;
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message, "Error : printVoidSaleCustomer", MessageBoxButton.OK, MessageBoxImage.Hand);
			}
		}


		/// <summary>
		/// Prints the void body. It uses the same item, discount, tax and total layout as
		/// printSalesBody, but shows both the void's own number and the original order's number.
		/// </summary>
		private void printVoidBody(ObservableCollection<OrderDetail> Orders, Order orderInfo)
		{
			try
			{
				double order_subtotal = orderInfo.Order_subtotal;
				double order_tax = orderInfo.Order_tax;
				double order_total = orderInfo.Payment_total_amount;
				double amount_tendered = orderInfo.Tendered;
				double amount_change = orderInfo.Change;
				double order_discount = orderInfo.Discount_amount;
				double order_tip = orderInfo.Order_tip;

				string buf = "";
				DateTime dt = orderInfo.DateTime_payment;
				string strDT = string.Format("{0:MMM dd,yyyy hh:mm tt}", dt);

				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|10uF");
				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|10uF");
				// Order_id is printed as the void number and Ref_id as the original order. A zero
				// id leaves its line out.
				if(orderInfo.Order_id != 0)
				{
					receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|rA" + "VOID # : " + orderInfo.Order_id.ToString()+ "\n");
				}
				if(orderInfo.Ref_id != 0)
				{
					receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|rA" + "Order # : " + orderInfo.Ref_id.ToString() + "\n");
				}


				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|20uF");
				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|cA" + strDT + "\n");
				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|20uF");

				if (!string.IsNullOrEmpty(orderInfo.Employee_id.ToString()))
				{
					// The designer name is looked up in pos.employeeList by id. If no employee
					// matches, the designer line is left out.
					Employee emp = pos.employeeList.Find(x => x.Employee_id == orderInfo.Employee_id);
					if (emp != null)
						receiptPrinter.PrintNormal(PrinterStation.Receipt, "Designer : " + emp.Employee_name + "\n");
				}
				if (!string.IsNullOrEmpty(orderInfo.Control_employee_name))
				{
					receiptPrinter.PrintNormal(PrinterStation.Receipt, "Staff : " + orderInfo.Control_employee_name + "\n");
				}

				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|20uF");

				foreach(OrderDetail ordDetail in Orders)
				{
					buf = MakePrintString(receiptPrinter.RecLineChars, ordDetail.Item_description, string.Format("{0:$#,##0.00}", ordDetail.Item_price));
					receiptPrinter.PrintNormal(PrinterStation.Receipt, buf + "\n");
					if(ordDetail.Item_type == "Giftcard")
					{
						buf = MakePrintString(receiptPrinter.RecLineChars, "  => Card # : " + ordDetail.GiftCard.GiftCard_id, string.Empty);
						receiptPrinter.PrintNormal(PrinterStation.Receipt, buf + "\n");
					}
				}

				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|10uF");

				if(order_discount > 0)
				{
					buf = MakePrintString(receiptPrinter.RecLineChars, "D/C", string.Format("{0:$#,##0.00}", order_discount * -1));
					receiptPrinter.PrintNormal(PrinterStation.Receipt, buf + "\n");
					receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|10uF");
				}

				buf = MakePrintString(receiptPrinter.RecLineChars, "Tax ", string.Format("{0:$#,##0.00}", order_tax));
				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|uC" + buf + "\n");

				buf = MakePrintString(receiptPrinter.RecLineChars / 2, "Total", string.Format("{0:$#,##0.00}", order_total));
				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|bC" + "\u001B" + "|2C" + buf + "\n");

				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|20uF");
				// Tendered, change and tip each print only when positive, so voids with no cash
				// handed over show none of these lines.
				if(amount_tendered > 0)
				{
					buf = MakePrintString(receiptPrinter.RecLineChars, "Customer's payment", string.Format("{0:$#,##0.00}", amount_tendered));
					receiptPrinter.PrintNormal(PrinterStation.Receipt, buf + "\n");
				}
				if(amount_change > 0)
				{
					buf = MakePrintString(receiptPrinter.RecLineChars, "Change", string.Format("{0:$#,##0.00}", amount_change));
					receiptPrinter.PrintNormal(PrinterStation.Receipt, buf + "\n");
				}
				if(order_tip > 0)
				{
					buf = MakePrintString(receiptPrinter.RecLineChars, "Tip (By Credit Card)", string.Format("{0:$#,##0.00}", order_tip));
					receiptPrinter.PrintNormal(PrinterStation.Receipt, buf + "\n");
				}

				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|20uF");
				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|20uF");
				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|20uF");
			}
			catch (PosControlException)
			{
				throw;
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message, "Error : printVoidBody", MessageBoxButton.OK, MessageBoxImage.Hand);
			}
		}

		/// <summary>
		/// Receipt for a voided gift card sale: header, gift card body, card details, footer and
		/// cut. The customer and store actions both print this.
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
			catch (PosControlException)
			{
				throw;
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message, "Error : printVoidGiftCardReceiptAllParts", MessageBoxButton.OK, MessageBoxImage.Hand);
			}
		}

		/// <summary>
		/// Prints the order number, time, item lines with gift card numbers, and the staff member.
		/// There are no tax, total or payment lines.
		/// </summary>
		private void printVoidGiftCardBody(ObservableCollection<OrderDetail> Orders, Order orderInfo)
		{
			try
			{
				double order_subtotal = orderInfo.Order_subtotal;
				double order_tax = orderInfo.Order_tax;
				double order_total = orderInfo.Payment_total_amount;
				double amount_tendered = orderInfo.Tendered;
				double amount_change = orderInfo.Change;
				double order_discount = orderInfo.Discount_amount;

				string buf = "";
				string control_emp = string.Empty;
				DateTime dt = orderInfo.DateTime_payment;
				string strDT = string.Format("{0:MMM dd,yyyy hh:mm tt}", dt);

				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|10uF");
				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|10uF");
				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|rA" + "Order # : " + orderInfo.Order_id + "\n");
				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|20uF");
				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|cA" + strDT + "\n");
				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|20uF");

				foreach (OrderDetail ordDetail in Orders)
				{
					buf = MakePrintString(receiptPrinter.RecLineChars, ordDetail.Item_description, string.Format("{0:$#,##0.00}", ordDetail.Item_price));
					receiptPrinter.PrintNormal(PrinterStation.Receipt, buf + "\n");
					if (ordDetail.Item_type == "Giftcard")
					{
						buf = MakePrintString(receiptPrinter.RecLineChars, "  ==> Card # : " + ordDetail.GiftCard.GiftCard_id, string.Empty);
						receiptPrinter.PrintNormal(PrinterStation.Receipt, buf + "\n");
						// The staff name comes from the last gift-card item in the list. Other
						// item types do not set it.
						control_emp = ordDetail.Control_employee_name;
					}
				}

				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|20uF");

				if (!string.IsNullOrEmpty(control_emp))
				{
					receiptPrinter.PrintNormal(PrinterStation.Receipt, "Staff : " + control_emp + "\n");
				}

				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|10uF");

				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|20uF");
				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|20uF");
				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|20uF");
			}
			catch (PosControlException)
			{
				throw;
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message, "Error : printVoidGiftCardBody", MessageBoxButton.OK, MessageBoxImage.Hand);
			}
		}

		/// <summary>
		/// Customer copy of a refund: the REFUND banner, header, refund amount, card details,
		/// footer and cut.
		/// </summary>
		private void printRefundCustomer(ObservableCollection<OrderDetail> Orders, Order orderInfo)
		{
			try
			{
				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|bC" + "\u001B" + "|cA" + "\u001B" + "|2C" + "REFUND\n");

				printHeader(Orders, orderInfo);

				printRefundBody(Orders, orderInfo);
				printCreditCardInfo(Orders, orderInfo);
				printFoot();
				paperCut();
			}
			catch (PosControlException)
			{
				throw;
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message, "Error : printRefundCustomer", MessageBoxButton.OK, MessageBoxImage.Hand);
			}
		}

		/// <summary>
		/// Store copy of a refund. It has no footer and adds a signature line when the card
		/// conditions hold.
		/// </summary>
		private void printRefundStore(ObservableCollection<OrderDetail> Orders, Order orderInfo)
		{
			try
			{
				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|bC" + "\u001B" + "|cA" + "\u001B" + "|2C" + "REFUND\n");

				printHeader(Orders, orderInfo);
				printRefundBody(Orders, orderInfo);
				printCreditCardInfo(Orders, orderInfo);
				if (Global.AvailOposSwipeCard && Global.bPC_Use && orderInfo.Payment_method_creditcard + orderInfo.Order_tip != 0 && !string.IsNullOrEmpty(orderInfo.Card_last_code))
				{
					printSignature();
				}

				// Two 10-unit feeds leave space below the signature before the cut feed.
				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|10uF");
				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|10uF");
				paperCut();
			}
			catch (PosControlException)
			{
				throw;
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message, "Error : printRefundStore", MessageBoxButton.OK, MessageBoxImage.Hand);
			}
		}

		/// <summary>
		/// Prints the refund and void-refund body: void and original order numbers, the time, and a
		/// double-size refund amount. Item lines are not printed.
		/// </summary>
		private void printRefundBody(ObservableCollection<OrderDetail> Orders, Order orderInfo)
		{
			try
			{
				// The stored total is negated for printing. A Payment_total_amount of -25.00
				// prints as "$25.00".
				double refund_total = orderInfo.Payment_total_amount * (double)(-1);

				string buf = "";
				DateTime dt = orderInfo.DateTime_payment;
				string strDT = string.Format("{0:MMM dd,yyyy hh:mm tt}", dt);

				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|10uF");
				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|10uF");
				if (orderInfo.Order_id != 0)
				{
					receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|rA" + "VOID # : " + orderInfo.Order_id.ToString() + "\n");
				}
				if (orderInfo.Ref_id != 0)
				{
					receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|rA" + "Order # : " + orderInfo.Ref_id.ToString() + "\n");
				}


				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|20uF");
				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|cA" + strDT + "\n");
				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|20uF");

				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|20uF");
				// The line is half width because of the double-wide attribute. "Refund Amount"
				// (13) and "$25.00" (6) fill 21 columns with 2 spaces.
				buf = MakePrintString(receiptPrinter.RecLineChars / 2, "Refund Amount", "" + string.Format("{0:$#,##0.00}", refund_total));
				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|bC" + "\u001B" + "|2C" + buf + "\n");

				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|20uF");
				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|20uF");
			}
			catch (PosControlException)
			{
				throw;
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message, "Error : printRefundBody", MessageBoxButton.OK, MessageBoxImage.Hand);
			}
		}

		/// <summary>
		/// Customer copy of a voided refund. It reuses printRefundBody under the VOID REFUND
		/// banner.
		/// </summary>
		private void printVoidRefundCustomer(ObservableCollection<OrderDetail> Orders, Order orderInfo)
		{
			try
			{
				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|bC" + "\u001B" + "|cA" + "\u001B" + "|2C" + "VOID REFUND\n");

				printHeader(Orders, orderInfo);

				printRefundBody(Orders, orderInfo);
				printCreditCardInfo(Orders, orderInfo);
				printFoot();
				paperCut();
			}
			catch (PosControlException)
			{
				throw;
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message, "Error : printVoidRefundCustomer", MessageBoxButton.OK, MessageBoxImage.Hand);
			}
		}

		/// <summary>
		/// Store copy of a voided refund, with a signature line under the same card conditions as
		/// printRefundStore.
		/// </summary>
		private void printVoidRefundStore(ObservableCollection<OrderDetail> Orders, Order orderInfo)
		{
			try
			{
				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|bC" + "\u001B" + "|cA" + "\u001B" + "|2C" + "VOID REFUND\n");

				printHeader(Orders, orderInfo);
				printRefundBody(Orders, orderInfo);
				printCreditCardInfo(Orders, orderInfo);
				if (Global.AvailOposSwipeCard && Global.bPC_Use && orderInfo.Payment_method_creditcard + orderInfo.Order_tip != 0 && !string.IsNullOrEmpty(orderInfo.Card_last_code))
				{
					printSignature();
				}

				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|10uF");
				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|10uF");
				paperCut();
			}
			catch (PosControlException)
			{
				throw;
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message, "Error : printVoidRefundStore", MessageBoxButton.OK, MessageBoxImage.Hand);
			}
		}

		/// <summary>
		/// Builds the same output as printRefundBody, line for line.
		/// </summary>
		private void printVoidRefundBody(ObservableCollection<OrderDetail> Orders, Order orderInfo)
		{
			try
			{
				double refund_total = orderInfo.Payment_total_amount * (double)(-1);

				string buf = "";
				DateTime dt = orderInfo.DateTime_payment;
				string strDT = string.Format("{0:MMM dd,yyyy hh:mm tt}", dt);

				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|10uF");
				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|10uF");
				if (orderInfo.Order_id != 0)
				{
					receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|rA" + "VOID # : " + orderInfo.Order_id.ToString() + "\n");
				}
				if (orderInfo.Ref_id != 0)
				{
					receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|rA" + "Order # : " + orderInfo.Ref_id.ToString() + "\n");
				}


				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|20uF");
				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|cA" + strDT + "\n");
				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|20uF");

				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|20uF");
				buf = MakePrintString(receiptPrinter.RecLineChars / 2, "Refund Amount", "" + string.Format("{0:$#,##0.00}", refund_total));
				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|bC" + "\u001B" + "|2C" + buf + "\n");

				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|20uF");
				receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|20uF");
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message, "Error : printVoidRefundBody", MessageBoxButton.OK, MessageBoxImage.Hand);
			}
		}


		/// <summary>
		/// Holds one employee's totals for the daily report. It is filled by printDailySalesReport
		/// from the order detail lines.
		/// </summary>
		public class DailySaleReport
		{
			public int EmployeeID { get; set; }
			public String EmployeeName { get; set; }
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
		/// Prints the daily report for orderList in its own print transaction. It shows the company
		/// block, the date range, per-employee totals and/or an overall summary chosen by
		/// whichPart, then cuts the paper. The dates only label the report and do not filter
		/// orders.
		/// </summary>
		public void printDailySalesReport(List<Order> orderList, DateTime fromtDate, DateTime toDate, string whichPart)
		{
			string strToday = string.Format("{0:MMM dd,yyyy hh:mm tt}", System.DateTime.Now);

			int[] column_len = new int[MAX_LINE_WIDTHS];

			try
			{
				if (receiptPrinter.CapRecPresent == true)
				{
					while (true)
					{
						try
						{
							receiptPrinter.TransactionPrint(PrinterStation.Receipt, PrinterTransactionControl.Transaction);
						}
						catch (PosControlException)
						{
							MessageBox.Show("Cannot use a POS Printer.", "Printer_SampleStep16", MessageBoxButton.OK, MessageBoxImage.Exclamation);
							return;
						}

						try
						{
							string buf = "";

							// Totals for the summary section. They are summed over every order
							// whatever whichPart is, but printed only for "Summary" or "Both".
							double quantity = 0;
							double sales_total = 0;
							double sales_tax_total = 0;
							double sales_tax_include_total = 0;
							double tip_total = 0;
							double total = 0;
							double sales_by_gift_card_total = 0;
							double comission_total = 0;
							double discount_total = 0;
							double net_income = 0;
							double cash_total = 0;
							double credit_total = 0;
							double gift_total = 0;
							double point_total = 0;

							Company comp = pos.company;

							string strCompName = comp.Company_name;
							string strCompCorpName = comp.Company_corporation_name;
							string strCompAddress = string.Empty;
							string strCompCSZ = string.Empty;

							if (comp.Company_address2 != String.Empty)
							{
								strCompAddress = string.Format("{0} {1}\n", comp.Company_address1, comp.Company_address2);
								strCompCSZ = string.Format("{0}, {1} {2}\n", comp.Company_city, comp.Company_state, comp.Company_zip);
							}
							else
							{
								strCompAddress = string.Format("{0}\n", comp.Company_address1);
								strCompCSZ = string.Format("{0}, {1} {2}\n", comp.Company_city, comp.Company_state, comp.Company_zip);
							}

							// The phone number is formatted the same way as in printHeader.
							String strCompTel = FormatCompanyTel(comp.Company_phone);

							// Dashed rules the width of the line frame the double-wide "Daily
							// Report" title.
							buf = MakePrintLine(receiptPrinter.RecLineChars, "-");
							receiptPrinter.PrintNormal(PrinterStation.Receipt, buf + "\n");

							receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|cA" + "\u001B" + "|2C" + "Daily Report\n");

							buf = MakePrintLine(receiptPrinter.RecLineChars, "-");
							receiptPrinter.PrintNormal(PrinterStation.Receipt, buf + "\n");


							receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|10uF");
							receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|10uF");
							receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|cA" + "\u001B" + "|2C" + strCompName + "\n");

							receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|10uF");
							receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|10uF");

							if (strCompCorpName != null) receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|rA" + strCompCorpName + "\n");
							receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|10uF");
							receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|10uF");
							receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|N" + strCompAddress);
							receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|N" + strCompCSZ);
							receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|N" + strCompTel);

							receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|20uF");

							receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|cA" + fromtDate.ToShortDateString() + " - " + toDate.ToShortDateString() + "\n");

							receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|20uF");

							List<DailySaleReport> dailySaleReportList = new List<DailySaleReport>();

							DailySaleReport dailySaleReport = new DailySaleReport();

							// First pass: creates one entry per distinct Employee_id, keeping the
							// first name seen. The list order follows the first appearance of each
							// employee.
							foreach (Order order in orderList)
							{
								foreach (OrderDetail orderDetail in order.OrderDetail)
								{
									dailySaleReport = dailySaleReportList.Find(x => x.EmployeeID == orderDetail.Employee_id);

									if(dailySaleReport == null)
									{
										DailySaleReport newDailySaleReport = new DailySaleReport();
										newDailySaleReport.EmployeeID = orderDetail.Employee_id;
										newDailySaleReport.EmployeeName = orderDetail.Employee_name;
										dailySaleReportList.Add(newDailySaleReport);
									}
								}
							}

							// Second pass: adds each order's values to the summary totals and each
							// detail line's values to its employee's entry.
							foreach (Order order in orderList)
							{
								quantity += order.Order_service_qty + order.Order_product_qty + order.Order_giftcard_qty;
								sales_total += order.Order_subtotal;
								sales_tax_total += order.Order_tax;
								tip_total += order.Order_tip;
								comission_total += order.Commission_amount_service + order.Commission_amount_product;
								sales_by_gift_card_total += order.Payment_method_giftcard;
								discount_total += order.Discount_amount;
								// Cash is counted net of change. $50 paid with $8 change adds
								// $42.00.
								cash_total += (order.Payment_method_cash - order.Change);
								credit_total += order.Payment_method_creditcard;
								gift_total += order.Payment_method_giftcard;
								point_total += order.Payment_method_savedpoint;


								foreach (OrderDetail orderDetail in order.OrderDetail)
								{
									// Every Employee_id was added in the first pass, so this
									// lookup finds an entry. Item types other than the three
									// listed add only tip, commission and discount.
									dailySaleReport = dailySaleReportList.Find(x => x.EmployeeID == orderDetail.Employee_id);

									switch (orderDetail.Item_type)
									{
										case "Service":
											dailySaleReport.ServiceQty += orderDetail.Item_qty;
											dailySaleReport.ServiceAmount += orderDetail.Item_price;
											break;
										case "Product":
											dailySaleReport.ProductQty += orderDetail.Item_qty;
											dailySaleReport.ProductAmount += orderDetail.Item_price;
											break;
										case "Giftcard":
											dailySaleReport.GiftCardQty += orderDetail.Item_qty;
											dailySaleReport.GiftCardAmount += orderDetail.Item_price;
											break;
									}

									// Amount is recomputed from the three running amounts after
									// every line, so it always equals their sum.
									dailySaleReport.Amount = dailySaleReport.ServiceAmount + dailySaleReport.ProductAmount + dailySaleReport.GiftCardAmount;
									dailySaleReport.Tip += orderDetail.Card_tip;
									dailySaleReport.Commission += orderDetail.Commission_amount;
									dailySaleReport.Discount += orderDetail.Discount;

								}
							}

							// whichPart must be exactly "Employee", "Summary" or "Both". Any other
							// value prints only the header, date range and cut.
							if(whichPart == "Employee" || whichPart == "Both")
							{
								foreach(DailySaleReport dailyReport in dailySaleReportList)
								{
									receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|bC" + "\u001B" + "|2C" + dailyReport.EmployeeName + "\n");

									// A center position of 30 ends each quantity at column 30 and
									// right-aligns each amount under the "Amount" heading.
									buf = MakePrintThreeString(receiptPrinter.RecLineChars, 30,
																	"Items"
																  , "Qty"
																  , "Amount");
									receiptPrinter.PrintNormal(PrinterStation.Receipt, buf + "\n");

									buf = MakePrintLine(receiptPrinter.RecLineChars, "-");
									receiptPrinter.PrintNormal(PrinterStation.Receipt, buf + "\n");

									buf = MakePrintThreeString(receiptPrinter.RecLineChars, 30,
																	  "Service"
																	, string.Format("{0}", dailyReport.ServiceQty)
																	, string.Format("{0:$#,##0.00}", dailyReport.ServiceAmount));
									receiptPrinter.PrintNormal(PrinterStation.Receipt, buf + "\n");
									buf = MakePrintThreeString(receiptPrinter.RecLineChars, 30,
																	 "Product"
																   , string.Format("{0}", dailyReport.ProductQty)
																   , string.Format("{0:$#,##0.00}", dailyReport.ProductAmount));
									receiptPrinter.PrintNormal(PrinterStation.Receipt, buf + "\n");
									buf = MakePrintThreeString(receiptPrinter.RecLineChars, 30,
																	  "GiftCard"
																	, string.Format("{0}", dailyReport.GiftCardQty)
																	, string.Format("{0:$#,##0.00}", dailyReport.GiftCardAmount));
									receiptPrinter.PrintNormal(PrinterStation.Receipt, buf + "\n");

									buf = MakePrintString(receiptPrinter.RecLineChars, "Amount", string.Format("{0:$#,##0.00}", dailyReport.Amount));
									receiptPrinter.PrintNormal(PrinterStation.Receipt, buf + "\n");

									buf = MakePrintString(receiptPrinter.RecLineChars, "Tip", string.Format("{0:$#,##0.00}", dailyReport.Tip));
									receiptPrinter.PrintNormal(PrinterStation.Receipt, buf + "\n");

									buf = MakePrintString(receiptPrinter.RecLineChars, "Commission", string.Format("{0:$#,##0.00}", dailyReport.Commission));
									receiptPrinter.PrintNormal(PrinterStation.Receipt, buf + "\n");

									buf = MakePrintString(receiptPrinter.RecLineChars, "Discount", string.Format("{0:$#,##0.00}", dailyReport.Discount));
									receiptPrinter.PrintNormal(PrinterStation.Receipt, buf + "\n");

									receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|20uF");
									receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|20uF");
								}

								// A blank line padded to full width and underlined draws a rule
								// under the employee section.
								buf = MakePrintString(receiptPrinter.RecLineChars, " ", " ");
								receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|uC" + buf + "\n");

								receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|20uF");
							}

							if (whichPart == "Summary" || whichPart == "Both")
							{
								// Gross is sales plus tax, and total adds tips. Net income is
								// sales minus commission, discount, gift card and point payments.
								// For example, 1000 - 300 - 50 - 100 - 20 = 530.
								sales_tax_include_total = (sales_total + sales_tax_total);
								total = sales_tax_include_total + tip_total;
								net_income = (sales_total - comission_total - discount_total - gift_total - point_total);

								receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|cA" + "\u001B" + "|2C" + "Total Summary\n");
								receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|20uF");

								buf = MakePrintString(receiptPrinter.RecLineChars, "Qty", string.Format("{0}", quantity));
								receiptPrinter.PrintNormal(PrinterStation.Receipt, buf + "\n");

								// "C" plus Global.sAmtDigit is the standard currency format, with
								// sAmtDigit decimal places and the current culture's symbol.
								buf = MakePrintString(receiptPrinter.RecLineChars, "Sales", string.Format("{0:C" + Global.sAmtDigit + "}", sales_total));
								receiptPrinter.PrintNormal(PrinterStation.Receipt, buf + "\n");

								buf = MakePrintString(receiptPrinter.RecLineChars, "Tax", string.Format("{0:C" + Global.sAmtDigit + "}", sales_tax_total));
								receiptPrinter.PrintNormal(PrinterStation.Receipt, buf + "\n");

								buf = MakePrintString(receiptPrinter.RecLineChars, "Gross Sales", string.Format("{0:C" + Global.sAmtDigit + "}", sales_tax_include_total));
								receiptPrinter.PrintNormal(PrinterStation.Receipt, buf + "\n");

								buf = MakePrintString(receiptPrinter.RecLineChars, "Tip", string.Format("{0:C" + Global.sAmtDigit + "}", tip_total));
								receiptPrinter.PrintNormal(PrinterStation.Receipt, buf + "\n");

								buf = MakePrintString(receiptPrinter.RecLineChars, "Total", string.Format("{0:C" + Global.sAmtDigit + "}", total));
								receiptPrinter.PrintNormal(PrinterStation.Receipt, buf + "\n");

								receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|20uF");
								receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|20uF");

								buf = MakePrintString(receiptPrinter.RecLineChars, "Commission", string.Format("{0:C" + Global.sAmtDigit + "}", comission_total));
								receiptPrinter.PrintNormal(PrinterStation.Receipt, buf + "\n");

								buf = MakePrintString(receiptPrinter.RecLineChars, "Sales By GiftCard", string.Format("{0:C" + Global.sAmtDigit + "}", sales_by_gift_card_total));
								receiptPrinter.PrintNormal(PrinterStation.Receipt, buf + "\n");

								buf = MakePrintString(receiptPrinter.RecLineChars, "Discount", string.Format("{0:C" + Global.sAmtDigit + "}", discount_total));
								receiptPrinter.PrintNormal(PrinterStation.Receipt, buf + "\n");

								buf = MakePrintString(receiptPrinter.RecLineChars, "Net Income", string.Format("{0:C" + Global.sAmtDigit + "}", net_income));
								receiptPrinter.PrintNormal(PrinterStation.Receipt, buf + "\n");

								receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|20uF");
								receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|20uF");

								// The payment-method lines always print here, zeros included,
								// unlike the receipt version, which skips zero amounts.
								buf = MakePrintStringPaidMethod(receiptPrinter.RecLineChars, "* Cash", string.Format("${0:#,##0.00}", cash_total));
								receiptPrinter.PrintNormal(PrinterStation.Receipt, buf + "\n");

								buf = MakePrintStringPaidMethod(receiptPrinter.RecLineChars, "* Credit Card", string.Format("${0:#,##0.00}", credit_total));
								receiptPrinter.PrintNormal(PrinterStation.Receipt, buf + "\n");

								buf = MakePrintStringPaidMethod(receiptPrinter.RecLineChars, "* Gift Card", string.Format("${0:#,##0.00}", gift_total));
								receiptPrinter.PrintNormal(PrinterStation.Receipt, buf + "\n");

								buf = MakePrintStringPaidMethod(receiptPrinter.RecLineChars, "* Point", string.Format("{0:#,##0.00}", point_total));
								receiptPrinter.PrintNormal(PrinterStation.Receipt, buf + "\n");

								receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|20uF");
							}

							receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|20uF");
							receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|20uF");

							// Feeds the lines needed to reach the cutter, then cuts. This report
							// cuts inside its own loop instead of calling paperCut.
							receiptPrinter.PrintNormal(PrinterStation.Receipt, "\u001B" + "|" + receiptPrinter.RecLinesToPaperCut + "lF");

							if (receiptPrinter.CapRecPaperCut == true)
							{
								receiptPrinter.CutPaper(100);
							}

							break;
						}
						catch (PosControlException)
						{
							// Yes or Cancel clears the output and retries the whole report. No
							// goes on to end the transaction.
							MessageBoxResult result = MessageBox.Show("Failed to output to printer.\n\nRetry?",
								"Error : Receipt Printer",
								MessageBoxButton.YesNoCancel, MessageBoxImage.Hand);
							if (result == MessageBoxResult.Yes)
							{
								try
								{
									receiptPrinter.ClearOutput();
								}
								catch (PosControlException)
								{
								}
								continue;
							}
							else if (result == MessageBoxResult.No)
							{
								break;
							}
							else
							{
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

					// Waits in 100 ms steps for the device to go idle before the transaction is
					// ended.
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

					// Ends the report transaction and prints the buffered report.
					receiptPrinter.TransactionPrint(PrinterStation.Receipt, PrinterTransactionControl.Normal);
				}
				else
				{
					MessageBox.Show("Cannot use a Receipt Stateion.", "Printer_SampleStep16", MessageBoxButton.OK, MessageBoxImage.Exclamation);
				}
			}
			catch (PosControlException)
			{
				// Device errors raised outside the retry loop discard any buffered report output.
				receiptPrinter.ClearOutput();
			}
		}
	}
}
