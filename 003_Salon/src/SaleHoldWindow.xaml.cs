/*
 * Drives a full-screen booking window: the caller sets pos, startTime, closeTime, timePerHour and
 * usually selectedEmployee after construction, and Window_Loaded then builds the minute and
 * end-hour lists, computes the end time and draws the category and service buttons. Clicking a top
 * category redraws the sub-category row, and clicking a sub-category sets selectedTopCategoryId
 * and selectedSubCategoryId and redraws the 5x8 service grid. A service button looks up the
 * service at its grid position in that sub-category and appends an AppointmentDetail to
 * appointmentCollection, which is bound to ServiceListView, and putTotalPrice recomputes the
 * totals after every add or void. Save checks the times, customer and lines, writes an Appointment
 * through addAppointmentToDB and, only when that succeeds, appends it to pos.appointmentList and
 * closes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using SalonDB;
using Telerik.Windows.Controls;

namespace Salon
{
    /// <summary>
    /// Interaction logic for SaleHoldWindow.xaml
    /// </summary>
    public partial class SaleHoldWindow : Window
    {
		/// <summary>
		/// Shared state that supplies categories, services, employees and the tax rate, and
		/// receives each saved appointment; Window_Loaded reads it, so it must be set before the
		/// window is shown.
		/// </summary>
		public Pos pos = null;

		/// <summary>
		/// The caller supplies the date and hour; calculateServiceTime and
		/// saveAppointmentInformation replace only the minute, from comBoxStartMinute.
		/// </summary>
		public DateTime startTime { get; set; }
		/// <summary>
		/// Set to start plus the chosen duration by calculateServiceTime, then rebuilt from the
		/// end-hour and end-minute combos when saving.
		/// </summary>
		public DateTime endTime { get; set; }

		/// <summary>
		/// Filled by the caller or the employee picker, shown by setTextContents and read when the
		/// appointment is built.
		/// </summary>
		public Employee selectedEmployee = null;
		public Customer selectedCustomer = null;
		/// <summary>
		/// Number of minute slots per hour; each step is 60 / timePerHour in integer division, so 4
		/// gives 00, 15, 30, 45 and zero gives no minute items at all.
		/// </summary>
		public int timePerHour = 0;

		public DateTime openTime;
		/// <summary>
		/// Only its hour and minute are used: its hour caps the end-hour list, and Save rejects an
		/// end time later than this hour and minute on the end time's date.
		/// </summary>
		public DateTime closeTime;

		/// <summary>
		/// Set only by the phone-number constructor; when it is not empty, Window_Loaded asks for
		/// the customer to be added first.
		/// </summary>
		private String callPhoneNum = null;

		/// <summary>
		/// Taken from pos.categoryList and re-sorted by Sort_order in createTopCategoryButtons; it
		/// holds top categories (Parent_id 0) and sub-categories together.
		/// </summary>
		public List<Category> categoryList = null;
		public List<Service> serviceList = null;
		/// <summary>
		/// -1 means nothing chosen; the pair picks which services getService and checkInServiceList
		/// match, and orderService stamps both ids and their names on each line.
		/// </summary>
		private int selectedTopCategoryId = -1;
		private int selectedSubCategoryId = -1;
		private int defaultTopCategoryId = -1;
		private int defaultSubCategoryId = -1;
		

		/// <summary>
		/// The booking lines in display order, so a ServiceListView index is also an index into
		/// this collection, which btnVoid relies on.
		/// </summary>
		public ObservableCollection<AppointmentDetail> appointmentCollection = new ObservableCollection<AppointmentDetail>();

		/// <summary>
		/// These hold the rounded figures from the last putTotalPrice run.
		/// </summary>
		private double _total = 0;   // for sales calculation
		private double _balance = 0; // for sales calculation
		private double _tax = 0;     // for sales calculation

		/// <summary>
		/// Width of one scroll page, taken from the viewer's ActualWidth on each arrow click.
		/// </summary>
		private double ScrollHorizontalOffset;
		/// <summary>
		/// Horizontal offsets tracked here for the two category rows and clamped to the viewer's
		/// range before each scroll.
		/// </summary>
		private double currentSubHorizontal = 0;
		private double currentTopHorizontal = 0;

		/// <summary>
		/// Opens full screen with no customer chosen; the fields listed above are filled by the
		/// caller before showing.
		/// </summary>
		public SaleHoldWindow()
        {
			try
			{
				InitializeComponent();
				Util.FullScreen(this);
            }
            catch (Exception ex) { MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : AppointmentNewWindow", MessageBoxButton.OK, MessageBoxImage.Error); }
        }

		/// <summary>
		/// Same as above but with the customer chosen in advance, so setTextContents shows it on
		/// load.
		/// </summary>
		public SaleHoldWindow(Customer customer)
        {
			try
			{
				InitializeComponent();
				Util.FullScreen(this);
				selectedCustomer = customer;
            }
            catch (Exception ex) { MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : AppointmentNewWindow", MessageBoxButton.OK, MessageBoxImage.Error); }
        }

		/// <summary>
		/// Keeps a caller's phone number so Window_Loaded can open the new-customer dialog
		/// prefilled with it.
		/// </summary>
		public SaleHoldWindow(String callPhoneNum)
        {
			try
			{
				InitializeComponent();
				Util.FullScreen(this);
				this.callPhoneNum = callPhoneNum;
            }
            catch (Exception ex) { MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : AppointmentNewWindow", MessageBoxButton.OK, MessageBoxImage.Error); }
        }

		/// <summary>
		/// Order matters: setComboBoxTime must create the minute and end-hour items before
		/// calculateServiceTime reads the selected minute and duration, and putServiceButtons needs
		/// pos already set.
		/// </summary>
		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			try
			{
				setTextContents();
				setComboBoxTime();

				// Subscribed here rather than in XAML, so the SelectedIndex set in markup during
				// InitializeComponent does not fire it before the minute items exist.
				comBoxDuration.SelectionChanged += comBoxDuration_SelectionChanged;

				calculateServiceTime();

				putServiceButtons();

				// For a caller-ID start the customer must exist before booking; the window is
				// filled only if the add dialog returns OK, otherwise no customer stays selected.
				if (!string.IsNullOrEmpty(callPhoneNum))
                {
					MyMessageBox.Show("You should add this customer before making appointment.", MyMessageBox.STR_INFORMATION, MessageBoxButton.OK, MessageBoxImage.Information);
					CustomerAddWindow customerAddWindow = new CustomerAddWindow(callPhoneNum);
					customerAddWindow.pos = pos;
					customerAddWindow.ShowDialog();
					if (customerAddWindow.DialogResult == true)
					{
						selectedCustomer = customerAddWindow.addedCustomer;
						txtBoxCustomerID.Text = selectedCustomer.Customer_id.ToString();
						txtBoxCustomerFirstName.Text = selectedCustomer.Customer_first_name;
						txtBoxCustomerLastName.Text = selectedCustomer.Customer_last_name;
						// Formats the numeric mobile as groups, for example 1234567890 becomes
						// 123-456-7890.
						txtBoxCustomerMobile.Text = string.Format("{0:###-###-####}", selectedCustomer.Customer_mobile_double);
					}
				}

				/*Current Time*/
				DispatcherTimer dispatcherTimer = new DispatcherTimer();
				// A one-second tick keeps the header clock label current; the line after Start
				// fills it at once so it is not blank for the first second.
				dispatcherTimer.Tick += dispatcherTimer_Tick;
				dispatcherTimer.Interval = new TimeSpan(0, 0, 1);
				dispatcherTimer.Start();
				Closed += (s, args) => dispatcherTimer.Stop();
				/* End */
				lbl_Current_Time.Content = System.DateTime.Now.ToString();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Error : Window_Loaded", MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		private void dispatcherTimer_Tick(object sender, EventArgs e)
		{
			lbl_Current_Time.Content = System.DateTime.Now.ToString();
		}

		public void BuildTimeComboBox(DateTime start, DateTime end)
        {
        }

		private void startTimeDuration_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{

		}

		public DateTime ComposeStartTime()
        {
			return DateTime.Now;
		}

		public DateTime ComposeEndTime()
        {
			return DateTime.Now;
        }

		/// <summary>
		/// Both checks drop the seconds and compare the startTime and endTime fields as the last
		/// calculateServiceTime left them; saveAppointmentInformation then rebuilds both from the
		/// combos and checks their order and the closing time again.
		/// </summary>
		private void btnSave_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				// Builds the closing time on the end time's date, so with closing at 19:00 an end
				// of 19:30 is rejected while 19:00 is accepted.
				if (new DateTime(endTime.Year, endTime.Month, endTime.Day, endTime.Hour, endTime.Minute, 0) > new DateTime(endTime.Year, endTime.Month, endTime.Day, closeTime.Hour, closeTime.Minute, 0))
				{
					MyMessageBox.Show("Select an End Time.", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
					return;
				}
				// An end equal to or before the start is refused here, before anything is saved.
				if (new DateTime(endTime.Year, endTime.Month, endTime.Day, endTime.Hour, endTime.Minute, 0) <= new DateTime(startTime.Year, startTime.Month, startTime.Day, startTime.Hour, startTime.Minute, 0))
				{
					MyMessageBox.Show("Select a Start/End Time.", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
					return;
				}

				// The window stays open on any failure so staff can correct the input; it closes
				// only after a successful save.
				if (saveAppointmentInformation() == true)
				{
					// Appointment is not null or no error, working well
					this.Close();
				}
			}
			catch (Exception ex)
			{
				MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnSave_Click", MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		/// <summary>
		/// Returns true only when every check passes and addAppointmentToDB reports success; each
		/// failing check shows its own message and returns false without saving anything.
		/// </summary>
		private bool saveAppointmentInformation()
		{
			bool ret = false;

			// A non-numeric or out-of-range minute text makes the DateTime constructor or Convert
			// throw, which is reported as an invalid start time.
			try { startTime = new DateTime(startTime.Year, startTime.Month, startTime.Day, startTime.Hour, Convert.ToInt32(comBoxStartMinute.Text), 0); }
			catch { MyMessageBox.Show("Invalid Start Time", "", MessageBoxButton.OK, MessageBoxImage.Information); return false; }

			try
			{
				// The end hour comes from the Tag string of the selected end-hour item; with no
				// selection the cast throws, and if TryParse fails the result stays
				// DateTime.MinValue, whose hour is 0.
				DateTime.TryParse((((RadComboBoxItem)comBoxEndHour.SelectedItem).Tag).ToString(), out DateTime result);
				// The end time always takes the start time's date, so an appointment never spans
				// midnight.
				endTime = new DateTime(startTime.Year, startTime.Month, startTime.Day, result.Hour, Convert.ToInt32(comBoxEndMinute.Text), 0);
			}
			catch { MyMessageBox.Show("Invalid End Time", "", MessageBoxButton.OK, MessageBoxImage.Information); return false; }

			if (endTime > new DateTime(endTime.Year, endTime.Month, endTime.Day, closeTime.Hour, closeTime.Minute, 0))
			{
				MyMessageBox.Show("Select an End Time.", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
				return false;
			}

			if (selectedCustomer == null) { MyMessageBox.Show("Select customer.", "", MessageBoxButton.OK, MessageBoxImage.Information); return false; }
			if (selectedEmployee == null) { MyMessageBox.Show("Select employee.", "", MessageBoxButton.OK, MessageBoxImage.Information); return false; }

			// Equal start and end is reported separately from a reversed range.
			if (DateTime.Compare(startTime, endTime) == 0)
			{
				MyMessageBox.Show("Choose time.", "", MessageBoxButton.OK, MessageBoxImage.Information);
				return false;
			}

			if (DateTime.Compare(startTime, endTime) > 0)
			{
				MyMessageBox.Show("Please, correct select start/end time again.", "", MessageBoxButton.OK, MessageBoxImage.Information);
				return false;
			}

			// At least one service line is required.
			if (appointmentCollection.Count == 0) { MyMessageBox.Show("Select the type of service.", "", MessageBoxButton.OK, MessageBoxImage.Information); return false; }

			try
			{
				Appointment newAppointment = new Appointment();
				newAppointment.Appointment_customer_id = selectedCustomer.Customer_id;
				newAppointment.Appointment_employee_id = selectedEmployee.Employee_id;
				newAppointment.Appointment_customer_name = selectedCustomer.Customer_name;
				newAppointment.Appointment_employee_name = selectedEmployee.Employee_name;
				newAppointment.Appointment_startTime = startTime;
				newAppointment.Appointment_endTime = endTime;
				newAppointment.Appointment_makeTime = DateTime.Now;
				newAppointment.Appointment_status = "Appointment";

				// The same AppointmentDetail objects shown in the list are attached to the new
				// appointment.
				foreach (AppointmentDetail item in appointmentCollection) { newAppointment.AppointmentDetailList.Add(item); }

				// The in-memory list in pos grows only after the database write reports success,
				// so the two stay in step.
				if (newAppointment.addAppointmentToDB(true) == true) { pos.appointmentList.Add(newAppointment); ret = true; }
			}
			catch (Exception ex) { MyMessageBox.Show(ex.Message, "Error: Save", MessageBoxButton.OK, MessageBoxImage.Error); }

			return ret;
		}

		private void btnClose_Click(object sender, RoutedEventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// The minute lists are built identically; for example timePerHour 4 gives 00, 15, 30, 45,
		/// and 7 gives steps of 8 (00 to 48) because of integer division.
		/// </summary>
		private void setComboBoxTime()
		{
			try
			{
				/* Set Time per Hour */
				for (int i = 0; i < timePerHour; i++)
				{
					var item = new RadComboBoxItem();
					item.HorizontalAlignment = HorizontalAlignment.Right;
					item.Padding = new Thickness(0, 5, 0, 5);
					item.FontSize = 20;
					item.Content = string.Format("{0:00}", (60 / timePerHour) * i);
					comBoxStartMinute.Items.Add(item);
				}
				for (int i = 0; i < timePerHour; i++)
				{
					var item = new RadComboBoxItem();
					item.HorizontalAlignment = HorizontalAlignment.Right;
					item.Padding = new Thickness(0, 5, 0, 5);
					item.FontSize = 20;
					item.Content = string.Format("{0:00}", (60 / timePerHour) * i);
					comBoxEndMinute.Items.Add(item);
				}

				/* Set Hour : change to Open Time ~ Close Time */
				for (int i = 0; i <= closeTime.Hour - startTime.Hour; i++)
				{
					var item = new RadComboBoxItem();
					item.HorizontalAlignment = HorizontalAlignment.Right;
					item.Padding = new Thickness(0, 5, 0, 5);
					item.FontSize = 20;
					// Shown as the AM/PM marker and 12-hour hour, such as "AM 10", while the Tag
					// holds a short time string that saveAppointmentInformation parses back for
					// its hour only.
					item.Content = string.Format("{0:tt hh}", (startTime + TimeSpan.FromHours(i)));
					item.Tag = (startTime + TimeSpan.FromHours(i)).ToShortTimeString();
					Console.WriteLine("Tag: {0}", item.Tag);
					comBoxEndHour.Items.Add(item);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Error : setComboBoxTime", MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		/// <summary>
		/// Refreshes the employee and customer boxes and the date and start-hour labels; a null
		/// employee or customer leaves the boxes showing whatever they held before.
		/// </summary>
		private void setTextContents()
		{
			try
			{
				if (selectedEmployee != null)
				{
					txtBoxEmployeeID.Text = selectedEmployee.Employee_id.ToString();
					txtBoxEmployeeFirstNameValue.Text = selectedEmployee.Employee_first_name;
					txtBoxEmployeeLastNameValue.Text = selectedEmployee.Employee_last_name;
				}
				if (selectedCustomer != null)
				{
					txtBoxCustomerID.Text = selectedCustomer.Customer_id.ToString();
					txtBoxCustomerFirstName.Text = selectedCustomer.Customer_first_name;
					txtBoxCustomerLastName.Text = selectedCustomer.Customer_last_name;
					txtBoxCustomerMobile.Text = string.Format("{0:###-###-####}", selectedCustomer.Customer_mobile_double);
				}
				// The date label shows the abbreviated month, day and two-digit year followed by
				// the short weekday in parentheses.
				lblDateValue.Content = string.Format("{0:MMM-dd-yy} ({0:ddd})", startTime);
				// Only the AM/PM marker and hour are shown here; the minute is picked separately
				// in comBoxStartMinute.
				lblStartHourValue.Content = string.Format("{0:tt  hh}:", startTime);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Error : setTextContents", MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		/// <summary>
		/// Recomputes the end from the selected start minute and duration; for example start hour
		/// 10, minute 30 and duration Tag 1.5 give 10:30 to 12:00, and the end combos show "PM 12"
		/// and "00".
		/// </summary>
		private void calculateServiceTime()
        {
			try
			{
				int startMinute = Convert.ToInt32(((RadComboBoxItem)comBoxStartMinute.SelectedItem).Content);
				// The duration Tags in the window markup are in hours, from 0.5 to 3.
				double duration = Convert.ToDouble(((RadComboBoxItem)comBoxDuration.SelectedItem).Tag);

				// Also rewrites the minute of startTime, so the field always follows the minute
				// combo.
				startTime = new DateTime(startTime.Year, startTime.Month, startTime.Day, startTime.Hour, startMinute, 0);
				endTime = startTime + TimeSpan.FromHours(duration);

				comBoxEndHour.Text = string.Format("{0:tt hh}", endTime);
				comBoxEndMinute.Text = string.Format("{0:mm}", endTime);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Error : calculateServiceTime", MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		/// <summary>
		/// Any duration change moves the end time and keeps the start time.
		/// </summary>
		private void comBoxDuration_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
			try
			{
				calculateServiceTime();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Error : comBoxDuration_SelectionChanged", MessageBoxButton.OK, MessageBoxImage.Error);
			}
        }

		/// <summary>
		/// Takes whatever selectedEmployee the picker holds once it closes, however it was closed,
		/// then redraws the header.
		/// </summary>
		private void btnEmployeeID_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				EmployeeSelectWindow dialog = new EmployeeSelectWindow();
				dialog.employeeList = pos.employeeList;
				dialog.ShowDialog();
				selectedEmployee = dialog.selectedEmployee;

				setTextContents();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Error : btnEmployeeID_Click", MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		/// <summary>
		/// Same pattern for customers: the list dialog's selection replaces the current one, and
		/// the boxes redraw.
		/// </summary>
		private void btnCustomerID_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				CustomerListWindow dialog = new CustomerListWindow();
				dialog.pos = pos;
				dialog.ShowDialog();
				selectedCustomer = dialog.selectedCustomer;

				setTextContents();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Error : btnCustomerID_Click", MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		/// <summary>
		/// Opens the on-screen keyboard with the box's current text and writes the edited text
		/// back.
		/// </summary>
		private void ExcuteFocused(object sender, RoutedEventArgs e)
		{
			try
			{
				string name = ((TextBox)sender).Name;
				string inputText = ((TextBox)sender).Text;

				{
					PopupKeyboardWindow popupKeyboard = new PopupKeyboardWindow();
					popupKeyboard.pos = pos;
					popupKeyboard.inputText = inputText;
					popupKeyboard.ShowDialog();
					((TextBox)sender).Text = popupKeyboard.inputText;
					// Moves focus off the text box onto the Close button once the keyboard closes.
					btnClose.Focusable = true;
					btnClose.Focus();
				}
			}
            catch (Exception ex) { MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : ExcuteFocused", MessageBoxButton.OK, MessageBoxImage.Error); }
        }

		/// <summary>
		/// Each handler passes its column X (1 to 5) and row Y (1 to 8), matching Service_Pos_X and
		/// Service_Pos_Y; button btnSvcXY sits at grid column X-1, row Y-1.
		/// </summary>
		private void btnSvc11_Click(object sender, RoutedEventArgs e) { orderService(1, 1); }
		private void btnSvc21_Click(object sender, RoutedEventArgs e) { orderService(2, 1); }
		private void btnSvc31_Click(object sender, RoutedEventArgs e) { orderService(3, 1); }
		private void btnSvc41_Click(object sender, RoutedEventArgs e) { orderService(4, 1); }
		private void btnSvc51_Click(object sender, RoutedEventArgs e) { orderService(5, 1); }

		private void btnSvc12_Click(object sender, RoutedEventArgs e) { orderService(1, 2); }
		private void btnSvc22_Click(object sender, RoutedEventArgs e) { orderService(2, 2); }
		private void btnSvc32_Click(object sender, RoutedEventArgs e) { orderService(3, 2); }
		private void btnSvc42_Click(object sender, RoutedEventArgs e) { orderService(4, 2); }
		private void btnSvc52_Click(object sender, RoutedEventArgs e) { orderService(5, 2); }

		private void btnSvc13_Click(object sender, RoutedEventArgs e) { orderService(1, 3); }
		private void btnSvc23_Click(object sender, RoutedEventArgs e) { orderService(2, 3); }
		private void btnSvc33_Click(object sender, RoutedEventArgs e) { orderService(3, 3); }
		private void btnSvc43_Click(object sender, RoutedEventArgs e) { orderService(4, 3); }
		private void btnSvc53_Click(object sender, RoutedEventArgs e) { orderService(5, 3); }

		private void btnSvc14_Click(object sender, RoutedEventArgs e) { orderService(1, 4); }
		private void btnSvc24_Click(object sender, RoutedEventArgs e) { orderService(2, 4); }
		private void btnSvc34_Click(object sender, RoutedEventArgs e) { orderService(3, 4); }
		private void btnSvc44_Click(object sender, RoutedEventArgs e) { orderService(4, 4); }
		private void btnSvc54_Click(object sender, RoutedEventArgs e) { orderService(5, 4); }

		private void btnSvc15_Click(object sender, RoutedEventArgs e) { orderService(1, 5); }
		private void btnSvc25_Click(object sender, RoutedEventArgs e) { orderService(2, 5); }
		private void btnSvc35_Click(object sender, RoutedEventArgs e) { orderService(3, 5); }
		private void btnSvc45_Click(object sender, RoutedEventArgs e) { orderService(4, 5); }
		private void btnSvc55_Click(object sender, RoutedEventArgs e) { orderService(5, 5); }

		private void btnSvc16_Click(object sender, RoutedEventArgs e) { orderService(1, 6); }
		private void btnSvc26_Click(object sender, RoutedEventArgs e) { orderService(2, 6); }
		private void btnSvc36_Click(object sender, RoutedEventArgs e) { orderService(3, 6); }
		private void btnSvc46_Click(object sender, RoutedEventArgs e) { orderService(4, 6); }
		private void btnSvc56_Click(object sender, RoutedEventArgs e) { orderService(5, 6); }

		private void btnSvc17_Click(object sender, RoutedEventArgs e) { orderService(1, 7); }
		private void btnSvc27_Click(object sender, RoutedEventArgs e) { orderService(2, 7); }
		private void btnSvc37_Click(object sender, RoutedEventArgs e) { orderService(3, 7); }
		private void btnSvc47_Click(object sender, RoutedEventArgs e) { orderService(4, 7); }
		private void btnSvc57_Click(object sender, RoutedEventArgs e) { orderService(5, 7); }

		private void btnSvc18_Click(object sender, RoutedEventArgs e) { orderService(1, 8); }
		private void btnSvc28_Click(object sender, RoutedEventArgs e) { orderService(2, 8); }
		private void btnSvc38_Click(object sender, RoutedEventArgs e) { orderService(3, 8); }
		private void btnSvc48_Click(object sender, RoutedEventArgs e) { orderService(4, 8); }
		private void btnSvc58_Click(object sender, RoutedEventArgs e) { orderService(5, 8); }

		/// <summary>
		/// Adds the service at a grid position in the current sub-category as a new line, asking
		/// for a price first when the service is marked for manual pricing.
		/// </summary>
		private void orderService(int pos_x, int pos_y)
		{
			try
			{
				Service selectedService = new Service();
				selectedService = getService(pos_x, pos_y);      // get Service Info.

				if (selectedService == null) return;       // for exception handling

				var servicePrice = selectedService.Service_Price;

				// If the price dialog is cancelled the service keeps its listed price.
				if (selectedService.Service_manual_price == "Yes")
				{
					SalesPriceWindow dialog = new SalesPriceWindow();
					dialog.pos = pos;
					dialog.selectedService = selectedService;
					dialog.ShowDialog();
					if (dialog.DialogResult == true)
					{
						servicePrice = dialog.outPrice;
					}
				}

				// Only a service with a positive id is added, so an empty cell adds nothing,
				// though totals are still refreshed.
				if (selectedService.Service_Id > 0)
				{
					// The category names come from pos.categoryList; if either id is not found
					// there, Find returns null, the name lookup throws, and the error is shown
					// with no line added.
					appointmentCollection.Add(new AppointmentDetail
					{
						Service_id = selectedService.Service_Id,
						Service_price = servicePrice,
						Service_description = selectedService.Service_Description,
						Service_name = selectedService.Service_Name,
						Parent_category_id = selectedTopCategoryId,
						Parent_category_name = pos.categoryList.Find(x => x.Category_id == selectedTopCategoryId).Category_name,
						Category_id = selectedSubCategoryId,
						Category_name = pos.categoryList.Find(x => x.Category_id == selectedSubCategoryId).Category_name
					});

					// Reassigning the same collection is harmless; later adds and removals reach
					// the list through ObservableCollection change events.
					ServiceListView.ItemsSource = appointmentCollection;
				}

				putTotalPrice();
			}
			catch (Exception ex) { MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : orderService", MessageBoxButton.OK, MessageBoxImage.Error); }
		}

		/// <summary>
		/// Sums the line prices, applies the tax rate as a percentage and rounds each figure to
		/// cents; for example 45.00 at 8.875 gives tax 3.99375, shown as 3.99, and total 48.99375,
		/// shown as 48.99.
		/// </summary>
		private void putTotalPrice()
		{
			try
			{
				double total = 0;
				double balance = 0;
				double tax = 0;

				double taxRate = pos.posSystemConfig.ServiceTaxRate;

				foreach (AppointmentDetail item in appointmentCollection) { balance = balance + item.Service_price; }

				// Tax and total are computed from the unrounded balance and rounded separately, so
				// the shown total can differ by a cent from balance plus tax.
				tax = balance * taxRate / 100;
				total = balance + tax;
				balance = Math.Round(balance, 2);
				tax = Math.Round(tax, 2);
				total = Math.Round(total, 2);

				Balance.Text = string.Format("{0:C2}", balance);
				Total.Text = string.Format("{0:C2}", total);
				Tax.Text = string.Format("{0:C2}", tax);

				// The same rounded figures are kept in the fields after being shown.
				_total = total;
				_balance = balance;
				_tax = tax;
			}
			catch (Exception ex) { MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : putTotalPrice", MessageBoxButton.OK, MessageBoxImage.Error); }
		}

		/*************************************************************/
		/* Service Functions                                         */
		/*************************************************************/
		private void putServiceButtons()
		{
			// Categories and services load in separate try blocks, so a failure in the first still
			// lets the service grid be attempted.
			try
			{
				/* 입력버튼 읽어오기 */
				categoryList = pos.categoryList;
				// Must run before getFirstTopCategoryBySortId, because it sorts categoryList by
				// Sort_order, and it also draws the sub-category row for the first top category.
				createTopCategoryButtons();

				defaultTopCategoryId = selectedTopCategoryId = getFirstTopCategoryBySortId();
            }
			catch (Exception ex) { MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : Category Info. in putServiceButtons", MessageBoxButton.OK, MessageBoxImage.Error); }

			try
			{
				/* 서비스목록 읽어오기 */
				serviceList = pos.serviceList;
				// Reads selectedTopCategoryId, so it has to follow the assignment above; -1 here
				// leaves every service button hidden.
				defaultSubCategoryId = selectedSubCategoryId = getFirstSubCategoryBySortId();

				createServiceButtons(selectedSubCategoryId);
            }
			catch (Exception ex) { MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : Service Info. in putServiceButtons", MessageBoxButton.OK, MessageBoxImage.Error); }
		}

		/// <summary>
		/// Scans every service, so if several share the same category and position the last one
		/// wins; status is not checked here.
		/// </summary>
		private Service getService(int selectedBtn_X, int selectedBtn_Y) /* 검색 */
		{
			// When nothing matches, this new Service is returned unchanged; on an exception null
			// is returned instead.
			Service selectedService = new Service();

			try
			{
				foreach (Service s in serviceList)
				{
					if ((s != null) && (s.Service_Category_Id == selectedSubCategoryId) && (s.Service_Pos_X == selectedBtn_X) && (s.Service_Pos_Y == selectedBtn_Y))
					{
						selectedService = s;
					}
				}
			}
			catch (Exception ex) { MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : getService", MessageBoxButton.OK, MessageBoxImage.Error); return null; }

			return selectedService;
		}

		/// <summary>
		/// Returns a throwaway Button carrying the caption and colours of the first active ("Y")
		/// service in the sub-category whose position name matches the given grid button, or a
		/// hidden one when none does.
		/// </summary>
		private Button checkInServiceList(Button ButtonOnUI, int selectedSubCategoryId)
		{
			/* UI에 생성된 버튼과 DB에서 읽어온 정보 서로 비교 */
			Button retButton = new Button();

			try
			{
				retButton.Visibility = Visibility.Hidden;  // Default mode

				foreach (Service s in serviceList)
				{
					// The name is "btnSvc" plus X plus Y, so X 3 and Y 7 give "btnSvc37", matching
					// only the single-digit positions laid out in the grid.
					retButton.Name = "btnSvc" + s.Service_Pos_X.ToString() + s.Service_Pos_Y.ToString();
					if ((ButtonOnUI.Name == retButton.Name) && (s.Service_Status.ToString() == "Y") && (s.Service_Category_Id == selectedSubCategoryId))
					{
						retButton.Visibility = Visibility.Visible;
						retButton.Content = s.Service_Name;

						BrushConverter brushConverter = new BrushConverter();
						SolidColorBrush brush;

						// An empty colour string leaves that brush unset; the converter accepts
						// named or hex colours.
						if (s.Service_Btn_Color != string.Empty)
						{
							brush = brushConverter.ConvertFromString(s.Service_Btn_Color) as SolidColorBrush;
							retButton.Background = brush;
						}

						if (s.Service_Font_Color != string.Empty)
						{
							brush = brushConverter.ConvertFromString(s.Service_Font_Color) as SolidColorBrush;
							retButton.Foreground = brush;
						}

						return retButton;
					}
				}
			}
			catch (Exception ex) { MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : checkInServiceList", MessageBoxButton.OK, MessageBoxImage.Error); return null; }

			return retButton;
		}

		/// <summary>
		/// Hides all 40 grid buttons first so nothing from the previous sub-category remains, then
		/// shows and styles each one that has an active service in the chosen sub-category.
		/// </summary>
		private bool createServiceButtons(int selectedSubCategoryId)
		{
			try
			{
				foreach (Button b in grdServices.Children)
				{
					b.Visibility = Visibility.Hidden;
				}

				foreach (Button b in grdServices.Children)
				{
					Button button = checkInServiceList(b, selectedSubCategoryId);
					if (button.Visibility == Visibility.Visible)
					{
						b.Name = button.Name.ToString();
						/* 버튼 이름에 줄바꿈을 적용하여야 할 경우, 부가적인 TextBlock 생성 필요 */
						b.Content = new TextBlock { Text = button.Content.ToString(), TextWrapping = TextWrapping.Wrap };
						b.Visibility = button.Visibility;

						if (button.Background != null) { b.Background = button.Background; }
						if (button.Foreground != null) { b.Foreground = button.Foreground; }
					}
				}
			}
			catch (Exception ex) { MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : createServiceButtons", MessageBoxButton.OK, MessageBoxImage.Error); return false; }

			return true;
		}

		/// <summary>
		/// Finds the clicked button by matching its generated name against every active category; a
		/// top category only redraws the sub-category row, while a sub-category also sets both
		/// selected ids and redraws the service grid.
		/// </summary>
		private void btnCategoryExcute(object sender, RoutedEventArgs e)
		{
			try
			{
				FrameworkElement clickedElement = e.Source as FrameworkElement;

				foreach (Category c in categoryList)
				{
					if ((c.Parent_id == 0) && (c.Category_status == "Y"))  /* Parent Category */
					{
						if (clickedElement.Name.ToString() == ("btnTopCategory" + c.Category_id))
						{
							// The sub row is cleared here because createSubCategoryButtons only
							// appends.
							SubCategory.Children.Clear();
							createSubCategoryButtons(c.Category_id);
						}
					}
					else if (c.Parent_id != 0 && c.Category_status == "Y")
					{
						if (clickedElement.Name.ToString() == ("btnSubCategory" + c.Category_id))
						{
							selectedTopCategoryId = c.Parent_id;
							selectedSubCategoryId = c.Category_id;
							createServiceButtons(c.Category_id);
						}
					}
				}

				// Marks the click handled so it does not bubble further.
				e.Handled = true;
			}
			catch (Exception ex) { MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnCategoryExcute", MessageBoxButton.OK, MessageBoxImage.Error); }
		}

		/// <summary>
		/// Sorts categories by Sort_order before drawing, so buttons appear in that order and the
		/// first-category helpers return the lowest sort order.
		/// </summary>
		private void createTopCategoryButtons()
		{
			try
			{
				categoryList = categoryList.OrderBy(x => x.Sort_order).ToList();

				foreach (Category c in categoryList)
				{
					if ((c.Category_status == "Y") && (c.Parent_id == 0))
					{
						Button btn = new Button();

						btn.Name = "btnTopCategory" + c.Category_id.ToString();
						btn.Width = 100;
						btn.Height = 60;
						/* 버튼 이름에 줄바꿈을 적용하여야 할 경우, 부가적인 TextBlock 생성 필요 */
						btn.Content = new TextBlock { Text = c.Category_name.ToString(), TextWrapping = TextWrapping.Wrap };
						btn.FontSize = 13;
						btn.FontWeight = FontWeights.Bold;
						btn.Margin = new Thickness(2, 0, 2, 0);

						BrushConverter brushConverter = new BrushConverter();
						SolidColorBrush brush;

						if (c.Category_backgroundcolor != string.Empty)
						{
							brush = brushConverter.ConvertFromString(c.Category_backgroundcolor) as SolidColorBrush;
							btn.Background = brush;
						}

						if (c.Category_fontcolor != string.Empty)
						{
							brush = brushConverter.ConvertFromString(c.Category_fontcolor) as SolidColorBrush;
							btn.Foreground = brush;
						}

						// Each button shares the category style, a dark-gray border and the common
						// click handler.
						btn.Style = (Style)FindResource(Global.StyleCategory);
						btn.BorderBrush = (Brush)FindResource("SC_DarkGray");
						btn.BorderThickness = new Thickness(1);
						btn.Click += btnCategoryExcute;
						TopCategory.Children.Add(btn);
					}
				}

				// Shows the sub-categories of the first top category so the row is not empty on
				// load.
				createSubCategoryButtons(getFirstTopCategoryBySortId());
			}
			catch (Exception ex) { MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : createTopCategoryButtons", MessageBoxButton.OK, MessageBoxImage.Error); }
		}

		/// <summary>
		/// Relies on categoryList already being sorted; returns the first active top category, or
		/// -1 when there is none.
		/// </summary>
		private int getFirstTopCategoryBySortId()   /* sort_order is setting */
		{
			int firstTopCategory = -1;

			try
			{
				foreach (Category c in categoryList)
				{
					if ((c.Category_status == "Y") && (c.Parent_id == 0))
					{
						firstTopCategory = c.Category_id;
						break;
					}
				}
			}
			catch (Exception ex) { MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : getFirstTopCategoryBySortId", MessageBoxButton.OK, MessageBoxImage.Error); }

			return firstTopCategory;
		}

		/// <summary>
		/// Looks in the sorted list for the first active child of the current selectedTopCategoryId
		/// field; returns -1 when it has none.
		/// </summary>
		private int getFirstSubCategoryBySortId()   /* sort_order is setting */
		{
			int firstSubCategory = -1;

			try
			{
				foreach (Category c in categoryList)
				{
					if ((c.Category_status == "Y") && (c.Parent_id != 0) && (c.Parent_id == selectedTopCategoryId))
					{
						firstSubCategory = c.Category_id;
						break;
					}
				}
			}
			catch (Exception ex) { MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : getFirstSubCategoryBySortId", MessageBoxButton.OK, MessageBoxImage.Error); }

			return firstSubCategory;
		}

		/// <summary>
		/// The parameter hides the field of the same name; only active categories whose Parent_id
		/// equals it get a button.
		/// </summary>
		private void createSubCategoryButtons(int selectedTopCategoryId)
		{
			try
			{
				foreach (Category c in categoryList)
				{
					if ((c.Category_status == "Y") && (c.Parent_id == selectedTopCategoryId))
					{
						Button btn = new Button();

						btn.Name = "btnSubCategory" + c.Category_id.ToString();
						btn.Width = 100;
						btn.Height = 60;
						/* 버튼 이름에 줄바꿈을 적용하여야 할 경우, 부가적인 TextBlock 생성 필요 */
						btn.Content = new TextBlock { Text = c.Category_name.ToString(), TextWrapping = TextWrapping.Wrap };
						btn.FontSize = 13;
						btn.FontWeight = FontWeights.Bold;
						btn.Margin = new Thickness(2, 0, 2, 0);

						BrushConverter brushConverter = new BrushConverter();
						SolidColorBrush brush;

						if (c.Category_backgroundcolor != string.Empty)
						{
							brush = brushConverter.ConvertFromString(c.Category_backgroundcolor) as SolidColorBrush;
							btn.Background = brush;
						}

						if (c.Category_fontcolor != string.Empty)
						{
							brush = brushConverter.ConvertFromString(c.Category_fontcolor) as SolidColorBrush;
							btn.Foreground = brush;
						}

						btn.Style = (Style)FindResource(Global.StyleCategory);
						btn.BorderBrush = (Brush)FindResource("SC_DarkGray");
						btn.BorderThickness = new Thickness(1);
						btn.Click += btnCategoryExcute;
						SubCategory.Children.Add(btn); /* 화면에 출력 */
					}
				}
			}
			catch (Exception ex) { MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : createSubCategoryButtons", MessageBoxButton.OK, MessageBoxImage.Error); }
		}

		/*************************************************************/
		/* End of Service Functions                                  */
		/*************************************************************/

		/*************************************************************/
		/* Window Button Functions                                   */
		/*************************************************************/
		private void ServiceListView_ScrollChanged(object sender, ScrollChangedEventArgs e)
		{
			// When the list grows, as after adding a service, the viewer jumps to the end so the
			// newest line is visible.
			try
			{
				if (e.ExtentHeightChange > 0.0) ((ScrollViewer)e.OriginalSource).ScrollToEnd();
			}
			catch (Exception ex) { MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : ServiceListView_ScrollChanged", MessageBoxButton.OK, MessageBoxImage.Error); }
		}

		/// <summary>
		/// Moves the selection up one row and stops at the first row without wrapping; with no
		/// selection nothing is selected.
		/// </summary>
		private void btnArrowUp_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				int index = ServiceListView.SelectedIndex;

				if (index < 0) index = 0;
				else
				{
					int newIndex = index - 1;
					if (newIndex >= 0)
					{
						ServiceListView.SelectedIndex = newIndex;
						index = newIndex;
						ServiceListView.UpdateLayout();
						ServiceListView.ScrollIntoView(ServiceListView.SelectedItem);
					}
					else index = 0;
				}
			}
			catch (Exception ex) { MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnArrowUp_Click", MessageBoxButton.OK, MessageBoxImage.Error); }
		}

		/// <summary>
		/// Moves the selection down one row without wrapping; with no selection SelectedIndex is
		/// -1, so the first row gets selected.
		/// </summary>
		private void btnArrowDown_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				int index = ServiceListView.SelectedIndex;

				if (index == ServiceListView.Items.Count) index = ServiceListView.Items.Count;
				else
				{
					int newIndex = index + 1;
					if (newIndex < ServiceListView.Items.Count)
					{
						ServiceListView.SelectedIndex = newIndex;
						index = newIndex;
						ServiceListView.UpdateLayout();
						ServiceListView.ScrollIntoView(ServiceListView.SelectedItem);
					}
					else index = ServiceListView.Items.Count;
				}
			}
			catch (Exception ex) { MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnArrowDown_Click", MessageBoxButton.OK, MessageBoxImage.Error); }
		}

		/// <summary>
		/// Pages by the viewer's visible width, clamped at zero; with width 500 and scrollable
		/// width 800, forward goes to 500 then 800, and back goes to 300 then 0.
		/// </summary>
		private void btnSubCategoryBackward_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				ScrollHorizontalOffset = scViewerSubCategory.ActualWidth;
				currentSubHorizontal -= ScrollHorizontalOffset;
				if (currentSubHorizontal < 0) currentSubHorizontal = 0;
				scViewerSubCategory.ScrollToHorizontalOffset(currentSubHorizontal);
			}
			catch (Exception ex) { MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnSubCategoryBackward_Click", MessageBoxButton.OK, MessageBoxImage.Error); }
		}

		/// <summary>
		/// The forward step is clamped at ScrollableWidth so the tracked offset never passes the
		/// real end.
		/// </summary>
		private void btnSubCategoryForward_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				ScrollHorizontalOffset = scViewerSubCategory.ActualWidth;
				currentSubHorizontal += ScrollHorizontalOffset;
				if (currentSubHorizontal > scViewerSubCategory.ScrollableWidth) currentSubHorizontal = scViewerSubCategory.ScrollableWidth;
				scViewerSubCategory.ScrollToHorizontalOffset(currentSubHorizontal);
			}
			catch (Exception ex) { MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnSubCategoryForward_Click", MessageBoxButton.OK, MessageBoxImage.Error); }
		}

		/// <summary>
		/// The top-category row pages the same way with its own tracked offset.
		/// </summary>
		private void btnTopCategoryBackward_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				ScrollHorizontalOffset = scViewerTopCategory.ActualWidth;
				currentTopHorizontal -= ScrollHorizontalOffset;
				if (currentTopHorizontal < 0) currentTopHorizontal = 0;
				scViewerTopCategory.ScrollToHorizontalOffset(currentTopHorizontal);
			}
			catch (Exception ex) { MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnTopCategoryBackward_Click", MessageBoxButton.OK, MessageBoxImage.Error); }
		}

		private void btnTopCategoryForward_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				ScrollHorizontalOffset = scViewerTopCategory.ActualWidth;
				currentTopHorizontal += ScrollHorizontalOffset;
				if (currentTopHorizontal > scViewerTopCategory.ScrollableWidth) currentTopHorizontal = scViewerTopCategory.ScrollableWidth;
				scViewerTopCategory.ScrollToHorizontalOffset(currentTopHorizontal);
			}
			catch (Exception ex) { MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnTopCategoryForward_Click", MessageBoxButton.OK, MessageBoxImage.Error); }
		}

		/// <summary>
		/// Removes the selected line, which works because the list rows and the collection share
		/// one order, then recalculates totals; with nothing selected only the totals are
		/// refreshed.
		/// </summary>
		private void btnVoid_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				if ((ServiceListView.Items.Count > 0) && (ServiceListView.SelectedIndex >= 0))
				{
					int index = ServiceListView.SelectedIndex;
					appointmentCollection.RemoveAt(index);
				}

				putTotalPrice();
			}
			catch (Exception ex) { MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnVoid_Click", MessageBoxButton.OK, MessageBoxImage.Error); }
		}

		/// <summary>
		/// A new start minute shifts the end time while keeping the chosen duration.
		/// </summary>
		private void comBoxStartMinute_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			try
			{
				calculateServiceTime();
			}
			catch (Exception ex) { MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : comBoxStartMinute_SelectionChanged", MessageBoxButton.OK, MessageBoxImage.Error); }
        }

        /// <summary>
        /// Only an OK result from the add dialog replaces the customer and refreshes the customer
        /// boxes.
        /// </summary>
        private void btnCustomer_Click(object sender, RoutedEventArgs e)
        {
			try
			{
				CustomerAddWindow dialog = new CustomerAddWindow();
				dialog.pos = pos;
				dialog.ShowDialog();
				if (dialog.DialogResult == true)
				{
					selectedCustomer = dialog.addedCustomer;
					txtBoxCustomerID.Text = selectedCustomer.Customer_id.ToString();
					txtBoxCustomerFirstName.Text = selectedCustomer.Customer_first_name;
					txtBoxCustomerLastName.Text = selectedCustomer.Customer_last_name;
					txtBoxCustomerMobile.Text = string.Format("{0:###-###-####}", selectedCustomer.Customer_mobile_double);
				}
			}
			catch (Exception ex) { MyMessageBox.Show(ex.Message, MyMessageBox.STR_ERROR + " : btnCustomer_Click", MessageBoxButton.OK, MessageBoxImage.Error); }
		}

        /// <summary>
        /// The caller-ID window replaces the customer only when it returns OK with a customer
        /// chosen; otherwise the current one stays.
        /// </summary>
        private void BtnCallerID_Click(object sender, RoutedEventArgs e)
        {
			try
			{
				CallerIDWindow callerId = new CallerIDWindow(pos);
				callerId.ShowDialog();
				if (callerId.DialogResult == true)
				{
					if (callerId.selectedCustomer != null)
					{
						selectedCustomer = callerId.selectedCustomer;
						setTextContents();
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Error : BtnCallerID_Click", MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}
    }
}
