namespace BelneVel.AtomsServices.KinematicMachineServices
{
    /// <summary>
    /// enumerates all wrist axis model types.
    /// </summary>
    public enum WristAxisModelType
    {
        /// <summary>
        /// wrist axis model type according to official configuration.
        /// </summary>
        NOH = 0,

        /// <summary>
        /// wrist axis model type according to official configuration.
        /// </summary>
        ZEH = 1,

        /// <summary>
        /// wrist axis model type according to official configuration.
        /// </summary>
        SRH = 2,

        /// <summary>
        /// wrist axis model type according to official configuration.
        /// </summary>
        DSH = 3,

        /// <summary>
        /// wrist axis model type according to official configuration.
        /// </summary>
        WIH = 4,

        /// <summary>
        /// wrist axis model type according to official configuration.
        /// </summary>
        WSH = 5,
        // Names used by the MadaConfiguration code.
        Jointed = 6,
        Yoke = 7,
        Linear = 8,
        Spherical = 9,
        No1Linear = 10,
        Not2Linear = 11,
        WHH1_350 = 12,
        WHH1_350_NH = 13,
        WHH1_800 = 14,
        WHH1_800_NH = 15,
        WHH1_800_NH_2 = 16,
        Whh2_650 = 17,
        Wrist1 = 18,
        Y = 19
    }
}
