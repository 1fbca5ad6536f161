/*
 * Feature for a corner of a cell space, identified by an unsigned CornerId of the same type that
 * CreateCorner takes.
 */
namespace LanviTix.SafetyConfiguration.Contracts.SimComponents
{
  using LanviTix.SafetyConfiguration.Contracts.Interfaces;

  public interface ISafetyCellSpaceCornerFeature : ISafetyComponentFeature, ISafetyCellSpaceDesignator
  {
    uint CornerId { get; }
  }
}
