/*
 * Runs a full-screen on-screen keyboard that edits one text box and hands the result back through
 * the public inputText field, and can also fill the box from a magnetic stripe reader. The caller
 * sets Options and inputText, plus pos, threadMSR and Amount when needed, before the window loads.
 * Window_Loaded copies inputText into the box and picks the format hint; for Options 88 or 89 it
 * disables the letter and most symbol keys. Each key click injects text or a Backspace press into
 * the focused element, and txtBoxInputText_TextChanged then strips or rejects characters according
 * to Options, restoring a saved copy when a limit is broken. With card reading on, a
 * BackgroundWorker polls the reader, and each completion writes the account number into the box
 * and starts the next worker until Enter or Close stops it.
 */
using Microsoft.PointOfService;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Text.RegularExpressions;
using System.ComponentModel;
using SalonDB;

namespace Salon
{
    /// <summary>
    /// PopupKeyboardWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PopupKeyboardWindow : Window
    {


        // Constructor
        public PopupKeyboardWindow()
        {
            this.InitializeComponent();
            Util.FullScreen(this);
        }



        /// <summary>
        /// Must be set whenever threadMSR is true and Global.AvailOposSwipeCard holds, because
        /// Loaded, Close, Enter and the worker all read pos.MSR before anything else.
        /// </summary>
        public Pos pos;
        /// <summary>
        /// When true, and the global swipe flag is on, the window polls the card reader for as long
        /// as it is open and drops each swiped account number into the box.
        /// </summary>
        public bool threadMSR = false;
        /// <summary>
        /// Upper limit used only when Options is 89; a value of 0 or less turns the limit off, e.g.
        /// with Amount 50 the entry 50.01 is rejected while 50 is kept.
        /// </summary>
        public double Amount;

        /// <summary>
        /// Builds the same controls but, unlike the parameterless constructor, does not call
        /// Util.FullScreen; everything else is set through the public fields and Options
        /// afterwards.
        /// </summary>
        public PopupKeyboardWindow(int SecondDisplay)
        {
            InitializeComponent();
        }

        //////////////////////////////////////////////////////////////////////////////
        //
        // Close Button
        //
        ///////////////////////////////////////////////////////////////////////////////
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Stops the reader and the polling worker before closing, so no completion handler
            // writes into a closed window; the conditions match the ones that started the worker
            // in Window_Loaded.
            if(threadMSR && SalonDB.Global.AvailOposSwipeCard)
            {
                if(pos.MSR != null)
                {
                    disableMSR();
                    stopBackGroundThread();
                }
            }

            // Closing does not copy the box into inputText, so inputText keeps the value passed
            // in; only in modes 88 and 89 with an empty box is it replaced by "-1".
            if (Options == 88 || Options == 89)
            {
                if (this.txtBoxInputText.Text == "")
                {
                    this.inputText = "-1";
                }
            }
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Setting Text raises TextChanged, so the filters for the current Options also apply
            // to the preset value.
            this.txtBoxInputText.Text = this.inputText;
            this.txtBoxInputText.Select(this.txtBoxInputText.Text.Length, 0);
            // Focus must be on the box because key clicks deliver their text to
            // Keyboard.FocusedElement.
            this.txtBoxInputText.Focus();

            if (threadMSR && SalonDB.Global.AvailOposSwipeCard)
            {
                if(pos.MSR != null)
                {
                    // Starts the first polling worker; each completion starts the next one, so
                    // polling runs until Enter or Close calls stopBackGroundThread.
                    enableSwipeCard();
                }
            }

            if (this.Options == (int)EnumInput.Type.DateBirthDay)
            {
                this.lblFormat.Content = " Input Format : MM/DD/YYYY";
            }

            // Options 3 only changes the hint text; no filter in TextChanged checks this format.
            if (this.Options == 3)
            {
                this.lblFormat.Content = " Input Format : HH:MM AM(or PM)";
            }

            if (this.Options == 88 || this.Options == 89)
            {
                disableAlphaKeyboards();
            }
        }

        /// <summary>
        /// Disables the letter grid together with the at, comma, caps, space, underscore, slash,
        /// switch, dash and Clear keys, and paints them black; keys not touched here, such as Dot,
        /// BackSpace and Enter, keep working.
        /// </summary>
        private void disableAlphaKeyboards()
        {
            btn11.IsEnabled = false;
            btn12.IsEnabled = false;
            btn13.IsEnabled = false;
            btn14.IsEnabled = false;
            btn15.IsEnabled = false;
            btn16.IsEnabled = false;
            btn17.IsEnabled = false;
            btn18.IsEnabled = false;
            btn19.IsEnabled = false;
            btn1a.IsEnabled = false;
            btn21.IsEnabled = false;
            btn22.IsEnabled = false;
            btn23.IsEnabled = false;
            btn24.IsEnabled = false;
            btn25.IsEnabled = false;
            btn26.IsEnabled = false;
            btn27.IsEnabled = false;
            btn28.IsEnabled = false;
            btn29.IsEnabled = false;
            btn31.IsEnabled = false;
            btn32.IsEnabled = false;
            btn33.IsEnabled = false;
            btn34.IsEnabled = false;
            btn35.IsEnabled = false;
            btn36.IsEnabled = false;
            btn37.IsEnabled = false;

            btnAt.IsEnabled = false;
            btnComma.IsEnabled = false;
            btnCapsLock.IsEnabled = false;
            btnSpace.IsEnabled = false;
            btnUnderBar.IsEnabled = false;
            btnSlash.IsEnabled = false;

            btnSwtichKeyboard.IsEnabled = false;


            btnDash.IsEnabled = false;
            btnClear.IsEnabled = false;

            btn11.Background = Brushes.Black;
            btn12.Background = Brushes.Black;
            btn13.Background = Brushes.Black;
            btn14.Background = Brushes.Black;
            btn15.Background = Brushes.Black;
            btn16.Background = Brushes.Black;
            btn17.Background = Brushes.Black;
            btn18.Background = Brushes.Black;
            btn19.Background = Brushes.Black;
            btn1a.Background = Brushes.Black;
            btn21.Background = Brushes.Black;
            btn22.Background = Brushes.Black;
            btn23.Background = Brushes.Black;
            btn24.Background = Brushes.Black;
            btn25.Background = Brushes.Black;
            btn26.Background = Brushes.Black;
            btn27.Background = Brushes.Black;
            btn28.Background = Brushes.Black;
            btn29.Background = Brushes.Black;
            btn31.Background = Brushes.Black;
            btn32.Background = Brushes.Black;
            btn33.Background = Brushes.Black;
            btn34.Background = Brushes.Black;
            btn35.Background = Brushes.Black;
            btn36.Background = Brushes.Black;
            btn37.Background = Brushes.Black;

            btnAt.Background = Brushes.Black;
            btnComma.Background = Brushes.Black;
            btnCapsLock.Background = Brushes.Black;
            btnSpace.Background = Brushes.Black;
            btnUnderBar.Background = Brushes.Black;
            btnSlash.Background = Brushes.Black;

            btnSwtichKeyboard.Background = Brushes.Black;


            btnDash.Background = Brushes.Black;
            btnClear.Background = Brushes.Black;

            // In mode 88 the dot key is painted black but its IsEnabled is not changed; in mode 89
            // it keeps its look, and TextChanged limits mode 89 to two decimals.
            if(Options == 88)
            {
                btnDot.Background = Brushes.Black;
            }

            // Width 0 hides btn1a; BackSpace then takes Enter's width and left margin so the two
            // line up.
            btn1a.Width = 0;
            btnBackSpace.Width = btnEnter.Width;
            btnBackSpace.Margin = new Thickness(btnEnter.Margin.Left, btnBackSpace.Margin.Top, btnBackSpace.Margin.Right, btnBackSpace.Margin.Bottom);
        }


        /// <summary>
        /// Input mode chosen by the caller: EnumInput.Type values pick the date hint and the Number
        /// and Card filters, 3 picks the time hint, and 88 and 89 select the numeric limits in
        /// TextChanged and the "-1" result for an empty entry.
        /// </summary>
        public int Options { get; set; }


        public enum keyboardType
        {
            KeyAlphabetSort, KeyKeyboardSort
        }

        /// <summary>
        /// Starts as KeyAlphabetSort, the enum's default value; btnSwtichKeyboard_Click flips it on
        /// each press and relabels the letter buttons.
        /// </summary>
        private keyboardType currentKeyboardType;


        /// <summary>
        /// Types the clicked button's label as if from a real keyboard: a TextInput event carrying
        /// the label is raised on the focused element, so the box inserts it at the caret like
        /// typed text.
        /// </summary>
        private void btnKey_Click(object sender, RoutedEventArgs e)
        {
            var button = (Button)sender;
            #region 알파벳 or 숫자
            string result = button.Content.ToString();
            #endregion

            var inputElement = Keyboard.FocusedElement;

            var routedEvent = TextCompositionManager.TextInputEvent;
            // The text before the insert is saved so TextChanged can put it back when the new
            // character breaks a limit of mode 88 or 89; e.g. with Amount 50, typing 5 then 6
            // gives 56, which is reverted to 5.
            stringBackupBeforeUpdate = this.txtBoxInputText.Text;
            inputElement.RaiseEvent(new TextCompositionEventArgs(Keyboard.PrimaryDevice, new TextComposition(InputManager.Current, inputElement, result)) { RoutedEvent = routedEvent });
        }

        //////////////////////////////////////////////////////////////////////////////
        //
        // CapsLock Key
        //
        //
        ///////////////////////////////////////////////////////////////////////////////
        private bool KeyCapsLock = true;
        /// <summary>
        /// KeyCapsLock starts true (upper case); each press flips it, and matchKey rewrites every
        /// letter and the three shifted symbol keys to match.
        /// </summary>
        private void btnCapsLock_Click(object sender, RoutedEventArgs e)
        {
            if (KeyCapsLock == false)
            {
                this.KeyCapsLock = true; // Upper Case 
            }
            else if (KeyCapsLock == true)
            {
                this.KeyCapsLock = false; // Lower Case 
            }
            matchKey(KeyCapsLock);
        }
        //////////////////////////////////////////////////////////////////////////////
        //
        // Swtich Key
        //
        //
        ///////////////////////////////////////////////////////////////////////////////
        private void btnSwtichKeyboard_Click(object sender, RoutedEventArgs e)
        {
            // The first press from the default state records KeyKeyboardSort and lays the letters
            // out A to Z in button order; the next press records KeyAlphabetSort and lays them out
            // in QWERTY rows.
            if (currentKeyboardType == keyboardType.KeyAlphabetSort) // 알파벳 -> ABCD
            {
                currentKeyboardType = keyboardType.KeyKeyboardSort;
                setKeyboarLayoutAlphabetSort();
            }
            else if (currentKeyboardType == keyboardType.KeyKeyboardSort) // ABCD -> 알파벳
            {
                currentKeyboardType = keyboardType.KeyAlphabetSort;
                setKeyboarLayoutKeyboardSort();
            }
            // Both layout methods write upper-case letters, so the current case is applied again
            // afterwards.
            matchKey(KeyCapsLock);
        }
        //////////////////////////////////////////////////////////////////////////////
        //
        // setKeyboarLayoutAlphabetSort
        //
        //
        ///////////////////////////////////////////////////////////////////////////////
        private void setKeyboarLayoutAlphabetSort()
        {
            // Assigns letters in button order: btn11 to btn1a get A to J, btn21 to btn29 get K to
            // S, and btn31 to btn37 get T to Z, so the 26 buttons cover the alphabet once.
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
        //////////////////////////////////////////////////////////////////////////////
        //
        // setKeyboarLayoutKeyboardSort
        //
        //
        ///////////////////////////////////////////////////////////////////////////////
        private void setKeyboarLayoutKeyboardSort()
        {
            // Row one, btn11 to btn1a, gets QWERTYUIOP; row two, btn21 to btn29, gets ASDFGHJKL;
            // row three, btn31 to btn37, gets ZXCVBNM.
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
        //////////////////////////////////////////////////////////////////////////////
        //
        // Upper 인지 Lower 인지에 따라 버튼의 Letter 바꾸기
        //
        //
        ///////////////////////////////////////////////////////////////////////////////
        private void matchKey(bool pushedKeyCapsLockKey) //CapsLock 키가 눌러졌을때
        {
            // Changes only the case, never which letter a button holds, so it works after either
            // layout; e.g. a button showing q becomes Q.
            if (pushedKeyCapsLockKey == true)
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

                // In upper case the comma, at and dash keys type ':', '@' and '-'; the lower-case
                // branch below gives ',', '$' and '+'.
                btnComma.Content = ":";
                btnAt.Content = "@";
                btnDash.Content = "-";
            }

            else
            {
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

        //////////////////////////////////////////////////////////////////////////////
        //
        // BackSpace KEY
        //
        //
        ///////////////////////////////////////////////////////////////////////////////
        private void btnBackSpace_Click(object sender, RoutedEventArgs e)
        {
            var backKey = Key.Back;
            // Backspace is sent as a KeyDown for Key.Back through InputManager, which routes it to
            // the focused element so the box deletes the character before the caret; 0 is passed
            // as the event timestamp.
            KeyEventArgs backDownInput = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, backKey) { RoutedEvent = Keyboard.KeyDownEvent };
            InputManager.Current.ProcessInput(backDownInput);
        }



        //////////////////////////////////////////////////////////////////////////////
        //
        // Enter
        //
        //
        ///////////////////////////////////////////////////////////////////////////////
        public string inputText;
        /// <summary>
        /// inputText is both the preset read in Window_Loaded and the result left when the window
        /// closes; Enter is the only place that copies the box into it.
        /// </summary>
        private void btnEnter_Click(object sender, RoutedEventArgs e)
        {
            inputText = this.txtBoxInputText.Text;
            // An empty box in mode 88 or 89 yields "-1" instead of an empty string.
            if (Options == 88 || Options == 89)
            {
                if (this.txtBoxInputText.Text == "")
                {
                    this.inputText = "-1";
                }
            }
            if (threadMSR && SalonDB.Global.AvailOposSwipeCard)
            {
                if(pos.MSR != null)
                {
                    disableMSR();
                    stopBackGroundThread();
                }
            }
            this.Close();
        }

        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            // Clearing raises TextChanged with an empty box, which every filter lets through.
            this.txtBoxInputText.Clear();
        }

        /// <summary>
        /// Text of the box just before the last on-screen key inserted a character; TextChanged
        /// restores it when a limit is broken, and only btnKey_Click updates it.
        /// </summary>
        private string stringBackupBeforeUpdate = "";
        private void txtBoxInputText_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                this.txtBoxInputText.Text.Replace("?", "").Replace(";", "");
                if (this.Options == (int)EnumInput.Type.Number)
                {
                    // Number mode strips tabs and line breaks, e.g. "123\r\n" becomes "123".
                    this.txtBoxInputText.Text = Regex.Replace(this.txtBoxInputText.Text, @"\t|\n|\r", "");
                }
                if (this.Options == (int)EnumInput.Type.Card)
                {
                    // Card mode removes ';' and '?' and then tabs and line breaks, e.g. ";1234?"
                    // becomes "1234".
                    this.txtBoxInputText.Text = Regex.Replace(this.txtBoxInputText.Text, @"[;?]", "");
                    this.txtBoxInputText.Text = Regex.Replace(this.txtBoxInputText.Text, @"\t|\n|\r|", "");
                }
                if (this.Options == 88)
                {
                    if(this.txtBoxInputText.Text != "")
                    {
                        // The '$' sign is removed before parsing, so "$100" passes while "100.5"
                        // or "$120" brings back the saved text; text that cannot be parsed, such
                        // as a lone ".", throws and ends in the catch below.
                        if (Convert.ToDecimal(this.txtBoxInputText.Text.Replace("$", "")) > 100)
                        {
                            this.txtBoxInputText.Text = this.stringBackupBeforeUpdate;
                            // Assigning Text moves the caret to the start, so it is put back at
                            // the end for the next key to append.
                            this.txtBoxInputText.SelectionStart = this.txtBoxInputText.Text.Length;
                            this.txtBoxInputText.SelectionLength = 0;
                            this.txtBoxInputText.Focus();
                        }
                    }
                }
                if (this.Options == 89)
                {
                    // An Amount of 0 or less disables this cap; with Amount 50, "50.01" reverts
                    // while "50" stays.
                    if(this.Amount > 0 && this.txtBoxInputText.Text != "" && this.Amount < Convert.ToDouble(this.txtBoxInputText.Text.ToString().Replace("$", "")))
                    {
                        this.txtBoxInputText.Text = this.stringBackupBeforeUpdate;
                        this.txtBoxInputText.SelectionStart = this.txtBoxInputText.Text.Length;
                        this.txtBoxInputText.SelectionLength = 0;
                        this.txtBoxInputText.Focus();
                    }

                    if(this.txtBoxInputText.Text != "")
                    {
                        // More than two digits after the first dot reverts the entry, e.g.
                        // "12.345" goes back to "12.34".
                        if (this.txtBoxInputText.Text.ToString().Contains(".") && this.txtBoxInputText.Text.ToString().Split('.')[1].Length > 2)
                        {
                            this.txtBoxInputText.Text = this.stringBackupBeforeUpdate;
                            this.txtBoxInputText.SelectionStart = this.txtBoxInputText.Text.Length;
                            this.txtBoxInputText.SelectionLength = 0;
                            this.txtBoxInputText.Focus();
                        }
                    }
                }
            }//end try
            catch (Exception err)
            {
                // Any error, such as a parse failure, is shown in a message box, and the box keeps
                // whatever text it had.
                MyMessageBox.Show("" + err.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }//end catch
        }

        #region MSR process

        /// <summary>
        /// Set on the UI thread and read by the polling loop on a worker thread, hence volatile.
        /// </summary>
        private volatile bool _shouldStop = false;
        /// <summary>
        /// Replaced by a new instance for every swipe cycle in enableSwipeCard.
        /// </summary>
        private BackgroundWorker backWorker;

        private void stopBackGroundThread()
        {
            // Acts only while the worker is running: it asks the loop to stop and detaches the
            // completion handler first, so the ending worker cannot start another one or write
            // into the box. backWorker is null until enableSwipeCard has run, so callers use the
            // same guards as Window_Loaded.
            if (backWorker.IsBusy)
            {
                _shouldStop = true;
                backWorker.CancelAsync();
                backWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
                backWorker.DoWork -= new DoWorkEventHandler(worker_DoWork);
                backWorker.Dispose();
            }
            GC.Collect();
        }

        private void enableSwipeCard()
        {
            if (threadMSR == true)
            {
                // Each call wires up and starts a fresh worker; WorkerSupportsCancellation must be
                // true, or CancelAsync in stopBackGroundThread throws.
                backWorker = new BackgroundWorker();
                backWorker.DoWork += new DoWorkEventHandler(worker_DoWork);
                backWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
                backWorker.WorkerSupportsCancellation = true;
                backWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread; an exception escaping it arrives in RunWorkerCompleted as
        /// e.Error.
        /// </summary>
        void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            processCardAccount();
        }

        /// <summary>
        /// Runs on the UI thread because the worker is always started from UI code. The swiped
        /// account number goes into the box and passes through the TextChanged rules of the current
        /// mode, then a new worker starts to wait for the next swipe. A worker that ended with an
        /// error shows it and starts no new one.
        /// </summary>
        void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Once stopBackGroundThread has detached this handler, none of this runs for the last
            // worker.
            if (e.Error != null)
            {
                MyMessageBox.Show(e.Error.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            Card card = new Card();
            // Util.getCardInfoFromMSR fills the card from the reader held by pos; only
            // CardAccountNumber is used here.
            Util.getCardInfoFromMSR(card, pos);

            this.txtBoxInputText.Text = card.CardAccountNumber;
            enableSwipeCard();
        }
        private void enableMSR()
        {
            // Both flags are set: DeviceEnabled lets the reader accept swipes, and
            // DataEventEnabled lets it deliver them as data events.
            pos.MSR.activeMsr.DeviceEnabled = true;
            pos.MSR.activeMsr.DataEventEnabled = true;
        }

        private void disableMSR()
        {
            // Clears the same two flags that enableMSR sets.
            pos.MSR.activeMsr.DeviceEnabled = false;
            pos.MSR.activeMsr.DataEventEnabled = false;
        }

        private void processCardAccount()
        {
            // Enables the reader, then spins on DataEventEnabled; under UPOS rules the device
            // clears that flag when it delivers a data event, which ends the loop after a swipe,
            // while _shouldStop ends it early when the window closes.
            if(SalonDB.Global.AvailOposSwipeCard && pos.MSR != null)
            {
                enableMSR();
            }

            try
            {
                while (pos.MSR.activeMsr.DataEventEnabled)
                {
                    if (_shouldStop) break;
                    if (pos.MSR.activeMsr.DataEventEnabled == false && !String.IsNullOrEmpty(pos.MSR.activeMsr.AccountNumber))
                        break;
                }
            }
            catch (Exception err)
            {
                // Dispatcher.Invoke shows the message on the UI thread because this code runs on
                // the worker thread.
                Dispatcher.Invoke(new Action(() => MyMessageBox.Show("" + err.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error)));
            }//end catch


            // The reader is switched off again whatever ended the loop, and this happens before
            // RunWorkerCompleted reads the card.
            if (SalonDB.Global.AvailOposSwipeCard && pos.MSR != null)
            {
                disableMSR();
            }
        }
        #endregion
    }//end class

}//end namespace
