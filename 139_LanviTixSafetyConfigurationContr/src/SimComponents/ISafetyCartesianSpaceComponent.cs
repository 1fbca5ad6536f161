/*
 * Contract for the scene component of one Cartesian space. It carries a highlight flag, a material
 * and a transformation matrix. It attaches to a node chosen by a SpaceReferenceSystem value, and
 * it creates the block and geometry features that belong to it.
 */
namespace LanviTix.SafetyConfiguration.Contracts.SimComponents
{
  using TelveVo.Create3D;
  using LanviTix.SafetyConfiguration.Contracts.Enums;
  using LanviTix.SafetyConfiguration.Contracts.Interfaces;

  public interface ISafetyCartesianSpaceComponent : ISafetyComponent, ISafetySpaceDesignator
  {
    bool IsHighlighted { get; set; }

    void AttachToReferenceNode(SpaceReferenceSystem referenceSystem);

    ISafetyCartesianSpaceBlockFeature CreateBlockFeature();

    ISafetyCartesianSpaceGeometryFeature CreateGeometryFeature();

    IMaterial GetMaterial();

    Matrix GetTransformationMatrix();

    void SetMaterial(IMaterial material);

    void SetTransformationMatrix(Matrix transformation);
  }
}
