/*
 * Contract for the geometry feature of a Cartesian space, which can clear its geometry and create
 * new line sets for drawing.
 */
namespace LanviTix.SafetyConfiguration.Contracts.SimComponents
{
  using TelveVo.Create3D;
  using LanviTix.SafetyConfiguration.Contracts.Interfaces;

  public interface ISafetyCartesianSpaceGeometryFeature : ISafetyComponentFeature, ISafetySpaceDesignator
  {
    void ClearGeometry();

    ILineSet CreateLineSet();
  }
}
