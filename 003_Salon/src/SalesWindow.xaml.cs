/*
 * Builds a sales order from category and service buttons, keeps running totals, and then either
 * hands the order to payment or saves it as a held invoice. Before the window loads, the caller
 * sets pos, and optionally selectedAppointmentList or selectedInvoiceHold. Window_Loaded copies
 * the shared lists from pos, builds the category and service buttons, and pre-fills the order from
 * appointments first, or else from the held invoice. Order lines live in OrderDetailList, which is
 * bound to ServiceListView, and every change to them passes through PutTotalPrice, which caches
 * discount, balance, tax and total in fields. The selected top and sub category ids are shared by
 * the button builders, GetService and OrderService. After a payment or a hold, ClearInfo,
 * ClearTotalAmount and ClearOrderList reset the window for the next sale.
 */
namespace Salon
{
    using SalonDB;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Diagnostics;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Threading;

    public partial class SalesWindow : Window
    {
        /// <summary>
        /// Must be assigned before the window loads: Window_Loaded reads its customer, employee,
        /// category and service lists and writes its prepaidDeposit.
        /// </summary>
        public Pos pos;
        /// <summary>
        /// Kept at zero together with pos.prepaidDeposit; it is set that way on load and again in
        /// ClearTotalAmount after each sale.
        /// </summary>
        public double prepaidDepostAmount;
        /// <summary>
        /// Points at the list owned by pos, so customers added elsewhere through pos are visible to
        /// SearchCustomer and ResetCustomerSection.
        /// </summary>
        private List<SalonDB.Customer> customerList;
        private List<Employee> employeeList;
        private List<SalonDB.Service> serviceList;
        /// <summary>
        /// Starts as pos.categoryList, but CreateTopCategoryButtons replaces it with a copy sorted
        /// by Sort_order. Every later "first category" lookup depends on that order.
        /// </summary>
        private List<SalonDB.Category> categoryList;
        /// <summary>
        /// -1 means no category is chosen. BtnCategoryExcute updates both ids when a subcategory
        /// button is clicked. OrderService stores them on each new line and looks up their names,
        /// and GetService and CheckInServiceList filter services by the sub id.
        /// </summary>
        private int selectedTopCategoryId = -1;
        private int selectedSubCategoryId = -1;
        /// <summary>
        /// Record the categories chosen when the window loads. They are set once in Window_Loaded
        /// and not changed afterwards.
        /// </summary>
        private int defaultTopCategoryId = -1;
        private int defaultSubCategoryId = -1;

        /// <summary>
        /// Employee credited for new lines. OrderService, CheckBeforePayment and BtnHold_Click all
        /// require it to be non-null.
        /// </summary>
        public Employee selectedEmployee;
        /// <summary>
        /// Employee who authorises the payment. It is set only when the check_control_employee
        /// setting is "True" and is passed on to PaymentWindow.
        /// </summary>
        public Employee controlEmployee;
        public SalonDB.Customer selectedCustomer;
        /// <summary>
        /// When this list holds items it takes priority over selectedInvoiceHold during loading.
        /// After a successful payment, each appointment in it is marked "Paid".
        /// </summary>
        public List<Appointment> selectedAppointmentList;
        /// <summary>
        /// A held invoice being reopened. BtnHold_Click updates it in place instead of creating a
        /// new hold, and a successful payment marks it "Paid".
        /// </summary>
        public InvoiceHold selectedInvoiceHold;
        /// <summary>
        /// Items source of ServiceListView, shared with PaymentWindow and GiftCardNewWindow by
        /// reference.
        /// </summary>
        public ObservableCollection<SalonDB.OrderDetail> OrderDetailList;
        /// <summary>
        /// _total, _balance, _tax and _discount hold the results of the last PutTotalPrice call.
        /// BtnHold_Click reads them, so they must be refreshed after every change to the order
        /// list.
        /// </summary>
        double _total;
        double _balance;
        double _tax;
        double _discount;
        /// <summary>
        /// ScrollHorizontalOffset holds one page width for the category scroll buttons. The other
        /// two fields are the current offsets of the sub and top category rows, clamped on each
        /// scroll.
        /// </summary>
        double ScrollHorizontalOffset, currentSubHorizontal, currentTopHorizontal;
        /// <summary>
        /// Never placed on screen. It only stores btnPayment's original height and font size so
        /// ReturnBtnPaymentResource can restore them after ChangeBtnPaymentResource.
        /// </summary>
        Button btnPaymentOrg = new Button();
        /// <summary>
        /// Drawer setting returned by PasswordWindow. ProcessPayment resets it to -1 before each
        /// authorisation and always passes it to PaymentWindow.
        /// </summary>
        int Emp_NoOpenDrawer = -1;

        public SalesWindow()
        {
            InitializeComponent();

            // Created here, before Loaded fires, because Window_Loaded and the button handlers add
            // to it without checking for null.
            OrderDetailList = new ObservableCollection<OrderDetail>();

            Util.FullScreen(this);
        }

        /// <summary>
        /// Load all UI.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The chained assignment clears both the window's copy and the shared pos value,
                // so no deposit from an earlier sale carries into this one.
                pos.prepaidDeposit = prepaidDepostAmount = 0;
                customerList = pos.customerList;
                employeeList = pos.employeeList;
                categoryList = pos.categoryList;

                // Must run before the first-category lookups. It sorts categoryList by Sort_order,
                // so GetFirstTopCategoryBySortId then returns the active top category with the
                // lowest sort order, and it also builds that category's subcategory row.
                CreateTopCategoryButtons();
                // GetFirstSubCategoryBySortId reads selectedTopCategoryId, so this assignment has
                // to come first. For example, if top category 3 sorts first, its first active
                // child becomes the default subcategory.
                selectedTopCategoryId = defaultTopCategoryId = GetFirstTopCategoryBySortId();
                // serviceList must be assigned before CreateServiceButtons, because
                // CheckInServiceList iterates it for every button in the grid.
                serviceList = pos.serviceList;
                selectedSubCategoryId = defaultSubCategoryId = GetFirstSubCategoryBySortId();
                CreateServiceButtons(selectedSubCategoryId);

                // Captures btnPayment's size from the XAML before anything changes it.
                GetBtnPaymentResource();

                // Adjusts controls that depend on the configured business type. The Memo button's
                // content it sets decides what btnMemo_Click does.
                SetBusinessType();

                #region APPOINTMENT_TO_INVOICE
                // Load all information about the customer, employ and item to be paid, if have.
                if (selectedAppointmentList != null && selectedAppointmentList.Count > 0)
                {
                    // Each appointment overwrites selectedEmployee, selectedCustomer and the
                    // header fields. With several appointments, the header shows the last one
                    // read, and the details of every appointment that passes both lookups are
                    // appended to one order.
                    foreach (var appointment in selectedAppointmentList)
                    {
                        // Both lookups run before either null check, so an appointment that is
                        // skipped still leaves its lookup results in the fields.
                        selectedEmployee = pos.employeeList.Find(x => x.Employee_id == appointment.Appointment_employee_id);
                        selectedCustomer = pos.customerList.Find(x => x.Customer_id == appointment.Appointment_customer_id);
                        if (selectedEmployee == null)
                        {
                            SalonDB.MyMessageBox.Show(string.Format("No employee '{0}'.", appointment.Appointment_employee_name), "Warning : Window_Loaded", MessageBoxButton.OK, MessageBoxImage.Warning);
                            continue;   // Skips to the next appointment.
                        }

                        if (selectedCustomer == null)
                        {
                            SalonDB.MyMessageBox.Show(string.Format("No customer '{0}'.", appointment.Appointment_customer_name), "Warning : Window_Loaded", MessageBoxButton.OK, MessageBoxImage.Warning);
                            continue;   // Skips to the next appointment.
                        }

                        // The employee ID comes from the employee list, but the name is taken from
                        // the appointment record.
                        TxtBoxEmployeeID.Text = string.Format("{0}", selectedEmployee.Employee_id);
                        TxtBoxEmployeeName.Text = appointment.Appointment_employee_name;
                        TxtBoxCustomerID.Text = string.Format("{0}", selectedCustomer.Customer_id);
                        if (!string.IsNullOrEmpty(selectedCustomer.Customer_first_name)) { TxtBoxCustomerFirstName.Text = selectedCustomer.Customer_first_name; }
                        if (!string.IsNullOrEmpty(selectedCustomer.Customer_last_name)) { TxtBoxCustomerLastName.Text = selectedCustomer.Customer_last_name; }
                        if (!string.IsNullOrEmpty(selectedCustomer.Customer_mobile))
                        {
                            double mobileNumber;
                            // A mobile number that parses as a number is reformatted with the
                            // custom pattern, for example 5551234567 becomes 555-123-4567 and
                            // 15551234567 becomes 1555-123-4567. Text that does not parse, such as
                            // one containing brackets, is shown unchanged.
                            TxtBoxCustomerMobile.Text = double.TryParse(selectedCustomer.Customer_mobile, out mobileNumber) ? string.Format("{0:###-###-####}", mobileNumber) : selectedCustomer.Customer_mobile;
                        }
                        else
                        {
                            TxtBoxCustomerMobile.Text = "";
                        }
                        // DateTime.MinValue stands for no recorded visit and leaves the label
                        // blank.
                        if (selectedCustomer.Customer_lastVisitDate != DateTime.MinValue)
                        {
                            lbl_LastVistDate.Content = string.Format("{0:MM-dd-yyyy}", selectedCustomer.Customer_lastVisitDate);
                        }
                        else
                        {
                            lbl_LastVistDate.Content = "";
                        }
                        // Negative points leave the label blank. The "#.00" pattern drops the
                        // leading zero, so 12.5 shows as 12.50 and 0 shows as .00.
                        if (selectedCustomer.Customer_saved_point >= 0)
                        {
                            lbl_PointDigit.Content = string.Format("{0:#.00}", Convert.ToDouble(selectedCustomer.Customer_saved_point));
                        }
                        else
                        {
                            lbl_PointDigit.Content = "";
                        }
                        if (!string.IsNullOrEmpty(selectedCustomer.Customer_memo))
                        {
                            lblMemo.Content = selectedCustomer.Customer_memo;
                        }
                        else
                        {
                            lblMemo.Content = string.Empty;
                        }

                        // Each appointment detail becomes one order line with quantity 1 and no
                        // discount. The category ids and names come from the appointment, not from
                        // the current button selection.
                        foreach (AppointmentDetail appointmentDetailTemp in appointment.AppointmentDetailList)
                        {
                            OrderDetail orderDetail = new OrderDetail();
                            orderDetail.Item_id = appointmentDetailTemp.Service_id;
                            orderDetail.Item_price = appointmentDetailTemp.Service_price;
                            orderDetail.Item_qty = 1;
                            orderDetail.Item_description = appointmentDetailTemp.Service_description;
                            orderDetail.Item_type = appointmentDetailTemp.Service_type;
                            orderDetail.Item_name = appointmentDetailTemp.Service_name;
                            orderDetail.Parent_category_id = appointmentDetailTemp.Parent_category_id;
                            orderDetail.Parent_category_name = appointmentDetailTemp.Parent_category_name;
                            orderDetail.Category_id = appointmentDetailTemp.Category_id;
                            orderDetail.Category_name = appointmentDetailTemp.Category_name;
                            orderDetail.Customer_id = appointment.Appointment_customer_id;
                            orderDetail.Customer_name = appointment.Appointment_customer_name;
                            orderDetail.Employee_id = appointment.Appointment_employee_id;
                            orderDetail.Employee_name = appointment.Appointment_employee_name;
                            OrderDetailList.Add(orderDetail);
                        }
                    }
                    // The list is rebound and totalled once after all appointments are loaded,
                    // instead of once per line.
                    ServiceListView.ItemsSource = OrderDetailList;
                    PutTotalPrice();
                }
                #endregion // APPOINTMENT_TO_INVOICE

                #region ON_HOLD_TO_INVOICE
                else if (selectedInvoiceHold != null && selectedInvoiceHold.InvoiceHoldDetailList.Count > 0)
                {
                    // Only reached when there are no appointments, and only if the held invoice
                    // has at least one detail line.
                    selectedEmployee = pos.employeeList.Find(x => x.Employee_id == selectedInvoiceHold.EmployeeId);
                    selectedCustomer = pos.customerList.Find(x => x.Customer_id == selectedInvoiceHold.CustomerId);
                    // A held invoice can name an employee who has since been removed. In that case
                    // the user is only informed and selectedEmployee stays null, so
                    // CheckBeforePayment blocks payment until another employee is chosen.
                    if (selectedEmployee != null)
                    {
                        TxtBoxEmployeeID.Text = string.Format("{0}", selectedEmployee.Employee_id);
                        TxtBoxEmployeeName.Text = selectedEmployee.Employee_name;
                    }
                    else
                    {
                        SalonDB.MyMessageBox.Show(string.Format("This employee was removed.\nID : {0}\nName : {1}", selectedInvoiceHold.EmployeeId, selectedInvoiceHold.EmployeeName), SalonDB.MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                    }

                    if (selectedCustomer != null)
                    {
                        TxtBoxCustomerID.Text = string.Format("{0}", selectedCustomer.Customer_id);
                        if (!string.IsNullOrEmpty(selectedCustomer.Customer_first_name)) { TxtBoxCustomerFirstName.Text = selectedCustomer.Customer_first_name; }
                        if (!string.IsNullOrEmpty(selectedCustomer.Customer_last_name)) { TxtBoxCustomerLastName.Text = selectedCustomer.Customer_last_name; }
                    }
                    else
                    {
                        SalonDB.MyMessageBox.Show(string.Format("This customer was removed.\nID : {0}\nName : {1}", selectedInvoiceHold.CustomerId, selectedInvoiceHold.CustomerName), SalonDB.MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                    }

                    // The remaining customer fields are filled only when the customer still
                    // exists. Otherwise they keep their XAML defaults.
                    if (selectedCustomer != null)
                    {
                        if (!string.IsNullOrEmpty(selectedCustomer.Customer_mobile))
                        {
                            double mobileNumber;
                            TxtBoxCustomerMobile.Text = double.TryParse(selectedCustomer.Customer_mobile, out mobileNumber) ? string.Format("{0:###-###-####}", mobileNumber) : selectedCustomer.Customer_mobile;
                        }
                        else
                        {
                            TxtBoxCustomerMobile.Text = "";
                        }
                        if (selectedCustomer.Customer_lastVisitDate != DateTime.MinValue)
                        {
                            lbl_LastVistDate.Content = string.Format("{0:MM-dd-yyyy}", selectedCustomer.Customer_lastVisitDate);
                        }
                        else
                        {
                            lbl_LastVistDate.Content = "";
                        }
                        if (selectedCustomer.Customer_saved_point >= 0)
                        {
                            lbl_PointDigit.Content = string.Format("{0:#.00}", Convert.ToDouble(selectedCustomer.Customer_saved_point));
                        }
                        else
                        {
                            lbl_PointDigit.Content = "";
                        }
                        if (!string.IsNullOrEmpty(selectedCustomer.Customer_memo))
                        {
                            lblMemo.Content = selectedCustomer.Customer_memo;
                        }
                        else
                        {
                            lblMemo.Content = string.Empty;
                        }
                    }

                    // Unlike appointment details, held lines bring back their per-item discount,
                    // so the totals below match the amounts saved with the hold.
                    foreach (InvoiceHoldDetail invoiceHoldDetailTemp in selectedInvoiceHold.InvoiceHoldDetailList)
                    {
                        OrderDetail orderDetail = new OrderDetail();
                        orderDetail.Item_id = invoiceHoldDetailTemp.ItemId;
                        orderDetail.Item_price = invoiceHoldDetailTemp.ItemPrice;
                        orderDetail.Item_qty = 1;
                        orderDetail.Item_description = invoiceHoldDetailTemp.ItemDesc;
                        orderDetail.Item_type = invoiceHoldDetailTemp.ItemType;
                        orderDetail.Item_name = invoiceHoldDetailTemp.ItemName;
                        orderDetail.Discount = invoiceHoldDetailTemp.ItemDiscount;
                        orderDetail.Parent_category_id = invoiceHoldDetailTemp.ParentCategoryId;
                        orderDetail.Parent_category_name = invoiceHoldDetailTemp.ParentCategoryName;
                        orderDetail.Category_id = invoiceHoldDetailTemp.CategoryId;
                        orderDetail.Category_name = invoiceHoldDetailTemp.CategoryName;
                        orderDetail.Customer_id = invoiceHoldDetailTemp.CustomerId;
                        orderDetail.Customer_name = invoiceHoldDetailTemp.CustomerName;
                        orderDetail.Employee_id = invoiceHoldDetailTemp.EmployeeId;
                        orderDetail.Employee_name = invoiceHoldDetailTemp.EmployeeName;
                        OrderDetailList.Add(orderDetail);
                    }
                    ServiceListView.ItemsSource = OrderDetailList;
                    // Forces the ListView to regenerate its rows after the bulk additions.
                    ServiceListView.Items.Refresh();
                    PutTotalPrice();
                }
                #endregion // ON_HOLD_TO_INVOICE
                else
                {
                    // When there is neither an appointment nor a hold, the order starts with the
                    // walk-in customer.
                    ResetCustomerSection();
                }

                // lbl_Current_Time에 Current Time 표시
                DispatcherTimer dispatcherTimer = new DispatcherTimer();
                // Fires once per second on the UI thread and refreshes the clock label.
                dispatcherTimer.Tick += new EventHandler(DispatcherTimer_Tick);
                dispatcherTimer.Interval = new TimeSpan(0, 0, 1);
                dispatcherTimer.Start();
                // Stops the timer when the window closes, so the tick handler does not keep
                // running against a closed window.
                this.Closed += (s, args) => dispatcherTimer.Stop();
                // Sets the clock immediately, so the label is not blank during the first second
                // before the timer ticks.
                lbl_Current_Time.Content = DateTime.Now.ToString();

                // Runs after the appointment and hold paths, so when the setting is "True" the
                // default employee replaces any employee loaded from them.
                if (SalonDB.Global.UseDefaultEmployee == "True")
                {
                    // Single requires exactly one employee whose id text equals DefaultEmployeeID.
                    // With no match or several matches it throws, and the catch below reports it.
                    selectedEmployee = employeeList.Single(x => x.Employee_id.ToString() == SalonDB.Global.DefaultEmployeeID);
                    if (selectedEmployee != null)
                    {
                        TxtBoxEmployeeName.Text = selectedEmployee.Employee_name.ToString();
                        TxtBoxEmployeeID.Text = selectedEmployee.Employee_id.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure stops the remaining load steps at that point and shows the exception
                // text with the method name.
                SalonDB.MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR + " : Window_Loaded", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }


        /// <summary>
        /// Set current time on Window.
        /// </summary>
        void DispatcherTimer_Tick(object sender, EventArgs e)
        {
            // Shows the local time in the current culture's default format.
            lbl_Current_Time.Content = DateTime.Now.ToString();
        }


        /// <summary>
        /// Reset information about the selected customer.
        /// </summary>
        void ResetCustomerSection()
        {
            // Expects the customer list to contain a customer with id 0, which serves as the
            // walk-in customer.
            selectedCustomer = customerList.Find(x => x.Customer_id == 0);
            // The ID box is filled with that customer's name, not its number.
            // executeGotFocusCustomerID and btnCustomerHistory_Click both treat the text "Walk In"
            // specially.
            TxtBoxCustomerID.Text = string.Format("{0}", selectedCustomer.Customer_name);
        }


        void SetBusinessType()
        {
            // The business type is compared as exact, case-sensitive strings. Any unlisted value
            // leaves the layout as defined in XAML.
            switch (Global.sBusinessType)
            {
                case "Nail":
                    brdOrderList.Height = brdOrderList.Height;
                    grdButtonBox.Height = grdButtonBox.Height;
                    // Renaming the button changes its behaviour, because btnMemo_Click opens the
                    // memo list only when the content is exactly "Memo".
                    btnMemo.Content = "Calculator";
                    break;

                case "Hair":
                    break;
                case "Facial":
                    brdOrderList.Height = brdOrderList.Height;
                    grdButtonBox.Height = grdButtonBox.Height;
                    // Facial businesses get the Memo button shown with its XAML content, so it
                    // opens customer memos.
                    btnMemo.Visibility = Visibility.Visible;
                    break;
                case "Massage":
                    break;
                default:
                    break;

            }
        }


        void GetBtnPaymentResource()
        {
            // Only the height and font size are stored, because those are the only two properties
            // ChangeBtnPaymentResource alters on btnPayment.
            btnPaymentOrg.Height = btnPayment.Height;
            btnPaymentOrg.FontSize = btnPayment.FontSize;
        }

        void ChangeBtnPaymentResource()
        {
            // Fixed sizes that shrink the payment button and reveal the list arrows.
            // ReturnBtnPaymentResource reverses both changes.
            btnPayment.Height = 60.5;
            btnPayment.FontSize = 40;
            btnArrowUp.Visibility = Visibility.Visible;
            btnArrowDown.Visibility = Visibility.Visible;
        }

        void ReturnBtnPaymentResource()
        {
            btnPayment.Height = btnPaymentOrg.Height;
            btnPayment.FontSize = btnPaymentOrg.FontSize;
            btnArrowUp.Visibility = Visibility.Hidden;
            btnArrowDown.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Appends the keypad digit to whichever TextBox has focus within this window. The caret is
        /// then moved to the end so the next press also appends.
        /// </summary>
        void ProcessAddKey(string inputString)
        {
            TextBox focusedTextBox = new TextBox();
            // GetFocusedTextbox never returns null. When focus is not on a TextBox it returns a
            // new detached box, so the digit goes nowhere visible.
            focusedTextBox = GetFocusedTextbox();

            if (focusedTextBox != null)
            {
                focusedTextBox.Text += inputString;
                focusedTextBox.Select(focusedTextBox.Text.Length, 0);
            }
        }


        /// <summary>
        /// Delete one character.
        /// </summary>
        void ProcessDeleteKey()
        {
            // Removes the last character of the focused box, for example "123" becomes "12". An
            // empty box is left unchanged.
            TextBox focusedTextBox = new TextBox();
            focusedTextBox = GetFocusedTextbox();
            string oldText = focusedTextBox.Text;
            if (oldText.Length > 0)
            {
                focusedTextBox.Text = oldText.Substring(0, oldText.Length - 1);
            }
            focusedTextBox.Select(focusedTextBox.Text.Length, 0);
        }


        /// <summary>
        /// Get (Access to control class type) information about the selected text box.
        /// </summary>
        TextBox GetFocusedTextbox()
        {
            // The fresh TextBox is both the type to compare against and the fallback result when
            // nothing suitable has focus.
            TextBox txtBox = new TextBox();
            // Reads logical focus within this window's focus scope, so it can still find the text
            // box after a keypad button is pressed.
            FrameworkElement focusedElement = FocusManager.GetFocusedElement(this) as FrameworkElement;
            // Comparing type names requires the focused element to be exactly a TextBox. Derived
            // controls such as a PasswordBox-like subclass are not treated as text boxes.
            if (focusedElement != null && focusedElement.GetType().ToString() == txtBox.GetType().ToString())
            {
                txtBox = (TextBox)focusedElement;
            }

            return txtBox;
        }


        /// <summary>
        /// 1 key Click
        /// </summary>
        private void btn1_Click(object sender, RoutedEventArgs e)
        {
            ProcessAddKey("1");
        }


        /// <summary>
        /// 2 key Click
        /// </summary>
        private void btn2_Click(object sender, RoutedEventArgs e)
        {
            ProcessAddKey("2");
        }


        /// <summary>
        /// 3 key Click
        /// </summary>
        private void btn3_Click(object sender, RoutedEventArgs e)
        {
            ProcessAddKey("3");
        }


        /// <summary>
        /// 4 key Click
        /// </summary>
        private void btn4_Click(object sender, RoutedEventArgs e)
        {
            ProcessAddKey("4");
        }


        /// <summary>
        /// 5 key Click
        /// </summary>
        private void btn5_Click(object sender, RoutedEventArgs e)
        {
            ProcessAddKey("5");
        }
        /// <summary>
        /// 6 key Click
        /// </summary>

        private void btn6_Click(object sender, RoutedEventArgs e)
        {
            ProcessAddKey("6");
        }


        /// <summary>
        /// 7 key Click
        /// </summary>
        private void btn7_Click(object sender, RoutedEventArgs e)
        {
            ProcessAddKey("7");
        }


        /// <summary>
        /// 8 key Click
        /// </summary>
        private void btn8_Click(object sender, RoutedEventArgs e)
        {
            ProcessAddKey("8");
        }


        /// <summary>
        /// 9 key Click
        /// </summary>
        private void btn9_Click(object sender, RoutedEventArgs e)
        {
            ProcessAddKey("9");
        }


        /// <summary>
        /// 0 key Click
        /// </summary>
        private void btn0_Click(object sender, RoutedEventArgs e)
        {
            ProcessAddKey("0");
        }


        /// <summary>
        /// Backspace key Click
        /// </summary>
        private void btnBS_Click(object sender, RoutedEventArgs e)
        {
            ProcessDeleteKey();
        }


        /// <summary>
        /// Enter key Click
        /// </summary>
        private void btnENT_Click(object sender, RoutedEventArgs e)
        {
            // Enter searches only when the employee or customer ID box has keyboard focus. With
            // focus anywhere else the key does nothing.
            if (TxtBoxEmployeeID.IsFocused)
            {
                SearchEmployee();
            }
            else if (TxtBoxCustomerID.IsFocused)
            {
                SearchCustomer();
            }
        }


        #region SERVICE_BUTTON_CLICK
        /// <summary>
        /// btnSvc11 Click
        /// </summary>
        private void btnSvc11_Click(object sender, RoutedEventArgs e)
        {
            // Each btnSvcXY handler passes the X and Y digits from its own name.
            // CheckInServiceList rebuilds that same name from Service_Pos_X and Service_Pos_Y, so
            // a button's name, its handler and the stored position must all agree. The grid uses X
            // 1 to 5 and Y 1 to 8.
            OrderService(1, 1);
        }


        /// <summary>
        /// btnSvc21 Click
        /// </summary>
        private void btnSvc21_Click(object sender, RoutedEventArgs e)
        {
            OrderService(2, 1);
        }


        /// <summary>
        /// btnSvc31 Click
        /// </summary>
        private void btnSvc31_Click(object sender, RoutedEventArgs e)
        {
            OrderService(3, 1);
        }


        /// <summary>
        /// btnSvc41 Click
        /// </summary>
        private void btnSvc41_Click(object sender, RoutedEventArgs e)
        {
            OrderService(4, 1);
        }


        /// <summary>
        /// btnSvc51 Click
        /// </summary>
        private void btnSvc51_Click(object sender, RoutedEventArgs e)
        {
            OrderService(5, 1);
        }


        /// <summary>
        /// btnSvc12 Click
        /// </summary>
        private void btnSvc12_Click(object sender, RoutedEventArgs e)
        {
            OrderService(1, 2);
        }


        /// <summary>
        /// btnSvc22 Click
        /// </summary>
        private void btnSvc22_Click(object sender, RoutedEventArgs e)
        {
            OrderService(2, 2);
        }


        /// <summary>
        /// btnSvc32 Click
        /// </summary>
        private void btnSvc32_Click(object sender, RoutedEventArgs e)
        {
            OrderService(3, 2);
        }


        /// <summary>
        /// btnSvc42 Click
        /// </summary>
        private void btnSvc42_Click(object sender, RoutedEventArgs e)
        {
            OrderService(4, 2);
        }


        /// <summary>
        /// btnSvc52 Click
        /// </summary>
        private void btnSvc52_Click(object sender, RoutedEventArgs e)
        {
            OrderService(5, 2);
        }


        /// <summary>
        /// btnSvc13 Click
        /// </summary>
        private void btnSvc13_Click(object sender, RoutedEventArgs e)
        {
            OrderService(1, 3);
        }


        /// <summary>
        /// btnSvc23 Click
        /// </summary>
        private void btnSvc23_Click(object sender, RoutedEventArgs e)
        {
            OrderService(2, 3);
        }


        /// <summary>
        /// btnSvc33 Click
        /// </summary>
        private void btnSvc33_Click(object sender, RoutedEventArgs e)
        {
            OrderService(3, 3);
        }


        /// <summary>
        /// btnSvc43 Click
        /// </summary>
        private void btnSvc43_Click(object sender, RoutedEventArgs e)
        {
            OrderService(4, 3);
        }


        /// <summary>
        /// btnSvc53 Click
        /// </summary>
        private void btnSvc53_Click(object sender, RoutedEventArgs e)
        {
            OrderService(5, 3);
        }


        /// <summary>
        /// btnSvc14 Click
        /// </summary>
        private void btnSvc14_Click(object sender, RoutedEventArgs e)
        {
            OrderService(1, 4);
        }


        /// <summary>
        /// btnSvc24 Click
        /// </summary>
        private void btnSvc24_Click(object sender, RoutedEventArgs e)
        {
            OrderService(2, 4);
        }


        /// <summary>
        /// btnSvc34 Click
        /// </summary>
        private void btnSvc34_Click(object sender, RoutedEventArgs e)
        {
            OrderService(3, 4);
        }


        /// <summary>
        /// btnSvc44 Click
        /// </summary>
        private void btnSvc44_Click(object sender, RoutedEventArgs e)
        {
            OrderService(4, 4);
        }


        /// <summary>
        /// btnSvc54 Click
        /// </summary>
        private void btnSvc54_Click(object sender, RoutedEventArgs e)
        {
            OrderService(5, 4);
        }


        /// <summary>
        /// btnSvc15 Click
        /// </summary>
        private void btnSvc15_Click(object sender, RoutedEventArgs e)
        {
            OrderService(1, 5);
        }


        /// <summary>
        /// btnSvc25 Click
        /// </summary>
        private void btnSvc25_Click(object sender, RoutedEventArgs e)
        {
            OrderService(2, 5);
        }


        /// <summary>
        /// btnSvc35 Click
        /// </summary>
        private void btnSvc35_Click(object sender, RoutedEventArgs e)
        {
            OrderService(3, 5);
        }


        /// <summary>
        /// btnSvc45 Click
        /// </summary>
        private void btnSvc45_Click(object sender, RoutedEventArgs e)
        {
            OrderService(4, 5);
        }


        /// <summary>
        /// btnSvc55 Click
        /// </summary>
        private void btnSvc55_Click(object sender, RoutedEventArgs e)
        {
            OrderService(5, 5);
        }


        /// <summary>
        /// btnSvc16 Click
        /// </summary>
        private void btnSvc16_Click(object sender, RoutedEventArgs e)
        {
            OrderService(1, 6);
        }


        /// <summary>
        /// btnSvc26 Click
        /// </summary>
        private void btnSvc26_Click(object sender, RoutedEventArgs e)
        {
            OrderService(2, 6);
        }


        /// <summary>
        /// btnSvc36 Click
        /// </summary>
        private void btnSvc36_Click(object sender, RoutedEventArgs e)
        {
            OrderService(3, 6);
        }


        /// <summary>
        /// btnSvc46 Click
        /// </summary>
        private void btnSvc46_Click(object sender, RoutedEventArgs e)
        {
            OrderService(4, 6);
        }


        /// <summary>
        /// btnSvc56 Click
        /// </summary>
        private void btnSvc56_Click(object sender, RoutedEventArgs e)
        {
            OrderService(5, 6);
        }


        /// <summary>
        /// btnSvc17 Click
        /// </summary>
        private void btnSvc17_Click(object sender, RoutedEventArgs e)
        {
            OrderService(1, 7);
        }


        /// <summary>
        /// btnSvc27 Click
        /// </summary>
        private void btnSvc27_Click(object sender, RoutedEventArgs e)
        {
            OrderService(2, 7);
        }


        /// <summary>
        /// btnSvc37 Click
        /// </summary>
        private void btnSvc37_Click(object sender, RoutedEventArgs e)
        {
            OrderService(3, 7);
        }


        /// <summary>
        /// btnSvc47 Click
        /// </summary>
        private void btnSvc47_Click(object sender, RoutedEventArgs e)
        {
            OrderService(4, 7);
        }


        /// <summary>
        /// btnSvc57 Click
        /// </summary>
        private void btnSvc57_Click(object sender, RoutedEventArgs e)
        {
            OrderService(5, 7);
        }


        /// <summary>
        /// btnSvc18 Click
        /// </summary>
        private void btnSvc18_Click(object sender, RoutedEventArgs e)
        {
            OrderService(1, 8);
        }


        /// <summary>
        /// btnSvc28 Click
        /// </summary>
        private void btnSvc28_Click(object sender, RoutedEventArgs e)
        {
            OrderService(2, 8);
        }


        /// <summary>
        /// btnSvc38 Click
        /// </summary>
        private void btnSvc38_Click(object sender, RoutedEventArgs e)
        {
            OrderService(3, 8);
        }


        /// <summary>
        /// btnSvc48 Click
        /// </summary>
        private void btnSvc48_Click(object sender, RoutedEventArgs e)
        {
            OrderService(4, 8);
        }


        /// <summary>
        /// btnSvc58 Click
        /// </summary>
        private void btnSvc58_Click(object sender, RoutedEventArgs e)
        {
            OrderService(5, 8);
        }
        #endregion


        /// <summary>
        /// btnClose Click
        /// </summary>
        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            // Closing discards the current order without asking. Nothing in the list has been
            // saved unless it was held or paid.
            this.Close();
        }


        /// <summary>
        /// Check whether the text box content is the correct data.
        /// </summary>
        private bool CheckBeforePayment()
        {
            try
            {
                // Checks run in a fixed order: an employee must be selected, the order must not be
                // empty, and every line must still exist in the service list. The first failure
                // shows its message and stops.
                if (selectedEmployee == null)
                {
                    SalonDB.MyMessageBox.Show("Select an employee.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                    // Moves focus to the employee ID box so the user can type an ID and press
                    // Enter.
                    TxtBoxEmployeeID.Focus();
                    return false;
                }
                else if (OrderDetailList.Count == 0)
                {
                    SalonDB.MyMessageBox.Show("Select an Item.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                    return false;
                }
                else
                {
                    // Check if service exists.
                    ObservableCollection<OrderDetail> notAvailService = new ObservableCollection<OrderDetail>();
                    foreach (var orderDetailTemp in OrderDetailList)
                    {
                        // Lines restored from appointments or holds may refer to services deleted
                        // since they were saved. Each line's Item_id must match a Service_Id in
                        // pos.serviceList.
                        if (pos.serviceList.Find(x => x.Service_Id == orderDetailTemp.Item_id) == null)
                        {
                            notAvailService.Add(orderDetailTemp);
                        }
                    }
                    if (notAvailService.Count > 0)
                    {
                        // Lists every missing item in one message, comma-separated with no
                        // trailing comma, for example "Items : Cut, Perm".
                        string msg = string.Empty;
                        msg += "This item does not exist.\n\n";
                        msg += "Items : ";
                        for (int i = 0; i < notAvailService.Count; i++)
                        {
                            msg += notAvailService[i].Item_name;
                            if (i < notAvailService.Count - 1) { msg += ", "; };
                        }
                        msg += "\n\nRemove the above item on the order list.\n";
                        SalonDB.MyMessageBox.Show(msg, "Information", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return false;
                    }
                }

            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, "Error : CheckBeforePayment", MessageBoxButton.OK, MessageBoxImage.Error);
                // An exception also blocks payment, so callers only ever see true when every check
                // passed.
                return false;
            }
            // Reached only when none of the checks above returned false.
            return true;
        }


        /// <summary>
        /// Show EmployeeSelectWindow to select an employee.
        /// </summary>
        private void btnSearchEmpoyeeId_Click(object sender, RoutedEventArgs e)
        {
            // To select an employee from the list.
            EmployeeSelectWindow employeeSelectWindow = new EmployeeSelectWindow();
            // The dialog receives the window's employee list, the same one loaded from pos.
            employeeSelectWindow.employeeList = employeeList;
            employeeSelectWindow.ShowDialog();
            if (employeeSelectWindow.DialogResult == true)
            {
                // Kept so the selection can be rolled back when the clock-in rule rejects the new
                // employee.
                Employee previousEmployee = selectedEmployee;
                selectedEmployee = employeeSelectWindow.selectedEmployee;
                // When the setting is "True", only employees who have clocked in today are
                // accepted. Otherwise the previous employee is restored and the text boxes are
                // left untouched.
                if (SalonDB.Global.SalesForCheckInEmployeeOnly == "True")
                {
                    if (selectedEmployee.checkEmployeeClockInToday() == true)
                    {
                        TxtBoxEmployeeName.Text = selectedEmployee.Employee_name.ToString();
                        TxtBoxEmployeeID.Text = selectedEmployee.Employee_id.ToString();
                    }
                    else
                    {
                        SalonDB.MyMessageBox.Show("You have to clock in before using this employee.", "Invalid Employee", MessageBoxButton.OK, MessageBoxImage.Error);
                        selectedEmployee = previousEmployee;
                    }
                }
                else
                {
                    // Without the clock-in rule, the boxes are updated only for an employee with a
                    // positive id and a name. The selectedEmployee field is replaced either way.
                    if (selectedEmployee.Employee_id > 0 && selectedEmployee.Employee_name != null)
                    {
                        TxtBoxEmployeeName.Text = selectedEmployee.Employee_name.ToString();
                        TxtBoxEmployeeID.Text = selectedEmployee.Employee_id.ToString();
                    }
                }
            }
        }


        /// <summary>
        /// Search employee from the employee list by ID.
        /// </summary>
        private void SearchEmployee()
        {
            try
            {
                string searchKeyword = TxtBoxEmployeeID.Text;
                // Matching is on the exact id text, so "07" does not find employee 7 and a blank
                // box finds nobody.
                selectedEmployee = employeeList.Find(x => x.Employee_id.ToString() == searchKeyword);

                if (selectedEmployee != null)
                {
                    TxtBoxEmployeeName.Text = selectedEmployee.Employee_name;
                    // Rewrites the box from the found record, so the displayed id matches the
                    // stored one.
                    TxtBoxEmployeeID.Text = selectedEmployee.Employee_id.ToString();
                }
                else
                {
                    // A failed search leaves selectedEmployee null, because Find returned null.
                    // New items cannot be added until an employee is chosen again.
                    SalonDB.MyMessageBox.Show("Enter the correct employee ID.");
                }
            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR + " : SearchEmployee", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }


        /// <summary>
        /// Show CustomerListWindow to select an customer.
        /// </summary>
        private void SearchCustomerId_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CustomerListWindow customerListWindow = new CustomerListWindow();
                // The whole pos object is passed, so the dialog works from the same customer data
                // as this window.
                customerListWindow.pos = pos;
                customerListWindow.ShowDialog();
                if (customerListWindow.DialogResult == true)
                {
                    selectedCustomer = customerListWindow.selectedCustomer;
                    // Accepts id 0, the walk-in customer. A customer is shown only when both name
                    // fields are non-null, though either may be empty.
                    if (selectedCustomer.Customer_id >= 0 && selectedCustomer.Customer_first_name != null && selectedCustomer.Customer_last_name != null)
                    {
                        TxtBoxCustomerID.Text = selectedCustomer.Customer_id.ToString();
                        if (!string.IsNullOrEmpty(selectedCustomer.Customer_first_name)) { TxtBoxCustomerFirstName.Text = selectedCustomer.Customer_first_name; }
                        if (!string.IsNullOrEmpty(selectedCustomer.Customer_last_name)) { TxtBoxCustomerLastName.Text = selectedCustomer.Customer_last_name; }
                        if (!string.IsNullOrEmpty(selectedCustomer.Customer_mobile))
                        {
                            double mobileNumber;
                            TxtBoxCustomerMobile.Text = double.TryParse(selectedCustomer.Customer_mobile, out mobileNumber) ? string.Format("{0:###-###-####}", mobileNumber) : selectedCustomer.Customer_mobile;
                        }
                        else
                        {
                            TxtBoxCustomerMobile.Text = string.Empty;
                        }
                        if (selectedCustomer.Customer_lastVisitDate != DateTime.MinValue)
                        {
                            lbl_LastVistDate.Content = string.Format("{0:MM-dd-yyyy}", selectedCustomer.Customer_lastVisitDate);
                        }
                        else
                        {
                            lbl_LastVistDate.Content = string.Empty;
                        }
                        if (selectedCustomer.Customer_saved_point >= 0)
                        {
                            lbl_PointDigit.Content = string.Format("{0:#.00}", Convert.ToDouble(selectedCustomer.Customer_saved_point));
                        }
                        else
                        {
                            lbl_PointDigit.Content = string.Empty;
                        }
                        if (!string.IsNullOrEmpty(selectedCustomer.Customer_memo))
                        {
                            lblMemo.Content = selectedCustomer.Customer_memo;
                        }
                        else
                        {
                            lblMemo.Content = string.Empty;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR + " : SearchCustomerId_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }


        /// <summary>
        /// Search customer from the Customer list by ID.
        /// </summary>
        private void SearchCustomer()
        {
            try
            {
                string searchKeyword = TxtBoxCustomerID.Text;

                // Matching is on the exact id text typed in the ID box, the same rule as
                // SearchEmployee.
                selectedCustomer = customerList.Find(x => x.Customer_id.ToString() == searchKeyword);

                if (selectedCustomer != null)
                {
                    TxtBoxCustomerID.Text = selectedCustomer.Customer_id.ToString();
                    // Unlike the other customer fill-ins, the names are assigned unconditionally,
                    // so an empty name clears the box.
                    TxtBoxCustomerFirstName.Text = selectedCustomer.Customer_first_name;
                    TxtBoxCustomerLastName.Text = selectedCustomer.Customer_last_name;
                    if (!string.IsNullOrEmpty(selectedCustomer.Customer_mobile))
                    {
                        double mobileNumber;
                        TxtBoxCustomerMobile.Text = double.TryParse(selectedCustomer.Customer_mobile, out mobileNumber) ? string.Format("{0:###-###-####}", mobileNumber) : selectedCustomer.Customer_mobile;
                    }
                    else
                    {
                        TxtBoxCustomerMobile.Text = string.Empty;
                    }
                    // Convert.ToDateTime(null) yields DateTime.MinValue, so this is the same
                    // no-visit check used elsewhere.
                    if (selectedCustomer.Customer_lastVisitDate != Convert.ToDateTime(null))
                    {
                        lbl_LastVistDate.Content = string.Format("{0:MM-dd-yyyy}", selectedCustomer.Customer_lastVisitDate);
                    }
                    else
                    {
                        lbl_LastVistDate.Content = string.Empty;
                    }
                    if (!Convert.IsDBNull(selectedCustomer.Customer_saved_point))
                    {
                        // This path groups thousands and keeps the leading zero: 1234.5 shows as
                        // 1,234.50 and 0 as 0.00. The "#.00" pattern used elsewhere shows 0 as
                        // .00.
                        lbl_PointDigit.Content = string.Format("{0:#,##0.00}", selectedCustomer.Customer_saved_point);
                    }
                    else
                    {
                        lbl_PointDigit.Content = string.Empty;
                    }
                    if (!string.IsNullOrEmpty(selectedCustomer.Customer_memo))
                    {
                        lblMemo.Content = selectedCustomer.Customer_memo;
                    }
                    else
                    {
                        lblMemo.Content = string.Empty;
                    }
                }
                else
                {
                    // A failed search sets selectedCustomer to null. CheckSelectEmployeAndCustomer
                    // and BtnHold_Click need a customer selected again before continuing.
                    SalonDB.MyMessageBox.Show("Please, enter the correct customer ID");
                }
            }
            catch (Exception ex)
            {
                // Every exception in the search is reported as a missing customer, together with
                // the exception text.
                SalonDB.MyMessageBox.Show("Customer does not exist.\n\n" + ex.Message, "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// RESET Click
        /// </summary>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            ClearInfo();
        }


        /// <summary>
        /// Reset selectedEmployee, selectedCustomer, TxtBoxEmployeeID, TxtBoxEmployeeName, TxtBoxCustomerFirstName, TxtBoxCustomerLastName values.
        /// </summary>
        private void ClearInfo()
        {
            // Dropping the appointment and hold references means a later payment or hold no longer
            // updates those records.
            selectedCustomer = null;
            selectedEmployee = null;
            controlEmployee = null;
            selectedAppointmentList = null;
            selectedInvoiceHold = null;

            TxtBoxCustomerFirstName.Text = string.Empty;
            TxtBoxCustomerID.Clear();
            TxtBoxCustomerLastName.Text = string.Empty;
            TxtBoxCustomerMobile.Text = string.Empty;

            TxtBoxEmployeeID.Clear();
            TxtBoxEmployeeName.Text = string.Empty;

            // Called after the fields are cleared, so the window ends with the walk-in customer
            // selected and its name in the ID box, not with a null customer.
            ResetCustomerSection();

            lbl_LastVistDate.Content = string.Empty;
            lbl_PointDigit.Content = string.Empty;
            lblMemo.Content = string.Empty;

            // Business details are fetched only while the business name is still empty, so this
            // runs at most until the first successful load.
            if (Global.BusinessName == "")
            {
                string businessInfo = Util.updateBusinessInfo();
                // The fetched text is split into lines read by position: 1 is the name, 2 the
                // phone, 3 the address, 4 the city, 5 the state and 6 the zip code.
                string[] businessInfoList = businessInfo.Split('\n');
                if (businessInfoList.Count() > 5)
                {
                    // Looks for the two characters backslash and n written literally in the name,
                    // not for a real line break.
                    if (businessInfoList[1].Contains(@"\n"))
                    {
                        string[] businessNameList = businessInfoList[1].Split(new Char[] { '\\' });
                        // Turns that literal marker into a real line break. For example, the text
                        // "Salon A\nSpa" splits on the backslash into "Salon A" and "nSpa", and
                        // Substring(1) drops the n, giving "Salon A", a newline, then "Spa". Only
                        // the first two pieces are kept.
                        Global.edcBusinessName = businessNameList[0] + "\n" + businessNameList[1].Substring(1);
                    }
                    else
                    {
                        Global.edcBusinessName = businessInfoList[1];
                    }

                    Global.BusinessName = Global.edcBusinessName;
                    Global.BusinessPhoneNo = businessInfoList[2];
                    Global.BusinessAddress = businessInfoList[3];
                    Global.BusinessCity = businessInfoList[4];
                    Global.BusinessState = businessInfoList[5];
                    Global.BusinessZipcode = businessInfoList[6];
                }
            }
        }


        /// <summary>
        /// Reset OrderDetailList
        /// </summary>
        private void ClearOrderList()
        {
            // Clearing the collection empties the list view immediately. The rebinding then
            // ensures the view points at this same collection.
            OrderDetailList.Clear();
            ServiceListView.ItemsSource = OrderDetailList;
        }


        /// <summary>
        /// Reset _total, _balance, _tax
        /// </summary>
        private void ClearTotalAmount()
        {
            // Resets the cached totals that BtnHold_Click reads, and blanks the four total labels.
            _total = _tax = _balance = _discount = 0;
            pos.prepaidDeposit = prepaidDepostAmount = 0;
            Balance.Content = string.Empty;
            Tax.Content = string.Empty;
            Total.Content = string.Empty;
            Discount.Content = string.Empty;
        }


        /// <summary>
        /// btnPayment Click
        /// </summary>
        private void btnPayment_Click(object sender, RoutedEventArgs e)
        {
            ProcessPayment();
        }


        /// <summary>
        /// ProcessPayment.
        /// </summary>
        private bool ProcessPayment()
        {
            // Close the inserted memo.
            if (popupItemInfo.IsOpen == true)
            {
                // The item-info popup would otherwise stay open over the payment dialog.
                popupItemInfo.IsOpen = false;
            }

            // Payment never starts unless an employee is selected and every order line is still a
            // known service.
            if (!CheckBeforePayment()) return false;

            try
            {
                // When this setting is "True", an employee must be chosen and confirm a password
                // before the payment window opens. Cancelling either dialog returns false and
                // leaves the order untouched.
                if (pos.posSystemConfig.check_control_employee == "True")
                {
                    // Reset before each authorisation, so a drawer setting from an earlier payment
                    // is not reused.
                    Emp_NoOpenDrawer = -1;
                    EmployeeSelectWindow employeeSelectWindow = new EmployeeSelectWindow();
                    employeeSelectWindow.employeeList = pos.employeeList;
                    employeeSelectWindow.title = "SELECT PAYMENT EMPLOYEE";
                    employeeSelectWindow.ShowDialog();
                    if (employeeSelectWindow.DialogResult == true)
                    {
                        controlEmployee = employeeSelectWindow.selectedEmployee;
                        if (controlEmployee != null)
                        {
                            PasswordWindow passwordWindow = new PasswordWindow();
                            passwordWindow.pos = pos;
                            passwordWindow.checkEmployee = controlEmployee;
                            passwordWindow.ShowDialog();
                            if (passwordWindow.DialogResult != true)
                            {
                                return false;
                            }
                            else
                            {
                                // The value from the password window is passed to PaymentWindow
                                // below.
                                Emp_NoOpenDrawer = passwordWindow.Emp_NoOpenDrawer;
                            }
                        }
                    }
                    else
                    {
                        return false;
                    }
                }

                PaymentWindow paymentWindow = new PaymentWindow();
                paymentWindow.pos = pos;
                // Setting Owner keeps the payment dialog tied to this window.
                paymentWindow.Owner = this;
                // PaymentWindow receives this window's own order collection, not a separate list.
                paymentWindow.OrderDetailList = this.OrderDetailList;
                paymentWindow.Emp_NoOpenDrawer = Emp_NoOpenDrawer;
                // Each null check skips that assignment, leaving PaymentWindow's own default for
                // the field.
                if (selectedEmployee != null)
                {
                    paymentWindow.selectedEmployee = this.selectedEmployee;
                }
                if (controlEmployee != null)
                {
                    paymentWindow.controlEmployee = this.controlEmployee;
                }
                if (selectedCustomer != null)
                {
                    paymentWindow.selectedCustomer = this.selectedCustomer;
                }

                paymentWindow.ShowDialog();

                // Only a payment reported as complete updates the source records and resets the
                // window. Closing the payment window any other way keeps the order as it is.
                if (paymentWindow.resultPayment == true)
                {
                    // Appointment to Paid
                    // If it was selected some appointment to paid instead of entering it in the sale window, updates appointment status to 'Paid'.
                    {
                        // Every appointment that was loaded into this order is marked "Paid". The
                        // cached copy in pos.appointmentList is updated only when the database
                        // update succeeds.
                        if (selectedAppointmentList != null)
                        {
                            foreach (Appointment selectedAppointment in selectedAppointmentList)
                            {
                                if (selectedAppointment != null)
                                {
                                    selectedAppointment.Appointment_status = "Paid";
                                    if (selectedAppointment.updateAppointmentStatusToDB())
                                    {
                                        pos.appointmentList.Find(x => x.Appointment_id == selectedAppointment.Appointment_id).Appointment_status = "Paid";
                                    }
                                }
                            }
                            // Setting DialogResult closes this window, which WPF allows only when
                            // it was opened with ShowDialog. Callers passing appointments or a
                            // hold must therefore open it that way.
                            this.DialogResult = true;
                        }
                    }

                    // OnHold to Paid
                    // If it was selected some invoice on hold instead of entering it in the sale window, updates invoice on hold to 'Paid'.
                    {
                        // The hold header is updated first. Its detail rows get the same PaidTime,
                        // and they are updated only when the header update succeeds.
                        if (selectedInvoiceHold != null && selectedInvoiceHold.InvoiceHoldDetailList != null)
                        {
                            selectedInvoiceHold.Status = "Paid";
                            selectedInvoiceHold.PaidTime = DateTime.Now;
                            if (selectedInvoiceHold.UpdateInvoiceHoldToDB())
                            {
                                foreach (InvoiceHoldDetail selectedInvoiceHoldDetailTemp in selectedInvoiceHold.InvoiceHoldDetailList)
                                {
                                    selectedInvoiceHoldDetailTemp.Status = "Paid";
                                    selectedInvoiceHoldDetailTemp.PaidTime = selectedInvoiceHold.PaidTime;
                                    selectedInvoiceHoldDetailTemp.UpdateInvoiceHoldDetailToDB();
                                }
                            }
                            this.DialogResult = true;
                        }
                    }

                    // Initialize Window
                    ClearInfo();
                    // Clearing the totals also zeroes the prepaid deposit, both here and in pos.
                    ClearTotalAmount();
                    ClearOrderList();

                    // ClearInfo set selectedEmployee to null, so the default employee is applied
                    // again for the next sale.
                    if (SalonDB.Global.UseDefaultEmployee == "True")
                    {
                        selectedEmployee = employeeList.Single(x => x.Employee_id.ToString() == SalonDB.Global.DefaultEmployeeID);
                        if (selectedEmployee != null)
                        {
                            TxtBoxEmployeeName.Text = selectedEmployee.Employee_name.ToString();
                            TxtBoxEmployeeID.Text = selectedEmployee.Employee_id.ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR + " : btnPayment_Click", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }


            return true;
        }


        /// <summary>
        /// Add order information to OrderDetailList.
        /// </summary>
        /// <param name="pos_x">Button pos_x value</param>
        /// <param name="pos_y">Button pos_y value</param>
        private void OrderService(int pos_x, int pos_y)
        {
            try
            {
                // Every line records who performed it, so nothing is added without a selected
                // employee.
                if (selectedEmployee == null)
                {
                    SalonDB.MyMessageBox.Show("Select an Employee!", SalonDB.MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                SalonDB.Service Service = new Service();
                // GetService returns the shared entry from serviceList. Cloning it means a manual
                // price entered below changes only this order line, not the service list.
                Service = (Service)(GetService(pos_x, pos_y).Clone());
                if (Service == null) { return; }

                // In trial mode the limit compares how many services or gift cards exist in pos
                // with the trial maximums. It counts registered records, not lines in this order.
                if (Global.TrialLimitItems && ActivationDB.Global.RunMode == ActivationDB.TrialMaker.RunModes.Trial)
                {
                    switch (Service.Service_Type)
                    {
                        case "Service":
                        case "Product":
                            if (pos.serviceList.Count >= (int)Global.TrialServices)
                            {
                                SalonDB.MyMessageBox.Show("During the \"trial mode\" you can register up to " + Global.TrialServices + "services.", "Trial Mode Limit", MessageBoxButton.OK, MessageBoxImage.Information);
                                return;
                            }
                            break;
                        case "Giftcard":
                            if (pos.giftcardList.Count >= (int)Global.TrialGiftCards)
                            {
                                SalonDB.MyMessageBox.Show("During the \"trial mode\" you can register up to " + Global.TrialGiftCards + "gift cards.", "Trial Mode Limit", MessageBoxButton.OK, MessageBoxImage.Information);
                                return;
                            }
                            break;
                    }
                }

                // For services marked for manual pricing, the price dialog's outPrice replaces the
                // list price. Cancelling that dialog keeps the list price and still adds the item.
                if (Service.Service_manual_price == "Yes")
                {
                    SalesPriceWindow salesPriceWindow = new SalesPriceWindow();
                    salesPriceWindow.pos = pos;
                    salesPriceWindow.selectedService = Service;
                    salesPriceWindow.ShowDialog();
                    if (salesPriceWindow.DialogResult == true)
                    {
                        Service.Service_Price = salesPriceWindow.outPrice;
                    }
                }
                // Every line carries a GiftCard object. Only gift-card items replace this empty
                // one with the card created in the dialog.
                GiftCard operatingGiftCard = new GiftCard();

                // A gift card needs its own dialog, which starts with the service price as the
                // card amount and can see the current order. Cancelling it adds nothing.
                if (Service.Service_Type == "Giftcard")
                {
                    GiftCardNewWindow giftcardWindow = new GiftCardNewWindow();
                    giftcardWindow.pos = this.pos;
                    giftcardWindow.GCAmount = Service.Service_Price;
                    giftcardWindow.OrderDetailList = this.OrderDetailList;
                    giftcardWindow.ShowDialog();
                    if (giftcardWindow.DialogResult != true)
                    {
                        return;
                    }
                    operatingGiftCard = giftcardWindow.newGiftCard;
                }

                // Only services with a positive id become order lines. The totals are recalculated
                // below either way.
                if (Service.Service_Id > 0)
                {
                    // Both the top and sub category ids must exist in pos.categoryList. If either
                    // lookup finds nothing, reading Category_name throws and the catch below
                    // reports it.
                    OrderDetailList.Add(
                        new OrderDetail()
                        {
                            Item_id = Service.Service_Id,
                            Item_price = Service.Service_Price,
                            Item_qty = 1,
                            Item_type = Service.Service_Type,
                            Item_description = Service.Service_Description,
                            GiftCard = operatingGiftCard,
                            Item_name = Service.Service_Name,
                            Parent_category_id = selectedTopCategoryId,
                            Parent_category_name = pos.categoryList.Find(x => x.Category_id == selectedTopCategoryId).Category_name,
                            Category_id = selectedSubCategoryId,
                            Category_name = pos.categoryList.Find(x => x.Category_id == selectedSubCategoryId).Category_name,
                            Employee_id = selectedEmployee.Employee_id,
                            Employee_name = selectedEmployee.Employee_name,
                        });
                    ServiceListView.ItemsSource = OrderDetailList;
                }

                // Recalculated after every add so the cached totals used by BtnHold_Click stay
                // current.
                PutTotalPrice();
            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR + " : OrderService", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }


        /// <summary>
        /// Delete selected item from OrderDetailList and calculate the total value.
        /// </summary>
        private void btnVoid_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Removes only the highlighted line. With no selection the list stays the same,
                // but the totals are recalculated anyway.
                if (ServiceListView.Items.Count > 0 && ServiceListView.SelectedIndex >= 0)
                {
                    OrderDetail selectedItem = ServiceListView.SelectedItem as OrderDetail;
                    OrderDetailList.Remove(selectedItem);
                }
                PutTotalPrice();
            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR + " : btnVoid_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }


        /// <summary>
        /// Calculate Discount, Balance, Tax, Total.
        /// </summary>
        private void PutTotalPrice()
        {
            try
            {
                // These locals shadow the fields of the same names. The fields are written only at
                // the end, so an exception part-way through leaves the previous totals in place.
                double _total = 0.0;    // The final cost that will appear on the receipt
                double _balance = 0.0;
                double _tax = 0.0;
                double taxRate = 0.0;
                double discountTotal = 0.0;

                foreach (OrderDetail orderDetailTemp in OrderDetailList)
                {
                    // Services and products use their own configured tax rates, and gift cards are
                    // not taxed.
                    if (orderDetailTemp.Item_type == "Service") { taxRate = pos.posSystemConfig.ServiceTaxRate; }
                    else if (orderDetailTemp.Item_type == "Product") { taxRate = pos.posSystemConfig.ProductTaxRate; }
                    else if (orderDetailTemp.Item_type == "Giftcard") { taxRate = 0; }
                    // The balance sums each line's price less its discount. For example, a 40.00
                    // service with 5.00 off and a 20.00 product give a balance of 55.00 and a
                    // discount total of 5.00.
                    _balance += orderDetailTemp.Item_price - orderDetailTemp.Discount;
                    // Tax is computed per line on the discounted price with that line's rate. In
                    // the example above, Util.calTax is called with 35.00 at the service rate and
                    // 20.00 at the product rate.
                    _tax += Util.calTax(orderDetailTemp.Item_price - orderDetailTemp.Discount, taxRate);
                    discountTotal += orderDetailTemp.Discount;
                }
                // The total combines balance and tax through Util.calTax's counterpart,
                // Util.calTotal.
                _total = Util.calTotal(_balance, _tax);

                // Amounts show with thousands separators and two decimals, so 1234.5 becomes
                // 1,234.50 and 0 becomes 0.00.
                Discount.Content = string.Format("{0:#,###,##0.00}", discountTotal);
                Balance.Content = string.Format("{0:#,###,##0.00}", _balance);
                Total.Content = string.Format("{0:#,###,##0.00}", _total);
                Tax.Content = string.Format("{0:#,###,##0.00}", _tax);

                // Set the value of the variable
                this._total = _total;
                this._balance = _balance;
                this._tax = _tax;
                this._discount = discountTotal;
            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR + " : PutTotalPrice", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }


        /// <summary>
        /// Get service button info from serviceList.
        /// </summary>
        private SalonDB.Service GetService(int selectedBtn_X, int selectedBtn_Y)
        {
            // The fresh Service is the result when no service matches the button, so the caller
            // always gets an object unless an exception occurs.
            SalonDB.Service Service = new Service();
            try
            {
                // The loop does not stop at the first match, so when two services share a
                // subcategory and position, the last one in serviceList wins.
                foreach (SalonDB.Service service in serviceList)
                {
                    // Get information about the selected button from the database
                    if (service != null && service.Service_Category_Id == selectedSubCategoryId && service.Service_Pos_X == selectedBtn_X && service.Service_Pos_Y == selectedBtn_Y)
                    {
                        Service = service;
                    }
                }
                return Service;
            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR + " : GetService", MessageBoxButton.OK, MessageBoxImage.Error);
                // Returns null only when the loop throws.
                return null;
            }

        }


        /// <summary>
        /// Check if button in UI is in the database list.
        /// </summary>
        private Button CheckInServiceList(Button ButtonOnUI, int selectedSubCategoryId)
        {
            // A detached Button used only to carry the visibility, caption and colours for one
            // grid button back to CreateServiceButtons.
            Button tempButtonOnDB = new Button();

            try
            {
                // Hidden is the result when no service matches, which keeps that grid button
                // hidden.
                tempButtonOnDB.Visibility = Visibility.Hidden;
                foreach (SalonDB.Service service in serviceList)
                {
                    // Put button name temporary by comparing name with button name on the list
                    tempButtonOnDB.Name = "btnSvc" + service.Service_Pos_X.ToString() + service.Service_Pos_Y.ToString();

                    // Show button. selected subcategory button
                    if (ButtonOnUI.Name == tempButtonOnDB.Name && service.Service_Status.ToString() == "Y" && service.Service_Category_Id == selectedSubCategoryId)
                    {
                        tempButtonOnDB.Visibility = Visibility.Visible;
                        tempButtonOnDB.Content = service.Service_Name;

                        BrushConverter brushConverter = new BrushConverter();
                        SolidColorBrush brushColorConverted;

                        // Set button background color
                        if (service.Service_Btn_Color != string.Empty)
                        {
                            brushColorConverted = brushConverter.ConvertFromString(service.Service_Btn_Color) as SolidColorBrush;
                            tempButtonOnDB.Background = brushColorConverted;
                        }
                        if (service.Service_Font_Color != string.Empty)
                        {
                            brushColorConverted = brushConverter.ConvertFromString(service.Service_Font_Color) as SolidColorBrush;
                            tempButtonOnDB.Foreground = brushColorConverted;
                        }
                        // The first matching service is used, unlike GetService, which keeps the
                        // last match.
                        return tempButtonOnDB;
                    }
                }

                return tempButtonOnDB;
            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR + " : CheckInServiceList", MessageBoxButton.OK, MessageBoxImage.Error);
                return null;
            }
        }




        /// <summary>
        /// Create buttons for the selected Sub category.
        /// </summary>
        private bool CreateServiceButtons(int selectedSubCategoryId)
        {
            try
            {
                // Initialize all buttons
                foreach (Button button in grdServices.Children)
                {
                    // Hiding everything first ensures that buttons from the previously shown
                    // subcategory do not remain visible.
                    button.Visibility = System.Windows.Visibility.Hidden;
                }

                // Create buttons with information coming from a database
                foreach (Button button in this.grdServices.Children)
                {
                    // Asks CheckInServiceList whether an active service of this subcategory sits
                    // at this button's position.
                    Button btnTemp = CheckInServiceList(button, selectedSubCategoryId);
                    if (btnTemp.Visibility == System.Windows.Visibility.Visible)
                    {
                        button.Name = btnTemp.Name;
                        // Wraps the service name in a TextBlock so long names break across lines
                        // inside the fixed button.
                        button.Content = new TextBlock() { Text = btnTemp.Content.ToString(), TextWrapping = TextWrapping.Wrap };
                        button.Visibility = btnTemp.Visibility;
                        // Colours are copied only when the carrier button has a brush. Otherwise
                        // the grid button keeps its current colours.
                        if (btnTemp.Background != null)
                        {
                            button.Background = btnTemp.Background;
                        }
                        if (btnTemp.Foreground != null)
                        {
                            button.Foreground = btnTemp.Foreground;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR + " : CreateServiceButtons", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            return true;
        }


        /// <summary>
        /// Category Button Click
        /// </summary>
        private void BtnCategoryExcute(object sender, RoutedEventArgs e)
        {
            try
            {
                // e.Source is the category button that was clicked. Its name encodes the category
                // id, as set in the button builders.
                var btnSource = e.Source as FrameworkElement;

                foreach (SalonDB.Category category in categoryList)
                {
                    if (category.Parent_id == 0 && category.Category_status == "Y")
                    {
                        // A top category click only rebuilds the subcategory row. The selected ids
                        // and the service grid stay the same until a subcategory is clicked.
                        if (btnSource.Name.ToString() == "btnTopCategory" + category.Category_id.ToString())
                        {
                            SubCategory.Children.Clear();
                            CreateSubCategoryButtons(category.Category_id);
                        }
                    }
                    else if (category.Parent_id != 0 && category.Category_status == "Y")
                    {
                        if (btnSource.Name.ToString() == "btnSubCategory" + category.Category_id.ToString())
                        {
                            // A subcategory click sets both ids, taking the top id from the
                            // category's own parent, and then redraws the service grid.
                            selectedTopCategoryId = category.Parent_id;
                            selectedSubCategoryId = category.Category_id;
                            CreateServiceButtons(category.Category_id);
                        }
                    }
                }

                // Marks the click handled so it does not bubble further.
                e.Handled = true;
            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR + " : BtnCategoryExcute", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }


        /// <summary>
        /// Create top category buttons.
        /// </summary>
        private void CreateTopCategoryButtons()
        {
            try
            {
                // sort by sort_id
                categoryList = categoryList.OrderBy(x => x.Sort_order).ToList();

                foreach (SalonDB.Category category in categoryList)
                {
                    // Top categories are the active ones with Parent_id 0. They are added in sort
                    // order, left to right.
                    if (category.Category_status == "Y" && category.Parent_id == 0)
                    {
                        Button newButton = new Button();
                        // The id in the name is how BtnCategoryExcute identifies which category
                        // was clicked.
                        newButton.Name = "btnTopCategory" + category.Category_id.ToString();
                        newButton.Width = 100;
                        newButton.Height = 60;
                        newButton.Content = new TextBlock() { Text = category.Category_name.ToString(), TextWrapping = TextWrapping.Wrap };
                        newButton.FontSize = 16;
                        newButton.FontWeight = FontWeights.Bold;
                        newButton.Margin = new Thickness(2, 0, 2, 0);

                        BrushConverter brushConverter = new BrushConverter();
                        SolidColorBrush brushColorConverted;

                        if (category.Category_backgroundcolor != string.Empty)
                        {
                            brushColorConverted = brushConverter.ConvertFromString(category.Category_backgroundcolor) as SolidColorBrush;
                            newButton.Background = brushColorConverted;
                        }
                        if (category.Category_fontcolor != string.Empty)
                        {
                            brushColorConverted = brushConverter.ConvertFromString(category.Category_fontcolor) as SolidColorBrush;
                            newButton.Foreground = brushColorConverted;
                        }
                        // FindResource throws when the named style or brush is missing, and the
                        // catch below then stops building the remaining buttons.
                        newButton.Style = (Style)FindResource(Global.StyleCategory);
                        newButton.BorderBrush = (Brush)FindResource("SC_DarkGray");
                        newButton.BorderThickness = new Thickness(1);

                        newButton.Click += BtnCategoryExcute;

                        TopCategory.Children.Add(newButton);
                    }
                }

                // Fills the subcategory row for the first top category. Window_Loaded then selects
                // that top category and its first subcategory.
                CreateSubCategoryButtons(GetFirstTopCategoryBySortId());
            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR + " : CreateTopCategoryButtons", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }


        /// <summary>
        /// Get top category id from sort order list.
        /// </summary>
        private int GetFirstTopCategoryBySortId()
        {
            // Stays -1 when there is no active top category.
            int firstTopCategoryId = -1;
            try
            {
                foreach (SalonDB.Category category in categoryList)
                {
                    if (category.Category_status == "Y" && category.Parent_id == 0)
                    {
                        // categoryList was sorted by Sort_order beforehand, so the first match is
                        // the lowest-sorted active top category.
                        firstTopCategoryId = category.Category_id;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR + " : GetFirstTopCategoryBySortId", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return firstTopCategoryId;
        }


        /// <summary>
        /// Get sub category id from sort order list.
        /// </summary>
        private int GetFirstSubCategoryBySortId()
        {
            // Stays -1 when the selected top category has no active children, and
            // CreateServiceButtons then shows no services.
            int firstSubCategoryId = -1;

            try
            {
                foreach (SalonDB.Category category in categoryList)
                {
                    // Reads the selectedTopCategoryId field, so that field must be set before this
                    // is called.
                    if (category.Category_status == "Y" && category.Parent_id != 0 &&
                        category.Parent_id == selectedTopCategoryId)
                    {
                        firstSubCategoryId = category.Category_id;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR + " : GetFirstSubCategoryBySortId", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return firstSubCategoryId;
        }


        /// <summary>
        /// Create sub category buttons
        /// </summary>
        private void CreateSubCategoryButtons(int selectedTopCategoryId)
        {
            try
            {
                // The parameter shadows the field of the same name, so this shows children of the
                // given category and does not change the selection.
                foreach (SalonDB.Category category in categoryList)
                {
                    // Buttons are only added here. BtnCategoryExcute clears SubCategory before
                    // calling, and at load the row starts empty.
                    if (category.Category_status == "Y" && category.Parent_id == selectedTopCategoryId)
                    {
                        Button newButton = new Button();
                        newButton.Name = "btnSubCategory" + category.Category_id.ToString();
                        newButton.Width = 100;
                        newButton.Height = 60;
                        newButton.Content = new TextBlock() { Text = category.Category_name.ToString(), TextWrapping = TextWrapping.Wrap };
                        newButton.FontSize = 16;
                        newButton.FontWeight = FontWeights.Bold;
                        newButton.Margin = new Thickness(2, 0, 2, 0);

                        BrushConverter brushConverter = new BrushConverter();
                        SolidColorBrush brushColorConverted;

                        if (category.Category_backgroundcolor != string.Empty)
                        {
                            brushColorConverted = brushConverter.ConvertFromString(category.Category_backgroundcolor) as SolidColorBrush;
                            newButton.Background = brushColorConverted;
                        }
                        if (category.Category_fontcolor != string.Empty)
                        {
                            brushColorConverted = brushConverter.ConvertFromString(category.Category_fontcolor) as SolidColorBrush;
                            newButton.Foreground = brushColorConverted;
                        }

                        newButton.Style = (Style)FindResource(Global.StyleCategory);
                        newButton.BorderThickness = new Thickness(1);
                        newButton.BorderBrush = (Brush)FindResource("SC_DarkGray");

                        newButton.Click += BtnCategoryExcute;

                        SubCategory.Children.Add(newButton);
                    }
                }
            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR + " : CreateSubCategoryButtons", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }



        /// <summary>
        /// Keep the ListView Scroll Bar at the bottom.
        /// </summary>
        private void ServiceListView_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            try
            {
                // Scrolls only when the content grows, as when an item is added, so the newest
                // line stays in view. Removals and manual scrolling do not jump to the end.
                if (e.ExtentHeightChange > 0)
                {
                    ScrollViewer scrol = (ScrollViewer)e.OriginalSource;
                    scrol.ScrollToEnd();
                }
            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR + " : ServiceListView_ScrollChanged", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }


        /// <summary>
        /// Current cursor index -1
        /// </summary>
        private void btnArrowUp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int selectedIndex = ServiceListView.SelectedIndex;

                // With nothing selected, the up arrow leaves the selection unchanged.
                if (selectedIndex < 0)
                {
                    selectedIndex = 0;
                }
                else
                {
                    // Moves one row up, for example from index 3 to 2. At index 0 the selection
                    // stays where it is.
                    int nextIndex = selectedIndex - 1;
                    if (nextIndex >= 0)
                    {
                        ServiceListView.SelectedIndex = nextIndex;
                        selectedIndex = nextIndex;

                        // UpdateLayout makes sure the row exists before ScrollIntoView brings it
                        // into view.
                        ServiceListView.UpdateLayout();
                        ServiceListView.ScrollIntoView(ServiceListView.SelectedItem);
                    }
                    else
                    {
                        selectedIndex = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR + " : btnArrowUp_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }


        /// <summary>
        /// Current cursor index +1
        /// </summary>
        private void btnArrowDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int selectedIndex = ServiceListView.SelectedIndex;

                if (selectedIndex == ServiceListView.Items.Count)
                {
                    selectedIndex = ServiceListView.Items.Count;
                }
                else
                {
                    // With no selection, SelectedIndex is -1, so the first press selects row 0. At
                    // the last row, nextIndex equals Items.Count and the selection stays.
                    int nextIndex = selectedIndex + 1;
                    if (nextIndex < ServiceListView.Items.Count)
                    {
                        ServiceListView.SelectedIndex = nextIndex;
                        selectedIndex = nextIndex;

                        ServiceListView.UpdateLayout();
                        ServiceListView.ScrollIntoView(ServiceListView.SelectedItem);
                    }
                    else
                    {
                        selectedIndex = ServiceListView.Items.Count;
                    }
                }
            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR + " : btnArrowDown_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }


        /// <summary>
        /// Move left
        /// </summary>
        private void btnSubCategoryBackward_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Each press moves by one visible width of the row.
                ScrollHorizontalOffset = scViewerSubCategory.ActualWidth;
                // The offset is kept in a field and clamped at 0. For example, with a 400-wide
                // viewer, offsets 800 go to 400, then 0, then stay at 0.
                currentSubHorizontal -= ScrollHorizontalOffset;
                if (currentSubHorizontal < 0)
                {
                    currentSubHorizontal = 0;
                }
                scViewerSubCategory.ScrollToHorizontalOffset(currentSubHorizontal);
            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR + " : btnSubCategoryBackward_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }


        /// <summary>
        /// Move right
        /// </summary>
        private void btnSubCategoryForward_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ScrollHorizontalOffset = scViewerSubCategory.ActualWidth;
                // Clamped to ScrollableWidth. For example, with a width of 400 and a scrollable
                // width of 900, successive presses give 400, 800, then 900.
                currentSubHorizontal += ScrollHorizontalOffset;
                if (currentSubHorizontal > scViewerSubCategory.ScrollableWidth)
                {
                    currentSubHorizontal = scViewerSubCategory.ScrollableWidth;
                }
                scViewerSubCategory.ScrollToHorizontalOffset(currentSubHorizontal);
            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR + " : btnSubCategoryForward_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }


        /// <summary>
        /// Move left
        /// </summary>
        private void btnTopCategoryBackward_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same paging as the subcategory row, but applied to the top category scroll
                // viewer and its own offset field.
                ScrollHorizontalOffset = scViewerTopCategory.ActualWidth;
                currentTopHorizontal -= ScrollHorizontalOffset;
                if (currentTopHorizontal < 0)
                {
                    currentTopHorizontal = 0;
                }
                scViewerTopCategory.ScrollToHorizontalOffset(currentTopHorizontal);
            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR + " : btnTopCategoryBackward_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }


        /// <summary>
        /// Move right
        /// </summary>
        private void btnTopCategoryForward_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Pages the top category row right by one visible width, clamped to its scrollable
                // width.
                ScrollHorizontalOffset = scViewerTopCategory.ActualWidth;
                currentTopHorizontal += ScrollHorizontalOffset;
                if (currentTopHorizontal > scViewerTopCategory.ScrollableWidth)
                {
                    currentTopHorizontal = scViewerTopCategory.ScrollableWidth;
                }
                scViewerTopCategory.ScrollToHorizontalOffset(currentTopHorizontal);
            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR + " : btnTopCategoryForward_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }


        /// <summary>
        /// Open an AppointmentWindow
        /// </summary>
        private void btnAppointment_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Opens a new appointment window only if none is open. Otherwise it focuses the
                // existing one, which it finds by the exact title "Appointment Window".
                if (Util.IsWindowOpen<AppointmentWindow>("") == false)
                {
                    var appointmentWindow = new AppointmentWindow();
                    appointmentWindow.pos = pos;
                    appointmentWindow.Show();
                }
                else
                {
                    foreach (Window window in Application.Current.Windows)
                    {
                        if (window.Title == "Appointment Window")
                        {
                            window.Focus();
                            break;
                        }
                    }
                }
                // This window closes either way, discarding any order that has not been held or
                // paid.
                this.Close();
            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR + " : btnAppointment_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }


        /// <summary>
        /// Open NewCustomerWindow
        /// </summary>
        private void btnCustomer_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CustomerNewWindow customerNewWindow = new CustomerNewWindow();
                customerNewWindow.pos = pos;
                // Tells the customer window which screen it was opened from.
                customerNewWindow.prevWindowName = "SalesWindow";
                customerNewWindow.Show();
                // The new customer window is modeless, so this window closes right after showing
                // it and its order is discarded.
                this.Close();
            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR + " : btnCustomer_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }


        private void executeGotFocusCustomerID(object sender, RoutedEventArgs e)
        {
            try
            {
                TextBox target = (TextBox)sender;
                // Clears the walk-in placeholder on focus so keypad digits start from an empty
                // box.
                if (target.Text == "Walk In")
                {
                    target.Text = "";
                }
            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR + " : executeGotFocusCustomerID", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }


        private void executeLostFocusCustomerID(object sender, RoutedEventArgs e)
        {
            try
            {
                TextBox target = (TextBox)sender;
                // An emptied ID box gets the placeholder back and the name and mobile boxes are
                // cleared. selectedCustomer itself is not changed here.
                if (string.IsNullOrEmpty(target.Text))
                {
                    target.Text = "Walk In";
                    TxtBoxCustomerFirstName.Text = string.Empty;
                    TxtBoxCustomerLastName.Text = string.Empty;
                    TxtBoxCustomerMobile.Text = string.Empty;
                }
            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR + " : executeLostFocusCustomerID", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }



        private void btnLastRePrint_Click(object sender, RoutedEventArgs e)
        {
            // The dialog offers only Yes and No, so every answer other than No goes on to reprint.
            if (MyMessageBox.Show("Do you want to reprint the last transaction?", MyMessageBox.STR_QUESTION, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
            {
                return;
            }
            else
            {
                try
                {
                    Order lastOrder = new Order();
                    // Fills the order and its detail lines from the last stored transaction.
                    lastOrder.GetLastOrderInfo();

                    // A Windows receipt printer takes precedence over an OPOS printer when both
                    // are available.
                    if (Global.AvailWinReceiptPrinter)
                    {
                        // Called from the UI thread, Dispatcher.Invoke runs the print
                        // synchronously before continuing.
                        Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
                        {
                            ReceiptPrinter receiptPrint = new ReceiptPrinter(Global.ReceiptPrinterName);
                            receiptPrint.pos = pos;
                            receiptPrint.PrintReceipt(lastOrder.OrderDetail, lastOrder, ReceiptPrinter.Action.SALE_CUSTOMER);
                        }));
                    }
                    else if (Global.AvailOposReceiptPrinter)
                    {
                        if (pos.receiptPrint != null)
                        {
                            // Prints only when pos already holds an OPOS printer object. Otherwise
                            // the reprint silently does nothing.
                            pos.receiptPrint.printReceipt(lastOrder.OrderDetail, lastOrder, OposReceiptPrint.ACTION.SALE_CUSTOMER);
                        }
                    }
                    else
                    {
                        MyMessageBox.Show("Receipt Printer is not set up.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error : btnLastRePrint_Click", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }



        /// <summary>
        /// Check if employee and customer are loaded in form.
        /// </summary>
        bool CheckSelectEmployeAndCustomer()
        {
            try
            {
                if (selectedEmployee == null)
                {
                    SalonDB.MyMessageBox.Show("Select an employee, please !", "", MessageBoxButton.OK, MessageBoxImage.Information);
                    TxtBoxEmployeeID.Focus();
                    return false;
                }
                // The walk-in customer (id 0) does not count as a selected customer, because memos
                // belong to a real customer record.
                if (selectedCustomer == null || selectedCustomer.Customer_id == 0)
                {
                    SalonDB.MyMessageBox.Show("Select a customer, please !", "", MessageBoxButton.OK, MessageBoxImage.Information);
                    TxtBoxEmployeeID.Focus();
                    return false;
                }
            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR + " : CheckSelectEmployeAndCustomer", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }

            return true;
        }


        /// <summary>
        /// btnMemo Click
        /// </summary>
        private void btnMemo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only content that is the exact string "Memo" opens the memo list. Any other
                // content, such as "Calculator" set by SetBusinessType, launches the external
                // calculator.
                if ((btnMemo.Content as string) == "Memo")      // Show a memo list
                {
                    if (!CheckSelectEmployeAndCustomer()) return;

                    CustomerMemoListWindow customerMemoListWindow = new CustomerMemoListWindow();
                    customerMemoListWindow.pos = this.pos;
                    customerMemoListWindow.selectedCustomer = this.selectedCustomer;
                    customerMemoListWindow.selectedEmployee = this.selectedEmployee;
                    customerMemoListWindow.ShowDialog();
                }
                else                                // Show a calculator
                {
                    // The calculator path depends on the process's current directory. If the file
                    // is missing, Process.Start throws and the catch reports it.
                    string strCalcPath = System.Environment.CurrentDirectory + "\\Calculator.exe";
                    System.Diagnostics.Process proc = new System.Diagnostics.Process() {
                        StartInfo = new ProcessStartInfo(strCalcPath)
                    };
                    proc.Start();
                }
            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR + " : btnMemo_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }


        /// <summary>
        /// Save temporarily to the database to bring it back later.
        /// </summary>
        private void BtnHold_Click(object sender, RoutedEventArgs e)
        {
            ObservableCollection<InvoiceHoldDetail> invoiceDetailListTemp = new ObservableCollection<InvoiceHoldDetail>();

            // A hold needs the same checks as a payment: an employee, at least one line, and only
            // known services.
            if (!CheckBeforePayment()) return;

            try
            {
                // With no reopened hold a new one is created. Otherwise the reopened hold is
                // overwritten with the current order.
                if (selectedInvoiceHold == null)                                                                                                                                // Add invoice hold
                {
                    SalesOnHoldWindow sohWindow = new SalesOnHoldWindow(selectedCustomer, OrderDetailList, _balance, _tax, _total, null, _discount);
                    sohWindow.ShowDialog();
                    // The subject and memo come from this dialog and are saved with the hold.
                    if (sohWindow.DialogResult == false)
                    {
                        return;
                    }

                    // Save employee's name temporary
                    string tempEmployeeName = "";
                    // Joins every line's employee name with ", ". For lines by A, B and A this
                    // gives ", A, B, A", and dropping the first character leaves " A, B, A".
                    for (int i = 0; i < OrderDetailList.Count; i++) { tempEmployeeName += ", " + OrderDetailList[i].Employee_name; }
                    if (tempEmployeeName.Length > 1 && tempEmployeeName.Substring(0, 1) == ",") { tempEmployeeName = tempEmployeeName.Substring(1); }
                    // The joined names are cut to at most 240 characters.
                    if (tempEmployeeName.Length > 240) { tempEmployeeName = tempEmployeeName.Substring(0, 240); }

                    // Save InvoiceHold info
                    InvoiceHold invoiceHold = new InvoiceHold();
                    // selectedCustomer must not be null here. After ClearInfo it is the walk-in
                    // customer, but a failed SearchCustomer leaves it null and the catch then
                    // reports the exception.
                    invoiceHold.CustomerId = selectedCustomer.Customer_id;
                    invoiceHold.EmployeeId = selectedEmployee.Employee_id;
                    invoiceHold.CustomerName = selectedCustomer.Customer_name;
                    invoiceHold.EmployeeName = tempEmployeeName;
                    invoiceHold.Balance = _balance;
                    invoiceHold.Tax = _tax;
                    invoiceHold.Total = _total;
                    invoiceHold.Discount = _discount;
                    invoiceHold.HoldTime = DateTime.Now;
                    invoiceHold.Status = "Hold";
                    invoiceHold.Subject = sohWindow.subject;
                    invoiceHold.Memo = sohWindow.memo;

                    // Save InvoiceHoldDetail info
                    foreach (OrderDetail orderDetailTemp in OrderDetailList)
                    {
                        InvoiceHoldDetail invoiceHoldDetail = new InvoiceHoldDetail();
                        invoiceHoldDetail.ParentCategoryId = orderDetailTemp.Parent_category_id;
                        invoiceHoldDetail.ParentCategoryName = orderDetailTemp.Parent_category_name;
                        invoiceHoldDetail.CategoryId = orderDetailTemp.Category_id;
                        invoiceHoldDetail.CategoryName = orderDetailTemp.Category_name;
                        invoiceHoldDetail.ItemId = orderDetailTemp.Item_id;
                        invoiceHoldDetail.ItemName = orderDetailTemp.Item_name;
                        invoiceHoldDetail.ItemPrice = orderDetailTemp.Item_price;
                        invoiceHoldDetail.ItemDesc = orderDetailTemp.Item_description;
                        invoiceHoldDetail.ItemType = orderDetailTemp.Item_type;
                        invoiceHoldDetail.EmployeeId = orderDetailTemp.Employee_id;
                        invoiceHoldDetail.EmployeeName = orderDetailTemp.Employee_name;
                        invoiceHoldDetail.CustomerId = selectedCustomer.Customer_id;
                        invoiceHoldDetail.CustomerName = selectedCustomer.Customer_name;
                        // The detail rows copy the header's hold time so the header and its lines
                        // share one timestamp.
                        invoiceHoldDetail.HoldTime = invoiceHold.HoldTime;
                        invoiceHoldDetail.Status = "Hold";
                        invoiceHoldDetail.ItemDiscount = orderDetailTemp.Discount;
                        invoiceDetailListTemp.Add(invoiceHoldDetail);
                    }
                    // Attached to the hold before it is saved, so the hold and pos.invoiceHoldList
                    // keep the lines.
                    invoiceHold.InvoiceHoldDetailList = invoiceDetailListTemp;

                    // Add invoice info and invoice detail to the database
                    if (invoiceHold.AddInvoiceHoldToDB() == false) return;
                    foreach (InvoiceHoldDetail invoiceHoldDetailTemp in invoiceDetailListTemp)
                    {
                        invoiceHoldDetailTemp.InvoiceHoldId = invoiceHold.Id;
                        invoiceHoldDetailTemp.HoldTime = invoiceHold.HoldTime;
                        invoiceHoldDetailTemp.AddInvoiceHoldDetailToDB();
                    }

                    // Save invoice information temporary in the App.POS.invoiceHoldList
                    pos.invoiceHoldList.Add(invoiceHold);
                }
                else                                                                                                                                                            // Change Invoice hold
                {
                    SalesOnHoldWindow sohWindow = new SalesOnHoldWindow(selectedCustomer, OrderDetailList, _balance, _tax, _total, selectedInvoiceHold, _discount);
                    sohWindow.ShowDialog();
                    if (sohWindow.DialogResult == false)
                    {
                        return;
                    }

                    // Save invoiceHOld info
                    selectedInvoiceHold.CustomerId = selectedCustomer.Customer_id;
                    selectedInvoiceHold.EmployeeId = selectedEmployee.Employee_id;
                    selectedInvoiceHold.CustomerName = selectedCustomer.Customer_name;
                    // When updating, the header's employee name is the selected employee only, not
                    // the joined names used for a new hold.
                    selectedInvoiceHold.EmployeeName = selectedEmployee.Employee_name;
                    selectedInvoiceHold.Balance = _balance;
                    selectedInvoiceHold.Tax = _tax;
                    selectedInvoiceHold.Total = _total;
                    selectedInvoiceHold.Discount = _discount;
                    // Updating a hold gives it a new hold time, and the detail rows below inherit
                    // it.
                    selectedInvoiceHold.HoldTime = DateTime.Now;
                    selectedInvoiceHold.Status = "Hold";
                    selectedInvoiceHold.Subject = sohWindow.subject;
                    selectedInvoiceHold.Memo = sohWindow.memo;

                    // Sava invoiceDetail info
                    foreach (OrderDetail orderDetailTemp in OrderDetailList)
                    {
                        InvoiceHoldDetail invoiceHoldDetail = new InvoiceHoldDetail();
                        invoiceHoldDetail.ParentCategoryId = orderDetailTemp.Parent_category_id;
                        invoiceHoldDetail.ParentCategoryName = orderDetailTemp.Parent_category_name;
                        invoiceHoldDetail.CategoryId = orderDetailTemp.Category_id;
                        invoiceHoldDetail.CategoryName = orderDetailTemp.Category_name;
                        invoiceHoldDetail.ItemId = orderDetailTemp.Item_id;
                        invoiceHoldDetail.ItemName = orderDetailTemp.Item_name;
                        invoiceHoldDetail.ItemPrice = orderDetailTemp.Item_price;
                        invoiceHoldDetail.ItemDiscount = orderDetailTemp.Discount;
                        invoiceHoldDetail.ItemDesc = orderDetailTemp.Item_description;
                        invoiceHoldDetail.ItemType = orderDetailTemp.Item_type;
                        invoiceHoldDetail.EmployeeId = orderDetailTemp.Employee_id;
                        invoiceHoldDetail.EmployeeName = orderDetailTemp.Employee_name;
                        invoiceHoldDetail.CustomerId = selectedCustomer.Customer_id;
                        invoiceHoldDetail.CustomerName = selectedCustomer.Customer_name;
                        invoiceHoldDetail.HoldTime = selectedInvoiceHold.HoldTime;
                        invoiceHoldDetail.Status = "Hold";
                        invoiceDetailListTemp.Add(invoiceHoldDetail);
                    }
                    selectedInvoiceHold.InvoiceHoldDetailList = invoiceDetailListTemp;

                    // Update invoice info to the database
                    if (selectedInvoiceHold.UpdateInvoiceHoldToDB() == false) return;

                    // Remove existing information by INVOICE_HOLD_ID
                    InvoiceHoldDetail.DeleteInvoiceHoldDetailsWhere("WHERE InvoiceHoldId = " + selectedInvoiceHold.Id);
                    // Add invoice detail info to the database
                    foreach (InvoiceHoldDetail invoiceHoldDetailTemp in invoiceDetailListTemp)
                    {
                        // Every rewritten row is linked to the existing hold's Id.
                        invoiceHoldDetailTemp.InvoiceHoldId = selectedInvoiceHold.Id;
                        invoiceHoldDetailTemp.HoldTime = selectedInvoiceHold.HoldTime;
                        invoiceHoldDetailTemp.AddInvoiceHoldDetailToDB();
                    }

                    // Change invoice information in App.POS.invoiceHoldList
                    {
                        // Replaces any cached copy with the same Id, so the edited hold appears
                        // only once in pos.invoiceHoldList.
                        var invoiceHild = pos.invoiceHoldList.FirstOrDefault(x => x.Id == selectedInvoiceHold.Id);
                        if (invoiceHild != null)
                        {
                            pos.invoiceHoldList.Remove(invoiceHild);
                        }
                        pos.invoiceHoldList.Add(selectedInvoiceHold);
                    }
                }

                // After saving, the window is reset for a new sale, and the reopened-hold
                // reference is dropped.
                ClearInfo();
                ClearTotalAmount();
                ClearOrderList();
            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR + " : Save", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }


        /// <summary>
        /// Memo display.
        /// </summary>
        private void ServiceListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // The popup follows the selection only while it is open. Moving the selection does
                // not open it.
                if (popupItemInfo.IsOpen == true)
                {
                    OrderDetail selectedItem = ServiceListView.SelectedItem as OrderDetail;
                    if (selectedItem == null)
                    {
                        // Losing the selection, for example after the line is voided, closes the
                        // popup.
                        popupItemInfo.IsOpen = false;
                    }
                    else
                    {
                        this.PopupTxtBlkItem.Text = selectedItem.Item_name;
                        this.PopupTxtBlkDesc.Text = selectedItem.Item_description;
                        this.PopupTxtBlkEmployee.Text = selectedItem.Employee_name;
                    }
                }
            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR + " : ServiceListView_SelectionChanged", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }


        /// <summary>
        /// ListView double click.
        /// </summary>
        private void ListView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Reads the order line from the DataContext of the element that was
                // double-clicked. Clicking empty space finds no line and closes the popup.
                OrderDetail selectedItem = ((FrameworkElement)e.OriginalSource).DataContext as OrderDetail;
                if (selectedItem == null)
                {
                    popupItemInfo.IsOpen = false;
                }
                else
                {
                    this.PopupTxtBlkItem.Text = selectedItem.Item_name;
                    this.PopupTxtBlkDesc.Text = selectedItem.Item_description;
                    this.PopupTxtBlkEmployee.Text = selectedItem.Employee_name;
                    popupItemInfo.IsOpen = true;
                }
            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR + " : ListView_MouseDoubleClick", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Popup window close
        /// </summary>
        private void PopupExit_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Clearing the text means a reopened popup never briefly shows the previous item.
                this.popupItemInfo.IsOpen = false;
                this.PopupTxtBlkItem.Text = string.Empty;
                this.PopupTxtBlkDesc.Text = string.Empty;
                this.PopupTxtBlkEmployee.Text = string.Empty;
            }
            catch (Exception ex)
            {
                SalonDB.MyMessageBox.Show(ex.Message, SalonDB.MyMessageBox.STR_ERROR + " : PopupExit_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }


        private void EmployeeID_Change(object sender, TextChangedEventArgs e)
        {

        }


        private void btnCustomerHistory_Click(object sender, RoutedEventArgs e)
        {
            // No history is shown for an empty box or the walk-in placeholder. The placeholder
            // check ignores case and surrounding spaces.
            if (TxtBoxCustomerID.Text == "" || TxtBoxCustomerID.Text.ToString().ToUpper().Trim() == "WALK IN") return;
            View.CustomerHistory customerHistory = new View.CustomerHistory();
            // The history view receives the ID box text as it stands.
            customerHistory.CustomerID = TxtBoxCustomerID.Text.ToString();
            customerHistory.ShowDialog();
        }

        private void btnItemDiscount_Click(object sender, RoutedEventArgs e)
        {
            // A line must be selected before a discount can be applied.
            if (ServiceListView.Items.Count == 0 || ServiceListView.SelectedIndex < 0) return;
            OrderDetail od = ServiceListView.SelectedItem as OrderDetail;
            ItemDiscountWindow itemDiscountWindow = new ItemDiscountWindow();
            itemDiscountWindow.pos = pos;
            itemDiscountWindow.Owner = this;
            itemDiscountWindow.ItemDescription = od.Item_description;
            // Both the original price and the balance are the line's unit price, so the discount
            // applies to one unit of that line.
            itemDiscountWindow.OriginalPrice = od.Item_price;
            itemDiscountWindow.inBalance = od.Item_price;
            itemDiscountWindow.ShowDialog();
            if (itemDiscountWindow.DialogResult == true)
            {
                double selectedDiscount = itemDiscountWindow.dcAmount;
                if (selectedDiscount > 0)
                {
                    // Keeps the text before the first '@' so a new discount replaces the old
                    // suffix. For example, "Gel @ $5.00 OFF" given 3 becomes "Gel  @ $3.00 OFF".
                    string[] discountTitle = itemDiscountWindow.ItemDescription.Split(new Char[] { '@' });
                    od.Item_description = discountTitle[0] + " @ $" + string.Format("{0:#,###,##0.00}", selectedDiscount) + " OFF";
                }
                // A zero result still overwrites the line's Discount. PutTotalPrice then
                // recalculates the cached totals used by holds.
                od.Discount = selectedDiscount;
                PutTotalPrice();
                // Refreshes the collection view so the list redraws the changed description and
                // discount.
                CollectionViewSource.GetDefaultView(OrderDetailList).Refresh();
            }
        }

        private void btnItemDC_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
