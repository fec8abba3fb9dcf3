/*
 * The sale screen's customer history: every item line of the customer's past orders, newest first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using SalonDB;

namespace Salon.View
{
    public partial class CustomerHistory : Window
    {
        /// <summary>The customer id as the sale screen's customer box shows it.</summary>
        public string CustomerID { get; set; }

        public CustomerHistory()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            int customerId;
            // If the text isn't a whole number, such as an empty box, the grid is left without
            // rows.
            if (!int.TryParse(CustomerID, out customerId))
            {
                return;
            }
            List<Order> orderList = new List<Order>();
            // The customer filter below runs in memory over whatever orders GetOrderInfo puts into
            // the list.
            new Order().GetOrderInfo(orderList);
            // Each order becomes one row per detail line, so an order with three items gives three
            // rows with the same Date and Invoice, and an order with no lines gives none; Price
            // shows two decimals, so 12.5 appears as 12.50.
            dgHistory.ItemsSource = orderList
                .Where(o => o.Customer_id == customerId)
                .OrderByDescending(o => o.DateTime_payment)
                .SelectMany(o => o.OrderDetail.Select(d => new
                {
                    Date = o.DateTime_payment.ToString("g"),
                    Invoice = o.Order_id,
                    Item = d.Item_name,
                    Employee = d.Employee_name,
                    Price = d.Item_price.ToString("0.00")
                }))
                .ToList();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
