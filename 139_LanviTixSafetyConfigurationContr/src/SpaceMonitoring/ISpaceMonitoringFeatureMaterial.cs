/*
 * Materials for drawing spaces by kind. Ignored and working alarm spaces have both edge and
 * surface materials. Protected spaces have a ProtectedAlarm edge material and a Protected surface
 * material, and stopping spaces have an edge material only.
 */
namespace LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring
{
  using TelveVo.Create3D;

  public interface ISpaceMonitoringFeatureMaterial
  {
    IMaterial IgnoredSpaceEdgesMaterial { get; }
    IMaterial IgnoredSpaceSurfaceMaterial { get; }
    IMaterial ProtectedAlarmSpaceEdgesMaterial { get; }
    IMaterial ProtectedSpaceSurfaceMaterial { get; }
    IMaterial StoppingSpaceEdgesMaterial { get; }
    IMaterial WorkingAlarmSpaceEdgesMaterial { get; }
    IMaterial WorkingAlarmSpaceSurfaceMaterial { get; }
  }
}
