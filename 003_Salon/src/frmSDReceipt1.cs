/*
 * The second (customer facing) screen during a sale: the lines of the open ticket, as
 * SecondDisplayGrid rows, and their subtotal; it follows the ticket as lines are added or removed.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SalonDB;

namespace Salon
{
    /// <summary>
    /// The caller must set OrderDetailList before the form loads, because the list is hooked and
    /// first drawn only in Load; a list assigned afterwards is never shown or followed.
    /// </summary>
    public class frmSDReceipt1 : Form
    {
        public Pos pos;
        public ObservableCollection<OrderDetail> OrderDetailList;

        private DataGridView dgvReceipt = new DataGridView();
        private Label lTotal = new Label();

        public frmSDReceipt1()
        {
            Name = "frmSDReceipt1";
            Text = "Receipt";
            FormBorderStyle = FormBorderStyle.None;

            dgvReceipt.Dock = DockStyle.Fill;
            dgvReceipt.ReadOnly = true;
            dgvReceipt.RowHeadersVisible = false;
            dgvReceipt.AllowUserToAddRows = false;
            dgvReceipt.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvReceipt.Font = new Font("Arial", 20);

            lTotal.Dock = DockStyle.Bottom;
            lTotal.Height = 60;
            lTotal.TextAlign = ContentAlignment.MiddleRight;
            lTotal.Font = new Font("Arial", 28, FontStyle.Bold);

            // The grid is added before the label, so the Bottom-docked label is laid out first and
            // the Fill grid takes the space left above it.
            Controls.Add(dgvReceipt);
            Controls.Add(lTotal);
            Load += frmSDReceipt1_Load;
            // Unhooks on close, so the ticket list, which can outlive this form, stops calling
            // ShowLines on a disposed grid.
            FormClosed += (s, e) => { if (OrderDetailList != null) OrderDetailList.CollectionChanged -= OrderDetailList_CollectionChanged; };
        }

        private void frmSDReceipt1_Load(object sender, EventArgs e)
        {
            if (OrderDetailList != null)
            {
                OrderDetailList.CollectionChanged += OrderDetailList_CollectionChanged;
            }
            ShowLines();
        }

        /// <summary>
        /// Any add, remove, replace or reset rebuilds the whole view. A change to a field of a line
        /// already in the list raises no CollectionChanged, so it is not shown until the next add
        /// or remove.
        /// </summary>
        private void OrderDetailList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ShowLines();
        }

        private void ShowLines()
        {
            if (OrderDetailList == null)
            {
                return;
            }
            // A fresh list of rows is bound each time; Price shows the line's price less its
            // discount to two decimals, so a price of 25 with a discount of 5 shows 20.00.
            dgvReceipt.DataSource = OrderDetailList.Select(od => new SecondDisplayGrid
            {
                Qty = od.Item_qty.ToString(),
                Description = od.Item_description,
                Price = string.Format("{0:0.00}", od.Item_price - od.Discount)
            }).ToList();
            // Each line counts once at its price less its discount, as the sale screen sums it.
            lTotal.Text = string.Format("Subtotal  $ {0:#,##0.00}", OrderDetailList.Sum(od => od.Item_price - od.Discount));
        }
    }
}
