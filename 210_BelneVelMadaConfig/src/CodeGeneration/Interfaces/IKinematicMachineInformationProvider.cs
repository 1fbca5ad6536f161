/*
 * Exposes axis counts and robot type for a kinematic machine supplied through SetKinematicMachine,
 * together with its linked axes and a map of external-axis default channels.
 */
using BelneVel.Atoms.KinematicMachine;
using System.Collections.Generic;

namespace BelneVel.MadaConfig.CodeGeneration.Interfaces
{
  /// <summary>
  /// Robot variants with six, four or five axes.
  /// </summary>
  public enum RobotTypeEnum
  {
    SixAxes,
    FourAxesPa,
    FiveAxesPa
  }

  public interface IKinematicMachineInformationProvider
  {
    IKinematicMachine KinematicMachine { get; }
    int AxesCount { get; }
    int LinkedAxesCount { get; }
    int ControlledAxesCount { get; }
    RobotTypeEnum RobotType { get; }

    void SetKinematicMachine(IKinematicMachine machine);
    IEnumerable<IKinematicNode> GetLinkedAxes();

    /// <summary>
    /// Keys and values are both ushort, the same map shape that IWaggonDriverChannelProvider.Init
    /// accepts.
    /// </summary>
    Dictionary<ushort, ushort> GetExtAxDefaultChannels();
  }
}
