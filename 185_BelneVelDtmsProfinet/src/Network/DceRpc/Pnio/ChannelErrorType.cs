/*
 * Ushort channel error codes in three ranges: ordinary errors 0 to 31, functional-safety codes 64
 * to 79, and codes from 32768 (0x8000) upward.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    public enum ChannelErrorType : ushort
    {
        Reserved = 0,
        ShortCircuit = 1,
        UnderVoltage = 2,
        OverVoltage = 3,
        Overload = 4,
        Overtemperature = 5,
        LineBreak = 6,
        UpperLimitValueExceeded = 7,
        LowerLimitValueExceeded = 8,
        Error = 9,
        SimulationActive = 10,
        /// <summary>
        /// Reserved1 to Reserved4 take values 11 to 14, so every value from 0 to 31 has a name.
        /// </summary>
        Reserved1 = 11,
        Reserved2 = 12,
        Reserved3 = 13,
        Reserved4 = 14,
        ParameterMissing = 15,
        ParameterizationFault = 16,
        PowerSupplyFault = 17,
        FuseBlown = 18,
        CommunicationFault = 19,
        GroundFault = 20,
        ReferencePointLost = 21,
        ProcessEventLost = 22,
        ThresholdWarning = 23,
        OutputDisabled = 24,
        FunctionalSafetyEvent = 25,
        ExternalFault = 26,
        ManufacturerSpecific1 = 27,
        ManufacturerSpecific2 = 28,
        ManufacturerSpecific3 = 29,
        ManufacturerSpecific4 = 30,
        TemporaryFault = 31,

        /// <summary>
        /// Each FunctionalSafetyN member equals 64 + N; for example FunctionalSafety15 is 64 + 15 =
        /// 79.
        /// </summary>
        FunctionalSafety0 = 64,

        FunctionalSafety1 = 65,
        FunctionalSafety2 = 66,

        FunctionalSafety3 = 67,

        FunctionalSafety4 = 68,

        FunctionalSafety5 = 69,

        FunctionalSafety6 = 70,

        FunctionalSafety7 = 71,

        FunctionalSafety8 = 72,

        FunctionalSafety9 = 73,

        FunctionalSafety10 = 74,

        FunctionalSafety11 = 75,

        FunctionalSafety12 = 76,

        FunctionalSafety13 = 77,

        FunctionalSafety14 = 78,

        FunctionalSafety15 = 79,

        /// <summary>
        /// 32768 is 0x8000. The members from here run 0x8000 to 0x800D and skip 0x8006 (32774) and
        /// 0x800C (32780), which have no name.
        /// </summary>
        DataTransmissionImpossible = 32768,

        RemoteMismatch = 32769,

        MediaRedundancyMismatch = 32770,

        SyncMismatch = 32771,
        IsochronousModeMismatch = 32772,
        MulticastCrMismatch = 32773,

        FiberOpticMismatch = 32775,
        NetworkComponentFunctionMismatch = 32776,
        TimeMismatch = 32777,
        DynamicFramePackingFunctionMismatch = 32778,
        MediaRedundancyWithPlannedDuplicationMismatch = 32779,

        /// <summary>
        /// An unnamed number such as 32774 can still be cast to this type, and ToString then
        /// returns the number itself.
        /// </summary>
        MultipleInterfaceMismatch = 32781
    }

}
