using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Collections.Generic;
using System.Text;

namespace EcMasterDotNet
{
    /// <summary>Main class MASTER_DOTNET</summary>
    public partial class CEcMasterDotNet : IDisposable
    {
        #region Methods
        /// <summary>Configure the EtherCAT master.</summary>
        /// <param name="tConfigType">Passed to the master in ecConfigureMaster()</param>
        /// <param name="oConfigData">Prepared stream with configuration data</param>
        /// <returns>Result of the operation.</returns>
        public ECError ConfigureMaster(DN_EC_T_CNF_TYPE tConfigType, Stream oConfigData)
        {
            // These types make the master generate its own configuration from the bus, so no
            // config data is sent and oConfigData is ignored, even when it is null.
            if ((tConfigType == DN_EC_T_CNF_TYPE.GenPreopENI) || (tConfigType == DN_EC_T_CNF_TYPE.GenPreopENIWithCRC) || (tConfigType == DN_EC_T_CNF_TYPE.GenOpENI))
                return (ECError)CEcWrapper.ecConfigureMaster(m_dwMasterInstanceId, tConfigType, null, 0);
            else
            {
                if (oConfigData == null)
                    return ECError.EC_INVALIDPARM;
                // The whole stream is buffered first because the native call needs one contiguous
                // array together with its length.
                MemoryStream oMemStream = new MemoryStream();
                CopyStream(oConfigData, oMemStream);
                return (ECError)CEcWrapper.ecConfigureMaster(m_dwMasterInstanceId, tConfigType, oMemStream.ToArray(), (UInt32)oMemStream.Length);
            }
        }

        /// <summary>Copies data from a stream to another</summary>
        /// <param name="source">Source stream</param>
        /// <param name="target">Target stream</param>
        public static void CopyStream(Stream source, Stream target)
        {
            byte[] buf = new byte[0x1000];
            int readBytes;
            // Copies until Read returns 0, in chunks of 4096 bytes; the source is read from its
            // current position and neither stream is reset or closed.
            while ((readBytes = source.Read(buf, 0, 0x1000)) > 0)
            {
                target.Write(buf, 0, readBytes);
            }
        }

        /// <summary>Execute job.</summary>
        /// <param name="eUserJob">User job to execute</param>
        /// <returns>Result of the operation.</returns>
        public ECError ExecJob(DN_EC_T_USER_JOB eUserJob)
        {
            UInt32 dwResult = 0x00;
            return (ECError)CEcWrapper.ecExecDefaultJob(m_dwMasterInstanceId, eUserJob, ref dwResult);
        }

        /// <summary>Execute ProcessAllRxFrames job.</summary>
        /// <param name="bPrevCycProcessed">true when previous cycle was processed</param>
        /// <returns>Result of the operation.</returns>
        public ECError ExecJobProcessAllRxFrames(out Boolean bPrevCycProcessed)
        {
            UInt32 dwResult = 0x00;
            DN_EC_T_USER_JOB eUserJob = DN_EC_T_USER_JOB.ProcessAllRxFrames;
            ECError eECRes = (ECError)CEcWrapper.ecExecDefaultJob(m_dwMasterInstanceId, eUserJob, ref dwResult);
            // The native job reports its flag through dwResult; only the value 1 counts as true.
            bPrevCycProcessed = (dwResult == 1) ? true : false;
            return eECRes;
        }

        /// <summary>Execute SendCycFramesByTaskId job.</summary>
        /// <param name="dwTaskId">TaskId for which frames shall be sent</param>
        /// <returns>Result of the operation.</returns>
        public ECError ExecJobSendCycFramesByTaskId(UInt32 dwTaskId)
        {
            // The task id goes in through the same ref result slot the other jobs use for output,
            // so the native side may overwrite the caller's local copy.
            return (ECError)CEcWrapper.ecExecDefaultJob(m_dwMasterInstanceId, DN_EC_T_USER_JOB.SendCycFramesByTaskId, ref dwTaskId);
        }

        /// <summary>Converts raw master string</summary>
        /// <param name="abyData">Data</param>
        /// <param name="dwOffset">Offset</param>
        /// <param name="dwLen">Length</param>
        /// <returns>Corresponding UTF8 string</returns>
        public string ConvertMasterString(byte[] abyData, int dwOffset, int dwLen)
        {
            
            // Code page 1252 maps every byte to one char, so the raw master bytes pass through
            // unchanged before conversion.
            Encoding mstrEncoding = Encoding.GetEncoding(1252);
            return ConvertMasterString(mstrEncoding.GetString(abyData, dwOffset, dwLen));
        }

        /// <summary>Converts raw master string in format "cp1252:0x00" to UTF8</summary>
        /// <param name="val">input string</param>
        /// <returns>Corresponding UTF8 string</returns>
        public string ConvertMasterString(string val)
        {
            Encoding utf8Encoding = Encoding.GetEncoding(1252);
            Encoding astrEncoding = Encoding.GetEncoding("ISO-8859-1");
            // The string goes back to the same 1252 bytes, which are then read as UTF-8 and turned
            // into Latin-1, so UTF-8 multibyte sequences from the master become single characters
            // and any character outside Latin-1 falls back to the encoder's replacement.
            byte[] bytes = utf8Encoding.GetBytes(val);
            byte[] dotNetBytes = Encoding.Convert(Encoding.UTF8, astrEncoding, bytes);
            string dotNetStr = astrEncoding.GetString(dotNetBytes);
            return PatchString(dotNetStr);
        }
        
        /// <summary>
        /// Patches the string removing the terminator character and all characters after the terminator
        /// </summary>
        /// <param name="str">Input string</param>
        /// <returns>Returned string</returns>
        private string PatchString(string str)
        {
        	if(String.IsNullOrEmpty(str))
        	{
        		return str;
        	}

	        // Master strings are fixed buffers ending in a NUL; everything from the first NUL on
	        // is dropped.
	        if (str.IndexOf('\0') != -1)
	        { 
	           	str = str.Substring(0, str.IndexOf('\0'));
	        }

	        return str;
        }

        /// <summary>Wait for aux. clock.</summary>
        /// <returns>Result of the operation.</returns>
        public bool WaitForAuxClock()
        {
            // With no timing event there is nothing to wait on, so this reports false and does not
            // block.
            if (m_pvTimingEvent == IntPtr.Zero)
                return false;
            return CEcWrapper.ecOsWaitForEvent2(m_pvTimingEvent);
        }

        /// <summary>Returns whether aux clock is enabled</summary>
        /// <returns>True if the aux clock is enabled, false otherwise.</returns>
        public bool IsAuxClockEnabled()
        {
            return m_pvTimingEvent != IntPtr.Zero;
        }

        /// <summary>Install Virual Ethernet-Over-Ethernet Endpoint.</summary>
        /// <param name="bCreateTxEvent">false (default): interface will be based on polling with default cycle time of 1000 msec</param>
        /// <param name="strInterfaceName">Interface name of Virtual Ethernet device or empty string to create default interface</param>
        /// <param name="strInterfaceGuid">GUID of Virtual Ethernet device</param>
        /// <returns>Result of the operation.</returns>
        public ECError EoeInstallEndpoint(bool bCreateTxEvent, string strInterfaceName, string strInterfaceGuid)
        {
            // The endpoint handle is stored in m_pEoe, and the uninstall and trigger calls depend
            // on it.
            return (ECError)CEcWrapper.ecEoeInstallEndpoint(m_dwMasterInstanceId, bCreateTxEvent, strInterfaceName, strInterfaceGuid, ref m_pEoe);
        }

        /// <summary>Uninstall Virual Ethernet-Over-Ethernet Endpoint.</summary>
        /// <returns>Result of the operation.</returns>
        public ECError EoeUninstallEndpoint()
        {
            ECError eRetVal = (ECError)CEcWrapper.ecEoeUninstallEndpoint(m_pEoe);
            if (eRetVal == ECError.EC_NOERROR)
            {
                // The handle is cleared only on success, so a failed uninstall can be tried again
                // with the same handle.
                m_pEoe = IntPtr.Zero;
            }
            return eRetVal;
        }

        /// <summary>Trigger Tx Event of Virual Ethernet-Over-Ethernet interface.</summary>
        /// <returns>Result of the operation.</returns>
        public ECError EoeTriggerTxEvent()
        {
            return (ECError)CEcWrapper.ecEoeTriggerTxEvent(m_pEoe);
        }

        /// <summary>Get slave's ESC type text</summary>
        /// <param name="byEscType">ESC type</param>
        /// <param name="bLong">true: long text, false: short text</param>
        /// <returns>ESC type text</returns>
        public string ESCTypeText(byte byEscType, bool bLong)
        {
            InternalTypes.SDN_EC_STRING_HLP oText = new InternalTypes.SDN_EC_STRING_HLP();
            ECError eRetVal = (ECError)CEcWrapper.ecESCTypeText2(byEscType, bLong, ref oText);
            if (eRetVal == ECError.EC_NOERROR)
            {
                return oText.Data;
            }
            else
            {
                // Any native failure comes back as an empty string, never null.
                return "";
            }
        }

        /// <summary>Restart Bus Scan.</summary>
        /// <param name="dwTimeout">Timeout [msec]</param>
        /// <param name="bReadRevisionNo">true: read revision numbers</param>
        /// <param name="bReadSerialNo">true: read serial numbers</param>
        /// <returns>Result of the operation.</returns>
        private ECError _RestartScanBus(UInt32 dwTimeout, bool bReadRevisionNo, bool bReadSerialNo)
        {
            return (ECError)CEcWrapper.ecRestartScanBus(m_dwMasterInstanceId, dwTimeout, bReadRevisionNo, bReadSerialNo);
        }

        /// <summary>Sets which CoE list / DC clock will be read during bus scan.</summary>
        /// <param name="eEEPROMEntry">Collect EEPROM property</param>
        /// <param name="dwTimeout">Timeout [msec]</param>
        /// <returns>Result of the operation.</returns>
        public ECError SetBusCnfReadProp(DN_EC_T_eEEPENTRY eEEPROMEntry, UInt32 dwTimeout)
        {
            return (ECError)CEcWrapper.ecSetBusCnfReadProp(m_dwMasterInstanceId, eEEPROMEntry, dwTimeout);
        }

        /// <summary>Restart Bus Scan.</summary>
        /// <param name="dwTimeout">Timeout [msec]</param>
        /// <returns>Result of the operation.</returns>
        public ECError RestartScanBus(UInt32 dwTimeout)
        {
            return this._RestartScanBus(dwTimeout, false, false);
        }

        /// <summary>Restart Bus Scan.</summary>
        /// <param name="dwTimeout">Timeout [msec]</param>
        /// <param name="bReadRevisionNo">true: include revision number in slave compare check</param>
        /// <param name="bReadSerialNo">true: include serial number in slave compare check</param>
        /// <returns>Result of the operation.</returns>
        public ECError RestartScanBus(UInt32 dwTimeout, bool bReadRevisionNo, bool bReadSerialNo)
        {
            return this._RestartScanBus(dwTimeout, bReadRevisionNo, bReadSerialNo);
        }

        /// <summary>Initiate bus scanning, blocking (DN version of emScanBus, combines SetScanBusEnable / SetScanBusStatus).</summary>
        /// <param name="eScanBusResult">Product result of the scan operation</param>
        /// <param name="dwTimeout">Max. dwTimeout to wait for scan to complete [msec]</param>
        /// <returns>Result of the operation.</returns>
        public ECError DoBusScan(out ECScanBus eScanBusResult, UInt32 dwTimeout)
        {
            ECError eScanBusRes;
            ECError eRes = DoBusScan(dwTimeout, out eScanBusRes);
            eScanBusResult = (ECScanBus)eScanBusRes;
            return eRes;
        }

        /// <summary>Initiate bus scanning, blocking (DN version of emScanBus, combines SetScanBusEnable / SetScanBusStatus).</summary>
        /// <param name="dwTimeout">Max. dwTimeout to wait for scan to complete [msec]</param>
        /// <param name="eScanBusResult">Product result of the scan operation</param>
        /// <returns>Result of the operation.</returns>
        public ECError DoBusScan(UInt32 dwTimeout, out ECError eScanBusResult)
        {
            Stopwatch watch = new Stopwatch();
            // EC_NOTFOUND is the sentinel for no result yet; the result field is filled in
            // elsewhere when the scan finishes, and this loop watches for that change.
            eScanBusResult = ECError.EC_NOTFOUND;
            m_eLastScanBusRes = ECError.EC_NOTFOUND;
            // Enabling the scan is asynchronous; its outcome is polled below within the same
            // dwTimeout.
            ECError eRes = (ECError)CEcWrapper.ecSetScanBusEnable(m_dwMasterInstanceId, dwTimeout);
            if (eRes != ECError.EC_NOERROR)
            {
                eScanBusResult = ECError.EC_NOTFOUND;
                return eRes;
            }
            watch.Start();
            while (watch.ElapsedMilliseconds < dwTimeout)
            {
                // The sentinel is reset on each poll so that only a result set after this request
                // counts.
                m_eLastScanBusRes = ECError.EC_NOTFOUND;
                eRes = (ECError)CEcWrapper.ecSetScanBusStatus(m_dwMasterInstanceId);
                // EC_BUSY means the master cannot yet take the status request, so it is retried
                // every 50 ms until the time runs out.
                if (eRes == ECError.EC_BUSY)
                {
                    System.Threading.Thread.Sleep(50);
                    continue;
                }
                else if (eRes != ECError.EC_NOERROR)
                {
                    eScanBusResult = eRes;
                    return eRes;
                }
                else // EC_NOERROR
                {
                    while (watch.ElapsedMilliseconds < dwTimeout)
                    {
                        // Waits for the scan result to arrive, polling every 10 ms against the
                        // same stopwatch, so the total wait never goes past dwTimeout.
                        if (m_eLastScanBusRes != ECError.EC_NOTFOUND)
                        {
                            eScanBusResult = m_eLastScanBusRes;
                            return ECError.EC_NOERROR;
                        }
                        System.Threading.Thread.Sleep(10);
                    }
                    break;
                }
            }
            // Elapsed time equal to the timeout exactly drops through to EC_ERROR instead of
            // EC_TIMEOUT.
            if (watch.ElapsedMilliseconds > dwTimeout)
            {
                eScanBusResult = ECError.EC_NOTFOUND;
                return ECError.EC_TIMEOUT;
            }
            return ECError.EC_ERROR;
        }

        /// <summary>Returns slave information from scanned topology.</summary>
        /// <param name="wAutoIncAddr">Slave auto increment address (of first slave is 0x0000, of second slave is 0xFFFF etc.)</param>
        /// <param name="oSlaveInfoDesc">Slave information</param>
        /// <returns>Result of the operation.</returns>
        public ECError GetBusScanSlaveInfoDesc(Int16 wAutoIncAddr, out DN_EC_T_SB_SLAVEINFO_DESC oSlaveInfoDesc)
        {
            oSlaveInfoDesc = new DN_EC_T_SB_SLAVEINFO_DESC();
            InternalTypes.SDN_EC_T_SB_SLAVEINFO_DESC oSDN = (InternalTypes.SDN_EC_T_SB_SLAVEINFO_DESC)InternalTypes.CEcWrapperTypes.Conv(oSlaveInfoDesc);
            // The caller's struct is converted so the native side fills an interop layout of it,
            // which is then converted back.
            ECError eRetVal = InternalTypes.CEcWrapperTypes.ConvResAsError(CEcWrapper.ecGetBusScanSlaveInfoDesc(m_dwMasterInstanceId, wAutoIncAddr, ref oSDN));
            oSlaveInfoDesc = (DN_EC_T_SB_SLAVEINFO_DESC)InternalTypes.CEcWrapperTypes.Conv(oSDN);
            return eRetVal;
        }

        /// <summary>Returns scan bus status information.</summary>
        /// <param name="oSbStatus">Scan status information</param>
        /// <returns>Result of the operation.</returns>
        public ECError GetScanBusStatus(out DN_EC_T_SB_STATUS_NTFY_DESC oSbStatus)
        {
            oSbStatus = new DN_EC_T_SB_STATUS_NTFY_DESC();
            InternalTypes.SDN_EC_T_SB_STATUS_NTFY_DESC oSDN = (InternalTypes.SDN_EC_T_SB_STATUS_NTFY_DESC)InternalTypes.CEcWrapperTypes.Conv(oSbStatus);
            ECError eRetVal = InternalTypes.CEcWrapperTypes.ConvResAsError(CEcWrapper.ecGetScanBusStatus(m_dwMasterInstanceId, ref oSDN));
            oSbStatus = (DN_EC_T_SB_STATUS_NTFY_DESC)InternalTypes.CEcWrapperTypes.Conv(oSDN);
            return eRetVal;
        }
        
        /// <summary>Returns scan bus status information.</summary>
        /// <param name="oSbStatus">Scan status information</param>
        /// <returns>Result of the operation.</returns>
        public ECError GetScanBusStatus(out SB_STATUS_NTFY_DESC oSbStatus)
        {
            DN_EC_T_SB_STATUS_NTFY_DESC oNativeSbStatus = new DN_EC_T_SB_STATUS_NTFY_DESC();
            ECError iErr = GetScanBusStatus(out oNativeSbStatus);
            oSbStatus = new SB_STATUS_NTFY_DESC();
            // Only the result code and slave count are carried over into the simpler descriptor.
            oSbStatus.eResultCode = (ECScanBus)oNativeSbStatus.dwResultCode;
            oSbStatus.dwSlaveCount = oNativeSbStatus.dwSlaveCount;
            return iErr;
        }

        /// <summary>Retrieve a CoE object dictionary list (blocking)</summary>
        /// <param name="wFixedAddr">Fixed address</param>
        /// <param name="eListType">List type</param>
        /// <param name="pList">List of object indices (pass array to receive)</param>
        /// <param name="dwLen">Length of list</param>
        /// <param name="pdwOutLen">Actualy out count</param>
        /// <param name="dwTimeout">Timeout in ms</param>
        /// <returns>Result of the operation.</returns>
        public ECError CoeGetODList(UInt16 wFixedAddr, DN_EC_T_COE_ODLIST_TYPE eListType, out UInt16[] pList, UInt32 dwLen, out UInt32 pdwOutLen, UInt32 dwTimeout)
        {
            // The fixed address is resolved to a slave id here, and the result is passed on
            // without checking it.
            return this.CoeGetODList2(CEcWrapper.ecGetSlaveId(m_dwMasterInstanceId, wFixedAddr), eListType, out pList, dwLen, out pdwOutLen, dwTimeout);
        }

        /// <summary>Retrieve a ÓbjectDescription (blocking)</summary>
        /// <param name="wFixedAddr">Fixed address</param>
        /// <param name="wIndex">Index of object</param>
        /// <param name="oObjDesc">Object description</param>
        /// <param name="dwTimeout">Timeout in ms</param>
        /// <returns>Result of the operation.</returns>
        public ECError CoeGetObjectDesc(UInt16 wFixedAddr, UInt16 wIndex, out DN_EC_T_COE_OBDESC oObjDesc, UInt32 dwTimeout)
        {
            return this.CoeGetObjectDesc2(CEcWrapper.ecGetSlaveId(m_dwMasterInstanceId, wFixedAddr), wIndex, out oObjDesc, dwTimeout);
        }

        /// <summary>Retrieve a EntryDescription (blocking)</summary>
        /// <param name="wFixedAddr">Fixed address</param>
        /// <param name="wIndex">Index of entry</param>
        /// <param name="bySubIndex">SubIndex of entry</param>
        /// <param name="byValueInfoType">ValueInfo type to be fetched</param>
        /// <param name="oEntryDesc">Entry description</param>
        /// <param name="dwTimeout">Timeout in ms</param>
        /// <returns>Result of the operation.</returns>
        public ECError CoeGetEntryDesc(UInt16 wFixedAddr, UInt16 wIndex, byte bySubIndex, byte byValueInfoType, out DN_EC_T_COE_ENTRYDESC oEntryDesc, UInt32 dwTimeout)
        {
            return this.CoeGetEntryDesc2(CEcWrapper.ecGetSlaveId(m_dwMasterInstanceId, wFixedAddr), wIndex, bySubIndex, byValueInfoType, out oEntryDesc, dwTimeout);
        }

        /// <summary>Retrieve a CoE object dictionary list via slave ID (blocking)</summary>
        /// <param name="eListType">List type</param>
        /// <param name="pList">List of object indices (pass array to receive)</param>
        /// <param name="dwLen">Length of list</param>
        /// <param name="pdwOutLen">Actualy out count</param>
        /// <param name="dwTimeout">Timeout in ms</param>
        /// <param name="dwSlaveId">Slave Id</param>
        /// <returns>Result of the operation.</returns>
        public ECError CoeGetODList2(UInt32 dwSlaveId, DN_EC_T_COE_ODLIST_TYPE eListType, out UInt16[] pList, UInt32 dwLen, out UInt32 pdwOutLen, UInt32 dwTimeout)
        {
            pList = new UInt16[dwLen];
            pdwOutLen = 0;
            // The array is pinned so the native side can write the indices straight into it; dwLen
            // is both the array size and the limit passed in.
            GCHandle oGcHandle0 = GCHandle.Alloc(pList, GCHandleType.Pinned);
            IntPtr ipListOut = oGcHandle0.AddrOfPinnedObject();
            // Every request takes a fresh transfer id from the shared counter, which is not
            // synchronised.
            ECError eRes = (ECError)CEcWrapper.ecCoeGetODList2(m_dwMasterInstanceId, m_dwClientId, m_dwUniqueTransferId++, dwSlaveId, eListType, 
                                                               ipListOut, dwLen, ref pdwOutLen, dwTimeout);
            // The array always has dwLen elements; only the first pdwOutLen of them are valid.
            oGcHandle0.Free();
            return eRes;
        }

        /// <summary>Retrieve a ObjectDescription (blocking) via slave ID</summary>
        /// <param name="wIndex">Index of object</param>
        /// <param name="oObjDesc">Object description</param>
        /// <param name="dwTimeout">Timeout in ms</param>
        /// <param name="dwSlaveId">Slave Id</param>
        /// <returns>Result of the operation.</returns>
        public ECError CoeGetObjectDesc2(UInt32 dwSlaveId, UInt16 wIndex, out DN_EC_T_COE_OBDESC oObjDesc, UInt32 dwTimeout)
        {
            oObjDesc = new DN_EC_T_COE_OBDESC();
            IntPtr pMbxTfer = IntPtr.Zero;
            // A 256-byte transfer object is created for this one request and deleted on every path
            // after it was created.
            ECError eRes = MbxTferCreate(256, out pMbxTfer);
            if (eRes == ECError.EC_NOERROR)
            {
                eRes = CoeGetObjectDescReq(pMbxTfer, dwSlaveId, wIndex, out oObjDesc, dwTimeout);
                if (eRes == ECError.EC_NOERROR)
                {
                    MbxTferDelete(pMbxTfer);
                    return ECError.EC_NOERROR;
                }
                else
                {
                    MbxTferDelete(pMbxTfer);
                    return eRes;
                }
            }
            else
                return eRes;
        }

        /// <summary>Request a ObjectDescription (blocking) via slave ID</summary>
        /// <param name="pMbxTfer">Mailbox transfer object</param>
        /// <param name="wIndex">Index of object</param>
        /// <param name="oObjDesc">Object description</param>
        /// <param name="dwTimeout">Timeout in ms</param>
        /// <param name="dwSlaveId">Slave Id</param>
        /// <returns>Result of the operation.</returns>
        public ECError CoeGetObjectDescReq(System.IntPtr pMbxTfer, UInt32 dwSlaveId, UInt16 wIndex, out DN_EC_T_COE_OBDESC oObjDesc, UInt32 dwTimeout)
        {
            oObjDesc = new DN_EC_T_COE_OBDESC();
            InternalTypes.SDN_EC_T_COE_OBDESC oSDN = (InternalTypes.SDN_EC_T_COE_OBDESC)InternalTypes.CEcWrapperTypes.Conv(oObjDesc);
            ECError eRetVal = InternalTypes.CEcWrapperTypes.ConvResAsError(CEcWrapper.ecCoeGetObjectDescReq(
                m_dwMasterInstanceId, m_dwClientId, m_dwUniqueTransferId++, pMbxTfer, dwSlaveId, wIndex, ref oSDN, dwTimeout));
            oObjDesc = (DN_EC_T_COE_OBDESC)InternalTypes.CEcWrapperTypes.Conv(oSDN);
            return eRetVal;
        }

        /// <summary>Retrieve a EntryDescription (blocking) via slave ID</summary>
        /// <param name="wIndex">Index of entry</param>
        /// <param name="bySubIndex">SubIndex of entry</param>
        /// <param name="byValueInfoType">ValueInfo type to be fetched</param>
        /// <param name="oEntryDesc">Entry description</param>
        /// <param name="dwTimeout">Timeout in ms</param>
        /// <param name="dwSlaveId">Slave Id</param>
        /// <returns>Result of the operation.</returns>
        public ECError CoeGetEntryDesc2(UInt32 dwSlaveId, UInt16 wIndex, byte bySubIndex, byte byValueInfoType, out DN_EC_T_COE_ENTRYDESC oEntryDesc, UInt32 dwTimeout)
        {
            oEntryDesc = new DN_EC_T_COE_ENTRYDESC();
            IntPtr pMbxTfer = IntPtr.Zero;
            // The same 256-byte single-use transfer object as in CoeGetObjectDesc2.
            ECError eRes = MbxTferCreate(256, out pMbxTfer);
            if (eRes == ECError.EC_NOERROR)
            {
                eRes = CoeGetEntryDescReq(pMbxTfer, dwSlaveId, wIndex, bySubIndex, byValueInfoType, out oEntryDesc, dwTimeout);
                if (eRes == ECError.EC_NOERROR)
                {
                    MbxTferDelete(pMbxTfer);
                    return ECError.EC_NOERROR;
                }
                else
                {
                    MbxTferDelete(pMbxTfer);
                    return eRes;
                }
            }
            else
                return eRes;
        }

        /// <summary>Request a EntryDescription (blocking) via slave ID</summary>
        /// <param name="pMbxTfer">Mailbox transfer object</param>
        /// <param name="wIndex">Index of entry</param>
        /// <param name="bySubIndex">SubIndex of entry</param>
        /// <param name="byValueInfoType">ValueInfo type to be fetched</param>
        /// <param name="oEntryDesc">Entry description</param>
        /// <param name="dwTimeout">Timeout in ms</param>
        /// <param name="dwSlaveId">Slave Id</param>
        /// <returns>Result of the operation.</returns>
        public ECError CoeGetEntryDescReq(System.IntPtr pMbxTfer, UInt32 dwSlaveId, UInt16 wIndex, byte bySubIndex, byte byValueInfoType, out DN_EC_T_COE_ENTRYDESC oEntryDesc, UInt32 dwTimeout)
        {
            oEntryDesc = new DN_EC_T_COE_ENTRYDESC();
            InternalTypes.SDN_EC_T_COE_ENTRYDESC oSDN = (InternalTypes.SDN_EC_T_COE_ENTRYDESC)InternalTypes.CEcWrapperTypes.Conv(oEntryDesc);
            ECError eRetVal = InternalTypes.CEcWrapperTypes.ConvResAsError(CEcWrapper.ecCoeGetEntryDescReq(
                m_dwMasterInstanceId, m_dwClientId, m_dwUniqueTransferId++, pMbxTfer, dwSlaveId, wIndex, bySubIndex, byValueInfoType, ref oSDN, dwTimeout));
            oEntryDesc = (DN_EC_T_COE_ENTRYDESC)InternalTypes.CEcWrapperTypes.Conv(oSDN);
            return eRetVal;
        }

        /// <summary>Create mailbox transfer object with buffer size for input and output</summary>
        /// <param name="dwBufferSize">Maximum buffer size</param>
        /// <param name="pMbxTfer">Mailbox transfer object</param>
        /// <returns>Result of the operation.</returns>
        public ECError MbxTferCreate(UInt32 dwBufferSize, out System.IntPtr pMbxTfer)
        {
            pMbxTfer = IntPtr.Zero;
            return (ECError)CEcWrapper.ecMbxTferCreate3(m_dwMasterInstanceId, dwBufferSize, ref pMbxTfer);
        }

        /// <summary>Create mailbox transfer object with buffer size for input and output</summary>
        /// <param name="dwBufferSize">Maximum buffer size</param>
        /// <param name="pMbxTfer">Mailbox transfer object</param>
        /// <returns>Result of the operation.</returns>
        public ECError MbxTferCreate2(UInt32 dwBufferSize, out System.IntPtr pMbxTfer)
        {
            pMbxTfer = IntPtr.Zero;
            // Unlike MbxTferCreate, this variant links the transfer to the client and consumes a
            // transfer id.
            return (ECError)CEcWrapper.ecMbxTferCreate2(m_dwMasterInstanceId, m_dwClientId, m_dwUniqueTransferId++, dwBufferSize, ref pMbxTfer);
        }

        /// <summary>Wait for mailbox transfer to complete</summary>
        /// <param name="pMbxTfer">Mailbox transfer object</param>
        /// <returns>Result of the operation.</returns>
        public ECError MbxTferWait(System.IntPtr pMbxTfer)
        {
            return (ECError)CEcWrapper.ecMbxTferWait(m_dwMasterInstanceId, pMbxTfer);
        }

        /// <summary>Get mailbox transfer pointer to internal data buffer</summary>
        /// <param name="pMbxTfer">Mailbox transfer object</param>
        /// <param name="abyData">pointer to mailbox transfer application data</param>
        /// <param name="dwDataLen">length of mailbox transfer application data</param>
        /// <returns>Result of the operation.</returns>
        public ECError MbxTferCopy(System.IntPtr pMbxTfer, byte[] abyData, UInt32 dwDataLen)
        {
            return (ECError)CEcWrapper.ecMbxTferCopy(m_dwMasterInstanceId, pMbxTfer, abyData, dwDataLen);
        }

        /// <summary>Get mailbox transfer pointer to internal data buffer</summary>
        /// <param name="pMbxTfer">Mailbox transfer object</param>
        /// <param name="abyData">pointer to mailbox transfer application data</param>
        /// <param name="dwDataLen">length of mailbox transfer application data</param>
        /// <param name="pdwOutDataLen">number of output bytes</param>
        /// <returns>Result of the operation.</returns>
        public ECError MbxTferCopy2(System.IntPtr pMbxTfer, byte[] abyData, UInt32 dwDataLen, out UInt32 pdwOutDataLen)
        {
            pdwOutDataLen = 0;
            return (ECError)CEcWrapper.ecMbxTferCopy2(m_dwMasterInstanceId, pMbxTfer, abyData, dwDataLen, ref pdwOutDataLen);
        }
        
        /// <summary>Notify Application, send Notification and receive response from Application</summary>
        /// <param name="dwCode">notification code</param>
        /// <param name="pInData">pointer to incoming data</param>
        /// <param name="wDataLen">length of incoming data</param>
        /// <param name="pOutData">pointer to outgoing data</param>
        /// <param name="wOutLen">length of outgoing data buffer</param>
        /// <param name="pdwOutDataLen">length of outgoing data</param>
        /// <returns>Result of the operation.</returns>
        public ECError NotifyApp(UInt32 dwCode, ref byte[] pInData, UInt16 wDataLen, out byte[] pOutData, UInt16 wOutLen, out UInt32 pdwOutDataLen)
        {
            // The output array is allocated here at wOutLen bytes; only pdwOutDataLen of them are
            // filled.
            pOutData = new byte[wOutLen];
            pdwOutDataLen = 0;
            return (ECError)CEcWrapper.ecNotifyApp2(m_dwMasterInstanceId, dwCode, pInData, wDataLen, pOutData, wOutLen, ref pdwOutDataLen);
        }

        /// <summary>Read identification value of fixed address slave using defined identification method.</summary>
        /// <param name="wFixedAddr">Slave's fixed address</param>
        public void ReadIdentifyObj(UInt16 wFixedAddr)
        {
            CEcWrapper.ecReadIdentifyObj(m_dwMasterInstanceId, wFixedAddr);
        }

        /// <summary>Sends a debug message to the master (which will forward it to netLOGGER). Expects the message parameter as UTF8 input.</summary>
        public bool AddDbgMsg(string strDbgMsg)
        {
            // The native call's result is not used; this always returns true.
            CEcWrapper.ecOsDbgMsg(strDbgMsg);
            return true;
        }

        /// <summary>Retrieve slave information.</summary>
        /// <param name="oReq">Request</param>
        /// <param name="oRes">Response</param>
        /// <returns>Result of the operation.</returns>
        public ECError GetSlaveInfoEx(SB_SLAVEINFO_REQ_DESC oReq, out SB_SLAVEINFO_RES_DESC oRes)
        {
            oRes = new SB_SLAVEINFO_RES_DESC();
            InternalTypes.SDN_SB_SLAVEINFO_REQ_DESC oSDNReq = (InternalTypes.SDN_SB_SLAVEINFO_REQ_DESC)InternalTypes.CEcWrapperTypes.Conv(oReq);
            InternalTypes.SDN_SB_SLAVEINFO_RES_DESC oSDNRes = (InternalTypes.SDN_SB_SLAVEINFO_RES_DESC)InternalTypes.CEcWrapperTypes.Conv(oRes);
            ECError eRetVal = InternalTypes.CEcWrapperTypes.ConvResAsError(            
            	CEcWrapper.ecGetSlaveInfoEx(m_dwMasterInstanceId, ref oSDNReq, ref oSDNRes));
            oRes = (SB_SLAVEINFO_RES_DESC)InternalTypes.CEcWrapperTypes.Conv(oSDNRes);
            return eRetVal;
        }

        /// <summary>Register all platform specific slave networking statistics for further collection.</summary>
        /// <returns>Result of the operation.</returns>
        public ECError ForceSlvStatCollection()
        {
        	return InternalTypes.CEcWrapperTypes.ConvResAsError(
            	CEcWrapper.ecForceSlvStatCollection(m_dwMasterInstanceId));
        }

        /// <summary>Retrieve all slave networking statistics of one slave.</summary>
        /// <param name="dwSlaveId">Slave Id</param>
        /// <param name="oStatistics">Slave statistics</param>
        /// <returns>Result of the operation.</returns>
        public ECError GetSlvStatistics(UInt32 dwSlaveId, out DN_EC_T_SLVSTATISTICS_DESC oStatistics)
        {
            oStatistics = new DN_EC_T_SLVSTATISTICS_DESC();
            InternalTypes.SDN_EC_T_SLVSTATISTICS_DESC oSDN = (InternalTypes.SDN_EC_T_SLVSTATISTICS_DESC)InternalTypes.CEcWrapperTypes.Conv(oStatistics);
            ECError eRetVal = InternalTypes.CEcWrapperTypes.ConvResAsError(
                CEcWrapper.ecGetSlvStatistics(m_dwMasterInstanceId, dwSlaveId, ref oSDN));
            oStatistics = (DN_EC_T_SLVSTATISTICS_DESC)InternalTypes.CEcWrapperTypes.Conv(oSDN);
            return eRetVal;
        }

        /// <summary>Get Cyclic Configuration Information.</summary>
        /// <param name="oCyclicConfigInfo">Information of cyclic entries</param>
        /// <returns>Result of the operation.</returns>
        public ECError GetCyclicConfigInfo(out DN_EC_T_CYC_CONFIG_DESC[] oCyclicConfigInfo)
        {
            oCyclicConfigInfo = null;
            ECError eRetVal = ECError.EC_INVALIDPARM;
            UInt32 dwIdx = 0;
            do
            {
                InternalTypes.SDN_EC_T_CYC_CONFIG_DESC oCfgInfo;
                oCfgInfo = new InternalTypes.SDN_EC_T_CYC_CONFIG_DESC();
                // Entries are read by index starting at 0; the array is sized from the count
                // carried in the first successful entry.
                eRetVal = (ECError)CEcWrapper.ecGetCyclicConfigInfo(m_dwMasterInstanceId, dwIdx, ref oCfgInfo);
                if (eRetVal == ECError.EC_NOERROR)
                {
                    if (oCyclicConfigInfo == null)
                    {
                        oCyclicConfigInfo = new DN_EC_T_CYC_CONFIG_DESC[oCfgInfo.dwNumCycEntries];
                    }

                    // assign array element
                    oCyclicConfigInfo[dwIdx] = (DN_EC_T_CYC_CONFIG_DESC)InternalTypes.CEcWrapperTypes.Conv(oCfgInfo);

                    dwIdx++;
                }
            } while (eRetVal == ECError.EC_NOERROR);

            // EC_INVALIDINDEX marks the end of the list and counts as success; if index 0 already
            // fails this way, the array stays null.
            if (eRetVal == ECError.EC_INVALIDINDEX)
            {
                // last index reached
                return ECError.EC_NOERROR;
            }
            else
            {
                return eRetVal;
            }
        }

        /// <summary>Controls whether all or only some slaves need to be in target state</summary>
        /// <param name="bAllSlavesMustReachState">true -> all, false -> some</param>
        public ECError SetAllSlavesMustReachState(bool bAllSlavesMustReachState)
        {
            return (ECError)CEcWrapper.ecSetAllSlavesMustReachState(m_dwMasterInstanceId, bAllSlavesMustReachState);
        }

        /// <summary>Allow additional data types, such as DINT, UDINT, REAL, etc in SMARTVIEW</summary>
        /// <param name="bAdditionalVariablesForSpecificDataTypes">true -> add variables, false -> do not add variables</param>
        public ECError SetAdditionalVariablesForSpecificDataTypesEnabled(bool bAdditionalVariablesForSpecificDataTypes)
        {
            return (ECError)CEcWrapper.ecSetAdditionalVariablesForSpecificDataTypesEnabled(m_dwMasterInstanceId, bAdditionalVariablesForSpecificDataTypes);
        }

        /// <summary>Controls whether a certain notification code is sent upwards through the Notification Callback. Use dwClientId = 0 to control internal notifications</summary>
        /// <param name="tNotifyCode">Notification code</param>
        /// <param name="dwClientId">Client Id</param>
        /// <param name="bEnable">true: enable, false: disable</param>
        public ECError EnableNotification(UInt32 dwClientId, DN_NotifyCode tNotifyCode, bool bEnable)
        {
            return (ECError)CEcWrapper.ecEnableNotification(m_dwMasterInstanceId, dwClientId, (UInt32)tNotifyCode, bEnable);
        }

        /// <summary>Adds / removes a notification to the notification throttling queue. Subsequent calls of Notify() will silently drop these Notifications for a certain time</summary>
        /// <param name="tNotifyCode">Notification code. Specify DN_NotifyCode.Unspecified to remove a possibly existing throttling</param>
        /// <param name="dwTimeout">Time in msec to block this notification (will be reset on each notification)</param>
        public ECError ThrottleNotification(DN_NotifyCode tNotifyCode, UInt32 dwTimeout)
        {
            // remove possibly existing entry first
            foreach (ThrottleElem oItem in m_cThrottleQueue)
            {
                if (oItem.tNotifyCode == tNotifyCode)
                {
                    // Leaving the loop right after Remove avoids going on through a collection
                    // that has just been changed.
                    m_cThrottleQueue.Remove(oItem);
                    break;
                }
            }

            // add new throttling entry
            ThrottleElem cElem = new ThrottleElem();
            cElem.tNotifyCode = tNotifyCode;
            // A last-seen time of 0 means the first notification after this always goes through.
            cElem.nLastSeen = 0;
            cElem.dwTimeout = dwTimeout;
            m_cThrottleQueue.Add(cElem);

            return ECError.EC_NOERROR;
        }

        /// <summary>Checks whether a notification is throttled and thus will be dropped</summary>
        /// <param name="tNotifyCode">Notification code for which throtteling shall be checked</param>
        private bool IsThrottledNotification(DN_NotifyCode tNotifyCode)
        {
            foreach (ThrottleElem oItem in m_cThrottleQueue)
            {
                if (oItem.tNotifyCode == tNotifyCode)
                {
                    // get current time stamp
                    long nStampNow = (long)(DateTime.Now - DATE_SINCE_1970).TotalMilliseconds;
                    
                    // get last stamp (which will be updated if necessary)
                    long nStampLast = oItem.nLastSeen;
                    // A notification inside the window is dropped without moving the window
                    // forward, so the timeout counts from the last one let through; for example,
                    // with dwTimeout 1000 and one let through at t, the next passes at t+1000 or
                    // later.
                    if (nStampLast + oItem.dwTimeout > nStampNow)
                    {
                        return true;
                    }
                    else
                    {
                        oItem.nLastSeen = nStampNow;
                        return false;
                    }
                }
            }

            return false;
        }

        /// <summary>Communicates with the master via IoControl interface.</summary>
        /// <param name="dwCode">Control code for command</param>
        /// <param name="pbyInBuf">Input buffer</param>
        /// <param name="dwInBufSize">Input buffer size [Byte]</param>
        /// <param name="pbyOutBuf">Output buffer</param>
        /// <param name="dwOutBufSize">Output buffer size [Byte]</param>
        /// <param name="pdwNumOutData">Output data size [Byte]</param>
        ///<returns>Result of the operation.</returns>
        public ECError IoControl(UInt32 dwCode, byte[] pbyInBuf, UInt32 dwInBufSize, out byte[] pbyOutBuf, UInt32 dwOutBufSize, out UInt32 pdwNumOutData)
        {
            pbyOutBuf = new byte[dwOutBufSize];
            pdwNumOutData = 0;
            // Both buffers stay pinned across the native call and are freed in the same order
            // afterwards; a null pbyInBuf gets pinned as a zero address.
            GCHandle oGcHandle0 = GCHandle.Alloc(pbyInBuf, GCHandleType.Pinned);
            IntPtr ipPointerToByteIn = oGcHandle0.AddrOfPinnedObject();
            GCHandle oGcHandle1 = GCHandle.Alloc(pbyOutBuf, GCHandleType.Pinned);
            IntPtr ipPointerToByteOut = oGcHandle1.AddrOfPinnedObject();
            // Only pdwNumOutData bytes of pbyOutBuf are valid; the rest keeps its zero start
            // value.
            ECError eRes = (ECError)CEcWrapper.ecIoControl3(m_dwMasterInstanceId, dwCode, ipPointerToByteIn, dwInBufSize,
                                                           ref ipPointerToByteOut, dwOutBufSize, ref pdwNumOutData);
            oGcHandle0.Free();
            oGcHandle1.Free();
            return eRes;
        }

        /// <summary>Upload cyclic MasterOD entries.</summary>
        /// <param name="wObIndex">Index of Object</param>
        /// <param name="dwTimeout">Job timeout</param>
        /// <param name="pobjMasterOd">Response structure</param>
        /// <returns>Result of the operation.</returns>
        public ECError SdoUploadMasterOd(UInt16 wObIndex, UInt32 dwTimeout, out Object pobjMasterOd)
        {
            pobjMasterOd = null;
            Object objMasterOd = InternalTypes.CEcWrapperTypes.ConvMasterOdData(wObIndex);
            if (objMasterOd == null)
            {
                return ECError.EC_INVALIDPARM;
            }
            // The buffer is sized from the managed struct chosen by wObIndex, so the native side
            // can never write more than one such struct; the native call is given that same size
            // as its limit.
            UInt32 dwAllocateBytes = (UInt32)Marshal.SizeOf(objMasterOd); // Get the size of the struct
            byte[] abyResponse = new byte[dwAllocateBytes];
            ECError eRet = (ECError)CEcWrapper.ecSdoUploadMasterOd(m_dwMasterInstanceId, wObIndex, dwTimeout, abyResponse, dwAllocateBytes);
            // The response bytes are copied to unmanaged memory only so PtrToStructure can lay
            // them out as the struct type; the block is freed right after, and the struct is built
            // even when eRet reports failure.
            IntPtr ptrResponse = Marshal.AllocHGlobal(abyResponse.Length);
            Marshal.Copy(abyResponse, 0, ptrResponse, abyResponse.Length);
            pobjMasterOd = InternalTypes.CEcWrapperTypes.Conv(Marshal.PtrToStructure(ptrResponse, objMasterOd.GetType()));
            Marshal.FreeHGlobal(ptrResponse);
            return eRet;
        }

        /// <summary>Read from Slaves EEPRom.</summary>
        /// <param name="bFixedAddressing">Fixed addressing</param>
        /// <param name="wSlaveAddress">Slave address</param>
        /// <param name="wEEPRomStartOffset">EEPRom start offset</param>
        /// <param name="pwReadData">Read EEPRom content</param>
        /// <param name="dwReadLen">Read length</param>
        /// <param name="pdwNumOutData">Number of output bytes</param>
        /// <param name="dwTimeout">Timeout</param>
        /// <returns>Result of the operation.</returns>
        public ECError ReadSlaveEEPRom(bool bFixedAddressing, UInt16 wSlaveAddress, UInt16 wEEPRomStartOffset,
                                       byte[] pwReadData, UInt32 dwReadLen, out UInt32 pdwNumOutData, UInt32 dwTimeout)
        {
            pdwNumOutData = 0;
            // The buffer must hold at least dwReadLen bytes; native code writes whole words, so a
            // buffer too short for them is read through a padded copy.
            if (pwReadData == null || pwReadData.Length==0 || pwReadData.Length<dwReadLen)
                return ECError.EC_INVALIDPARM;

            byte[] abyNativeData = pwReadData.Length < ((dwReadLen + 1) / 2) * 2 ? new byte[((dwReadLen + 1) / 2) * 2] : pwReadData;
            GCHandle oGcHandle0 = GCHandle.Alloc(abyNativeData, GCHandleType.Pinned);
            IntPtr ipNativePwReadData = oGcHandle0.AddrOfPinnedObject();
            ECError eRet;
            UInt32 dwNumOutData =0;
            eRet = (ECError)CEcWrapper.ecReadSlaveEEPRom(m_dwMasterInstanceId, bFixedAddressing, wSlaveAddress, wEEPRomStartOffset,
                                               ipNativePwReadData,  (dwReadLen+1)/2, ref dwNumOutData, dwTimeout);
            // The returned word count is turned back into bytes and capped at dwReadLen, so an odd
            // length never reports the padding byte; for example, 3 words read with dwReadLen 5
            // gives 5, not 6.
            pdwNumOutData = dwNumOutData * 2 < dwReadLen ? dwNumOutData * 2 : dwReadLen;
            oGcHandle0.Free();
            if (abyNativeData != pwReadData)
                Array.Copy(abyNativeData, pwReadData, (int)dwReadLen);
            return eRet;
        }

        /// <summary>Write into Slaves EEPRom.</summary>
        /// <param name="bFixedAddressing">Fixed addressing</param>
        /// <param name="wSlaveAddress">Slave address</param>
        /// <param name="wEEPRomStartOffset">EEPRom start offset</param>
        /// <param name="pwWriteData">EEPRom content to be written</param>
        /// <param name="dwWriteLen">Write length</param>
        /// <param name="dwTimeout">Timeout</param>
        /// <returns>Result of the operation.</returns>
        public ECError WriteSlaveEEPRom(bool bFixedAddressing, UInt16 wSlaveAddress, UInt16 wEEPRomStartOffset,
                                       byte[] pwWriteData, UInt32 dwWriteLen, UInt32 dwTimeout)
        {
            if (pwWriteData == null || pwWriteData.Length == 0)
                return ECError.EC_INVALIDPARM;

            byte[] abyNativeData = pwWriteData.Length < ((dwWriteLen + 1) / 2) * 2 ? new byte[((dwWriteLen + 1) / 2) * 2] : pwWriteData;
            if (abyNativeData != pwWriteData)
                Array.Copy(pwWriteData, abyNativeData, pwWriteData.Length);
            GCHandle oGcHandle0 = GCHandle.Alloc(abyNativeData, GCHandleType.Pinned);
            IntPtr ipNativePwWriteData = oGcHandle0.AddrOfPinnedObject();
            ECError eRet = (ECError)CEcWrapper.ecWriteSlaveEEPRom(m_dwMasterInstanceId, bFixedAddressing, 
                     wSlaveAddress, wEEPRomStartOffset, ipNativePwWriteData, (dwWriteLen + 1) / 2, dwTimeout);
            oGcHandle0.Free();
            return eRet;
        }

        /// <summary>Get input process variable information of a slave.</summary>
        /// <param name="bFixedAddress">Fixed addressing</param>
        /// <param name="wSlaveAddress">Slave address</param>
        /// <param name="wNumOfVarsToRead">Number of variables to read</param>
        /// <param name="pSlaveProcVarInfoEntries">Read PROCESS_VAR_INFO entries</param>
        /// <param name="pwReadEntries">Number of output entries</param>
        /// <returns>Result of the operation.</returns>
        public ECError GetSlaveInpVarInfo(bool bFixedAddress, UInt16 wSlaveAddress, UInt16 wNumOfVarsToRead,
                                          out DN_EC_T_PROCESS_VAR_INFO[] pSlaveProcVarInfoEntries, out UInt16 pwReadEntries)
        {
            pSlaveProcVarInfoEntries = null;
            pwReadEntries = 0;
            UInt16 wReadEntries = 0;
            uint dwUnitSize = (uint)Marshal.SizeOf(typeof(InternalTypes.SDN_EC_T_PROCESS_VAR_INFO));
            // Raw bytes for wNumOfVarsToRead native entries; with zero requested, the buffer is
            // empty.
            byte[] bPSlaveProcVarInfoEntries = new byte[dwUnitSize * wNumOfVarsToRead];

            GCHandle oGcHandlePSlaveProcVarInfoEntries = GCHandle.Alloc(bPSlaveProcVarInfoEntries, GCHandleType.Pinned);
            IntPtr ipSlaveProcVarInfoEntries = oGcHandlePSlaveProcVarInfoEntries.AddrOfPinnedObject();

            ECError eRet;
            eRet = (ECError)CEcWrapper.ecGetSlaveInpVarInfo(m_dwMasterInstanceId, bFixedAddress, wSlaveAddress, wNumOfVarsToRead,
                                               ipSlaveProcVarInfoEntries, ref wReadEntries);
            if (eRet==ECError.EC_NOERROR)
            { 
                pSlaveProcVarInfoEntries = new DN_EC_T_PROCESS_VAR_INFO[wReadEntries];
                for(uint i=0; i<wReadEntries; i++)
                {
                    IntPtr ipOutAddress0 = IntPtr.Zero;
                    // Each entry's address is taken through the native helper, using the
                    // marshalled unit size as the stride, and is then copied into a managed struct
                    // while the buffer is still pinned.
                    CEcWrapper.ecGetObjectByIdx(ipSlaveProcVarInfoEntries, i, dwUnitSize, ref ipOutAddress0);
                    pSlaveProcVarInfoEntries[i] = (DN_EC_T_PROCESS_VAR_INFO)InternalTypes.CEcWrapperTypes.Conv(Marshal.PtrToStructure(ipOutAddress0, typeof(InternalTypes.SDN_EC_T_PROCESS_VAR_INFO)));
                }
                pwReadEntries = wReadEntries;
            }
            // The handle is freed only after every entry has been copied out, because the entry
            // addresses point into the pinned array.
            oGcHandlePSlaveProcVarInfoEntries.Free();
            return eRet;
        }
        

        /// <summary>Get output process variable information of a slave.</summary>
        /// <param name="bFixedAddress">Fixed addressing</param>
        /// <param name="wSlaveAddress">Slave address</param>
        /// <param name="wNumOfVarsToRead">Number of variables to read</param>
        /// <param name="pSlaveProcVarInfoEntries">Read PROCESS_VAR_INFO entries</param>
        /// <param name="pwReadEntries">Number of output entries</param>
        /// <returns>Result of the operation.</returns>
        public ECError GetSlaveOutpVarInfo(bool bFixedAddress, UInt16 wSlaveAddress, UInt16 wNumOfVarsToRead,
                                           out DN_EC_T_PROCESS_VAR_INFO[] pSlaveProcVarInfoEntries, out UInt16 pwReadEntries)
        {
            pSlaveProcVarInfoEntries = null;
            pwReadEntries = 0;
            UInt16 wReadEntries = 0;
            uint dwUnitSize = (uint)Marshal.SizeOf(typeof(InternalTypes.SDN_EC_T_PROCESS_VAR_INFO));
            // Sized and read the same way as the input variant; see GetSlaveInpVarInfo.
            byte[] bPSlaveProcVarInfoEntries = new byte[dwUnitSize * wNumOfVarsToRead];

            GCHandle oGcHandlePSlaveProcVarInfoEntries = GCHandle.Alloc(bPSlaveProcVarInfoEntries, GCHandleType.Pinned);
            IntPtr ipSlaveProcVarInfoEntries = oGcHandlePSlaveProcVarInfoEntries.AddrOfPinnedObject();

            ECError eRet;
            eRet = (ECError)CEcWrapper.ecGetSlaveOutpVarInfo(m_dwMasterInstanceId, bFixedAddress, wSlaveAddress, wNumOfVarsToRead,
                                               ipSlaveProcVarInfoEntries, ref wReadEntries);
            if (eRet == ECError.EC_NOERROR)
            {
                pSlaveProcVarInfoEntries = new DN_EC_T_PROCESS_VAR_INFO[wReadEntries];
                for (uint i = 0; i < wReadEntries; i++)
                {
                    IntPtr ipOutAddress0 = IntPtr.Zero;
                    // The entry address comes from the same stride helper; the handle must stay
                    // pinned until the loop ends.
                    CEcWrapper.ecGetObjectByIdx(ipSlaveProcVarInfoEntries, i, dwUnitSize, ref ipOutAddress0);
                    pSlaveProcVarInfoEntries[i] = (DN_EC_T_PROCESS_VAR_INFO)InternalTypes.CEcWrapperTypes.Conv(Marshal.PtrToStructure(ipOutAddress0, typeof(InternalTypes.SDN_EC_T_PROCESS_VAR_INFO)));
                }
                pwReadEntries = wReadEntries;
            }
            oGcHandlePSlaveProcVarInfoEntries.Free();
            return eRet;
        }
        #endregion
    }
}
