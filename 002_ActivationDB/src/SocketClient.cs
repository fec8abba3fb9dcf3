using System;

namespace ActivationDB
{
    /// <summary>
    /// The client side of the activation protocol that SocketServer serves: it sends
    /// Packet-framed requests to the activation server and answers its replies.
    /// </summary>
    public class SocketClient : ActSocket
    {
        /// <summary>
        /// The owner's record, sent to the server once it has returned the activation code.
        /// </summary>
        public ActivateRecord activateRecord;

        public bool SendMessage(Packet.eCmd eCmd, string message)
        {
            SocketPacket socketPacket = new SocketPacket();
            socketPacket.curSocket = GetSocket();

            return SendMessage(socketPacket, eCmd, message);
        }

        /// <summary>
        /// False ends the exchange: a failure from the server, or a reply the client does not
        /// expect.
        /// </summary>
        public bool ClientProcessing(SocketPacket socketPacket, byte[] cmd, string data)
        {
            try
            {
                switch (new Packet().GetCmd(cmd))
                {
                    case Packet.eCmd.ActivationCode:
                        // Fields in the order that SocketServer.ParsingPacketActivateRecord reads.
                        string record = string.Join(SystemInfo.SpliterData.ToString(), new string[] {
                            activateRecord.StoreName, activateRecord.OwnerFirstName, activateRecord.OwnerLastName,
                            activateRecord.Telephone, activateRecord.Mobile, activateRecord.Email,
                            activateRecord.Addr1, activateRecord.Addr2, activateRecord.City,
                            activateRecord.State, activateRecord.Country, activateRecord.Zip });

                        return SendMessage(socketPacket, Packet.eCmd.ClientComplete, record);

                    case Packet.eCmd.ServerComplete:
                    case Packet.eCmd.UnregisterComplete:
                        return true;

                    case Packet.eCmd.Failure:
                        Log.Write(Log.FileName, data + " : (Failure) : ClientProcessing() in SocketClient.cs");
                        return false;

                    default:
                        return false;
                }
            }
            catch (Exception e)
            {
                Log.Write(Log.FileName, e.Message + " : (Error) : ClientProcessing() in SocketClient.cs");
                return false;
            }
        }
    }
}
