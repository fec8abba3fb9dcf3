using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using SalonDB;

namespace Salon
{
    /// <summary>
    /// SalonDB.Util with the helper that needs the program's Pos: the last swipe of the card
    /// reader copied into a card.
    /// </summary>
    public class Util : SalonDB.Util
    {
        public static void getCardInfoFromMSR(SalonDB.Card card, Pos pos)
        {
            card.CardAccountNumber = pos.MSR.accountNumber;
            card.CardHolderName = pos.MSR.cardHolderName;
            card.CardHolderFirstName = pos.MSR.firstName;
            card.CardHolderLastName = pos.MSR.surname;
            card.CardExpDate = pos.MSR.expirationDate;
            card.CardServiceCode = pos.MSR.serviceCode;
            card.Track1Data = pos.MSR.track1Data;
            card.Track2Data = pos.MSR.track2Data;
            card.Track3Data = pos.MSR.track3Data;
        }

        /// <summary>
        /// True when a window of type T is open in this program; with a name given, only a window
        /// of that Name counts.
        /// </summary>
        public static bool IsWindowOpen<T>(string name = "") where T : Window
        {
            return Application.Current.Windows.OfType<T>().Any(w => string.IsNullOrEmpty(name) || w.Name == name);
        }

        public static IEnumerable<DataRow> getRows(DataTable table)
        {
            return table.Rows.Cast<DataRow>();
        }

        /// <summary>
        /// Writes the error to the trace log and shows its message under the caption given.
        /// </summary>
        public static void TraceErrMsg(Exception ex, string caption = "Error")
        {
            System.Diagnostics.Trace.WriteLine(caption + " : " + ex);
            MyMessageBox.Show(ex.Message, caption, MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}
