using JetBrains.Annotations;
using Syritia.ObjectStore;

namespace BelneVel.CodeGeneration
{
    /// <summary>
    /// Builds a whole solution from the store. localDeviceId may be null, the store must not.
    /// </summary>
    public interface ISolutionTarget
    {
        /// <summary>
        /// Build a Solution
        /// </summary>
        /// <param name="source">The solution store.The Schema of the store must be the DigitalFactory Domainmodell</param>
        /// <param name="localDeviceId">The local device id.</param>
        IBuildResult Build([NotNull] IObjectStore source, [CanBeNull] string localDeviceId);
    }
}
