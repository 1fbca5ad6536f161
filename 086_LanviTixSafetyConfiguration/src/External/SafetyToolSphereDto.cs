/*
 * Read-only struct describing one monitoring sphere of a safety tool: its number, name, monitoring
 * flag, centre coordinates and radius. All values are plain doubles copied at construction, so the
 * struct is a snapshot that does not follow later changes in the source.
 */
using LanviTix.SafetyConfiguration.Contracts.ToolMonitoring;

namespace LanviTix.SafetyConfiguration.External
{
    internal readonly struct SafetyToolSphereDto : ISafetyToolSphereDto
    {
        public SafetyToolSphereDto(uint sphereNumber, string name, bool monitoringEnabled, double centerX,
                                   double centerY, double centerZ, double radius)
        {
            this.SphereNumber = sphereNumber;
            this.Name = name;
            this.MonitoringEnabled = monitoringEnabled;
            this.CenterX = centerX;
            this.CenterY = centerY;
            this.CenterZ = centerZ;
            this.Radius = radius;
        }

        public bool MonitoringEnabled { get; }
        public string Name { get; }
        public uint SphereNumber { get; }
        public double CenterX { get; }
        public double CenterY { get; }
        public double CenterZ { get; }
        public double Radius { get; }
    }
}
