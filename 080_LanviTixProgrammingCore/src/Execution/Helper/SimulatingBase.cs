/*
 * Wraps a robot base frame during simulated execution. At construction it records the frame's
 * original reference transformation and its KRL frame, rounded to 8 decimals. What the frame is
 * measured against depends on the base type: the robot world for world and unspecified bases, or
 * the flange node of the attached component for workpiece positioners and linked kinematics. Match
 * later tests a requested base frame, mech type and cooperation index against the frame's current
 * state. Dispose writes the original transformation back if it has changed.
 */
namespace LanviTix.ProgrammingCore.Execution.Helper
{
  using System;
  using Conversion;
  using Conversion.ComponentData;
  using BelneVel.KrlInterpreter.MotionExecution;
  using RoboTeam;
  using TelveVo.Create3D;

  internal class SimulatingBase : IDisposable
  {
    private bool disposed;

    public SimulatingBase(IRobotFrame robotBaseFrame, int index, IRobotController robotController)
    {
      this.RobotController = robotController;
      this.RobotBaseFrame = robotBaseFrame;
      this.Index = index;
      // Captured before any setup runs so that Dispose can restore exactly this value.
      this.OriginalTransformationInReference = robotBaseFrame.TransformationInReference;
      this.BaseType = robotBaseFrame.GetBaseType();

      // Unspecified is handled the same way as World. The other two cases look up the attached
      // component through the flange node the frame hangs on. Any other value throws
      // NotSupportedException.
      switch (this.BaseType)
      {
        case BaseType.Unspecified:
        case BaseType.World:
          this.AttachedTo = null;
          this.SetupWorldBase();
          break;
        case BaseType.ExternalKinematic:
          this.AttachedTo = robotController.GetRobotDescription()
                                           .GetComponentByFlangeNode(robotBaseFrame.GetAttachedToFlangeNode());

          this.SetupExternalKinematicBase();
          break;
        case BaseType.LinkedKinematic:
          this.AttachedTo = robotController.GetRobotDescription()
                                           .GetComponentByFlangeNode(robotBaseFrame.GetAttachedToFlangeNode());

          this.SetupLinkedKinematicBase();
          break;
        default:
          throw new NotSupportedException($"Base type '{this.BaseType}' is not supported yet.");
      }
    }

    public IRobotController RobotController { get; }

    public IRobotFrame RobotBaseFrame { get; }

    public int Index { get; }

    public string Name => this.RobotBaseFrame.Name;

    public BaseType BaseType { get; }

    public IComponentDescription AttachedTo { get; }

    public Matrix OriginalTransformationInReference { get; }

    /// <summary>
    /// With no attached component the comparison is with null, so both positioner flags are false
    /// for world bases.
    /// </summary>
    public bool IsWorkpiecePositioner => this.AttachedTo?.ComponentType == ComponentType.WorkpiecePositioner;

    public bool IsRobotPositioner => this.AttachedTo?.ComponentType == ComponentType.RoboterPositioner;

    public IFrame OriginalKrlFrame { get; private set; }

    public int NodeCountToTransformationRoot { get; private set; }

    public string MechType => this.GetMechType();

    public int CooperationIndex { get; private set; }

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    public override string ToString()
    {
      return $"{this.RobotBaseFrame.Name} [{this.Index}]," +
             $"BaseType: {this.BaseType}, MechType: {this.MechType}, " +
             $"OriginalKrlFrame: {this.OriginalKrlFrame}, NodeCountToTransformationRoot: {this.NodeCountToTransformationRoot}, " +
             $"IsRobotPositioner: {this.IsRobotPositioner}, IsWorkpiecePositioner: {this.IsWorkpiecePositioner}" +
             $", ExternalController: {this.AttachedTo?.ToString() ?? "not set"}";
    }

    public bool Match(IFrame baseFrame, string mechType)
    {
      // Mech type is compared ignoring case. The frame is compared using the current
      // transformation, recomputed now, not OriginalKrlFrame.
      if (!string.Equals(this.MechType, mechType, StringComparison.InvariantCultureIgnoreCase))
      {
        return false;
      }

      if (!this.GetCurrentKrlFrame().IsEqual(baseFrame))
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// The linked-kinematic overload also requires the cooperation index to equal the one found
    /// during setup.
    /// </summary>
    public bool Match(IFrame baseFrame, ILinkedKinematicFrameSupplement linkedKinematic)
    {
      if (!string.Equals(this.MechType, linkedKinematic.Type, StringComparison.InvariantCultureIgnoreCase))
      {
        return false;
      }

      if (!this.GetCurrentKrlFrame().IsEqual(baseFrame))
      {
        return false;
      }

      if (linkedKinematic.CooperationIndex != this.CooperationIndex)
      {
        return false;
      }

      return true;
    }

    protected virtual void Dispose(bool disposing)
    {
      // The non-short-circuit & evaluates both operands, which gives the same result as &&. The
      // reset happens at most once, and disposed is set even when disposing is false.
      if (!this.disposed & disposing)
      {
        this.ResetTransformation();
      }

      this.disposed = true;
    }

    private string GetMechType()
    {
      // Falls back to "NONE" when there is no attached component or its KssMechType is blank, so
      // world bases always report "NONE".
      string mechType = this.AttachedTo?.KssMechType;
      if (!string.IsNullOrWhiteSpace(mechType))
      {
        return mechType;
      }

      return "NONE";
    }

    private void SetupWorldBase()
    {
      this.NodeCountToTransformationRoot = this.RobotBaseFrame.NodeCountToRobotWorld(this.RobotController);
      this.OriginalKrlFrame = this.RobotBaseFrame.TransformationInRobotWorld(this.RobotController).ToKrlFrame().Round(8);
      // World bases always use cooperation index 1.
      this.CooperationIndex = 1;
    }

    private void SetupExternalKinematicBase()
    {
      // Robot positioners get -1; otherwise this is the node count from the base frame up to the
      // attached flange. The KRL frame is flange-relative only for workpiece positioners; all
      // other cases use the robot world.
      this.NodeCountToTransformationRoot = this.IsRobotPositioner
                                             ? -1
                                             : this.RobotBaseFrame.NodeCount(this.AttachedTo.FlangeNode);

      this.OriginalKrlFrame = this.IsWorkpiecePositioner
                                ? this.RobotBaseFrame.TransformationIn(this.AttachedTo.FlangeNode).ToKrlFrame().Round(8)
                                : this.RobotBaseFrame.TransformationInRobotWorld(this.RobotController).ToKrlFrame().Round(8);

      this.CooperationIndex = 1;
    }

    private void SetupLinkedKinematicBase()
    {
      // The cooperation index comes from the relation between this controller's component and the
      // root controller of the attached component.
      var rootController = this.AttachedTo.Component.GetRootRobotController();
      this.NodeCountToTransformationRoot = this.IsRobotPositioner
                                             ? -1
                                             : this.RobotBaseFrame.NodeCount(this.AttachedTo.FlangeNode);

      this.OriginalKrlFrame = this.RobotBaseFrame.TransformationIn(this.AttachedTo.FlangeNode).ToKrlFrame().Round(8);
      this.CooperationIndex = this.RobotController.Node.Component.GetCooperationIndex(rootController.Node.Component);
    }

    private IFrame GetCurrentKrlFrame()
    {
      // Uses the same reference as the setup code, flange-relative for workpiece positioners and
      // linked kinematics and robot world otherwise, so the result can be compared with
      // OriginalKrlFrame.
      return this.IsWorkpiecePositioner || this.BaseType == BaseType.LinkedKinematic
               ? this.RobotBaseFrame.TransformationIn(this.AttachedTo.FlangeNode).ToKrlFrame().Round(8)
               : this.RobotBaseFrame.TransformationInRobotWorld(this.RobotController).ToKrlFrame().Round(8);
    }

    private void ResetTransformation()
    {
      // The value is written only when it differs, so an unchanged frame is left untouched.
      if (this.RobotBaseFrame.TransformationInReference != this.OriginalTransformationInReference)
      {
        this.RobotBaseFrame.TransformationInReference = this.OriginalTransformationInReference;
      }
    }
  }
}
