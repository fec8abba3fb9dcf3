/*
 * Finds a magnetic card reader through POS for .NET, opens and claims the first usable one, and
 * copies the decoded fields of each swipe into public string fields. loadMSR must run first,
 * because it creates the PosExplorer that ActivateMsr uses and hooks the device added and removed
 * events that later attach or drop a reader. Swipes arrive through activeMsr_DataEvent, which
 * overwrites the fields, and clearData sets them back to null between cards. At most one reader is
 * held in activeMsr at any time.
 */
using System;
using System.Collections;
using System.Text;
using Microsoft.PointOfService;
using SalonDB;

namespace Salon
{
    /// <summary>
    /// OPOS Msrクラス
    /// </summary>
    public class OposMSR
    {
        /// <summary>
        /// The reader that is currently opened and claimed, or null when none is. DeactivateMsr
        /// always resets it to null, even when Release or Close fails.
        /// </summary>
        public Msr activeMsr = null;
        private PosExplorer posExplorer = null;

        public string accountNumber = null;
        public string cardHolderName = null;
        public string expirationDate = null;

        public string firstName = null;
        public string surname = null;
        public string serviceCode = null;

        /// <summary>
        /// Each track field holds the ASCII decoding of the raw track bytes from the latest swipe.
        /// Any byte above 0x7F becomes '?', and an empty track gives an empty string.
        /// </summary>
        public string track1Data = null;
        public string track2Data = null;
        public string track3Data = null;

        public OposMSR()
        {

        }

        /// <summary>
        /// Returns false only for the two service object names listed below, and true for every
        /// other device, so loadMSR never opens those two.
        /// </summary>
        private bool checkAvailableLDN(DeviceInfo di)
        {
            bool bRet = false;
            string strLDN = di.ServiceObjectName.ToString();
            if ( strLDN == "Microsoft Msr Simulator" || strLDN == "ExampleMsr" )
            {
                bRet = false;
            }
            else
            {
                bRet = true;
            }

            return bRet;
        }

        /// <summary>
        /// MSR接続処理
        /// </summary>
        /// <returns></returns>
        public bool loadMSR()
        {
            bool bRet = false;
            try
            {
                // The explorer is kept in a field because ActivateMsr creates instances from it
                // and the device events keep arriving through it after this method returns.
                posExplorer = new PosExplorer();

                posExplorer.DeviceAddedEvent += new DeviceChangedEventHandler(explorer_DeviceAddedEvent);
                posExplorer.DeviceRemovedEvent += new DeviceChangedEventHandler(explorer_DeviceRemovedEvent);

                // Readers are tried in the order GetDevices returns them, and the first one that
                // activates ends the search.
                ArrayList msrs = new ArrayList(posExplorer.GetDevices(DeviceType.Msr));
                foreach (DeviceInfo info in msrs)
                {
                    if (checkAvailableLDN(info))
                    {
                        if (ActivateMsr(info))
                        {
                            bRet = true;
                            break;

                        }
                    }

                    if (bRet) break;
                }
                // With no reader, or with none that activates, the message appears and false is
                // returned. The device events stay hooked, so a reader plugged in later can still
                // be attached by explorer_DeviceAddedEvent.
                if (!bRet)
                {
                    System.Windows.MessageBox.Show("Can not load MSR Driver");
                }
            }
            catch (System.Exception	ex)
            {
                System.Windows.MessageBox.Show("Failed to load MSR Driver.\r\n\r\n"+ex.Message, "ERROR: Failed to load MSR driver.", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                bRet = false;
            }
            return bRet;
        }

        /// <summary>
        /// MSR有効化処理
        /// </summary>
        /// <param name="di"></param>
        /// <returns></returns>
        private bool ActivateMsr(DeviceInfo di)
        {
            bool bRet = false;
            // Returns false without any change when di already describes the active reader.
            // Otherwise the current reader is dropped before the new one is opened.
            if (di != null && !di.IsDeviceInfoOf(activeMsr))
            {
                DeactivateMsr();

                try
                {
                    activeMsr = (Msr)posExplorer.CreateInstance(di);
                    activeMsr.Open();
                    // Claim waits up to 1000 ms for exclusive use. A PosException from Open or
                    // Claim leaves activeMsr null and the method returns false.
                    activeMsr.Claim(1000);

                    // DecodeData makes the service object fill AccountNumber, FirstName, Surname
                    // and ExpirationDate from the tracks. The handler is attached before
                    // DataEventEnabled is set, so no swipe is delivered before something is
                    // listening.
                    activeMsr.DecodeData = true;
                    activeMsr.DataEvent += new DataEventHandler(activeMsr_DataEvent);
                    activeMsr.DataEventEnabled = true;

                    bRet = true;
                }
                catch (PosException)
                {
                    if (activeMsr != null)
                    {
                        try
                        {
                            activeMsr.Close();
                        }
                        catch (PosException)
                        {
                        }
                    }
                    activeMsr = null;
                    bRet = false;
                }
            }
            return bRet;
        }

        /// <summary>
        /// MSR無効化処理
        /// </summary>
        private void DeactivateMsr()
        {
            if (activeMsr != null)
            {
                try
                {
                    // The reader is released before it is closed, and the finally block clears the
                    // field whether or not either call throws.
                    activeMsr.DataEvent -= new DataEventHandler(activeMsr_DataEvent);
                    try
                    {
                        activeMsr.Release();
                    }
                    finally
                    {
                        activeMsr.Close();
                    }
                }
                catch (PosException ex)
                {
                    System.Windows.MessageBox.Show(ex.ToString(), "ERROR: Unload Msr Driver", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                }
                finally
                {
                    activeMsr = null;
                }
            }
        }

        /// <summary>
        /// MSRカード読み取りイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void activeMsr_DataEvent(object sender, DataEventArgs e)
        {
            try
            {
                string msg = "Card Holder Name: " + activeMsr.FirstName + " " + activeMsr.Surname + "\n"
                           + "Account # : " + activeMsr.AccountNumber + "\n"
                           + "Card Type: " + activeMsr.CardType + "\n"
                           + "Device Name: " + activeMsr.DeviceName + "\n"
                           + "Expiration Date: " + activeMsr.ExpirationDate + "\n";

                // The holder name is replaced only when one of the name parts is non-empty, so a
                // swipe without names keeps the previous value unless clearData ran in between.
                // For example, FirstName "" and Surname "LEE" give " LEE".
                if (!string.IsNullOrEmpty(activeMsr.FirstName) || !string.IsNullOrEmpty(activeMsr.Surname))
                {
                    cardHolderName = activeMsr.FirstName + " " + activeMsr.Surname;
                }
                accountNumber = activeMsr.AccountNumber;
                expirationDate = activeMsr.ExpirationDate;
                track1Data = Encoding.ASCII.GetString(activeMsr.Track1Data);
                track2Data = Encoding.ASCII.GetString(activeMsr.Track2Data);
                track3Data = Encoding.ASCII.GetString(activeMsr.Track3Data);
            }
            catch (PosControlException ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "activeMsr_DataEvent", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// 読み取りデータ初期化
        /// </summary>
        /// <returns></returns>
        public bool clearData()
        {
            // Only null assignments happen here, so the method returns true. firstName, surname
            // and serviceCode are not touched.
            try
            {
                accountNumber = null;
                cardHolderName = null;
                expirationDate = null;
                track1Data = null;
                track2Data = null;
                track3Data = null;
            }
            catch ( PosControlException ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "ERROR : clearData()", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                return false;
            }
  
            return true;
        }

        /// <summary>
        /// MSR追加時イベント
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        private void explorer_DeviceAddedEvent(object source, DeviceChangedEventArgs e)
        {
            // A new reader is attached only while none is active, so a second reader never
            // replaces the first. checkAvailableLDN is not applied on this path.
            if (e.Device.Type == DeviceType.Msr && activeMsr == null)
            {
                ActivateMsr(e.Device);
            }
        }

        /// <summary>
        /// MSR取り外し時イベント
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        private void explorer_DeviceRemovedEvent(object source, DeviceChangedEventArgs e)
        {
            // The removed device is not compared with activeMsr, so the removal of any reader-type
            // device releases the current one.
            if (e.Device.Type == DeviceType.Msr && activeMsr != null)
            {
                DeactivateMsr();
            }
        }
    }
}
