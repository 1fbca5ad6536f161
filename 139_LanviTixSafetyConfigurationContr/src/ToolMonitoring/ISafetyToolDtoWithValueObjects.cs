/*
 * Same tool snapshot as ISafetyToolDto, except that the TCP coordinates are value objects and the
 * spheres use the value-object sphere DTO.
 */
namespace LanviTix.SafetyConfiguration.Contracts.ToolMonitoring
{
  using System.Collections.Generic;

  public interface ISafetyToolDtoWithValueObjects
  {
    bool Activation { get; }

    string Name { get; }

    IReadOnlyCollection<ISafetyToolSphereDtoWithValueObjects> Spheres { get; }

    IValueObject<double> TcpX { get; }

    IValueObject<double> TcpY { get; }

    IValueObject<double> TcpZ { get; }
    uint ToolNumber { get; }
  }
}
