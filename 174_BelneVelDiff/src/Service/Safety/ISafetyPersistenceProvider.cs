using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.Diff.Service.Safety;

namespace BelneVel.Diff.Service.Safety
{
    /// <summary>
    /// The interface for a safetyPersistence provider.
    /// </summary>
    public interface ISafetyPersistenceProvider
    {
        /// <summary>
        /// Gets the safety persistence.
        /// </summary>
        /// <param name="controller">The controller.</param>
        /// <returns>The safety persistence.</returns>
        ISafetyPersistence GetSafetyPersistence([NotNull] IDeviceController controller);
    }
}
