using BelneVel.Atoms.Device;
using BelneVel.Atoms.Path;

namespace BelneVel.AtomsServicesInterfaces.PathSampler
{
  /// <summary>
  /// Returns a PathSampler object.
  /// </summary>
  /// <remarks>
  /// This interface is a factory that returns a path sampler either for the default controller 
  /// or for a specific controller.
  /// </remarks>
  public interface IPathSamplerFactory
  {
    /// <summary>
    /// Creates a new path sampler.
    /// </summary>
    /// <param name="path">The path which should be sampled.</param>
    /// <returns>Sampler</returns>
    IPathSampler CreatePathSampler(IPath path);

    /// <summary>
    /// Flushes the cached sampled data.
    /// </summary>
    /// <param name="path">The path of which the cashed data should be flushed.</param>
    void FlushCacheFor(IPath path);

    /// <summary>
    /// Flushes the cached sampled data.
    /// </summary>
    /// <param name="controller">The controller for which all cashed data should be flushed.</param>
    void FlushCacheFor(IDeviceController controller);

    /// <summary>
    /// Creates a new path sampler.
    /// </summary>
    /// <param name="path">The path which hall be sampled.</param>
    /// <param name="controller">The controller.</param>
    /// <returns>Sampler</returns>
    IPathSampler CreatePathSampler(IPath path, IDeviceController controller);

    /// <summary>
    /// Finds the sampling strategy for the given path and controller.
    /// </summary>
    /// <param name="path">The path to sample.</param>
    /// <param name="controller">The controller.</param>
    /// <returns>The sampling strategy to use</returns>
    IPathSamplingStrategy FindSamplingStrategy(IPath path, IDeviceController controller);
  }
}
