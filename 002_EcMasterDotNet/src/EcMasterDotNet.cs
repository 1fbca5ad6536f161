using System;
using System.Text;
using System.Runtime.InteropServices;
using EcMasterDotNet.InternalTypes;

namespace EcMasterDotNet
{
    public partial class CEcMasterDotNet : IDisposable
    {
        #region enumerations

        /// <summary>
        /// Fixed reference point at midnight 1970-01-01, shared by all instances, for time stamps
        /// counted from the epoch such as ThrottleElem.nLastSeen.
        /// </summary>
        private static DateTime DATE_SINCE_1970 = new DateTime(1970, 1, 1);
        /// <summary>
        /// Static, so the count is shared by every master instance in the process rather than kept
        /// per object.
        /// </summary>
        private static uint m_dwRasConnectionCounter = 0;
        /// <summary>
        /// Static like the counter above, so one count covers all instances.
        /// </summary>
        private static uint m_dwMbxGatewayConnectionCounter = 0;

        // hash with DN_EC_T_NOTIFYCODE as key
        private class ThrottleElem
        {
            public DN_NotifyCode tNotifyCode;
            public long          nLastSeen;           // last seen since epoch
            public uint          dwTimeout;           // milliseconds
        }

        #endregion

        #region public methods
        //
        // Query MAC address of Master link layer
        //
        // Returns: ECError == EcMasterDotNet.Errors.EC_E_NOERROR     if the function is successful
        //          ECError == EcMasterDotNet.Errors.EC_E_UNKNOWN_DEV if driver was built without DEV_MODE
        //          Another non-zero value if an error occurred.
        //
        // See also: ecGetVersion
        //
        public ECError GetSrcMacAddress(out DN_ETHERNET_ADDRESS pMacSrc )
        {
            // The out parameter must be assigned before it can be handed to Conv, so a default
            // address is created first and then replaced by the native result.
            pMacSrc = new DN_ETHERNET_ADDRESS();
            SDN_ETHERNET_ADDRESS pMacSrcCopy = (SDN_ETHERNET_ADDRESS) CEcWrapperTypes.Conv(pMacSrc); // ORG Parameter is out

            ECError rError = CEcWrapperTypes.ConvResAsError( CEcWrapper.ecGetSrcMacAddress( m_dwMasterInstanceId, ref pMacSrcCopy ) );

            // The address is copied back even when rError reports a failure, so callers should
            // check rError before using it.
            pMacSrc = (DN_ETHERNET_ADDRESS)CEcWrapperTypes.Conv(pMacSrcCopy);
            return rError;
        }

        //
        // Register license key
        //
        // Returns: ECError == EcMasterDotNet.Errors.EC_E_NOERROR              if the key is successfully recognized
        //          ECError == EcMasterDotNet.Errors.EC_E_INVALIDPARM          if the key is invalid
        //          ECError == EcMasterDotNet.Errors.EC_E_FEATURE_DISABLED     if the feature is disabled
        //          ECError == EcMasterDotNet.Errors.EC_E_LICENSE_INPUT_LENGTH if the key has a wrong input length
        //          Another non-zero value if an error occurred.
        //
        // See also: ecGetVersion, EcMasterDotNet.Errors.EC_E_LICENSE_MISMATCH
        //
       public ECError SetLicenseKey( String pszLicenseKey )
        {
            string sLicenseKeyCopy = (string) CEcWrapperTypes.Conv(pszLicenseKey);

            ECError rError = CEcWrapperTypes.ConvResAsError(CEcWrapper.ecSetLicenseKey(m_dwMasterInstanceId, sLicenseKeyCopy));

            // nothing to do with out parameters

            return rError;
        }


        //
        // Query Master version
        //
        // Returns: ECError == EcMasterDotNet.Errors.EC_E_NOERROR       if the function is successful
        //          Another non-zero value if an error occurred.
        //
        // See also: ecInitMaster
        //
        public ECError GetVersion( out UInt32 pdwVersion )
        {
            // An out parameter must be assigned before it is read, so it starts at zero; on
            // failure the caller gets whatever the native call left in the copy.
            pdwVersion = 0;
            UInt32 pdwVersionCopy = (UInt32) CEcWrapperTypes.Conv(pdwVersion);

            ECError rError = CEcWrapperTypes.ConvResAsError(CEcWrapper.ecGetVersion(m_dwMasterInstanceId, ref pdwVersionCopy));

            // The value is written back whatever rError says.
            pdwVersion = pdwVersionCopy;
            return rError;
        }


        //
        // Configure Trace output / cyclic frame sniffing
        //
        // Returns: ECError == EcMasterDotNet.Errors.EC_E_NOERROR     if the function is successful
        //          ECError == EcMasterDotNet.Errors.EC_E_NOTSUPPORTED if the driver and/or EC-Master library was built without frame logging support.
        //          ECError == EcMasterDotNet.Errors.EC_E_INVALIDSTATE if the EC-Master was already configured and started
        //
        // See also: EC_T_TRACE_DATA_INFO ecTraceDataGetInfo
        //
        public ECError TraceDataConfig( UInt16 wTraceDataSize)
        {
            UInt16 wTraceDataSizeCopy = (UInt16) CEcWrapperTypes.Conv(wTraceDataSize);

            ECError rError = CEcWrapperTypes.ConvResAsError(CEcWrapper.ecTraceDataConfig(m_dwMasterInstanceId, wTraceDataSizeCopy));

            // nothing to do with out parameters

            return rError;
        }


        //
        // Retrieve information for accessing the cyclic frame sniffing data buffer
        //
        // Returns: ECError == EcMasterDotNet.Errors.EC_E_NOERROR     if the function is successful
        //          ECError == EcMasterDotNet.Errors.EC_E_NOTSUPPORTED if the driver and/or EC-Master library was built without frame logging support.
        //
        // See also: ecTraceDataConfig
        //
       public ECError TraceDataGetInfo(DN_EC_T_TRACE_DATA_INFO pTraceDataInfo)
        {
            // The converted copy is passed to the native call and nothing is copied back into
            // pTraceDataInfo here, so the result reaches the caller only through what Conv shares
            // between the two objects.
            SDN_EC_T_TRACE_DATA_INFO pTraceDataInfoCopy = (SDN_EC_T_TRACE_DATA_INFO) CEcWrapperTypes.Conv(pTraceDataInfo);

            ECError rError = CEcWrapperTypes.ConvResAsError(CEcWrapper.ecTraceDataGetInfo(m_dwMasterInstanceId, pTraceDataInfoCopy));
            return rError;
        }


        //
        // Initialization from application thread in fast mode
        //
        // Precondition: Master started without thread (eMstInitCmd_FastMode specified in ecInitMaster)
        //
        // Returns: ECError == EcMasterDotNet.Errors.EC_E_NOERROR              if the function is successful
        //          ECError == EcMasterDotNet.Errors.EC_E_ADAPTER_NOT_READY    if adapter is not ready
        //          ECError == EcMasterDotNet.Errors.EC_E_AUTO_INC_OFFSET_ZERO if the auto increment offset is zero
        //          ECError == EcMasterDotNet.Errors.EC_E_INVALIDSTATE         if the EC-Master was already configured and started
        //          Another non-zero value if an error occurred.
        //
        // See also: ecInitMaster, ecFastSendAllCycFrames, ecFastProcessAllRxFrames
        //
        public ECError FastModeInit( )
        {
            ECError rError = CEcWrapperTypes.ConvResAsError(CEcWrapper.ecFastModeInit(m_dwMasterInstanceId));
            return rError;
        }


        //
        // Send all process data frames in fast mode
        //
        // Precondition: FastModeInit() successfully called before first call of this function
        //
        // Returns: ECError == EcMasterDotNet.Errors.EC_E_NOERROR if the function is successful
        //          Another non-zero value if an error occurred.
        //
        // See also: FastModeInit, ecFastProcessAllRxFrames
        //
        public ECError FastSendAllCycFrames()
        {
            ECError rError = CEcWrapperTypes.ConvResAsError(CEcWrapper.ecFastSendAllCycFrames(m_dwMasterInstanceId));
            return rError;
        }


        //
        // Receive and process all available receive process data frames in fast mode
        //
        // Precondition: FastModeInit() successfully called before first call of this function
        //
        // Returns: ECError == EcMasterDotNet.Errors.EC_E_NOERROR if the function is successful
        //          Another non-zero value if an error occurred.
        //
        // See also: FastModeInit, ecFastSendAllCycFrames
        //
        public ECError FastProcessAllRxFrames(ref Boolean pbAreAllCycFramesProcessed)
        {
            // The caller's value goes in as input as well as coming back out, because the
            // parameter is ref rather than out.
            Boolean pbAreAllCycFramesProcessedCopy = (Boolean) CEcWrapperTypes.Conv(pbAreAllCycFramesProcessed);

            ECError rError = CEcWrapperTypes.ConvResAsError(CEcWrapper.ecFastProcessAllRxFrames(m_dwMasterInstanceId, ref pbAreAllCycFramesProcessedCopy));

            // Written back unconditionally; only trust it when rError is success.
            pbAreAllCycFramesProcessed = (Boolean) CEcWrapperTypes.Conv(pbAreAllCycFramesProcessedCopy);
            return rError;
        }


        //
        // Read the identification value of a specific EtherCAT slave
        //
        // returns EC_E_SLAVE_NOT_FOUND if slave could not be found
        // returns EC_E_NOERROR on success
        // returns error code on error
        public ECError ReadSlaveIdentification(Boolean bFixedAddressing, UInt16 wSlaveAddress, UInt16 wAdo, ref UInt16 pwValue, UInt32 dwTimeout)
        {
            Boolean bFixedAddressingCopy = (Boolean) CEcWrapperTypes.Conv(bFixedAddressing);
            UInt16 wSlaveAddressCopy = (UInt16) CEcWrapperTypes.Conv(wSlaveAddress);
            UInt16 wAdoCopy = (UInt16) CEcWrapperTypes.Conv(wAdo);
            // pwValue is ref, so its current value is passed in before being overwritten with the
            // read result.
            UInt16 pwValueCopy = (UInt16) CEcWrapperTypes.Conv(pwValue);
            UInt32 dwTimeoutCopy = (UInt32) CEcWrapperTypes.Conv(dwTimeout);

            ECError rError = CEcWrapperTypes.ConvResAsError(CEcWrapper.ecReadSlaveIdentification(m_dwMasterInstanceId, bFixedAddressingCopy, wSlaveAddressCopy, wAdoCopy, ref pwValueCopy, dwTimeoutCopy));

            // Copied back even on timeout or a missing slave; check rError first.
            pwValue = (UInt16) CEcWrapperTypes.Conv(pwValueCopy);
            return rError;
        }

        //
        // Perform a ReadSlaveIdentification request (when using a MBOX Gateway)
        //
        // returns EC_E_SLAVE_NOT_FOUND if slave could not be found
        // returns EC_E_NOERROR on success
        // returns error code on error
        //
        public ECError ReadSlaveIdentificationReq(UInt32 dwClientId, UInt32 dwTferId, Boolean bFixedAddressing, UInt16 wSlaveAddress, UInt16 wAdo, ref UInt16 pwValue, UInt32 dwTimeout)
        {
            UInt32 dwClientIdCopy = (UInt32) CEcWrapperTypes.Conv(dwClientId);
            UInt32 dwTferIdCopy = (UInt32) CEcWrapperTypes.Conv(dwTferId);
            Boolean bFixedAddressingCopy = (Boolean) CEcWrapperTypes.Conv(bFixedAddressing);
            UInt16 wSlaveAddressCopy = (UInt16) CEcWrapperTypes.Conv(wSlaveAddress);
            UInt16 wAdoCopy = (UInt16) CEcWrapperTypes.Conv(wAdo);
            // As in ReadSlaveIdentification, the caller's current value is passed in and then
            // replaced.
            UInt16 pwValueCopy = (UInt16) CEcWrapperTypes.Conv(pwValue);
            UInt32 dwTimeoutCopy = (UInt32) CEcWrapperTypes.Conv(dwTimeout);

            ECError rError = CEcWrapperTypes.ConvResAsError(CEcWrapper.ecReadSlaveIdentificationReq(m_dwMasterInstanceId, dwClientIdCopy, dwTferIdCopy, bFixedAddressingCopy, wSlaveAddressCopy, wAdoCopy, ref pwValueCopy, dwTimeoutCopy));

            // Written back whatever rError reports.
            pwValue = (UInt16) CEcWrapperTypes.Conv(pwValueCopy);
            return rError;
        }


        //
        // Set or clear slave administration state (enabled / disabled)
        //
        // call ecApplyConfig and ecStart afterwards
        //
        // Returns: ECError == EcMasterDotNet.Errors.EC_E_NOTFOUND    if slave is not found
        //          ECError == EcMasterDotNet.Errors.EC_E_NOERROR     on success
        //          ECError == EcMasterDotNet.Errors.EC_E_INVALIDSTATE if the EC-Master is not ready
        //          Another non-zero value if an error occurred.
        //
        public ECError SetSlaveDisabled(Boolean bFixedAddressing, UInt16 wSlaveAddress, Boolean bDisabled)
        {
            Boolean bFixedAddressingCopy = (Boolean) CEcWrapperTypes.Conv(bFixedAddressing);
            UInt16 wSlaveAddressCopy = (UInt16) CEcWrapperTypes.Conv(wSlaveAddress);
            Boolean bDisabledCopy = (Boolean) CEcWrapperTypes.Conv(bDisabled);

            ECError rError = CEcWrapperTypes.ConvResAsError(CEcWrapper.ecSetSlaveDisabled(m_dwMasterInstanceId, bFixedAddressingCopy, wSlaveAddressCopy, bDisabledCopy));
            return rError;
        }

        //
        // Set or clear bus section administration state (enabled / disabled)
        //
        // call ecApplyConfig and ecStart afterwards
        //
        // Returns: ECError == EcMasterDotNet.Errors.EC_E_NOTFOUND    if slave is not found
        //          ECError == EcMasterDotNet.Errors.EC_E_NOERROR     on success
        //          ECError == EcMasterDotNet.Errors.EC_E_INVALIDSTATE if the EC-Master is not ready
        //          Another non-zero value if an error occurred.
        //
        public ECError SetSlavesDisabled(Boolean bFixedAddressing, UInt16 wSlaveAddress, DN_EC_T_SLAVE_SELECTION eSlaveSelection, Boolean bDisabled)
        {
            Boolean bFixedAddressingCopy = (Boolean) CEcWrapperTypes.Conv(bFixedAddressing);
            UInt16 wSlaveAddressCopy = (UInt16) CEcWrapperTypes.Conv(wSlaveAddress);
            DN_EC_T_SLAVE_SELECTION eSlaveSelectionCopy = (DN_EC_T_SLAVE_SELECTION) CEcWrapperTypes.Conv(eSlaveSelection);
            Boolean bDisabledCopy = (Boolean) CEcWrapperTypes.Conv(bDisabled);

            ECError rError = CEcWrapperTypes.ConvResAsError(CEcWrapper.ecSetSlavesDisabled(m_dwMasterInstanceId, bFixedAddressingCopy, wSlaveAddressCopy, eSlaveSelectionCopy, bDisabledCopy));
            return rError;
        }

        //
        // Set or clear slave link administration state (connected / disconnected)
        //
        // Returns: ECError == EcMasterDotNet.Errors.EC_E_NOTFOUND if slave is not found
        //          ECError == EcMasterDotNet.Errors.EC_E_NOERROR  on success
        //          Another non-zero value if an error occurred.
        //
        public ECError SetSlaveDisconnected(Boolean bFixedAddressing, UInt16 wSlaveAddress, Boolean bDisconnected)
        {
            Boolean bFixedAddressingCopy = (Boolean) CEcWrapperTypes.Conv(bFixedAddressing);
            UInt16 wSlaveAddressCopy = (UInt16) CEcWrapperTypes.Conv(wSlaveAddress);
            Boolean bDisconnectedCopy = (Boolean) CEcWrapperTypes.Conv(bDisconnected);

            ECError rError = CEcWrapperTypes.ConvResAsError(CEcWrapper.ecSetSlaveDisconnected(m_dwMasterInstanceId, bFixedAddressingCopy, wSlaveAddressCopy, bDisconnectedCopy));
            return rError;
        }

        //
        // Set or clear bus section link administration state (connected / disconnected)
        //
        //
        // Returns: ECError == EcMasterDotNet.Errors.EC_E_NOTFOUND if slave is not found
        //          ECError == EcMasterDotNet.Errors.EC_E_NOERROR  on success
        //          Another non-zero value if an error occurred.
        //
        public ECError SetSlavesDisconnected(Boolean bFixedAddressing, UInt16 wSlaveAddress, DN_EC_T_SLAVE_SELECTION eSlaveSelection, Boolean bDisconnected)
        {
            Boolean bFixedAddressingCopy = (Boolean) CEcWrapperTypes.Conv(bFixedAddressing);
            UInt16 wSlaveAddressCopy = (UInt16) CEcWrapperTypes.Conv(wSlaveAddress);
            DN_EC_T_SLAVE_SELECTION eSlaveSelectionCopy = (DN_EC_T_SLAVE_SELECTION) CEcWrapperTypes.Conv(eSlaveSelection);
            Boolean bDisconnectedCopy = (Boolean) CEcWrapperTypes.Conv(bDisconnected);

            ECError rError = CEcWrapperTypes.ConvResAsError(CEcWrapper.ecSetSlavesDisconnected(m_dwMasterInstanceId, bFixedAddressingCopy, wSlaveAddressCopy, eSlaveSelectionCopy, bDisconnectedCopy));
            return rError;
        }

        //
        // Get acyclic memory usage, rough indication for sufficient memory size
        //
        // Returns: ECError == EcMasterDotNet.Errors.EC_E_NOERROR if the function is successful
        //          Another non-zero value if an error occurred.
        //
        public ECError GetMemoryUsage(ref UInt32 pdwCurrentUsage, ref UInt32 pdwMaxUsage)
        {
            // Both counters are ref, so the caller's values go in before the native call
            // overwrites them.
            UInt32 pdwCurrentUsageCopy = (UInt32) CEcWrapperTypes.Conv(pdwCurrentUsage);
            UInt32 pdwMaxUsageCopy = (UInt32) CEcWrapperTypes.Conv(pdwMaxUsage);

            ECError rError = CEcWrapperTypes.ConvResAsError(CEcWrapper.ecGetMemoryUsage(m_dwMasterInstanceId, ref pdwCurrentUsageCopy, ref pdwMaxUsageCopy));

            pdwCurrentUsage = (UInt32) CEcWrapperTypes.Conv(pdwCurrentUsageCopy);
            pdwMaxUsage = (UInt32) CEcWrapperTypes.Conv(pdwMaxUsageCopy);
            return rError;
        }

        //
        // Get the slaves statistics
        //
        // Returns: ECError == EcMasterDotNet.Errors.EC_E_NOERROR    on success
        //          ECError == EC_E_NOTFOUND slave whith id dwSlaveId could not be found
        //          Another non-zero value if an error occurred.
        //
        public ECError GetSlaveStatistics(UInt32 dwSlaveId, DN_EC_T_SLVSTATISTICS_DESC pSlaveStatisticsDesc)
        {
            UInt32 dwSlaveIdCopy = (UInt32) CEcWrapperTypes.Conv(dwSlaveId);
            // As with TraceDataGetInfo, only the converted copy is handed to the native call;
            // pSlaveStatisticsDesc is not reassigned here.
            SDN_EC_T_SLVSTATISTICS_DESC pSlaveStatisticsDescCopy = (SDN_EC_T_SLVSTATISTICS_DESC) CEcWrapperTypes.Conv(pSlaveStatisticsDesc);

            ECError rError = CEcWrapperTypes.ConvResAsError(CEcWrapper.ecGetSlaveStatistics(m_dwMasterInstanceId, dwSlaveIdCopy, pSlaveStatisticsDescCopy));
            return rError;
        }

        //
        // Clear the statistics of the slave
        //
        // Returns: ECError == EcMasterDotNet.Errors.EC_E_NOERROR    on success
        //          ECError == EC_E_NOTFOUND if the slave with id dwSlaveId could not be found.
        //          Another non-zero value if an error occurred.
        //
        public ECError ClearSlaveStatistics(UInt32 dwSlaveId)
        {
            UInt32 dwSlaveIdCopy = (UInt32) CEcWrapperTypes.Conv(dwSlaveId);

            ECError rError = CEcWrapperTypes.ConvResAsError(CEcWrapper.ecClearSlaveStatistics(m_dwMasterInstanceId, dwSlaveIdCopy));
            return rError;
        }

        //
        // Get number of master sync unit info objects
        //
        // Returns: if negative, then an error occurred
        //          if non-negative, then the number is returned
        //
        public ECError GetMasterSyncUnitInfoNumOf()
        {
            // The count is carried in the ECError value itself, so callers read the number from
            // rError rather than from an out parameter.
            ECError rError = CEcWrapperTypes.ConvResAsError(CEcWrapper.ecGetMasterSyncUnitInfoNumOf(m_dwMasterInstanceId));
            return rError;
        }

        //
        // Get master sync unit info object
        //
        // Returns: ECError == EcMasterDotNet.Errors.EC_E_NOERROR       if the function is successful
        //          ECError == EC_E_NOTFOUND if the master sync unit with id wMsuId could not be found.
        //          Another non-zero value if an error occurred.
        //
        public ECError GetMasterSyncUnitInfo(UInt16 wMsuId, DN_EC_T_MSU_INFO pMsuInfo)
        {
            UInt16 wMsuIdCopy = (UInt16) CEcWrapperTypes.Conv(wMsuId);
            // Only the converted copy goes to the native call; pMsuInfo is not reassigned
            // afterwards.
            SDN_EC_T_MSU_INFO pMsuInfoCopy = (SDN_EC_T_MSU_INFO) CEcWrapperTypes.Conv(pMsuInfo);

            ECError rError = CEcWrapperTypes.ConvResAsError(CEcWrapper.ecGetMasterSyncUnitInfo(m_dwMasterInstanceId, wMsuIdCopy, pMsuInfoCopy));
            return rError;
        }

        //
        // Dump information about master sync units
        //
        // Returns: ECError == EcMasterDotNet.Errors.EC_E_NOERROR  on success
        //          ECError == EC_E_NOTFOUND if the EC-Master was not yet configured.
        //          Another non-zero value if an error occurred.
        public ECError GetMasterDump(Byte[] pbyBuffer, UInt32 dwBufferSize, ref UInt32 pdwDumpSize)
        {
            Byte[] pbyBufferCopy = (Byte[]) CEcWrapperTypes.Conv(pbyBuffer);
            UInt32 dwBufferSizeCopy = (UInt32) CEcWrapperTypes.Conv(dwBufferSize);
            // dwBufferSize is passed separately from the array, so it must not exceed
            // pbyBuffer.Length or the native side is told of more room than exists.
            UInt32 pdwDumpSizeCopy = (UInt32) CEcWrapperTypes.Conv(pdwDumpSize);

            ECError rError = CEcWrapperTypes.ConvResAsError(CEcWrapper.ecGetMasterDump(m_dwMasterInstanceId, pbyBufferCopy, dwBufferSizeCopy, ref pdwDumpSizeCopy));

            // The dump size comes back even on failure; read it only after checking rError.
            pdwDumpSize = (UInt32) CEcWrapperTypes.Conv(pdwDumpSizeCopy);
            return rError;
        }
        #endregion


    }
    /// <summary>
    /// Static helpers that read and write bits, bytes, 16-bit words and 32-bit words in a process
    /// image held either in native memory or in a managed byte array.
    /// </summary>
    public class CMyApp
    {
        #region static functions

        /// <summary>
        /// Copies dwBitLen bits starting at bit dwBitOffset of the process image into bit 0 onward
        /// of a new array.
        /// </summary>
        public static void GetPdBits(IntPtr pProcessData, UInt32 dwBitOffset, UInt32 dwBitLen, out Byte[] pData)
        {
            // The array gets one byte per requested bit, so it is always at least as large as the
            // packed bits need; 12 bits give 12 bytes, of which 2 would hold packed data.
            pData = new Byte[dwBitLen];
            // Pinned so the garbage collector cannot move the array while native code writes into
            // it through the raw pointer.
            GCHandle gHandle = GCHandle.Alloc(pData, GCHandleType.Pinned);
            IntPtr pPinned = gHandle.AddrOfPinnedObject();

            CEcWrapper.ecBitCopy(pPinned, 0, pProcessData, dwBitOffset, dwBitLen);
            // The pin is released only after the copy returns; the array must not be moved before
            // then.
            gHandle.Free();
        }


        /// <summary>
        /// Copies dwBitLen bits from bit 0 of pData into the process image at bit dwBitOffset;
        /// pData must hold at least ceil(dwBitLen / 8) bytes, e.g. 3 bytes for 20 bits.
        /// </summary>
        public static void SetPdBits(IntPtr pProcessData, UInt32 dwBitOffset, ref Byte[] pData, UInt32 dwBitLen)
        {
            // Pinned so the source cannot move while native code reads it.
            GCHandle gHandle = GCHandle.Alloc(pData, GCHandleType.Pinned);
            IntPtr pPinned = gHandle.AddrOfPinnedObject();

            CEcWrapper.ecBitCopy(pProcessData, dwBitOffset, pPinned, 0, dwBitLen);
            gHandle.Free();
        }


        /// <summary>
        /// Managed-image overload: pins the whole image so its address stays valid for the pointer
        /// overload, then unpins.
        /// </summary>
        public static void GetPdBits(Byte[] pProcessData, UInt32 dwBitOffset, UInt32 dwBitLen, out Byte[] pData)
        {
            GCHandle gHandle = GCHandle.Alloc(pProcessData, GCHandleType.Pinned);
            IntPtr pPinned = gHandle.AddrOfPinnedObject();

            GetPdBits(pPinned, dwBitOffset, dwBitLen, out pData);
            gHandle.Free();
        }



        /// <summary>
        /// Same pinning as the read overload, applied while bits are written into the managed
        /// image.
        /// </summary>
        public static void SetPdBits(Byte[] pProcessData, UInt32 dwBitOffset, ref Byte[] pData, UInt32 dwBitLen)
        {
            GCHandle gHandle = GCHandle.Alloc(pProcessData, GCHandleType.Pinned);
            IntPtr pPinned = gHandle.AddrOfPinnedObject();

            SetPdBits(pPinned, dwBitOffset, ref pData, dwBitLen);
            gHandle.Free();
        }


        /// <summary>
        /// dwOffset is cast to int, so it must be at most Int32.MaxValue; the range dwOffset to
        /// dwOffset + dwLength is not checked against the native image.
        /// </summary>
        public static void GetPdByte(IntPtr pProcessData, UInt32 dwOffset, Int32 dwLength, out Byte[] pData)
        {
            pData = new Byte[dwLength];
            // A negative dwLength makes the array allocation above throw before any copy happens.
            Marshal.Copy(IntPtr.Add(pProcessData, (int)dwOffset), pData, 0, dwLength);
        }


        /// <summary>
        /// Writes all of pData, so its length alone sets how many bytes change.
        /// </summary>
        public static void SetPdByte(IntPtr pProcessData, UInt32 dwOffset, ref Byte[] pData)
        {
            Marshal.Copy(pData, 0, IntPtr.Add(pProcessData, (int)dwOffset), pData.Length);
        }


        /// <summary>
        /// Array.Copy checks bounds here, so a range past the end of pProcessData throws instead of
        /// reading beyond it.
        /// </summary>
        public static void GetPdByte(Byte[] pProcessData, UInt32 dwOffset, Int32 dwLength, out Byte[] pData)
        {
            pData = new Byte[dwLength];
            Array.Copy(pProcessData, dwOffset, pData, 0, dwLength);
        }


        /// <summary>
        /// Throws if dwOffset + pData.Length exceeds the image length; no partial write is made in
        /// that case.
        /// </summary>
        public static void SetPdByte(Byte[] pProcessData, UInt32 dwOffset, ref Byte[] pData)
        {
            Array.Copy(pData, 0, pProcessData, dwOffset, pData.Length);
        }

        /// <summary>
        /// Reads 2 bytes at dwOffset and decodes them in host byte order via BitConverter; on a
        /// little-endian host bytes 0x34 0x12 give 0x1234.
        /// </summary>
        public static UInt16 GetPdWord(IntPtr pProcessData, UInt32 dwOffset)
        {
            Byte[] pData;
            GetPdByte(pProcessData, dwOffset, 2, out pData);

            return GetPdWord(pData, 0);
        }

        /// <summary>
        /// BitConverter yields 2 bytes in host byte order, so 0x1234 is stored as 0x34 0x12 on a
        /// little-endian host.
        /// </summary>
        public static void SetPdWord(IntPtr pProcessData, UInt32 dwOffset, UInt16 wData)
        {
            Byte[] pData = System.BitConverter.GetBytes(wData);
            SetPdByte(pProcessData, dwOffset, ref pData);
        }

        /// <summary>
        /// Needs dwOffset + 2 &lt;= length, otherwise BitConverter throws; dwOffset must also fit
        /// in int.
        /// </summary>
        public static UInt16 GetPdWord(Byte[] pProcessData, UInt32 dwOffset)
        {
            return System.BitConverter.ToUInt16(pProcessData, (int) dwOffset);
        }

        /// <summary>
        /// Writes exactly 2 bytes starting at dwOffset.
        /// </summary>
        public static void SetPdWord(Byte[] pProcessData, UInt32 dwOffset, UInt16 wData)
        {
            Byte[] pData = System.BitConverter.GetBytes(wData);
            SetPdByte(pProcessData, dwOffset, ref pData);
        }

        /// <summary>
        /// Reads 4 bytes at dwOffset in host byte order; on a little-endian host 0x78 0x56 0x34
        /// 0x12 give 0x12345678.
        /// </summary>
        public static UInt32 GetPdDWord(IntPtr pProcessData, UInt32 dwOffset)
        {
            Byte[] pData;
            GetPdByte(pProcessData, dwOffset, 4, out pData);

            return GetPdDWord(pData, 0);
        }

        /// <summary>
        /// Stores 4 bytes in host byte order, least significant first on a little-endian host.
        /// </summary>
        public static void SetPdDWord(IntPtr pProcessData, UInt32 dwOffset, UInt32 dwData)
        {
            Byte[] pData = System.BitConverter.GetBytes(dwData);
            SetPdByte(pProcessData, dwOffset, ref pData);
        }

        /// <summary>
        /// Needs dwOffset + 4 &lt;= length, otherwise BitConverter throws.
        /// </summary>
        public static UInt32 GetPdDWord(Byte[] pProcessData, UInt32 dwOffset)
        {
            return System.BitConverter.ToUInt32(pProcessData, (int) dwOffset);
        }

        /// <summary>
        /// Writes exactly 4 bytes starting at dwOffset.
        /// </summary>
        public static void SetPdDWord(Byte[] pProcessData, UInt32 dwOffset, UInt32 dwData)
        {
            Byte[] pData = System.BitConverter.GetBytes(dwData);
            SetPdByte(pProcessData, dwOffset, ref pData);
        }

        #endregion
    }
}
