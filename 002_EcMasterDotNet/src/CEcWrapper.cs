/*
 * Declares the managed entry points into the native library EcMasterDotNetNative. Every member of
 * CEcWrapper is a static extern method bound with DllImport and the Cdecl calling convention.
 * Because no EntryPoint is given, the runtime looks up each native export by the method's own
 * case-sensitive name. No managed logic runs here: each call goes through the default marshaller
 * and returns whatever the native function returns, in most cases a uint result code the caller
 * has to inspect. Native objects come back as raw IntPtr values that this class neither wraps nor
 * releases, and nothing here enforces any order between calls.
 */
using System;
using System.Runtime.InteropServices;

namespace EcMasterDotNet
{
    /// <summary>
    /// The class is internal by default and holds no fields, so it has no state of its own; any
    /// state lives in the native library behind the instance IDs and handles passed in. No
    /// declaration sets SetLastError, so Marshal.GetLastWin32Error is not updated by these calls.
    /// Each call runs on the caller's thread and blocks it until the native function returns; there
    /// is no managed timeout or cancellation apart from the timeout arguments the native functions
    /// take.
    /// </summary>
    class CEcWrapper
    {
        /// <summary>
        /// The library name has no extension, so the runtime adds the platform-specific one when it
        /// resolves the library. It loads the library on the first call to any member of this
        /// class, and a missing library surfaces as DllNotFoundException on that call. The string
        /// is marshalled as a null-terminated ANSI copy, the DllImport default, and a null
        /// reference arrives as a null pointer.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ecSetInstallDir(string installDir);
        /// <summary>
        /// The ref parameter passes the address of the caller's uint, so C# requires the variable
        /// to be assigned before the call, and whatever the native side writes is visible
        /// afterwards. Managed bool is marshalled as a 4-byte Win32 BOOL, the default for DllImport
        /// parameters.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecInit(uint dwMasterID, bool fRasClient, ref uint pdwInternalID);
        /// <summary>
        /// Differs from ecInit only by the extra fMbxGateway flag, which is also marshalled as a
        /// 4-byte BOOL.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecInit2(uint dwMasterID, bool fRasClient, bool fMbxGateway, ref uint pdwInternalID);
        /// <summary>
        /// Returns void, so a native failure during teardown cannot be reported back through this
        /// call.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ecDone(uint dwInstanceID);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecGetMasterByID(uint dwInstanceID);
        /// <summary>
        /// Takes exactly one string and no further arguments, so the message text must be fully
        /// built in managed code before the call.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ecOsDbgMsg(string szFormat);
        /// <summary>
        /// The result is a uint counter. Elapsed values should be taken with uint subtraction in an
        /// unchecked context, which stays correct across wraparound: a later reading of 5 minus an
        /// earlier reading of 4294967290 gives 11.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecOsQueryMsecCount();
        /// <summary>
        /// The helper struct is passed by ref, so the marshaller hands over its address and copies
        /// native writes back into the caller's variable.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecGetText2(uint dwTextId, ref InternalTypes.SDN_EC_STRING_HLP data);
        /// <summary>
        /// pvOsEvent is passed as a raw address; the marshaller does not check that it came from
        /// ecOsCreateEvent or that it is still alive.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecOsAuxClkInit(uint dwCpuIndex, uint dwFrequencyHz, IntPtr pvOsEvent);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecOsAuxClkDeinit();
        /// <summary>
        /// The returned IntPtr is not wrapped in a SafeHandle, so the garbage collector never
        /// releases it. Unless ecOsDeleteEvent is called with this value, it stays allocated on the
        /// native side.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr ecOsCreateEvent();
        /// <summary>
        /// After this call the caller's IntPtr still holds the old address. Clearing it to
        /// IntPtr.Zero is up to the caller, because a second delete or wait would pass the stale
        /// value unchanged.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention =  CallingConvention.Cdecl)]
        public static extern void ecOsDeleteEvent(IntPtr pvEvent);
        /// <summary>
        /// Blocks the calling thread for up to dwTimeout inside native code. A managed
        /// Thread.Interrupt or CancellationToken cannot end the wait early.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecOsWaitForEvent(IntPtr pvEvent, uint dwTimeout);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ecOsDeleteThreadHandle(IntPtr pvThreadObject);
        /// <summary>
        /// The argument is a raw address. Whatever it refers to must stay valid and unmoved for as
        /// long as native code may use it, because the marshaller neither pins nor copies memory
        /// behind an IntPtr.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ecEnablePerformanceMeasuring(IntPtr pfPerformanceMeasuring);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ecEnableTranslation(IntPtr pfTranslation);
        /// <summary>
        /// The argument type is passed through as declared; the single uint result is returned
        /// directly rather than through a ref parameter.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecGetDefaultValue(EC_T_DEFALT_VALUE defVal);
        /// <summary>
        /// dwCode selects the operation and the parameter struct is passed by ref, so its fields go
        /// in and native writes come back. Both directions share the one struct type for every
        /// code.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecIoControl(uint dwInstanceID, uint dwCode, ref InternalTypes.SDN_EC_T_IOCTLOPARMS pParms);
        /// <summary>
        /// pvParam is a single ref uint, so native code receives the address of exactly one 32-bit
        /// value, whatever eUserJob is.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecExecDefaultJob(uint dwInstanceID, DN_EC_T_USER_JOB eUserJob, ref uint pvParam);
        /// <summary>
        /// Both strings are marshalled as ANSI copies that are valid only for the duration of the
        /// call. The endpoint pointer is written through ref IntPtr, and ecEoeUninstallEndpoint and
        /// ecEoeTriggerTxEvent take that same pointer value back.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecEoeInstallEndpoint(uint dwInstanceID, bool bCreateTxEvent, string strInterfaceName, string strInterfaceGuid, ref IntPtr pEoe);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecEoeUninstallEndpoint(IntPtr pEoe);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecEoeTriggerTxEvent(IntPtr pEoe);
        /// <summary>
        /// With a string return type, the marshaller copies the native char pointer into a managed
        /// string and then frees the native buffer with CoTaskMemFree. The native result therefore
        /// has to be allocated in a way compatible with that free.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern string ecESCTypeText(byte byESCType, bool bLong);
        /// <summary>
        /// Returns the text through the by-ref helper struct instead of as a marshalled return
        /// string, so the CoTaskMemFree step of ecESCTypeText does not apply here.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecESCTypeText2(byte byESCType, bool bLong, ref InternalTypes.SDN_EC_STRING_HLP data);
        /// <summary>
        /// Both buffers are declared ref byte[], so native code receives the address of an array
        /// reference rather than the direct element pointer that plain byte[] parameters elsewhere
        /// in this class produce. The sizes are separate arguments because the marshaller passes no
        /// array length.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecIoControl2(uint dwInstanceID, uint dwCode, ref byte[] pbyInBuf, uint dwInBufSize, ref byte[] pbyOutBuf, uint dwOutBufSize, ref uint pdwNumOutData);
        /// <summary>
        /// The address is a signed short, unlike the ushort addresses used elsewhere. A value above
        /// 32767 has to be cast in an unchecked context, which keeps the bit pattern: ushort 65535
        /// becomes short -1.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecGetBusScanSlaveInfoDesc(uint dwInstanceID, short wAutoIncAddr, ref InternalTypes.SDN_EC_T_SB_SLAVEINFO_DESC oSlaveInfoDesc);
        /// <summary>
        /// pMbxTfer is a raw pointer supplied by the caller. The object description is returned
        /// through the by-ref struct, and dwTimeout bounds how long the native call may block the
        /// thread.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecCoeGetObjectDescReq(uint dwInstanceID, uint dwClntId, uint dwTransferId, IntPtr pMbxTfer, uint dwSlaveId, ushort wIndex, ref InternalTypes.SDN_EC_T_COE_OBDESC oObjDesc, uint dwTimeout);
        /// <summary>
        /// Same pattern as ecCoeGetObjectDescReq, with subindex and value-info selectors as single
        /// bytes.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecCoeGetEntryDescReq(uint dwInstanceID, uint dwClntId, uint dwTransferId, IntPtr pMbxTfer, uint dwSlaveId, ushort wIndex, byte bySubIndex, byte byValueInfoType, ref InternalTypes.SDN_EC_T_COE_ENTRYDESC oObjDesc, uint dwTimeout);
        /// <summary>
        /// Fills the caller's struct by ref; the uint return is separate from the status data
        /// written into the struct.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecGetScanBusStatus(uint dwInstanceID, ref InternalTypes.SDN_EC_T_SB_STATUS_NTFY_DESC oSbStatus);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecSetBusCnfReadProp(uint dwInstanceID, DN_EC_T_eEEPENTRY eEEPROMEntry, uint dwTimeout);
        /// <summary>
        /// The two flags are marshalled as 4-byte BOOLs, and the call may block for up to
        /// dwTimeout.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecRestartScanBus(uint dwInstanceID, uint dwTimeout, bool bReadRevisionNo, bool bReadSerialNo);
        /// <summary>
        /// pList is an IntPtr to a buffer the caller must allocate, for example with
        /// Marshal.AllocHGlobal. dwLen has to describe that buffer, because the marshaller cannot
        /// check it, and the produced length comes back through pdwOutLen.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecCoeGetODList2(uint dwInstanceID, uint dwClntId, uint dwTransferId, uint dwSlaveId, DN_EC_T_COE_ODLIST_TYPE eListType, IntPtr pList, uint dwLen, ref uint pdwOutLen, uint dwTimeout);
        /// <summary>
        /// The transfer object comes back through ref IntPtr. The Wait, Copy, Abort and Delete
        /// members below, and the request methods that take pMbxTfer, accept this raw value.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecMbxTferCreate2(uint dwInstanceID, uint dwClntId, uint dwTransferId, uint dwBufferSize, ref IntPtr pMbxTfer);
        /// <summary>
        /// Same as ecMbxTferCreate2 but without client and transfer IDs.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecMbxTferCreate3(uint dwInstanceID, uint dwBufferSize, ref IntPtr pMbxTfer);
        /// <summary>
        /// Returns a uint result, whereas ecMbxTferDelete further below takes the same arguments
        /// and returns void.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecMbxTferDelete2(uint dwInstanceID, IntPtr pMbxTfer);
        /// <summary>
        /// Blocks the calling thread inside native code; this signature has no timeout argument.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecMbxTferWait(uint dwInstanceID, IntPtr pMbxTfer);
        /// <summary>
        /// The byte[] is pinned and passed as a pointer to its first element for the duration of
        /// the call. dwDataLen must not exceed abyData.Length, since the marshaller does not pass
        /// the array length.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecMbxTferCopy(uint dwInstanceID, IntPtr pMbxTfer, byte[] abyData, uint dwDataLen);
        /// <summary>
        /// Like ecMbxTferCopy but also reports a length through pdwOutDataLen. Only that many bytes
        /// of abyData should be treated as produced by the call.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecMbxTferCopy2(uint dwInstanceID, IntPtr pMbxTfer, byte[] abyData, uint dwDataLen, ref uint pdwOutDataLen);
        /// <summary>
        /// Both lengths are ushort, so neither buffer can be described as longer than 65535 bytes.
        /// A 70000-byte array would need its length truncated, which no code here checks.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecNotifyApp2(uint dwInstanceID, uint dwCode, byte[] pInData, ushort wDataLen, byte[] pOutData, ushort wOutLen,
            ref uint pdwOutDataLen);
        /// <summary>
        /// The data pointer and its size are written through ref parameters as raw values. The
        /// marshaller neither copies nor frees the memory behind the returned pointer, so reading
        /// it needs Marshal.Copy or unsafe code.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecGetNotificationData(uint dwCode, uint dwCodeType, IntPtr pInData, ref IntPtr pOutData, ref uint pOutDataSize);
        /// <summary>
        /// Takes both pointers and the size as raw values, with no managed check that dwOutDataSize
        /// matches the memory behind pOutData.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecSetNotificationData(IntPtr pInData, IntPtr pOutData, uint dwOutDataSize);
        /// <summary>
        /// Works on the code alone, with no instance ID, and returns a uint.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecParseNotificationType(uint dwCode);
        /// <summary>
        /// pInData is passed straight through. The result pointer written through pOutData is left
        /// as a raw address that managed code does not own.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecParseNotificationErrMsg(uint dwInstanceID, uint dwCode, IntPtr pInData, ref IntPtr pOutData);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecParseRasNotificationErrMsg(uint dwInstanceID, uint dwCode, IntPtr pInData, ref IntPtr pOutData);
        /// <summary>
        /// Reads one entry by dwIdx into the helper struct. No count of valid indices is returned
        /// by this signature, so the caller must know it from elsewhere.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecGetNotificationErrMsg(IntPtr pInData, uint dwIdx, ref InternalTypes.SDN_EC_STRING_HLP data);
        /// <summary>
        /// The only member here that takes the error-message pointer for a final call; after it the
        /// caller's IntPtr is stale but unchanged.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ecFreeNotificationErrMsg(IntPtr pInData);
        /// <summary>
        /// Writes one struct by ref and one raw pointer by ref from a single input pointer; the
        /// result is void, so no failure status is returned.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ecParseMbxTransferData(IntPtr pInData, ref InternalTypes.SDN_EC_T_MBXTFER pInData2, ref IntPtr pInData3);
        /// <summary>
        /// Unlike ecOsWaitForEvent, this takes no timeout and returns a bool marshalled from a
        /// 4-byte BOOL instead of a uint code.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ecOsWaitForEvent2(IntPtr pvEvent);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecForceSlvStatCollection(uint dwInstanceID);
        /// <summary>
        /// A single flag per instance, marshalled as 4-byte BOOL.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecSetAllSlavesMustReachState(uint dwInstanceID, bool bAllSlavesMustReachState);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecSetAdditionalVariablesForSpecificDataTypesEnabled(uint dwInstanceID, bool bAdditionalVariablesForSpecificDataTypes);
        /// <summary>
        /// tNotifyCode is a plain uint and bEnable a 4-byte BOOL. The call works per client ID
        /// within an instance.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecEnableNotification(uint dwInstanceID, uint dwClientId, uint tNotifyCode, bool bEnable);
        /// <summary>
        /// The statistics struct is passed by ref here, whereas ecGetSlaveStatistics further below
        /// passes its struct type without ref.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecGetSlvStatistics(uint dwInstanceID, uint dwSlaveId, ref InternalTypes.SDN_EC_T_SLVSTATISTICS_DESC oStatistics);
        /// <summary>
        /// dwCycEntryIndex selects one cyclic entry, and the result is written into the by-ref
        /// struct.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecGetCyclicConfigInfo(uint dwInstanceID, uint dwCycEntryIndex, ref InternalTypes.SDN_EC_T_CYC_CONFIG_DESC tConfigDesc);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecSetScanBusEnable(uint dwInstanceID, uint dwTimeout);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecSetScanBusStatus(uint dwInstanceID);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecReadIdentifyObj(uint dwInstanceID, uint wFixedAddr);
        /// <summary>
        /// Request and response are separate by-ref structs, so the request fields are read and the
        /// response fields are written back in one call.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecGetSlaveInfoEx(uint dwInstanceID, ref InternalTypes.SDN_SB_SLAVEINFO_REQ_DESC oReq, ref InternalTypes.SDN_SB_SLAVEINFO_RES_DESC oRes);
        /// <summary>
        /// Both buffers are raw IntPtr, so the caller owns their allocation and lifetime. The
        /// output pointer itself is passed by ref and may be replaced by native code.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecIoControl3(uint dwInstanceID, uint dwCode, IntPtr pbyInBuf, uint dwInBufSize, ref IntPtr pbyOutBuf, uint dwOutBufSize, ref uint pdwNumOutData);
        /// <summary>
        /// As with ecESCTypeText, the returned char pointer is copied into a managed string and
        /// then released with CoTaskMemFree by the marshaller.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern string ecRasErrorText(uint dwError);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern string ecRasEventText(uint dwEvent);
        /// <summary>
        /// The server handle is written through ppHandle, and ecRasSrvStop takes that value back.
        /// Without that call the handle is never released, since it is not wrapped in a SafeHandle.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecRasSrvStart(ref InternalTypes.SDN_ATEMRAS_T_SRVPARMS pParms, ref IntPtr ppHandle, bool bTraceEnable);
        /// <summary>
        /// The stop call may block for up to dwTimeout.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecRasSrvStop(IntPtr pvHandle, uint dwTimeout);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecRasClntGetVersion();
        /// <summary>
        /// The client setup is process-wide here: there is no instance ID, and ecRasClntClose also
        /// takes only a timeout.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecRasClntInit(ref InternalTypes.SDN_ATEMRAS_T_CLNTPARMS pParms, bool bTraceEnable);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecRasClntClose(uint dwTimeout);
        /// <summary>
        /// Parameter struct by ref, so native writes into it reach the caller.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecRasClntAddConnection(uint dwInstanceID, ref InternalTypes.SDN_ATEMRAS_T_CLNTCONDESC pConDescm);
        /// <summary>
        /// Removal takes a raw connection handle and may block for up to dwTimeout.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecRasClntRemoveConnection(uint dwInstanceID, IntPtr pvConHandle, uint dwTimeout);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecMbxGatewayGetVersion();
        /// <summary>
        /// Like the RAS client, gateway client setup takes no instance ID and is undone by
        /// ecMbxGatewayClntDeinit.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecMbxGatewayClntInit(ref InternalTypes.SDN_EC_T_MBX_GATEWAY_CLNT_PARMS pParms);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecMbxGatewayClntDeinit(uint dwTimeout);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecMbxGatewayClntAddConnection(uint dwInstanceID, ref InternalTypes.SDN_EC_T_MBX_GATEWAY_CLNT_CONDESC pConDescm);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecMbxGatewayClntRemoveConnection(uint dwInstanceID);
        /// <summary>
        /// The data buffer is pinned for the call, and dwDataLen must not exceed pbyData.Length.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecMbxGatewayClntCoeSdoDownload(uint dwInstanceID, ushort wAddress, ushort wObIndex, byte byObSubIndex, byte[] pbyData, uint dwDataLen,
            uint dwTimeout, uint dwFlags);
        /// <summary>
        /// The upload writes into pbyData and reports its length through pdwOutDataLen. dwDataLen
        /// gives the capacity and must not exceed the array length.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecMbxGatewayClntCoeSdoUpload(uint dwInstanceID, ushort wAddress, ushort wObIndex, byte byObSubIndex, byte[] pbyData, uint dwDataLen,
            ref uint pdwOutDataLen, uint dwTimeout, uint dwFlags);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecMbxGatewaySrvGetVersion();
        /// <summary>
        /// The server handle is written through ppvHandle and is released only by
        /// ecMbxGatewaySrvStop with that value.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecMbxGatewaySrvStart(uint dwInstanceID, ref InternalTypes.SDN_EC_T_MBX_GATEWAY_SRV_PARMS pParms, ref IntPtr ppvHandle);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecMbxGatewaySrvStop(IntPtr pvHandle, uint dwTimeout);
        /// <summary>
        /// The descriptor pointer is written through ref IntPtr and must be passed to the other
        /// ecPerfMeas members unchanged. ecPerfMeasDeinit takes it for the final call.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ecPerfMeasInit(ref IntPtr pTscMeasDesc, ulong dwlFreqSet, uint dwNumMeas);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ecPerfMeasDeinit(IntPtr pTscMeasDesc);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ecPerfMeasEnable(IntPtr pTscMeasDesc);
        /// <summary>
        /// ecPerfMeasStart and ecPerfMeasEnd take the same dwIndex to bracket one measurement slot.
        /// No check here ties dwIndex to the dwNumMeas given at init.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ecPerfMeasStart(IntPtr pTscMeasDesc, uint dwIndex);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ecPerfMeasEnd(IntPtr pTscMeasDesc, uint dwIndex);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ecPerfMeasReset(IntPtr pTscMeasDesc, uint dwIndex);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ecPerfMeasDisable(IntPtr pTscMeasDesc);
        /// <summary>
        /// The caption array is marshalled as an array of ANSI string pointers that exist only for
        /// the call. dwIndex selects the slot, and no array length is passed.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ecPerfMeasShow(IntPtr pTscMeasDesc, uint dwIndex, string[] aszMeasCaption);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ecPerfMeasSetIrqCtlEnabled(bool bEnabled);
        /// <summary>
        /// All offsets are in bits, and both pointers are raw addresses the caller must keep valid,
        /// for example by pinning. For example, a source bit offset of 10 starts in byte 10 / 8 = 1
        /// of pbySrc, and copying 12 bits touches up to (10 + 12 + 7) / 8 = 2 source bytes.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ecBitCopy(IntPtr pbyDst, uint dwDstBitOffs, IntPtr pbySrc, uint dwSrcBitOffs, uint dwBitSize);
        /// <summary>
        /// Parameters and results are two by-ref structs. The client ID written into the results is
        /// what calls such as ecUnregisterClient2 take as dwClntId.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecRegisterClient2(uint dwInstanceID, ref InternalTypes.SDN_EC_T_REGISTERPARMS pParams, ref InternalTypes.SDN_REGISTERRESULTS pRegRes);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecUnregisterClient2(uint dwInstanceID, uint dwClntId);
        /// <summary>
        /// Passes the init struct by ref, whereas ecSetMasterParms further below passes the same
        /// type without ref.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecInitMaster2(uint dwInstanceID, ref InternalTypes.SDN_EC_T_INIT_MASTER_PARMS pParms);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecDeinitMaster(uint dwInstanceID);
        /// <summary>
        /// The entries go into caller-allocated unmanaged memory behind pSlaveProcVarInfoEntries.
        /// That memory must hold wNumOfVarsToRead entries of the native entry size, and
        /// pwReadEntries reports how many were filled. ecGetSlaveInpVarInfoNumOf gives the count to
        /// size the buffer with.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecGetSlaveInpVarInfo(uint dwInstanceID, bool bFixedAddressing, ushort wSlaveAddress, ushort wNumOfVarsToRead, IntPtr pSlaveProcVarInfoEntries, ref ushort pwReadEntries);
        /// <summary>
        /// Same buffer rule as ecGetSlaveInpVarInfo, for output variables;
        /// ecGetSlaveOutpVarInfoNumOf gives the count.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecGetSlaveOutpVarInfo(uint dwInstanceID, bool bFixedAddressing, ushort wSlaveAddress, ushort wNumOfVarsToRead, IntPtr pSlaveProcVarInfoEntries, ref ushort pwReadEntries);
        /// <summary>
        /// The Ex variants keep the same buffer and count contract, so the buffer has to be sized
        /// for the entry type they fill.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecGetSlaveInpVarInfoEx(uint dwInstanceID, bool bFixedAddressing, ushort wSlaveAddress, ushort wNumOfVarsToRead, IntPtr pSlaveProcVarInfoEntries, ref ushort pwReadEntries);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecGetSlaveOutpVarInfoEx(uint dwInstanceID, bool bFixedAddressing, ushort wSlaveAddress, ushort wNumOfVarsToRead, IntPtr pSlaveProcVarInfoEntries, ref ushort pwReadEntries);
        /// <summary>
        /// pwReadData is a raw pointer to caller memory, dwReadLen its length, and pdwNumOutData
        /// reports the amount delivered. Nothing here converts the buffer to a managed array.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecReadSlaveEEPRom(uint dwInstanceID, bool bFixedAddressing, ushort wSlaveAddress, ushort wEEPRomStartOffset, IntPtr pwReadData, uint dwReadLen, ref uint pdwNumOutData, uint dwTimeout);
        /// <summary>
        /// The write data comes from caller-owned unmanaged memory and must stay valid until the
        /// call returns.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecWriteSlaveEEPRom(uint dwInstanceID, bool bFixedAddressing, ushort wSlaveAddress, ushort wEEPRomStartOffset, IntPtr pwWriteData, uint dwWriteLen, uint dwTimeout);
        /// <summary>
        /// Works on raw pointers only. dwIdx and dwObjSize are passed through, and the selected
        /// address comes back through pOutData.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecGetObjectByIdx(IntPtr pInData, uint dwIdx, uint dwObjSize, ref IntPtr pOutData);
        /// <summary>
        /// The byte[] receives the data, and dwObjMasterOdSize must not exceed its length.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecSdoUploadMasterOd(uint dwInstanceID, ushort wObIndex, uint dwTimeout, byte[] pobjMasterOd, uint dwObjMasterOdSize);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecSetMasterParms(uint dwInstanceID, InternalTypes.SDN_EC_T_INIT_MASTER_PARMS pParms);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecSetMasterRedStateReq(uint dwInstanceID, bool bActive);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecGetMasterRedState(uint dwInstanceID, ref bool pbActive);
        /// <summary>
        /// Returns a raw address into native memory. Managed code reads it through Marshal or
        /// unsafe code without bounds checking, and a zero value has to be checked before use.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr ecGetMasterRedProcessImageInputPtr(uint dwInstanceID);
        /// <summary>
        /// Same contract as the input pointer variant, for output data.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr ecGetMasterRedProcessImageOutputPtr(uint dwInstanceID);
        /// <summary>
        /// Blocks for up to dwTimeout; ecRescueScan below has the same shape.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecScanBus(uint dwInstanceID, uint dwTimeout);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecRescueScan(uint dwInstanceID, uint dwTimeout);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecGetMasterInfo(uint dwInstanceID, InternalTypes.SDN_EC_T_MASTER_INFO pMasterInfo);
        /// <summary>
        /// The configuration bytes are pinned for the call, and dwCnfDataLen must match the number
        /// of bytes meant to be read from pbyCnfData.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecConfigureMaster(uint dwInstanceID, DN_EC_T_CNF_TYPE eCnfType, byte[] pbyCnfData, uint dwCnfDataLen);
        /// <summary>
        /// Same argument shape as ecConfigureMaster.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecConfigLoad(uint dwInstanceID, DN_EC_T_CNF_TYPE eCnfType, byte[] pbyCnfData, uint dwCnfDataLen);
        /// <summary>
        /// ecConfigExcludeSlave and ecConfigIncludeSlave address a slave by a ushort physical
        /// address.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecConfigExcludeSlave(uint dwInstanceID, ushort wPhysAddress);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecConfigIncludeSlave(uint dwInstanceID, ushort wPhysAddress);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecConfigSetPreviousPort(uint dwInstanceID, ushort wPhysAddress, ushort wPhysAddressPrev, ushort wPortPrev);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecConfigAddJunctionRedundancyConnection(uint dwInstanceID, ushort wHeadPhysAddress, ushort wHeadRedPort, ushort wTailPhysAddress, ushort wTailRedPort);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecConfigApply(uint dwInstanceID);
        /// <summary>
        /// bResetConfig is marshalled as a 4-byte BOOL, and the call may block for up to dwTimeout.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecConfigExtend(uint dwInstanceID, bool bResetConfig, uint dwTimeout);
        /// <summary>
        /// The requested state is passed as its enum type, and the call may block for up to
        /// dwTimeout.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecSetMasterState(uint dwInstanceID, uint dwTimeout, DN_EC_T_STATE eReqState);
        /// <summary>
        /// Returns the enum directly instead of a result code, so failure cannot be told apart from
        /// a state value. An underlying value with no named member still arrives as a numeric enum
        /// value.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern DN_EC_T_STATE ecGetMasterState(uint dwInstanceID);
        /// <summary>
        /// ecStart and ecStop both block the calling thread for up to dwTimeout.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecStart(uint dwInstanceID,uint dwTimeout);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecStop(uint dwInstanceID,uint dwTimeout);
        /// <summary>
        /// ecGetSlaveId and ecGetSlaveIdAtPosition return the slave ID directly as a uint, so any
        /// failure indication is encoded in that same value.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecGetSlaveId(uint dwInstanceID, ushort wStationAddress);
        /// <summary>
        /// The fixed address comes back through ref ushort, and the uint return is the result code.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecGetSlaveFixedAddr(uint dwInstanceID, uint dwSlaveId, ref ushort pwFixedAddr);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecGetSlaveIdAtPosition(uint dwInstanceID, ushort wAutoIncAddress);
        /// <summary>
        /// Returns a bool marshalled from a 4-byte BOOL, and fills the property struct by ref.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ecGetSlaveProp(uint dwInstanceID, uint dwSlaveId, ref InternalTypes.SDN_EC_T_SLAVE_PROP pSlaveProp);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecGetSlavePortState(uint dwInstanceID, uint dwSlaveId, ref ushort pwPortState);
        /// <summary>
        /// Writes current and requested state through two separate ref ushort parameters.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecGetSlaveState(uint dwInstanceID, uint dwSlaveId, ref ushort pwCurrDevState, ref ushort pwReqDevState);
        /// <summary>
        /// The new requested state is a ushort, and the call may block for up to dwTimeout.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecSetSlaveState(uint dwInstanceID, uint dwSlaveId, ushort wNewReqDevState, uint dwTimeout);
        /// <summary>
        /// wLen is a ushort, so at most 65535 bytes can be described, and it must not exceed
        /// pbyData.Length.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecTferSingleRawCmd(uint dwInstanceID, byte byCmd, uint dwMemoryAddress, byte[] pbyData, ushort wLen, uint dwTimeout);
        /// <summary>
        /// The blocking form takes dwTimeout, while the Req form below takes client and transfer
        /// IDs instead. Both use a ushort length checked against nothing on the managed side.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecReadSlaveRegister(uint dwInstanceID, bool bFixedAddressing, ushort wSlaveAddress, ushort wRegisterOffset, byte[] pbyData, ushort wLen, uint dwTimeout);
        /// <summary>
        /// The array is pinned only for the duration of this call. Any data the native side
        /// delivers later, after the call has returned, cannot rely on the array staying at the
        /// same address.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecReadSlaveRegisterReq(uint dwInstanceID, uint dwClientId, uint dwTferId, bool bFixedAddressing, ushort wSlaveAddress, ushort wRegisterOffset, byte[] pbyData, ushort wLen);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecWriteSlaveRegister(uint dwInstanceID, bool bFixedAddressing, ushort wSlaveAddress, ushort wRegisterOffset, byte[] pbyData, ushort wLen, uint dwTimeout);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecWriteSlaveRegisterReq(uint dwInstanceID, uint dwClientId, uint dwTferId, bool bFixedAddressing, ushort wSlaveAddress, ushort wRegisterOffset, byte[] pbyData, ushort wLen);
        /// <summary>
        /// wInvokeId is a ushort passed through. The raw command byte and 32-bit memory address go
        /// in unchanged.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecQueueRawCmd(uint dwInstanceID, ushort wInvokeId, byte byCmd, uint dwMemoryAddress, byte[] pbyData, ushort wLen);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecClntQueueRawCmd(uint dwInstanceID, uint dwClntId, ushort wInvokeId, byte byCmd, uint dwMemoryAddress, byte[] pbyData, ushort wLen);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecGetNumConfiguredSlaves(uint dwInstanceID);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecMbxTferAbort(uint dwInstanceID, IntPtr pMbxTfer);
        /// <summary>
        /// Returns void, unlike ecMbxTferDelete2, so no result code reports whether the delete
        /// succeeded.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ecMbxTferDelete(uint dwInstanceID, IntPtr pMbxTfer);
        /// <summary>
        /// The mailbox command bytes are pinned for the call, and dwMbxCmdLen must not exceed the
        /// array length.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecClntSendRawMbx(uint dwInstanceID, uint dwClntId, byte[] pbyMbxCmd, uint dwMbxCmdLen, uint dwTimeout);
        /// <summary>
        /// The request form works through a transfer object created earlier rather than a managed
        /// buffer; the data is exchanged with ecMbxTferCopy and ecMbxTferCopy2.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecCoeSdoDownloadReq(uint dwInstanceID, IntPtr pMbxTfer, uint dwSlaveId, ushort wObIndex, byte byObSubIndex, uint dwTimeout, uint dwFlags);
        /// <summary>
        /// The blocking form takes the data directly. dwDataLen must not exceed pbyData.Length, and
        /// dwFlags is passed through unchanged.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecCoeSdoDownload(uint dwInstanceID, uint dwSlaveId, ushort wObIndex, byte byObSubIndex, byte[] pbyData, uint dwDataLen, uint dwTimeout, uint dwFlags);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecCoeSdoUploadReq(uint dwInstanceID, IntPtr pMbxTfer, uint dwSlaveId, ushort wObIndex, byte byObSubIndex, uint dwTimeout, uint dwFlags);
        /// <summary>
        /// pbyData receives the upload with dwDataLen as its capacity, and pdwOutDataLen reports
        /// how many bytes were produced.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecCoeSdoUpload(uint dwInstanceID, uint dwSlaveId, ushort wObIndex, byte byObSubIndex, byte[] pbyData, uint dwDataLen, ref uint pdwOutDataLen, uint dwTimeout, uint dwFlags);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecCoeGetODList(uint dwInstanceID, IntPtr pMbxTfer, uint dwSlaveId, DN_EC_T_COE_ODLIST_TYPE eListType, uint dwTimeout);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecCoeGetObjectDesc(uint dwInstanceID, IntPtr pMbxTfer, uint dwSlaveId, ushort wObIndex, uint dwTimeout);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecCoeGetEntryDesc(uint dwInstanceID, IntPtr pMbxTfer, uint dwSlaveId, ushort wObIndex, byte byObSubIndex, byte byValueInfo, uint dwTimeout);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecCoeRxPdoTfer(uint dwInstanceID, IntPtr pMbxTfer, uint dwSlaveId, uint dwNumber, uint dwTimeout);
        /// <summary>
        /// The file name is marshalled as a null-terminated ANSI copy and its length is passed
        /// separately. For an ASCII name, string.Length equals the marshalled byte count, so a
        /// 6-character name gives 6.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecFoeFileUpload(uint dwInstanceID, uint dwSlaveId, string achFileName, uint dwFileNameLen, byte[] pbyData, uint dwDataLen, ref uint pdwOutDataLen, uint dwPassword, uint dwTimeout);
        /// <summary>
        /// Same name and length rule as ecFoeFileUpload; the whole file content has to be in
        /// pbyData before the call.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecFoeFileDownload(uint dwInstanceID, uint dwSlaveId, string achFileName, uint dwFileNameLen, byte[] pbyData, uint dwDataLen, uint dwPassword, uint dwTimeout);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecFoeUploadReq(uint dwInstanceID, IntPtr pMbxTfer, uint dwSlaveId, string achFileName, uint dwFileNameLen, uint dwPassword, uint dwTimeout);
        /// <summary>
        /// The segmented request also carries dwFileSize, and the name is marshalled the same way
        /// as in the other FoE calls.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecFoeSegmentedUploadReq(uint dwInstanceID, IntPtr pMbxTfer, uint dwSlaveId, string szFileName, uint dwFileNameLen, uint dwFileSize, uint dwPassword, uint dwTimeout);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecFoeDownloadReq(uint dwInstanceID, IntPtr pMbxTfer, uint dwSlaveId, string achFileName, uint dwFileNameLen, uint dwPassword, uint dwTimeout);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecFoeSegmentedDownloadReq(uint dwInstanceID, IntPtr pMbxTfer, uint dwSlaveId, string szFileName, uint dwFileNameLen, uint dwFileSize, uint dwPassword, uint dwTimeout);
        /// <summary>
        /// pbyElementFlags is passed as a pointer to the array's first byte without a length, so
        /// the array must be at least as long as the native side reads.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecSoeWrite(uint dwInstanceID, uint dwSlaveId, byte byDriveNo, byte[] pbyElementFlags, ushort wIDN, byte[] pbyData, uint dwDataLen, uint dwTimeout);
        /// <summary>
        /// Reads into pbyData with dwDataLen as capacity; pdwOutDataLen reports the produced
        /// length.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecSoeRead(uint dwInstanceID, uint dwSlaveId, byte byDriveNo, byte[] pbyElementFlags, ushort wIDN, byte[] pbyData, uint dwDataLen, ref uint pdwOutDataLen, uint dwTimeout);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecSoeAbortProcCmd(uint dwInstanceID, uint dwSlaveId, byte byDriveNo, byte[] pbyElementFlags, ushort wIDN, uint dwTimeout);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecSoeWriteReq(uint dwInstanceID, IntPtr pMbxTfer, uint dwSlaveId, byte byDriveNo, byte[] pbyElementFlags, ushort wIDN, uint dwTimeout);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecSoeReadReq(uint dwInstanceID, IntPtr pMbxTfer, uint dwSlaveId, byte byDriveNo, byte[] pbyElementFlags, ushort wIDN, uint dwTimeout);
        /// <summary>
        /// The net ID struct is filled by ref.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecAoeGetSlaveNetId(uint dwInstanceID, uint dwSlaveId, ref InternalTypes.SDN_EC_T_AOE_NETID poAoeNetId);
        /// <summary>
        /// The target net ID goes in by ref. The data length, error code and command result come
        /// back through three ref uint parameters, separate from the returned result code.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecAoeRead(uint dwInstanceID, uint dwSlaveId, ref InternalTypes.SDN_EC_T_AOE_NETID poTargetNetId, ushort wTargetPort, uint dwIndexGroup, uint dwIndexOffset, uint dwDataLen, byte[] pbyData, ref uint pdwDataOutLen, ref uint pdwErrorCode, ref uint pdwCmdResult, uint dwTimeout);
        /// <summary>
        /// The Req form passes the net ID struct without ref, unlike ecAoeRead.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecAoeReadReq(uint dwInstanceID, IntPtr pMbxTfer, uint dwSlaveId, InternalTypes.SDN_EC_T_AOE_NETID poTargetNetId, ushort wTargetPort, uint dwIndexGroup, uint dwIndexOffset, uint dwTimeout);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecAoeWrite(uint dwInstanceID, uint dwSlaveId, ref InternalTypes.SDN_EC_T_AOE_NETID poTargetNetId, ushort wTargetPort, uint dwIndexGroup, uint dwIndexOffset, uint dwDataLen, byte[] pbyData, ref uint pdwErrorCode, ref uint pdwCmdResult, uint dwTimeout);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecAoeWriteReq(uint dwInstanceID, IntPtr pMbxTfer, uint dwSlaveId, InternalTypes.SDN_EC_T_AOE_NETID poTargetNetId, ushort wTargetPort, uint dwIndexGroup, uint dwIndexOffset, uint dwTimeout);
        /// <summary>
        /// One pbyData array serves both directions, so it must be at least as long as the larger
        /// of dwReadDataLen and dwWriteDataLen.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecAoeReadWrite(uint dwInstanceID, uint dwSlaveId, ref InternalTypes.SDN_EC_T_AOE_NETID poTargetNetId, ushort wTargetPort, uint dwIndexGroup, uint dwIndexOffset, uint dwReadDataLen, uint dwWriteDataLen, byte[] pbyData, ref uint pdwDataOutLen, ref uint pdwErrorCode, ref uint pdwCmdResult, uint dwTimeout);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecAoeWriteControl(uint dwInstanceID, uint dwSlaveId, InternalTypes.SDN_EC_T_AOE_NETID poTargetNetId, ushort wTargetPort, ushort wAoEState, ushort wDeviceState, uint dwDataLen, byte[] pbyData, ref uint pdwErrorCode, ref uint pdwCmdResult, uint dwTimeout);
        /// <summary>
        /// ecVoeRead writes into pbyData with dwDataLen as capacity and reports the produced length
        /// through pdwOutDataLen.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecVoeRead(uint dwInstanceID, uint dwSlaveId, byte[] pbyData, uint dwDataLen, ref uint pdwOutDataLen, uint dwTimeout);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecVoeWrite(uint dwInstanceID, uint dwSlaveId, byte[] pbyData, uint dwDataLen, uint dwTimeout);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecVoeWriteReq(uint dwInstanceID, IntPtr pMbxTfer, uint dwSlaveId, uint dwTimeout);
        /// <summary>
        /// bOutputData picks the image, and dwOffset and dwLength are in bytes. dwLength must not
        /// exceed pbyData.Length.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecGetProcessData(uint dwInstanceID, bool bOutputData, uint dwOffset, byte[] pbyData, uint dwLength, uint dwTimeout);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecSetProcessData(uint dwInstanceID, bool bOutputData, uint dwOffset, byte[] pbyData, uint dwLength, uint dwTimeout);
        /// <summary>
        /// Lengths here are in bits, so the array needs at least (bits + 7) / 8 bytes: 12 bits need
        /// 2 bytes.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecSetProcessDataBits(uint dwInstanceID, bool bOutputData, uint dwBitOffsetPd, byte[] pbyDataSrc, uint dwBitLengthSrc, uint dwTimeout);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecGetProcessDataBits(uint dwInstanceID, bool bOutputData, uint dwBitOffsetPd, byte[] pbyDataDst, uint dwBitLengthDst, uint dwTimeout);
        /// <summary>
        /// wBitLength is a ushort, so a single call can describe at most 65535 bits. The bits are
        /// set per client ID.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecForceProcessDataBits(uint dwInstanceID, uint dwClientId, bool bOutputData, uint dwBitOffsetPd, ushort wBitLength, byte[] pbyData, uint dwTimeout);
        /// <summary>
        /// Takes the same client ID, offset and bit length as ecForceProcessDataBits;
        /// ecReleaseAllProcessDataBits below takes only the client ID.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecReleaseProcessDataBits(uint dwInstanceID, uint dwClientId, bool bOutputData, uint dwBitOffsetPd, ushort wBitLength, uint dwTimeout);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecReleaseAllProcessDataBits(uint dwInstanceID, uint dwClientId, uint dwTimeout);
        /// <summary>
        /// These counts are returned directly as uint rather than through a ref parameter.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecGetNumConnectedSlaves(uint dwInstanceID);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecGetNumConnectedSlavesMain(uint dwInstanceID);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecGetNumConnectedSlavesRed(uint dwInstanceID);
        /// <summary>
        /// pwReadData is a single ref ushort, so native code gets the address of one ushort. Room
        /// for dwReadLen values exists only if the caller passes the first element of a ushort
        /// array at least that long.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecReadSlaveEEPRomReq(uint dwInstanceID, uint dwClientId, uint dwTferId, bool bFixedAddressing, ushort wSlaveAddress, ushort wEEPRomStartOffset, ref ushort pwReadData, uint dwReadLen, ref uint pdwNumOutData, uint dwTimeout);
        /// <summary>
        /// Same single-element ref ushort rule as ecReadSlaveEEPRomReq, for the data to write.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecWriteSlaveEEPRomReq(uint dwInstanceID, uint dwClientId, uint dwTferId, bool bFixedAddressing, ushort wSlaveAddress, ushort wEEPRomStartOffset, ref ushort pwWriteData, uint dwWriteLen, uint dwTimeout);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecReloadSlaveEEPRom(uint dwInstanceID, bool bFixedAddressing, ushort wSlaveAddress, uint dwTimeout);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecReloadSlaveEEPRomReq(uint dwInstanceID, uint dwClientId, uint dwTferId, bool bFixedAddressing, ushort wSlaveAddress, uint dwTimeout);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecResetSlaveController(uint dwInstanceID, bool bFixedAddressing, ushort wSlaveAddress, uint dwTimeout);
        /// <summary>
        /// Both flags are marshalled as 4-byte BOOLs, and the call may block for up to dwTimeout.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecAssignSlaveEEPRom(uint dwInstanceID, bool bFixedAddressing, ushort wSlaveAddress, bool bSlavePDIAccessEnable, bool bForceAssign, uint dwTimeout);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecAssignSlaveEEPRomReq(uint dwInstanceID, uint dwClientId, uint dwTferId, bool bFixedAddressing, ushort wSlaveAddress, bool bSlavePDIAccessEnable, bool bForceAssign, uint dwTimeout);
        /// <summary>
        /// The PDI access state comes back through ref bool, marshalled as a 4-byte BOOL.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecActiveSlaveEEPRom(uint dwInstanceID, bool bFixedAddressing, ushort wSlaveAddress, ref bool pbSlavePDIAccessActive, uint dwTimeout);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecActiveSlaveEEPRomReq(uint dwInstanceID, uint dwClientId, uint dwTferId, bool bFixedAddressing, ushort wSlaveAddress, ref bool pbSlavePDIAccessActive, uint dwTimeout);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecHCAcceptTopoChange(uint dwInstanceID);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecHCGetNumGroupMembers(uint dwInstanceID, uint dwGroupIndex);
        /// <summary>
        /// adwSlaveId is a single ref uint. To receive up to dwMaxNumSlaveIds IDs, the caller must
        /// pass the first element of a uint array of at least that length, and
        /// ecHCGetNumGroupMembers gives the count to size it.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecHCGetSlaveIdsOfGroup(uint dwInstanceID, uint dwGroupIndex, ref uint adwSlaveId, uint dwMaxNumSlaveIds);
        /// <summary>
        /// wPort selects the port, and bClose and bForce are 4-byte BOOLs. The Req form below
        /// replaces the blocking wait with client and transfer IDs.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecSetSlavePortState(uint dwInstanceID, uint dwSlaveId, ushort wPort, bool bClose, bool bForce, uint dwTimeout);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecSetSlavePortStateReq(uint dwInstanceID, uint dwClientId, uint dwTferId, uint dwSlaveId, ushort wPort, bool bClose, bool bForce, uint dwTimeout);
        /// <summary>
        /// ecSlaveSerializeMbxTfers and ecSlaveParallelMbxTfers take the same arguments and set the
        /// mailbox mode per slave.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecSlaveSerializeMbxTfers(uint dwInstanceID, uint dwSlaveId);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecSlaveParallelMbxTfers(uint dwInstanceID, uint dwSlaveId);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecDcEnable(uint dwInstanceID);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecDcDisable(uint dwInstanceID);
        /// <summary>
        /// The enabled flag comes back through ref bool, separate from the result code.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecDcIsEnabled(uint dwInstanceID, ref bool pbDcIsEnabled);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecDcConfigure(uint dwInstanceID, InternalTypes.SDN_EC_T_DC_CONFIGURE pDcConfigure);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecDcContDelayCompEnable(uint dwInstanceID);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecDcContDelayCompDisable(uint dwInstanceID);
        /// <summary>
        /// The config struct goes by ref, and dwInSyncTimeout is passed through as a separate
        /// timeout.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecDcmConfigure(uint dwInstanceID, ref InternalTypes.SDN_EC_T_DCM_CONFIG pDcmConfig, uint dwInSyncTimeout);
        /// <summary>
        /// Error code and three signed differences come back through ref parameters, so the caller
        /// must read them only after checking the returned result code.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecDcmGetStatus(uint dwInstanceID, ref uint pdwErrorCode, ref int pnDiffCur, ref int pnDiffAvg, ref int pnDiffMax);
        /// <summary>
        /// Adds a 64-bit signed difference to the outputs of ecDcmGetStatus.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecDcxGetStatus(uint dwInstanceID, ref uint pdwErrorCode, ref int pnDiffCur, ref int pnDiffAvg, ref int pnDiffMax, ref long pnTimeStampDiff);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecDcmResetStatus(uint dwInstanceID);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecDcmGetBusShiftConfigured(uint dwInstanceID, ref bool pbBusShiftConfigured);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecDcmShowStatus(uint dwInstanceID);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecDcmGetAdjust(uint dwInstanceID, ref int pnAdjustPermil);
        /// <summary>
        /// The info struct is filled by ref, with bFixedAddressing choosing how wSlaveAddress is
        /// interpreted.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecGetSlaveInfo(uint dwInstanceID, bool bFixedAddressing, ushort wSlaveAddress, ref InternalTypes.SDN_EC_T_GET_SLAVE_INFO pGetSlaveInfo);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecGetCfgSlaveInfo(uint dwInstanceID, bool bStationAddress, ushort wSlaveAddress, ref InternalTypes.SDN_EC_T_CFG_SLAVE_INFO pSlaveInfo);
        /// <summary>
        /// The EoE info struct is passed without ref, unlike the by-ref structs of
        /// ecGetCfgSlaveInfo and ecGetBusSlaveInfo next to it.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecGetCfgSlaveEoeInfo(uint dwInstanceID, bool bStationAddress, ushort wSlaveAddress, InternalTypes.SDN_EC_T_CFG_SLAVE_EOE_INFO pSlaveEoeInfo);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecGetBusSlaveInfo(uint dwInstanceID, bool bStationAddress, ushort wSlaveAddress, ref InternalTypes.SDN_EC_T_BUS_SLAVE_INFO pSlaveInfo);
        /// <summary>
        /// The count returned here is the entry count the InpVarInfo buffers above can be sized
        /// with.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecGetSlaveInpVarInfoNumOf(uint dwInstanceID, bool bFixedAddressing, ushort wSlaveAddress, ref ushort pwSlaveInpVarInfoNumOf);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecGetSlaveOutpVarInfoNumOf(uint dwInstanceID, bool bFixedAddressing, ushort wSlaveAddress, ref ushort pwSlaveOutpVarInfoNumOf);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecGetSlaveOutpVarByObjectEx(uint dwInstanceID, bool bFixedAddressing, ushort wSlaveAddress, ushort wIndex, ushort wSubIndex, InternalTypes.SDN_EC_T_PROCESS_VAR_INFO_EX pProcessVarInfoEntry);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecGetSlaveInpVarByObjectEx(uint dwInstanceID, bool bFixedAddressing, ushort wSlaveAddress, ushort wIndex, ushort wSubIndex, InternalTypes.SDN_EC_T_PROCESS_VAR_INFO_EX pProcessVarInfoEntry);
        /// <summary>
        /// The variable name is marshalled as an ANSI copy, and the result goes into the by-ref
        /// info struct; the sibling lookups pass their structs without ref.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecFindOutpVarByName(uint dwInstanceID, string szVariableName, ref InternalTypes.SDN_EC_T_PROCESS_VAR_INFO pSlaveOutpVarInfo);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecFindOutpVarByNameEx(uint dwInstanceID, string szVariableName, InternalTypes.SDN_EC_T_PROCESS_VAR_INFO_EX pProcessVarInfoEntry);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecFindInpVarByName(uint dwInstanceID, string szVariableName, InternalTypes.SDN_EC_T_PROCESS_VAR_INFO pProcessVarInfoEntry);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecFindInpVarByNameEx(uint dwInstanceID, string szVariableName, InternalTypes.SDN_EC_T_PROCESS_VAR_INFO_EX pProcessVarInfoEntry);
        /// <summary>
        /// The two bytes are passed separately and in this order, and the message string is an ANSI
        /// copy.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecEthDbgMsg(uint dwInstanceID, byte byEthTypeByte0, byte byEthTypeByte1, string szMsg);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecBlockNode(uint dwInstanceID, InternalTypes.SDN_EC_T_SB_MISMATCH_DESC pMisMatch, uint dwTimeout);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecOpenBlockedPorts(uint dwInstanceID, uint dwTimeout);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecForceTopologyChange(uint dwInstanceID);
        /// <summary>
        /// ecIsTopologyChangeDetected and ecIsTopologyKnown report through ref bool, separate from
        /// their result codes.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecIsTopologyChangeDetected(uint dwInstanceID, ref bool pbTopologyChangeDetected);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecIsTopologyKnown(uint dwInstanceID, ref bool pbTopologyKnown);
        /// <summary>
        /// The bus time comes back as a 64-bit unsigned value through ref ulong.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecGetBusTime(uint dwInstanceID, ref ulong pqwBusTime);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecIsSlavePresent(uint dwInstanceID, uint dwSlaveId, ref bool pbPresence);
        /// <summary>
        /// Returns the enum directly, so there is no separate result code.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern DN_EC_PTS_STATE ecPassThroughSrvGetStatus(uint dwInstanceID);
        /// <summary>
        /// The start parameters go by value without ref, and the call may block for up to
        /// dwTimeout.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecPassThroughSrvStart(uint dwInstanceID, InternalTypes.SDN_EC_T_PTS_SRV_START_PARMS poPtsStartParams, uint dwTimeout);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecPassThroughSrvStop(uint dwInstanceID, uint dwTimeout);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecPassThroughSrvEnable(uint dwInstanceID, uint dwTimeout);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecPassThroughSrvDisable(uint dwInstanceID, uint dwTimeout);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecAdsAdapterStart(uint dwInstanceID, InternalTypes.SDN_EC_T_ADS_ADAPTER_START_PARMS poStartParams, uint dwTimeout);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecAdsAdapterStop(uint dwInstanceID, uint dwTimeout);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecGetSrcMacAddress(uint dwInstanceID, ref InternalTypes.SDN_ETHERNET_ADDRESS pMacSrc);
        /// <summary>
        /// The key is marshalled as an ANSI copy that exists only for the call.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecSetLicenseKey(uint dwInstanceID, string pszLicenseKey);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecGetVersion(uint dwInstanceID, ref uint pdwVersion);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecTraceDataConfig(uint dwInstanceID, ushort wTraceDataSize);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecTraceDataGetInfo(uint dwInstanceID, InternalTypes.SDN_EC_T_TRACE_DATA_INFO pTraceDataInfo);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecFastModeInit(uint dwInstanceID);
        /// <summary>
        /// The two fast-mode calls take no timeout; ecFastProcessAllRxFrames reports through ref
        /// bool whether all cyclic frames were processed.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecFastSendAllCycFrames(uint dwInstanceID);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecFastProcessAllRxFrames(uint dwInstanceID, ref bool pbAreAllCycFramesProcessed);
        /// <summary>
        /// wAdo is passed through, and the value comes back through ref ushort.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecReadSlaveIdentification(uint dwInstanceID, bool bFixedAddressing, ushort wSlaveAddress, ushort wAdo, ref ushort pwValue, uint dwTimeout);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecReadSlaveIdentificationReq(uint dwInstanceID, uint dwClientId, uint dwTferId, bool bFixedAddressing, ushort wSlaveAddress, ushort wAdo, ref ushort pwValue, uint dwTimeout);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecSetSlaveDisabled(uint dwInstanceID, bool bFixedAddressing, ushort wSlaveAddress, bool bDisabled);
        /// <summary>
        /// The plural form adds a selection enum, so one call can target more than the single slave
        /// at wSlaveAddress.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecSetSlavesDisabled(uint dwInstanceID, bool bFixedAddressing, ushort wSlaveAddress, DN_EC_T_SLAVE_SELECTION eSlaveSelection, bool bDisabled);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecSetSlaveDisconnected(uint dwInstanceID, bool bFixedAddressing, ushort wSlaveAddress, bool bDisconnected);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecSetSlavesDisconnected(uint dwInstanceID, bool bFixedAddressing, ushort wSlaveAddress, DN_EC_T_SLAVE_SELECTION eSlaveSelection, bool bDisconnected);
        /// <summary>
        /// Current and maximum usage come back through two ref uints.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecGetMemoryUsage(uint dwInstanceID, ref uint pdwCurrentUsage, ref uint pdwMaxUsage);
        /// <summary>
        /// Passes the statistics struct without ref, unlike ecGetSlvStatistics.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecGetSlaveStatistics(uint dwInstanceID, uint dwSlaveId, InternalTypes.SDN_EC_T_SLVSTATISTICS_DESC pSlaveStatisticsDesc);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecClearSlaveStatistics(uint dwInstanceID, uint dwSlaveId);
        /// <summary>
        /// The returned count bounds the IDs meaningful for ecGetMasterSyncUnitInfo, whose ID is a
        /// ushort.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecGetMasterSyncUnitInfoNumOf(uint dwInstanceID);
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecGetMasterSyncUnitInfo(uint dwInstanceID, ushort wMsuId, InternalTypes.SDN_EC_T_MSU_INFO pMsuInfo);
        /// <summary>
        /// dwBufferSize must not exceed pbyBuffer.Length; pdwDumpSize reports the dump length.
        /// </summary>
        [DllImport("EcMasterDotNetNative", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint ecGetMasterDump(uint dwInstanceID, byte[] pbyBuffer, uint dwBufferSize, ref uint pdwDumpSize);
    }
}
