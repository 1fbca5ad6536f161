using System.Collections.ObjectModel;

using Syritia.ObjectStore;

namespace BelneVel.SignalConnection.Common
{
    /// <summary>
    /// Defines the provider for fieldbus signal access.
    /// </summary>
    public interface IIoProvider
    {
        /// <summary>
        /// Gets the current name of the IO provider. Will be an empty string if the provider is orphaned.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the available memory banks for signals.
        /// A memory bank is always owned by an io provider.
        /// </summary>
        ReadOnlyCollection<IMemoryBank> Memory { get; }
    }
}
