using System;

namespace EcMasterDotNet
{
    /// <summary>
    /// Describes one slave as configured rather than as scanned. The fields cover identity,
    /// addresses, presence, mailbox sizes, port links, and four sets of input and output offset and
    /// size pairs. The class has no logic, so callers must keep the pairs consistent.
    /// </summary>
    public class DN_EC_T_CFG_SLAVE_INFO
    {
        public UInt32 dwSlaveId;
        /// <summary>
        /// Starts null, because the constructor assigns no name.
        /// </summary>
        public string abyDeviceName;
        public UInt32 dwHCGroupIdx;
        public bool bIsPresent;
        public bool bIsHCGroupPresent;
        public UInt32 dwVendorId;
        public UInt32 dwProductCode;
        public UInt32 dwRevisionNumber;
        public UInt32 dwSerialNumber;
        public UInt16 wStationAddress;
        public UInt16 wAutoIncAddress;
        /// <summary>
        /// This offset and size pattern repeats four times, with no suffix and then with suffixes
        /// 2, 3 and 4. Every pair starts at zero.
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
        public UInt32 dwMbxSupportedProtocols;
        public UInt32 dwMbxOutSize;
        public UInt32 dwMbxInSize;
        public UInt32 dwMbxOutSize2;
        public UInt32 dwMbxInSize2;
        public bool bDcSupport;
        public UInt16 wNumProcessVarsInp;
        public UInt16 wNumProcessVarsOutp;
        public UInt16 wPrevStationAddress;
        public UInt16 wPrevPort;
        public UInt16 wIdentifyAdo;
        public UInt16 wIdentifyData;
        public Byte byPortDescriptor;
        /// <summary>
        /// These four arrays start null, and nothing here sets their length.
        /// </summary>
        public UInt16[] wWkcStateDiagOffsIn;
        public UInt16[] wWkcStateDiagOffsOut;
        public UInt16[] awMasterSyncUnitIn;
        public UInt16[] awMasterSyncUnitOut;
        public bool bDisabled;
        public bool bDisconnected;
        public bool bExtended;

        public DN_EC_T_CFG_SLAVE_INFO() { }
    }
}
