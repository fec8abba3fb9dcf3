/*
 * Maps rows of the rewardcard_history table, which records reward card point use and remaining
 * balance per customer and order, to and from RewardCardHistory objects. GetRewardCardHistoryInfo
 * reads rows into a caller's list, using this instance's own fields as a scratch buffer for each
 * row before copying them into a new object. The add, update and delete methods build SQL text
 * from the instance's current field values; each opens its own DB connection, closes it in
 * finally, shows any exception in a message box together with the SQL text, and returns false.
 * addRewardCardHistoryToDB writes the server-assigned id back into rewardcard_history_id, which
 * updateRewardCardHistoryToDB and deleteRewardCardHistoryToDB then use to find the row.
 * CreateTable supplies the column layout these queries rely on.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Data.SqlClient;
using System.Data.Odbc;
using System.Globalization;

namespace SalonDB
{
    public class RewardCardHistory
    {
        /// <summary>
        /// Assigned by the database identity column; set here only by reading a row or after a
        /// successful insert, and used as the key for update and delete.
        /// </summary>
        ulong rewardcard_history_id;
        string rewardcard_id;
        int customer_id;
        string customer_name;
        long order_id;

        double rewardcard_used_point;                   // 사용 포인트
        double rewardcard_remained_point;               // 남은 포인트
        DateTime rewardcard_use_date;                   // 사용 날짜
        string process_type;                            // 구분
        ulong ref_id;                                   // 참조 order_id


        public ulong RewardCard_history_id
        {
            get { return rewardcard_history_id; }
            set { rewardcard_history_id = value; }
        }

        public string RewardCard_id
        {
            get { return rewardcard_id; }
            set { rewardcard_id = value; }
        }

        public int Customer_id
        {
            get { return customer_id; }
            set { customer_id = value; }
        }

        public string Customer_Name
        {
            get { return customer_name; }
            set { customer_name = value; }
        }


        public long Order_id
        {
            get { return order_id; }
            set { order_id = value; }
        }

        public double RewardCard_used_point
        {
            get { return rewardcard_used_point; }
            set { rewardcard_used_point = value; }
        }

        public double RewardCard_remained_point
        {
            get { return rewardcard_remained_point; }
            set { rewardcard_remained_point = value; }
        }

        public DateTime RewardCard_use_date
        {
            get { return rewardcard_use_date; }
            set { rewardcard_use_date = value; }
        }

        public string Process_type
        {
            get { return process_type; }
            set { process_type = value; }
        }

        public ulong Ref_id
        {
            get { return ref_id; }
            set { ref_id = value; }
        }





        /// <summary>
        /// Resets every field before each row is read, so a NULL column in one row keeps its
        /// default rather than the value left by the previous row.
        /// </summary>
        void savedpoint_Clear()
        {
            rewardcard_history_id = 0;
            rewardcard_id = String.Empty;
            customer_id = 0;

            // The float literal widens to double 0.0.
            rewardcard_used_point = 0.0F;
            rewardcard_remained_point = 0.0F;
            // new DateTime() equals DateTime.MinValue, which updateRewardCardHistoryToDB treats as
            // "no date set".
            rewardcard_use_date = new DateTime();
            order_id = 0;

            process_type = String.Empty;
            customer_name = String.Empty;

            ref_id = 0;
        }

        static string SqlEscape(string value)
        {
            // Doubles each apostrophe so a value like O'Brien is sent as O''Brien inside the
            // quoted literal; null stays null, and concatenating null yields an empty string, so
            // '' is written.
            return value == null ? null : value.Replace("'", "''");
        }


        ///
        /// RewardCard 이력 목록 조회
        /// 
        public bool GetRewardCardHistoryInfo(List<RewardCardHistory> rewardCardHistoryList, Customer selectedCustomer = null)
        {
            // Stays false when DbConnect fails, and no message is shown in that case.
            bool ret = false;

            // 쿼리문 준비
            String strQry = "";

            // 데이터 리더
            SqlDataReader sqlReader;

            // db 오픈
            DB db = new DB();
            try
            {
                if (db.DbConnect())
                {
                    // Database 열기
                    db.DbOpen();

                    // With no customer given, every row is returned; there is no ORDER BY, so row
                    // order is whatever the server returns.
                    strQry += "SELECT * FROM rewardcard_history ";
                    if( selectedCustomer != null )
                    {
                        strQry += "WHERE customer_id = " + selectedCustomer.Customer_id;
                    }

                    // 쿼리 전송
                    db.DbCommand(strQry);

                    // SqlDataReader 객체 생성 및 SELECT 문 실행
                    sqlReader = db.DbExecuteReader();

                    while (sqlReader.Read())
                    {
                        // After the loop this instance holds the last row's values; with zero rows
                        // its fields are left unchanged.
                        savedpoint_Clear();

                        // Columns that are NULL keep the cleared defaults: 0, empty string or
                        // DateTime.MinValue.
                        if (sqlReader["rewardcard_history_id"] != DBNull.Value) rewardcard_history_id = Convert.ToUInt64(sqlReader["rewardcard_history_id"]);
                        if (sqlReader["rewardcard_id"] != DBNull.Value) rewardcard_id = sqlReader["rewardcard_id"].ToString();
                        if (sqlReader["customer_id"] != DBNull.Value) customer_id = Convert.ToInt32(sqlReader["customer_id"]);
                        if (sqlReader["rewardcard_used_point"] != DBNull.Value) rewardcard_used_point = Convert.ToDouble(sqlReader["rewardcard_used_point"]);
                        if (sqlReader["rewardcard_remained_point"] != DBNull.Value) rewardcard_remained_point = Convert.ToDouble(sqlReader["rewardcard_remained_point"]);
                        if (sqlReader["rewardcard_use_date"] != DBNull.Value) rewardcard_use_date = Convert.ToDateTime(sqlReader["rewardcard_use_date"]);
                        if (sqlReader["order_id"] != DBNull.Value) order_id = Convert.ToInt64(sqlReader["order_id"]);

                        if (sqlReader["process_type"] != DBNull.Value) process_type = sqlReader["process_type"].ToString();
                        if (sqlReader["customer_name"] != DBNull.Value) customer_name = sqlReader["customer_name"].ToString();
                        if (sqlReader["ref_id"] != DBNull.Value) ref_id = Convert.ToUInt64(sqlReader["ref_id"]);


                        // 리스트에 저장
                        rewardCardHistoryList.Add(new RewardCardHistory
                        {
                            rewardcard_history_id = rewardcard_history_id,
                            rewardcard_id = rewardcard_id,
                            customer_id = customer_id,

                            rewardcard_used_point = rewardcard_used_point,
                            rewardcard_remained_point = rewardcard_remained_point,
                            rewardcard_use_date = rewardcard_use_date,
                            order_id = order_id,
                            process_type = process_type,
                            customer_name = customer_name,
                            ref_id = ref_id,
                        });
                    }// while

                    // 리더 닫기
                    sqlReader.Close();

                    // Reached even when no rows matched, so true means the query ran, not that
                    // anything was found.
                    ret = true;
                }
            }
            catch (Exception ex)
            {
                // The SQL text is appended so the failing statement is visible alongside the
                // error.
                MessageBox.Show(ex.Message + "\r\n\r\n" + strQry, "Error : GetRewardCardHistoryInfo", MessageBoxButton.OK, MessageBoxImage.Error);
                ret = false;
            }
            finally
            {
                // Runs on both the success and exception paths, so the connection opened above is
                // always released.
                db.DbClose();
            }

            return ret;
            
        }//GetRewardCardHistoryInfo



        /// 
        /// RewardCard 히스토리 입력
        /// 
        public bool addRewardCardHistoryToDB()
        {
            // Becomes true only when the follow-up SELECT finds at least one row, so a successful
            // INSERT that cannot be found again still returns false.
            bool ret = false;


            String strBuf = "";

            // db 오픈
            DB db = new DB();
            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();

                    // rewardcard_history_id is left out of the column list because the server
                    // assigns it through the IDENTITY column defined in CreateTable.
                    strBuf = "INSERT INTO rewardcard_history ";
                    strBuf += "(";
                    strBuf += "customer_id ";
                    strBuf += ", rewardcard_id ";
                    strBuf += ", rewardcard_used_point ";
                    strBuf += ", rewardcard_remained_point ";
                    strBuf += ", rewardcard_use_date ";
                    strBuf += ", order_id ";
                    strBuf += ", process_type ";
                    strBuf += ", customer_name ";
                    strBuf += ", ref_id ";
                    strBuf += ") VALUES (";
                    strBuf += customer_id + " ";
                    strBuf += ", '" + SqlEscape(rewardcard_id) + "' ";
                    // The doubles and the date are written in the invariant culture, so
                    // the text the server receives does not depend on the machine's regional settings.
                    strBuf += ", " + rewardcard_used_point.ToString(CultureInfo.InvariantCulture) + " ";
                    strBuf += ", " + rewardcard_remained_point.ToString(CultureInfo.InvariantCulture) + " ";
                    // The format drops fractions of a second, so a time with 750 ms is stored
                    // truncated to whole seconds; the lookup below uses the same format so it
                    // matches the stored value.
                    strBuf += ", '" + rewardcard_use_date.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture) + "' ";
                    strBuf += ", " + order_id + " ";
                    strBuf += ", '" + SqlEscape(process_type) + "' ";
                    strBuf += ", '" + SqlEscape(customer_name) + "' ";
                    strBuf += ", " + ref_id + " ";
                    strBuf += ")";

                    // Only when DbCommand reports true for the INSERT does the method go on to
                    // look up the new row's id.
                    if (db.DbCommand(strBuf) == true)
                    {
                        // The new row is found again by customer and use date, since those are the
                        // values just written that identify it.
                        strBuf = "SELECT * FROM rewardcard_history ";
                        strBuf += "WHERE ";
                        strBuf += "customer_id = " + customer_id;
                        strBuf += " AND rewardcard_use_date = " + "'" + rewardcard_use_date.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture) + "' ";
                        strBuf += "ORDER BY rewardcard_history_id";

                        // 쿼리 전송
                        db.DbCommand(strBuf);

                        // SqlDataReader 객체 생성 및 SELECT 문 실행
                        SqlDataReader sqlReader = db.DbExecuteReader();

                        // If several rows share the same customer and use date, the last row read
                        // wins, which is the newest, the one just inserted.
                        while (sqlReader.Read())
                        {
                            // No DBNull check is made here because the identity column always has
                            // a value.
                            rewardcard_history_id = Convert.ToUInt64(sqlReader["rewardcard_history_id"]);

                            ret = true;
                        }//while
                    }//if
                }//if
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n\r\n" + strBuf, "Error : addRewardCardHistoryToDB", MessageBoxButton.OK, MessageBoxImage.Error);
                ret = false;
            }
            finally
            {
                db.DbClose();
            }

            return ret;
        } // addRewardCardHistoryToDB
        ///
        /// RewardCard 히스토리 수정
        ///
        public bool updateRewardCardHistoryToDB()
        {
            bool ret = false;

            String strBuf = "";

            DB db = new DB();
            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();

                    strBuf = "UPDATE rewardcard_history ";
                    strBuf += "SET ";
                    // Every column is overwritten from the current fields, so callers should load
                    // the full row first, for example via GetRewardCardHistoryInfo, or unset
                    // fields will replace stored values.
                    strBuf += " customer_id = " + customer_id + " ";
                    strBuf += ", rewardcard_id = '" + SqlEscape(rewardcard_id) + "' ";
                    strBuf += ", rewardcard_used_point = " + rewardcard_used_point.ToString(CultureInfo.InvariantCulture) + " ";
                    strBuf += ", rewardcard_remained_point = " + rewardcard_remained_point.ToString(CultureInfo.InvariantCulture) + " ";
                    strBuf += ", order_id = " + order_id + " ";
                    strBuf += ", process_type = '" + SqlEscape(process_type) + "' ";
                    strBuf += ", customer_name = '" + SqlEscape(customer_name) + "' ";
                    strBuf += ", ref_id = " + ref_id + " ";
                    // Convert.ToDateTime(null) returns DateTime.MinValue, so the date column is
                    // only rewritten when a date has been set; a cleared instance leaves the
                    // stored date untouched.
                    if (rewardcard_use_date != Convert.ToDateTime(null)) strBuf += ", rewardcard_use_date = '" + rewardcard_use_date.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture) + "'";
                    // Under the layout from CreateTable identity values start at 1, so an id of 0
                    // left by savedpoint_Clear matches no row.
                    strBuf += " WHERE rewardcard_history_id = " + rewardcard_history_id;



                    if (db.DbCommand(strBuf) == true)
                        ret = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n\r\n" + strBuf, "Error : updateRewardCardHistoryToDB", MessageBoxButton.OK, MessageBoxImage.Error);
                ret = false;
            }
            finally
            {
                db.DbClose();
            }

            return ret;
        }//updateRewardCardHistoryToDB

        ///
        /// RewardCard 히스토리 제거
        ///
        public bool deleteRewardCardHistoryToDB()
        {
            bool ret = false;

            String strBuf = "";

            DB db = new DB();
            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();

                    strBuf += "DELETE FROM rewardcard_history ";
                    // Removes the single row with this instance's rewardcard_history_id; the
                    // fields of the instance itself are left as they are.
                    strBuf += "WHERE rewardcard_history_id = '" + rewardcard_history_id + "'";

                    if (db.DbCommand(strBuf) == true)
                        ret = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n\r\n" + strBuf, "Error : deleteRewardCardHistoryToDB", MessageBoxButton.OK, MessageBoxImage.Error);
                ret = false;
            }
            finally
            {
                db.DbClose();
            }

            return ret;
        } //deleteRewardCardHistoryToDB



        /// <summary>
        /// RewardCardHistory Table 생성
        /// </summary>
        public static bool CreateTable()
        {
            // Column definitions only; the table name is passed separately to CreateTableInDB.
            String strQuery = String.Empty;

            try
            {
                // 테이블 생성
                strQuery = "rewardcard_history_id bigint IDENTITY(1,1)  ";
                strQuery += ", rewardcard_id varchar(50) ";
                strQuery += ", customer_id int ";
                strQuery += ", rewardcard_used_point decimal(18, 2) ";
                strQuery += ", rewardcard_remained_point decimal(18, 2) ";
                strQuery += ", rewardcard_use_date datetime ";
                strQuery += ", order_id bigint ";
                strQuery += ", process_type varchar(20) ";
                strQuery += ", customer_name varchar(50) ";
                strQuery += ", ref_id bigint ";

                DBManager manager = new DBManager();
                // A false result from CreateTableInDB is returned directly, without a message box
                // from this method.
                if (!manager.CreateTableInDB("RewardCard_History", strQuery)) return false;


            }
            catch (Exception ex)
            {
                // Shows the partly built column list, which tells how far the definition got
                // before the exception.
                MyMessageBox.Show(ex.Message + "\n\n" + strQuery, "Error : CreateTable (RewardCardHistory)", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// RewardCardHistory Table 갱신
        /// </summary>
        public static bool UpdateTable()
        {
            String strQuery = String.Empty;

            // Only a DBManager is constructed here; the method returns true unless that
            // constructor throws.
            try
            {
                DBManager manager = new DBManager();
            }

            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message + "\n\n" + strQuery, "Error : CreateTable ", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }

            return true;
        }



    }//Class RewardCardHistory
}
