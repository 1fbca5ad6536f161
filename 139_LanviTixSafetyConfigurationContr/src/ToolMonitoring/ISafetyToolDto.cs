/*
 * Plain snapshot of one tool: number, name, activation, TCP coordinates as raw doubles, and a
 * read-only collection of spheres.
 */
namespace LanviTix.SafetyConfiguration.Contracts.ToolMonitoring
{
  using System.Collections.Generic;

  public interface ISafetyToolDto
  {
    bool Activation { get; }

    string Name { get; }

    IReadOnlyCollection<ISafetyToolSphereDto> Spheres { get; }

    double TcpX { get; }

    double TcpY { get; }

    double TcpZ { get; }
    uint ToolNumber { get; }
  }
}
