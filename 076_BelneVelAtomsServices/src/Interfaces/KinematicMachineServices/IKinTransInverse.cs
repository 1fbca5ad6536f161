using System.Collections.Generic;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;

namespace BelneVel.AtomsServices.Interfaces.KinematicMachineServices
{
  /// <summary>
  /// Status of the Inverse Transformation
  /// </summary>
  [System.Flags]
  public enum KinTransStatusInverse
  {
    /// <summary>
    /// Zero means solved, and status values are tested as flags.
    /// </summary>
    Solved = 0,
    Unreachable = 1,
    /// <summary>
    /// 3 includes the Unreachable bit (1), so a test for Unreachable also matches OutOfJointLimits.
    /// </summary>
    OutOfJointLimits = 3,
    /// <summary>
    /// 5 likewise includes bit 1, so it also tests positive for Unreachable.
    /// </summary>
    OutOfWorkspace = 5,
    Singularity = 8,
    InfiniteSolutions = 16,
    InternalError = 64,
    /// <summary>Another version's name of <see cref="Solved"/>.</summary>
    Ok = Solved,
    /// <summary>The transformation lacks the parameters to solve (no kernel transformation, fewer than six axes).</summary>
    TooLittleParameter = 128,
  }

  /// <summary>
  /// Interface for a kinematic inverse transformation
  /// </summary>
  public interface IKinTransInverse : IKinTrans
  {
    /// <summary>
    /// Gets the status of the last transformation.
    /// </summary>
    /// <value>
    /// The kinematic status.
    /// </value>
    KinTransStatusInverse KinematicStatus { get; }

    /// <summary>
    /// Perform inverse transformation based on TWIST/TURN motion description (ROBOSAPI)
    /// </summary>
    /// <param name="position">The position.</param>
    /// <param name="flange">The flange.</param>
    /// <param name="baseFrame">The base frame.</param>
    /// <param name="description">The description.</param>
    /// <returns></returns>
    Dictionary<IKinematicNode, double> Transform(Frame position, IFrameTcpBaseReference flange, Frame baseFrame, IMotionSpecifier description);

    /// <summary>
    /// Perform the transformation based for motionSpecification (KRC)
    /// </summary>
    /// <param name="position">The position.</param>
    /// <param name="tool">The tool.</param>
    /// <param name="baseFrame">The base frame.</param>
    /// <param name="description">The description.</param>
    /// <returns></returns>
    Dictionary<IKinematicNode, double> Transform(Frame position, Frame tool, Frame baseFrame, IMotionSpecifier description);
  }
}
