using System;
using System.Text.RegularExpressions;
using System.Windows;

namespace SalonDB
{
    /// <summary>
    /// @date 2016 05-06
    /// @version 0.0.0.1
    /// @brief Card Data를 parsing 그리고 
    /// CardAccountNumber 카드 번호
    /// CardExpDate 카드유효기간
    /// CardHolderFirstName 카드이름 성
    /// CardHolderLastName 카드이름 이
    /// CardServiceCode 카드서비스코드
    /// Track1Data 트랙1 데이터
    /// Track2Data 트랙2 데이터
    /// Track3Data 트랙3 데이터
    /// </summary>
    public class Card
    {
        /// <summary>
        /// 카드번호
        /// </summary>
        public string CardAccountNumber { get; set; }

        /// <summary>
        /// 카드번호의 마지막 4자리 
        /// </summary>
        public string CardAccountNumberTruncation { get { return getCardNumberTrunc(); } }
        /// <summary>
        /// The number of trailing card digits kept by getCardNumberTrunc.
        /// </summary>
        private int lastDigit = 4;

        /// <summary>
        /// 카드유효기간
        /// </summary>
        public string CardExpDate { get; set; }

        /// <summary>
        /// 카드이름 성
        /// </summary>
        public string CardHolderFirstName { get; set; }

        /// <summary>
        /// 카드이름 이
        /// </summary>
        public string CardHolderLastName { get; set; }

        /// <summary>
        /// 카드이름 전체
        /// </summary>
        public string CardHolderName { get; set; }

        /// <summary>
        /// 카드서비스코드
        /// </summary>
        public string CardServiceCode { get; set; }

        /// <summary>
        /// 트랙1 데이터
        /// </summary>
        public string Track1Data { get; set; }

        /// <summary>
        /// 트랙2 데이터
        /// </summary>
        public string Track2Data { get; set; }

        /// <summary>
        /// 트랙3 데이터
        /// </summary>
        public string Track3Data { get; set; }

        /// <summary>
        /// 카드발급사
        /// </summary>
        public string CardIssuer { get; set; }

        /// <summary>
        /// 카드번호의 마지막 4자리를 반환함
        /// </summary>
        /// <returns></returns>
        public string getCardNumberTrunc()
        {
            string returnValue = string.Empty;

            // A null or empty CardAccountNumber returns an empty string.
            if (!string.IsNullOrEmpty(this.CardAccountNumber))
            {
                //
                // 카드번호를 한자리씩 
                // char에 입려개준
                //
                char[] cardNumChar   = this.CardAccountNumber.ToCharArray();
                // The array holds at most lastDigit characters. A shorter number is kept whole.
                char[] cardNumTrucChar = new char[Math.Min(lastDigit, this.CardAccountNumber.Length)];

                //
                // for 카드번호 4자
                // 마지막것만 챱
                //
                int index = 0;
                for (int i = 0; i < this.CardAccountNumber.Length; i++)
                {
                    // Copies only the last lastDigit characters in order. "1234567890123456" gives
                    // "3456".
                    if ( i + lastDigit >= this.CardAccountNumber.Length)
                    {
                        cardNumTrucChar[index++] = cardNumChar[i];
                    }
                }

                //
                // 4개의 숫자를 다시 더해
                // 값을 전달함
                //
                returnValue = new string(cardNumTrucChar);
            }

            return returnValue;
        }

        /// <summary>
        /// Card Prasing
        /// </summary>
        /// <param name="inData"></param>
        public void CardTrackParsing(string inData)
        {
            try
            {
                bool foundOne = false;
                bool foundEql = false;

                // 카드 트랙 (1) : 카드번호^성/이름^유효기간...
                foundOne = inData.Contains("^");

                // 카드 트랙 (2) : 카드번호=유효기간...
                foundEql = inData.Contains("=");

                // '^' is tested before '=' because track 1 data is split on '^'. A string holding
                // both separators is treated as track 1.
                if (foundOne)
                {
                    string[] strArr = inData.Split('^');

                    // FormatCardNumber keeps digits only, so any leading non-digit start
                    // characters are dropped.
                    this.CardAccountNumber = FormatCardNumber(strArr[0]);
                    this.CardHolderName = FormatName(strArr[1]);
                    // The expiry field starts with YYMM and is stored as MMYY. "2512..." becomes
                    // "1225".
                    this.CardExpDate = strArr[2].Substring(2, 2) + strArr[2].Substring(0, 2);
                }
                else if (foundEql)
                {
                    string[] strArr = inData.Split('=');
                    this.CardAccountNumber = FormatCardNumber(strArr[0]);
                    // The field after '=' starts with YYMM, giving the same MMYY swap as track 1.
                    this.CardExpDate = strArr[1].Substring(2, 2) + strArr[1].Substring(0, 2);
                }
                else
                {
                    // 특수 문자 처리
                    inData = inData.Replace("\r", "").Replace("\n", "").Replace("?", "").Replace("\r", ";");
                    // With no separator, the whole input reduced to its digits is taken as the
                    // card number. The expiry date and name are left unchanged.
                    CardAccountNumber = FormatCardNumber(inData);
                }
            }
            catch (Exception ex)
            {
                // Input that is too short for the splits or substrings ends up here. Fields
                // assigned before the failure keep their new values.
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : ", MessageBoxButton.OK, MessageBoxImage.Hand);
            }

            return;
        }

        private string FormatCardNumber(string inData)
        {
            // 숫자 이외의 문자 제거
            return Regex.Replace(inData, "[^0-9]", string.Empty);
        }

        /// <summary>
        /// Only the first two parts around '/' are used. "SMITH/JOHN" gives "JOHN SMITH". Input
        /// without '/' is returned unchanged.
        /// </summary>
        private string FormatName(string inData) // SMITH/JOHN^
        {
            string returnValue = string.Empty;

            if (inData.Contains("/"))
            {
                // SMITH/JOHN^
                string[] strArr = inData.Split('/');

                // JOHN SMITH
                returnValue = strArr[1] + " " + strArr[0];
            }
            else
            {
                returnValue = inData;
            }

            return returnValue;
        }
    }
}
