/*
 * Lets a user write a new customer memo or edit an existing one on a full-screen window with its
 * own on-screen keyboard. The caller sets pos, selectedCustomer, selectedEmployee and, to edit,
 * customerNote before showing the window. Window_Loaded reads them once to choose between new and
 * update and to fill the text boxes. Letter and symbol buttons raise text input on whatever
 * element has keyboard focus. Backspace, Enter and the arrow buttons push key-down events through
 * the input manager, so they act on the focused box like real keys. Saving checks that an employee
 * and a customer are set, asks for confirmation, then inserts or updates the note and closes with
 * DialogResult true.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using SalonDB;

namespace Salon
{
    public partial class CustomerMemoWindow : Window
    {
        public enum keyboardType { KeyAlphabetSort, KeyKeyboardSort };
        public enum memoStatus { NewMemo, UpdateMemo };

        /// <summary>
        /// Starts at KeyAlphabetSort, the enum's first value, because nothing here sets it before
        /// the first switch press; each press flips it.
        /// </summary>
        private keyboardType currentKeyboardType;
        /// <summary>
        /// Set only in Window_Loaded from whether customerNote was given, and read by Save to
        /// choose insert or update; it does not change after a new note is built in Save.
        /// </summary>
        public memoStatus currentMemoStatus;

        /// <summary>
        /// True at start, so the letter keys show and type uppercase until Caps Lock is pressed.
        /// </summary>
        private bool KeyCapsLock = true;

        public Pos pos;
        /// <summary>
        /// Null means a new memo. When the caller passes a note, Save edits this same object in
        /// place before writing it, so the caller's object carries the new text even if the
        /// database update returns false.
        /// </summary>
        public CustomerNote customerNote;

        public Customer selectedCustomer;
        public Employee selectedEmployee;

        public CustomerMemoWindow()
        {
            this.InitializeComponent();

            Util.FullScreen(this);                  
        }
        
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // False tells the caller that nothing was saved.
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// Must run after customerNote is assigned. It is called only from Window_Loaded, so
        /// setting customerNote after the window has loaded does not change the mode.
        /// </summary>
        private void checkCurrentMemoStatus()
        {
            if(customerNote == null)
            {
                currentMemoStatus = memoStatus.NewMemo;
            }
            else
            {
                currentMemoStatus = memoStatus.UpdateMemo;
            }
        }
        
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                /*******************/
                /*     Loaded      */
                /*******************/
                checkCurrentMemoStatus();

                // A preset employee is locked in by hiding the search button; without one the user
                // must pick through that button before Save will go on.
                if(selectedEmployee != null)
                {
                    txtBoxEmployeeId.Text = selectedEmployee.Employee_id.ToString();
                    txtBoxEmployeeName.Text = selectedEmployee.Employee_name.ToString();
                    btnSearchEmployeeID.Visibility = Visibility.Collapsed;
                }
                else
                {
                    btnSearchEmployeeID.Visibility = Visibility.Visible;
                }

                if(selectedCustomer != null)
                {
                    txtBoxCustomerId.Text = selectedCustomer.Customer_id.ToString();
                    txtBoxCustomerName.Text = selectedCustomer.Customer_name;
                    // The mobile number goes through a double so the digit pattern can be applied,
                    // for example "4165551234" becomes "416-555-1234". Non-numeric text is shown as
                    // stored. Leading zeros are lost.
                    double mobileNumber;
                    if(!String.IsNullOrEmpty(selectedCustomer.Customer_mobile))
                        txtBoxCustomerPhone.Text = double.TryParse(selectedCustomer.Customer_mobile, out mobileNumber) ? string.Format("{0:###-###-####}", mobileNumber) : selectedCustomer.Customer_mobile;
                    else
                        txtBoxCustomerPhone.Text = "";

                    // An empty memo leaves the box with whatever the markup sets.
                    if (!String.IsNullOrEmpty(selectedCustomer.Customer_memo))
                        txtBoxCustomerMemo.Text = selectedCustomer.Customer_memo;
                }

                if(customerNote != null)
                {
                    txtBoxInputText.Text = customerNote.Description;
                }

                // Focus goes to the input box so the on-screen keys, which act on the focused
                // element, type into it right away.
                txtBoxInputText.Focus();
            }
            catch (Exception ex)
            {
                // Any failure while filling is reported, and the window stays open with whatever
                // was filled so far.
                SalonDB.MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : Window_Loaded", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnKey_Click(object sender, RoutedEventArgs e)
        {
            // The button's current caption is the text typed, so the case set by matchKey and the
            // symbols it swaps decide what is inserted.
            string keyPressed = ((Button)sender).Content.ToString();

            IInputElement focusedControl = System.Windows.Input.Keyboard.FocusedElement;
            // With no focused element there is no target, so the press is ignored.
            if (focusedControl == null)
                return;

            var routedEvent = TextCompositionManager.TextInputEvent;

            // Create the event args
            var args = new TextCompositionEventArgs(System.Windows.Input.Keyboard.PrimaryDevice, new TextComposition(System.Windows.Input.InputManager.Current, focusedControl, keyPressed));
            
            // The event is raised directly on the focused element rather than through the input
            // manager, so a focused TextBox takes it in as typed text.
            args.RoutedEvent = routedEvent;

            // Raise the event
            focusedControl.RaiseEvent(args);
        }

        private void btnCapsLock_Click(object sender, RoutedEventArgs e)
        {
            if(KeyCapsLock == false)
                KeyCapsLock = true;
            else
                KeyCapsLock = false;

            // Re-cases every letter key and swaps the three symbol keys to match the new Caps Lock
            // state.
            matchKey(KeyCapsLock);
        }

        /// <summary>
        /// Flips currentKeyboardType and relabels the letter keys: leaving KeyAlphabetSort applies
        /// the A-to-Z layout, and leaving KeyKeyboardSort applies the QWERTY layout.
        /// </summary>
        private void btnSwtichKeyboard_Click(object sender, RoutedEventArgs e)
        {
            if(currentKeyboardType == keyboardType.KeyAlphabetSort)
            {
                currentKeyboardType = keyboardType.KeyKeyboardSort;
                setKeyboarLayoutAlphabetSort();
            }
            else if(currentKeyboardType == keyboardType.KeyKeyboardSort)
            {
                currentKeyboardType = keyboardType.KeyAlphabetSort;
                setKeyboarLayoutKeyboardSort();
            }

            // The layout methods write uppercase letters, so this call is needed to bring back
            // lowercase when Caps Lock is off.
            matchKey(KeyCapsLock);
        }

        /// <summary>
        /// Read in the order btn11 to btn1a, btn21 to btn29, btn31 to btn37, the letters run A to
        /// J, K to S and T to Z.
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
        /// In the same button order the letters spell QWERTYUIOP, ASDFGHJKL and ZXCVBNM, the rows
        /// of a standard keyboard.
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
        /// Works on the captions already shown, so it must follow any layout change. The three
        /// symbol keys get fixed captions: ":" "@" "-" with Caps Lock on, and "," "$" "+" with it
        /// off.
        /// </summary>
        private void matchKey (bool pushedKeyCapsLockKey)
        {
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

        private void btnBackSpace_Click(object sender, RoutedEventArgs e)
        {
            Key keyForRepeatButton = Key.Back;
            // Backspace goes through InputManager.ProcessInput as a key-down, so it reaches the
            // focused element as a real key press and deletes as that control normally does; a
            // text-input event could not carry a deletion.
            KeyEventArgs e42 = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, keyForRepeatButton);
            e42.RoutedEvent = Keyboard.KeyDownEvent;
            InputManager.Current.ProcessInput(e42);
        }
        
        private void btnEnter_Click(object sender, RoutedEventArgs e)
        {
            // Enter is sent the same way, so its effect depends on the focused control; a TextBox,
            // for example, adds a line break only when AcceptsReturn is on.
            Key keyForRepeatButton = Key.Return;
            KeyEventArgs e42 = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, keyForRepeatButton);
            e42.RoutedEvent = Keyboard.KeyDownEvent;

            InputManager.Current.ProcessInput(e42);
        }

        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            // Clears only the memo text; the customer and employee fields stay as they are.
            txtBoxInputText.Clear();
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The employee is checked before the customer, so with neither set only the
                // employee warning appears.
                if(selectedEmployee == null)
                {
                    SalonDB.MyMessageBox.Show("Select an employee.", "Alert", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                else if(selectedCustomer == null)
                {
                    SalonDB.MyMessageBox.Show("Select a customer.", "Alert", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                #region Actions
                //Create Option
                // Description, Employee_id, Created_date
                //Update Option
                // Description, Employee_id, Last_edited_date

                MessageBoxResult boxResult;

                boxResult = SalonDB.MyMessageBox.Show("Do you want to save this memo?", SalonDB.MyMessageBox.STR_QUESTION, MessageBoxButton.OKCancel, MessageBoxImage.Question);
                                
                // Only Cancel stops here; any other result goes on to save.
                if (boxResult == MessageBoxResult.Cancel)
                    return;

                switch(currentMemoStatus)
                {
                    case memoStatus.NewMemo:
                    {
                        // A new note takes both ids from the current selections, and DateTime.Now
                        // is read twice for the created and edited dates.
                        customerNote = new CustomerNote();
                        customerNote.Customer_id = selectedCustomer.Customer_id;
                        customerNote.Employee_id = selectedEmployee.Employee_id;
                        customerNote.Description = txtBoxInputText.Text;
                        customerNote.Created_date = DateTime.Now;
                        customerNote.Last_edited_date = DateTime.Now;
                        // A false result returns without closing, so the user can retry.
                        // customerNote now holds the unsaved object, but the mode stays NewMemo,
                        // so a retry builds another new note.
                        if (customerNote.addCustomerNoteToDB() == false)                        
                            return;
                        break;
                    }
                    case memoStatus.UpdateMemo:
                    {
                        
                        // Only the text and the edit date change; the note keeps the customer and
                        // employee ids it was loaded with, even if another employee was picked.
                        customerNote.Description = txtBoxInputText.Text;
                        customerNote.Last_edited_date = DateTime.Now;
                        if(customerNote.updateCustomerToDB() == false)                        
                            return;
                        break;
                    }

                    default:
                        //No action required for default case
                        break;
                }
                
                #endregion

                // True signals the caller that the note was written, and customerNote then holds
                // the saved object.
                DialogResult = true;
                this.Close();
            }
            catch (Exception ex)
            {
                // A thrown exception, from the database calls or elsewhere, is shown and the
                // window stays open for another try.
                SalonDB.MyMessageBox.Show("You cannot save/update this memo.\n\n" + ex.Message, "Error: btnSave_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnArrow_Click(object sender, RoutedEventArgs e)
        {
            Key keyForRepeatButton = Key.None;
            // The sender must be a RepeatButton, and its name chooses the key; any name other than
            // btnUp or btnDown leaves Key.None, which is still sent.
            String btnName = ((RepeatButton)sender).Name;
            switch (btnName)
                {
                    case "btnUp":
                        keyForRepeatButton = Key.Up;
                        break;
                    case "btnDown":
                        keyForRepeatButton = Key.Down;
                        break;
                }
            KeyEventArgs e42 = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, keyForRepeatButton);
            e42.RoutedEvent = Keyboard.KeyDownEvent;

            InputManager.Current.ProcessInput(e42);
        }

        private void btnSearchEmpoyeeId_Click(object sender, RoutedEventArgs e)
        {
            EmployeeSelectWindow employeeSelectWindow = new EmployeeSelectWindow();
            // pos must be set by the caller before this button is used, since its employee list
            // feeds the picker.
            employeeSelectWindow.employeeList = pos.employeeList;
            employeeSelectWindow.ShowDialog();

            
            if (employeeSelectWindow.DialogResult == true)
            {
                // The picked employee is kept even when the check below fails, so Save sees it as
                // selected while the boxes keep their old text; the boxes change only for an id
                // above zero and a non-null name.
                this.selectedEmployee = employeeSelectWindow.selectedEmployee;
                if (selectedEmployee.Employee_id > 0 && selectedEmployee.Employee_name != null)
                {
                    this.txtBoxEmployeeId.Text = selectedEmployee.Employee_id.ToString();
                    this.txtBoxEmployeeName.Text = selectedEmployee.Employee_name.ToString();
                }
            }
        }

        
    }

}
