/*
 * Runs the registration dialog. It collects store and owner details into an ActivateRecord, strips
 * separators from the typed serial number and checks it. It then reads the processor, baseboard
 * and MAC identifiers and sends a merged request, encrypted when the global flag is set, to a
 * socket server. The reply arrives on an asynchronous receive callback, which checks the packet's
 * length and checksum and hands it to SocketClient. For an activation code, the callback switches
 * the UI on the dispatcher thread and stores the result in the registry through RegManager. When
 * the server can't be reached, a manual path shows a request code and accepts a typed activation
 * code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace ActivationDB
{
    public partial class RegisterWindow : Window
    {
        /// <summary>
        /// Parsed from the constructor's port string with Convert.ToInt32; a non-numeric port
        /// throws inside the constructor's try block, and PortNum stays 0.
        /// </summary>
        private int PortNum;
        private string ServerIP;

        private int trialDays;
        private int trialRunTimes;

        /// <summary>
        /// A serial number equal to this value skips the checksum and the server and opens the
        /// manual activation link. It is compared after GetSerialNumber strips separators, so a
        /// copy typed with dashes or spaces still matches.
        /// </summary>
        private string EmergencyActivationCode = "ABCDE00000FGHIJ00000KLMNO";

        /// <summary>
        /// Holds the code from the latest MakeActivationCode call. SetRegActivationCode writes this
        /// field, so ValidateActivation (which calls MakeActivationCode) must run before it.
        /// </summary>
        private string ActivationCode;
        /// <summary>
        /// Assigned only in BtnActivation_Click, after the required address fields pass.
        /// Hyperlink_Clcik and SetRegRemainTimes read it, so it is null until the activation button
        /// has got that far.
        /// </summary>
        private string SerialNumber;
        private string ProcessorID;
        private string BaseboardSN;
        private string MacAddr;


        private string MySQLID;
        private string MySQLPassword;
        private string MySQLDatabase;

        private SystemInfo systemInfo = new SystemInfo();

        private SocketClient client = new SocketClient();

        /// <summary>
        /// Created once in WaitForData and reused for every BeginReceive.
        /// </summary>
        private AsyncCallback m_pfnCallBack;

        private IAsyncResult m_result;

        /// <summary>
        /// Read by the caller after the dialog closes: OK from either OK button, No from Cancel.
        /// </summary>
        public TrialMaker.RtnType rtnType;

        /// <summary>
        /// Set as the DataContext in the constructor. BtnActivation_Click checks its properties as
        /// required fields and hands the same instance to client before sending.
        /// </summary>
        private ActivateRecord activateRecord = new ActivateRecord();

        private IPAddress ip;
        public RegisterWindow(string ip, string port,
            int trialDays, int trialRunTimes,
            string MySQLID, string MySQLPassword, string MySQLDatabase)
        {
            // Any setup failure, including a non-numeric port, is shown in a message box, and the
            // window is still created with whatever fields were assigned before the failure.
            try
            {
                InitializeComponent();

                PortNum = Convert.ToInt32(port);
                ServerIP = ip;

                this.trialDays = trialDays;
                this.trialRunTimes = trialRunTimes;

                this.MySQLID = MySQLID;
                this.MySQLPassword = MySQLPassword;
                this.MySQLDatabase = MySQLDatabase;

                this.DataContext = activateRecord;

                // Focus starts on the serial number box. The window starts at 450 high, and
                // Hyperlink_Clcik raises it to 550 when it reveals the manual activation panel.
                InputSN.Focus();
                this.Height = 450;
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message, "Error : ActivationWindow",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }

        private IEnumerable<String> Split(string str, int chunkSize)
        {
            return
                Enumerable.Range(0, str.Length / chunkSize)
                          .Select(i => str.Substring(i * chunkSize, chunkSize));
        }


        private string GetSerialNumber()
        {
            try
            {
                // Trims the text and removes dashes, spaces, dots, commas, slashes and
                // underscores; for example "12345-67890 " becomes "1234567890". The method never
                // returns null; on an exception it returns the empty string.
                string OnlyNumberSN = InputSN.Text.Trim().Replace("-", "").
                    Replace(" ", "").Replace(".", "").Replace(",", "").Replace("/", "").Replace("_", "");

                return OnlyNumberSN;
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message, "Error : GetSerialNumber",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return string.Empty;
        }

        private string GetActivationCodeFromTextBox()
        {
            try
            {
                string actCode = TxtBoxActivationCode.Text;

                // A null or empty box prompts the user and returns null, which callers treat as a
                // signal to stop.
                if (string.IsNullOrEmpty(actCode))
                {
                    MessageBox.Show("Enter Activation Code.");
                    return null;
                }

                return actCode;
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message, "Error : GetActivationCodeFromTextBox",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return null;
        }

        private string MakeActivationCode(string sn)
        {
            try
            {
                // The expected code is derived from the serial number plus the three hardware
                // identifiers, read again on each call. Storing it in the ActivationCode field is
                // what later lets SetRegActivationCode persist it.
                ActivationCode = systemInfo.MakeActivationCode(sn,
                    SystemInfo.GetProcessorID(),
                    SystemInfo.GetBaseboardSN(),
                    SystemInfo.GetMacAddress());

                // With the flag set, ValidateActivation compares against the encrypted form, so a
                // typed or received code must be in that same encrypted form to match.
                if (Global.EncyptSendCode)
                {
                    ActivationCode = ActivationCryptoEngine.Crypto.Encrypt(ActivationCode, true);
                }

                return ActivationCode;
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message, "Error : MakeActivationCode",
                      MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return null;
        }

        /// <summary>
        /// Rebuilds the expected code from the serial number box and compares it with the
        /// activation code box. Each failing step shows its own message and returns false.
        /// </summary>
        private bool ValidateActivation()
        {
            try
            {
                string sn = GetSerialNumber();

                if (sn == null) return false;

                string actCode = GetActivationCodeFromTextBox();

                if (actCode == null) return false;

                string hashCode = MakeActivationCode(sn);

                // Plain string equality is ordinal and case-sensitive, and the activation code box
                // is not trimmed, so a trailing space or a change of case fails the check.
                if (hashCode == actCode)
                {
                    return true;
                }
                else
                {
                    MessageBox.Show("This is invalid code", "Activation",
                        MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message, "Error : ValidateActivation",
                    MessageBoxButton.OK, MessageBoxImage.Error);

                return false;
            }
        }

        private void TxtChanged_Handler(object sender, TextChangedEventArgs e)
        {
            try
            {
                TextBox tBox = sender as TextBox;

                // When a box reaches exactly 5 characters, a synthetic Tab key-down goes through
                // the input manager, so focus moves on to the next control and segmented entry
                // flows from box to box.
                if (tBox.Text.Length == 5)
                {
                    KeyEventArgs _e = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Tab);
                    _e.RoutedEvent = Keyboard.KeyDownEvent;
                    InputManager.Current.ProcessInput(_e);
                }
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message, "Error : TxtChanged_Handler",
                     MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }


        /// <summary>
        /// Fills the activation code box with the code computed locally for the typed serial
        /// number, which ValidateActivation will then accept on this machine.
        /// </summary>
        private void BtnCrypto_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string sn = GetSerialNumber();

                if (sn == null) return;

                TxtBoxActivationCode.Text = MakeActivationCode(sn);
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message, "Error : BtnCrypto_Click",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void BtnActivation_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Check StoreName
                if (string.IsNullOrEmpty(activateRecord.StoreName))
                {
                    MessageBox.Show("Please, input 'Store Name'.", "Request",
                        MessageBoxButton.OK, MessageBoxImage.Warning);
                    TxtBoxStore.Focus();
                    return;
                }
                //First name
                if (string.IsNullOrEmpty(activateRecord.OwnerFirstName))
                {
                    MessageBox.Show("Please, input 'First name'.", "Request",
                        MessageBoxButton.OK, MessageBoxImage.Warning);
                    TxtBoxFirstName.Focus();
                    return;
                }
                // Last name
                if (string.IsNullOrEmpty(activateRecord.OwnerLastName))
                {
                    MessageBox.Show("Please, input 'Last name'.", "Request",
                        MessageBoxButton.OK, MessageBoxImage.Warning);
                    TxtBoxLastName.Focus();
                    return;
                }
                // Phone
                if (string.IsNullOrEmpty(activateRecord.Telephone))
                {
                    MessageBox.Show("Please, input 'Phone'.", "Request",
                        MessageBoxButton.OK, MessageBoxImage.Warning);
                    TxtBoxPhone.Focus();
                    return;
                }
                // Address
                if (string.IsNullOrEmpty(activateRecord.Addr1))
                {
                    MessageBox.Show("Please, input 'Address'.", "Request",
                        MessageBoxButton.OK, MessageBoxImage.Warning);
                    TxtBoxAddr1.Focus();
                    return;
                }
                // City
                if (string.IsNullOrEmpty(activateRecord.City))
                {
                    MessageBox.Show("Please, input 'City'.", "Request",
                        MessageBoxButton.OK, MessageBoxImage.Warning);
                    TxtBoxCity.Focus();
                    return;
                }
                // State
                if (string.IsNullOrEmpty(activateRecord.State))
                {
                    MessageBox.Show("Please, input 'State'.", "Request",
                        MessageBoxButton.OK, MessageBoxImage.Warning);
                    TxtBoxState.Focus();
                    return;
                }
                // Country
                if (string.IsNullOrEmpty(activateRecord.Country))
                {
                    MessageBox.Show("Please, input 'Country'.", "Request",
                        MessageBoxButton.OK, MessageBoxImage.Warning);
                    TxtBoxCountry.Focus();
                    return;
                }
                // Zip
                if (string.IsNullOrEmpty(activateRecord.Zip))
                {
                    MessageBox.Show("Please, input 'Zip'.", "Request",
                        MessageBoxButton.OK, MessageBoxImage.Warning);
                    TxtBoxZip.Focus();
                    return;
                }

                SerialNumber = GetSerialNumber();

                // An empty stripped serial number returns without any message.
                if (string.IsNullOrEmpty(SerialNumber)) return;

                // This check runs before the checksum test, so the emergency value never needs a
                // valid checksum.
                if (SerialNumber == EmergencyActivationCode)
                {
                    TxtBlkManual.Visibility = Visibility.Visible;
                    return;
                }

                if (!CheckSum.IsChecksumSerialNumber(SerialNumber))
                {
                    MessageBox.Show("Invalid Serial Number.", "Invalid",
                        MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                // Setting
                activateRecord.SerialNumber = SerialNumber;

                // Identification
                ProcessorID = SystemInfo.GetProcessorID();
                // Each hardware identifier must be non-empty; otherwise the method stops before
                // any connection is made.
                if (string.IsNullOrEmpty(ProcessorID))
                {
                    MessageBox.Show("Filed to get PID", "Invalid", MessageBoxButton.OK,
                        MessageBoxImage.Information);
                    return;
                }
                BaseboardSN = SystemInfo.GetBaseboardSN();
                if (string.IsNullOrEmpty(BaseboardSN))
                {
                    MessageBox.Show("Filed to get BID", "Invalid", MessageBoxButton.OK,
                        MessageBoxImage.Information);
                    return;
                }
                MacAddr = SystemInfo.GetMacAddress();
                if (string.IsNullOrEmpty(MacAddr))
                {
                    MessageBox.Show("Filed to get mac address.", "Invalid", MessageBoxButton.OK,
                        MessageBoxImage.Information);
                    return;
                }
                SystemInfo.SetSerialNumber(SerialNumber);
                // The request combines the same four values that MakeActivationCode uses, and is
                // encrypted under the same global flag.
                string mergedCode = systemInfo.MergeCode(SerialNumber, ProcessorID, BaseboardSN, MacAddr);

                if (Global.EncyptSendCode)
                {
                    mergedCode = ActivationCryptoEngine.Crypto.Encrypt(mergedCode, true);
                }

                // If the connection fails, the manual activation link is shown so the user can
                // finish without the server.
                if (!Connect())
                {
                    TxtBlkManual.Visibility = Visibility.Visible;
                    return;
                }

                // The record is attached before SendMessage, so the client holds the customer
                // details when the request goes out. The reply is not awaited here; it is handled
                // in OnDataReceived, started by WaitForData inside Connect.
                client.activateRecord = activateRecord;
                if (!client.SendMessage(Packet.eCmd.RegisterRequest, mergedCode))
                {
                    TxtBlkManual.Visibility = Visibility.Visible;
                    return;
                }
            }
            catch (Exception Ex)
            {
                // Any unexpected failure, including a malformed server address, drops the
                // connection before it is reported.
                ClientDisconnect();
                MessageBox.Show(Ex.Message, "Error : BtnActivation_Click  (ActivationWindow)",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Creates the socket, connects and posts the first receive. It returns false only on a
        /// SocketException, and still returns true when the socket reports it is not connected and
        /// no receive was posted.
        /// </summary>
        private bool Connect()
        {
            try
            {
                if (client == null)
                    client = new SocketClient();

                client.CreateSocket();
                // IPAddress.Parse throws FormatException on a bad address. That is not a
                // SocketException, so it escapes to BtnActivation_Click's general handler.
                ip = System.Net.IPAddress.Parse(ServerIP);

                client.Connect(ip, PortNum);
                if (client.GetSocket().Connected)
                {
                    WaitForData();
                }
            }
            catch (SocketException)
            {
                MessageBox.Show("Connection failed", "Connection Problem",
                    MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Closes the socket and drops the client. The client is nulled only when it had a socket,
        /// and Connect builds a new SocketClient when client is null.
        /// </summary>
        private void ClientDisconnect()
        {
            if (client != null)
            {
                if (client.GetSocket() != null)
                {
                    client.GetSocket().Close();
                    client = null;
                }
            }
        }

        /// <summary>
        /// Drops the server connection before the window closes.
        /// </summary>
        private void ButtonCloseClick(object sender, EventArgs e)
        {
            ClientDisconnect();

            Close();
        }

        /// <summary>
        /// Runs as the completion callback of BeginReceive on a thread-pool thread, not the UI
        /// thread, which is why the UI changes below go through Dispatcher.Invoke. Each path either
        /// re-posts a receive with WaitForData or ends the receive loop.
        /// </summary>
        public void OnDataReceived(IAsyncResult asyn)
        {
            try
            {
                SocketPacket theSockId = (SocketPacket)asyn.AsyncState;

                // EndReceive returns the number of bytes written into this packet's dataBuffer.
                int iRx = theSockId.curSocket.EndReceive(asyn);

                char[] chars = new char[iRx];

                System.Text.Decoder d = System.Text.Encoding.ASCII.GetDecoder();
                int charLen = d.GetChars(theSockId.dataBuffer, 0, iRx, chars, 0);
                System.String szData = new System.String(chars);

                // A buffer that doesn't parse into a packet returns without calling WaitForData,
                // so no further receive is posted on this socket.
                if (theSockId.ParsingBufferToPacket() == false)
                {
                    return;
                }

                byte[] cmd = theSockId.GetCmd();

                byte[] len = theSockId.GetLength();
                // The length header is converted with Util.ConvertHexToDecimal and then compared
                // with the character count of the decoded data.
                int length = Util.ConvertHexToDecimal(len);

                string data = theSockId.ByteToStr(theSockId.GetData());
                string checkSum = theSockId.ByteToStr(theSockId.GetCheckSum());

                // On a size mismatch the packet is discarded with a warning, and a new receive
                // keeps the connection listening.
                if (data.Length != length)
                {
                    MessageBox.Show("Data size is different.", "",
                        MessageBoxButton.OK, MessageBoxImage.Warning);
                    WaitForData();
                    return;
                }
                // The checksum is recomputed over the data string and must equal the transmitted
                // checksum text; on a mismatch the packet is dropped and listening continues.
                if (CheckSum.CalculateChecksum(data) != checkSum)
                {
                    MessageBox.Show("Checksum is different.", "",
                        MessageBoxButton.OK, MessageBoxImage.Warning);
                    WaitForData();
                    return;
                }

                Packet packet = new Packet();

                Packet.eCmd ecmd = packet.GetCmd(cmd);

                // SocketClient processes the packet first. A false result stops here without
                // re-posting a receive.
                if(client.ClientProcessing(theSockId, cmd, data) == false )
                {
                    return;
                }

                if (ecmd == Packet.eCmd.ActivationCode)
                {
                    // Dispatcher.Invoke is synchronous, so the socket thread waits until the
                    // panels are switched and the registry is written before WaitForData posts the
                    // next receive.
                    Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, (ThreadStart)delegate()
                    {
                        StkPanSN.Visibility = Visibility.Hidden;
                        GrdSN.Visibility = Visibility.Hidden;
                        TxtBlkManual.Visibility = Visibility.Hidden;
                        GrdThanks.Visibility = Visibility.Visible;

                        EnableButtonNext();

                        // The received code is judged by the same local rule as a typed code. The
                        // registry is written only when it equals the code this machine computes
                        // for the typed serial number.
                        TxtBoxActivationCode.AppendText(data);
                        if (ValidateActivation())
                        {
                            SetRegRemainTimes();
                            SetRegActivationCode();
                        }
                    });
                }

                // Re-arms the receive so later packets from the server are also handled.
                WaitForData();
            }
            catch (ObjectDisposedException)
            {
                // Reached when the socket was closed, for example by ClientDisconnect, while a
                // receive was pending; the event is only logged.
                System.Diagnostics.Debugger.Log(0, "1", "\nOnDataReceived: Socket has been closed\n");
            }
            catch (SocketException)
            {
                ClientDisconnect();
            }

        }

        private void EnableButtonActivation()
        {
            BtnActivation.Visibility = Visibility.Visible;
            BtnCancel.Visibility = Visibility.Hidden;
            BtnOK.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Switches to the finished state. Only the OK button stays visible; the serial, manual,
        /// activation-code and button sections are hidden and the thanks grid is shown.
        /// </summary>
        private void EnableButtonNext()
        {
            BtnActivation.Visibility = Visibility.Hidden;
            BtnCancel.Visibility = Visibility.Hidden;
            BtnOK.Visibility = Visibility.Visible;
            StkPanSN.Visibility = Visibility.Hidden;
            GrdSN.Visibility = Visibility.Hidden;
            TxtBlkManual.Visibility = Visibility.Hidden;
            GrdThanks.Visibility = Visibility.Visible;

            StkPnlActCode.Visibility = Visibility.Hidden;
            GrdButtons.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Posts one asynchronous receive; OnDataReceived calls this again after each packet it
        /// handles, which forms the receive loop.
        /// </summary>
        public void WaitForData()
        {
            try
            {
                if (m_pfnCallBack == null)
                {
                    m_pfnCallBack = new AsyncCallback(OnDataReceived);
                }

                // Each receive gets a new SocketPacket with its own buffer. It is passed as the
                // async state, and OnDataReceived gets it back through AsyncState.
                SocketPacket theSocPkt = new SocketPacket();
                theSocPkt.curSocket = client.GetSocket();

                // If client itself is null after ClientDisconnect, GetSocket throws instead, and
                // the catch below shows that exception's message.
                if (theSocPkt.curSocket == null)
                {
                    MessageBox.Show("Current Socket is null",
                        "Warning : WaitForData in RegisterWindow.cs",
                        MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                m_result = client.GetSocket().BeginReceive(theSocPkt.dataBuffer, 0, theSocPkt.dataBuffer.Length, SocketFlags.None, m_pfnCallBack, theSocPkt);

            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Finishes the manual path. ValidateActivation already shows its own error, so a mismatch
        /// produces two messages. On success the registry is written, the finish window runs
        /// modally, and setting DialogResult closes this window with true.
        /// </summary>
        private void BtnOK_LocalActive_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!ValidateActivation())
                {
                    MessageBox.Show("Invalid activation code.");
                    return;
                }

                SetRegRemainTimes();
                SetRegActivationCode();

                EnableButtonNext();

                RegisterFinishWindow finishWindow = new RegisterFinishWindow();
                finishWindow.ShowDialog();

                rtnType = TrialMaker.RtnType.OK;
                this.DialogResult = true;
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message, "Error : BtnOK_LocalActive_Click",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Same as the manual OK, but it also drops the server connection and shows no finish
        /// window.
        /// </summary>
        private void BtnOK_NetworkActive_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!ValidateActivation())
                {
                    MessageBox.Show("Invalid activation code.");
                    return;
                }

                SetRegRemainTimes();
                SetRegActivationCode();
                ClientDisconnect();

                EnableButtonNext();

                rtnType = TrialMaker.RtnType.OK;
                this.DialogResult = true;
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message, "Error : BtnOK_NetworkActive_Click",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void SetRegActivationCode()
        {
            try
            {
                // Writes the ActivationCode field, which holds the code from the latest
                // MakeActivationCode call, in encrypted form when the global flag is set.
                RegManager.SetRegKeyValue(RegManager.RegActivationCode, ActivationCode);
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message, "Error : SetRegActivationCode",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// RegTick is written only when it is absent, so the first recorded time survives repeated
        /// activations. Days and run counts come from the constructor values, and the serial comes
        /// from the SerialNumber field.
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
                RegManager.SetRegKeyValue(RegManager.RegSerialNumber, SerialNumber);
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message, "Error : SetRegRemainTimes",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Opens the manual activation panel. It hides the activation button and shows the request
        /// code built the same way as the network request.
        /// </summary>
        private void Hyperlink_Clcik(object sender, RoutedEventArgs e)
        {
            StkPnlActCode.Visibility = Visibility.Visible;
            BtnOK.Visibility = Visibility.Visible;
            TxtBlkManual.Visibility = Visibility.Hidden;

            BtnActivation.Visibility = Visibility.Hidden;
            this.Height = 550;

            string MacAddr = SystemInfo.GetMacAddress();
            string ProcessorID = SystemInfo.GetProcessorID();
            string BaseboardSN = SystemInfo.GetBaseboardSN();

            // Uses the SerialNumber field from the last activation attempt, not the serial box's
            // current text.
            string mergedCode = systemInfo.MergeCode(SerialNumber, ProcessorID, BaseboardSN, MacAddr);

            if (Global.EncyptSendCode)
            {
                mergedCode = ActivationCryptoEngine.Crypto.Encrypt(mergedCode, true);
            }


            TxtBoxRequestCode.Text = mergedCode;

            // Marks the routed event handled so it stops bubbling to parent elements.
            e.Handled = true;

        }

        /// <summary>
        /// Sets No with DialogResult false, which closes the window and returns false to the
        /// ShowDialog caller.
        /// </summary>
        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            rtnType = TrialMaker.RtnType.No;
            this.DialogResult = false;
        }
    }
}
