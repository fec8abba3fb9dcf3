namespace Salon
{
    /// <summary>
    /// The input modes of the popup keyboards' Options, numbered as PopupKeyboardWindow reads them.
    /// </summary>
    public class EnumInput
    {
        public enum Type { Number = 1, DateBirthDay = 2, Card = 4 };
    }
}
