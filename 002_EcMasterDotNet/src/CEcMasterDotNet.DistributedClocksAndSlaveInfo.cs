/*
 * Exposes a native master library to .NET as instance methods, one per native entry point, for
 * distributed clocks, slave and topology queries, hot-connect groups, process-variable lookup,
 * port control, and the pass-through and ADS adapter servers. Every method follows the same path:
 * arguments go through CEcWrapperTypes.Conv into local copies, the native function in CEcWrapper
 * is called with m_dwMasterInstanceId first, and the uint it returns is turned into an ECError by
 * ConvResAsError. Values the native side writes come back through local copies that are assigned
 * to the caller's ref or out parameters after the call. The only state the methods share is
 * m_dwMasterInstanceId, which selects the native master instance; any ordering between calls is
 * enforced natively, not here.
 */
using System;
using EcMasterDotNet.InternalTypes;

namespace EcMasterDotNet
{
    public partial class CEcMasterDotNet : IDisposable
    {
        /// <summary>
        /// Takes the client and transfer identifiers along with the slave address and forwards them
        /// unchanged. The single ref flag is both an input and a result: the caller's current value
        /// is passed in, and whatever the native side leaves in it is written back.
        /// </summary>
        public ECError ActiveSlaveEEPRomReq(uint dwClientId, uint dwTferId, bool bFixedAddressing, ushort wSlaveAddress, ref bool pbSlavePDIAccessActive, uint dwTimeout)
        {
            // Each parameter is run through Conv and cast back to its own type, and only these
            // local copies reach the native call. The caller's variables are never handed to
            // native code directly.
            uint dwClientId__CSharp = (uint)CEcWrapperTypes.Conv(dwClientId);
            uint dwTferId__CSharp = (uint)CEcWrapperTypes.Conv(dwTferId);
            bool bFixedAddressing__CSharp = (bool)CEcWrapperTypes.Conv(bFixedAddressing);
            ushort wSlaveAddress__CSharp = (ushort)CEcWrapperTypes.Conv(wSlaveAddress);
            // The local copy starts from the caller's value, so the native side sees it. After the
            // call it is copied back unconditionally, so the caller's flag is overwritten even
            // when the returned ECError reports a failure.
            bool pbSlavePDIAccessActive__CSharp = (bool)CEcWrapperTypes.Conv(pbSlavePDIAccessActive);
            uint dwTimeout__CSharp = (uint)CEcWrapperTypes.Conv(dwTimeout);

//---- dll call ---- Start ---
            uint dwRetVal = CEcWrapper.ecActiveSlaveEEPRomReq(m_dwMasterInstanceId, dwClientId__CSharp, dwTferId__CSharp, bFixedAddressing__CSharp, wSlaveAddress__CSharp, ref pbSlavePDIAccessActive__CSharp, dwTimeout__CSharp);
//---- dll call ---- End ---

            pbSlavePDIAccessActive = pbSlavePDIAccessActive__CSharp;

            // The error is built only after the ref value has been copied back. The caller
            // therefore always gets both the updated flag and the result; check the result before
            // trusting the flag.
            ECError oCallWrapperRes = CEcWrapperTypes.ConvResAsError(dwRetVal);

            return oCallWrapperRes;
        }


        /// <summary>
        /// Takes no arguments beyond the instance id, so only the master selected by
        /// m_dwMasterInstanceId is affected.
        /// </summary>
        public ECError HCAcceptTopoChange()
        {
//---- dll call ---- Start ---
            uint dwRetVal = CEcWrapper.ecHCAcceptTopoChange(m_dwMasterInstanceId);
//---- dll call ---- End ---

            ECError oCallWrapperRes = CEcWrapperTypes.ConvResAsError(dwRetVal);

            return oCallWrapperRes;
        }


        /// <summary>
        /// There is no out parameter here. The only thing that reaches the caller is the native
        /// return value, passed through ConvResAsError like every other status in this class.
        /// </summary>
        public ECError HCGetNumGroupMembers(uint dwGroupIndex)
        {
            uint dwGroupIndex__CSharp = (uint)CEcWrapperTypes.Conv(dwGroupIndex);

//---- dll call ---- Start ---
            uint dwRetVal = CEcWrapper.ecHCGetNumGroupMembers(m_dwMasterInstanceId, dwGroupIndex__CSharp);
//---- dll call ---- End ---

            ECError oCallWrapperRes = CEcWrapperTypes.ConvResAsError(dwRetVal);

            return oCallWrapperRes;
        }


        /// <summary>
        /// adwSlaveId is passed by reference straight to the native side, which writes up to
        /// dwMaxNumSlaveIds ids from there on. dwMaxNumSlaveIds is forwarded unchanged, and the
        /// wrapper does not compare it with the storage it passes.
        /// </summary>
        public ECError HCGetSlaveIdsOfGroup(uint dwGroupIndex, ref uint adwSlaveId, uint dwMaxNumSlaveIds)
        {
            // adwSlaveId is not converted or copied; the caller's own storage is passed by ref.
            // With dwMaxNumSlaveIds = 4, pass the first element of an array of at least four
            // uints, for example ref ids[0], so that every slot the native side may fill exists.
            uint dwGroupIndex__CSharp = (uint)CEcWrapperTypes.Conv(dwGroupIndex);
            uint dwMaxNumSlaveIds__CSharp = (uint)CEcWrapperTypes.Conv(dwMaxNumSlaveIds);

//---- dll call ---- Start ---
            uint dwRetVal = CEcWrapper.ecHCGetSlaveIdsOfGroup(m_dwMasterInstanceId, dwGroupIndex__CSharp, ref adwSlaveId, dwMaxNumSlaveIds__CSharp);
//---- dll call ---- End ---

            ECError oCallWrapperRes = CEcWrapperTypes.ConvResAsError(dwRetVal);

            return oCallWrapperRes;
        }


        /// <summary>
        /// Synchronous form: the slave, port, close/force flags and timeout go straight to the
        /// native call, and nothing is returned but the status.
        /// </summary>
        public ECError SetSlavePortState(uint dwSlaveId, ushort wPort, bool bClose, bool bForce, uint dwTimeout)
        {
            uint dwSlaveId__CSharp = (uint)CEcWrapperTypes.Conv(dwSlaveId);
            ushort wPort__CSharp = (ushort)CEcWrapperTypes.Conv(wPort);
            bool bClose__CSharp = (bool)CEcWrapperTypes.Conv(bClose);
            bool bForce__CSharp = (bool)CEcWrapperTypes.Conv(bForce);
            uint dwTimeout__CSharp = (uint)CEcWrapperTypes.Conv(dwTimeout);

//---- dll call ---- Start ---
            uint dwRetVal = CEcWrapper.ecSetSlavePortState(m_dwMasterInstanceId, dwSlaveId__CSharp, wPort__CSharp, bClose__CSharp, bForce__CSharp, dwTimeout__CSharp);
//---- dll call ---- End ---

            ECError oCallWrapperRes = CEcWrapperTypes.ConvResAsError(dwRetVal);

            return oCallWrapperRes;
        }


        /// <summary>
        /// Same arguments as SetSlavePortState, in the same order, with dwClientId and dwTferId
        /// placed in front of the slave id. A mix-up between the two overloads is not caught by
        /// type because all of the leading ids are uint.
        /// </summary>
        public ECError SetSlavePortStateReq(uint dwClientId, uint dwTferId, uint dwSlaveId, ushort wPort, bool bClose, bool bForce, uint dwTimeout)
        {
            uint dwClientId__CSharp = (uint)CEcWrapperTypes.Conv(dwClientId);
            uint dwTferId__CSharp = (uint)CEcWrapperTypes.Conv(dwTferId);
            uint dwSlaveId__CSharp = (uint)CEcWrapperTypes.Conv(dwSlaveId);
            ushort wPort__CSharp = (ushort)CEcWrapperTypes.Conv(wPort);
            bool bClose__CSharp = (bool)CEcWrapperTypes.Conv(bClose);
            bool bForce__CSharp = (bool)CEcWrapperTypes.Conv(bForce);
            uint dwTimeout__CSharp = (uint)CEcWrapperTypes.Conv(dwTimeout);

//---- dll call ---- Start ---
            uint dwRetVal = CEcWrapper.ecSetSlavePortStateReq(m_dwMasterInstanceId, dwClientId__CSharp, dwTferId__CSharp, dwSlaveId__CSharp, wPort__CSharp, bClose__CSharp, bForce__CSharp, dwTimeout__CSharp);
//---- dll call ---- End ---

            ECError oCallWrapperRes = CEcWrapperTypes.ConvResAsError(dwRetVal);

            return oCallWrapperRes;
        }


        /// <summary>
        /// Pairs with SlaveParallelMbxTfers: both take only a slave id, and which of the two modes
        /// is in effect for that slave is held on the native side, not in this class.
        /// </summary>
        public ECError SlaveSerializeMbxTfers(uint dwSlaveId)
        {
            uint dwSlaveId__CSharp = (uint)CEcWrapperTypes.Conv(dwSlaveId);

//---- dll call ---- Start ---
            uint dwRetVal = CEcWrapper.ecSlaveSerializeMbxTfers(m_dwMasterInstanceId, dwSlaveId__CSharp);
//---- dll call ---- End ---

            ECError oCallWrapperRes = CEcWrapperTypes.ConvResAsError(dwRetVal);

            return oCallWrapperRes;
        }


        /// <summary>
        /// Counterpart of SlaveSerializeMbxTfers with the same single argument. Calling one after
        /// the other leaves whichever the native side applied last.
        /// </summary>
        public ECError SlaveParallelMbxTfers(uint dwSlaveId)
        {
            uint dwSlaveId__CSharp = (uint)CEcWrapperTypes.Conv(dwSlaveId);

//---- dll call ---- Start ---
            uint dwRetVal = CEcWrapper.ecSlaveParallelMbxTfers(m_dwMasterInstanceId, dwSlaveId__CSharp);
//---- dll call ---- End ---

            ECError oCallWrapperRes = CEcWrapperTypes.ConvResAsError(dwRetVal);

            return oCallWrapperRes;
        }


        /// <summary>
        /// Enable and disable keep no managed flag. DcIsEnabled reads the state from the native
        /// side each time.
        /// </summary>
        public ECError DcEnable()
        {
//---- dll call ---- Start ---
            uint dwRetVal = CEcWrapper.ecDcEnable(m_dwMasterInstanceId);
//---- dll call ---- End ---

            ECError oCallWrapperRes = CEcWrapperTypes.ConvResAsError(dwRetVal);

            return oCallWrapperRes;
        }


        /// <summary>
        /// Takes only the instance id. The native return value is the only feedback.
        /// </summary>
        public ECError DcDisable()
        {
//---- dll call ---- Start ---
            uint dwRetVal = CEcWrapper.ecDcDisable(m_dwMasterInstanceId);
//---- dll call ---- End ---

            ECError oCallWrapperRes = CEcWrapperTypes.ConvResAsError(dwRetVal);

            return oCallWrapperRes;
        }


        /// <summary>
        /// The caller's flag is seeded into the local copy and overwritten with the native result
        /// after the call, whether or not the call succeeded.
        /// </summary>
        public ECError DcIsEnabled(ref bool pbDcIsEnabled)
        {
            bool pbDcIsEnabled__CSharp = (bool)CEcWrapperTypes.Conv(pbDcIsEnabled);

//---- dll call ---- Start ---
            uint dwRetVal = CEcWrapper.ecDcIsEnabled(m_dwMasterInstanceId, ref pbDcIsEnabled__CSharp);
//---- dll call ---- End ---

            pbDcIsEnabled = pbDcIsEnabled__CSharp;

            ECError oCallWrapperRes = CEcWrapperTypes.ConvResAsError(dwRetVal);

            return oCallWrapperRes;
        }


        /// <summary>
        /// The converted configuration is passed without ref, and nothing is converted back, so
        /// this method never reassigns pDcConfigure.
        /// </summary>
        public ECError DcConfigure(DN_EC_T_DC_CONFIGURE pDcConfigure)
        {
            SDN_EC_T_DC_CONFIGURE pDcConfigure__CSharp = (SDN_EC_T_DC_CONFIGURE)CEcWrapperTypes.Conv(pDcConfigure);

//---- dll call ---- Start ---
            uint dwRetVal = CEcWrapper.ecDcConfigure(m_dwMasterInstanceId, pDcConfigure__CSharp);
//---- dll call ---- End ---

            ECError oCallWrapperRes = CEcWrapperTypes.ConvResAsError(dwRetVal);

            return oCallWrapperRes;
        }


        /// <summary>
        /// Enable and disable for continuous delay compensation carry no arguments besides the
        /// instance id. Any state they change lives natively.
        /// </summary>
        public ECError DcContDelayCompEnable()
        {
//---- dll call ---- Start ---
            uint dwRetVal = CEcWrapper.ecDcContDelayCompEnable(m_dwMasterInstanceId);
//---- dll call ---- End ---

            ECError oCallWrapperRes = CEcWrapperTypes.ConvResAsError(dwRetVal);

            return oCallWrapperRes;
        }


        /// <summary>
        /// Mirror of DcContDelayCompEnable with the same signature.
        /// </summary>
        public ECError DcContDelayCompDisable()
        {
//---- dll call ---- Start ---
            uint dwRetVal = CEcWrapper.ecDcContDelayCompDisable(m_dwMasterInstanceId);
//---- dll call ---- End ---

            ECError oCallWrapperRes = CEcWrapperTypes.ConvResAsError(dwRetVal);

            return oCallWrapperRes;
        }


        /// <summary>
        /// The converted copy of pDcmConfig is passed by ref to the native side, but after the call
        /// nothing is copied back into pDcmConfig. The caller's struct keeps the values it had
        /// before the call.
        /// </summary>
        public ECError DcmConfigure(ref DN_EC_T_DCM_CONFIG pDcmConfig, uint dwInSyncTimeout)
        {
            SDN_EC_T_DCM_CONFIG pDcmConfig__CSharp = (SDN_EC_T_DCM_CONFIG)CEcWrapperTypes.Conv(pDcmConfig);
            uint dwInSyncTimeout__CSharp = (uint)CEcWrapperTypes.Conv(dwInSyncTimeout);

//---- dll call ---- Start ---
            uint dwRetVal = CEcWrapper.ecDcmConfigure(m_dwMasterInstanceId, ref pDcmConfig__CSharp, dwInSyncTimeout__CSharp);
//---- dll call ---- End ---

            ECError oCallWrapperRes = CEcWrapperTypes.ConvResAsError(dwRetVal);

            return oCallWrapperRes;
        }


        /// <summary>
        /// All four outputs are seeded from the caller's current values and copied back after the
        /// call. With pnDiffCur = 7 before the call and the native side writing 3, the caller sees
        /// 3 afterwards, even if the returned ECError is a failure.
        /// </summary>
        public ECError DcmGetStatus(ref uint pdwErrorCode, ref int pnDiffCur, ref int pnDiffAvg, ref int pnDiffMax)
        {
            uint pdwErrorCode__CSharp = (uint)CEcWrapperTypes.Conv(pdwErrorCode);
            int pnDiffCur__CSharp = (int)CEcWrapperTypes.Conv(pnDiffCur);
            int pnDiffAvg__CSharp = (int)CEcWrapperTypes.Conv(pnDiffAvg);
            int pnDiffMax__CSharp = (int)CEcWrapperTypes.Conv(pnDiffMax);

//---- dll call ---- Start ---
            uint dwRetVal = CEcWrapper.ecDcmGetStatus(m_dwMasterInstanceId, ref pdwErrorCode__CSharp, ref pnDiffCur__CSharp, ref pnDiffAvg__CSharp, ref pnDiffMax__CSharp);
//---- dll call ---- End ---

            pdwErrorCode = pdwErrorCode__CSharp;
            // The copy-back order only matters for readability: each local is independent and all
            // four are assigned before the result is converted.
            pnDiffCur = pnDiffCur__CSharp;
            pnDiffAvg = pnDiffAvg__CSharp;
            pnDiffMax = pnDiffMax__CSharp;

            ECError oCallWrapperRes = CEcWrapperTypes.ConvResAsError(dwRetVal);

            return oCallWrapperRes;
        }


        /// <summary>
        /// Same shape as DcmGetStatus with a fifth, 64-bit output, pnTimeStampDiff, handled the
        /// same way: seeded from the caller, passed by ref, and copied back before the status is
        /// converted.
        /// </summary>
        public ECError DcxGetStatus(ref uint pdwErrorCode, ref int pnDiffCur, ref int pnDiffAvg, ref int pnDiffMax, ref long pnTimeStampDiff)
        {
            uint pdwErrorCode__CSharp = (uint)CEcWrapperTypes.Conv(pdwErrorCode);
            int pnDiffCur__CSharp = (int)CEcWrapperTypes.Conv(pnDiffCur);
            int pnDiffAvg__CSharp = (int)CEcWrapperTypes.Conv(pnDiffAvg);
            int pnDiffMax__CSharp = (int)CEcWrapperTypes.Conv(pnDiffMax);
            long pnTimeStampDiff__CSharp = (long)CEcWrapperTypes.Conv(pnTimeStampDiff);

//---- dll call ---- Start ---
            uint dwRetVal = CEcWrapper.ecDcxGetStatus(m_dwMasterInstanceId, ref pdwErrorCode__CSharp, ref pnDiffCur__CSharp, ref pnDiffAvg__CSharp, ref pnDiffMax__CSharp, ref pnTimeStampDiff__CSharp);
//---- dll call ---- End ---

            pdwErrorCode = pdwErrorCode__CSharp;
            pnDiffCur = pnDiffCur__CSharp;
            pnDiffAvg = pnDiffAvg__CSharp;
            pnDiffMax = pnDiffMax__CSharp;
            pnTimeStampDiff = pnTimeStampDiff__CSharp;

            ECError oCallWrapperRes = CEcWrapperTypes.ConvResAsError(dwRetVal);

            return oCallWrapperRes;
        }


        /// <summary>
        /// Takes only the instance id. It has no managed counterpart state to clear, since
        /// DcmGetStatus reads everything from the native side on each call.
        /// </summary>
        public ECError DcmResetStatus()
        {
//---- dll call ---- Start ---
            uint dwRetVal = CEcWrapper.ecDcmResetStatus(m_dwMasterInstanceId);
//---- dll call ---- End ---

            ECError oCallWrapperRes = CEcWrapperTypes.ConvResAsError(dwRetVal);

            return oCallWrapperRes;
        }


        /// <summary>
        /// The flag is copied in, passed by ref and copied back, in the same way as DcIsEnabled.
        /// </summary>
        public ECError DcmGetBusShiftConfigured(ref bool pbBusShiftConfigured)
        {
            bool pbBusShiftConfigured__CSharp = (bool)CEcWrapperTypes.Conv(pbBusShiftConfigured);

//---- dll call ---- Start ---
            uint dwRetVal = CEcWrapper.ecDcmGetBusShiftConfigured(m_dwMasterInstanceId, ref pbBusShiftConfigured__CSharp);
//---- dll call ---- End ---

            pbBusShiftConfigured = pbBusShiftConfigured__CSharp;

            ECError oCallWrapperRes = CEcWrapperTypes.ConvResAsError(dwRetVal);

            return oCallWrapperRes;
        }


        /// <summary>
        /// No data is returned to the caller here, only the native status as an ECError.
        /// </summary>
        public ECError DcmShowStatus()
        {
//---- dll call ---- Start ---
            uint dwRetVal = CEcWrapper.ecDcmShowStatus(m_dwMasterInstanceId);
//---- dll call ---- End ---

            ECError oCallWrapperRes = CEcWrapperTypes.ConvResAsError(dwRetVal);

            return oCallWrapperRes;
        }


        /// <summary>
        /// pnAdjustPermil follows the ref pattern: the caller's value goes in, and the native value
        /// overwrites it on return regardless of the status.
        /// </summary>
        public ECError DcmGetAdjust(ref int pnAdjustPermil)
        {
            int pnAdjustPermil__CSharp = (int)CEcWrapperTypes.Conv(pnAdjustPermil);

//---- dll call ---- Start ---
            uint dwRetVal = CEcWrapper.ecDcmGetAdjust(m_dwMasterInstanceId, ref pnAdjustPermil__CSharp);
//---- dll call ---- End ---

            pnAdjustPermil = pnAdjustPermil__CSharp;

            ECError oCallWrapperRes = CEcWrapperTypes.ConvResAsError(dwRetVal);

            return oCallWrapperRes;
        }


        /// <summary>
        /// Out-parameter pattern: the out struct must be assigned before it can be read, so a fresh
        /// default instance is created first. That instance is converted into the native-side
        /// struct, passed by ref, and converted back, which replaces the placeholder.
        /// </summary>
        public ECError GetSlaveInfo(bool bFixedAddressing, ushort wSlaveAddress, out DN_EC_T_GET_SLAVE_INFO pGetSlaveInfo)
        {
            bool bFixedAddressing__CSharp = (bool)CEcWrapperTypes.Conv(bFixedAddressing);
            ushort wSlaveAddress__CSharp = (ushort)CEcWrapperTypes.Conv(wSlaveAddress);

            pGetSlaveInfo = new DN_EC_T_GET_SLAVE_INFO();

            SDN_EC_T_GET_SLAVE_INFO pGetSlaveInfo__CSharp = (SDN_EC_T_GET_SLAVE_INFO)CEcWrapperTypes.Conv(pGetSlaveInfo);

//---- dll call ---- Start ---
            uint dwRetVal = CEcWrapper.ecGetSlaveInfo(m_dwMasterInstanceId, bFixedAddressing__CSharp, wSlaveAddress__CSharp, ref pGetSlaveInfo__CSharp);
//---- dll call ---- End ---

            pGetSlaveInfo = (DN_EC_T_GET_SLAVE_INFO)CEcWrapperTypes.Conv(pGetSlaveInfo__CSharp);
            // By this point pGetSlaveInfo already holds the converted-back data. On failure the
            // caller still receives a converted struct, so the ECError decides whether its fields
            // mean anything.
            ECError oCallWrapperRes = CEcWrapperTypes.ConvResAsError(dwRetVal);

            return oCallWrapperRes;
        }


        /// <summary>
        /// Same out-struct round trip as GetSlaveInfo. Its first flag is named bStationAddress
        /// rather than bFixedAddressing and is forwarded unchanged.
        /// </summary>
        public ECError GetCfgSlaveInfo(bool bStationAddress, ushort wSlaveAddress, out DN_EC_T_CFG_SLAVE_INFO pSlaveInfo)
        {
            bool bStationAddress__CSharp = (bool)CEcWrapperTypes.Conv(bStationAddress);
            ushort wSlaveAddress__CSharp = (ushort)CEcWrapperTypes.Conv(wSlaveAddress);

            pSlaveInfo = new DN_EC_T_CFG_SLAVE_INFO();

            SDN_EC_T_CFG_SLAVE_INFO pSlaveInfo__CSharp = (SDN_EC_T_CFG_SLAVE_INFO)CEcWrapperTypes.Conv(pSlaveInfo);

//---- dll call ---- Start ---
            uint dwRetVal = CEcWrapper.ecGetCfgSlaveInfo(m_dwMasterInstanceId, bStationAddress__CSharp, wSlaveAddress__CSharp, ref pSlaveInfo__CSharp);
//---- dll call ---- End ---

            pSlaveInfo = (DN_EC_T_CFG_SLAVE_INFO)CEcWrapperTypes.Conv(pSlaveInfo__CSharp);
            ECError oCallWrapperRes = CEcWrapperTypes.ConvResAsError(dwRetVal);

            return oCallWrapperRes;
        }


        /// <summary>
        /// Unlike GetCfgSlaveInfo, the caller supplies the object, the converted copy is passed
        /// without ref, and nothing is converted back, so pSlaveEoeInfo is not reassigned by this
        /// method.
        /// </summary>
        public ECError GetCfgSlaveEoeInfo(bool bStationAddress, ushort wSlaveAddress, DN_EC_T_CFG_SLAVE_EOE_INFO pSlaveEoeInfo)
        {
            bool bStationAddress__CSharp = (bool)CEcWrapperTypes.Conv(bStationAddress);
            ushort wSlaveAddress__CSharp = (ushort)CEcWrapperTypes.Conv(wSlaveAddress);
            SDN_EC_T_CFG_SLAVE_EOE_INFO pSlaveEoeInfo__CSharp = (SDN_EC_T_CFG_SLAVE_EOE_INFO)CEcWrapperTypes.Conv(pSlaveEoeInfo);

//---- dll call ---- Start ---
            uint dwRetVal = CEcWrapper.ecGetCfgSlaveEoeInfo(m_dwMasterInstanceId, bStationAddress__CSharp, wSlaveAddress__CSharp, pSlaveEoeInfo__CSharp);
//---- dll call ---- End ---

            ECError oCallWrapperRes = CEcWrapperTypes.ConvResAsError(dwRetVal);

            return oCallWrapperRes;
        }


        /// <summary>
        /// Same out-struct round trip as GetCfgSlaveInfo, with the native bus-side call in place of
        /// the configured one.
        /// </summary>
        public ECError GetBusSlaveInfo(bool bStationAddress, ushort wSlaveAddress, out DN_EC_T_BUS_SLAVE_INFO pSlaveInfo)
        {
            bool bStationAddress__CSharp = (bool)CEcWrapperTypes.Conv(bStationAddress);
            ushort wSlaveAddress__CSharp = (ushort)CEcWrapperTypes.Conv(wSlaveAddress);

            pSlaveInfo = new DN_EC_T_BUS_SLAVE_INFO();

            SDN_EC_T_BUS_SLAVE_INFO pSlaveInfo__CSharp = (SDN_EC_T_BUS_SLAVE_INFO)CEcWrapperTypes.Conv(pSlaveInfo);

//---- dll call ---- Start ---
            uint dwRetVal = CEcWrapper.ecGetBusSlaveInfo(m_dwMasterInstanceId, bStationAddress__CSharp, wSlaveAddress__CSharp, ref pSlaveInfo__CSharp);
//---- dll call ---- End ---

            pSlaveInfo = (DN_EC_T_BUS_SLAVE_INFO)CEcWrapperTypes.Conv(pSlaveInfo__CSharp);
            ECError oCallWrapperRes = CEcWrapperTypes.ConvResAsError(dwRetVal);

            return oCallWrapperRes;
        }


        public ECError GetSlaveInpVarInfoNumOf(bool bFixedAddressing, ushort wSlaveAddress, out ushort pwSlaveInpVarInfoNumOf)
        {
            bool bFixedAddressing__CSharp = (bool)CEcWrapperTypes.Conv(bFixedAddressing);
            ushort wSlaveAddress__CSharp = (ushort)CEcWrapperTypes.Conv(wSlaveAddress);

            // The out count starts at 0 so it is definitely assigned before Conv reads it. If the
            // native side writes 5, the caller gets 5; if it writes nothing, the caller gets the 0
            // set here.
            pwSlaveInpVarInfoNumOf = 0;
            ushort pwSlaveInpVarInfoNumOf__CSharp = (ushort)CEcWrapperTypes.Conv(pwSlaveInpVarInfoNumOf);

//---- dll call ---- Start ---
            uint dwRetVal = CEcWrapper.ecGetSlaveInpVarInfoNumOf(m_dwMasterInstanceId, bFixedAddressing__CSharp, wSlaveAddress__CSharp, ref pwSlaveInpVarInfoNumOf__CSharp);
//---- dll call ---- End ---

            pwSlaveInpVarInfoNumOf = pwSlaveInpVarInfoNumOf__CSharp;
            // The count has already been copied out before the status is converted. A non-zero
            // count is only meaningful when the ECError reports success.
            ECError oCallWrapperRes = CEcWrapperTypes.ConvResAsError(dwRetVal);

            return oCallWrapperRes;
        }


        public ECError GetSlaveOutpVarInfoNumOf(bool bFixedAddressing, ushort wSlaveAddress, out ushort pwSlaveOutpVarInfoNumOf)
        {
            bool bFixedAddressing__CSharp = (bool)CEcWrapperTypes.Conv(bFixedAddressing);
            ushort wSlaveAddress__CSharp = (ushort)CEcWrapperTypes.Conv(wSlaveAddress);

            // Same zero-seeded out pattern as the input-variable count, applied to outputs.
            pwSlaveOutpVarInfoNumOf = 0;
            ushort pwSlaveOutpVarInfoNumOf__CSharp = (ushort)CEcWrapperTypes.Conv(pwSlaveOutpVarInfoNumOf);

//---- dll call ---- Start ---
            uint dwRetVal = CEcWrapper.ecGetSlaveOutpVarInfoNumOf(m_dwMasterInstanceId, bFixedAddressing__CSharp, wSlaveAddress__CSharp, ref pwSlaveOutpVarInfoNumOf__CSharp);
//---- dll call ---- End ---

            pwSlaveOutpVarInfoNumOf = pwSlaveOutpVarInfoNumOf__CSharp;
            ECError oCallWrapperRes = CEcWrapperTypes.ConvResAsError(dwRetVal);

            return oCallWrapperRes;
        }


        /// <summary>
        /// The caller's entry object is converted and passed without ref, and nothing is converted
        /// back after the call, so pProcessVarInfoEntry itself is not reassigned here.
        /// </summary>
        public ECError GetSlaveOutpVarByObjectEx(bool bFixedAddressing, ushort wSlaveAddress, ushort wIndex, ushort wSubIndex, DN_EC_T_PROCESS_VAR_INFO_EX pProcessVarInfoEntry)
        {
            bool bFixedAddressing__CSharp = (bool)CEcWrapperTypes.Conv(bFixedAddressing);
            ushort wSlaveAddress__CSharp = (ushort)CEcWrapperTypes.Conv(wSlaveAddress);
            ushort wIndex__CSharp = (ushort)CEcWrapperTypes.Conv(wIndex);
            ushort wSubIndex__CSharp = (ushort)CEcWrapperTypes.Conv(wSubIndex);
            SDN_EC_T_PROCESS_VAR_INFO_EX pProcessVarInfoEntry__CSharp = (SDN_EC_T_PROCESS_VAR_INFO_EX)CEcWrapperTypes.Conv(pProcessVarInfoEntry);

//---- dll call ---- Start ---
            uint dwRetVal = CEcWrapper.ecGetSlaveOutpVarByObjectEx(m_dwMasterInstanceId, bFixedAddressing__CSharp, wSlaveAddress__CSharp, wIndex__CSharp, wSubIndex__CSharp, pProcessVarInfoEntry__CSharp);
//---- dll call ---- End ---

            ECError oCallWrapperRes = CEcWrapperTypes.ConvResAsError(dwRetVal);

            return oCallWrapperRes;
        }


        /// <summary>
        /// Input-side twin of GetSlaveOutpVarByObjectEx, with identical argument order and the same
        /// by-value handling of the entry object.
        /// </summary>
        public ECError GetSlaveInpVarByObjectEx(bool bFixedAddressing, ushort wSlaveAddress, ushort wIndex, ushort wSubIndex, DN_EC_T_PROCESS_VAR_INFO_EX pProcessVarInfoEntry)
        {
            bool bFixedAddressing__CSharp = (bool)CEcWrapperTypes.Conv(bFixedAddressing);
            ushort wSlaveAddress__CSharp = (ushort)CEcWrapperTypes.Conv(wSlaveAddress);
            ushort wIndex__CSharp = (ushort)CEcWrapperTypes.Conv(wIndex);
            ushort wSubIndex__CSharp = (ushort)CEcWrapperTypes.Conv(wSubIndex);
            SDN_EC_T_PROCESS_VAR_INFO_EX pProcessVarInfoEntry__CSharp = (SDN_EC_T_PROCESS_VAR_INFO_EX)CEcWrapperTypes.Conv(pProcessVarInfoEntry);

//---- dll call ---- Start ---
            uint dwRetVal = CEcWrapper.ecGetSlaveInpVarByObjectEx(m_dwMasterInstanceId, bFixedAddressing__CSharp, wSlaveAddress__CSharp, wIndex__CSharp, wSubIndex__CSharp, pProcessVarInfoEntry__CSharp);
//---- dll call ---- End ---

            ECError oCallWrapperRes = CEcWrapperTypes.ConvResAsError(dwRetVal);

            return oCallWrapperRes;
        }


        /// <summary>
        /// The variable name is converted like any other argument. The result comes back through
        /// the out-struct round trip: a default instance, conversion, a by-ref native call and
        /// conversion back.
        /// </summary>
        public ECError FindOutpVarByName(string szVariableName, out DN_EC_T_PROCESS_VAR_INFO pSlaveOutpVarInfo)
        {
            string szVariableName__CSharp = (string)CEcWrapperTypes.Conv(szVariableName);

            pSlaveOutpVarInfo = new DN_EC_T_PROCESS_VAR_INFO();

            SDN_EC_T_PROCESS_VAR_INFO pSlaveOutpVarInfo__CSharp = (SDN_EC_T_PROCESS_VAR_INFO)CEcWrapperTypes.Conv(pSlaveOutpVarInfo);

//---- dll call ---- Start ---
            uint dwRetVal = CEcWrapper.ecFindOutpVarByName(m_dwMasterInstanceId, szVariableName__CSharp, ref pSlaveOutpVarInfo__CSharp);
//---- dll call ---- End ---

            pSlaveOutpVarInfo = (DN_EC_T_PROCESS_VAR_INFO)CEcWrapperTypes.Conv(pSlaveOutpVarInfo__CSharp);
            ECError oCallWrapperRes = CEcWrapperTypes.ConvResAsError(dwRetVal);

            return oCallWrapperRes;
        }


        /// <summary>
        /// The Ex form takes the caller's entry object instead of an out parameter. The converted
        /// copy is passed without ref and is not converted back.
        /// </summary>
        public ECError FindOutpVarByNameEx(string szVariableName, DN_EC_T_PROCESS_VAR_INFO_EX pProcessVarInfoEntry)
        {
            string szVariableName__CSharp = (string)CEcWrapperTypes.Conv(szVariableName);
            SDN_EC_T_PROCESS_VAR_INFO_EX pProcessVarInfoEntry__CSharp = (SDN_EC_T_PROCESS_VAR_INFO_EX)CEcWrapperTypes.Conv(pProcessVarInfoEntry);

//---- dll call ---- Start ---
            uint dwRetVal = CEcWrapper.ecFindOutpVarByNameEx(m_dwMasterInstanceId, szVariableName__CSharp, pProcessVarInfoEntry__CSharp);
//---- dll call ---- End ---

            ECError oCallWrapperRes = CEcWrapperTypes.ConvResAsError(dwRetVal);

            return oCallWrapperRes;
        }


        /// <summary>
        /// Unlike FindOutpVarByName, the input lookup takes a caller-supplied object rather than an
        /// out parameter, and passes its converted copy without ref, with no copy-back.
        /// </summary>
        public ECError FindInpVarByName(string szVariableName, DN_EC_T_PROCESS_VAR_INFO pProcessVarInfoEntry)
        {
            string szVariableName__CSharp = (string)CEcWrapperTypes.Conv(szVariableName);
            SDN_EC_T_PROCESS_VAR_INFO pProcessVarInfoEntry__CSharp = (SDN_EC_T_PROCESS_VAR_INFO)CEcWrapperTypes.Conv(pProcessVarInfoEntry);

//---- dll call ---- Start ---
            uint dwRetVal = CEcWrapper.ecFindInpVarByName(m_dwMasterInstanceId, szVariableName__CSharp, pProcessVarInfoEntry__CSharp);
//---- dll call ---- End ---

            ECError oCallWrapperRes = CEcWrapperTypes.ConvResAsError(dwRetVal);

            return oCallWrapperRes;
        }


        /// <summary>
        /// Input twin of FindOutpVarByNameEx, with the same by-value handling of the entry object.
        /// </summary>
        public ECError FindInpVarByNameEx(string szVariableName, DN_EC_T_PROCESS_VAR_INFO_EX pProcessVarInfoEntry)
        {
            string szVariableName__CSharp = (string)CEcWrapperTypes.Conv(szVariableName);
            SDN_EC_T_PROCESS_VAR_INFO_EX pProcessVarInfoEntry__CSharp = (SDN_EC_T_PROCESS_VAR_INFO_EX)CEcWrapperTypes.Conv(pProcessVarInfoEntry);

//---- dll call ---- Start ---
            uint dwRetVal = CEcWrapper.ecFindInpVarByNameEx(m_dwMasterInstanceId, szVariableName__CSharp, pProcessVarInfoEntry__CSharp);
//---- dll call ---- End ---

            ECError oCallWrapperRes = CEcWrapperTypes.ConvResAsError(dwRetVal);

            return oCallWrapperRes;
        }


        /// <summary>
        /// The two EtherType bytes are passed as separate byte arguments in the order given, ahead
        /// of the message string.
        /// </summary>
        public ECError EthDbgMsg(byte byEthTypeByte0, byte byEthTypeByte1, string szMsg)
        {
            byte byEthTypeByte0__CSharp = (byte)CEcWrapperTypes.Conv(byEthTypeByte0);
            byte byEthTypeByte1__CSharp = (byte)CEcWrapperTypes.Conv(byEthTypeByte1);
            string szMsg__CSharp = (string)CEcWrapperTypes.Conv(szMsg);

//---- dll call ---- Start ---
            uint dwRetVal = CEcWrapper.ecEthDbgMsg(m_dwMasterInstanceId, byEthTypeByte0__CSharp, byEthTypeByte1__CSharp, szMsg__CSharp);
//---- dll call ---- End ---

            ECError oCallWrapperRes = CEcWrapperTypes.ConvResAsError(dwRetVal);

            return oCallWrapperRes;
        }


        /// <summary>
        /// The mismatch descriptor is converted and passed without ref, along with the timeout, and
        /// is not read back afterwards.
        /// </summary>
        public ECError BlockNode(DN_EC_T_SB_MISMATCH_DESC pMisMatch, uint dwTimeout)
        {
            SDN_EC_T_SB_MISMATCH_DESC pMisMatch__CSharp = (SDN_EC_T_SB_MISMATCH_DESC)CEcWrapperTypes.Conv(pMisMatch);
            uint dwTimeout__CSharp = (uint)CEcWrapperTypes.Conv(dwTimeout);

//---- dll call ---- Start ---
            uint dwRetVal = CEcWrapper.ecBlockNode(m_dwMasterInstanceId, pMisMatch__CSharp, dwTimeout__CSharp);
//---- dll call ---- End ---

            ECError oCallWrapperRes = CEcWrapperTypes.ConvResAsError(dwRetVal);

            return oCallWrapperRes;
        }


        /// <summary>
        /// Takes only a timeout. This is the counterpart of BlockNode in the sense that both act on
        /// port blocking through the same instance.
        /// </summary>
        public ECError OpenBlockedPorts(uint dwTimeout)
        {
            uint dwTimeout__CSharp = (uint)CEcWrapperTypes.Conv(dwTimeout);

//---- dll call ---- Start ---
            uint dwRetVal = CEcWrapper.ecOpenBlockedPorts(m_dwMasterInstanceId, dwTimeout__CSharp);
//---- dll call ---- End ---

            ECError oCallWrapperRes = CEcWrapperTypes.ConvResAsError(dwRetVal);

            return oCallWrapperRes;
        }


        /// <summary>
        /// Takes only the instance id. Whether a change was detected can be read afterwards through
        /// IsTopologyChangeDetected.
        /// </summary>
        public ECError ForceTopologyChange()
        {
//---- dll call ---- Start ---
            uint dwRetVal = CEcWrapper.ecForceTopologyChange(m_dwMasterInstanceId);
//---- dll call ---- End ---

            ECError oCallWrapperRes = CEcWrapperTypes.ConvResAsError(dwRetVal);

            return oCallWrapperRes;
        }


        public ECError IsTopologyChangeDetected(ref bool pbTopologyChangeDetected)
        {
            // Uses ref rather than out, so the caller's current value is seeded in. Compare
            // IsTopologyKnown, which starts from false.
            bool pbTopologyChangeDetected__CSharp = (bool)CEcWrapperTypes.Conv(pbTopologyChangeDetected);

//---- dll call ---- Start ---
            uint dwRetVal = CEcWrapper.ecIsTopologyChangeDetected(m_dwMasterInstanceId, ref pbTopologyChangeDetected__CSharp);
//---- dll call ---- End ---

            pbTopologyChangeDetected = pbTopologyChangeDetected__CSharp;

            ECError oCallWrapperRes = CEcWrapperTypes.ConvResAsError(dwRetVal);

            return oCallWrapperRes;
        }


        public ECError IsTopologyKnown(out bool pbTopologyKnown)
        {
            // The out flag is set to false before conversion because an out parameter must be
            // assigned first. Whatever the native side leaves in the local copy then replaces it,
            // even on failure.
            pbTopologyKnown = false;
            bool pbTopologyKnown__CSharp = (bool)CEcWrapperTypes.Conv(pbTopologyKnown);

//---- dll call ---- Start ---
            uint dwRetVal = CEcWrapper.ecIsTopologyKnown(m_dwMasterInstanceId, ref pbTopologyKnown__CSharp);
//---- dll call ---- End ---

            pbTopologyKnown = pbTopologyKnown__CSharp;
            ECError oCallWrapperRes = CEcWrapperTypes.ConvResAsError(dwRetVal);

            return oCallWrapperRes;
        }


        public ECError GetBusTime(out ulong pqwBusTime)
        {
            // Zero-seeded out value. The native side writes the 64-bit time into the local copy,
            // which is then assigned to the caller before the status is converted.
            pqwBusTime = 0;
            ulong pqwBusTime__CSharp = (ulong)CEcWrapperTypes.Conv(pqwBusTime);

//---- dll call ---- Start ---
            uint dwRetVal = CEcWrapper.ecGetBusTime(m_dwMasterInstanceId, ref pqwBusTime__CSharp);
//---- dll call ---- End ---

            pqwBusTime = pqwBusTime__CSharp;
            ECError oCallWrapperRes = CEcWrapperTypes.ConvResAsError(dwRetVal);

            return oCallWrapperRes;
        }


        public ECError IsSlavePresent(uint dwSlaveId, out bool pbPresence)
        {
            uint dwSlaveId__CSharp = (uint)CEcWrapperTypes.Conv(dwSlaveId);

            // Presence starts as false and is overwritten from the native local after the call.
            // Read it only when the returned ECError indicates success.
            pbPresence = false;
            bool pbPresence__CSharp = (bool)CEcWrapperTypes.Conv(pbPresence);

//---- dll call ---- Start ---
            uint dwRetVal = CEcWrapper.ecIsSlavePresent(m_dwMasterInstanceId, dwSlaveId__CSharp, ref pbPresence__CSharp);
//---- dll call ---- End ---

            pbPresence = pbPresence__CSharp;
            ECError oCallWrapperRes = CEcWrapperTypes.ConvResAsError(dwRetVal);

            return oCallWrapperRes;
        }


        /// <summary>
        /// The only method here that does not return an ECError: the native enum is converted
        /// through ConvRes into DN_EC_PTS_STATE, so a failure cannot show up as an error code, only
        /// as a state value.
        /// </summary>
        public DN_EC_PTS_STATE PassThroughSrvGetStatus()
        {
//---- dll call ---- Start ---
            EC_PTS_STATE eRetVal = CEcWrapper.ecPassThroughSrvGetStatus(m_dwMasterInstanceId);
//---- dll call ---- End ---

            DN_EC_PTS_STATE oCallWrapperRes = (DN_EC_PTS_STATE)CEcWrapperTypes.ConvRes(eRetVal);

            return oCallWrapperRes;
        }


        public ECError PassThroughSrvStart(DN_EC_T_PTS_SRV_START_PARMS poPtsStartParams, uint dwTimeout)
        {
            // The start parameters are converted and passed without ref together with the timeout,
            // and nothing is read back.
            SDN_EC_T_PTS_SRV_START_PARMS poPtsStartParams__CSharp = (SDN_EC_T_PTS_SRV_START_PARMS)CEcWrapperTypes.Conv(poPtsStartParams);
            uint dwTimeout__CSharp = (uint)CEcWrapperTypes.Conv(dwTimeout);

//---- dll call ---- Start ---
            uint dwRetVal = CEcWrapper.ecPassThroughSrvStart(m_dwMasterInstanceId, poPtsStartParams__CSharp, dwTimeout__CSharp);
//---- dll call ---- End ---

            ECError oCallWrapperRes = CEcWrapperTypes.ConvResAsError(dwRetVal);

            return oCallWrapperRes;
        }


        /// <summary>
        /// Stop, enable and disable each take only a timeout. Their combined state is read through
        /// PassThroughSrvGetStatus, not from this class.
        /// </summary>
        public ECError PassThroughSrvStop(uint dwTimeout)
        {
            uint dwTimeout__CSharp = (uint)CEcWrapperTypes.Conv(dwTimeout);

//---- dll call ---- Start ---
            uint dwRetVal = CEcWrapper.ecPassThroughSrvStop(m_dwMasterInstanceId, dwTimeout__CSharp);
//---- dll call ---- End ---

            ECError oCallWrapperRes = CEcWrapperTypes.ConvResAsError(dwRetVal);

            return oCallWrapperRes;
        }


        /// <summary>
        /// Same single-timeout shape as PassThroughSrvStop and PassThroughSrvDisable.
        /// </summary>
        public ECError PassThroughSrvEnable(uint dwTimeout)
        {
            uint dwTimeout__CSharp = (uint)CEcWrapperTypes.Conv(dwTimeout);

//---- dll call ---- Start ---
            uint dwRetVal = CEcWrapper.ecPassThroughSrvEnable(m_dwMasterInstanceId, dwTimeout__CSharp);
//---- dll call ---- End ---

            ECError oCallWrapperRes = CEcWrapperTypes.ConvResAsError(dwRetVal);

            return oCallWrapperRes;
        }


        /// <summary>
        /// Mirror of PassThroughSrvEnable.
        /// </summary>
        public ECError PassThroughSrvDisable(uint dwTimeout)
        {
            uint dwTimeout__CSharp = (uint)CEcWrapperTypes.Conv(dwTimeout);

//---- dll call ---- Start ---
            uint dwRetVal = CEcWrapper.ecPassThroughSrvDisable(m_dwMasterInstanceId, dwTimeout__CSharp);
//---- dll call ---- End ---

            ECError oCallWrapperRes = CEcWrapperTypes.ConvResAsError(dwRetVal);

            return oCallWrapperRes;
        }


        public ECError AdsAdapterStart(DN_EC_T_ADS_ADAPTER_START_PARMS poStartParams, uint dwTimeout)
        {
            // Same shape as PassThroughSrvStart: the converted start parameters are passed without
            // ref, with the timeout.
            SDN_EC_T_ADS_ADAPTER_START_PARMS poStartParams__CSharp = (SDN_EC_T_ADS_ADAPTER_START_PARMS)CEcWrapperTypes.Conv(poStartParams);
            uint dwTimeout__CSharp = (uint)CEcWrapperTypes.Conv(dwTimeout);

//---- dll call ---- Start ---
            uint dwRetVal = CEcWrapper.ecAdsAdapterStart(m_dwMasterInstanceId, poStartParams__CSharp, dwTimeout__CSharp);
//---- dll call ---- End ---

            ECError oCallWrapperRes = CEcWrapperTypes.ConvResAsError(dwRetVal);

            return oCallWrapperRes;
        }


        public ECError AdsAdapterStop(uint dwTimeout)
        {
            // Takes only a timeout. Unlike the pass-through server, no status query for this
            // adapter exists in this class.
            uint dwTimeout__CSharp = (uint)CEcWrapperTypes.Conv(dwTimeout);

//---- dll call ---- Start ---
            uint dwRetVal = CEcWrapper.ecAdsAdapterStop(m_dwMasterInstanceId, dwTimeout__CSharp);
//---- dll call ---- End ---

            ECError oCallWrapperRes = CEcWrapperTypes.ConvResAsError(dwRetVal);

            return oCallWrapperRes;
        }
    }
}
