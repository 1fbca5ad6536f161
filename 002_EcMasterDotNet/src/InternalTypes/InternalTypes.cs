/*
 * These value types mirror native structures so that managed and native memory can be converted
 * into each other by the runtime marshaller. They fall into three groups: register results and
 * parameters, object-dictionary style records, and notification descriptors that nest shared
 * pieces such as SDN_EC_T_SLAVE_PROP and DN_EC_T_STATE. Field order, field types and every
 * SizeConst set the byte layout. Changing any of them shifts the offsets of all later fields. Each
 * struct here uses the default sequential layout and default packing, so fields are padded to
 * their natural alignment.
 */
using System;
using System.Runtime.InteropServices;
using EcMasterDotNet;

namespace EcMasterDotNet.InternalTypes
{
    /// <summary>
    /// The IntPtr fields make the layout depend on process bitness. On 64-bit, the pointers sit at
    /// offsets 8 and 24 and the struct is 40 bytes. On 32-bit, it is 20 bytes.
    /// SDN_EC_T_REGISTERRESULTS has the same field sequence.
    /// </summary>
    internal struct SDN_REGISTERRESULTS
    {
        public UInt32 dwClntId;
        public IntPtr pbyPDIn;
        public UInt32 dwPDInSize;
        public IntPtr pbyPDOut;
        public UInt32 dwPDOutSize;
    }

    struct SDN_ETHERNET_ADDRESS
    {
        /// <summary>
        /// Unmarshalling always creates a 6-byte array. An array written back to native memory must
        /// already hold 6 elements.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=6)]
        public byte[] b;
    }

    struct SDN_EC_T_OBJ8XXX
    {
        public ushort wSubIndex0;
        public ushort wFixedStationAddr;
        /// <summary>
        /// ByValTStr with the default Ansi character set reserves 64 bytes inline. One byte goes to
        /// the terminator, so at most 63 characters survive.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public String szType;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public String szName;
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
    struct SDN_EC_T_OBJ9XXX
    {
        public UInt16 wSubIndex0;
        public UInt16 wFixedStationAddr;
        public UInt32 dwVendorID;
        public UInt32 dwProductCode;
        public UInt32 dwRevision;
        public UInt32 dwSerial;
        public UInt16 wDLStatus;
    }
    struct SDN_EC_T_OBJAXXX
    {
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
    /// <summary>
    /// Alignment padding applies here. The three UInt16 fields end at offset 6, so dwGeneralCfg is
    /// aligned to offset 8 and dwGeneralInfo sits at 12.
    /// </summary>
    struct SDN_EC_T_OBJF000
    {
        public UInt16 wSubIndex0;
        public UInt16 wIndexDistance;
        public UInt16 wMaxModuleCnt;
        public UInt32 dwGeneralCfg;
        public UInt32 dwGeneralInfo;
    }
    struct SDN_EC_T_OBJF02X
    {
        public UInt16 wSubIndex0;
        /// <summary>
        /// The 255 station addresses are stored inline right after wSubIndex0, starting at offset
        /// 2, with no pointer in between.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 255)]
        public UInt16[] wStationAddr;
    }

    struct SDN_EC_T_OBJF04X
    {
        public UInt16 wSubIndex0;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 255)]
        public UInt16[] wStationAddr;
    }


    struct SDN_EC_T_PDIWATCHDOG_DESC
    {
        public SDN_EC_T_SLAVE_PROP SlaveProp;
    }


    struct SDN_EC_T_PORT_OPERATION_NTFY_DESC
    {
        public UInt32 dwTferId;
        public UInt32 dwResult;
        public SDN_EC_T_SLAVE_PROP SlaveProp;
        public UInt16 wPortStateOld;
        public UInt16 wPortStateNew;
    }
    /// <summary>
    /// szName takes 72 inline bytes. bIsInputData is a Boolean, which marshals as a 4-byte value
    /// rather than 1 byte.
    /// </summary>
    struct SDN_EC_T_PROCESS_VAR_INFO
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 72)]
        public String szName;
        public UInt16 wDataType;
        public UInt16 wFixedAddr;
        public Int32 nBitSize;
        public Int32 nBitOffs;
        public Boolean bIsInputData;
    }
    struct SDN_EC_T_PROCESS_VAR_INFO_EX
    {
        /// <summary>
        /// The 128-byte name buffer makes this layout differ from SDN_EC_T_PROCESS_VAR_INFO even
        /// for the fields the two share.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public String szName;
        public UInt16 wDataType;
        public UInt16 wFixedAddr;
        public Int32 nBitSize;
        public Int32 nBitOffs;
        public Boolean bIsInputData;
        public UInt16 wIndex;
        public UInt16 wSubIndex;
        public UInt16 wPdoIndex;
        public UInt16 wWkcStateDiagOffs;
        public UInt16 wMasterSyncUnit;
        public UInt16 wRes1;
        public UInt32 dwRes1;
    }
    struct SDN_EC_T_RAWCMDRESPONSE_NTFY_DESC
    {
        public UInt32 dwInvokeId;
        public UInt32 dwResult;
        public UInt32 dwWkc;
        public UInt32 dwCmdIdx;
        public UInt32 dwAddr;
        public UInt32 dwLength;
        /// <summary>
        /// pbyData is a raw native address. Reading the bytes needs dwLength and an explicit copy
        /// such as Marshal.Copy.
        /// </summary>
        public IntPtr pbyData;
    }
    struct SDN_EC_T_REFCLOCK_PRESENCE_NTFY_DESC
    {
        public Boolean bPresent;
        public SDN_EC_T_SLAVE_PROP SlaveProp;
    }
    struct SDN_EC_T_REGISTERPARMS
    {
        /// <summary>
        /// Both fields are pointer-sized, so the struct is 8 bytes on 32-bit and 16 bytes on
        /// 64-bit.
        /// </summary>
        public IntPtr pCallerData;
        public IntPtr pfnNotify;
    }
    struct SDN_EC_T_REGISTERRESULTS
    {
        public UInt32 dwClntId;
        public IntPtr pbyPDIn;
        public UInt32 dwPDInSize;
        public IntPtr pbyPDOut;
        public UInt32 dwPDOutSize;
    }
    struct SDN_EC_T_S2SMBX_ERROR_DESC
    {
        public SDN_EC_T_SLAVE_PROP SlaveProp;
        public UInt16 wTargetFixedAddress;
        public UInt32 dwErrorCode;
    }
    struct SDN_EC_T_SB_MISMATCH_DESC
    {
        public UInt16 wPrevFixedAddress;
        public UInt16 wPrevPort;
        public UInt16 wPrevAIncAddress;
        public UInt16 wBusAIncAddress;
        public UInt32 dwBusVendorId;
        public UInt32 dwBusProdCode;
        public UInt32 dwBusRevisionNo;
        public UInt32 dwBusSerialNo;
        public UInt16 wBusFixedAddress;
        public UInt16 wIdentificationVal;
        public UInt16 wCfgFixedAddress;
        public UInt16 wCfgAIncAddress;
        public UInt32 dwCfgVendorId;
        public UInt32 dwCfgProdCode;
        public UInt32 dwCfgRevisionNo;
        public UInt32 dwCfgSerialNo;
        /// <summary>
        /// This Boolean occupies 4 bytes. The five UInt16 values of oIdentCmdHdr follow it inline,
        /// and alignment padding then places dwCmdData on a 4-byte boundary.
        /// </summary>
        public Boolean bIdentValidationError;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public UInt16[] oIdentCmdHdr;
        public UInt32 dwCmdData;
        public UInt32 dwCmdVMask;
        public UInt32 dwCmdVData;
    }
    struct SDN_EC_T_SB_SLAVEINFO_DESC
    {
        public UInt32 dwScanBusStatus;
        public UInt32 dwVendorId;
        public UInt32 dwProductCode;
        public UInt32 dwRevisionNumber;
        public UInt32 dwSerialNumber;
    }
    struct SDN_EC_T_SB_STATUS_NTFY_DESC
    {
        public UInt32 dwResultCode;
        public UInt32 dwSlaveCount;
    }
    struct SDN_EC_T_SLAVEREGISTER_TRANSFER_NTFY_DESC
    {
        public UInt32 dwTferId;
        public UInt32 dwResult;
        public Boolean bRead;
        public UInt16 wFixedAddr;
        public UInt16 wRegisterOffset;
        public UInt16 wLen;
        public IntPtr pbyData;
    }
    struct SDN_EC_T_SLAVES_ERROR_DESC
    {
        public UInt16 wCount;
        public UInt16 wRes;
        /// <summary>
        /// Unmarshalling always produces all 128 entries, whatever value wCount holds. Each entry
        /// is 8 bytes, so the array spans 1024 bytes after wCount and wRes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public SDN_EC_T_SLAVES_ERROR_DESC_ENTRY[] SlaveError;
    }
    struct SDN_EC_T_SLAVES_ERROR_DESC_ENTRY
    {
        public UInt16 wStationAddress;
        public UInt16 wStatus;
        public UInt16 wStatusCode;
        public UInt16 wRes;
    }
    struct SDN_EC_T_SLAVES_PRESENCE_NTFY_DESC
    {
        public UInt16 wCount;
        /// <summary>
        /// SlavePresence starts at offset 2, right after wCount. Each entry is a UInt16 plus a byte
        /// padded to 4 bytes, so 128 entries take 512 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public SDN_EC_T_SLAVE_PRESENCE_NTFY_DESC[] SlavePresence;
    }
    struct SDN_EC_T_SLAVES_STATECHANGED_NTFY_DESC
    {
        public UInt16 wCount;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public SDN_EC_T_SLAVES_STATECHANGED_NTFY_DESC_ENTRY[] SlaveStates;
    }
    /// <summary>
    /// A UInt16 and a Byte give 3 bytes of data. The size rounds up to 4 for alignment, and that
    /// padded size is the stride in the 128-entry array above.
    /// </summary>
    struct SDN_EC_T_SLAVES_STATECHANGED_NTFY_DESC_ENTRY
    {
        public UInt16 wStationAddress;
        public Byte byState;
    }
    struct SDN_EC_T_SLAVES_UNEXPECTED_STATE_DESC
    {
        public UInt16 wCount;
        public UInt16 wRes;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public SDN_EC_T_SLAVES_UNEXPECTED_STATE_DESC_ENTRY[] SlaveStates;
    }
    struct SDN_EC_T_SLAVES_UNEXPECTED_STATE_DESC_ENTRY
    {
        public UInt16 wStationAddress;
        public DN_EC_T_STATE curState;
        public DN_EC_T_STATE expState;
    }
    struct SDN_EC_T_SLAVE_ERROR_INFO_DESC
    {
        public SDN_EC_T_SLAVE_PROP SlaveProp;
        public UInt16 wStatus;
        public UInt16 wStatusCode;
    }
    struct SDN_EC_T_SLAVE_IDENTIFICATION_NTFY_DESC
    {
        public UInt32 dwTferId;
        public UInt32 dwResult;
        public SDN_EC_T_SLAVE_PROP SlaveProp;
        public UInt16 wAdo;
        public UInt16 wValue;
    }
    struct SDN_EC_T_SLAVE_NOTSUPPORTED_DESC
    {
        public SDN_EC_T_SLAVE_PROP SlaveProp;
    }
    struct SDN_EC_T_SLAVE_PRESENCE_NTFY_DESC
    {
        public UInt16 wStationAddress;
        public Byte bPresent;
    }
    /// <summary>
    /// This is the largest shared piece of the descriptors. Two UInt16 fields plus an 80-byte Ansi
    /// name give 84 bytes with alignment 2, and at most 79 name characters fit before the
    /// terminator.
    /// </summary>
    struct SDN_EC_T_SLAVE_PROP
    {
        public UInt16 wStationAddress;
        public UInt16 wAutoIncAddr;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        public String achName;
    }
    struct SDN_EC_T_SLAVE_STATECHANGED_NTFY_DESC
    {
        public SDN_EC_T_SLAVE_PROP SlaveProp;
        public DN_EC_T_STATE newState;
    }
    struct SDN_EC_T_SLAVE_UNEXPECTED_STATE_DESC
    {
        public SDN_EC_T_SLAVE_PROP SlaveProp;
        public DN_EC_T_STATE curState;
        public DN_EC_T_STATE expState;
    }
    struct SDN_EC_T_SLVSTATISTICS_DESC
    {
        /// <summary>
        /// sizeof(UInt32) / sizeof(Byte) evaluates to 4 / 1 = 4, so each counter is four inline
        /// bytes. Byte arrays have alignment 1, so the whole struct packs to 4+4+4+1+1+2+4 = 20
        /// bytes with no padding. Reading a counter as a number means combining its four bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = sizeof(UInt32) / sizeof(Byte))]
        public Byte[] abyInvalidFrameCnt;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = sizeof(UInt32) / sizeof(Byte))]
        public Byte[] abyRxErrorCnt;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = sizeof(UInt32) / sizeof(Byte))]
        public Byte[] abyFwdRxErrorCnt;
        public Byte byProcessingUnitErrorCnt;
        public Byte byPdiErrorCnt;
        public UInt16 wAlStatusCode;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = sizeof(UInt32) / sizeof(Byte))]
        public Byte[] abyLostLinkCnt;
    }
    struct SDN_EC_T_SOE_EMERGENCY
    {
        /// <summary>
        /// wHeader is at offset 0 and abyData fills offsets 2 to 6. One padding byte then aligns
        /// wStationAddress to offset 8, for a total of 10 bytes.
        /// </summary>
        public UInt16 wHeader;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public Byte[] abyData;
        public UInt16 wStationAddress;
    }
    struct SDN_EC_T_SOE_NOTIFICATION
    {
        public UInt16 wHeader;
        public UInt16 wIdn;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public Byte[] abyData;
        public UInt16 wStationAddress;
    }
    struct SDN_EC_T_STATECHANGE
    {
        public DN_EC_T_STATE oldState;
        public DN_EC_T_STATE newState;
    }
    /// <summary>
    /// This pair is 8 bytes. SDN_EC_T_STATISTIC_TRANSFER nests two of them for 16 bytes, and
    /// SDN_EC_T_STATISTIC_TRANSFER_DUPLEX nests two transfers for 32 bytes.
    /// </summary>
    struct SDN_EC_T_STATISTIC
    {
        public UInt32 dwTotal;
        public UInt32 dwLast;
    }
    struct SDN_EC_T_STATISTIC_TRANSFER
    {
        public SDN_EC_T_STATISTIC Cnt;
        public SDN_EC_T_STATISTIC Bytes;
    }
    struct SDN_EC_T_STATISTIC_TRANSFER_DUPLEX
    {
        public SDN_EC_T_STATISTIC_TRANSFER Read;
        public SDN_EC_T_STATISTIC_TRANSFER Write;
    }
    struct SDN_EC_T_TRACE_DATA_INFO
    {
        /// <summary>
        /// The pointer comes first, so dwOffset lands at offset 4 on 32-bit and offset 8 on 64-bit.
        /// </summary>
        public IntPtr pbyData;
        public UInt32 dwOffset;
        public UInt16 wSize;
    }
    struct SDN_EC_T_TX_PDO_NTFY_DESC
    {
        /// <summary>
        /// All three leading fields are 32-bit, whatever their prefixes suggest. pbyData therefore
        /// follows at offset 12 on 32-bit and, after padding, at offset 16 on 64-bit.
        /// </summary>
        public UInt32 wPhysAddr;
        public UInt32 dwNumber;
        public UInt32 wLen;
        public IntPtr pbyData;
    }
    struct SDN_EC_T_WKCERR_DESC
    {
        public SDN_EC_T_SLAVE_PROP SlaveProp;
        /// <summary>
        /// SlaveProp ends at offset 84, so byCmd sits at 84 and byRsvd fills 85 to 87. That lets
        /// dwAddr start at the 4-byte boundary 88 without implicit padding. byRsvd must hold
        /// exactly 3 elements before writing to native memory.
        /// </summary>
        public Byte byCmd;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public Byte[] byRsvd;
        public UInt32 dwAddr;
        public UInt16 wWkcSet;
        public UInt16 wWkcAct;
    }
    struct _t_sAddr
    {
        /// <summary>
        /// As in the statistics struct, the SizeConst expression yields 4. The address is kept as
        /// four separate bytes, so byte order is fixed by array position.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = sizeof(UInt32) / sizeof(Byte))]
        public Byte[] by;
    }
    struct SDN_EC_T_PTS_SRV_START_PARMS
    {
        /// <summary>
        /// oIpAddr fills offsets 0 to 3 and dwPtsThreadPriority follows at offset 4. wPort ends at
        /// 10, and the struct is padded to 12 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = sizeof(UInt32) / sizeof(Byte))]
        public Byte[] oIpAddr;
        public UInt32 dwPtsThreadPriority;
        public UInt16 wPort;
    }
}
