/*
 * Contract for the block feature of a Cartesian monitoring space. Its material and transformation
 * matrix can be read and replaced, and SetSize takes its extents from a size DTO that holds a
 * minimum and maximum value for each of X, Y and Z.
 */
namespace LanviTix.SafetyConfiguration.Contracts.SimComponents
{
  using TelveVo.Create3D;
  using LanviTix.SafetyConfiguration.Contracts.Interfaces;
  using LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring;

  public interface ISafetyCartesianSpaceBlockFeature : ISafetyComponentFeature, ISafetySpaceDesignator
  {
    IMaterial GetMaterial();

    Matrix GetTransformationMatrix();

    void SetMaterial(IMaterial material);

    void SetSize(ISafetySpaceCartesianSizeDto sizeDto);

    void SetTransformationMatrix(Matrix matrix);
  }
}
