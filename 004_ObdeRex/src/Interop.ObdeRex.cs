/*
 * Declares the managed view of a COM communications component: dispatch interfaces with fixed
 * DispIds, coclass interfaces that CoClassAttribute ties to class types, the enums carried across
 * as 32-bit integers, and one event sink helper. A call such as `new JalvaNia()` creates a
 * JalvaNiaClass through COM activation, so the component has to be registered before any member is
 * used. Every extern method has no managed body. The runtime marshals its arguments as BSTR,
 * VARIANT, I4 or an interface pointer, dispatches to the COM object, and turns a failing HRESULT
 * into a COMException. CommPort and TapiLocation are enumerated through DispId -4, whose
 * IEnumVARIANT the custom marshaler exposes as an IEnumerator.
 */
namespace ObdeRex {
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    
    
    /// ICommPort Interface
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(4288)))]
    [System.Runtime.InteropServices.GuidAttribute("506BE83A-2FD4-4991-97F7-66B6D23BEEB4")]
    public interface ICommPort : System.Collections.IEnumerable {
        
        /// <summary>
        /// DispId -4 is the standard DISPID_NEWENUM, which tells automation clients that this
        /// member returns the collection's enumerator. The new modifier hides
        /// IEnumerable.GetEnumerator so that this declaration, with its custom marshaler, is the
        /// one the COM slot uses. EnumeratorToEnumVariantMarshaler wraps the component's
        /// IEnumVARIANT as a managed IEnumerator, so foreach over a CommPort yields each VARIANT
        /// converted to an object. Nothing here fixes the item type, so callers must cast or test
        /// each object they receive.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(-4)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new System.Collections.IEnumerator GetEnumerator();
    }
    
    /// ITapiLocation Interface
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(4288)))]
    [System.Runtime.InteropServices.GuidAttribute("A990ABD0-C243-4A4C-BDD0-E895EDF459D9")]
    public interface ITapiLocation : System.Collections.IEnumerable {
        
        /// <summary>
        /// TapiLocation enumeration works the same way as ICommPort's. DispId -4 returns an
        /// IEnumVARIANT, and the custom marshaler presents it as an IEnumerator, so foreach yields
        /// plain objects. Removing the MarshalAs or the new modifier would break the mapping
        /// between the managed enumerator and the COM enumeration interface.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(-4)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new System.Collections.IEnumerator GetEnumerator();
    }
    
    /// <summary>
    /// The class is sealed and has ClassInterfaceType.None, so COM sees it only through
    /// _IScriptExtensionEvents and never through a generated class interface. FHidden keeps it out
    /// of type-library browsers. _IScriptExtensionEvents declares no members, so the class has
    /// nothing to implement beyond its one field.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public sealed class _IScriptExtensionEvents_SinkHelper : _IScriptExtensionEvents {
        
        /// <summary>
        /// The field is public so the code that holds a helper can store and read a number on it
        /// without an accessor. It is zero from construction, and nothing inside this class ever
        /// changes it, so any other value comes from outside.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// Being internal, the constructor limits creation of these helpers to code in this
        /// assembly. Outside callers can still reach an existing instance as
        /// _IScriptExtensionEvents but cannot make a new one.
        /// </summary>
        internal _IScriptExtensionEvents_SinkHelper() {
            // The cookie starts at zero explicitly, which is also the default for an int field. A
            // zero value means no one has stored a number on this helper yet.
            m_dwCookie = 0;
        }
    }
    
    /// Contains the autosize settings for the control.
    public enum AutoSize {
        
        /// Standard AutoSize. Dimensions are parameter based.
        AutoSize_None = 0,
        
        /// Terminal AutoSize
        AutoSize_Terminal = 1,
        
        /// Parent AutoSize
        AutoSize_Parent = 2,
    }
    
    /// Contains backspace modes.
    public enum BackSpace {
        
        /// Destructive backspace
        BackSpace_Destructive = 0,
        
        /// Non-destructive backspace.
        BackSpace_NonDestructive = 1,
    }
    
    /// Enumerates the capture modes.
    public enum CaptureMode {
        
        /// Standard mode.
        Capture_Standard = 0,
        
        /// Binary mode.
        Capture_Binary = 1,
        
        /// Visible mode.
        Capture_Visible = 2,
    }
    
    /// Identifies the status of the control.
    public enum CommandState {
        
        /// The commad is disabled.
        CommandState_Disabled = 0,
        
        /// The command is enabled.
        CommandState_Enabled = 1,
        
        /// The command is hidden.
        CommandState_Hidden = 2,
    }
    
    /// Tone dialing mode.
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(0x10)))]
    public enum DialMode {
        
        /// Tone dial.
        Dial_Tone = 0,
        
        /// Pulse dial.
        Dial_Pulse = 1,
    }
    
    /// Border style setting.
    public enum CommBorderStyle {
        
        /// No border
        CommBorderStyle_None = 0,
        
        /// Single-line border
        CommBorderStyle_Single = 1,
    }
    
    /// Enumerates the color filters.
    public enum ColorFilter {
        
        /// No conversion.
        ColorFilter_Full = 0,
        
        /// Gray color conversion.
        ColorFilter_Gray = 1,
        
        /// Black and white color conversion.
        ColorFilter_BW = 2,
    }
    
    /// Contains the terminal emulation settings.
    public enum Emulation {
        
        /// No emulation.
        Emulation_None = 0,
        
        /// TTY emulation.
        Emulation_TTY = 1,
        
        /// ANSI emulation.
        Emulation_Ansi = 2,
        
        /// VT52 emulation.
        Emulation_VT52 = 3,
        
        /// VT100 emulation.
        Emulation_VT100 = 4,
    }
    
    /// Contains the end-of-line settings for the control.
    public enum EndOfLineMode {
        
        /// Move to next line.
        EndOfLineMode_NextLine = 0,
        
        /// Do nothing.
        EndOfLineMode_DoNothing = 1,
        
        /// Wrap line.
        EndOfLineMode_WrapLine = 2,
        
        /// Wrap screen.
        EndOfLineMode_WrapScreen = 3,
    }
    
    
    /// Contains the error codes.
    public enum CommError {
        
        /// No error.
        Error_None = 0,
        
        /// The Port Break signal is detected.
        Error_Break = 1001,
        
        /// CTS TimeOut occurred
        Error_CtsTimeOut = 1002,
        
        /// DSR TimeOut occurred
        Error_DsrTimeOut = 1003,
        
        /// A Framing error is detected.
        Error_FrameError = 1004,
        
        /// Input TimeOut occurred
        Error_InputTimeOut = 1005,
        
        /// Data Overrun occurred
        Error_DataOverrun = 1006,
        
        /// Carrier TimeOut occurred
        Error_CarrierTimeOut = 1007,
        
        /// The receive buffer is overflowed.
        Error_ReceiveBufferOverflow = 1008,
        
        /// A Parity error is detected.
        Error_Parity = 1009,
        
        /// The sending buffer is overflowed.
        Error_SendBufferOverflow = 1010,
    }
    
    /// Contains the events enumeration
    public enum CommEvent {
        
        /// Send event
        Event_Send = 1,
        
        /// Receive event
        Event_Receive = 2,
        
        /// CTS status event
        Event_Cts = 3,
        
        /// DSR status event
        Event_Dsr = 4,
        
        /// Carrier status event
        Event_Carrier = 5,
        
        /// Ring event
        Event_Ring = 6,
        
        /// End of the data to be sent event
        Event_Eof = 7,
        
        /// Transfer status event
        Event_Transfer = 100,
    }
    
    /// Contains the input mode.
    public enum CommInputMode {
        
        /// Text input mode.
        InputMode_Text = 0,
        
        /// Binary input mode.
        InputMode_Binary = 1,
    }
    
    /// Enumerates control commands.
    public enum CommCommand {
        
        /// New command.
        CommCommand_New = 1,
        
        /// Open command.
        CommCommand_Open = 2,
        
        /// Save command.
        CommCommand_Save = 3,
        
        /// SaveAs command.
        CommCommand_SaveAs = 4,
        
        /// Copy command.
        CommCommand_Copy = 5,
        
        /// Paste command.
        CommCommand_Paste = 6,
        
        /// Connect command.
        CommCommand_Connect = 7,
        
        /// Disconnect command.
        CommCommand_Disconnect = 8,
        
        /// Send file command.
        CommCommand_SendFile = 9,
        
        /// Receive file command.
        CommCommand_ReceiveFile = 10,
        
        /// Properties command.
        CommCommand_Properties = 11,
        
        /// Font command.
        CommCommand_Font = 12,
        
        /// Port properties command.
        CommCommand_PortProperties = 13,
        
        /// System information command.
        CommCommand_SysInfo = 14,
    }
    
    /// Contains the handshaking mode.
    public enum Handshaking {
        
        /// No handshaking
        Handshaking_None = 0,
        
        /// XonXoff handshaking
        Handshaking_XonXoff = 1,
        
        /// Hardware handshaking
        Handshaking_Hardware = 2,
        
        /// Both hardware and XonXoff
        Handshaking_Both = 3,
        
        /// Makes the port default.
        Handshaking_Default = 4,
    }
    
    /// Seven colors used for two modes in Emulation.
    public enum TerminalColor {
        
        /// Terminal color black
        Black = 0,
        
        /// Terminal color blue
        Blue = 1,
        
        /// Terminal color green
        Green = 2,
        
        /// Terminal color cyan
        Cyan = 3,
        
        /// Terminal color red
        Red = 4,
        
        /// Terminal color magenta
        Magenta = 5,
        
        /// Terminal color brown
        Brown = 6,
        
        /// Terminal color light gray
        LightGray = 7,
        
        /// Terminal color dark gray
        DarkGray = 8,
        
        /// Terminal color light blue
        LightBlue = 9,
        
        /// Terminal color light green
        LightGreen = 10,
        
        /// Terminal color light cyan
        LightCyan = 11,
        
        /// Terminal color light red
        LightRed = 12,
        
        /// Terminal color light magenta
        LightMagenta = 13,
        
        /// Terminal color yellow
        Yellow = 14,
        
        /// Terminal color white
        White = 15,
    }
    
    /// Contains the direction of the cursor.
    public enum TransferCursorDirection {
        
        /// Next line of cursor on a terminal
        Dir_NextLine = 0,
        
        /// Reset cursor to (0,0) in the terminal
        Dir_ResetCursor = 1,
    }
    
    /// File transfer protocols.
    public enum XferProtocol {
        
        /// XModem Checksum.
        Protocol_XModemChecksum = 0,
        
        /// XModem CRC.
        Protocol_XModemCRC = 1,
        
        /// XModem 1K.
        Protocol_XModem1K = 2,
        
        /// YModem.
        Protocol_YModem = 3,
        
        /// YModemG.
        Protocol_YModemG = 4,
        
        /// ZModem.
        Protocol_ZModem = 5,
        
        /// Kermit protocol.
        Protocol_Kermit = 6,
    }
    
    /// Contains the transfer statuses.
    public enum XferStatus {
        
        /// Transfer failure.
        TransferStatus_Failure = -1,
        
        /// Transfer success.
        TransferStatus_Success = 0,
        
        /// Wait for a file action.
        TransferStatus_WaitForFile = 1,
        
        /// Prepare transfer action.
        TransferStatus_Prepare = 2,
        
        /// Staring transfer action.
        TransferStatus_Starting = 3,
        
        /// Transferring action.
        TransferStatus_Transfering = 4,
        
        /// File abort action.
        TransferStatus_FileAbort = 5,
        
        /// Transfer aborting action.
        TransferStatus_TransferAborting = 6,
        
        /// End of the file action.
        TransferStatus_EndOfFile = 7,
    }
    
    /// Contains the port types.
    public enum PortType {
        
        /// Unknown port type
        PortType_Unknown = 0,
        
        /// RS232 port opened
        PortType_Serial = 1,
        
        /// Modem name opened
        PortType_Modem = 2,
    }
    
    /// Contains the display modes of the status dialog.
    public enum StatusDialog {
        
        /// Hidden dialog.
        Dialog_Hidden = 0,
        
        /// Modal dialog.
        Dialog_Modal = 1,
        
        /// Modeless dialog.
        Dialog_Modeless = 2,
    }
    
    /// Used to identify the script extension object.
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(4160)))]
    [System.Runtime.InteropServices.GuidAttribute("0A0A0C27-8EC2-489F-964E-56E01358DDA0")]
    public interface IScriptExtension {
        
        /// <summary>
        /// PhoneNumber travels as a BSTR marked In only, so the component gets a copy and changes
        /// to it never come back. The bool return has no MarshalAs, so the COM interop default for
        /// Boolean applies. That differs from IJalvaNia.PropertiesDialog, which names VariantBool
        /// explicitly.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        bool Dial([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string PhoneNumber) ;
        
        /// <summary>
        /// HangUp takes no arguments and reports through a bool, with the same default marshalling
        /// as Dial. A false result and a thrown COMException are separate outcomes: the first is a
        /// value the component returns, the second a failing HRESULT.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        bool HangUp() ;
        
        /// <summary>
        /// Only Text1 is required. Text2 through Text10 carry OptionalAttribute, and
        /// UnmanagedType.Struct sends every one as a VARIANT. When a C# caller omits a trailing
        /// argument, the compiler passes Type.Missing, which arrives as the missing-argument
        /// VARIANT. For example, WaitFor("OK", "ERROR") sends two string VARIANTs and eight missing
        /// ones. The component decides what the returned BSTR contains.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string WaitFor([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object Text1, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object Text2, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object Text3, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object Text4, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object Text5, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object Text6, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object Text7, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object Text8, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object Text9, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object Text10) ;
        
        /// <summary>
        /// Data goes out as a BSTR and nothing comes back, so the component can report a failure
        /// only through its HRESULT, which surfaces as a COMException. A null Data string marshals
        /// as a null BSTR.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void Send([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string Data) ;
        
        /// <summary>
        /// ByteCount is an optional VARIANT. Passing an int sends a 32-bit integer VARIANT, and
        /// omitting it sends the missing-argument VARIANT. The component alone decides how to read
        /// either case. The result comes back as a BSTR and is converted to a managed string.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string Receive([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object ByteCount) ;
        
        /// <summary>
        /// ReceiveLine takes no arguments and returns a BSTR converted to a managed string. Unlike
        /// Receive, it takes no count, so any line boundary comes from the component.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string ReceiveLine() ;
    }
    
    /// IJalvaNia Interface
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(4160)))]
    [System.Runtime.InteropServices.GuidAttribute("7AAA39BA-E407-4F34-B06B-F27E180F8736")]
    public interface IJalvaNia {
        
        /// <summary>
        /// DispId -512 is the standard DISPID_FONT. The let_ prefix plus SpecialName marks a
        /// by-value property put exposed as an ordinary method. Only this setter is declared, so
        /// Font can be assigned but not read through IJalvaNia. The font is passed as a stdole
        /// IFontDisp interface pointer, so callers need an object that implements that interface.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(-512)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [System.Runtime.CompilerServices.SpecialName()]
        void let_Font([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] [System.Runtime.InteropServices.ComAliasNameAttribute("stdole.IFontDisp")] stdole.IFontDisp ppFont) ;
        
        /// <summary>
        /// About takes no arguments and returns nothing, so the only result a caller can observe is
        /// a failing HRESULT. That error is thrown as a COMException.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void About() ;
        
        /// <summary>
        /// The enum is marshalled as I4, so the component receives the raw 32-bit value. For
        /// example, CommCommand_Connect sends 7. C# lets any int be cast to CommCommand, so
        /// (CommCommand)99 also crosses unchanged, and handling it is up to the component.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(116)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void DoCommand([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)] CommCommand Command) ;
        
        /// <summary>
        /// With VariantBool, the component returns a VARIANT_BOOL, where -1 is true and 0 is false.
        /// The marshaller turns any nonzero value into true, so a component returning 1 also reads
        /// as true here.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(130)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)]
        bool PropertiesDialog() ;
        
        /// <summary>
        /// The component returns a 32-bit integer that is cast to PortType without a range check. A
        /// returned 1 becomes PortType_Serial. A returned 7 is still a PortType, yet it matches
        /// none of the three named members. Code that switches on the result should therefore keep
        /// a default branch.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(133)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
        PortType GetPortType([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string PortName) ;
        
        /// <summary>
        /// ShowSysInfo has no parameters and no result. As with About, the caller learns of a
        /// failure only through a COMException.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(134)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void ShowSysInfo() ;
        
        /// <summary>
        /// Number goes in as a BSTR, and the translated number comes back as a new BSTR that the
        /// marshaller converts to a managed string. The MarshalAs on the return comes before the
        /// MethodImpl attribute here, and attribute order has no effect on marshalling.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(136)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        string TranslatePhoneNumber([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string Number) ;
    }
    
    /// JalvaNia coclass interface
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("7AAA39BA-E407-4F34-B06B-F27E180F8736")]
    [System.Runtime.InteropServices.CoClassAttribute(typeof(JalvaNiaClass))]
    public interface JalvaNia : IJalvaNia, _IJalvaNiaEvents_Event {
    }
    
    /// Events of the JalvaNia control
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(16)))]
    public interface _IJalvaNiaEvents_Event {
    }
    
    /// ScriptExtension coclass interface
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("0A0A0C27-8EC2-489F-964E-56E01358DDA0")]
    [System.Runtime.InteropServices.CoClassAttribute(typeof(ScriptExtensionClass))]
    public interface ScriptExtension : IScriptExtension, _IScriptExtensionEvents_Event {
    }
    
    /// _IScriptExtensionEvents Interface
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(4096)))]
    [System.Runtime.InteropServices.GuidAttribute("0B19D61D-BDA9-4951-B47E-D418737752EA")]
    public interface _IScriptExtensionEvents {
    }
    
    /// Events of the script extension object, connected through _IScriptExtensionEvents_EventProvider
    [System.Runtime.InteropServices.ComEventInterfaceAttribute(typeof(_IScriptExtensionEvents), typeof(_IScriptExtensionEvents_EventProvider))]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(16)))]
    public interface _IScriptExtensionEvents_Event {
    }
    
    /// CommPort coclass interface
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("506BE83A-2FD4-4991-97F7-66B6D23BEEB4")]
    [System.Runtime.InteropServices.CoClassAttribute(typeof(CommPortClass))]
    public interface CommPort : ICommPort {
    }
    
    /// TapiLocation coclass interface
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("A990ABD0-C243-4A4C-BDD0-E895EDF459D9")]
    [System.Runtime.InteropServices.CoClassAttribute(typeof(TapiLocationClass))]
    public interface TapiLocation : ITapiLocation {
    }
    
    /// JalvaNiaClass
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.ComSourceInterfacesAttribute("ObdeRex._IJalvaNiaEvents\0\0")]
    [System.Runtime.InteropServices.GuidAttribute("4A037C55-D2A8-435E-B42E-1B25CDA784FA")]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(2)))]
    public class JalvaNiaClass : IJalvaNia, JalvaNia, _IJalvaNiaEvents_Event {
        
        /// <summary>
        /// Each extern member of the class mirrors the IJalvaNia member with the same DispId and
        /// marshalling, and the runtime routes the call through that interface. A change to one
        /// side must be made on both, or the class and interface disagree on how arguments cross
        /// the boundary.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(-512)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [System.Runtime.CompilerServices.SpecialName()]
        public virtual extern void let_Font([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] [System.Runtime.InteropServices.ComAliasNameAttribute("stdole.IFontDisp")] stdole.IFontDisp ppFont);
        
        /// <summary>
        /// About mirrors IJalvaNia.About at DispId 4, with no arguments and no result. The pairing
        /// rule stated on let_Font applies here as well.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        public virtual extern void About();
        
        /// <summary>
        /// Must keep I4 marshalling identical to IJalvaNia.DoCommand so both call paths send the
        /// same 32-bit value.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(116)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        public virtual extern void DoCommand([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)] CommCommand Command);
        
        /// <summary>
        /// The VariantBool marshalling must match IJalvaNia.PropertiesDialog. Otherwise a true
        /// result read through one path could differ from the other.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(130)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)]
        public virtual extern bool PropertiesDialog();
        
        /// <summary>
        /// The marshalling mirrors IJalvaNia.GetPortType, and undefined port-type numbers pass
        /// through in the same way.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(133)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
        public virtual extern PortType GetPortType([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string PortName);
        
        /// <summary>
        /// Mirrors IJalvaNia.ShowSysInfo at DispId 134.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(134)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        public virtual extern void ShowSysInfo();
        
        /// <summary>
        /// Mirrors IJalvaNia.TranslatePhoneNumber. The input and output are both BSTRs, and a null
        /// Number arrives at the component as a null BSTR.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(136)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string TranslatePhoneNumber([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string Number);
    }
    
    /// ScriptExtensionClass
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.ComSourceInterfacesAttribute("ObdeRex._IScriptExtensionEvents\0\0")]
    [System.Runtime.InteropServices.GuidAttribute("F51D9948-E1C4-43E2-BDEA-ACF227E1E54E")]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(18)))]
    public class ScriptExtensionClass : IScriptExtension, ScriptExtension, _IScriptExtensionEvents_Event {
        
        /// <summary>
        /// ScriptExtensionClass follows the same rule as JalvaNiaClass. Each extern member repeats
        /// the DispId and marshalling of its IScriptExtension counterpart, and the runtime routes
        /// calls to the COM object. Here Dial sends PhoneNumber as a BSTR and returns bool with
        /// default marshalling, exactly as the interface does.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        public virtual extern bool Dial([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string PhoneNumber);
        
        /// <summary>
        /// HangUp mirrors IScriptExtension.HangUp at DispId 2. The two bool results stay consistent
        /// only while neither side adds its own MarshalAs.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        public virtual extern bool HangUp();
        
        /// <summary>
        /// WaitFor mirrors IScriptExtension.WaitFor. Text1 is required and nine optional VARIANT
        /// parameters follow. All ten OptionalAttribute and Struct settings must stay the same on
        /// both sides, or callers omitting arguments through one type would send different VARIANTs
        /// than through the other.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string WaitFor([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object Text1, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object Text2, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object Text3, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object Text4, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object Text5, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object Text6, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object Text7, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object Text8, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object Text9, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object Text10);
        
        /// <summary>
        /// Send mirrors IScriptExtension.Send. It is one-way, with a BSTR in and nothing out.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        public virtual extern void Send([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string Data);
        
        /// <summary>
        /// Receive mirrors IScriptExtension.Receive. ByteCount is an optional VARIANT, so calling
        /// Receive() with no argument passes the missing-argument VARIANT through the class just as
        /// through the interface.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string Receive([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object ByteCount);
        
        /// <summary>
        /// ReceiveLine mirrors IScriptExtension.ReceiveLine at DispId 7 and returns a BSTR as a
        /// managed string.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string ReceiveLine();
    }
    
    /// Tapi location enumerator class
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("93C8E029-E99E-4159-A17B-5521B579F805")]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(2)))]
    public class TapiLocationClass : ITapiLocation, TapiLocation, System.Collections.IEnumerable {
        
        /// <summary>
        /// TapiLocationClass also lists System.Collections.IEnumerable directly, so foreach over a
        /// TapiLocationClass variable binds to this public method. That method keeps the same
        /// DispId -4 and custom marshaler as ITapiLocation, and each item still arrives as an
        /// untyped object.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(-4)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public virtual extern System.Collections.IEnumerator GetEnumerator();
    }
    
    /// CommPortClass
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("2F6D4E34-E2CD-48E5-9848-845ECEE9F12D")]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(2)))]
    public class CommPortClass : ICommPort, CommPort, System.Collections.IEnumerable {
        
        /// <summary>
        /// CommPortClass uses the same arrangement as TapiLocationClass. Enumerating through the
        /// class, through CommPort or through ICommPort reaches the component's DISPID_NEWENUM
        /// member, and the marshaler wraps its IEnumVARIANT as an IEnumerator.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(-4)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public virtual extern System.Collections.IEnumerator GetEnumerator();
    }
}
