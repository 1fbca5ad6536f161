namespace LanviTix.ProgrammingCore.Execution.Helper
{
  using System;
  using System.Threading.Tasks;
  using LanviTix.ProgrammingCore.Execution.Planning;
  using LanviTix.ProgrammingCore.Properties;
  using BelneVel.KrlInterpreter.MotionExecution;
  using TelveVo.Create3D;
  /// <summary>
  /// Represents a brake execution within a
  /// <see cref="LanviTixMotionExecution" />.
  /// <para>
  /// This class can be used to keep track of an active brake. Once a brake
  /// is started, brake execution is tracked in a dedicated task, which is
  /// completed once the brake has been applied.
  /// </para>
  /// <para>
  /// Use <see cref="SetBrakeCompleted" /> to tell the <see cref="CurrentBrake" />
  /// that the brake stop has finished. This will raise the brake completion task
  /// and stop tracking the brake.
  /// </para>
  /// <para>
  /// This class is <see langword="not" /> thread safe, one instance should only
  /// be used by one thread.
  /// </para>
  /// <para>
  /// This class cannot be instantiated directly. Use
  /// the methods <see cref="Execute(LanviTixMotionExecution, BrakeMode, MotionPlanner)" />
  /// and <see cref="CompletedBrake(LanviTixMotionExecution, BrakeMode, MotionPlanner)" />
  /// to create instances.
  /// </para>
  /// </summary>
  internal class CurrentBrake : IDisposable
  {
    /// <summary>
    /// Is set to true, once the object has been disposed, false otherwise.
    /// </summary>
    private bool disposed;
    /// <summary>
    /// The completion source for the brake, is completed when
    /// <see cref="SetBrakeCompleted"/> is called.
    /// </summary>
    private TaskCompletionSource<bool> brakeCompletionSource;
    /// <summary>
    /// Initializes a new instance of the <see cref="CurrentBrake" /> class.
    /// </summary>
    /// <param name="motionExecution">The motion execution to which the brake belongs.</param>
    /// <param name="brakeMode">The brake mode to use.</param>
    /// <param name="parkedMotions">The motions left in the motion stack.</param>
    /// <param name="brakeRequired"><c>true</c> if a brake command is required,
    /// <c>false</c> otherwise. If set to <c>false</c>, all braking
    /// methods return immediately.</param>
    private CurrentBrake(LanviTixMotionExecution motionExecution, BrakeMode brakeMode, MotionPlanner parkedMotions, bool brakeRequired)
    {
      // A null argument throws at once, so MotionExecution and ParkedMotions are never null
      // afterwards and Dispose does not depend on its null check.
      this.MotionExecution = motionExecution ?? throw new ArgumentNullException("motionExecution");
      this.BrakeMode = brakeMode;
      this.ParkedMotions = parkedMotions ?? throw new ArgumentNullException("parkedMotions");
      this.BrakeRequired = brakeRequired;
      // Without a brake command the task is already complete and no completion source exists, so
      // SetBrakeCompleted returns early and never touches the null source.
      if (!this.BrakeRequired)
      {
        this.IsBraking = false;
        this.IsFaultyBraking = false;
        this.BrakeTask = Task.CompletedTask;
      }
      else
      {
        this.IsBraking = true;
        this.brakeCompletionSource = new TaskCompletionSource<bool>();
        this.BrakeTask = this.brakeCompletionSource.Task;
        // Braking is not supported here: the message is raised, no brake command is sent, and the
        // brake counts as faulty until SetBrakeCompleted is called.
        if (this.MotionExecution.IsVcMotionExecution)
        {
          this.MotionExecution.RaiseMessage(MessageSeverity.Information, Resources.RoboterBrakeNotSupported);
          this.IsFaultyBraking = true;
        }
        else
        {
          this.IsFaultyBraking = false;
          // The brake command is deferred to the next step request instead of being sent now; the
          // handler removes itself, so the command is sent at most once per instance.
          this.MotionExecution.RcsMotionEvents.BeforeGetNextStep += new EventHandler<RcsMotionCallEventArgs>(this.BrakeBeforeGetNextStep);
        }
      }
    }
    /// <summary>
    /// Disposes this instance, releases all ressources.
    /// </summary>
    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }
    /// <summary>
    /// Gets the motion execution to which the brake belongs.
    /// </summary>
    /// <value>
    /// The current motion execution.
    /// </value>
    public LanviTixMotionExecution MotionExecution { get; }
    /// <summary>
    /// Gets the brake mode.
    /// </summary>
    /// <value>
    /// The brake mode.
    /// </value>
    public BrakeMode BrakeMode { get; }
    /// <summary>
    /// Gets the remaining motions in the motion stack.
    /// </summary>
    /// <value>
    /// The parked motions.
    /// </value>
    public MotionPlanner ParkedMotions { get; }
    /// <summary>
    /// Gets a value indicating whether a brake command is required.
    /// </summary>
    /// <value>
    /// <c>true</c> if a brake is required, <c>false</c> otherwise.
    /// </value>
    /// <remarks>
    /// If set to false, all braking methods return immediately.
    /// </remarks>
    public bool BrakeRequired { get; }
    /// <summary>
    /// Gets a value indicating whether the motion execution is currently in a
    /// (faulty) brake. The brake is faulty if it was applied in virtual
    /// commissioning mode.
    /// </summary>
    /// <value>
    /// <c>true</c> if the motion is in a brake; otherwise, <c>false</c>.
    /// </value>
    public bool IsBraking { get; private set; }
    /// <summary>
    /// Gets a value indicating whether the motion execution is currently in a
    /// faulty brake. The brake is faulty if it was applied in virtual
    /// commissioning mode.
    /// </summary>
    /// <value>
    /// <c>true</c> if the motion is in an faulty brake; otherwise, <c>false</c>.
    /// </value>
    public bool IsFaultyBraking { get; }
    /// <summary>
    /// Gets the brake task, which is completed once the brake stop has finished.
    /// </summary>
    /// <value>
    /// The brake task.
    /// </value>
    public Task BrakeTask { get; }
    /// <summary>
    /// Executes a new brake.
    /// </summary>
    /// <param name="motionExecution">The motion execution to brake.</param>
    /// <param name="brakeMode">The brake mode to use.</param>
    /// <param name="parkedMotions">The motions left in the motion stack.</param>
    /// <returns>
    /// A new <see cref="CurrentBrake" /> instance.
    /// </returns>
    public static CurrentBrake Execute(LanviTixMotionExecution motionExecution, BrakeMode brakeMode, MotionPlanner parkedMotions)
    {
      return new CurrentBrake(motionExecution, brakeMode, parkedMotions, true);
    }
    /// <summary>
    /// Gets a completed brake, which requires no further action. Use this
    /// to represent brakes which have not been initiated.
    /// </summary>
    /// <param name="motionExecution">The motion execution to brake.</param>
    /// <param name="brakeMode">The brake mode to use.</param>
    /// <param name="parkedMotions">The motions left in the motion stack.</param>
    /// <returns>
    /// A <see cref="CurrentBrake" /> instance, for which no
    /// (real) brake was issued.
    /// </returns>
    public static CurrentBrake CompletedBrake(LanviTixMotionExecution motionExecution, BrakeMode brakeMode, MotionPlanner parkedMotions)
    {
      return new CurrentBrake(motionExecution, brakeMode, parkedMotions, false);
    }
    /// <summary>
    /// Sets the brake completed.
    /// </summary>
    /// <param name="wasBraking"><c>true</c> if a brake was active
    /// beforehand, <c>false</c> otherwise.</param>
    public void SetBrakeCompleted(out bool wasBraking)
    {
      wasBraking = false;
      // A second call, or a call on a completed brake, reports wasBraking as false and completes
      // nothing, so SetResult runs at most once.
      if (!this.IsBraking)
        return;
      wasBraking = true;
      this.IsBraking = false;
      // The robot is reset only when a real brake command was issued; a faulty or not required
      // brake leaves it untouched.
      if (this.BrakeRequired && !this.IsFaultyBraking)
        this.ResetRcsAfterBrake();
      // The result is set after the reset, so code awaiting BrakeTask resumes with the robot
      // already reset. Clearing the source afterwards keeps it from being completed twice.
      this.brakeCompletionSource.SetResult(true);
      this.brakeCompletionSource = null;
    }
    /// <summary>
    /// Reset after motion stop.
    /// </summary>
    private void ResetRcsAfterBrake()
    {
      // The out values of Reset are read by nothing.
      int parentInstanceId;
      int result;
      this.MotionExecution.RrsLandaliaMotionController.RrsRobotInstance.Reset(0, out parentInstanceId, out result);
      this.MotionExecution.RrsLandaliaMotionController.RrsRobotInstance.SetInitialPosition();
    }
    /// <summary>
    /// Releases unmanaged and - optionally - managed resources.
    /// </summary>
    /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
    protected virtual void Dispose(bool disposing)
    {
      if (!this.disposed)
      {
        if (disposing)
        {
          // Dispose also disposes ParkedMotions, so this instance owns the motion planner passed
          // to Execute or CompletedBrake.
          this.brakeCompletionSource = null;
          MotionPlanner parkedMotions = this.ParkedMotions;
          if (parkedMotions != null)
            parkedMotions.Dispose();
        }
      }
      // Setting the flag outside the check has the same effect on every call; a second Dispose
      // does nothing.
      this.disposed = true;
    }
    /// <summary>
    /// Event handler, which executes the actual brake command after
    /// all asynchronous motion command calls have been processed.
    /// </summary>
    /// <param name="o">The sender.</param>
    /// <param name="args">The instance containing the event data.</param>
    private void BrakeBeforeGetNextStep(object o, RcsMotionCallEventArgs args)
    {
      // Unsubscribing before sending keeps a further step request from sending the brake again.
      this.MotionExecution.RcsMotionEvents.BeforeGetNextStep -= new EventHandler<RcsMotionCallEventArgs>(this.BrakeBeforeGetNextStep);
      this.SendRcsBrake();
    }
    /// <summary>
    /// Sends the RCS brake command.
    /// </summary>
    private void SendRcsBrake()
    {
      RcsDirectMotionCommands motionCommands = new RcsDirectMotionCommands(this.MotionExecution.RrsMotionController);
      int maxStopType;
      int unusedResult;
      // The second out value is taken as the highest stop type the controller supports; only
      // Category1 uses it. The first is overwritten by StopMotion.
      motionCommands.GetStopTypeRange(out unusedResult, out maxStopType);
      // On a KSS 8.5 module no stop type is set, so the stop type already configured is used and
      // BrakeMode is ignored.
      if (!this.MotionExecution.IsKss85RcsModule)
      {
        switch (this.BrakeMode)
        {
          // Category0 and Category2 both map to stop type 2.
          case BrakeMode.Category0:
            motionCommands.SetStopType(2);
            break;
          case BrakeMode.Category1:
            // Category1 uses stop type 3 only when the range reaches it; for example, an upper
            // bound of 2 falls back to stop type 2.
            if (maxStopType >= 3)
            {
              motionCommands.SetStopType(3);
              break;
            }
            motionCommands.SetStopType(2);
            break;
          case BrakeMode.Category2:
            motionCommands.SetStopType(2);
            break;
          default:
            // A BrakeMode outside the three categories throws here, inside the step event handler,
            // and StopMotion is not called.
            throw new ArgumentOutOfRangeException();
        }
      }
      this.MotionExecution.RrsLandaliaMotionController.StopMotion(out unusedResult);
    }
  }
}
