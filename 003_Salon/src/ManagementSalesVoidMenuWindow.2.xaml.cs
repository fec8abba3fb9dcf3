/*
 * Voids a completed salon sale and reverses everything it touched. The click handlers find an
 * order by number, transaction code, authorization code, customer, date range or swiped card, and
 * pass the chosen order to VoidOrder. VoidOrder checks the status and reverses any card charge,
 * either through the gateway or through the terminal dialog. It then restores the gift card
 * balance and reward points, deletes gift cards sold on the order, marks the original order and
 * saves a negated copy. The caller must set pos before any click. currentTime is set once per
 * void, and PrintingOrder carries the saved copy to the printing and drawer workers created in
 * Window_Loaded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;


namespace Salon
{
	public partial class ManagementSalesVoidMenuWindow : Window
	{
		/// <summary>
		/// Shared point-of-sale context that supplies the in-memory customer, gift card, reward
		/// card and history lists, the system configuration and the OPOS devices. Every click path
		/// reads it, so the window that opens this one must assign it before the user can press any
		/// button.
		/// </summary>
		public Pos pos;
		#region -Field Members-

		/// <summary>
		/// Created in Window_Loaded only when a Windows or OPOS receipt printer is available.
		/// PrintReceiptOpenCashDrawer tests the same flags before starting it, so it is never run
		/// while null. Starting a BackgroundWorker while it is still busy throws, which lands in
		/// that method's catch.
		/// </summary>
		private BackgroundWorker _bgWorkerReceiptPrinter;
		/// <summary>
		/// Created under the same pattern as the printer worker, but keyed on the Windows or OPOS
		/// cash drawer flags. It is started from PrintReceiptOpenCashDrawer alongside the printer
		/// worker, so the two can run at the same time.
		/// </summary>
		private BackgroundWorker _bgWorkerCashDrawer;
		/// <summary>
		/// Assigned only inside voidCreditCardByPaymentGateway when the gateway is in use.
		/// VoidOrder reads its sequenceCode afterwards, while building the voided copy of the
		/// order.
		/// </summary>
		private SalonDB.PCCharge pccharge;
        public SalonDB.PCCharge.TRANSACTION pcTrans;
		/// <summary>
		/// Taken once at the start of VoidOrder. Every gift card and reward history row, and the
		/// new order's payment time, share this single value for one void.
		/// </summary>
		DateTime currentTime;
		/// <summary>
		/// Hand-off slot between the UI thread and the background workers. It is written just
		/// before the workers start, and both workers read it.
		/// </summary>
		SalonDB.Order PrintingOrder;
		/// <summary>
		/// Reused by the customer search and the credit card search. The date search builds its own
		/// local list instead.
		/// </summary>
		List<SalonDB.Order> orderList = new List<SalonDB.Order>();
		#endregion

		#region -Constructors-
		/// <summary>
		/// Util.FullScreen runs after InitializeComponent so that it acts on the fully built
		/// window.
		/// </summary>
		public ManagementSalesVoidMenuWindow()
		{
			InitializeComponent();
			Util.FullScreen(this);
		}
		#endregion

		#region -Methods-
		/// <summary>
		/// Adjusts the layout to the card hardware and prepares the device workers. Any exception
		/// is shown in a message box instead of being allowed to propagate.
		/// </summary>
		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			try
			{
                // The card panel appears only when both a swipe reader and the gateway flag are
                // present. Otherwise its row shrinks to zero star height and the main body gets a
                // fixed bottom margin of 180 in its place.
                if (SalonDB.Global.AvailOposSwipeCard && SalonDB.Global.bPC_Use)
                {
                    this.grdCreditCard.Visibility = Visibility.Visible;
                    this.rowDefMainBody.Height = new GridLength(1, GridUnitType.Star);
                }
                else
                {
                    this.grdCreditCard.Visibility = Visibility.Collapsed;
                    this.rowDefMainBody.Height = new GridLength(0, GridUnitType.Star);
                    this.grdMainBody.Margin = new Thickness(0, 0, 0, 180);
                }

                // Each worker is created only when its device family is available. This is why
                // PrintReceiptOpenCashDrawer must repeat the same test before calling
                // RunWorkerAsync.
                if (SalonDB.Global.AvailWinReceiptPrinter || SalonDB.Global.AvailOposReceiptPrinter)
                {
                    _bgWorkerReceiptPrinter = new BackgroundWorker();
                    _bgWorkerReceiptPrinter.DoWork += new System.ComponentModel.DoWorkEventHandler(ExcuteBgWorkReceiptPrint);
                }

                if (SalonDB.Global.AvailWinCashDrawer || SalonDB.Global.AvailOposCashDrawer)
                {
                    _bgWorkerCashDrawer = new BackgroundWorker();
                    _bgWorkerCashDrawer.DoWork += new System.ComponentModel.DoWorkEventHandler(ExcuteBgWorkCashDrawer);
                }
			}
			catch (Exception ex)
			{
				SalonDB.MyMessageBox.Show(ex.Message,
						   SalonDB.MyMessageBox.STR_ERROR + " : Window_Loaded",
						   MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}
        
		private void btnClose_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Puts the amount the order paid by gift card back on that card and logs a "Void" history
		/// row. Example: balance 20 and 15 paid by card gives a balance of 35, a history amount of
		/// 15 and a remaining amount of 35. A null card only shows a warning and still returns
		/// true, so the void goes on. The method returns false when the card update or the history
		/// insert fails, or when an exception is thrown.
		/// </summary>
		private bool voidGiftCard(SalonDB.Order selectedOrder, SalonDB.GiftCard giftcard)
		{
			try
			{
				double giftAmount = selectedOrder.Payment_method_giftcard;

                if (giftcard == null)
				{
					SalonDB.MyMessageBox.Show("Gift card has been removed.\n" +
                    						   "Gift Card # : " + selectedOrder.Paid_giftcard_id,
                    						   SalonDB.MyMessageBox.STR_WARNING,
                    						   MessageBoxButton.OK, MessageBoxImage.Warning);
				}
				else
				{
					// The in-memory card is changed first. updateGiftCardToDB then persists these
					// two fields, and VoidOrder later reads the new amount as the "after" balance.
					giftcard.GiftCard_amount += giftAmount;
					giftcard.GiftCard_last_use_date = currentTime;
					if (giftcard.updateGiftCardToDB())
					{
						SalonDB.GiftCardHistory newGiftCardHistory = new SalonDB.GiftCardHistory();
						newGiftCardHistory.GiftCard_id = giftcard.GiftCard_id;
						newGiftCardHistory.GiftCard_action = "Void";
						newGiftCardHistory.GiftCard_use_amount = giftAmount;
						newGiftCardHistory.GiftCard_remained_amount = giftcard.GiftCard_amount;
						newGiftCardHistory.GiftCard_use_date = currentTime;

                        // The history row joins pos.giftcardhistoryList only after the database
                        // insert succeeds, which keeps the list in step with the database.
                        if (newGiftCardHistory.addGiftCardHistoryToDB())
						{
							pos.giftcardhistoryList.Add(newGiftCardHistory);
						}
						else
						{
							SalonDB.MyMessageBox.Show("Gift card history cannot be saved. Check the database.",
							   SalonDB.MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
                            return false;
						}
					}
					else
					{
						SalonDB.MyMessageBox.Show("Gift card cannot be updated. Check the database.",
											   SalonDB.MyMessageBox.STR_ERROR,
											   MessageBoxButton.OK, MessageBoxImage.Error);
                        return false;
					}
				}
			}
			catch (Exception ex)
			{
				SalonDB.MyMessageBox.Show("Gift card cannot be voided. Check the database.\n\n" + ex.Message,
									   SalonDB.MyMessageBox.STR_ERROR,
									   MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
			}

            return true;
		}
        
		/// <summary>
		/// Reverses points the customer spent on the order, using the order's "Use" history row. If
		/// there is no such row, or the customer is missing, nothing changes and the method returns
		/// true. Only a failed customer update or an exception returns false.
		/// </summary>
		private bool voidRewardPoint(SalonDB.Order selectedOrder)
		{
			try
			{
				double rewardPointUsed = selectedOrder.Payment_method_savedpoint;

				//reward card(s) 조회
                SalonDB.RewardCardHistory selectedRewardCardHistory = pos.rewardcardhistoryList.Find(delegate(SalonDB.RewardCardHistory x)
				{
					return x.Order_id == selectedOrder.Order_id && x.Process_type == "Use";
				});

				if (selectedRewardCardHistory != null)
				{
                    // The if below repeats this same search. So in its else branch
                    // selectedCustomer is known to be non-null.
                    SalonDB.Customer selectedCustomer = pos.customerList.Find(delegate(SalonDB.Customer x)
                    {
                        return x.Customer_id == selectedRewardCardHistory.Customer_id;
                    });

                    if (pos.customerList.Find(delegate(SalonDB.Customer x)
                    {
                        return x.Customer_id == selectedRewardCardHistory.Customer_id;
                    }) == null)
					{
                        SalonDB.MyMessageBox.Show("Selected customer is not exist." + "\n" +
                                                     "Customer ID : " + selectedRewardCardHistory.Customer_id,
                                                     SalonDB.MyMessageBox.STR_WARNING,
                                                     MessageBoxButton.OK, MessageBoxImage.Warning);
					}
					else
					{
						// The amount restored comes from the order's Payment_method_savedpoint.
						// The history row written below uses the original row's
						// RewardCard_used_point instead.
						selectedCustomer.Customer_saved_point += rewardPointUsed;

						if (selectedCustomer.updateCustomerToDB())
						{
							// Card balances are touched only when a swipe reader exists and
							// check_reward_card is "Enable". The card is looked up by the id
							// stored on the original history row.
							if (SalonDB.Global.AvailOposSwipeCard && pos.posSystemConfig.check_reward_card == "Enable")
							{
                                SalonDB.RewardCard selectedRewardCard = pos.rewardcardList.Find(delegate(SalonDB.RewardCard x)
                                {
                                    return x.RewardCard_id == selectedRewardCardHistory.RewardCard_id;
                                });
                                
                                if (selectedRewardCard != null)
								{
                                    // The card amount is overwritten with the customer's new
                                    // total, not adjusted by a difference, so card and customer
                                    // end up equal. A false result from updateRewardCardToDB does
                                    // not stop the void.
                                    selectedRewardCard.RewardCard_amount = selectedCustomer.Customer_saved_point;
                                    selectedRewardCard.updateRewardCardToDB();
								}
							}

							SalonDB.RewardCardHistory newRewardCardHistory = new SalonDB.RewardCardHistory();
							newRewardCardHistory.RewardCard_id = selectedRewardCardHistory.RewardCard_id;
							newRewardCardHistory.Customer_id = selectedRewardCardHistory.Customer_id;
							newRewardCardHistory.Customer_Name = selectedRewardCardHistory.Customer_Name;
							// The negated usage is added to the old remainder. Example: an
							// original row with used 50 and remained 100 gives a new row with used
							// -50 and remained 50.
							newRewardCardHistory.RewardCard_used_point = selectedRewardCardHistory.RewardCard_used_point * (-1);
							newRewardCardHistory.RewardCard_remained_point = selectedRewardCardHistory.RewardCard_remained_point + newRewardCardHistory.RewardCard_used_point;
							newRewardCardHistory.Order_id = selectedRewardCardHistory.Order_id;
							newRewardCardHistory.Process_type = "VOID_Use";
							// Ref_id points back to the history row being reversed, so the
							// original "Use" row and its "VOID_Use" row can be paired. A failed
							// insert of this row is not reported and the method still returns
							// true.
							newRewardCardHistory.Ref_id = selectedRewardCardHistory.RewardCard_history_id;

							newRewardCardHistory.RewardCard_use_date = currentTime;
							if (newRewardCardHistory.addRewardCardHistoryToDB())
							{
								pos.rewardcardhistoryList.Add(newRewardCardHistory);
							}
						}
						else
						{
							SalonDB.MyMessageBox.Show("Can't update customers to DB.",
											   SalonDB.MyMessageBox.STR_ERROR,
											   MessageBoxButton.OK, MessageBoxImage.Error);
                            return false;
						}
					}
				}
			}
			catch (Exception ex)
			{
				SalonDB.MyMessageBox.Show("Can't void reward point to DB.\n\n" + ex.Message,
									   SalonDB.MyMessageBox.STR_ERROR,
									   MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
			}

            return true;
		}

		/// <summary>
		/// Takes back points the order earned, using its "Accumulate" history row. Nothing happens
		/// when Saving_point is zero or negative, or when no such row exists. Unlike
		/// voidRewardPoint, a missing customer here returns false and stops the void.
		/// </summary>
		private bool voidRewardPointAccu(SalonDB.Order selectedOrder)
		{
			try
			{
				if (selectedOrder.Saving_point > 0)
				{
					//reward card(s) 조회
                    SalonDB.RewardCardHistory selectedRewardCardHistory = pos.rewardcardhistoryList.Find(delegate(SalonDB.RewardCardHistory x)
					{
						return x.Order_id == selectedOrder.Order_id && x.Process_type == "Accumulate";
					});

					if (selectedRewardCardHistory != null)
					{
						SalonDB.Customer selectedCustomer = pos.customerList.Find(delegate(SalonDB.Customer x)
						{
							return x.Customer_id == selectedRewardCardHistory.Customer_id;
						});

						if (selectedCustomer != null)
						{
							// The earned amount stored on the history row is subtracted, not the
							// order's Saving_point. Example: a customer at 40 points with 12
							// earned drops to 28.
							selectedCustomer.Customer_saved_point -= selectedRewardCardHistory.RewardCard_used_point;
							if (selectedCustomer.updateCustomerToDB())
							{
								if (SalonDB.Global.AvailOposSwipeCard && pos.posSystemConfig.check_reward_card == "Enable")
								{
                                    SalonDB.RewardCard selectedRewardCard = pos.rewardcardList.Find(delegate(SalonDB.RewardCard x)
                                    {
                                        return x.RewardCard_id == selectedRewardCardHistory.RewardCard_id;
                                    });
                                    
                                    if (selectedRewardCard != null)
									{
                                        // Here the card balance is decreased by the same earned
                                        // amount rather than overwritten. This differs from
                                        // voidRewardPoint, which sets the card equal to the
                                        // customer total.
                                        selectedRewardCard.RewardCard_amount -= selectedRewardCardHistory.RewardCard_used_point;
                                        selectedRewardCard.updateRewardCardToDB();
									}
								}

								SalonDB.RewardCardHistory newRewardCardHistory = new SalonDB.RewardCardHistory();
								newRewardCardHistory.RewardCard_id = selectedRewardCardHistory.RewardCard_id;
								newRewardCardHistory.Customer_id = selectedRewardCardHistory.Customer_id;
								newRewardCardHistory.Customer_Name = selectedRewardCardHistory.Customer_Name;
								// Example: an original row with used 12 and remained 52 gives a
								// "VOID_Accumulate" row with used -12 and remained 40, linked
								// through Ref_id.
								newRewardCardHistory.RewardCard_used_point = selectedRewardCardHistory.RewardCard_used_point * (-1);
								newRewardCardHistory.RewardCard_remained_point = selectedRewardCardHistory.RewardCard_remained_point + newRewardCardHistory.RewardCard_used_point;
								newRewardCardHistory.Order_id = selectedRewardCardHistory.Order_id;
								newRewardCardHistory.Process_type = "VOID_Accumulate";
								newRewardCardHistory.Ref_id = selectedRewardCardHistory.RewardCard_history_id;

								newRewardCardHistory.RewardCard_use_date = currentTime;
								if (newRewardCardHistory.addRewardCardHistoryToDB())
								{
									pos.rewardcardhistoryList.Add(newRewardCardHistory);
								}
							}
							else
							{
								SalonDB.MyMessageBox.Show("Can't update customers to DB.",
												   SalonDB.MyMessageBox.STR_ERROR,
												   MessageBoxButton.OK, MessageBoxImage.Error);
                                return false;
							}
						}
						else
						{
							SalonDB.MyMessageBox.Show("The customer does not exist.",
											   SalonDB.MyMessageBox.STR_ERROR,
											   MessageBoxButton.OK, MessageBoxImage.Error);
                            return false;
						}
					}
				}
			}
			catch (Exception ex)
			{
				SalonDB.MyMessageBox.Show( "Saved Reward Point cannot be changed." + "\n" + ex.Message,
									   SalonDB.MyMessageBox.STR_ERROR,
									   MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
			}

            return true;
		}

		/// <summary>
		/// Voids the card charge through the payment gateway. When bPC_Use is off it does nothing
		/// and returns true. Otherwise the cashier must swipe the same card, and its truncated
		/// number must equal the order's Card_last_code. Then a VOID_SALE request is sent using the
		/// order's stored Card_troutd.
		/// </summary>
		private bool voidCreditCardByPaymentGateway(SalonDB.Order selectedOrder)
		{
			try
			{
			    SalonDB.Card card = new SalonDB.Card();

				if (SalonDB.Global.bPC_Use == true)
				{
                    PopupSwipeCardWindow popupSwipeCardWindow = new PopupSwipeCardWindow();
                    popupSwipeCardWindow.pos = this.pos;
                    popupSwipeCardWindow.title = "SWIPE CREDIT CARD";
                    popupSwipeCardWindow.isCreditCard = true;
                    popupSwipeCardWindow.message = "Swipe same CREDIT CARD";
                    popupSwipeCardWindow.ShowDialog();
                    // A closed popup or an empty account number counts as cancellation and returns
                    // false without any message.
                    if (popupSwipeCardWindow.newCard == null || string.IsNullOrEmpty(popupSwipeCardWindow.newCard.CardAccountNumber) == true)
					{
						return false;
					}
					if (popupSwipeCardWindow.newCard.CardAccountNumberTruncation != selectedOrder.Card_last_code)
					{
						SalonDB.MyMessageBox.Show("There ware no matches for this credit card.",
							SalonDB.MyMessageBox.STR_INFORMATION, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
						return false;
					}

					// Shows a processing popup on its own STA background thread while the gateway
					// call blocks this one. Every switch branch aborts this thread and reactivates
					// this window before going on.
					Thread pccvt = new Thread(new ThreadStart(Util.TreadProcessing));
					pccvt.Name = "Popup Card Processing Window";
					pccvt.Priority = ThreadPriority.Highest;
					pccvt.IsBackground = true;
					pccvt.SetApartmentState(ApartmentState.STA);
					pccvt.Start();

					String AuthStr = String.Empty;

					pccharge = new SalonDB.PCCharge();
					pccharge.troutDCode = selectedOrder.Card_troutd;

                    // The troutDCode set on the line above identifies which earlier sale the
                    // gateway should void.
                    SalonDB.PCCharge.PCResult res = pccharge.StartPCCharge(SalonDB.PCCharge.TRANSACTION.VOID_SALE);
		    
					switch (res)
					{
						// The first four cases only break. Control then passes below the switch to
						// the method's final return.
						case SalonDB.PCCharge.PCResult.USER_CANCEL:
							pccvt.Abort();
							this.Activate();
							break;

						case SalonDB.PCCharge.PCResult.TIME_OUT:
							pccvt.Abort();
							this.Activate();
							break;

						case SalonDB.PCCharge.PCResult.FAIL_PROCESSOR:
							pccvt.Abort();
							this.Activate();
							break;

						case SalonDB.PCCharge.PCResult.SERVER_DENIAL:
							pccvt.Abort();
							this.Activate();
							break;

						case SalonDB.PCCharge.PCResult.CARD_ERROR:
							pccvt.Abort();
							this.Activate();
                            SalonDB.MyMessageBox.Show("Card Error. Please check if the credit card number is correct.", "PCCharge Server", MessageBoxButton.OK, MessageBoxImage.Information);
							return false;
						case SalonDB.PCCharge.PCResult.DECLINED:
							pccvt.Abort();
							this.Activate();
							SalonDB.MyMessageBox.Show("Declined.");
							return false;
						case SalonDB.PCCharge.PCResult.PROCESSOR_CANCEL:
							pccvt.Abort();
							this.Activate();
							SalonDB.MyMessageBox.Show("CANCELED!");
							return false;
						case SalonDB.PCCharge.PCResult.VOID_NOT_ALLOWED:
							pccvt.Abort();
							this.Activate();
                            SalonDB.MyMessageBox.Show("This order cannot be voided. It may have settled already.", "PCCharge Server", MessageBoxButton.OK, MessageBoxImage.Information);
							return false;
						case SalonDB.PCCharge.PCResult.PC_NOT_RUNNING:
							pccvt.Abort();
							this.Activate();
                            SalonDB.MyMessageBox.Show("PcCharge must be running to swipe a card.", "PCCharge Server", MessageBoxButton.OK, MessageBoxImage.Error);
							return false;
						case SalonDB.PCCharge.PCResult.INVALID_CARD:
							pccvt.Abort();
							this.Activate();
                            SalonDB.MyMessageBox.Show("Invalid Card. Process cannot be completed.", "PCCharge Server", MessageBoxButton.OK, MessageBoxImage.Error);
							return false;
						case SalonDB.PCCharge.PCResult.INVALID_TRAN:
							pccvt.Abort();
							this.Activate();
                            SalonDB.MyMessageBox.Show("Invalid Transaction. Process cannot be completed.", "PCCharge Server", MessageBoxButton.OK, MessageBoxImage.Error);
							return false;
						// Any result not named above shows the gateway's authCode text if there is
						// one, or a "not running" message when it is null, and returns false.
						default:
							pccvt.Abort();
							this.Activate();

							if (pccharge.authCode == null)
							{
								SalonDB.MyMessageBox.Show("Payment Gateway is not running.", "PCCharge Server", MessageBoxButton.OK, MessageBoxImage.Error);
							}
							else
							{
                                SalonDB.MyMessageBox.Show(pccharge.authCode, "PCCharge Server", MessageBoxButton.OK, MessageBoxImage.Error);
							}
							return false;
					}
				}
			}
			catch (Exception ex)
			{
				SalonDB.MyMessageBox.Show("Can't void this order by credit card.\n\n" + ex.Message,
									   	  SalonDB.MyMessageBox.STR_ERROR,
									   	  MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
			}

            return true;
		}

		/// <summary>
		/// Performs the whole void of one order. It validates the order, reverses card, gift card
		/// and reward point payments, and deletes gift cards sold on the order. It then saves the
		/// original with its new status and inserts a cancelling copy, offers a receipt and
		/// confirms. Each step commits its own database writes, so a false return partway through
		/// leaves the earlier steps' writes in place.
		/// </summary>
		private bool VoidOrder(SalonDB.Order selectedOrder)
		{
			try
			{
				currentTime = System.DateTime.Now;

				// An order whose id is still 0 after loading is treated as not found.
				if (selectedOrder.Order_id == 0)
				{
					SalonDB.MyMessageBox.Show("No order.",
										   SalonDB.MyMessageBox.STR_INFORMATION,
										   MessageBoxButton.OK, MessageBoxImage.Information);
					return false;
				}

				if (selectedOrder.Card_status == "VOID SALE")
				{
					SalonDB.MyMessageBox.Show("This order has already been voided.",
										   SalonDB.MyMessageBox.STR_INFORMATION,
										   MessageBoxButton.OK, MessageBoxImage.Information);
					return false;
				}

				// Only orders in "SALE" or "ACTIVE" status can be voided.
				if (selectedOrder.Card_status != "SALE" && selectedOrder.Card_status != "ACTIVE")
				{
					SalonDB.MyMessageBox.Show("Void is not allowed.",
										   SalonDB.MyMessageBox.STR_INFORMATION,
										   MessageBoxButton.OK, MessageBoxImage.Information);
					return false;
				}

				SalonDB.Order newOrder = new SalonDB.Order();
				// CloneAndCancel supplies the copy that becomes the cancelling order. It is later
				// written as a new row with Ref_id set to the original id.
				newOrder = (SalonDB.Order)selectedOrder.CloneAndCancel();

				// This pre-check runs before any payment is reversed. A sold gift card that has
				// since been used therefore stops the void while nothing has yet changed.
				foreach (SalonDB.OrderDetail ordDetail in newOrder.OrderDetail)
				{
					SalonDB.GiftCard soldGiftCard = pos.giftcardList.Find(x => x.GiftCard_id == ordDetail.GiftCard_id);
					if (soldGiftCard != null && soldGiftCard.GiftCard_used == SalonDB.Global.GIFTCARD_USED_USED)
					{
						SalonDB.MyMessageBox.Show("This card was used. You cannot return this card.",
							SalonDB.MyMessageBox.STR_WARNING, MessageBoxButton.OK, MessageBoxImage.Warning);
						return false;
					}
				}


				double paidCash = selectedOrder.Payment_method_cash;
				double paidRewardPoint = selectedOrder.Payment_method_savedpoint;
				double paidGiftCard = selectedOrder.Payment_method_giftcard;
				double paidCreditCard = selectedOrder.Payment_method_creditcard;
				double paidTip = selectedOrder.Order_tip;
                
				// The new status is set only in memory here. It becomes "VOID ACTIVE" after a
				// gateway void, and updateOrderToDB writes it later.
				selectedOrder.Card_status = "VOID SALE";

				// The tip is included in the test, so an order paid by card with only a tip still
				// goes through card reversal.
				if (paidCreditCard + paidTip > 0)
				{
					if (!SalonDB.Global.CreditCardIntegration)
					{
						// The gateway path runs only when the last digits, the auth code and the
						// troutd are all recorded. Otherwise no card action is taken and the
						// status stays "VOID SALE".
						if (!String.IsNullOrEmpty(selectedOrder.Card_last_code) && !String.IsNullOrEmpty(selectedOrder.Card_auth_code) && !String.IsNullOrEmpty(selectedOrder.Card_troutd))
						{
                            
							if (voidCreditCardByPaymentGateway(selectedOrder) == false)
							{
								return false;
							}
                        

							selectedOrder.Card_status = "VOID ACTIVE";
						}
					}
					else if (SalonDB.Global.CreditCardIntegrationOption == "S80" || SalonDB.Global.CreditCardIntegrationOption == "S300")
					{
						// With integration the sale went through the terminal, so it is voided (or, once
						// settled, refunded) there from its CCTransactions row.
						System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(" select * from CCTransactions where InvoiceNos = @InvoiceNos and Status = 1 and AuthCode != '-1' order by TrDate",
							new System.Data.SqlClient.SqlConnection(SalonDB.Global.DB_REMOTE_CONNECT_INFO));
						// Status 1 and AuthCode other than '-1' select the terminal's approved
						// rows for this invoice. Ordering by TrDate makes row 0 the earliest.
						cmd.Parameters.AddWithValue("@InvoiceNos", Convert.ToString(selectedOrder.Order_id));
						System.Data.DataSet ds = new System.Data.DataSet();
						new System.Data.SqlClient.SqlDataAdapter(cmd).Fill(ds);
						// If no matching row exists, the void goes on without any terminal action.
						if (ds.Tables[0].Rows.Count > 0)
						{
							dlgPaymentSP30Void dlg = new dlgPaymentSP30Void();
							// Amount plus Tip, formatted with two decimals under the invariant
							// culture. Example: 25 and 5 give "30.00".
							dlg.Total = (Convert.ToDecimal(ds.Tables[0].Rows[0]["Amount"]) + Convert.ToDecimal(ds.Tables[0].Rows[0]["Tip"])).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
							dlg.CustomerName = Convert.ToString(ds.Tables[0].Rows[0]["Name"]);
							dlg.InvoiceNos = Convert.ToString(ds.Tables[0].Rows[0]["InvoiceNos"]);
							dlg.RefNum = Convert.ToString(ds.Tables[0].Rows[0]["RefNum"]);
							// A BatchNum of "-1" selects type 1, and any other batch selects type
							// 2.
							dlg.Type = Convert.ToString(ds.Tables[0].Rows[0]["BatchNum"]) == "-1" ? 1 : 2;
							dlg.ShowDialog();
							if (dlg.DialogResult != System.Windows.Forms.DialogResult.OK)
							{
								return false;
							}
						}
					}
				}

				if (paidGiftCard > 0)
				{
                    SalonDB.GiftCard selectedGiftCard = pos.giftcardList.Find(delegate(SalonDB.GiftCard x)
					{
						return x.GiftCard_id == selectedOrder.Paid_giftcard_id;
					});

					// A missing card is recorded as 0 both before and after. Otherwise, with a
					// balance of 20 and 15 paid by card, the copy stores before 20 and after 35,
					// because voidGiftCard changes the same object in place.
					double before_gift_card = selectedGiftCard != null ? selectedGiftCard.GiftCard_amount : 0;

					if (voidGiftCard(selectedOrder, selectedGiftCard) == false)
					{
						return false;
					}

					double after_gift_card = selectedGiftCard != null ? selectedGiftCard.GiftCard_amount : 0;

					newOrder.Paid_giftcard_before = before_gift_card;
					newOrder.Paid_giftcard_after = after_gift_card;
				}


				//원래 주문의 리워드 포인트(획득)을 void
				if (voidRewardPointAccu(selectedOrder) == false)
				{
					return false;
				}

				// Example: an order that earned 12 with a Current_saved_point of 52 gives a copy
				// with Saving_point -12 and 40. If it also spent 50 points, the line below raises
				// this to 90.
				newOrder.Saving_point = selectedOrder.Saving_point * (-1);
				newOrder.Current_saved_point = selectedOrder.Current_saved_point - selectedOrder.Saving_point;

				//원래 주문의 리워드 포인트(사용)을 void
				if (paidRewardPoint > 0)
				{
					if (voidRewardPoint(selectedOrder) == false)
					{
						return false;
					}

                    newOrder.Current_saved_point += paidRewardPoint;
				}

				//void gift card

				foreach (SalonDB.OrderDetail ordDetail in newOrder.OrderDetail)
				{
                    SalonDB.GiftCard selectedGiftCard = pos.giftcardList.Find(delegate(SalonDB.GiftCard x)
                    {
                        return x.GiftCard_id == ordDetail.GiftCard_id;
                    });

                    if (selectedGiftCard != null)
                    {
                        if (selectedGiftCard.GiftCard_used == SalonDB.Global.GIFTCARD_USED_USED)
                        {
                            SalonDB.MyMessageBox.Show("This card was used. You cannot return this card.",
                                SalonDB.MyMessageBox.STR_WARNING, MessageBoxButton.OK, MessageBoxImage.Warning);
                            return false;
                        }
                        else
                        {
                            if (selectedGiftCard.deleteGiftCardToDB())
                            {
                                pos.giftcardList.Remove(selectedGiftCard);
                            }
                            else
                            {
                                SalonDB.MyMessageBox.Show("Gift Card cannot be deleted from the database. Check the database.",
                                SalonDB.MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
                                return false;
                            }

                            SalonDB.GiftCardHistory newGiftCardHistory = new SalonDB.GiftCardHistory();
                            newGiftCardHistory.GiftCard_id = selectedGiftCard.GiftCard_id;
                            newGiftCardHistory.GiftCard_action = SalonDB.Global.GIFTCARD_PROCESS_REFUND;
                            newGiftCardHistory.GiftCard_use_date = currentTime;
                            // selectedGiftCard is the object just removed from the list. Its
                            // amount is still readable and is taken as the balance being refunded.
                            newGiftCardHistory.GiftCard_use_amount = selectedGiftCard.GiftCard_amount * -1;
                            newGiftCardHistory.GiftCard_remained_amount = 0;
                            newGiftCardHistory.GiftCard_use_customer_id = newOrder.Customer_id;

                            if (newGiftCardHistory.addGiftCardHistoryToDB())
                            {
                                pos.giftcardhistoryList.Add(newGiftCardHistory);
                            }
                            else
                            {
                                SalonDB.MyMessageBox.Show("Gift Card History cannot be deleted from the database. Check the database.",
                                SalonDB.MyMessageBox.STR_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
                                return false;
                            }
                        }
                    }
				}

				// The original order is saved only after all payment reversals succeed. This is
				// the point where its void status becomes persistent.
				if (selectedOrder.updateOrderToDB() == false)
				{
					SalonDB.MyMessageBox.Show("Failed update Order.",
												   SalonDB.MyMessageBox.STR_ERROR,
												   MessageBoxButton.OK, MessageBoxImage.Error);
					return false;
				}


				//새로 생성된 오더 : 디비에 저장하기 위해서 셋팅
				newOrder.DateTime_payment = currentTime;
				newOrder.Ref_id = selectedOrder.Order_id;

				newOrder.Card_auth_code = String.Empty;

				// Maps the original's "VOID ..." status to the matching "VOIDED ..." status on the
				// cancelling copy.
				if (selectedOrder.Card_status == "VOID ACTIVE")
				{
					newOrder.Card_status = "VOIDED ACTIVE";
				}
				else if (selectedOrder.Card_status == "VOID SALE")
				{
					newOrder.Card_status = "VOIDED SALE";
				}
				else if (selectedOrder.Card_status == "VOID REFUND")
				{
					newOrder.Card_status = "VOIDED REFUND";
				}

                // After a gateway void, the new order keeps the gateway's sequence code and clears
                // the troutd, which leaves only the original sale carrying that code.
                if (SalonDB.Global.bPC_Use &&
                    String.IsNullOrEmpty(selectedOrder.Card_last_code) == false &&
                    String.IsNullOrEmpty(selectedOrder.Card_auth_code) == false &&
                    pccharge != null)
                {
                    newOrder.Card_sequence = pccharge.sequenceCode;
                    newOrder.Card_troutd = String.Empty;
                }


                // A failed insert is reported after the original order has already been saved as
                // voided.
                if (newOrder.addOrderToDB() == false)
				{
					SalonDB.MyMessageBox.Show("Failed void Order.",
											   SalonDB.MyMessageBox.STR_ERROR,
											   MessageBoxButton.OK, MessageBoxImage.Error);
					return false;
				}

#region -Cloud-
                /* CLOUD */
                if (SalonDB.Global.UseCloudingReport == "1")
                {
                    newOrder.addOrderToCloudDB(1);
                }
#endregion

				// Printing is optional. The confirmation below is shown whether or not a receipt
				// is printed, and PrintReceiptOpenCashDrawer returns before the workers finish.
				if (SalonDB.MyMessageBox.Show("Do you want to print a receipt?", SalonDB.MyMessageBox.STR_QUESTION,
											   MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
				{
					PrintReceiptOpenCashDrawer(newOrder);
				}

				string strMessage = "Voided.\n";
				strMessage = strMessage + "Order # : " + selectedOrder.Order_id + "\n";

				SalonDB.MyMessageBox.Show(strMessage, SalonDB.MyMessageBox.STR_CONFIRM, MessageBoxButton.OK, MessageBoxImage.None);

			}
			catch (Exception exception)
			{
				SalonDB.MyMessageBox.Show(exception.Message,
							   "ERROR : btnOrderID_Click",
							   MessageBoxButton.OK, MessageBoxImage.Error);
				return false;
			}

            return true;
		}
        
		/// <summary>
		/// Voids an order typed in by number. Once a void succeeds, this window and its owner
		/// close, so Owner must have been set by the opener. A failed or cancelled void leaves both
		/// windows open.
		/// </summary>
		private void btnOrderID_Click(object sender, RoutedEventArgs e)
		{
            try
            {
				SalonDB.Order selectedOrder;

                PopupGetValueWindow popupGetValueWindow = new PopupGetValueWindow();
                popupGetValueWindow.pos = this.pos;
                popupGetValueWindow.lblTitle.Content = "Order #";
                popupGetValueWindow.ShowDialog();

				// An empty value means the user left the number prompt without entering anything.
				if (String.IsNullOrEmpty(popupGetValueWindow.returnValue))
				{
					return;
				}

				UInt64 orderID;
				try
				{
					// Convert.ToUInt64 rejects letters, signs and values beyond the UInt64 range,
					// and the catch turns that into a message.
					orderID = Convert.ToUInt64(popupGetValueWindow.returnValue);
				}
                catch (Exception ex)
				{
					SalonDB.MyMessageBox.Show("Enter the correct order number.\n\n" + ex.Message,
												   SalonDB.MyMessageBox.STR_ERROR,
												   MessageBoxButton.OK, MessageBoxImage.Error);
					return;
				}

                if (SalonDB.MyMessageBox.Show("Would you like to cancel this order?" + "\n" + "Order # : " + popupGetValueWindow.returnValue,
                                               SalonDB.MyMessageBox.STR_QUESTION,
                                               MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
				{
					return;
				}
                
                selectedOrder = new SalonDB.Order();
                // The order is fetched from the database by id, not taken from the in-memory
                // lists. VoidOrder then rejects it when the lookup leaves Order_id at 0.
                selectedOrder.GetOneOrderFromOrderID(orderID);

                if (VoidOrder(selectedOrder) == false)
                {
                    return;
                }

                this.Close();
				Window.GetWindow(this.Owner).Close();
			}
			catch (Exception ex)
			{
				SalonDB.MyMessageBox.Show(ex.Message,
						   SalonDB.MyMessageBox.STR_ERROR + " : btnOrderID_Click",
						   MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

        /// <summary>
        /// Voids an order found by the transaction code that is stored on card sales as
        /// Card_troutd. The value is passed through as typed.
        /// </summary>
        private void btnTransCode_Click(object sender, RoutedEventArgs e)
		{
            try
            {
                PopupGetValueWindow popupGetValueWindow = new PopupGetValueWindow();
                popupGetValueWindow.pos = this.pos;
                popupGetValueWindow.lblTitle.Content = "Trans. Code";
                popupGetValueWindow.ShowDialog();

				if (String.IsNullOrEmpty(popupGetValueWindow.returnValue))
				{
					return;
				}

                String param;
				try
				{
					param = popupGetValueWindow.returnValue;
				}
				catch (Exception ex)
				{
					SalonDB.MyMessageBox.Show("Enter the correct value.\n\n" + ex.Message,
												   SalonDB.MyMessageBox.STR_ERROR,
												   MessageBoxButton.OK, MessageBoxImage.Error);
					return;
				}

                if (SalonDB.MyMessageBox.Show("Are you sure you want to cancel this order?" + "\n" + "Transaction Code : " + popupGetValueWindow.returnValue,
                                               SalonDB.MyMessageBox.STR_QUESTION,
                                               MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
				{
					return;
				}

				SalonDB.Order selectedOrder = new SalonDB.Order();
				// If no order matches, selectedOrder keeps its defaults and VoidOrder stops at the
				// id check.
				selectedOrder.GetOneOrderFromTroutD(param);

                if (VoidOrder(selectedOrder) == false)
                {
                    return;
                }

                this.Close();
				Window.GetWindow(this.Owner).Close();
			}
			catch (Exception ex)
			{
				SalonDB.MyMessageBox.Show(ex.Message,
						   SalonDB.MyMessageBox.STR_ERROR + " : btnOrderID_Click",
						   MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}
        
		/// <summary>
		/// Voids an order found by its card authorization code. Apart from the lookup method, the
		/// flow matches the order number handler.
		/// </summary>
		private void btnAuthCode_Click(object sender, RoutedEventArgs e)
		{
            try
            {
                PopupGetValueWindow popupGetValueWindow = new PopupGetValueWindow();
                popupGetValueWindow.pos = this.pos;
                popupGetValueWindow.lblTitle.Content = "Auth. Code";
                popupGetValueWindow.ShowDialog();

				if (String.IsNullOrEmpty(popupGetValueWindow.returnValue))
				{
					return;
				}

                String param;
				try
				{
					param = popupGetValueWindow.returnValue;
				}
				catch (Exception ex)
				{
					SalonDB.MyMessageBox.Show("Enter the correct value.\n\n" + ex.Message,
												   SalonDB.MyMessageBox.STR_ERROR,
												   MessageBoxButton.OK, MessageBoxImage.Error);
					return;
				}

                if (SalonDB.MyMessageBox.Show("Are you sure you want to cancel this order?" + "\n" + "Authorization Code : " + popupGetValueWindow.returnValue,
                                               SalonDB.MyMessageBox.STR_QUESTION,
                                               MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
				{
					return;
				}

				SalonDB.Order selectedOrder = new SalonDB.Order();
				selectedOrder.GetOneOrderFromAuthCode(param);
                
                if (VoidOrder(selectedOrder) == false)
                {
                    return;
                }

                this.Close();
				Window.GetWindow(this.Owner).Close();
			}
			catch (Exception ex)
			{
				SalonDB.MyMessageBox.Show(ex.Message,
						   SalonDB.MyMessageBox.STR_ERROR + " : btnOrderID_Click",
						   MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		/// <summary>
		/// Voids one of a chosen customer's open orders. The selection list is shown even if the
		/// customer check fails. In that case it holds whatever orderList already contains.
		/// </summary>
		private void btnCustomer_Click(object sender, RoutedEventArgs e)
		{
            try
            {
                CustomerListWindow customerListWindow = new CustomerListWindow();
                customerListWindow.pos = this.pos;
                customerListWindow.ShowDialog();

				// A null DialogResult, which means the window closed without setting it, counts as
				// cancel just like false.
				if (customerListWindow.DialogResult.HasValue == false
					|| customerListWindow.DialogResult == false)
				{
					return;
				}

				SalonDB.Customer selectedCustomer = customerListWindow.selectedCustomer;

				if (selectedCustomer.Customer_id >= 0
					&& selectedCustomer.Customer_first_name != null
					&& selectedCustomer.Customer_last_name != null)
				{
					SalonDB.Order Order = new SalonDB.Order();
					
					string query = String.Empty;
					query += "SELECT * ";
					query += "FROM orders ";
					// SQL evaluates AND before OR, so this reads as (this customer AND 'ACTIVE')
					// OR (this customer AND 'SALE'). The id is numeric, so it is concatenated
					// directly.
					query += "WHERE customer_id = " + selectedCustomer.Customer_id + " AND card_status = 'ACTIVE' ";
					query += "OR customer_id = " + selectedCustomer.Customer_id + " AND card_status = 'SALE' ";

					Order.QueryGetOrderInfo(orderList, query);
				}

                ManagementSalesVoidWindow popupOrderSelectWindow = new ManagementSalesVoidWindow();
                popupOrderSelectWindow.pos = this.pos;
                popupOrderSelectWindow.orderList = orderList;
                popupOrderSelectWindow.ShowDialog();

                // Closing the selection window without picking an order leaves selectedOrder null
                // and ends the click.
                if (popupOrderSelectWindow.selectedOrder == null)
				{
					return;
				}

                if (VoidOrder(popupOrderSelectWindow.selectedOrder) == false)
                {
                    return;
                }

                this.Close();
				Window.GetWindow(this.Owner).Close();
			}
			catch (Exception ex)
			{
				SalonDB.MyMessageBox.Show(ex.Message,
						   SalonDB.MyMessageBox.STR_ERROR + " : btnOrderID_Click",
						   MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		/// <summary>
		/// Voids one of the open orders paid within a chosen date range. It uses its own local
		/// orderList, so earlier searches do not leak into this one.
		/// </summary>
		private void btnDate_Click(object sender, RoutedEventArgs e)
		{
            try
            {
				PopupGetDateWindow popupGetDateWindow = new PopupGetDateWindow();
				popupGetDateWindow.ShowDialog();

				// Convert.ToDateTime(null) yields DateTime.MinValue, which is how an unset date is
				// detected. Both dates must be set to continue.
				if (popupGetDateWindow.dateFrom == System.Convert.ToDateTime(null)
					|| popupGetDateWindow.dateTo == System.Convert.ToDateTime(null))
				{
					return;
				}

                SalonDB.Order Order = new SalonDB.Order();
                List<SalonDB.Order> orderList = new List<SalonDB.Order>();

                string query = String.Empty;
				query += "SELECT * ";
                query += "FROM orders ";

                query += "WHERE ";

                if (popupGetDateWindow.dateFrom != System.Convert.ToDateTime(null))
				{
                    // The "s" format writes each date as yyyy-MM-ddTHH:mm:ss, independent of the
                    // machine's culture. Both bounds are inclusive.
                    query += "orders.datetime_payment >= '" + popupGetDateWindow.dateFrom.ToString("s", System.Globalization.CultureInfo.InvariantCulture) + "' ";
				}

                if (popupGetDateWindow.dateFrom != System.Convert.ToDateTime(null)
                    && popupGetDateWindow.dateTo != System.Convert.ToDateTime(null))
				{
					query += "AND ";
				}

                if (popupGetDateWindow.dateFrom != System.Convert.ToDateTime(null))
				{
                    query += "orders.datetime_payment <= '" + popupGetDateWindow.dateTo.ToString("s", System.Globalization.CultureInfo.InvariantCulture) + "' ";
				}

                // With both dates set, the query ends as: WHERE datetime_payment >= from AND
                // datetime_payment <= to AND (card_status = 'SALE' OR card_status = 'ACTIVE').
                if (popupGetDateWindow.dateFrom != System.Convert.ToDateTime(null)
                    || popupGetDateWindow.dateTo != System.Convert.ToDateTime(null))
                {
                    query += "AND ";
                }

                query += "( card_status = 'SALE' ";
                query += "OR card_status = 'ACTIVE' ";
                query += ") ";

                Order.QueryGetOrderInfo(orderList, query);

                ManagementSalesVoidWindow popupOrderSelectWindow = new ManagementSalesVoidWindow();
                popupOrderSelectWindow.pos = this.pos;
                popupOrderSelectWindow.orderList = orderList;
                popupOrderSelectWindow.ShowDialog();

                // Unlike the customer and card paths, this one also checks for an explicit false
                // DialogResult.
                if (popupOrderSelectWindow.DialogResult == false ||
                    popupOrderSelectWindow.selectedOrder == null)
                {
                    return;
                }

                if (VoidOrder(popupOrderSelectWindow.selectedOrder) == false)
                {
                    return;
                }

                this.Close();
				Window.GetWindow(this.Owner).Close();
			}
			catch (Exception ex)
			{
				SalonDB.MyMessageBox.Show(ex.Message,
						   SalonDB.MyMessageBox.STR_ERROR + " : btnDate_Click",
						   MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}


		/// <summary>
		/// Voids an order found by swiping its card. The search matches the truncated card number
		/// and the expiry date, and only among orders in 'ACTIVE' status, so 'SALE' orders are not
		/// offered here.
		/// </summary>
		private void btnCreditCard_Click(object sender, RoutedEventArgs e)
		{
            try
            {
                PopupSwipeCardWindow popupSwipeCardWindow = new PopupSwipeCardWindow();
                popupSwipeCardWindow.pos = this.pos;
                popupSwipeCardWindow.title = "SWIPE CREDIT CARD";
                popupSwipeCardWindow.isCreditCard = true;
                popupSwipeCardWindow.message = "Swipe a credit card.";
                popupSwipeCardWindow.amount = String.Empty;
                popupSwipeCardWindow.ShowDialog();

                // A missing card or an empty account number ends the click quietly.
                if (popupSwipeCardWindow.newCard == null || 
                    String.IsNullOrEmpty(popupSwipeCardWindow.newCard.CardAccountNumber))
				{
					return;
				}

                SalonDB.Card card = popupSwipeCardWindow.newCard;

                SalonDB.Order Order = new SalonDB.Order();

                string query = String.Empty;
                query += "SELECT * ";
                query += "FROM orders ";
                query += "WHERE ";

                // Both card values pass through EscapeSqlValue before being put inside
                // single-quoted literals.
                query += "card_last_code = '" + EscapeSqlValue(card.CardAccountNumberTruncation) + "' AND card_status = 'ACTIVE' ";
                query += "AND card_exp_date = '" + EscapeSqlValue(card.CardExpDate) + "' ";

                Order.QueryGetOrderInfo(orderList, query);

                ManagementSalesVoidWindow popupOrderSelectWindow = new ManagementSalesVoidWindow();
                popupOrderSelectWindow.pos = this.pos;
                popupOrderSelectWindow.orderList = orderList;
                popupOrderSelectWindow.ShowDialog();

                if (popupOrderSelectWindow.selectedOrder == null)
				{
					return;
				}

                if (VoidOrder(popupOrderSelectWindow.selectedOrder) == false)
                {
                    return;
                }

                this.Close();
				Window.GetWindow(this.Owner).Close();
			}
			catch (Exception ex)
			{
				SalonDB.MyMessageBox.Show(ex.Message,
						   SalonDB.MyMessageBox.STR_ERROR + " : btnCreditCard_Click",
						   MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		/// <summary>
		/// Doubles each single quote so that the value stays inside a quoted SQL literal; for
		/// example, a'b becomes a''b. Null is returned as null, and C# string concatenation turns
		/// it into an empty string.
		/// </summary>
		private static string EscapeSqlValue(string value)
		{
			return value == null ? null : value.Replace("'", "''");
		}

		private void btnCard_Click(object sender, RoutedEventArgs e)
		{
 
		}
        
        /// <summary>
        /// Stores the order for the workers and starts whichever workers apply. The method returns
        /// as soon as they are queued. It returns false only when starting throws, for example when
        /// a worker from an earlier run is still busy.
        /// </summary>
        private bool PrintReceiptOpenCashDrawer(SalonDB.Order order)
		{
			try
			{
				PrintingOrder = order;
                if (SalonDB.Global.AvailWinReceiptPrinter || SalonDB.Global.AvailOposReceiptPrinter)
                {
                    _bgWorkerReceiptPrinter.RunWorkerAsync(5000);
                }

                if (SalonDB.Global.AvailWinCashDrawer || SalonDB.Global.AvailOposCashDrawer)
                {
                    _bgWorkerCashDrawer.RunWorkerAsync(5000);
                }
            }
			catch (Exception ex)
			{
				SalonDB.MyMessageBox.Show(ex.Message,
						   SalonDB.MyMessageBox.STR_ERROR + " : PrintReceiptOpenCashDrawer",
						   MessageBoxButton.OK, MessageBoxImage.Error);
				return false;
			}

            return true;
		}

        /// <summary>
        /// Prints the customer copy and then the store copy of the void receipt. The Windows
        /// printer path is marshalled onto the application dispatcher with Invoke, so the worker
        /// waits there until both copies are done. The OPOS path prints directly from the worker
        /// thread. It shows a message when pos.receiptPrint is null.
        /// </summary>
        private void ExcuteBgWorkReceiptPrint(object sender, DoWorkEventArgs e)
        {
            try
            {
                if (SalonDB.Global.AvailWinReceiptPrinter)
                {
                    //윈도우 프린터 인쇄방식.
                    System.Windows.Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
					    new ThreadStart(() =>
					    {
                            ReceiptPrinter receiptPrinter = new ReceiptPrinter(SalonDB.Global.ReceiptPrinterName) { pos = this.pos };

                            receiptPrinter.PrintReceipt(PrintingOrder.OrderDetail, PrintingOrder, ReceiptPrinter.Action.VOID_CUSTOMER);
                            receiptPrinter.PrintReceipt(PrintingOrder.OrderDetail, PrintingOrder, ReceiptPrinter.Action.VOID_STORE);
					    }));
                }
                else if (SalonDB.Global.AvailOposReceiptPrinter)
                {
                    if (pos.receiptPrint != null)
					{
                        pos.receiptPrint.printReceipt(PrintingOrder.OrderDetail, PrintingOrder, OposReceiptPrint.ACTION.VOID_CUSTOMER);
                        pos.receiptPrint.printReceipt(PrintingOrder.OrderDetail, PrintingOrder, OposReceiptPrint.ACTION.VOID_STORE);
					}
                    else
                    {
                        SalonDB.MyMessageBox.Show("Receipt Printer is not set up.",
                                   SalonDB.MyMessageBox.STR_INFORMATION,
                                   MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message,
                           SalonDB.MyMessageBox.STR_ERROR + " : ExcuteBgWorkReceiptPrint",
                           MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Opens the cash drawer. The Windows drawer is reached through the receipt printer's
        /// queue, opened and closed around a single drawer-open call. The OPOS path requires
        /// pos.receiptPrint to be non-null, and then pos.cashDrawer, before it fires the drawer.
        /// </summary>
        private void ExcuteBgWorkCashDrawer(object sender, DoWorkEventArgs e)
        {
            try
            {
                if (SalonDB.Global.AvailWinCashDrawer)
                {
                    // With no printer name stored, a ReceiptPrinter is created only to read its
                    // print dialog's queue name. That name is saved globally, so later opens reuse
                    // it.
                    if (String.IsNullOrEmpty(SalonDB.Global.ReceiptPrinterName))
                    {
                        ReceiptPrinter printer = new ReceiptPrinter(SalonDB.Global.ReceiptPrinterName);
                        SalonDB.Global.ReceiptPrinterName = printer.ReceiptPrintDialog.PrintQueue.FullName;
                    }

                    UsbCashDrawer usbCashDrawer = new UsbCashDrawer(SalonDB.Global.ReceiptPrinterName);
                    usbCashDrawer.OpenDevice();
                    usbCashDrawer.OpenCashDrawer();
                    usbCashDrawer.CloseDevice();
                }
                else if (SalonDB.Global.AvailOposCashDrawer)
                {
                    if (pos.receiptPrint != null)
                    {
                        // AvailOposCashDrawer is known to be true here from the else-if above, so
                        // only the null test on pos.cashDrawer decides whether the drawer opens.
                        if (pos.cashDrawer != null && SalonDB.Global.AvailOposCashDrawer)
                        {
                            pos.cashDrawer.openCashDrawer();
                        }
                    }
                    else
                    {
                        SalonDB.MyMessageBox.Show("Cash Drawer is not set up.",
                                   SalonDB.MyMessageBox.STR_INFORMATION,
                                   MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message,
                           SalonDB.MyMessageBox.STR_ERROR + " : ExcuteBgWorkCashDrawer",
                           MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        #endregion
    }
	
}
