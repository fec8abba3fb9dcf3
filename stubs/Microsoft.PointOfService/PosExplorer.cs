// Stand-in for POS for .NET (Microsoft.PointOfService), the device layer of card readers, receipt
// printers, cash drawers and line displays, which no registry serves. No device is rebuilt: the
// explorer finds none, so no device object is ever created, and asking for one fails as it does
// when nothing is attached.
using System;

namespace Microsoft.PointOfService
{
    public static class DeviceType
    {
        public const string Msr = "Msr";
        public const string CashDrawer = "CashDrawer";
        public const string LineDisplay = "LineDisplay";
    }

    public class DeviceInfo
    {
        public string Type { get; }
        public string ServiceObjectName { get; }

        /// <summary>
        /// Always false, whereas POS for .NET compares the given device with this entry.
        /// </summary>
        public bool IsDeviceInfoOf(PosCommon device)
        {
            return false;
        }
    }

    public class DeviceChangedEventArgs : EventArgs
    {
        public DeviceInfo Device { get; }
    }

    public delegate void DeviceChangedEventHandler(object source, DeviceChangedEventArgs e);

    public class PosExplorer
    {
        /// <summary>
        /// Neither event is ever raised here, whereas POS for .NET raises them when a device is
        /// plugged in or removed.
        /// </summary>
        public event DeviceChangedEventHandler DeviceAddedEvent;
        public event DeviceChangedEventHandler DeviceRemovedEvent;

        /// <summary>
        /// Returns no device of any type, unlike POS for .NET, whose explorer lists the service
        /// objects installed for that type.
        /// </summary>
        public DeviceInfo[] GetDevices(string type)
        {
            return new DeviceInfo[0];
        }

        public DeviceInfo GetDevice(string type, string logicalName)
        {
            return null;
        }

        /// <summary>
        /// Always throws PosControlException with ErrorCode.NoExist, unlike POS for .NET, which
        /// creates the device object of the service object that the DeviceInfo names.
        /// </summary>
        public PosCommon CreateInstance(DeviceInfo device)
        {
            throw new PosControlException("No " + (device?.Type ?? "device") + " is attached.", ErrorCode.NoExist);
        }
    }

    public enum ErrorCode
    {
        Failure,
        NoExist
    }

    public class PosException : Exception
    {
        public PosException(string message) : base(message)
        {
        }
    }

    public class PosControlException : PosException
    {
        public ErrorCode ErrorCode { get; }
        public int ErrorCodeExtended { get; }

        public PosControlException(string message, ErrorCode errorCode) : base(message)
        {
            ErrorCode = errorCode;
        }
    }

    public enum ControlState
    {
        Closed,
        Idle
    }

    public class DataEventArgs : EventArgs
    {
    }

    public delegate void DataEventHandler(object sender, DataEventArgs e);

    /// <summary>What every device offers; only a device driver could implement it.</summary>
    public abstract class PosCommon
    {
        public abstract string DeviceName { get; }
        public abstract bool DeviceEnabled { get; set; }
        public abstract bool DataEventEnabled { get; set; }
        public abstract ControlState State { get; }
        public abstract event DataEventHandler DataEvent;
        public abstract void Open();
        public abstract void Claim(int timeout);
        public abstract void Release();
        public abstract void Close();
    }

    public abstract class Msr : PosCommon
    {
        public abstract bool DecodeData { get; set; }
        public abstract string FirstName { get; }
        public abstract string Surname { get; }
        public abstract string AccountNumber { get; }
        public abstract string CardType { get; }
        public abstract string ExpirationDate { get; }
        public abstract byte[] Track1Data { get; }
        public abstract byte[] Track2Data { get; }
        public abstract byte[] Track3Data { get; }
    }

    public enum PrinterStation
    {
        Receipt
    }

    public enum PrinterTransactionControl
    {
        Transaction,
        Normal
    }

    public abstract class PosPrinter : PosCommon
    {
        public abstract int RecLineChars { get; set; }
        public abstract int RecLineWidth { get; }
        public abstract int RecLinesToPaperCut { get; }
        public abstract bool CapRecPaperCut { get; }
        public abstract bool CapRecBitmap { get; }
        public abstract bool CapRecPresent { get; }
        public abstract void PrintNormal(PrinterStation station, string data);
        public abstract void TransactionPrint(PrinterStation station, PrinterTransactionControl control);
        public abstract void CutPaper(int percentage);
        public abstract void ClearOutput();
        public abstract void SetBitmap(int bitmapNumber, PrinterStation station, string fileName, int width, int alignment);
    }

    public abstract class CashDrawer : PosCommon
    {
        public abstract void OpenDrawer();
    }

    public enum DisplayTextMode
    {
        Normal
    }

    public abstract class LineDisplay : PosCommon
    {
        public abstract void ClearText();
        public abstract void DisplayTextAt(int row, int column, string data, DisplayTextMode attribute);
    }
}
