/*
 * Runs a full-screen point-of-sale sales screen: the cashier picks an employee and a customer,
 * builds an order by tapping category and service buttons or entering a product code, and then
 * pays, holds or voids lines. Window_Loaded fills the order from the appointments or held invoice
 * a caller passed in; with neither, it selects the id 0 customer. Every change to OrderDetailList
 * is followed by PutTotalPrice, which redraws the totals and caches them in fields that
 * BtnHold_Click stores on held invoices. Catalog, staff and customer data come from the shared pos
 * object, which must be assigned before the window loads. Both payment and hold end by clearing
 * the selections, totals and order lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using SalonDB;
using System.Windows.Threading;
using System.Collections.ObjectModel;
using System.Windows.Data;
using System.Diagnostics;
using System.Threading;
using System.Windows.Controls.Primitives;

namespace Salon
{
    /// <summary>
    /// SalesWindowFHD.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SalesWindowFHD : Window
    {
        /// <summary>
        /// Shared application state that supplies the customer, employee, category, service,
        /// appointment and hold lists. The caller has to assign it before the window is shown,
        /// because Window_Loaded dereferences it first.
        /// </summary>
        public Pos pos;
        /// <summary>
        /// Prepaid deposit for the current sale. Window_Loaded and ClearTotalAmount zero it
        /// together with pos.prepaidDeposit, so the two values always start a sale equal.
        /// </summary>
        public double prepaidDepostAmount = 0;
        private List<Customer> customerList;
        private List<Employee> employeeList;
        private List<Service> serviceList;
        /// <summary>
        /// Reassigned in CreateTopCategoryButtons to a copy sorted by Sort_order.
        /// GetFirstTopCategoryBySortId and GetFirstSubCategoryBySortId rely on that order to return
        /// the lowest-sorted active entry.
        /// </summary>
        private List<Category> categoryList;

        /// <summary>
        /// Employee credited with new order lines. OrderService and processProductCode refuse to
        /// add items while it is null, and CheckBeforePayment blocks payment and hold.
        /// </summary>
        public Employee selectedEmployee = null;
        /// <summary>
        /// Employee who confirmed the payment with a password. It is set only when the POS config
        /// turns on the control-employee check in ProcessPayment.
        /// </summary>
        public Employee controlEmployee = null;
        public Customer selectedCustomer = null;
        /// <summary>
        /// Appointments passed in by the caller. When non-empty, Window_Loaded turns their services
        /// into order lines, and a successful payment marks each one Paid.
        /// </summary>
        public List<Appointment> selectedAppointmentList = null;
        /// <summary>
        /// Held invoice passed in by the caller. Window_Loaded restores its lines, and while it is
        /// non-null BtnHold_Click updates this hold instead of creating a new one.
        /// </summary>
        public InvoiceHold selectedInvoiceHold = null;

        /// <summary>
        /// Category ids used both to choose which services fill the button grid and to tag new
        /// order lines. -1 means no active category was found.
        /// </summary>
        private int selectedTopCategoryId = -1;
        private int selectedSubCategoryId = -1;
        private int defaultTopCategoryId = -1;
        private int defaultSubCategoryId = -1;

        /// <summary>
        /// True only while OrderService raises the employee search click, so the selection dialog
        /// shows a prompt to pick an employee first.
        /// </summary>
        private bool bEmployeeFirst = false;
        /// <summary>
        /// Cached results of the last PutTotalPrice run. They are handed to the hold window and
        /// stored on held invoices, so they are only current after PutTotalPrice has run.
        /// </summary>
        private double _total;
        private double _balance;
        private double _tax;
        private double _discount;
        /// <summary>
        /// Width of one scroll step, re-read from the relevant viewport on each category arrow
        /// press.
        /// </summary>
        private double ScrollHorizontalOffset;
        /// <summary>
        /// Horizontal offsets kept here rather than read back from the scroll viewers. Each arrow
        /// press moves them by one viewport width and clamps them to the scrollable range.
        /// </summary>
        private double currentSubHorizontal;
        private double currentTopHorizontal;
        /// <summary>
        /// Order lines bound to ServiceListView. The same collection instance is given to the
        /// payment, gift-card and second-display windows, so lines those windows add or change end
        /// up in this one list.
        /// </summary>
        public ObservableCollection<OrderDetail> OrderDetailList = new ObservableCollection<OrderDetail>();
        /// <summary>
        /// Never placed in the UI. It only stores the payment button's original height and font
        /// size, so ReturnBtnPaymentResource can put them back.
        /// </summary>
        private Button btnPaymentOrg = new Button();
        /// <summary>
        /// Value returned by the password window and forwarded to PaymentWindow. ProcessPayment
        /// resets it to -1 before each control-employee check.
        /// </summary>
        private int Emp_NoOpenDrawer = -1;

        public SalesWindowFHD()
        {
            InitializeComponent();
            // Util.FullScreen sizes the window before it loads.
            Util.FullScreen(this);
        }

        /// <summary>
        /// Runs once when the window is shown. The top-category bar is built first because
        /// CreateTopCategoryButtons sorts categoryList, and the first-category lookups below depend
        /// on that order. Appointments take priority over a held invoice; with neither, the default
        /// customer is selected. Any exception, such as a missing style resource or a Single that
        /// finds no match, skips the rest of the setup and shows the error.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Zeroes both deposit copies so a new window never starts with an amount left from
                // a previous sale.
                pos.prepaidDeposit = prepaidDepostAmount = 0;
                customerList = pos.customerList;
                employeeList = pos.employeeList;
                categoryList = pos.categoryList;

                // 카테고리 버튼 생성
                CreateTopCategoryButtons();

                // 카테고리 첫번째 것 가져오기 및 서비스 버튼 생성
                selectedTopCategoryId = defaultTopCategoryId = GetFirstTopCategoryBySortId();
                // serviceList has to be assigned before CreateServiceButtons reads it.
                // GetFirstSubCategoryBySortId reads the selectedTopCategoryId assigned just above,
                // so these steps must stay in this order.
                serviceList = pos.serviceList;
                selectedSubCategoryId = defaultSubCategoryId = GetFirstSubCategoryBySortId();
                CreateServiceButtons(selectedSubCategoryId);

                // Saves the payment button's size as laid out in XAML before anything can change
                // it.
                GetBtnPaymentResource();

                SetBusinessType();

                // Appointment branch: each appointment adds its services to one combined order.
                if (selectedAppointmentList != null && selectedAppointmentList.Count > 0)
                {
                    foreach (var selectedAppointment in selectedAppointmentList)
                    {
                        // Both selections are overwritten for every appointment. After the loop
                        // they hold whatever was looked up for the last appointment, even if that
                        // appointment was then skipped. An appointment whose employee or customer
                        // is missing from the lists is reported and its services are not added.
                        selectedEmployee = pos.employeeList.Find(x => x.Employee_id == selectedAppointment.Appointment_employee_id);
                        selectedCustomer = pos.customerList.Find(x => x.Customer_id == selectedAppointment.Appointment_customer_id);

                        if (selectedEmployee == null)
                        {
                            MyMessageBox.Show(string.Format("No employee '{0}'.", selectedAppointment.Appointment_employee_name), "Warning : Window_Loaded", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                            continue;
                        }
                        if (selectedCustomer == null)
                        {
                            MyMessageBox.Show(string.Format("No customer '{0}'.", selectedAppointment.Appointment_customer_name), "Warning : Window_Loaded", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                            continue;
                        }

                        // The ID and name boxes take their values from the appointment record
                        // itself, while the remaining customer fields come from the matched
                        // customer.
                        TxtBoxEmployeeID.Text = string.Format("{0}", selectedAppointment.Appointment_employee_id);
                        TxtBoxEmployeeName.Text = selectedAppointment.Appointment_employee_name;

                        TxtBoxCustomerID.Text = string.Format("{0}", selectedAppointment.Appointment_customer_id);
                        if (!string.IsNullOrEmpty(selectedCustomer.Customer_first_name))
                        {
                            TxtBoxCustomerFirstName.Text = selectedCustomer.Customer_first_name;
                        }
                        if (!string.IsNullOrEmpty(selectedCustomer.Customer_last_name))
                        {
                            TxtBoxCustomerLastName.Text = selectedCustomer.Customer_last_name;
                        }
                        if (!string.IsNullOrEmpty(selectedCustomer.Customer_mobile))
                        {
                            double mobileNumber;
                            // A mobile that parses as a number is shown with dashes, for example
                            // 1234567890 becomes 123-456-7890. Text that does not parse, such as
                            // one with dashes or spaces, is shown as stored.
                            TxtBoxCustomerMobile.Text = double.TryParse(selectedCustomer.Customer_mobile, out mobileNumber) ? string.Format("{0:###-###-####}", mobileNumber) : selectedCustomer.Customer_mobile;
                        }
                        else
                        {
                            TxtBoxCustomerMobile.Text = "";
                        }

                        // DateTime.MinValue means no recorded visit, which leaves the label blank.
                        if (selectedCustomer.Customer_lastVisitDate != DateTime.MinValue)
                        {
                            lbl_LastVistDate.Content = string.Format("{0:MM-dd-yyyy}", selectedCustomer.Customer_lastVisitDate);
                        }
                        else
                        {
                            lbl_LastVistDate.Content = "";
                        }

                        // Negative points blank the label. Otherwise "#.00" prints two decimals
                        // with no grouping: 12.5 shows as "12.50", and 0 shows as ".00" because
                        // "#" drops a zero integer part.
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

                        // Each appointment detail becomes one order line with quantity 1.
                        foreach (var appointmentDetail in selectedAppointment.AppointmentDetailList)
                        {
                            OrderDetail orderDetail = new OrderDetail()
                            {
                                Item_id = appointmentDetail.Service_id,
                                Item_price = appointmentDetail.Service_price,
                                Item_type = appointmentDetail.Service_type,
                            };
                            // Single requires exactly one service with this id in serviceList. If
                            // there is none, or more than one, it throws, and the outer catch ends
                            // the whole load.
                            var service = serviceList.Where(x => x.Service_Id == appointmentDetail.Service_id).Single();
                            // Catalog tax and type are copied only when the appointment detail has
                            // no type of its own. For example, a price of 40 with a tax rate of 8
                            // gives Tax_amount 40 × 8 × 0.01 = 3.2.
                            if (service != null && orderDetail.Item_type == null)
                            {
                                orderDetail.Tax_rate = service.Service_Tax_Rate;
                                orderDetail.Tax_amount = orderDetail.Item_price * orderDetail.Tax_rate * 0.01;
                                orderDetail.Item_type = service.Service_Type;
                            }
                            orderDetail.Item_qty = 1;
                            orderDetail.Item_description = appointmentDetail.Service_description;
                            orderDetail.Item_name = appointmentDetail.Service_name;
                            orderDetail.Parent_category_id = appointmentDetail.Parent_category_id;
                            orderDetail.Parent_category_name = appointmentDetail.Parent_category_name;
                            orderDetail.Category_id = appointmentDetail.Category_id;
                            orderDetail.Category_name = appointmentDetail.Category_name;

                            orderDetail.Customer_id = selectedAppointment.Appointment_customer_id;
                            orderDetail.Customer_name = selectedAppointment.Appointment_customer_name;

                            // An Employee_id of 0 on the detail means no employee was assigned to
                            // that service, so the line falls back to the appointment's employee.
                            if (appointmentDetail.Employee_id == 0)
                            {
                                orderDetail.Employee_id = selectedEmployee.Employee_id;
                                orderDetail.Employee_name = selectedEmployee.Employee_name;
                                orderDetail.Item_Employee = selectedEmployee.Employee_name;
                            }
                            else
                            {
                                orderDetail.Employee_id = appointmentDetail.Employee_id;
                                orderDetail.Employee_name = appointmentDetail.Item_Employee;
                                orderDetail.Item_Employee = appointmentDetail.Item_Employee;
                            }
                            OrderDetailList.Add(orderDetail);
                        }
                    }

                    // The list is bound once all appointments are loaded, and PutTotalPrice then
                    // fills the totals from the combined lines.
                    ServiceListView.ItemsSource = OrderDetailList;
                    PutTotalPrice();
                }
                else if (selectedInvoiceHold != null && selectedInvoiceHold.InvoiceHoldDetailList.Count > 0)
                {
                    // A held invoice whose employee or customer no longer exists is still
                    // restored. The missing selection stays null and is only reported, so payment
                    // later asks for an employee again.
                    selectedEmployee = pos.employeeList.Find(x => x.Employee_id == selectedInvoiceHold.EmployeeId);
                    selectedCustomer = pos.customerList.Find(x => x.Customer_id == selectedInvoiceHold.CustomerId);

                    if (selectedEmployee != null)
                    {
                        TxtBoxEmployeeID.Text = string.Format("{0}", selectedEmployee.Employee_id);
                        TxtBoxEmployeeName.Text = selectedEmployee.Employee_name;
                    }
                    else
                    {
                        MyMessageBox.Show(string.Format("This employee was removed.\nID : {0}\nName : {1}", selectedInvoiceHold.EmployeeId, selectedInvoiceHold.EmployeeName), MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                    }

                    if (selectedCustomer != null)
                    {
                        TxtBoxCustomerID.Text = string.Format("{0}", selectedCustomer.Customer_id);
                        if (!string.IsNullOrEmpty(selectedCustomer.Customer_first_name))
                        {
                            TxtBoxCustomerFirstName.Text = selectedCustomer.Customer_first_name;
                        }
                        if (!string.IsNullOrEmpty(selectedCustomer.Customer_last_name))
                        {
                            TxtBoxCustomerLastName.Text = selectedCustomer.Customer_last_name;
                        }
                    }
                    else
                    {
                        MyMessageBox.Show(string.Format("This customer was removed.\nID : {0}\nName : {1}", selectedInvoiceHold.CustomerId, selectedInvoiceHold.CustomerName), MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                    }

                    // Customer detail labels are filled only when the held customer still exists.
                    // Otherwise they keep their XAML defaults.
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

                    // Each held detail becomes a quantity-1 line that keeps its saved discount.
                    // Tax fields are not copied, but PutTotalPrice recomputes tax from the
                    // configured rates by Item_type in any case.
                    foreach (InvoiceHoldDetail orderDetailHold in selectedInvoiceHold.InvoiceHoldDetailList)
                    {
                        OrderDetail orderDetail = new OrderDetail();
                        orderDetail.Item_id = orderDetailHold.ItemId;
                        orderDetail.Item_price = orderDetailHold.ItemPrice;
                        orderDetail.Item_qty = 1;
                        orderDetail.Item_description = orderDetailHold.ItemDesc;
                        orderDetail.Item_type = orderDetailHold.ItemType;
                        orderDetail.Item_name = orderDetailHold.ItemName;
                        orderDetail.Discount = orderDetailHold.ItemDiscount;
                        orderDetail.Parent_category_id = orderDetailHold.ParentCategoryId;
                        orderDetail.Parent_category_name = orderDetailHold.ParentCategoryName;
                        orderDetail.Category_id = orderDetailHold.CategoryId;
                        orderDetail.Category_name = orderDetailHold.CategoryName;
                        orderDetail.Customer_id = orderDetailHold.CustomerId;
                        orderDetail.Customer_name = orderDetailHold.CustomerName;
                        orderDetail.Employee_id = orderDetailHold.EmployeeId;
                        orderDetail.Employee_name = orderDetailHold.EmployeeName;
                        OrderDetailList.Add(orderDetail);
                    }

                    ServiceListView.ItemsSource = OrderDetailList;
                    // Refresh makes the list show the restored lines at once, even though
                    // ItemsSource already pointed to the same collection.
                    ServiceListView.Items.Refresh();
                    PutTotalPrice();
                }
                else
                {
                    // With neither an appointment nor a hold, the sale starts with the default
                    // customer.
                    ResetCustomerSection();
                }

                #region DispatcherTimer
                // The clock label is updated every second. Stopping the timer when the window
                // closes ends the ticks, which would otherwise keep updating a closed window's
                // label.
                DispatcherTimer dispatcherTimer = new DispatcherTimer();
                dispatcherTimer.Tick += new EventHandler(DispatcherTimer_Tick);
                dispatcherTimer.Interval = new TimeSpan(0, 0, 1);
                dispatcherTimer.Start();
                Closed += (s, args) => dispatcherTimer.Stop();
                lbl_Current_Time.Content = DateTime.Now.ToString();
                #endregion

                // The configured default employee is applied only when no employee name was
                // restored above. Single throws when no employee, or more than one, matches
                // DefaultEmployeeID, and the catch then reports it.
                if (Global.UseDefaultEmployee == "True" && (TxtBoxEmployeeName.Text == ""))
                {
                    selectedEmployee = employeeList.Single(x => x.Employee_id.ToString() == Global.DefaultEmployeeID);
                    if (selectedEmployee != null)
                    {
                        TxtBoxEmployeeName.Text = selectedEmployee.Employee_name.ToString();
                        TxtBoxEmployeeID.Text = selectedEmployee.Employee_id.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // Load failures are shown rather than thrown, so the window stays open in whatever
                // state was reached.
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : Window_Loaded", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void DispatcherTimer_Tick(object sender, EventArgs e)
        {
            // Timer tick: shows the current local time in the default format.
            lbl_Current_Time.Content = DateTime.Now.ToString();
        }

        /// <summary>
        /// Selects the customer with id 0 as the default. The customer's name, not the id, is
        /// written into the ID box. customerList must contain that customer; otherwise the
        /// dereference throws in the caller.
        /// </summary>
        private void ResetCustomerSection()
        {
            selectedCustomer = customerList.Find(x => x.Customer_id == 0);
            TxtBoxCustomerID.Text = string.Format("{0}", selectedCustomer.Customer_name);
        }

        /// <summary>
        /// set up UI by business type
        /// </summary>
        private void SetBusinessType()
        {
            // Per-business tweaks. For Nail, the memo button's text becomes "Calculator", and
            // btnMemo_Click checks that text to launch the calculator instead of the memo list.
            // Facial makes the memo button visible. Hair, Massage and any other value leave the
            // layout as defined in XAML.
            switch (Global.sBusinessType)
            {
                case "Nail":
                    //UI setting
                    brdOrderList.Height = brdOrderList.Height;
                    grdButtonBox.Height = grdButtonBox.Height;
                    btnMemo.Content = "Calculator";
                    break;
                case "Hair":
                    break;
                case "Facial":
                    //UI setting
                    brdOrderList.Height = brdOrderList.Height;
                    grdButtonBox.Height = grdButtonBox.Height;
                    btnMemo.Visibility = System.Windows.Visibility.Visible;
                    break;
                case "Massage":
                    break;
            }
        }

        /// <summary>
        /// store original size of btnPayment when loaded
        /// </summary>
        private void GetBtnPaymentResource()
        {
            // Must run before ChangeBtnPaymentResource, or there is no original size for
            // ReturnBtnPaymentResource to restore.
            btnPaymentOrg.Height = btnPayment.Height;
            btnPaymentOrg.FontSize = btnPayment.FontSize;
        }

        /// <summary>
        /// change height and fontsize on Payment and show the Up and Down buttons.
        /// </summary>
        private void ChangeBtnPaymentResource()
        {
            // Fixed enlarged size, paired with showing the arrow buttons that move the list
            // selection.
            btnPayment.Height = 60.5;
            btnPayment.FontSize = 40;

            btnArrowUp.Visibility = System.Windows.Visibility.Visible;
            btnArrowDown.Visibility = System.Windows.Visibility.Visible;
        }


        /// <summary>
        /// return height and fontsize on Payment and hide the Up and Down buttons.
        /// </summary>
        private void ReturnBtnPaymentResource()
        {
            // Puts back the size saved by GetBtnPaymentResource and hides the arrows again.
            btnPayment.Height = btnPaymentOrg.Height;
            btnPayment.FontSize = btnPaymentOrg.FontSize;

            btnArrowUp.Visibility = System.Windows.Visibility.Collapsed;
            btnArrowDown.Visibility = System.Windows.Visibility.Collapsed;
        }

        #region Calc
        /// <summary>
        /// Add a number on focused TextBox
        /// </summary>
        /// <param name="inputString"></param>
        private void ProcessAddKey(string inputString)
        {
            //length 제한은 만들지 않음.
            TextBox txtbox = new TextBox();

            // GetFocusedTextbox returns a detached TextBox when no TextBox has focus, so in that
            // case the digit goes nowhere visible.
            txtbox = GetFocusedTextbox();

            if (txtbox != null)
            {
                txtbox.Text += inputString;
                // Moves the caret to the end so the next keypad digit appends after this one.
                txtbox.Select(txtbox.Text.Length, 0);
            }
        }

        /// <summary>
        /// Delete a number on focused TextBox
        /// </summary>
        private void ProcessDeleteKey()
        {
            TextBox txtbox = new TextBox();

            txtbox = GetFocusedTextbox();

            // As in ProcessAddKey, without a focused TextBox this edits a detached box. An empty
            // box is left unchanged, and the caret goes to the end either way.
            string input = txtbox.Text;

            if (input.Length > 0)
            {
                txtbox.Text = input.Substring(0, input.Length - 1);
            }

            txtbox.Select(txtbox.Text.Length, 0);
        }

        /// <summary>
        /// get focused textbox and return it
        /// </summary>
        private TextBox GetFocusedTextbox()
        {
            // Falls back to a new TextBox that is not in the window, so callers always receive an
            // object.
            TextBox txtbox = new TextBox();

            FrameworkElement feFocusedElement = FocusManager.GetFocusedElement(this) as FrameworkElement;

            if (feFocusedElement != null)
            {
                // The type names are compared as strings, so only an element whose exact type is
                // TextBox is accepted. A subclass of TextBox does not match.
                if (feFocusedElement.GetType().ToString() == txtbox.GetType().ToString())
                {
                    txtbox = (TextBox)feFocusedElement;
                }
            }

            return txtbox;
        }

        /// <summary>
        /// Keypad digits 1 to 9 and 0 each append their character to whichever TextBox has focus.
        /// </summary>
        private void btn1_Click(object sender, RoutedEventArgs e)
        {
            ProcessAddKey("1");
        }

        private void btn2_Click(object sender, RoutedEventArgs e)
        {
            ProcessAddKey("2");
        }

        private void btn3_Click(object sender, RoutedEventArgs e)
        {
            ProcessAddKey("3");
        }

        private void btn4_Click(object sender, RoutedEventArgs e)
        {
            ProcessAddKey("4");
        }

        private void btn5_Click(object sender, RoutedEventArgs e)
        {
            ProcessAddKey("5");
        }

        private void btn6_Click(object sender, RoutedEventArgs e)
        {
            ProcessAddKey("6");
        }

        private void btn7_Click(object sender, RoutedEventArgs e)
        {
            ProcessAddKey("7");
        }

        private void btn8_Click(object sender, RoutedEventArgs e)
        {
            ProcessAddKey("8");
        }

        private void btn9_Click(object sender, RoutedEventArgs e)
        {
            ProcessAddKey("9");
        }

        private void btn0_Click(object sender, RoutedEventArgs e)
        {
            ProcessAddKey("0");
        }

        private void btnBS_Click(object sender, RoutedEventArgs e)
        {
            // Keypad backspace removes the last character of the focused TextBox.
            ProcessDeleteKey();
        }

        private void btnENT_Click(object sender, RoutedEventArgs e)
        {
            // Enter acts on the first of these boxes that has focus: employee ID, then customer
            // ID, then item code. With none focused, nothing happens.
            if (TxtBoxEmployeeID.IsFocused)
            {
                SearchEmployee();
            }
            else if (TxtBoxCustomerID.IsFocused)
            {
                SearchCustomer();
            }
            else if (TxtItemCode.IsFocused)
            {
                processProductCode();
            }
        }
        #endregion

        #region grdServices on left
        /// <summary>
        /// Service grid handlers pass their column and row. The digits in each handler name match
        /// the button name that CheckInServiceList builds from Service_Pos_X and Service_Pos_Y,
        /// covering 5 columns by 8 rows.
        /// </summary>
        private void btnSvc11_Click(object sender, RoutedEventArgs e)
        {
            OrderService(1, 1);
        }
        private void btnSvc21_Click(object sender, RoutedEventArgs e)
        {
            OrderService(2, 1);
        }

        private void btnSvc31_Click(object sender, RoutedEventArgs e)
        {
            OrderService(3, 1);
        }

        private void btnSvc41_Click(object sender, RoutedEventArgs e)
        {
            OrderService(4, 1);
        }

        private void btnSvc51_Click(object sender, RoutedEventArgs e)
        {
            OrderService(5, 1);
        }

        private void btnSvc12_Click(object sender, RoutedEventArgs e)
        {
            OrderService(1, 2);
        }

        private void btnSvc22_Click(object sender, RoutedEventArgs e)
        {
            OrderService(2, 2);
        }

        private void btnSvc32_Click(object sender, RoutedEventArgs e)
        {
            OrderService(3, 2);
        }

        private void btnSvc42_Click(object sender, RoutedEventArgs e)
        {
            OrderService(4, 2);
        }

        private void btnSvc52_Click(object sender, RoutedEventArgs e)
        {
            OrderService(5, 2);
        }

        private void btnSvc13_Click(object sender, RoutedEventArgs e)
        {
            OrderService(1, 3);
        }

        private void btnSvc23_Click(object sender, RoutedEventArgs e)
        {
            OrderService(2, 3);
        }

        private void btnSvc33_Click(object sender, RoutedEventArgs e)
        {
            OrderService(3, 3);
        }

        private void btnSvc43_Click(object sender, RoutedEventArgs e)
        {
            OrderService(4, 3);
        }

        private void btnSvc53_Click(object sender, RoutedEventArgs e)
        {
            OrderService(5, 3);
        }

        private void btnSvc14_Click(object sender, RoutedEventArgs e)
        {
            OrderService(1, 4);
        }

        private void btnSvc24_Click(object sender, RoutedEventArgs e)
        {
            OrderService(2, 4);
        }

        private void btnSvc34_Click(object sender, RoutedEventArgs e)
        {
            OrderService(3, 4);
        }

        private void btnSvc44_Click(object sender, RoutedEventArgs e)
        {
            OrderService(4, 4);
        }

        private void btnSvc54_Click(object sender, RoutedEventArgs e)
        {
            OrderService(5, 4);
        }

        private void btnSvc15_Click(object sender, RoutedEventArgs e)
        {
            OrderService(1, 5);
        }

        private void btnSvc25_Click(object sender, RoutedEventArgs e)
        {
            OrderService(2, 5);
        }

        private void btnSvc35_Click(object sender, RoutedEventArgs e)
        {
            OrderService(3, 5);
        }

        private void btnSvc45_Click(object sender, RoutedEventArgs e)
        {
            OrderService(4, 5);
        }

        private void btnSvc55_Click(object sender, RoutedEventArgs e)
        {
            OrderService(5, 5);
        }

        private void btnSvc16_Click(object sender, RoutedEventArgs e)
        {
            OrderService(1, 6);
        }

        private void btnSvc26_Click(object sender, RoutedEventArgs e)
        {
            OrderService(2, 6);
        }

        private void btnSvc36_Click(object sender, RoutedEventArgs e)
        {
            OrderService(3, 6);
        }

        private void btnSvc46_Click(object sender, RoutedEventArgs e)
        {
            OrderService(4, 6);
        }

        private void btnSvc56_Click(object sender, RoutedEventArgs e)
        {
            OrderService(5, 6);
        }

        private void btnSvc17_Click(object sender, RoutedEventArgs e)
        {
            OrderService(1, 7);
        }

        private void btnSvc27_Click(object sender, RoutedEventArgs e)
        {
            OrderService(2, 7);
        }

        private void btnSvc37_Click(object sender, RoutedEventArgs e)
        {
            OrderService(3, 7);
        }

        private void btnSvc47_Click(object sender, RoutedEventArgs e)
        {
            OrderService(4, 7);
        }

        private void btnSvc57_Click(object sender, RoutedEventArgs e)
        {
            OrderService(5, 7);
        }

        private void btnSvc18_Click(object sender, RoutedEventArgs e)
        {
            OrderService(1, 8);
        }

        private void btnSvc28_Click(object sender, RoutedEventArgs e)
        {
            OrderService(2, 8);
        }

        private void btnSvc38_Click(object sender, RoutedEventArgs e)
        {
            OrderService(3, 8);
        }

        private void btnSvc48_Click(object sender, RoutedEventArgs e)
        {
            OrderService(4, 8);
        }

        private void btnSvc58_Click(object sender, RoutedEventArgs e)
        {
            OrderService(5, 8);
        }
        #endregion

        #region tool : Exit Clear Search Save
        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            // Closes the sales window without saving; any unsaved order lines are dropped.
            this.Close();
        }

        /// <summary>
        /// Shared gate for payment and hold. The checks run in this order: an employee must be
        /// selected, the order must have lines, and every line's item must still exist in
        /// pos.serviceList.
        /// </summary>
        private bool CheckBeforePayment()
        {
            try
            {
                if (this.selectedEmployee == null)
                {
                    MyMessageBox.Show(string.Format("Select an employee."), "", MessageBoxButton.OK, MessageBoxImage.Information);
                    TxtBoxEmployeeID.Focus();
                    return false;
                }

                if (OrderDetailList.Count == 0)
                {
                    MyMessageBox.Show(string.Format("Select an Item."), "", MessageBoxButton.OK, MessageBoxImage.Information);
                    return false;
                }

                // Collects every line whose Item_id has no matching service in pos.serviceList, so
                // all of them can be named in a single message.
                ObservableCollection<OrderDetail> nonExistentServicesOnDB = new ObservableCollection<OrderDetail>();
                foreach (OrderDetail orderDetailTemp in OrderDetailList)
                {
                    if (pos.serviceList.Find(x => x.Service_Id == orderDetailTemp.Item_id) == null)
                    {
                        nonExistentServicesOnDB.Add(orderDetailTemp);
                    }
                }

                if (nonExistentServicesOnDB.Count > 0)
                {
                    string msg = string.Empty;
                    msg += "This item does not exist.\n\n";
                    msg += "Items : ";


                    // Names are joined with ", " without a trailing separator, for example two
                    // lines become "Cut, Color".
                    for (int i = 0; i < nonExistentServicesOnDB.Count; i++)
                    {
                        msg += nonExistentServicesOnDB[i].Item_name;
                        if (i < nonExistentServicesOnDB.Count - 1)
                        {
                            msg += ", ";
                        }
                    }

                    msg += "\n\nRemove the above item on the order list.\n";

                    MyMessageBox.Show(msg, "Information", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
                return true;

            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error : CheckBeforePayment", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }

        }

        #region Employee and Customer
        /// <summary>
        /// Opens the employee picker. bEmployeeFirst only changes the dialog's title when
        /// OrderService triggers this click.
        /// </summary>
        private void btnSearchEmpoyeeId_Click(object sender, RoutedEventArgs e)
        {
            EmployeeSelectWindow employeeSelectWindow = new EmployeeSelectWindow();
            employeeSelectWindow.employeeList = this.employeeList;
            employeeSelectWindow.Owner = this;

            if (bEmployeeFirst)
            {
                employeeSelectWindow.title = "Please select an employee first.";
            }
            employeeSelectWindow.ShowDialog();
            if (employeeSelectWindow.DialogResult.HasValue)
            {
                if (employeeSelectWindow.DialogResult.Value == true)
                {
                    // Kept so the selection can be reverted when the clock-in check fails.
                    Employee previousEmployee = this.selectedEmployee;
                    this.selectedEmployee = employeeSelectWindow.selectedEmployee;

                    // When the setting is "True", only employees who clocked in today can be
                    // selected. Otherwise the previous employee is restored and the boxes keep
                    // their old text.
                    if (Global.SalesForCheckInEmployeeOnly == "True")
                    {
                        if (this.selectedEmployee.checkEmployeeClockInToday())
                        {
                            TxtBoxEmployeeName.Text = this.selectedEmployee.Employee_name.ToString();
                            TxtBoxEmployeeID.Text = this.selectedEmployee.Employee_id.ToString();
                        }
                        else
                        {
                            MyMessageBox.Show("You have to clock in before using this employee.", "Invalid Employee", MessageBoxButton.OK, MessageBoxImage.Error);
                            this.selectedEmployee = previousEmployee;
                        }
                    }
                    else
                    {
                        // Without the clock-in rule, selectedEmployee is replaced even when this
                        // id and name test fails, in which case the boxes keep showing the
                        // previous employee.
                        if (this.selectedEmployee.Employee_id > 0 && this.selectedEmployee.Employee_name != null)
                        {
                            TxtBoxEmployeeName.Text = this.selectedEmployee.Employee_name.ToString();
                            TxtBoxEmployeeID.Text = this.selectedEmployee.Employee_id.ToString();
                        }
                    }
                }
            }
        }

        private void SearchEmployee()
        {
            try
            {
                // Matches the typed text against each id's string form, so "07" does not find
                // employee 7. A miss sets selectedEmployee to null, clearing any earlier choice.
                string searchKeyword = TxtBoxEmployeeID.Text;
                this.selectedEmployee = employeeList.Find(x => x.Employee_id.ToString() == searchKeyword);

                if (this.selectedEmployee != null)
                {
                    TxtBoxEmployeeName.Text = this.selectedEmployee.Employee_name;
                    TxtBoxEmployeeID.Text = this.selectedEmployee.Employee_id.ToString();
                }
                else
                {
                    MyMessageBox.Show("Enter the correct employee ID.");
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : SearchEmployee", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void SearchCustomerId_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The customer list dialog receives pos, and its chosen customer is read back only
                // when it returns true.
                CustomerListWindow customerListWindow = new CustomerListWindow();
                customerListWindow.pos = pos;

                customerListWindow.ShowDialog();
                if (customerListWindow.DialogResult.HasValue)
                {
                    if (customerListWindow.DialogResult.Value == true)
                    {
                        // selectedCustomer is replaced before the check below. The labels are
                        // refreshed only when the id is non-negative and both names are non-null,
                        // so id 0 passes the test.
                        this.selectedCustomer = customerListWindow.selectedCustomer;

                        if (this.selectedCustomer.Customer_id >= 0 && this.selectedCustomer.Customer_first_name != null && this.selectedCustomer.Customer_last_name != null)
                        {
                            TxtBoxCustomerID.Text = this.selectedCustomer.Customer_id.ToString();
                            if (!string.IsNullOrEmpty(selectedCustomer.Customer_first_name))
                            {
                                TxtBoxCustomerFirstName.Text = selectedCustomer.Customer_first_name;
                            }
                            if (!string.IsNullOrEmpty(selectedCustomer.Customer_last_name))
                            {
                                TxtBoxCustomerLastName.Text = selectedCustomer.Customer_last_name;
                            }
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
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : SearchCustomerId_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void SearchCustomer()
        {
            try
            {
                // An empty ID box is rejected with the same message as an unknown id. A miss
                // leaves selectedCustomer null until the next selection or ClearInfo.
                string searchKeyword = TxtBoxCustomerID.Text;
                this.selectedCustomer = customerList.Find(x => x.Customer_id.ToString() == searchKeyword);

                if (this.selectedCustomer != null && searchKeyword != "")
                {
                    TxtBoxCustomerID.Text = this.selectedCustomer.Customer_id.ToString();
                    TxtBoxCustomerFirstName.Text = this.selectedCustomer.Customer_first_name;
                    TxtBoxCustomerLastName.Text = this.selectedCustomer.Customer_last_name;


                    if (this.selectedCustomer.Customer_mobile != null && this.selectedCustomer.Customer_mobile != string.Empty)
                    {
                        double mobileNumber;
                        TxtBoxCustomerMobile.Text = double.TryParse(this.selectedCustomer.Customer_mobile, out mobileNumber) ? string.Format("{0:###-###-####}", mobileNumber) : this.selectedCustomer.Customer_mobile;
                    }
                    else
                    {
                        TxtBoxCustomerMobile.Text = string.Empty;
                    }

                    // Convert.ToDateTime(null) returns DateTime.MinValue, so this is the same "no
                    // recorded visit" test used elsewhere.
                    if (this.selectedCustomer.Customer_lastVisitDate != Convert.ToDateTime(null))
                    {
                        lbl_LastVistDate.Content = string.Format("{0:MM-dd-yyyy}", this.selectedCustomer.Customer_lastVisitDate);
                    }
                    else
                    {
                        lbl_LastVistDate.Content = string.Empty;
                    }

                    if (!Convert.IsDBNull(this.selectedCustomer.Customer_saved_point))
                    {
                        // Uses group separators, unlike the "#.00" format elsewhere: 1234.5 shows
                        // as "1,234.50" here and as "1234.50" in the other paths.
                        lbl_PointDigit.Content = string.Format("{0:#,##0.00}", this.selectedCustomer.Customer_saved_point);
                    }
                    else
                    {
                        lbl_PointDigit.Content = string.Empty;
                    }

                    if (!string.IsNullOrEmpty(this.selectedCustomer.Customer_memo))
                    {
                        lblMemo.Content = this.selectedCustomer.Customer_memo;
                    }
                    else
                    {
                        lblMemo.Content = string.Empty;
                    }

                }
                else
                {
                    MyMessageBox.Show("Please, enter the correct customer ID");
                }
            }
            catch (Exception ex)
            {
                // Any exception while filling the fields is reported as a missing customer.
                MyMessageBox.Show("Customer does not exist.\n\n" + ex.Message, "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            // Clears the selections and customer fields only. Order lines and totals stay as they
            // are.
            ClearInfo();
        }

        private void ClearInfo()
        {
            // After the fields are cleared, ResetCustomerSection selects the id 0 customer again,
            // so selectedCustomer ends non-null. The employee stays null until ProcessPayment
            // reapplies the default one.
            this.selectedCustomer = null;
            this.selectedEmployee = null;
            this.controlEmployee = null;
            this.selectedAppointmentList = null;
            this.selectedInvoiceHold = null;

            TxtBoxCustomerFirstName.Text = string.Empty;
            TxtBoxCustomerID.Clear();
            TxtBoxCustomerLastName.Text = string.Empty;
            TxtBoxCustomerMobile.Text = string.Empty;
            TxtBoxEmployeeID.Clear();
            TxtBoxEmployeeName.Text = string.Empty;
            ResetCustomerSection();

            lbl_LastVistDate.Content = string.Empty;
            lbl_PointDigit.Content = string.Empty;
            lblMemo.Content = string.Empty;
            #region business info
            // Business details are loaded once, the first time BusinessName is still empty, and
            // are then kept in Global.
            if (Global.BusinessName == "")
            {
                string businessInfo = Util.updateBusinessInfo();
                // Expected layout, one value per line: index 1 is the name, 2 the phone, 3 the
                // address, 4 the city, 5 the state and 6 the zip code. Index 0 is not read.
                string[] businessArr = businessInfo.Split('\n');

                if (businessArr.Count() > 5)
                {
                    // A name that contains the two characters backslash and n is split there into
                    // two lines. For example, "Nail\nSpa" typed literally becomes "Nail", a
                    // newline, then "Spa", because the first character of the second part (the n)
                    // is dropped.
                    if (businessArr[1].Contains("\\n"))
                    {
                        string[] edcBsName = businessArr[1].Split('\\');

                        Global.edcBusinessName = edcBsName[0] + "\n" + edcBsName[1].Substring(1, edcBsName[1].Length - 1);
                    }
                    else
                    {
                        Global.edcBusinessName = businessArr[1];
                    }

                    Global.BusinessName = Global.edcBusinessName;
                    Global.BusinessPhoneNo = businessArr[2];
                    Global.BusinessAddress = businessArr[3];
                    Global.BusinessCity = businessArr[4];
                    Global.BusinessState = businessArr[5];
                    Global.BusinessZipcode = businessArr[6];
                }
            }
            #endregion

        }
        #endregion

        #region Control OrderDetail and Show Total price
        private void ClearOrderList()
        {
            // Clears the bound collection in place, so windows holding the same instance also see
            // it empty.
            OrderDetailList.Clear();
            ServiceListView.ItemsSource = OrderDetailList;
        }

        private void ClearTotalAmount()
        {
            // Zeroes the cached totals and both deposit copies, and blanks the four total labels.
            _total = _tax = _balance = _discount = 0;
            pos.prepaidDeposit = prepaidDepostAmount = 0;

            Balance.Content = string.Empty;
            Tax.Content = string.Empty;
            Total.Content = string.Empty;
            Discount.Content = string.Empty;
        }

        private void btnPayment_Click(object sender, RoutedEventArgs e)
        {
            // Payment button: the bool result of ProcessPayment is not used here.
            ProcessPayment();
        }

        /// <summary>
        /// Payment flow: validate the order, optionally show the receipt on a second screen,
        /// optionally confirm a control employee, then open PaymentWindow. Only a successful
        /// payment marks appointments and holds Paid and resets the screen. It returns false on a
        /// failed check, a cancelled control-employee step or an exception, and true otherwise,
        /// even when the payment window closes without paying.
        /// </summary>
        private bool ProcessPayment()
        {
            try
            {
                // Closes the item info popup so it does not stay over the payment dialog.
                if (popupItemInfo.IsOpen)
                {
                    popupItemInfo.IsOpen = false;
                }

                if (!CheckBeforePayment())
                {
                    return false;
                }

                #region Second Display
                // Second-display step: when it is enabled and more than one screen is attached,
                // any open frmSecondScreen form is closed and a receipt form sharing
                // OrderDetailList is shown maximized on the second screen.
                System.Windows.Forms.Screen[] screens;
                screens = System.Windows.Forms.Screen.AllScreens;

                if (Global.SecondDisplay && screens.Count() > 1)
                {
                    frmSecondScreen secondScreen =
                                      (frmSecondScreen)System.Windows.Forms.Application.OpenForms["frmSecondScreen"];
                    if (secondScreen != null) secondScreen.Close();

                    frmSDReceipt1 secondDisplayReceipt = new frmSDReceipt1();
                    secondDisplayReceipt.pos = this.pos;
                    secondDisplayReceipt.OrderDetailList = OrderDetailList;
                    secondDisplayReceipt.Show();
                    secondDisplayReceipt.Location = System.Windows.Forms.Screen.AllScreens[1].WorkingArea.Location;
                    secondDisplayReceipt.WindowState = System.Windows.Forms.FormWindowState.Maximized;
                }
                #endregion

                #region select control employee
                // When the POS config asks for it, an employee must be picked and confirm their
                // password before payment. Cancelling either dialog returns false without opening
                // PaymentWindow.
                if (pos.posSystemConfig.check_control_employee == "True")
                {
                    Emp_NoOpenDrawer = -1;
                    EmployeeSelectWindow employeeSelectWindow = new EmployeeSelectWindow();
                    employeeSelectWindow.employeeList = pos.employeeList;
                    employeeSelectWindow.title = "SELECT PAYMENT EMPLOYEE";
                    employeeSelectWindow.ShowDialog();
                    if (employeeSelectWindow.DialogResult == true)
                    {
                        controlEmployee = employeeSelectWindow.selectedEmployee;
                        // If the picker returns true but no employee, the password step is skipped
                        // and payment continues without a control employee.
                        if (controlEmployee != null)
                        {
                            PasswordWindow ConfirmPassword = new PasswordWindow();
                            ConfirmPassword.pos = this.pos;
                            ConfirmPassword.checkEmployee = controlEmployee;
                            ConfirmPassword.ShowDialog();
                            if (ConfirmPassword.DialogResult != true)
                                return false;
                            // Taken from the password window only after it succeeds. Otherwise it
                            // keeps the -1 set above.
                            Emp_NoOpenDrawer = ConfirmPassword.Emp_NoOpenDrawer;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                #endregion

                // PaymentWindow gets the shared order collection and whichever selections are
                // non-null. It is modal, so the code below runs only after it closes.
                PaymentWindow PaymentWin = new PaymentWindow();
                PaymentWin.pos = this.pos;
                PaymentWin.Owner = this;
                PaymentWin.OrderDetailList = this.OrderDetailList;
                PaymentWin.Emp_NoOpenDrawer = Emp_NoOpenDrawer;

                if (this.selectedEmployee != null)
                {
                    PaymentWin.selectedEmployee = this.selectedEmployee;
                }

                if (this.controlEmployee != null)
                {
                    PaymentWin.controlEmployee = this.controlEmployee;
                }

                if (this.selectedCustomer != null)
                {
                    PaymentWin.selectedCustomer = this.selectedCustomer;
                }

                //call the window
                PaymentWin.ShowDialog();
                // Everything below runs only for a completed payment.
                if (PaymentWin.resultPayment == true)
                {
                    // Gives the paid status to every appointment of a multi-appointment payment
                    if (selectedAppointmentList != null)
                    {
                        // Null entries are skipped. Each appointment is set to Paid in the
                        // database first, and the cached pos.appointmentList copy is updated only
                        // when that write succeeds.
                        foreach (var selectedAppointment in selectedAppointmentList)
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
                        // Setting DialogResult closes this window when it was opened with
                        // ShowDialog, returning true to the caller.
                        this.DialogResult = true;
                    }

                    if (selectedInvoiceHold != null && selectedInvoiceHold.InvoiceHoldDetailList != null)
                    {
                        selectedInvoiceHold.Status = "Paid";
                        selectedInvoiceHold.PaidTime = DateTime.Now;

                        // The hold's detail rows are marked Paid only after the master row update
                        // succeeds, and each detail gets the same PaidTime.
                        if (selectedInvoiceHold.UpdateInvoiceHoldToDB())
                        {
                            foreach (var invoiceHoldDetail in selectedInvoiceHold.InvoiceHoldDetailList)
                            {
                                invoiceHoldDetail.Status = "Paid";
                                invoiceHoldDetail.PaidTime = selectedInvoiceHold.PaidTime;
                                invoiceHoldDetail.UpdateInvoiceHoldDetailToDB();
                            }
                        }
                        this.DialogResult = true;
                    }

                    // Resets the screen for the next sale: selections, totals, then order lines.
                    ClearInfo();
                    ClearTotalAmount();
                    ClearOrderList();

                    // Sets the default employee again
                    if (Global.UseDefaultEmployee == "True")
                    {
                        // Reapplies the configured default employee. Single throws when no
                        // employee, or more than one, matches, and the catch reports it.
                        selectedEmployee = employeeList.Single(x => x.Employee_id.ToString() == Global.DefaultEmployeeID);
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
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnPayment_Click", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            // Reached whenever no check failed and nothing threw, whether or not the payment
            // window finished a payment.
            return true;
        }

        /// <summary>
        /// Added the selected service to the OrderDetailList
        /// </summary>
        /// <param name="pos_x">column of the service button</param>
        /// <param name="pos_y">row of the service button</param>
        private void OrderService(int pos_x, int pos_y)
        {
            try
            {
                // An employee is required first. Raising the search button's Click runs its
                // handler synchronously, so the modal picker has closed before the flag is reset
                // and the null test repeats.
                if (selectedEmployee == null)
                {
                    //Employee 지정이 안되면 값을 입력 할 수 없다.
                    bEmployeeFirst = true;
                    btnSearchEmployee.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                    bEmployeeFirst = false;
                    if (selectedEmployee == null)
                    {
                        return;
                    }
                }

                Service selectedService = new Service();
                // GetService returns the last service at this grid position in the current sub
                // category, or a newly created blank Service when none matches.
                selectedService = (Service)GetService(pos_x, pos_y).Clone();

                if (selectedService == null)
                {
                    return;
                }

                // In trial run mode with item limits on, adding a service or product is blocked
                // once the catalog count reaches TrialServices, and adding a gift card is blocked
                // once the gift card count reaches TrialGiftCards. The current order's size is not
                // counted.
                if (Global.TrialLimitItems)
                {
                    if (ActivationDB.Global.RunMode == ActivationDB.TrialMaker.RunModes.Trial)
                    {
                        switch (selectedService.Service_Type)
                        {
                            case "Service":
                            case "Product":
                                {
                                    if (pos.serviceList.Count >= Global.TrialServices)
                                    {
                                        MyMessageBox.Show("During the \"trial mode\" you can register up to " + Global.TrialServices + "services.", "Trial Mode Limit", MessageBoxButton.OK, MessageBoxImage.Information);
                                        return;
                                    }
                                }
                                break;
                            case "Giftcard":
                                {
                                    if (pos.giftcardList.Count >= Global.TrialGiftCards)
                                    {
                                        MyMessageBox.Show("During the \"trial mode\" you can register up to " + Global.TrialGiftCards + "gift cards.", "Trial Mode Limit", MessageBoxButton.OK, MessageBoxImage.Information);
                                        return;
                                    }
                                }
                                break;
                        }
                    }
                }


                // Services marked for manual price ask for a price. If the dialog is cancelled,
                // the catalog price is used.
                if (selectedService.Service_manual_price == "Yes")
                {
                    SalesPriceWindow salesPriceWin = new SalesPriceWindow();
                    salesPriceWin.pos = this.pos;
                    salesPriceWin.selectedService = selectedService;

                    salesPriceWin.ShowDialog();
                    if (salesPriceWin.DialogResult == true)
                    {
                        selectedService.Service_Price = salesPriceWin.outPrice;
                    }
                }

                GiftCard gc_tobeinserted = new GiftCard();
                // A gift card line needs a confirmed gift card from the dialog. Cancelling adds
                // nothing. The new card is attached to the line, and non-gift-card lines carry an
                // empty GiftCard.
                if (selectedService.Service_Type == "Giftcard")
                {
                    GiftCardNewWindow giftCardWindow = new GiftCardNewWindow();
                    giftCardWindow.pos = this.pos;
                    giftCardWindow.GCAmount = selectedService.Service_Price;
                    giftCardWindow.OrderDetailList = OrderDetailList;
                    giftCardWindow.ShowDialog();
                    if (giftCardWindow.DialogResult != true) { return; }
                    gc_tobeinserted = giftCardWindow.newGiftCard;
                }


                // Only a positive Service_Id produces a line.
                if (selectedService.Service_Id > 0)
                {
                    // The line is tagged with the currently selected top and sub category, not the
                    // service's own record. Both ids must exist in pos.categoryList, or the Find
                    // result is null and the catch reports the error.
                    OrderDetailList.Add(new OrderDetail
                    {
                        Item_id = selectedService.Service_Id,
                        Item_price = selectedService.Service_Price,
                        Item_qty = 1,
                        Item_type = selectedService.Service_Type,
                        Item_description = selectedService.Service_Description,
                        Item_Employee = selectedEmployee.Employee_name,
                        GiftCard = gc_tobeinserted,
                        Item_name = selectedService.Service_Name,

                        Parent_category_id = selectedTopCategoryId,
                        Parent_category_name = (pos.categoryList.Find(x => x.Category_id == selectedTopCategoryId)).Category_name,
                        Category_id = selectedSubCategoryId,
                        Category_name = (pos.categoryList.Find(x => x.Category_id == selectedSubCategoryId)).Category_name,

                        Employee_id = selectedEmployee.Employee_id,
                        Employee_name = selectedEmployee.Employee_name,
                        Product_code = selectedService.Product_Code
                    });

                    ServiceListView.ItemsSource = OrderDetailList;

                }

                // Totals are recomputed even when no line was added.
                PutTotalPrice();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : OrderService", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnVoid_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Needs a selected row. The removed line disappears from the view through the
                // ObservableCollection's change notification.
                if (ServiceListView.Items.Count > 0 && ServiceListView.SelectedIndex >= 0)
                {
                    OrderDetail deleteOrderDetailItem = this.ServiceListView.SelectedItem as OrderDetail;

                    OrderDetailList.Remove(deleteOrderDetailItem);
                }

                //항상 결제 정보 출력해야 함

                PutTotalPrice();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnVoid_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        #endregion

        /// <summary>
        /// Recomputes totals from every order line. The tax rate depends on Item_type: the
        /// configured service rate, the product rate, or 0 for gift cards. A line of any other type
        /// keeps the rate left from the previous line, or 0 if it is the first.
        /// </summary>
        private void PutTotalPrice()
        {
            try
            {
                double total = 0;
                double balance = 0;
                double tax = 0;
                double tempTaxRate = 0;
                double tempDiscountAmount = 0;

                foreach (OrderDetail item in OrderDetailList)
                {
                    if (item.Item_type == "Service")
                    {
                        tempTaxRate = pos.posSystemConfig.ServiceTaxRate;
                    }
                    else if (item.Item_type == "Product")
                    {
                        tempTaxRate = pos.posSystemConfig.ProductTaxRate;
                    }
                    else if (item.Item_type == "Giftcard")
                    {
                        tempTaxRate = 0;
                    }

                    // Balance is the sum of price minus discount. For example, lines of 50 with a
                    // discount of 5 and 20 with no discount give a balance of 65 and a discount of
                    // 5.
                    balance += item.Item_price - item.Discount;

                    // Tax is computed per line on the discounted price by Util.calTax and summed,
                    // and Util.calTotal combines it with the balance.
                    tax += Util.calTax(item.Item_price - item.Discount, tempTaxRate);

                    tempDiscountAmount += item.Discount;
                }
                total = Util.calTotal(balance, tax);

                // "#,###,##0.00" always shows two decimals and groups thousands: 1234.5 shows as
                // "1,234.50" and 0 shows as "0.00".
                Discount.Content = string.Format("{0:#,###,##0.00}", tempDiscountAmount);
                Balance.Content = string.Format("{0:#,###,##0.00}", balance);
                Total.Content = string.Format("{0:#,###,##0.00}", total);
                Tax.Content = string.Format("{0:#,###,##0.00}", tax);

                // Cached for BtnHold_Click, which passes these values to the hold window and
                // stores them on the held invoice.
                _total = total;
                _balance = balance;
                _tax = tax;
                _discount = tempDiscountAmount;
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : PutTotalPrice", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        #endregion

        #region Buttons (service and category)
        /// <summary>
        /// 서비스 버튼의 Item에 대한 데이터를 반환한다.
        /// </summary>
        /// <param name="selectedBtn_X">column of the service button</param>
        /// <param name="selectedBtn_Y">row of the service button</param>
        private Service GetService(int selectedBtn_X, int selectedBtn_Y)
        {
            // Scans the whole list without stopping, so if two services share a sub category and
            // position, the last one wins. If none matches, the new Service created here is
            // returned. null is returned only after an exception.
            Service selectedService = new Service();
            try
            {
                foreach (Service s in serviceList)
                {
                    if (s != null)
                    {
                        if (
                            s.Service_Category_Id == selectedSubCategoryId
                            && s.Service_Pos_X == selectedBtn_X
                            && s.Service_Pos_Y == selectedBtn_Y
                            )
                        {
                            selectedService = s;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : GetService", MessageBoxButton.OK, MessageBoxImage.Error);
                return null;
            }
            return selectedService;
        }

        /// <summary>
        /// Decides whether one grid button has an active service in the given sub category. It
        /// returns a collapsed placeholder when nothing matches, a visible one carrying the
        /// service's name and colors when something does, and null after an exception.
        /// </summary>
        private Button CheckInServiceList(Button ButtonOnUI, int selectedSubCategoryId)
        {
            Button originalButton = new Button();
            try
            {
                // Starts collapsed, so "no match" is what the caller sees unless a service
                // qualifies.
                originalButton.Visibility = Visibility.Collapsed;

                foreach (Service s in serviceList)
                {
                    // Builds the name the matching grid button would have, for example position
                    // 2,3 gives "btnSvc23".
                    originalButton.Name = "btnSvc" + s.Service_Pos_X.ToString() + s.Service_Pos_Y.ToString();

                    // The service must sit at this button's position, have status "Y" and belong
                    // to the given sub category. The first such service in list order is used.
                    if (ButtonOnUI.Name == originalButton.Name
                        && s.Service_Status.ToString() == "Y"
                        && s.Service_Category_Id == selectedSubCategoryId
                        )
                    {
                        originalButton.Visibility = Visibility.Visible;
                        originalButton.Content = s.Service_Name;

                        BrushConverter converter = new BrushConverter();
                        SolidColorBrush brush;

                        // An empty color string keeps the button's default brush. A string
                        // BrushConverter cannot parse throws, and the catch returns null.
                        if (s.Service_Btn_Color != string.Empty)
                        {
                            brush = converter.ConvertFromString(s.Service_Btn_Color) as SolidColorBrush;
                            originalButton.Background = brush;
                        }
                        if (s.Service_Font_Color != string.Empty)
                        {
                            brush = converter.ConvertFromString(s.Service_Font_Color) as SolidColorBrush;
                            originalButton.Foreground = brush;
                        }
                        return originalButton;
                    }
                }

            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : CheckInServiceList", MessageBoxButton.OK, MessageBoxImage.Error);
                return null;
            }
            return originalButton;
        }

        /// <summary>
        /// set up original service buttons
        /// </summary>
        /// <param name="selectedSubCategoryId">sub category whose services are shown</param>
        private bool CreateServiceButtons(int selectedSubCategoryId)
        {
            // Two passes over the grid: first every button is collapsed, then only buttons with an
            // active service in the sub category are shown again. Every child of grdServices must
            // be a Button, or the foreach cast throws.
            try
            {
                //일단 Collapsed를 하나씩 살려주면서 데이터를 넣어서 보여준다.
                foreach (Button b in grdServices.Children)
                {
                    b.Visibility = Visibility.Collapsed;
                }

                //원래의 버튼 값과 DB에서 읽어온 값들과 비교해서 
                foreach (Button uiButton in grdServices.Children)
                {
                    // Each button is matched by its XAML name, which is why the btnSvcXY names and
                    // the handlers' coordinates must agree.
                    Button CheckedButton = CheckInServiceList(uiButton, selectedSubCategoryId);

                    if (CheckedButton.Visibility == Visibility.Visible)
                    {
                        //대상 Name 지정하는 것으로 이벤트명 코딩을 줄임.
                        uiButton.Name = CheckedButton.Name;
                        // A wrapping TextBlock lets long service names fit inside the fixed-size
                        // button.
                        uiButton.Content = new TextBlock()
                        {
                            Text = CheckedButton.Content.ToString(),
                            TextWrapping = System.Windows.TextWrapping.Wrap
                        };

                        //Content객체로 전달
                        uiButton.Visibility = CheckedButton.Visibility;
                        // Colors are copied only when the placeholder set one, so buttons without
                        // stored colors keep their style's brushes.
                        if (CheckedButton.Background != null)
                        {
                            uiButton.Background = CheckedButton.Background;
                        }
                        if (CheckedButton.Foreground != null)
                        {
                            uiButton.Foreground = CheckedButton.Foreground;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : CreateServiceButtons", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 카테고리 버튼 누르면 이벤트로 처리한다.
        /// </summary>
        private void BtnCategoryExcute(object sender, RoutedEventArgs e)
        {
            // Shared click handler for the dynamically created category buttons. The clicked
            // button is identified by the name given when it was created, then matched against
            // each active category.
            try
            {
                //선택된 버튼 정보
                FrameworkElement feSource = e.Source as FrameworkElement;

                foreach (Category cat in categoryList)
                {
                    if (cat.Parent_id == 0 && cat.Category_status == "Y")
                    {
                        // A top category click only rebuilds the sub-category bar. The selected
                        // ids and the service grid stay unchanged until a sub category is clicked.
                        if (feSource.Name.ToString() == "btnTopCategory" + cat.Category_id.ToString())
                        {
                            SubCategory.Children.Clear();
                            CreateSubCategoryButtons(cat.Category_id);
                        }
                    }
                    else if (cat.Parent_id != 0 && cat.Category_status == "Y")
                    {
                        // A sub category click selects both it and its parent, and refills the
                        // service grid, so new lines get these categories.
                        if (feSource.Name.ToString() == "btnSubCategory" + cat.Category_id.ToString())
                        {
                            selectedTopCategoryId = cat.Parent_id;
                            selectedSubCategoryId = cat.Category_id;
                            CreateServiceButtons(cat.Category_id);
                        }
                    }
                }
                // Marks the click handled so it does not bubble further.
                e.Handled = true;
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : BtnCategoryExcute", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// create buttons on category list and the sub category buttons of the first top category.
        /// </summary>
        private void CreateTopCategoryButtons()
        {
            // Sorting by Sort_order replaces categoryList itself, so the buttons and all later
            // first-category lookups follow that order. Only active top-level categories
            // (Parent_id 0, status "Y") get a button. The first one's sub categories are then
            // shown.
            try
            {
                // SortOrder에 따라 버튼 개수 반영을 위해서 새로운 filtered리스트 생성
                categoryList = categoryList.OrderBy(x => x.Sort_order).ToList();

                // Category는 동적으로 생성
                foreach (var topCategory in categoryList)
                {
                    if (topCategory.Category_status == "Y" && topCategory.Parent_id == 0)
                    {
                        Button button = new Button();
                        button.Name = "btnTopCategory" + topCategory.Category_id.ToString();
                        button.Width = 100;
                        button.Height = 60;
                        button.Content = new TextBlock()
                        {
                            Text = topCategory.Category_name.ToString(),
                            TextWrapping = TextWrapping.Wrap
                        };
                        button.FontSize = 13;

                        button.FontWeight = FontWeights.Bold;
                        button.Margin = new Thickness(2, 0, 2, 0);

                        BrushConverter converter = new BrushConverter();
                        SolidColorBrush brush;
                        // An empty color string keeps the default brush. A string BrushConverter
                        // cannot parse throws and aborts the remaining buttons.
                        if (topCategory.Category_backgroundcolor != string.Empty)
                        {
                            brush = converter.ConvertFromString(topCategory.Category_backgroundcolor) as SolidColorBrush;
                            button.Background = brush;
                        }
                        if (topCategory.Category_fontcolor != string.Empty)
                        {
                            brush = converter.ConvertFromString(topCategory.Category_fontcolor) as SolidColorBrush;
                            button.Foreground = brush;
                        }

                        // FindResource throws if the style or brush key is missing, which stops
                        // the bar at this button.
                        button.Style = (Style)FindResource(Global.StyleCategory);
                        button.BorderBrush = (Brush)FindResource("SC_DarkGray");
                        button.BorderThickness = new Thickness(1);

                        // Every category button shares BtnCategoryExcute, which identifies it by
                        // the Name set above.
                        button.Click += new RoutedEventHandler(BtnCategoryExcute);
                        TopCategory.Children.Add(button);
                    }
                }
                //TopCategory 기본값 설정
                CreateSubCategoryButtons(GetFirstTopCategoryBySortId());
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : CreateTopCategoryButtons", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Returns the id of the first active top-level category in categoryList's current order,
        /// or -1 when there is none.
        /// </summary>
        private int GetFirstTopCategoryBySortId()
        {
            int firstTopCategoryId = -1;
            try
            {
                foreach (Category cat in categoryList)
                {
                    if (cat.Category_status == "Y" && cat.Parent_id == 0)
                    {
                        firstTopCategoryId = cat.Category_id;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : GetFirstTopCategoryBySortId", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return firstTopCategoryId;
        }

        /// <summary>
        /// Reads the selectedTopCategoryId field, not a parameter, so that field must be set first.
        /// Returns the first active child of that category, or -1.
        /// </summary>
        private int GetFirstSubCategoryBySortId()
        {
            int firstSubCategoryId = -1;
            try
            {
                foreach (Category cat in categoryList)
                {
                    if (cat.Category_status == "Y" && cat.Parent_id != 0 && cat.Parent_id == selectedTopCategoryId)
                    {
                        firstSubCategoryId = cat.Category_id;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : GetFirstSubCategoryBySortId", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return firstSubCategoryId;
        }

        /// <summary>
        /// SubCategory Button에 대한 데이터 readonly
        /// </summary>
        /// <param name="selectedTopCategoryId">top category whose sub categories are shown</param>
        private void CreateSubCategoryButtons(int selectedTopCategoryId)
        {
            // Adds one button for each active category whose parent is the given id. It does not
            // clear the bar first; BtnCategoryExcute clears SubCategory before calling it. An id
            // of -1 matches nothing.
            try
            {
                #region like a linq
                // SubCategory는 동적으로 생성
                foreach (Category subCategory in categoryList)
                {
                    if (subCategory.Category_status == "Y")
                    {
                        if (subCategory.Parent_id == selectedTopCategoryId)
                        {
                            Button button = new Button();
                            button.Name = "btnSubCategory" + subCategory.Category_id.ToString();
                            button.Width = 100;
                            button.Height = 60;
                            button.Content = new TextBlock()
                            {
                                Text = subCategory.Category_name.ToString(),
                                TextWrapping = TextWrapping.Wrap
                            };
                            button.FontSize = 13;
                            button.FontWeight = FontWeights.Bold;
                            button.Margin = new Thickness(2, 0, 2, 0);

                            // category button에 대한 BackgroundColor 설정
                            BrushConverter converter = new BrushConverter();
                            SolidColorBrush brush;
                            // Same color rule as the top bar: empty strings keep the default
                            // brushes.
                            if (subCategory.Category_backgroundcolor != string.Empty)
                            {
                                brush = converter.ConvertFromString(subCategory.Category_backgroundcolor) as SolidColorBrush;
                                button.Background = brush;
                            }

                            // category button에 대한 FontColor 설정
                            if (subCategory.Category_fontcolor != string.Empty)
                            {
                                brush = converter.ConvertFromString(subCategory.Category_fontcolor) as SolidColorBrush;
                                button.Foreground = brush;
                            }

                            button.Style = (Style)FindResource(Global.StyleCategory);
                            button.BorderBrush = (Brush)FindResource("SC_DarkGray");
                            button.BorderThickness = new Thickness(1);

                            button.Click += new RoutedEventHandler(BtnCategoryExcute);
                            SubCategory.Children.Add(button);
                        }
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : CreateSubCategoryButtons", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        #endregion
        #region Functions for list boxes
        private void ServiceListView_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            try
            {
                // Scrolls to the bottom whenever the list's content grows, so a newly added line
                // is visible.
                if (e.ExtentHeightChange > 0)
                {
                    ((ScrollViewer)e.OriginalSource).ScrollToEnd();
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : ServiceListView_ScrollChanged", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnArrowUp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Moves the selection up one row and scrolls it into view. With no selection, or
                // when the top row is already selected, nothing changes.
                int previousIndex = this.ServiceListView.SelectedIndex;
                if (previousIndex < 0)
                {
                    previousIndex = 0;
                }
                else
                {
                    int currentIndex = previousIndex - 1;
                    if (currentIndex >= 0)
                    {
                        this.ServiceListView.SelectedIndex = currentIndex;
                        previousIndex = currentIndex;
                        // UpdateLayout first, so that ScrollIntoView works on the newly selected
                        // row's current layout.
                        ServiceListView.UpdateLayout();
                        this.ServiceListView.ScrollIntoView(this.ServiceListView.SelectedItem);
                    }
                    else
                    {
                        previousIndex = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnArrowUp_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnArrowDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Moves the selection down one row. With no selection (-1) the next index is 0, so
                // the first press selects the top row. At the last row nothing changes.
                int previousIndex = this.ServiceListView.SelectedIndex;
                if (previousIndex == this.ServiceListView.Items.Count)
                {
                    previousIndex = this.ServiceListView.Items.Count;
                }
                else
                {
                    int currentIndex = previousIndex + 1;
                    if (currentIndex < this.ServiceListView.Items.Count)
                    {
                        this.ServiceListView.SelectedIndex = currentIndex;
                        previousIndex = currentIndex;
                        ServiceListView.UpdateLayout();
                        this.ServiceListView.ScrollIntoView(this.ServiceListView.SelectedItem);
                    }
                    else
                    {
                        previousIndex = this.ServiceListView.Items.Count;
                    }
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnArrowDown_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        #endregion

        #region SCROLL FUNCTION
        private void btnSubCategoryBackward_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Pages left by one viewport width, clamped at 0. For example, with a width of 800
                // and an offset of 1200, one press moves to 400 and the next to 0.
                ScrollHorizontalOffset = scViewerSubCategory.ActualWidth;

                currentSubHorizontal -= ScrollHorizontalOffset;
                if (currentSubHorizontal < 0)
                {
                    currentSubHorizontal = 0;
                }
                scViewerSubCategory.ScrollToHorizontalOffset(currentSubHorizontal);
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnSubCategoryBackward_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnSubCategoryForward_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Pages right by one viewport width, clamped at ScrollableWidth. For example, with
                // a width of 800 and ScrollableWidth 1200, presses move the offset from 0 to 800,
                // then to 1200.
                ScrollHorizontalOffset = scViewerSubCategory.ActualWidth;

                currentSubHorizontal += ScrollHorizontalOffset;
                if (currentSubHorizontal > scViewerSubCategory.ScrollableWidth)
                {
                    currentSubHorizontal = scViewerSubCategory.ScrollableWidth;
                }
                scViewerSubCategory.ScrollToHorizontalOffset(currentSubHorizontal);
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnSubCategoryForward_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnTopCategoryBackward_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same paging as the sub-category arrows, applied to the top-category bar.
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
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnTopCategoryBackward_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnTopCategoryForward_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Right paging for the top-category bar, clamped at its ScrollableWidth.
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
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnTopCategoryForward_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        #endregion

        private void btnAppointment_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Opens an appointment window if none is open; otherwise it focuses the existing
                // one, found by its title "Appointment Window".
                if (!Util.IsWindowOpen<AppointWindowFHD>(string.Empty))
                {
                    AppointWindowFHD newAppointWin = new AppointWindowFHD();
                    newAppointWin.pos = this.pos;
                    newAppointWin.Show();
                }
                else
                {
                    foreach (Window wAppointment in System.Windows.Application.Current.Windows)
                    {
                        if (wAppointment.Title == "Appointment Window")
                        {
                            wAppointment.Focus();
                            break;
                        }
                    }
                }
                // The sales window closes in both cases, dropping any unsaved order lines.
                this.Close();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnAppointment_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnCustomer_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Opens the new-customer window without blocking. prevWindowName tells it which
                // window opened it.
                CustomerNewWindow customerNewWindow = new CustomerNewWindow();
                customerNewWindow.pos = this.pos;
                customerNewWindow.prevWindowName = "SalesWindow";
                customerNewWindow.Show();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnCustomer_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        #region EXECUTE EVENT ON GOTFOCUS ANTD LOSTFOCUS
        private void executeGotFocusCustomerID(object sender, RoutedEventArgs e)
        {
            try
            {
                // "Walk In" acts as placeholder text: it is cleared when the customer ID box gets
                // focus, so an ID can be typed.
                TextBox tb = (TextBox)sender;
                if (tb.Text == "Walk In")
                {
                    tb.Text = "";
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : executeGotFocusCustomerID", MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }

        private void executeLostFocusCustomerID(object sender, RoutedEventArgs e)
        {
            try
            {
                TextBox tb = (TextBox)sender;
                // Leaving the box empty puts the placeholder back and blanks the name and mobile
                // boxes. selectedCustomer itself is not changed.
                if (string.IsNullOrEmpty(tb.Text))
                {
                    tb.Text = "Walk In";
                    TxtBoxCustomerFirstName.Text = string.Empty;
                    TxtBoxCustomerLastName.Text = string.Empty;
                    TxtBoxCustomerMobile.Text = string.Empty;
                }

            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : executeLostFocusCustomerID", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        #endregion

        #region LAST SALES REPRINT
        private void btnLastRePrint_Click(object sender, RoutedEventArgs e)
        {

            MessageBoxResult result =
                MyMessageBox.Show("Do you want to reprint the last transaction?", MyMessageBox.STR_QUESTION, MessageBoxButton.YesNo, MessageBoxImage.Question);

            // Any answer other than Yes continues to the reprint.
            if (result == MessageBoxResult.No)
            {
                return;
            }

            try
            {
                Order lastOrder = new Order();
                // Loads the most recent order with its detail lines.
                lastOrder.GetLastOrderInfo();

                // A Windows receipt printer is preferred over an OPOS one. With neither
                // configured, only a message is shown.
                if (Global.AvailWinReceiptPrinter)
                {
                    // Dispatcher.Invoke runs the print synchronously on the UI thread before the
                    // handler continues.
                    Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(() =>
                    {
                        ReceiptPrinter receiptPrinter = new ReceiptPrinter(Global.ReceiptPrinterName);
                        receiptPrinter.pos = this.pos;
                        receiptPrinter.PrintReceipt(lastOrder.OrderDetail, lastOrder, ReceiptPrinter.Action.SALE_CUSTOMER, null);
                    }));
                }
                else if (Global.AvailOposReceiptPrinter)
                {
                    if (pos.receiptPrint != null)
                    {
                        // The OPOS path prints only when pos holds a receipt printer instance.
                        // Otherwise nothing happens and no message is shown.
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
        #endregion

        #region Customer memo
        private bool CheckSelectEmployeAndCustomer()
        {
            try
            {
                // The memo list needs an employee and a real customer. The id 0 default customer
                // counts as none. Focus moves to the employee ID box for either failure.
                if (this.selectedEmployee == null)
                {
                    MyMessageBox.Show("Select an employee, please !", "", MessageBoxButton.OK, MessageBoxImage.Information);
                    TxtBoxEmployeeID.Focus();
                    return false;
                }
                if (this.selectedCustomer == null || this.selectedCustomer.Customer_id == 0)
                {
                    MyMessageBox.Show("Select a customer, please !", "", MessageBoxButton.OK, MessageBoxImage.Information);
                    TxtBoxEmployeeID.Focus();
                    return false;
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : CheckSelectEmployeAndCustomer", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            return true;
        }

        private void btnMemo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The button's text selects its action. "Memo" opens the customer memo list; any
                // other text, such as the "Calculator" set for Nail businesses, launches
                // Calculator.exe from the current directory.
                if ("Memo".Equals(btnMemo.Content))
                {
                    if (!CheckSelectEmployeAndCustomer())
                    {
                        return;
                    }

                    CustomerMemoListWindow cmWin = new CustomerMemoListWindow();
                    cmWin.pos = this.pos;
                    cmWin.selectedCustomer = this.selectedCustomer;
                    cmWin.selectedEmployee = this.selectedEmployee;
                    cmWin.ShowDialog();
                }
                else
                {
                    string appFile = Environment.CurrentDirectory + "\\Calculator.exe";
                    Process calculatorProcess = new Process();
                    calculatorProcess.StartInfo = new ProcessStartInfo(appFile);
                    calculatorProcess.Start();
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnMemo_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        #endregion

        private void BtnHold_Click(object sender, RoutedEventArgs e)
        {
            // The list of hold rows to be written; it is filled by whichever branch runs below.
            ObservableCollection<InvoiceHoldDetail> invoiceHoldDetailList = new ObservableCollection<InvoiceHoldDetail>();

            // Holding uses the same checks as payment, including that every line still exists in
            // the catalog.
            if (!CheckBeforePayment())
            {
                return;
            }

            try
            {
                // With no hold loaded this creates a new hold; otherwise it rewrites the loaded
                // one.
                if (selectedInvoiceHold == null)
                {
                    //Hold Salse list addition
                    SalesOnHoldWindow salesOnHoldWindow = new SalesOnHoldWindow(selectedCustomer, OrderDetailList, _balance, _tax, _total, null, _discount);
                    // The hold window collects a subject and a memo. Only an explicit false result
                    // cancels the hold.
                    salesOnHoldWindow.ShowDialog();
                    if (salesOnHoldWindow.DialogResult == false)
                    {
                        return;
                    }

                    // Joins each line's employee name after ", " and drops only the leading comma,
                    // so lines for A and B give " A, B" with a leading space. The result is cut to
                    // 240 characters.
                    string employeeName = "";
                    for (int i = 0; i < OrderDetailList.Count; i++)
                    {
                        employeeName += ", " + OrderDetailList[i].Employee_name;
                    }
                    if (employeeName.Length > 1)
                    {
                        if (employeeName.Substring(0, 1) == ",")
                        {
                            employeeName = employeeName.Substring(1);
                        }
                    }
                    if (employeeName.Length > 240) employeeName = employeeName.Substring(0, 240);

                    InvoiceHold invoiceHold = new InvoiceHold();

                    //Master data insert into DB
                    invoiceHold.CustomerId = selectedCustomer.Customer_id;
                    // The master row takes the selected customer and employee, the joined employee
                    // names, and the cached totals from PutTotalPrice.
                    invoiceHold.EmployeeId = selectedEmployee.Employee_id;
                    invoiceHold.CustomerName = selectedCustomer.Customer_name;
                    invoiceHold.EmployeeName = employeeName;
                    invoiceHold.Balance = _balance;
                    invoiceHold.Tax = _tax;
                    invoiceHold.Total = _total;
                    invoiceHold.Discount = _discount;
                    // One HoldTime is shared by the master row and every detail row.
                    invoiceHold.HoldTime = DateTime.Now;
                    invoiceHold.Status = "Hold";
                    invoiceHold.Subject = salesOnHoldWindow.subject;
                    invoiceHold.Memo = salesOnHoldWindow.memo;

                    //Detail data insert into DB
                    foreach (OrderDetail orderDetail in OrderDetailList)
                    {
                        // Each detail row copies one order line, including its discount. Customer
                        // fields come from the current selection rather than from the line.
                        InvoiceHoldDetail invoiceHoldDetailTemp = new InvoiceHoldDetail();
                        invoiceHoldDetailTemp.ParentCategoryId = orderDetail.Parent_category_id;
                        invoiceHoldDetailTemp.ParentCategoryName = orderDetail.Parent_category_name;
                        invoiceHoldDetailTemp.CategoryId = orderDetail.Category_id;
                        invoiceHoldDetailTemp.CategoryName = orderDetail.Category_name;
                        invoiceHoldDetailTemp.ItemId = orderDetail.Item_id;
                        invoiceHoldDetailTemp.ItemName = orderDetail.Item_name;
                        invoiceHoldDetailTemp.ItemPrice = orderDetail.Item_price;
                        invoiceHoldDetailTemp.ItemDesc = orderDetail.Item_description;
                        invoiceHoldDetailTemp.ItemType = orderDetail.Item_type;
                        invoiceHoldDetailTemp.EmployeeId = orderDetail.Employee_id;
                        invoiceHoldDetailTemp.EmployeeName = orderDetail.Employee_name;
                        invoiceHoldDetailTemp.CustomerId = selectedCustomer.Customer_id;
                        invoiceHoldDetailTemp.CustomerName = selectedCustomer.Customer_name;
                        invoiceHoldDetailTemp.HoldTime = invoiceHold.HoldTime;
                        invoiceHoldDetailTemp.Status = "Hold";
                        invoiceHoldDetailTemp.ItemDiscount = orderDetail.Discount;

                        invoiceHoldDetailList.Add(invoiceHoldDetailTemp);
                    }

                    //add the list to invoice hold
                    invoiceHold.InvoiceHoldDetailList = invoiceHoldDetailList;

                    // The master row is inserted first, because the details need its Id. If the
                    // insert fails, nothing else is written and the screen is not cleared.
                    if (!invoiceHold.AddInvoiceHoldToDB())
                    {
                        return;
                    }

                    // Detail rows are inserted one by one. Their results are not checked.
                    foreach (var invoiceHoldDetail in invoiceHoldDetailList)
                    {
                        invoiceHoldDetail.InvoiceHoldId = invoiceHold.Id;
                        invoiceHoldDetail.HoldTime = invoiceHold.HoldTime;
                        invoiceHoldDetail.AddInvoiceHoldDetailToDB();
                    }

                    // Adds the new hold to the cached list so other windows see it without
                    // reloading.
                    pos.invoiceHoldList.Add(invoiceHold);
                }
                else
                {
                    //Hold Salse list update
                    SalesOnHoldWindow salesOnHoldWindow = new SalesOnHoldWindow(selectedCustomer, OrderDetailList, _balance, _tax, _total, selectedInvoiceHold, _discount);
                    // Update path: the hold window also receives the loaded hold.
                    salesOnHoldWindow.ShowDialog();
                    if (salesOnHoldWindow.DialogResult == false)
                    {
                        return;
                    }

                    selectedInvoiceHold.CustomerId = selectedCustomer.Customer_id;
                    selectedInvoiceHold.EmployeeId = selectedEmployee.Employee_id;
                    selectedInvoiceHold.CustomerName = selectedCustomer.Customer_name;
                    // On update the master row stores only the selected employee's name, not the
                    // joined names used for new holds.
                    selectedInvoiceHold.EmployeeName = selectedEmployee.Employee_name;
                    selectedInvoiceHold.Balance = _balance;
                    selectedInvoiceHold.Tax = _tax;
                    selectedInvoiceHold.Total = _total;
                    selectedInvoiceHold.Discount = _discount;
                    selectedInvoiceHold.HoldTime = DateTime.Now;
                    selectedInvoiceHold.Status = "Hold";
                    selectedInvoiceHold.Subject = salesOnHoldWindow.subject;
                    selectedInvoiceHold.Memo = salesOnHoldWindow.memo;

                    // Rebuilds the complete set of detail rows from the current order lines.
                    foreach (var orderDetail in OrderDetailList)
                    {
                        InvoiceHoldDetail invoiceHoldDetailTemp = new InvoiceHoldDetail();
                        invoiceHoldDetailTemp.ParentCategoryId = orderDetail.Parent_category_id;
                        invoiceHoldDetailTemp.ParentCategoryName = orderDetail.Parent_category_name;
                        invoiceHoldDetailTemp.CategoryId = orderDetail.Category_id;
                        invoiceHoldDetailTemp.CategoryName = orderDetail.Category_name;
                        invoiceHoldDetailTemp.ItemId = orderDetail.Item_id;
                        invoiceHoldDetailTemp.ItemName = orderDetail.Item_name;
                        invoiceHoldDetailTemp.ItemPrice = orderDetail.Item_price;
                        invoiceHoldDetailTemp.ItemDiscount = orderDetail.Discount;
                        invoiceHoldDetailTemp.ItemDesc = orderDetail.Item_description;
                        invoiceHoldDetailTemp.ItemType = orderDetail.Item_type;
                        invoiceHoldDetailTemp.EmployeeId = orderDetail.Employee_id;
                        invoiceHoldDetailTemp.EmployeeName = orderDetail.Employee_name;
                        invoiceHoldDetailTemp.CustomerId = selectedCustomer.Customer_id;
                        invoiceHoldDetailTemp.CustomerName = selectedCustomer.Customer_name;
                        invoiceHoldDetailTemp.HoldTime = selectedInvoiceHold.HoldTime;
                        invoiceHoldDetailTemp.Status = "Hold";

                        //add selected items to array
                        invoiceHoldDetailList.Add(invoiceHoldDetailTemp);
                    }

                    //add the list
                    selectedInvoiceHold.InvoiceHoldDetailList = invoiceHoldDetailList;

                    // If the master update fails, nothing else is written and the screen is not
                    // cleared.
                    if (!selectedInvoiceHold.UpdateInvoiceHoldToDB())
                    {
                        return;
                    }

                    // Existing detail rows for this hold are deleted first, then every current
                    // line is inserted again, so removed lines do not remain.
                    InvoiceHoldDetail.DeleteInvoiceHoldDetailsWhere("WHERE InvoiceHoldId = " + selectedInvoiceHold.Id);
                    foreach (var invoiceHoldDetail in invoiceHoldDetailList)
                    {
                        invoiceHoldDetail.InvoiceHoldId = selectedInvoiceHold.Id;
                        invoiceHoldDetail.HoldTime = selectedInvoiceHold.HoldTime;
                        invoiceHoldDetail.AddInvoiceHoldDetailToDB();
                    }

                    // Replaces the cached entry with this id by the updated object, so the list
                    // holds only one copy.
                    var invoiceHold = pos.invoiceHoldList.FirstOrDefault(x => x.Id == selectedInvoiceHold.Id);
                    if (invoiceHold != null)
                    {
                        pos.invoiceHoldList.Remove(invoiceHold);
                    }

                    pos.invoiceHoldList.Add(selectedInvoiceHold);
                }

                // Clears the screen after either branch succeeds.
                ClearInfo();
                ClearTotalAmount();
                ClearOrderList();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : Save", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void ServiceListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Keeps the open info popup in step with the list selection, and closes it when
                // nothing is selected.
                if (popupItemInfo.IsOpen)
                {
                    OrderDetail selectedData = this.ServiceListView.SelectedItem as OrderDetail;
                    if (selectedData == null)
                    {
                        popupItemInfo.IsOpen = false;
                        return;
                    }
                    PopupTxtBlkItem.Text = selectedData.Item_name;
                    PopupTxtBlkDesc.Text = selectedData.Item_description;
                    PopupTxtBlkEmployee.Text = selectedData.Employee_name;
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : ServiceListView_SelectionChanged", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        //Mouse double click
        private void ListView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The clicked element's DataContext is the row's OrderDetail. A double click
                // outside a row yields null and closes the popup.
                OrderDetail selectedData = ((System.Windows.FrameworkElement)e.OriginalSource).DataContext as OrderDetail;
                if (selectedData == null)
                {
                    popupItemInfo.IsOpen = false;
                    return;
                }
                PopupTxtBlkItem.Text = selectedData.Item_name;
                PopupTxtBlkDesc.Text = selectedData.Item_description;
                PopupTxtBlkEmployee.Text = selectedData.Employee_name;
                popupItemInfo.IsOpen = true;
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : ListView_MouseDoubleClick", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void PopupExit_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Closes the popup and blanks its text so stale values are not shown on the next
                // open.
                popupItemInfo.IsOpen = false;
                PopupTxtBlkItem.Text = string.Empty;
                PopupTxtBlkDesc.Text = string.Empty;
                PopupTxtBlkEmployee.Text = string.Empty;
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : PopupExit_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void EmployeeID_Change(object sender, TextChangedEventArgs e)
        {
        }

        private void btnCustomerHistory_Click(object sender, RoutedEventArgs e)
        {
            // History opens only for a typed customer id. An empty box or "Walk In", in any case
            // and with surrounding spaces, is ignored.
            if (TxtBoxCustomerID.Text != "" && TxtBoxCustomerID.Text.ToString().ToUpper().Trim() != "WALK IN")
            {
                Salon.View.CustomerHistory _CusHistory = new Salon.View.CustomerHistory();
                _CusHistory.CustomerID = TxtBoxCustomerID.Text.ToString();
                _CusHistory.ShowDialog();
            }
        }

        /// <summary>
        /// when user clicked item discount button, open ItemDiscountWindow and process discount.
        /// </summary>
        private void btnItemDiscount_Click(object sender, RoutedEventArgs e)
        {
            // Needs a selected line. The discount window receives its description and uses its
            // price as both the original price and the balance.
            if (ServiceListView.Items.Count == 0 || ServiceListView.SelectedIndex < 0) { return; };

            OrderDetail selectedData = ServiceListView.SelectedItem as OrderDetail;
            ItemDiscountWindow itemDiscountWindow = new ItemDiscountWindow();
            itemDiscountWindow.pos = pos;
            itemDiscountWindow.ItemDescription = selectedData.Item_description;
            itemDiscountWindow.OriginalPrice = selectedData.Item_price;
            itemDiscountWindow.inBalance = selectedData.Item_price;
            itemDiscountWindow.ShowDialog();

            if (itemDiscountWindow.DialogResult == true)
            {
                // The discount amount and the description are both read back from the discount
                // window after it closes.
                double discountAmount = itemDiscountWindow.dcAmount;
                if (discountAmount > 0)
                {
                    //set Discount amount set to Discount amount and description
                    string[] descArr = itemDiscountWindow.ItemDescription.Split('@');
                    // Text from the first "@" onward is replaced, so a new discount overwrites an
                    // older suffix. For example, "Cut" with a discount of 5 becomes "Cut @ $5.00
                    // OFF".
                    selectedData.Item_description = descArr[0] + " @ $" + string.Format("{0:#,###,##0.00}", discountAmount) + " OFF";
                }
                // A zero amount resets the discount but leaves the description unchanged.
                selectedData.Discount = discountAmount;
                PutTotalPrice();
                // Refreshes the list's default view so the rows are redrawn with the edited
                // description and discount.
                CollectionViewSource.GetDefaultView(OrderDetailList).Refresh();
            }
        }

        private void btnItemDC_Click(object sender, RoutedEventArgs e)
        {

        }

        private void TxtItemCode_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                // Enter in the item code box adds the product with that code, the same as the
                // keypad's ENT key.
                if (e.Key == Key.Return)
                {
                    processProductCode();
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : TxtItemCode_PreviewKeyUp", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private Service findProductUsingCode()
        {
            // Looks for a product whose Product_Code equals the box text exactly. Services of
            // other types never match. When several products match, the last one in the list is
            // returned; when none does, null is returned.
            Service selectedProductUsingCode = new Service();
            try
            {
                selectedProductUsingCode = null;
                foreach (Service s in serviceList)
                {
                    if (s != null)
                    {
                        if (s.Service_Type == "Product" && s.Product_Code == TxtItemCode.Text)
                        {
                            selectedProductUsingCode = s;
                        }
                    }
                    else
                    {
                        selectedProductUsingCode = null;
                    }
                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : findProductUsingCode", MessageBoxButton.OK, MessageBoxImage.Error);
                selectedProductUsingCode = null;
                return selectedProductUsingCode;
            }
            return selectedProductUsingCode;
        }

        private void processProductCode()
        {
            // An employee must be selected first. Otherwise the code is discarded.
            if (selectedEmployee == null)
            {
                MyMessageBox.Show("Select an Employee!", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
                TxtItemCode.Text = "";
                return;
            }

            Service selectedProductUsingCode = new Service();
            selectedProductUsingCode = findProductUsingCode();

            if (selectedProductUsingCode != null)
            {
                // A manual-price product goes through the price dialog. If it is cancelled, the
                // catalog price is used.
                if (selectedProductUsingCode.Service_manual_price == "Yes")
                {
                    selectedProductUsingCode = (Service)selectedProductUsingCode.Clone();
                    SalesPriceWindow salesPriceWin = new SalesPriceWindow();
                    salesPriceWin.pos = this.pos;
                    salesPriceWin.selectedService = selectedProductUsingCode;

                    salesPriceWin.ShowDialog();
                    if (salesPriceWin.DialogResult == true)
                    {
                        selectedProductUsingCode.Service_Price = salesPriceWin.outPrice;
                    }
                }

                GiftCard gc_tobeinserted = new GiftCard();

                if (selectedProductUsingCode.Service_Id > 0)
                {
                    // As in OrderService, the line is tagged with the currently selected
                    // categories, not the product's own. It gets an empty GiftCard.
                    OrderDetailList.Add(new OrderDetail
                    {
                        Item_id = selectedProductUsingCode.Service_Id,
                        Item_price = selectedProductUsingCode.Service_Price,
                        Item_qty = 1,
                        Item_type = selectedProductUsingCode.Service_Type,
                        Item_description = selectedProductUsingCode.Service_Description,
                        Item_Employee = selectedEmployee.Employee_name,
                        GiftCard = gc_tobeinserted,
                        Item_name = selectedProductUsingCode.Service_Name,

                        Parent_category_id = selectedTopCategoryId,
                        Parent_category_name = (pos.categoryList.Find(x => x.Category_id == selectedTopCategoryId)).Category_name,
                        Category_id = selectedSubCategoryId,
                        Category_name = (pos.categoryList.Find(x => x.Category_id == selectedSubCategoryId)).Category_name,

                        Employee_id = selectedEmployee.Employee_id,
                        Employee_name = selectedEmployee.Employee_name,
                        Product_code = selectedProductUsingCode.Product_Code
                    });

                    ServiceListView.ItemsSource = OrderDetailList;
                }

                PutTotalPrice();
            }
            else
            {
                // An unknown code only produces a message; no line is added.
                MyMessageBox.Show(string.Format("Item code {0} can not be found.", TxtItemCode.Text), MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            // The code box is cleared after every attempt, whether it succeeded or not, so the
            // next code can be entered.
            TxtItemCode.Text = "";
        }
    }
}
