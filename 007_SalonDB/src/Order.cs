/*
 * Represents one sale as an object that holds its quantities, money totals, payment split, card
 * and gift card data, commission and tax rates and a collection of detail lines, and moves it
 * between that object, the SQL Server orders table and a MySQL copy. Readers copy each
 * SqlDataReader column into this instance's fields. getOneOrder, the lookups built on it and
 * GetLastOrderInfo leave the result in this object; GetOrderInfo and QueryGetOrderInfo instead
 * clear and reuse it as a scratch buffer and build a new Order from it for each row of the
 * caller's list. Writers build a column list with a matching placeholder list and insert or update
 * the orders row; after an insert they save payments and detail lines under the order id the
 * identity column assigned. Clone copies the order, and CloneAndCancel copies it with quantities
 * and amounts negated. Most SQL Server methods create a DB object, show any exception in a message
 * box together with the SQL text, and call DbClose in a finally block.
 */
using System;
using System.Windows;
using System.Data.SqlClient;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Documents;
using MySql.Data.MySqlClient;
using SalonDB.Model;

namespace SalonDB
{
    /// <summary>
    /// Most members are property wrappers over private fields and do no checking, so any value is
    /// accepted and written as is, including the negative amounts CloneAndCancel produces. The
    /// database and copy methods read and assign the backing fields directly, so logic added to a
    /// setter would not run for them. The two zeropay auto-properties are the members those methods
    /// reach by property name.
    /// </summary>
    public class Order
    {
        /// <summary>
        /// Leaves each field at its type default apart from orderDetail and paymentMethods, which
        /// their initializers set to empty collections: numbers are 0, strings null and
        /// datetime_payment is DateTime.MinValue. getOneOrder and GetLastOrderInfo do not reset
        /// fields before reading, so on a fresh instance these defaults are what a NULL column
        /// leaves behind.
        /// </summary>
        public Order(){}

        /// <summary>
        /// Assigned by the orders table's IDENTITY column. addOrderToDB leaves it out of the
        /// INSERT, looks the new row up, stores its id here and then stamps that id on each payment
        /// and detail line. updateOrderToDB, updateInvoiceNoInCCTrTB and the order id lookup
        /// identify the order through this value, and addOrderToCloudDB sends it as the cloud row's
        /// Order_ID.
        /// </summary>
        private long order_id;
        public long Order_id
        {
            get { return order_id; }
            set { order_id = value; }
        }

        /// <summary>
        /// Paired with datetime_payment, this is how addOrderToDB finds the row it has just
        /// inserted, so two orders saved by one employee with the same payment time match the same
        /// lookup. It is always part of the INSERT and always the first clause of the UPDATE SET
        /// list, which the comma placement of the later clauses depends on.
        /// </summary>
        private int employee_id;
        public int Employee_id
        {
            get { return employee_id; }
            set { employee_id = value; }
        }

        /// <summary>
        /// GetTop10Orders sums order totals grouped by this column and leaves out rows where it is
        /// 0, so orders stored with customer id 0 never appear in its ranking.
        /// </summary>
        private int customer_id;
        public int Customer_id
        {
            get { return customer_id; }
            set { customer_id = value; }
        }

        /// <summary>
        /// Starts as an empty collection so the foreach loops in Clone, CloneAndCancel,
        /// addOrderToDB and addOrderToCloudDB can run without a null check; assigning null through
        /// the setter would make those loops throw. GetOrderInfo and QueryGetOrderInfo give each
        /// Order they return a collection of its own, while getOneOrder and GetLastOrderInfo load
        /// into this one.
        /// </summary>
        private ObservableCollection<OrderDetail> orderDetail = new ObservableCollection<OrderDetail>();
        public ObservableCollection<OrderDetail> OrderDetail
        {
            get { return orderDetail; }
            set { orderDetail = value; }
        }

        /// <summary>
        /// Quantities are ints and CloneAndCancel negates them like the money fields, so a cancel
        /// copy of a sale with 3 services holds -3 here.
        /// </summary>
        private int order_service_qty;
        public int Order_service_qty
        {
            get { return order_service_qty; }
            set { order_service_qty = value; }
        }

        private double order_service_subtotal;
        public double Order_service_subtotal
        {
            get { return order_service_subtotal; }
            set { order_service_subtotal = value; }
        }
        private int order_product_qty;
        public int Order_product_qty
        {
            get { return order_product_qty; }
            set { order_product_qty = value; }
        }

        private double order_product_subtotal;
        public double Order_product_subtotal
        {
            get { return order_product_subtotal; }
            set { order_product_subtotal = value; }
        }

        private int order_giftcard_qty;
        public int Order_giftcard_qty
        {
            get { return order_giftcard_qty; }
            set { order_giftcard_qty = value; }
        }

        private double order_giftcard_subtotal;
        public double Order_giftcard_subtotal
        {
            get { return order_giftcard_subtotal; }
            set { order_giftcard_subtotal = value; }
        }

        private double order_subtotal;
        public double Order_subtotal
        {
            get { return order_subtotal; }
            set { order_subtotal = value; }
        }

        private double order_tax;
        public double Order_tax
        {
            get { return order_tax; }
            set { order_tax = value; }
        }

        /// <summary>
        /// order_total is the value GetTop10Orders sums per customer; a cancel copy carries it
        /// negated, so once stored it reduces such a sum by the same amount.
        /// </summary>
        private double order_total;
        public double Order_total
        {
            get { return order_total; }
            set { order_total = value; }
        }


        /// <summary>
        /// Written by addOrderToDB and copied without negation by both clone methods, but the
        /// readers never assign it, so orders returned by the list readers have 0 here and
        /// getOneOrder keeps whatever this object held.
        /// </summary>
        private int payment_method_id;
        public int Payment_method_id
        {
            get { return payment_method_id; }
            set { payment_method_id = value; }
        }

        /// <summary>
        /// Only addOrderToDB uses this list: once the order row exists, each Payment gets this
        /// order's id and payment time and is saved through addPaymentToDB. The readers do not fill
        /// it and neither clone method copies it, so loaded orders and copies start with the empty
        /// list from this initializer.
        /// </summary>
        private List<Payment> paymentMethods = new List<Payment>();
        public List<Payment> PaymentMethods
        {
            get { return paymentMethods; }
            set { paymentMethods = value; }
        }

        /// <summary>
        /// Each payment method has its own amount column. CloneAndCancel negates the cash, credit
        /// card, gift card and saved point amounts, so 30 in cash and 22.50 by card become -30 and
        /// -22.50 in a cancel copy.
        /// </summary>
        private double payment_method_cash;
        public double Payment_method_cash
        {
            get { return payment_method_cash; }
            set { payment_method_cash = value; }
        }

        private double payment_method_creditcard;
        public double Payment_method_creditcard
        {
            get { return payment_method_creditcard; }
            set { payment_method_creditcard = value; }
        }

        private double payment_method_check;
        public double Payment_method_check
        {
            get { return payment_method_check; }
            set { payment_method_check = value; }
        }

        private double payment_method_giftcard;
        public double Payment_method_giftcard
        {
            get { return payment_method_giftcard; }
            set { payment_method_giftcard = value; }
        }

        private double payment_method_savedpoint;
        public double Payment_method_savedpoint
        {
            get { return payment_method_savedpoint; }
            set { payment_method_savedpoint = value; }
        }

        /// <summary>
        /// tendered, payment_total_amount and change are stored and read back as given; no method
        /// here computes one from the others, so whoever fills them keeps them consistent.
        /// </summary>
        private double tendered;
        public double Tendered
        {
            get { return tendered; }
            set { tendered = value; }
        }

        private double payment_total_amount;
        public double Payment_total_amount
        {
            get { return payment_total_amount; }
            set { payment_total_amount = value; }
        }

        private double change;
        public double Change
        {
            get { return change; }
            set { change = value; }
        }

        private double order_tip;
        public double Order_tip
        {
            get { return order_tip; }
            set { order_tip = value; }
        }

        /// <summary>
        /// Besides being saved, this value is what GetOrderInfo filters on, half of the key
        /// addOrderToDB uses to find its new row, and the added time given to each saved Payment;
        /// the same column sets the window of GetTop10Orders. orderValue_Clear sets it back to
        /// DateTime.MinValue.
        /// </summary>
        private DateTime datetime_payment;
        public DateTime DateTime_payment
        {
            get { return datetime_payment; }
            set { datetime_payment = value; }
        }

        private double discount_amount;
        public double Discount_amount
        {
            get { return discount_amount; }
            set { discount_amount = value; }
        }

        /// <summary>
        /// A null string field is left out of the INSERT column list and of the UPDATE SET list,
        /// together with its placeholder and parameter, so the new row gets no value from it and an
        /// update keeps what the column already holds. An empty string, which orderValue_Clear
        /// produces, is written as an empty string.
        /// </summary>
        private string coupon_code;
        public string Coupon_code
        {
            get { return coupon_code; }
            set { coupon_code = value; }
        }

        private String description;
        public String Description
        {
            get { return description; }
            set { description = value; }
        }

        /// <summary>
        /// The commission rate columns are int in the table while the fields are doubles, so only
        /// whole-number rates survive a save: SQL Server truncates a rate of 12.5 to 12.
        /// CloneAndCancel keeps both rates positive and negates only the commission amounts.
        /// </summary>
        private double commission_rate_service;
        public double Commission_rate_service
        {
            get { return commission_rate_service; }
            set { commission_rate_service = value; }
        }

        private double commission_amount_service;
        public double Commission_amount_service
        {
            get { return commission_amount_service; }
            set { commission_amount_service = value; }
        }

        private double commission_rate_product;
        public double Commission_rate_product
        {
            get { return commission_rate_product; }
            set { commission_rate_product = value; }
        }

        private double commission_amount_product;
        public double Commission_amount_product
        {
            get { return commission_amount_product; }
            set { commission_amount_product = value; }
        }

        /// <summary>
        /// Tax rate columns are decimal(18,2), so a rate keeps two decimal places when saved;
        /// CloneAndCancel copies both rates without negating them.
        /// </summary>
        private double tax_rate_service;
        public double Tax_rate_service
        {
            get { return tax_rate_service; }
            set { tax_rate_service = value; }
        }

        private double tax_rate_product;
        public double Tax_rate_product
        {
            get { return tax_rate_product; }
            set { tax_rate_product = value; }
        }

        /// <summary>
        /// Card fields travel as text. Their columns are varchar of 10 to 50 characters (card_type
        /// 10, card_last_code 16, card_holder 50, card_status 20), and under SQL Server's default
        /// settings a longer value makes the INSERT or UPDATE fail with a truncation error.
        /// </summary>
        private String card_type;
        public String Card_type
        {
            get { return card_type; }
            set { card_type = value; }
        }

        private String card_last_code;
        public String Card_last_code
        {
            get { return card_last_code; }
            set { card_last_code = value; }
        }

        private String card_exp_date;
        public String Card_exp_date
        {
            get { return card_exp_date; }
            set { card_exp_date = value; }
        }

        private String card_holder;
        public String Card_holder
        {
            get { return card_holder; }
            set { card_holder = value; }
        }

        /// <summary>
        /// Lookup key for GetOneOrderFromAuthCode, and the value updateInvoiceNoInCCTrTB matches
        /// against CCTransactions.AuthCode. When it is null, both send an empty string instead, so
        /// the SQL parameter always carries a value.
        /// </summary>
        private String card_auth_code;
        public String Card_auth_code
        {
            get { return card_auth_code; }
            set { card_auth_code = value; }
        }
        /// <summary>Zeropay card surcharge of the order, stored in order_zeropay.</summary>
        public double Order_zeropay { get; set; }
        /// <summary>Zeropay cash discount and a partly approved card deposit, kept for the receipt.</summary>
        public double Order_zeropayCashDC { get; set; }
        public double PartialApprovedDeposit { get; set; }

        /// <summary>
        /// Lookup key for GetOneOrderFromTroutD, matched by exact equality against the card_troutd
        /// column, which is varchar(10).
        /// </summary>
        private String card_troutd;
        public String Card_troutd
        {
            get { return card_troutd; }
            set { card_troutd = value; }
        }

        private String card_sequence;
        public String Card_sequence
        {
            get { return card_sequence; }
            set { card_sequence = value; }
        }

        /// <summary>
        /// GetLastOrderInfo only considers orders whose status is exactly SALE or ACTIVE, so an
        /// order with any other status text is never picked as the last order, however new it is.
        /// </summary>
        private String card_status;
        public String Card_status
        {
            get { return card_status; }
            set { card_status = value; }
        }

        private long ref_id;
        public long Ref_id
        {
            get { return ref_id; }
            set { ref_id = value; }
        }

        private int control_employee_id;
        public int Control_employee_id
        {
            get { return control_employee_id; }
            set { control_employee_id = value; }
        }

        private String control_employee_name;
        public String Control_employee_name
        {
            get { return control_employee_name; }
            set { control_employee_name = value; }
        }
        /// <summary>
        /// CloneAndCancel copies current_saved_point and saving_point unchanged rather than
        /// negating them, so a cancel copy shows the same point figures as the sale; of the point
        /// values, only payment_method_savedpoint is negated.
        /// </summary>
        private double current_saved_point;
        public double Current_saved_point
        {
            get { return current_saved_point; }
            set { current_saved_point = value; }
        }

        /// <summary>
        /// The gift card balances before and after payment are also copied unchanged by
        /// CloneAndCancel, while the gift card payment amount in payment_method_giftcard is
        /// negated.
        /// </summary>
        private double paid_giftcard_before;
        public double Paid_giftcard_before
        {
            get { return paid_giftcard_before; }
            set { paid_giftcard_before = value; }
        }
        private double paid_giftcard_after;
        public double Paid_giftcard_after
        {
            get { return paid_giftcard_after; }
            set { paid_giftcard_after = value; }
        }

        private String paid_giftcard_id;
        public String Paid_giftcard_id
        {
            get { return paid_giftcard_id; }
            set { paid_giftcard_id = value; }
        }

        private double saving_point;
        public double Saving_point
        {
            get { return saving_point; }
            set { saving_point = value; }
        }
        
        private string paid_giftcard_ids;
        public string Paid_multi_giftcard_ids
        {
            get { return paid_giftcard_ids; }
            set { paid_giftcard_ids = value; }
        }

        private String employee_name;
        public String Employee_name
        {
            get { return employee_name; }
            set { employee_name = value; }
        }

        private String customer_name;
        public String Customer_name
        {
            get { return customer_name; }
            set { customer_name = value; }
        }

        /// <summary>
        /// Builds a new Order and copies the listed fields one by one, then copies each detail line
        /// through OrderDetail.Clone. Fields not assigned here keep the defaults a new Order starts
        /// with, and PaymentMethods is the new order's own empty list. The result is typed Object,
        /// so callers cast it back to Order.
        /// </summary>
        public Object Clone()
        {
            Order cloneOrder = new Order();
            cloneOrder.order_id = this.order_id;
            cloneOrder.employee_id = this.employee_id;
            cloneOrder.customer_id = this.customer_id;
            cloneOrder.order_service_qty = this.order_service_qty;
            cloneOrder.order_service_subtotal = this.order_service_subtotal;
            cloneOrder.order_product_qty = this.order_product_qty;
            cloneOrder.order_product_subtotal = this.order_product_subtotal;
            cloneOrder.order_giftcard_qty = this.order_giftcard_qty;
            cloneOrder.order_giftcard_subtotal = this.order_giftcard_subtotal;

            cloneOrder.order_subtotal = this.order_subtotal;
            cloneOrder.order_tax = this.order_tax;
            cloneOrder.order_total = this.order_total;
            cloneOrder.payment_method_id = this.payment_method_id;
            cloneOrder.payment_total_amount = this.payment_total_amount;
            cloneOrder.change = this.change;
            cloneOrder.tendered = this.tendered;
            cloneOrder.order_tip = this.order_tip;

            cloneOrder.payment_method_cash = this.payment_method_cash;
            cloneOrder.payment_method_creditcard = this.payment_method_creditcard;
            cloneOrder.payment_method_giftcard = this.payment_method_giftcard;
            cloneOrder.payment_method_savedpoint = this.payment_method_savedpoint;
            cloneOrder.datetime_payment = this.datetime_payment;
            cloneOrder.description = this.description;
            cloneOrder.discount_amount = this.discount_amount;
            cloneOrder.coupon_code = this.coupon_code;
            cloneOrder.commission_rate_service = this.commission_rate_service;
            cloneOrder.commission_amount_service = this.commission_amount_service;
            cloneOrder.commission_rate_product = this.commission_rate_product;
            cloneOrder.commission_amount_product = this.commission_amount_product;
            cloneOrder.tax_rate_service = this.tax_rate_service;
            cloneOrder.tax_rate_product = this.tax_rate_product;

            cloneOrder.card_type = this.card_type;
            cloneOrder.card_last_code = this.card_last_code;
            cloneOrder.card_holder = this.card_holder;
            cloneOrder.card_auth_code = this.card_auth_code;
            cloneOrder.card_troutd = this.card_troutd;
            cloneOrder.card_sequence = this.card_sequence;
            cloneOrder.card_status = this.card_status;
            cloneOrder.card_exp_date = this.card_exp_date;
            cloneOrder.ref_id = this.ref_id;
            cloneOrder.control_employee_id = this.control_employee_id;
            cloneOrder.control_employee_name = this.control_employee_name;
            
            // Names go through their properties while the rest use the fields; the effect is the
            // same because these properties only wrap their fields.
            cloneOrder.Employee_name = this.Employee_name;
            cloneOrder.Customer_name = this.Customer_name;

            cloneOrder.current_saved_point = this.current_saved_point;
            cloneOrder.paid_giftcard_before = this.paid_giftcard_before;
            cloneOrder.paid_giftcard_after = this.paid_giftcard_after;
            cloneOrder.paid_giftcard_id = this.paid_giftcard_id;
            cloneOrder.saving_point = this.saving_point;

            // Each detail is passed through its own Clone before being added to the copy's
            // collection, rather than the same OrderDetail reference being shared by both orders.
            foreach (OrderDetail o in this.orderDetail)
            {
                OrderDetail cloneOrderDetail = new OrderDetail();
                cloneOrderDetail = (OrderDetail) o.Clone();
                cloneOrder.orderDetail.Add(cloneOrderDetail);
            }
            return cloneOrder;
        }

        /// <summary>
        /// Returns a copy in which quantities and money amounts are multiplied by -1, while ids,
        /// rates, dates, text and card data are copied as they are. Example: an order with
        /// order_service_qty 2, order_total 52.50, commission_rate_service 10 and
        /// commission_amount_service 5 gives -2, -52.50, rate 10 and amount -5. Adding the copy to
        /// the source order gives 0 for each amount, and 10 percent of the negated base -50 is
        /// still the negated amount -5.
        /// </summary>
        public Object CloneAndCancel()
        {
            // we discount all values in order to minus sales amount in reports
            Order cloneOrder = new Order();
            // order_id is kept, but addOrderToDB never sends order_id and stores the identity
            // value it finds afterwards, so saving this copy creates a separate orders row with an
            // id of its own.
            cloneOrder.order_id = this.order_id;
            cloneOrder.employee_id = this.employee_id;
            cloneOrder.customer_id = this.customer_id;
            cloneOrder.order_service_qty = this.order_service_qty * -1;
            cloneOrder.order_service_subtotal = this.order_service_subtotal * -1;
            cloneOrder.order_product_qty = this.order_product_qty * -1;
            cloneOrder.order_product_subtotal = this.order_product_subtotal * -1;
            cloneOrder.order_giftcard_qty = this.order_giftcard_qty * -1;
            cloneOrder.order_giftcard_subtotal = this.order_giftcard_subtotal * -1;

            cloneOrder.order_subtotal = this.order_subtotal * -1;
            cloneOrder.order_tax = this.order_tax * -1;
            cloneOrder.order_total = this.order_total * -1;
            // payment_method_id is an identifier rather than an amount, so it is copied without
            // negation, as are the rate fields further down.
            cloneOrder.payment_method_id = this.payment_method_id;
            cloneOrder.payment_total_amount = this.payment_total_amount * -1;
            // Example: tendered 60 and change 7.50 become -60 and -7.50, so tendered minus change,
            // 52.50 in the source order, is -52.50 in the copy.
            cloneOrder.change = this.change * -1;
            cloneOrder.tendered = this.tendered * -1;
            cloneOrder.order_tip = this.order_tip * -1;

            cloneOrder.payment_method_cash = this.payment_method_cash * -1;
            cloneOrder.payment_method_creditcard = this.payment_method_creditcard * -1;
            cloneOrder.payment_method_giftcard = this.payment_method_giftcard * -1;
            cloneOrder.payment_method_savedpoint = this.payment_method_savedpoint * -1;
            cloneOrder.datetime_payment = this.datetime_payment;
            cloneOrder.description = this.description;
            cloneOrder.discount_amount = this.discount_amount * -1;
            cloneOrder.coupon_code = this.coupon_code;
            cloneOrder.commission_rate_service = this.commission_rate_service;
            cloneOrder.commission_amount_service = this.commission_amount_service * -1;
            cloneOrder.commission_rate_product = this.commission_rate_product;
            cloneOrder.commission_amount_product = this.commission_amount_product * -1;
            cloneOrder.tax_rate_service = this.tax_rate_service;
            cloneOrder.tax_rate_product = this.tax_rate_product;
            // The zeropay amounts are set through their properties and negated like the other
            // money fields.
            cloneOrder.Order_zeropay = this.Order_zeropay * -1;
            cloneOrder.Order_zeropayCashDC = this.Order_zeropayCashDC * -1;

            // Card data are copied unchanged, so a saved copy carries the same auth code and
            // troutd as the source order. A lookup by either key can then match both rows, and
            // getOneOrder keeps the values of whichever row it reads last.
            cloneOrder.card_type = this.card_type;
            cloneOrder.card_last_code = this.card_last_code;
            cloneOrder.card_holder = this.card_holder;
            cloneOrder.card_auth_code = this.card_auth_code;
            cloneOrder.card_troutd = this.card_troutd;
            cloneOrder.card_sequence = this.card_sequence;
            cloneOrder.card_status = this.card_status;
            cloneOrder.card_exp_date = this.card_exp_date;
            cloneOrder.ref_id = this.ref_id;
            cloneOrder.control_employee_id = this.control_employee_id;
            cloneOrder.control_employee_name = this.control_employee_name;
            
            cloneOrder.Employee_name = this.Employee_name;
            cloneOrder.Customer_name = this.Customer_name;

            cloneOrder.current_saved_point = this.current_saved_point;
            cloneOrder.paid_giftcard_before = this.paid_giftcard_before;
            cloneOrder.paid_giftcard_after = this.paid_giftcard_after;
            cloneOrder.paid_giftcard_id = this.paid_giftcard_id;
            cloneOrder.saving_point = this.saving_point;

            // Detail lines go through OrderDetail.CloneAndCancel rather than Clone, so the lines
            // of the copy are produced by the detail class's own cancel logic.
            foreach (OrderDetail o in this.orderDetail)
            {
                OrderDetail cloneOrderDetail = new OrderDetail();
                cloneOrderDetail = (OrderDetail) o.CloneAndCancel();
                cloneOrder.orderDetail.Add(cloneOrderDetail);
            }

            return cloneOrder;
        }

        /// <summary>
        /// Resets each field the readers fill from a nullable column, using 0, String.Empty or
        /// DateTime.MinValue, so a reader loop that reuses this instance does not carry a value
        /// from one row into the next. It does not touch the detail collection, the payment list or
        /// the zeropay properties; the readers assign the zeropay properties for every row, so
        /// those need no reset.
        /// </summary>
        private void orderValue_Clear()
        {
            this.order_id = 0;
            this.employee_id = 0;
            this.customer_id = 0;
            this.order_service_qty = 0;
            this.order_service_subtotal = 0;
            this.order_product_qty = 0;
            this.order_product_subtotal = 0;
            this.order_giftcard_qty = 0;
            this.order_giftcard_subtotal = 0;

            this.order_subtotal = 0;
            this.order_tax = 0;
            this.order_total = 0;
            this.payment_method_id = 0;
            this.tendered = 0;
            this.payment_total_amount = 0;
            this.change = 0;
            this.order_tip = 0;
            this.payment_method_cash = 0;
            this.payment_method_creditcard = 0;
            this.payment_method_giftcard = 0;
            this.payment_method_savedpoint = 0;
            // Convert.ToDateTime given null returns DateTime.MinValue, the same value a new Order
            // holds.
            this.datetime_payment = Convert.ToDateTime(null);
            // Strings go back to String.Empty rather than null, and the writers skip only null
            // strings, so a cleared order that is saved writes empty strings into these columns
            // instead of leaving them out.
            this.description = String.Empty;
            this.discount_amount = 0;
            this.coupon_code = String.Empty;
            this.commission_rate_service = 0;
            this.commission_amount_service = 0;
            this.commission_rate_product = 0;
            this.commission_amount_product = 0;
            this.tax_rate_service = 0;
            this.tax_rate_product = 0;

            this.card_type = String.Empty;
            this.card_last_code = String.Empty;
            this.card_holder = String.Empty;
            this.card_auth_code = String.Empty;
            this.card_troutd = String.Empty;
            this.card_sequence = String.Empty;
            this.card_status = String.Empty;
            this.card_exp_date = String.Empty;
            this.ref_id = 0;
            this.control_employee_id = 0;
            this.control_employee_name = String.Empty;

            this.Employee_name = String.Empty;
            this.Customer_name = String.Empty;

            this.current_saved_point = 0;
            this.paid_giftcard_before = 0;
            this.paid_giftcard_after = 0;
            this.paid_giftcard_id = String.Empty;
            this.saving_point = 0;
        }

        /// <summary>
        /// Fills orderList with one new Order for each orders row the query returns, each with its
        /// detail lines fetched by order id; the optional bounds restrict the rows by
        /// datetime_payment. It returns true only when the reader was read to the end, and false
        /// when DbConnect returns false or an exception is shown. This instance serves as the
        /// per-row scratch buffer and keeps the last row's values afterwards.
        /// </summary>
        public bool GetOrderInfo(List<Order> orderList, DateTime? startDate = null, DateTime? endDate = null)
        {
            Boolean resultValue = false;
            String queryString = "";
            SqlDataReader dataReader;
            // Cleared before connecting, so a failed connection returns false with an empty list,
            // and an error part way through leaves only the orders read before it.
            orderList.Clear();
            DB myDB = new DB();

            try
            {
                if (myDB.DbConnect())
                {
                    myDB.DbOpen();

                    // The WHERE clause is built only from the bounds that are given. With both it
                    // reads "WHERE orders.datetime_payment > @startDate  AND
                    // orders.datetime_payment < @endDate", with only endDate it reads "WHERE
                    // orders.datetime_payment < @endDate", and with neither bound the whole table
                    // is read.
                    queryString = "SELECT * FROM orders ";
                    if ((startDate != null) || (endDate != null))
                    {
                        queryString += "WHERE ";
                    }
                    // The comparison is strict, so an order stamped exactly at startDate is not
                    // returned; a caller wanting it must pass a slightly earlier bound.
                    if (startDate != null)
                    {
                        queryString += "orders.datetime_payment > @startDate ";
                    }
                    if ((startDate != null) && (endDate != null))
                    {
                        queryString += " AND ";
                    }
                    // Also strict: to cover one whole day a caller can pass that day's midnight
                    // minus a tick as startDate and the next day's midnight as endDate, which
                    // keeps each time on that day and leaves out the next midnight.
                    if (endDate != null)
                    {
                        queryString += "orders.datetime_payment < @endDate ";
                    }
                    
                    // The bounds travel as typed parameters rather than as text in the SQL, so the
                    // date format of this machine plays no part in the comparison.
                    SqlCommand sqlCommand = new SqlCommand(queryString, myDB.conn);
                    if (startDate != null)
                    {
                        sqlCommand.Parameters.AddWithValue("@startDate", startDate.Value);
                    }
                    if (endDate != null)
                    {
                        sqlCommand.Parameters.AddWithValue("@endDate", endDate.Value);
                    }
                    dataReader = sqlCommand.ExecuteReader();

                    // Each row is first read into this instance's fields and then copied into a
                    // fresh Order, so list entries share no mutable state with each other or with
                    // this object.
                    while (dataReader.Read())
                    {
                        // Needed because a NULL column leaves its field untouched; without the
                        // reset a row whose customer_name is NULL would show the previous row's
                        // customer name.
                        this.orderValue_Clear();
                        // Each column is copied only when it is not DBNull, since Convert.ToInt64
                        // and the other Convert calls throw an InvalidCastException when given
                        // DBNull.Value.
                        if (dataReader["order_id"] != System.DBNull.Value)
                        {
                            this.order_id = Convert.ToInt64(dataReader["order_id"]);
                        }
                        if (dataReader["employee_id"] != System.DBNull.Value)
                        {
                            this.employee_id = Convert.ToInt32(dataReader["employee_id"]);
                        }
                        if (dataReader["employee_name"] != System.DBNull.Value)
                        {
                            // Employee and customer names are read from the orders row itself
                            // rather than looked up elsewhere, so they show what was saved with
                            // the order.
                            this.employee_name = dataReader["employee_name"].ToString();
                        }
                        if (dataReader["customer_id"] != System.DBNull.Value)
                        {
                            this.customer_id = Convert.ToInt32(dataReader["customer_id"]);
                        }
                        if (dataReader["customer_name"] != System.DBNull.Value)
                        {
                            this.customer_name = dataReader["customer_name"].ToString();
                        }
                        if (dataReader["order_service_qty"] != System.DBNull.Value)
                        {
                            this.order_service_qty = Convert.ToInt32(dataReader["order_service_qty"]);
                        }
                        if (dataReader["order_service_subtotal"] != System.DBNull.Value)
                        {
                            this.order_service_subtotal = Convert.ToDouble(dataReader["order_service_subtotal"]);
                        }
                        if (dataReader["order_product_qty"] != System.DBNull.Value)
                        {
                            this.order_product_qty = Convert.ToInt32(dataReader["order_product_qty"]);
                        }
                        if (dataReader["order_product_subtotal"] != System.DBNull.Value)
                        {
                            this.order_product_subtotal = Convert.ToDouble(dataReader["order_product_subtotal"]);
                        }
                        if (dataReader["order_giftcard_qty"] != System.DBNull.Value)
                        {
                            this.order_giftcard_qty = Convert.ToInt32(dataReader["order_giftcard_qty"]);
                        }
                        if (dataReader["order_giftcard_subtotal"] != System.DBNull.Value)
                        {
                            this.order_giftcard_subtotal = Convert.ToDouble(dataReader["order_giftcard_subtotal"]);
                        }
                        if (dataReader["order_subtotal"] != System.DBNull.Value)
                        {
                            this.order_subtotal = Convert.ToDouble(dataReader["order_subtotal"]);
                        }
                        if (dataReader["order_tax"] != System.DBNull.Value)
                        {
                            this.order_tax = Convert.ToDouble(dataReader["order_tax"]);
                        }
                        if (dataReader["order_total"] != System.DBNull.Value)
                        {
                            this.order_total = Convert.ToDouble(dataReader["order_total"]);
                        }
                        if (dataReader["tendered"] != System.DBNull.Value)
                        {
                            this.tendered = Convert.ToDouble(dataReader["tendered"]);
                        }
                        if (dataReader["payment_total_amount"] != System.DBNull.Value)
                        {
                            this.payment_total_amount = Convert.ToDouble(dataReader["payment_total_amount"]);
                        }
                        if (dataReader["change"] != System.DBNull.Value)
                        {
                            this.change = Convert.ToDouble(dataReader["change"]);
                        }
                        if (dataReader["order_tip"] != System.DBNull.Value)
                        {
                            this.order_tip = Convert.ToDouble(dataReader["order_tip"]);
                        }
                        if (dataReader["datetime_payment"] != System.DBNull.Value)
                        {
                            this.datetime_payment = Convert.ToDateTime(dataReader["datetime_payment"]);
                        }
                        if (dataReader["description"] != System.DBNull.Value)
                        {
                            this.description = dataReader["description"].ToString();
                        }
                        if (dataReader["coupon_code"] != System.DBNull.Value)
                        {
                            this.coupon_code = dataReader["coupon_code"].ToString();
                        }
                        if (dataReader["discount_amount"] != System.DBNull.Value)
                        {
                            this.discount_amount = Convert.ToDouble(dataReader["discount_amount"]);
                        }
                        if (dataReader["commission_rate_service"] != System.DBNull.Value)
                        {
                            this.commission_rate_service = Convert.ToDouble(dataReader["commission_rate_service"]);
                        }
                        if (dataReader["commission_amount_service"] != System.DBNull.Value)
                        {
                            this.commission_amount_service = Convert.ToDouble(dataReader["commission_amount_service"]);
                        }
                        if (dataReader["commission_rate_product"] != System.DBNull.Value)
                        {
                            this.commission_rate_product = Convert.ToDouble(dataReader["commission_rate_product"]);
                        }
                        if (dataReader["commission_amount_product"] != System.DBNull.Value)
                        {
                            this.commission_amount_product = Convert.ToDouble(dataReader["commission_amount_product"]);
                        }
                        if (dataReader["payment_method_cash"] != System.DBNull.Value)
                        {
                            this.payment_method_cash = Convert.ToDouble(dataReader["payment_method_cash"]);
                        }
                        if (dataReader["payment_method_creditcard"] != System.DBNull.Value)
                        {
                            this.payment_method_creditcard = Convert.ToDouble(dataReader["payment_method_creditcard"]);
                        }
                        if (dataReader["payment_method_giftcard"] != System.DBNull.Value)
                        {
                            this.payment_method_giftcard = Convert.ToDouble(dataReader["payment_method_giftcard"]);
                        }
                        if (dataReader["payment_method_savedpoint"] != System.DBNull.Value)
                        {
                            this.payment_method_savedpoint = Convert.ToDouble(dataReader["payment_method_savedpoint"]);
                        }
                        if (dataReader["tax_rate_service"] != System.DBNull.Value)
                        {
                            this.tax_rate_service = Convert.ToDouble(dataReader["tax_rate_service"]);
                        }
                        if (dataReader["tax_rate_product"] != System.DBNull.Value)
                        {
                            this.tax_rate_product = Convert.ToDouble(dataReader["tax_rate_product"]);
                        }
                        // The zeropay values are assigned for every row, falling back to 0 when
                        // the column is NULL, because orderValue_Clear does not reset these two
                        // properties.
                        this.Order_zeropay = dataReader["order_zeropay"] != System.DBNull.Value ? Convert.ToDouble(dataReader["order_zeropay"]) : 0;
                        // Order_zeropayCashDC is stored in the column order_cashdiscount; the
                        // readers, the INSERT and CreateTable must keep using that column name for
                        // this property.
                        this.Order_zeropayCashDC = dataReader["order_cashdiscount"] != System.DBNull.Value ? Convert.ToDouble(dataReader["order_cashdiscount"]) : 0;
                        if (dataReader["card_type"] != System.DBNull.Value)
                        {
                            this.card_type = dataReader["card_type"].ToString();
                        }
                        if (dataReader["card_last_code"] != System.DBNull.Value)
                        {
                            this.card_last_code = dataReader["card_last_code"].ToString();
                        }
                        if (dataReader["card_auth_code"] != System.DBNull.Value)
                        {
                            this.card_auth_code = dataReader["card_auth_code"].ToString();
                        }
                        if (dataReader["card_troutd"] != System.DBNull.Value)
                        {
                            this.card_troutd = dataReader["card_troutd"].ToString();
                        }
                        if (dataReader["card_sequence"] != System.DBNull.Value)
                        {
                            this.card_sequence = dataReader["card_sequence"].ToString();
                        }
                        if (dataReader["card_status"] != System.DBNull.Value)
                        {
                            this.card_status = dataReader["card_status"].ToString();
                        }
                        if (dataReader["card_exp_date"] != System.DBNull.Value)
                        {
                            this.card_exp_date = dataReader["card_exp_date"].ToString();
                        }
                        if (dataReader["ref_id"] != System.DBNull.Value)
                        {
                            this.ref_id = Convert.ToInt64(dataReader["ref_id"]);
                        }
                        if (dataReader["card_holder"] != System.DBNull.Value)
                        {
                            this.card_holder = dataReader["card_holder"].ToString();
                        }
                        if (dataReader["control_employee_id"] != System.DBNull.Value)
                        {
                            this.control_employee_id = Convert.ToInt32(dataReader["control_employee_id"]);
                        }
                        if (dataReader["control_employee_name"] != System.DBNull.Value)
                        {
                            this.control_employee_name = dataReader["control_employee_name"].ToString();
                        }
                        if (dataReader["current_saved_point"] != System.DBNull.Value)
                        {
                            this.current_saved_point = Convert.ToDouble(dataReader["current_saved_point"]);
                        }
                        if (dataReader["paid_giftcard_before"] != System.DBNull.Value)
                        {
                            this.paid_giftcard_before = Convert.ToDouble(dataReader["paid_giftcard_before"]);
                        }
                        if (dataReader["paid_giftcard_after"] != System.DBNull.Value)
                        {
                            this.paid_giftcard_after = Convert.ToDouble(dataReader["paid_giftcard_after"]);
                        }
            
                        if (dataReader["paid_giftcard_id"] != System.DBNull.Value)
                        {
                            this.paid_giftcard_id = dataReader["paid_giftcard_id"].ToString();
                        }
                        if (dataReader["saving_point"] != System.DBNull.Value)
                        {
                            this.saving_point = Convert.ToDouble(dataReader["saving_point"]);
                        }
                        
                        // A new collection per row, so each returned Order owns its own detail
                        // list; loading into this.orderDetail instead would give every entry the
                        // same collection.
                        ObservableCollection<OrderDetail> newOrderDetail = new ObservableCollection<OrderDetail>();
                        OrderDetail cOrderDetail = new OrderDetail();

                        // One detail query runs for each order row, so listing N orders issues N
                        // detail queries on top of the orders query.
                        cOrderDetail.GetOrderDetailInfo(newOrderDetail, this.order_id);

                        // The object initializer sets the private fields of the new Order
                        // directly, which is allowed inside the class. A field added to Order has
                        // to be added here, in the matching initializer of QueryGetOrderInfo, in
                        // getOneOrder, GetLastOrderInfo, orderValue_Clear, both clone methods and
                        // the writers, or it is lost on that path.
                        Order newOrder = new Order()
                        { 
                            order_id = this.order_id,
                            employee_id = this.employee_id,
                            customer_id = this.customer_id,
                            order_service_qty = this.order_service_qty,
                            order_service_subtotal = this.order_service_subtotal,
                            order_product_qty = this.order_product_qty,
                            order_product_subtotal = this.order_product_subtotal,
                            order_giftcard_qty = this.order_giftcard_qty,
                            order_giftcard_subtotal = this.order_giftcard_subtotal,

                            order_subtotal = this.order_subtotal,
                            order_tax = this.order_tax,
                            order_total = this.order_total,
                            tendered = this.tendered,
                            payment_total_amount = this.payment_total_amount,
                            change = this.change,
                            order_tip = this.order_tip,
                            datetime_payment = this.datetime_payment,
                            description = this.description,
    
                            coupon_code = this.coupon_code,                         
                            discount_amount = this.discount_amount,
                            commission_rate_service = this.commission_rate_service,
                            commission_amount_service = this.commission_amount_service,
                            commission_rate_product = this.commission_rate_product,
                            commission_amount_product = this.commission_amount_product,
                            payment_method_cash = this.payment_method_cash,
                            payment_method_creditcard = this.payment_method_creditcard,
                            payment_method_giftcard = this.payment_method_giftcard,
                            payment_method_savedpoint = this.payment_method_savedpoint,
                            tax_rate_service = this.tax_rate_service,
                            tax_rate_product = this.tax_rate_product,
                            Order_zeropay = this.Order_zeropay,
                            Order_zeropayCashDC = this.Order_zeropayCashDC,
                            
                            card_type = this.card_type,
                            card_last_code = this.card_last_code,
                            card_auth_code = this.card_auth_code,
                            card_troutd = this.card_troutd,
                            card_sequence = this.card_sequence,
                            card_status = this.card_status,
                            card_exp_date = this.card_exp_date,
                            ref_id = this.ref_id,
                            card_holder = this.card_holder,
                            control_employee_id = this.control_employee_id,
                            control_employee_name = this.control_employee_name,
                            orderDetail = newOrderDetail,
                            employee_name = this.employee_name,
                            customer_name = this.customer_name,
                            current_saved_point = this.current_saved_point,
                            paid_giftcard_before = this.paid_giftcard_before,
                            paid_giftcard_after = this.paid_giftcard_after,
                            paid_giftcard_id = this.paid_giftcard_id,
                            saving_point = this.saving_point
                        };
                        
                        orderList.Add(newOrder);
                    }
                    // Reaching this point means each row was read without an exception, which is
                    // what the true result reports; a query that matches no rows also ends here
                    // and returns true with an empty list.
                    dataReader.Close();
                    resultValue = true;
                }
            }
            catch (Exception ex)
            {
                // The dialog shows the exception text followed by the query, with placeholders
                // rather than the bound dates; MessageBox.Show blocks until the user closes it,
                // and only then is false returned.
                MessageBox.Show(ex.Message + "\r\n\r\n" + queryString, "Get Order Information", MessageBoxButton.OK, MessageBoxImage.Error);
                resultValue = false;
            }
            finally
            {
                // Runs on success, on an exception and on the path where DbConnect returns false.
                myDB.DbClose();
            }
            return resultValue;
        }

        /// <summary>
        /// Same per-row reading and copying as GetOrderInfo, but the caller supplies the whole SQL
        /// text. The result must contain each column the loop reads by name, including
        /// order_zeropay and order_cashdiscount; a column not in the result makes the reader's
        /// indexer throw IndexOutOfRangeException, which ends in the error dialog and a false
        /// return. A SELECT * on orders, optionally with a WHERE clause, meets this.
        /// </summary>
        public bool QueryGetOrderInfo(List<Order> orderList, String inQuery)
        {
            Boolean resultValue = false;

            SqlDataReader dataReader;
            orderList.Clear();
            DB myDB = new DB();

            try
            {
                if (myDB.DbConnect())
                {
                    myDB.DbOpen();


                    // inQuery goes to DbCommand with no parameters, so any values the caller
                    // filters on must already be written into the text.
                    myDB.DbCommand(inQuery);
                    dataReader = myDB.DbExecuteReader();

                    while (dataReader.Read())
                    {
                        this.orderValue_Clear();
                        // Columns are looked up by name, so the column order of the caller's query
                        // does not matter, only that each expected name is present.
                        if (dataReader["order_id"] != System.DBNull.Value)
                        {
                            this.order_id = Convert.ToInt64(dataReader["order_id"]);
                        }
                        if (dataReader["employee_id"] != System.DBNull.Value)
                        {
                            this.employee_id = Convert.ToInt32(dataReader["employee_id"]);
                        }
                        if (dataReader["employee_name"] != System.DBNull.Value)
                        {
                            this.employee_name = dataReader["employee_name"].ToString();
                        }
                        if (dataReader["customer_id"] != System.DBNull.Value)
                        {
                            this.customer_id = Convert.ToInt32(dataReader["customer_id"]);
                        }
                        if (dataReader["customer_name"] != System.DBNull.Value)
                        {
                            this.customer_name = dataReader["customer_name"].ToString();
                        }
                        if (dataReader["order_service_qty"] != System.DBNull.Value)
                        {
                            this.order_service_qty = Convert.ToInt32(dataReader["order_service_qty"]);
                        }
                        if (dataReader["order_service_subtotal"] != System.DBNull.Value)
                        {
                            this.order_service_subtotal = Convert.ToDouble(dataReader["order_service_subtotal"]);
                        }
                        if (dataReader["order_product_qty"] != System.DBNull.Value)
                        {
                            this.order_product_qty = Convert.ToInt32(dataReader["order_product_qty"]);
                        }
                        if (dataReader["order_product_subtotal"] != System.DBNull.Value)
                        {
                            this.order_product_subtotal = Convert.ToDouble(dataReader["order_product_subtotal"]);
                        }
                        if (dataReader["order_giftcard_qty"] != System.DBNull.Value)
                        {
                            this.order_giftcard_qty = Convert.ToInt32(dataReader["order_giftcard_qty"]);
                        }
                        if (dataReader["order_giftcard_subtotal"] != System.DBNull.Value)
                        {
                            this.order_giftcard_subtotal = Convert.ToDouble(dataReader["order_giftcard_subtotal"]);
                        }
                        if (dataReader["order_subtotal"] != System.DBNull.Value)
                        {
                            this.order_subtotal = Convert.ToDouble(dataReader["order_subtotal"]);
                        }
                        if (dataReader["order_tax"] != System.DBNull.Value)
                        {
                            this.order_tax = Convert.ToDouble(dataReader["order_tax"]);
                        }
                        if (dataReader["order_total"] != System.DBNull.Value)
                        {
                            this.order_total = Convert.ToDouble(dataReader["order_total"]);
                        }
                        if (dataReader["tendered"] != System.DBNull.Value)
                        {
                            this.tendered = Convert.ToDouble(dataReader["tendered"]);
                        }
                        if (dataReader["payment_total_amount"] != System.DBNull.Value)
                        {
                            this.payment_total_amount = Convert.ToDouble(dataReader["payment_total_amount"]);
                        }
                        if (dataReader["change"] != System.DBNull.Value)
                        {
                            this.change = Convert.ToDouble(dataReader["change"]);
                        }
                        if (dataReader["order_tip"] != System.DBNull.Value)
                        {
                            this.order_tip = Convert.ToDouble(dataReader["order_tip"]);
                        }
                        if (dataReader["datetime_payment"] != System.DBNull.Value)
                        {
                            this.datetime_payment = Convert.ToDateTime(dataReader["datetime_payment"]);
                        }
                        if (dataReader["description"] != System.DBNull.Value)
                        {
                            this.description = dataReader["description"].ToString();
                        }
                        if (dataReader["coupon_code"] != System.DBNull.Value)
                        {
                            this.coupon_code = dataReader["coupon_code"].ToString();
                        }
                        if (dataReader["discount_amount"] != System.DBNull.Value)
                        {
                            this.discount_amount = Convert.ToDouble(dataReader["discount_amount"]);
                        }
                        if (dataReader["commission_rate_service"] != System.DBNull.Value)
                        {
                            this.commission_rate_service = Convert.ToDouble(dataReader["commission_rate_service"]);
                        }
                        if (dataReader["commission_amount_service"] != System.DBNull.Value)
                        {
                            this.commission_amount_service = Convert.ToDouble(dataReader["commission_amount_service"]);
                        }
                        if (dataReader["commission_rate_product"] != System.DBNull.Value)
                        {
                            this.commission_rate_product = Convert.ToDouble(dataReader["commission_rate_product"]);
                        }
                        if (dataReader["commission_amount_product"] != System.DBNull.Value)
                        {
                            this.commission_amount_product = Convert.ToDouble(dataReader["commission_amount_product"]);
                        }
                        if (dataReader["payment_method_cash"] != System.DBNull.Value)
                        {
                            this.payment_method_cash = Convert.ToDouble(dataReader["payment_method_cash"]);
                        }
                        if (dataReader["payment_method_creditcard"] != System.DBNull.Value)
                        {
                            this.payment_method_creditcard = Convert.ToDouble(dataReader["payment_method_creditcard"]);
                        }
                        if (dataReader["payment_method_giftcard"] != System.DBNull.Value)
                        {
                            this.payment_method_giftcard = Convert.ToDouble(dataReader["payment_method_giftcard"]);
                        }
                        if (dataReader["payment_method_savedpoint"] != System.DBNull.Value)
                        {
                            this.payment_method_savedpoint = Convert.ToDouble(dataReader["payment_method_savedpoint"]);
                        }
                        if (dataReader["tax_rate_service"] != System.DBNull.Value)
                        {
                            this.tax_rate_service = Convert.ToDouble(dataReader["tax_rate_service"]);
                        }
                        if (dataReader["tax_rate_product"] != System.DBNull.Value)
                        {
                            this.tax_rate_product = Convert.ToDouble(dataReader["tax_rate_product"]);
                        }
                        this.Order_zeropay = dataReader["order_zeropay"] != System.DBNull.Value ? Convert.ToDouble(dataReader["order_zeropay"]) : 0;
                        this.Order_zeropayCashDC = dataReader["order_cashdiscount"] != System.DBNull.Value ? Convert.ToDouble(dataReader["order_cashdiscount"]) : 0;
                        if (dataReader["card_type"] != System.DBNull.Value)
                        {
                            this.card_type = dataReader["card_type"].ToString();
                        }
                        if (dataReader["card_last_code"] != System.DBNull.Value)
                        {
                            this.card_last_code = dataReader["card_last_code"].ToString();
                        }
                        if (dataReader["card_auth_code"] != System.DBNull.Value)
                        {
                            this.card_auth_code = dataReader["card_auth_code"].ToString();
                        }
                        if (dataReader["card_troutd"] != System.DBNull.Value)
                        {
                            this.card_troutd = dataReader["card_troutd"].ToString();
                        }
                        if (dataReader["card_sequence"] != System.DBNull.Value)
                        {
                            this.card_sequence = dataReader["card_sequence"].ToString();
                        }
                        if (dataReader["card_status"] != System.DBNull.Value)
                        {
                            this.card_status = dataReader["card_status"].ToString();
                        }
                        if (dataReader["card_exp_date"] != System.DBNull.Value)
                        {
                            this.card_exp_date = dataReader["card_exp_date"].ToString();
                        }
                        if (dataReader["ref_id"] != System.DBNull.Value)
                        {
                            this.ref_id = Convert.ToInt64(dataReader["ref_id"]);
                        }
                        if (dataReader["card_holder"] != System.DBNull.Value)
                        {
                            this.card_holder = dataReader["card_holder"].ToString();
                        }
                        if (dataReader["control_employee_id"] != System.DBNull.Value)
                        {
                            this.control_employee_id = Convert.ToInt32(dataReader["control_employee_id"]);
                        }
                        if (dataReader["control_employee_name"] != System.DBNull.Value)
                        {
                            this.control_employee_name = dataReader["control_employee_name"].ToString();
                        }
                        if (dataReader["current_saved_point"] != System.DBNull.Value)
                        {
                            this.current_saved_point = Convert.ToDouble(dataReader["current_saved_point"]);
                        }
                        if (dataReader["paid_giftcard_before"] != System.DBNull.Value)
                        {
                            this.paid_giftcard_before = Convert.ToDouble(dataReader["paid_giftcard_before"]);
                        }
                        if (dataReader["paid_giftcard_after"] != System.DBNull.Value)
                        {
                            this.paid_giftcard_after = Convert.ToDouble(dataReader["paid_giftcard_after"]);
                        }
            
                        if (dataReader["paid_giftcard_id"] != System.DBNull.Value)
                        {
                            this.paid_giftcard_id = dataReader["paid_giftcard_id"].ToString();
                        }
                        if (dataReader["saving_point"] != System.DBNull.Value)
                        {
                            this.saving_point = Convert.ToDouble(dataReader["saving_point"]);
                        }

                        // If the caller's query returns the same order twice, each entry gets its
                        // own collection and its own detail fetch.
                        ObservableCollection<OrderDetail> newOrderDetail = new ObservableCollection<OrderDetail>();
                        OrderDetail cOrderDetail = new OrderDetail();

                        // The detail fetch uses the order_id of the current row, so a query whose
                        // order_id is NULL passes 0 here, the value orderValue_Clear left.
                        cOrderDetail.GetOrderDetailInfo(newOrderDetail, this.order_id);

                        Order newOrder = new Order()
                        {
                            order_id = this.order_id,
                            employee_id = this.employee_id,
                            customer_id = this.customer_id,
                            order_service_qty = this.order_service_qty,
                            order_service_subtotal = this.order_service_subtotal,
                            order_product_qty = this.order_product_qty,
                            order_product_subtotal = this.order_product_subtotal,
                            order_giftcard_qty = this.order_giftcard_qty,
                            order_giftcard_subtotal = this.order_giftcard_subtotal,

                            order_subtotal = this.order_subtotal,
                            order_tax = this.order_tax,
                            order_total = this.order_total,
                            tendered = this.tendered,
                            payment_total_amount = this.payment_total_amount,
                            change = this.change,
                            order_tip = this.order_tip,
                            datetime_payment = this.datetime_payment,
                            description = this.description,
    
                            coupon_code = this.coupon_code,                         
                            discount_amount = this.discount_amount,
                            commission_rate_service = this.commission_rate_service,
                            commission_amount_service = this.commission_amount_service,
                            commission_rate_product = this.commission_rate_product,
                            commission_amount_product = this.commission_amount_product,
                            payment_method_cash = this.payment_method_cash,
                            payment_method_creditcard = this.payment_method_creditcard,
                            payment_method_giftcard = this.payment_method_giftcard,
                            payment_method_savedpoint = this.payment_method_savedpoint,
                            tax_rate_service = this.tax_rate_service,
                            tax_rate_product = this.tax_rate_product,
                            Order_zeropay = this.Order_zeropay,
                            Order_zeropayCashDC = this.Order_zeropayCashDC,
                            
                            card_type = this.card_type,
                            card_last_code = this.card_last_code,
                            card_auth_code = this.card_auth_code,
                            card_troutd = this.card_troutd,
                            card_sequence = this.card_sequence,
                            card_status = this.card_status,
                            card_exp_date = this.card_exp_date,
                            ref_id = this.ref_id,
                            card_holder = this.card_holder,
                            control_employee_id = this.control_employee_id,
                            control_employee_name = this.control_employee_name,
                            orderDetail = newOrderDetail,
                            employee_name = this.employee_name,
                            customer_name = this.customer_name,
                            current_saved_point = this.current_saved_point,
                            paid_giftcard_before = this.paid_giftcard_before,
                            paid_giftcard_after = this.paid_giftcard_after,
                            paid_giftcard_id = this.paid_giftcard_id,
                            saving_point = this.saving_point
                        };
                        
                        // Entries are added in the order the caller's query returns rows, so an
                        // ORDER BY in inQuery sets the list order.
                        orderList.Add(newOrder);
                    }
                    // The reader is closed before the flag is set, so a true result also means the
                    // whole result set was consumed.
                    dataReader.Close();
                    resultValue = true;
                }
            }
            catch (Exception ex)
            {
                // The caller's SQL text appears in the dialog, so the failing query can be read
                // from the error message.
                MessageBox.Show(ex.Message + "\r\n\r\n" + inQuery, "QueryGetOrderInfo", MessageBoxButton.OK, MessageBoxImage.Error);
                resultValue = false;
            }
            finally
            {
                myDB.DbClose();
            }
            return resultValue;
        }

        /// <summary>
        /// Loads into this instance the order with the highest order_id whose card_status is
        /// exactly SALE or ACTIVE, and loads its detail lines into this.orderDetail. It does not
        /// call orderValue_Clear, so a NULL column keeps whatever this object held before; calling
        /// it on a new Order gives a clean result. When no order has either status, the subquery
        /// yields NULL, no row matches and the method returns true with this object unchanged.
        /// </summary>
        public bool GetLastOrderInfo()
        {
            Boolean resultValue = false;
            String queryString = "";
            SqlDataReader dataReader;
            DB myDB = new DB();

            try
            {
                if (myDB.DbConnect())
                {
                    myDB.DbOpen();

                    queryString = "SELECT * FROM orders ";
                    // TOP 1 with ORDER BY order_id DESC picks the newest id among matching rows,
                    // and the outer query then reads that one row in full.
                    queryString += " WHERE order_id = ( SELECT TOP 1 order_id FROM orders WHERE card_status = 'SALE' OR card_status = 'ACTIVE'     ORDER By order_id DESC) ";

                    myDB.DbCommand(queryString);
                    dataReader = myDB.DbExecuteReader();

                    // The loop body runs once for each row with that id; with one row per order id
                    // it runs once or not at all.
                    while (dataReader.Read())
                    {
                        // Without a reset, stale values can stay: if this object held a
                        // customer_name and the newest sale row has NULL there, the old name is
                        // still present after the call.
                        if (dataReader["order_id"] != System.DBNull.Value)
                        {
                            this.order_id = Convert.ToInt64(dataReader["order_id"]);
                        }
                        if (dataReader["employee_id"] != System.DBNull.Value)
                        {
                            this.employee_id = Convert.ToInt32(dataReader["employee_id"]);
                        }
                        if (dataReader["employee_name"] != System.DBNull.Value)
                        {
                            this.employee_name = dataReader["employee_name"].ToString();
                        }
                        if (dataReader["customer_id"] != System.DBNull.Value)
                        {
                            this.customer_id = Convert.ToInt32(dataReader["customer_id"]);
                        }
                        if (dataReader["customer_name"] != System.DBNull.Value)
                        {
                            this.customer_name = dataReader["customer_name"].ToString();
                        }
                        if (dataReader["order_service_qty"] != System.DBNull.Value)
                        {
                            this.order_service_qty = Convert.ToInt32(dataReader["order_service_qty"]);
                        }
                        if (dataReader["order_service_subtotal"] != System.DBNull.Value)
                        {
                            this.order_service_subtotal = Convert.ToDouble(dataReader["order_service_subtotal"]);
                        }
                        if (dataReader["order_product_qty"] != System.DBNull.Value)
                        {
                            this.order_product_qty = Convert.ToInt32(dataReader["order_product_qty"]);
                        }
                        if (dataReader["order_product_subtotal"] != System.DBNull.Value)
                        {
                            this.order_product_subtotal = Convert.ToDouble(dataReader["order_product_subtotal"]);
                        }
                        if (dataReader["order_giftcard_qty"] != System.DBNull.Value)
                        {
                            this.order_giftcard_qty = Convert.ToInt32(dataReader["order_giftcard_qty"]);
                        }
                        if (dataReader["order_giftcard_subtotal"] != System.DBNull.Value)
                        {
                            this.order_giftcard_subtotal = Convert.ToDouble(dataReader["order_giftcard_subtotal"]);
                        }
                        if (dataReader["order_subtotal"] != System.DBNull.Value)
                        {
                            this.order_subtotal = Convert.ToDouble(dataReader["order_subtotal"]);
                        }
                        if (dataReader["order_tax"] != System.DBNull.Value)
                        {
                            this.order_tax = Convert.ToDouble(dataReader["order_tax"]);
                        }
                        if (dataReader["order_total"] != System.DBNull.Value)
                        {
                            this.order_total = Convert.ToDouble(dataReader["order_total"]);
                        }
                        if (dataReader["tendered"] != System.DBNull.Value)
                        {
                            this.tendered = Convert.ToDouble(dataReader["tendered"]);
                        }
                        if (dataReader["payment_total_amount"] != System.DBNull.Value)
                        {
                            this.payment_total_amount = Convert.ToDouble(dataReader["payment_total_amount"]);
                        }
                        if (dataReader["change"] != System.DBNull.Value)
                        {
                            this.change = Convert.ToDouble(dataReader["change"]);
                        }
                        if (dataReader["order_tip"] != System.DBNull.Value)
                        {
                            this.order_tip = Convert.ToDouble(dataReader["order_tip"]);
                        }
                        if (dataReader["datetime_payment"] != System.DBNull.Value)
                        {
                            this.datetime_payment = Convert.ToDateTime(dataReader["datetime_payment"]);
                        }
                        if (dataReader["description"] != System.DBNull.Value)
                        {
                            this.description = dataReader["description"].ToString();
                        }
                        if (dataReader["coupon_code"] != System.DBNull.Value)
                        {
                            this.coupon_code = dataReader["coupon_code"].ToString();
                        }
                        if (dataReader["discount_amount"] != System.DBNull.Value)
                        {
                            this.discount_amount = Convert.ToDouble(dataReader["discount_amount"]);
                        }
                        if (dataReader["commission_rate_service"] != System.DBNull.Value)
                        {
                            this.commission_rate_service = Convert.ToDouble(dataReader["commission_rate_service"]);
                        }
                        if (dataReader["commission_amount_service"] != System.DBNull.Value)
                        {
                            this.commission_amount_service = Convert.ToDouble(dataReader["commission_amount_service"]);
                        }
                        if (dataReader["commission_rate_product"] != System.DBNull.Value)
                        {
                            this.commission_rate_product = Convert.ToDouble(dataReader["commission_rate_product"]);
                        }
                        if (dataReader["commission_amount_product"] != System.DBNull.Value)
                        {
                            this.commission_amount_product = Convert.ToDouble(dataReader["commission_amount_product"]);
                        }
                        if (dataReader["payment_method_cash"] != System.DBNull.Value)
                        {
                            this.payment_method_cash = Convert.ToDouble(dataReader["payment_method_cash"]);
                        }
                        if (dataReader["payment_method_creditcard"] != System.DBNull.Value)
                        {
                            this.payment_method_creditcard = Convert.ToDouble(dataReader["payment_method_creditcard"]);
                        }
                        if (dataReader["payment_method_giftcard"] != System.DBNull.Value)
                        {
                            this.payment_method_giftcard = Convert.ToDouble(dataReader["payment_method_giftcard"]);
                        }
                        if (dataReader["payment_method_savedpoint"] != System.DBNull.Value)
                        {
                            this.payment_method_savedpoint = Convert.ToDouble(dataReader["payment_method_savedpoint"]);
                        }
                        if (dataReader["tax_rate_service"] != System.DBNull.Value)
                        {
                            this.tax_rate_service = Convert.ToDouble(dataReader["tax_rate_service"]);
                        }
                        if (dataReader["tax_rate_product"] != System.DBNull.Value)
                        {
                            this.tax_rate_product = Convert.ToDouble(dataReader["tax_rate_product"]);
                        }
                        // These two are overwritten even here, becoming 0 for NULL, so unlike the
                        // other fields they never keep a value from before the call.
                        this.Order_zeropay = dataReader["order_zeropay"] != System.DBNull.Value ? Convert.ToDouble(dataReader["order_zeropay"]) : 0;
                        this.Order_zeropayCashDC = dataReader["order_cashdiscount"] != System.DBNull.Value ? Convert.ToDouble(dataReader["order_cashdiscount"]) : 0;
                        if (dataReader["card_type"] != System.DBNull.Value)
                        {
                            this.card_type = dataReader["card_type"].ToString();
                        }
                        if (dataReader["card_last_code"] != System.DBNull.Value)
                        {
                            this.card_last_code = dataReader["card_last_code"].ToString();
                        }
                        if (dataReader["card_auth_code"] != System.DBNull.Value)
                        {
                            this.card_auth_code = dataReader["card_auth_code"].ToString();
                        }
                        if (dataReader["card_troutd"] != System.DBNull.Value)
                        {
                            this.card_troutd = dataReader["card_troutd"].ToString();
                        }
                        if (dataReader["card_sequence"] != System.DBNull.Value)
                        {
                            this.card_sequence = dataReader["card_sequence"].ToString();
                        }
                        if (dataReader["card_status"] != System.DBNull.Value)
                        {
                            this.card_status = dataReader["card_status"].ToString();
                        }
                        if (dataReader["card_exp_date"] != System.DBNull.Value)
                        {
                            this.card_exp_date = dataReader["card_exp_date"].ToString();
                        }
                        if (dataReader["ref_id"] != System.DBNull.Value)
                        {
                            this.ref_id = Convert.ToInt64(dataReader["ref_id"]);
                        }
                        if (dataReader["card_holder"] != System.DBNull.Value)
                        {
                            this.card_holder = dataReader["card_holder"].ToString();
                        }
                        if (dataReader["control_employee_id"] != System.DBNull.Value)
                        {
                            this.control_employee_id = Convert.ToInt32(dataReader["control_employee_id"]);
                        }
                        if (dataReader["control_employee_name"] != System.DBNull.Value)
                        {
                            this.control_employee_name = dataReader["control_employee_name"].ToString();
                        }
                        if (dataReader["current_saved_point"] != System.DBNull.Value)
                        {
                            this.current_saved_point = Convert.ToDouble(dataReader["current_saved_point"]);
                        }
                        if (dataReader["paid_giftcard_before"] != System.DBNull.Value)
                        {
                            this.paid_giftcard_before = Convert.ToDouble(dataReader["paid_giftcard_before"]);
                        }
                        if (dataReader["paid_giftcard_after"] != System.DBNull.Value)
                        {
                            this.paid_giftcard_after = Convert.ToDouble(dataReader["paid_giftcard_after"]);
                        }
            
                        if (dataReader["paid_giftcard_id"] != System.DBNull.Value)
                        {
                            this.paid_giftcard_id = dataReader["paid_giftcard_id"].ToString();
                        }
                        if (dataReader["saving_point"] != System.DBNull.Value)
                        {
                            this.saving_point = Convert.ToDouble(dataReader["saving_point"]);
                        }

                        OrderDetail cOrderDetail = new OrderDetail();

                        // The detail lines are loaded into this object's existing collection
                        // rather than a new one, unlike the list readers.
                        cOrderDetail.GetOrderDetailInfo(this.orderDetail, this.order_id);

                    }
                    dataReader.Close();
                    resultValue = true;
                }
            }
            catch (Exception ex)
            {
                // Shares its dialog title with GetOrderInfo and getOneOrder, so the query text in
                // the message is what tells the three apart.
                MessageBox.Show(ex.Message + "\r\n\r\n" + queryString, "Get Order Information", MessageBoxButton.OK, MessageBoxImage.Error);
                resultValue = false;
            }
            finally
            {
                myDB.DbClose();
            }
            return resultValue;
        }

        /// <summary>
        /// Loads the order whose card_troutd equals troutD into this instance through getOneOrder.
        /// A null troutD is sent as an empty string, because a SqlParameter whose Value is null
        /// counts as not supplied and the command would fail; the empty string then matches only
        /// rows whose troutd is empty. True means the query ran, not that an order was found.
        /// </summary>
        public bool GetOneOrderFromTroutD(String troutD)
        {
            String queryString = "SELECT * FROM orders WHERE card_troutd = @card_troutd";

            if (!this.getOneOrder(queryString, new SqlParameter("@card_troutd", troutD ?? String.Empty)))
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// Same pattern as the troutd lookup, on card_auth_code. When several rows share the code,
        /// getOneOrder overwrites this object row by row, so the fields end with the last row read
        /// and a detail fetch runs for each matching row.
        /// </summary>
        public bool GetOneOrderFromAuthCode(String authCode)
        {
            String queryString = "SELECT * FROM orders WHERE card_auth_code = @card_auth_code";

            if (!this.getOneOrder(queryString, new SqlParameter("@card_auth_code", authCode ?? String.Empty)))
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// The id is written into the SQL text rather than passed as a parameter; as a UInt64 it
        /// renders as digits only, so 1042 gives "SELECT * FROM orders WHERE order_id = 1042".
        /// getOneOrder then takes its text-only branch.
        /// </summary>
        public bool GetOneOrderFromOrderID(UInt64 orderID)
        {
            String queryString = "SELECT * FROM orders WHERE order_id = " + orderID;

            if (!this.getOneOrder(queryString))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// As GetTop10Orders, over the last year when parUseOneYear is set and over the last six
        /// months when it is not.
        /// </summary>
        public void GetTop10Orders(Dictionary<int, int> parTop10Customers, bool parUseOneYear, DateTime parFrom, DateTime parTo)
        {
            // Cleared first, so after an error the dictionary holds only the customers read before
            // it.
            parTop10Customers.Clear();
            // The window is counted back from the database server's GETDATE() rather than this
            // machine's clock: one year when parUseOneYear is set, six months otherwise. Only
            // orders paid strictly after that moment count, and the Customer_ID <> 0 test also
            // drops rows whose customer id is NULL. Rows are summed per customer and the ten
            // largest sums are returned, largest first.
            String queryString = " Select Top(10) Customer_ID, Sum(Order_Total) as SalesOrder From Orders " +
                                 "Where  datetime_payment > " + (parUseOneYear ? "DATEADD(year,-1,GETDATE())" : "DATEADD(month,-6,GETDATE())") + " and Customer_ID <> 0 " +
                                 " Group By Customer_ID Order By SalesOrder DESC";

            DB myDB = new DB();
            try
            {
                if (myDB.DbConnect())
                {
                    myDB.DbOpen();

                    myDB.DbCommand(queryString);
                    SqlDataReader dataReader = myDB.DbExecuteReader();

                    while (dataReader.Read())
                    {
                        // Customer_ID is the key and GROUP BY makes it unique, so Add never meets
                        // a duplicate. SalesOrder, a decimal sum, becomes an int through
                        // Convert.ToInt32, which rounds halves to the even neighbour: 1234.50
                        // becomes 1234 and 1235.50 becomes 1236. Rows arrive largest first, but a
                        // Dictionary does not promise to enumerate in insertion order.
                        parTop10Customers.Add(Convert.ToInt32(dataReader["Customer_ID"]), Convert.ToInt32(dataReader["SalesOrder"]));
                    }
                    dataReader.Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n\r\n" + queryString, "GetTop10Orders", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                myDB.DbClose();
            }
        }

        /// <summary>
        /// Fixed one-year form of the overload above; its query text is identical to that
        /// overload's parUseOneYear case, and the same rounding of the sums applies.
        /// </summary>
        public void GetTop10Orders(Dictionary<int, int> parTop10Customers)
        {
            parTop10Customers.Clear();
            SqlDataReader dataReader;
            String queryString = " Select Top(10) Customer_ID, Sum(Order_Total) as SalesOrder From Orders " +
                                 "Where  datetime_payment > DATEADD(year,-1,GETDATE()) and Customer_ID <> 0 " +
                                 " Group By Customer_ID Order By SalesOrder DESC";

            DB myDB = new DB();
            try
            {
                if (myDB.DbConnect())
                {
                    myDB.DbOpen();

                    myDB.DbCommand(queryString);
                    dataReader = myDB.DbExecuteReader();

                    while (dataReader.Read())
                    {
                        parTop10Customers.Add(Convert.ToInt32(dataReader["Customer_ID"]), Convert.ToInt32(dataReader["SalesOrder"]));
                    }
                    dataReader.Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n\r\n" + queryString, "GetTop10Orders", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                myDB.DbClose();
            }
        }

        /// <summary>
        /// Runs query and copies each returned row into this instance's fields, then loads that
        /// row's detail lines into this.orderDetail. With parameters the SqlCommand is built here
        /// on myDB.conn; without them the text goes through DbCommand and DbExecuteReader as given.
        /// Fields are not reset first, so NULL columns keep the previous values, and a query with
        /// no rows leaves this object as it was while still returning true.
        /// </summary>
        public bool getOneOrder(String query, params SqlParameter[] parameters)
        {
            bool resultValue = false;
            SqlDataReader dataReader;
            DB myDB = new DB();
            
            try
            {
                if (myDB.DbConnect())
                {
                    myDB.DbOpen();
                    
                    // params supplies an empty array when no parameters are passed and null only
                    // when a caller passes null explicitly; both cases take the text-only branch.
                    if (parameters != null && parameters.Length > 0)
                    {
                        SqlCommand sqlCommand = new SqlCommand(query, myDB.conn);
                        // A SqlParameter can belong to only one command, so an array passed in
                        // here cannot be attached to a second command afterwards.
                        sqlCommand.Parameters.AddRange(parameters);
                        dataReader = sqlCommand.ExecuteReader();
                    }
                    else
                    {
                        myDB.DbCommand(query);
                        dataReader = myDB.DbExecuteReader();
                    }

                    // Each row overwrites the fields, so with several matches the scalar fields
                    // end with the last row's values while the detail fetch below runs once per
                    // row.
                    while (dataReader.Read())
                    {
                        if (dataReader["order_id"] != System.DBNull.Value)
                        {
                            this.order_id = Convert.ToInt64(dataReader["order_id"]);
                        }
                        if (dataReader["employee_id"] != System.DBNull.Value)
                        {
                            this.employee_id = Convert.ToInt32(dataReader["employee_id"]);
                        }
                        if (dataReader["employee_name"] != System.DBNull.Value)
                        {
                            this.employee_name = dataReader["employee_name"].ToString();
                        }
                        if (dataReader["customer_id"] != System.DBNull.Value)
                        {
                            this.customer_id = Convert.ToInt32(dataReader["customer_id"]);
                        }
                        if (dataReader["customer_name"] != System.DBNull.Value)
                        {
                            this.customer_name = dataReader["customer_name"].ToString();
                        }
                        if (dataReader["order_service_qty"] != System.DBNull.Value)
                        {
                            this.order_service_qty = Convert.ToInt32(dataReader["order_service_qty"]);
                        }
                        if (dataReader["order_service_subtotal"] != System.DBNull.Value)
                        {
                            this.order_service_subtotal = Convert.ToDouble(dataReader["order_service_subtotal"]);
                        }
                        if (dataReader["order_product_qty"] != System.DBNull.Value)
                        {
                            this.order_product_qty = Convert.ToInt32(dataReader["order_product_qty"]);
                        }
                        if (dataReader["order_product_subtotal"] != System.DBNull.Value)
                        {
                            this.order_product_subtotal = Convert.ToDouble(dataReader["order_product_subtotal"]);
                        }
                        if (dataReader["order_giftcard_qty"] != System.DBNull.Value)
                        {
                            this.order_giftcard_qty = Convert.ToInt32(dataReader["order_giftcard_qty"]);
                        }
                        if (dataReader["order_giftcard_subtotal"] != System.DBNull.Value)
                        {
                            this.order_giftcard_subtotal = Convert.ToDouble(dataReader["order_giftcard_subtotal"]);
                        }
                        if (dataReader["order_subtotal"] != System.DBNull.Value)
                        {
                            this.order_subtotal = Convert.ToDouble(dataReader["order_subtotal"]);
                        }
                        if (dataReader["order_tax"] != System.DBNull.Value)
                        {
                            this.order_tax = Convert.ToDouble(dataReader["order_tax"]);
                        }
                        if (dataReader["order_total"] != System.DBNull.Value)
                        {
                            this.order_total = Convert.ToDouble(dataReader["order_total"]);
                        }
                        if (dataReader["tendered"] != System.DBNull.Value)
                        {
                            this.tendered = Convert.ToDouble(dataReader["tendered"]);
                        }
                        if (dataReader["payment_total_amount"] != System.DBNull.Value)
                        {
                            this.payment_total_amount = Convert.ToDouble(dataReader["payment_total_amount"]);
                        }
                        if (dataReader["change"] != System.DBNull.Value)
                        {
                            this.change = Convert.ToDouble(dataReader["change"]);
                        }
                        if (dataReader["order_tip"] != System.DBNull.Value)
                        {
                            this.order_tip = Convert.ToDouble(dataReader["order_tip"]);
                        }
                        if (dataReader["datetime_payment"] != System.DBNull.Value)
                        {
                            this.datetime_payment = Convert.ToDateTime(dataReader["datetime_payment"]);
                        }
                        if (dataReader["description"] != System.DBNull.Value)
                        {
                            this.description = dataReader["description"].ToString();
                        }
                        if (dataReader["coupon_code"] != System.DBNull.Value)
                        {
                            this.coupon_code = dataReader["coupon_code"].ToString();
                        }
                        if (dataReader["discount_amount"] != System.DBNull.Value)
                        {
                            this.discount_amount = Convert.ToDouble(dataReader["discount_amount"]);
                        }
                        if (dataReader["commission_rate_service"] != System.DBNull.Value)
                        {
                            this.commission_rate_service = Convert.ToDouble(dataReader["commission_rate_service"]);
                        }
                        if (dataReader["commission_amount_service"] != System.DBNull.Value)
                        {
                            this.commission_amount_service = Convert.ToDouble(dataReader["commission_amount_service"]);
                        }
                        if (dataReader["commission_rate_product"] != System.DBNull.Value)
                        {
                            this.commission_rate_product = Convert.ToDouble(dataReader["commission_rate_product"]);
                        }
                        if (dataReader["commission_amount_product"] != System.DBNull.Value)
                        {
                            this.commission_amount_product = Convert.ToDouble(dataReader["commission_amount_product"]);
                        }
                        if (dataReader["payment_method_cash"] != System.DBNull.Value)
                        {
                            this.payment_method_cash = Convert.ToDouble(dataReader["payment_method_cash"]);
                        }
                        if (dataReader["payment_method_creditcard"] != System.DBNull.Value)
                        {
                            this.payment_method_creditcard = Convert.ToDouble(dataReader["payment_method_creditcard"]);
                        }
                        if (dataReader["payment_method_giftcard"] != System.DBNull.Value)
                        {
                            this.payment_method_giftcard = Convert.ToDouble(dataReader["payment_method_giftcard"]);
                        }
                        if (dataReader["payment_method_savedpoint"] != System.DBNull.Value)
                        {
                            this.payment_method_savedpoint = Convert.ToDouble(dataReader["payment_method_savedpoint"]);
                        }
                        if (dataReader["tax_rate_service"] != System.DBNull.Value)
                        {
                            this.tax_rate_service = Convert.ToDouble(dataReader["tax_rate_service"]);
                        }
                        if (dataReader["tax_rate_product"] != System.DBNull.Value)
                        {
                            this.tax_rate_product = Convert.ToDouble(dataReader["tax_rate_product"]);
                        }
                        // These two always overwrite, taking 0 for NULL, where the other columns
                        // skip NULLs and keep what the object held.
                        this.Order_zeropay = dataReader["order_zeropay"] != System.DBNull.Value ? Convert.ToDouble(dataReader["order_zeropay"]) : 0;
                        this.Order_zeropayCashDC = dataReader["order_cashdiscount"] != System.DBNull.Value ? Convert.ToDouble(dataReader["order_cashdiscount"]) : 0;
                        if (dataReader["card_type"] != System.DBNull.Value)
                        {
                            this.card_type = dataReader["card_type"].ToString();
                        }
                        if (dataReader["card_last_code"] != System.DBNull.Value)
                        {
                            this.card_last_code = dataReader["card_last_code"].ToString();
                        }
                        if (dataReader["card_auth_code"] != System.DBNull.Value)
                        {
                            this.card_auth_code = dataReader["card_auth_code"].ToString();
                        }
                        if (dataReader["card_troutd"] != System.DBNull.Value)
                        {
                            this.card_troutd = dataReader["card_troutd"].ToString();
                        }
                        if (dataReader["card_sequence"] != System.DBNull.Value)
                        {
                            this.card_sequence = dataReader["card_sequence"].ToString();
                        }
                        if (dataReader["card_status"] != System.DBNull.Value)
                        {
                            this.card_status = dataReader["card_status"].ToString();
                        }
                        if (dataReader["card_exp_date"] != System.DBNull.Value)
                        {
                            this.card_exp_date = dataReader["card_exp_date"].ToString();
                        }
                        if (dataReader["ref_id"] != System.DBNull.Value)
                        {
                            this.ref_id = Convert.ToInt64(dataReader["ref_id"]);
                        }
                        if (dataReader["card_holder"] != System.DBNull.Value)
                        {
                            this.card_holder = dataReader["card_holder"].ToString();
                        }
                        if (dataReader["control_employee_id"] != System.DBNull.Value)
                        {
                            this.control_employee_id = Convert.ToInt32(dataReader["control_employee_id"]);
                        }
                        if (dataReader["control_employee_name"] != System.DBNull.Value)
                        {
                            this.control_employee_name = dataReader["control_employee_name"].ToString();
                        }
                        if (dataReader["current_saved_point"] != System.DBNull.Value)
                        {
                            this.current_saved_point = Convert.ToDouble(dataReader["current_saved_point"]);
                        }
                        if (dataReader["paid_giftcard_before"] != System.DBNull.Value)
                        {
                            this.paid_giftcard_before = Convert.ToDouble(dataReader["paid_giftcard_before"]);
                        }
                        if (dataReader["paid_giftcard_after"] != System.DBNull.Value)
                        {
                            this.paid_giftcard_after = Convert.ToDouble(dataReader["paid_giftcard_after"]);
                        }
            
                        if (dataReader["paid_giftcard_id"] != System.DBNull.Value)
                        {
                            this.paid_giftcard_id = dataReader["paid_giftcard_id"].ToString();
                        }
                        if (dataReader["saving_point"] != System.DBNull.Value)
                        {
                            this.saving_point = Convert.ToDouble(dataReader["saving_point"]);
                        }
                        
                        OrderDetail cOrderDetail = new OrderDetail();
                        // Runs inside the row loop after this.order_id has been set from the
                        // current row, so the detail fetch uses that row's id.
                        cOrderDetail.GetOrderDetailInfo(this.orderDetail, this.order_id);

                    }
                    dataReader.Close();
                    // Set once the reader is exhausted, whatever the number of rows, including
                    // none.
                    resultValue = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n\r\n" + query, "Get Order Information", MessageBoxButton.OK, MessageBoxImage.Error);
                resultValue = false;
            }
            finally
            {
                myDB.DbClose();
            }
            return resultValue;
        }

        /// <summary>
        /// Inserts this order as a new orders row, looks up the id the identity column gave it, and
        /// then saves each Payment in PaymentMethods and each detail line under that id, payments
        /// first. It returns true only when the insert changed a row, the lookup found it and each
        /// payment and detail save reported success; the first failed save returns false at once.
        /// No transaction is used here, so rows already written stay in their tables when a later
        /// step fails.
        /// </summary>
        public Boolean addOrderToDB()
        {
            Boolean result = false;
            String queryString = "";
            DB myDB = new DB();

            try
            {
                if (myDB.DbConnect())
                {
                    myDB.DbOpen();
                    
                    // The column list and the VALUES list are built by two parallel runs of the
                    // same conditions, so the nth column name pairs with the nth placeholder; a
                    // field added to one run must be added at the same place in the other and
                    // given a matching parameter.
                    queryString = "INSERT INTO orders (";
                    // Comparing an int, double or DateTime field with null is always true in C#,
                    // so the columns of those fields are always listed; only string fields can
                    // drop out. employee_id is the one entry written without a leading comma,
                    // which the following entries rely on.
                    if (this.employee_id != null)
                    {
                        queryString += "employee_id ";
                    }
                    if (this.customer_id != null)
                    {
                        queryString += ", customer_id";
                    }
                    // A null string drops its column, its placeholder and its parameter together;
                    // the parameter block below tests the same conditions, so no placeholder is
                    // left without a value.
                    if (this.employee_name != null)
                    {
                        queryString += ", employee_name";
                    }
                    if (this.customer_name != null)
                    {
                        queryString += ", customer_name";
                    }
                    if (this.order_service_qty != null)
                    {
                        queryString += ", order_service_qty";
                    }
                    if (this.order_service_subtotal != null)
                    {
                        queryString += ", order_service_subtotal";
                    }
                    if (this.order_product_qty != null)
                    {
                        queryString += ", order_product_qty";
                    }
                    if (this.order_product_subtotal != null)
                    {
                        queryString += ", order_product_subtotal";
                    }
                    if (this.order_giftcard_qty != null)
                    {
                        queryString += ", order_giftcard_qty";
                    }
                    if (this.order_giftcard_subtotal != null)
                    {
                        queryString += ", order_giftcard_subtotal";
                    }
                    if (this.order_subtotal != null)
                    {
                        queryString += ", order_subtotal";
                    }
                    if (this.order_tax != null)
                    {
                        queryString += ", order_tax";
                    }
                    if (this.order_total != null)
                    {
                        queryString += ", order_total";
                    }
                    if (this.payment_method_id != null)
                    {
                        queryString += ", payment_method_id";
                    }
                    if (this.tendered != null)
                    {
                        queryString += ", tendered";
                    }
                    if (this.payment_total_amount != null)
                    {
                        queryString += ", payment_total_amount";
                    }
                    if (this.change != null)
                    {
                        queryString += ", change";
                    }
                    if (this.order_tip != null)
                    {
                        queryString += ", order_tip";
                    }
                    if (this.datetime_payment != null)
                    {
                        queryString += ", datetime_payment";
                    }
                    if (this.description != null)
                    {
                        queryString += ", description";
                    }
                    if (this.discount_amount != null)
                    {
                        queryString += ", discount_amount";
                    }
                    if (this.coupon_code != null)
                    {
                        queryString += ", coupon_code";
                    }
                    if (this.commission_rate_service != null)
                    {
                        queryString += ", commission_rate_service";
                    }
                    if (this.commission_amount_service != null)
                    {
                        queryString += ", commission_amount_service";
                    }
                    if (this.commission_rate_product != null)
                    {
                        queryString += ", commission_rate_product";
                    }
                    if (this.commission_amount_product != null)
                    {
                        queryString += ", commission_amount_product";
                    }
                    if (this.payment_method_cash != null)
                    {
                        queryString += ", payment_method_cash";
                    }
                    if (this.payment_method_creditcard != null)
                    {
                        queryString += ", payment_method_creditcard";
                    }
                    if (this.payment_method_check != null)
                    {
                        queryString += ", payment_method_check";
                    }
                    if (this.payment_method_giftcard != null)
                    {
                        queryString += ", payment_method_giftcard";
                    }
                    if (this.payment_method_savedpoint != null)
                    {
                        queryString += ", payment_method_savedpoint";
                    }
                    if (this.tax_rate_service != null)
                    {
                        queryString += ", tax_rate_service";
                    }
                    if (this.tax_rate_product != null)
                    {
                        queryString += ", tax_rate_product";
                    }
                    // The two zeropay columns are always listed, with their values taken from
                    // Order_zeropay and Order_zeropayCashDC.
                    queryString += ", order_zeropay";
                    queryString += ", order_cashdiscount";
                    if (this.card_type != null)
                    {
                        queryString += ", card_type";
                    }
                    if (this.card_last_code != null)
                    {
                        queryString += ", card_last_code";
                    }
                    if (this.card_auth_code != null)
                    {
                        queryString += ", card_auth_code";
                    }
                    if (this.card_troutd != null)
                    {
                        queryString += ", card_troutd";
                    }
                    if (this.card_sequence != null)
                    {
                        queryString += ", card_sequence";
                    }
                    if (this.card_status != null)
                    {
                        queryString += ", card_status";
                    }
                    if (this.card_exp_date != null)
                    {
                        queryString += ", card_exp_date";
                    }
                    if (this.ref_id != null)
                    {
                        queryString += ", ref_id";
                    }
                    if (this.card_holder != null)
                    {
                        queryString += ", card_holder";
                    }
                    if (this.control_employee_id != null)
                    {
                        queryString += ", control_employee_id";
                    }
                    if (this.control_employee_name != null)
                    {
                        queryString += ", control_employee_name";
                    }
                    if (this.current_saved_point != null)
                    {
                        queryString += ", current_saved_point";
                    }
                    if (this.paid_giftcard_before != null)
                    {
                        queryString += ", paid_giftcard_before";
                    }
                    if (this.paid_giftcard_after != null)
                    {
                        queryString += ", paid_giftcard_after";
                    }
                    if (this.paid_giftcard_id != null)
                    {
                        queryString += ", paid_giftcard_id";
                    }
                    if (this.saving_point != null)
                    {
                        queryString += ", saving_point";
                    }
                    // Closes the column list; the placeholders after it mirror that list one for
                    // one.
                    queryString += ") VALUES (";
                    if (this.employee_id != null)
                    {
                        queryString += "@employee_id";
                    }
                    if (this.customer_id != null)
                    {
                        queryString += ", @customer_id";
                    }
                    if (this.employee_name != null)
                    {
                        queryString += ", @employee_name";
                    }
                    if (this.customer_name != null)
                    {
                        queryString += ", @customer_name";
                    }
                    if (this.order_service_qty != null)
                    {
                        queryString += ", @order_service_qty";
                    }
                    if (this.order_service_subtotal != null)
                    {
                        queryString += ", @order_service_subtotal";
                    }
                    if (this.order_product_qty != null)
                    {
                        queryString += ", @order_product_qty";
                    }
                    if (this.order_product_subtotal != null)
                    {
                        queryString += ", @order_product_subtotal";
                    }
                    if (this.order_giftcard_qty != null)
                    {
                        queryString += ", @order_giftcard_qty";
                    }
                    if (this.order_giftcard_subtotal != null)
                    {
                        queryString += ", @order_giftcard_subtotal";
                    }
                    if (this.order_subtotal != null)
                    {
                        queryString += ", @order_subtotal";
                    }
                    if (this.order_tax != null)
                    {
                        queryString += ", @order_tax";
                    }
                    if (this.order_total != null)
                    {
                        queryString += ", @order_total";
                    }
                    if (this.payment_method_id != null)
                    {
                        queryString += ", @payment_method_id";
                    }
                    if (this.tendered != null)
                    {
                        queryString += ", @tendered";
                    }
                    if (this.payment_total_amount != null)
                    {
                        queryString += ", @payment_total_amount";
                    }
                    if (this.change != null)
                    {
                        queryString += ", @change";
                    }
                    if (this.order_tip != null)
                    {
                        queryString += ", @order_tip";
                    }
                    if (this.datetime_payment != null)
                    {
                        queryString += ", @datetime_payment";
                    }
                    if (this.description != null)
                    {
                        queryString += ", @description";
                    }
                    if (this.discount_amount != null)
                    {
                        queryString += ", @discount_amount";
                    }
                    if (this.coupon_code != null)
                    {
                        queryString += ", @coupon_code";
                    }
                    if (this.commission_rate_service != null)
                    {
                        queryString += ", @commission_rate_service";
                    }
                    if (this.commission_amount_service != null)
                    {
                        queryString += ", @commission_amount_service";
                    }
                    if (this.commission_rate_product != null)
                    {
                        queryString += ", @commission_rate_product";
                    }
                    if (this.commission_amount_product != null)
                    {
                        queryString += ", @commission_amount_product";
                    }
                    if (this.payment_method_cash != null)
                    {
                        queryString += ", @payment_method_cash";
                    }
                    if (this.payment_method_creditcard != null)
                    {
                        queryString += ", @payment_method_creditcard";
                    }
                    if (this.payment_method_check != null)
                    {
                        queryString += ", @payment_method_check";
                    }
                    if (this.payment_method_giftcard != null)
                    {
                        queryString += ", @payment_method_giftcard";
                    }
                    if (this.payment_method_savedpoint != null)
                    {
                        queryString += ", @payment_method_savedpoint";
                    }
                    if (this.tax_rate_service != null)
                    {
                        queryString += ", @tax_rate_service";
                    }
                    if (this.tax_rate_product != null)
                    {
                        queryString += ", @tax_rate_product";
                    }
                    queryString += ", @order_zeropay";
                    queryString += ", @order_cashdiscount";
                    if (this.card_type != null)
                    {
                        queryString += ", @card_type";
                    }
                    if (this.card_last_code != null)
                    {
                        queryString += ", @card_last_code";
                    }
                    if (this.card_auth_code != null)
                    {
                        queryString += ", @card_auth_code";
                    }
                    if (this.card_troutd != null)
                    {
                        queryString += ", @card_troutd";
                    }
                    if (this.card_sequence != null)
                    {
                        queryString += ", @card_sequence";
                    }
                    if (this.card_status != null)
                    {
                        queryString += ", @card_status";
                    }
                    if (this.card_exp_date != null)
                    {
                        queryString += ", @card_exp_date";
                    }
                    if (this.ref_id != null)
                    {
                        queryString += ", @ref_id";
                    }
                    if (this.card_holder != null)
                    {
                        queryString += ", @card_holder";
                    }
                    if (this.control_employee_id != null)
                    {
                        queryString += ", @control_employee_id";
                    }
                    if (this.control_employee_name != null)
                    {
                        queryString += ", @control_employee_name";
                    }
                    if (this.current_saved_point != null)
                    {
                        queryString += ", @current_saved_point";
                    }
                    if (this.paid_giftcard_before != null)
                    {
                        queryString += ", @paid_giftcard_before";
                    }
                    if (this.paid_giftcard_after != null)
                    {
                        queryString += ", @paid_giftcard_after";
                    }
                    if (this.paid_giftcard_id != null)
                    {
                        queryString += ", @paid_giftcard_id";
                    }
                    if (this.saving_point != null)
                    {
                        queryString += ", @saving_point";
                    }
                    queryString += ")";
                    
                    // Each value is sent as a parameter rather than pasted into the SQL, so text
                    // such as a name containing a quote is stored exactly as it is.
                    SqlCommand sqlCommand = new SqlCommand(queryString, myDB.conn);
                
                    // AddWithValue takes the SQL type from the C# value: int fields go as int,
                    // doubles as float and DateTime as datetime, and SQL Server converts the
                    // floats to the decimal(18,2) columns as it stores them.
                    sqlCommand.Parameters.AddWithValue("@employee_id", this.employee_id);
                    sqlCommand.Parameters.AddWithValue("@customer_id", this.customer_id);
                    if (this.employee_name != null)
                    {
                        sqlCommand.Parameters.AddWithValue("@employee_name", this.employee_name);
                    }
                    if (this.customer_name != null)
                    {
                        sqlCommand.Parameters.AddWithValue("@customer_name", this.customer_name);
                    }
                    sqlCommand.Parameters.AddWithValue("@order_service_qty", this.order_service_qty);
                    sqlCommand.Parameters.AddWithValue("@order_service_subtotal", this.order_service_subtotal);
                    sqlCommand.Parameters.AddWithValue("@order_product_qty", this.order_product_qty);
                    sqlCommand.Parameters.AddWithValue("@order_product_subtotal", this.order_product_subtotal);
                    sqlCommand.Parameters.AddWithValue("@order_giftcard_qty", this.order_giftcard_qty);
                    sqlCommand.Parameters.AddWithValue("@order_giftcard_subtotal", this.order_giftcard_subtotal);
                    sqlCommand.Parameters.AddWithValue("@order_subtotal", this.order_subtotal);
                    sqlCommand.Parameters.AddWithValue("@order_tax", this.order_tax);
                    sqlCommand.Parameters.AddWithValue("@order_total", this.order_total);
                    sqlCommand.Parameters.AddWithValue("@payment_method_id", this.payment_method_id);
                    sqlCommand.Parameters.AddWithValue("@tendered", this.tendered);
                    sqlCommand.Parameters.AddWithValue("@payment_total_amount", this.payment_total_amount);
                    sqlCommand.Parameters.AddWithValue("@change", this.change);
                    sqlCommand.Parameters.AddWithValue("@order_tip", this.order_tip);
                    // datetime_payment is always sent and must be set before saving:
                    // DateTime.MinValue, the value of a new or cleared Order, lies below the
                    // smallest value the SQL datetime type can hold, and the command then fails
                    // with an overflow error that is shown in the error dialog.
                    sqlCommand.Parameters.AddWithValue("@datetime_payment", this.datetime_payment);
                    if (this.description != null)
                    {
                        sqlCommand.Parameters.AddWithValue("@description", this.description);
                    }
                    sqlCommand.Parameters.AddWithValue("@discount_amount", this.discount_amount);
                    if (this.coupon_code != null)
                    {
                        sqlCommand.Parameters.AddWithValue("@coupon_code", this.coupon_code);
                    }
                    sqlCommand.Parameters.AddWithValue("@commission_rate_service", this.commission_rate_service);
                    sqlCommand.Parameters.AddWithValue("@commission_amount_service", this.commission_amount_service);
                    sqlCommand.Parameters.AddWithValue("@commission_rate_product", this.commission_rate_product);
                    sqlCommand.Parameters.AddWithValue("@commission_amount_product", this.commission_amount_product);
                    sqlCommand.Parameters.AddWithValue("@payment_method_cash", this.payment_method_cash);
                    sqlCommand.Parameters.AddWithValue("@payment_method_creditcard", this.payment_method_creditcard);
                    sqlCommand.Parameters.AddWithValue("@payment_method_check", this.payment_method_check);
                    sqlCommand.Parameters.AddWithValue("@payment_method_giftcard", this.payment_method_giftcard);
                    sqlCommand.Parameters.AddWithValue("@payment_method_savedpoint", this.payment_method_savedpoint);
                    sqlCommand.Parameters.AddWithValue("@tax_rate_service", this.tax_rate_service);
                    sqlCommand.Parameters.AddWithValue("@tax_rate_product", this.tax_rate_product);
                    sqlCommand.Parameters.AddWithValue("@order_zeropay", this.Order_zeropay);
                    sqlCommand.Parameters.AddWithValue("@order_cashdiscount", this.Order_zeropayCashDC);
                    if (this.card_type != null)
                    {
                        sqlCommand.Parameters.AddWithValue("@card_type", this.card_type);
                    }
                    if (this.card_last_code != null)
                    {
                        sqlCommand.Parameters.AddWithValue("@card_last_code", this.card_last_code);
                    }
                    if (this.card_auth_code != null)
                    {
                        sqlCommand.Parameters.AddWithValue("@card_auth_code", this.card_auth_code);
                    }
                    if (this.card_troutd != null)
                    {
                        sqlCommand.Parameters.AddWithValue("@card_troutd", this.card_troutd);
                    }
                    if (this.card_sequence != null)
                    {
                        sqlCommand.Parameters.AddWithValue("@card_sequence", this.card_sequence);
                    }
                    if (this.card_status != null)
                    {
                        sqlCommand.Parameters.AddWithValue("@card_status", this.card_status);
                    }
                    if (this.card_exp_date != null)
                    {
                        sqlCommand.Parameters.AddWithValue("@card_exp_date", this.card_exp_date);
                    }
                    sqlCommand.Parameters.AddWithValue("@ref_id", this.ref_id);
                    if (this.card_holder != null)
                    {
                        sqlCommand.Parameters.AddWithValue("@card_holder", this.card_holder);
                    }
                    sqlCommand.Parameters.AddWithValue("@control_employee_id", this.control_employee_id);
                    if (this.control_employee_name != null)
                    {
                        sqlCommand.Parameters.AddWithValue("@control_employee_name", this.control_employee_name);
                    }
                    sqlCommand.Parameters.AddWithValue("@current_saved_point", this.current_saved_point);
                    sqlCommand.Parameters.AddWithValue("@paid_giftcard_before", this.paid_giftcard_before);
                    sqlCommand.Parameters.AddWithValue("@paid_giftcard_after", this.paid_giftcard_after);
                    if (this.paid_giftcard_id != null)
                    {
                        sqlCommand.Parameters.AddWithValue("@paid_giftcard_id", this.paid_giftcard_id);
                    }
                    sqlCommand.Parameters.AddWithValue("@saving_point", this.saving_point);

                    // ExecuteNonQuery returns the number of rows inserted; 0 leaves result false
                    // and skips the lookup and the child saves.
                    if (sqlCommand.ExecuteNonQuery() == 0)
                    {
                        result = false;
                    }

                    else
                    {
                        SqlDataReader reader;
                        // The new id is found by searching for the employee_id and
                        // datetime_payment pair this order was just inserted with, both passed
                        // again as parameters.
                        String lookupQuery = "SELECT * FROM orders ";
                        lookupQuery += "WHERE ";
                        lookupQuery += "employee_id = @employee_id ";
                        lookupQuery += "AND ";
                        lookupQuery += "datetime_payment = @datetime_payment ";
                        
                        SqlCommand lookupCommand = new SqlCommand(lookupQuery, myDB.conn);
                
                        lookupCommand.Parameters.AddWithValue("@employee_id", this.employee_id);
                        lookupCommand.Parameters.AddWithValue("@datetime_payment", this.datetime_payment);

                        

                        lookupCommand.ExecuteNonQuery();
                        
                        reader = lookupCommand.ExecuteReader();
                        // When several rows share that pair, order_id ends as the last one the
                        // reader returns; when none matches, result stays false and no payments or
                        // detail lines are saved.
                        while (reader.Read())
                        {
                            this.order_id = Convert.ToInt64(reader["order_id"]);
                            result = true;
                        }

                        // Payments are saved before detail lines, so a payment that fails returns
                        // false before any detail line is written.
                        if (result)
                        {
                            foreach (Payment cPayment in this.paymentMethods)
                            {
                                // Each payment gets this order's id and payment time just before
                                // addPaymentToDB is called for it.
                                cPayment.Order_id = this.order_id;
                                cPayment.Payment_added_datetime = this.datetime_payment;
                                if (!cPayment.addPaymentToDB())
                                {
                                    // Returning from inside the try still runs the finally block,
                                    // so DbClose is called on this path too.
                                    return false;
                                }
                            }
                        }
                        if (result)
                        {
                            foreach (OrderDetail cOrderDetail in this.orderDetail)
                            {
                                // Each line is given the new order id right before its own save,
                                // so lines carry the id even when they were built before the order
                                // existed.
                                cOrderDetail.Order_id = this.order_id;
                                if (!cOrderDetail.addOrderDetailToDB())
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception thrown while saving payments or detail lines also lands here, and
                // the dialog then shows the orders INSERT text even though that insert may already
                // have succeeded.
                result = false;
                MessageBox.Show(ex.Message + "\n\n" + queryString, "Error : addOrderToDB",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                myDB.DbClose();
            }
            return result;
        }

        
        /// <summary>
        /// Rewrites the orders row whose order_id matches this object with the values held here,
        /// using the same null-string rule as the insert: a null string keeps the stored column
        /// value, anything else replaces it. It returns true when at least one row changed and
        /// false when no row has that order_id or an exception was shown. Only the orders row is
        /// changed; payments and detail lines are left as they are.
        /// </summary>
        public Boolean updateOrderToDB()
        {
            Boolean resultValue = false;
            String queryString = "";
            DB myDB = new DB();
            
            try
            {
                if (myDB.DbConnect())
                {
                    myDB.DbOpen();
                    
                    // SET begins with employee_id and customer_id unconditionally, so each later
                    // clause can start with a comma.
                    queryString = "UPDATE orders ";
                    queryString += "SET ";
                    queryString += "employee_id = @employee_id";
                    queryString += ", customer_id = @customer_id";
                    if (this.employee_name != null)
                    {
                        queryString += ", employee_name = @employee_name ";
                    }
                    if (this.customer_name != null)
                    {
                        queryString += ", customer_name = @customer_name ";
                    }
                    if (this.order_service_qty != null)
                    {
                        queryString += ", order_service_qty = @order_service_qty";
                    }
                    if (this.order_service_subtotal != null)
                    {
                        queryString += ", order_service_subtotal = @order_service_subtotal";
                    }
                    if (this.order_product_qty != null)
                    {
                        queryString += ", order_product_qty = @order_product_qty";
                    }
                    if (this.order_product_subtotal != null)
                    {
                        queryString += ", order_product_subtotal = @order_product_subtotal";
                    }
                    if (this.order_giftcard_qty != null)
                    {
                        queryString += ", order_giftcard_qty = @order_giftcard_qty";
                    }
                    if (this.order_giftcard_subtotal != null)
                    {
                        queryString += ", order_giftcard_subtotal = @order_giftcard_subtotal";
                    }
                    
                    if (this.order_subtotal != null)
                    {
                        queryString += ", order_subtotal = @order_subtotal";
                    }
                    if (this.order_tax != null)
                    {
                        queryString += ", order_tax = @order_tax";
                    }
                    if (this.order_total != null)
                    {
                        queryString += ", order_total = @order_total";
                    }
                    if (this.tendered != null)
                    {
                        queryString += ", tendered = @tendered";
                    }
                    if (this.payment_total_amount != null)
                    {
                        queryString += ", payment_total_amount = @payment_total_amount";
                    }
                    if (this.change != null)
                    {
                        queryString += ", change = @change";
                    }
                    if (this.order_tip != null)
                    {
                        queryString += ", order_tip = @order_tip";
                    }
                    // The payment time is always written, so an order loaded by a reader writes
                    // back its stored time, while a new Order would send DateTime.MinValue and
                    // fail.
                    if (this.datetime_payment != null)
                    {
                        queryString += ", datetime_payment = @datetime_payment ";
                    }
                    if (this.description != null)
                    {
                        queryString += ", description = @description ";
                    }
                    if (this.coupon_code != null)
                    {
                        queryString += ", coupon_code = @coupon_code ";
                    }
                    if (this.discount_amount != null)
                    {
                        queryString += ", discount_amount = @discount_amount ";
                    }
                    if (this.commission_rate_service != null)
                    {
                        queryString += ", commission_rate_service = @commission_rate_service ";
                    }
                    if (this.commission_amount_service != null)
                    {
                        queryString += ", commission_amount_service = @commission_amount_service ";
                    }
                    if (this.commission_rate_product != null)
                    {
                        queryString += ", commission_rate_product = @commission_rate_product ";
                    }
                    if (this.commission_amount_product != null)
                    {
                        queryString += ", commission_amount_product = @commission_amount_product ";
                    }
                    if (this.payment_method_cash != null)
                    {
                        queryString += ", payment_method_cash = @payment_method_cash ";
                    }
                    if (this.payment_method_creditcard != null)
                    {
                        queryString += ", payment_method_creditcard = @payment_method_creditcard ";
                    }
                    if (this.payment_method_giftcard != null)
                    {
                        queryString += ", payment_method_giftcard = @payment_method_giftcard ";
                    }
                    if (this.payment_method_savedpoint != null)
                    {
                        queryString += ", payment_method_savedpoint = @payment_method_savedpoint ";
                    }
                    if (this.tax_rate_service != null)
                    {
                        queryString += ", tax_rate_service = @tax_rate_service ";
                    }
                    if (this.tax_rate_product != null)
                    {
                        queryString += ", tax_rate_product = @tax_rate_product ";
                    }
                    if (this.card_type != null)
                    {
                        queryString += ", card_type = @card_type ";
                    }
                    if (this.card_last_code != null)
                    {
                        queryString += ", card_last_code = @card_last_code ";
                    }

                    if (this.card_exp_date != null)
                    {
                        queryString += ", card_exp_date = @card_exp_date ";
                    }
                    if (this.card_holder != null)
                    {
                        queryString += ", card_holder = @card_holder ";
                    }
                    if (this.card_auth_code != null)
                    {
                        queryString += ", card_auth_code = @card_auth_code ";
                    }

                    if (this.card_status != null)
                    {
                        queryString += ", card_status = @card_status ";
                    }
                    if (this.card_troutd != null)
                    {
                        queryString += ", card_troutd = @card_troutd ";
                    }

                    if (this.card_sequence != null)
                    {
                        queryString += ", card_sequence = @card_sequence ";
                    }

                    if (this.ref_id != null)
                    {
                        queryString += ", ref_id = @ref_id ";
                    }
                    if (this.control_employee_id != null)
                    {
                        queryString += ", control_employee_id = @control_employee_id ";
                    }
                    if (this.control_employee_name != null)
                    {
                        queryString += ", control_employee_name = @control_employee_name ";
                    }
                    if (this.current_saved_point != null)
                    {
                        queryString += ", current_saved_point = @current_saved_point ";
                    }
                    if (this.paid_giftcard_before != null)
                    {
                        queryString += ", paid_giftcard_before = @paid_giftcard_before ";
                    }
                    if (this.paid_giftcard_after != null)
                    {
                        queryString += ", paid_giftcard_after = @paid_giftcard_after ";
                    }
                    if (this.paid_giftcard_id != null)
                    {
                        queryString += ", paid_giftcard_id = @paid_giftcard_id ";
                    }
                    if (this.saving_point != null)
                    {
                        queryString += ", saving_point = @saving_point ";
                    }

                    // WHERE is appended directly after the last SET clause; this works because the
                    // saving_point clause is always present, a double never being null, and ends
                    // with a space. A new last clause needs that trailing space as well.
                    queryString += "WHERE order_id  = @order_id";
                    
                    SqlCommand sqlCommand = new SqlCommand(queryString, myDB.conn);
                    
                    sqlCommand.Parameters.AddWithValue("@employee_id", this.employee_id);
                    sqlCommand.Parameters.AddWithValue("@customer_id", this.customer_id);
                    if (this.employee_name != null)
                    {
                        sqlCommand.Parameters.AddWithValue("@employee_name", this.employee_name);
                    }
                    if (this.customer_name != null)
                    {
                        sqlCommand.Parameters.AddWithValue("@customer_name", this.customer_name);
                    }
                    sqlCommand.Parameters.AddWithValue("@order_service_qty", this.order_service_qty);
                    sqlCommand.Parameters.AddWithValue("@order_service_subtotal", this.order_service_subtotal);
                    sqlCommand.Parameters.AddWithValue("@order_product_qty", this.order_product_qty);
                    sqlCommand.Parameters.AddWithValue("@order_product_subtotal", this.order_product_subtotal);
                    sqlCommand.Parameters.AddWithValue("@order_giftcard_qty", this.order_giftcard_qty);
                    sqlCommand.Parameters.AddWithValue("@order_giftcard_subtotal", this.order_giftcard_subtotal);

                    sqlCommand.Parameters.AddWithValue("@order_subtotal", this.order_subtotal);
                    sqlCommand.Parameters.AddWithValue("@order_tax", this.order_tax);
                    sqlCommand.Parameters.AddWithValue("@order_total", this.order_total);
                    sqlCommand.Parameters.AddWithValue("@payment_method_id", this.payment_method_id);
                    sqlCommand.Parameters.AddWithValue("@tendered", this.tendered);
                    sqlCommand.Parameters.AddWithValue("@payment_total_amount", this.payment_total_amount);
                    sqlCommand.Parameters.AddWithValue("@change", this.change);
                    sqlCommand.Parameters.AddWithValue("@order_tip", this.order_tip);
                    sqlCommand.Parameters.AddWithValue("@datetime_payment", this.datetime_payment);
                    if (this.description != null)
                    {
                        sqlCommand.Parameters.AddWithValue("@description", this.description);
                    }
                    sqlCommand.Parameters.AddWithValue("@discount_amount", this.discount_amount);
                    if (this.coupon_code != null)
                    {
                        sqlCommand.Parameters.AddWithValue("@coupon_code", this.coupon_code);
                    }
                    sqlCommand.Parameters.AddWithValue("@commission_rate_service", this.commission_rate_service);
                    sqlCommand.Parameters.AddWithValue("@commission_amount_service", this.commission_amount_service);
                    sqlCommand.Parameters.AddWithValue("@commission_rate_product", this.commission_rate_product);
                    sqlCommand.Parameters.AddWithValue("@commission_amount_product", this.commission_amount_product);
                    sqlCommand.Parameters.AddWithValue("@payment_method_cash", this.payment_method_cash);
                    sqlCommand.Parameters.AddWithValue("@payment_method_creditcard", this.payment_method_creditcard);
                    sqlCommand.Parameters.AddWithValue("@payment_method_giftcard", this.payment_method_giftcard);
                    sqlCommand.Parameters.AddWithValue("@payment_method_savedpoint", this.payment_method_savedpoint);
                    sqlCommand.Parameters.AddWithValue("@tax_rate_service", this.tax_rate_service);
                    sqlCommand.Parameters.AddWithValue("@tax_rate_product", this.tax_rate_product);
                    if (this.card_type != null)
                    {
                        sqlCommand.Parameters.AddWithValue("@card_type", this.card_type);
                    }
                    if (this.card_last_code != null)
                    {
                        sqlCommand.Parameters.AddWithValue("@card_last_code", this.card_last_code);
                    }
                    if (this.card_auth_code != null)
                    {
                        sqlCommand.Parameters.AddWithValue("@card_auth_code", this.card_auth_code);
                    }
                    if (this.card_troutd != null)
                    {
                        sqlCommand.Parameters.AddWithValue("@card_troutd", this.card_troutd);
                    }
                    if (this.card_sequence != null)
                    {
                        sqlCommand.Parameters.AddWithValue("@card_sequence", this.card_sequence);
                    }
                    if (this.card_status != null)
                    {
                        sqlCommand.Parameters.AddWithValue("@card_status", this.card_status);
                    }
                    if (this.card_exp_date != null)
                    {
                        sqlCommand.Parameters.AddWithValue("@card_exp_date", this.card_exp_date);
                    }
                    sqlCommand.Parameters.AddWithValue("@ref_id", this.ref_id);
                    if (this.card_holder != null)
                    {
                        sqlCommand.Parameters.AddWithValue("@card_holder", this.card_holder);
                    }
                    sqlCommand.Parameters.AddWithValue("@control_employee_id", this.control_employee_id);
                    if (this.control_employee_name != null)
                    {
                        sqlCommand.Parameters.AddWithValue("@control_employee_name", this.control_employee_name);
                    }
                    sqlCommand.Parameters.AddWithValue("@current_saved_point", this.current_saved_point);
                    sqlCommand.Parameters.AddWithValue("@paid_giftcard_before", this.paid_giftcard_before);
                    sqlCommand.Parameters.AddWithValue("@paid_giftcard_after", this.paid_giftcard_after);
                    if (this.paid_giftcard_id != null)
                    {
                        sqlCommand.Parameters.AddWithValue("@paid_giftcard_id", this.paid_giftcard_id);
                    }
                    sqlCommand.Parameters.AddWithValue("@saving_point", this.saving_point);
                    // order_id picks the row; for an Order that was never loaded or saved it is 0,
                    // and the update then changes nothing unless some row has id 0.
                    sqlCommand.Parameters.AddWithValue("@order_id", this.order_id);
                    

                    // Zero affected rows returns false straight away; the finally block still
                    // runs.
                    if (sqlCommand.ExecuteNonQuery() == 0)
                    {
                        return false;
                    }
                    resultValue = true;
                }
            }

            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n\r\n" + queryString, "Error : updateOrderToDB", MessageBoxButton.OK, MessageBoxImage.Error);
                resultValue = false;
            }
            finally
            {
                myDB.DbClose();
            }

            return resultValue;
        }

        /// <summary>
        /// Deletes every order, order detail and payment, and starts the order numbers again so
        /// that the next order gets parInvoiceNo.
        /// </summary>
        public void InitOrderTBID(string parInvoiceNo)
        {
            DB db = new DB();
            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();
                    // The batch empties order_details and payments before orders and then reseeds
                    // the identity of orders. Convert.ToInt64 turns the text into the seed, so
                    // "1001" becomes 1001 and a null string becomes 0; text that is not a whole
                    // number throws a FormatException while the arguments are built, so the error
                    // dialog appears before the batch is sent.
                    db.DbCommand("TRUNCATE TABLE order_details; TRUNCATE TABLE payments; TRUNCATE TABLE orders; "
                        + "DBCC CHECKIDENT ('orders', RESEED, @invoiceNo)", new SqlParameter("@invoiceNo", Convert.ToInt64(parInvoiceNo)));
                }
            }
            catch (Exception e)
            {
                // The method has no return value, so this dialog is the only sign that the reset
                // did not happen.
                MessageBox.Show(e.Message, "Error : InitOrderTBID", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                db.DbClose();
            }
        }

        /// <summary>
        /// Links the card terminal rows of this sale, saved before the order existed, to its order
        /// number: the unbatched CCTransactions rows with the order's auth code.
        /// </summary>
        public void updateInvoiceNoInCCTrTB()
        {
            DB db = new DB();
            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();
                    // order_id is sent as its decimal text, so 1042 goes as "1042", and a null
                    // card_auth_code is sent as an empty string so the parameter has a value. Only
                    // rows whose BatchNum is the text '-1' change. Calling this before order_id is
                    // set, for example before addOrderToDB, writes "0" into the matching rows.
                    db.DbCommand("UPDATE CCTransactions SET InvoiceNos = @invoiceNo WHERE AuthCode = @authCode AND BatchNum = '-1'",
                        new SqlParameter("@invoiceNo", this.order_id.ToString()), new SqlParameter("@authCode", this.card_auth_code ?? string.Empty));
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Error : updateInvoiceNoInCCTrTB", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                db.DbClose();
            }
        }

        /// <summary>
        /// Builds the column definitions of the orders table as one comma-separated string and
        /// passes it, with the table name Orders, to DBManager.CreateTableInDB. It returns false
        /// when that call reports failure or throws, after showing the error, and true otherwise.
        /// The readers and writers address these columns by name, so a renamed column has to be
        /// renamed in each of them.
        /// </summary>
        public static Boolean CreateTable()
        {
            String queryString = String.Empty;
            try
            {
                // order_id starts at 1 and grows by 1 with each insert, which addOrderToDB relies
                // on by never sending an id of its own.
                queryString = "order_id bigint IDENTITY(1,1)  ";
                    queryString += ", employee_id int ";
                    queryString += ", employee_name nvarchar(50) ";
                    queryString += ", customer_id int ";
                    queryString += ", customer_name nvarchar(50) ";
                    queryString += ", order_service_qty int ";
                    // decimal(18,2) keeps two decimal places and up to 16 digits before the point.
                    queryString += ", order_service_subtotal decimal(18,2) ";
                    queryString += ", order_product_qty int ";
                    queryString += ", order_product_subtotal decimal(18,2) ";
                    queryString += ", order_giftcard_qty int ";
                    queryString += ", order_giftcard_subtotal decimal(18,2) ";
                                           
                    queryString += ", order_subtotal decimal(18, 2) ";
                    queryString += ", order_tax decimal(18, 2) ";
                    queryString += ", order_total decimal(18, 2) ";
                    
                    queryString += ", discount_amount decimal(18, 2) ";

                    queryString += ", payment_total_amount decimal(18, 2) ";
                    queryString += ", tendered decimal(18, 2) ";
                    queryString += ", change decimal(18, 2) ";

                    queryString += ", payment_method_id int ";
                    queryString += ", payment_method_cash decimal(18,2) ";
                    queryString += ", payment_method_creditcard decimal(18,2) ";
                    queryString += ", payment_method_check decimal(18,2) ";
                    queryString += ", payment_method_giftcard decimal(18,2) ";
                    queryString += ", payment_method_savedpoint decimal(18,2) ";
                    queryString += ", order_tip decimal(18,2) ";

                    queryString += ", paid_giftcard_before decimal(18,2) ";
                    queryString += ", paid_giftcard_after decimal(18,2) ";
                    queryString += ", paid_giftcard_id varchar(20) ";

                    queryString += ", datetime_payment datetime ";
                    queryString += ", commission_rate_service int ";
                    queryString += ", commission_amount_service  decimal(18, 2) ";
                    queryString += ", commission_rate_product  int  ";
                    queryString += ", commission_amount_product decimal(18, 2)   ";
                    queryString += ", tax_rate_service decimal(18, 2)   ";
                    queryString += ", tax_rate_product  decimal(18, 2)  ";
                    queryString += ", order_zeropay decimal(18, 2)  ";
                    queryString += ", order_cashdiscount decimal(18, 2)  ";
                    // The point columns are decimal(10,2), so they allow up to 8 digits before the
                    // point.
                    queryString += ", saving_point decimal(10, 2)   ";
                    queryString += ", current_saved_point  decimal(10, 2)  ";

                    queryString += ", card_type  varchar(10)  ";
                    queryString += ", card_last_code   varchar(16) ";
                    queryString += ", card_exp_date  varchar(10)  ";
                    queryString += ", card_holder varchar(50)   ";
                    queryString += ", card_auth_code  varchar(10)  ";
                    queryString += ", card_status  varchar(20)  ";
                    queryString += ", card_troutd  varchar(10)  ";
                    queryString += ", card_sequence  varchar(10)  ";
                    queryString += ", ref_id  bigint  ";
                    queryString += ", control_employee_id  int  ";
                    queryString += ", control_employee_name  nvarchar(50)  ";
                    queryString += ", coupon_code  varchar(30)  ";
                    queryString += ", description  ntext  ";
   
                    DBManager myDB = new DBManager();
                    if (!myDB.CreateTableInDB("Orders", queryString))
                    {
                        return false;
                    }
            }
            catch (Exception Ex)
            {
                MyMessageBox.Show(Ex.Message + "\n\n" + queryString, "Error : CreateTable (Order)", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Returns true unless constructing a DBManager throws, in which case the error is shown
        /// and false returned; no table is changed by this method.
        /// </summary>
        public static Boolean UpdateTable()
        {
           
            String queryString = String.Empty;
            try
            {
                DBManager myDB = new DBManager();
             }
            catch (Exception Ex)
            {
                MyMessageBox.Show(Ex.Message + "\n\n" + queryString, "Error : CreateTable ", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            return true;
        }

        
        /// <summary>
        /// Loads the order with the largest order_id into this instance through getOneOrder and
        /// returns its id, or -1 when the query fails; card_status plays no part here, unlike
        /// GetLastOrderInfo. On an empty table MAX gives NULL, no row matches, and the method
        /// returns whatever order_id this object already held, 0 for a new Order.
        /// </summary>
        public long GetLastOrderID()
        {
            String queryString = "SELECT* FROM ORDERS WHERE order_id = (SELECT MAX(order_id) FROM ORDERS)";

            if (!this.getOneOrder(queryString))
            {
                return -1;
            }
            return this.order_id;
        }


        //Insert Order into cloud-database
        public Boolean addOrderToCloudDB(int parVoid)
        {
            // Copies part of this order into the Orders table of a MySQL database, keyed by the
            // order id already held here and the store code from Global.HostStoreCode, with
            // parVoid written into its void column, then sends each detail line through
            // addOrderDetailsToCloudDB. order_id must be set beforehand, for example by
            // addOrderToDB or a reader, because it is sent rather than generated.
            Boolean result = false;
            MysqlConnection.SetInstanceToNull();
            MysqlConnection cMySql = MysqlConnection.Instance();
            cMySql.DatabaseName = "evsarel_nailreport";
            // When IsConnect returns false, result stays false and neither the order nor its lines
            // are sent.
            if (cMySql.IsConnect())
            {
                String queryString = "";
                
                queryString = "INSERT INTO Orders (";
                // Order_ID and StoreCode are sent explicitly, unlike the local insert where the id
                // comes from the identity column. The cloud column names, such as customerid,
                // employeename and subtotal, differ from the local ones, so the two INSERTs cannot
                // share a column list.
                queryString += "Order_ID, StoreCode, ";

                // As in addOrderToDB, the tests on value-type fields always hold, so only
                // employee_name can drop out, taking its column, placeholder and parameter with
                // it.
                if (this.employee_id != null)
                {
                    queryString += "employee_id ";
                }
                if (this.customer_id != null)
                {
                    queryString += ", customerid";
                }
                if (this.employee_name != null)
                {
                    queryString += ", employeename";
                }
                if (this.order_service_qty != null)
                {
                    queryString += ", service_qty";
                }
                if (this.order_service_subtotal != null)
                {
                    queryString += ", service_subtotal";
                }
                if (this.order_product_qty != null)
                {
                    queryString += ", product_qty";
                }
                if (this.order_product_subtotal != null)
                {
                    queryString += ", product_subtotal";
                }
                if (this.order_giftcard_qty != null)
                {
                    queryString += ", giftcard_qty";
                }
                if (this.order_giftcard_subtotal != null)
                {
                    queryString += ", giftcard_subtotal";
                }
                if (this.order_subtotal != null)
                {
                    queryString += ", subtotal";
                }
                if (this.order_tax != null)
                {
                    queryString += ", tax";
                }
                if (this.order_total != null)
                {
                    queryString += ", total";
                }
                if (this.order_tip != null)
                {
                    queryString += ", tip";
                }
                if (this.datetime_payment != null)
                {
                    queryString += ", payment_datetime";
                }
                if (this.discount_amount != null)
                {
                    queryString += ", discount";
                }
                if (this.commission_amount_service != null)
                {
                    queryString += ", commission_service_Amt";
                }
                if (this.commission_amount_product != null)
                {
                    queryString += ", commission_product_Amt";
                }
                if (this.payment_method_cash != null)
                {
                    queryString += ", cash";
                }
                if (this.payment_method_creditcard != null)
                {
                    queryString += ", creditcard";
                }
                if (this.payment_method_giftcard != null)
                {
                    queryString += ", paidgiftcard";
                }
                if (this.payment_method_savedpoint != null)
                {
                    queryString += ", paidpoint ";
                }
                queryString += ", void ";
                queryString += ") VALUES (";
                // The first two placeholders end with a comma and the employee placeholder has
                // none before it, matching the column list above.
                queryString += "@order_id,  @storeCode, ";
                if (this.employee_id != null)
                {
                    queryString += "@employee_id";
                }
                if (this.customer_id != null)
                {
                    queryString += ", @customer_id";
                }
                if (this.employee_name != null)
                {
                    queryString += ", @employee_name";
                }
                if (this.order_service_qty != null)
                {
                    queryString += ", @order_service_qty";
                }
                if (this.order_service_subtotal != null)
                {
                    queryString += ", @order_service_subtotal";
                }
                if (this.order_product_qty != null)
                {
                    queryString += ", @order_product_qty";
                }
                if (this.order_product_subtotal != null)
                {
                    queryString += ", @order_product_subtotal";
                }
                if (this.order_giftcard_qty != null)
                {
                    queryString += ", @order_giftcard_qty";
                }
                if (this.order_giftcard_subtotal != null)
                {
                    queryString += ", @order_giftcard_subtotal";
                }
                if (this.order_subtotal != null)
                {
                    queryString += ", @order_subtotal";
                }
                if (this.order_tax != null)
                {
                    queryString += ", @order_tax";
                }
                if (this.order_total != null)
                {
                    queryString += ", @order_total";
                }
                if (this.order_tip != null)
                {
                    queryString += ", @order_tip";
                }
                if (this.datetime_payment != null)
                {
                    queryString += ", @datetime_payment";
                }
                if (this.discount_amount != null)
                {
                    queryString += ", @discount_amount";
                }
                if (this.commission_amount_service != null)
                {
                    queryString += ", @commission_amount_service";
                }
                if (this.commission_amount_product != null)
                {
                    queryString += ", @commission_amount_product";
                }
                if (this.payment_method_cash != null)
                {
                    queryString += ", @payment_method_cash";
                }
                if (this.payment_method_creditcard != null)
                {
                    queryString += ", @payment_method_creditcard";
                }
                if (this.payment_method_giftcard != null)
                {
                    queryString += ", @payment_method_giftcard";
                }
                if (this.payment_method_savedpoint != null)
                {
                    queryString += ", @payment_method_savedpoint";
                }
                queryString += ", @void";
                queryString += ")";
                    
                MySqlCommand sqlCommand = new MySqlCommand(queryString, cMySql.Connection);
 
                sqlCommand.Parameters.AddWithValue("@order_id", this.order_id);
                sqlCommand.Parameters.AddWithValue("@storeCode", Global.HostStoreCode);
                sqlCommand.Parameters.AddWithValue("@employee_id", this.employee_id);
                sqlCommand.Parameters.AddWithValue("@customer_id", this.customer_id);
                if (this.employee_name != null)
                {
                    sqlCommand.Parameters.AddWithValue("@employee_name", this.employee_name);
                }
                sqlCommand.Parameters.AddWithValue("@order_service_qty", this.order_service_qty);
                sqlCommand.Parameters.AddWithValue("@order_service_subtotal", this.order_service_subtotal);
                sqlCommand.Parameters.AddWithValue("@order_product_qty", this.order_product_qty);
                sqlCommand.Parameters.AddWithValue("@order_product_subtotal", this.order_product_subtotal);
                sqlCommand.Parameters.AddWithValue("@order_giftcard_qty", this.order_giftcard_qty);
                sqlCommand.Parameters.AddWithValue("@order_giftcard_subtotal", this.order_giftcard_subtotal);
                sqlCommand.Parameters.AddWithValue("@order_subtotal", this.order_subtotal);
                sqlCommand.Parameters.AddWithValue("@order_tax", this.order_tax);
                sqlCommand.Parameters.AddWithValue("@order_total", this.order_total);
                sqlCommand.Parameters.AddWithValue("@order_tip", this.order_tip);
                sqlCommand.Parameters.AddWithValue("@datetime_payment", this.datetime_payment);
                sqlCommand.Parameters.AddWithValue("@discount_amount", this.discount_amount);
                sqlCommand.Parameters.AddWithValue("@commission_amount_service", this.commission_amount_service);
                sqlCommand.Parameters.AddWithValue("@commission_amount_product", this.commission_amount_product);
                sqlCommand.Parameters.AddWithValue("@payment_method_cash", this.payment_method_cash);
                sqlCommand.Parameters.AddWithValue("@payment_method_creditcard", this.payment_method_creditcard);
                sqlCommand.Parameters.AddWithValue("@payment_method_giftcard", this.payment_method_giftcard);
                sqlCommand.Parameters.AddWithValue("@payment_method_savedpoint", this.payment_method_savedpoint);
                // parVoid is sent exactly as the caller passed it; nothing here checks its range.
                sqlCommand.Parameters.AddWithValue("@void",parVoid);

                // There is no catch in this method. A MySQL error is thrown to the caller
                // rather than turned into false, and the connection is closed in finally.
                try
                {
                    sqlCommand.ExecuteNonQuery();
                }
                finally
                {
                    cMySql.Close();
                }

                // The detail lines are sent only after the order command has run and Close has
                // been called, so a line is never sent for an order whose insert threw.
                foreach (OrderDetail cOrderDetail in this.orderDetail)
                {
                    cOrderDetail.Order_id = this.order_id;
                    // The first line reporting failure returns false; the order row and any lines
                    // already sent stay in the cloud tables.
                    if (!cOrderDetail.addOrderDetailsToCloudDB())
                    {
                        return false;
                    }
                }
                // true means the order insert did not throw and each detail line reported success.
                result = true;
            }
            return result;
        }

    }
}
