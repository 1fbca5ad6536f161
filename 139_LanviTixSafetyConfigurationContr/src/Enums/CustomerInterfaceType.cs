namespace LanviTix.SafetyConfiguration.Contracts.Enums
{
    /// <summary>
    /// Not a [Flags] enum, yet 24 equals Discrete (8) plus DiscreteC5MicroWithJr (16), and 96 is 64
    /// plus 32. Automatic (0) is the default value.
    /// </summary>
    public enum CustomerInterfaceType
    {
        /// <summary>
        /// No multichannel options -> 0000 0000
        /// </summary>
        Automatic = 0, 

        /// <summary>
        /// Multichannel option discrete -> 0000 1000
        /// </summary>
        Discrete = 8,

        /// <summary>
        /// Multichannel option discrete for C5 Micro -> 0001 0000
        /// </summary>
        DiscreteC5MicroWithJr = 16,

        /// <summary>
        /// Multichannel option discrete for C5 Micro -> 0001 1000
        /// </summary>
        DiscreteC5MicroWithJrAndOperatingModeOutput = 24, 

        /// <summary>
        /// Communication via Profisafe -> with Mode 2nd Brake for Medical -> 0110 0000 
        /// </summary>
        ProfisafeWithMedical2NdBrake = 96,

        // The names the safety configuration UI (049) reads: the Profisafe interface, and the
        // hardware options it lists by firmware version and controller type (own values).
        Profisafe = ProfisafeWithMedical2NdBrake,
        USE_HW_ID_FROM_ROBOT_SENSOR = 128,
        CI8 = 256,
        EFSYS_INIT = 512,
        EFSYS_USED = 1024,
        PROBE_CONNECTED = 2048
    }
}
