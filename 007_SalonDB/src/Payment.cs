/*
 * Holds one payment for an order in memory and saves it as one row of the payments table. Callers
 * fill the fields through the properties, then call addPaymentToDB. That method opens a connection
 * through DB, builds an INSERT from the current values and returns success as a bool; any
 * exception is shown in a message box. The static CreateTable defines the table's columns through
 * DBManager without needing an instance, and the table must exist before inserts can succeed.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace SalonDB
{
    public class Payment
    {
        private int payment_id;
        private long order_id;
        private int payment_method;
        private double payment_amount;
        private double payment_tip;
        private DateTime payment_added_datetime;

        public int Payment_id
        {
            get { return payment_id; }
            set { payment_id = value; }
        }
        public long Order_id
        {
            get { return order_id; }
            set { order_id = value; }
        }
        public int Payment_method
        {
            get { return payment_method; }
            set { payment_method = value; }
        }
        public double Payment_amount
        {
            get { return payment_amount; }
            set { payment_amount = value; }
        }
        public double Payment_tip
        {
            get { return payment_tip; }
            set { payment_tip = value; }
        }
        public DateTime Payment_added_datetime
        {
            get { return payment_added_datetime; }
            set { payment_added_datetime = value; }
        }



        /// <summary>
        /// Resets the fields to marker values: -1 marks an unset id, method and amount, and
        /// Convert.ToDateTime on a null string gives DateTime.MinValue.
        /// </summary>
        private void paymentValue_Clear()
        {
            payment_id = -1;
            order_id = 0;
            payment_method = -1;
            payment_amount = -1;
            payment_tip = 0;
            payment_added_datetime = Convert.ToDateTime((string)null);
        }

/// <summary>
/// 결제정보 저장.
/// </summary>
        public bool addPaymentToDB()
        {
            bool result = false;

            // 쿼리문.
            string SQL = "";

            // DB 셋팅 : SSMS쿼리를 실행하는 클라스.
            DB DB1 = new DB();

            try
            {
                // DbOpen is called only after DbConnect reports success, but the finally block
                // calls DbClose in either case.
                if (DB1.DbConnect() == true)
                {
                    DB1.DbOpen();

                    // RawQuery : Raw 데이터를 사용하는 쿼리
                    SQL = "";
                    SQL += "INSERT INTO payments ";
                    // payment_id is left out because CreateTable declares it IDENTITY, so the
                    // database assigns it.
                    SQL += "(order_id, payment_method, payment_amount, payment_tip, payment_added_datetime) ";
                    // The invariant culture keeps the period as the decimal separator, so 12.5 is
                    // written as 12.5 and not 12,5 under a comma locale. The date becomes an
                    // ISO-style literal with a literal T between date and time.
                    SQL += "VALUES (" + order_id + ", " + payment_method + ", " + 
                        payment_amount.ToString(CultureInfo.InvariantCulture) + ", " + payment_tip.ToString(CultureInfo.InvariantCulture) + ", '" +
                        payment_added_datetime.ToString("yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture) + "' )";

                    // A failed command or a failed DbConnect leaves the result false.
                    result = DB1.DbCommand(SQL);
                }
                

            }
            catch (Exception E)
            {
                MessageBox.Show(E.Message, "Error : addPaymentToDB"
                    , MessageBoxButton.OK, MessageBoxImage.Error);
                result = false;
            }
            finally
            {
                // Runs whether DbConnect failed, the command failed or an exception was caught.
                DB1.DbClose();
            }
return result;
        }

        /// <summary>
        /// 결제정보 테이블 생성.
        /// </summary>
        public static bool CreateTable()
        {
            string strFields = string.Empty;

            try
            {
                // IDENTITY(1,1) numbers the rows from 1 upward in steps of 1.
                strFields = "payment_id bigint IDENTITY(1,1)  ";
                strFields += ", order_id bigint ";
                strFields += ", payment_method int ";
                // The amount and tip are stored with two decimal places, even though the class
                // holds them as double.
                strFields += ", payment_amount decimal(18, 2) ";
                strFields += ", payment_tip decimal(18, 2) ";
                strFields += ", payment_added_datetime datetime ";

                DBManager d1 = new DBManager();
                // A failure reported by CreateTableInDB returns false without a message. An
                // exception instead shows its message with the field list appended.
                if (d1.CreateTableInDB("Payments", strFields) == false)
                    return false;
            }
            catch (Exception E)
            {
                MyMessageBox.Show(E.Message + "\n\n" + strFields,
                        "Error : CreateTable (Payment)", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 결제정보 테이블 업데이트.
        /// </summary>
        public static bool UpdateTable()
        {
            string strFields = string.Empty;

            try
            {
                DBManager d1 = new DBManager();
            }
            catch (Exception E)
            {
                MyMessageBox.Show(E.Message + "\n\n" + strFields,
                        "Error : CreateTable ", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }

            return true;
        }
        
    }
}
