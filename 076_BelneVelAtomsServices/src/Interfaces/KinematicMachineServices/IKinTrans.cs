using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.AtomsServices.Interfaces.KinematicMachineServices
{
  /// <summary>
  /// Interface for a kinematic transformation (inverse or forward)
  /// </summary>
  public interface IKinTrans : System.IDisposable
  {
    /// <summary>
    /// Any non trivial kinematic transformation normally needs a MotionDescription. Forward kinematics with plain joint values does not need a MotionDescriptor
    /// The MotionManager uses this information to act accordingly (e.g. not bother to provide a MotionDescriptor when calling a Forward Transformation)
    /// </summary>
    bool NeedsMotionSpecifier { get; }

    /// <summary>
    /// Is the transformation able to produce a motion specifier? Some kinematic do not make use of motion specifiers at all.
    /// The MotionManager uses this information (e.g. not bother to ask for a MotionDescriptor)
    /// </summary>
    bool GeneratesMotionSpecifier { get; }

    /// <summary>
    /// Get the default motion descriptor for inverse or forward kinematics
    /// Do not call if this kinematic does not use motion descriptors
    /// </summary>
    IMotionSpecifier GetDefaultMotionSpecifier();

    /// <summary>
    /// Gets the motion specifier from domain object descriptor.
    /// Do not call if this kinematic does not use motion descriptors
    /// </summary>
    /// <param name="descriptor">The descriptor.</param>
    /// <returns></returns>
    IMotionSpecifier GetMotionSpecifierFromDescription(IMotionDescriptor descriptor);

    /// <summary>
    /// Gets / sets the kinematic machine the transformation is working with.
    /// </summary>
    /// <value>
    /// The kinematic machine.
    /// </value>
    IKinematicMachine KinematicMachine { get; set; }

    /// <summary>
    /// Holds the motion specifier in a generic base class. Only to be accessed by UI code
    /// </summary>
    /// <value>
    /// The motion specifier.
    /// </value>
    IMotionSpecifier MotionSpecifier { get; }
  }
}
