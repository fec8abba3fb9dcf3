/*
 * Defines the framing and the command codes for a binary message made of a 2-byte command, a
 * 4-byte length, a 2-byte checksum and a data area. Each command is a fixed two-byte pair kept in
 * a static array. GetCmd maps a received pair to the eCmd enum, and PutCmd maps an enum back to
 * its pair. The static constructor sizes the data area as Global.BUF_SIZE minus the 8 header
 * bytes, and each Packet instance allocates its arrays to these sizes.
 */
using System.Net.Sockets;

namespace ActivationDB
{
    public class Packet
    {
        // Packet Size
        public const int Size_Cmd = 2;
        public const int Size_Length = 4;
        public const int Size_CheckSum = 2;

        // Define Command

        public static readonly byte[] RegisterRequest    = new byte[2] { 0x10, 0x2 };
        /// <summary>
        /// These arrays are shared static instances, and readonly only fixes the reference, not the
        /// contents. PutCmd returns them directly, so a caller that writes into the result changes
        /// the command table for the whole process.
        /// </summary>
        public static readonly byte[] ActivationCode     = new byte[2] { 0x0, 0x3 };
        public static readonly byte[] ClientComplete     = new byte[2] { 0x10, 0x11 };
        public static readonly byte[] ServerComplete     = new byte[2] { 0x0, 0x11 };
        public static readonly byte[] Failure            = new byte[2] { 0x20, 0x20 };
        public static readonly byte[] Error              = new byte[2] { 0x99, 0x99 };
        public static readonly byte[] UnregisterRequest  = new byte[2] { 0x10, 0x4 };
        public static readonly byte[] UnregisterComplete = new byte[2] { 0x0, 0x4 };

        // Member
        public byte[] Cmd;
        public byte[] Length;
        public byte[] CheckSum;
        public byte[] Data;

        /// <summary>
        /// Both are set once by the static constructor, which runs before any instance is made;
        /// Size_Data is Global.BUF_SIZE - 8.
        /// </summary>
        public static int Size_WithoutData;
        public static int Size_Data;

        /// <summary>
        /// Allocates Cmd, Length and CheckSum at their fixed sizes and Data at Size_Data; all
        /// arrays start zeroed.
        /// </summary>
        public Packet()
        {
            Cmd = new byte[2];
            Length = new byte[4];
            CheckSum = new byte[2];

            Data = new byte[Size_Data];
        }

        // Define Parse, Put func 

        public enum eCmd
        {
            /// <summary>
            /// Enum values are the positions 0 to 7, not the byte codes. Translation between the
            /// two goes only through GetCmd and PutCmd.
            /// </summary>
            RegisterRequest = 0,
            UnregisterRequest,
            UnregisterComplete,
            ActivationCode,
            ClientComplete,
            ServerComplete,
            Failure,
            Error
        };

        /// <summary>
        /// Compares only the first two bytes of cmd against each known pair. An unknown pair gives
        /// eCmd.Error, and so does a null array or one shorter than two bytes, whose indexing
        /// throws into the catch.
        /// </summary>
        public eCmd GetCmd(byte[] cmd)
        {
            try
            {
                if (cmd[0] == RegisterRequest[0] && cmd[1] == RegisterRequest[1])
                {
                    return eCmd.RegisterRequest;
                }
                else if (cmd[0] == ActivationCode[0] && cmd[1] == ActivationCode[1])
                {
                    return eCmd.ActivationCode;
                }
                else if (cmd[0] == ClientComplete[0] && cmd[1] == ClientComplete[1])
                {
                    return eCmd.ClientComplete;
                }
                else if (cmd[0] == ServerComplete[0] && cmd[1] == ServerComplete[1])
                {
                    return eCmd.ServerComplete;
                }
                else if (cmd[0] == Failure[0] && cmd[1] == Failure[1])
                {
                    return eCmd.Failure;
                }
                else if (cmd[0] == Error[0] && cmd[1] == Error[1])
                {
                    return eCmd.Error;
                }
                else if (cmd[0] == UnregisterRequest[0] && cmd[1] == UnregisterRequest[1])
                {
                    return eCmd.UnregisterRequest;
                }
                else if (cmd[0] == UnregisterComplete[0] && cmd[1] == UnregisterComplete[1])
                {
                    return eCmd.UnregisterComplete;
                }
                else
                {
                    return eCmd.Error;
                }
            }
            catch
            {
                return eCmd.Error;
            }
        }

        /// <summary>
        /// Maps an eCmd to its two-byte code by returning the matching static array itself rather
        /// than a copy.
        /// </summary>
        public byte[] PutCmd(eCmd cmd)
        {
            byte[] cmdBytes = new byte[2];
            try
            {
                switch (cmd)
                {
                    case eCmd.RegisterRequest:
                        cmdBytes = RegisterRequest;
                        break;
                    case eCmd.ActivationCode:
                        cmdBytes = ActivationCode;
                        break;
                    case eCmd.ClientComplete:
                        cmdBytes = ClientComplete;
                        break;
                    case eCmd.ServerComplete:
                        cmdBytes = ServerComplete;
                        break;
                    case eCmd.Failure:
                        cmdBytes = Failure;
                        break;
                    case eCmd.UnregisterRequest:
                        cmdBytes = UnregisterRequest;
                        break;
                    case eCmd.UnregisterComplete:
                        cmdBytes = UnregisterComplete;
                        break;
                }
            }
            catch
            {
                cmdBytes = Error;
            }
            return cmdBytes;
        }

        static Packet()
        {
            // With sizes 2, 4 and 2 the header is 8 bytes; for example, a BUF_SIZE of 1024 would
            // leave 1016 bytes for data.
            Size_WithoutData = Packet.Size_Cmd + Packet.Size_Length + Packet.Size_CheckSum; // 8
            Size_Data = Global.BUF_SIZE - Size_WithoutData;
        }
    }
}
