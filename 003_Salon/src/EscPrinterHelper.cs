/*
 * ESC/POS command strings for receipt text, and raw printing to a Windows printer: the text goes
 * to the spooler as it is (datatype RAW), so the printer itself reads the commands embedded in it.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Salon
{
    public static class EscPrinterHelper
    {
        /// <summary>ESC @: resets the print modes (bold, size, alignment) to the printer defaults.</summary>
        public const string escClear = "\u001B@";
        /// <summary>ESC a n: left, centred or right alignment of the lines that follow.</summary>
        public const string escLeft = "\u001Ba\u0000";
        public const string escCenter = "\u001Ba\u0001";
        public const string escRight = "\u001Ba\u0002";
        /// <summary>ESC E 1: emphasized (bold) print.</summary>
        public const string escEmpOn = "\u001BE\u0001";
        /// <summary>ESC ! n: double width and height on, and back to normal size.</summary>
        public const string escBigCharOn = "\u001B!\u0030";
        public const string escBigCharOff = "\u001B!\u0000";
        /// <summary>GS V 66 n: feeds the paper to the cutter (plus n lines) and cuts it.</summary>
        public const string escCutPaperAfterFeed = "\u001DVB\u0003";

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private class DOCINFO
        {
            public string pDocName;
            public string pOutputFile;
            public string pDataType;
        }

        [DllImport("winspool.drv", EntryPoint = "OpenPrinterW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool OpenPrinter(string pPrinterName, out IntPtr phPrinter, IntPtr pDefault);
        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool ClosePrinter(IntPtr hPrinter);
        [DllImport("winspool.drv", EntryPoint = "StartDocPrinterW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool StartDocPrinter(IntPtr hPrinter, int level, [In] DOCINFO di);
        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool EndDocPrinter(IntPtr hPrinter);
        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool StartPagePrinter(IntPtr hPrinter);
        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool EndPagePrinter(IntPtr hPrinter);
        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool WritePrinter(IntPtr hPrinter, byte[] pBytes, int dwCount, out int dwWritten);

        /// <summary>
        /// Sends the text to the named Windows printer as one raw job. Each character becomes one
        /// byte (ISO-8859-1), so the command bytes above reach the printer unchanged. Returns false
        /// when the printer can't be opened or the job can't be written.
        /// </summary>
        public static bool PrintString(string printerName, string text)
        {
            IntPtr hPrinter;
            if (!OpenPrinter(printerName, out hPrinter, IntPtr.Zero))
                return false;
            try
            {
                return WriteRaw(hPrinter, Encoding.GetEncoding("iso-8859-1").GetBytes(text));
            }
            finally
            {
                ClosePrinter(hPrinter);
            }
        }

        internal static IntPtr Open(string printerName)
        {
            IntPtr hPrinter;
            return OpenPrinter(printerName, out hPrinter, IntPtr.Zero) ? hPrinter : IntPtr.Zero;
        }

        internal static void Close(IntPtr hPrinter)
        {
            if (hPrinter != IntPtr.Zero)
                ClosePrinter(hPrinter);
        }

        /// <summary>Writes the bytes as one RAW document on an opened printer handle.</summary>
        internal static bool WriteRaw(IntPtr hPrinter, byte[] bytes)
        {
            if (!StartDocPrinter(hPrinter, 1, new DOCINFO { pDocName = "Salon Receipt", pDataType = "RAW" }))
                return false;
            int written = 0;
            if (StartPagePrinter(hPrinter))
            {
                WritePrinter(hPrinter, bytes, bytes.Length, out written);
                EndPagePrinter(hPrinter);
            }
            EndDocPrinter(hPrinter);
            return written == bytes.Length;
        }
    }
}
