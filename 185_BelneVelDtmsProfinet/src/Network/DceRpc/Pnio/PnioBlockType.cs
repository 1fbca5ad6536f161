/*
 * Ushort PNIO block type codes, marked [Flags] so that the Response bit 0x8000 can be ORed onto a
 * request code. Every request-side code stays below 0x8000. Response codes set the top bit; for
 * example ArBlockRes 0x8101 is Response | ARBlockReq 0x0101.
 */
using System;

namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    /// <summary>
    /// Defines the block types for processing  the DCE/RPC request function parameter. It describes the meaning of the related data block
    /// </summary>
    [Flags]
    public enum PnioBlockType : ushort
    {
        /// <summary>
        /// Apart from Response, the codes share bits with one another; for example IM1 0x0021
        /// contains the bits of IM0 0x0020. Because of this, HasFlag gives a meaningful answer only
        /// for the Response bit.
        /// </summary>
        Response = 0x8000,

        IODReadReqHeader = 0x0009,
        DiagnosisData = 0x0010,
        RealIdentificationData = 0x0013,
        SubstituteValue = 0x0014,
        RecordInputDataObjectElement = 0x0015,
        RecordOutputDataObjectElement = 0x0016,
        ArData = 0x0018,
        LogData = 0x0019,
        IM0 = 0x0020,
        IM1 = 0x0021,
        IM2 = 0x0022,
        IM3 = 0x0023,
        IM4 = 0x0024,
        IM5 = 0x0025,
        IM5Data = 0x0034,
        AssetManagementFullInformation = 0x0036,
        AssetManagementOnlyHardwareInformation = 0x0037,
        AssetManagementOnlyFirmwareInformation = 0x0038,
        ARBlockReq = 0x0101,
        CRBlockReq = 0x0102,
        AlarmCRBlockReq = 0x0103,
        ExpectedSubmoduleBlockReq = 0x0104,
        IODBlockReqHeader = 0x0110,
        Release = 0x0114,
        PDPortDataCheck = 0x0200,
        CheckPeer = 0x020A,
        PDPortDataReal = 0x020F,
        PDInterfaceMrpDataAdjust = 0x0211,
        PDInterfaceMrpDataReal = 0x0212,
        PDInterfaceMrpDataCheck = 0x0213,
        PDPortMrpDataReal = 0x0215,
        MediaRedundancyManagerParameters = 0x0216,
        MediaRedundancyRingState = 0x0219,
        PDPortFODataReal = 0x0220,
        FiberOpticDiagnosisInfo = 0x0228,
        PDInterfaceDataReal = 0x0240,
        PDInterfaceAdjust = 0x0250,
        MultipleBlockHeader = 0x0400,
        FSHelloBlock = 0x0600,
        FSParameterBlock = 0x0601,
        FastStartUpBlock = 0x0602,
        PDInterfaceFSUDataAdjust = 0x0608,
        ARFSUDataAdjust = 0x0609,

        /// <summary>
        /// 0x8009 is Response | IODReadReqHeader 0x0009, and IODBlockResHeader 0x8110 is Response |
        /// IODBlockReqHeader 0x0110.
        /// </summary>
        IOReadResHeader = 0x8009,
        ArBlockRes = 0x8101,
        IODBlockResHeader = 0x8110,
        /// <summary>
        /// 0x8104 is Response | ExpectedSubmoduleBlockReq 0x0104.
        /// </summary>
        ModuleDiffBlock = 0x8104,
        /// <summary>
        /// These last four members are aliases that hold the same values as the request codes they
        /// name, so each pair compares equal.
        /// </summary>
        ApplicationRelation = ARBlockReq,
        IoCommunicationReference = CRBlockReq,
        AlarmCommunicationReference = AlarmCRBlockReq,
        ExpectedSubmoduleBlock = ExpectedSubmoduleBlockReq
    }
}
