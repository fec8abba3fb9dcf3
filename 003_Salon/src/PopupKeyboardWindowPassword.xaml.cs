/*
 * Collects masked text through an on-screen keyboard in a full-screen window and, when the caller
 * enables it, fills the box from a card swipe. Key buttons send their caption as text input to the
 * focused PasswordBox, while Caps and the layout switch rewrite the letter buttons' captions in
 * place. The caller sets Options, inputText, threadMSR and pos before showing the window.
 * Window_Loaded preloads the box and starts a BackgroundWorker that polls the stripe reader, and
 * each poll that finishes without error copies the account number into the box and starts a new worker. Enter or
 * Close disables the reader and detaches the worker, and only Enter writes the box back to
 * inputText.
 */
using SalonDB;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Salon
{
    public partial class PopupKeyboardWindowPassword : Window
    {
        /// <summary>
        /// Holds an EnumInput.Type value cast to int; it picks the format hint on load and whether
        /// tabs and line breaks are stripped from the input.
        /// </summary>
        public int Options { get; set; }
        public enum keyboardType
        {
            KeyAlphabetSort,
            KeyKeyboardSort
        }
        /// <summary>
        /// Supplies the stripe reader through pos.MSR; whenever threadMSR is true it must be set
        /// before the window loads, because the load, Enter and Close paths dereference it.
        /// </summary>
        public Pos pos;
        /// <summary>
        /// Opt-in flag from the caller; the reader is polled only when this is true, the global
        /// swipe setting is on and pos.MSR exists.
        /// </summary>
        public bool threadMSR = false;
        /// <summary>
        /// Serves as both input and result: it is preloaded into the box on load and replaced by
        /// the box contents only on Enter, so closing with X hands the caller back its original
        /// value.
        /// </summary>
        public string inputText;
        private keyboardType currentKeyboardType = keyboardType.KeyAlphabetSort;
        /// <summary>
        /// Starts true because the XAML captions are upper case and use the caps-on punctuation (@,
        /// : and -).
        /// </summary>
        private bool KeyCapsLock = true;
        /// <summary>
        /// Set on the UI thread and read by the polling loop on the worker thread; volatile keeps
        /// the loop from holding on to a stale false.
        /// </summary>
        private volatile bool _shouldStop;
        /// <summary>
        /// Replaced by a new instance on every enableSwipeCard call, so it always refers to the
        /// latest poll.
        /// </summary>
        private BackgroundWorker backWorker;

        public PopupKeyboardWindowPassword()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Uses the same teardown as Enter: it disables the reader, which also ends the polling
            // loop's condition, and detaches the worker, but it leaves inputText untouched.
            if (threadMSR && Global.AvailOposSwipeCard && pos.MSR != null)
            {
                disableMSR();
                stopBackGroundThread();
            }
            Close();
        }

        #region event

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            txtBoxInputText.Password = inputText;
            // Selecting the preloaded text lets the first key press replace it.
            txtBoxInputText.SelectAll();
            txtBoxInputText.Focus();
            // The swipe poll starts only under the same three conditions that Enter and Close
            // check before tearing it down.
            if (threadMSR && Global.AvailOposSwipeCard && pos.MSR != null)
            {
                enableSwipeCard();
            }
            if (Options == (int)EnumInput.Type.DateBirthDay)
            {
                lblFormat.Content = " Input Format : MM/DD/YYYY";
            }
            // For a card, the hint shows the last six characters behind eight asterisks, so
            // "4111111111111111" gives "********111111"; an empty value leaves the hint blank.
            if (Options == (int)EnumInput.Type.Card)
            {
                if(inputText.Length == 0)
                {
                    return;
                }
                lblFormat.Content = "********" + inputText.Substring(Math.Max(0, inputText.Length - 6));
            }
        }
        private void btnKey_Click(object sender, RoutedEventArgs e)
        {
            string name= ((Button)sender).Name;
            string text =((Button)sender).Content.ToString();
            // Buttons are styled non-focusable in the XAML, so keyboard focus stays on the
            // PasswordBox and it receives the text sent here.
            var target = Keyboard.FocusedElement;
            var routedEvent = TextCompositionManager.TextInputEvent; // Change to PreviewTextInputEvent to trigger Preview events

            // Raises a text composition that carries the button caption, for example "a" after
            // Caps is turned off, so the box inserts it as if it were typed; the space key sends
            // its " " caption the same way.
            target.RaiseEvent(
            new TextCompositionEventArgs(
                InputManager.Current.PrimaryKeyboardDevice,
                new TextComposition(InputManager.Current, target, text))
            { RoutedEvent = routedEvent });
        }
        private void btnCapsLock_Click(object sender, RoutedEventArgs e)
        {
            if (KeyCapsLock == false)
            {//off
                KeyCapsLock = true;
            }
            else
            {//on
                KeyCapsLock = false;
            }
            // Changes the case of whichever layout is showing, so Caps works on both layouts.
            matchKey(KeyCapsLock);
        }
        /// <summary>
        /// Each press alternates between layouts: from the starting state the letters are laid out
        /// A to Z in reading order, the next press puts them back in their QWERTY positions, and
        /// the stored value decides which layout the next press applies.
        /// </summary>
        private void btnSwtichKeyboard_Click(object sender, RoutedEventArgs e)
        {
            //자판순서<->알파벳순서
            if (currentKeyboardType == keyboardType.KeyAlphabetSort)
            {
                currentKeyboardType = keyboardType.KeyKeyboardSort;//자판순서
                setKeyboarLayoutAlphabetSort();
            }
            else if (currentKeyboardType == keyboardType.KeyKeyboardSort)
            {
                currentKeyboardType = keyboardType.KeyAlphabetSort;//알파벳순서
                setKeyboarLayoutKeyboardSort();
            }
            // The layout methods always write upper-case captions, so the case is reapplied from
            // KeyCapsLock afterwards.
            matchKey(KeyCapsLock);
        }
        #endregion
        #region Method

        /// <summary>
        /// Places the letters A to Z in reading order across the three letter rows: btn11 to btn1a
        /// get A to J, btn21 to btn29 get K to S, and btn31 to btn37 get T to Z.
        /// </summary>
        private void setKeyboarLayoutAlphabetSort()
        {
            btn21.Content = "K";
            btn35.Content = "X";
            btn33.Content = "V";
            btn23.Content = "M";

            btn13.Content = "C";
            btn24.Content = "N";
            btn25.Content = "O";
            btn26.Content = "P";

            btn18.Content = "H";
            btn27.Content = "Q";
            btn28.Content = "R";
            btn29.Content = "S";

            btn37.Content = "Z";
            btn36.Content = "Y";
            btn19.Content = "I";
            btn1a.Content = "J";

            btn11.Content = "A";
            btn14.Content = "D";
            btn22.Content = "L";
            btn15.Content = "E";

            btn17.Content = "G";
            btn34.Content = "W";
            btn12.Content = "B";
            btn32.Content = "U";

            btn16.Content = "F";
            btn31.Content = "T";
        }

        /// <summary>
        /// Puts every letter back in its QWERTY position, which matches the captions declared in
        /// the XAML.
        /// </summary>
        private void setKeyboarLayoutKeyboardSort()
        {
            btn21.Content = "A";
            btn35.Content = "B";
            btn33.Content = "C";
            btn23.Content = "D";

            btn13.Content = "E";
            btn24.Content = "F";
            btn25.Content = "G";
            btn26.Content = "H";

            btn18.Content = "I";
            btn27.Content = "J";
            btn28.Content = "K";
            btn29.Content = "L";

            btn37.Content = "M";
            btn36.Content = "N";
            btn19.Content = "O";
            btn1a.Content = "P";

            btn11.Content = "Q";
            btn14.Content = "R";
            btn22.Content = "S";
            btn15.Content = "T";

            btn17.Content = "U";
            btn34.Content = "V";
            btn12.Content = "W";
            btn32.Content = "X";

            btn16.Content = "Y";
            btn31.Content = "Z";
        }

        /// <summary>
        /// Changes only the case of the letter captions; the three punctuation keys swap symbols
        /// instead, so btnAt sends "@" with caps on and "$" with caps off.
        /// </summary>
        private void matchKey(bool pushedKeyCapsLockKey)
        {
            if (pushedKeyCapsLockKey)//대문자
            {
                btn21.Content = btn21.Content.ToString().ToUpper();
                btn35.Content = btn35.Content.ToString().ToUpper();
                btn33.Content = btn33.Content.ToString().ToUpper();
                btn23.Content = btn23.Content.ToString().ToUpper();

                btn13.Content = btn13.Content.ToString().ToUpper();
                btn24.Content = btn24.Content.ToString().ToUpper();
                btn25.Content = btn25.Content.ToString().ToUpper();
                btn26.Content = btn26.Content.ToString().ToUpper();

                btn18.Content = btn18.Content.ToString().ToUpper();
                btn27.Content = btn27.Content.ToString().ToUpper();
                btn28.Content = btn28.Content.ToString().ToUpper();
                btn29.Content = btn29.Content.ToString().ToUpper();

                btn37.Content = btn37.Content.ToString().ToUpper();
                btn36.Content = btn36.Content.ToString().ToUpper();
                btn19.Content = btn19.Content.ToString().ToUpper();
                btn1a.Content = btn1a.Content.ToString().ToUpper();

                btn11.Content = btn11.Content.ToString().ToUpper();
                btn14.Content = btn14.Content.ToString().ToUpper();
                btn22.Content = btn22.Content.ToString().ToUpper();
                btn15.Content = btn15.Content.ToString().ToUpper();

                btn17.Content = btn17.Content.ToString().ToUpper();
                btn34.Content = btn34.Content.ToString().ToUpper();
                btn12.Content = btn12.Content.ToString().ToUpper();
                btn32.Content = btn32.Content.ToString().ToUpper();

                btn16.Content = btn16.Content.ToString().ToUpper();
                btn31.Content = btn31.Content.ToString().ToUpper();

                btnComma.Content = ":";
                btnAt.Content = "@";
                btnDash.Content = "-";
            }
            else
            {//소문자
                btn21.Content = btn21.Content.ToString().ToLower();
                btn35.Content = btn35.Content.ToString().ToLower();
                btn33.Content = btn33.Content.ToString().ToLower();
                btn23.Content = btn23.Content.ToString().ToLower();

                btn13.Content = btn13.Content.ToString().ToLower();
                btn24.Content = btn24.Content.ToString().ToLower();
                btn25.Content = btn25.Content.ToString().ToLower();
                btn26.Content = btn26.Content.ToString().ToLower();

                btn18.Content = btn18.Content.ToString().ToLower();
                btn27.Content = btn27.Content.ToString().ToLower();
                btn28.Content = btn28.Content.ToString().ToLower();
                btn29.Content = btn29.Content.ToString().ToLower();

                btn37.Content = btn37.Content.ToString().ToLower();
                btn36.Content = btn36.Content.ToString().ToLower();
                btn19.Content = btn19.Content.ToString().ToLower();
                btn1a.Content = btn1a.Content.ToString().ToLower();

                btn11.Content = btn11.Content.ToString().ToLower();
                btn14.Content = btn14.Content.ToString().ToLower();
                btn22.Content = btn22.Content.ToString().ToLower();
                btn15.Content = btn15.Content.ToString().ToLower();

                btn17.Content = btn17.Content.ToString().ToLower();
                btn34.Content = btn34.Content.ToString().ToLower();
                btn12.Content = btn12.Content.ToString().ToLower();
                btn32.Content = btn32.Content.ToString().ToLower();

                btn16.Content = btn16.Content.ToString().ToLower();
                btn31.Content = btn31.Content.ToString().ToLower();

                btnComma.Content = ",";
                btnAt.Content = "$";
                btnDash.Content = "+";
            }
        }

        private void btnBackSpace_Click(object sender, RoutedEventArgs e)
        {
            // Builds a Back key-down and routes it through the input manager, so the focused
            // PasswordBox deletes a character as if a real key were pressed; the RepeatButton in
            // the XAML repeats this while it is held.
            var key = Key.Back;
            var keyEvent = new KeyEventArgs(Keyboard.PrimaryDevice, (Keyboard.PrimaryDevice).ActiveSource, 0, key)
            {
                RoutedEvent = Keyboard.KeyDownEvent
            };
            InputManager.Current.ProcessInput(keyEvent);
        }

        private void btnEnter_Click(object sender, RoutedEventArgs e)
        {
            // The value is copied before teardown so that the typed or swiped value is what the
            // caller reads after Close.
            inputText = txtBoxInputText.Password;
            if (threadMSR && Global.AvailOposSwipeCard && pos.MSR != null)
            {
                disableMSR();
                stopBackGroundThread();
            }
            Close();
        }
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            txtBoxInputText.Clear();
        }
        private void stopBackGroundThread()
        {
            // Only a running worker is torn down; detaching RunWorkerCompleted stops
            // worker_RunWorkerCompleted from reading the card and starting yet another worker
            // after the window closes.
            if (backWorker.IsBusy)
            {
                // The polling loop never checks CancellationPending, so this flag is what makes it
                // leave early.
                _shouldStop = true;
                backWorker.CancelAsync();
                backWorker.RunWorkerCompleted -= worker_RunWorkerCompleted;
                backWorker.DoWork -= worker_DoWork;
                backWorker.Dispose();
            }
            GC.Collect();
        }

        private void enableSwipeCard()
        {
            // Builds a fresh worker on every call; the completed handler calls back here to re-arm
            // after every swipe.
            if (threadMSR)
            {
                backWorker = new BackgroundWorker();
                backWorker.DoWork += worker_DoWork;
                backWorker.RunWorkerCompleted += worker_RunWorkerCompleted;
                backWorker.WorkerSupportsCancellation = true;
                backWorker.RunWorkerAsync();
            }
        }
        /// <summary>
        /// worker_DoWork running when swipeCard
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            processCardAccount();
        }

        /// <summary>
        /// Runs on the UI thread that started the worker, so it can write the PasswordBox; a later
        /// swipe overwrites the earlier number instead of appending to it.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                MyMessageBox.Show(e.Error.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            Card card = new Card();
            Util.getCardInfoFromMSR(card, pos);
            txtBoxInputText.Password = card.CardAccountNumber;
            enableSwipeCard();
        }

        private void enableMSR()
        {
            pos.MSR.activeMsr.DeviceEnabled = true;
            pos.MSR.activeMsr.DataEventEnabled = true;
        }
        /// <summary>
        /// Clearing DataEventEnabled here also makes the polling loop's condition false, so calling
        /// this from the UI thread ends a poll in progress.
        /// </summary>
        private void disableMSR()
        {
            pos.MSR.activeMsr.DeviceEnabled = false;
            pos.MSR.activeMsr.DataEventEnabled = false;
        }
        /// <summary>
        /// Runs on the worker thread: it enables the reader, then spins until DataEventEnabled goes
        /// false or _shouldStop is set, and afterwards disables the reader again.
        /// </summary>
        private void processCardAccount()
        {
            if (Global.AvailOposSwipeCard && pos.MSR != null)
            {
                enableMSR();
            }

            try
            {
                while (pos.MSR.activeMsr.DataEventEnabled)
                {
                    if (_shouldStop)
                    {
                        break;
                    }
                    if (pos.MSR.activeMsr.DataEventEnabled == false && string.IsNullOrEmpty(pos.MSR.activeMsr.AccountNumber) == false)
                    {
                        break;
                    }
                }
            }
            catch (Exception er)
            {
                // An error is shown in a message box on the UI thread, and the method still falls
                // through to disable the reader, so the completed handler and re-arming still follow.
                Dispatcher.Invoke(new Action(() => MyMessageBox.Show(er.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error)));
            }

            if (Global.AvailOposSwipeCard && pos.MSR != null)
            {
                disableMSR();
            }
        }
        #endregion
        #region textBox properties
        /// <summary>
        /// Wired to the PasswordBox's PasswordChanged event; for number input it strips tabs,
        /// newlines and carriage returns, so a tab typed between 12 and 34 leaves 1234.
        /// </summary>
        private void txtBoxInputText_TextChanged(object sender, RoutedEventArgs e)
        {
            if(Options == (int)EnumInput.Type.Number){
                string cleaned = System.Text.RegularExpressions.Regex.Replace(txtBoxInputText.Password, @"\t|\n|\r", "");
                if (cleaned != txtBoxInputText.Password)
                {
                    txtBoxInputText.Password = cleaned;
                }
            }
        }

        /// <summary>
        /// Wired to the hidden txtBoxInputTextShow TextBox, but it applies the same cleanup to the
        /// PasswordBox rather than to that TextBox.
        /// </summary>
        private void txtBoxInputText_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (Options == (int)EnumInput.Type.Number)
            {
                txtBoxInputText.Password = System.Text.RegularExpressions.Regex.Replace(txtBoxInputText.Password, @"\t|\n|\r", "");
            }

        }
        #endregion

    }
}
