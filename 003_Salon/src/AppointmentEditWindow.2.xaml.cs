/*
 * Edits one existing appointment: its employee, customer, start and end time, and the list of
 * services on it. On load, every appointment in pos.appointmentList is cloned into a working list,
 * and the edited appointment is taken from that copy, so all changes land on the copy. Only a
 * successful save copies the working list back into pos.appointmentList, in place; closing without
 * saving leaves the shared list untouched. Time can be changed in two ways that share startTime
 * and endTime. One is the hour, minute and duration combo boxes, which are checked against closing
 * time and roll back to a snapshot of the last accepted selections. The other is a click on the
 * day grid, which redraws each working employee's column with their booked appointments. Services
 * come from a top-category bar, a sub-category bar and a fixed grid of buttons whose names map to
 * a service's X and Y, and every change to the picked list recomputes balance, tax and total.
 */
namespace Salon
{
    using SalonDB;
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Markup;
    using Telerik.Windows.Controls;

    /// <summary>
    /// Callers must set pos and selectedAppointment before the window loads. Window_Loaded reads
    /// both, and nothing in this class assigns them.
    /// </summary>
    public class AppointmentEditWindow : Window, IComponentConnector
    {
        /// <summary>
        /// Source of every shared list used here (categories, services, employees, customers,
        /// appointments), plus the company hours and the system config. Window_Loaded reads it
        /// without a null check.
        /// </summary>
        public Pos pos;
        /// <summary>
        /// Only its Appointment_id is read, to find the matching copy in tmpAppointmentList. The
        /// object itself is never written to.
        /// </summary>
        public Appointment selectedAppointment;
        /// <summary>
        /// The copy inside tmpAppointmentList that every edit writes to. The info boxes, the grid
        /// and the save all read it. It stays null when the load fails before it is found.
        /// </summary>
        private Appointment tmpSelectedAppointment;
        /// <summary>
        /// Working choice of employee. Save copies its id into the clone, so it must be set by
        /// then; the slot click and the employee picker both replace it.
        /// </summary>
        public Employee selectedEmployee;
        /// <summary>
        /// Working choice of customer. Save refuses to proceed while it is null and copies its id
        /// into the clone otherwise.
        /// </summary>
        public Customer selectedCustomer;
        /// <summary>
        /// Set from pos.posSystemConfig.time_per_hour in initGlobalValue. It fixes the minute steps
        /// as 60 / timePerHour with integer division, so 4 gives 00, 15, 30, 45 and 12 gives steps
        /// of five.
        /// </summary>
        public int timePerHour;
        /// <summary>
        /// Taken in initGlobalValue from the workTimeList entry for currentDate's weekday, and only
        /// their hour and minute are read. openTime always has minute 0, because setWorkTime builds
        /// every opening time on the hour.
        /// </summary>
        public DateTime openTime;
        public DateTime closeTime;
        /// <summary>
        /// Snapshot of the five combo selections. prevComItemTime takes it after each accepted
        /// change, and setPrevComItemTime puts it back when a change is rejected.
        /// </summary>
        private RadComboBoxItem prevComItemStartHour;
        private RadComboBoxItem prevComItemStartMinute;
        private RadComboBoxItem prevComItemEndHour;
        private RadComboBoxItem prevComItemEndMinute;
        private RadComboBoxItem prevComItemDuration;
        /// <summary>
        /// Starts as pos.categoryList. createTopCategoryButtons replaces it with a new list sorted
        /// by Sort_order, so the first match in later scans has the lowest sort order.
        /// </summary>
        public List<Category> categoryList;
        public List<Service> serviceList;
        /// <summary>
        /// Last figures computed by putTotalPrice, kept as numbers next to the formatted labels.
        /// </summary>
        private double _total;
        private double _balance;
        private double _tax;
        /// <summary>
        /// Page width for the category scroll buttons, re-read from the scroll viewer's ActualWidth
        /// on each click.
        /// </summary>
        private double ScrollHorizontalOffset;
        /// <summary>
        /// Offsets tracked by the category scroll buttons, each kept between 0 and its viewer's
        /// ScrollableWidth.
        /// </summary>
        private double currentSubHorizontal;
        private double currentTopHorizontal;
        /// <summary>
        /// -1 means none. A sub-category click sets both ids together. getService reads the sub id
        /// to find the clicked service, and orderService reads both ids to fill a detail's category
        /// fields.
        /// </summary>
        private int selectedTopCategoryId = -1;
        private int selectedSubCategoryId = -1;
        /// <summary>
        /// Set once in putServiceButtons to the first top and sub category by sort order.
        /// </summary>
        private int defaultTopCategoryId = -1;
        private int defaultSubCategoryId = -1;
        /// <summary>
        /// Services picked for this appointment, bound to ServiceListView. It starts with the
        /// clone's details, and on save it replaces the clone's detail list.
        /// </summary>
        public ObservableCollection<AppointmentDetail> appointmentCollection = new ObservableCollection<AppointmentDetail>();
        /// <summary>
        /// Same list object as pos.appointmentList. After a successful save,
        /// deepCopyAppointmentList clears and refills it in place, so the change shows through pos.
        /// </summary>
        private List<Appointment> appointmentList;
        /// <summary>
        /// Clones of every appointment, filled on load. The grid draws from this list, so the
        /// edited appointment shows at its new time before it is saved.
        /// </summary>
        private List<Appointment> tmpAppointmentList = new List<Appointment>();
        private List<Employee> employeeList;
        private List<Customer> customerList;
        /// <summary>
        /// Seven weekday entries built by setWorkTime. Every lookup by DayOfWeek relies on this
        /// list being filled before initGlobalValue runs.
        /// </summary>
        private List<WorkTime> workTimeList = new List<WorkTime>();
        /// <summary>
        /// DAY or WEEK. CntHorizontalCell and RenderOnBodyOfTimeItem branch on it, and
        /// setTimeslotPanel sets DAY on load.
        /// </summary>
        private Global.eViewType currentViewType;
        /// <summary>
        /// Open hours of the shown day as a decimal; for example, 9:00 to 18:30 gives 9.5. Ledger
        /// rows, item heights and selectHourSlot all divide by it.
        /// </summary>
        private double cntTimeslot;
        private int cntHorizontalCell;
        /// <summary>
        /// Bounds for how many columns show at once in DAY view. The column width is clamped
        /// between CalendarDay's width divided by MaxHorizontalCell and divided by
        /// MinHorizontalCell.
        /// </summary>
        private int MinHorizontalCell = 2;
        private int MaxHorizontalCell;
        /// <summary>
        /// Pixels per hour of grdTimeslotPanel, set in initGlobalValue. selectHourSlot also
        /// overwrites it from the clicked button's height.
        /// </summary>
        private double heightPerHour;
        private double heightPerMinute;
        /// <summary>
        /// Mouse position relative to grdTimeslotPanel, stored on the preview press so the later
        /// Click handler can turn its Y into an hour.
        /// </summary>
        private Point referencePoint;
        private double posYInButton;
        /// <summary>
        /// Text and border colors for the hour ledger and the column headers, parsed with
        /// BrushConverter at draw time.
        /// </summary>
        private string ForegroundColor = "#FF9493CF";
        private string BorderColor = "#FF6593CF";
        /// <summary>
        /// One shared panel, added to grdTimeslotPanel once by setTimeslotPanel. Its DateRange is
        /// replaced on view and week changes.
        /// </summary>
        private TimeslotPanel timeslotPanel = new TimeslotPanel();
        /// <summary>
        /// Day shown in the grid. Window_Loaded sets it to the appointment's start, and the
        /// CurrentDate setter redraws on every change.
        /// </summary>
        private DateTime currentDate = DateTime.Now;
        /// <summary>
        /// Working start and end of the appointment. The combo handlers and the slot click update
        /// them, and they are copied into the clone for drawing and on save.
        /// </summary>
        public DateTime startTime { get; set; }
        public DateTime endTime { get; set; }
        /// <summary>
        /// Step width for the timeslot left and right buttons, read once from
        /// scViewerEmployeeTimeSlot.ActualWidth in Load_TimePanel.
        /// </summary>
        private double TimeslotScrollHorizontalOffset;
        private double currentHorizontal;
        /// <summary>
        /// 0 while the time panel is shown and 1 while the service panel is shown; btnSwitch_Click
        /// flips it.
        /// </summary>
        private int status;
        /// <summary>
        /// Labels for btnSwitch. Each names the panel that the next click will bring up.
        /// </summary>
        private string sSWITCH_TIME = "Edit Time";
        private string sSWITCH_SERVICE = "Edit Service";
        internal TextBlock TxtBoxEmployeeID;
        internal TextBlock TxtBoxEmployeeName;
        internal TextBlock TxtBoxCustomerID;
        internal TextBlock TxtBoxCustomerName;
        internal TextBlock TxtBoxCustomerMobile;
        internal Label LblToday;
        internal RadComboBox comBoxStartHour;
        internal RadComboBox comBoxStartMinute;
        internal RadComboBox comBoxDuration;
        internal RadComboBox comBoxEndHour;
        internal RadComboBox comBoxEndMinute;
        internal Button btnSwitch;
        internal Label lblSwitch;
        internal Button btnClose;
        internal Grid grdTimeslotPanelBox;
        internal RepeatButton btnPrev;
        internal RepeatButton btnNext;
        internal Button btnGoToday;
        internal TextBlock txtBlkCurrentDay;
        internal RepeatButton btnLeftTimeslot;
        internal RepeatButton btnRightTimeslot;
        internal Grid TimeTable;
        internal Grid CalendarLedger;
        internal StackPanel stkPanCalendarLedger;
        internal Grid CalendarDay;
        internal ScrollViewer scViewerEmployeeTimeSlot;
        internal StackPanel stkHorizontal;
        internal StackPanel stkPanCalendarDay;
        internal StackPanel stkTimeslotPanel;
        internal Grid grdTimeslotPanel;
        internal Grid grdServicePanelBox;
        /// <summary>
        /// createServiceButtons walks every child of this grid as a Button and matches each by name
        /// against service positions.
        /// </summary>
        internal Grid btnServices;
        internal Button btnSvc11;
        internal Button btnSvc21;
        internal Button btnSvc31;
        internal Button btnSvc41;
        internal Button btnSvc51;
        internal Button btnSvc12;
        internal Button btnSvc22;
        internal Button btnSvc32;
        internal Button btnSvc42;
        internal Button btnSvc52;
        internal Button btnSvc13;
        internal Button btnSvc23;
        internal Button btnSvc33;
        internal Button btnSvc43;
        internal Button btnSvc53;
        internal Button btnSvc14;
        internal Button btnSvc24;
        internal Button btnSvc34;
        internal Button btnSvc44;
        internal Button btnSvc54;
        internal Button btnSvc15;
        internal Button btnSvc25;
        internal Button btnSvc35;
        internal Button btnSvc45;
        internal Button btnSvc55;
        internal Button btnSvc16;
        internal Button btnSvc26;
        internal Button btnSvc36;
        internal Button btnSvc46;
        internal Button btnSvc56;
        internal Button btnSvc17;
        internal Button btnSvc27;
        internal Button btnSvc37;
        internal Button btnSvc47;
        internal Button btnSvc57;
        internal Button btnSvc18;
        internal Button btnSvc28;
        internal Button btnSvc38;
        internal Button btnSvc48;
        internal Button btnSvc58;
        internal ScrollViewer scViewerSubCategory;
        internal StackPanel SubCategory;
        internal Button btnSubCategoryBackward;
        internal Button btnSubCategoryForward;
        internal ScrollViewer scViewerTopCategory;
        internal StackPanel TopCategory;
        internal Button btnTopCategoryBack;
        internal Button btnTopCategoryForward;
        internal ListView ServiceListView;
        internal Label Balance;
        internal Label Tax;
        internal Label Total;
        internal Button btnVoid;
        internal Button btnSave;
        internal Button btnArrowUp;
        internal Button btnArrowDown;
        /// <summary>
        /// Set once InitializeComponent has loaded the markup, so a second call returns at once.
        /// </summary>
        private bool _contentLoaded;

        public AppointmentEditWindow()
        {
            try
            {
                // A failure while loading the markup is shown in a message box, and the
                // constructor still returns normally.
                this.InitializeComponent();
                Util.FullScreen(this);
            }
            catch (Exception exception)
            {
                MyMessageBox.Show(exception.Message, MyMessageBox.STR_ERROR + " : AppointmentEditWindow", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        // Get the service button from the list
        private Button checkInServiceList(Button ButtonOnUI, int selectedSubCategoryId)
        {
            // Builds a hidden probe button and returns it. A Visible result tells
            // createServiceButtons that an active service of the sub category belongs at the UI
            // button's grid spot; the probe then carries that service's name, text and colors.
            Button button = new Button();

            try
            {
                button.Visibility = Visibility.Hidden;

                // Check every service button for the same name and visibility  from the service DB list
                foreach (Service service in this.serviceList)
                {
                    // The name joins the X and Y digits directly. A service at X 3, Y 2 gives
                    // btnSvc32, the button whose click calls orderService(3, 2). Positions with
                    // two or more digits yield names that no grid button carries.
                    button.Name = "btnSvc" + service.Service_Pos_X.ToString() + service.Service_Pos_Y.ToString();
                    // The status must be "Y" and the category must be the one passed in. The first
                    // service matching all three ends the scan through the return below.
                    if ((ButtonOnUI.Name == button.Name) && (service.Service_Status.ToString() == "Y") && (service.Service_Category_Id == selectedSubCategoryId))
                    {
                        button.Visibility = Visibility.Visible;
                        button.Content = service.Service_Name;
                        
                        BrushConverter bc = new BrushConverter();
                        
                        // An empty color string leaves the probe's brush unset. A string the
                        // converter cannot parse throws into the catch after Visibility and
                        // Content were already set, so the probe still comes back visible.
                        if (service.Service_Btn_Color != string.Empty)
                        {
                            SolidColorBrush scb = bc.ConvertFromString(service.Service_Btn_Color) as SolidColorBrush;
                            button.Background = scb; 
                        }
                        if (service.Service_Font_Color != string.Empty)
                        {
                            SolidColorBrush scb = bc.ConvertFromString(service.Service_Font_Color) as SolidColorBrush;
                            button.Foreground = scb;
                        }

                        // Returned at the first match, so a later service with the same position
                        // and category is never shown on this button.
                        return button;
                    }
                }
            }
            catch (Exception exception)
            {
                MyMessageBox.Show(exception.Message, MyMessageBox.STR_ERROR + " : checkInServiceList", MessageBoxButton.OK, MessageBoxImage.Hand);
            }

            // Reached when no service matches, or after an exception. The probe is hidden unless
            // the exception came after a match.
            return button;
        }

        // Delete all the service buttons and then update it with the current service list
        private bool createServiceButtons(int selectedSubCategoryId)
        {
            // Two passes over the same grid. First every button is hidden; then each is shown
            // again only if checkInServiceList finds an active service of the given sub category
            // at its position. Buttons never move, so a service appears only at the cell its X and
            // Y name. With -1, or a category with no services, the grid ends up fully hidden.
            try
            {
                // Remove all the prevoius sevice buttons
                foreach (Button btn in this.btnServices.Children)
                {
                    // Hiding first clears the buttons left from the previous sub category. Without
                    // this pass, their old services would stay visible and clickable.
                    btn.Visibility = Visibility.Hidden;
                }
                // Adding new buttons from the current service DB list
                foreach (Button item in this.btnServices.Children)
                {
                    // Each child is matched by its own name, so the order of children in the grid
                    // does not matter.
                    Button button = this.checkInServiceList(item, selectedSubCategoryId);
                    
                    if (button.Visibility == Visibility.Visible)
                    {
                        // A matched probe carries the item's own name, so this assignment leaves
                        // the name unchanged.
                        item.Name = button.Name;
                        // Wrapping the text in a TextBlock lets long service names wrap inside the
                        // fixed-size button.
                        item.Content = new TextBlock
                        {
                            Text = button.Content.ToString(),
                            TextWrapping = TextWrapping.Wrap
                        };
                        item.Visibility = button.Visibility;

                        // A brush is copied only when the probe has one. A service without colors
                        // therefore shows whatever brush the button last had.
                        if (button.Background != null)
                        {
                            item.Background = button.Background;
                        }
                        if (button.Foreground != null)
                        {
                            item.Foreground = button.Foreground;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                MyMessageBox.Show(exception.Message, MyMessageBox.STR_ERROR + " : createServiceButtons", MessageBoxButton.OK, MessageBoxImage.Hand);
            }

            // Always true; failures are reported only through the message box.
            return true;
        }

        // Dispaly the services list to the user
        private void btnCategoryExcute(object sender, RoutedEventArgs e)
        {
            // Matches the clicked button's Name against btnTopCategory{id} and btnSubCategory{id},
            // the names the two create methods give. Only active categories are considered, and
            // the scan goes through the whole list without stopping.
            FrameworkElement element = e.Source as FrameworkElement;

            try
            {
                // Check every category and sub category in the category list
                foreach (Category category in this.categoryList)
                {
                    // Check the top category and the visibility
                    if ((category.Parent_id == 0) && (category.Category_status == "Y"))
                    {
                        // Check if the selected button is the same with the categoy item name
                        if (element.Name.ToString() == ("btnTopCategory" + category.Category_id.ToString()))
                        {
                            // Clearing before rebuilding keeps only the children of the clicked
                            // top category. The selected ids and the grid stay until a sub
                            // category is clicked.
                            this.SubCategory.Children.Clear();
                            this.createSubCategoryButtons(category.Category_id);
                        }
                    }
                    // Check if the category is a sub category and the visibility
                    else if ((category.Parent_id != 0) && (category.Category_status == "Y"))
                    {
                        // Check if the selected button is the same with the sub categoy item name
                        if (element.Name.ToString() == ("btnSubCategory" + category.Category_id.ToString()))
                        {
                            // Later service clicks read these ids, so they must be set before the
                            // grid is rebuilt. The top id is the clicked sub category's parent.
                            this.selectedTopCategoryId = category.Parent_id;
                            this.selectedSubCategoryId = category.Category_id;
                            this.createServiceButtons(category.Category_id);
                        }
                    }
                }

            }
            catch (Exception exception)
            {
                MyMessageBox.Show(exception.Message, MyMessageBox.STR_ERROR + " : btnCategoryExcute", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            // Marking the event handled stops the Click from bubbling further up the element tree.
            e.Handled = true;
        }

        // Create the button COntrol for the top Category
        private void createTopCategoryButtons()
        {

            try
            {
                // Sort the category list in order
                this.categoryList = (from x in this.categoryList orderby x.Sort_order select x).ToList<Category>();
                
                // Add the all top catrgory on the category list
                foreach (Category category in this.categoryList)
                {
                    // Check only the top top caterogy with the visibility
                    if ((category.Category_status == "Y") && (category.Parent_id == 0))
                    {
                        // Create a new button
                        Button button = new Button();

                        // btnCategoryExcute parses this id back out of the name to find the
                        // clicked category.
                        button.Name = "btnTopCategory" + category.Category_id.ToString();
                        button.Width = 100.0;
                        button.Height = 60.0;
                        button.Content = new TextBlock
                        {
                            Text = category.Category_name.ToString(),
                            TextWrapping = TextWrapping.Wrap
                        };
                        button.FontSize = 13.0;
                        button.FontWeight = FontWeights.Bold;
                        button.Margin = new Thickness(2, 0, 2, 0);

                        // Set the background and front color to the selected button
                        BrushConverter bc = new BrushConverter();
                        if (category.Category_backgroundcolor != string.Empty)
                        {
                            SolidColorBrush scb = bc.ConvertFromString(category.Category_backgroundcolor) as SolidColorBrush;
                            button.Background = scb;
                        }
                        if (category.Category_fontcolor != string.Empty)
                        {
                            SolidColorBrush scb = bc.ConvertFromString(category.Category_fontcolor) as SolidColorBrush;
                            button.Foreground = scb;
                        }

                        // FindResource throws when the key is missing. The catch then stops the
                        // loop, so buttons after that point are not added.
                        button.Style = (Style)this.FindResource(Global.StyleCategory);
                        button.BorderBrush = (System.Windows.Media.Brush)this.FindResource("SC_DarkGray");
                        button.BorderThickness = new Thickness(1.0);
                        // Top and sub buttons share btnCategoryExcute, which tells them apart by
                        // their name prefix.
                        button.Click += new RoutedEventHandler(btnCategoryExcute);
                        this.TopCategory.Children.Add(button);
                    }
                }
                // Fills the sub-category bar for the first top category by sort order. It runs
                // before putServiceButtons sets selectedTopCategoryId, so the id is passed
                // directly. SubCategory is not cleared here, so this relies on being called once.
                this.createSubCategoryButtons(this.getFirstTopCategoryBySortId());
            }
            catch (Exception exception)
            {
                MyMessageBox.Show(exception.Message, MyMessageBox.STR_ERROR + " : createTopCategoryButtons", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        // Get the first top category button by sort id
        private int getFirstTopCategoryBySortId()
        {
            // Returns the id of the first active top category in categoryList order, or -1 when
            // none is active. After createTopCategoryButtons sorts the list, that is the lowest
            // Sort_order.
            int num = -1;

            try
            {
                // Check all the top category buttons having the visibilty
                foreach (Category category in this.categoryList)
                {
                    if ((category.Category_status == "Y") && (category.Parent_id == 0))
                    {
                        num = category.Category_id;
                        break;
                    }
                }
            }
            catch (Exception exception)
            {
                MyMessageBox.Show(exception.Message, MyMessageBox.STR_ERROR + " : getFirstTopCategoryBySortId", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            return num;
        }

        //Get the first sub category button by sort id
        private int getFirstSubCategoryBySortId()
        {
            // Needs selectedTopCategoryId set first. Returns the first active child of that
            // category in list order, or -1 when it has none.
            int num = -1;

            try
            {
                // Check all the sub category button having the vistibilty
                foreach (Category category in this.categoryList)
                {
                    if ((category.Category_status == "Y") && (category.Parent_id != 0) && (category.Parent_id == this.selectedTopCategoryId))
                    {
                        num = category.Category_id;
                        break;
                    }
                }
            }
            catch (Exception exception)
            {
                MyMessageBox.Show(exception.Message, MyMessageBox.STR_ERROR + " : getFirstSubCategoryBySortId", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            return num;
        }

        // Create the Sub category once the top category is selected
        private void createSubCategoryButtons(int selectedTopCategoryId)
        {
            // Appends and never clears, so callers that replace the bar clear SubCategory first.
            // The parameter hides the field of the same name, so the field is not read here. With
            // -1, no child matches in normal data and no button is added.
            try
            {
                // For all the sub category with visibility, find it and create a new button with setting all necessary information for it
                foreach (Category category in this.categoryList)
                {
                    if ((category.Category_status == "Y") && (category.Parent_id == selectedTopCategoryId))
                    {
                        Button button = new Button();
                        // btnCategoryExcute recognises this prefix and reads the id back from it.
                        button.Name = "btnSubCategory" + category.Category_id.ToString();
                        button.Width = 100.0;
                        button.Height = 60.0;
                        button.Content = new TextBlock { Text = category.Category_name.ToString(), TextWrapping = TextWrapping.Wrap };
                        button.FontSize = 13.0;
                        button.FontWeight = FontWeights.Bold;
                        button.Margin = new Thickness(2, 0, 2, 0);

                        BrushConverter bc = new BrushConverter();
                        if(category.Category_backgroundcolor != string.Empty)
                        {
                            SolidColorBrush scb = bc.ConvertFromString(category.Category_backgroundcolor) as SolidColorBrush;
                            button.Background = scb;
                        }
                        if(category.Category_fontcolor != string.Empty)
                        {
                            SolidColorBrush scb = bc.ConvertFromString(category.Category_fontcolor) as SolidColorBrush;
                            button.Foreground = scb;
                        }

                        // Same look as the top bar: shared category style, dark gray border, and
                        // brushes from the category row when they are set.
                        button.Style = (Style)this.FindResource(Global.StyleCategory);
                        button.BorderBrush = (Brush)this.FindResource("SC_DarkGray");
                        button.BorderThickness = new Thickness(1.0);

                        // Add the button event
                        button.Click += new RoutedEventHandler(btnCategoryExcute);
                        // Appended in categoryList order, which after the sort is Sort_order.
                        this.SubCategory.Children.Add(button);
                    }
                }
            }
            catch (Exception exception)
            {
                MyMessageBox.Show(exception.Message, MyMessageBox.STR_ERROR + " : createSubCategoryButtons", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        // Get the service information from the service list
        private Service getService(int selectedBtn_X, int selectedBtn_Y)
        {
            // Returns the service at X, Y in selectedSubCategoryId, or a fresh Service when none
            // matches; it never returns null. With several matches, the last one in serviceList
            // wins because the loop does not stop. Status is not checked here, but the grid only
            // shows buttons for active services.
            Service service = new Service();

            try
            {
                // Find the sevice from the service list
                foreach (Service service2 in this.serviceList)
                {
                    if ((service2 != null) && (service2.Service_Category_Id == this.selectedSubCategoryId) && ((service2.Service_Pos_X == selectedBtn_X) && (service2.Service_Pos_Y == selectedBtn_Y)))
                    {
                        service = service2;
                    }
                }
            }
            catch (Exception exception)
            {
                MyMessageBox.Show(exception.Message, MyMessageBox.STR_ERROR + " : getService", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            return service;
        }

        // Put the total price of the selected services
        private void putTotalPrice()
        {
            // Recomputes everything from appointmentCollection on each call, so adding or removing
            // a detail needs only this call afterwards. An empty collection gives a balance and
            // tax of 0, with the total taken from Util.calTotal of those.
            double _total = 0.0;
            double balance = 0;
            double tax = 0;
            double taxrRate = 0;

            try
            {
                foreach (AppointmentDetail detail in this.appointmentCollection)
                {
                    // The rate carries over between items. A detail whose type is neither Service
                    // nor Product uses the previous item's rate, or 0 when it comes first.
                    if (detail.Service_type == "Service")
                    {
                        taxrRate = this.pos.posSystemConfig.ServiceTaxRate;
                    }
                    else if (detail.Service_type == "Product")
                    {
                        taxrRate = this.pos.posSystemConfig.ProductTaxRate;
                    }

                    balance += detail.Service_price;
                    // Tax is summed per item and not rounded here; only the balance goes through
                    // Util.roundBalance.
                    tax += Util.calTax(detail.Service_price, taxrRate);
                }
                balance = Util.roundBalance(balance);
                _total = Util.calTotal(balance, tax);
                
                // The format prints a dollar sign, thousands separators and two decimals, so
                // 1234.5 shows as $1,234.50.
                this.Balance.Content = string.Format("{0:$#,##0.00}", balance);
                this.Total.Content = string.Format("{0:$#,##0.00}", _total);
                this.Tax.Content = string.Format("{0:$#,##0.00}", tax);

                // The fields get the same values the labels show.
                this._total = _total;
                this._balance = balance;
                this._tax = tax;
            }
            catch (Exception exception)
            {
                MyMessageBox.Show(exception.Message, MyMessageBox.STR_ERROR + " : putTotalPrice", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
        
        // Initialize the service buttons
        private void putServiceButtons()
        {
            // Order matters here. createTopCategoryButtons sorts categoryList before the getFirst
            // calls read it. selectedTopCategoryId must be set before getFirstSubCategoryBySortId,
            // which filters on it. serviceList must be loaded before createServiceButtons, because
            // checkInServiceList scans it.
            try
            {
                // Load the category list from POS
                this.categoryList = this.pos.categoryList;
                // Create the Top Category buttons
                this.createTopCategoryButtons();
                // Get the first top category button from the list
                this.defaultTopCategoryId = this.selectedTopCategoryId = this.getFirstTopCategoryBySortId();
                
                // Load the service list from POS
                this.serviceList = this.pos.serviceList;
                // Get the first sub category button from the list
                this.defaultSubCategoryId = this.selectedSubCategoryId = this.getFirstSubCategoryBySortId();
                // Create the seleted service buttons 
                this.createServiceButtons(this.selectedSubCategoryId);
            }
            catch (Exception exception)
            {
                MyMessageBox.Show(exception.Message, MyMessageBox.STR_ERROR + " : putServiceButtons", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        // Fill the combo boxes with the selectable hours and minutes
        private void setComboBoxTime()
        {
            try
            {
                // Hour items run from the opening hour to the closing hour inclusive; open 9:00
                // and close 18:30 give ten items tagged 9 to 18. Content is the time formatted "tt
                // hh", with the culture's AM/PM designator before the two-digit hour. The
                // calculations parse the 24-hour Tag.
                for (int i = 0; i <= closeTime.Hour - openTime.Hour; i++)
                {
                    RadComboBoxItem item = new RadComboBoxItem();
                    item.HorizontalAlignment = HorizontalAlignment.Right;
                    item.Padding = new Thickness(0, 5, 0, 5);
                    item.FontSize = 20;
                    // openTime is always on the hour, so every label falls on a whole hour.
                    item.Content = string.Format("{0:tt hh}", openTime + TimeSpan.FromHours(i));
                    item.Tag = (openTime.Hour + i).ToString();
                    comBoxStartHour.Items.Add(item);
                }

                // Minute items are 60 / timePerHour * i with integer division: 4 gives 00, 15, 30,
                // 45, and 12 gives 00 to 55 in fives. They carry no Tag, so the calculations parse
                // the Content. With timePerHour 0 the loop does not run.
                for (int i = 0; i < timePerHour; i++)
                {
                    RadComboBoxItem item = new RadComboBoxItem();
                    item.HorizontalAlignment = HorizontalAlignment.Right;
                    item.Padding = new Thickness(0, 5, 0, 5);
                    item.FontSize = 20;
                    item.Content = string.Format("{0:00}", 60 / timePerHour * i);
                    comBoxStartMinute.Items.Add(item);
                }

                // The end boxes get the same lists. Nothing here clears the boxes, so a second
                // call would add duplicates; Window_Loaded calls it once.
                for (int i = 0; i <= closeTime.Hour - openTime.Hour; i++)
                {
                    RadComboBoxItem item = new RadComboBoxItem();
                    item.HorizontalAlignment = HorizontalAlignment.Right;
                    item.Padding = new Thickness(0, 5, 0, 5);
                    item.FontSize = 20;
                    item.Content = string.Format("{0:tt hh}", openTime + TimeSpan.FromHours(i));
                    item.Tag = (openTime.Hour + i).ToString();
                    comBoxEndHour.Items.Add(item);
                }

                for (int i = 0; i < timePerHour; i++)
                {
                    RadComboBoxItem item = new RadComboBoxItem();
                    item.HorizontalAlignment = HorizontalAlignment.Right;
                    item.Padding = new Thickness(0, 5, 0, 5);
                    item.FontSize = 20;
                    item.Content = string.Format("{0:00}", 60 / timePerHour * i);
                    comBoxEndMinute.Items.Add(item);
                }
            }
            catch (Exception exception)
            {
                MyMessageBox.Show("The appointment time cannot be added to the drop down list.\n\n" + exception.Message, "Error: setComboBoxTime", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        // Show the employee and the customer of the appointment
        private void setCstEmpInfoBox()
        {
            try
            {
                // An id of 0 leaves the matching box showing what it already had; nothing is
                // cleared.
                if (tmpSelectedAppointment != null)
                {
                    if (tmpSelectedAppointment.Appointment_employee_id != 0)
                    {
                        setEmployeeBox();
                    }
                    if (tmpSelectedAppointment.Appointment_customer_id != 0)
                    {
                        setCustomerBox();
                    }
                }
            }
            catch (Exception exception)
            {
                MyMessageBox.Show(exception.Message, "Error: setCstEmpInfoBox", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        // Show the employee of the appointment
        private void setEmployeeBox()
        {
            try
            {
                // An id not found in pos.employeeList gives null, and the next line throws into
                // the catch's message box.
                Employee employee = pos.employeeList.Find(x => x.Employee_id == tmpSelectedAppointment.Appointment_employee_id);
                TxtBoxEmployeeID.Text = string.Format("{0}", employee.Employee_id);
                TxtBoxEmployeeName.Text = employee.Employee_name;
            }
            catch (Exception exception)
            {
                MyMessageBox.Show(exception.Message, "Error: setEmployeeBox", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        // Show the customer of the appointment
        private void setCustomerBox()
        {
            try
            {
                // A customer id not found returns quietly and leaves the boxes unchanged.
                Customer customer = pos.customerList.Find(x => x.Customer_id == tmpSelectedAppointment.Appointment_customer_id);
                if (customer == null)
                {
                    return;
                }

                TxtBoxCustomerID.Text = string.Format("{0}", customer.Customer_id);
                // An empty name keeps the previous name text, while an empty mobile clears its box
                // below.
                if (!string.IsNullOrEmpty(customer.Customer_name))
                {
                    TxtBoxCustomerName.Text = customer.Customer_name.ToString();
                }
                if (!string.IsNullOrEmpty(customer.Customer_mobile))
                {
                    // The mobile is parsed as a number and shown as 3-3-4 digits, so 4165551234
                    // becomes 416-555-1234. Text that is not a number throws into the catch.
                    TxtBoxCustomerMobile.Text = string.Format("{0:###-###-####}", Convert.ToDouble(customer.Customer_mobile));
                }
                else
                {
                    TxtBoxCustomerMobile.Text = "";
                }
            }
            catch (Exception exception)
            {
                MyMessageBox.Show(exception.Message, "Error: setCustomerBox", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        // Show the current date
        private void setDateBox()
        {
            try
            {
                // Shows the short month, day and two-digit year with the short weekday in
                // brackets. It follows currentDate, not the appointment's start.
                LblToday.Content = string.Format("{0:MMM-dd-yy} ({0:ddd})", currentDate);
            }
            catch (Exception exception)
            {
                MyMessageBox.Show(exception.Message, "Error: setDateBox", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        // Show the appointment time on the combo boxes
        private void setAppintmentTime()
        {
            try
            {
                // Writes the times as text in the formats the items carry, "tt hh" for hours and
                // "mm" for minutes, so the text lines up with an item's Content.
                comBoxStartHour.Text = string.Format("{0:tt hh}", startTime);
                comBoxStartMinute.Text = string.Format("{0:mm}", startTime);

                // Both branches do the same assignment. Empty text, before any end minute is
                // selected, takes the first branch.
                if (string.IsNullOrEmpty(comBoxEndMinute.Text) || Convert.ToInt32(comBoxEndMinute.Text) == 0)
                {
                    comBoxEndMinute.Text = string.Format("{0:mm}", endTime);
                    comBoxEndHour.Text = string.Format("{0:tt hh}", endTime);
                }
                else
                {
                    comBoxEndMinute.Text = string.Format("{0:mm}", endTime);
                    comBoxEndHour.Text = string.Format("{0:tt hh}", endTime);
                }

                // The duration is end minus start. With 12 steps per hour the items read "N Min",
                // and the first one whose N equals the total minutes is chosen. Otherwise the
                // first item whose Tag equals the total hours is chosen. When nothing matches, the
                // selection stays as it was.
                TimeSpan duration = endTime - startTime;

                if (pos.posSystemConfig.time_per_hour == 12)
                {
                    foreach (RadComboBoxItem item in comBoxDuration.Items)
                    {
                        // Split(' ')[0] takes the number before " Min", so "15 Min" gives 15.
                        if (Convert.ToDouble(item.Content.ToString().Split(' ')[0]) == duration.TotalMinutes)
                        {
                            comBoxDuration.SelectedItem = item;
                            break;
                        }
                    }
                }
                else
                {
                    foreach (RadComboBoxItem item in comBoxDuration.Items)
                    {
                        if (Convert.ToDouble(item.Tag) == duration.TotalHours)
                        {
                            comBoxDuration.SelectedItem = item;
                            break;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                MyMessageBox.Show(exception.Message, "Error: setAppintmentTime", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
        
        // Revert back the combo box time
        private void prevComItemTime()
        {
            try
            {
                // Taken after each accepted change so a later rejection can return to it. It
                // stores the same item objects the boxes hold, so restoring needs no lookup.
                prevComItemStartHour = (RadComboBoxItem)comBoxStartHour.SelectedItem;
                prevComItemStartMinute = (RadComboBoxItem)comBoxStartMinute.SelectedItem;
                prevComItemEndHour = (RadComboBoxItem)comBoxEndHour.SelectedItem;
                prevComItemEndMinute = (RadComboBoxItem)comBoxEndMinute.SelectedItem;
                prevComItemDuration = (RadComboBoxItem)comBoxDuration.SelectedItem;
            }
            catch(Exception exception)
            {
                MyMessageBox.Show(exception.Message, "Error: prevComItemTime", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        //Set back to the revert combo box time
        private void setPrevComItemTime()
        {
            try
            {
                // Puts back the selections from the last snapshot. A null entry in the snapshot
                // clears that box's selection.
                comBoxStartHour.SelectedItem = prevComItemStartHour;
                comBoxStartMinute.SelectedItem = prevComItemStartMinute;

                comBoxEndHour.SelectedItem = prevComItemEndHour;
                comBoxEndMinute.SelectedItem = prevComItemEndMinute;

                comBoxDuration.SelectedItem = prevComItemDuration;
            }
            catch(Exception exception)
            {
                MyMessageBox.Show(exception.Message, "Error: setPrevComItemTime", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        // Calculate the service duration time
        private bool calculateServiceDurationTime()
        {
            bool return_value = true;
            
            try
            {
                // The duration Tag is in hours. With 12 steps per hour, Window_Loaded sets it to
                // 0.083 times the step count; 15 Min gets 0.249, which is 14.94 minutes. Adding
                // one minute below and cutting to whole minutes makes the check count 15.
                double serviceTime = Convert.ToDouble(((RadComboBoxItem)comBoxDuration.SelectedItem).Tag);
                TimeSpan storeCloseTime = new TimeSpan(closeTime.Hour, closeTime.Minute, 0);
                // The start comes from the combos: the hour from the item's 24-hour Tag and the
                // minute from its Content text.
                TimeSpan timeOfSelectedApp = (new TimeSpan(Convert.ToInt32(((RadComboBoxItem)comBoxStartHour.SelectedItem).Tag), Convert.ToInt32(((RadComboBoxItem)comBoxStartMinute.SelectedItem).Content), 0)) + TimeSpan.FromHours(serviceTime);
                
                if (this.pos.posSystemConfig.time_per_hour == 12)
                {
                    timeOfSelectedApp += TimeSpan.FromMinutes(1.0);
                }

                // Only the store close time is checked here, to the whole minute as on save.
                // Overlap with other bookings is not.
                if (TimeSpan.FromMinutes(Math.Floor(timeOfSelectedApp.TotalMinutes)) > storeCloseTime)
                {
                    // Worked case: close 18:00, start 17:45 and 15 Min give 17:45 plus 15.94
                    // minutes, cut to 18:00. That is not past closing, so it passes. 20 Min gives
                    // 20.92 minutes, cut to 18:05, which lands here.
                    MyMessageBox.Show("Check the Start/End Time.", "calculateServiceDurationTime",
                        MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    setPrevComItemTime();
                    return false;
                }
                else
                {
                    // The date comes from the current startTime, and only the clock changes. The
                    // end is start plus duration, so with 12 steps it lands just under a minute
                    // past the whole minute, for example 18:00:56 in the case above.
                    this.startTime = new DateTime(this.startTime.Year, this.startTime.Month, this.startTime.Day, Convert.ToInt32(((RadComboBoxItem) this.comBoxStartHour.SelectedItem).Tag), Convert.ToInt32(((RadComboBoxItem) this.comBoxStartMinute.SelectedItem).Content), 0);
                    this.endTime = this.startTime + TimeSpan.FromHours(serviceTime);
                    if (this.pos.posSystemConfig.time_per_hour == 12)
                    {
                        this.endTime = this.endTime + TimeSpan.FromMinutes(1.0);
                    }
                }
                // Takes the newly accepted selections as the next rollback point.
                prevComItemTime();
            }
            catch(Exception exception)
            {
                MyMessageBox.Show(exception.Message, MyMessageBox.STR_ERROR + " : calculateServiceDurationTime", MessageBoxButton.OK, MessageBoxImage.Hand);
                return false;
                
            }

            return return_value;
        }
        
        // Calculate the service start time
        private bool calculateServiceStartTime()
        {
            bool return_value = true;
        
            try
            {
                // Same closing check as for the duration, triggered by a change of start hour or
                // minute. A passing start moves the end with it and keeps the chosen duration.
                double serviceTime = Convert.ToDouble(((RadComboBoxItem)comBoxDuration.SelectedItem).Tag);
                TimeSpan storeCloseTime = new TimeSpan(closeTime.Hour, closeTime.Minute, 0);
                TimeSpan timeOfSelectedApp = new TimeSpan(Convert.ToInt32(((RadComboBoxItem)comBoxStartHour.SelectedItem).Tag), Convert.ToInt32(((RadComboBoxItem)comBoxStartMinute.SelectedItem).Content), 0) + TimeSpan.FromHours(serviceTime);
                if (this.pos.posSystemConfig.time_per_hour == 12)
                {
                    timeOfSelectedApp += TimeSpan.FromMinutes(1.0);
                }
                
                if (TimeSpan.FromMinutes(Math.Floor(timeOfSelectedApp.TotalMinutes)) > storeCloseTime)
                {
                    MyMessageBox.Show("Check the Start/End Time.", "calculateServiceStartTime",
                        MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    setPrevComItemTime();
                    return false;
                }
                else
                {
                    // Keeps startTime's date, so a day chosen through the grid survives later
                    // combo changes.
                    startTime = new DateTime(
                        startTime.Year,
                        startTime.Month,
                        startTime.Day,
                        Convert.ToInt32(((RadComboBoxItem)comBoxStartHour.SelectedItem).Tag),
                        Convert.ToInt32(((RadComboBoxItem)comBoxStartMinute.SelectedItem).Content),
                        0);
                    endTime = startTime + TimeSpan.FromHours(serviceTime);
                    if (this.pos.posSystemConfig.time_per_hour == 12)
                    {
                        endTime = endTime + TimeSpan.FromMinutes(1.0);
                    }
                }
            }
            catch(Exception exception)
            {
                MyMessageBox.Show(exception.Message, MyMessageBox.STR_ERROR + " : calculateServiceStartTime", MessageBoxButton.OK, MessageBoxImage.Hand);
                return false;
            }
            // Runs only on success, so the rollback point stays at the last accepted state.
            prevComItemTime();

            return return_value;
        }

        // Calculate the service end hour time
        private bool calculateServiceEndHourTime()
        {
            bool return_value = true;

            try
            {
                // Both ends come from the combos here: start from the start boxes, end from the
                // end boxes. On true, the end hour handler writes only the hour into endTime.
                TimeSpan storeCloseTime = new TimeSpan(closeTime.Hour, closeTime.Minute, 0);
                TimeSpan timeOfStartApp =  new TimeSpan(Convert.ToInt32(((RadComboBoxItem)comBoxStartHour.SelectedItem).Tag),  
                                        Convert.ToInt32(((RadComboBoxItem)comBoxStartMinute.SelectedItem).Content), 0);
                
                TimeSpan timeOfEndApp = new TimeSpan(Convert.ToInt32(((RadComboBoxItem)comBoxEndHour.SelectedItem).Tag), 
                                        Convert.ToInt32(((RadComboBoxItem)comBoxEndMinute.SelectedItem).Content), 0);
                
                // An end equal to or before the start is rejected here.
                if (timeOfStartApp >= timeOfEndApp)
                {
                    MyMessageBox.Show("Check the Start/End Time.\nThe End Time cannot be earlier than the Start Time.", "calculateServiceEndTime",
                        MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return false;
                }
                else if (timeOfEndApp > storeCloseTime)
                {
                    MyMessageBox.Show("Check the Start/End Time.", "calculateServiceEndTime",
                        MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    // Returns false after the warning, so the caller does not apply an end hour
                    // past closing; the last accepted selections are restored.
                    setPrevComItemTime();
                    return false;
                }
                
                prevComItemTime();
            }
            catch(Exception)
            {
                // A box with no selection ends here: the cast yields null, and reading its Tag or
                // Content throws.
                MyMessageBox.Show("Pleas, enter correct time.", "Warning",
                        MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return_value = false;
            }

            return return_value;
        }

        // Calculate the service end min time
        private bool calculateServiceEndMinTime()
        {
            bool return_value = true;

            try
            {
                TimeSpan storeCloseTime = new TimeSpan(closeTime.Hour, closeTime.Minute, 0);
                // Here the start comes from startTime itself rather than from the start combos.
                TimeSpan timeOfStartApp = new TimeSpan(startTime.Hour, startTime.Minute, 0);
                
                TimeSpan timeOfEndApp = new TimeSpan(Convert.ToInt32(((RadComboBoxItem)comBoxEndHour.SelectedItem).Tag), 
                                        Convert.ToInt32(((RadComboBoxItem)comBoxEndMinute.SelectedItem).Content), 0);

                // Equal and earlier ends are caught by two separate checks with the same message.
                // Both return false, and endTime keeps its old value.
                if (timeOfStartApp == timeOfEndApp)
                {
                    MyMessageBox.Show("Check the Start/End Time.\nThe End Time cannot be earlier than the Start Time.", "calculateServiceEndTime",
                        MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return false;
                }

                if (timeOfStartApp > timeOfEndApp)
                {   
                    MyMessageBox.Show("Check the Start/End Time.\nThe End Time cannot be earlier than the Start Time.", "calculateServiceEndTime",
                        MessageBoxButton.OK, MessageBoxImage.Exclamation);                       
                    return false;
                }
                else if(timeOfEndApp > storeCloseTime)
                {
                    MyMessageBox.Show("Check the Start/End Time.", "calculateServiceEndTime",
                        MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    // As with the end hour, false keeps the caller from applying a minute past
                    // closing after the warning.
                    setPrevComItemTime();
                    return false;
                }
                
                prevComItemTime();
            }
            catch(Exception)
            {
                // As with the end hour, any missing selection or unparsable text lands here as a
                // warning and a false result.
                MyMessageBox.Show("Pleas, enter correct time.", "Warning", 
                    MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return_value = false;
            }
            return return_value;
        }

        // Select an employee for the appointment
        private void btnEmployeeID_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The picker gets the full pos.employeeList, and its selectedEmployee is read
                // after ShowDialog returns.
                EmployeeSelectWindow window = new EmployeeSelectWindow();
                window.employeeList = pos.employeeList;
                window.ShowDialog();
                // A dialog closed without choosing keeps the current employee.
                if (window.selectedEmployee != null)
                {
                    this.selectedEmployee = window.selectedEmployee;
                    // The info boxes read tmpSelectedAppointment ids, so the chosen employee is
                    // written to the clone before they are refreshed.
                    this.tmpSelectedAppointment.Appointment_employee_id = this.selectedEmployee.Employee_id;
                    this.tmpSelectedAppointment.Appointment_employee_name = this.selectedEmployee.Employee_name;
                }
                // Refreshes both boxes from the clone's ids, which now hold the new employee.
                setCstEmpInfoBox();
            }
            catch (Exception exception)
            {
                MyMessageBox.Show(exception.Message, MyMessageBox.STR_ERROR + " : btnEmployeeID_Click",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        // Select a customer for the appointment
        private void btnCustomerID_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // selectedCustomer takes the dialog's result as it is, null included. A null then
                // stops the save at the customer prompt, while the clone's customer id and the
                // boxes keep the previous customer.
                CustomerListWindow window = new CustomerListWindow();
                window.pos = pos;
                window.ShowDialog();
                this.selectedCustomer = window.selectedCustomer;
                if (this.selectedCustomer != null)
                {
                    this.tmpSelectedAppointment.Appointment_customer_id = this.selectedCustomer.Customer_id;
                }
                setCstEmpInfoBox();
            }
            catch (Exception exception)
            {
                MyMessageBox.Show(exception.Message, MyMessageBox.STR_ERROR + " : btnCustomerID_Click",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        // Open the popup keyboard for the focused text box
        private void ExcuteFocused(object sender, RoutedEventArgs e)
        {
            try
            {
                // The sender must be a TextBox. Its text seeds the on-screen keyboard, and
                // whatever the keyboard holds on close is written back, unchanged text included.
                string inputText = ((TextBox)sender).Text;
                PopupKeyboardWindow window = new PopupKeyboardWindow();
                window.pos = pos;
                window.inputText = inputText;
                window.ShowDialog();
                ((TextBox)sender).Text = window.inputText;
                // Moving focus to btnClose takes it off the text box, so the box can receive focus
                // again later.
                btnClose.Focusable = true;
                btnClose.Focus();
            }
            catch (Exception exception)
            {
                MyMessageBox.Show(exception.Message, MyMessageBox.STR_ERROR + " : ExcuteFocused",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        // Load the services buttons
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Load the extend/shrink time
                if (pos.posSystemConfig.time_per_hour == 12)
                {
                    // With 12 steps per hour, the first 20 duration items are relabelled 5 to 100
                    // minutes, and their Tags become hours as 0.083 times the step count; 10 Min
                    // gets 0.166. This needs at least 20 items already in comBoxDuration; fewer
                    // throw, and the catch ends the load.
                    for (int i = 0; i < 20; i++)
                    {
                        RadComboBoxItem item = (RadComboBoxItem)comBoxDuration.Items[i];

                        item.Tag = (0.083 * (i + 1)).ToString();
                        item.Content = ((5 * (i + 1)).ToString() + " Min");
                    }
                }

                // Initialize the Combo box time for appointment time
                lblSwitch.Content = sSWITCH_SERVICE;
                // Starts in the time view: the label offers the service panel as the next switch.
                btnSwitch.Background = Brushes.LightPink;

                // Taken before the boxes are filled, and taken again once they are preselected.
                prevComItemTime();
                // Load the service list to create the service buttons
                serviceList = pos.serviceList;

                // These fields point at the same list objects as pos, not copies.
                appointmentList = pos.appointmentList;
                employeeList = pos.employeeList;
                customerList = pos.customerList;

                // Copy a temporary stored appointment list from the POS appointmenet list
                if (!deepCopyAppointmentList(appointmentList, tmpAppointmentList))
                {
                   // Without the working copies nothing further loads, and the combo handlers are
                   // never attached.
                   return;
                }

                #region Setting up the selected appointment infomation
                Appointment tmpAppointment = new Appointment();
                long app_id = this.selectedAppointment.Appointment_id;
                // Find returns null for an id that is not in the list, and Clone then throws into
                // the catch, ending the load. The clone made here only supplies the id for the
                // next Find.
                tmpAppointment = (Appointment)tmpAppointmentList.Find(x => x.Appointment_id == app_id).Clone();

                // tmpSelectedAppointment is the object inside tmpAppointmentList, not the extra
                // clone, so edits to it show whenever the grid draws that list.
                this.tmpSelectedAppointment = tmpAppointmentList.Find(x => x.Appointment_id == tmpAppointment.Appointment_id);
                
                if (tmpSelectedAppointment != null)
                {
                    // currentDate takes the appointment's day, so the grid and initGlobalValue use
                    // that weekday's hours.
                    this.currentDate = tmpSelectedAppointment.Appointment_startTime;
                    this.startTime = tmpSelectedAppointment.Appointment_startTime;
                    this.endTime = tmpSelectedAppointment.Appointment_endTime;
                    this.selectedEmployee = this.pos.employeeList.Find(x =>   x.Employee_id == this.tmpSelectedAppointment.Appointment_employee_id);
                    this.selectedCustomer = this.pos.customerList.Find(x => x.Customer_id == this.tmpSelectedAppointment.Appointment_customer_id);
                    
                    // The collection holds the clone's own detail objects. Saving clears the
                    // clone's list and refills it from this collection.
                    foreach(AppointmentDetail d in tmpSelectedAppointment.AppointmentDetailList)
                        this.appointmentCollection.Add(d);

                    // Clearing ItemsSource before setting it makes the list view rebind to the
                    // collection.
                    ServiceListView.ItemsSource = null;
                    ServiceListView.ItemsSource = appointmentCollection;
                    ServiceListView.Items.Refresh();
                    
                    // The totals show the appointment's current details from the start.
                    putTotalPrice();
                }
                setCstEmpInfoBox();
                #endregion Setting up the selected appointment infomation

                // Load_TimePanel must run first. It fills workTimeList and, through
                // RenderOnBodyOfTimeItem and initGlobalValue, sets openTime, closeTime and
                // timePerHour. setComboBoxTime in Load_AppointmentTime needs those values to build
                // the hour and minute items.
                Load_TimePanel();
                Load_AppointmentTime();
                // Taken now that the combos hold the appointment's times, so the first rejected
                // change returns to them.
                prevComItemTime();

                // Create the service buttons
                Load_ServicePanel();

                // The handlers are attached only after the boxes are filled and preselected, so
                // the setup itself does not run the validation or the redraw.
                this.comBoxDuration.SelectionChanged += comBoxDuration_SelectionChanged;
                this.comBoxStartHour.SelectionChanged += comBoxStartTime_SelectionChanged;
                this.comBoxStartMinute.SelectionChanged += comBoxStartTime_SelectionChanged;
                this.comBoxEndHour.SelectionChanged += comBoxEndHourTime_SelectionChanged;
                this.comBoxEndMinute.SelectionChanged += comBoxEndMinTime_SelectionChanged;
            }
            catch(Exception exception)
            {
                MessageBox.Show(exception.Message, "Error : Window_Loaded", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        // Set up the date and the appointment time
        private void Load_AppointmentTime()
        {
            try
            {
                // Order: date label, then fill the combos, then select the appointment's times in
                // them. The last step needs the items in place.
                setDateBox();
                setComboBoxTime();
                setAppintmentTime();
            }
            catch (Exception exception)
            {
                MyMessageBox.Show(exception.Message, MyMessageBox.STR_ERROR + " : Load_AppointmentTime", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        // Load the services buttons
        private void Load_ServicePanel()
        {
            this.putServiceButtons();
        }

        // Return the current time as the start time
        public DateTime ComposeStartTime()
        {
            return DateTime.Now;
        }

        // Return the current time as the end time
        public DateTime ComposeEndTime()
        {
            return DateTime.Now;
        }

        // Save the selected appointment informatio
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Both checks compare whole minutes: first the end against closing time on the
                // end's own date, then the end against the start. A failing check warns and
                // returns without saving. With 12 steps, an end of 18:00:56 counts as 18:00 and
                // passes a closing time of 18:00.
                if (new DateTime(endTime.Year, endTime.Month, endTime.Day, endTime.Hour, endTime.Minute, 0) > new DateTime(endTime.Year, endTime.Month, endTime.Day, closeTime.Hour, closeTime.Minute, 0))
                {
                    MyMessageBox.Show("Select an End Time.", "Warning", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return;
                }
                if (new DateTime(endTime.Year, endTime.Month, endTime.Day, endTime.Hour, endTime.Minute, 0) <= new DateTime(startTime.Year, startTime.Month, startTime.Day, startTime.Hour, startTime.Minute, 0))
                {
                    MyMessageBox.Show("Select a Start/End Time.", "Warning", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return;
                }
                // On success, the owner window is moved to the appointment's day and redrawn
                // before this one closes. The cast expects an AppointmentWindow as Owner.
                if (this.saveAppointmentInformation())
                {
                    AppointmentWindow window = this.Owner as AppointmentWindow;
                    window.CurrentDate = this.tmpSelectedAppointment.Appointment_startTime;
                    window.RenderOnBodyOfTimeItem();
                    this.Close();
                }
            }
            catch (Exception exception)
            {
                MyMessageBox.Show(exception.Message, MyMessageBox.STR_ERROR + " : btnSave_Click", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        // Save appoinment information
        private bool saveAppointmentInformation()
        {
            bool result = false;
            try
            {
                // The checks run in order: customer, start equal to end, start after end, then at
                // least one service. The first failure prompts and returns false with nothing
                // written.
                if (this.selectedCustomer == null)
                {
                    MyMessageBox.Show("Select a customer.", "", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
                else if (startTime.CompareTo(endTime) == 0)
                {
                    MyMessageBox.Show("Choose the Time.", "", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
                else if (startTime.CompareTo(endTime) > 0)
                {
                    MyMessageBox.Show("Select the correct Start/End Time.", "", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
                else if (this.appointmentCollection.Count == 0)
                {
                    MyMessageBox.Show("Select the type of service.", "", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
                else
                {
                    // Only now is the working state copied into the clone. selectedEmployee must
                    // be set, because its id is read here.
                    this.tmpSelectedAppointment.Appointment_customer_id = this.selectedCustomer.Customer_id;
                    this.tmpSelectedAppointment.Appointment_employee_id = this.selectedEmployee.Employee_id;
                    this.tmpSelectedAppointment.Appointment_startTime = this.startTime;
                    this.tmpSelectedAppointment.Appointment_endTime = this.endTime;

                    // The clone's detail list is rebuilt from the collection, so voided items drop
                    // out and new ones are added.
                    this.tmpSelectedAppointment.AppointmentDetailList.Clear();
                    foreach (AppointmentDetail d in appointmentCollection)
                    {
                        this.tmpSelectedAppointment.AppointmentDetailList.Add(d);
                    }
                    
                    // Only a true result from updateAppointmentToDB leads to the copy back. A
                    // false result returns false without a message from this method.
                    if (this.tmpSelectedAppointment.updateAppointmentToDB())
                    {
                        // Copies the working list into appointmentList, which is
                        // pos.appointmentList, clearing it first. The new clones replace every
                        // appointment there, not only the edited one.
                        if (!this.deepCopyAppointmentList(tmpAppointmentList, appointmentList))
                        {
                            return false;
                        }
                        result = true;
                    }
                }
            }
            catch(Exception ex)
            {
                MyMessageBox.Show("The selected appointment cannot be updated.\n\n" + ex.Message, "Error: saveAppointmentInformation", MessageBoxButton.OK, MessageBoxImage.Hand);
            }

            return result;
        } 
        
        // Close the window
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Closing drops the working copies. pos.appointmentList changes only through a
            // successful save.
            this.Close();
        }

        // Put the service list on the list view
        private void orderService(int pos_x, int pos_y)
        {
            try
            {
                // getService never returns null. An empty grid spot yields a fresh Service, which
                // is added below only if its Service_Id is above zero.
                Service orderService = new Service();
                orderService = getService(pos_x, pos_y);

                if (orderService == null)
                {
                    return;
                }

                var servicePrice = orderService.Service_Price;

                // The price dialog comes before the type check, so a manually priced gift card or
                // product still shows the dialog and is then refused.
                if (orderService.Service_manual_price == "Yes")
                {
                    SalesPriceWindow window = new SalesPriceWindow();
                    window.pos = this.pos;
                    window.selectedService = orderService;
                    window.ShowDialog();

                    if (window.DialogResult == true)
                    {
                        // Keeps the entered price for this order only. The shared Service object
                        // from pos.serviceList is not changed.
                        servicePrice = window.outPrice;
                    }
                }

                // Only types other than Giftcard and Product go on the appointment.
                switch (orderService.Service_Type)
                {
                    case "Giftcard":
                        MyMessageBox.Show("You have selected a gift card. Only services can be added to the appointment list.", "", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return;
                    case "Product":
                        MyMessageBox.Show("You have selected a product. Only services can be added to the appointment list.", "", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return;
                    default:
                        break;
                }

                if (orderService.Service_Id > 0)
                {
                    // Category names are looked up in pos.categoryList by the currently selected
                    // ids. An id that is not found throws before Add, so nothing is added and the
                    // catch reports it.
                    this.appointmentCollection.Add(new AppointmentDetail
                    {
                        Service_id = orderService.Service_Id,
                        Service_price = servicePrice,
                        Service_type = orderService.Service_Type,
                        Service_description = orderService.Service_Description,
                        Service_name = orderService.Service_Name,
                        Parent_category_id = this.selectedTopCategoryId,
                        Parent_category_name = pos.categoryList.Find(x => x.Category_id == selectedTopCategoryId).Category_name,
                        Category_id = this.selectedSubCategoryId,
                        Category_name = pos.categoryList.Find(x => x.Category_id == selectedSubCategoryId).Category_name,
                    });
                    
                    ServiceListView.ItemsSource = appointmentCollection;
                }
                // Runs even when nothing was added, refreshing the labels.
                putTotalPrice();
            }
            catch (Exception exception)
            {
                MyMessageBox.Show(exception.Message, MyMessageBox.STR_ERROR + " : orderService", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        // Order the service
        private void btnSvc11_Click(object sender, RoutedEventArgs e)
        {
            // Each grid button passes its name's two digits, column X then row Y.
            // checkInServiceList gives a service's button the same name, so a click reaches the
            // service shown on that button.
            this.orderService(1, 1);
        }

        private void btnSvc21_Click(object sender, RoutedEventArgs e)
        {
            this.orderService(2, 1);
        }

        private void btnSvc31_Click(object sender, RoutedEventArgs e)
        {
            this.orderService(3, 1);
        }

        private void btnSvc41_Click(object sender, RoutedEventArgs e)
        {
            this.orderService(4, 1);
        }

        private void btnSvc51_Click(object sender, RoutedEventArgs e)
        {
            this.orderService(5, 1);
        }

        private void btnSvc12_Click(object sender, RoutedEventArgs e)
        {
            this.orderService(1, 2);
        }

        private void btnSvc22_Click(object sender, RoutedEventArgs e)
        {
            this.orderService(2, 2);
        }

        private void btnSvc32_Click(object sender, RoutedEventArgs e)
        {
            this.orderService(3, 2);
        }

        private void btnSvc42_Click(object sender, RoutedEventArgs e)
        {
            this.orderService(4, 2);
        }

        private void btnSvc52_Click(object sender, RoutedEventArgs e)
        {
            this.orderService(5, 2);
        }

        private void btnSvc13_Click(object sender, RoutedEventArgs e)
        {
            this.orderService(1, 3);
        }

        private void btnSvc23_Click(object sender, RoutedEventArgs e)
        {
            this.orderService(2, 3);
        }

        private void btnSvc33_Click(object sender, RoutedEventArgs e)
        {
            this.orderService(3, 3);
        }

        private void btnSvc43_Click(object sender, RoutedEventArgs e)
        {
            this.orderService(4, 3);
        }

        private void btnSvc53_Click(object sender, RoutedEventArgs e)
        {
            this.orderService(5, 3);
        }

        private void btnSvc14_Click(object sender, RoutedEventArgs e)
        {
            this.orderService(1, 4);
        }

        private void btnSvc24_Click(object sender, RoutedEventArgs e)
        {
            this.orderService(2, 4);
        }

        private void btnSvc34_Click(object sender, RoutedEventArgs e)
        {
            this.orderService(3, 4);
        }

        private void btnSvc44_Click(object sender, RoutedEventArgs e)
        {
            this.orderService(4, 4);
        }

        private void btnSvc54_Click(object sender, RoutedEventArgs e)
        {
            this.orderService(5, 4);
        }

        private void btnSvc15_Click(object sender, RoutedEventArgs e)
        {
            this.orderService(1, 5);
        }

        private void btnSvc25_Click(object sender, RoutedEventArgs e)
        {
            this.orderService(2, 5);
        }

        private void btnSvc35_Click(object sender, RoutedEventArgs e)
        {
            this.orderService(3, 5);
        }

        private void btnSvc45_Click(object sender, RoutedEventArgs e)
        {
            this.orderService(4, 5);
        }

        private void btnSvc55_Click(object sender, RoutedEventArgs e)
        {
            this.orderService(5, 5);
        }

        private void btnSvc16_Click(object sender, RoutedEventArgs e)
        {
            this.orderService(1, 6);
        }

        private void btnSvc26_Click(object sender, RoutedEventArgs e)
        {
            this.orderService(2, 6);
        }

        private void btnSvc36_Click(object sender, RoutedEventArgs e)
        {
            this.orderService(3, 6);
        }

        private void btnSvc46_Click(object sender, RoutedEventArgs e)
        {
            this.orderService(4, 6);
        }

        private void btnSvc56_Click(object sender, RoutedEventArgs e)
        {
            this.orderService(5, 6);
        }

        private void btnSvc17_Click(object sender, RoutedEventArgs e)
        {
            this.orderService(1, 7);
        }

        private void btnSvc27_Click(object sender, RoutedEventArgs e)
        {
            this.orderService(2, 7);
        }

        private void btnSvc37_Click(object sender, RoutedEventArgs e)
        {
            this.orderService(3, 7);
        }

        private void btnSvc47_Click(object sender, RoutedEventArgs e)
        {
            this.orderService(4, 7);
        }

        private void btnSvc57_Click(object sender, RoutedEventArgs e)
        {
            this.orderService(5, 7);
        }

        private void btnSvc18_Click(object sender, RoutedEventArgs e)
        {
            this.orderService(1, 8);
        }

        private void btnSvc28_Click(object sender, RoutedEventArgs e)
        {
            this.orderService(2, 8);
        }

        private void btnSvc38_Click(object sender, RoutedEventArgs e)
        {
            this.orderService(3, 8);
        }

        private void btnSvc48_Click(object sender, RoutedEventArgs e)
        {
            this.orderService(4, 8);
        }

        private void btnSvc58_Click(object sender, RoutedEventArgs e)
        {
            this.orderService(5, 8);
        }

        // Scroll to the last service when the list grows
        private void ServiceListView_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            try
            {
                // A positive extent change means the list grew, for example after orderService
                // adds a detail, so the view jumps to the end to show the new item. Removals and
                // plain scrolling leave it where it is. OriginalSource is the inner ScrollViewer
                // that raised the event.
                if (e.ExtentHeightChange > 0.0)
                    ((ScrollViewer)e.OriginalSource).ScrollToEnd();
            }
            catch (Exception exception)
            {
                MyMessageBox.Show(exception.Message, MyMessageBox.STR_ERROR + " : ServiceListView_ScrollChanged", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        // Move to the previous service item
        private void btnArrowUp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Moves the selection one step up and stops at the first item. With nothing
                // selected (-1), the selection stays empty.
                int selectedIndex = this.ServiceListView.SelectedIndex;
                if (selectedIndex < 0)
                {
                    selectedIndex = 0;
                }
                else
                {
                    int num2 = selectedIndex - 1;
                    if (num2 >= 0)
                    {
                        this.ServiceListView.SelectedIndex = num2;
                        selectedIndex = num2;
                        // UpdateLayout runs before ScrollIntoView so the list has applied the new
                        // selection when it scrolls to it.
                        this.ServiceListView.UpdateLayout();
                        this.ServiceListView.ScrollIntoView(this.ServiceListView.SelectedItem);
                    }
                    else
                    {
                        selectedIndex = 0;
                    }
                }
            }
            catch (Exception exception)
            {
                MyMessageBox.Show(exception.Message, MyMessageBox.STR_ERROR + " : btnArrowUp_Click",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        // Move to the next service item
        private void btnArrowDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Moves the selection one step down and stays on the last item. With nothing
                // selected, -1 + 1 selects the first item when the list is not empty.
                int selectedIndex = ServiceListView.SelectedIndex;

                // SelectedIndex never equals Count. At the last item the selection stays there.
                if (selectedIndex == ServiceListView.Items.Count)
                {
                    selectedIndex = ServiceListView.Items.Count;
                }
                else
                {
                    int num2 = selectedIndex + 1;
                    if (num2 < ServiceListView.Items.Count)
                    {
                        ServiceListView.SelectedIndex = num2;
                        selectedIndex = num2;
                        ServiceListView.UpdateLayout();
                        ServiceListView.ScrollIntoView(ServiceListView.SelectedItem);
                    }
                    else
                    {
                        selectedIndex = ServiceListView.Items.Count;
                    }
                }
            }
            catch (Exception exception)
            {
                MyMessageBox.Show(exception.Message, MyMessageBox.STR_ERROR + " : btnArrowDown_Click",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        // Move the button to the beginning
        private void btnSubCategoryBackward_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Pages back by the viewer's visible width and keeps the tracked offset at 0 or
                // more. With a width of 500, an offset of 700 goes to 200 and then to 0.
                this.ScrollHorizontalOffset = this.scViewerSubCategory.ActualWidth;

                this.currentSubHorizontal -= this.ScrollHorizontalOffset;

                if (this.currentSubHorizontal < 0.0)
                {
                    this.currentSubHorizontal = 0.0;
                }

                this.scViewerSubCategory.ScrollToHorizontalOffset(this.currentSubHorizontal);
            }
            catch (Exception exception)
            {
                MyMessageBox.Show(exception.Message, MyMessageBox.STR_ERROR + " : btnSubCategoryBackward_Click",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        // Move the button forward
        private void btnSubCategoryForward_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Pages forward by the visible width and stops at ScrollableWidth. With a width of
                // 500 and a ScrollableWidth of 1200, the offsets go 500, 1000, 1200.
                this.ScrollHorizontalOffset = this.scViewerSubCategory.ActualWidth;

                this.currentSubHorizontal += this.ScrollHorizontalOffset;

                if (this.currentSubHorizontal > this.scViewerSubCategory.ScrollableWidth)
                {
                    this.currentSubHorizontal = this.scViewerSubCategory.ScrollableWidth;
                }
                this.scViewerSubCategory.ScrollToHorizontalOffset(this.currentSubHorizontal);
            }
            catch (Exception exception)
            {
                MyMessageBox.Show(exception.Message, MyMessageBox.STR_ERROR + " : btnSubCategoryForward_Click",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        // Move the top category button backward
        private void btnTopCategoryBackward_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same paging as the sub-category bar, but on its own offset,
                // currentTopHorizontal.
                this.ScrollHorizontalOffset = this.scViewerTopCategory.ActualWidth;
                this.currentTopHorizontal -= this.ScrollHorizontalOffset;
                if (this.currentTopHorizontal < 0.0)
                {
                    this.currentTopHorizontal = 0.0;
                }
                this.scViewerTopCategory.ScrollToHorizontalOffset(this.currentTopHorizontal);
            }
            catch (Exception exception)
            {
                MyMessageBox.Show(exception.Message, MyMessageBox.STR_ERROR + " : btnTopCategoryBackward_Click",
                   MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        // Move the top category button forward
        private void btnTopCategoryForward_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Forward paging for the top bar, capped at that viewer's ScrollableWidth.
                this.ScrollHorizontalOffset = this.scViewerTopCategory.ActualWidth;

                this.currentTopHorizontal += this.ScrollHorizontalOffset;
                if (this.currentTopHorizontal > this.scViewerTopCategory.ScrollableWidth)
                {
                    this.currentTopHorizontal = this.scViewerTopCategory.ScrollableWidth;
                }

                this.scViewerTopCategory.ScrollToHorizontalOffset(this.currentTopHorizontal);
            }
            catch (Exception exception)
            {
                MyMessageBox.Show(exception.Message, MyMessageBox.STR_ERROR + " : btnTopCategoryForward_Click",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        // Void(Delete) the selected item from the order list
        private void btnVoid_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Removes by the list view's selected index, which matches the collection's index
                // because the collection is the ItemsSource. With no selection nothing is removed,
                // but the totals are still recomputed.
                if (this.ServiceListView.Items.Count > 0 && this.ServiceListView.SelectedIndex >= 0)
                {
                    int selectedIndex = this.ServiceListView.SelectedIndex;
                    this.appointmentCollection.RemoveAt(selectedIndex);
                }
                this.putTotalPrice();
            }
            catch (Exception exception)
            {
                MyMessageBox.Show(exception.Message, MyMessageBox.STR_ERROR + " : btnVoid_Click",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        // Set up the Appintment time and calculate the service duration time
        private void comBoxDuration_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // On success the new times go into the clone and the grid redraws. A rejection has
                // already restored the previous selections.
                if (calculateServiceDurationTime())
                {
                    displayTimeTable();
                }
            }
            catch(Exception exception)
            {
                MyMessageBox.Show(exception.Message, MyMessageBox.STR_ERROR + " : comBoxDuration_SelectionChanged",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        // Set up the Appintment time and calculate the service file start time
        private void comBoxStartTime_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Shared by the start hour and start minute boxes.
                if (calculateServiceStartTime())
                {
                    displayTimeTable();
                }
            }
            catch(Exception exception)
            {
                MyMessageBox.Show(exception.Message, MyMessageBox.STR_ERROR + " : comBoxStartTime_SelectionChanged",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        // Set up the Appintment time and calculate the service file start hour time
        private void comBoxEndHourTime_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (calculateServiceEndHourTime())
                {
                    // Only the hour of endTime changes; its date and minute stay. An end of 15:30
                    // with end hour 16 selected becomes 16:30.
                    endTime = new DateTime(endTime.Year, endTime.Month, endTime.Day, 
                        Convert.ToInt32(((RadComboBoxItem)comBoxEndHour.SelectedItem).Tag), endTime.Minute, 0);
                    displayTimeTable();
                }
            }
            catch(Exception exception)
            {
                MyMessageBox.Show(exception.Message, MyMessageBox.STR_ERROR + " : comBoxEndHourTime_SelectionChanged",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        // Set up the Appintment time and calculate the service file start time
        private void comBoxEndMinTime_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (calculateServiceEndMinTime())
                {
                    // Only the minute changes; an end of 15:30 with minute 45 selected becomes
                    // 15:45.
                    endTime = new DateTime(endTime.Year, endTime.Month, endTime.Day, endTime.Hour, 
                        Convert.ToInt32(((RadComboBoxItem)comBoxEndMinute.SelectedItem).Content), 0);
                    displayTimeTable();
                }
            }
            catch(Exception exception)
            {
                MyMessageBox.Show(exception.Message, MyMessageBox.STR_ERROR + " : comBoxEndMinTime_SelectionChanged",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        // Display the appointment time
        private void displayTimeTable()
        {
            try
            {
                // The working times go into the clone first, because the grid draws from
                // tmpAppointmentList. Then the combos are re-synced and the grid is redrawn.
                this.tmpSelectedAppointment.Appointment_startTime = this.startTime;
                this.tmpSelectedAppointment.Appointment_endTime = this.endTime;
                setAppintmentTime();
                RenderOnBodyOfTimeItem();
            }
            catch(Exception exception)
            {
                MyMessageBox.Show(exception.Message, MyMessageBox.STR_ERROR + " : displayTimeTable",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        // Create a new customer from inside the appointment
        private void btnCustomer_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Creates a customer through CustomerAddWindow and uses it at once. The boxes are
                // filled directly here, and the clone's customer id is set only on save.
                CustomerAddWindow window = new CustomerAddWindow();
                window.pos = pos;
                window.ShowDialog();
                if (window.DialogResult == true)
                {
                    this.selectedCustomer = window.addedCustomer;
                    this.TxtBoxCustomerID.Text = this.selectedCustomer.Customer_id.ToString();
                    this.TxtBoxCustomerName.Text = this.selectedCustomer.Customer_name;
                    // Customer_mobile_double is already numeric and is shown as 3-3-4 digits.
                    this.TxtBoxCustomerMobile.Text = string.Format("{0:###-###-####}", this.selectedCustomer.Customer_mobile_double);
                }
            }
            catch (Exception exception)
            {
                MyMessageBox.Show(exception.Message, MyMessageBox.STR_ERROR + " : btnCustomer_Click", 
                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        // Update the current horizontal cell number based on the actual timeslot size
        public int CntHorizontalCell
        {
            get
            {
                // The getter recomputes and stores the count. In DAY view it is every employee in
                // employeeList, not only those working that day. In WEEK view it is the number of
                // open weekdays in workTimeList. Any other view returns the last stored value.
                if (this.currentViewType == Global.eViewType.DAY)
                {
                    this.cntHorizontalCell = employeeList.Count;
                }
                else if (this.currentViewType == Global.eViewType.WEEK)
                {
                    this.cntHorizontalCell = workTimeList.FindAll(x => x.OpenOrClose == true).Count;
                }
                return this.cntHorizontalCell;
            }

            set
            {
                this.cntHorizontalCell = value;
            }
        }

        // Initialize the global value
        private void initGlobalValue()
        {
            try
            {
                // Needs workTimeList filled. An empty list makes Find return null, and reading
                // OpenTime throws into the catch, which leaves the previous values in place.
                this.openTime = workTimeList.Find(x => x.DayOfWeek == this.currentDate.DayOfWeek).OpenTime;
                this.closeTime = workTimeList.Find(x => x.DayOfWeek == this.currentDate.DayOfWeek).CloseTime;

                // Open 9:00 and close 18:30 give 9.5 hours.
                this.cntTimeslot = getTimeslotHours(openTime, closeTime);
                this.MaxHorizontalCell = pos.posSystemConfig.employees_of_appointment;
                this.timePerHour = pos.posSystemConfig.time_per_hour;

                // Pixels per hour come from the panel's laid-out height: 950 over 9.5 hours gives
                // 100 per hour and about 1.67 per minute. Before layout, ActualHeight is 0, which
                // makes both values 0.
                this.heightPerHour = Convert.ToDouble(this.grdTimeslotPanel.ActualHeight / this.cntTimeslot);
                this.heightPerMinute = this.heightPerHour / 60.0;
            }
            catch(Exception exception)
            {
                MyMessageBox.Show(exception.Message, MyMessageBox.STR_ERROR + " : initGlobalValue",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
        
        // Get the work time for everyday
        private bool setWorkTime()
        {
            bool result = false;
            try
            {
                // Rebuilt from pos.company on every call, with one entry per weekday. The opening
                // time keeps only the hour, so a 9:30 opening is treated as 9:00, while closing
                // keeps hour, minute and second. A day counts as open only when its company field
                // is exactly "Open".
                this.workTimeList.Clear();

                this.workTimeList.Add(new WorkTime()
                {
                    DayOfWeek = DayOfWeek.Monday,
                    OpenTime = new DateTime(1, 1, 1, this.pos.company.Company_mon_open.Hour, 0, 0),
                    CloseTime = new DateTime(1, 1, 1, this.pos.company.Company_mon_close.Hour, this.pos.company.Company_mon_close.Minute, this.pos.company.Company_mon_close.Second),
                    OpenOrClose = (this.pos.company.Company_mon == "Open") ? true : false,
                });

                this.workTimeList.Add(new WorkTime()
                {
                    DayOfWeek = DayOfWeek.Tuesday,
                    OpenTime = new DateTime(1, 1, 1, this.pos.company.Company_tue_open.Hour, 0, 0),
                    CloseTime = new DateTime(1, 1, 1, this.pos.company.Company_tue_close.Hour, this.pos.company.Company_tue_close.Minute, this.pos.company.Company_tue_close.Second),
                    OpenOrClose = (this.pos.company.Company_tue == "Open") ? true : false,
                });

                this.workTimeList.Add(new WorkTime()
                {
                    DayOfWeek = DayOfWeek.Wednesday,
                    OpenTime = new DateTime(1, 1, 1, this.pos.company.Company_wed_open.Hour, 0, 0),
                    CloseTime = new DateTime(1, 1, 1, this.pos.company.Company_wed_close.Hour, this.pos.company.Company_wed_close.Minute, this.pos.company.Company_wed_close.Second),
                    OpenOrClose = (this.pos.company.Company_wed == "Open") ? true : false,
                });

                this.workTimeList.Add(new WorkTime()
                {
                    DayOfWeek = DayOfWeek.Thursday,
                    OpenTime = new DateTime(1, 1, 1, this.pos.company.Company_thu_open.Hour, 0, 0),
                    CloseTime = new DateTime(1, 1, 1, this.pos.company.Company_thu_close.Hour, this.pos.company.Company_thu_close.Minute, this.pos.company.Company_thu_close.Second),
                    OpenOrClose = (this.pos.company.Company_thu == "Open") ? true : false,
                });

                this.workTimeList.Add(new WorkTime()
                {
                    DayOfWeek = DayOfWeek.Friday,
                    OpenTime = new DateTime(1, 1, 1, this.pos.company.Company_fri_open.Hour, 0, 0),
                    CloseTime = new DateTime(1, 1, 1, this.pos.company.Company_fri_close.Hour, this.pos.company.Company_fri_close.Minute, this.pos.company.Company_fri_close.Second),
                    OpenOrClose = (this.pos.company.Company_fri == "Open") ? true : false,
                });

                this.workTimeList.Add(new WorkTime()
                {
                    DayOfWeek = DayOfWeek.Saturday,
                    OpenTime = new DateTime(1, 1, 1, this.pos.company.Company_sat_open.Hour, 0, 0),
                    CloseTime = new DateTime(1, 1, 1, this.pos.company.Company_sat_close.Hour, this.pos.company.Company_sat_close.Minute, this.pos.company.Company_sat_close.Second),
                    OpenOrClose = (this.pos.company.Company_sat == "Open") ? true : false,
                });

                this.workTimeList.Add(new WorkTime()
                {
                    DayOfWeek = DayOfWeek.Sunday,
                    OpenTime = new DateTime(1, 1, 1, this.pos.company.Company_sun_open.Hour, 0, 0),
                    CloseTime = new DateTime(1, 1, 1, this.pos.company.Company_sun_close.Hour, this.pos.company.Company_sun_close.Minute, this.pos.company.Company_sun_close.Second),
                    OpenOrClose = (this.pos.company.Company_sun == "Open") ? true : false,
                });

                result = true;
            }
            catch(Exception exception)
            {
                // A failure reports and returns false; entries added before the failure stay in
                // the list.
                MyMessageBox.Show(exception.Message, "Error : setWorkTime", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                result = false;
            }

            return result;
        }

        // Copy the appointment list for the temporary appointment list
        private bool deepCopyAppointmentList(List<Appointment> sourceAppointmentList, List<Appointment> targetAppointmentList)
        {
            bool result = true;
            try
            {
                // The target is cleared before copying. When a Clone throws, the target holds only
                // the appointments copied up to that point, and false is returned. Each item is
                // whatever Appointment.Clone returns.
                targetAppointmentList.Clear();
                foreach (Appointment appointment in sourceAppointmentList)
                {
                    Appointment newAppointment = new Appointment();
                    newAppointment = (Appointment)appointment.Clone();
                    targetAppointmentList.Add(newAppointment);
                }
            }
            catch(Exception exception)
            {
                MyMessageBox.Show(exception.Message, "Error : dupAppointmentList", MessageBoxButton.OK, MessageBoxImage.Hand);
                result = false;
            }
            return result;
        }

        // Load the calender the panel
        private void Load_TimePanel()
        {
            try
            {
                BrushConverter bc = new BrushConverter();
                  
                // Without the weekday table nothing can be drawn, so the load stops here.
                if (!setWorkTime())
                {
                    MyMessageBox.Show("Not load work time", "",  MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
                
                // setTimeslotPanel adds the shared panel to grdTimeslotPanel, which can happen
                // only once per panel; this method is called only from Window_Loaded.
                this.setTimeslotPanel();

                RenderOnBodyOfTimeItem();

                // Captured after the first render, as the width each timeslot scroll click moves.
                this.TimeslotScrollHorizontalOffset = this.scViewerEmployeeTimeSlot.ActualWidth;
            }
            catch (Exception exception)
            {
                MyMessageBox.Show(exception.Message, "Error: Loading Appointment", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        //Dispaly the selected appointment
        public void RenderOnBodyOfTimeItem()
        {
            try
            {
                // initGlobalValue runs first so the hours, cntTimeslot and row heights match the
                // current date before anything is drawn.
                initGlobalValue();

                // Everything is rebuilt on each call. Clearing both panels first keeps columns and
                // headers from piling up.
                stkPanCalendarDay.Children.Clear();
                stkHorizontal.Children.Clear();

                BrushConverter converter = new BrushConverter();

                #region Create a vertical time table
                try
                {
                    stkPanCalendarLedger.Children.Clear();

                    // One row per hour from the opening hour while i stays within openTime.Hour +
                    // cntTimeslot. 9:00 to 18:30 gives rows 9 to 18, ten rows, each heightPerHour
                    // tall.
                    for (int i = openTime.Hour; i <= (openTime.Hour + cntTimeslot); i++)
                    {
                        TextBlock timeData = new TextBlock();
                        timeData.Foreground = (Brush)converter.ConvertFrom(ForegroundColor);
                        timeData.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                        timeData.Margin = new Thickness(0, 0, 5, 0);
                        timeData.FontSize = 12;                        
                        // Hours 13 and up are shown minus 12, so 15 shows as 3:00 with PM. Hour 12
                        // keeps 12:00 and gets PM from the check below.
                        if (i >= 13)
                        {
                            timeData.Text = (i - 12).ToString() + ":00";
                        }
                        else
                        {
                            timeData.Text = (i).ToString() + ":00";
                        }

                        TextBlock time = new TextBlock();
                        time.Foreground = (Brush)converter.ConvertFrom(ForegroundColor);
                        time.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                        time.Margin = new Thickness(0, 0, 5, 0);
                        time.FontSize = 12;
                        if (i >= 12)
                        {
                            time.Text = "PM";
                        }
                        else
                        {
                            time.Text = "AM";
                        }

                        // Hour number above AM/PM, stacked in one right-aligned cell of the
                        // ledger.
                        StackPanel timePanel = new StackPanel();
                        timePanel.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                        timePanel.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                        timePanel.Orientation = System.Windows.Controls.Orientation.Vertical;
                        timePanel.Children.Add(timeData);
                        timePanel.Children.Add(time);

                        Border DayTimeBorder = new Border();
                        DayTimeBorder.BorderThickness = new Thickness(0, 0, 1, 1);
                        DayTimeBorder.BorderBrush = (Brush)converter.ConvertFrom(BorderColor);
                        DayTimeBorder.CornerRadius = new System.Windows.CornerRadius(0);
                        DayTimeBorder.Margin = new Thickness(0);
                        DayTimeBorder.Height = heightPerHour;
                        DayTimeBorder.Child = timePanel;

                        this.stkPanCalendarLedger.Children.Add(DayTimeBorder);
                    }
                }
                catch (Exception exception)
                {
                    MyMessageBox.Show(exception.Message, "Error : Render", MessageBoxButton.OK, MessageBoxImage.Hand);
                }
                #endregion  Create a vertical time table

                // Check the cell width and put the buttons for the current timeslot
                double cellWidth = Convert.ToDouble(CalendarDay.ActualWidth / CntHorizontalCell);
                
                // If the cell width is smaller than the predefined number of max cell then set up with the max number
                if (currentViewType == Global.eViewType.DAY)
                {
                    // Clamped between width / MaxHorizontalCell and width / MinHorizontalCell.
                    // With a width of 1200, Max 6 and Min 2: ten employees give 120, raised to
                    // 200; one gives 1200, lowered to 600; four keep 300.
                    if (cellWidth < Convert.ToDouble(CalendarDay.ActualWidth / MaxHorizontalCell))
                    {
                        cellWidth = Convert.ToDouble(CalendarDay.ActualWidth / MaxHorizontalCell);
                    }
                    else if (cellWidth > Convert.ToDouble(CalendarDay.ActualWidth / MinHorizontalCell))
                    {
                        cellWidth = Convert.ToDouble(CalendarDay.ActualWidth / MinHorizontalCell);
                    }
                }

                // White fill for every slot button.
                string borderColor = "#FFFFFFFF";

                // set up the button color if ti is day mode
                #region if it is a day mode
                if (currentViewType == Global.eViewType.DAY)
                {
                    try
                    {
                        stkTimeslotPanel.Visibility = Visibility.Visible;
                        List<Employee> workEmployeeList = new List<Employee>();

                        // Columns are built only for employees marked "Work" on this weekday, and
                        // only when the store is open that day. A closed day leaves the list empty
                        // and draws no columns.
                        switch (this.CurrentDate.DayOfWeek)
                        {
                            case DayOfWeek.Monday:
                                if (this.pos.company.Company_mon == "Open")
                                {
                                    workEmployeeList = employeeList.FindAll(x => x.Employee_work_mon == "Work");
                                }
                                break;
                            case DayOfWeek.Tuesday:
                                if (this.pos.company.Company_tue == "Open")
                                {
                                    workEmployeeList = employeeList.FindAll(x => x.Employee_work_tue == "Work");
                                }
                                break;
                            case DayOfWeek.Wednesday:
                                if (this.pos.company.Company_wed == "Open")
                                {
                                    workEmployeeList = employeeList.FindAll(x => x.Employee_work_wed == "Work");
                                }
                                break;
                            case DayOfWeek.Thursday:
                                if (this.pos.company.Company_thu == "Open")
                                {
                                    workEmployeeList = employeeList.FindAll(x => x.Employee_work_thu == "Work");
                                }
                                break;
                            case DayOfWeek.Friday:
                                if (this.pos.company.Company_fri == "Open")
                                {
                                    workEmployeeList = employeeList.FindAll(x => x.Employee_work_fri == "Work");
                                }
                                break;
                            case DayOfWeek.Saturday:
                                if (this.pos.company.Company_sat == "Open")
                                {
                                    workEmployeeList = employeeList.FindAll(x => x.Employee_work_sat == "Work");
                                }
                                break;
                            case DayOfWeek.Sunday:
                                if (this.pos.company.Company_sun == "Open")
                                {
                                    workEmployeeList = employeeList.FindAll(x => x.Employee_work_sun == "Work");
                                }
                                break;
                        }

                        foreach (Employee employee in workEmployeeList)
                        {
                            // Style the Time Column
                            /* 
                            Get the work time for today.
                            If the work time of the employee is earlier than the store open time 
                            then use the store time as timeline.

                            *Example *
                            Store Time_________         |----------------|
                            Empployee Work Time_____       |----------------|
                  
                            |----Buffer----|----------------|
                              Time Table Layout
                            */
                            TextBlock employeeName = new TextBlock();
                            employeeName.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                            employeeName.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                            employeeName.FontSize = 13;

                            #region Day Mode Header
                            if (currentViewType == Global.eViewType.DAY)
                            {
                                this.timeslotPanel.ShowGridLines = true;
                                this.timeslotPanel.Visibility = Visibility.Hidden;

                                employeeName.Text = employee.Employee_name;
                                employeeName.TextWrapping = TextWrapping.Wrap;
                            }
                            #endregion Day Mode Header

                            // Adding the nane of the employee in the column header
                            Border EmployeeName = new Border();
                            // The header and the column share cellWidth, so each name sits over
                            // its column.
                            EmployeeName.Height = 40;
                            EmployeeName.Width = cellWidth;
                            EmployeeName.Margin = new Thickness(0);
                            EmployeeName.Padding = new Thickness(0);
                            EmployeeName.BorderThickness = new Thickness(0, 0, 1, 1);
                            EmployeeName.BorderBrush = (Brush)converter.ConvertFrom(BorderColor);
                            EmployeeName.Child = employeeName;

                            stkHorizontal.Children.Add(EmployeeName);
                            //===============================================
                            // stkPanCalendarDay used for the child of Calendar
                            Grid grid = new Grid();
                            grid.Width = cellWidth;

                            stkPanCalendarDay.Children.Add(grid);

                            // Create a Button for a:ppointment Time
                            System.Windows.Controls.Button timeslotBtn = new Button();
                            // The clickable slot takes the full height of the day panel and is
                            // then inset by margins to the employee's own hours.
                            timeslotBtn.Height = Convert.ToDouble(this.stkPanCalendarDay.ActualHeight);
                            timeslotBtn.Width = cellWidth;
                            timeslotBtn.Background = (Brush)converter.ConvertFrom(borderColor);
                            timeslotBtn.Focusable = false;
                            // SetAppointmentTime splits this Tag on '_' and reads the employee id
                            // at index 3, so neither name part may contain '_'.
                            timeslotBtn.Tag = "btn_" + employee.Employee_first_name + "_" + employee.Employee_last_name + "_" + employee.Employee_id;

                            if (this.FindResource("CalendarButton") is System.Windows.Style)
                            {
                                timeslotBtn.Style = this.FindResource("CalendarButton") as System.Windows.Style;
                            }

                            // PreviewMouseLeftButtonDown records the Y on press, before Click
                            // fires on release; SetAppointmentTime then turns that Y into an hour.
                            timeslotBtn.Click += new RoutedEventHandler(SetAppointmentTime);
                            timeslotBtn.PreviewMouseLeftButtonDown += PreviewMouseLeftButtonDown;

                            // These locals hide the startTime and endTime properties for the rest
                            // of the loop body and hold the employee's working hours for the day.
                            // Both stay zero when that day's start or end is unset.
                            TimeSpan startTime = default(TimeSpan), endTime = default(TimeSpan), startTimeSpan, endTimeSpan;

                            WorkTime workTime = new WorkTime();

                            switch (currentDate.DayOfWeek)
                            {
                                case DayOfWeek.Monday:
                                    if ((employee.Employee_work_mon_start != default(DateTime)) && (employee.Employee_work_mon_end != default(DateTime)))
                                    {
                                        startTime = new TimeSpan(employee.Employee_work_mon_start.Hour, employee.Employee_work_mon_start.Minute, employee.Employee_work_mon_start.Second);
                                        endTime = new TimeSpan(employee.Employee_work_mon_end.Hour, employee.Employee_work_mon_end.Minute, employee.Employee_work_mon_end.Second);
                                    }
                                    endTime.Subtract(startTime);
                                    workTime = workTimeList.Find(x => x.DayOfWeek == DayOfWeek.Monday);
                                    break;
                                case DayOfWeek.Tuesday:
                                    if ((employee.Employee_work_tue_start != default(DateTime)) && (employee.Employee_work_tue_end != default(DateTime)))
                                    {
                                        startTime = new TimeSpan(employee.Employee_work_tue_start.Hour, employee.Employee_work_tue_start.Minute, employee.Employee_work_tue_start.Second);
                                        endTime = new TimeSpan(employee.Employee_work_tue_end.Hour, employee.Employee_work_tue_end.Minute, employee.Employee_work_tue_end.Second);
                                    }
                                    endTime.Subtract(startTime);
                                    workTime = workTimeList.Find(x => x.DayOfWeek == DayOfWeek.Tuesday);
                                    break;
                                case DayOfWeek.Wednesday:
                                    if ((employee.Employee_work_wed_start != default(DateTime)) && (employee.Employee_work_wed_end != default(DateTime)))
                                    {
                                        startTime = new TimeSpan(employee.Employee_work_wed_start.Hour, employee.Employee_work_wed_start.Minute, employee.Employee_work_wed_start.Second);
                                        endTime = new TimeSpan(employee.Employee_work_wed_end.Hour, employee.Employee_work_wed_end.Minute, employee.Employee_work_wed_end.Second);
                                    }
                                    endTime.Subtract(startTime);
                                    workTime = workTimeList.Find(x => x.DayOfWeek == DayOfWeek.Wednesday);
                                    break;
                                case DayOfWeek.Thursday:
                                    if ((employee.Employee_work_thu_start != default(DateTime)) && (employee.Employee_work_thu_end != default(DateTime)))
                                    {
                                        startTime = new TimeSpan(employee.Employee_work_thu_start.Hour, employee.Employee_work_thu_start.Minute, employee.Employee_work_thu_start.Second);
                                        endTime = new TimeSpan(employee.Employee_work_thu_end.Hour, employee.Employee_work_thu_end.Minute, employee.Employee_work_thu_end.Second);
                                    }
                                    endTime.Subtract(startTime);
                                    workTime = workTimeList.Find(x => x.DayOfWeek == DayOfWeek.Thursday);
                                    break;
                                case DayOfWeek.Friday:
                                    if ((employee.Employee_work_fri_start != default(DateTime)) && (employee.Employee_work_fri_end != default(DateTime)))
                                    {
                                        startTime = new TimeSpan(employee.Employee_work_fri_start.Hour, employee.Employee_work_fri_start.Minute, employee.Employee_work_fri_start.Second);
                                        endTime = new TimeSpan(employee.Employee_work_fri_end.Hour, employee.Employee_work_fri_end.Minute, employee.Employee_work_fri_end.Second);
                                    }
                                    endTime.Subtract(startTime);
                                    workTime = workTimeList.Find(x => x.DayOfWeek == DayOfWeek.Friday);
                                    break;
                                case DayOfWeek.Saturday:
                                    if ((employee.Employee_work_sat_start != default(DateTime)) && (employee.Employee_work_sat_end != default(DateTime)))
                                    {
                                        startTime = new TimeSpan(employee.Employee_work_sat_start.Hour, employee.Employee_work_sat_start.Minute, employee.Employee_work_sat_start.Second);
                                        endTime = new TimeSpan(employee.Employee_work_sat_end.Hour, employee.Employee_work_sat_end.Minute, employee.Employee_work_sat_end.Second);
                                    }
                                    endTime.Subtract(startTime);
                                    workTime = workTimeList.Find(x => x.DayOfWeek == DayOfWeek.Saturday);
                                    break;
                                case DayOfWeek.Sunday:
                                    if ((employee.Employee_work_sun_start != default(DateTime)) && (employee.Employee_work_sun_end != default(DateTime)))
                                    {
                                        startTime = new TimeSpan(employee.Employee_work_sun_start.Hour, employee.Employee_work_sun_start.Minute, employee.Employee_work_sun_start.Second);
                                        endTime = new TimeSpan(employee.Employee_work_sun_end.Hour, employee.Employee_work_sun_end.Minute, employee.Employee_work_sun_end.Second);
                                    }
                                    endTime.Subtract(startTime);
                                    workTime = workTimeList.Find(x => x.DayOfWeek == DayOfWeek.Sunday);
                                    break;
                            }

                            // The store's hours for the day: opening on the hour, closing with its
                            // minutes kept and its seconds dropped, in either branch below.
                            startTimeSpan = new TimeSpan(workTime.OpenTime.Hour, 0, 0);
                            if (workTime.CloseTime.Minute == 0)
                            {
                                endTimeSpan = new TimeSpan(workTime.CloseTime.Hour, 0, 0);
                            }
                            else
                            {
                                endTimeSpan = new TimeSpan(workTime.CloseTime.Hour, workTime.CloseTime.Minute, 0);
                            }

                            // Per-minute height for the insets, equal to heightPerMinute from
                            // initGlobalValue.
                            double heihtPerMinute = heightPerHour / 60;

                            // The top inset is the employee's start minus store opening; the
                            // bottom inset is store closing minus the employee's end. With 100 px
                            // per hour, store 9:00 to 18:00 and employee 10:30 to 17:00, the top
                            // of 1 h 30 min gives 150 and the bottom of 1 h gives 100.
                            TimeSpan dayTimeInterval = startTime.Subtract(startTimeSpan);
                            TimeSpan dayTimeInterval_2 = endTimeSpan.Subtract(endTime);

                            double topMargin = (dayTimeInterval.Hours * heightPerHour) + (dayTimeInterval.Minutes * heihtPerMinute);
                            double bottomMargin = (dayTimeInterval_2.Hours * heightPerHour) + (dayTimeInterval_2.Minutes * heihtPerMinute);

                            timeslotBtn.Margin = new Thickness(0, topMargin, 0, bottomMargin);

                            // Adding the button in the grid
                            grid.Children.Add(timeslotBtn);

                            // Creating a Employee Timeslot Panel
                            // Day(Column) Mode
                            TimeslotPanel empTimeslotPanel = new TimeslotPanel();
                            empTimeslotPanel.Name = "EmpTimeslotPanel" + employee.Employee_id;
                            empTimeslotPanel.ShowGridLines = false;

                            // Each employee's panel spans the current day and the store's hours
                            // for that day.
                            empTimeslotPanel.DateRange.Start = this.GetCurrentDay();
                            empTimeslotPanel.DateRange.End = this.GetCurrentDay().Add(TimeSpan.FromDays(1));

                            empTimeslotPanel.TimeRange.Start = startTimeSpan;
                            empTimeslotPanel.TimeRange.End = endTimeSpan;
                            
                            // Checking if the appointment time is taken or not
                            foreach (Appointment appointment in tmpAppointmentList)
                            {
                                #region create a new Appointment item
                                // Every appointment of this employee in the working list is added,
                                // whatever its date, carrying its start and end as attached
                                // TimeslotPanel values. Drawing from the working list shows the
                                // edited appointment at its unsaved time.
                                if (employee.Employee_id == appointment.Appointment_employee_id)
                                {
                                    Border newAppointmentItem = new Border();
                                    newAppointmentItem.Tag = "brd_" + employee.Employee_first_name + employee.Employee_last_name + employee.Employee_id;

                                    // Each known status gets its own background and border pair;
                                    // any other status keeps the Border's defaults.
                                    switch (appointment.Appointment_status)
                                    {
                                        case "Appointment":
                                            newAppointmentItem.Background = (Brush)converter.ConvertFrom("#FF1afe6a");
                                            newAppointmentItem.BorderBrush = (Brush)converter.ConvertFrom("Blue");
                                            break;
                                        case "Waiting":
                                            newAppointmentItem.Background = (Brush)converter.ConvertFrom("#FFfd1dfd");
                                            newAppointmentItem.BorderBrush = (Brush)converter.ConvertFrom("Cyan");
                                            break;
                                        case "Entry":
                                            newAppointmentItem.Background = (Brush)converter.ConvertFrom("#FF00fcff");
                                            newAppointmentItem.BorderBrush = (Brush)converter.ConvertFrom("Green");
                                            break;
                                        case "Done":
                                            newAppointmentItem.Background = (Brush)converter.ConvertFrom("#FFff0000");
                                            newAppointmentItem.BorderBrush = (Brush)converter.ConvertFrom("Black");
                                            break;
                                        case "Paid":
                                            newAppointmentItem.Background = (Brush)converter.ConvertFrom("YELLOW");
                                            newAppointmentItem.BorderBrush = (Brush)converter.ConvertFrom("Black");
                                            break;
                                    }

                                    // Calculating the actual time and display the item with corresponding width and height
                                    double startTimeByHour = Convert.ToDouble(appointment.Appointment_startTime.Hour);
                                    double startTimeByMinute = Convert.ToDouble(appointment.Appointment_startTime.Minute) * 1 / 60;
                                    double startTimeDecimal = startTimeByHour + startTimeByMinute;

                                    double endTimeByHour = Convert.ToDouble(appointment.Appointment_endTime.Hour);
                                    double endTimeByMinute = Convert.ToDouble(appointment.Appointment_endTime.Minute) * 1 / 60;
                                    double endTimeDecimal = endTimeByHour + endTimeByMinute;

                                    double itemDutation = endTimeDecimal - startTimeDecimal;

                                    // The height is the item's share of the day. On a 950 px panel
                                    // over 9.5 hours, 1.25 hours is 125 px, drawn 2 px smaller in
                                    // each direction because of the 1 px margin on every side.
                                    double itemHeight = stkPanCalendarDay.ActualHeight * itemDutation / cntTimeslot;

                                    newAppointmentItem.BorderThickness = new Thickness(1);
                                    newAppointmentItem.Margin = new Thickness(1, 1, 1, 1);
                                    newAppointmentItem.Width = cellWidth - 2;
                                    newAppointmentItem.Height = itemHeight - 2;

                                    // set the attached property for the start time and end time of a new appointment item
                                    // and set it to the eid column
                                    newAppointmentItem.SetValue(TimeslotPanel.StartTimeProperty, appointment.Appointment_startTime);

                                    // An appointment that runs past closing has closing time, on
                                    // its own date, attached as its end, so the attached end never
                                    // passes closing.
                                    if (endTimeSpan < new TimeSpan(appointment.Appointment_endTime.Hour, appointment.Appointment_endTime.Minute, 0))
                                    {
                                        newAppointmentItem.SetValue(TimeslotPanel.EndTimeProperty,
                                            new DateTime(appointment.Appointment_endTime.Year, appointment.Appointment_endTime.Month, 
                                                appointment.Appointment_endTime.Day, endTimeSpan.Hours, endTimeSpan.Minutes, 0));
                                    }
                                    else
                                    {
                                        newAppointmentItem.SetValue(TimeslotPanel.EndTimeProperty, appointment.Appointment_endTime);
                                    }

                                    // Add the event action, change the vinding
                                    newAppointmentItem.MouseLeftButtonDown += SelectAppointment_Click;

                                    // Creating a item componenet
                                    TextBlock appiontmentCustomerName = new TextBlock();

                                    appiontmentCustomerName.Text = appointment.Appointment_customer_name;
                                    appiontmentCustomerName.TextWrapping = TextWrapping.Wrap;
                                    appiontmentCustomerName.FontWeight = FontWeights.Bold;
                                    appiontmentCustomerName.FontSize = 12;
                                    appiontmentCustomerName.Padding = new Thickness(2, 0, 0, 0);
                                    appiontmentCustomerName.TextTrimming = TextTrimming.CharacterEllipsis;
                                    // check size of text (customer name) by putting infinity
                                    appiontmentCustomerName.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
                                    // setting up the customer name by desired size
                                    appiontmentCustomerName.Height = appiontmentCustomerName.DesiredSize.Height;

                                    // Initializing the appointment service text block
                                    TextBlock appiontmentServices = new TextBlock();
                                    appiontmentServices.FontSize = 12;
                                    appiontmentServices.Margin = new Thickness(5, 0, 1, 1);

                                    // If the size of appointment (border) is smaller than customer desire height
                                    // then it sets the services height to zero when services are not properly displayed
                                    if (itemHeight <= appiontmentCustomerName.DesiredSize.Height - 2)
                                    {
                                        // An item too short for even the name gets a zero-height
                                        // service line.
                                        appiontmentServices.Height = 0;
                                    }

                                    string serviceStr = "";
                                    foreach (AppointmentDetail tmpValue in appointment.AppointmentDetailList)
                                    {
                                        // Only details whose Appointment_id matches are listed,
                                        // joined with ", ", which also follows the last name.
                                        if (tmpValue.Appointment_id == appointment.Appointment_id)
                                        {
                                            serviceStr += tmpValue.Service_name + ", ";
                                        }
                                    }
                                    appiontmentServices.Text += serviceStr;
                                    appiontmentServices.TextWrapping = TextWrapping.WrapWithOverflow;
                                    appiontmentServices.TextTrimming = TextTrimming.CharacterEllipsis;
                                    appiontmentServices.Name = "empID_" + employee.Employee_id.ToString();
                                    appiontmentServices.Tag = appointment.Appointment_startTime;

                                    // Adding name and services on the appointment item
                                    StackPanel appointmentItems = new StackPanel();
                                    appointmentItems.HorizontalAlignment = HorizontalAlignment.Left;
                                    appointmentItems.Children.Add(appiontmentCustomerName);
                                    appointmentItems.Children.Add(appiontmentServices);

                                    // Adding item in the new appointment item
                                    newAppointmentItem.Child = appointmentItems;

                                    // Adding a new appointment item in the Panel
                                    empTimeslotPanel.Children.Add(newAppointmentItem);
                                }
                                #endregion  create a new Appointment item
                            }
                            // The panel sits over the slot button in the same grid cell, added
                            // after it.
                            grid.Children.Add(empTimeslotPanel);
                        }

                    }
                    catch (Exception exception)
                    {
                        MyMessageBox.Show(exception.Message, "Error : Render", MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                }
                #endregion if it is a day mode

                // The header date is refreshed on every redraw.
                PutOnHeader();
            }
            catch(Exception exception)
            {
                MyMessageBox.Show(exception.Message, MyMessageBox.STR_ERROR + " : RenderOnBodyOfTimeItem", 
                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        // Appointment item clicked
        private void SelectAppointment_Click(object sender, MouseButtonEventArgs e)
        {
            try
            {
                string tagName = (e.Source as FrameworkElement).Name;
            }
            catch(Exception exception)
            {
                MyMessageBox.Show(exception.Message, MyMessageBox.STR_ERROR + " : SelectAppointment_Click",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Sets DAY view before reading CntHorizontalCell, so the date range runs from the week
        /// start for one day per employee. Adding timeslotPanel to the grid works only once, since
        /// an element cannot have two parents; Load_TimePanel is the only caller here.
        /// </summary>
        private void setTimeslotPanel()
        {
            try
            {
                this.currentViewType = Global.eViewType.DAY;

                timeslotPanel.DateRange.Start = this.GetFirstDayOfWeek();
                timeslotPanel.DateRange.End = this.GetFirstDayOfWeek().Add(TimeSpan.FromDays(CntHorizontalCell));

                this.grdTimeslotPanel.Children.Add(this.timeslotPanel);

            }
            catch(Exception exception)
            {
                MyMessageBox.Show(exception.Message, MyMessageBox.STR_ERROR + " : setTimeslotPanel", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        // Add a appointment item 
        private void addCalendarViewItems(DateTime startDateTime, DateTime endDateTime)
        {
            try
            {
                // Adds a plain red block to the shared timeslotPanel, carrying its start and end
                // as attached values.
                Border CalendarViewItem = new Border();
                CalendarViewItem.Background = Brushes.Red;
                CalendarViewItem.SetValue(TimeslotPanel.StartTimeProperty, startDateTime);
                CalendarViewItem.SetValue(TimeslotPanel.EndTimeProperty, endDateTime);
                
                this.timeslotPanel.Children.Add(CalendarViewItem);
              }
            catch(Exception exception)
            {
                MyMessageBox.Show(exception.Message, MyMessageBox.STR_ERROR + " : addCalendarViewItems", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
        // Get the number of time slot per hours
        private double getTimeslotHours(DateTime openTime, DateTime closeTime)
        {
            double dutationTime = 0;
            try
            {
                // Hours between opening and closing as a decimal: 9:00 to 18:30 gives 18.5 - 9.0 =
                // 9.5.
                dutationTime = (closeTime.Hour + (closeTime.Minute) / 60.0) - (openTime.Hour + (openTime.Minute) / 60.0);
            }
            catch(Exception exception)
            {
                MyMessageBox.Show(exception.Message, MyMessageBox.STR_ERROR + " : getTimeslotHours",MessageBoxButton.OK, MessageBoxImage.Hand);
            }

            return dutationTime;
        }

        // Get the number of time slot per mintue
        private int getTimeslotMinutes(DateTime openTime, DateTime closeTime)
        {
            int dutationTime = 0;
            try
            {
                // Counts hour rows and adds one for a closing time with minutes: 9:00 to 18:30
                // gives 10, and 9:00 to 18:00 gives 9.
                dutationTime = closeTime.Minute > 0 ? 
                    (closeTime.Hour - openTime.Hour) + 1 : (closeTime.Hour - openTime.Hour);
            }
            catch(Exception exception)
            {
                MyMessageBox.Show(exception.Message, MyMessageBox.STR_ERROR + " : getTimeslotMinutes",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            return dutationTime;
        }

        // Get the first day of the week
        private DateTime GetFirstDayOfWeek()
        {
            DateTime firstDatetime = new DateTime();
            try
            {
                // Days back to the culture's first weekday, using the enum values Sunday 0 to
                // Saturday 6. With Sunday first, a Wednesday gives 3. With Monday first, a Sunday
                // gives 0 - 1 = -1, which wraps to 6.
                int days = CurrentDate.DayOfWeek - System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
                if (days < 0)
                {
                    days = 7 + days;
                }
                DateTime dayOfWeek = this.CurrentDate.AddDays(-days);
                // Returned at midnight, without the time of day.
                firstDatetime = new DateTime(dayOfWeek.Year, dayOfWeek.Month, dayOfWeek.Day);
            }
            catch(Exception exception)
            {
                MyMessageBox.Show(exception.Message, MyMessageBox.STR_ERROR + " : GetFirstDayOfWeek",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }

            return firstDatetime;
        }

        //Get the current day
        private DateTime GetCurrentDay()
        {
            // Midnight of the current date; the employee panels use it as their day start.
            return new DateTime(CurrentDate.Year, CurrentDate.Month, CurrentDate.Day);
        }

        /// <summary>
        /// Header and grid redraw used by the CurrentDate setter; RenderOnBodyOfTimeItem also sets
        /// the header at its end.
        /// </summary>
        private void renderDate()
        {
            PutOnHeader();
            RenderOnBodyOfTimeItem();
        }
        
        // Get the current date
        public DateTime CurrentDate
        {
            get
            {
                return this.currentDate;
            }
            set
            {
                // Every assignment redraws the grid at once and then focuses CalendarDay. The week
                // steps below therefore redraw before they adjust the date range.
                this.currentDate = value;
                this.renderDate();

                this.CalendarDay.Focus();
            }
        }

        //Move to the next Day
        public void OnExecutedNextDay()
        {
            this.CurrentDate += TimeSpan.FromDays(1.0);
        }

        // Get back to the previous day
        public void OnExecutedPrevDay()
        {
            this.CurrentDate += TimeSpan.FromDays(-1.0);
        }

        // Move to the next week
        public void OnExecutedNextWeek()
        {
            this.CurrentDate += TimeSpan.FromDays(7.0);
            // The date range is set after the redraw the setter already did, running from the new
            // week start for CntHorizontalCell days.
            this.setDateRangeOfTimeslotPanel(this.GetFirstDayOfWeek(), this.GetFirstDayOfWeek().Add(TimeSpan.FromDays((double)this.CntHorizontalCell)));
        }

        //Move back to the previous week
        public void OnExecutedPrevWeek()
        {
            this.CurrentDate += TimeSpan.FromDays(-7.0);
            this.setDateRangeOfTimeslotPanel(this.GetFirstDayOfWeek(), this.GetFirstDayOfWeek().Add(TimeSpan.FromDays((double)this.CntHorizontalCell)));
        }

        // Puting the date of header
        public void PutOnHeader()
        {
            // Shows the month, day and year with the weekday name taken from DayOfWeek, whose text
            // does not follow the culture.
            this.txtBlkCurrentDay.Text = string.Format("{0:MMM dd, yyyy} ({1})", this.CurrentDate, this.CurrentDate.DayOfWeek);
        }

        // Select one hour slot on appintmenet time
        private int selectHourSlot(double buttonHeight)
        {
            // Turns the press position into an hour offset from opening. A 950 px button over 9.5
            // hours gives 100 px per hour, so a press at Y 430 gives 4, which is hour 13 with a
            // 9:00 opening. This overwrites the heightPerHour field until initGlobalValue sets it
            // again.
            heightPerHour = Convert.ToDouble(buttonHeight / cntTimeslot);
            int point = (int)(this.posYInButton / heightPerHour);

            return point;
        }

        // Left mouse button pressed
        private void PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Measured against grdTimeslotPanel; selectHourSlot reads the Y.
                this.referencePoint = e.GetPosition(this.grdTimeslotPanel);
                this.posYInButton = this.referencePoint.Y;
            }
            catch(Exception exception)
            {
                MyMessageBox.Show(exception.Message, MyMessageBox.STR_ERROR + " : PreviewMouseLeftButtonDown",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

         // Add a new Appointment 
        private void AddAppointment(object sender, RoutedEventArgs e)
        {
            try
            {
                // Opens the new-appointment window for the pressed hour of an employee. The
                // employee id comes from the fourth '_' part of the source element's Name, and a
                // name with fewer parts throws into the catch.
                Appointment tmpApp = new Appointment();
                FrameworkElement element = e.Source as FrameworkElement;
                tmpApp.Appointment_subject = "Subject  " + element.Name + "  " + element.Tag;

                double buttonHeight = Convert.ToDouble(((System.Windows.Controls.Button)sender).Height);
                int houridx = openTime.Hour + this.selectHourSlot(buttonHeight);

                string[] tagToken = null;
                char[] delim = { '_' };
                tagToken = element.Name.Split(delim);
                int employeeID = Convert.ToInt32(tagToken[3]);
                String firstName = tagToken[1];
                String lastName = tagToken[2];

                tmpApp.Appointment_startTime = new DateTime(
                    CurrentDate.Year,
                    CurrentDate.Month,
                    CurrentDate.Day,
                    houridx, 0, 0);
               
                // Compares against the start of the current hour today, so a slot in the current
                // hour is still allowed and any earlier one is refused.
                if (tmpApp.Appointment_startTime < new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day,
                                                  DateTime.Now.Hour, 0, 0))
                {
                    MyMessageBox.Show("Reservations cannot be made.", "", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
                //add Appointment
                AppointmentNewWindow appintmentNewWindow = new AppointmentNewWindow();

                appintmentNewWindow.pos = this.pos;
                appintmentNewWindow.selectedEmployee = employeeList.Find(x => x.Employee_id == employeeID);
                appintmentNewWindow.startTime = new DateTime(
                    CurrentDate.Year,
                    CurrentDate.Month,
                    CurrentDate.Day,
                    houridx, 0, 0);
                appintmentNewWindow.timePerHour = timePerHour;
                appintmentNewWindow.openTime = openTime;
                appintmentNewWindow.closeTime = closeTime;
                appintmentNewWindow.BuildTimeComboBox(tmpApp.Appointment_startTime, tmpApp.Appointment_endTime);

                appintmentNewWindow.ShowDialog();
                
                // After the dialog closes, the grid is redrawn and a block is added to the shared
                // panel from the new window's composed times.
                RenderOnBodyOfTimeItem();
                addCalendarViewItems(appintmentNewWindow.ComposeStartTime(), appintmentNewWindow.ComposeEndTime());
            }
            catch(Exception exception)
            {
                MyMessageBox.Show(exception.Message, MyMessageBox.STR_ERROR + " : AddAppointment",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        // Set appointment time
        private void SetAppointmentTime(object sender, RoutedEventArgs e)
        {
            try
            {
                // Moves the appointment to the pressed hour in the pressed employee's column on
                // CurrentDate, keeping the chosen duration. The new start is always on the hour.
                FrameworkElement element = e.Source as FrameworkElement;

                double buttonHeight = Convert.ToDouble(((System.Windows.Controls.Button)sender).Height);
                int houridx = openTime.Hour + this.selectHourSlot(buttonHeight);

                string[] tagToken = null;
                char[] delim = { '_' };
                // The Tag set in RenderOnBodyOfTimeItem reads btn_first_last_id, so index 3 is the
                // id.
                tagToken = element.Tag.ToString().Split(delim);

                // get the employee ID from the appointment item
                int employeeID = Convert.ToInt32(tagToken[3]);
                String firstName = tagToken[1];
                String lastName = tagToken[2];
                Employee slotEmployee = employeeList.Find(x => x.Employee_id == employeeID);
                // The employee is changed on the clone only after the time checks pass, so a
                // rejected time keeps the current employee.

                // Change the appointment time
                double serviceTime = Convert.ToDouble(((RadComboBoxItem)comBoxDuration.SelectedItem).Tag);

                DateTime startTime = new DateTime(
                    CurrentDate.Year,
                    CurrentDate.Month,
                    CurrentDate.Day,
                    houridx, 0, 0);

                // Duration works as in the combos. With 12 steps, 30 Min is 0.498 hours, or 29.88
                // minutes, and one minute more puts a 13:00 start's end at 13:30:52.8.
                DateTime endTime = startTime.AddHours(serviceTime);
                if (this.pos.posSystemConfig.time_per_hour == 12)
                {
                    endTime = endTime.AddMinutes(1.0);
                }

                // Whole-minute checks as on save: 13:30:52 counts as 13:30, so a 13:30 closing
                // still accepts it.
                if (new DateTime(endTime.Year, endTime.Month, endTime.Day, endTime.Hour, endTime.Minute, 0) >
                    new DateTime(endTime.Year, endTime.Month, endTime.Day, closeTime.Hour, closeTime.Minute, 0))
                {
                    MyMessageBox.Show("Select an End Time.", "Warning", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return;
                }
                if (new DateTime(endTime.Year, endTime.Month, endTime.Day, endTime.Hour, endTime.Minute, 0) <=
                    new DateTime(startTime.Year, startTime.Month, startTime.Day, startTime.Hour, startTime.Minute, 0))
                {
                    MyMessageBox.Show("Select a Start/End Time.", "Warning", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return;
                }

                // A start before the current hour of today is refused. CurrentDate decides the
                // day, so a slot on any past day is refused as well.
                if (startTime < new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day,
                                                  DateTime.Now.Hour, 0, 0))
                {
                    MyMessageBox.Show("Reservations cannot be made.", "", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
                // All checks passed, so the employee and times go into the working fields and the
                // clone together, and then the boxes, combos and grid are refreshed.
                selectedEmployee = slotEmployee;
                this.tmpSelectedAppointment.Appointment_employee_id = employeeID;
                this.tmpSelectedAppointment.Appointment_employee_name = selectedEmployee.Employee_name;
                this.startTime = startTime;
                this.endTime = endTime;
               
                // Put the time on the appointment time
                this.tmpSelectedAppointment.Appointment_startTime = this.startTime;
                this.tmpSelectedAppointment.Appointment_endTime = this.endTime;

                setEmployeeBox();
                setAppintmentTime();
                RenderOnBodyOfTimeItem();
            }
            catch(Exception exception)
            {
                MyMessageBox.Show(exception.Message, MyMessageBox.STR_ERROR + " : SetAppointmentTime",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        // Set the appointment time range
        private void setDateRangeOfTimeslotPanel(DateTime startDate, DateTime endDate)
        {
            try
            {
                // Replaces DateRange with a new object rather than changing the existing one.
                this.timeslotPanel.DateRange = new DateRange
                {
                    Start = startDate,
                    End = endDate
                };
            }
            catch(Exception exception)
            {
                MyMessageBox.Show(exception.Message, MyMessageBox.STR_ERROR + " : setDateRangeOfTimeslotPanel",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        // Set the current date range
        private void setDateOfTimeslotPanel(TimeslotPanel empTimeslotPanel, DateTime theDate)
        {
            try
            {
                // One day, from theDate to theDate plus one day.
                empTimeslotPanel.DateRange = new DateRange
                {
                    Start = theDate,
                    End = theDate.AddDays(1),
                };
            }
            catch(Exception exception)
            {
                MyMessageBox.Show(exception.Message, MyMessageBox.STR_ERROR + " : setDateOfTimeslotPanel",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        // Day/Week button click event handling
        private void ExecuteDayWeekButton(object sender, RoutedEventArgs e)
        {
            try
            {
                // Button names other than btnDay and btnWeek keep the current view.
                var button_name = (e.Source as FrameworkElement).Name;
                switch (button_name)
                {
                    case "btnDay":
                        this.currentViewType = Global.eViewType.DAY;
                        break;
                    case "btnWeek":
                        this.currentViewType = Global.eViewType.WEEK;
                        break;
                }

                if (this.currentViewType == Global.eViewType.DAY)
                {
                    // DAY view shows one day from the week start; WEEK view shows one day per open
                    // weekday. RenderOnBodyOfTimeItem builds columns only in DAY view, so after
                    // WEEK the column area stays empty.
                    this.setDateRangeOfTimeslotPanel(this.GetFirstDayOfWeek(), this.GetFirstDayOfWeek().AddDays(1));
                }
                else
                {
                    this.setDateRangeOfTimeslotPanel(this.GetFirstDayOfWeek(), this.GetFirstDayOfWeek().Add(TimeSpan.FromDays((double)CntHorizontalCell)));
                }

                this.PutOnHeader();
                this.RenderOnBodyOfTimeItem();

            }
            catch(Exception exception)
            {
                MyMessageBox.Show(exception.Message, MyMessageBox.STR_ERROR + " : ExecuteDayWeekButton",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }

            e.Handled = true;
        }

        // Next, Prev button click event handling
        private void ExecuteNextPrevButton(object sender, RoutedEventArgs e)
        {
            try
            {
                string name = (e.Source as FrameworkElement).Name;
                switch (name)
                {
                    case "btnPrev":
                        // Steps back a day or a week. The CurrentDate setter already redraws, and
                        // the calls after the switch redraw again and update LblToday.
                        if (this.currentViewType == Global.eViewType.WEEK)
                        {
                            this.OnExecutedPrevWeek();
                        }
                        else if (this.currentViewType == Global.eViewType.DAY)
                        {
                            this.OnExecutedPrevDay();
                        }
                        SkipHolidayInStore("btnPrev");
                        break;
                    case "btnNext":
                        if (this.currentViewType == Global.eViewType.WEEK)
                        {
                            this.OnExecutedNextWeek();
                        }
                        else if (this.currentViewType == Global.eViewType.DAY)
                        {
                            this.OnExecutedNextDay();
                        }
                        SkipHolidayInStore("btnNext");
                        break;
                }

                this.PutOnHeader();
                this.RenderOnBodyOfTimeItem();
                // LblToday follows the shown date, not the appointment.
                setDateBox();
            }
            catch(Exception exception)
            {
                MyMessageBox.Show(exception.Message, MyMessageBox.STR_ERROR + " : ExecuteNextPrevButton", 
                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            e.Handled = true;
        }

        private void SkipHolidayInStore(string buttonName)
        {
        }

        private void calendar_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        // Go back of the timeslot
        private void btnLeftTimeslot_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Steps by the width captured at load and stops at 0.
                this.currentHorizontal -= this.TimeslotScrollHorizontalOffset;

                if (this.currentHorizontal < 0.0)
                {
                    this.currentHorizontal = 0.0;
                }
                this.scViewerEmployeeTimeSlot.ScrollToHorizontalOffset(this.currentHorizontal);
            }
            catch (Exception exception)
            {
                MyMessageBox.Show(exception.Message, MyMessageBox.STR_ERROR + " : btnLeftTimeslot_Click",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        //Move forward on the timeslot
        private void btnRightTimeslot_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Stops at ScrollableWidth, keeping the tracked offset within range.
                this.currentHorizontal += this.TimeslotScrollHorizontalOffset;

                if (this.currentHorizontal > this.scViewerEmployeeTimeSlot.ScrollableWidth)
                {
                    this.currentHorizontal = this.scViewerEmployeeTimeSlot.ScrollableWidth;
                }
                this.scViewerEmployeeTimeSlot.ScrollToHorizontalOffset(this.currentHorizontal);
            }
            catch (Exception exception)
            {
                MyMessageBox.Show(exception.Message, MyMessageBox.STR_ERROR + " : btnRightTimeslot_Click",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        // Go back to the beginning part of the time slot
        private void btnPrevTimeslot_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Jumps to the start and resets the tracked offset so later steps count from
                // there.
                this.scViewerEmployeeTimeSlot.ScrollToLeftEnd();
                this.currentHorizontal = 0.0;
            }
            catch (Exception exception)
            {
                MyMessageBox.Show(exception.Message, MyMessageBox.STR_ERROR + " : btnPrevTimeslot_Click",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        // Move forward to the timeslot
        private void btnNextTimeslot_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Jumps to the end and sets the tracked offset to match, so a left step starts
                // from the far end.
                this.scViewerEmployeeTimeSlot.ScrollToRightEnd();
                this.currentHorizontal = this.scViewerEmployeeTimeSlot.ScrollableWidth;
            }
            catch (Exception exception)
            {
                MyMessageBox.Show(exception.Message, MyMessageBox.STR_ERROR + " : btnNextTimeslot_Click",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        private void lstBoxWaitingList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        // Keep track of the appointmentment list and display the selected appinment 
        private void listViewItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The sender must be a ListViewItem holding an Appointment. The service names of
                // its matching details, one per line, go to the information window, which this
                // window owns.
                ListViewItem item = sender as ListViewItem;
                Appointment wlApp = (Appointment)item.Content;
                AppointmentInformationWindow window = new AppointmentInformationWindow();
                window.Owner = this;
                window.pos = this.pos;
                window.selectedAppointment = wlApp;
                
                String customerName = "";
                foreach (AppointmentDetail detail in wlApp.AppointmentDetailList)
                {
                    if (detail.Appointment_id == wlApp.Appointment_id)
                    {
                        customerName = customerName + detail.Service_name +  "\r\n";
                    }
                }

                window.servicesName = customerName;
                window.appointmentDetailList = wlApp.AppointmentDetailList;
                window.ShowDialog();
            }
            catch (Exception exception)
            {
                MyMessageBox.Show(exception.Message, MyMessageBox.STR_ERROR + " : listViewItem_MouseDoubleClick",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        private void btnWaitingListUp_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnWaitingListDown_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnSales_Click(object sender, RoutedEventArgs e)
        {
        }

        // Back to the defualt 
        private void btnGoToday_Click(object sender, RoutedEventArgs e)
        {
            // Setting CurrentDate redraws the grid for today, and LblToday is then updated to
            // match. The appointment's own date stays as it is until a slot is clicked.
            this.CurrentDate = DateTime.Now;
            setDateBox();
        }

        // Change the time or service
        private void btnSwitch_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Toggles between the two panels. Status 0 means the time panel is showing, so a
                // click shows the services and relabels the button for the way back.
                if (status == 0)
                {
                    grdServicePanelBox.Visibility = Visibility.Visible;
                    grdTimeslotPanelBox.Visibility = Visibility.Hidden;
                    status = 1;
                    this.lblSwitch.Content = this.sSWITCH_TIME;
                    btnSwitch.Background = Brushes.DodgerBlue;
                }
                else
                {
                    grdServicePanelBox.Visibility = Visibility.Hidden;
                    grdTimeslotPanelBox.Visibility = Visibility.Visible;
                    status = 0;
                    this.lblSwitch.Content = this.sSWITCH_SERVICE;
                    btnSwitch.Background = Brushes.LightPink;
                }
            }
            catch(Exception exception)
            {
                MyMessageBox.Show(exception.Message, MyMessageBox.STR_ERROR + " : btnSwitch_Click",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Called once for each connectable element while the markup loads. Each id stores its
        /// element in a field and, where needed, hooks its handler. Id 1 hooks Loaded, so
        /// Window_Loaded runs when the window is shown. ServiceListView gets its scroll handler
        /// through AddHandler, because ScrollChanged comes from its inner ScrollViewer and routes
        /// up. Any other id marks the content as loaded.
        /// </summary>
        [DebuggerNonUserCode, GeneratedCode("PresentationBuildTasks", "4.0.0.0"), EditorBrowsable(EditorBrowsableState.Never)]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    ((AppointmentEditWindow)target).Loaded += Window_Loaded;
                    return;
                case 2:
                    this.TxtBoxEmployeeID = (TextBlock)target;
                    return;
                case 3:
                    this.TxtBoxEmployeeName = (TextBlock)target;
                    return;
                case 4:
                    this.TxtBoxCustomerID = (TextBlock)target;
                    return;
                case 5:
                    this.TxtBoxCustomerName = (TextBlock)target;
                    return;
                case 6:
                    this.TxtBoxCustomerMobile = (TextBlock)target;
                    return;
                case 7:
                    this.LblToday = (Label)target;
                    return;
                case 8:
                    this.comBoxStartHour = (RadComboBox)target;
                    return;
                case 9:
                    this.comBoxStartMinute = (RadComboBox)target;
                    return;
                case 10:
                    this.comBoxDuration = (RadComboBox)target;
                    return;
                case 11:
                    this.comBoxEndHour = (RadComboBox)target;
                    return;
                case 12:
                    this.comBoxEndMinute = (RadComboBox)target;
                    return;
                case 13:
                    this.btnSwitch = (Button)target;
                    this.btnSwitch.Click += btnSwitch_Click;
                    return;
                case 14:
                    this.lblSwitch = (Label)target;
                    return;
                case 15:
                    this.btnClose = (Button)target;
                    this.btnClose.Click += btnClose_Click;
                    return;
                case 16:
                    this.grdTimeslotPanelBox = (Grid)target;
                    return;
                case 17:
                    this.btnPrev = (RepeatButton)target;
                    this.btnPrev.Click += ExecuteNextPrevButton;
                    return;
                case 18:
                    this.btnNext = (RepeatButton)target;
                    this.btnNext.Click += ExecuteNextPrevButton;
                    return;
                case 19:
                    this.btnGoToday = (Button)target;
                    this.btnGoToday.Click += btnGoToday_Click;
                    return;
                case 20:
                    this.txtBlkCurrentDay = (TextBlock)target;
                    return;
                case 21:
                    this.btnLeftTimeslot = (RepeatButton)target;
                    this.btnLeftTimeslot.Click += btnLeftTimeslot_Click;
                    return;
                case 22:
                    this.btnRightTimeslot = (RepeatButton)target;
                    this.btnRightTimeslot.Click += btnRightTimeslot_Click;
                    return;
                case 23:
                    this.TimeTable = (Grid)target;
                    return;
                case 24:
                    this.CalendarLedger = (Grid)target;
                    return;
                case 25:
                    this.stkPanCalendarLedger = (StackPanel)target;
                    return;
                case 26:
                    this.CalendarDay = (Grid)target;
                    return;
                case 27:
                    this.scViewerEmployeeTimeSlot = (ScrollViewer)target;
                    return;
                case 28:
                    this.stkHorizontal = (StackPanel)target;
                    return;
                case 29:
                    this.stkPanCalendarDay = (StackPanel)target;
                    return;
                case 30:
                    this.stkTimeslotPanel = (StackPanel)target;
                    return;
                case 31:
                    this.grdTimeslotPanel = (Grid)target;
                    return;
                case 32:
                    this.grdServicePanelBox = (Grid)target;
                    return;
                case 33:
                    this.btnServices = (Grid)target;
                    return;
                case 34:
                    this.btnSvc11 = (Button)target;
                    this.btnSvc11.Click += btnSvc11_Click;
                    return;
                case 35:
                    this.btnSvc21 = (Button)target;
                    this.btnSvc21.Click += btnSvc21_Click;
                    return;
                case 36:
                    this.btnSvc31 = (Button)target;
                    this.btnSvc31.Click += btnSvc31_Click;
                    return;
                case 37:
                    this.btnSvc41 = (Button)target;
                    this.btnSvc41.Click += btnSvc41_Click;
                    return;
                case 38:
                    this.btnSvc51 = (Button)target;
                    this.btnSvc51.Click += btnSvc51_Click;
                    return;
                case 39:
                    this.btnSvc12 = (Button)target;
                    this.btnSvc12.Click += btnSvc12_Click;
                    return;
                case 40:
                    this.btnSvc22 = (Button)target;
                    this.btnSvc22.Click += btnSvc22_Click;
                    return;
                case 41:
                    this.btnSvc32 = (Button)target;
                    this.btnSvc32.Click += btnSvc32_Click;
                    return;
                case 42:
                    this.btnSvc42 = (Button)target;
                    this.btnSvc42.Click += btnSvc42_Click;
                    return;
                case 43:
                    this.btnSvc52 = (Button)target;
                    this.btnSvc52.Click += btnSvc52_Click;
                    return;
                case 44:
                    this.btnSvc13 = (Button)target;
                    this.btnSvc13.Click += btnSvc13_Click;
                    return;
                case 45:
                    this.btnSvc23 = (Button)target;
                    this.btnSvc23.Click += btnSvc23_Click;
                    return;
                case 46:
                    this.btnSvc33 = (Button)target;
                    this.btnSvc33.Click += btnSvc33_Click;
                    return;
                case 47:
                    this.btnSvc43 = (Button)target;
                    this.btnSvc43.Click += btnSvc43_Click;
                    return;
                case 48:
                    this.btnSvc53 = (Button)target;
                    this.btnSvc53.Click += btnSvc53_Click;
                    return;
                case 49:
                    this.btnSvc14 = (Button)target;
                    this.btnSvc14.Click += btnSvc14_Click;
                    return;
                case 50:
                    this.btnSvc24 = (Button)target;
                    this.btnSvc24.Click += btnSvc24_Click;
                    return;
                case 51:
                    this.btnSvc34 = (Button)target;
                    this.btnSvc34.Click += btnSvc34_Click;
                    return;
                case 52:
                    this.btnSvc44 = (Button)target;
                    this.btnSvc44.Click += btnSvc44_Click;
                    return;
                case 53:
                    this.btnSvc54 = (Button)target;
                    this.btnSvc54.Click += btnSvc54_Click;
                    return;
                case 54:
                    this.btnSvc15 = (Button)target;
                    this.btnSvc15.Click += btnSvc15_Click;
                    return;
                case 55:
                    this.btnSvc25 = (Button)target;
                    this.btnSvc25.Click += btnSvc25_Click;
                    return;
                case 56:
                    this.btnSvc35 = (Button)target;
                    this.btnSvc35.Click += btnSvc35_Click;
                    return;
                case 57:
                    this.btnSvc45 = (Button)target;
                    this.btnSvc45.Click += btnSvc45_Click;
                    return;
                case 58:
                    this.btnSvc55 = (Button)target;
                    this.btnSvc55.Click += btnSvc55_Click;
                    return;
                case 59:
                    this.btnSvc16 = (Button)target;
                    this.btnSvc16.Click += btnSvc16_Click;
                    return;
                case 60:
                    this.btnSvc26 = (Button)target;
                    this.btnSvc26.Click += btnSvc26_Click;
                    return;
                case 61:
                    this.btnSvc36 = (Button)target;
                    this.btnSvc36.Click += btnSvc36_Click;
                    return;
                case 62:
                    this.btnSvc46 = (Button)target;
                    this.btnSvc46.Click += btnSvc46_Click;
                    return;
                case 63:
                    this.btnSvc56 = (Button)target;
                    this.btnSvc56.Click += btnSvc56_Click;
                    return;
                case 64:
                    this.btnSvc17 = (Button)target;
                    this.btnSvc17.Click += btnSvc17_Click;
                    return;
                case 65:
                    this.btnSvc27 = (Button)target;
                    this.btnSvc27.Click += btnSvc27_Click;
                    return;
                case 66:
                    this.btnSvc37 = (Button)target;
                    this.btnSvc37.Click += btnSvc37_Click;
                    return;
                case 67:
                    this.btnSvc47 = (Button)target;
                    this.btnSvc47.Click += btnSvc47_Click;
                    return;
                case 68:
                    this.btnSvc57 = (Button)target;
                    this.btnSvc57.Click += btnSvc57_Click;
                    return;
                case 69:
                    this.btnSvc18 = (Button)target;
                    this.btnSvc18.Click += btnSvc18_Click;
                    return;
                case 70:
                    this.btnSvc28 = (Button)target;
                    this.btnSvc28.Click += btnSvc28_Click;
                    return;
                case 71:
                    this.btnSvc38 = (Button)target;
                    this.btnSvc38.Click += btnSvc38_Click;
                    return;
                case 72:
                    this.btnSvc48 = (Button)target;
                    this.btnSvc48.Click += btnSvc48_Click;
                    return;
                case 73:
                    this.btnSvc58 = (Button)target;
                    this.btnSvc58.Click += btnSvc58_Click;
                    return;
                case 74:
                    this.scViewerSubCategory = (ScrollViewer)target;
                    return;
                case 75:
                    this.SubCategory = (StackPanel)target;
                    return;
                case 76:
                    this.btnSubCategoryBackward = (Button)target;
                    this.btnSubCategoryBackward.Click += btnSubCategoryBackward_Click;
                    return;
                case 77:
                    this.btnSubCategoryForward = (Button)target;
                    this.btnSubCategoryForward.Click += btnSubCategoryForward_Click;
                    return;
                case 78:
                    this.scViewerTopCategory = (ScrollViewer)target;
                    return;
                case 79:
                    this.TopCategory = (StackPanel)target;
                    return;
                case 80:
                    this.btnTopCategoryBack = (Button)target;
                    this.btnTopCategoryBack.Click += btnTopCategoryBackward_Click;
                    return;
                case 81:
                    this.btnTopCategoryForward = (Button)target;
                    this.btnTopCategoryForward.Click += btnTopCategoryForward_Click;
                    return;
                case 82:
                    this.ServiceListView = (ListView)target;
                    this.ServiceListView.AddHandler(ScrollViewer.ScrollChangedEvent, new ScrollChangedEventHandler(this.ServiceListView_ScrollChanged));
                    return;
                case 83:
                    this.Balance = (Label)target;
                    return;
                case 84:
                    this.Tax = (Label)target;
                    return;
                case 85:
                    this.Total = (Label)target;
                    return;
                case 86:
                    this.btnVoid = (Button)target;
                    this.btnVoid.Click += btnVoid_Click;
                    return;
                case 87:
                    this.btnSave = (Button)target;
                    this.btnSave.Click += btnSave_Click;
                    return;
                case 88:
                    this.btnArrowUp = (Button)target;
                    this.btnArrowUp.Click += btnArrowUp_Click;
                    return;
                case 89:
                    this.btnArrowDown = (Button)target;
                    this.btnArrowDown.Click += btnArrowDown_Click;
                    return;
                default:
                    this._contentLoaded = true;
                    return;
            }
        }

        /// <summary>
        /// Loads the window's markup once, guarded by _contentLoaded. Loading calls Connect for
        /// each element, which fills the fields the rest of the class uses.
        /// </summary>
        [DebuggerNonUserCode, GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (this._contentLoaded)
            {
                return;
            }
            this._contentLoaded = true;
            Uri resourceLocator = new Uri("/Salon;component/view/appointmenteditwindow.xaml", UriKind.Relative);
            Application.LoadComponent(this, resourceLocator);
        }
    }
}
