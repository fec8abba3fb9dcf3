/*
 * Wraps one TCP socket for the activation exchange, used either as a server (CreateSocket, Bind,
 * Listen, Accept) or as a client (CreateSocket, Connect). Each operation catches SocketException,
 * writes its message to the daily log and returns false, so callers check the bool instead of
 * catching. CreateSocket must run first because the other socket methods use the field it sets,
 * and DisConnect clears that field. SendMessage fills a SocketPacket with command, ASCII payload,
 * length and checksum, lets the packet build its buffer, and writes it to the packet's own socket.
 */
using System;


using System.Text;

using System.Net;

using System.Net.Sockets;


using System.IO;

using System.Windows;



namespace ActivationDB

{
    public class ActSocket

    {

        #region PublicMembers

        public bool CreateSocket()

        {

            try

            {

                socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

                // Timeouts are in milliseconds, so a blocking send or receive on this socket gives
                // up after 60 ms.
                socket.ReceiveTimeout = 60;
                socket.SendTimeout = 60;

            }

            catch (SocketException se)

            {

                Log.Write(Log.FileName, se.Message + " : (Error) : CreateSocket() in ActSocket.cs");

                return false;

            }

            return true;

        }
        public Socket GetSocket()
        {
            return socket;
        }


        public bool Bind(int port)

        {

            try

            {

                // IPAddress.Any binds the port on every local interface.
                ipLocal = new IPEndPoint(IPAddress.Any, port);

                socket.Bind(ipLocal);

            }

            catch (SocketException se)

            {

                Log.Write(Log.FileName, se.Message + " : (Error) : Bind() in ActSocket.cs");

                return false;

            }

            return true;

        }



        public bool Listen(int maxClients)

        {

            try

            {

                socket.Listen(maxClients);

            }

            catch (SocketException se)

            {

                Log.Write(Log.FileName, se.Message + " : (Error) : Listen() in ActSocket.cs");

                return false;

            }

            return true;

        }



        public bool Accept(AsyncCallback asyncCallback)

        {

            try

            {

                // Returns at once and the callback runs when a client connects; the state is null,
                // so the callback gets the listening socket through GetSocket to call EndAccept.
                socket.BeginAccept(asyncCallback, null);

            }

            catch (SocketException se)

            {

                Log.Write(Log.FileName, se.Message + " : (Error) : Accept() in ActSocket.cs");

                return false;

            }

            return true;

        }



        public bool Connect(IPAddress ip, int portNum)

        {

            try

            {

                IPEndPoint serverInfo = new IPEndPoint(ip, portNum);

                socket.Connect(serverInfo);

            }

            catch (SocketException se)

            {

                Log.Write(Log.FileName, se.Message + " : (Error) : Connect() in ActSocket.cs");

                return false;

            }

            return true;

        }



        public bool DisConnect()

        {

            try

            {

                if (socket != null)

                {

                    // Disconnect is called only on a connected socket; a listening socket is just
                    // closed.
                    if (socket.Connected) socket.Disconnect(false);

                    socket.Close();

                    // Clearing the field after closing lets a second DisConnect return true
                    // without touching the closed socket.
                    socket = null;

                }

            }

            catch (SocketException se)

            {

                Log.Write(Log.FileName, se.Message + " : (Error) : DisConnect() in ActSocket.cs");

                return false;

            }

            return true;

        }



        /// <summary>
        /// Builds the packet in a fixed order: command, data, length, checksum, then
        /// MakePacketToBuffer to assemble them. Returns false as soon as a Put step fails, and true
        /// even when curSocket is null and nothing is sent.
        /// </summary>
        public bool SendMessage(SocketPacket socketPacket, Packet.eCmd eCmd, string message)

        {

            try

            {

                string msg = message;

                // The payload is ASCII, so characters outside that range become question marks in
                // the bytes sent.
                byte[] data = System.Text.Encoding.ASCII.GetBytes(msg);



                switch (eCmd)

                {

                    case Packet.eCmd.RegisterRequest:

                        if (!socketPacket.PutCmd(Packet.RegisterRequest)) return false;

                        break;

                    case Packet.eCmd.ActivationCode:

                        if (!socketPacket.PutCmd(Packet.ActivationCode)) return false;

                        break;

                    case Packet.eCmd.ClientComplete:

                        if (!socketPacket.PutCmd(Packet.ClientComplete)) return false;

                        break;

                    case Packet.eCmd.ServerComplete:

                        if (!socketPacket.PutCmd(Packet.ServerComplete)) return false;

                        break;

                    case Packet.eCmd.Failure:

                        if (!socketPacket.PutCmd(Packet.Failure)) return false;

                        break;

                    case Packet.eCmd.UnregisterComplete:

                        if (!socketPacket.PutCmd(Packet.UnregisterComplete)) return false;

                        break;

                    // Any command not listed above is sent as Packet.Error.
                    default:

                        if (!socketPacket.PutCmd(Packet.Error)) return false;

                        break;

                }



                // put Data to Send Data

                if (!socketPacket.PutData(data)) return false;

                // Only the first four bytes of the converted length are placed in the length
                // field.
                byte[] length = Util.ConvertDecimalToHex(data.Length);

                // put Length to Send Data

                if (!socketPacket.PutLength(new byte[] { length[0], length[1], length[2], length[3] })) return false;



                // The checksum is computed over the message string rather than the byte array and
                // is sent as its two-character hex text.
                string strCheckSum = CheckSum.CalculateChecksum(msg);

                if (!socketPacket.PutCheckSum(System.Text.Encoding.ASCII.GetBytes(strCheckSum))) return false;



                socketPacket.MakePacketToBuffer();

                if (socketPacket.curSocket != null)

                {

                    // Sends the assembled buffer on the packet's socket, not on this class's
                    // field; a SocketException here makes the method return false.
                    socketPacket.curSocket.Send(socketPacket.GetBuffer());

                }

            }

            catch (SocketException se)

            {

                Log.Write(Log.FileName, se.Message + " : (Error) : SendMessage() in ActSocket.cs");

                return false;

            }

            return true;

        }

        #endregion



        #region PrivateMembers

        /// <summary>
        /// Null until CreateSocket succeeds and again after DisConnect.
        /// </summary>
        private Socket socket = null;

        private IPEndPoint ipLocal = null;

        #endregion

    }

}
