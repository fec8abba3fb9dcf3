/*
 * Lets a user pick customers and email each of them a birthday coupon picture. When the window
 * loads, four month/day combo boxes are set to the whole of next month, and the Customers table is
 * queried for birthdays in that range. The resulting ReportTemplate rows fill Reports, and the
 * same query runs again whenever a combo selection changes. The Apply handler draws the discount,
 * expiry and note text over the chosen picture and saves the result to
 * Pictures\Birthday\Coupon.jpg. Send then emails every row flagged in Column99 with that file
 * attached, while the Customer button replaces the rows with customers picked in a separate
 * dialog.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using SalonDB;

namespace Salon
{
    public partial class EmailWindowBirthday : Window
    {
        /// <summary>
        /// Supplies the company name and phone for the email signature, and is passed on to the
        /// customer picker dialog.
        /// </summary>
        Pos pos;


        /// <summary>
        /// Each array holds the item values themselves, so a value equals its SelectedIndex plus
        /// one. The day list always has 31 entries whatever the month, and the query only compares
        /// numbers, so a pick like 2/31 just becomes the bound 231.
        /// </summary>
        int[] intMonth = new int[12] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 };
        int[] intDate = new int[31] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, 26, 27, 28, 29, 30, 31 };
        String connectionString = "";

        /// <summary>
        /// Taken from the working directory when the window is constructed. Every picture path
        /// below is built from it, so the Pictures\Birthday folder must sit under that directory.
        /// </summary>
        String path = System.IO.Directory.GetCurrentDirectory();

        /// <summary>
        /// Full path of the base picture that Apply composes from. It starts as Default.jpg and
        /// Browse replaces it.
        /// </summary>
        String imagePath = "";
        /// <summary>
        /// Set once in Window_Loaded. btnChange_Click writes the composed coupon here, and
        /// sendEmail attaches this same file.
        /// </summary>
        String imageTargetforEmail;
        String strPictureName = "";

        /// <summary>
        /// Rows for the customer list. Column01 is the name, 02 the birthday, 03 the last visit, 04
        /// the mobile, 05 the email, 10 the email flag as text and 11 the carrier URL.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<ReportTemplate> reports = new System.Collections.ObjectModel.ObservableCollection<ReportTemplate>();
        public System.Collections.ObjectModel.ObservableCollection<ReportTemplate> Reports { get { return reports; } set { reports = value; } }

        /// <summary>
        /// Fills the four combo boxes from the shared arrays. Both month boxes share one array and
        /// both day boxes share the other.
        /// </summary>
        public EmailWindowBirthday(Pos pos)
        {
            InitializeComponent();
            Util.FullScreen(this);
            this.pos = pos;
            
            this.cboFromMonth.ItemsSource = intMonth;
            this.cboFromDay.ItemsSource = intDate;
            this.cboToMonth.ItemsSource = intMonth;
            this.cboToDay.ItemsSource = intDate;
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Order matters here: the date selections must exist before the query, because the query
        /// returns early while any combo has no selection. The Browse button stays disabled unless
        /// getDefaultPicture finds Default.jpg.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            btnBrowse.IsEnabled = false;
            imageTargetforEmail = path + "\\Pictures\\Birthday\\" + "Coupon.jpg";

            setDefaultBirthdayDate();
            getCustomerDataFromDBForSMS();

            getDefaultPicture();
            setExpireDate();

            txtTitle.Text = "Happy Birthday!";

            // Both branches hide all four channel controls. The only difference is which hidden
            // checkbox is left checked.
            if (Global.UsePremiumSMS == "1")
            {
                this.chkBoxText.IsChecked = true;
                this.lblEmail.Visibility = System.Windows.Visibility.Hidden;
                this.chkBoxEmail.Visibility = System.Windows.Visibility.Hidden;
                this.lblText.Visibility = System.Windows.Visibility.Hidden;
                this.chkBoxText.Visibility = System.Windows.Visibility.Hidden;
                
            }
            else
            {
                this.chkBoxEmail.IsChecked = true;
                this.lblEmail.Visibility = System.Windows.Visibility.Hidden;
                this.chkBoxEmail.Visibility = System.Windows.Visibility.Hidden;
                this.lblText.Visibility = System.Windows.Visibility.Hidden;
                this.chkBoxText.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        /// <summary>
        /// Selects the whole of next month. For example, in month 12, AddMonths(1) gives month 1,
        /// so both month boxes get index 0, From day gets index 0 (day 1) and To day gets the value
        /// 31.
        /// </summary>
        void setDefaultBirthdayDate()
        {
            DateTime now = DateTime.Now;

            cboFromMonth.SelectedIndex = now.AddMonths(1).Month - 1;
            cboFromDay.SelectedIndex = 0;
            cboToMonth.SelectedIndex = now.AddMonths(1).Month - 1;
            // SelectedValue is used because the items are the day numbers themselves. DaysInMonth
            // gives 28 to 31, and leap years are taken from the year of next month.
            cboToDay.SelectedValue = System.DateTime.DaysInMonth(now.AddMonths(1).Year, now.AddMonths(1).Month);
        }

        /// <summary>
        /// Rebuilds Reports from the database using the four combo selections. If a query or
        /// conversion fails, the error is shown; rows already in the list stay if the failure comes
        /// before Clear.
        /// </summary>
        void getCustomerDataFromDBForSMS()
        {

            try
            {
                // Any unselected box means there is no complete range yet, so nothing is queried
                // and the current rows are kept.
                if (this.cboFromMonth.SelectedIndex < 0 || this.cboToMonth.SelectedIndex < 0)
                {
                    return;                  
                }

                if (this.cboFromDay.SelectedIndex < 0 || this.cboToDay.SelectedIndex < 0)
                    return;

                DateTime nowDate = DateTime.Today;

                var conn = new System.Data.SqlClient.SqlConnection(Global.DB_REMOTE_CONNECT_INFO);
                // Month and day are combined as month * 100 + day and compared with the bounds.
                // For example, 3/10 to 4/20 selects 3/15, 3/25 and 4/05. A range whose start is
                // later than its end wraps the year, such as 12/20 to 1/10.
                var command = new System.Data.SqlClient.SqlCommand("Select *, Month(customer_dob) as BirthMonth, Day(customer_dob) as BirthDay From Customers Where ((@fromMonth * 100 + @fromDay <= @toMonth * 100 + @toDay and Month(customer_dob) * 100 + Day(customer_dob) >= @fromMonth * 100 + @fromDay and Month(customer_dob) * 100 + Day(customer_dob) <= @toMonth * 100 + @toDay) or (@fromMonth * 100 + @fromDay > @toMonth * 100 + @toDay and (Month(customer_dob) * 100 + Day(customer_dob) >= @fromMonth * 100 + @fromDay or Month(customer_dob) * 100 + Day(customer_dob) <= @toMonth * 100 + @toDay)))", conn) { CommandType = System.Data.CommandType.Text };
                // The parameters are bound from SelectedItem, which are the int values from the
                // arrays, so SQL receives numbers rather than indexes. Customers whose
                // customer_dob is NULL give NULL comparisons and are never returned.
                command.Parameters.AddWithValue("@fromMonth", this.cboFromMonth.SelectedItem);
                command.Parameters.AddWithValue("@toMonth", this.cboToMonth.SelectedItem);
                command.Parameters.AddWithValue("@fromDay", this.cboFromDay.SelectedItem);
                command.Parameters.AddWithValue("@toDay", this.cboToDay.SelectedItem);
                var adapter = new System.Data.SqlClient.SqlDataAdapter(command);
                var ds = new System.Data.DataSet();
                // Fill opens and closes the connection itself when it is closed, so no explicit
                // Open is needed before it.
                adapter.Fill(ds);

                // Clearing only after Fill succeeds means a failed query leaves the previous list
                // in place.
                reports.Clear();

                string name = "";
                string cellPhone = "";
                bool canSendEmail = false;
                string carrierUrl = "";
                string birthday = "";
                string lastvisit = "";
                string email;
                int selectedCnt = 0;

                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (System.Data.DataRow row in ds.Tables[0].Rows)
                    {
                        // Convert.ToString turns DBNull into an empty string, so a missing first
                        // or last name leaves just the space.
                        name = Convert.ToString(row["customer_First_Name"]) + " " + Convert.ToString(row["customer_Last_Name"]);

                        if (row["customer_mobile"] != DBNull.Value)
                        {
                            cellPhone = Convert.ToString(row["customer_mobile"]);
                        }
                        else
                        {
                            cellPhone = "";
                        }

                        // This flag is the email check. It becomes Column99,
                        // which the Send checkbox binds to.
                        canSendEmail = false;
                        carrierUrl = Convert.ToString(row["MobileCarrierUrl"]);
                        // The birthday is shown without zero padding, such as 3/5.
                        // BtnCustomer_Click formats it as 03/05 instead.
                        birthday = Convert.ToString(row["BirthMonth"]) + "/" + Convert.ToString(row["BirthDay"]);
                        if (row["customer_lastvisit_date"] == DBNull.Value)
                        {
                            lastvisit = "";
                        }
                        else
                        {
                            lastvisit = Convert.ToDateTime(row["customer_lastvisit_date"]).ToShortDateString();
                        }

                        // A NULL email becomes an empty string, which fails the @ test. Any value
                        // containing @ counts as sendable, with no further checking.
                        email = Convert.ToString(row["customer_email"]).ToString();
                        if (email.Contains("@"))
                        {
                            canSendEmail = true;
                        }
                        else
                        {
                            canSendEmail = false;
                        }

                        selectedCnt++;

                        reports.Add(new ReportTemplate() { Column01=name, Column02=birthday, Column03=lastvisit, Column04=cellPhone, Column10=Convert.ToString(canSendEmail), Column99 = canSendEmail, Column05=email, Column11=carrierUrl});
                    }
                }
                
                conn.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("SendTextReady-getReadyDataFromDB() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Points imagePath at Default.jpg and shows it if the file exists. Browse is enabled only
        /// in that case; otherwise imagePath still names the missing file.
        /// </summary>
        void getDefaultPicture()
        {
            try
            {
                imagePath = path + "\\Pictures\\Birthday\\" + "Default.jpg";

                strPictureName = "Default.jpg";

                if (File.Exists(imagePath))
                {
                    BitmapImage imgSource = new BitmapImage();
                    imgSource.BeginInit();
                    imgSource.UriSource = new Uri(imagePath, UriKind.Absolute);
                    imgSource.EndInit();

                    this.imgPicture.Source = imgSource;

                    btnBrowse.IsEnabled = true;
                }
                
            }
            catch (Exception ex)
            {
                MessageBox.Show("SendTextReady-getDefaultPicture() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// The expiry is the 16th of the month two months ahead. For example, any day in month 5
        /// gives month 7, day 16, and month 11 rolls into month 1 of the next year. Starting from
        /// day 1 avoids AddMonths clamping a day such as the 31st.
        /// </summary>
        void setExpireDate()
        {
            DateTime now = DateTime.Now;

            var firstDayOfMonth = new DateTime(now.Year, now.Month, 1);
            var result = firstDayOfMonth.AddMonths(2);

            result = result.AddDays(15);

            this.txtExpire.Text = result.ToShortDateString();
        }

        /// <summary>
        /// Replaces typing with a modal on-screen keyboard that starts from the box's current text
        /// and writes the result back. Focus then goes to the close button, so the text box no
        /// longer holds focus after the dialog closes.
        /// </summary>
        private void ExcuteFocused(object sender, RoutedEventArgs e)
        {
            try
            {
                string name = ((TextBox)sender).Name;
                string text = ((TextBox)sender).Text;

                PopupKeyboardWindow pw = new PopupKeyboardWindow();
                pw.inputText = text;
                pw.ShowDialog();
                ((TextBox)sender).Text = pw.inputText;

                this.btnClose.Focusable = true;
                this.btnClose.Focus();

            }
            catch (Exception ex)
            {
                Util.TraceErrMsg(ex, "Error : ExcuteFocused");
            }
        }

        private void BtnKeyboard_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                OpenKeyBoard();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error : BtnKeyboard_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        private void ClosePopupKeyboard_Click(object sender, RoutedEventArgs e)
        {
            CloseKeyBoard();
        }

        /// <summary>
        /// Raises the main grid by setting its bottom margin to the popup height minus PopTarget's
        /// height, so the open keyboard does not cover the content. For example, a popup of 300
        /// over a target of 40 gives a margin of 260.
        /// </summary>
        private void OpenKeyBoard()
        {
            this.PopKeyboard.IsOpen = true;
            this.GrdMain.Margin = new Thickness(this.GrdMain.Margin.Left, this.GrdMain.Margin.Top, this.GrdMain.Margin.Right, PopKeyboard.Height - PopTarget.ActualHeight);
        }

        private void CloseKeyBoard()
        {
            this.PopKeyboard.IsOpen = false;
            // Only the bottom margin is reset; the left, top and right margins are kept.
            this.GrdMain.Margin = new Thickness(this.GrdMain.Margin.Left, this.GrdMain.Margin.Top, this.GrdMain.Margin.Right, 0);
        }

        private void TxtBoxTo_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        /// <summary>
        /// Changes only the preview and imagePath. The emailed coupon file is rewritten only when
        /// Apply runs. If the dialog is cancelled, strOutImagePath stays empty and nothing changes.
        /// </summary>
        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            string strOutImagePath = "";
            try
            {
                System.Windows.Forms.OpenFileDialog file_dlg = new System.Windows.Forms.OpenFileDialog();
                file_dlg.Filter = "All files (*.*)|*.*";
                file_dlg.InitialDirectory = path + "\\Pictures\\Birthday\\";
                file_dlg.Title = "Select a Picture File.";
                if (file_dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    strOutImagePath = file_dlg.FileName;
                    strPictureName = file_dlg.SafeFileName;
                }

                if (strOutImagePath != string.Empty)
                {
                    imagePath = strOutImagePath;
                    BitmapImage imgSource = new BitmapImage();
                    imgSource.BeginInit();
                    imgSource.UriSource = new Uri(imagePath, UriKind.Absolute);
                    imgSource.EndInit();
                    this.imgPicture.Source = imgSource;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Composes the coupon: the base picture is stretched to 400x280, the discount text is
        /// drawn at y 190, the expiry at 220 and the note at 250, and the result is shown and saved
        /// for email.
        /// </summary>
        private void btnChange_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The picture is reloaded from imagePath first, because the end of this method
                // replaces imgPicture.Source with the composed drawing. Without this reload,
                // repeated clicks would draw new text on top of the old text.
                BitmapImage imgSource = new BitmapImage();
                imgSource.BeginInit();
                imgSource.UriSource = new Uri(imagePath, UriKind.Absolute);
                imgSource.EndInit();

                this.imgPicture.Source = imgSource;


                var random = new Random();
                var pixels = new byte[256 * 256 * 4];
                random.NextBytes(pixels);

                BitmapSource.Create(256, 256, 96, 96, System.Windows.Media.PixelFormats.Pbgra32, null, pixels, 256 * 4);

                var visual = new DrawingVisual();
                using (DrawingContext context = visual.RenderOpen())
                {
                    context.DrawImage(imgPicture.Source, new Rect(0, 0, 400, 280));

                    // Define the Typeface for the formatted text
                    Typeface boldTypeface =
                    new Typeface(new FontFamily("Segoe UI"),
                        FontStyles.Normal,
                        FontWeights.Bold,
                        FontStretches.Normal);

                    // Draw a formatted text string into the DrawingContext.
                    context.DrawText(new FormattedText(txtDiscountMsg.Text + ' ' + txtDiscount.Text,
                        System.Globalization.CultureInfo.InvariantCulture,
                        FlowDirection.LeftToRight,
                        
                        boldTypeface,
                        20,
                        Brushes.Black),
                    new System.Windows.Point(60, 190));

                    context.DrawText(new FormattedText(lblExpire.Content + " " + txtExpire.Text,
                        System.Globalization.CultureInfo.InvariantCulture,
                        FlowDirection.LeftToRight,

                        boldTypeface,
                        20,
                        Brushes.Black),
                    new System.Windows.Point(60, 220));

                    context.DrawText(new FormattedText(txtNote.Text,
                        System.Globalization.CultureInfo.InvariantCulture,
                        FlowDirection.LeftToRight,

                        boldTypeface,
                        16,
                        Brushes.Black),
                    new System.Windows.Point(20, 250));
                }

                // The preview now shows the composite, which is also what the scaled copy below is
                // rendered from.
                imgPicture.Source = new DrawingImage(visual.Drawing);

                Image img = new Image();
                img.Width = 379; 
                img.Height = 245;
                img.Source = new DrawingImage(visual.Drawing);

                // FileMode.Create overwrites any earlier coupon. It fails while another stream
                // still holds the file, as described in sendEmail.
                var fileStreamInner = new System.IO.FileStream(imageTargetforEmail, System.IO.FileMode.Create);
                DrawingVisual drawingVisualInner = new DrawingVisual();
                DrawingContext drawingContextInner = drawingVisualInner.RenderOpen();
                // The 400x280 drawing is scaled into 379x245 and rendered at 96 dpi. The saved
                // file is PNG-encoded regardless of its .jpg name.
                drawingContextInner.DrawImage(img.Source, new Rect(new System.Windows.Size(379, 245)));
                drawingContextInner.Close();

                // The bitmap size comes from img's Width and Height, which matches the rectangle
                // drawn into, so the scaled drawing fills it exactly.
                var bitmapInner = new RenderTargetBitmap((int)img.Width, (int)img.Height, 96, 96, System.Windows.Media.PixelFormats.Default);
                bitmapInner.Render(drawingVisualInner);
                BitmapFrame bitmapImageInner = BitmapFrame.Create(bitmapInner);
                PngBitmapEncoder encoderInner = new PngBitmapEncoder();
                encoderInner.Frames.Add(bitmapImageInner);
                // Then save it to Steam and close it all down
                encoderInner.Save(fileStreamInner);
                fileStreamInner.Dispose();
                fileStreamInner.Close();
                

            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("SendTextReady-btnChange_Click() : " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Tries to open the file for exclusive read/write and treats any IOException as the file
        /// being in use. FileNotFoundException is an IOException, so a missing file also returns
        /// true. The stream is closed in finally on both paths.
        /// </summary>
        private bool IsFileinUse(FileInfo file)
        {
            FileStream stream = null;
            try
            {
                stream = file.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.None);
            }
            catch (IOException)
            {
                return true;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }
            return false;
        }

        /// <summary>
        /// Each of the four selection handlers reruns the query, which replaces the whole list,
        /// including rows added through the Customer button.
        /// </summary>
        private void cboFromMonth_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            getCustomerDataFromDBForSMS();
        }

        private void cboFromDay_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            getCustomerDataFromDBForSMS();
        }

        private void cboToMonth_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            getCustomerDataFromDBForSMS();
        }

        private void cboToDay_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            getCustomerDataFromDBForSMS();
        }

        /// <summary>
        /// Sends one email per row whose Column99 is true and whose Column05 is not empty. The
        /// per-row catch lets the loop continue past a failure, and "Complete." is shown after the
        /// loop whether or not any sends failed.
        /// </summary>
        private void btnSendMessage_Click(object sender, RoutedEventArgs e)
        {

            try
            {
                for (int i = 0; i < reports.Count; i++)
                {
                    if (Convert.ToBoolean(reports[i].Column99))
                    {
                        try
                        {
                            if ((reports[i].Column05) != "")
                            {
                                sendEmail(reports[i].Column01, Convert.ToString(reports[i].Column05));
                            }
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show("SendTextReady-btnSendMessage_Click() : " + ex.Message.ToString());
                        }

                    }
                }
                MyMessageBox.Show("Complete.", "Success", MessageBoxButton.OK, MessageBoxImage.None);
            }
            catch (Exception ex)
            {
                MessageBox.Show("SendTextReady-btnSendMessage_Click() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Builds an HTML message from the window's current title, discount, note and expiry fields
        /// plus the company signature. It sends the message over SSL using the host, port and
        /// credentials from PosSystemConfig. Errors are shown here and not rethrown, so the
        /// caller's loop carries on.
        /// </summary>
        void sendEmail(string strCustomerName, string parEmail)
        {
            System.Net.Mail.MailMessage message = null;
            try
            {
                Company company = pos.company;
                message = new System.Net.Mail.MailMessage();

                message.To.Add(parEmail);
                message.From = new System.Net.Mail.MailAddress(PosSystemConfig.SmtpId);
                message.Subject = txtTitle.Text;
                // The body uses <br> line breaks, which only render because IsBodyHtml is set to
                // true below.
                message.Body = " Dear " + strCustomerName + ", <br><br>";
                message.Body = message.Body + " To celebrate, we're giving you " + txtDiscountMsg.Text + ' ' + txtDiscount.Text + ". <br>";
                message.Body = message.Body + txtNote.Text + ". <br>";
                message.Body = message.Body + " Expires " + txtExpire.Text + ". <br>";
                message.Body = message.Body + " Just bring it to us. <br>";
                message.Body = message.Body + " Thank you. <br><br>";
                message.Body = message.Body + company.Company_name + "<br>";
                message.Body = message.Body + company.Company_phone + "<br>";
                message.IsBodyHtml = true;
                System.Net.Mail.SmtpClient smtp = new System.Net.Mail.SmtpClient();
                smtp.Host = PosSystemConfig.Smtp;
                smtp.EnableSsl = true;
                // A non-numeric SmtpPort makes Convert.ToInt32 throw here, which is reported
                // through this method's catch.
                smtp.Port = Convert.ToInt32(PosSystemConfig.SmtpPort);

                System.Net.Mail.Attachment attachment;
                // Once Window_Loaded has run, this path is not empty, so the coupon file is
                // attached. That file must already exist, which means Apply has run at some point.
                // The Default.jpg branch applies only if the field is still empty.
                if (imageTargetforEmail != string.Empty)
                {
                    attachment = new System.Net.Mail.Attachment(imageTargetforEmail);
                }
                else
                {
                    attachment = new System.Net.Mail.Attachment(path + @"//Pictures//Birthday//Default.jpg");
                }
                message.Attachments.Add(attachment);

                System.Net.NetworkCredential basicAuthenticationInfo = new System.Net.NetworkCredential();
                basicAuthenticationInfo.UserName = PosSystemConfig.SmtpId;
                basicAuthenticationInfo.Password = PosSystemConfig.SmtpPwd;

                smtp.Credentials = basicAuthenticationInfo;
                smtp.Send(message);
                // Disposing the attachments releases the handle on the coupon file, so a later
                // Apply can recreate it with FileMode.Create. An exception in Send skips this
                // line, and the message is then disposed below.
                message.Attachments.Dispose();

            }
            catch (Exception ex)
            {
                MessageBox.Show("Account-sendEmail() : " + ex.Message.ToString());
            }
            finally
            {
                // Disposing the message also releases its attachments on the failure path, where
                // the explicit Dispose after Send was skipped.
                if (message != null)
                    message.Dispose();
            }
        }

        /// <summary>
        /// Replaces the list with customers chosen in CustomerListEmailWindow. The list is cleared
        /// before the dialog opens, so cancelling it leaves the list empty.
        /// </summary>
        private void BtnCustomer_Click(object sender, RoutedEventArgs e)
        {
            

            try
            {

                CloseKeyBoard();

                String name;
                String cellPhone;
                bool canSendEmail;
                String carrierUrl;
                String birthday;
                String lastvisit;
                String email;
                int selectedCnt = 0;

                reports.Clear();



                DateTime currentDate = System.DateTime.Now;

                CustomerListEmailWindow cw = new CustomerListEmailWindow(pos);

                cw.ShowDialog();

                // DialogResult is a nullable bool, so closing the dialog without a result counts
                // as cancel in the same way as false.
                if (cw.DialogResult != true)
                    return;

                List<SalonDB.Customer> items = cw.SelectedCustomers;

                for (int i = 0; i < items.Count; i++)
                {
                    name = items[i].Customer_first_name +" "+ items[i].Customer_last_name;

                    if (items[i].Customer_mobile != null & items[i].Customer_mobile != "")
                    {
                        cellPhone = Convert.ToString(items[i].Customer_mobile);
                    }
                    else
                    {
                        cellPhone = "";
                    }

                    canSendEmail = false;
                    carrierUrl = Convert.ToString(items[i].MobileCarrierUrl);
                    // Zero-padded month and day, such as 03/05, unlike the 3/5 form that the
                    // date-range query produces.
                    birthday = items[i].Customer_dob.ToString("MM")+"/"+items[i].Customer_dob.ToString("dd");
                    if (items[i].Customer_lastVisitDate == null)
                    {
                        lastvisit = "";
                    }
                    else
                    {
                        lastvisit = items[i].Customer_lastVisitDate.ToShortDateString();
                    }

                    email = items[i].Customer_email;
                    // Uses the same @ rule as the query path, so Column99 starts checked for every
                    // customer who has a sendable address.
                    if (email.Contains("@"))
                    {
                        canSendEmail = true;
                    }
                    else
                    {
                        canSendEmail = false;
                    }

                    selectedCnt++;
                    reports.Add(new ReportTemplate() { Column01 = name, Column02 = birthday, Column03 = lastvisit, Column04 = cellPhone, Column10 = Convert.ToString(canSendEmail), Column99 = canSendEmail, Column05 = email, Column11 = carrierUrl });

                }
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(ex.Message, "Error : BtnSelect_Click", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
