using BelneVel.Atoms.Device;
using BelneVel.Atoms.Path;

namespace BelneVel.AtomsServicesInterfaces.PathSampler
{
    /// <summary>
    /// Interface for getting a sampling strategy for the given controller.
    /// </summary>
    public interface IPathSamplingStrategyFactory
    {
        /// <summary>
        /// Creates a new sampling strategy supporting the version of the controller.
        /// </summary>
        /// <param name="path">The path to sample.</param>
        /// <param name="controller">The controller with the firmware.</param>
        /// <returns>A version of the sampling strategy that agrees with the firmware version of the controller.</returns>
        IPathSamplingStrategy CreateSamplingStrategy(IPath path, IDeviceController controller);
    }
}
