/*
 * Builds a plain-text receipt from an order, its line items and the company record in pos, then
 * sends it to the customer's phone as an SMS through Twilio. PrintReceipt does the whole job
 * itself: it strips the phone number, sets process-wide TLS options and the Twilio credentials,
 * assembles a header, an item body and a totals footer, and creates the message. The Action value
 * it receives does not change the text. The private methods PrintSaleReceiptCustomer, PrintHeader,
 * PrintSalesBody and PrintFoot form a header, body and foot sequence that reads the same order and
 * company fields but produces no output.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using SalonDB;
using Telerik.Windows.Controls;
using Twilio;
using Twilio.Rest.Api.V2010.Account;
using Twilio.Types;

namespace Salon
{
    /// <summary>
    /// テキストレシートプリンタ制御クラス
    /// </summary>
    public class ReceiptText
    {
        public enum Action
        {
            SALE_CUSTOMER,
            SALE_STORE,
            VOID_CUSTOMER,
            VOID_STORE,
            REFUND,
            REFUND_CUSTOMER,
            REFUND_STORE,
            VOID_REFUND,
            VOID_REFUND_CUSTOMER,
            VOID_REFUND_STORE,
            VOID_GIFTCARD_CUSTOMER,
            VOID_GIFTCARD_STORE
        };

        /// <summary>
        /// pos must be set before PrintReceipt runs, because its company record supplies the
        /// header. If pos is null, the exception lands in the catch block and no SMS is created.
        /// </summary>
        public Pos pos;

        /// <summary>
        /// プリンタ印刷中フラグ
        /// </summary>
        /// <returns></returns>
        public bool Printing()
        {
            return true;
        }

        /// <summary>
        /// The receipt text is built from three strings, header, body and footer, which are joined
        /// once at the end and sent as a single SMS body. Any exception, including a failed send,
        /// is shown in a message box. The method returns false when no message is sent.
        /// </summary>
        public bool PrintReceipt(ObservableCollection<OrderDetail> orders, Order orderInfo, Action action, string parMobilePhoneNo)
        {
            try
            {
                string headerMsg = "";
                string bodyMsg = "";
                string footMsg = "";
                double dblSubTotal = orderInfo.Order_subtotal;
                double dblTax = orderInfo.Order_tax;
                double dblTotal = orderInfo.Payment_total_amount;
                double dblTendered = orderInfo.Tendered;
                double dblChange = orderInfo.Change;
                double dblDiscountAmount = orderInfo.Discount_amount;
                double dblTips = orderInfo.Order_tip;
                double dblPaidCreditCard = orderInfo.Payment_method_creditcard;
                double dblPaidCheck = orderInfo.Payment_method_check;

                #region Twilio SMS alert
                if (!String.IsNullOrEmpty(parMobilePhoneNo))
                {
                    // Only dashes and parentheses are removed, so "(555) 123-4567" becomes "555
                    // 1234567". For a null or empty number this step is skipped, and no message
                    // is sent later.
                    parMobilePhoneNo = parMobilePhoneNo.Replace("-", "");
                    parMobilePhoneNo = parMobilePhoneNo.Replace("(", "");
                    parMobilePhoneNo = parMobilePhoneNo.Replace(")", "");
                }
                // Both ServicePointManager settings apply to the whole process, not only to Twilio
                // calls. They are set before any request is made.
                System.Net.ServicePointManager.Expect100Continue = true;

                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;

                // Init stores the credentials statically. MessageResource.Create further down
                // depends on this call having run first.
                TwilioClient.Init(Global.SMS_SID, Global.SMS_AuthToken);
                #endregion Twilio SMS alert

                Company company = pos.company;
                headerMsg = company.Company_name + "\n" +
                             company.Company_address1 + "\n" +
                             company.Company_city + ", " + company.Company_state + " " + company.Company_zip + "\n" +
                             (String.IsNullOrEmpty(company.Company_phone) ? "" : string.Format("{0:###-###-####}", Convert.ToUInt64(company.Company_phone))) + "\n\n";

                // hh and tt give a 12-hour time, so 14:05 prints as "02:05 PM".
                headerMsg += "          " + string.Format("{0:MM/dd/yyyy hh:mm tt}", orderInfo.DateTime_payment) + "\n\n";
                bodyMsg += string.Format("Order # : {0}", orderInfo.Order_id.ToString()) + "\n";
                // The staff line appears only when the order has both an employee name and a
                // non-zero employee id. A Hair business prints the single designer from the order.
                // Other businesses list the distinct employees from the line items and add the
                // customer name.
                if (!string.IsNullOrEmpty(orderInfo.Employee_name) && orderInfo.Employee_id != 0)
                {
                    if (Global.sBusinessType == "Hair")
                    {
                        bodyMsg += string.Format("Designer : {0}", orderInfo.Employee_name) + "\n"; 
                    } 
                    else
                    {
                        string strTechName = string.Empty;
                        List<string> techName = new List<string>();
                        foreach (OrderDetail orderDetail in orders)
                        {
                            // A name is added only when no collected entry is equal to it.
                            if (!techName.Contains(orderDetail.Employee_name))
                            {
                                techName.Add(orderDetail.Employee_name);
                            }
                        }
                        foreach (string str in techName)
                        {
                            strTechName += str;
                            // IndexOf finds the position of the name, so a comma is added after
                            // every name except the last. For example, ["Amy", "Bo"] becomes "Amy,
                            // Bo".
                            if (techName.IndexOf(str) < techName.Count - 1)
                            {
                                strTechName += ", ";
                            }
                        }
                        bodyMsg += string.Format("Employee : {0}", strTechName) + "\n";
                        bodyMsg += string.Format("Customer : {0}", orderInfo.Customer_name) + "\n";
                    }
                }
                bodyMsg += "-----------------------------\n";
                foreach (OrderDetail orderDetail in orders)
                {
                    // Descriptions over 30 characters are cut to their first 30. A null
                    // description throws and ends the receipt.
                    if (orderDetail.Item_description.Length > 30)
                    {
                        // PadLeft takes a total width of 32, so every price ends at column 32.
                        // Prices of 32 characters or more get no padding.
                        bodyMsg += orderDetail.Item_description.Substring(0, 30) + "\n" + String.Format("{0:$#,##0.00}", orderDetail.Item_price).PadLeft(32) + "\n";
                    }
                    else
                    {
                        bodyMsg += orderDetail.Item_description + "\n" + String.Format("{0:$#,##0.00}", orderDetail.Item_price).PadLeft(32) + "\n";
                    }
                    if (orderDetail.Item_type == "Giftcard")
                    {
                        bodyMsg += "  => Card # : " + orderDetail.GiftCard_id + "\n";
                    }
                }
                footMsg = "-----------------------------\n\n";
                if (dblDiscountAmount > 0)
                {
                    // The discount is negated before formatting, so 5 prints as "-$5.00".
                    footMsg += "D/C : " + String.Format("{0:$#,##0.00}", dblDiscountAmount * -1) + "\n";
                }
                footMsg += "Tax : " + String.Format("{0:$#,##0.00}", dblTax) + "\n";
                footMsg += "Total : " + String.Format("{0:$#,##0.00}", dblTotal) + "\n\n";
                footMsg += "Customer's payment : " + String.Format("{0:$#,##0.00}", dblTendered) + "\n";
                footMsg += "Change : " + String.Format("{0:$#,##0.00}", dblChange) + "\n";
                // Each tip line shows the whole Order_tip. The condition only checks that the
                // matching payment-method amount is positive, so both lines appear when both
                // amounts are positive.
                if (dblPaidCreditCard > 0)
                {
                    footMsg += "Tip (By Credit Card) : " + String.Format("{0:$#,##0.00}", dblTips) + "\n";
                }
                if (dblPaidCheck > 0)
                {
                    footMsg += "Tip (By Check) : " + String.Format("{0:$#,##0.00}", dblTips) + "\n";
                }
                footMsg += "\nThank you for your business.";

                string bodyText = headerMsg + bodyMsg + footMsg;

                #region Twilio SMS alert
                // Every number gets the "+1" prefix, and the sender number from Global is treated
                // the same way. Create sends the message synchronously, inside the try block.
                if (String.IsNullOrEmpty(parMobilePhoneNo))
                {
                    return false;
                }
                PhoneNumber sendTo = new PhoneNumber("+1" + parMobilePhoneNo);
                PhoneNumber from = new PhoneNumber("+1" + Global.SMS_SenderPhoneNo);
                MessageResource message = MessageResource.Create(
                    to: sendTo,
                    from: from,
                    body: bodyText);
                #endregion Twilio SMS alert
            }

            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
                return false;
            }

            return true;
        }

        /// <summary>
        /// レシートヘッダー印刷用コマンド生成
        /// </summary>
        private void PrintHeader( ObservableCollection<OrderDetail> orders, Order orderInfo )
        {
            // Errors here, such as a null pos, are shown through MyMessageBox and swallowed, so
            // the caller goes on to the body and the footer.
            try
            {
                Company company = pos.company;
                bool useHeaderMessage = Global.UseReceiptHeaderMessage;
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : PrintHeader", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// レシートクーポン印刷用コマンド生成
        /// </summary>
        private void PrintFoot()
        {
        }

        /// <summary>
        /// レシート印刷命令
        /// </summary>
        /// <param name="orders"></param>
        /// <param name="orderInfo"></param>
        /// <returns></returns>
        private bool PrintSaleReceiptCustomer(ObservableCollection<OrderDetail> orders, Order orderInfo)
        {
            try
            {
                string strLogoFile = Global.LogoFile;

                PrintHeader(orders, orderInfo);   // ヘッダー印刷
                // PrintSalesBody runs whatever the value of CreditCardIntegration is.
                if (!Global.CreditCardIntegration)
                {
                    PrintSalesBody(orders, orderInfo);    // 明細印刷
                }
                else if (Global.CreditCardIntegration == true)
                {
                    PrintSalesBody(orders, orderInfo);    // 明細印刷
                }

                // The footer and the Printing check run after the body, in receipt order. Printing
                // returns true, and its result is not examined here.
                PrintFoot();    // フッター印刷

                Printing();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : PrintSaleReceiptCustomer", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                // Only exceptions that escape to this method make it return false. Exceptions in
                // PrintHeader and PrintSalesBody are caught inside those methods.
                return false;
            }
            return true;
        }

        /// <summary>
        /// レシート印刷用明細コマンド印刷
        /// </summary>
        private void PrintSalesBody(ObservableCollection<OrderDetail> orders, Order orderInfo)
        {
            try
            {
                double dblSubTotal = orderInfo.Order_subtotal;
                double dblTax = orderInfo.Order_tax;
                double dblTotal = orderInfo.Payment_total_amount;
                double dblTendered = orderInfo.Tendered;
                double dblChange = orderInfo.Change;
                double dblDiscountAmount = orderInfo.Discount_amount;
                double dblTips = orderInfo.Order_tip;
                double dblPaidCreditCard = orderInfo.Payment_method_creditcard;
                double dblPaidCheck = orderInfo.Payment_method_check;

                // The distinct employee names are gathered here with the same equality test as in
                // PrintReceipt. A Hair business skips this step.
                if (!string.IsNullOrEmpty(orderInfo.Employee_name) && orderInfo.Employee_id != 0)
                {
                    if (Global.sBusinessType != "Hair")
                    {
                        string strTechName = string.Empty;
                        List<string> techName = new List<string>();
                        foreach (OrderDetail orderDetail in orders)
                        {
                            if (!techName.Contains(orderDetail.Employee_name))
                            {
                                techName.Add(orderDetail.Employee_name);
                            }
                        }
                        // The index-based loop adds the comma after every name except the last,
                        // the same result as the IndexOf form in PrintReceipt.
                        for (int i = 0; i < techName.Count; i++)
                        {
                            strTechName += techName[i];
                            if (i < techName.Count - 1)
                            {
                                strTechName += ", ";
                            }
                        }
                    }
                }

                // Line items are visited only when the order has a control employee name. Each one
                // is checked for the gift card type.
                if (!string.IsNullOrEmpty(orderInfo.Control_employee_name))
                {
                    foreach (OrderDetail orderDetail in orders)
                    {
                        bool isGiftcard = orderDetail.Item_type == "Giftcard";
                    }
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : PrintSalesBody", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }
    }
}
