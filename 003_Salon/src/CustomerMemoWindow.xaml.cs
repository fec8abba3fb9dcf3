/*
 * Runs a full-screen dialog where staff type a client note on an on-screen keyboard and store it
 * through CustomerNote. The caller sets pos, selectedCustomer, and optionally selectedEmployee and
 * customerNote, before showing it. Window_Loaded reads them once to fill the header labels,
 * preload the note text and choose new or update mode. The key buttons cannot take focus, so focus
 * stays in txtBoxInputText, and each handler either raises a text-input event or injects a
 * key-down into WPF input processing aimed at that box. Save inserts or updates the note and
 * closes with DialogResult true only when the database call succeeds.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using SalonDB;

namespace Salon
{
    /// <summary>
    /// CustomerMemoWindow.xaml에 대한 상호 작용 논리
    /// </summary> 
    public partial class CustomerMemoWindow : Window
    {
        //////////////////////////////////////////////////////////enum list///////////////////////////////////////////////
        public enum memoStatus
        {
            /// <summary>
            /// NewMemo makes Save build and insert a fresh note; UpdateMemo makes Save rewrite the
            /// note the caller passed in.
            /// </summary>
            NewMemo = 0, UpdateMemo
        };

        public enum keyboardType
        {
            /// <summary>
            /// Only drives the alternation in btnSwtichKeyboard_Click; the field starts at
            /// KeyAlphabetSort, the zero value, while the buttons show the QWERTY captions declared
            /// in the XAML.
            /// </summary>
            KeyAlphabetSort = 0, KeyKeyboardSort = 1
        };

        /////////////////////////////////////////private, public variable///////////////////////////////////////////////        
        private bool KeyCapsLock = true;

        /// <summary>
        /// Must be set before the employee search button is used, because its employeeList feeds
        /// the selection dialog; that handler has no try block, so a null pos throws there.
        /// </summary>
        public Pos pos;
        /// <summary>
        /// Null means a new note will be created; a non-null note is shown for editing and updated
        /// in place on Save.
        /// </summary>
        public CustomerNote customerNote;
        /// <summary>
        /// Required for Save; when it is null the header stays empty and Save only shows an alert.
        /// </summary>
        public Customer selectedCustomer;
        /// <summary>
        /// Optional. Its Employee_id is stored on a new note, and -1 is stored when it is null; the
        /// search dialog may replace it.
        /// </summary>
        public Employee selectedEmployee;
        private keyboardType currentKeyboardType;
        /// <summary>
        /// Set from customerNote in Window_Loaded and read by Save; nothing else changes it.
        /// </summary>
        public memoStatus currentMemoStatus;

        /////////////////////////////////////////////////////////////method///////////////////////////////////////////////        
        public CustomerMemoWindow()
        {
            // The XAML button style sets Focusable to False, which keeps keyboard focus in the
            // text box when keys are tapped.
            InitializeComponent();
            Util.FullScreen(this);
        }        

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Reports cancellation to the ShowDialog caller; nothing is saved.
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// The mode depends only on whether a note was passed in, so customerNote must be assigned
        /// before the window loads.
        /// </summary>
        private void checkCurrentMemoStatus()
        {
            //신규 저장 모드

            if (customerNote == null)
            {
                currentMemoStatus = memoStatus.NewMemo;
            }
            //만약 수정모드라면
            else
            {
                currentMemoStatus = memoStatus.UpdateMemo;
            }
        }

        //윈도우가 로드될떄
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Any exception jumps to the error box
            // and skips the remaining steps, so later fields and the note text may stay empty.
            try
            {
                // 새로운 메모 인가 업데이트 메모 인가
                checkCurrentMemoStatus();               

                //직원이 선택되어 있다면
                if (selectedEmployee != null)
                {
                    // A preselected employee is fixed for this window, so the search button is
                    // hidden.
                    txtBoxEmployeeId.Text = selectedEmployee.Employee_id.ToString();
                    txtBoxEmployeeName.Text = selectedEmployee.Employee_name.ToString();
                    //조회버튼을 없앰
                    btnSearchEmployeeID.Visibility = Visibility.Collapsed;
                } 
                else
                {
                    //조회버튼을 보임
                    btnSearchEmployeeID.Visibility = Visibility.Visible;
                }

                // 고객을 선택했다면                
                if (selectedCustomer != null)
                {
                    txtBoxCustomerId.Text = selectedCustomer.Customer_id.ToString();
                    txtBoxCustomerName.Text = selectedCustomer.Customer_name;
                    //폰이 있다면 표기
                    if (!string.IsNullOrEmpty(selectedCustomer.Customer_mobile))
                    {                        
                        // The mobile string is parsed as a number and grouped by the digit
                        // pattern; for example "6045551234" becomes 6045551234 and shows as
                        // 604-555-1234, while text that does not parse is shown as stored.
                        double mobileNumber;
                        txtBoxCustomerPhone.Text = double.TryParse(selectedCustomer.Customer_mobile, out mobileNumber)
                            ? string.Format("{0:###-###-####}", mobileNumber)
                            : selectedCustomer.Customer_mobile;
                    }
                    else
                    {
                        txtBoxCustomerPhone.Text = "";                        
                    }

                    //카스텀 메모르 기본적으로 셋팅함
                    if (!string.IsNullOrEmpty(selectedCustomer.Customer_memo))
                    {
                        // Shows the customer's general memo read-only beside the note being
                        // written; this window does not save it.
                        txtBoxCustomerMemo.Text = selectedCustomer.Customer_memo;
                    }                    
                }      
                
                // 넘어온 커스토머 노트 셋팅
                if (customerNote != null)
                {
                    // Editing an existing note starts from its stored Description.
                    txtBoxInputText.Text = customerNote.Description;
                }

                // Focus must be in the input box, since every key handler sends its input to
                // whatever element has keyboard focus.
                txtBoxInputText.Focus();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : Window_Loaded", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnKey_Click(object sender, RoutedEventArgs e)
        {
            string tag = ((Button)sender).Name;
            // The caption is the text that gets typed, so caps and layout changes directly change
            // what is inserted; the space bar's caption is a single space.
            string txtToInput = ((Button)sender).Content.ToString();

            // If focus has moved elsewhere, the text goes to that element instead; with no focused
            // element the tap does nothing.
            IInputElement el = Keyboard.FocusedElement;
            RoutedEvent evt = TextCompositionManager.TextInputEvent;

            if (el != null)
            {
                // A TextInput routed event carrying the caption is raised on the focused element,
                // which for a TextBox inserts the text at the caret as if it had been typed.
                TextCompositionEventArgs eventToPost = new TextCompositionEventArgs(InputManager.Current.PrimaryKeyboardDevice,
                                                                            new TextComposition(InputManager.Current, el, txtToInput));
                eventToPost.RoutedEvent = evt;
                el.RaiseEvent(eventToPost);
            }
        }

        private void btnCapsLock_Click(object sender, RoutedEventArgs e)
        {
            // Flips the flag; it starts true to match the uppercase captions in the XAML.
            if (KeyCapsLock == false)
            {
                KeyCapsLock = true;
            }
            else if (KeyCapsLock == true)
            {
                KeyCapsLock = false;
            }

            // Recases every letter key and swaps the three symbol keys to match the new state.
            matchKey(KeyCapsLock);
        }

        private void btnSwtichKeyboard_Click(object sender, RoutedEventArgs e)
        {
            // From the start state (default value, QWERTY captions) the first click shows the A to
            // Z layout and the next restores QWERTY; the two values simply alternate with each
            // click.
            if (currentKeyboardType == keyboardType.KeyAlphabetSort)
            {
                currentKeyboardType = keyboardType.KeyKeyboardSort;
                setKeyboarLayoutAlphabetSort();
            }
            else if (currentKeyboardType == keyboardType.KeyKeyboardSort)
            {
                currentKeyboardType = keyboardType.KeyAlphabetSort;
                setKeyboarLayoutKeyboardSort();
            } 

            // Both layout methods write uppercase captions, so the current caps state is
            // reapplied; without this a lowercase keyboard would turn uppercase after a switch.
            matchKey(KeyCapsLock);
        }

        /// <summary>
        /// Relabels the same 26 buttons in alphabetical reading order: row one A to J, row two K to
        /// S, row three T to Z. Only captions change, so the click handlers stay attached.
        /// </summary>
        private void setKeyboarLayoutAlphabetSort()
        {            
            this.btn21.Content = "K";
            this.btn35.Content = "X";
            this.btn33.Content = "V";
            this.btn23.Content = "M";
            this.btn13.Content = "C";
            this.btn24.Content = "N";
            this.btn25.Content = "O";
            this.btn26.Content = "P";
            this.btn18.Content = "H";
            this.btn27.Content = "Q";
            this.btn28.Content = "R";
            this.btn29.Content = "S";
            this.btn37.Content = "Z";
            this.btn36.Content = "Y";
            this.btn19.Content = "I";
            this.btn1a.Content = "J";            
            this.btn11.Content = "A";
            this.btn14.Content = "D";
            this.btn22.Content = "L";
            this.btn15.Content = "E";
            this.btn17.Content = "G";
            this.btn34.Content = "W";
            this.btn12.Content = "B";
            this.btn32.Content = "U";
            this.btn16.Content = "F";
            this.btn31.Content = "T";           
        }

        /// <summary>
        /// Restores the uppercase QWERTY captions that the XAML declares.
        /// </summary>
        private void setKeyboarLayoutKeyboardSort()
        {                                            
            this.btn21.Content = "A";
            this.btn35.Content = "B";
            this.btn33.Content = "C";
            this.btn23.Content = "D";
            this.btn13.Content = "E";
            this.btn24.Content = "F";
            this.btn25.Content = "G";
            this.btn26.Content = "H";
            this.btn18.Content = "I";
            this.btn27.Content = "J";
            this.btn28.Content = "K";
            this.btn29.Content = "L";
            this.btn37.Content = "M";
            this.btn36.Content = "N";
            this.btn19.Content = "O";
            this.btn1a.Content = "P";

            this.btn11.Content = "Q";
            this.btn14.Content = "R";
            this.btn22.Content = "S";
            this.btn15.Content = "T";
            this.btn17.Content = "U";
            this.btn34.Content = "V";
            this.btn12.Content = "W";
            this.btn32.Content = "X";
            this.btn16.Content = "Y";
            this.btn31.Content = "Z";

        }

        /// <summary>
        /// Rewrites each letter caption in place, so it works on either layout. True gives
        /// uppercase letters and the symbols colon, at sign and dash; false gives lowercase letters
        /// with comma, dollar and plus. For example btn11 showing "Q" becomes "q" and btnAt changes
        /// from "@" to "$".
        /// </summary>
        private void matchKey(bool pushedKeyCapsLockKey)
        {
            if (pushedKeyCapsLockKey == true)
            {
                this.btn21.Content = this.btn21.Content.ToString().ToUpper();
                this.btn35.Content = this.btn35.Content.ToString().ToUpper();
                this.btn33.Content = this.btn33.Content.ToString().ToUpper();
                this.btn23.Content = this.btn23.Content.ToString().ToUpper();
                this.btn13.Content = this.btn13.Content.ToString().ToUpper();
                this.btn24.Content = this.btn24.Content.ToString().ToUpper();
                this.btn25.Content = this.btn25.Content.ToString().ToUpper();
                this.btn26.Content = this.btn26.Content.ToString().ToUpper();
                this.btn18.Content = this.btn18.Content.ToString().ToUpper();
                this.btn27.Content = this.btn27.Content.ToString().ToUpper();
                this.btn28.Content = this.btn28.Content.ToString().ToUpper();
                this.btn29.Content = this.btn29.Content.ToString().ToUpper();
                this.btn37.Content = this.btn37.Content.ToString().ToUpper();
                this.btn36.Content = this.btn36.Content.ToString().ToUpper();
                this.btn19.Content = this.btn19.Content.ToString().ToUpper();
                this.btn1a.Content = this.btn1a.Content.ToString().ToUpper();
                this.btn11.Content = this.btn11.Content.ToString().ToUpper();
                this.btn14.Content = this.btn14.Content.ToString().ToUpper();
                this.btn22.Content = this.btn22.Content.ToString().ToUpper();
                this.btn15.Content = this.btn15.Content.ToString().ToUpper();
                this.btn17.Content = this.btn17.Content.ToString().ToUpper();
                this.btn34.Content = this.btn34.Content.ToString().ToUpper();
                this.btn12.Content = this.btn12.Content.ToString().ToUpper();
                this.btn32.Content = this.btn32.Content.ToString().ToUpper();
                this.btn16.Content = this.btn16.Content.ToString().ToUpper();
                this.btn31.Content = this.btn31.Content.ToString().ToUpper();
                this.btnComma.Content = ":";
                this.btnAt.Content = "@";
                this.btnDash.Content = "-";
            }

            else
            {
                this.btn21.Content = this.btn21.Content.ToString().ToLower();
                this.btn35.Content = this.btn35.Content.ToString().ToLower();
                this.btn33.Content = this.btn33.Content.ToString().ToLower();
                this.btn23.Content = this.btn23.Content.ToString().ToLower();
                this.btn13.Content = this.btn13.Content.ToString().ToLower();
                this.btn24.Content = this.btn24.Content.ToString().ToLower();
                this.btn25.Content = this.btn25.Content.ToString().ToLower();
                this.btn26.Content = this.btn26.Content.ToString().ToLower();
                this.btn18.Content = this.btn18.Content.ToString().ToLower();
                this.btn27.Content = this.btn27.Content.ToString().ToLower();
                this.btn28.Content = this.btn28.Content.ToString().ToLower();
                this.btn29.Content = this.btn29.Content.ToString().ToLower();
                this.btn37.Content = this.btn37.Content.ToString().ToLower();
                this.btn36.Content = this.btn36.Content.ToString().ToLower();
                this.btn19.Content = this.btn19.Content.ToString().ToLower();
                this.btn1a.Content = this.btn1a.Content.ToString().ToLower();
                this.btn11.Content = this.btn11.Content.ToString().ToLower();
                this.btn14.Content = this.btn14.Content.ToString().ToLower();
                this.btn22.Content = this.btn22.Content.ToString().ToLower();
                this.btn15.Content = this.btn15.Content.ToString().ToLower();
                this.btn17.Content = this.btn17.Content.ToString().ToLower();
                this.btn34.Content = this.btn34.Content.ToString().ToLower();
                this.btn12.Content = this.btn12.Content.ToString().ToLower();
                this.btn32.Content = this.btn32.Content.ToString().ToLower();
                this.btn16.Content = this.btn16.Content.ToString().ToLower();
                this.btn31.Content = this.btn31.Content.ToString().ToLower();
                this.btnComma.Content = ",";
                this.btnAt.Content = "$";
                this.btnDash.Content = "+";
            }
        }

        private void btnBackSpace_Click(object sender, RoutedEventArgs e)
        {
            // Backspace goes through WPF input processing as a KeyDown, so the focused TextBox
            // deletes the character before the caret as it would for a physical key.

            // The timestamp is 0 and the source is the keyboard's active source; the event is
            // routed to the element that has keyboard focus.
            KeyEventArgs keyEventArgs = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Back);
            keyEventArgs.RoutedEvent = Keyboard.KeyDownEvent;
            InputManager.Current.ProcessInput(keyEventArgs);
        }

        private void btnEnter_Click(object sender, RoutedEventArgs e)
        {
            // Return becomes a line break because the XAML sets AcceptsReturn on the input box.
            KeyEventArgs keyEventArgs = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Return);
            keyEventArgs.RoutedEvent = Keyboard.KeyDownEvent;
            InputManager.Current.ProcessInput(keyEventArgs);
        }

        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            // Clears only the note text; nothing reaches the database until Save succeeds.
            this.txtBoxInputText.Clear();
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            //저장버튼을 누른 순간
            try
            {
                //만약 커스토머가 셋팅이 안되어있다면
                if (selectedCustomer == null)
                {
                    // Without a customer the note has no owner, so saving stops here and the
                    // window stays open.
                    MyMessageBox.Show("Select a customer.", "Alert", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return;
                }

                //메세지 박스를 띄우고
                if (MyMessageBox.Show("Do you want to save this memo?", MyMessageBox.STR_QUESTION, MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.Cancel)
                {
                    // Cancel leaves the window open with the text unchanged.
                    return;
                }                

                // -1 is the employee id stored when no employee is selected.
                int new_employee_id = -1;               
                if (selectedEmployee == null)
                {
                    new_employee_id = -1;                    
                }
                else 
                {
                    new_employee_id = selectedEmployee.Employee_id;                   
                }

                switch (currentMemoStatus)
                {
                    // A new note is built from scratch and assigned to customerNote before the
                    // insert. If the insert returns false, the method returns with the mode still
                    // NewMemo, so another Save builds and inserts another new note.
                    case memoStatus.NewMemo:
                        {
                            //커스토머노트 선언
                            customerNote = new CustomerNote();
                            customerNote.Customer_id = selectedCustomer.Customer_id;                            
                            customerNote.Employee_id = new_employee_id;
                            customerNote.Description = txtBoxInputText.Text;
                            // 이런거는 자동으로 처리하고^^
                            customerNote.Created_date = DateTime.Now;
                            customerNote.Last_edited_date = DateTime.Now;
                            //디비에 추가함

                            if (customerNote.addCustomerNoteToDB() == false)
                            {
                                // A false result leaves the window open, and this code shows no
                                // message for it.
                                return;
                            }
                        }
                        break;
                    case memoStatus.UpdateMemo:
                        {
                            // Only Description and Last_edited_date change; Customer_id,
                            // Employee_id and Created_date keep their stored values, so an
                            // employee picked in this window is not applied to an existing note.
                            customerNote.Description = txtBoxInputText.Text;
                            customerNote.Last_edited_date = DateTime.Now;
                            if (customerNote.updateCustomerNoteToDB() == false)
                            {
                                return;
                            }
                        }
                        break;
                }
                //완료되는
                DialogResult = true;
                // Reached only when the insert or update returned true; the caller can read
                // customerNote for the saved values.
                Close();
            }
            catch (Exception ex)
            {
                // Exceptions from the database calls or from building the note land here; the
                // window stays open, so the typed text is kept.
                MyMessageBox.Show("You cannot save/update this memo.\n\n" + ex.Message, "Error: btnSave_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnArrow_Click(object sender, RoutedEventArgs e)
        {
            // The button's Name picks the key; any other name leaves Key.None.
            Key key = Key.None;

            switch (((RepeatButton)sender).Name)
            {
                case "btnUp":
                    key = Key.Up;
                    break;
                case "btnDown":
                    key = Key.Down;
                    break;
            }

            // A held RepeatButton fires Click repeatedly, so each repeat moves the caret one line
            // in the multi-line box.
            KeyEventArgs keyEventArgs = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, key);
            keyEventArgs.RoutedEvent = Keyboard.KeyDownEvent;
            InputManager.Current.ProcessInput(keyEventArgs);
        }

        private void btnSearchEmpoyeeId_Click(object sender, RoutedEventArgs e)
        {            
            // A fresh selector is created each time and filled from the shared employee list on
            // pos.
            EmployeeSelectWindow employeeSelectWindow = new EmployeeSelectWindow();
            
            employeeSelectWindow.employeeList = this.pos.employeeList;
            employeeSelectWindow.ShowDialog();

            // DialogResult is nullable; only an explicit true accepts the choice, while false or a
            // close with no result keeps the current employee.
            if (employeeSelectWindow.DialogResult.HasValue)
            {
                if (employeeSelectWindow.DialogResult.Value)
                {                    
                    // selectedEmployee is replaced before the check below, so Save uses this id
                    // even when the labels are not refreshed.
                    selectedEmployee = employeeSelectWindow.selectedEmployee;

                    // The labels update only for a positive id with a name; otherwise they keep
                    // showing the previous employee.
                    if (selectedEmployee.Employee_id > 0 && selectedEmployee.Employee_name != null)
                    {                        
                        txtBoxEmployeeId.Text = selectedEmployee.Employee_id.ToString();
                        txtBoxEmployeeName.Text = selectedEmployee.Employee_name.ToString();
                    }                    
                }
            }
        }
    }

}
