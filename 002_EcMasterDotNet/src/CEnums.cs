using System.Collections.Generic;
using System.Text;

namespace EcMasterDotNet
{
    // define enum variables
    public enum DN_EC_CMD_TYPE : uint			/* EtherCAT command types */
    {
        /* Auto-increment Commands */
        NOP                             = 0,
        /// <summary>
        /// The numeric values are the command codes that go on the wire, so keep them fixed when
        /// reordering or adding members.
        /// </summary>
        APRD                            = 1,
        APWR                            = 2,
        APRW                            = 3,
        /* Configured Address Commands */
        FPRD                            = 4,
        FPWR                            = 5,
        FPRW                            = 6,
        /* Broadcast Commands (check description) */
        BRD                             = 7,
        BWR                             = 8,
        BRW                             = 9,
        /* Logical Addressing Commands */
        LRD                             = 10,
        LWR                             = 11,
        LRW                             = 12,
        /* Auto increment and Configured Address consecutive Logical RMW commands */
        ARMW                            = 13,
        FRMW                            = 14,
        /* Special */
        EXT                             = 255,
         /// <summary>
         /// BCppDummy is a sentinel, not a command. Its 0xFFFFFFFF value keeps the set 32 bits
         /// wide, matching the uint base, so never send it as a command.
         /// </summary>
         BCppDummy = 0xFFFFFFFF,
    };

    /* EC-Master log message levels */
    public enum DN_EC_LOG_LEVEL : uint
    {
        /// <summary>
        /// Levels rise with verbosity, so a filter that keeps a message when its level is at or
        /// below a threshold passes everything up to that threshold.
        /// </summary>
        UNDEFINED                       = 0,
        CRITICAL                        = 1,
        ERROR                           = 2,
        WARNING                         = 3,
        INFO                            = 4,
        VERBOSE                         = 5,

        /// <summary>
        /// VERBOSE_ACYC shares value 5 with VERBOSE. ToString on 5 may return either name, and a
        /// switch cannot list both as separate cases.
        /// </summary>
        VERBOSE_ACYC                    = 5,      /* Same as LOG_LEVEL_VERBOSE */
        /// <summary>
        /// VERBOSE_CYC is the highest level. A threshold of VERBOSE (5) therefore still drops
        /// cyclic logging.
        /// </summary>
        VERBOSE_CYC                     = 6,      /* Dedicated log level for verbose cycle logging */
    };

    public enum DN_EC_LOG_TYPE : uint
    {
        MASTER                          = 0,
        RASCLIENT                       = 1,
        RASSERVER                       = 2,

        MBXGATEWAY                      = 3,    /* Mailbox Gateway */
    };

    public enum DN_EC_PTS_STATE : uint
    {
        /* None */
        ePtsStateNone                   = 0,
        /* Packet Timestamping is not running */
        ePtsStateNotRunning             = 1,
        /* Packet Timestamping is running but is disabled */
        ePtsStateRunningDisabled        = 2,
        /* Packet Timestamping is running and is enabled */
        ePtsStateRunningEnabled         = 3,

        /// <summary>
        /// This member only fixes the enum's size and is not a state to test for.
        /// </summary>
        ePtsStateDummy = 0xffffffff,   /* Dummy value to force int size enum */
    };

    public enum DN_EC_T_CNF_TYPE : uint
    {
        Unknown                         = 0,    /* ENI configuration data type unknown */
        Filename                        = 1,    /* ENI source is the name of the file */
        Data                            = 2,    /* ENI source is a buffer */
        Datadiag                        = 3,    /* Special enum used for symbolic map. */

        /// <summary>
        /// GenPreopENI and GenOpENI differ only in whether the configuration is generated before or
        /// after the first transition to PreOp.
        /// </summary>
        GenPreopENI                     = 4,    /* Generate a configuration prior to initial transition
                                                       to PreOp (if possible) */
        GenPreopENIWithCRC              = 5,    /* Generate a configuration prior to initial transition and add a CRC*/
        GenOpENI                        = 6,    /* Generate a configuration after initial transition
                                                       to PreOp */
        None                            = 7,    /* No ENI configuration data given */
        /// <summary>
        /// ConfigData comes after None (7), so None is not the highest meaningful value and cannot
        /// serve as an upper bound.
        /// </summary>
        ConfigData                      = 8,    /* User configuration object instantiated by emCfgCreate[Instance] */
         BCppDummy = 0xFFFFFFFF,
    };

    /* CoE OD list request type */
    public enum DN_EC_T_COE_ODLIST_TYPE : uint
    {
        Lengths                         = 0,    /* List length values of lists with all objects */
        ALL                             = 1,    /* List all objects */
        RxPdoMap                        = 2,    /* List Rx PDO mappable objects */
        TxPdoMap                        = 3,    /* List Tx PDO mappable objects */
        StoredFRepl                     = 4,    /* List stored for device replacement objects */
        StartupParm	                    = 5,     /* List startup parameter - DS302 */
         BCppDummy = 0xFFFFFFFF,
    };

    /* EcMaster DC-Mode */
    public enum DN_EC_T_DCM_MODE : uint
    {
        Off                             = 0,    /* DC Off */
        BusShift                        = 1,    /* DC BusShift Mode */
        /// <summary>
        /// The tab-aligned comments here belong to the members on the same line.
        /// </summary>
        MasterShift                     = 2,	/* DCM: Master drives Bus to sync to reference clock
                                                       slave time is not synced */
        LinkLayerRefClock					= 3,	/* DCL: Bus drives Master to sync to reference clock */

        /* measure and report difference between ref clock and local time, but do not adjust local clock */
        MasterRefClock						= 4,	/* DCL: Measure ref clock, but don't adjust local clock.
                                                       Slave time is synced to its local reference clock */
        Dcx									= 5,	/* DCX Master: local clock is syntonized to slave time
                                                       and maps the slave time to both local ref clock */
        MasterShiftByApp                                        = 6, /* DC MasterShifByApp - APP will call DCM sync*/
         /// <summary>
         /// This is a size-forcing sentinel like the other BCppDummy members. It is not a
         /// clock-sync mode.
         /// </summary>
         BCppDummy = 0xFFFFFFFF,
    };

    public enum DN_EC_T_DEFTYPE : uint
    {
    	/* Basic data types according to IEC 61131-3 */
        NULL                            = 0x0000,
        /// <summary>
        /// These are fixed data-type codes, and the gaps (0x000E, 0x0017, 0x001C, 0x0022...) are
        /// not free to fill. Never renumber them.
        /// </summary>
        BOOLEAN                         = 0x0001,
        INTEGER8                        = 0x0002,
        INTEGER16                       = 0x0003,
        INTEGER32                       = 0x0004,
        UNSIGNED8                       = 0x0005,
        UNSIGNED16                      = 0x0006,
        UNSIGNED32                      = 0x0007,
        REAL32                          = 0x0008,
        VISIBLESTRING                   = 0x0009,
        OCTETSTRING                     = 0x000A,
        /// <summary>
        /// UNICODESTRING (0x000B) has the same value as ARRAY_OF_UINT below, and OCTETSTRING
        /// (0x000A) the same as ARRAY_OF_BYTE. Converting a stored value back to a name is
        /// therefore ambiguous.
        /// </summary>
        UNICODESTRING                   = 0x000B,
        TIMEOFDAY                       = 0x000C,
        TIMEDIFFERENCE                  = 0x000D,
        DOMAIN                          = 0x000F,
        INTEGER24                       = 0x0010,
        REAL64                          = 0x0011,
        INTEGER40                       = 0x0012,
        INTEGER48                       = 0x0013,
        INTEGER56                       = 0x0014,
        INTEGER64                       = 0x0015,
        UNSIGNED24                      = 0x0016,
        UNSIGNED40                      = 0x0018,
        UNSIGNED48                      = 0x0019,
        UNSIGNED56                      = 0x001A,
        UNSIGNED64                      = 0x001B,
        GUID                            = 0x001D,
        BYTE                            = 0x001E,
        WORD                            = 0x001F,
        DWORD                           = 0x0020,
        PDOMAPPING                      = 0x0021,
        IDENTITY                        = 0x0023,
        COMMAND                         = 0x0025,
        PDOCOMPAR                       = 0x0027,
        ENUM                            = 0x0028,
        SMPAR                           = 0x0029,
        RECORD                          = 0x002A,
        BACKUP_PARAMETER                = 0x002B,
        MODULAR_DEVICE_PROFILE          = 0x002C,
        BITARR8                         = 0x002D,
        BITARR16                        = 0x002E,
        BITARR32                        = 0x002F,
        BIT1                            = 0x0030,
        BIT2                            = 0x0031,
        BIT3                            = 0x0032,
        BIT4                            = 0x0033,
        BIT5                            = 0x0034,
        BIT6                            = 0x0035,
        BIT7                            = 0x0036,
        BIT8                            = 0x0037,

        /* Additional data types for application and complex devices */
        ARRAY_OF_BYTE                   = 0x000A,

        /// <summary>
        /// This duplicates UNICODESTRING's value, so a switch over DN_EC_T_DEFTYPE can hold only
        /// one of the two labels.
        /// </summary>
        ARRAY_OF_UINT                   = 0x000B,         /* DS 406: ARRAY [0..n] OF UINT */
        ARRAY_OF_INT                    = 0x0260,         /* DS 406: ARRAY [0..n] OF INT */
        ARRAY_OF_SINT                   = 0x0261,         /* DS 406: ARRAY [0..n] OF SINT */
        ARRAY_OF_DINT                   = 0x0262,         /* DS 406: ARRAY [0..n] OF DINT */
        ARRAY_OF_UDINT                  = 0x0263,         /* DS 406: ARRAY [0..n] OF UDINT */

        /* Additional data types for servo drive profile */
        ERROR_SETTING                   = 0x0281,         /* 641 DS 402 Servodrive-Profile (CoE) */

        /* Additional data types for diagnosis profile */
        HISTORY                         = 0x0282,         /* 642 */
        /// <summary>
        /// This shares 0x0282 with HISTORY, so the two names are indistinguishable at run time.
        /// </summary>
        DIAGNOSIS_OBJECT                = 0x0282,         /* 642 */

        /* Additional data types for encoder profile */
        EXTERNAL_SYNC_STATUS            = 0x0283,         /* 643 DS406 Encoder-Profile (CoE) */
        /// <summary>
        /// The decimal figures in these comments are the hex values written out, for example 0x0284
        /// = 2*256 + 132 = 644.
        /// </summary>
        EXTERNAL_SYNC_SETTINGS          = 0x0284,         /* 644 DS406 Encoder-Profile (CoE) */

        /* Additional data types for safeties profile */
        FSOEFRAME                       = 0x0285,         /* 645 safety over EtherCAT frame */
        FSOECOMMPAR                     = 0x0286,         /* 646 safety communication parameters */
    };

    public enum DN_EC_T_FRAME_RSPERR_TYPE : uint
    {
        /// <summary>
        /// UNDEFINED (0) is the default value of an unassigned field of this type, so a zeroed
        /// struct reads as "no classification" rather than as an error kind.
        /// </summary>
        UNDEFINED                       = 0,
        NO_RESPONSE                     = 1,    /* No response received */
        WRONG_IDX                       = 2,    /* Received invalid command index */
        UNEXPECTED                      = 3,    /* eFrameResponseError_Unexpected */
        /// <summary>
        /// FRAME_RETRY means the frame is still queued for retry. RETRY_FAIL is the final outcome
        /// once the retry limit is passed.
        /// </summary>
        FRAME_RETRY                     = 4,    /* No response received but frame was queued for retry */
        RETRY_FAIL                      = 5,    /* Retry limit already exceeded */
        FOREIGN_SRC_MAC                 = 6,    /* Received Frame with unknown source mac, maybe foreign frame or own Frame */
        NON_ECAT_FRAME                  = 7,    /* Received NonECat-Frame */ 
         BCppDummy = 0xFFFFFFFF,
    };

    /* EC-Master init command (mailbox transfer) error type */
    public enum DN_EC_T_INITCMD_ERR_TYPE : uint
    {
        /// <summary>
        /// NO_ERROR is 0, so a default-initialized value reads as success.
        /// </summary>
        NO_ERROR                        = 0,    /* No error */
        NO_RESPONSE                     = 1,    /* No response received */
        VALIDATION_ERR                  = 2,    /* Validation Found difference between read and write value */
        FAILED                          = 3,    /* Init Command Response/WorkingCounter error */
        NOT_PRESENT                     = 4,    /* Slave not present */
        ALSTATUS_ERROR                  = 5,    /* An error is signalled by the device in the AL status register after performing the initialization command */
        MBXSLAVE_ERROR                  = 6,    /* Slave reported an mailbox error(slave responded with mailbox abort) */
        PDI_WATCHDOG                    = 7,    /* PDI (process data interface) watchdog interrupt from slave occured */
        BCppDummy = 0xFFFFFFFF,
    };

    public enum DN_EC_T_MBXTFER_STATUS : uint
    {
        /// <summary>
        /// Idle is 0, so a freshly created transfer status starts out Idle.
        /// </summary>
        Idle                            = 0,    /* No transfer )request */
        Pend                            = 1,    /* Active transfer request */
        TferDone                        = 2,    /* Transfer finished successfully */
        TferReqError                    = 3,    /* Transfer finished with error */
        /// <summary>
        /// TferWaitingForContinue is neither done nor failed. Code that waits for completion by
        /// checking only TferDone and TferReqError will keep waiting while it is set.
        /// </summary>
        TferWaitingForContinue = 4,    /* Waiting for immediate next continue request */
         BCppDummy = 0xFFFFFFFF,
    };

    public enum DN_EC_T_MBXTFER_TYPE : uint
    {
        /// <summary>
        /// Values 0 and 1 are marked lib internal. The remaining members are the transfer kinds
        /// requested directly.
        /// </summary>
        COE_SDO_DOWNLOAD                = 0,        /* lib internal */
        COE_SDO_UPLOAD                  = 1,        /* lib internal */

        /// <summary>
        /// A transfer whose notification carries only the header (type, status, error code): the
        /// download, first in the order of the notification switch.
        /// </summary>
        ECAT                            = COE_SDO_DOWNLOAD,

        COE_GETODLIST                   = 2,        /* Read CoE od list */
        COE_GETOBDESC                   = 3,        /* Get CoE object description  */
        COE_GETENTRYDESC                = 4,        /* Get CoE Entry Description */
        COE_EMERGENCY                   = 5,        /* Get CoE Emergency messages */
        COE_RX_PDO                      = 6,        /* Receive COE RX PDOs */

        FOE_FILE_UPLOAD                 = 7,        /* Receive FoE file */
        FOE_FILE_DOWNLOAD               = 8,        /* Send FoE file */

        SOE_READREQUEST                 = 9,        /* Read SoE request */
        SOE_READRESPONSE                = 10,       /* Read SoE response */
        SOE_WRITEREQUEST                = 11,       /* Write SoE request */
        SOE_WRITERESPONSE               = 12,       /* Write SoE response */
        SOE_NOTIFICATION                = 13,       /* Get SoE notification */
        SOE_EMERGENCY                   = 14,       /* Get SoE emergency messages */

        VOE_MBX_READ                    = 15,       /* Receive VoE mailbox */
        VOE_MBX_WRITE                   = 16,       /* Send VoE mailbox */

        AOE_READ                        = 17,       /* Send AoE read request */
        AOE_WRITE                       = 18,       /* Send AoE write request */
        AOE_READWRITE                   = 19,       /* Send AoE read/write request */
        AOE_WRITECONTROL                = 20,       /* Send AoE write control request */

        /// <summary>
        /// RAWMBX is marked internal use only.
        /// </summary>
        RAWMBX                          = 21,       /* R: User mailbox tferRead -> DoUserMbxTferRead ; S: User mailbox tferWrite */   /* internal use only */

		/// <summary>
		/// The segmented FoE variants were added after RAWMBX rather than next to the other FoE
		/// members, so the order is not grouped by protocol.
		/// </summary>
		FOE_SEG_DOWNLOAD				= 22,		/* Send FoE file using segmented SDO download */
		FOE_SEG_UPLOAD					= 23,		/* Receive FoE file using segmented SDO upload */

         BCppDummy = 0xFFFFFFFF,
    };

    public enum DN_EC_T_SLAVE_SELECTION : uint
    {
        /// <summary>
        /// This set has only the size-forcing sentinel and no selectable members.
        /// </summary>
        eSlaveSelectionDummy = 0xffffffff,
    };

    /* EtherCAT device/slave state */
    public enum DN_EC_T_STATE : uint
    {
        /// <summary>
        /// INIT, PREOP, SAFEOP and OP are single bits, but BOOTSTRAP (3) equals INIT|PREOP. Do not
        /// combine or test these states as flags.
        /// </summary>
        UNKNOWN                         = 0x0000,       /* Unknown state */
        INIT                            = 0x0001,       /* INIT state */
        PREOP                           = 0x0002,       /* PreOp state */
        SAFEOP                          = 0x0004,       /* SafeOp state */
        OP                              = 0x0008,       /* Op state */
        /// <summary>
        /// Because BOOTSTRAP is numerically between PREOP and SAFEOP, comparing states with &lt; or
        /// &gt; does not give the order of the state machine.
        /// </summary>
        BOOTSTRAP                       = 0x0003,       /* Bootstrap state */
         BCppDummy = 0xFFFFFFFF,
    };

    public enum DN_EC_T_USER_JOB : uint
    {
        /// <summary>
        /// Values 12..21 and 23..26 are unused. The Stamp* jobs are placed at 22 and 27.
        /// </summary>
        Undefined                       = 0,
        ProcessAllRxFrames              = 1,
        SendAllCycFrames                = 2,
        RunMcSm                         = 3,        /* Run AMS/MC statemachine (multiple clients) */
        MasterTimer                     = 4,        /* Master timer */
        FlushQueuedCmds						= 5,		/* EC-LIB internal use only - flush queued but unsent datagrams */
        SendAcycFrames                  = 6,        /* Send remaining acyclic frames (Queue, Mailbox) */
        SendCycFramesByTaskId           = 7,        /* Send cyclic frames assigned to a specific task */
        MasterTimerMinimal              = 8,
        ProcessRxFramesByTaskId         = 9,        /* Process received cyclic frames assigned to a specific task */
        ProcessAcycRxFrames             = 10,       /* Process received acyclic frames (Queue only) */
        SwitchEoeFrames                 = 11,       /* EC-LIB internal use only - forward all pending EoE frames to EC-Stack for transmission */

        /* Notifications */
        StampSendAllCycFrames           = 22,       /* EC-LIB internal use only */

        /* Notifications StampSendCycFramesByTaskId */
        StampSendCycFramesByTaskId      = 27,       /* EC-LIB internal use only */
         BCppDummy = 0xFFFFFFFF,
    };


    /* EC-Master API: Extended services: Slave information interface: EEprom entry identities */
    public enum DN_EC_T_eEEPENTRY : uint
    {
        /// <summary>
        /// These values are entry offsets, not a sequence. AliasAddress (0x04) is listed last but
        /// has the lowest value.
        /// </summary>
        VendorId                        = 0x08,        /* Vendor ID [unsigned32] */
        ProductCode                     = 0x0A,        /* Product code [unsigned32] */
        RevisionNumber                  = 0x0C,        /* Revision number [unsigned32] */
        SerialNumber                    = 0x0E,        /* Serial number [unsigned32] */
        /// <summary>
        /// The four mailbox entries can be read either as one unsigned32 or as two unsigned16
        /// halves, offset and size.
        /// </summary>
        BootRcvMbx                      = 0x14,        /* Boot strap mode, receive mailbox offset and size [unsigned32] or [unsigned16/unsigned16] */
        BootSndMbx                      = 0x16,        /* Boot strap mode, send mailbox offset and size [unsigned32] or [unsigned16/unsigned16] */
        StdRcvMbx                       = 0x18,        /* Standard receive mailbox offset and size [unsigned32] or [unsigned16/unsigned16] */
        StdSndMbx                       = 0x1A,        /* Standard send mailbox offset and size [unsigned32] or [unsigned16/unsigned16] */
        MbxProtocol                     = 0x1C,        /* Mailbox protocol [unsigned16] */
        AliasAddress                    = 0x04,        /* Configured station alias */
         BCppDummy = 0xFFFFFFFF,
    };

    /// <summary>
    /// Unlike the other sets, this enum has the default int base, while AppNotification delivers
    /// the code as uint. All values listed fit in int, so a cast between the two keeps the number.
    /// </summary>
    public enum DN_NotifyCode
    {
        STATECHANGED                    = 1,
        ETH_LINK_CONNECTED              = 0x0002,
        SB_STATUS                       = 0x0003,           /* ScanBus finished, SB status changed */
        DC_STATUS                       = 0x0004,           /* DCM is in sync or out of sync */
        DC_SLV_SYNC                     = 0x0005,
        DCL_STATUS                      = 0x0008,           /* Additionally generated information about DC sync status */
        DCM_SYNC                        = 0x0009,
        DCX_SYNC                        = 0x000A,
        SLAVE_STATECHANGED              = 21,
        SLAVES_STATECHANGED             = 22,
        RAWCMD_DONE                     = 0x00000064,
        /// <summary>
        /// COE_TX_PDO (0x00020001) is listed among the low codes, but its value belongs to the
        /// 0x0002xxxx group next to MBOXRCV.
        /// </summary>
        COE_TX_PDO                      = 0x00020001,
        SLAVE_PRESENCE                  = 0x00000065,
        SLAVES_PRESENCE                 = 0x00000066,
        REFCLOCK_PRESENCE               = 0x00000067,
        MASTER_RED_STATECHANGED         = 0x00000068,
        MASTER_RED_FOREIGN_SRC_MAC      = 0x00000069,
        SLAVE_REGISTER_TRANSFER         = 0x0000006A,
        PORT_OPERATION                  = 0x0000006C,
        SLAVE_IDENTIFICATION            = 0x0000006D,
        /// <summary>
        /// The upper 16 bits group the codes: 0x0001xxxx are the error notices, 0x0002xxxx mailbox,
        /// 0x0003xxxx bus-scan and 0x0004xxxx the HC codes.
        /// </summary>
        CYCCMD_WKC_ERROR                = 0x00010001,
        MASTER_INITCMD_WKC_ERROR        = 0x00010002,
        SLAVE_INITCMD_WKC_ERROR         = 0x00010003,
        EOE_MBXSND_WKC_ERROR            = 0x00010007,
        COE_MBXSND_WKC_ERROR            = 0x00010008,
        FOE_MBXSND_WKC_ERROR            = 0x00010009,
        FRAME_RESPONSE_ERROR            = 0x0001000A,
        SLAVE_INITCMD_RESPONSE_ERROR    = 0x0001000B,
        MASTER_INITCMD_RESPONSE_ERROR   = 0x0001000C,
        MBSLAVE_INITCMD_TIMEOUT         = 0x0001000E,
        NOT_ALL_DEVICES_OPERATIONAL     = 0x0001000F,
        ETH_LINK_NOT_CONNECTED          = 0x00010010,
        RED_LINEBRK                     = 0x00010012,
        STATUS_SLAVE_ERROR              = 0x00010013,
        SLAVE_ERROR_STATUS_INFO			= 0x00010014,
        SLAVE_NOT_ADDRESSABLE			= 0x00010015,
        SOE_MBXSND_WKC_ERROR            = 0x00010017,
        SOE_WRITE_ERROR                 = 0x00010018,
        MBSLAVE_COE_SDO_ABORT           = 0x00010019,
        /// <summary>
        /// The inline comment here is the text as given and is kept unchanged.
        /// </summary>
        CLIENTREGISTRATION_DROPPED      = 0x0001001A,	/* emNotify: lost all der running clients due to the wrong emRegisterClient */
        RED_LINEFIXED                   = 0x0001001B,
        FOE_MBSLAVE_ERROR				= 0x0001001C,
        MBXRCV_INVALID_DATA				= 0x0001001D,
        PDIWATCHDOG						= 0x0001001E,
        SLAVE_NOTSUPPORTED				= 0x0001001F,
        SLAVE_UNEXPECTED_STATE			= 0x00010020,
        ALL_DEVICES_OPERATIONAL			= 0x00010021,
        VOE_MBXSND_WKC_ERROR			= 0x00010022,
        EEPROM_CHECKSUM_ERROR			= 0x00010023,
        LINE_CROSSED                    = 0x00010024,
        JUNCTION_RED_CHANGE				= 0x00010025,
        SLAVES_UNEXPECTED_STATE			= 0x00010026,
        SLAVES_ERROR_STATUS				= 0x00010027,
        FRAMELOSS_AFTER_SLAVE                = 0x00010028,
        S2SMBX_ERROR                    = 0x00010029,
        MBOXRCV                         = 0x00020000,
        SB_MISMATCH                     = 0x00030002,
        SB_DUPLICATE_HC_NODE            = 0x00030003,
        HC_DETECTADDGROUPS              = 0x00040002,
        HC_PROBEALLGROUPS               = 0x00040003,
        HC_TOPOCHGDONE                  = 0x00040004,
    };

    /// <summary>
    /// These are category codes. The numbering does not match the upper-16-bit groups of
    /// DN_NotifyCode, for example EMailBox is 3 while mailbox codes start at 0x0002xxxx.
    /// </summary>
    public enum DN_NotifyType : uint
    {
        EUnknown                        = 0x00000000,
        EError                          = 0x00000001,
        EInfo                           = 0x00000002,
        EMailBox                        = 0x00000003,
        EBusScan                        = 0x00000004,
        EHotConnect                     = 0x00000005,
        EApp                            = 0x00000006,
    } ;

    public enum DN_RasNotifyCode : uint
    {
        /// <summary>
        /// Status notices use the 0x0010xxxx range and error notices the 0x0011xxxx range, so they
        /// do not overlap DN_NotifyCode values.
        /// </summary>
        CONNECTION                      = 0x00100001,       // RAS client established or closed connection to RAS server
        REGISTER                        = 0x00100002,       // RAS client registered to RAS server
        UNREGISTER                      = 0x00100003,       // RAS client unregistered to RAS server
        MARSHALERROR                    = 0x00110001,       // RAS error marshaling data
        ACKERROR                        = 0x00110002,       // RAS acknowledge error
        NONOTIFYMEMORY                  = 0x00110003,       // no more memory free for further notifications
        /// <summary>
        /// STDNOTIFYMEMORYSMALL and MBXNOTIFYMEMORYSMALL report data longer than the thresholds
        /// named in their comments, for standard and mailbox notifications respectively.
        /// </summary>
        STDNOTIFYMEMORYSMALL            = 0x00110004,       // length of std notification data greater initial octThresholdNotifyMem
        MBXNOTIFYMEMORYSMALL            = 0x00110005,	/* length of mbx notification data greater initial mbxThresholdNotifyMem */
    };
}
