namespace BelneVel.AtomsServices.KinematicMachineServices
{
    /// <summary>
    /// enumerates all main axis model types.
    /// </summary>
    public enum MainAxisModelType
    {
        /// <summary>
        /// main axis model type according to official configuration.
        /// </summary>
        SS = 0,

        /// <summary>
        /// main axis model type according to official configuration.
        /// </summary>
        CC,

        /// <summary>
        /// main axis model type according to official configuration.
        /// </summary>
        NR,

        /// <summary>
        /// main axis model type according to official configuration.
        /// </summary>
        SC,

        /// <summary>
        /// main axis model type according to official configuration.
        /// </summary>
        RR,

        /// <summary>
        /// main axis model type according to official configuration.
        /// </summary>
        CS,

        /// <summary>
        /// main axis model type according to official configuration.
        /// </summary>
        NN,

        /// <summary>
        /// main axis model type according to official configuration.
        /// </summary>
        RN,

        /// <summary>
        /// main axis model type according to official configuration.
        /// </summary>
        NS,

        /// <summary>
        /// main axis model type according to official configuration.
        /// </summary>
        LR,
        // Names used by the MadaConfiguration code.
        Jointed = 10,
        Yoke = 11,
        Linear = 12,
        LinearVertical = 13,
        Articulated = 14,
        DeltaParallel = 15,
        Cartesian = 16,
        Portal = 17,
        No1Linear = 18,
        Not2Linear = 19,
        ANTHROPOMORPH = 20
    }
}
