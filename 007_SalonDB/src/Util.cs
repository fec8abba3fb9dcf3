using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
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
