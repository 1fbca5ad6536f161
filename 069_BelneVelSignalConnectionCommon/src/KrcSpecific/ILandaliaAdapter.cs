using Syritia.SignalConnection;

namespace BelneVel.SignalConnection.Common.KrcSpecific
{
    /// <summary>
    /// Defines the LANDALIA adapter.
    /// </summary>
    public interface ILandaliaAdapter : ISignalProvider
    {
        /// <summary>
        /// Gets a value indicating whether the configuration of the adapter is suppressed.
        /// </summary>
        bool ConfigurationSuppressed
        {
            // When true, configuration for this adapter is suppressed.
            get;
        }
    }
}
