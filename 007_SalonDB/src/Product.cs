/*
 * Declares a product's id, name, category ids, price, tax and vendor id as private
 * auto-properties, with no public members to set or read them.
 */
using System.Windows;
using System.Data.SqlClient;

namespace SalonDB
{
    public class Product
    {
        private int product_id { get; set; }
        private string product_name { get; set; }

        private string product_top_category_id { get; set; }
        private string product_sub_category_id { get; set; }
        private float product_price { get; set; }
        private float product_tax { get; set; }
        private float product_vendor_id { get; set; }
    }
}
