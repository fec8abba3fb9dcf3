/*
 * Shows a full-screen numeric keypad dialog that checks an entered password and reports the result
 * through DialogResult. Digit buttons append to passwordBox, and ENT runs checkPassword.
 * checkPassword picks a rule from the public fields the caller sets before showing: checkEmployee
 * demands that one employee's password, and otherwise CheckWhat and CheckForOpenDrawer choose
 * between fixed passwords, Global.AdminPwd and a search of pos.employeeList. On success the
 * matched employee is left in InputedPwdEmployee and, on some paths, its No_open_drawer in
 * Emp_NoOpenDrawer. Three failures close the dialog with false.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Data.SqlClient;
using SalonDB;

namespace Salon
{
    public partial class PasswordWindow : Window
    {
        /// <summary>
        /// Source of employeeList, read only on the employee-search path.
        /// </summary>
        public Pos pos;
        /// <summary>
        /// When set before showing, every other rule is skipped and only this employee's password
        /// is accepted.
        /// </summary>
        public Employee checkEmployee;
        /// <summary>
        /// Result for the caller: the matched employee, which is not assigned on the fixed-password
        /// and super-password paths.
        /// </summary>
        public Employee InputedPwdEmployee;

        /// <summary>
        /// Failed ENT attempts in this window; empty entries do not count, and the third failure
        /// closes the dialog.
        /// </summary>
        private int cntFail;

        /// <summary>
        /// Copied from InputedPwdEmployee.No_open_drawer on success, except when CheckWhat is 9 or
        /// 10.
        /// </summary>
        public int Emp_NoOpenDrawer { get; set; }
        /// <summary>
        /// When 9, the employee search also accepts non-managers whose No_open_drawer is not 1.
        /// </summary>
        public int CheckForOpenDrawer { get; set; }
        
        /// <summary>
        /// 9 accepts only one fixed password; 10 additionally accepts the super and admin
        /// passwords, which every other value rejects.
        /// </summary>
        public int CheckWhat { get; set; }

        // The values checkPassword tests: 9 for CheckForOpenDrawer, 10 for CheckWhat.
        public enum ButtonPW { OpenDrawer = 9, Management = 10 };

        /// <summary>
        /// Compared in checkPassword together with Global.AdminPwd; these pass only for the
        /// Management check.
        /// </summary>
        private string superPassword = "<SUPER_PASSWORD>";
        private string superPassword2 = "<SUPER_PASSWORD_2>";
        public PasswordWindow()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }
        /// <summary>
        /// The ten digit handlers differ only in the character they append to passwordBox.Password.
        /// </summary>
        private void btn1_Click(object sender, RoutedEventArgs e)
        {
            this.passwordBox.Password += "1";
        }

        private void btn2_Click(object sender, RoutedEventArgs e)
        {
            this.passwordBox.Password += "2";
        }

        private void btn3_Click(object sender, RoutedEventArgs e)
        {
            this.passwordBox.Password += "3";
        }

        private void btn4_Click(object sender, RoutedEventArgs e)
        {
            this.passwordBox.Password += "4";
        }

        private void btn5_Click(object sender, RoutedEventArgs e)
        {
            this.passwordBox.Password += "5";
        }

        private void btn6_Click(object sender, RoutedEventArgs e)
        {
            this.passwordBox.Password += "6";
        }

        private void btn7_Click(object sender, RoutedEventArgs e)
        {
            this.passwordBox.Password += "7";
        }

        private void btn8_Click(object sender, RoutedEventArgs e)
        {
            this.passwordBox.Password += "8";
        }

        private void btn9_Click(object sender, RoutedEventArgs e)
        {
            this.passwordBox.Password += "9";
        }

        private void btn0_Click(object sender, RoutedEventArgs e)
        {
            this.passwordBox.Password += "0";
        }
        /// <summary>
        /// Closes without setting DialogResult, so ShowDialog returns false and cntFail is left
        /// unchanged.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
           
            this.Close();
        }

        /// <summary>
        /// Returns whether the entered text passes the rule selected by checkEmployee, CheckWhat
        /// and CheckForOpenDrawer, setting InputedPwdEmployee when an employee matches; it does not
        /// touch cntFail or the box.
        /// </summary>
        private bool checkPassword()
        {
            bool isVlid = false;

            if (checkEmployee == null)
            {
                // A match here never reaches the employee search: it succeeds only when CheckWhat
                // is 10 and fails for any other value.
                if (this.passwordBox.Password == superPassword || this.passwordBox.Password == superPassword2 || this.passwordBox.Password == Global.AdminPwd)
                {
                    if (CheckWhat == (int)ButtonPW.Management)
                    {
                        isVlid = true;
                    }
                    else
                        isVlid = false;
                }
                else
                {
                    // Reached with a password that is neither a super nor an admin password;
                    // CheckWhat 9 compares against one fixed string and skips employees.
                    if (CheckWhat == 9)
                    {
                        if (this.passwordBox.Password == "<GLOBAL_PASSWORD>")
                        {
                            isVlid = true;
                        }
                        else
                            isVlid = false;
                    }
                    else
                    {
                        // Linear search that stops at the first employee passing the test, so with
                        // duplicate passwords the earlier list entry wins.
                        foreach (Employee emp in pos.employeeList)
                        {
                            if (CheckForOpenDrawer == (int)ButtonPW.OpenDrawer)
                            {
                                // Open-drawer check: the password must match, and the employee is
                                // either a Manager or not barred by No_open_drawer == 1. Example:
                                // a non-manager with No_open_drawer 0 passes, one with 1 fails.
                                if (emp.Employee_password == this.passwordBox.Password && ((emp.Employee_position == "Manager") || emp.No_open_drawer != 1))
                                {
                                    InputedPwdEmployee = emp;
                                    isVlid = true;
                                    break;
                                }
                            }
                            else
                            {
                                // Otherwise only employees whose position is exactly Manager are
                                // accepted.
                                if (emp.Employee_position == "Manager" && emp.Employee_password == this.passwordBox.Password)
                                {
                                    InputedPwdEmployee = emp;
                                    isVlid = true;
                                    break;
                                }
                            }
                        }
                    }                    
                }
            }
            else
            {
                // Exact string comparison with the preset employee; no position or drawer rule
                // applies.
                if (this.passwordBox.Password == checkEmployee.Employee_password)
                {
                    InputedPwdEmployee = checkEmployee;
                    isVlid = true;
                }
            }

            return isVlid;
        }
        /// <summary>
        /// Handles ENT. Empty input shows a message without costing an attempt; otherwise
        /// checkPassword decides, and success closes with DialogResult true.
        /// </summary>
        private void btnENT_Click(object sender, RoutedEventArgs e)
        {
            if (checkEmployee == null)
            {
                if (!String.IsNullOrEmpty(this.passwordBox.Password))
                {
                    if (checkPassword())
                    {
                        // For 9 and 10 InputedPwdEmployee may be unassigned, since the fixed and
                        // super passwords match no employee, so it is not read here.
                        if (this.CheckWhat == 9 || this.CheckWhat == 10)
                        {
                            this.DialogResult = true;
                            this.Close();
                        }
                        else
                        {
                            // Reached only after the employee search matched, so
                            // InputedPwdEmployee is set here.
                            Emp_NoOpenDrawer = InputedPwdEmployee.No_open_drawer;
                            this.DialogResult = true;
                            this.Close();
                        }
                    }
                    else
                    {
                        cntFail++;
                        // Remaining attempts are 3 minus failures: the first miss shows 2, and the
                        // third shows 0 and then closes the dialog with false.
                        MyMessageBox.Show("Invalid Password. You have " + (3 - cntFail) + " more attempts to enter the correct password.", "Invalid Manager Password", MessageBoxButton.OK, MessageBoxImage.Error);
                        this.passwordBox.Password = "";
                        this.passwordBox.Focus();
                        if (cntFail >= 3)
                        {
                            this.DialogResult = false;
                            this.Close();
                        }
                    }
                }
                else
                {
                    MyMessageBox.Show("Please, Enter Password.", "Empty Password", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            else
            {
                if (!String.IsNullOrEmpty(this.passwordBox.Password))
                {
                    if (checkPassword())
                    {
                        // checkPassword succeeds here only by assigning checkEmployee to
                        // InputedPwdEmployee, so this read has a value.
                        Emp_NoOpenDrawer = InputedPwdEmployee.No_open_drawer;
                        this.DialogResult = true;
                        this.Close();
                    }
                    else
                    {
                        cntFail++;
                        // Uses the same three-attempt count as the branch above, sharing cntFail.
                        MyMessageBox.Show("Please, Enter correct password.\nRemained " + (3 - cntFail) + " times.", "Invalid Employee Password", MessageBoxButton.OK, MessageBoxImage.Error);
                        this.passwordBox.Password = "";
                        if (cntFail >= 3)
                        {
                            this.DialogResult = false;
                            this.Close();
                        }
                    }
                }
                else
                {
                    MyMessageBox.Show("Please, Enter Password.", "Empty Password", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            
        }
               
        /// <summary>
        /// Focus goes to the box so typing goes straight into it.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.passwordBox.Focus();
        }
    }
}
