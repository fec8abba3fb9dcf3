/*
 * Decides the program's run mode at startup. Dates outside Global.StartDate to Global.EndDate give
 * Expired, and any stored activation code in the registry gives Full. Otherwise it computes the
 * remaining trial days, refreshes the registry trial values and shows an ActivationWindow, then
 * maps that window's DialogResult and rtnType to a RunModes value.
 */
using System;
using System.Windows;
using Microsoft.VisualBasic;

namespace ActivationDB
{
    public class TrialMaker
    {
        /// <summary>
        /// UnKnown is returned after an exception or when the dialog ends with an unmatched
        /// combination.
        /// </summary>
        public enum RunModes { Trial, Full, Expired, UnKnown };
        public enum RtnType { No, OK, Trial };
        private  string activationCode;
        private  string regPath;
        private  string regName;
        private int trialDays;
        private int trialRunTimes;
        private string phone;
        private string address;
        private string email;
        private string ip;
        private string port;
        private string MySQLID;
        private string MySQLPassword;
        private string MySQLDatabase;
        private string serialNumber = string.Empty;

        public TrialMaker(string regPath, string regName, int trialDays, int trialRunTimes,
            string phone, string address, string email, string ip, string port,
            string mySQLID, string mySQLPassword, string mySQLDatabase)
        {
            this.regPath = regPath;
            this.regName = regName;
            // Shared through a static so registry code elsewhere uses the same key; for example
            // regPath "Software\\Vendor" and regName "App" give "Software\\Vendor\\App".
            Global.RegFullPath = regPath + "\\" + regName;
            this.phone = phone;
            this.address = address;
            this.email = email;
            this.ip = ip;
            this.port = port;
            this.trialDays = trialDays;
            this.trialRunTimes = trialRunTimes;

            this.MySQLID = mySQLID;
            this.MySQLPassword = mySQLPassword;
            this.MySQLDatabase = mySQLDatabase;
        }

        public  RunModes ShowDialog()
        {
            try
            {
                // Outside the allowed window, the result is Expired and is logged; no dialog is
                // shown and the registry is left untouched.
                DateTime startDate = DateTime.Now;
                if (startDate < Global.StartDate || startDate > Global.EndDate)
                {
                    Log.Write("log", "Shutdown : expired date.");
                    return RunModes.Expired;
                }

                if (CheckRegister())
                    return RunModes.Full;

                // DaysToEnd runs while the arguments are evaluated, before SetRegRemainTimes. It
                // lowers the trialDays and trialRunTimes fields, so the registry then receives the
                // updated values.
                ActivationWindow registerWindows = new ActivationWindow(DaysToEnd(), trialRunTimes,
                    phone, address, email, ip, port,
                    MySQLID, MySQLPassword, MySQLDatabase);

                SetRegRemainTimes();

                registerWindows.ShowDialog();

                if (registerWindows.DialogResult == true && registerWindows.rtnType == RtnType.OK)
                {
                    return RunModes.Full;
                }

                //Trial 
                if (registerWindows.DialogResult == true && registerWindows.rtnType == RtnType.Trial)
                    return RunModes.Trial;

                // Any other outcome, such as a null DialogResult when the window is closed without
                // setting it, falls through to UnKnown.
                if (registerWindows.DialogResult == false && registerWindows.rtnType == RtnType.No)
                    return RunModes.Expired;

            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message, "ShowDialog in TrialMaker.cs ",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return RunModes.UnKnown;
        }

        private bool CheckRegister()
        {
            try
            {
                string StoredActCode = RegManager.ReadRegKey(RegManager.RegActivationCode);

                // Any non-empty stored code counts as registered; its content is not checked here.
                if (!string.IsNullOrEmpty(StoredActCode))
                    return true;

                if (StoredActCode != null && activationCode == StoredActCode)
                    return true;

                return false;
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message, "Error : CheckRegister",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return false;
        }

        /// <summary>
        /// Writes the current trialDays and trialRunTimes fields. RegTick is set only on the first
        /// call, when the value is empty.
        /// </summary>
        private void SetRegRemainTimes()
        {
            try
            {
                RegManager.MakeRegActivationCode();

                if (string.IsNullOrEmpty(RegManager.ReadRegKey(RegManager.RegTick)))
                    RegManager.SetRegKeyValue(RegManager.RegTick, System.DateTime.Now.Ticks.ToString());

                RegManager.SetRegKeyValue(RegManager.RegDays, trialDays.ToString());
                RegManager.SetRegKeyValue(RegManager.RegRuned, trialRunTimes.ToString());
                RegManager.SetRegKeyValue(RegManager.RegSerialNumber, serialNumber);
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message, "Error : SetRegRemainTimes",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private int CheckRegTrial()
        {
            try
            {
                // The trial is recounted only when the stored serial equals this instance's
                // serialNumber.
                if (serialNumber == RegManager.ReadRegKey(RegManager.RegSerialNumber))
                {
                    long lngDiffDate;

                    long trial_days = Convert.ToInt32(RegManager.ReadRegKey(RegManager.RegDays));

                    // A stored day count of zero or less ends the trial: both counters are zeroed
                    // and 0 is returned.
                    if (trial_days <= 0)
                    {
                        trialRunTimes = 0;
                        trialDays = 0;
                        return 0;
                    }

                    DateTime dtmInstallDate = new DateTime(Convert.ToInt64(RegManager.ReadRegKey(RegManager.RegTick)));
                    // DateDiff with DateInterval.Day counts calendar-day boundaries from the
                    // recorded install date to today; Math.Abs below makes a clock set backward
                    // reduce days too.
                    lngDiffDate = DateAndTime.DateDiff(DateInterval.Day, dtmInstallDate.Date, DateTime.Now.Date, FirstDayOfWeek.Saturday, FirstWeekOfYear.FirstFullWeek);
                    trial_days = Convert.ToInt32(RegManager.ReadRegKey(RegManager.RegDays));
                    trialRunTimes = Convert.ToInt32(RegManager.ReadRegKey(RegManager.RegRuned));
                    trialRunTimes = trialRunTimes - 1;
                    // Subtracts from the constructor's day count, not the stored one. For example,
                    // 30 days with an install tick 5 days old gives 25, and a launch 6 days after
                    // install gives 24, so repeated launches don't compound. The run count becomes
                    // the stored value minus one.
                    trialDays = trialDays - Convert.ToInt32(Math.Abs(lngDiffDate));
                }
            }
            catch (Exception Ex)
            {
                // A missing or non-numeric registry value is reported, and the current trialDays
                // is returned unchanged.
                MessageBox.Show(Ex.Message, "Error : CheckRegTrial",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return trialDays;
        }

        private int DaysToEnd()
        {
            return CheckRegTrial();
        }

    }
}
