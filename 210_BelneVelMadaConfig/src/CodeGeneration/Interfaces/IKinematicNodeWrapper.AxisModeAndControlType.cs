/*
 * Wraps one kinematic node with three axis numbers, its machine, a MADA parameter provider and a
 * parent drive channel. It also exposes the axis mode and the control type, with the control type
 * given as the KRCAxes file-model enum.
 */
using BelneVel.Atoms.KinematicMachine;
using BelneVel.MadaConfig.CodeGeneration.ExternalAxisModel;
using BelneVel.MadaConfig.FileModel.KRCAxes;

namespace BelneVel.MadaConfig.CodeGeneration.Interfaces
{
  public interface IKinematicNodeWrapper
  {
    /// <summary>
    /// The three integer settings below are set independently, and nothing in this interface ties
    /// them together.
    /// </summary>
    int AxisId { get; set; }
    int AxisIndex { get; set; }
    int InternalAxisIndex { get; set; }
    IKinematicNode KinematicNode { get; set; }
    IKinematicMachine KinematicMachine { get; }
    IMadaParameterProvider MadaParameterProvider { get; set; }
    DriveChannel ParentDriveChannel { get; set; }

    AxisModeExecution GetAxisMode();
    axisControlTypeType GetControlType();
  }
}
