using System;
using System.Runtime.InteropServices;

namespace EcMasterDotNet
{
    /// <summary>
    /// Decoded by hand from a byte buffer, not marshalled, so field order here does not set the
    /// read offsets.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class COE_OBJ1018
    {
        public UInt16 wSubIndex0;
        public UInt32 dwVendorID;
        public UInt32 dwProductcode;
        public UInt32 dwRevision;
        public UInt32 dwSerialnumber;

        /// <summary>
        /// Reads little or big endian per BitConverter.IsLittleEndian at offsets 0,2,6,10,14; an
        /// 18-byte buffer is enough. A shorter buffer gives an all-zero object, not an error, and a
        /// null array throws on Length.
        /// </summary>
        public static COE_OBJ1018 Create(byte[] bytes)
        {
            COE_OBJ1018 oResult = new COE_OBJ1018();
            // SizeOf is 2+4*4 = 18 bytes; buffers shorter than that are not read at all.
            if (bytes.Length < SizeOf())
                return oResult;
            //else
            oResult.wSubIndex0 = BitConverter.ToUInt16(bytes, 0);
            oResult.dwVendorID = BitConverter.ToUInt32(bytes, 2);
            oResult.dwProductcode = BitConverter.ToUInt32(bytes, 6);
            oResult.dwRevision = BitConverter.ToUInt32(bytes, 10);
            oResult.dwSerialnumber = BitConverter.ToUInt32(bytes, 14);

            return oResult;
        }

        public static UInt32 SizeOf()
        {
            // Sum of the packed field sizes, 18, without the padding an aligned native struct
            // would add after the 16-bit subindex.
            return (sizeof(UInt16) + sizeof(UInt32) + sizeof(UInt32) + sizeof(UInt32) + sizeof(UInt32));
        }
    }

    /// <summary>
    /// Decodes one 32-bit state word into flags; the static masks are public and writable, so
    /// changing one changes decoding for every caller.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class COE_OBJ2001
    {
        public static UInt32 s_MASK_MasterOk                = 0x00000001;
        public static UInt32 s_MASK_MasterStateINIT         = 0x00000010; 
        public static UInt32 s_MASK_MasterStatePreOP        = 0x00000020;
        public static UInt32 s_MASK_MasterStateSaveOP       = 0x00000040; 
        public static UInt32 s_MASK_MasterStateOP           = 0x00000080;
        public static UInt32 s_MASK_SlaveInReqState         = 0x00000100; 
        public static UInt32 s_MASK_MasterInReqState        = 0x00000200; 
        public static UInt32 s_MASK_BusScanMatch            = 0x00000400; 
        public static UInt32 s_MASK_DCEnabled               = 0x00001000; 
        public static UInt32 s_MASK_DCinSync                = 0x00002000; 
        public static UInt32 s_MASK_DCBusy                  = 0x00004000; 
        public static UInt32 s_MASK_LinkUp                  = 0x00010000;

        public bool bMasterOk;
        public DN_EC_T_STATE masterState;
        public bool bSlaveInReqState;
        public bool bMasterInReqState;
        public bool bBusScanMatch;
        public bool bDCEnabled;
        public bool bDCInSync;
        public bool bDCBusy;
        public bool bLinkUp;

        /// <summary>
        /// A buffer under 4 bytes gives all flags false and state at the enum's default value, not
        /// UNKNOWN, because the return comes before the state is set.
        /// </summary>
        public static COE_OBJ2001 Create(byte[] bytes)
        {
            // Guarded read; a short buffer yields 0 here instead of an out-of-range exception.
            UInt32 dwStateVariable = (bytes.Length >= SizeOf()) ? BitConverter.ToUInt32(bytes, 0) : 0;
            COE_OBJ2001 oResult = new COE_OBJ2001();
            if (bytes.Length < SizeOf())
                return oResult;
            //else
            oResult.bMasterOk           = ((dwStateVariable & s_MASK_MasterOk) == s_MASK_MasterOk);
            oResult.bBusScanMatch       = ((dwStateVariable & s_MASK_BusScanMatch) == s_MASK_BusScanMatch);
            oResult.bDCBusy             = ((dwStateVariable & s_MASK_DCBusy) == s_MASK_DCBusy);
            oResult.bDCEnabled          = ((dwStateVariable & s_MASK_DCEnabled) == s_MASK_DCEnabled);
            oResult.bDCInSync           = ((dwStateVariable & s_MASK_DCinSync) == s_MASK_DCinSync);
            oResult.bLinkUp             = ((dwStateVariable & s_MASK_LinkUp) == s_MASK_LinkUp);
            oResult.bSlaveInReqState    = ((dwStateVariable & s_MASK_SlaveInReqState) == s_MASK_SlaveInReqState);
            oResult.bMasterInReqState   = ((dwStateVariable & s_MASK_MasterInReqState) == s_MASK_MasterInReqState);

            // set master state
            if ((dwStateVariable & s_MASK_MasterStateINIT) == s_MASK_MasterStateINIT)
            {
                oResult.masterState = DN_EC_T_STATE.INIT;
            }
            else if ((dwStateVariable & s_MASK_MasterStatePreOP) == s_MASK_MasterStatePreOP)
            {
                oResult.masterState = DN_EC_T_STATE.PREOP;
            }
            else if ((dwStateVariable & s_MASK_MasterStateSaveOP) == s_MASK_MasterStateSaveOP)
            {
                oResult.masterState = DN_EC_T_STATE.SAFEOP;
            }
            else if ((dwStateVariable & s_MASK_MasterStateOP) == s_MASK_MasterStateOP)
            {
                oResult.masterState = DN_EC_T_STATE.OP;
            }
            else
            {
                // Reached when none of the four state bits 0x10..0x80 is set.
                oResult.masterState = DN_EC_T_STATE.UNKNOWN;
            }

            return oResult;
        }

        public static UInt32 SizeOf()
        {
            // The state word is a single 32-bit value, 4 bytes.
            return (sizeof(UInt32));
        }
    }

    /// <summary>
    /// The mailbox payload is an object reference whose type depends on the transfer type.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class DN_EC_T_MBOXRCV
    {
        public DN_EC_T_MBXTFER_TYPE eMbxTferType;
        public DN_EC_T_MBXTFER_STATUS eTferStatus;
        public uint dwErrorCode;
        public Object MbxData;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class DN_EC_T_OBJ2002
    {
        /***************************************************************************************************/
        /**
        \brief  Object 0x2002 (statistics).
        */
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

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class DN_EC_T_OBJ2003
    {
        /***************************************************************************************************/
        /**
        \brief  Object 0x2003 (redundancy).
        */
        public UInt16 wSubIndex0;
        public Byte byRedEnabled;
        public UInt16 wNumOfMainSlaves;
        public UInt16 wNumOfRedSlaves;
        public Byte byLineBreak;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class DN_EC_T_OBJ2005
    {
        /***************************************************************************************************/
        /**
        \brief  Object 0x2005 (version).
        */
        public UInt16 wSubIndex0;
        /// <summary>
        /// Arrays without a MarshalAs size; this type holds values in managed code and is not
        /// marshalled in this form.
        /// </summary>
        public Byte[] abyHardware;
        public Byte[] abyRedHardware;
        public Byte[] abyCfgSource;
        public Byte[] abyCfgDestination;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class DN_EC_T_OBJ2020
    {
        /***************************************************************************************************/
        /**
        \brief  Object 0x2020 (driver and master settings).
        */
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

        /// <summary>
        /// Pointer to an ANSI string rather than an inline buffer.
        /// </summary>
        [MarshalAs(UnmanagedType.LPStr)]
        public string szDriverIdent;
        /// <summary>
        /// Boolean with no MarshalAs is marshalled as a 4-byte value.
        /// </summary>
        public Boolean bPollingModeActive;
        public Boolean bAllocSendFrameActive;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class DN_EC_T_OBJ2200
    {
        /***************************************************************************************************/
        /**
        \brief  Object 0x2200 (statistics).
        */
        public UInt16 wSubIndex0;
        public UInt32 dwBytesPerSecondAct;
        public UInt32 dwBytesPerSecondMin;
        public UInt32 dwBytesPerSecondMax;
        public UInt32 dwBytesPerCycleAct;
        public UInt32 dwBytesPerCycleMin;
        public UInt32 dwBytesPerCycleMax;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class DN_EC_T_OBJ3XXX
    {
        /***************************************************************************************************/
        /**
        \brief  Object 0x3000..0x3XXX (slave process image and slave information).
        */

        public UInt16 wSubIndex0;
        /// <summary>
        /// Default Boolean marshalling is 4 bytes, unlike the 1-byte flags elsewhere in this file.
        /// </summary>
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

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class DN_EC_T_OBJ8XXX
    {
        /***************************************************************************************************/
        /**
        \brief  Object 0x8000...0x8XXX (slaves defined in configuration file, may not exist/probed on net).
        */
        public UInt16 wSubIndex0;
        public UInt16 wFixedStationAddr;
        [MarshalAs(UnmanagedType.LPStr)]
        public string szType;
        [MarshalAs(UnmanagedType.LPStr)]
        public string szName;
        public UInt32 dwDeviceType;
        public UInt32 dwVendorID;
        public UInt32 dwProductCode;
        public UInt32 dwRevision;
        public UInt32 dwSerial;
        public UInt16 wMailboxOutSize;
        public UInt16 wMailboxInSize;
        public Byte byLinkPreset;
        public Byte byFlags;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class DN_EC_T_OBJ9XXX
    {
        /***************************************************************************************************/
        /**
        \brief  Object 0x9000...0x9XXX (found slaves)
        */

        public UInt16 wSubIndex0;
        public UInt16 wFixedStationAddr;
        public UInt32 dwVendorID;
        public UInt32 dwProductCode;
        public UInt32 dwRevision;
        public UInt32 dwSerial;
        public UInt16 wDLStatus;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class DN_EC_T_OBJAXXX
    {
        /***************************************************************************************************/
        /**
        \brief  Object 0xA000...0xAXXX (diagnosis messages)
        */

        public UInt16 wSubIndex0;
        public UInt16 wALStatus;
        public UInt16 wALControl;
        public UInt16 wLastALStatusCode;
        public Byte byLinkConnStatus;
        public Byte byLinkControl;
        public UInt16 wFixedAddressConnPort0;
        public UInt16 wFixedAddressConnPort1;
        public UInt16 wFixedAddressConnPort2;
        public UInt16 wFixedAddressConnPort3;
        public UInt32 dwCRCErrorCounterPort0;
        public UInt32 dwCRCErrorCounterPort1;
        public UInt32 dwCRCErrorCounterPort2;
        public UInt32 dwCRCErrorCounterPort3;
        public UInt32 dwCyclicWCErrorCounter;
        public UInt32 dwSlaveNotPresentCounter;
        public UInt32 dwAbnormalStateCounter;
        public Byte bDisableAutomaticLinkControl;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class DN_EC_T_OBJF000
    {
        /***************************************************************************************************/
        /**
        \brief  Object 0xF000 (modular device profile).
        */

        public UInt16 wSubIndex0;
        public UInt16 wIndexDistance;
        public UInt16 wMaxModuleCnt;
        public UInt32 dwGeneralCfg;
        public UInt32 dwGeneralInfo;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class DN_EC_T_OBJF02X
    {
        /***************************************************************************************************/
        /**
        \brief  Object 0xF020 (detected stations).
        */

        public UInt16 wSubIndex0;
        /// <summary>
        /// The value of this property shoudl not be greater then MAXIMUM_NUMBER_OF_STATION_ADDRESSES
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 65535)]
        public UInt16[] wStationAddr;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class DN_EC_T_OBJF04X
    {
        /***************************************************************************************************/
        /**
        \brief  Object 0xF040 (detected groups)
        */

        public UInt16 wSubIndex0;
        /// <summary>
        /// The value of this property should not be greater then MAXIMUM_NUMBER_OF_DEVICE_PROFILE_GROUPS
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1024)]
        public UInt16[] wStationAddr;
    }

    /// <summary>
    /// Shared by most notifications: the two addresses then an inline ANSI name buffer of fixed
    /// size.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class DN_EC_T_SLAVE_PROP
    {
        public UInt16 wStationAddress;
        public UInt16 wAutoIncAddr;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Constants.nMaxLookupBuffLen)]
        public string achName;  ///< [out]  Slave device's device or group name
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class DN_EC_T_NOTIFYPARMS
    {
        /// <summary>
        /// Caller data and the buffers are native pointers, not owned by the managed side.
        /// </summary>
        public IntPtr pCallerData;
        public IntPtr pbyInBuf;
        public uint dwInBufSize;
        public IntPtr pbyOutBuf;
        public uint dwOutBufSize;
        public uint pdwNumOutData;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class DN_EC_T_WKCERR_DESC
    {
        public DN_EC_T_SLAVE_PROP SlaveProp;    ///< [out]  Slave property.
        public byte byCmd;                      ///< [out]  EtherCAT command byte of failed dataframe [7:0].
        /// <summary>
        /// The array has no MarshalAs size, so it cannot be marshalled inline as this 2-byte
        /// reserved field.
        /// </summary>
        public byte[] byRsvd = new byte[2];     ///< [out]  Reserved.
        public UInt32 dwAddr;                   ///< [out]  EtherCAT address register of failed dataframe [31:0].
        public UInt16 wWkcSet;                  ///< [out]  EtherCAT working counter expected.
        public UInt16 wWkcAct;                  ///< [out]  EtherCAT working counter actual (returned by slave or sum if more than one).
    };

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class DN_EC_T_FRAME_RSPERR_DESC
    {
        [MarshalAs(UnmanagedType.I1)]
        public bool bIsCyclicFrame;                         ///< [out] TRUE = Frame is cyclic, FALSE = Frame is acyclic 
        public DN_EC_T_FRAME_RSPERR_TYPE EErrorType;        ///< [out] Error type   
        public Byte byEcCmdHeaderIdxSet;                    ///< [out] Index of EtherCAT command header in process data image where error has occurred
        /// <summary>
        /// A byte cannot hold -1; the "not available" value arrives as 255.
        /// </summary>
        public Byte byEcCmdHeaderIdxAct;                    ///< [out] EtherCAT command header index within the response frame (is -1 if not available)
    }

    /// <summary>
    /// Initcmd error types
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class DN_EC_T_INITCMD_ERR_DESC
    {
        public DN_EC_T_SLAVE_PROP SlaveProp;                    ///< [out] Slave device properties 
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Constants.nMaxLookupBuffLen)]
        public string achStateChangeName;                       ///< [out] Current state change name ("PS_")
        public DN_EC_T_INITCMD_ERR_TYPE EErrorType;             ///< [out] Error type
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Constants.nMaxLookupBuffLen)]
        public string szComment;                                ///< [out] Comment
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class DN_EC_T_SLAVE_ERROR_INFO_DESC
    {
        public DN_EC_T_SLAVE_PROP SlaveProp;      ///< [out] Slave device properties 
        public UInt16 wStatus;                    ///< [out] Actual slave registry status
        public UInt16 wStatusCode;                ///< [out] Actual slave registry status code
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class DN_EC_T_SLAVES_ERROR_DESC_ENTRY
    {
        public UInt16 wStationAddress;                  ///< [out]  Station address - valid only for buffered info values of type ecsmact_T_PORTSTATE
        public UInt16 wStatus;                          ///< [out]  Status register
        public UInt16 wStatusCode;                      ///< [out]  Status code register
        public UInt16 wRes;                             ///< [out]  internals, must be ignored
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class DN_EC_T_SLAVES_ERROR_DESC
    {
        public UInt16 wCount;                                                           ///< [out]  number of changed objects
        public UInt16 wRes;                                                             ///< [out]  internals, must be ignored
        /// <summary>
        ///  IMPORTANT NOTE: In current implementation the value of this array should not be greater than MAXIMUM_NUMBER_OF_STATION_ADDRESSES ! 
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 65535)]
        public DN_EC_T_SLAVES_ERROR_DESC_ENTRY[] SlaveError;  ///< [out]  array containing slave address identifying changed info
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class DN_EC_T_MBOX_SDO_ABORT_DESC
    {
        public DN_EC_T_SLAVE_PROP SlaveProp;     ///< [out] Slave device properties 
        public UInt32 dwErrorCode;               ///< [out] Abort error code
        public UInt16 wObjIndex;                 ///< [out] CoE object Index
        public Byte bySubIndex;                  ///< [out] CoE object SubIndex
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class DN_EC_T_MBOX_FOE_ABORT_DESC
    {
        public DN_EC_T_SLAVE_PROP SlaveProp;                                                ///< [out]  Slave device properties 
        public UInt32 dwErrorCode;                                                           ///< [out]  Error code 
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Constants.nMaxLookupBuffLen)]
        public string achErrorString;                                       ///< [out]  Error string 
    }

    // No generics inside of structures -> we should use classes
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class DN_EC_T_MBXRCV_INVALID_DATA_DESC
    {
        public DN_EC_T_SLAVE_PROP SlaveProp;     ///< [out] Slave device properties 
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class DN_EC_T_PDIWATCHDOG_DESC
    {
        public DN_EC_T_SLAVE_PROP SlaveProp; ///< [out] Slave device properties 
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class DN_EC_T_SLAVE_NOTSUPPORTED_DESC
    {
        public DN_EC_T_SLAVE_PROP SlaveProp; ///< [out] Slave device properties  
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class DN_EC_T_SLAVE_UNEXPECTED_STATE_DESC
    {
        public DN_EC_T_SLAVE_PROP SlaveProp; ///< [out] Slave device properties 
        public DN_EC_T_STATE curState;        ///< [out] Current slave state
        public DN_EC_T_STATE expState;        ///< [out] Expected slave state
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class DN_EC_T_SLAVES_UNEXPECTED_STATE_DESC_ENTRY
    {
        public UInt16 wStationAddress;        ///< [out] Station address
        public DN_EC_T_STATE curState;        ///< [out] Current slave state
        public DN_EC_T_STATE expState;        ///< [out] Expected slave state
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class DN_EC_T_SLAVES_UNEXPECTED_STATE_DESC
    {
        public UInt16 wCount;                 ///< [out] number of changed objects
        public UInt16 wRes;                   ///< [out] must be ignored
        
        /// <summary>
        /// IMPORTANT NOTE: In current implementation the value of this array should not be greater than MAXIMUM_NUMBER_OF_STATION_ADDRESSES)
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 65535)]
        public DN_EC_T_SLAVES_UNEXPECTED_STATE_DESC_ENTRY[] SlaveStates;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class DN_EC_T_EEPROM_CHECKSUM_ERROR_DESC
    {
        public DN_EC_T_SLAVE_PROP SlaveProp; ///< [out] Slave device properties 
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class DN_EC_T_JUNCTION_RED_CHANGE_DESC
    {
        public DN_EC_T_SLAVE_PROP SlaveProp;    ///< [out]  Slave device properties 
        [MarshalAs(UnmanagedType.I1)]
        public bool bLineBreak;                 ///< [out]  Line Break flag
        public UInt16 wPort;                    ///< [out]  Port where line break is/was detected
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class DN_EC_T_REFCLOCK_PRESENCE_NTFY_DESC
    {
        [MarshalAs(UnmanagedType.I1)]
        public bool bPresent;                 ///< [out] TRUE = Reference clock is present in bus scan list
        public DN_EC_T_SLAVE_PROP SlaveProp;  ///< [out] Reference clock
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class DN_EC_T_DC_SYNC_NTFY_DESC
    {
        public UInt32 IsInSync;
        public UInt32 IsNegative;
        public UInt32 dwDeviation;
        public DN_EC_T_SLAVE_PROP SlaveProp;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class DN_EC_T_DCM_SYNC_NTFY_DESC
    {
        public UInt32 IsInSync;
        public Int32 nCtlErrorNsecCur;
        public Int32 nCtlErrorNsecAvg;
        public Int32 nCtlErrorNsecMax;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class DN_EC_T_DCX_SYNC_NTFY_DESC
    {
        public UInt32 IsInSync;
        public Int32 nCtlErrorNsecCur;
        public Int32 nCtlErrorNsecAvg;
        public Int32 nCtlErrorNsecMax;
        public Int64 nTimeStampDiff;
        public UInt32 dwErrorCode;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class DN_EC_T_SLAVE_STATECHANGED_NTFY_DESC
    {
        public DN_EC_T_SLAVE_PROP SlaveProp;  ///< [out] Slave device properties  
        public DN_EC_T_STATE newState;        ///< [out] Slave current state
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class DN_EC_T_SLAVES_STATECHANGED_NTFY_DESC_ENTRY
    {
        public UInt16 wStationAddress;        ///< [out]  Station address - valid only for buffered info values of type ecsmact_T_PORTSTATE
        /// <summary>
        /// One byte holds two values: the lower nibble is the state and the upper nibble is port
        /// operation data.
        /// </summary>
        public Byte byState;                  ///< [out]  State (lower nibble) or port operation data (upper nibble)
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class DN_EC_T_SLAVES_STATECHANGED_NTFY_DESC
    {
        public UInt16 wCount;                            ///< [out]  number of changed objects
        /// <summary>
        ///  IMPORTANT NOTE: In current implementation the value of this array should not be greater than MAXIMUM_NUMBER_OF_STATION_ADDRESSES ! 
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 65535)] // because of the ability of the callee to set the total byte size, this array may not be accessible by .NET wrapper
        public DN_EC_T_SLAVES_STATECHANGED_NTFY_DESC_ENTRY[] SlaveStates; ///< [out]  array containing slave address identifying changed info
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class DN_EC_T_FRAMELOSS_AFTER_SLAVE_NTFY_DESC
    {
        public DN_EC_T_SLAVE_PROP SlaveProp;  ///< [out] Slave device properties 
        public UInt16 wPort;                  ///< [out] Port number
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class DN_EC_T_SB_STATUS_NTFY_DESC
    {
        public UInt32 dwResultCode;           ///< [out] Scan bus result code  
        /// <summary>
        /// Scan bus: number of slaves in network that follows the command.
        /// </summary>
        public UInt32 dwSlaveCount;           ///< [out] Number of slaves 

    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class DN_EC_T_SB_MISMATCH_DESC
    {
        public UInt16 wPrevFixedAddress;      ///< [out]  Previous fixed station address 
        public UInt16 wPrevPort;              ///< [out]  Index of port at previous slave 
        public UInt16 wPrevAIncAddress;       ///< [out]  Autoincrement Address of preceding slave
        /// <summary>
        /// 0 means an extra device in the topology and 0xFFFF means the device vanished.
        /// </summary>
        public UInt16 wBusAIncAddress;        ///< [out]  Autoincrement Address of Slave: 0: topology change (additional slave), 0xFFFF: Slave vanished
        public UInt32 dwBusVendorId;          ///< [out]  Vendor ID of Slave at bus scan result (0 if unknown)
        public UInt32 dwBusProdCode;          ///< [out]  Product code of Slave at bus scan result (0 if unknown)
        public UInt32 dwBusRevisionNo;        ///< [out]  Revision number of Slave at bus scan result (0 if unknown)
        public UInt32 dwBusSerialNo;          ///< [out]  Serial number of Slave at bus scan result (0 if unknown)
        public UInt16 wBusFixedAddress;       ///< [out]  Fixed station address of Slave at bus scan result (0 if unknown, valid if IdentificationVal != 0)
        public UInt16 wIdentificationVal;     ///< [out]  internal use, must be ignored
        public UInt16 wCfgFixedAddress;       ///< [out]  Configured station address
        public UInt16 wCfgAIncAddress;        ///< [out]  Configured autoincrement address
        public UInt32 dwCfgVendorId;          ///< [out]  Vendor ID of configured Slave (0 if unknown)
        public UInt32 dwCfgProdCode;          ///< [out]  Product code of configured Slave (0 if unknown)
        public UInt32 dwCfgRevisionNo;        ///< [out]  Revision number of configured Slave (0 if unknown)
        public UInt32 dwCfgSerialNo;          ///< [out]  Serial number of configured Slave (0 if unknown)
        [MarshalAs(UnmanagedType.I1)]
        public bool bIdentValidationError;    ///< [out]  Indicates additionally an identification, validation, back up or restore error
        /// <summary>
        /// Command detail identifying slave address used for identification
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public UInt16[] oIdentCmdHdr;         ///< [out]  Command detail identifying slave address used for identification
        public UInt32 dwCmdData;              ///< [out]  Command specific data (e.g. register address)
        public UInt32 dwCmdVMask;             ///< [out]  Command specific validation mask
        public UInt32 dwCmdVData;             ///< [out]  Command specific validation data (valid bits are identified by corresponding mask bits)
}

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class DN_EC_T_LINE_CROSSED_DESC
    {
        public DN_EC_T_SLAVE_PROP SlaveProp;  ///< [out] Slave device properties  
        public UInt16 wInputPort;             ///< [out] Input port
    }


    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class DN_EC_T_HC_DETECTALLGROUP_NTFY_DESC
    {
        public UInt32 dwResultCode;             ///< [out] Result code 
        public UInt32 dwGroupCount;             ///< [out] Number of groups 
        public UInt32 dwGroupsPresent;          ///< [out] Present Groups 
        public UInt32 dwGroupMask;              ///< [out] Group mask 
        /// <summary>
        ///  IMPORTANT NOTE: The value of this array should not be greater then MAXIMUM_NUMBER_OF_GROUPS
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1024)]
        public uint[] adwGroupMask;             ///< [out] Array of group masks 
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class DN_EC_T_RAWCMDRESPONSE_NTFY_DESC
    {
        public UInt32 dwInvokeId;       ///< [out] Invoke Id 
        public UInt32 dwResult;         ///< [out] EC_E_NOERROR indicates that response was received 
        public UInt32 dwWkc;            ///< [out] Working counter returned 
        public UInt32 dwCmdIdx;         ///< [out] EtherCAT command, see EC_T_BYTE 
        public UInt32 dwAddr;           ///< [out] EtherCAT address 
        public UInt32 dwLength;         ///< [out] Length of response datagram and length allocated in pbyData 
        /// <summary>
        /// Native pointer to dwLength bytes, owned by the native side.
        /// </summary>
        public IntPtr pbyData;          ///< [out] Response datagram 
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class DN_EC_T_TX_PDO_NTFY_DESC
    {
        /// <summary>
        /// Named like a 16-bit field but declared as 32 bits; the native layout fixes the width.
        /// </summary>
        public UInt32 wPhysAddr;           ///< [out] EtherCAT address 
        public UInt32 dwNumber;            ///< [out] frame number (possibly wrapped automatically internally by IndexDistance property)
        public UInt32 wLen;                ///< [out] Length of response datagram in Bytes 
        public IntPtr pbyData;            ///< [out] Datagram that have been sent out from Master 
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class DN_EC_T_STATECHANGE
    {
        public DN_EC_T_STATE oldState;        ///< [out]  Old master state.
        public DN_EC_T_STATE newState;        ///< [out]  New master state.
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class DN_EC_T_SLAVEREGISTER_TRANSFER_NTFY_DESC
    {
        public UInt32 dwTferId;                 ///< [out]  Transfer ID 
        public UInt32 dwResult;                 ///< [out]  error code 
        [MarshalAs(UnmanagedType.I1)]
        public bool bRead;                      ///< [out]  transfer type - read or write 
        public UInt16 wFixedAddr;               ///< [out]  fixed station address 
        public UInt16 wRegisterOffset;          ///< [out]  register offset 
        public UInt16 wLen;                     ///< [out]  length in bytes 
        public IntPtr pbyData;                 ///< [out]  buffer 
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class DN_EC_T_PORT_OPERATION_NTFY_DESC
    {
        public UInt32 dwTferId;               ///< [out]  Transfer ID 
        public UInt32 dwResult;               ///< [out]  error code 
        public DN_EC_T_SLAVE_PROP SlaveProp;  ///< [out]  slave properties 
        public UInt16 wPortStateOld;          ///< [out]  port state before operation 
        public UInt16 wPortStateNew;          ///< [out]  port state after operation
    }
    
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class DN_EC_T_SLAVE_IDENTIFICATION_NTFY_DESC
    {
        public UInt32 dwTferId;               ///< [out]  Transfer ID
        public UInt32 dwResult;               ///< [out]  error code 
        public DN_EC_T_SLAVE_PROP SlaveProp;  ///< [out]  slave properties 
        public UInt16 wAdo;                   ///< [out]  address of DL register (0x134) or 0 if no DL register or no physical link 
        public UInt16 wValue;                 ///< [out]  value 
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class DN_EC_T_SLAVE_PRESENCE_NTFY_DESC
    {
        public UInt16 wStationAddress;        ///< [out]  Station address of slave
        /// <summary>
        /// One byte, 1 for present, 0 for vanished.
        /// </summary>
        public Byte bPresent;                 ///< [out]  1 if slave exists, 0 if slave vanished
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class DN_EC_T_SLAVES_PRESENCE_NTFY_DESC
    {
        public UInt16 wCount;                 ///< [out]  number of changed objects
        /// <summary>
        /// IMPORTANT NOTE: In current implementation the value of this array should not be greater than MAXIMUM_NUMBER_OF_STATION_ADDRESSES ! 
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 65535)] // because of the ability of the callee to set the total byte size, this array may not be accessible by .NET wrapper
        public DN_EC_T_SLAVE_PRESENCE_NTFY_DESC[] SlavePresence; ///< [out]  array containing slave address identifying changed info 
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class DN_EC_T_S2SMBX_ERROR_DESC
    {
        public DN_EC_T_SLAVE_PROP SlaveProp; ///< [out]  slave properties 
        public UInt16 wTargetFixedAddress;   ///< [out]  fixed station address of slave which should be reached 
        public UInt32 dwErrorCode;           ///< [out]  error code of mailbox communication 
    }

    /// <summary>
    /// Slave statistics summary.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class DN_EC_T_SLVSTATISTICS_DESC
    {
        /// <summary>
        /// The value of this array should always be 4.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Byte[] abyInvalidFrameCnt;    ///< [out]  invalid frame counters 
        /// <summary>
        /// The value of this array should always be 4.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Byte[] abyRxErrorCnt;         ///< [out]  RX error counters 
        /// <summary>
        /// The value of this array should always be 4.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Byte[] abyFwdRxErrorCnt;      ///< [out]  forwarded RX error counters 
        public Byte byProcessingUnitErrorCnt;///< [out]  EtherCAT processing unit error counter, 
        public Byte byPdiErrorCnt;           ///< [out]  PDI error counter 
        public UInt16 wAlStatusCode;         ///< [out]  diagnosis AL status code 
        /// <summary>
        /// The value of this array should always be 4.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Byte[] abyLostLinkCnt;       ///< [out]  lost-link counter 
    }
}
