/*
 * Sphere materials for the enabled, disabled and ignored display states.
 */
namespace LanviTix.SafetyConfiguration.Contracts.ToolMonitoring
{
  using TelveVo.Create3D;

  public interface ISphereFeatureMaterial
  {
    IMaterial DisabledSphereMaterial { get; }
    IMaterial EnabledSphereMaterial { get; }
    IMaterial IgnoredSphereMaterial { get; }
  }
}
