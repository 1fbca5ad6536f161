/*
 * Geometry feature of a cell space, built from triangle sets rather than the line sets the
 * Cartesian geometry feature uses.
 */
namespace LanviTix.SafetyConfiguration.Contracts.SimComponents
{
  using TelveVo.Create3D;
  using LanviTix.SafetyConfiguration.Contracts.Interfaces;

  public interface ISafetyCellSpaceGeometryFeature : ISafetyComponentFeature, ISafetyCellSpaceDesignator
  {
    void ClearGeometry();

    ITriangleSet CreateTriangleSet();
  }
}
