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
    }
}
