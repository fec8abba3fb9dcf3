using System;
using System.Net.Sockets;
using System.Text;

namespace ActivationDB
{
    /// <summary>
    /// The state of one connection: its socket, the buffer that an asynchronous receive fills,
    /// and the Packet parsed from that buffer or put together for sending.
    /// </summary>
    public class SocketPacket
    {
        public Socket curSocket;
        public byte[] dataBuffer = new byte[Global.BUF_SIZE];

        private Packet packet = new Packet();
        private byte[] buffer;

        public bool PutCmd(byte[] cmd)
        {
            return Put(cmd, packet.Cmd);
        }

        public bool PutLength(byte[] length)
        {
            return Put(length, packet.Length);
        }

        public bool PutCheckSum(byte[] checkSum)
        {
            return Put(checkSum, packet.CheckSum);
        }

        /// <summary>
        /// False when the data is longer than Packet.Size_Data; the rest of Data is zeroed.
        /// </summary>
        public bool PutData(byte[] data)
        {
            if (data == null || data.Length > Packet.Size_Data) return false;

            Array.Clear(packet.Data, 0, packet.Data.Length);
            Array.Copy(data, packet.Data, data.Length);
            return true;
        }

        /// <summary>
        /// Lays the packet out in wire order: command, length, checksum, data.
        /// </summary>
        public void MakePacketToBuffer()
        {
            buffer = new byte[Packet.Size_WithoutData + Packet.Size_Data];
            packet.Cmd.CopyTo(buffer, 0);
            packet.Length.CopyTo(buffer, Packet.Size_Cmd);
            packet.CheckSum.CopyTo(buffer, Packet.Size_Cmd + Packet.Size_Length);
            packet.Data.CopyTo(buffer, Packet.Size_WithoutData);
        }

        public byte[] GetBuffer()
        {
            return buffer;
        }

        /// <summary>
        /// Splits the received dataBuffer back into command, length, checksum and data.
        /// </summary>
        public bool ParsingBufferToPacket()
        {
            if (dataBuffer == null || dataBuffer.Length < Packet.Size_WithoutData + Packet.Size_Data) return false;

            Array.Copy(dataBuffer, 0, packet.Cmd, 0, Packet.Size_Cmd);
            Array.Copy(dataBuffer, Packet.Size_Cmd, packet.Length, 0, Packet.Size_Length);
            Array.Copy(dataBuffer, Packet.Size_Cmd + Packet.Size_Length, packet.CheckSum, 0, Packet.Size_CheckSum);
            Array.Copy(dataBuffer, Packet.Size_WithoutData, packet.Data, 0, Packet.Size_Data);
            return true;
        }

        public byte[] GetCmd()
        {
            return packet.Cmd;
        }

        public byte[] GetLength()
        {
            return packet.Length;
        }

        public byte[] GetCheckSum()
        {
            return packet.CheckSum;
        }

        public byte[] GetData()
        {
            return packet.Data;
        }

        /// <summary>
        /// ASCII text of the bytes, without the zero padding that fills the rest of Data.
        /// </summary>
        public string ByteToStr(byte[] bytes)
        {
            return Encoding.ASCII.GetString(bytes).TrimEnd('\0');
        }

        private static bool Put(byte[] source, byte[] target)
        {
            if (source == null || source.Length != target.Length) return false;

            Array.Copy(source, target, target.Length);
            return true;
        }
    }
}
