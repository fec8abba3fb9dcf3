/*
 * Provides a modal PIN pad that builds a password from digit buttons and checks it in one of two
 * modes chosen by checkEmployee. When checkEmployee is null, it accepts the fixed super password
 * or the password of any employee whose position is exactly "Manager". When checkEmployee is set,
 * it accepts only that employee's password. A match sets DialogResult to true and closes the
 * window; a mismatch shows an error and clears the entry so the user can try again.
 */
using SalonDB;
using System;
using System.Windows;

namespace Salon
{
    /// <summary>
    /// CheckCardPINWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class CheckCardPINWindow : Window
    {
        /// <summary>
        /// This value is compared only in manager mode, by exact string equality, and is ignored
        /// when checkEmployee is set.
        /// </summary>
        private String superPassword = "<SUPER_PASSWORD>"; // to avoid the wrong password input.
        /// <summary>
        /// Its employeeList is read only in manager mode, so it must be assigned whenever
        /// checkEmployee is left null.
        /// </summary>
        public Pos pos;
        public Employee checkEmployee;        //this employee is used to check the password of single employee.
        
        public CheckCardPINWindow()
        {
            InitializeComponent();
            Util.FullScreen(this);
        }


        /// <summary>
        /// Each digit button appends one character with no length limit; only a failed check or a
        /// new window clears the entry.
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
        /// Closing without setting DialogResult makes ShowDialog report failure to the caller.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        
        /// <summary>
        /// Manager mode tests the super password first, then scans employeeList in order and stops
        /// at the first "Manager" whose password matches. The position comparison is exact, so
        /// "manager" is not accepted.
        /// </summary>
        private bool checkPassword()
        {
            bool result = false;

            if (this.checkEmployee == null)
            {
                if (this.passwordBox.Password == superPassword)
                {
                    result = true;
                }
                else
                {
                    foreach (Employee employee in pos.employeeList)
                    {
                        if (employee.Employee_position == "Manager")
                        {
                            if (employee.Employee_password == this.passwordBox.Password)
                            {
                                result = true;
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                // This is a plain string comparison. Because empty input is rejected before this
                // method runs, an employee whose password is empty can never pass.
                if (this.passwordBox.Password == this.checkEmployee.Employee_password)
                {
                    result = true;
                }
            }
            
            return result;
        }
        
        private void btnENT_Click(object sender, RoutedEventArgs e)
        {
            if (this.checkEmployee == null)
            {
                // Empty input shows a prompt without calling checkPassword, and the window stays
                // open.
                if (!string.IsNullOrEmpty(this.passwordBox.Password))
                {
                    // Super Password input
                    if (checkPassword())
                    {
                        // A true DialogResult is what the caller sees from ShowDialog as success.
                        this.DialogResult = true;
                        this.Close();
                    }
                    else
                    {
                        MyMessageBox.Show("We do not recognize this password.", "Invalid Password", MessageBoxButton.OK, MessageBoxImage.Error);
                        // The field is cleared so the next attempt starts from an empty entry.
                        this.passwordBox.Password = "";
                    }
                }
                else
                {
                    MyMessageBox.Show("Enter Password.", "Empty Password", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            else
            {
                // This branch follows the same flow as manager mode; checkPassword alone chooses
                // which password to compare against.
                if (!string.IsNullOrEmpty(this.passwordBox.Password))
                {
                    if (checkPassword())
                    {
                        this.DialogResult = true;
                        this.Close();
                    }
                    else
                    {
                        MyMessageBox.Show("We do not recognize this password.", "Invalid Password", MessageBoxButton.OK, MessageBoxImage.Error);
                        this.passwordBox.Password = "";
                    }
                }
                else
                {
                    MyMessageBox.Show("Enter Password.", "Empty Password", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            



        }
    }
}
