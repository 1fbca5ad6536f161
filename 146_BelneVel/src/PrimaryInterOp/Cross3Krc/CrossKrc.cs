/*
 * Declares COM interfaces that are bound to native objects by GUID, so managed code can call the
 * controller's file, edit, key, message and dialog services through the runtime's COM interop
 * layer. Most methods take a caller-supplied callback object and an integer job id and return
 * void. So the outcome of these requests does not come back as a return value. Message traffic is
 * different: a consumer registers with Advise, then answers dialogs and confirms messages by
 * handle.
 */
namespace PrimaryInterOp.Cross3Krc
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The Guid must equal the native interface id, or the cast from a COM object fails. With
    /// InterfaceIsIUnknown the declaration order of the members sets the vtable slots, so
    /// reordering, inserting or removing a member makes calls reach the wrong native function.
    /// </summary>
    [Guid("7BE9ABE5-B55A-11D4-913F-0050DA23487D"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), ComImport]
    public interface ICKAdviseMessage
    {
        /// <summary>
        /// The consumer object is marshaled as a COM interface pointer and dwMessageType is passed
        /// as a plain 32-bit value. Because PreserveSig is not set, a failing HRESULT from the
        /// native side is thrown as a COMException instead of being returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Advise([In, MarshalAs(UnmanagedType.Interface)] ICKConsumeMessage pConsumer, [In] int dwMessageType);

        /// <summary>
        /// Takes no consumer argument, so it acts on whatever registration the native object holds
        /// from Advise.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Unadvise();

        /// <summary>
        /// Answers the dialog with the given handle; slots after Unadvise.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Answer([In, MarshalAs(UnmanagedType.Interface)] ICKConsumeMessage pConsumer, [In] int nID, [In] int nDialogHandle, [In] short nAnswer);

        /// <summary>
        /// Confirms the message with the given handle; a handle of 0 confirms all that can be confirmed.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Confirm([In, MarshalAs(UnmanagedType.Interface)] ICKConsumeMessage pConsumer, [In] int nID, [In] int nMessageHandle);
    }

    /// <summary>
    /// Every edit call carries its callback and job id first. That lets one callback object tell
    /// apart several requests that are in flight at once.
    /// </summary>
    [Guid("40176F2D-A7C5-4209-8BF1-DAD65222FB97"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), ComImport]
    public interface ICKAsyncEdit2
    {
        /// <summary>
        /// The strings go out as BSTRs. The returned handle is not part of the signature, so later
        /// calls need the nHandle value obtained by some other route, such as the callback.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Open([In, MarshalAs(UnmanagedType.Interface)] ICKCallbackEdit pICallbackEdit, [In] int nJobId, [In, MarshalAs(UnmanagedType.BStr)] string bstrFullName, [In] int nOpenMode, [In] EKEditMode eEditMode, [In, MarshalAs(UnmanagedType.BStr)] string bstrDBModule, [In, MarshalAs(UnmanagedType.BStr)] string bstrDBErrorKey);

        /// <summary>
        /// bool parameters in a COM interface are marshaled as VARIANT_BOOL by default, not as a
        /// 4-byte Win32 BOOL.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Close([In, MarshalAs(UnmanagedType.Interface)] ICKCallbackEdit pICallbackEdit, [In] int nJobId, [In] int nHandle, [In] bool bSave);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetProperties([In, MarshalAs(UnmanagedType.Interface)] ICKCallbackEdit pICallbackEdit, [In] int nJobId, [In] int nHandle);

        /// <summary>
        /// nStart and nCount pass through unchecked on the managed side, so any range validation
        /// happens on the native side.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetLines([In, MarshalAs(UnmanagedType.Interface)] ICKCallbackEdit pICallbackEdit, [In] int nJobId, [In] int nHandle, [In] int nStart, [In] int nCount);

        /// <summary>
        /// varLines is marshaled as a VARIANT, so whatever managed object is passed must be
        /// convertible to one, such as an array or a string.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void InsertLines([In, MarshalAs(UnmanagedType.Interface)] ICKCallbackEdit pICallbackEdit, [In] int nJobId, [In] int nHandle, [In] int nStart, [In, MarshalAs(UnmanagedType.Struct)] object varLines);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void DeleteLines([In, MarshalAs(UnmanagedType.Interface)] ICKCallbackEdit pICallbackEdit, [In] int nJobId, [In] int nHandle, [In] int nStart, [In] int nCount);

        /// <summary>
        /// Takes both a count of lines to replace and a VARIANT of new lines. The two sizes are not
        /// tied together here.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ReplaceLines([In, MarshalAs(UnmanagedType.Interface)] ICKCallbackEdit pICallbackEdit, [In] int nJobId, [In] int nHandle, [In] int nStart, [In] int nCount, [In, MarshalAs(UnmanagedType.Struct)] object varNewLines);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void Redeclare([In, MarshalAs(UnmanagedType.Interface)] ICKCallbackEdit pICallbackEdit, [In] int nJobId, [In] int nHandle, [In, MarshalAs(UnmanagedType.BStr)] string bstrName, [In, MarshalAs(UnmanagedType.BStr)] string bstrType, [In, MarshalAs(UnmanagedType.BStr)] string bstrValue);

        /// <summary>
        /// Takes a file name and an edit mode instead of a handle. Its signature therefore covers
        /// opening, redeclaring and closing in a single request.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OpenCloseRedeclare([In, MarshalAs(UnmanagedType.Interface)] ICKCallbackEdit pICallbackEdit, [In] int nJobId, [In] EKEditMode eEditMode, [In, MarshalAs(UnmanagedType.BStr)] string bstrFile, [In, MarshalAs(UnmanagedType.BStr)] string bstrName, [In, MarshalAs(UnmanagedType.BStr)] string bstrType, [In, MarshalAs(UnmanagedType.BStr)] string bstrValue);

        /// <summary>
        /// bstrOptions is passed through as an opaque BSTR.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SelectLine([In, MarshalAs(UnmanagedType.Interface)] ICKCallbackEdit pICallbackEdit, [In] int nJobId, [In] int nHandle, [In] int nLine, [In, MarshalAs(UnmanagedType.BStr)] string bstrOptions);
    }

    /// <summary>
    /// No InterfaceType attribute is given, so the runtime treats this as a dual interface. COM
    /// interop does not place inherited members in the derived vtable, so each base member is
    /// redeclared with new, in base order, before any member of its own. The DispIds must match the
    /// type library for late-bound calls.
    /// </summary>
    [Guid("FBAFCDA2-3B3C-46BA-BEF3-47CA1565E5B8"), ComImport]
    public interface ICKAsyncFile3 : ICKAsyncFile2
    {
        /// <summary>
        /// The first redeclared block has DispIds 0x60020000 through 0x6002000a and takes
        /// ICKCallbackFile. Keep it first and in this order.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020000)]
        new void SetAttribute([In, MarshalAs(UnmanagedType.Interface)] ICKCallbackFile pICallbackFile, [In] int nJobId, [In, MarshalAs(UnmanagedType.BStr)] string bstrFullName, [In] int nAttribute, [In] int nMask);
        [DispId(0x60020001), MethodImpl(MethodImplOptions.InternalCall)]
        new void NameList([In, MarshalAs(UnmanagedType.Interface)] ICKCallbackFile pICallbackFile, [In] int nJobId, [In, MarshalAs(UnmanagedType.BStr)] string bstrPath, [In] int nType, [In] int nFlags);
        [DispId(0x60020002), MethodImpl(MethodImplOptions.InternalCall)]
        new void Create([In, MarshalAs(UnmanagedType.Interface)] ICKCallbackFile pICallbackFile, [In] int nJobId, [In, MarshalAs(UnmanagedType.BStr)] string bstrFullName, [In] EKItemType eType, [In] EKModulePart eModulePart, [In, MarshalAs(UnmanagedType.BStr)] string bstrTemplate, [In] bool bCreateAlways);
        [DispId(0x60020003), MethodImpl(MethodImplOptions.InternalCall)]
        new void Delete([In, MarshalAs(UnmanagedType.Interface)] ICKCallbackFile pICallbackFile, [In] int nJobId, [In, MarshalAs(UnmanagedType.BStr)] string bstrFullName, [In] bool bDeleteAlways);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020004)]
        new void Copy([In, MarshalAs(UnmanagedType.Interface)] ICKCallbackFile pICallbackFile, [In] int nJobId, [In, MarshalAs(UnmanagedType.BStr)] string bstrSrcName, [In, MarshalAs(UnmanagedType.BStr)] string bstrDestName, [In] int nFlags);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020005)]
        new void Move([In, MarshalAs(UnmanagedType.Interface)] ICKCallbackFile pICallbackFile, [In] int nJobId, [In, MarshalAs(UnmanagedType.BStr)] string bstrSrcName, [In, MarshalAs(UnmanagedType.BStr)] string bstrDestName, [In] int nFlags);
        [DispId(0x60020006), MethodImpl(MethodImplOptions.InternalCall)]
        new void GetProperties([In, MarshalAs(UnmanagedType.Interface)] ICKCallbackFile pICallbackFile, [In] int nJobId, [In, MarshalAs(UnmanagedType.BStr)] string bstrName, [In] int nMask);
        [DispId(0x60020007), MethodImpl(MethodImplOptions.InternalCall)]
        new void GetFullName([In, MarshalAs(UnmanagedType.Interface)] ICKCallbackFile pICallbackFile, [In] int nJobId, [In, MarshalAs(UnmanagedType.BStr)] string bstrKrcName);        
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020008)]
        new void GetKrcName([In, MarshalAs(UnmanagedType.Interface)] ICKCallbackFile pICallbackFile, [In] int nJobId, [In, MarshalAs(UnmanagedType.BStr)] string bstrFullName);        
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020009)]
        new void CopyMem2File([In, MarshalAs(UnmanagedType.Interface)] ICKCallbackFile pICallbackFile, [In] int nJobId, [In, MarshalAs(UnmanagedType.Struct)] object varContents, [In, MarshalAs(UnmanagedType.BStr)] string bstrDestName, [In] int nFlags);        
        [DispId(0x6002000a), MethodImpl(MethodImplOptions.InternalCall)]
        new void CopyFile2Mem([In, MarshalAs(UnmanagedType.Interface)] ICKCallbackFile pICallbackFile, [In] int nJobId, [In, MarshalAs(UnmanagedType.BStr)] string bstrSrcName, [In] int nFlags);
        /// <summary>
        /// Restore and SynchronizeMirror take ICKCallbackFile2 instead of ICKCallbackFile, so a
        /// callback passed here must implement that interface.
        /// </summary>
        [DispId(0x60030000), MethodImpl(MethodImplOptions.InternalCall)]
        new void Restore([In, MarshalAs(UnmanagedType.Interface)] ICKCallbackFile2 pICallbackFile, [In] int nJobId, [In, MarshalAs(UnmanagedType.BStr)] string bstrArchiveFileName);
        [DispId(0x60030001), MethodImpl(MethodImplOptions.InternalCall)]
        new void SynchronizeMirror([In, MarshalAs(UnmanagedType.Interface)] ICKCallbackFile2 pICallbackFile, [In] int nJobId);
        /// <summary>
        /// Delete2 sits in its own DispId group after the Restore group. It replaces the bool of
        /// Delete with an nFlags bit set.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60040000)]
        new void Delete2([In, MarshalAs(UnmanagedType.Interface)] ICKCallbackFile pICallbackFile, [In] int nJobId, [In, MarshalAs(UnmanagedType.BStr)] string bstrFullName, [In] int nFlags);
    }

    /// <summary>
    /// Each key call names its callback and job id, and each ends with a bOff flag.
    /// </summary>
    [Guid("65CC3D86-B8A8-4E31-A079-23863F6CBA3C"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), ComImport]
    public interface ICKAsyncKcpKey
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Start([In, MarshalAs(UnmanagedType.Interface)] ICKCallbackKcpKey pICallbackKcpKey, [In] int nJobId, [In] EKInterpreter eInterpreter, [In] bool bBackward, [In] bool bOff);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void Stop([In, MarshalAs(UnmanagedType.Interface)] ICKCallbackKcpKey pICallbackKcpKey, [In] int nJobId, [In] EKInterpreter eInterpreter, [In] bool bOff);

        /// <summary>
        /// nAxis and nKey are raw integers, and bPlusDirection selects the sign of the motion.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Move([In, MarshalAs(UnmanagedType.Interface)] ICKCallbackKcpKey pICallbackKcpKey, [In] int nJobId, [In] int nAxis, [In] bool bPlusDirection, [In] int nKey, [In] bool bOff);

        /// <summary>
        /// Carries no axis or key argument, unlike Move.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Move6D([In, MarshalAs(UnmanagedType.Interface)] ICKCallbackKcpKey pICallbackKcpKey, [In] int nJobId, [In] bool bOff);
    }

    /// <summary>
    /// AddMessage and AddDialog return an int. Since PreserveSig is off, that int is the method's
    /// retval output and the HRESULT is converted to an exception.
    /// </summary>
    [Guid("7BE9ABE3-B55A-11D4-913F-0050DA23487D"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), ComImport]
    public interface ICKAsyncMessage
    {
        /// <summary>
        /// pMessage is passed by reference as a pointer to a blittable or marshaled TKMessage
        /// structure. The int that comes back is the handle that SubMessage later takes as
        /// nMessageHandle.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        int AddMessage([In, MarshalAs(UnmanagedType.Interface)] ICKCallbackMessage pCallback, [In] int nID, [In] ref TKMessage pMessage);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SubMessage([In, MarshalAs(UnmanagedType.Interface)] ICKCallbackMessage pCallback, [In] int nID, [In] int nMessageHandle);

        /// <summary>
        /// Same pattern as AddMessage. The returned int is the kind of value that
        /// ICKAdviseMessage.Answer expects as nDialogHandle.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        int AddDialog([In, MarshalAs(UnmanagedType.Interface)] ICKCallbackMessage pCallback, [In] int nID, [In] ref TKDialog pDialog);
    }
}
