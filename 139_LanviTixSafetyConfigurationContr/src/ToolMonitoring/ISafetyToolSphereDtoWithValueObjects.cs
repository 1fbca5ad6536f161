/*
 * Sphere snapshot like ISafetyToolSphereDto, but the center and radius are value objects while
 * name, number and flag stay plain.
 */
namespace LanviTix.SafetyConfiguration.Contracts.ToolMonitoring
{
  public interface ISafetyToolSphereDtoWithValueObjects
  {
    IValueObject<double> CenterX { get; }

    IValueObject<double> CenterY { get; }

    IValueObject<double> CenterZ { get; }

    bool MonitoringEnabled { get; }

    string Name { get; }

    IValueObject<double> Radius { get; }

    uint SphereNumber { get; }
  }
}
