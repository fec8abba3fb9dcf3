using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Microsoft.Win32;

namespace SalonDB
{
    /// <summary>
    /// Shared helpers of the salon program: windows, processes, installation and the program's
    /// folder.
    /// </summary>
    public class Util
    {
        /// <summary>
        /// Lays the window over the whole primary screen, without border or resizing.
        /// </summary>
        public static void FullScreen(Window window)
        {
            window.WindowStyle = WindowStyle.None;
            window.ResizeMode = ResizeMode.NoResize;
            window.WindowStartupLocation = WindowStartupLocation.Manual;
            window.Left = 0;
            window.Top = 0;
            window.Width = SystemParameters.PrimaryScreenWidth;
            window.Height = SystemParameters.PrimaryScreenHeight;
        }

        /// <summary>
        /// True when the text is one or more digits, such as an ID or a numeric password.
        /// </summary>
        public static bool checkNumericNumber(string text)
        {
            return System.Text.RegularExpressions.Regex.IsMatch(text ?? "", @"^[0-9]+$");
        }

        /// <summary>
        /// True for a person's name: letters of any script (Hangul included), spaces, and . ' -.
        /// </summary>
        public static bool checkKoreanName(string name)
        {
            return System.Text.RegularExpressions.Regex.IsMatch(name ?? "", @"^\p{L}[\p{L} .'-]*$");
        }

        /// <summary>
        /// True for a 10-digit phone number, written with or without ( ) - . and spaces, such as
        /// "(212) 555-0100" or "212.555.0100".
        /// </summary>
        public static bool checkPhoneNumber(string phoneNumber)
        {
            return System.Text.RegularExpressions.Regex.IsMatch(phoneNumber ?? "", @"^[0-9() .-]+$") && getPhoneNumber(phoneNumber).Length == 10;
        }

        /// <summary>
        /// The digits of a phone number, as it is stored: "(212) 555-0100" gives "2125550100".
        /// </summary>
        public static string getPhoneNumber(string phoneNumber)
        {
            return System.Text.RegularExpressions.Regex.Replace(phoneNumber ?? "", "[^0-9]", "");
        }

        /// <summary>
        /// True for an amount of money: digits with at most two decimals, such as "12", "12.5"
        /// or "$1,234.50".
        /// </summary>
        public static bool checkCurrencyNumber(string text)
        {
            return System.Text.RegularExpressions.Regex.IsMatch(text ?? "", @"^\$?(?=[0-9.])[0-9,]*(\.[0-9]{0,2})?$");
        }

        /// <summary>
        /// True when the text holds only what an amount box may show: digits, "." "," "$" and
        /// spaces.
        /// </summary>
        public static bool isAllowedChar(string text)
        {
            return System.Text.RegularExpressions.Regex.IsMatch(text ?? "", @"^[0-9.,$ ]*$");
        }

        /// <summary>
        /// The digits and decimal point of the text: "$1,234.50" gives "1234.50", "1234-5678"
        /// gives "12345678".
        /// </summary>
        public static string getNumeric(string text)
        {
            return System.Text.RegularExpressions.Regex.Replace(text ?? "", "[^0-9.]", "");
        }

        /// <summary>
        /// Rounds through decimal, so an amount such as 12.345, which a double holds as
        /// 12.34499..., still rounds as written: 12.35 away from zero.
        /// </summary>
        public static double MyRound(double value, int digits, MidpointRounding mode)
        {
            return (double)Math.Round((decimal)value, digits, mode);
        }

        /// <summary>
        /// An amount rounded to cents, halves away from zero.
        /// </summary>
        public static double roundBalance(double amount)
        {
            return MyRound(amount, 2, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// The tax on one line: its amount at a rate in percent, rounded to cents. 40.00 at 8
        /// gives 3.20.
        /// </summary>
        public static double calTax(double amount, double ratePercent)
        {
            return roundBalance(amount * ratePercent / 100);
        }

        /// <summary>
        /// The total due: balance plus tax, in cents.
        /// </summary>
        public static double calTotal(double balance, double tax)
        {
            return roundBalance(balance + tax);
        }

        /// <summary>
        /// Midnight of the Sunday that starts the week of the given day.
        /// </summary>
        public static DateTime StartOfWeek(DateTime day)
        {
            return day.Date.AddDays(-(int)day.DayOfWeek);
        }

        /// <summary>
        /// Ends every running process with this name (no ".exe").
        /// </summary>
        public static void KillProcess(string processName)
        {
            foreach (Process process in Process.GetProcessesByName(processName))
            {
                process.Kill();
            }
        }

        /// <summary>
        /// The folder of the running program, without a trailing separator.
        /// </summary>
        public static string GetCurrentProgramDirectoryPath()
        {
            return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
        }

        /// <summary>
        /// Appends the message to the day's log file, as ActivationDB.Log writes it.
        /// </summary>
        public static void writeLogToFile(string message)
        {
            ActivationDB.Log.Write(ActivationDB.Log.FileName, message);
        }

        /// <summary>
        /// Logs an error caught by the caller, under its title, to the day's log file.
        /// </summary>
        public static void TraceErrMsg(Exception ex, string title)
        {
            Trace.WriteLine(title + " : " + ex);
            writeLogToFile(title + " : " + ex.Message);
        }

        /// <summary>
        /// Appends a time-stamped line to the named file in the program's folder.
        /// </summary>
        public static void logMessageToFile(string fileName, string message)
        {
            try
            {
                File.AppendAllText(Path.Combine(GetCurrentProgramDirectoryPath(), fileName),
                    string.Format("{0:G} : {1}{2}", DateTime.Now, message, Environment.NewLine));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The rows of a table, for LINQ; none for a null table.
        /// </summary>
        public static IEnumerable<DataRow> getRows(DataTable table)
        {
            return table == null ? Enumerable.Empty<DataRow>() : table.Rows.Cast<DataRow>();
        }

        /// <summary>
        /// The salon's details from the company record, one per line: 0 corporation name, 1
        /// name, 2 phone, 3 address, 4 city, 5 state, 6 zip code. Empty when it cannot be read.
        /// </summary>
        public static string updateBusinessInfo()
        {
            Company company = new Company();
            if (!company.GetCompanyInfo())
            {
                return string.Empty;
            }
            return string.Join("\n", company.Company_corporation_name, company.Company_name, company.Company_phone,
                company.Company_address1, company.Company_city, company.Company_state, company.Company_zip);
        }

        /// <summary>
        /// True when a window of type T is open; with a name, only one of that name counts.
        /// </summary>
        public static bool IsWindowOpen<T>(string name = "") where T : Window
        {
            return Application.Current.Windows.OfType<T>().Any(w => string.IsNullOrEmpty(name) || w.Name.Equals(name));
        }

        /// <summary>
        /// The first element of type T inside the visual tree of parent, searched depth first;
        /// null when there is none.
        /// </summary>
        public static T GetVisualChild<T>(Visual parent) where T : Visual
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                Visual child = (Visual)VisualTreeHelper.GetChild(parent, i);
                T found = child as T ?? GetVisualChild<T>(child);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Sends a test message through the saved SMTP account to the sales-report address. False
        /// when it could not be sent.
        /// </summary>
        public static bool sendEmail()
        {
            Email email = new Email(PosSystemConfig.SmtpId, PosSystemConfig.SmtpPwd, PosSystemConfig.Smtp,
                Global.AutoSalesEmailAddress, PosSystemConfig.SmtpSender, "Test Email", "Test Email",
                Convert.ToInt32(PosSystemConfig.SmtpPort), PosSystemConfig.SmtpSsl == "Yes");
            return email.SendEmail();
        }

        /// <summary>
        /// When the program was installed: the time its executable was written into its folder.
        /// </summary>
        public static DateTime GetInstalledApplicationInformation()
        {
            string exePath = Process.GetCurrentProcess().MainModule.FileName;
            return File.GetCreationTime(exePath);
        }

        /// <summary>
        /// True when an installed program (the uninstall entries of Windows, 32- and 64-bit, of the
        /// machine and the user) has this display name.
        /// </summary>
        public bool IsApplictionInstalled(string displayName)
        {
            const string uninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
            foreach (RegistryKey root in new[] { Registry.LocalMachine, Registry.CurrentUser })
            {
                foreach (string keyPath in new[] { uninstallKey, @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall" })
                {
                    using (RegistryKey key = root.OpenSubKey(keyPath))
                    {
                        if (key == null) continue;
                        foreach (string subKeyName in key.GetSubKeyNames())
                        {
                            using (RegistryKey subKey = key.OpenSubKey(subKeyName))
                            {
                                if (subKey != null && displayName.Equals(subKey.GetValue("DisplayName") as string))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }
    }
}
