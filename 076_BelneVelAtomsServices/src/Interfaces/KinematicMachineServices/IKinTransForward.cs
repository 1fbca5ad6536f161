using System.Collections.Generic;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;

namespace BelneVel.AtomsServices.Interfaces.KinematicMachineServices
{
  /// <summary>
  /// Status of the Forward Transformation
  /// </summary>
  [System.Flags]
  public enum KinTransStatusForward
  {
    /// <summary>
    /// Flag values; zero means solved, and each failure sets its own bit.
    /// </summary>
    Solved = 0,
    /// <summary>
    /// The bits can be combined, for example 2 | 4 = 6 means out of joint limits plus a
    /// singularity.
    /// </summary>
    Impossible = 1,
    OutOfJointLimits = 2,
    Singularity = 4,
    InternalError = 8
                    ,
    /// <summary>Another version's name of <see cref="Solved"/>.</summary>
    Nothing = Solved,
    /// <summary>No position could be computed (no kernel transformation, or the kernel call failed).</summary>
    NoPositionInformation = 16,
  }

  /// <summary>
  /// Interface for a kinematic forward transformation
  /// </summary>
  /// <seealso cref="BelneVel.AtomsServices.KinematicMachineServices.KinTransBase" />
  public interface IKinTransForward : IKinTrans
  {
    /// <summary>
    /// Gets the status of the last transformation.
    /// </summary>
    /// <value>
    /// The kinematic status.
    /// </value>
    KinTransStatusForward KinematicStatus { get; }

    /// <summary>
    /// Perform forward transformation for joint values and flange is mounted on reference (ROBOSAPI)
    /// </summary>
    /// <param name="jointValues">The joint values.</param>
    /// <param name="flange">The flange.</param>
    /// <param name="baseFrame">The base frame.</param>
    /// <param name="motionDescripton">The motion descripton.</param>
    /// <returns></returns>
    Frame Transform(Dictionary<IKinematicNode, double> jointValues, IFrameTcpBaseReference flange, Frame baseFrame, IMotionSpecifier motionDescripton);

    /// <summary>
    /// Perform the transformation for given flange, tool and base and joint values (KRC)
    /// </summary>
    /// <param name="jointValues">The joint values.</param>
    /// <param name="tool">The tool.</param>
    /// <param name="baseFrame">The base.</param>
    /// <param name="motionDescripton">The motion descripton.</param>
    /// <returns></returns>
    Frame Transform(Dictionary<IKinematicNode, double> jointValues, Frame tool, Frame baseFrame, IMotionSpecifier motionDescripton);
  }
}
