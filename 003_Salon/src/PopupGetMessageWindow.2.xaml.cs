/*
 * Prompts for a line of text in a full-screen window whose on-screen keyboard popup is opened at
 * construction. Key buttons feed the focused element, which is txtBoxValue once the window loads.
 * The enter button copies its text into returnValue with DialogResult true, and cancel returns
 * false.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SalonDB;
using System.Windows.Interop;
using System.Windows.Input;
using Microsoft.WindowsAPICodePack.Shell;
using MySql.Data.MySqlClient;
using System.IO.Ports;

using System.Windows.Controls.Primitives;

namespace Salon
{
    /// <summary>
    /// PopupGetMessageWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PopupGetMessageWindow : Window
    {
        public Pos pos;
        public string titleName;
        public string returnValue;




        public PopupGetMessageWindow()
        {
            InitializeComponent();

            Util.FullScreen(this);

            this.PopKeyboard.IsOpen = true;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            titleWindow.Content = titleName;


            this.txtBoxValue.Focus();
        }

        private void btnKey_Click(object sender, RoutedEventArgs e)
        {
           
           
            // Backspace is sent as a synthesized KeyDown through the input manager, so the focused
            // text box deletes as if the physical key were pressed.
            if (((Button)sender).Name == "btnBackSpace")
            {


                Key key = Key.Back;


                KeyEventArgs e2 = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, key);
                e2.RoutedEvent = Keyboard.KeyDownEvent;
                InputManager.Current.ProcessInput(e2);

            }
            else
            {
                // Any other key raises TextInput on the focused element with the button's content,
                // so a button labelled "7" inserts 7.
                String key = ((Button)sender).Content.ToString();

                var focusedElement = Keyboard.FocusedElement;
                if (focusedElement != null)
                {
                    var routedEvent = TextCompositionManager.TextInputEvent;
                    focusedElement.RaiseEvent(
                        new TextCompositionEventArgs(
                            InputManager.Current.PrimaryKeyboardDevice,
                            new TextComposition(InputManager.Current, focusedElement, key)
                        )
                        { RoutedEvent = routedEvent }
                    );
                }
            }

        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void btnENT_Click(object sender, RoutedEventArgs e)
        {
            returnValue = txtBoxValue.Text.ToString();
            // Setting DialogResult closes a window opened with ShowDialog, so no Close call is
            // needed here.
            this.DialogResult = true;
        }

        private void ClosePopupKeyboard_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
