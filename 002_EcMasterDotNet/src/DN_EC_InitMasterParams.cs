using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace EcMasterDotNet
{
    /// <summary>
    /// Kept for link types that need no extra settings, so the parent structure still has an entry
    /// for them.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class DN_EC_T_LINK_PARMS_DEFAULT
    {
        /***************************************************************************************************/
        // at the moment all ok
    }

    /// <summary>
    /// Declaration order fixes the native layout: the 16-byte address first, then the fixed-length
    /// adapter id buffer.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class DN_EC_T_LINK_PARMS_WINPCAP
    {
        /***************************************************************************************************/
        /* helper structures for marshalling                                                               */
        /***************************************************************************************************/
        // IP address in this layout means:  [0] [1] [2] [3] [0] [1] [2] [3] [0] [1] [2] [3] [0] [1] [2] [3] -> ( ... for 16 bytes IP address)
        // IP address in this layout means:  [0] [1] [2] [3] -> (... for 4 bytes IP address)
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] abyIpAddress = new byte[16];
        /// <summary>
        /// ByValTStr with CharSet.Ansi writes an inline, fixed-length, zero-terminated ANSI buffer;
        /// longer strings are cut to fit it.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Constants.nMaxLookupBuffLen)]
        public string szAdapterId;
    }

    /// <summary>
    /// Declared as a class so it can be nested in the parent layout like the other link variants.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class DN_EC_T_LINK_PARMS_SOCKRAW
    {
        /***************************************************************************************************/
        /* helper structures for marshalling                                                               */
        /***************************************************************************************************/
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Constants.nMaxLookupBuffLen)]
        public string szAdapterName;
    }

    
    /// <summary>
    /// Buffer counts and sizes are unsigned 16-bit values, so each must lie in 0..65535.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class DN_EC_T_LINK_PARMS_I8254X
    {
        /***************************************************************************************************/
        /* helper structures for marshalling                                                               */
        /***************************************************************************************************/
        public ushort wRxBufferCnt;
        public ushort wRxBufferSize;
        public ushort wTxBufferCnt;
        public ushort wTxBufferSize;
        /// <summary>
        /// Marshalled as one byte rather than the default 4-byte BOOL, which keeps the native
        /// layout packed as expected.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool bDisableLocks;
    }

    /// <summary>
    /// The adapter name comes before the address here, unlike the other link variants, so the
    /// native layout must match this order.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class DN_EC_T_LINK_PARMS_UDP
    {
        /***************************************************************************************************/
        /* helper structures for marshalling                                                               */
        /***************************************************************************************************/
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Constants.nMaxLookupBuffLen)]
        public string szAdapterName;
        // IP address in this layout means:  [0] [1] [2] [3] [0] [1] [2] [3] [0] [1] [2] [3] [0] [1] [2] [3] -> ( ... for 16 bytes IP address)
        // IP address in this layout means:  [0] [1] [2] [3] -> (... for 4 bytes IP address)
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] abyIpAddress = new byte[16];
        /// <summary>
        /// Port number, 16-bit unsigned.
        /// </summary>
        public ushort wPort;
    }

    /// <summary>
    /// eLinkType selects which of the nested option blocks below the native side reads; the others
    /// are still marshalled in place.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class DN_EC_T_LINK_PARMS
    {
        /// <summary>
        /// Picks the valid option block, so it must agree with the block that was filled in.
        /// </summary>
        public ELinkType eLinkType;
        public ELinkMode eLinkMode;
        public UInt32 dwInstance;
        // only one of these is valid for usage (depends on Link layer type)
        public DN_EC_T_LINK_PARMS_DEFAULT oDefault;
        public DN_EC_T_LINK_PARMS_WINPCAP oWinPcap;
        public DN_EC_T_LINK_PARMS_SOCKRAW oSockRaw;
        public DN_EC_T_LINK_PARMS_I8254X oI8254x;
        public DN_EC_T_LINK_PARMS_UDP oUdp;
    }

    /// <summary>
    /// Declaration order is the wire order: signature and size first, then the main and redundant
    /// link settings, then the numeric settings.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class DN_EC_T_INIT_MASTER_PARMS
    {
        public UInt32 dwSignature;
        public UInt32 dwSize;
        public DN_EC_T_LINK_PARMS oLinkParms;
        /// <summary>
        /// Second link setting of the same shape, kept beside the main one for the redundant link.
        /// </summary>
        public DN_EC_T_LINK_PARMS oLinkParmsRed;
        /********************/
        /***** Settings *****/
        /********************/
        /*-INIT MASTER------------------------------------------------------------------------------------*/
        public UInt32 dwBusCycleTimeUsec;               /**< [in]  Bus cycle time [usec]                  */
        public UInt32 dwMaxBusSlaves;                   /**< [in]  Max. bus nodes, slaves                 */
        public UInt32 dwMaxAcycFramesQueued;            /**< [in]  Max. acyc frames queued                */
        public UInt32 dwAdditionalEoEEndpoints;         /**< [in]  Optional endpoints for EoE             */
        public UInt32 dwMaxAcycBytesPerCycle;           /**< [in]  Max acyclic bytes per cycle            */
        public UInt32 dwMaxAcycFramesPerCycle;          /**< [in]  Max acyclic frames per cycle           */
        public UInt32 dwMaxAcycCmdsPerCycle;            /**< [in]  Max acyclic commands per cycle         */
        public UInt32 dwMaxSlavesProcessedPerCycle;     /**< [in]  Max. number of slaves processed per cycle */
        public UInt32 dwEcatCmdMaxRetries;              /**< [in]  EtherCAT command maximum retries       */
        public UInt32 dwEcatCmdTimeout;                 /**< [in]  EtherCAT command timeout [msec]        */
        public UInt32 dwEoETimeout;                     /**< [in]  Ethernet over EtherCAT timeout [msec]  */
        public UInt32 dwFoEBusyTimeout;                 /**< [in]  File over EtherCAT Busy timeout [msec] */
        /// <summary>
        /// One-byte bool, so the VLAN id and priority that follow sit right after a single byte.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool bVLANEnable;                        /**< [in]  Enable / disable VLAN support          */
        public UInt16 wVLANId;                          /**< [in]  VLAN Id                                */
        public Byte byVLANPrio;                         /**< [in]  VLAN Priority                          */
        public DN_EC_LOG_LEVEL dwLogLevel;              /**< [in]  Log level as defined in emLogLevel enum*/
        [MarshalAs(UnmanagedType.I1)]
        public bool bLogToLinkLayer;                    /**< [in]  Log to Link layer                      */
    }

    /// <summary>
    /// Result of a registration: input and output buffers are native pointers with their byte sizes
    /// next to them.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class REGISTERRESULTS
    {
        public uint dwClntId;
        /// <summary>
        /// Native pointer; the managed side does not own this memory and copies at most dwPDInSize
        /// bytes from it.
        /// </summary>
        public IntPtr pbyPDIn;
        public uint dwPDInSize;
        public IntPtr pbyPDOut;
        public uint dwPDOutSize;
    }

    /// <summary>
    /// Has no StructLayout attribute, so it uses the default field layout for a class; passing it
    /// to native code directly depends on that.
    /// </summary>
    public class EC_T_IOCTLOPARMS
    {
        public IntPtr pbyInBuf;                     /**< [in]  Pointer to Input Data         */
        public uint dwInBufSize;                 /**< [in]  Number of Bytes in Input Data */
        public IntPtr  pbyOutBuf;                    /**< [out] Pointer to Output Data        */
        public uint dwOutBufSize;                /**< [in]  Number of Bytes in Output Data */
        public uint pdwNumOutData;               /**< [out] Number of Bytes copied        */

    }

    /// <summary>
    /// Identity data of one device as found by a bus scan, with the scan status first.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class DN_EC_T_SB_SLAVEINFO_DESC
    {
        public UInt32 dwScanBusStatus;
        public UInt32 dwVendorId;
        public UInt32 dwProductCode;
        public UInt32 dwRevisionNumber;
        public UInt32 dwSerialNumber;
    }

    /// <summary>
    /// Object description; the name is a pointer to an ANSI string, not an inline buffer.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class DN_EC_T_COE_OBDESC
    {
        public UInt16 wObIndex;
        public UInt16 wDataType;
        public Byte byObjCode;
        public Byte byObjCategory;
        public Byte byMaxNumSubIndex;
        /// <summary>
        /// For LPStr the SizeConst does not cap the length; the string is read up to its
        /// terminator.
        /// </summary>
        [MarshalAs(UnmanagedType.LPStr, SizeConst = Constants.nMaxLookupBuffLen)]
        public string pchObName;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class DN_EC_T_COE_ENTRYDESC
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
        /// <summary>
        /// Marshalled as a pointer to a UTF-16 string, unlike the ANSI name in the object
        /// description above.
        /// </summary>
        [MarshalAs(UnmanagedType.LPWStr, SizeConst = Constants.nMaxLookupBuffLen)] // the name will be returned as an Unicode string in .NET wrapper
        public string szObName;
    }

    /// <summary>
    /// Connection notification for remote access: a cause code plus the caller's cookie.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class DN_ATEMRAS_T_CONNOTIFYDESC
    {
        public uint dwCause;
        public uint dwCookie;
    }

    /// <summary>
    /// Remote access start settings; adds the log level after the OEM key, so it is longer than the
    /// internal version of this structure.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class DN_EC_T_INITRASPARAMS
    {
        /***************************************************************************************************/
        /* helper structures for marshalling                                                               */
        /***************************************************************************************************/
        // IP address in this layout means:  [0] [1] [2] [3] [0] [1] [2] [3] [0] [1] [2] [3] [0] [1] [2] [3] -> ( ... for 16 bytes IP address)
        // IP address in this layout means:  [0] [1] [2] [3] -> (... for 4 bytes IP address)
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] abyIpAddr = new byte[16];
        public ushort wPort;
        public UInt32 dwWatchDog;
        public UInt32 dwCycleTime;
        public UInt32 dwWDTOLimit;
        public UInt64 qwOemKey;
        public DN_EC_LOG_LEVEL dwLogLevel;
    }

    /// <summary>
    /// Mailbox gateway start settings: a 16-byte address, port and log level, in that order.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class DN_EC_T_INIT_MBXGATEWAY_PARMS
    {
        /***************************************************************************************************/
        /* helper structures for marshalling                                                               */
        /***************************************************************************************************/
        // IP address in this layout means:  [0] [1] [2] [3] [0] [1] [2] [3] [0] [1] [2] [3] [0] [1] [2] [3] -> ( ... for 16 bytes IP address)
        // IP address in this layout means:  [0] [1] [2] [3] -> (... for 4 bytes IP address)
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] abyIpAddr = new byte[16];
        public ushort wPort;
        public DN_EC_LOG_LEVEL dwLogLevel;
    }

    /// <summary>
    /// Three 32-bit fields, so the native size is 12 bytes with no padding.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class DN_EC_T_CYC_CONFIG_DESC
    {
        public UInt32 dwTaskId;
        public UInt32 dwPriority;
        public UInt32 dwCycleTime;
    }

    /// <summary>
    /// Same shape as the internal request description; both must stay in step with the native
    /// layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class SB_SLAVEINFO_REQ_DESC
    {
        public INFOENTRY eInfoEntry;
        public short wAutoIncAddress;
    };

    /// <summary>
    /// The SafeArray payload keeps its own length; dwInfoLength gives how many of its bytes are
    /// meaningful.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class SB_SLAVEINFO_RES_DESC
    {
        public INFOENTRY eInfoEntry;
        public uint dwInfoLength;
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UI1)]
        public byte[] pbyInfo;
    }

    /// <summary>
    /// The port comes after the 32-bit priority, so reordering these changes the native offsets.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class DN_EC_T_PTS_SRV_START_PARMS
    {
        /***************************************************************************************************/
        /* helper structures for marshalling                                                               */
        /***************************************************************************************************/
        // IP address in this layout means:  [0] [1] [2] [3] [0] [1] [2] [3] [0] [1] [2] [3] [0] [1] [2] [3] -> ( ... for 16 bytes IP address)
        // IP address in this layout means:  [0] [1] [2] [3] -> (... for 4 bytes IP address)
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] oIpAddr = new byte[16];
        public UInt32 dwPtsThreadPriority;
        public ushort wPort;
    }
}
