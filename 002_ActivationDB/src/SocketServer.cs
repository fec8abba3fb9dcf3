/*
 * Runs the activation server's listening socket and handles each received command: a register
 * request checks a serial number and returns an activation code, a client-complete message stores
 * customer details and marks the serial as activated, and an unregister request removes the
 * activation. Register and unregister save the parsed serial, hardware identifiers and activation
 * code in instance fields, which the client-complete step later reads, so a register request must
 * be handled on the same instance first. Database changes go through the view-model classes and
 * are also written to an activation history table. Replies go back through SendMessage with a
 * command code.
 */
using System;
using System.Linq;
using System.Net.Sockets;

namespace ActivationDB
{
    public class SocketServer : ActSocket
    {
        private Packet packet = new Packet();
        private SystemInfo systemInfo = new SystemInfo();
        private ActivateRecordVM activateRecordVM = new ActivateRecordVM();
        private ModelVM modelVM = new ModelVM();
        private string sn;
        private string processorID;
        private string baseboardSN;
        private string activationCode;
        private string macAddr;

        /// <summary>
        /// Runs create, bind, listen and accept in that order and returns false at the first step
        /// that fails; the callback is passed to Accept for incoming connections.
        /// </summary>
        public bool Start(int portNum, int maxClients, AsyncCallback asyncCallback)
        {
           
            if (!CreateSocket())
                return false;

            if (!Bind(portNum))
                return false;

            if (!Listen(maxClients))
                return false;

            if (!Accept(asyncCallback))
                return false;

            return true;

        }

        /// <summary>
        /// Dispatches on the command decoded from cmd; it returns true only when the handler
        /// finished, and false on any failure, unknown command or exception, which is logged here.
        /// </summary>
        public bool ServerProcessing(SocketPacket socketPacket, byte[] cmd, string data)
        {
         
            try
            {
                switch (packet.GetCmd(cmd))
                {
                    case Packet.eCmd.RegisterRequest:

                        if (!ProcessRegisterRequest(socketPacket, data))
                        {
                            return false;
                        }

                        break;

                    case Packet.eCmd.ClientComplete:

                        // Customer details must arrive as at least twelve fields; with fewer, the
                        // parser returns null and the command fails without a reply.
                        ActivateRecord tempdata = ParsingPacketActivateRecord(data);

                        if (tempdata == null)
                        {
                            return false;
                        }
                        
                        // These values come from the fields filled by the previous register
                        // request; without one they are still null or hold values from an earlier
                        // request.
                        tempdata.ActivateCode = activationCode;

                        tempdata.ProcessorID = processorID;
                        tempdata.SerialNumber = sn;
                        
                        char[] snArray = sn.ToCharArray();
                        // The second character of the serial selects the product type; any other
                        // letter leaves SnType unset, and a serial shorter than two characters
                        // throws and is caught below.
                        switch (snArray[1])
                        {
                            case 'P':
                                tempdata.SnType = "Salon POS";
                                break;
                            case 'D':
                                tempdata.SnType = "Digital Display Management";
                                break;
                        }
                        tempdata.BaseboardSN = baseboardSN;
                        tempdata.MacAddr = macAddr;
                        tempdata.ActivatedDate = DateTime.Now;
                        tempdata.Status = Global.ActivateStatus.Activated.ToString();
                        tempdata.ActivateType = string.Empty;
                        tempdata.Description = string.Empty;
                        tempdata.Version = string.Empty;

                        if (activateRecordVM.AddActivateRecordDB(tempdata) == false)
                        {
                            Log.Write("log", "Can't add AddActivateRecordDB (SerialNumber) = " + sn);
                            return false;
                        }

                        SerialNumberVM newSerialNumberVM = new SerialNumberVM();
                        // The serial row is looked up by serial number alone, without the status
                        // filter used during registration.
                        SerialNumber resultSerialNumber = newSerialNumberVM.GetSerialNumberBySerialNumber(sn);

                        if (resultSerialNumber == null)
                        {
                            Log.Write("log", "Can't find sn = " + sn);
                            return false;
                        }

                        resultSerialNumber.Status = Global.ActivateStatus.Activated.ToString();
                        // Each completed activation adds one to the count that
                        // ProcessRegisterRequest compares with Global.ActivateCount; a count of 2
                        // becomes 3 and further registrations of this serial are refused.
                        resultSerialNumber.Count += 1;
                        resultSerialNumber.ActivatedDate = DateTime.Now;
                        
                        if (newSerialNumberVM.UpdateSerialNumberDB(resultSerialNumber) == false)
                        {
                            Log.Write("log", "Can't update sn = " + resultSerialNumber.SN);
                            return false;
                        }

                        ActivateRecordHistory tempActivateRecordHistory = new ActivateRecordHistory();

                        tempActivateRecordHistory.SerialNumber = tempdata.SerialNumber;
                        tempActivateRecordHistory.ProcessorID = tempdata.ProcessorID;
                        tempActivateRecordHistory.BaseboardSN = tempdata.BaseboardSN;
                        tempActivateRecordHistory.MacAddr = tempdata.MacAddr;
                        tempActivateRecordHistory.Status = Global.ActivateStatus.Activated.ToString();
                        // RemainCount records the count after the increment above.
                        tempActivateRecordHistory.RemainCount = resultSerialNumber.Count;
                        tempActivateRecordHistory.AddedDate = Util.GetNowTime();
                        tempActivateRecordHistory.Description = string.Empty;

                        ActivateRecordHistoryVM activateRecordHistoryVM = new ActivateRecordHistoryVM();

                        if (activateRecordHistoryVM.AddActivateRecordHistoryDB(tempActivateRecordHistory) == false)
                        {
                            Log.Write("log", "Can't add AddActivateRecordHistoryDB sn = " + resultSerialNumber.SN);
                            return false;
                        }

                        SendMessage(socketPacket, Packet.eCmd.ServerComplete, "Complete");
                        break;

                    // A Failure from the client is echoed back and ends processing with false; an
                    // Error command returns false without any reply.
                    case Packet.eCmd.Failure:
                        SendMessage(socketPacket, Packet.eCmd.Failure, "Failure");
                        return false;

                    case Packet.eCmd.Error:
                        return false;

                    case Packet.eCmd.UnregisterRequest:

                        if (ProcessUnregisterRequest(socketPacket, data) == false)
                            return false;

                        break;
                    default:

                        SendMessage(socketPacket, Packet.eCmd.Failure, "There is no command");

                        return false;
                }
            }
            catch (Exception e)
            {
                Log.Write("log", e.Message + " (Error ): Processing() in SockServer.cs");
                return false;
            }

            return true;
        }

        private bool ProcessRegisterRequest(SocketPacket socketPacket, string data)
        {
            try
            {

                // Data is decrypted only when Global.EncyptSendCode is set; the same flag controls
                // encryption of the code sent back below.
                if (Global.EncyptSendCode)
                {
                    data = ActivationCryptoEngine.Crypto.Decrypt(data, true);
                }

                // Up to four fields are taken in order as serial, processor ID, baseboard serial
                // and MAC address; a field missing from the packet keeps whatever value the
                // instance field already held.
                string[] resultArray = systemInfo.SplitCode(data);
                if (resultArray.Length >= 1) sn = resultArray[0];
                if (resultArray.Length >= 2) processorID = resultArray[1];
                if (resultArray.Length >= 3) baseboardSN = resultArray[2];
                if (resultArray.Length >= 4) macAddr = resultArray[3];

                SerialNumberVM serialNumberVM = new SerialNumberVM();
                SerialNumber result = serialNumberVM.GetSerialNumberBySNStatus(sn, Global.SN_Status[(int)Global.SN_eStatus.Available]);

                // check SerialNumber
                if (result == null)
                {
                    // Only a serial whose status text equals SN_Status[1], "Available", passes;
                    // ProcessUnregisterRequest sets that same text back when deactivating.
                    SendMessage(socketPacket, Packet.eCmd.Failure, "No serial number in register server .");
                    return false;
                }

                // check Count
                if (result.Count >= Global.ActivateCount)
                {
                    // The count only grows when a client completes activation, so this caps
                    // completed activations of one serial.
                    SendMessage(socketPacket, Packet.eCmd.Failure, "Try time is over."); 
                    return false;
                }

                // The code is derived from the serial and the three hardware values and kept in a
                // field so the client-complete step can store it with the record.
                activationCode = systemInfo.MakeActivationCode(sn, processorID, baseboardSN, macAddr);

                if (Global.EncyptSendCode)
                {
                    activationCode = ActivationCryptoEngine.Crypto.Encrypt(activationCode, true);
                }


                // An empty code returns false without sending any reply to the client.
                if (string.IsNullOrEmpty(activationCode))
                {
                    return false;
                }

                // A serial that already has an activation record is refused, so it must be
                // unregistered before it can be activated again.
                ActivateRecord tempActivateRecord = activateRecordVM.GetActivateRecordBySerialNumber(sn);
                if(tempActivateRecord != null)
                {
                    SendMessage(socketPacket, Packet.eCmd.Failure, "There is already activated serial number.");
                    return false;
                }

                // Security ServerSecurity
                if (ServerSecurity.Security.CheckSecurityOnlinePairing() == false)
                {
                    SendMessage(socketPacket, Packet.eCmd.Failure, "Error : Online Security Key Pairing.");
                    return false;
                }
                
 
                // The code is sent only after every check has passed; nothing is written to the
                // database at this stage.
                SendMessage(socketPacket, Packet.eCmd.ActivationCode, activationCode);

            }
            catch (Exception e)
            {
                Log.Write("log", e.Message + " : (Error) : ProcessRegisterRequest() in SockServer.cs");
                return false;
            }

            return true;
        }


        private bool ProcessUnregisterRequest(SocketPacket socketPacket, string data) 
        {
            try
            {

                // Parsing matches ProcessRegisterRequest, so the client sends the same four-field
                // layout to deactivate.
                if (Global.EncyptSendCode)
                {
                    data = ActivationCryptoEngine.Crypto.Decrypt(data, true);
                }

                string[] resultArray = systemInfo.SplitCode(data);
                if (resultArray.Length >= 1) sn = resultArray[0];
                if (resultArray.Length >= 2) processorID = resultArray[1];
                if (resultArray.Length >= 3) baseboardSN = resultArray[2];
                if (resultArray.Length >= 4) macAddr = resultArray[3];

                activationCode = systemInfo.MakeActivationCode(sn, processorID, baseboardSN, macAddr);

                if (Global.EncyptSendCode)
                {
                    activationCode = ActivationCryptoEngine.Crypto.Encrypt(activationCode, true);
                }

                if (string.IsNullOrEmpty(activationCode))
                {
                    return false;
                }

                // check ActivateRecord
                ActivateRecord result = activateRecordVM.GetActivateRecordBySerialNumber(sn);

                if (result == null)
                {
                    SendMessage(socketPacket, Packet.eCmd.Failure, "No activated serial number in server.");
                    return false;
                }

                // check the requesting hardware matches the activation
                if (!string.Equals(result.ProcessorID, processorID, StringComparison.Ordinal) ||
                    !string.Equals(result.BaseboardSN, baseboardSN, StringComparison.Ordinal) ||
                    !string.Equals(result.MacAddr, macAddr, StringComparison.Ordinal))
                {
                    // Reached when any of the three hardware values differs from the stored
                    // activation record, compared ordinally and therefore case-sensitively.
                    SendMessage(socketPacket, Packet.eCmd.Failure, "Serial number is not activated on this hardware.");
                    return false;
                }

                // Deleting this record is what lets ProcessRegisterRequest accept the serial
                // again, since it refuses serials that still have one.
                if (activateRecordVM.DeleteActivateRecordDB(result) == false)
                    return false;

                SerialNumberVM newSerialNumberVM = new SerialNumberVM();
                // If no serial row is found, the property access below throws and the catch
                // returns false.
                SerialNumber resultSerialNumber = newSerialNumberVM.GetSerialNumberBySerialNumber(sn);

                // Check SerialNumber Count
                if (resultSerialNumber.Count <= 0)
                {
                    SendMessage(socketPacket, Packet.eCmd.Failure, "Over times."); 
                    return false;
                }



                // Setting the status back to the text "Available" makes the serial match the
                // lookup in ProcessRegisterRequest again; the count is left unchanged, so
                // deactivation does not give back an attempt, and the history below records that
                // unchanged count.
                resultSerialNumber.Status = Global.SN_eStatus.Available.ToString();

                if (newSerialNumberVM.UpdateSerialNumberDB(resultSerialNumber) == false)
                {
                    return false;
                }
                
                // Add History Record
                ActivateRecordHistory tempActivateRecordHistory = new ActivateRecordHistory();

                tempActivateRecordHistory.SerialNumber = result.SerialNumber;
                tempActivateRecordHistory.ProcessorID = result.ProcessorID;
                tempActivateRecordHistory.BaseboardSN = result.BaseboardSN;
                tempActivateRecordHistory.MacAddr = result.MacAddr;
                tempActivateRecordHistory.Status = Global.ActivateStatus.Deactivated.ToString();
                tempActivateRecordHistory.RemainCount = resultSerialNumber.Count;
                tempActivateRecordHistory.AddedDate = Util.GetNowTime();
                tempActivateRecordHistory.Description = string.Empty;

                ActivateRecordHistoryVM activateRecordHistoryVM = new ActivateRecordHistoryVM();

                if (activateRecordHistoryVM.AddActivateRecordHistoryDB(tempActivateRecordHistory) == false)
                {
                    return false;
                }

                SendMessage(socketPacket, Packet.eCmd.UnregisterComplete, "Deactivation is Complete. ");
                
            }
            catch (Exception e)
            {
                Log.Write("log", e.Message + " : (Error) : ProcessRegisterRequest() in SockServer.cs");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Splits the customer details into twelve fields in the order listed below; fewer than
        /// twelve fields throw, which is logged and turned into a null result. This data is not
        /// decrypted here, unlike the register and unregister paths.
        /// </summary>
        private ActivateRecord ParsingPacketActivateRecord(string data)
        {
            ActivateRecord tempData = new ActivateRecord();

            try
            {
                //StoreName / OwnerFirstName / OwnerLastName / Telephone / Mobile / Email / Addr1 / Addr2 / City / State / Country / Zip
                string[] resultArray = systemInfo.SplitCode(data);

                tempData.StoreName = resultArray[0];
                tempData.OwnerFirstName = resultArray[1];
                tempData.OwnerLastName = resultArray[2];

                tempData.Telephone = resultArray[3];
                tempData.Mobile = resultArray[4];
                tempData.Email = resultArray[5];

                tempData.Addr1 = resultArray[6];
                tempData.Addr2 = resultArray[7];
                tempData.City = resultArray[8];
                tempData.State = resultArray[9];
                tempData.Country = resultArray[10];
                tempData.Zip = resultArray[11];
            }
            catch (Exception e)
            {
                Log.Write("log", e.Message + " : (Error) : ParsingPacketActivateRecord() in SockServer.cs");
                return null;
            }

            return tempData;
        }
    }
}
