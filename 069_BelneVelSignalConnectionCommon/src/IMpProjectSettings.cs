namespace BelneVel.SignalConnection.Common
{
    /// <summary>
    /// Describes all settings for opening project.
    /// </summary>
    public interface IMpProjectSettings
    {
        /// <summary>
        /// Gets a value indicating whether the generated program references should include the firmware libraries.
        /// Pairs the MultiProg API method GetIncludeFirmwareLibraries.
        /// </summary>
        bool IncludeFirmwareLibraries { get; }

        /// <summary>
        /// Gets a value indicating whether the generated program references should include the user libraries.
        /// Pairs the MultiProg API method GetIncludeUserLibraries.
        /// </summary>
        bool IncludeUserLibraries { get; }

        /// <summary>
        /// Gets aggregated project connection mode.
        /// Pairs the WorkstateCache entry MpConnectionMode.
        /// </summary>
        MpConnectionMode ConnectionMode { get; }
    }
}
