/*
 * Plain snapshot of one tool sphere: center coordinates, radius, name, number and monitoring flag,
 * all as raw values.
 */
namespace LanviTix.SafetyConfiguration.Contracts.ToolMonitoring
{
  public interface ISafetyToolSphereDto
  {
    double CenterX { get; }

    double CenterY { get; }

    double CenterZ { get; }

    bool MonitoringEnabled { get; }

    string Name { get; }

    double Radius { get; }

    uint SphereNumber { get; }
  }
}
