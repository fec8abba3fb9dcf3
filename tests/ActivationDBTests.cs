/*
 * Tests the activation protocol: a SocketClient and a listening ActSocket exchange packets over
 * loopback on one thread, and smaller cases check reply handling, record copying, the packet size
 * limit, command decoding and checksums. The Receive helper reads whole fixed-size packets, so
 * each parse sees a complete buffer.
 */
using System.Net;
using System.Net.Sockets;
using ActivationDB;
using Xunit;

namespace Salon.Tests
{
    public class ActivationDBTests
    {
        // Reads one whole packet (Global.BUF_SIZE bytes) from the socket and parses it.
        private static SocketPacket Receive(Socket socket)
        {
            SocketPacket socketPacket = new SocketPacket();
            socketPacket.curSocket = socket;
            // Socket.Receive may return fewer bytes than asked, so the loop keeps reading at
            // offset read until dataBuffer is full, and ParsingBufferToPacket only ever sees a
            // complete packet.
            for (int read = 0; read < socketPacket.dataBuffer.Length; )
                read += socket.Receive(socketPacket.dataBuffer, read, socketPacket.dataBuffer.Length - read, SocketFlags.None);
            Assert.True(socketPacket.ParsingBufferToPacket());
            return socketPacket;
        }

        [Fact]
        public void SocketClient_RegistersAndAnswersTheActivationCodeWithTheOwnersRecord()
        {
            // The server side is ActSocket, the base that SocketServer listens with.
            ActSocket server = new ActSocket();
            Assert.True(server.CreateSocket());
            // Port 0 lets the system pick a free port, which is read back from LocalEndPoint
            // below.
            Assert.True(server.Bind(0));
            Assert.True(server.Listen(Global.MaxClientConnections));
            int port = ((IPEndPoint)server.GetSocket().LocalEndPoint).Port;

            SocketClient client = new SocketClient();
            client.CreateSocket();
            // Connect succeeds before Accept is called because the listen backlog holds the
            // connection, which lets the whole exchange run on one thread.
            Assert.True(client.Connect(IPAddress.Loopback, port));
            client.activateRecord = new ActivateRecord { StoreName = "Store", OwnerFirstName = "Ann", OwnerLastName = "Lee",
                Telephone = "5551234", Mobile = "5559876", Email = "ann@example.com", Addr1 = "1 Main St", Addr2 = "",
                City = "Town", State = "CA", Country = "US", Zip = "90001" };
            Assert.True(client.SendMessage(Packet.eCmd.RegisterRequest, "SN;CPU;MB;MAC"));

            Socket accepted = server.GetSocket().Accept();
            SocketPacket request = Receive(accepted);
            string data = request.ByteToStr(request.GetData());
            Assert.Equal(Packet.eCmd.RegisterRequest, new Packet().GetCmd(request.GetCmd()));
            Assert.Equal("SN;CPU;MB;MAC", data);
            // The length field is hex text: for the 13-character data it must decode to 13.
            Assert.Equal(data.Length, ActivationDB.Util.ConvertHexToDecimal(request.GetLength()));
            Assert.Equal(CheckSum.CalculateChecksum(data), request.ByteToStr(request.GetCheckSum()));

            // The server answers with an activation code. ClientProcessing then uses the
            // activateRecord set above to send ClientComplete, so it returns true here and false
            // in the case without a record.
            Assert.True(server.SendMessage(request, Packet.eCmd.ActivationCode, "CODE"));
            SocketPacket reply = Receive(client.GetSocket());
            Assert.True(client.ClientProcessing(reply, reply.GetCmd(), reply.ByteToStr(reply.GetData())));

            SocketPacket complete = Receive(accepted);
            Assert.Equal(Packet.eCmd.ClientComplete, new Packet().GetCmd(complete.GetCmd()));
            // The owner's record travels in field order, and Addr2's empty value keeps its own
            // slot, so the split gives twelve entries.
            Assert.Equal(new[] { "Store", "Ann", "Lee", "5551234", "5559876", "ann@example.com", "1 Main St", "", "Town", "CA", "US", "90001" },
                new SystemInfo().SplitCode(complete.ByteToStr(complete.GetData())));

            accepted.Close();
            client.DisConnect();
            server.GetSocket().Close();
        }

        [Fact]
        public void CopyTo_MarksTheTargetChangedWhenOnlyTheSerialNumberTypeDiffers()
        {
            ActivateRecord target = new ActivateRecord { SnType = "Trial" };

            // Only SnType differs between source and target, so Changed being true shows that this
            // field alone counts as a change.
            new ActivateRecord { SnType = "Full" }.CopyTo(target);

            Assert.Equal("Full", target.SnType);
            Assert.True(target.Changed);
        }

        [Fact]
        public void ClientProcessing_EndsOnFailureUnknownReplyOrMissingRecord_AndGoesOnAfterCompletion()
        {
            SocketClient client = new SocketClient();
            SocketPacket socketPacket = new SocketPacket();

            // No socket is connected, so these calls test only the decision made on each reply.
            // Failure, an unknown two-byte command and an activation code with no activateRecord
            // end the exchange, while ServerComplete goes on.
            Assert.False(client.ClientProcessing(socketPacket, Packet.Failure, "Try time is over."));
            Assert.False(client.ClientProcessing(socketPacket, new byte[] { 0x12, 0x34 }, ""));
            Assert.False(client.ClientProcessing(socketPacket, Packet.ActivationCode, "CODE"));
            Assert.True(client.ClientProcessing(socketPacket, Packet.ServerComplete, "Complete"));
        }

        [Fact]
        public void SendMessage_RefusesDataLongerThanThePacket()
        {
            SocketPacket socketPacket = new SocketPacket();

            // Exactly Packet.Size_Data characters fit, and the built buffer is still
            // Global.BUF_SIZE bytes. One more character is refused.
            Assert.True(new ActSocket().SendMessage(socketPacket, Packet.eCmd.Failure, new string('x', Packet.Size_Data)));
            Assert.Equal(Global.BUF_SIZE, socketPacket.GetBuffer().Length);
            Assert.False(new ActSocket().SendMessage(socketPacket, Packet.eCmd.Failure, new string('x', Packet.Size_Data + 1)));
        }

        [Fact]
        public void GetCmd_MapsUnknownCommandsToError()
        {
            Packet packet = new Packet();

            // A command written by PutCmd reads back as the same command, while an unrecognised
            // two-byte code becomes Error.
            Assert.Equal(Packet.eCmd.UnregisterRequest, packet.GetCmd(packet.PutCmd(Packet.eCmd.UnregisterRequest)));
            Assert.Equal(Packet.eCmd.Error, packet.GetCmd(new byte[] { 0x10, 0x3 }));
        }

        [Fact]
        public void CalculateChecksum_KeepsTheLowByteAsTwoHexDigits()
        {
            // 'z' + 'z' + 'z' + 'z' = 4 * 0x7A = 0x1E8.
            Assert.Equal("E8", CheckSum.CalculateChecksum("zzzz"));
            // An empty string sums to zero and still yields two digits, "00".
            Assert.Equal("00", CheckSum.CalculateChecksum(""));
        }

        [Fact]
        public void IsChecksumSerialNumber_RefusesACheckCharacterThatIsNoHexDigit()
        {
            // The last character, Z, lies outside 0-9 and A-F.
            Assert.False(CheckSum.IsChecksumSerialNumber("SP12345678901234567890ABZ"));
        }
    }
}
