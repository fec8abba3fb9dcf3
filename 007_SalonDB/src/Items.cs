/*
 * Holds one item record: an ID, a numeric type, cost, price, description and registration date,
 * each a private field behind an unchecked get/set property. Cost and price are decimal, so
 * base-10 money fractions stay exact. Until they are set, the description is null and the date is
 * DateTime.MinValue.
 */
using System;


namespace SalonDB
{
    public class Items
    {
        private int item_id;
        private int item_type;
        private decimal item_cost;
        private decimal item_price;
        private string item_description;
        

        private DateTime item_reg_date;

        public int Item_id
        {
            get { return item_id; }
            set { item_id = value; }
        }

        public int Item_type
        {
            get { return item_type; }
            set { item_type = value; }
        }

        public decimal Item_cost
        {
            get { return item_cost; }
            set { item_cost = value; }
        }

        public decimal Item_price
        {
            get { return item_price; }
            set { item_price = value; }
        }

        public string Item_description
        {
            get { return item_description; }
            set { item_description = value; }
        }

        public DateTime Item_reg_date
        {
            get { return item_reg_date; }
            set { item_reg_date = value; }
        }
    }
}
