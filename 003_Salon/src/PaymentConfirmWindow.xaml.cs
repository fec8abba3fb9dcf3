/*
 * Shows a full-screen confirmation of a finished payment with the change due and, when a customer
 * is set, their name and optionally their saved points. If PosSystemConfig.ConfirmWindowOption
 * holds a positive count of seconds, a one-second timer clicks OK automatically after that time,
 * closing the dialog with true. The caller sets pos, selectedCustomer and paidChange before
 * showing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using SalonDB;

namespace Salon
{
    public partial class PaymentConfirmWindow : Window
    {
        private int accumulationSeconds;
        private DispatcherTimer vanishTimer = new DispatcherTimer();

        public Pos pos;
        public Customer selectedCustomer;

        public double paidChange;
       

        public PaymentConfirmWindow()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The $ in the format is a literal prefix: 5.5 shows as $5.50 and 0.25 as $0.25.
            lblChange.Content = String.Format("{0:$##0.00}", paidChange);

            if (selectedCustomer != null)
            {
                lblConfirmMessage.Text = "Customer : " + selectedCustomer.Customer_name;

                // pos is read only when a customer is set.
                if(pos.posSystemConfig.check_reward_card == "Enable")
                    lblConfirmMessage.Text+= "\nSaved Point : " + String.Format("{0:##0.00}", selectedCustomer.Customer_saved_point);
            }

            // Set Timer for Vanish
            if (PosSystemConfig.ConfirmWindowOption != "" && Convert.ToInt16(PosSystemConfig.ConfirmWindowOption) > 0)
            {
                // Counts ticks since loading; timer_Tick compares it with ConfirmWindowOption.
                accumulationSeconds = 0;
                vanishTimer.Tick += new EventHandler(timer_Tick);
                vanishTimer.Interval = new TimeSpan(0, 0, 0, 1);
                vanishTimer.Start();
            }
        }
        private void timer_Tick(object sender, EventArgs e)
        {
            accumulationSeconds++;
            int removeSecondInt = Convert.ToInt16(PosSystemConfig.ConfirmWindowOption);

            // Strict comparison: with option 3 the click fires on the fourth tick, about four
            // seconds after loading.
            if (accumulationSeconds > removeSecondInt)
            {
                // Raises OK's Click routed event so the same close path as a real press runs.
                btnOK.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
            }
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            vanishTimer.Stop();

            this.DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// Stops the timer however the window closes, so no tick raises a click on a closed window.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            vanishTimer.Stop();
            base.OnClosed(e);
        }
    }
}
