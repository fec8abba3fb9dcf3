/*
 * Looks up one card number, set by the caller along with pos, first among gift cards and then
 * among reward cards, and shows its ID, type and balance. The close button is the only action.
 */
using SalonDB;
using System;
using System.Windows;

namespace Salon
{
    /// <summary>
    /// CheckCardWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class CheckCardWindow : Window
    {
        public Pos pos;
        String cardType;
        double cardBalance;
        public String cardNumber;

        public CheckCardWindow()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Any exception is swallowed, leaving whichever labels were already set.
            try
            {
                GiftCard giftCard = pos.giftcardList.Find(x => x.GiftCard_id == cardNumber);
                if (giftCard != null)
                {
                    this.cardType = Global.CARD_TYPE_GIFTCARD;
                    this.cardBalance = giftCard.GiftCard_amount;
                    // The gift card amount is shown as dollars, e.g. 1234.5 becomes "$1,234.50".
                    this.lblBalance.Content = String.Format("{0:$#,##0.00}", cardBalance);
                }

                // This lookup runs even after a gift card match, so a number found in both lists
                // shows the reward card's type and balance. A reward card with no linked customer
                // sets nothing.
                RewardCard rewardCard = pos.rewardcardList.Find(x => x.RewardCard_id == cardNumber);
                if (rewardCard != null)
                {
                    Customer customer = pos.customerList.Find(X => X.Customer_reward_card_id == rewardCard.RewardCard_id);
                    if (rewardCard != null && customer != null)
                    {
                        this.cardType = "Reward Card";
                        // The reward balance is the linked customer's saved points, shown without
                        // a currency sign, e.g. 1234.5 becomes "1,234.50".
                        this.cardBalance = customer.Customer_saved_point;
                        this.lblBalance.Content = String.Format("{0:#,##0.00}", cardBalance);
                    }
                }
                // When neither lookup matches, the ID still appears, the type label is empty, and
                // the balance label keeps its initial content.
                this.lblCardID.Content = this.cardNumber;
                this.lblType.Content = this.cardType;
            }
            catch (Exception)
            { }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
