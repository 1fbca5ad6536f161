/*
 * Defines the numeric vocabulary that the managed wrapper shares with the native EC-Master
 * library: result codes, slave states, scan results, slave-info selectors, mailbox protocols, CoE
 * object metadata, link settings, raw bus commands and run modes. It also declares the callback
 * delegate shapes. The values cross the interop boundary as plain integers, so each member's
 * number must match what the native side expects; renaming a member is harmless but changing its
 * value is not. The public delegates are the shapes managed handlers implement. The
 * Cdecl-attributed internal delegates are the shapes native code calls through function pointers.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Security.AccessControl;

namespace EcMasterDotNet
{
    /// <summary>
    /// Enumaration of all known return values used in EC-Master
    /// </summary>
    public enum ECError : uint
    {
        /// <summary>
        /// EC_NOERROR is the only zero-valued result and the only success code in ECError, so
        /// callers compare against it instead of testing sign or bits; ECScanBus.SUCCESS reuses
        /// this value.
        /// </summary>
        EC_NOERROR = 0x00000000,
        /// <summary>
        /// Base of the first block: every member up to EC_ERROR_LAST, and the EMRAS block, shares
        /// the upper 16 bits 0x9811, and each code is base plus a small offset, e.g. EC_TIMEOUT =
        /// 0x98110000 + 0x10.
        /// </summary>
        EC_ERROR = 0x98110000,
        /// <summary>
        /// EMRAS_ERROR sits one above EC_ERROR_LAST (0x9811017f), so the EMRAS members declared at
        /// the end form their own sub-range 0x98110180..0x981101BF; a test such as code &gt;
        /// EMRAS_ERROR &amp;&amp; code &lt;= EMRAS_ERROR_LAST selects them.
        /// </summary>
        EMRAS_ERROR = 0x98110180,
        EC_NOTSUPPORTED = 0x98110001,
        EC_INVALIDINDEX = 0x98110002,
        EC_INVALIDOFFSET = 0x98110003,
        EC_CANCEL = 0x98110004,
        EC_INVALIDSIZE = 0x98110005,
        EC_INVALIDDATA = 0x98110006,
        EC_NOTREADY = 0x98110007,
        EC_BUSY = 0x98110008,
        EC_ACYC_FRM_FREEQ_EMPTY = 0x98110009,
        EC_NOMEMORY = 0x9811000a,
        EC_INVALIDPARM = 0x9811000b,
        EC_NOTFOUND = 0x9811000c,
        EC_DUPLICATE = 0x9811000d,
        EC_INVALIDSTATE = 0x9811000e,
        EC_TIMER_LIST_FULL = 0x9811000f,
        EC_TIMEOUT = 0x98110010,
        EC_OPENFAILED = 0x98110011,
        EC_SENDFAILED = 0x98110012,
        EC_INSERTMAILBOX = 0x98110013,
        EC_INVALIDCMD = 0x98110014,
        EC_UNKNOWN_MBX_PROTOCOL = 0x98110015,
        EC_ACCESSDENIED = 0x98110016,
        EC_IDENTIFICATIONFAILED = 0x98110017,
        EC_LOCK_CREATE_FAILED = 0x98110018,
        EC_PRODKEY_INVALID = 0x9811001a,
        EC_WRONG_FORMAT = 0x9811001b,
        EC_FEATURE_DISABLED = 0x9811001c,
        EC_SHADOW_MEMORY = 0x9811001d,
        EC_BUSCONFIG_MISMATCH = 0x9811001e,
        EC_CONFIGDATAREAD = 0x9811001f,
        EC_ENI_NO_SAFEOP_OP_SUPPORT = 0x98110020,
        EC_XML_CYCCMDS_MISSING = 0x98110021,
        EC_XML_ALSTATUS_READ_MISSING = 0x98110022,
        EC_MCSM_FATAL_ERROR = 0x98110023,
        EC_SLAVE_ERROR = 0x98110024,
        EC_FRAME_LOST = 0x98110025,
        EC_CMD_MISSING = 0x98110026,
        EC_CYCCMD_WKC_ERROR = 0x98110027,
        EC_INVALID_DCL_MODE = 0x98110028,
        EC_AI_ADDRESS = 0x98110029,
        EC_INVALID_SLAVE_STATE = 0x9811002a,
        EC_SLAVE_NOT_ADDRESSABLE = 0x9811002b,
        EC_CYC_CMDS_OVERFLOW = 0x9811002c,
        EC_LINK_DISCONNECTED = 0x9811002d,
        EC_MASTERCORE_INACCESSIBLE = 0x9811002e,
        EC_COE_MBXSND_WKC_ERROR = 0x9811002f,
        EC_COE_MBXRCV_WKC_ERROR = 0x98110030,
        EC_NO_MBX_SUPPORT = 0x98110031,
        EC_NO_COE_SUPPORT = 0x98110032,
        EC_NO_EOE_SUPPORT = 0x98110033,
        EC_NO_FOE_SUPPORT = 0x98110034,
        EC_NO_SOE_SUPPORT = 0x98110035,
        EC_NO_VOE_SUPPORT = 0x98110036,
        EC_EVAL_VIOLATION = 0x98110037,
        EC_EVAL_EXPIRED = 0x98110038,
        EC_LICENSE_MISSING = 0x98110039,
        /// <summary>
        /// SDO abort results form a contiguous run 0x98110040..0x9811005e, so a range test finds
        /// them here, but four more SDO abort members live in the second block at
        /// 0x98130004..0x98130007.
        /// </summary>
        EC_SDO_ABORTCODE_TOGGLE = 0x98110040,
        EC_SDO_ABORTCODE_TIMEOUT = 0x98110041,
        EC_SDO_ABORTCODE_CCS_SCS = 0x98110042,
        EC_SDO_ABORTCODE_BLK_SIZE = 0x98110043,
        EC_SDO_ABORTCODE_SEQNO = 0x98110044,
        EC_SDO_ABORTCODE_CRC = 0x98110045,
        EC_SDO_ABORTCODE_MEMORY = 0x98110046,
        EC_SDO_ABORTCODE_ACCESS = 0x98110047,
        EC_SDO_ABORTCODE_WRITEONLY = 0x98110048,
        EC_SDO_ABORTCODE_READONLY = 0x98110049,
        EC_SDO_ABORTCODE_INDEX = 0x9811004a,
        EC_SDO_ABORTCODE_PDO_MAP = 0x9811004b,
        EC_SDO_ABORTCODE_PDO_LEN = 0x9811004c,
        EC_SDO_ABORTCODE_P_INCOMP = 0x9811004d,
        EC_SDO_ABORTCODE_I_INCOMP = 0x9811004e,
        EC_SDO_ABORTCODE_HARDWARE = 0x9811004f,
        EC_SDO_ABORTCODE_DATA_SIZE = 0x98110050,
        EC_SDO_ABORTCODE_DATA_SIZE1 = 0x98110051,
        EC_SDO_ABORTCODE_DATA_SIZE2 = 0x98110052,
        EC_SDO_ABORTCODE_OFFSET = 0x98110053,
        EC_SDO_ABORTCODE_DATA_RANGE = 0x98110054,
        EC_SDO_ABORTCODE_DATA_RANGE1 = 0x98110055,
        EC_SDO_ABORTCODE_DATA_RANGE2 = 0x98110056,
        EC_SDO_ABORTCODE_MINMAX = 0x98110057,
        EC_SDO_ABORTCODE_GENERAL = 0x98110058,
        EC_SDO_ABORTCODE_TRANSFER = 0x98110059,
        EC_SDO_ABORTCODE_TRANSFER1 = 0x9811005a,
        EC_SDO_ABORTCODE_TRANSFER2 = 0x9811005b,
        EC_SDO_ABORTCODE_DICTIONARY = 0x9811005c,
        EC_SDO_ABORTCODE_UNKNOWN = 0x9811005d,
        EC_SDO_ABORTCODE_MODULE_ID_LIST_NOT_MATCH = 0x9811005e,
        /// <summary>
        /// FoE results occupy 0x98110060..0x9811006f, but EC_FOE_ERRCODE_MAX_FILE_SIZE (0x9811017a)
        /// and three members at 0x98130001..0x98130003 also carry the FoE prefix, so a single range
        /// check does not cover every FoE member.
        /// </summary>
        EC_FOE_ERRCODE_NOTDEFINED = 0x98110060,
        EC_FOE_ERRCODE_NOTFOUND = 0x98110061,
        EC_FOE_ERRCODE_ACCESS = 0x98110062,
        EC_FOE_ERRCODE_DISKFULL = 0x98110063,
        EC_FOE_ERRCODE_ILLEGAL = 0x98110064,
        EC_FOE_ERRCODE_PACKENO = 0x98110065,
        EC_FOE_ERRCODE_EXISTS = 0x98110066,
        EC_FOE_ERRCODE_NOUSER = 0x98110067,
        EC_FOE_ERRCODE_BOOTSTRAPONLY = 0x98110068,
        EC_FOE_ERRCODE_NOTINBOOTSTRAP = 0x98110069,
        EC_FOE_ERRCODE_INVALIDPASSWORD = 0x9811006a,
        EC_FOE_ERRCODE_PROGERROR = 0x9811006b,
        EC_FOE_ERRCODE_INVALID_CHECKSUM = 0x9811006c,
        EC_FOE_ERRCODE_INVALID_FIRMWARE = 0x9811006d,
        EC_FOE_ERRCODE_NO_FILE = 0x9811006f,
        EC_CFGFILENOTFOUND = 0x98110070,
        EC_EEPROMREADERROR = 0x98110071,
        EC_EEPROMWRITEERROR = 0x98110072,
        EC_XML_CYCCMDS_SIZEMISMATCH = 0x98110073,
        EC_XML_INVALID_INP_OFF = 0x98110074,
        EC_XML_INVALID_OUT_OFF = 0x98110075,
        EC_PORTCLOSE = 0x98110076,
        EC_PORTOPEN = 0x98110077,
        /// <summary>
        /// SoE results run from 0x98110078 to 0x9811010D; the hex sequence continues from
        /// 0x9811009F straight to 0x98110100, so a check written as code &lt; 0x981100A0 would miss
        /// the last fourteen.
        /// </summary>
        EC_SOE_ERRORCODE_INVALID_ACCESS = 0x98110078,
        EC_SOE_ERRORCODE_NOT_EXIST = 0x98110079,
        EC_SOE_ERRORCODE_INVL_ACC_ELEM1 = 0x9811007A,
        EC_SOE_ERRORCODE_NAME_NOT_EXIST = 0x9811007B,
        EC_SOE_ERRORCODE_NAME_UNDERSIZE = 0x9811007C,
        EC_SOE_ERRORCODE_NAME_OVERSIZE = 0x9811007D,
        EC_SOE_ERRORCODE_NAME_UNCHANGE = 0x9811007E,
        EC_SOE_ERRORCODE_NAME_WR_PROT = 0x9811007F,
        EC_SOE_ERRORCODE_UNDERS_TRANS = 0x98110080,
        EC_SOE_ERRORCODE_OVERS_TRANS = 0x98110081,
        EC_SOE_ERRORCODE_ATTR_UNCHANGE = 0x98110082,
        EC_SOE_ERRORCODE_ATTR_WR_PROT = 0x98110083,
        EC_SOE_ERRORCODE_UNIT_NOT_EXIST = 0x98110084,
        EC_SOE_ERRORCODE_UNIT_UNDERSIZE = 0x98110085,
        EC_SOE_ERRORCODE_UNIT_OVERSIZE = 0x98110086,
        EC_SOE_ERRORCODE_UNIT_UNCHANGE = 0x98110087,
        EC_SOE_ERRORCODE_UNIT_WR_PROT = 0x98110088,
        EC_SOE_ERRORCODE_MIN_NOT_EXIST = 0x98110089,
        EC_SOE_ERRORCODE_MIN_UNDERSIZE = 0x9811008A,
        EC_SOE_ERRORCODE_MIN_OVERSIZE = 0x9811008B,
        EC_SOE_ERRORCODE_MIN_UNCHANGE = 0x9811008C,
        EC_SOE_ERRORCODE_MIN_WR_PROT = 0x9811008D,
        EC_SOE_ERRORCODE_MAX_NOT_EXIST = 0x9811008E,
        EC_SOE_ERRORCODE_MAX_UNDERSIZE = 0x9811008F,
        EC_SOE_ERRORCODE_MAX_OVERSIZE = 0x98110090,
        EC_SOE_ERRORCODE_MAX_UNCHANGE = 0x98110091,
        EC_SOE_ERRORCODE_MAX_WR_PROT = 0x98110092,
        EC_SOE_ERRORCODE_DATA_NOT_EXIST = 0x98110093,
        EC_SOE_ERRORCODE_DATA_UNDERSIZE = 0x98110094,
        EC_SOE_ERRORCODE_DATA_OVERSIZE = 0x98110095,
        EC_SOE_ERRORCODE_DATA_UNCHANGE = 0x98110096,
        EC_SOE_ERRORCODE_DATA_WR_PROT = 0x98110097,
        EC_SOE_ERRORCODE_DATA_MIN_LIMIT = 0x98110098,
        EC_SOE_ERRORCODE_DATA_MAX_LIMIT = 0x98110099,
        EC_SOE_ERRORCODE_DATA_INCOR = 0x9811009A,
        EC_SOE_ERRORCODE_PASWD_PROT = 0x9811009B,
        EC_SOE_ERRORCODE_TEMP_UNCHANGE = 0x9811009C,
        EC_SOE_ERRORCODE_INVL_INDIRECT = 0x9811009D,
        EC_SOE_ERRORCODE_TEMP_UNCHANGE1 = 0x9811009E,
        EC_SOE_ERRORCODE_ALREADY_ACTIVE = 0x9811009F,
        EC_SOE_ERRORCODE_NOT_INTERRUPT = 0x98110100,
        EC_SOE_ERRORCODE_CMD_NOT_AVAIL = 0x98110101,
        EC_SOE_ERRORCODE_CMD_NOT_AVAIL1 = 0x98110102,
        EC_SOE_ERRORCODE_DRIVE_NO = 0x98110103,
        EC_SOE_ERRORCODE_IDN = 0x98110104,
        EC_SOE_ERRORCODE_FRAGMENT_LOST = 0x98110105,
        EC_SOE_ERRORCODE_BUFFER_FULL = 0x98110106,
        EC_SOE_ERRORCODE_NO_DATA = 0x98110107,
        EC_SOE_ERRORCODE_NO_DEFAULT_VALUE = 0x98110108,
        EC_SOE_ERRORCODE_DEFAULT_LONG = 0x98110109,
        EC_SOE_ERRORCODE_DEFAULT_WP = 0x9811010A,
        EC_SOE_ERRORCODE_INVL_DRIVE_NO = 0x9811010B,
        EC_SOE_ERRORCODE_GENERAL_ERROR = 0x9811010C,
        /// <summary>
        /// This member is spelled ERRCODE rather than ERRORCODE, so selecting SoE members by the
        /// "EC_SOE_ERRORCODE_" name prefix leaves it out even though its value continues the SoE
        /// run.
        /// </summary>
        EC_SOE_ERRCODE_NO_ELEM_ADR = 0x9811010D,

        EC_SLAVE_NOT_PRESENT = 0x9811010e,
        EC_NO_FOE_SUPPORT_BS = 0x9811010f,
        EC_EEPROMRELOADERROR = 0x98110110,
        EC_SLAVECTRLRESETERROR = 0x98110111,
        EC_SYSDRIVERMISSING = 0x98110112,
        EC_BUSCONFIG_TOPOCHANGE = 0x9811011e,
        EC_EOE_MBX_WKC_ERROR = 0x9811011f,
        EC_FOE_MBX_WKC_ERROR = 0x98110120,
        EC_SOE_MBX_WKC_ERROR = 0x98110121,
        EC_AOE_MBX_WKC_ERROR = 0x98110122,
        EC_VOE_MBX_WKC_ERROR = 0x98110123,
        EC_EEPROMASSIGNERROR = 0x98110124,
        EC_MBX_ERROR_TYPE = 0x98110125,
        EC_REDLINEBREAK = 0x98110126,
        EC_XML_INVALID_CMD_WITH_RED=0x98110127,
        EC_XML_PREV_PORT_MISSING=0x98110128,
        EC_XML_DC_CYCCMDS_MISSING=0x98110129,
        EC_DLSTATUS_IRQ_TOPOCHANGED = 0x98110130,
        EC_PTS_IS_NOT_RUNNING = 0x98110131,
        EC_ADS_IS_RUNNING = 0x98110132,
        EC_PTS_THREAD_CREATE_FAILED = 0x98110133,
        EC_PTS_SOCK_BIND_FAILED = 0x98110134,
        EC_PTS_NOT_ENABLED = 0x98110135,
        EC_PTS_LL_MODE_NOT_SUPPORTED = 0x98110136,
        EC_VOE_NO_MBX_RECEIVED = 0x98110137,
        EC_DC_REF_CLOCK_SYNC_OUT_UNIT_DISABLED = 0x98110138,
        EC_DC_REF_CLOCK_NOT_FOUND = 0x98110139,
        EC_MBX_CMD_WKC_ERROR = 0x9811013b,
        EC_NO_AOE_SUPPORT = 0x9811013c,
        EC_AOE_INV_RESPONSE_SIZE = 0x9811013d,
        /// <summary>
        /// AoE results cover 0x9811013e..0x9811016d here, and further AoE members appear in the
        /// second block from 0x9813000d to 0x9813001F.
        /// </summary>
        EC_AOE_ERROR = 0x9811013e,
        EC_AOE_SRVNOTSUPP = 0x9811013f,
        EC_AOE_INVALIDGRP = 0x98110140,
        EC_AOE_INVALIDOFFSET = 0x98110141,
        EC_AOE_INVALIDACCESS = 0x98110142,
        EC_AOE_INVALIDSIZE = 0x98110143,
        EC_AOE_INVALIDDATA = 0x98110144,
        EC_AOE_NOTREADY = 0x98110145,
        EC_AOE_BUSY = 0x98110146,
        EC_AOE_INVALIDCONTEXT = 0x98110147,
        EC_AOE_NOMEMORY = 0x98110148,
        EC_AOE_INVALIDPARM = 0x98110149,
        EC_AOE_NOTFOUND = 0x9811014a,
        EC_AOE_SYNTAX = 0x9811014b,
        EC_AOE_INCOMPATIBLE = 0x9811014c,
        EC_AOE_EXISTS = 0x9811014d,
        EC_AOE_SYMBOLNOTFOUND = 0x9811014e,
        EC_AOE_SYMBOLVERSIONINVALID = 0x9811014f,
        EC_AOE_INVALIDSTATE = 0x98110150,
        EC_AOE_TRANSMODENOTSUPP = 0x98110151,
        EC_AOE_NOTIFYHNDINVALID = 0x98110152,
        EC_AOE_CLIENTUNKNOWN = 0x98110153,
        EC_AOE_NOMOREHDLS = 0x98110154,
        EC_AOE_INVALIDWATCHSIZE = 0x98110155,
        EC_AOE_NOTINIT = 0x98110156,
        EC_AOE_TIMEOUT = 0x98110157,
        EC_AOE_NOINTERFACE = 0x98110158,
        EC_AOE_INVALIDINTERFACE = 0x98110159,
        EC_AOE_INVALIDCLSID = 0x9811015a,
        EC_AOE_INVALIDOBJID = 0x9811015b,
        EC_AOE_PENDING = 0x9811015c,
        EC_AOE_ABORTED = 0x9811015d,
        EC_AOE_WARNING = 0x9811015e,
        EC_AOE_INVALIDARRAYIDX = 0x9811015f,
        EC_AOE_SYMBOLNOTACTIVE = 0x98110160,
        EC_AOE_ACCESSDENIED = 0x98110161,
        EC_AOE_INTERNAL = 0x98110162,
        EC_AOE_TARGET_PORT_NOT_FOUND = 0x98110163,
        EC_AOE_TARGET_MACHINE_NOT_FOUND = 0x98110164,
        EC_AOE_UNKNOWN_CMD_ID = 0x98110165,
        EC_AOE_PORT_NOT_CONNECTED = 0x98110166,
        EC_AOE_INVALID_AMS_LENGTH = 0x98110167,
        EC_AOE_INVALID_AMS_ID = 0x98110168,
        EC_AOE_PORT_DISABLED = 0x98110169,
        EC_AOE_PORT_CONNECTED = 0x9811016a,
        EC_AOE_INVALID_AMS_PORT = 0x9811016b,
        EC_AOE_NO_MEMORY = 0x9811016c,
        EC_AOE_VENDOR_SPECIFIC = 0x9811016d,
        EC_XML_AOE_NETID_INVALID=0x9811016e,
        EC_MAX_BUS_SLAVES_EXCEEDED = 0x9811016f,
        /// <summary>
        /// Mailbox-level errors (syntax, unsupported protocol, size) are grouped in
        /// 0x98110170..0x98110177, separate from the per-protocol working-counter errors such as
        /// EC_EOE_MBX_WKC_ERROR.
        /// </summary>
        EC_MBXERR_SYNTAX = 0x98110170,
        EC_MBXERR_UNSUPPORTEDPROTOCOL = 0x98110171,
        EC_MBXERR_INVALIDCHANNEL = 0x98110172,
        EC_MBXERR_SERVICENOTSUPPORTED = 0x98110173,
        EC_MBXERR_INVALIDHEADER = 0x98110174,
        EC_MBXERR_SIZETOOSHORT = 0x98110175,
        EC_MBXERR_NOMOREMEMORY = 0x98110176,
        EC_MBXERR_INVALIDSIZE = 0x98110177,
        EC_DC_SLAVES_BEFORE_REF_CLOCK = 0x98110178,
        EC_DATA_TYPE_CONVERSION_FAILED = 0x98110179,
        EC_FOE_ERRCODE_MAX_FILE_SIZE = 0x9811017a,
        EC_LINE_CROSSED = 0x9811017b,
        EC_LINE_CROSSED_SLAVE_INFO = 0x9811017c,
        EC_SOCKET_DISCONNECTED = 0x9811017d,
        EC_ADO_NOT_SUPPORTED = 0x9811017e,
        EC_FRAMELOSS_AFTER_SLAVE = 0x9811017f,
        /// <summary>
        /// EC_ERROR_LAST has the same value as EC_FRAMELOSS_AFTER_SLAVE, so Enum.ToString on
        /// 0x9811017f may return either name. The two names also cannot both appear as case labels
        /// in one switch.
        /// </summary>
        EC_ERROR_LAST = 0x9811017f,
        /// <summary>
        /// EC_ERROR2 opens the second block with upper bits 0x9813, which ends at the marker
        /// EC_ERROR_LAST2 (0x9813FFFF); codes here are not contiguous with the first block.
        /// </summary>
        EC_ERROR2 = 0x98130000,
        EC_FOE_ERRCODE_FILE_HEAD_MISSING = 0x98130001,
        EC_FOE_ERRCODE_FLASH_PROBLEM = 0x98130002,
        EC_FOE_ERRCODE_FILE_INCOMPATIBLE = 0x98130003,
        EC_SDO_ABORTCODE_SI_NOT_WRITTEN = 0x98130004,
        EC_SDO_ABORTCODE_CA_TYPE_MISM = 0x98130005,
        EC_SDO_ABORTCODE_OBJ_TOO_BIG = 0x98130006,
        EC_SDO_ABORTCODE_PDO_MAPPED = 0x98130007,
        EC_OEM_SIGNATURE_MISMATCH = 0x98130008,
        EC_ENI_ENCRYPTION_WRONG_VERSION = 0x98130009,
        EC_ENI_ENCRYPTED = 0x9813000a,
        EC_OEM_KEY_MISMATCH = 0x9813000b,
        EC_OEM_KEY_MISSING = 0x9813000c,
        EC_AOE_NO_RTIME = 0x9813000d,
        EC_AOE_LOCKED_MEMORY = 0x9813000E,
        EC_AOE_MAILBOX = 0x9813000F,
        EC_AOE_WRONG_HMSG = 0x98130010,
        EC_AOE_BAD_TASK_ID = 0x98130011,
        EC_AOE_NO_IO = 0x98130012,
        EC_AOE_UNKNOWN_AMS_COMMAND = 0x98130013,
        EC_AOE_WIN32 = 0x98130014,
        EC_AOE_LOW_INSTALL_LEVEL = 0x98130015,
        EC_AOE_NO_DEBUG = 0x98130016,
        EC_AOE_AMS_SYNC_WIN32 = 0x98130017,
        EC_AOE_AMS_SYNC_TIMEOUT = 0x98130018,
        EC_AOE_AMS_SYNC_AMS = 0x98130019,
        EC_AOE_AMS_SYNC_NO_INDEX_MAP = 0x9813001A,
        EC_AOE_TCP_SEND = 0x9813001B,
        EC_AOE_HOST_UNREACHABLE = 0x9813001c,
        EC_AOE_INVALIDAMSFRAGMENT = 0x9813001d,
        EC_AOE_NO_LOCKED_MEMORY = 0x9813001e,
        EC_AOE_MAILBOX_FULL = 0x9813001F,
        EC_S2SMBX_NOT_CONFIGURED = 0x98130020,
        EC_S2SMBX_NO_MEMORY = 0x98130021,
        EC_S2SMBX_NO_DESCRIPTOR = 0x98130022,
        EC_S2SMBX_DEST_SLAVE_NOT_FOUND = 0x98130023,
        EC_MASTER_RED_STATE_INACTIVE = 0x98130024,
        EC_MASTER_RED_STATE_ACTIVE = 0x98130025,
        EC_JUNCTION_RED_LINE_BREAK = 0x98130026,
        EC_VALIDATION_ERROR = 0x98130027,
        EC_TIMEOUT_WAITING_FOR_DC = 0x98130028,
        EC_TIMEOUT_WAITING_FOR_DCM = 0x98130029,
        EC_SIGNATURE_MISMATCH = 0x98130030,
        EC_PDIWATCHDOG = 0x98130031,
        EC_ERROR_LAST2 = 0x9813FFFF,
        /// <summary>
        /// Although declared last, these EMRAS values are numerically between EC_ERROR_LAST and
        /// EC_ERROR2; an enum's declaration order never affects its values or comparisons.
        /// </summary>
        EMRAS_INVALIDCOOKIE = 0x98110181,
        EMRAS_MULSRVDISMULCON = 0x98110183,
        EMRAS_LOGONCANCELLED = 0x98110184,
        EMRAS_INVALIDVERSION = 0x98110186,
        EMRAS_INVALIDACCESSCONFIG = 0x98110187,
        EMRAS_ACCESSLESS = 0x98110188,
        EMRAS_INVALIDDATARECEIVED = 0x98110189,
        EMRAS_SERVERSTOPPED = 0x98110191,
        EMRAS_WDEXPIRED = 0x98110192,
        EMRAS_RECONEXPIRED = 0x98110193,
        EMRAS_CLIENTLOGON = 0x98110194,
        EMRAS_RECONNECT = 0x98110195,
        EMRAS_SOCKCHANGE = 0x98110196,
        EMRAS_CLNTDISC = 0x98110197,
        EMRAS_ACCESS_NOT_FOUND = 0x98110198,
        EMRAS_ERROR_LAST = 0x981101BF
    }

    /// <summary>
    /// The EcDeviceState enum describes the state of a slave device on EtherCAT bus
    /// </summary>
    public enum EcDeviceState : uint
    {
        /// <summary>
        /// Not a flags enum: BOOTSTRAP (3) lies numerically between PREOP (2) and SAFEOP (4), and
        /// OP is 8, so an ordering test like state &gt;= SAFEOP accepts SAFEOP and OP but rejects
        /// BOOTSTRAP.
        /// </summary>
        INIT = 0x01,
        PREOP = 0x02,
        BOOTSTRAP = 0x03,
        SAFEOP = 0x04,
        OP = 0x08,
        /// <summary>
        /// Unknown (0xFFEF) lies outside the 1..8 range of real states, so it cannot be mistaken
        /// for any of them in a comparison.
        /// </summary>
        Unknown = 0xFFEF,
    }

    /// <summary>
    /// Each scan result takes the value of an ECError member, so a uint returned by a scan can be
    /// cast to either enum and names the same condition. For example, 0x98110010 reads as TIMEOUT
    /// here and EC_TIMEOUT there, and UNKNOWN shares EC_NOTFOUND's 0x9811000c.
    /// </summary>
    public enum ECScanBus : uint
    {
        SUCCESS = ECError.EC_NOERROR,
        BUSY = ECError.EC_BUSY,
        NOTREADY = ECError.EC_NOTREADY,
        BUSCONFIG_MISMATCH = ECError.EC_BUSCONFIG_MISMATCH,
        LINK_DISCONNECTED = ECError.EC_LINK_DISCONNECTED,
        RED_LINEBREAK = ECError.EC_REDLINEBREAK,
        JUNCTIONRED_LINEBREAK = ECError.EC_JUNCTION_RED_LINE_BREAK,
        LINE_CROSSED = ECError.EC_LINE_CROSSED,
        TIMEOUT = ECError.EC_TIMEOUT,
        UNKNOWN = ECError.EC_NOTFOUND

    }

    /// <summary>
    /// Attaches to the slave information entries as defined in EC-Master
    /// </summary>
    public enum INFOENTRY
    {
        /// <summary>
        /// INFOENTRY has no explicit underlying type, so it is int; eUnknown is 0, and the valid
        /// selectors are 1..31.
        /// </summary>
        eUnknown = 0,
        ePdoffs_in = 1,     // Input PdOffset
        ePdsize_in = 2,     // Input PdSize
        ePdoffs_out = 3,    // Output PdOffset
        ePdsize_out = 4,    // Output PdSize
        ePhys_address = 5,  // Physical Address
        ePortstate = 6,     // PortState
        eDcsupport = 7,     // DCSupport
        eDc64support = 8,   // 64bit DC
        eAlias_address = 9,     // Alias address
        eCfgphy_address = 10,   // Configured Physical Address
        eDevice_name = 11,      // Device name
        eIsmailbox_slave = 12,       // Mailbox
        /// <summary>
        /// The second to fourth process-data groups repeat the first group's order (input offset,
        /// input size, output offset, output size), so group n starts at 13 + 4*(n-2). For example,
        /// group 3's input offset is 17 and its output size is 20.
        /// </summary>
        ePdoffs_in2 = 13,
        ePdsize_in2 = 14,
        ePdoffs_out2 = 15,
        ePdsize_out2 = 16,
        ePdoffs_in3 = 17,
        ePdsize_in3 = 18,
        ePdoffs_out3 = 19,
        ePdsize_out3 = 20,
        ePdoffs_in4 = 21,
        ePdsize_in4 = 22,
        ePdoffs_out4 = 23,
        ePdsize_out4 = 24,
        /// <summary>
        /// Entries 25..28 are mailbox sizes for the normal and redundant paths, declared in the
        /// order outsize then insize for each path.
        /// </summary>
        eMbx_outsize = 25,  // Size of the master command mailbox
        eMbx_insize = 26,   // Size of the slave response mailbox
        eMbx_outsize2 = 27, // Size of the master command redundant mailbox
        eMbx_insize2 = 28,  // Size of the slave response redundant mailbox 
        eIsoptional = 29,   // Optional slave number
        eIspresent = 30,    // is the slave available n bus
        eEscType = 31,      // Type / Revision
    }

    /// <summary>
    /// Each protocol owns one bit, so a slave's supported set is an OR of members. For example, COE
    /// | FOE = 0x04 | 0x08 = 0x0C. Test membership with &amp; or HasFlag. Bit order differs from
    /// declaration order: AOE is the lowest bit and VOE the highest.
    /// </summary>
    [FlagsAttribute]
    public enum EMbxProtocol
    {
        COE = 0x04,     // mailbox protocol : CANOpen
        SOE = 0x10,     // mailbox protocol : SercosOetcher
        EOE = 0x02,     // mailbox protocol : Ethernet
        FOE = 0x08,     // mailbox protocol : File
        AOE = 0x01,     // mailbox protocol : Automation device specific
        VOE = 0x20     // mailbox protocol : Vendor specific
    }

    /// <summary>
    /// Zero is UNDEFINED, so a default-initialised ELinkMode field reads as not chosen rather than
    /// as INTERRUPT or POLLING.
    /// </summary>
    public enum ELinkMode : uint
    {
        UNDEFINED = 0x00,
        INTERRUPT = 0x01,       // ECAT_IF_UP generates an interrupt -> use ISR for frame receive
        POLLING = 0x02       // create a thread for polling the receive function
    }

    /// <summary>
    /// Zero is UNDEFINED, as in ELinkMode; the concrete link types take 1..8, and the underlying
    /// type is uint.
    /// </summary>
    public enum ELinkType : uint
    {
        UNDEFINED = 0x00,
        WINPCAP = 0x01,
        SOCKRAW = 0x02,
        I8254X = 0x03,
        I8255X = 0x04,
        UDP = 0x05,
        RTL8139 = 0x06,
        RTL8169 = 0x07,
        CCAT = 0x08
    }

    /// <summary>
    /// Describes a passthru access to the EtherCAT bus
    /// </summary>
    public enum RawCmd : uint
    {
        /// <summary>
        /// Each value is cast to byte before being stored in this uint enum, so every command fits
        /// in one byte. Values 0x00..0x0E follow EtherCAT datagram command numbering, e.g. 0x04
        /// FPRD is a configured-address read and 0x0C LRW a logical read-write. EXT uses the top
        /// byte value 0xFF.
        /// </summary>
        NOP = (byte)0x00u,
        APRD = (byte)0x01u,
        APWR = (byte)0x02u,
        APRW = (byte)0x03u,
        FPRD = (byte)0x04u,
        FPWR = (byte)0x05u,
        FPRW = (byte)0x06u,
        BRD = (byte)0x07u,
        BWR = (byte)0x08u,
        BRW = (byte)0x09u,
        LRD = (byte)0x0Au,
        LWR = (byte)0x0Bu,
        LRW = (byte)0x0Cu,
        ARMW = (byte)0x0Du,
        FRMW = (byte)0x0Eu,
        EXT = (byte)0xFFu
    };

    /// <summary>
    /// NONE is zero, so a default value means no flags; SDO_COMPLETE uses bit 0.
    /// </summary>
    public enum EMailBoxFlags
    {
        NONE = 0x00,
        SDO_COMPLETE = 0x01
    };

    /// <summary>
    /// These are CoE object codes: 7 for a single variable, 8 for an array and 9 for a record, as
    /// used in object dictionary descriptions.
    /// </summary>
    public enum ECoEObjCode : uint
    {
        VARIABLE = 0x07,
        ARRAY = 0x08,
        RECORD = 0x09
    }

    /// <summary>
    /// Describes coe object entry description 
    /// </summary>
    [FlagsAttribute]
    public enum ECoeObEntryDescInfo
    {
        /// <summary>
        /// Each bit requests one part of an entry description, combined with OR. For example,
        /// OBJACCESS | DEFAULTVALUE | MAXVALUE = 0x01 + 0x10 + 0x40 = 0x51, and all seven bits
        /// together give 0x7F.
        /// </summary>
        OBJACCESS = (1 << 0),
        OBJCATEGORY = (1 << 1),
        PDOMAPPING = (1 << 2),
        UNITTYPE = (1 << 3),
        DEFAULTVALUE = (1 << 4),
        MINVALUE = (1 << 5),
        MAXVALUE = (1 << 6)
    }

    /// <summary>
    /// Describes the little subset of supported data types for coe communication.
    /// </summary>
    public enum EDataTypes : uint
    { 
        /// <summary>
        /// Values up to BIT8 (0x37) fit in one byte, but the members from ARRAY_OF_INT onward
        /// (0x0260 and up) need 16 bits, so a type stored in a byte would lose them. Several
        /// numbers inside the ranges are unnamed, e.g. 0x0E and 0x17, and ToString on such a cast
        /// value prints the number.
        /// </summary>
        UNKNOWN = 0x00,
        BOOLEAN = 0x01,
	    INTEGER8 = 0x02,
	    INTEGER16 = 0x03,
	    INTEGER32 = 0x04,
	    UNSIGNED8 = 0x05,
	    UNSIGNED16 = 0x06,
	    UNSIGNED32 = 0x07,
	    REAL32 = 0x08,
	    VISIBLESTRING = 0x09,
	    OCTETSTRING = 0x0A,
	    UNICODESTRING = 0x0B,
	    TIMEOFDAY = 0x0C,
	    TIMEDIFFERENCE = 0x0D,
	    DOMAIN = 0x0F,
	    INTEGER24 = 0x10,
	    REAL64 = 0x11,
	    INTEGER40 = 0x12,
	    INTEGER48 = 0x13,
	    INTEGER56 = 0x14,
	    INTEGER64 = 0x15,
	    UNSIGNED24 = 0x16,
	    UNSIGNED40 = 0x18,
	    UNSIGNED48 = 0x19,
	    UNSIGNED56 = 0x1A,
	    UNSIGNED64 = 0x1B,
	    GUID = 0x1D,
	    BYTE = 0x1E,
	    WORD = 0x1F,
	    DWORD = 0x20,

	    PDOMAPPING = 0x21,
	    IDENTITY = 0x23,
	    COMMAND = 0x25,
	    PDOCOMPAR = 0x27,
	    ENUM = 0x28,
	    SMPAR = 0x29,
	    RECORD = 0x2A,
	    BACKUP_PARAMETER = 0x2B,
	    MODULAR_DEVICE_PROFILE = 0x2C,

	    BITARR8 = 0x2D,
	    BITARR16 = 0x2E,
	    BITARR3 = 0x2F,

	    BIT1 = 0x30,
	    BIT2 = 0x31,
	    BIT3 = 0x32,
	    BIT4 = 0x33,
	    BIT5 = 0x34,
	    BIT6 = 0x35,
	    BIT7 = 0x36,
	    BIT8 = 0x37,
	    /// <summary>
	    /// The profile-specific types start at 0x0260 and continue through 0x0286, well above the
	    /// 0x00..0x37 range of the standard and structured types.
	    /// </summary>
	    ARRAY_OF_INT = 0x0260,
	    ARRAY_OF_SINT = 0x0261,
	    ARRAY_OF_DINT = 0x0262,
	    ARRAY_OF_UDINT = 0x0263,
	    ERROR_SETTING = 0x0281,
	    HISTORY = 0x0282,

	    EXTERNAL_SYNC_STATUS = 0x0283,
	    EXTERNAL_SYNC_SETTINGS = 0x0284,

	    FSOEFRAME = 0x0285,
	    FSOECOMMPAR = 0x0286
    };

    /// <summary>
    /// Access rights for coe object entries
    /// </summary>
    public enum ECoeObEntryAccess
    {
        /// <summary>
        /// Read rights occupy bits 0..2 and write rights bits 3..5 in the same PREOP, SAFEOP, OP
        /// order, so shifting the write part right by 3 lines it up with the read part. Full access
        /// in every state is 0x3F. This enum has no FlagsAttribute, so ToString on 0x3F prints
        /// "63", though bitwise tests still work.
        /// </summary>
        R_PREOP  = (1 << 0),
	    R_SAFEOP = (1 << 1),
	    R_OP     = (1 << 2),
        W_PREOP  = (1 << 3),
	    W_SAFEOP = (1 << 4),
	    W_OP     = (1 << 5)
    }

    /// <summary>
    /// Ports A..D are 0..3, so a real port can index a four-element array; PORT_INVALID (0xFF) lies
    /// outside that range, so port &lt;= PORT_D tells real ports from it.
    /// </summary>
    public enum EEscPort : uint
    {
        PORT_A = 0,
        PORT_B = 1,
        PORT_C = 2,
        PORT_D = 3,
        PORT_INVALID = 0xFF
    }

    /// <summary>
    /// Members after the first have no explicit value and take 0..8 by increment. Inserting or
    /// reordering one shifts every later number and changes what the native side receives.
    /// BCppDummy is 0xFFFFFFFF, the largest uint.
    /// </summary>
    public enum EC_T_DEFALT_VALUE : uint
    {
        EC_T_DEFALT_VALUE_ATECAT_VERSION = 0,
        EC_T_DEFALT_VALUE_ATECAT_SIGNATURE,
        EC_T_DEFALT_VALUE_INVALID_SLAVE_ID,
        EC_T_DEFALT_VALUE_MASTER_SLAVE_ID,
        EC_T_DEFALT_VALUE_MAX_NUMOF_MASTER_INSTANCES,
        EC_T_DEFALT_VALUE_MASTER_RED_SLAVE_ID,
        EC_T_DEFALT_VALUE_EL9010_SLAVE_ID,
        EC_T_DEFALT_VALUE_FRAMELOSS_SLAVE_ID,
        EC_T_DEFALT_VALUE_JUNCTION_RED_FLAG,
        BCppDummy = 0xFFFFFFFF
    }

    /// <summary>
    /// Run modes are bits, e.g. Local | RasServer = 0x03. None is 0, so HasFlag(EcRunMode.None) is
    /// true for every value; test for None with equality instead.
    /// </summary>
    [FlagsAttribute]
    public enum EcRunMode
    {
        None = 0x00,
        Local = 0x01,
        RasServer = 0x02,
        RasClient = 0x04,
        MbxGateway = 0x08,
        MbxGatewaySrv = 0x10
    }

    /// <summary>
    /// Managed notification shape: handlers receive the notification type and code, a payload
    /// object whose runtime type depends on the notification, and a string array of error messages.
    /// </summary>
    public delegate void EcNotification(DN_NotifyType type, DN_NotifyCode code, object data, string[] errMsgs);

    /// <summary>
    /// Same shape as EcNotification, but the code is typed as DN_RasNotifyCode for remote-access
    /// notifications.
    /// </summary>
    public delegate void RasNotification(DN_NotifyType type, DN_RasNotifyCode code, object data, string[] errMsgs);

    /// <summary>
    /// Reports a function name with the time it used, as delivered by the native performance
    /// callback.
    /// </summary>
    public delegate void PerfNotification(string functionName, uint usedTime);

    /// <summary>
    /// msg is passed by ref, so a handler can replace the text shown for the given uint code and
    /// the caller sees the new string.
    /// </summary>
    public delegate void TranslateNotification(uint code, ref string msg);

    /// <summary>
    /// Cdecl lets native code call this delegate through a pointer from
    /// Marshal.GetFunctionPointerForDelegate. The delegate instance must stay referenced for as
    /// long as native code holds that pointer, or garbage collection can invalidate it.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    internal delegate void NativeDbgMsgNotif(uint type, uint severity, string szFormat);

    /// <summary>
    /// unmParms points at native memory, so a handler must copy what it needs (for example with
    /// Marshal.PtrToStructure) before returning. The uint result is returned to the native caller.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    internal delegate uint NativeEcEventNotif(uint dwCode, IntPtr unmParms);

    /// <summary>
    /// The native function name arrives as a char pointer and is marshaled into a managed string
    /// before the handler runs; dwTime carries the measured time unchanged.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    internal delegate void NativePerfNotif(string pszFktName, uint dwTime);

    /// <summary>
    /// Same signature as NativeEcEventNotif but a separate type, so the two native callbacks cannot
    /// be passed in each other's place.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    internal delegate uint NativeRapiNotif(uint dwCode, IntPtr unmParms);

    /// <summary>
    /// CharSet.Ansi sets how strings inside the struct are marshaled. Because the struct is passed
    /// by ref, native code gets a pointer, and changes the handler writes into it are visible to
    /// the caller after return.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
    internal delegate void NativeTranslateNotif(uint code, ref EcMasterDotNet.InternalTypes.SDN_EC_STRING_HLP msg);

} //namespace EcMasterDotNet
