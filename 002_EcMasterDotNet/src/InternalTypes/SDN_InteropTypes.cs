using System;
using System.Runtime.InteropServices;

namespace EcMasterDotNet.InternalTypes
{
    /// <summary>
    /// A text filled in by the native master (error texts, ESC type texts, notification messages);
    /// an inline, zero-terminated ANSI buffer of Constants.nMaxLookupBuffLen characters.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct SDN_EC_STRING_HLP
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Constants.nMaxLookupBuffLen)]
        public string Data;
    }

    /// <summary>
    /// Header of a mailbox transfer as the native parser returns it for a mailbox-receive
    /// notification: transfer type, status and error code.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct SDN_EC_T_MBXTFER
    {
        public DN_EC_T_MBXTFER_TYPE eMbxTferType;
        public DN_EC_T_MBXTFER_STATUS eTferStatus;
        public UInt32 dwErrorCode;
    }

    /// <summary>
    /// Start parameters of the remote access server: listening address (16 bytes, as given in
    /// the init parameters) and port, cycle and timeout settings, thread priorities, notification
    /// and log callbacks.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct SDN_ATEMRAS_T_SRVPARMS
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] oAddr;
        public UInt16 wPort;
        public UInt32 dwCycleTime;
        public UInt32 dwWDTOLimit;
        public UInt32 dwReConTOLimit;
        public UInt32 dwMasterPrio;
        public UInt32 dwClientPrio;
        public IntPtr pvNotifCtxt;
        public IntPtr pfNotification;
        public UInt32 dwConcNotifyAmount;
        public UInt32 dwMbxNotifyAmount;
        public UInt32 dwMbxUsrNotifySize;
        public UInt32 dwCycErrInterval;
        public IntPtr pfLogMsgCallBack;
        public UInt32 dwLogLevel;
    }

    /// <summary>
    /// Init parameters of the remote access client: keep-alive, administration thread, notification
    /// and log callbacks.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct SDN_ATEMRAS_T_CLNTPARMS
    {
        public UInt32 dwKeepAliveTrigger;
        public UInt32 dwAdmStackSize;
        public UInt32 dwAdmPrio;
        public IntPtr pfNotification;
        public IntPtr pvNotifCtxt;
        public IntPtr pfLogMsgCallBack;
        public UInt32 dwLogLevel;
    }

    /// <summary>
    /// One connection of the remote access client to a server (IPv4 address, four bytes, and
    /// port); the native call fills in the connection handle.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct SDN_ATEMRAS_T_CLNTCONDESC
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] oAddr;
        public UInt16 wPort;
        public UInt32 dwCycleTime;
        public UInt32 dwPktAdminSize;
        public UInt32 dwRecvPrio;
        public UInt32 dwWatchDog;
        public UInt32 dwWDTOLimit;
        public UInt32 dwInstanceID;
        public UInt64 qwOemKey;
        public IntPtr pvConHandle;
        public IntPtr pfLogMsgCallBack;
        public UInt32 dwLogLevel;
    }

    /// <summary>
    /// Start parameters of the mailbox gateway server: listening address (16 bytes, as given in the
    /// init parameters) and port, frame queue, thread priority and log callback.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct SDN_EC_T_MBX_GATEWAY_SRV_PARMS
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] oAddr;
        public UInt16 wPort;
        public UInt32 dwMaxQueuedFrames;
        public UInt32 dwThreadPriority;
        public IntPtr pfLogMsgCallBack;
        public UInt32 dwLogLevel;
    }

    /// <summary>
    /// Init parameters of the mailbox gateway client: log callback and level.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct SDN_EC_T_MBX_GATEWAY_CLNT_PARMS
    {
        public IntPtr pfLogMsgCallBack;
        public UInt32 dwLogLevel;
    }

    /// <summary>
    /// One connection of the mailbox gateway client to a gateway server (IPv4 address, four bytes,
    /// and port).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct SDN_EC_T_MBX_GATEWAY_CLNT_CONDESC
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] oAddr;
        public UInt16 wPort;
        public IntPtr pfLogMsgCallBack;
        public UInt32 dwLogLevel;
    }

    /// <summary>
    /// The AMS net id of an AoE device: six bytes. Native layout of DN_EC_T_AOE_NETID.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct SDN_EC_T_AOE_NETID
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public Byte[] aby;
    }

    /// <summary>
    /// Start parameters of the ADS adapter (passed by reference to the native call). Native layout of DN_EC_T_ADS_ADAPTER_START_PARMS.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal class SDN_EC_T_ADS_ADAPTER_START_PARMS
    {
        public UInt32 dwSignature;
        public UInt32 dwSize;
        public UInt32 dwThreadPriority;
        public SDN_EC_T_AOE_NETID targetNetID;
        public UInt16 targetPort;
    }

    /// <summary>
    /// A slave as found on the bus; one slave id per port (four ports). Native layout of DN_EC_T_BUS_SLAVE_INFO.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct SDN_EC_T_BUS_SLAVE_INFO
    {
        public UInt32 dwSlaveId;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public UInt32[] adwPortSlaveIds;
        public UInt16 wPortState;
        public UInt16 wAutoIncAddress;
        public bool bDcSupport;
        public bool bDc64Support;
        public UInt32 dwVendorId;
        public UInt32 dwProductCode;
        public UInt32 dwRevisionNumber;
        public UInt32 dwSerialNumber;
        public Byte byESCType;
        public Byte byESCRevision;
        public UInt16 wESCBuild;
        public Byte byPortDescriptor;
        public UInt16 wFeaturesSupported;
        public UInt16 wStationAddress;
        public UInt16 wAliasAddress;
        public UInt16 wAlStatus;
        public UInt16 wAlStatusCode;
        public UInt32 dwSystemTimeDifference;
        public UInt16 wMbxSupportedProtocols;
        public UInt16 wDlStatus;
        public UInt16 wPrevPort;
        public UInt16 wIdentifyData;
        public bool bLineCrossed;
        public UInt32 dwSlaveDelay;
        public UInt32 dwPropagDelay;
        public bool bIsRefClock;
        public bool bIsDeviceEmulation;
        public UInt16 wLineCrossedFlags;
    }

    /// <summary>
    /// The EoE settings of a configured slave: MAC address, IPv4 addresses and the 32-character DNS name. Native layout of DN_EC_T_CFG_SLAVE_EOE_INFO.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal class SDN_EC_T_CFG_SLAVE_EOE_INFO
    {
        public UInt32 dwSlaveId;
        public bool bMacAddr;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public Byte[] abyMacAddr;
        public bool bIpAddr;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Byte[] abyIpAddr;
        public bool bSubnetMask;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Byte[] abySubnetMask;
        public bool bDefaultGateway;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Byte[] abyDefaultGateway;
        public bool bDnsServer;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Byte[] abyDnsServer;
        public bool bDnsName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string szDnsName;
    }

    /// <summary>
    /// A slave of the configuration (ENI); per-section arrays hold the four process data sections. Native layout of DN_EC_T_CFG_SLAVE_INFO.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct SDN_EC_T_CFG_SLAVE_INFO
    {
        public UInt32 dwSlaveId;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Constants.nMaxLookupBuffLen)]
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
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public UInt16[] wWkcStateDiagOffsIn;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public UInt16[] wWkcStateDiagOffsOut;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public UInt16[] awMasterSyncUnitIn;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public UInt16[] awMasterSyncUnitOut;
        public bool bDisabled;
        public bool bDisconnected;
        public bool bExtended;
    }

    /// <summary>
    /// CoE object description. Native layout of DN_EC_T_COE_OBDESC.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct SDN_EC_T_COE_OBDESC
    {
        public UInt16 wObIndex;
        public UInt16 wDataType;
        public Byte byObjCode;
        public Byte byObjCategory;
        public Byte byMaxNumSubIndex;
        [MarshalAs(UnmanagedType.LPStr, SizeConst = Constants.nMaxLookupBuffLen)]
        public string pchObName;
    }

    /// <summary>
    /// CoE entry description. Native layout of DN_EC_T_COE_ENTRYDESC.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct SDN_EC_T_COE_ENTRYDESC
    {
        public UInt16 wObIndex;
        public Byte byObSubIndex;
        public Byte byValueInfo;
        public UInt16 wDataType;
        public UInt16 wBitLen;
        public Byte byObAccess;
        [MarshalAs(UnmanagedType.I1)]
        public bool bRxPdoMapping;
        [MarshalAs(UnmanagedType.I1)]
        public bool bTxPdoMapping;
        [MarshalAs(UnmanagedType.I1)]
        public bool bObCanBeUsedForBackup;
        [MarshalAs(UnmanagedType.I1)]
        public bool bObCanBeUsedForSettings;
        public UInt16 dwUnitType;
        [MarshalAs(UnmanagedType.LPWStr, SizeConst = Constants.nMaxLookupBuffLen)] // the name will be returned as an Unicode string in .NET wrapper
        public string szObName;
    }

    /// <summary>
    /// One cyclic entry of the configuration; dwNumCycEntries gives the count of entries. Native layout of DN_EC_T_CYC_CONFIG_DESC.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct SDN_EC_T_CYC_CONFIG_DESC
    {
        public UInt32 dwTaskId;
        public UInt32 dwPriority;
        public UInt32 dwCycleTime;
        public UInt32 dwNumCycEntries;
    }

    /// <summary>
    /// DC master sync: bus shift mode settings. Native layout of DN_EC_T_DCM_CONFIG_BUSSHIFT.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct SDN_EC_T_DCM_CONFIG_BUSSHIFT
    {
        public int nCtlSetVal;
        public int nCtlGain;
        public int nCtlDriftErrorGain;
        public int nMaxValidVal;
        public bool bLogEnabled;
        public UInt32 dwInSyncLimit;
        public UInt32 dwInSyncSettleTime;
        public bool bCtlOff;
        public bool bUseDcLoopCtlStdValues;
        public UInt32 dwInSyncStartDelayCycle;
    }

    /// <summary>
    /// DC master sync: master shift mode settings. Native layout of DN_EC_T_DCM_CONFIG_MASTERSHIFT.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct SDN_EC_T_DCM_CONFIG_MASTERSHIFT
    {
        public int nCtlSetVal;
        public int nCtlGain;
        public int nCtlDriftErrorGain;
        public int nMaxValidVal;
        public bool bLogEnabled;
        public UInt32 dwInSyncLimit;
        public UInt32 dwInSyncSettleTime;
        public bool bCtlOff;
        public UInt32 dwInSyncStartDelayCycle;
    }

    /// <summary>
    /// DC start time callback. Native layout of DN_EC_T_DC_STARTTIME_CB_DESC.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct SDN_EC_T_DC_STARTTIME_CB_DESC
    {
        public IntPtr pvContext;
    }

    /// <summary>
    /// DC master sync: link layer reference clock settings. Native layout of DN_EC_T_DCM_CONFIG_LINKLAYERREFCLOCK.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct SDN_EC_T_DCM_CONFIG_LINKLAYERREFCLOCK
    {
        public int nCtlSetVal;
        public bool bLogEnabled;
        public SDN_EC_T_DC_STARTTIME_CB_DESC DcStartTimeCallbackDesc;
    }

    /// <summary>
    /// DC master sync: master reference clock settings. Native layout of DN_EC_T_DCM_CONFIG_MASTERREFCLOCK.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct SDN_EC_T_DCM_CONFIG_MASTERREFCLOCK
    {
        public int nCtlSetVal;
        public bool bLogEnabled;
        public UInt32 dwInSyncLimit;
        public UInt32 dwInSyncSettleTime;
        public UInt32 dwInSyncStartDelayCycle;
    }

    /// <summary>
    /// DC master sync: external clock (DCX) settings. Native layout of DN_EC_T_DCM_CONFIG_DCX.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct SDN_EC_T_DCM_CONFIG_DCX
    {
        public SDN_EC_T_DCM_CONFIG_MASTERSHIFT MasterShift;
        public int nCtlSetVal;
        public int nCtlGain;
        public int nCtlDriftErrorGain;
        public int nMaxValidVal;
        public bool bLogEnabled;
        public UInt32 dwInSyncLimit;
        public UInt32 dwInSyncSettleTime;
        public bool bCtlOff;
        public UInt16 wExtClockFixedAddr;
        public UInt32 dwExtClockTimeout;
        public UInt32 dwInSyncStartDelayCycle;
    }

    /// <summary>
    /// DC master sync configuration: the mode and the settings of each mode. Native layout of DN_EC_T_DCM_CONFIG.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct SDN_EC_T_DCM_CONFIG
    {
        public DN_EC_T_DCM_MODE eMode;
        public SDN_EC_T_DCM_CONFIG_BUSSHIFT BusShift;
        public SDN_EC_T_DCM_CONFIG_MASTERSHIFT MasterShift;
        public SDN_EC_T_DCM_CONFIG_LINKLAYERREFCLOCK LinkLayerRefClock;
        public SDN_EC_T_DCM_CONFIG_MASTERREFCLOCK MasterRefClock;
        public SDN_EC_T_DCM_CONFIG_DCX Dcx;
    }

    /// <summary>
    /// Distributed clock configuration (passed by reference to the native call). Native layout of DN_EC_T_DC_CONFIGURE.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal class SDN_EC_T_DC_CONFIGURE
    {
        public UInt32 dwClntId;
        public UInt32 dwTimeout;
        public UInt32 dwDevLimit;
        public UInt32 dwSettleTime;
        public UInt32 dwTotalBurstLength;
        public UInt32 dwBurstBulk;
        public bool bBulkInLinkLayer;
        public bool bAcycDistributionDisabled;
        public UInt32 dwDcStartTimeGrid;
        public bool bDcInitBeforeSlaveStateChange;
    }

    /// <summary>
    /// Information on a slave; one slave id per port (four ports). Native layout of DN_EC_T_GET_SLAVE_INFO.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct SDN_EC_T_GET_SLAVE_INFO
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
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Constants.nMaxLookupBuffLen)]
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
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public UInt32[] aPortSlaveIds;
        public UInt32 dwSystemTimeDifference;
    }

    /// <summary>
    /// Bus diagnosis counters. Native layout of DN_EC_T_BUS_DIAGNOSIS_INFO.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct SDN_EC_T_BUS_DIAGNOSIS_INFO
    {
        public UInt32 dwCRC32ConfigCheckSum;
        public UInt32 dwNumSlavesFound;
        public UInt32 dwNumDCSlavesFound;
        public UInt32 dwNumCfgSlaves;
        public UInt32 dwNumMbxSlaves;
        public UInt32 dwTXFrames;
        public UInt32 dwRXFrames;
        public UInt32 dwLostFrames;
        public UInt32 dwCyclicFrames;
        public UInt32 dwCyclicDatagrams;
        public UInt32 dwAcyclicFrames;
        public UInt32 dwAcyclicDatagrams;
        public UInt32 dwClearCounters;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public UInt32[] dwRes;
    }

    /// <summary>
    /// Mailbox transfer statistics per protocol. Native layout of DN_EC_T_MAILBOX_STATISTICS.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct SDN_EC_T_MAILBOX_STATISTICS
    {
        public SDN_EC_T_STATISTIC_TRANSFER_DUPLEX Aoe;
        public SDN_EC_T_STATISTIC_TRANSFER_DUPLEX Coe;
        public SDN_EC_T_STATISTIC_TRANSFER_DUPLEX Eoe;
        public SDN_EC_T_STATISTIC_TRANSFER_DUPLEX Foe;
        public SDN_EC_T_STATISTIC_TRANSFER_DUPLEX Soe;
        public SDN_EC_T_STATISTIC_TRANSFER_DUPLEX Voe;
        public SDN_EC_T_STATISTIC_TRANSFER_DUPLEX RawMbx;
        public SDN_EC_T_STATISTIC_TRANSFER_DUPLEX aRes;
    }

    /// <summary>
    /// Master version, bus diagnosis and mailbox statistics (passed by reference to the native call). Native layout of DN_EC_T_MASTER_INFO.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal class SDN_EC_T_MASTER_INFO
    {
        public UInt32 dwMasterVersion;
        public SDN_EC_T_BUS_DIAGNOSIS_INFO BusDiagnosisInfo;
        public SDN_EC_T_MAILBOX_STATISTICS MailboxStatistics;
    }

    /// <summary>
    /// A master sync unit (passed by reference to the native call). Native layout of DN_EC_T_MSU_INFO.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal class SDN_EC_T_MSU_INFO
    {
        public UInt16 wMsuId;
        public UInt32 dwBitOffsIn;
        public UInt32 dwBitSizeIn;
        public UInt32 dwBitOffsOut;
        public UInt32 dwBitSizeOut;
        public UInt16 wWkcStateDiagOffsIn;
        public UInt16 wWkcStateDiagOffsOut;
    }

    /// <summary>
    /// Link layer parameters: default. Native layout of DN_EC_T_LINK_PARMS_DEFAULT.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct SDN_EC_T_LINK_PARMS_DEFAULT
    {
    }

    /// <summary>
    /// Link layer parameters: WinPcap. Native layout of DN_EC_T_LINK_PARMS_WINPCAP.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct SDN_EC_T_LINK_PARMS_WINPCAP
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] abyIpAddress;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Constants.nMaxLookupBuffLen)]
        public string szAdapterId;
    }

    /// <summary>
    /// Link layer parameters: raw socket. Native layout of DN_EC_T_LINK_PARMS_SOCKRAW.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct SDN_EC_T_LINK_PARMS_SOCKRAW
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Constants.nMaxLookupBuffLen)]
        public string szAdapterName;
    }

    /// <summary>
    /// Link layer parameters: Intel 8254x. Native layout of DN_EC_T_LINK_PARMS_I8254X.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct SDN_EC_T_LINK_PARMS_I8254X
    {
        public ushort wRxBufferCnt;
        public ushort wRxBufferSize;
        public ushort wTxBufferCnt;
        public ushort wTxBufferSize;
        [MarshalAs(UnmanagedType.I1)]
        public bool bDisableLocks;
    }

    /// <summary>
    /// Link layer parameters: UDP. Native layout of DN_EC_T_LINK_PARMS_UDP.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct SDN_EC_T_LINK_PARMS_UDP
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Constants.nMaxLookupBuffLen)]
        public string szAdapterName;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] abyIpAddress;
        public ushort wPort;
    }

    /// <summary>
    /// Link layer parameters: type, mode, instance and the parameters of each link layer. Native layout of DN_EC_T_LINK_PARMS.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct SDN_EC_T_LINK_PARMS
    {
        public ELinkType eLinkType;
        public ELinkMode eLinkMode;
        public UInt32 dwInstance;
        public SDN_EC_T_LINK_PARMS_DEFAULT oDefault;
        public SDN_EC_T_LINK_PARMS_WINPCAP oWinPcap;
        public SDN_EC_T_LINK_PARMS_SOCKRAW oSockRaw;
        public SDN_EC_T_LINK_PARMS_I8254X oI8254x;
        public SDN_EC_T_LINK_PARMS_UDP oUdp;
    }

    /// <summary>
    /// Master initialisation parameters. Native layout of DN_EC_T_INIT_MASTER_PARMS.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct SDN_EC_T_INIT_MASTER_PARMS
    {
        public UInt32 dwSignature;
        public UInt32 dwSize;
        public SDN_EC_T_LINK_PARMS oLinkParms;
        public SDN_EC_T_LINK_PARMS oLinkParmsRed;
        public UInt32 dwBusCycleTimeUsec;
        public UInt32 dwMaxBusSlaves;
        public UInt32 dwMaxAcycFramesQueued;
        public UInt32 dwAdditionalEoEEndpoints;
        public UInt32 dwMaxAcycBytesPerCycle;
        public UInt32 dwMaxAcycFramesPerCycle;
        public UInt32 dwMaxAcycCmdsPerCycle;
        public UInt32 dwMaxSlavesProcessedPerCycle;
        public UInt32 dwEcatCmdMaxRetries;
        public UInt32 dwEcatCmdTimeout;
        public UInt32 dwEoETimeout;
        public UInt32 dwFoEBusyTimeout;
        [MarshalAs(UnmanagedType.I1)]
        public bool bVLANEnable;
        public UInt16 wVLANId;
        public Byte byVLANPrio;
        public DN_EC_LOG_LEVEL dwLogLevel;
        [MarshalAs(UnmanagedType.I1)]
        public bool bLogToLinkLayer;
        public IntPtr pfLogMsgCallBack;
    }

    /// <summary>
    /// Remote access connection notification. Native layout of DN_ATEMRAS_T_CONNOTIFYDESC.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct SDN_ATEMRAS_T_CONNOTIFYDESC
    {
        public uint dwCause;
        public uint dwCookie;
    }

    /// <summary>
    /// Response of an AoE command. Native layout of DN_EC_T_AOE_CMD_RESPONSE.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct SDN_EC_T_AOE_CMD_RESPONSE
    {
        public UInt32 dwErrorCode;
        public UInt32 dwCmdResult;
        public UInt32 dwRsvd;
    }

    /// <summary>
    /// CoE emergency message; five bytes of manufacturer data. Native layout of DN_EC_T_COE_EMERGENCY.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct SDN_EC_T_COE_EMERGENCY
    {
        public UInt16 wErrorCode;
        public Byte byErrorRegister;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public Byte[] abyData;
        public UInt16 wStationAddress;
    }

    /// <summary>
    /// DC master sync notification. Native layout of DN_EC_T_DCM_SYNC_NTFY_DESC.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct SDN_EC_T_DCM_SYNC_NTFY_DESC
    {
        public UInt32 IsInSync;
        public Int32 nCtlErrorNsecCur;
        public Int32 nCtlErrorNsecAvg;
        public Int32 nCtlErrorNsecMax;
    }

    /// <summary>
    /// DCX sync notification. Native layout of DN_EC_T_DCX_SYNC_NTFY_DESC.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct SDN_EC_T_DCX_SYNC_NTFY_DESC
    {
        public UInt32 IsInSync;
        public Int32 nCtlErrorNsecCur;
        public Int32 nCtlErrorNsecAvg;
        public Int32 nCtlErrorNsecMax;
        public Int64 nTimeStampDiff;
        public UInt32 dwErrorCode;
    }

    /// <summary>
    /// DC sync notification. Native layout of DN_EC_T_DC_SYNC_NTFY_DESC.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct SDN_EC_T_DC_SYNC_NTFY_DESC
    {
        public UInt32 IsInSync;
        public UInt32 IsNegative;
        public UInt32 dwDeviation;
        public SDN_EC_T_SLAVE_PROP SlaveProp;
    }

    /// <summary>
    /// EEPROM checksum error notification. Native layout of DN_EC_T_EEPROM_CHECKSUM_ERROR_DESC.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct SDN_EC_T_EEPROM_CHECKSUM_ERROR_DESC
    {
        public SDN_EC_T_SLAVE_PROP SlaveProp;
    }

    /// <summary>
    /// Frame loss after a slave notification. Native layout of DN_EC_T_FRAMELOSS_AFTER_SLAVE_NTFY_DESC.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct SDN_EC_T_FRAMELOSS_AFTER_SLAVE_NTFY_DESC
    {
        public SDN_EC_T_SLAVE_PROP SlaveProp;
        public UInt16 wPort;
    }

    /// <summary>
    /// Frame response error notification. Native layout of DN_EC_T_FRAME_RSPERR_DESC.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct SDN_EC_T_FRAME_RSPERR_DESC
    {
        [MarshalAs(UnmanagedType.I1)]
        public bool bIsCyclicFrame;
        public DN_EC_T_FRAME_RSPERR_TYPE EErrorType;
        public Byte byEcCmdHeaderIdxSet;
        public Byte byEcCmdHeaderIdxAct;
    }

    /// <summary>
    /// Hot connect group detection notification. Native layout of DN_EC_T_HC_DETECTALLGROUP_NTFY_DESC.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct SDN_EC_T_HC_DETECTALLGROUP_NTFY_DESC
    {
        public UInt32 dwResultCode;
        public UInt32 dwGroupCount;
        public UInt32 dwGroupsPresent;
        public UInt32 dwGroupMask;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1024)]
        public uint[] adwGroupMask;
    }

    /// <summary>
    /// Init command error notification. Native layout of DN_EC_T_INITCMD_ERR_DESC.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct SDN_EC_T_INITCMD_ERR_DESC
    {
        public SDN_EC_T_SLAVE_PROP SlaveProp;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Constants.nMaxLookupBuffLen)]
        public string achStateChangeName;
        public DN_EC_T_INITCMD_ERR_TYPE EErrorType;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Constants.nMaxLookupBuffLen)]
        public string szComment;
    }

    /// <summary>
    /// Junction redundancy change notification. Native layout of DN_EC_T_JUNCTION_RED_CHANGE_DESC.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct SDN_EC_T_JUNCTION_RED_CHANGE_DESC
    {
        public SDN_EC_T_SLAVE_PROP SlaveProp;
        [MarshalAs(UnmanagedType.I1)]
        public bool bLineBreak;
        public UInt16 wPort;
    }

    /// <summary>
    /// Line crossed notification. Native layout of DN_EC_T_LINE_CROSSED_DESC.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct SDN_EC_T_LINE_CROSSED_DESC
    {
        public SDN_EC_T_SLAVE_PROP SlaveProp;
        public UInt16 wInputPort;
    }

    /// <summary>
    /// FoE abort notification. Native layout of DN_EC_T_MBOX_FOE_ABORT_DESC.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct SDN_EC_T_MBOX_FOE_ABORT_DESC
    {
        public SDN_EC_T_SLAVE_PROP SlaveProp;
        public UInt32 dwErrorCode;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Constants.nMaxLookupBuffLen)]
        public string achErrorString;
    }

    /// <summary>
    /// SDO abort notification. Native layout of DN_EC_T_MBOX_SDO_ABORT_DESC.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct SDN_EC_T_MBOX_SDO_ABORT_DESC
    {
        public SDN_EC_T_SLAVE_PROP SlaveProp;
        public UInt32 dwErrorCode;
        public UInt16 wObjIndex;
        public Byte bySubIndex;
    }

    /// <summary>
    /// Invalid mailbox data notification. Native layout of DN_EC_T_MBXRCV_INVALID_DATA_DESC.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct SDN_EC_T_MBXRCV_INVALID_DATA_DESC
    {
        public SDN_EC_T_SLAVE_PROP SlaveProp;
    }

    /// <summary>
    /// FoE transfer progress. Native layout of DN_EC_T_MBX_DATA_FOE.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct SDN_EC_T_MBX_DATA_FOE
    {
        public UInt32 dwTransferredBytes;
        public UInt32 dwRequestedBytes;
        public UInt32 dwBusyDone;
        public UInt32 dwBusyEntire;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Constants.nMaxLookupBuffLen)]
        public string szBusyComment;
        public UInt32 dwFileSize;
    }

    /// <summary>
    /// Master object 0x2002. Native layout of DN_EC_T_OBJ2002.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct SDN_EC_T_OBJ2002
    {
        public UInt16 wSubIndex0;
        public UInt32 dwCRC32ConfigCheckSum;
        public UInt32 dwNumSlavesFound;
        public UInt32 dwNumDCSlavesFound;
        public UInt32 dwNumCfgSlaves;
        public UInt32 dwNumMbxSlaves;
        public UInt32 dwTXFrames;
        public UInt32 dwRXFrames;
        public UInt32 dwLostFrames;
        public UInt32 dwCyclicFrames;
        public UInt32 dwCyclicDatagrams;
        public UInt32 dwAcyclicFrames;
        public UInt32 dwAcyclicDatagrams;
        public UInt32 dwClearCounters;
    }

    /// <summary>
    /// Master object 0x2003. Native layout of DN_EC_T_OBJ2003.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct SDN_EC_T_OBJ2003
    {
        public UInt16 wSubIndex0;
        public Byte byRedEnabled;
        public UInt16 wNumOfMainSlaves;
        public UInt16 wNumOfRedSlaves;
        public Byte byLineBreak;
    }

    /// <summary>
    /// Master object 0x2005: MAC addresses, six bytes each. Native layout of DN_EC_T_OBJ2005.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct SDN_EC_T_OBJ2005
    {
        public UInt16 wSubIndex0;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public Byte[] abyHardware;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public Byte[] abyRedHardware;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public Byte[] abyCfgSource;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public Byte[] abyCfgDestination;
    }

    /// <summary>
    /// Master object 0x2020. Native layout of DN_EC_T_OBJ2020.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct SDN_EC_T_OBJ2020
    {
        public UInt16 wSubIndex0;
        public UInt32 dwApplicationVersion;
        public UInt32 dwMasterVersion;
        public UInt32 dwMaxSlavesProcessedPerCycle;
        public UInt32 dwEcatCmdTimeout;
        public UInt32 dwEcatCmdMaxRetries;
        public UInt32 dwBusCycleTimeUsec;
        public UInt32 dwEoeTimeout;
        public UInt32 dwFoeBusyTimeout;
        public UInt32 dwMaxAcycFramesQueued;
        public UInt32 dwMaxAcycCmdsPerFrame;
        public UInt32 dwMaxBusSlave;
        public UInt32 dwStateChangeDebug;
        [MarshalAs(UnmanagedType.LPStr)]
        public string szDriverIdent;
        public Boolean bPollingModeActive;
        public Boolean bAllocSendFrameActive;
    }

    /// <summary>
    /// Master object 0x2200. Native layout of DN_EC_T_OBJ2200.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct SDN_EC_T_OBJ2200
    {
        public UInt16 wSubIndex0;
        public UInt32 dwBytesPerSecondAct;
        public UInt32 dwBytesPerSecondMin;
        public UInt32 dwBytesPerSecondMax;
        public UInt32 dwBytesPerCycleAct;
        public UInt32 dwBytesPerCycleMin;
        public UInt32 dwBytesPerCycleMax;
    }

    /// <summary>
    /// Master objects 0x3000.. Native layout of DN_EC_T_OBJ3XXX.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct SDN_EC_T_OBJ3XXX
    {
        public UInt16 wSubIndex0;
        public Boolean bEntryValid;
        public UInt32 dwVendorID;
        public UInt32 dwProductCode;
        public UInt32 dwRevisionNo;
        public UInt32 dwSerialNo;
        [MarshalAs(UnmanagedType.LPStr)]
        public string szDeviceName;
        public UInt16 wAutoIncAddr;
        public UInt16 wPhysAddr;
        public UInt16 wConfigPhysAddr;
        public UInt16 wAliasAddr;
        public UInt16 wPortState;
        public Boolean bDCSupport;
        public Boolean bDC64Support;
        public Boolean bMailboxSupport;
        public UInt32 dwReqState;
        public UInt32 dwCurState;
        public Boolean bErrFlagSet;
        public Boolean bEnableLinkMsgs;
        public UInt32 dwErrorCode;
        public Boolean bSyncPulseActive;
        public UInt32 dwDCSync0Period;
        public UInt32 dwDCSync1Period;
        public UInt32 dwSBErrorCode;
        public UInt16 wRxErrorCounter0;
        public UInt16 wRxErrorCounter1;
        public UInt16 wRxErrorCounter2;
        public UInt16 wRxErrorCounter3;
        public Byte byFwdRxErrorCounter0;
        public Byte byFwdRxErrorCounter1;
        public Byte byFwdRxErrorCounter2;
        public Byte byFwdRxErrorCounter3;
        public Byte byEcatProcUnitErrorCounter;
        public Byte byPDIErrorCounter;
        public UInt16 wMbxSupportedProtocols;
        public Byte byLostLinkCounter0;
        public Byte byLostLinkCounter1;
        public Byte byLostLinkCounter2;
        public Byte byLostLinkCounter3;
        public Byte byFmmusSupported;
        public Byte bySyncManagersSupported;
        public Byte byRamSizeKb;
        public Byte byPortDescriptor;
        public Byte byESCType;
        public Boolean bSlaveIsOptional;
        public Boolean bSlaveIsPresent;
        public UInt32 dwHotConnectGroupId;
        public UInt32 dwSystemTimeDifference;
        public UInt32 dwPdOffsIn;
        public UInt32 dwPdSizeIn;
        public UInt32 dwPdOffsOut;
        public UInt32 dwPdSizeOut;
    }

    /// <summary>
    /// In/out buffers of an IO control call. Native layout of EC_T_IOCTLOPARMS.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct SDN_EC_T_IOCTLOPARMS
    {
        public IntPtr pbyInBuf;
        public uint dwInBufSize;
        public IntPtr pbyOutBuf;
        public uint dwOutBufSize;
        public uint pdwNumOutData;
    }

}
