namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    /// <summary>
    /// The record indices the blocks of a device are read at (acyclic read of the whole device,
    /// its API or its AR).
    /// </summary>
    public static class AcyclicBlockAccess
    {
        public static class ReadIndex
        {
            public const PnioObjectIndex IdentificationAndMaintenance0 = PnioObjectIndex.IM0;
            public const PnioObjectIndex IdentificationAndMaintenance1 = PnioObjectIndex.IM1;
            public const PnioObjectIndex IdentificationAndMaintenance2 = PnioObjectIndex.IM2;
            public const PnioObjectIndex IdentificationAndMaintenance3 = PnioObjectIndex.IM3;
            public const PnioObjectIndex IdentificationAndMaintenance4 = PnioObjectIndex.IM4;
            public const PnioObjectIndex IdentificationAndMaintenance5 = PnioObjectIndex.IM5;

            /// <summary>The real identification (modules and submodules plugged) of the API.</summary>
            public const PnioObjectIndex RealIdentificationData = PnioObjectIndex.ApiRealIdentification;

            /// <summary>The physical device data (interface and ports) as one multiple block.</summary>
            public const PnioObjectIndex MultipleBlock = PnioObjectIndex.PDRealData;

            public const PnioObjectIndex LogDataBlock = PnioObjectIndex.LogData;

            public const PnioObjectIndex ApplicationRelationData = PnioObjectIndex.ARData;

            public const PnioObjectIndex ModuleDiffBlock = PnioObjectIndex.ArModuleDiffBlockForOneAR;

            /// <summary>The diagnosis, maintenance, qualified and status entries of the whole device.</summary>
            public const PnioObjectIndex DiagnosisData = PnioObjectIndex.DiagnosisMaintenanceQualifiedAndStatusForOneDevice;

            public const PnioObjectIndex PortFoData = PnioObjectIndex.SubslotPDPortFODataReal;
        }
    }
}
