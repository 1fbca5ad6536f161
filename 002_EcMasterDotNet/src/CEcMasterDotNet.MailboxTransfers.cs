/*
 * Exposes a set of slave-access and mailbox operations on the partial CEcMasterDotNet class: slave
 * register reads and writes, raw command queueing, configured-slave count, mailbox transfer abort
 * and delete, and CoE, FoE, SoE and AoE requests. Every method follows one path: each argument is
 * passed through CEcWrapperTypes.Conv, the matching CEcWrapper.ec* function is called with
 * m_dwMasterInstanceId in front of the converted arguments, and the UInt32 status is turned into
 * ECError by CEcWrapperTypes.ConvResAsError. Methods with an out length or out structure seed the
 * value, pass it by ref and copy the result back. The methods keep no state of their own apart
 * from the shared instance id.
 */
using System;
using EcMasterDotNet.InternalTypes;

namespace EcMasterDotNet
{
    public partial class CEcMasterDotNet : IDisposable
    {
        /// <summary>
        /// Hands a register read to ecReadSlaveRegisterReq, tagged with dwClientId and dwTferId.
        /// The offset and wLen are 16-bit, so a single call can express at most 65535 bytes
        /// starting at offsets 0 to 65535. wLen is passed as given and is not compared with
        /// pbyData.Length here.
        /// </summary>
        public ECError ReadSlaveRegisterReq(UInt32 dwClientId, UInt32 dwTferId, Boolean bFixedAddressing, UInt16 wSlaveAddress, UInt16 wRegisterOffset, Byte[] pbyData, UInt16 wLen)
        {
            // The same pattern repeats in every method below: each wrapArgN is Conv of one
            // parameter, cast back to that parameter's own type. The wrapArg numbering must follow
            // the order of the native signature after the instance id, so a reordered parameter
            // list needs the native call's argument list reordered too.
            UInt32     wrapArg0 = (UInt32    )CEcWrapperTypes.Conv(dwClientId);
            UInt32     wrapArg1 = (UInt32    )CEcWrapperTypes.Conv(dwTferId);
            Boolean    wrapArg2 = (Boolean   )CEcWrapperTypes.Conv(bFixedAddressing);
            UInt16     wrapArg3 = (UInt16    )CEcWrapperTypes.Conv(wSlaveAddress);
            UInt16     wrapArg4 = (UInt16    )CEcWrapperTypes.Conv(wRegisterOffset);
            Byte[]     wrapArg5 = (Byte[]    )CEcWrapperTypes.Conv(pbyData);
            UInt16     wrapArg6 = (UInt16    )CEcWrapperTypes.Conv(wLen);
            UInt32     __retVal;
            // m_dwMasterInstanceId is prepended to every native call in this class part, so all
            // operations made through one CEcMasterDotNet object go to the same instance value.
            // The call runs synchronously on the calling thread and its raw UInt32 status is kept
            // for conversion.
            __retVal = CEcWrapper.ecReadSlaveRegisterReq(m_dwMasterInstanceId, wrapArg0, wrapArg1, wrapArg2, wrapArg3, wrapArg4, wrapArg5, wrapArg6);
            
            ECError wrapRetVal;
            // The raw status is not inspected here; the caller receives whatever ECError
            // ConvResAsError produces, including failure codes, and must check it.
            wrapRetVal = CEcWrapperTypes.ConvResAsError(__retVal);

            return wrapRetVal;
        }

        /// <summary>
        /// Unlike the Req variants, this takes no client or transfer id and carries a dwTimeout
        /// instead, so the native call receives a wait limit alongside the register address,
        /// offset, buffer and wLen.
        /// </summary>
        public ECError WriteSlaveRegister(Boolean bFixedAddressing, UInt16 wSlaveAddress, UInt16 wRegisterOffset, Byte[] pbyData, UInt16 wLen, UInt32 dwTimeout)
        {
            Boolean    wrapArg0 = (Boolean   )CEcWrapperTypes.Conv(bFixedAddressing);
            UInt16     wrapArg1 = (UInt16    )CEcWrapperTypes.Conv(wSlaveAddress);
            UInt16     wrapArg2 = (UInt16    )CEcWrapperTypes.Conv(wRegisterOffset);
            Byte[]     wrapArg3 = (Byte[]    )CEcWrapperTypes.Conv(pbyData);
            UInt16     wrapArg4 = (UInt16    )CEcWrapperTypes.Conv(wLen);
            UInt32     wrapArg5 = (UInt32    )CEcWrapperTypes.Conv(dwTimeout);
            UInt32     __retVal;
            // Argument order here is fixed by the native signature: addressing mode, slave
            // address, register offset, buffer, length, timeout, all after the instance id.
            __retVal = CEcWrapper.ecWriteSlaveRegister(m_dwMasterInstanceId, wrapArg0, wrapArg1, wrapArg2, wrapArg3, wrapArg4, wrapArg5);
            
            ECError wrapRetVal;
            wrapRetVal = CEcWrapperTypes.ConvResAsError(__retVal);

            return wrapRetVal;
        }

        /// <summary>
        /// Mirrors ReadSlaveRegisterReq with the same seven parameters in the same order, but calls
        /// ecWriteSlaveRegisterReq, so pbyData supplies the bytes and wLen (0 to 65535) their
        /// count.
        /// </summary>
        public ECError WriteSlaveRegisterReq(UInt32 dwClientId, UInt32 dwTferId, Boolean bFixedAddressing, UInt16 wSlaveAddress, UInt16 wRegisterOffset, Byte[] pbyData, UInt16 wLen)
        {
            UInt32     wrapArg0 = (UInt32    )CEcWrapperTypes.Conv(dwClientId);
            UInt32     wrapArg1 = (UInt32    )CEcWrapperTypes.Conv(dwTferId);
            Boolean    wrapArg2 = (Boolean   )CEcWrapperTypes.Conv(bFixedAddressing);
            UInt16     wrapArg3 = (UInt16    )CEcWrapperTypes.Conv(wSlaveAddress);
            UInt16     wrapArg4 = (UInt16    )CEcWrapperTypes.Conv(wRegisterOffset);
            Byte[]     wrapArg5 = (Byte[]    )CEcWrapperTypes.Conv(pbyData);
            UInt16     wrapArg6 = (UInt16    )CEcWrapperTypes.Conv(wLen);
            UInt32     __retVal;
            __retVal = CEcWrapper.ecWriteSlaveRegisterReq(m_dwMasterInstanceId, wrapArg0, wrapArg1, wrapArg2, wrapArg3, wrapArg4, wrapArg5, wrapArg6);
            
            ECError wrapRetVal;
            wrapRetVal = CEcWrapperTypes.ConvResAsError(__retVal);

            return wrapRetVal;
        }

        /// <summary>
        /// Queues a raw command: byCmd fits 0 to 255, dwMemoryAddress is a full 32-bit address and
        /// wInvokeId is a 16-bit value the caller chooses. As elsewhere, wLen is forwarded without
        /// a bounds check against pbyData.
        /// </summary>
        public ECError QueueRawCmd(UInt16 wInvokeId, Byte byCmd, UInt32 dwMemoryAddress, Byte[] pbyData, UInt16 wLen)
        {
            UInt16     wrapArg0 = (UInt16    )CEcWrapperTypes.Conv(wInvokeId);
            Byte       wrapArg1 = (Byte      )CEcWrapperTypes.Conv(byCmd);
            UInt32     wrapArg2 = (UInt32    )CEcWrapperTypes.Conv(dwMemoryAddress);
            Byte[]     wrapArg3 = (Byte[]    )CEcWrapperTypes.Conv(pbyData);
            UInt16     wrapArg4 = (UInt16    )CEcWrapperTypes.Conv(wLen);
            UInt32     __retVal;
            __retVal = CEcWrapper.ecQueueRawCmd(m_dwMasterInstanceId, wrapArg0, wrapArg1, wrapArg2, wrapArg3, wrapArg4);
            
            ECError wrapRetVal;
            wrapRetVal = CEcWrapperTypes.ConvResAsError(__retVal);

            return wrapRetVal;
        }

        /// <summary>
        /// Same as QueueRawCmd with an extra leading dwClntId; the native call receives the client
        /// id before the invoke id, so the two must not be swapped when editing.
        /// </summary>
        public ECError ClntQueueRawCmd(UInt32 dwClntId, UInt16 wInvokeId, Byte byCmd, UInt32 dwMemoryAddress, Byte[] pbyData, UInt16 wLen)
        {
            UInt32     wrapArg0 = (UInt32    )CEcWrapperTypes.Conv(dwClntId);
            UInt16     wrapArg1 = (UInt16    )CEcWrapperTypes.Conv(wInvokeId);
            Byte       wrapArg2 = (Byte      )CEcWrapperTypes.Conv(byCmd);
            UInt32     wrapArg3 = (UInt32    )CEcWrapperTypes.Conv(dwMemoryAddress);
            Byte[]     wrapArg4 = (Byte[]    )CEcWrapperTypes.Conv(pbyData);
            UInt16     wrapArg5 = (UInt16    )CEcWrapperTypes.Conv(wLen);
            UInt32     __retVal;
            __retVal = CEcWrapper.ecClntQueueRawCmd(m_dwMasterInstanceId, wrapArg0, wrapArg1, wrapArg2, wrapArg3, wrapArg4, wrapArg5);
            
            ECError wrapRetVal;
            wrapRetVal = CEcWrapperTypes.ConvResAsError(__retVal);

            return wrapRetVal;
        }

        /// <summary>
        /// The only method here that returns a plain number rather than ECError.
        /// </summary>
        public UInt32 GetNumConfiguredSlaves()
        {
            UInt32     __retVal;
            __retVal = CEcWrapper.ecGetNumConfiguredSlaves(m_dwMasterInstanceId);
            
            UInt32     wrapRetVal;
            // Uses ConvRes instead of ConvResAsError and casts to UInt32, so the native return is
            // treated as a count, not a status; no error value is distinguishable from a count at
            // this level.
            wrapRetVal = (UInt32  )CEcWrapperTypes.ConvRes(__retVal);

            return wrapRetVal;
        }

        /// <summary>
        /// pMbxTfer is an unmanaged handle passed through unchanged in type; this method neither
        /// checks it for IntPtr.Zero nor tracks whether it was already deleted.
        /// </summary>
        public ECError MbxTferAbort(IntPtr pMbxTfer)
        {
            IntPtr     wrapArg0 = (IntPtr    )CEcWrapperTypes.Conv(pMbxTfer);
            UInt32     __retVal;
            __retVal = CEcWrapper.ecMbxTferAbort(m_dwMasterInstanceId, wrapArg0);
            
            ECError wrapRetVal;
            wrapRetVal = CEcWrapperTypes.ConvResAsError(__retVal);

            return wrapRetVal;
        }

        /// <summary>
        /// Returns void: the native delete reports no status, so the caller cannot learn here
        /// whether the handle was valid. Deleting the handle while a transfer still uses it is left
        /// to the native side to handle, so callers should sequence abort before delete.
        /// </summary>
        public void MbxTferDelete(IntPtr pMbxTfer)
        {
            IntPtr     wrapArg0 = (IntPtr    )CEcWrapperTypes.Conv(pMbxTfer);
            CEcWrapper.ecMbxTferDelete(m_dwMasterInstanceId, wrapArg0);
        }

        /// <summary>
        /// Sends a raw mailbox command for client dwClntId; dwMbxCmdLen is a 32-bit length
        /// forwarded as given alongside pbyMbxCmd and dwTimeout.
        /// </summary>
        public ECError ClntSendRawMbx(UInt32 dwClntId, Byte[] pbyMbxCmd, UInt32 dwMbxCmdLen, UInt32 dwTimeout)
        {
            UInt32     wrapArg0 = (UInt32    )CEcWrapperTypes.Conv(dwClntId);
            Byte[]     wrapArg1 = (Byte[]    )CEcWrapperTypes.Conv(pbyMbxCmd);
            UInt32     wrapArg2 = (UInt32    )CEcWrapperTypes.Conv(dwMbxCmdLen);
            UInt32     wrapArg3 = (UInt32    )CEcWrapperTypes.Conv(dwTimeout);
            UInt32     __retVal;
            __retVal = CEcWrapper.ecClntSendRawMbx(m_dwMasterInstanceId, wrapArg0, wrapArg1, wrapArg2, wrapArg3);
            
            ECError wrapRetVal;
            wrapRetVal = CEcWrapperTypes.ConvResAsError(__retVal);

            return wrapRetVal;
        }

        /// <summary>
        /// Takes the pMbxTfer handle instead of a data buffer, so no payload bytes pass through
        /// this method's arguments; only slave id, object index (0 to 65535), subindex (0 to 255),
        /// timeout and flags are forwarded.
        /// </summary>
        public ECError CoeSdoDownloadReq(IntPtr pMbxTfer, UInt32 dwSlaveId, UInt16 wObIndex, Byte byObSubIndex, UInt32 dwTimeout, UInt32 dwFlags)
        {
            IntPtr     wrapArg0 = (IntPtr    )CEcWrapperTypes.Conv(pMbxTfer);
            UInt32     wrapArg1 = (UInt32    )CEcWrapperTypes.Conv(dwSlaveId);
            UInt16     wrapArg2 = (UInt16    )CEcWrapperTypes.Conv(wObIndex);
            Byte       wrapArg3 = (Byte      )CEcWrapperTypes.Conv(byObSubIndex);
            UInt32     wrapArg4 = (UInt32    )CEcWrapperTypes.Conv(dwTimeout);
            UInt32     wrapArg5 = (UInt32    )CEcWrapperTypes.Conv(dwFlags);
            UInt32     __retVal;
            __retVal = CEcWrapper.ecCoeSdoDownloadReq(m_dwMasterInstanceId, wrapArg0, wrapArg1, wrapArg2, wrapArg3, wrapArg4, wrapArg5);
            
            ECError wrapRetVal;
            wrapRetVal = CEcWrapperTypes.ConvResAsError(__retVal);

            return wrapRetVal;
        }

        /// <summary>
        /// Blocking counterpart of CoeSdoDownloadReq: the payload comes directly as pbyData and
        /// dwDataLen, and dwTimeout bounds the wait.
        /// </summary>
        public ECError CoeSdoDownload(UInt32 dwSlaveId, UInt16 wObIndex, Byte byObSubIndex, Byte[] pbyData, UInt32 dwDataLen, UInt32 dwTimeout, UInt32 dwFlags)
        {
            UInt32     wrapArg0 = (UInt32    )CEcWrapperTypes.Conv(dwSlaveId);
            UInt16     wrapArg1 = (UInt16    )CEcWrapperTypes.Conv(wObIndex);
            Byte       wrapArg2 = (Byte      )CEcWrapperTypes.Conv(byObSubIndex);
            Byte[]     wrapArg3 = (Byte[]    )CEcWrapperTypes.Conv(pbyData);
            UInt32     wrapArg4 = (UInt32    )CEcWrapperTypes.Conv(dwDataLen);
            UInt32     wrapArg5 = (UInt32    )CEcWrapperTypes.Conv(dwTimeout);
            UInt32     wrapArg6 = (UInt32    )CEcWrapperTypes.Conv(dwFlags);
            UInt32     __retVal;
            __retVal = CEcWrapper.ecCoeSdoDownload(m_dwMasterInstanceId, wrapArg0, wrapArg1, wrapArg2, wrapArg3, wrapArg4, wrapArg5, wrapArg6);
            
            ECError wrapRetVal;
            wrapRetVal = CEcWrapperTypes.ConvResAsError(__retVal);

            return wrapRetVal;
        }

        /// <summary>
        /// Same argument shape as CoeSdoDownloadReq, again carrying no buffer; any uploaded data
        /// can only come back through whatever pMbxTfer refers to.
        /// </summary>
        public ECError CoeSdoUploadReq(IntPtr pMbxTfer, UInt32 dwSlaveId, UInt16 wObIndex, Byte byObSubIndex, UInt32 dwTimeout, UInt32 dwFlags)
        {
            IntPtr     wrapArg0 = (IntPtr    )CEcWrapperTypes.Conv(pMbxTfer);
            UInt32     wrapArg1 = (UInt32    )CEcWrapperTypes.Conv(dwSlaveId);
            UInt16     wrapArg2 = (UInt16    )CEcWrapperTypes.Conv(wObIndex);
            Byte       wrapArg3 = (Byte      )CEcWrapperTypes.Conv(byObSubIndex);
            UInt32     wrapArg4 = (UInt32    )CEcWrapperTypes.Conv(dwTimeout);
            UInt32     wrapArg5 = (UInt32    )CEcWrapperTypes.Conv(dwFlags);
            UInt32     __retVal;
            __retVal = CEcWrapper.ecCoeSdoUploadReq(m_dwMasterInstanceId, wrapArg0, wrapArg1, wrapArg2, wrapArg3, wrapArg4, wrapArg5);
            
            ECError wrapRetVal;
            wrapRetVal = CEcWrapperTypes.ConvResAsError(__retVal);

            return wrapRetVal;
        }

        /// <summary>
        /// pbyData and dwDataLen give the receive buffer and its capacity; the number of bytes
        /// reported back arrives in pdwOutDataLen after the call.
        /// </summary>
        public ECError CoeSdoUpload(UInt32 dwSlaveId, UInt16 wObIndex, Byte byObSubIndex, Byte[] pbyData, UInt32 dwDataLen, out UInt32 pdwOutDataLen, UInt32 dwTimeout, UInt32 dwFlags)
        {
            UInt32     wrapArg0 = (UInt32    )CEcWrapperTypes.Conv(dwSlaveId);
            UInt16     wrapArg1 = (UInt16    )CEcWrapperTypes.Conv(wObIndex);
            Byte       wrapArg2 = (Byte      )CEcWrapperTypes.Conv(byObSubIndex);
            Byte[]     wrapArg3 = (Byte[]    )CEcWrapperTypes.Conv(pbyData);
            UInt32     wrapArg4 = (UInt32    )CEcWrapperTypes.Conv(dwDataLen);
            // An out parameter must be assigned before it is read, and the next line reads it
            // through Conv, so this zero is required for the method to compile.
            pdwOutDataLen = 0;
            UInt32     wrapArg5 = (UInt32    )CEcWrapperTypes.Conv(pdwOutDataLen);
            UInt32     wrapArg6 = (UInt32    )CEcWrapperTypes.Conv(dwTimeout);
            UInt32     wrapArg7 = (UInt32    )CEcWrapperTypes.Conv(dwFlags);
            UInt32     __retVal;
            // wrapArg5 is passed by ref, so the native function can overwrite it; for example, if
            // it writes 4 there, the next line makes pdwOutDataLen 4.
            __retVal = CEcWrapper.ecCoeSdoUpload(m_dwMasterInstanceId, wrapArg0, wrapArg1, wrapArg2, wrapArg3, wrapArg4, ref wrapArg5, wrapArg6, wrapArg7);
            // Copied back before the status is converted, so pdwOutDataLen is set even when the
            // returned ECError signals failure; on failure it holds whatever the native call left
            // in wrapArg5.
            pdwOutDataLen = wrapArg5;
            
            ECError wrapRetVal;
            wrapRetVal = CEcWrapperTypes.ConvResAsError(__retVal);

            return wrapRetVal;
        }

        /// <summary>
        /// Requests an object list of kind eListType; the enum is converted and cast back to
        /// DN_EC_T_COE_ODLIST_TYPE like any other argument, and the result is reached through
        /// pMbxTfer, not a return value.
        /// </summary>
        public ECError CoeGetODList(IntPtr pMbxTfer, UInt32 dwSlaveId, DN_EC_T_COE_ODLIST_TYPE eListType, UInt32 dwTimeout)
        {
            IntPtr     wrapArg0 = (IntPtr    )CEcWrapperTypes.Conv(pMbxTfer);
            UInt32     wrapArg1 = (UInt32    )CEcWrapperTypes.Conv(dwSlaveId);
            DN_EC_T_COE_ODLIST_TYPE wrapArg2 = (DN_EC_T_COE_ODLIST_TYPE)CEcWrapperTypes.Conv(eListType);
            UInt32     wrapArg3 = (UInt32    )CEcWrapperTypes.Conv(dwTimeout);
            UInt32     __retVal;
            __retVal = CEcWrapper.ecCoeGetODList(m_dwMasterInstanceId, wrapArg0, wrapArg1, wrapArg2, wrapArg3);
            
            ECError wrapRetVal;
            wrapRetVal = CEcWrapperTypes.ConvResAsError(__retVal);

            return wrapRetVal;
        }

        /// <summary>
        /// Asks for the description of object wObIndex through pMbxTfer; no subindex is involved at
        /// this level.
        /// </summary>
        public ECError CoeGetObjectDesc(IntPtr pMbxTfer, UInt32 dwSlaveId, UInt16 wObIndex, UInt32 dwTimeout)
        {
            IntPtr     wrapArg0 = (IntPtr    )CEcWrapperTypes.Conv(pMbxTfer);
            UInt32     wrapArg1 = (UInt32    )CEcWrapperTypes.Conv(dwSlaveId);
            UInt16     wrapArg2 = (UInt16    )CEcWrapperTypes.Conv(wObIndex);
            UInt32     wrapArg3 = (UInt32    )CEcWrapperTypes.Conv(dwTimeout);
            UInt32     __retVal;
            __retVal = CEcWrapper.ecCoeGetObjectDesc(m_dwMasterInstanceId, wrapArg0, wrapArg1, wrapArg2, wrapArg3);
            
            ECError wrapRetVal;
            wrapRetVal = CEcWrapperTypes.ConvResAsError(__retVal);

            return wrapRetVal;
        }

        /// <summary>
        /// Extends CoeGetObjectDesc with a subindex and byValueInfo, both single bytes, so each
        /// ranges 0 to 255; byValueInfo is forwarded unchanged.
        /// </summary>
        public ECError CoeGetEntryDesc(IntPtr pMbxTfer, UInt32 dwSlaveId, UInt16 wObIndex, Byte byObSubIndex, Byte byValueInfo, UInt32 dwTimeout)
        {
            IntPtr     wrapArg0 = (IntPtr    )CEcWrapperTypes.Conv(pMbxTfer);
            UInt32     wrapArg1 = (UInt32    )CEcWrapperTypes.Conv(dwSlaveId);
            UInt16     wrapArg2 = (UInt16    )CEcWrapperTypes.Conv(wObIndex);
            Byte       wrapArg3 = (Byte      )CEcWrapperTypes.Conv(byObSubIndex);
            Byte       wrapArg4 = (Byte      )CEcWrapperTypes.Conv(byValueInfo);
            UInt32     wrapArg5 = (UInt32    )CEcWrapperTypes.Conv(dwTimeout);
            UInt32     __retVal;
            __retVal = CEcWrapper.ecCoeGetEntryDesc(m_dwMasterInstanceId, wrapArg0, wrapArg1, wrapArg2, wrapArg3, wrapArg4, wrapArg5);
            
            ECError wrapRetVal;
            wrapRetVal = CEcWrapperTypes.ConvResAsError(__retVal);

            return wrapRetVal;
        }

        /// <summary>
        /// Forwards dwNumber as a 32-bit value together with the slave id and timeout; as with the
        /// other handle-based calls, no data buffer is passed.
        /// </summary>
        public ECError CoeRxPdoTfer(IntPtr pMbxTfer, UInt32 dwSlaveId, UInt32 dwNumber, UInt32 dwTimeout)
        {
            IntPtr     wrapArg0 = (IntPtr    )CEcWrapperTypes.Conv(pMbxTfer);
            UInt32     wrapArg1 = (UInt32    )CEcWrapperTypes.Conv(dwSlaveId);
            UInt32     wrapArg2 = (UInt32    )CEcWrapperTypes.Conv(dwNumber);
            UInt32     wrapArg3 = (UInt32    )CEcWrapperTypes.Conv(dwTimeout);
            UInt32     __retVal;
            __retVal = CEcWrapper.ecCoeRxPdoTfer(m_dwMasterInstanceId, wrapArg0, wrapArg1, wrapArg2, wrapArg3);
            
            ECError wrapRetVal;
            wrapRetVal = CEcWrapperTypes.ConvResAsError(__retVal);

            return wrapRetVal;
        }

        /// <summary>
        /// The file name is passed both as a String and as an explicit dwFileNameLen, which are
        /// forwarded independently; a length that differs from achFileName.Length is not corrected
        /// here. dwPassword is a 32-bit value passed as given.
        /// </summary>
        public ECError FoeFileUpload(UInt32 dwSlaveId, String achFileName, UInt32 dwFileNameLen, Byte[] pbyData, UInt32 dwDataLen, out UInt32 pdwOutDataLen, UInt32 dwPassword, UInt32 dwTimeout)
        {
            UInt32     wrapArg0 = (UInt32    )CEcWrapperTypes.Conv(dwSlaveId);
            String     wrapArg1 = (String    )CEcWrapperTypes.Conv(achFileName);
            UInt32     wrapArg2 = (UInt32    )CEcWrapperTypes.Conv(dwFileNameLen);
            Byte[]     wrapArg3 = (Byte[]    )CEcWrapperTypes.Conv(pbyData);
            UInt32     wrapArg4 = (UInt32    )CEcWrapperTypes.Conv(dwDataLen);
            // Seeded for the same reason as in CoeSdoUpload: it must be assigned before Conv reads
            // it.
            pdwOutDataLen = 0;
            UInt32     wrapArg5 = (UInt32    )CEcWrapperTypes.Conv(pdwOutDataLen);
            UInt32     wrapArg6 = (UInt32    )CEcWrapperTypes.Conv(dwPassword);
            UInt32     wrapArg7 = (UInt32    )CEcWrapperTypes.Conv(dwTimeout);
            UInt32     __retVal;
            // wrapArg5 goes by ref and is copied into pdwOutDataLen on the next line, before and
            // regardless of the status conversion.
            __retVal = CEcWrapper.ecFoeFileUpload(m_dwMasterInstanceId, wrapArg0, wrapArg1, wrapArg2, wrapArg3, wrapArg4, ref wrapArg5, wrapArg6, wrapArg7);
            pdwOutDataLen = wrapArg5;
            
            ECError wrapRetVal;
            wrapRetVal = CEcWrapperTypes.ConvResAsError(__retVal);

            return wrapRetVal;
        }

        /// <summary>
        /// Download sends pbyData with dwDataLen bytes and has no out length, so nothing but the
        /// ECError comes back to the caller.
        /// </summary>
        public ECError FoeFileDownload(UInt32 dwSlaveId, String achFileName, UInt32 dwFileNameLen, Byte[] pbyData, UInt32 dwDataLen, UInt32 dwPassword, UInt32 dwTimeout)
        {
            UInt32     wrapArg0 = (UInt32    )CEcWrapperTypes.Conv(dwSlaveId);
            String     wrapArg1 = (String    )CEcWrapperTypes.Conv(achFileName);
            UInt32     wrapArg2 = (UInt32    )CEcWrapperTypes.Conv(dwFileNameLen);
            Byte[]     wrapArg3 = (Byte[]    )CEcWrapperTypes.Conv(pbyData);
            UInt32     wrapArg4 = (UInt32    )CEcWrapperTypes.Conv(dwDataLen);
            UInt32     wrapArg5 = (UInt32    )CEcWrapperTypes.Conv(dwPassword);
            UInt32     wrapArg6 = (UInt32    )CEcWrapperTypes.Conv(dwTimeout);
            UInt32     __retVal;
            __retVal = CEcWrapper.ecFoeFileDownload(m_dwMasterInstanceId, wrapArg0, wrapArg1, wrapArg2, wrapArg3, wrapArg4, wrapArg5, wrapArg6);
            
            ECError wrapRetVal;
            wrapRetVal = CEcWrapperTypes.ConvResAsError(__retVal);

            return wrapRetVal;
        }

        /// <summary>
        /// Handle-based upload request: file name, name length, password and timeout are forwarded,
        /// with no buffer or size, so the file content is not handled in this method.
        /// </summary>
        public ECError FoeUploadReq(IntPtr pMbxTfer, UInt32 dwSlaveId, String achFileName, UInt32 dwFileNameLen, UInt32 dwPassword, UInt32 dwTimeout)
        {
            IntPtr     wrapArg0 = (IntPtr    )CEcWrapperTypes.Conv(pMbxTfer);
            UInt32     wrapArg1 = (UInt32    )CEcWrapperTypes.Conv(dwSlaveId);
            String     wrapArg2 = (String    )CEcWrapperTypes.Conv(achFileName);
            UInt32     wrapArg3 = (UInt32    )CEcWrapperTypes.Conv(dwFileNameLen);
            UInt32     wrapArg4 = (UInt32    )CEcWrapperTypes.Conv(dwPassword);
            UInt32     wrapArg5 = (UInt32    )CEcWrapperTypes.Conv(dwTimeout);
            UInt32     __retVal;
            __retVal = CEcWrapper.ecFoeUploadReq(m_dwMasterInstanceId, wrapArg0, wrapArg1, wrapArg2, wrapArg3, wrapArg4, wrapArg5);
            
            ECError wrapRetVal;
            wrapRetVal = CEcWrapperTypes.ConvResAsError(__retVal);

            return wrapRetVal;
        }

        /// <summary>
        /// Differs from FoeUploadReq by an extra dwFileSize argument placed between the name length
        /// and the password in the native call.
        /// </summary>
        public ECError FoeSegmentedUploadReq(IntPtr pMbxTfer, UInt32 dwSlaveId, String szFileName, UInt32 dwFileNameLen, UInt32 dwFileSize, UInt32 dwPassword, UInt32 dwTimeout)
        {
            IntPtr     wrapArg0 = (IntPtr    )CEcWrapperTypes.Conv(pMbxTfer);
            UInt32     wrapArg1 = (UInt32    )CEcWrapperTypes.Conv(dwSlaveId);
            String     wrapArg2 = (String    )CEcWrapperTypes.Conv(szFileName);
            UInt32     wrapArg3 = (UInt32    )CEcWrapperTypes.Conv(dwFileNameLen);
            UInt32     wrapArg4 = (UInt32    )CEcWrapperTypes.Conv(dwFileSize);
            UInt32     wrapArg5 = (UInt32    )CEcWrapperTypes.Conv(dwPassword);
            UInt32     wrapArg6 = (UInt32    )CEcWrapperTypes.Conv(dwTimeout);
            UInt32     __retVal;
            __retVal = CEcWrapper.ecFoeSegmentedUploadReq(m_dwMasterInstanceId, wrapArg0, wrapArg1, wrapArg2, wrapArg3, wrapArg4, wrapArg5, wrapArg6);
            
            ECError wrapRetVal;
            wrapRetVal = CEcWrapperTypes.ConvResAsError(__retVal);

            return wrapRetVal;
        }

        /// <summary>
        /// Same parameters and order as FoeUploadReq, calling ecFoeDownloadReq instead.
        /// </summary>
        public ECError FoeDownloadReq(IntPtr pMbxTfer, UInt32 dwSlaveId, String achFileName, UInt32 dwFileNameLen, UInt32 dwPassword, UInt32 dwTimeout)
        {
            IntPtr     wrapArg0 = (IntPtr    )CEcWrapperTypes.Conv(pMbxTfer);
            UInt32     wrapArg1 = (UInt32    )CEcWrapperTypes.Conv(dwSlaveId);
            String     wrapArg2 = (String    )CEcWrapperTypes.Conv(achFileName);
            UInt32     wrapArg3 = (UInt32    )CEcWrapperTypes.Conv(dwFileNameLen);
            UInt32     wrapArg4 = (UInt32    )CEcWrapperTypes.Conv(dwPassword);
            UInt32     wrapArg5 = (UInt32    )CEcWrapperTypes.Conv(dwTimeout);
            UInt32     __retVal;
            __retVal = CEcWrapper.ecFoeDownloadReq(m_dwMasterInstanceId, wrapArg0, wrapArg1, wrapArg2, wrapArg3, wrapArg4, wrapArg5);
            
            ECError wrapRetVal;
            wrapRetVal = CEcWrapperTypes.ConvResAsError(__retVal);

            return wrapRetVal;
        }

        /// <summary>
        /// Same parameters and order as FoeSegmentedUploadReq, calling ecFoeSegmentedDownloadReq
        /// instead; dwFileSize sits before dwPassword.
        /// </summary>
        public ECError FoeSegmentedDownloadReq(IntPtr pMbxTfer, UInt32 dwSlaveId, String szFileName, UInt32 dwFileNameLen, UInt32 dwFileSize, UInt32 dwPassword, UInt32 dwTimeout)
        {
            IntPtr     wrapArg0 = (IntPtr    )CEcWrapperTypes.Conv(pMbxTfer);
            UInt32     wrapArg1 = (UInt32    )CEcWrapperTypes.Conv(dwSlaveId);
            String     wrapArg2 = (String    )CEcWrapperTypes.Conv(szFileName);
            UInt32     wrapArg3 = (UInt32    )CEcWrapperTypes.Conv(dwFileNameLen);
            UInt32     wrapArg4 = (UInt32    )CEcWrapperTypes.Conv(dwFileSize);
            UInt32     wrapArg5 = (UInt32    )CEcWrapperTypes.Conv(dwPassword);
            UInt32     wrapArg6 = (UInt32    )CEcWrapperTypes.Conv(dwTimeout);
            UInt32     __retVal;
            __retVal = CEcWrapper.ecFoeSegmentedDownloadReq(m_dwMasterInstanceId, wrapArg0, wrapArg1, wrapArg2, wrapArg3, wrapArg4, wrapArg5, wrapArg6);
            
            ECError wrapRetVal;
            wrapRetVal = CEcWrapperTypes.ConvResAsError(__retVal);

            return wrapRetVal;
        }

        /// <summary>
        /// pbyElementFlags is passed as a byte array, separate from the data buffer, with no length
        /// of its own; byDriveNo is one byte and wIDN 16 bits.
        /// </summary>
        public ECError SoeWrite(UInt32 dwSlaveId, Byte byDriveNo, Byte[] pbyElementFlags, UInt16 wIDN, Byte[] pbyData, UInt32 dwDataLen, UInt32 dwTimeout)
        {
            UInt32     wrapArg0 = (UInt32    )CEcWrapperTypes.Conv(dwSlaveId);
            Byte       wrapArg1 = (Byte      )CEcWrapperTypes.Conv(byDriveNo);
            Byte[]     wrapArg2 = (Byte[]    )CEcWrapperTypes.Conv(pbyElementFlags);
            UInt16     wrapArg3 = (UInt16    )CEcWrapperTypes.Conv(wIDN);
            Byte[]     wrapArg4 = (Byte[]    )CEcWrapperTypes.Conv(pbyData);
            UInt32     wrapArg5 = (UInt32    )CEcWrapperTypes.Conv(dwDataLen);
            UInt32     wrapArg6 = (UInt32    )CEcWrapperTypes.Conv(dwTimeout);
            UInt32     __retVal;
            __retVal = CEcWrapper.ecSoeWrite(m_dwMasterInstanceId, wrapArg0, wrapArg1, wrapArg2, wrapArg3, wrapArg4, wrapArg5, wrapArg6);
            
            ECError wrapRetVal;
            wrapRetVal = CEcWrapperTypes.ConvResAsError(__retVal);

            return wrapRetVal;
        }

        /// <summary>
        /// Reads into pbyData with capacity dwDataLen and reports the byte count through
        /// pdwOutDataLen; pbyElementFlags is forwarded as an array alongside.
        /// </summary>
        public ECError SoeRead(UInt32 dwSlaveId, Byte byDriveNo, Byte[] pbyElementFlags, UInt16 wIDN, Byte[] pbyData, UInt32 dwDataLen, out UInt32 pdwOutDataLen, UInt32 dwTimeout)
        {
            UInt32     wrapArg0 = (UInt32    )CEcWrapperTypes.Conv(dwSlaveId);
            Byte       wrapArg1 = (Byte      )CEcWrapperTypes.Conv(byDriveNo);
            Byte[]     wrapArg2 = (Byte[]    )CEcWrapperTypes.Conv(pbyElementFlags);
            UInt16     wrapArg3 = (UInt16    )CEcWrapperTypes.Conv(wIDN);
            Byte[]     wrapArg4 = (Byte[]    )CEcWrapperTypes.Conv(pbyData);
            UInt32     wrapArg5 = (UInt32    )CEcWrapperTypes.Conv(dwDataLen);
            // Required assignment of the out parameter before Conv reads it on the next line.
            pdwOutDataLen = 0;
            UInt32     wrapArg6 = (UInt32    )CEcWrapperTypes.Conv(pdwOutDataLen);
            UInt32     wrapArg7 = (UInt32    )CEcWrapperTypes.Conv(dwTimeout);
            UInt32     __retVal;
            // wrapArg6 is the by-ref slot; its value after the call, for example 8, becomes
            // pdwOutDataLen on the next line even if the status is an error.
            __retVal = CEcWrapper.ecSoeRead(m_dwMasterInstanceId, wrapArg0, wrapArg1, wrapArg2, wrapArg3, wrapArg4, wrapArg5, ref wrapArg6, wrapArg7);
            pdwOutDataLen = wrapArg6;
            
            ECError wrapRetVal;
            wrapRetVal = CEcWrapperTypes.ConvResAsError(__retVal);

            return wrapRetVal;
        }

        /// <summary>
        /// Takes the same drive, flags and identifier as SoeRead but no data buffer and no out
        /// length, so only a status comes back.
        /// </summary>
        public ECError SoeAbortProcCmd(UInt32 dwSlaveId, Byte byDriveNo, Byte[] pbyElementFlags, UInt16 wIDN, UInt32 dwTimeout)
        {
            UInt32     wrapArg0 = (UInt32    )CEcWrapperTypes.Conv(dwSlaveId);
            Byte       wrapArg1 = (Byte      )CEcWrapperTypes.Conv(byDriveNo);
            Byte[]     wrapArg2 = (Byte[]    )CEcWrapperTypes.Conv(pbyElementFlags);
            UInt16     wrapArg3 = (UInt16    )CEcWrapperTypes.Conv(wIDN);
            UInt32     wrapArg4 = (UInt32    )CEcWrapperTypes.Conv(dwTimeout);
            UInt32     __retVal;
            __retVal = CEcWrapper.ecSoeAbortProcCmd(m_dwMasterInstanceId, wrapArg0, wrapArg1, wrapArg2, wrapArg3, wrapArg4);
            
            ECError wrapRetVal;
            wrapRetVal = CEcWrapperTypes.ConvResAsError(__retVal);

            return wrapRetVal;
        }

        /// <summary>
        /// Handle-based counterpart of SoeWrite: the data buffer and its length are absent and only
        /// pMbxTfer identifies the transfer.
        /// </summary>
        public ECError SoeWriteReq(IntPtr pMbxTfer, UInt32 dwSlaveId, Byte byDriveNo, Byte[] pbyElementFlags, UInt16 wIDN, UInt32 dwTimeout)
        {
            IntPtr     wrapArg0 = (IntPtr    )CEcWrapperTypes.Conv(pMbxTfer);
            UInt32     wrapArg1 = (UInt32    )CEcWrapperTypes.Conv(dwSlaveId);
            Byte       wrapArg2 = (Byte      )CEcWrapperTypes.Conv(byDriveNo);
            Byte[]     wrapArg3 = (Byte[]    )CEcWrapperTypes.Conv(pbyElementFlags);
            UInt16     wrapArg4 = (UInt16    )CEcWrapperTypes.Conv(wIDN);
            UInt32     wrapArg5 = (UInt32    )CEcWrapperTypes.Conv(dwTimeout);
            UInt32     __retVal;
            __retVal = CEcWrapper.ecSoeWriteReq(m_dwMasterInstanceId, wrapArg0, wrapArg1, wrapArg2, wrapArg3, wrapArg4, wrapArg5);
            
            ECError wrapRetVal;
            wrapRetVal = CEcWrapperTypes.ConvResAsError(__retVal);

            return wrapRetVal;
        }

        /// <summary>
        /// Same argument shape as SoeWriteReq, calling ecSoeReadReq.
        /// </summary>
        public ECError SoeReadReq(IntPtr pMbxTfer, UInt32 dwSlaveId, Byte byDriveNo, Byte[] pbyElementFlags, UInt16 wIDN, UInt32 dwTimeout)
        {
            IntPtr     wrapArg0 = (IntPtr    )CEcWrapperTypes.Conv(pMbxTfer);
            UInt32     wrapArg1 = (UInt32    )CEcWrapperTypes.Conv(dwSlaveId);
            Byte       wrapArg2 = (Byte      )CEcWrapperTypes.Conv(byDriveNo);
            Byte[]     wrapArg3 = (Byte[]    )CEcWrapperTypes.Conv(pbyElementFlags);
            UInt16     wrapArg4 = (UInt16    )CEcWrapperTypes.Conv(wIDN);
            UInt32     wrapArg5 = (UInt32    )CEcWrapperTypes.Conv(dwTimeout);
            UInt32     __retVal;
            __retVal = CEcWrapper.ecSoeReadReq(m_dwMasterInstanceId, wrapArg0, wrapArg1, wrapArg2, wrapArg3, wrapArg4, wrapArg5);
            
            ECError wrapRetVal;
            wrapRetVal = CEcWrapperTypes.ConvResAsError(__retVal);

            return wrapRetVal;
        }

        /// <summary>
        /// Returns the slave's net id through poAoeNetId; the managed DN_ type and the SDN_
        /// structure passed to native code are converted in both directions.
        /// </summary>
        public ECError AoeGetSlaveNetId(UInt32 dwSlaveId, out DN_EC_T_AOE_NETID poAoeNetId)
        {
            UInt32     wrapArg0 = (UInt32    )CEcWrapperTypes.Conv(dwSlaveId);
            // A fresh instance is required because an out parameter is unassigned on entry and
            // Conv reads it next.
            poAoeNetId = new DN_EC_T_AOE_NETID();
            // Converts the managed object into the SDN_EC_T_AOE_NETID structure used by the native
            // call, so the native side works on that structure rather than on poAoeNetId.
            SDN_EC_T_AOE_NETID wrapArg1 = (SDN_EC_T_AOE_NETID)CEcWrapperTypes.Conv(poAoeNetId);
            UInt32     __retVal;
            // The structure travels by ref, so changes the native function makes land in wrapArg1,
            // not in poAoeNetId.
            __retVal = CEcWrapper.ecAoeGetSlaveNetId(m_dwMasterInstanceId, wrapArg0, ref wrapArg1);
            // Replaces poAoeNetId with a new conversion of the returned structure; this happens
            // before the status check, so the caller gets a converted value even when the ECError
            // reports failure.
            poAoeNetId = (DN_EC_T_AOE_NETID)CEcWrapperTypes.Conv(wrapArg1);
            
            ECError wrapRetVal;
            wrapRetVal = CEcWrapperTypes.ConvResAsError(__retVal);

            return wrapRetVal;
        }

    }
}
