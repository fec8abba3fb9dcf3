namespace Salon
{
    /// <summary>
    /// SalonDB.Util with the helper that needs the program's Pos: the last swipe of the card
    /// reader copied into a card.
    /// </summary>
    public class Util : SalonDB.Util
    {
        /// <summary>
        /// Thread body that shows the progress window modally while a card transaction runs; the
        /// thread must be STA. An interrupt closes the window.
        /// </summary>
        public static void ThreadProcessing()
        {
            ProcessbarWindow window = new ProcessbarWindow();
            try
            {
                window.ShowDialog();
            }
            catch (System.Threading.ThreadInterruptedException)
            {
                window.Close();
            }
        }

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
    }
}
