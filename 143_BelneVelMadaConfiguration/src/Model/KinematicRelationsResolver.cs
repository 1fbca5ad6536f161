/*
 * Classifies a kinematic machine against the first robot found on its device controller. It counts
 * as a tool when its first geometric state's parent frame belongs to that robot, as robot root
 * when the robot's parent frame belongs to it, and as an external tool when the robot is one of
 * its motion masters; otherwise it is a base.
 */
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.MadaConfiguration.Model
{
  public class KinematicRelationsResolver : IKinematicRelationsResolver
  {
    [NotNull]
    private readonly IMadaServices _madaServices;

    private IKinematicMachine _robot;

    [NotNull]
    private readonly IKinematicMachine _machine;

    [NotNull]
    private IKinematicMachine Robot
    {
      // Queried anew on every access, so each classification call sees the controller's current
      // first robot; _robot only keeps the last result.
      get
      {
        var machines = _madaServices.GetRobotsFromDeviceController(_machine.Controller);
        _robot = machines.FirstOrDefault();
        return _robot;
      }
    }

    public KinematicRelationsResolver([NotNull] IMadaServices madaServices, [NotNull] IKinematicMachine machine)
    {
      _madaServices = madaServices;
      _machine = machine;
    }

    public IKinematicMachine GetFirstKinematicBetweenWorldAnd()
    {
      return _machine.GetFirstKinematicBetweenWorldAnd();
    }

    /// <inheritdoc/>
    public bool IsBaseKinematic()
    {
      return !IsToolKinematic() && !IsRobRootKinematic() && !IsExternalTool();
    }

    /// <inheritdoc/>
    public bool IsExternalTool()
    {
      return _machine.MotionMasters.Contains(Robot);
    }

    /// <inheritdoc/>
    public bool IsRobRootKinematic()
    {
      return IsKinematicPredecessor(Robot, _machine);
    }

    /// <inheritdoc/>
    public bool IsToolKinematic()
    {
      return IsKinematicPredecessor(_machine, Robot);
    }

    private static bool IsKinematicPredecessor(
      [CanBeNull] Atoms.PhysicalObject.IPhysicalObject kinematicMachine, [CanBeNull] IKinematicMachine possiblePredecessor)
    {
      var isKinematicPredecessor = false;

      // Only the first geometric state is checked; a null machine or one without states counts as
      // no predecessor.
      var reference = kinematicMachine?.GeometricStates.Count > 0
                        ? kinematicMachine.GeometricStates[0].ParentFrame
                        : null;

      if (reference != null)
      {
        var physicalObject = reference.PhysicalObject;

        if (physicalObject is IKinematicNode)
        {
          // Compares the machine owning the parent frame's node with the candidate by reference,
          // since == on interfaces is not overloaded.
          isKinematicPredecessor = ((IKinematicNode) physicalObject).KinematicMachine == possiblePredecessor;
        }
      }

      return isKinematicPredecessor;
    }
  }
}
