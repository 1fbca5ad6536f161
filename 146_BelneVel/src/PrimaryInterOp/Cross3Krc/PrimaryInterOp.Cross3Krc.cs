/*
 * Declares the COM interfaces and records used to drive a native component and to read its errors.
 * ICKSyncSelect3 carries control calls keyed either by an EKInterpreter value or by a short submit
 * index, plus name-and-parameter selection and run calls. IKAsyncError lets the caller answer or
 * confirm a message by id and handle, passing an IKCallbackError object whose OnError and OnDialog
 * receive TKMessage and TKDialog records by reference. IKSyncError returns the last error as a
 * TKMessage. The structs mirror native layouts field for field, so their field order, types and
 * packing must not change.
 */
#pragma warning disable 1591

namespace PrimaryInterOp.Cross3Krc
{
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// ComImport with a fixed Guid binds this interface to an existing COM interface, and
    /// TypeIdentifier lets the runtime treat it as the same type as any equivalent declaration with
    /// that Guid in another assembly. Because the interface is IUnknown-based, the runtime does not
    /// lay out inherited ICKSyncSelect2 methods ahead of these. The `new` redeclarations therefore
    /// supply the vtable slots in order, and reordering, removing or inserting a member shifts
    /// every later slot.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("B21AFAF0-C7B9-41D2-9841-2A7B4919F7AA")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    public interface ICKSyncSelect3 : ICKSyncSelect2 {
        /// <summary>
        /// InternalCall here means the call goes through the COM vtable slot given by this member's
        /// position. The default HRESULT translation means a failing result surfaces as an
        /// exception rather than a return value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        new void Reset([System.Runtime.InteropServices.In()] 
                            EKInterpreter eInterpreter);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        new void Start([System.Runtime.InteropServices.In()] 
                            EKInterpreter eInterpreter);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        new void Stop([System.Runtime.InteropServices.In()] 
                            EKInterpreter eInterpreter);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        new void Cancel([System.Runtime.InteropServices.In()] 
                            EKInterpreter eInterpreter);
        
        /// <summary>
        /// Both strings are marshaled as BSTRs. The bool uses the COM interop default of
        /// VARIANT_BOOL, which is a two-byte value rather than a four-byte BOOL.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        new void Select([System.Runtime.InteropServices.In()] 
                            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] 
                            string bstrName, [System.Runtime.InteropServices.In()] 
                            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] 
                            string bstrParams, [System.Runtime.InteropServices.In()] 
                            bool bForceSelect);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        new void Run([System.Runtime.InteropServices.In()] 
                            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] 
                            string bstrName, [System.Runtime.InteropServices.In()] 
                            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] 
                            string bstrParams, [System.Runtime.InteropServices.In()] 
                            bool bForceRun);
        
        /// <summary>
        /// The flag comes before the message here, unlike the name-then-params order of Select and
        /// Run. Callers must keep this argument order.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        new void DisableStart([System.Runtime.InteropServices.In()] 
                            bool bDisable, [System.Runtime.InteropServices.In()] 
                            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] 
                            string bstrErrMsg);
        
        /// <summary>
        /// The submit index is a 16-bit short, so values outside -32768 to 32767 cannot be passed.
        /// The Submit variants use this index where Reset, Start, Stop and Cancel take an
        /// EKInterpreter.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        new void ResetSubmit([System.Runtime.InteropServices.In()] 
                            short submitIndex);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        new void StartSubmit([System.Runtime.InteropServices.In()] 
                            short submitIndex);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        new void StopSubmit([System.Runtime.InteropServices.In()] 
                            short submitIndex);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        new void CancelSubmit([System.Runtime.InteropServices.In()] 
                            short submitIndex);
        
        /// <summary>
        /// This is Select with a submit index inserted between the parameter string and the force
        /// flag. The native method expects exactly this argument order.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        new void SelectSubmit([System.Runtime.InteropServices.In()] 
                            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] 
                            string bstrName, [System.Runtime.InteropServices.In()] 
                            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] 
                            string bstrParams, [System.Runtime.InteropServices.In()] 
                            short submitIndex, [System.Runtime.InteropServices.In()] 
                            bool bForceSelect);
    }
    
    /// <summary>
    /// This is a separate IUnknown-based interface with no base, so its two methods occupy the
    /// first slots after IUnknown's in the order declared.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("382901A7-92B7-4E4B-BFDC-CB4B8F38A946")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    public interface IKAsyncError {
        /// <summary>
        /// The callback is marshaled as a COM interface pointer, so any managed object passed here
        /// must implement IKCallbackError. The id and handle pair identify the message being
        /// answered, and the answer travels as a 16-bit short.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Answer([System.Runtime.InteropServices.In()] 
                            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] 
                            IKCallbackError pICallbackError, [System.Runtime.InteropServices.In()] 
                            int nID, [System.Runtime.InteropServices.In()] 
                            int nMsgHandle, [System.Runtime.InteropServices.In()] 
                            short nAnswer);
        
        /// <summary>
        /// This takes the same callback, id and handle as Answer but no answer value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Confirm([System.Runtime.InteropServices.In()] 
                            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] 
                            IKCallbackError pICallbackError, [System.Runtime.InteropServices.In()] 
                            int nID, [System.Runtime.InteropServices.In()] 
                            int nMsgHandle);
    }
    
    /// <summary>
    /// A managed class implementing this interface can be handed to IKAsyncError, and its methods
    /// are then invoked through COM with native records.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("382901A5-92B7-4E4B-BFDC-CB4B8F38A946")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    public interface IKCallbackError {
        /// <summary>
        /// Passing the record by ref sends a pointer to a native TKMessage layout rather than a
        /// copy on the stack. The struct's layout must therefore match what the caller writes.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void OnError([System.Runtime.InteropServices.In()] 
                            int nID, [System.Runtime.InteropServices.In()] 
                            ref TKMessage pErrorData);

        /// <summary>
        /// This works like OnError but carries a TKDialog, which adds answer variants that a
        /// message record lacks.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void OnDialog([System.Runtime.InteropServices.In()] 
                            int nID, [System.Runtime.InteropServices.In()] 
                            ref TKDialog pDialogData);
    }
    
    /// <summary>
    /// This interface has a single method, so GetLastError occupies the first slot after
    /// IUnknown's.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("382901A6-92B7-4E4B-BFDC-CB4B8F38A946")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    public interface IKSyncError {
        /// <summary>
        /// With default HRESULT translation, the struct comes back through the hidden out
        /// parameter. A failing HRESULT raises an exception instead of returning a record.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        TKMessage GetLastError();
    }

    /// <summary>
    /// Sequential layout with Pack=8 makes fields sit in declaration order, each aligned to at most
    /// 8 bytes. The string fields marshal as BSTR pointers and the object fields as VARIANTs, so
    /// the struct is not blittable and is copied field by field when marshaled. The TypeIdentifier
    /// scope and name give it the same identity as equivalent declarations elsewhere.
    /// </summary>
    [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=8)]
    [System.Runtime.InteropServices.TypeIdentifierAttribute("307230E0-B48F-11D4-B053-00A0D21AFA30", "PrimaryInterOp.Cross3Krc.TKDialog")]
    public struct TKDialog {
        /// <summary>
        /// The first three fields are three separate 32-bit ints, so any combined value must be
        /// rebuilt by the consumer.
        /// </summary>
        public int nLowTimeStamp;

        public int nHighTimeStamp;

        public int nBiasTimeStamp;

        /// <summary>
        /// The enum is marshaled as its underlying integer type, so its width must match the native
        /// field.
        /// </summary>
        public EKDialogType eDialogType;

        public int nMessage;

        public int nMessageHandle;

        /// <summary>
        /// Each BStr field is marshaled to and from a BSTR pointer, and a null string here becomes
        /// a null pointer.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string bstrDBModule;

        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string bstrCause;

        /// <summary>
        /// This field is a 16-bit short, not a bool, so it is read and written as a raw two-byte
        /// integer.
        /// </summary>
        public short bDBCause;

        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string bstrDBMessage;

        /// <summary>
        /// UnmanagedType.Struct on an object field marshals it as a VARIANT, so only values that
        /// convert to a VARIANT can be stored here.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
        public object varParams;

        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
        public object varDBParams;

        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
        public object varAnswers;

        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
        public object varDBAnswers;
    }

    /// <summary>
    /// The log record shares the three timestamp ints and BSTR and VARIANT conventions with
    /// TKDialog. It uses log number, level, class and type fields in place of the message type and
    /// handle, and its layout rules are the same.
    /// </summary>
    [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=8)]
    [System.Runtime.InteropServices.TypeIdentifierAttribute("307230E0-B48F-11D4-B053-00A0D21AFA30", "PrimaryInterOp.Cross3Krc.TKLog")]
    public struct TKLog {
        public int nLowTimeStamp;

        public int nHighTimeStamp;

        public int nBiasTimeStamp;

        public int nLogNumber;

        public int nActItems;

        /// <summary>
        /// As in TKDialog, the enum's underlying integer width must match the native field.
        /// </summary>
        public EKLogLevel eLogLevel;

        public int nLogClass;

        public int nLogType;

        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string bstrSource;

        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string bstrInstance;

        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string bstrOptional;

        public int nMessage;

        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string bstrDBModule;

        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string bstrDBKey;

        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string bstrDBShortKey;

        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
        public object varParams;

        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
        public object varDBParams;
    }

    /// <summary>
    /// The first six fields and the string and short fields match TKDialog in order and type. This
    /// struct ends after the two parameter VARIANTs, without the two answer variants.
    /// </summary>
    [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=8)]
    [System.Runtime.InteropServices.TypeIdentifierAttribute("307230E0-B48F-11D4-B053-00A0D21AFA30", "PrimaryInterOp.Cross3Krc.TKMessage")]
    public struct TKMessage {
        public int nLowTimeStamp;

        public int nHighTimeStamp;

        public int nBiasTimeStamp;

        public EKMessageType eMessageType;

        public int nMessage;

        public int nMessageHandle;

        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string bstrDBModule;

        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string bstrCause;

        public short bDBCause;

        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string bstrDBMessage;

        /// <summary>
        /// These final VARIANT fields end the struct, and any field added after them must also be
        /// added to the native record.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
        public object varParams;

        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
        public object varDBParams;
    }
}

#pragma warning restore 1591
