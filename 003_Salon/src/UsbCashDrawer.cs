/*
 * A cash drawer plugged into the receipt printer (its drawer kick port), opened through the
 * printer's Windows driver: OpenDevice opens the printer, OpenCashDrawer sends the ESC/POS drawer
 * kick pulse, CloseDevice releases the printer again.
 */
using System;

namespace Salon
{
    public class UsbCashDrawer
    {
        /// <summary>ESC p 0 25 250: a pulse on drawer pin 2, 50 ms on and 500 ms off.</summary>
        private static readonly byte[] kickDrawer = { 0x1B, 0x70, 0x00, 0x19, 0xFA };

        private readonly string printerName;
        private IntPtr hPrinter = IntPtr.Zero;

        public UsbCashDrawer(string printerName)
        {
            this.printerName = printerName;
        }

        public bool OpenDevice()
        {
            hPrinter = EscPrinterHelper.Open(printerName);
            return hPrinter != IntPtr.Zero;
        }

        /// <summary>Kicks the drawer; false when the printer is not opened or the pulse can't be sent.</summary>
        public bool OpenCashDrawer()
        {
            return hPrinter != IntPtr.Zero && EscPrinterHelper.WriteRaw(hPrinter, kickDrawer);
        }

        public void CloseDevice()
        {
            EscPrinterHelper.Close(hPrinter);
            hPrinter = IntPtr.Zero;
        }
    }
}
