/*
 * Shows modal messages through a MessageBoxWindow instead of the system message box and turns the
 * answer back into a MessageBoxResult. Each Show call builds a new window and copies in the text,
 * title, button set and image. It then blocks in ShowDialog until the window closes and passes the
 * window's ReturnValue text to switchMsg.
 */
using System.Windows;

namespace SalonDB
{
    public static class MyMessageBox
    {
        /// <summary>
        /// Maps only the exact, case-sensitive texts OK, Yes, No and Cancel. Any other text,
        /// including null, matches no case and returns None.
        /// </summary>
        public static MessageBoxResult switchMsg(string inputMsg)
        {
            MessageBoxResult result = MessageBoxResult.None;
            switch (inputMsg)
            { 
                case "OK": 
                    result = MessageBoxResult.OK;
                    break;
                case "Yes":
                    result = MessageBoxResult.Yes;
                    break;
                case "No":
                    result = MessageBoxResult.No;
                    break;
                case "Cancel":
                    result = MessageBoxResult.Cancel;
                    break;
            }

            return result;
        }

        public static string STR_QUESTION = "QUESTION";
        public static string STR_INFORMATION = "INFORMATION";
        public static string STR_CONFIRM = "CONFIRM";
        public static string STR_ERROR = "ERROR";
        public static string STR_WARNING = "WARNING";

        public static MessageBoxResult Show(string message, string title, MessageBoxButton msgButton, MessageBoxImage msgImage)
        { 
            MessageBoxWindow msgWindow = new MessageBoxWindow();

            msgWindow.message = message;
            msgWindow.title = title;
            msgWindow.msgButton = msgButton;
            msgWindow.msgImage = msgImage;

            msgWindow.ShowDialog();

            return switchMsg(msgWindow.ReturnValue);
        }

        /// <summary>
        /// An OK-only message with a title and no icon.
        /// </summary>
        public static MessageBoxResult Show(string message, string title)
        {
            return Show(message, title, MessageBoxButton.OK, MessageBoxImage.None);
        }

        /// <summary>
        /// Builds the window itself with an empty title, giving the same result as calling the
        /// two-argument overload with string.Empty.
        /// </summary>
        public static MessageBoxResult Show(string message)
        {
            MessageBoxWindow msgWindow = new MessageBoxWindow();

            msgWindow.message = message;
            msgWindow.title = string.Empty;
            msgWindow.msgButton = MessageBoxButton.OK;
            msgWindow.msgImage = MessageBoxImage.None;

            msgWindow.ShowDialog();

            return switchMsg(msgWindow.ReturnValue);
        }
    }
}
