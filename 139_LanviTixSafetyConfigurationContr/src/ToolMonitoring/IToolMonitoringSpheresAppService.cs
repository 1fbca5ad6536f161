/*
 * Application service contract for the spheres of tools on a controller. A sphere is addressed
 * either by a sphere id or by a sphere number within a tool, and two lookups convert between them.
 * Callers add and delete spheres, set position, radius and monitoring, and query free slots and
 * sphere limits. Five SphereEventArgs events report additions, deletions, and changes of center,
 * radius and monitoring.
 */
namespace LanviTix.SafetyConfiguration.Contracts.ToolMonitoring
{
  using System;
  using System.Collections.Generic;

  public interface IToolMonitoringSpheresAppService
  {
    event EventHandler<SphereEventArgs> SphereAdded;
    event EventHandler<SphereEventArgs> SphereCenterPositionChanged;
    event EventHandler<SphereEventArgs> SphereDeleted;
    event EventHandler<SphereEventArgs> SphereMonitoringChanged;
    event EventHandler<SphereEventArgs> SphereRadiusChanged;
    void AddSphere(uint toolNumber, string controllerId);
    /// <summary>
    /// Capacity queries: free slots on the controller, the per-controller maximum, and the per-tool
    /// maximum.
    /// </summary>
    uint CountFreeSphereSlots(string controllerId);
    void DeleteSphere(uint spherePoolNumber, uint toolNumber, string controllerId);
    ISafetyToolSphereDtoWithValueObjects GetSphereDto(uint sphereId, string controllerId);
    uint GetSphereIdBySphereNumber(uint sphereNumber, uint toolNumber, string controllerId);
    IEnumerable<uint> GetSphereIds(uint toolNumber, string controllerId);
    uint GetSphereNumberBySphereId(uint poolNumber, string controllerId);
    /// <summary>
    /// Both limits take only a controller id; no tool number is passed, even for the per-tool
    /// maximum.
    /// </summary>
    uint MaxSphereCountPerController(string controllerId);
    uint MaxSpheresPerTool(string controllerId);
    void SetSphereMonitoring(bool monitoringEnabled, uint sphereId, uint toolNumber, string controllerId);
    void SetSpherePosition(double x, double y, double z, uint sphereId, uint toolNumber, string controllerId);
    void SetSphereRadius(double radius, uint sphereId, uint toolNumber, string controllerId);
  }
}
