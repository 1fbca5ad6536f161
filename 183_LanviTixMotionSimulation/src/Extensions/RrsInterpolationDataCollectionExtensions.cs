using TaskCollection = System.Collections.Generic.Dictionary<int, TelveVo.Create3D.IStatement>;
using LanviTix.MotionSimulationInterface.RrsMotion;

namespace LanviTix.MotionSimulation.Extensions
{
  /// <summary>
  /// Provides extension methods for working with <see cref="IRrsInterpolationDataCollection "/> instances.
  /// </summary>
  public static class RrsInterpolationDataCollectionExtensions
  {
    /// <summary>
    /// Gets the corresponding <see cref="IStatement"/> to the passed <paramref name="targetId"/>.
    /// </summary>
    /// <param name="collection">The interpolation data collection to use.</param>
    /// <param name="targetId">The target id to use.</param>
    /// <returns>The corresponding <see cref="IStatement"/>; Otherwise, null.</returns>
    public static TelveVo.Create3D.IStatement GetStatementFromTargetId(this IRrsInterpolationDataCollection collection, int targetId)
    {
      // A null collection or a missing map both give null instead of throwing.
      TaskCollection map = collection?.TargetIdToStatementMap;
      if (map == null)
      {
        return null;
      }
      // Unknown ids give null. The map lookup alone would throw KeyNotFoundException.
      if (!map.ContainsKey(targetId))
      {
        return null;
      }
      return map[targetId];
    }
  }
}
