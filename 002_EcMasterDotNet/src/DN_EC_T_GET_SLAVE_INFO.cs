/*
 * Combines one slave's scan status, identity, addresses, four sets of offset and size pairs,
 * mailbox sizes, error codes and AL status into a single record. Numbers start at zero, flags
 * start false, and references start null. Nothing here cross-checks the fields, such as bIsPresent
 * against dwScanBusStatus.
 */
using System;

namespace EcMasterDotNet
{
    public class DN_EC_T_GET_SLAVE_INFO
    {
        public UInt32 dwScanBusStatus;
        public UInt32 dwVendorId;
        public UInt32 dwProductCode;
        public UInt32 dwRevisionNumber;
        public UInt32 dwSerialNumber;
        public UInt16 wPortState;
        public bool bDcSupport;
        public bool bDc64Support;
        public UInt16 wAliasAddress;
        public UInt16 wPhysAddress;
        /// <summary>
        /// The four offset and size pairs use no suffix and then suffixes 2, 3 and 4, matching
        /// DN_EC_T_CFG_SLAVE_INFO by name.
        /// </summary>
        public UInt32 dwPdOffsIn;
        public UInt32 dwPdSizeIn;
        public UInt32 dwPdOffsOut;
        public UInt32 dwPdSizeOut;
        public UInt32 dwPdOffsIn2;
        public UInt32 dwPdSizeIn2;
        public UInt32 dwPdOffsOut2;
        public UInt32 dwPdSizeOut2;
        public UInt32 dwPdOffsIn3;
        public UInt32 dwPdSizeIn3;
        public UInt32 dwPdOffsOut3;
        public UInt32 dwPdSizeOut3;
        public UInt32 dwPdOffsIn4;
        public UInt32 dwPdSizeIn4;
        public UInt32 dwPdOffsOut4;
        public UInt32 dwPdSizeOut4;
        public UInt16 wCfgPhyAddress;
        public string abyDeviceName;
        public bool bIsMailboxSlave;
        public UInt32 dwMbxOutSize;
        public UInt32 dwMbxInSize;
        public UInt32 dwMbxOutSize2;
        public UInt32 dwMbxInSize2;
        public UInt32 dwErrorCode;
        public UInt32 dwSBErrorCode;
        public Byte byPortDescriptor;
        public Byte byESCType;
        public UInt16 wSupportedMbxProtocols;
        public UInt16 wAlStatusValue;
        public UInt16 wAlStatusCode;
        public bool bIsOptional;
        public bool bIsPresent;
        public UInt16 wNumProcessVarsInp;
        public UInt16 wNumProcessVarsOutp;
        public UInt32 dwSlaveId;
        public bool bIsHCGroupPresent;
        /// <summary>
        /// The constructor leaves this null, so callers get whatever array the filler stores.
        /// </summary>
        public UInt32[] aPortSlaveIds;
        public UInt32 dwSystemTimeDifference;

        public DN_EC_T_GET_SLAVE_INFO() { }
    }
}
