/*
 * Ushort record index numbers for PNIO reads and writes. The prefixes of the member names follow
 * the high bits: 0x80xx Subslot, 0xAFF0 to 0xAFFF IM, 0xC0xx Slot, 0xE0xx Ar, 0xF0xx Api, and
 * 0xF8xx for device-wide records. Several records reuse the same low byte across these ranges; for
 * example, expected identification data is 0x8000, 0xC000 and 0xE000.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    public enum PnioObjectIndex : ushort
    {
        SubslotExpectedIdentificationData = 0x8000,
        SubslotRealIdentificationData = 0x8001,

        SubslotDiagnosisInChannelCoding = 0x800A,
        SubslotDiagnosisInAllCodings = 0x800B,

        SubslotDiagnosisMaintenanceQualifiedAndStatus = 0x800C,

        SubslotMaintenanceRequiredInChannelCoding = 0x8010,
        SubslotMaintenanceDemandedInChannelCoding = 0x8011,

        SubslotMaintenanceRequiredInAllCodings = 0x8012,
        SubslotMaintenanceDemandedInAllCoding = 0x8013,

        SubslotSubstituteValues = 0x801E,

        SubslotRecordInputDataObjectElement = 0x8028,
        SubslotRecordOutputDataObjectElement = 0x8029,

        /// <summary>
        /// 0x802A to 0x802F repeat in the Ar range as 0xE02A to 0xE02F, with names that match one
        /// for one, and SubslotIsochronousModeData 0x8030 likewise matches ArIsochronousModeData
        /// 0xE030.
        /// </summary>
        SubslotSubslotPDPortDataReal = 0x802A,
        SubslotPDPortDataCheck = 0x802B,
        SubslotPDIRData = 0x802C,
        SubslotRealPDSyncData = 0x802D,
        SubslotExpectedPDSyncData = 0x802E,
        SubslotPDPortDataAdjust = 0x802F,
        SubslotIsochronousModeData = 0x8030,

        /// <summary>
        /// SubslotPdSyncDataForSyncIDnn is 0x8030 + nn: SyncID01 is 0x8031, SyncID16 is 0x8040, and
        /// SyncID31 is 0x804F.
        /// </summary>
        SubslotPdSyncDataForSyncID01 = 0x8031,
        SubslotPdSyncDataForSyncID02 = 0x8032,
        SubslotPdSyncDataForSyncID03 = 0x8033,
        SubslotPdSyncDataForSyncID04 = 0x8034,
        SubslotPdSyncDataForSyncID05 = 0x8035,
        SubslotPdSyncDataForSyncID06 = 0x8036,
        SubslotPdSyncDataForSyncID07 = 0x8037,
        SubslotPdSyncDataForSyncID08 = 0x8038,
        SubslotPdSyncDataForSyncID09 = 0x8039,
        SubslotPdSyncDataForSyncID10 = 0x803A,
        SubslotPdSyncDataForSyncID11 = 0x803B,
        SubslotPdSyncDataForSyncID12 = 0x803C,
        SubslotPdSyncDataForSyncID13 = 0x803D,
        SubslotPdSyncDataForSyncID14 = 0x803E,
        SubslotPdSyncDataForSyncID15 = 0x803F,
        SubslotPdSyncDataForSyncID16 = 0x8040,
        SubslotPdSyncDataForSyncID17 = 0x8041,
        SubslotPdSyncDataForSyncID18 = 0x8042,
        SubslotPdSyncDataForSyncID19 = 0x8043,
        SubslotPdSyncDataForSyncID20 = 0x8044,
        SubslotPdSyncDataForSyncID21 = 0x8045,
        SubslotPdSyncDataForSyncID22 = 0x8046,
        SubslotPdSyncDataForSyncID23 = 0x8047,
        SubslotPdSyncDataForSyncID24 = 0x8048,
        SubslotPdSyncDataForSyncID25 = 0x8049,
        SubslotPdSyncDataForSyncID26 = 0x804A,
        SubslotPdSyncDataForSyncID27 = 0x804B,
        SubslotPdSyncDataForSyncID28 = 0x804C,
        SubslotPdSyncDataForSyncID29 = 0x804D,
        SubslotPdSyncDataForSyncID30 = 0x804E,
        SubslotPdSyncDataForSyncID31 = 0x804F,

        /// <summary>
        /// MRP records: interface-level ones take 0x8050 to 0x8052, and port-level ones take 0x8053
        /// and 0x8054.
        /// </summary>
        SubslotPDInterfaceMrpDataReal = 0x8050,
        SubslotPDInterfaceMrpDataCheck = 0x8051,
        SubslotPDInterfaceMrpDataAdjust = 0x8052,

        SubslotPDPortMrpDataAdjust = 0x8053,
        SubslotPDPortMrpDataReal = 0x8054,

        /// <summary>
        /// Fiber-optic port records run Real 0x8060, Check 0x8061, Adjust 0x8062.
        /// </summary>
        SubslotPDPortFODataReal = 0x8060,
        SubslotPDPortFODataCheck = 0x8061,
        SubslotPDPortFODataAdjust = 0x8062,

        //Misdirection Protection
        SubslotPDNCDataCheck = 0x8070,

        SubslotPDInterfaceAdjust = 0x8071,
        SubslotPDPortStatistic = 0x8072,
        SubslotPDInterfaceDataReal = 0x8080,

        SubslotPDInterfaceFSUDataAdjust = 0x8090,

        /// <summary>
        /// IMn is 0xAFF0 + n, so IM10 is 0xAFFA and IM15 is 0xAFFF; all sixteen values differ only
        /// in the last hex digit.
        /// </summary>
        IM0 = 0xAFF0,
        IM1 = 0xAFF1,
        IM2 = 0xAFF2,
        IM3 = 0xAFF3,
        IM4 = 0xAFF4,
        IM5 = 0xAFF5,
        IM6 = 0xAFF6,
        IM7 = 0xAFF7,
        IM8 = 0xAFF8,
        IM9 = 0xAFF9,
        IM10 = 0xAFFA,
        IM11 = 0xAFFB,
        IM12 = 0xAFFC,
        IM13 = 0xAFFD,
        IM14 = 0xAFFE,
        IM15 = 0xAFFF,

        SlotExpectedIdentificationData = 0xC000,
        SlotRealIdentificationData = 0xC001,

        SlotDiagnosisDataInChannelCoding = 0xC00A,
        SlotDiagnosisDataInAllCodings = 0xC00B,

        SlotDiagnosisMaintenanceQualifiedAndStatos = 0xC00C,

        SlotMaintenanceRequiredInChannelCoding = 0xC00D,
        SlotMaintenanceDemandedInChannelCoding = 0xC011,

        SlotMaintenanceRequiredInChannelCodings = 0xC012,
        SlotMaintenanceRequiredInAllCodings = 0xC013,

        /// <summary>
        /// Ar-range indices share low bytes with the subslot range: 0xE000 and 0xE001 match 0x8000
        /// and 0x8001, and 0xE00C matches 0x800C.
        /// </summary>
        ArExpectedIdentificationData = 0xE000,
        ArRealIdentificationData = 0xE001,
        ArModuleDiffBlockForOneAR = 0xE002,

        ArChannelDiagnosisData = 0xE00A,
        ArManufacturerSpecificDiagnosisData = 0xE00B,

        ArDiagnosisMaintenanceQualifiedAndStatusForOneAr = 0xE00C,

        ArPDPortDataReal = 0xE02A,
        ArPDPortDataCheck = 0xE02B,
        ArPDIRData = 0xE02C,
        ArRealPDSyncData = 0xE02D,
        ArExpectedPDSyncData = 0xE02E,
        ArPDPortDataAdjust = 0xE02F,
        ArIsochronousModeData = 0xE030,

        MultipleWrite = 0xE040,

        ARFSUDataAdjust = 0xE050,

        ApiRealIdentification = 0xF000,
        ApiManufacturerSpecificDiagnosisData = 0xF00B,
        ApiDiagnosisMaintenanceQualifiedAndStatus = 0xF00C,
        /// <summary>
        /// ApiARData 0xF020 and ARData 0xF820 share the low byte 0x20 and differ only in their high
        /// bits.
        /// </summary>
        ApiARData = 0xF020,

        DiagnosisMaintenanceQualifiedAndStatusForOneDevice = 0xF80C,

        ARData = 0xF820,
        APIData = 0xF821,
        LogData = 0xF830,
        PDevData = 0xF831,
        IM0FilterData = 0xF840,
        PDRealData = 0xF841,
        PDExpectedData = 0xF842
    }

}
