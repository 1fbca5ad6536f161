namespace LanviTix.SafetyConfiguration.Contracts.Enums
{
    /// <summary>
    /// A default or zero value reads as AlwaysActive, not Inactive, so an uninitialised field means
    /// an always-active space.
    /// </summary>
    public enum SpaceActivation
    {
        /// <summary>
        /// The space is always active;
        /// It doesn't get parsed into the safety configuration.
        /// </summary>
        AlwaysActive = 0, // 0000 0000

        /// <summary>
        /// The space is ready to be activated.
        /// The input number needs to be provided.
        /// The relevant data will be parsed into the safety configuration.
        /// </summary>
        ByInput = 50, // 0011 0010

        /// <summary>
        /// The space is never active; 
        /// It doesn't get parsed into the safety configuration.
        /// </summary>
        Inactive = 255, // 1111 1111

        // The names the safety configuration (086) reads for the same states.

        /// <summary>
        /// The space is monitored without condition
        /// </summary>
        SpaceIsActive = AlwaysActive,

        /// <summary>
        /// The space slot is unused (its initial, unconfigured state)
        /// </summary>
        Initial = Inactive,

        /// <summary>
        /// The space slot is unused (its initial, unconfigured state)
        /// </summary>
        Unconfigured = Inactive,

        // The names the 3D add-on (162) reads: a space active without condition, and a switched-off one.
        Unconditionally = AlwaysActive,
        Off = Inactive
    }
}
