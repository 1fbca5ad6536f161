/*
 * Wraps a robot tool frame during simulated execution. At construction it snapshots the reference
 * transformation, the flange-relative KRL frame, the node count to the flange and the raw values
 * of the Mass, Inertia and CenterOfGravity properties. Match compares a requested tool frame and
 * optional load data with the tool's current state. Dispose writes back the original
 * transformation and any load property whose value has changed.
 */
namespace LanviTix.ProgrammingCore.Execution.Helper
{
  using System;
  using Conversion;
  using BelneVel.KrlInterpreter.MotionExecution;
  using BelneVel.KrlInterpreter.MotionExecution.Types;
  using TelveVo.Create3D;

  internal class SimulatingTool : IDisposable
  {
    private readonly IRobotController robotController;
    private bool disposed;

    public SimulatingTool(IRobotFrame robotToolFrame, int index, IRobotController robotController)
    {
      this.robotController = robotController;
      this.RobotToolFrame = robotToolFrame;
      this.Index = index;
      this.OriginalTransformationInReference = robotToolFrame.TransformationInReference;
      // The KRL frame is measured relative to the robot flange and rounded to 8 decimals, the same
      // form GetCurrentKrlFrame produces for Match.
      this.OriginalKrlFrame = this.GetCurrentKrlFrame();
      this.NodeCountToRobotFlange = robotToolFrame.NodeCountToRobotFlange(robotController);

      // Each snapshot is null when the property does not exist.
      this.OriginalMassPropertyValue = robotToolFrame.GetProperty("Mass")?.Value;
      this.OriginalInertiaPropertyValue = robotToolFrame.GetProperty("Inertia")?.Value;
      this.OriginalMassCenterPointPropertyValue = robotToolFrame.GetProperty("CenterOfGravity")?.Value;
    }

    public IRobotFrame RobotToolFrame { get; }

    public int Index { get; }

    public Matrix OriginalTransformationInReference { get; }

    public IFrame OriginalKrlFrame { get; }

    public int NodeCountToRobotFlange { get; }

    public object OriginalMassCenterPointPropertyValue { get; }

    public object OriginalInertiaPropertyValue { get; }

    public object OriginalMassPropertyValue { get; }

    public string Name => this.RobotToolFrame.Name;

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    public override string ToString()
    {
      return $"{this.RobotToolFrame.Name} [{this.Index}], " +
             $"OriginalKrlFrame: {this.OriginalKrlFrame}, NodeCountToRobotFlange: {this.NodeCountToRobotFlange}";
    }

    /// <summary>
    /// A null loadData means only the frame is compared. Otherwise all three load properties must
    /// exist and together equal loadData.
    /// </summary>
    public bool Match(IFrame toolFrame, ILoadData loadData)
    {
      if (!this.GetCurrentKrlFrame().IsEqual(toolFrame))
      {
        return false;
      }

      if (loadData != null)
      {
        var currentLoadData = this.GetCurrentLoad();
        if (currentLoadData == null)
        {
          return false;
        }

        if (!loadData.IsEqual(currentLoadData))
        {
          return false;
        }
      }

      return true;
    }

    protected virtual void Dispose(bool disposing)
    {
      if (!this.disposed & disposing)
      {
        this.ResetTransformation();
        this.ResetLoadData();
      }

      this.disposed = true;
    }

    private IFrame GetCurrentKrlFrame()
    {
      return this.RobotToolFrame.TransformationInRobotFlange(this.robotController).ToKrlFrame().Round(8);
    }

    private ILoadData GetCurrentLoad()
    {
      var mass = this.RobotToolFrame.GetProperty("Mass");
      var inertia = this.RobotToolFrame.GetProperty("Inertia");
      var massCenterPoint = this.RobotToolFrame.GetProperty("CenterOfGravity");

      // If any one of the three properties is missing, there is no load to compare.
      if (mass == null || inertia == null || massCenterPoint == null)
      {
        return null;
      }

      // Mass is converted from the canonical unit when the property has a unit, otherwise used
      // raw, then rounded to 8 decimals. The center of gravity matrix becomes a KRL frame and the
      // inertia vector a KRL inertia, both rounded the same way.
      return new LoadData
             {
               M = Math.Round(mass.Unit?.ConvertFromCanonical((double)mass.Value) ?? (double)mass.Value, 8),
               Cm = ((Matrix)massCenterPoint.Value).ToKrlFrame().Round(8),
               J = ((Vector3)inertia.Value).ToKrlInertia().Round(8)
             };
    }

    private void ResetTransformation()
    {
      if (this.RobotToolFrame.TransformationInReference != this.OriginalTransformationInReference)
      {
        this.RobotToolFrame.TransformationInReference = this.OriginalTransformationInReference;
      }
    }

    /// <summary>
    /// Each property is restored only if it still exists and differs by object.Equals, so boxed
    /// values are compared by value rather than by reference.
    /// </summary>
    private void ResetLoadData()
    {
      var mass = this.RobotToolFrame.GetProperty("Mass");
      var inertia = this.RobotToolFrame.GetProperty("Inertia");
      var massCenterPoint = this.RobotToolFrame.GetProperty("CenterOfGravity");

      if (mass != null && !Equals(mass.Value, this.OriginalMassPropertyValue))
      {
        mass.Value = this.OriginalMassPropertyValue;
      }

      if (inertia != null && !Equals(inertia.Value, this.OriginalInertiaPropertyValue))
      {
        inertia.Value = this.OriginalInertiaPropertyValue;
      }

      if (massCenterPoint != null && !Equals(massCenterPoint.Value, this.OriginalMassCenterPointPropertyValue))
      {
        massCenterPoint.Value = this.OriginalMassCenterPointPropertyValue;
      }
    }
  }
}
