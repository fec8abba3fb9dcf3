namespace SalonDB
{
    /// <summary>
    /// One entry of a combo box: the value kept (ID) and the text shown (Value).
    /// </summary>
    public class ComboBoxData
    {
        public string ID { get; set; }
        public string Value { get; set; }
    }
}
