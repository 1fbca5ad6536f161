namespace BelneVel.Dtms.Profinet.Configuration.PNIOVersion
{
    /// <summary>
    /// Configures the pnio version and if the homemade function should consider the pnio version.
    /// </summary>
    public interface IPnioVersionConfig
    {
        /// <summary>
        /// Gets if <see cref="Major"/> and <see cref="Minor"/> should be considered by homemade functions.
        /// </summary>
        bool Active { get; }

        /// <summary>
        /// Gets the pnio version that is used for device profinet communication.
        /// </summary>
        int Major { get; }

        /// <summary>
        /// Gets the pnio version that is used for device profinet communication.
        /// </summary>
        int Minor { get; }
    }
}
