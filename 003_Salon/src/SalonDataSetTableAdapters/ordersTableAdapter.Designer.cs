namespace Salon.SalonDataSetTableAdapters {
    public partial class ordersTableAdapter {

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Insert, true)]
        public virtual int Insert(global::System.Nullable<int> employee_id, string employee_name, global::System.Nullable<int> customer_id, string customer_name, global::System.Nullable<int> order_service_qty, global::System.Nullable<decimal> order_service_subtotal, global::System.Nullable<int> order_product_qty, global::System.Nullable<decimal> order_product_subtotal, global::System.Nullable<int> order_giftcard_qty, global::System.Nullable<decimal> order_giftcard_subtotal, global::System.Nullable<decimal> order_subtotal, global::System.Nullable<decimal> order_tax, global::System.Nullable<decimal> order_total, global::System.Nullable<decimal> discount_amount, global::System.Nullable<decimal> payment_total_amount, global::System.Nullable<decimal> tendered, global::System.Nullable<decimal> change, global::System.Nullable<int> payment_method_id, global::System.Nullable<decimal> payment_method_cash, global::System.Nullable<decimal> payment_method_creditcard, global::System.Nullable<decimal> order_tip, global::System.Nullable<decimal> paid_giftcard_before, global::System.Nullable<decimal> payment_method_giftcard, global::System.Nullable<decimal> paid_giftcard_after, string paid_giftcard_id, global::System.Nullable<decimal> payment_method_savedpoint, global::System.Nullable<System.DateTime> datetime_payment, global::System.Nullable<int> commission_rate_service, global::System.Nullable<decimal> commission_amount_service, global::System.Nullable<int> commission_rate_product, global::System.Nullable<decimal> commission_amount_product, global::System.Nullable<decimal> tax_rate_service, global::System.Nullable<decimal> tax_rate_product, global::System.Nullable<decimal> saving_point, global::System.Nullable<decimal> current_saved_point, string card_type, string card_last_code, string card_exp_date, string card_holder, string card_auth_code, string card_status, string card_troutd, string card_sequence, global::System.Nullable<long> ref_id, global::System.Nullable<int> control_employee_id, string control_employee_name, string coupon_code, string description) {
            if ((employee_id.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[0].Value = ((int)(employee_id.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[0].Value = global::System.DBNull.Value;
            }
            if ((employee_name == null)) {
                this.Adapter.InsertCommand.Parameters[1].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.InsertCommand.Parameters[1].Value = ((string)(employee_name));
            }
            if ((customer_id.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[2].Value = ((int)(customer_id.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[2].Value = global::System.DBNull.Value;
            }
            if ((customer_name == null)) {
                this.Adapter.InsertCommand.Parameters[3].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.InsertCommand.Parameters[3].Value = ((string)(customer_name));
            }
            if ((order_service_qty.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[4].Value = ((int)(order_service_qty.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[4].Value = global::System.DBNull.Value;
            }
            if ((order_service_subtotal.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[5].Value = ((decimal)(order_service_subtotal.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[5].Value = global::System.DBNull.Value;
            }
            if ((order_product_qty.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[6].Value = ((int)(order_product_qty.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[6].Value = global::System.DBNull.Value;
            }
            if ((order_product_subtotal.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[7].Value = ((decimal)(order_product_subtotal.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[7].Value = global::System.DBNull.Value;
            }
            if ((order_giftcard_qty.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[8].Value = ((int)(order_giftcard_qty.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[8].Value = global::System.DBNull.Value;
            }
            if ((order_giftcard_subtotal.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[9].Value = ((decimal)(order_giftcard_subtotal.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[9].Value = global::System.DBNull.Value;
            }
            if ((order_subtotal.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[10].Value = ((decimal)(order_subtotal.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[10].Value = global::System.DBNull.Value;
            }
            if ((order_tax.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[11].Value = ((decimal)(order_tax.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[11].Value = global::System.DBNull.Value;
            }
            if ((order_total.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[12].Value = ((decimal)(order_total.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[12].Value = global::System.DBNull.Value;
            }
            if ((discount_amount.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[13].Value = ((decimal)(discount_amount.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[13].Value = global::System.DBNull.Value;
            }
            if ((payment_total_amount.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[14].Value = ((decimal)(payment_total_amount.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[14].Value = global::System.DBNull.Value;
            }
            if ((tendered.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[15].Value = ((decimal)(tendered.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[15].Value = global::System.DBNull.Value;
            }
            if ((change.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[16].Value = ((decimal)(change.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[16].Value = global::System.DBNull.Value;
            }
            if ((payment_method_id.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[17].Value = ((int)(payment_method_id.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[17].Value = global::System.DBNull.Value;
            }
            if ((payment_method_cash.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[18].Value = ((decimal)(payment_method_cash.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[18].Value = global::System.DBNull.Value;
            }
            if ((payment_method_creditcard.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[19].Value = ((decimal)(payment_method_creditcard.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[19].Value = global::System.DBNull.Value;
            }
            if ((order_tip.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[20].Value = ((decimal)(order_tip.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[20].Value = global::System.DBNull.Value;
            }
            if ((paid_giftcard_before.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[21].Value = ((decimal)(paid_giftcard_before.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[21].Value = global::System.DBNull.Value;
            }
            if ((payment_method_giftcard.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[22].Value = ((decimal)(payment_method_giftcard.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[22].Value = global::System.DBNull.Value;
            }
            if ((paid_giftcard_after.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[23].Value = ((decimal)(paid_giftcard_after.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[23].Value = global::System.DBNull.Value;
            }
            if ((paid_giftcard_id == null)) {
                this.Adapter.InsertCommand.Parameters[24].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.InsertCommand.Parameters[24].Value = ((string)(paid_giftcard_id));
            }
            if ((payment_method_savedpoint.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[25].Value = ((decimal)(payment_method_savedpoint.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[25].Value = global::System.DBNull.Value;
            }
            if ((datetime_payment.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[26].Value = ((System.DateTime)(datetime_payment.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[26].Value = global::System.DBNull.Value;
            }
            if ((commission_rate_service.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[27].Value = ((int)(commission_rate_service.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[27].Value = global::System.DBNull.Value;
            }
            if ((commission_amount_service.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[28].Value = ((decimal)(commission_amount_service.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[28].Value = global::System.DBNull.Value;
            }
            if ((commission_rate_product.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[29].Value = ((int)(commission_rate_product.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[29].Value = global::System.DBNull.Value;
            }
            if ((commission_amount_product.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[30].Value = ((decimal)(commission_amount_product.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[30].Value = global::System.DBNull.Value;
            }
            if ((tax_rate_service.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[31].Value = ((decimal)(tax_rate_service.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[31].Value = global::System.DBNull.Value;
            }
            if ((tax_rate_product.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[32].Value = ((decimal)(tax_rate_product.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[32].Value = global::System.DBNull.Value;
            }
            if ((saving_point.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[33].Value = ((decimal)(saving_point.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[33].Value = global::System.DBNull.Value;
            }
            if ((current_saved_point.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[34].Value = ((decimal)(current_saved_point.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[34].Value = global::System.DBNull.Value;
            }
            if ((card_type == null)) {
                this.Adapter.InsertCommand.Parameters[35].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.InsertCommand.Parameters[35].Value = ((string)(card_type));
            }
            if ((card_last_code == null)) {
                this.Adapter.InsertCommand.Parameters[36].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.InsertCommand.Parameters[36].Value = ((string)(card_last_code));
            }
            if ((card_exp_date == null)) {
                this.Adapter.InsertCommand.Parameters[37].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.InsertCommand.Parameters[37].Value = ((string)(card_exp_date));
            }
            if ((card_holder == null)) {
                this.Adapter.InsertCommand.Parameters[38].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.InsertCommand.Parameters[38].Value = ((string)(card_holder));
            }
            if ((card_auth_code == null)) {
                this.Adapter.InsertCommand.Parameters[39].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.InsertCommand.Parameters[39].Value = ((string)(card_auth_code));
            }
            if ((card_status == null)) {
                this.Adapter.InsertCommand.Parameters[40].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.InsertCommand.Parameters[40].Value = ((string)(card_status));
            }
            if ((card_troutd == null)) {
                this.Adapter.InsertCommand.Parameters[41].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.InsertCommand.Parameters[41].Value = ((string)(card_troutd));
            }
            if ((card_sequence == null)) {
                this.Adapter.InsertCommand.Parameters[42].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.InsertCommand.Parameters[42].Value = ((string)(card_sequence));
            }
            if ((ref_id.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[43].Value = ((long)(ref_id.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[43].Value = global::System.DBNull.Value;
            }
            if ((control_employee_id.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[44].Value = ((int)(control_employee_id.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[44].Value = global::System.DBNull.Value;
            }
            if ((control_employee_name == null)) {
                this.Adapter.InsertCommand.Parameters[45].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.InsertCommand.Parameters[45].Value = ((string)(control_employee_name));
            }
            if ((coupon_code == null)) {
                this.Adapter.InsertCommand.Parameters[46].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.InsertCommand.Parameters[46].Value = ((string)(coupon_code));
            }
            if ((description == null)) {
                this.Adapter.InsertCommand.Parameters[47].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.InsertCommand.Parameters[47].Value = ((string)(description));
            }
            global::System.Data.ConnectionState previousConnectionState = this.Adapter.InsertCommand.Connection.State;
            if (((this.Adapter.InsertCommand.Connection.State & global::System.Data.ConnectionState.Open) 
                        != global::System.Data.ConnectionState.Open)) {
                this.Adapter.InsertCommand.Connection.Open();
            }
            int returnValue;
            try {
                returnValue = this.Adapter.InsertCommand.ExecuteNonQuery();
            }
            finally {
                if ((previousConnectionState == global::System.Data.ConnectionState.Closed)) {
                    this.Adapter.InsertCommand.Connection.Close();
                }
            }
            return returnValue;
        }
    }
}
