/*
 * Scene component for a cell space: it attaches to the world node and creates corner features by
 * numeric id, plus a geometry feature.
 */
namespace LanviTix.SafetyConfiguration.Contracts.SimComponents
{
  using LanviTix.SafetyConfiguration.Contracts.Interfaces;

  public interface ISafetyCellSpaceComponent : ISafetyComponent, ISafetyCellSpaceDesignator
  {
    void AttachToWorldNode();

    ISafetyCellSpaceCornerFeature CreateCorner(uint cornerId);

    ISafetyCellSpaceGeometryFeature CreateGeometry();
  }
}
