/*
 * Builds a plain-text receipt from an order and its detail lines and sends it by SMS through
 * Twilio to the customer's mobile number. PrintReceipt reads the shop's details from pos.company,
 * so pos must be set before it is called. The text is built in three parts: a header with the
 * company address and payment time, a body with the order number, staff names and item lines, and
 * a footer with totals and tips. Any exception is shown in a message box and makes the method
 * return false. The private methods run in the order PrintHeader, PrintSalesBody, PrintFoot,
 * Printing, and each reports its own errors in an error dialog named after the method.
 */
namespace Salon
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.IO;
    using System.IO.Ports;
    using System.Printing;
    using System.Windows;
    using System.Windows.Controls;

    using SalonDB;
    using Telerik.Windows;

    public class ReceiptText
    {
        /// <summary>
        /// Both PrintReceipt and PrintHeader read pos.company, so a null pos throws inside their
        /// try blocks and ends in their catch handlers.
        /// </summary>
        public Pos pos;

        public ReceiptText()
        {
            
        }
    
        /// <summary>
        /// Returns true without doing any other work; PrintSaleReceiptCustomer calls it as its last
        /// step and does not read the result.
        /// </summary>
        public bool Printing()
        {
            return true;
        }

        /// <summary>
        /// Twelve receipt cases, named by sale, void, refund and gift card, most with a customer
        /// and a store variant.
        /// </summary>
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
        } 

        /// <summary>
        /// Returns false when the mobile number is null or empty, or when any step throws,
        /// including bad company data or a failed Twilio request.
        /// </summary>
        public bool PrintReceipt(ObservableCollection<OrderDetail> orders, Order orderInfo, Action action, string parMobilePhoneNo)
        {
            try
            {
                string receipthead = "";
                string receiptbody = "";
                string receiptfoot = "";

                var sub_total = orderInfo.Order_subtotal;
                var tax = orderInfo.Order_tax;
                var total = orderInfo.Payment_total_amount;
                var tendered = orderInfo.Tendered;
                var change = orderInfo.Change;
                var discount = orderInfo.Discount_amount;
                var tip = orderInfo.Order_tip;
                var creditTip = orderInfo.Payment_method_creditcard;
                var checkTip = orderInfo.Payment_method_check;

                // Only dashes and parentheses are stripped, so a number typed as "(AAA) BBB-CCCC"
                // becomes "AAA BBBCCCC" and keeps its space.
                if (!String.IsNullOrEmpty(parMobilePhoneNo))
                {
                    parMobilePhoneNo = parMobilePhoneNo.Replace("-", "");
                    parMobilePhoneNo = parMobilePhoneNo.Replace("(", "");
                    parMobilePhoneNo = parMobilePhoneNo.Replace(")", "");    
                }
                


                // Sets the Twilio credentials that MessageResource.Create uses below; this runs
                // before the phone check, so it happens even when nothing is sent.
                Twilio.TwilioClient.Init(Global.SMS_SID, Global.SMS_AuthToken);


                Company compInfo;
                compInfo = pos.company;

                // Convert.ToUInt64 throws on any non-digit character in Company_phone, which
                // returns false. For 1234567890 the format gives "123-456-7890"; with 11 digits
                // the extra digit joins the first group, so 12345678901 gives "1234-567-8901".
                receipthead = compInfo.Company_name + "\n" +
                              compInfo.Company_address1 + "\n" +
                              compInfo.Company_city + ", " + compInfo.Company_state + " " + compInfo.Company_zip + "\n" +
                              (String.IsNullOrEmpty(compInfo.Company_phone) ? "" : String.Format("{0:###-###-####}", Convert.ToUInt64(compInfo.Company_phone))) + "\n" + "\n";

                // Ten spaces indent the payment time, which uses a 12-hour clock with AM/PM.
                receipthead = receipthead + "          " + String.Format("{0:MM/dd/yyyy hh:mm tt}", orderInfo.DateTime_payment) + "\n\n";


                string orderFormat = "Order # : {0}";
                long orderId = orderInfo.Order_id;

                receiptbody = String.Format(orderFormat, orderId.ToString()) + "\n";

                // Staff lines appear only when the order has both an employee name and a non-zero
                // employee id. "Hair" businesses print the order's single designer; other
                // businesses list the distinct names from the detail lines and add a customer
                // line.
                if (!string.IsNullOrEmpty(orderInfo.Employee_name) && orderInfo.Employee_id != 0)
                {
                    if (Global.sBusinessType == "Hair")
                    {
                        receiptbody = receiptbody + String.Format("Designer : {0}", orderInfo.Employee_name) + "\n";    
                    }
                    else 
                    {
                        var empNames = String.Empty;

                        List<string> employeeNames = new List<string>();

                        foreach (OrderDetail orderDetail in orders)
                        {
                            // A name is skipped only when it exactly matches a stored name.
                            // An empty or null Employee_name is added once.
                            if (!employeeNames.Contains(orderDetail.Employee_name))
                            {
                                employeeNames.Add(orderDetail.Employee_name);
                            }
                        }

                        var output = String.Empty;

                        // Joins the names with ", " and no trailing comma, so ["A","B","C"] gives
                        // "A, B, C".
                        for (int i = 0; i < employeeNames.Count; i++)
                        {
                            output += employeeNames[i];
                            if (i < employeeNames.Count - 1)
                                output += ", ";
                        }

                        receiptbody = receiptbody + String.Format("Employee : {0}", output) + "\n";    
                        receiptbody = receiptbody + String.Format("Customer : {0}", orderInfo.Customer_name) + "\n";    
                    }

                    
                    
                }

                
                receiptbody = receiptbody + "-----------------------------\n";

                foreach (var o in orders)
                {
                    // A null Item_description throws here and ends in the catch. Longer
                    // descriptions are cut to their first 30 characters.
                    if (o.Item_description.Length > 30)
                    {
                        // Each price line puts the description on its own line, then the price
                        // right-aligned. The width handed to PadLeft is 32, so every price ends
                        // at the same column.
                        receiptbody = receiptbody + o.Item_description.Substring(0, 30) + "\n" + String.Format("{0:$#,##0.00}", o.Item_price).PadLeft(32) + "\n";    
                    }
                    else
                    {
                        receiptbody = receiptbody + o.Item_description + "\n" + String.Format("{0:$#,##0.00}", o.Item_price).PadLeft(32) + "\n";    
                    }
                    // The check is case-sensitive; a matching line adds its card id under the
                    // price.
                    if (o.Item_type == "Giftcard")
                    {
                        receiptbody = receiptbody + "  => Card # : " + o.GiftCard_id + "\n";
                    }
                }

                receiptfoot = "-----------------------------\n";

                receiptfoot += "\n";

                

                // The discount line is printed only for a positive discount, negated so that 5
                // shows as "-$5.00".
                if (discount > 0)
                {
                    receiptfoot = receiptfoot + "D/C : " + String.Format("{0:$#,##0.00}", discount * -1) + "\n";
                }
                // The tax, total, tendered and change lines are printed on every receipt, even
                // when their values are zero.
                receiptfoot = receiptfoot + "Tax : " + String.Format("{0:$#,##0.00}", tax) + "\n";
                receiptfoot = receiptfoot + "Total : " + String.Format("{0:$#,##0.00}", total) + "\n" + "\n";                                
                receiptfoot = receiptfoot + "Customer's payment : " + String.Format("{0:$#,##0.00}", tendered) + "\n";
                receiptfoot = receiptfoot + "Change : " + String.Format("{0:$#,##0.00}", change) + "\n";
                // Both tip lines print the same Order_tip amount, so when the credit card and
                // check values are both positive the tip appears twice.
                if (creditTip > 0)
                {
                    receiptfoot = receiptfoot + "Tip (By Credit Card) : " + String.Format("{0:$#,##0.00}", tip) + "\n";
                }
                if (checkTip > 0)
                {
                    receiptfoot = receiptfoot + "Tip (By Check) : " + String.Format("{0:$#,##0.00}", tip) + "\n";
                }
                receiptfoot = receiptfoot + "\n" + "Thank you for your business.";



                // The receipt is fully built before the phone check, so a formatting error still
                // returns false when no number was given.
                String messageBody = receipthead + receiptbody + receiptfoot;

                // Always prefixes +1, so the stripped mobile number is expected to be a ten-digit
                // North American number. An empty or null number sends nothing.
                if (String.IsNullOrEmpty(parMobilePhoneNo))
                {
                    return false;
                }
                Twilio.Types.PhoneNumber phoneNumberTo = new Twilio.Types.PhoneNumber("+1" + parMobilePhoneNo);

                // The sender number in Global gets the same +1 prefix as the recipient.
                Twilio.Types.PhoneNumber phoneNumberFrom = new Twilio.Types.PhoneNumber("+1" + Global.SMS_SenderPhoneNo);

                // Sends the SMS; if Twilio rejects the request, for example because of a badly
                // formed number, the exception goes to the catch and the method returns false.
                var message = Twilio.Rest.Api.V2010.Account.MessageResource.Create(phoneNumberTo,
                    @from: phoneNumberFrom,
                    body: messageBody);

                


            }
            catch (Exception ex)
            {
                // Shows the full exception text with its stack trace, unlike the other handlers,
                // which show only the message.
                MessageBox.Show(ex.ToString());
                return false;
            }

            // Returns true only when the message was built and sent; failures return false above.
            return true;
        }

        /// <summary>
        /// Reads the company and the header-message setting; an exception shows an error dialog
        /// titled with this method's name and is not passed on.
        /// </summary>
        private void PrintHeader(ObservableCollection<OrderDetail> orders, Order orderInfo)
        {
            try
            {
                Company compInfo;
                compInfo = pos.company;

                var config = Global.UseReceiptHeaderMessage;
            }
            catch (Exception ee)
            {
                MyMessageBox.Show(ee.Message, MyMessageBox.STR_ERROR + " : PrintHeader", MessageBoxButton.OK, MessageBoxImage.Error);

            }
        }

        private void PrintFoot()
        {
            
        }

        

        /// <summary>
        /// Runs header, body and foot in that order, then Printing. PrintHeader and PrintSalesBody
        /// catch their own exceptions, so their failures still let this method return true; it
        /// returns false only for exceptions that reach its own catch.
        /// </summary>
        private bool PrintSaleReceiptCustomer(ObservableCollection<OrderDetail> orders, Order orderInfo)
        {
            try
            {
                var usingLogo = Global.LogoFile;

                PrintHeader(orders, orderInfo);

                if (Global.CreditCardIntegration == false)
                {
                    PrintSalesBody(orders, orderInfo);
                }
                else if (Global.CreditCardIntegration == true)
                {
                    PrintSalesBody(orders, orderInfo);
                    
                }

                PrintFoot();

                Printing();
                
            }
            catch (Exception ee)
            {
                MyMessageBox.Show(ee.Message, MyMessageBox.STR_ERROR + " : PrintSaleReceiptCustomer", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Repeats the staff-name collection from PrintReceipt for businesses that are not "Hair",
        /// then checks the items for gift cards when a control employee is set.
        /// </summary>
        private void PrintSalesBody(ObservableCollection<OrderDetail> orders, Order orderInfo)
        {
            try
            {
                var sub_total = orderInfo.Order_subtotal;
                var tax = orderInfo.Order_tax;
                var total = orderInfo.Payment_total_amount;
                var tendered = orderInfo.Tendered;
                var change = orderInfo.Change;
                var discount = orderInfo.Discount_amount;
                var tip = orderInfo.Order_tip;
                var creditTip = orderInfo.Payment_method_creditcard;
                var checkTip = orderInfo.Payment_method_check;

                if (!string.IsNullOrEmpty(orderInfo.Employee_name) && orderInfo.Employee_id != 0)
                {
                    if (Global.sBusinessType != "Hair")
                    {
                        var empNames = String.Empty;

                        List<string> employeeNames = new List<string>();

                        foreach (OrderDetail orderDetail in orders)
                        {
                            // A name is skipped only when it exactly matches one already stored,
                            // and a null or empty name is added once, as in PrintReceipt.
                            if (!employeeNames.Contains(orderDetail.Employee_name))
                            {
                                employeeNames.Add(orderDetail.Employee_name);
                            }
                        }

                        var output = String.Empty;

                        for (int i = 0; i < employeeNames.Count; i++)
                        {
                            output += employeeNames[i];
                            if (i < employeeNames.Count - 1)
                                output += ", ";
                        }

                        
                        
                    }

                }

                // The flag becomes true if any detail line's Item_type is exactly "Giftcard".
                if (!String.IsNullOrEmpty(orderInfo.Control_employee_name))
                {
                    var giftCardExists = false;
                    foreach (var o in orders)
                    {
                        if (o.Item_type == "Giftcard")
                        {
                            giftCardExists = true;
                        }
                    }
                }
                
            }
            catch (Exception ee)
            {
                // Errors are reported here and not passed on, so the caller carries on with
                // PrintFoot.
                MyMessageBox.Show(ee.Message, MyMessageBox.STR_ERROR + " : PrintSalesBody", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
