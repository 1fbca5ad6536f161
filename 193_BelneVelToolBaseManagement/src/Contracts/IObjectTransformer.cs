using BelneVel.Atoms.Device;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.ToolBaseManagement.FileHandling.IntermediateModel;
using Base = BelneVel.ToolBaseManagement.FileHandling.IntermediateModel.Base;
using Machine = BelneVel.ToolBaseManagement.FileHandling.IntermediateModel.Machine;
using Tool = BelneVel.ToolBaseManagement.FileHandling.IntermediateModel.Tool;

namespace BelneVel.ToolBaseManagement.Contracts
{
  /// <summary>
  /// Converts domain objects into intermediate model objects.
  /// </summary>
  public interface IObjectTransformer
  {
    /// <summary>
    /// Transforms an ITcpReference domain object into an intermediate model tool structure.
    /// </summary>
    /// <param name="tcpReference">The ITcpReference to be converted.</param>
    /// <returns>Converted tool.</returns>
    Tool Transform(ITcpReference tcpReference);

    /// <summary>
    /// Transforms an IFrameReference domain object into an intermediate model base structure.
    /// </summary>
    /// <param name="frameReference">The IFrameReference to be converted.</param>
    /// <returns>Converted base.</returns>
    Base Transform(IFrameReference frameReference);

    /// <summary>
    /// Transforms an IKinematicMachine domain object into an intermediate model machine structure.
    /// </summary>
    /// <param name="kinematicMachine">The IKinematicMachine to be converted.</param>
    /// <returns>Converted machine.</returns>
    Machine Transform(IKinematicMachine kinematicMachine);

    /// <summary>
    /// Transforms an IKinematicNode domain object into an intermediate model machine structure.
    /// </summary>
    /// <param name="kinematicNode">The IKinematicNode to be converted.</param>
    /// <returns>Converted machine.</returns>
    Machine Transform(IKinematicNode kinematicNode);

    /// <summary>
    /// Transforms an IDeviceController domain object into an intermediate model controller structure.
    /// </summary>
    /// <param name="deviceController">The IDeviceController to be converted.</param>
    /// <returns>Converted controller.</returns>
    Controller Transform(IDeviceController deviceController);
  }
}
