/*
 * Plain data holder for a person's id, names and birthday text.
 */
namespace SalonDB
{
    public class Person
    {
        public int id { get; set; }
        public string first_name { get; set; }
        public string last_name { get; set; }
        public string birthday { get; set; }
    }
}
