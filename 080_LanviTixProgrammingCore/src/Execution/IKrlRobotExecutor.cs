using LanviTix.ProgrammingCore.Debugging;
using LanviTix.ProgrammingCore.Execution.Planning;
using LanviTix.ProgrammingCore.Programs;
using LanviTix.ProgrammingCore.Statements;
using BelneVel.KrlController.Core;
using BelneVel.KrlInterpreter.MotionExecution.Commands;
using System;
using System.ComponentModel;
using TelveVo.Create3D;
using LanviTix.ProgrammingCore.Online;

namespace LanviTix.ProgrammingCore.Execution
{
    /// <summary>
    /// Behavior that contains the CORE execution and implements <see cref="IKrlRobotExecutor"/>.
    /// </summary>
    public interface IKrlRobotExecutor : IExecutor, IStatementExecutor
    {
        /// <summary>
        /// Raised when the KRL controller behind this executor is replaced.
        /// </summary>
        event EventHandler<KrlControllerChangedEventArgs> ControllerChanged;
        /// <summary>
        /// Raised when ActiveProgramManager changes.
        /// </summary>
        event EventHandler ActiveProgramManagerChanged;
        /// <summary>
        /// Raised when the enabled state of the executor changes.
        /// </summary>
        event EventHandler IsEnabledChanged;
        /// <summary>
        /// Raised when OnlineConnection is set or replaced.
        /// </summary>
        event EventHandler OnlineConnectionChanged;

        /// <summary>
        /// Gets the robot component associated with this KRL executor.
        /// </summary>
        ISimComponent RobotComponent { get; }

        /// <summary>
        /// Gets the <see cref="IProgramManager"/> that will be active after the robot
        /// has been completely initialized.
        /// </summary>
        IProgramManager ActiveProgramManager { get; }

        /// <summary>
        /// Gets the current <see cref="IProgramManager"/>.
        /// </summary>
        IProgramManager ProgramManager { get; }

        /// <summary>
        /// Gets the OnlineProgramManager.
        /// </summary>
        IProgramManager OnlineProgramManager { get; }

        /// <summary>
        /// Gets the current KRL interpreter.
        /// </summary>
        IInterpreter Interpreter { get; }

        /// <summary>
        /// Gets the robot debug scope.
        /// </summary>
        IRobotDebugScope RobotDebugScope { get; }

        /// <summary>
        /// Gets or sets the online address.
        /// </summary>
        string OnlineAddress { get; set; }

        /// <summary>
        /// Gets or sets the online connection mode.
        /// </summary>
        OnlineConnectionMode OnlineConnectionMode { get; set; }

        /// <summary>
        /// Gets or sets the online simulation mode.
        /// </summary>
        SimulationMode OnlineSimulationMode { get; set; }

        /// <summary>
        /// Gets the current KrlController.
        /// </summary>
        IKrlController KrlController { get; }

        /// <summary>
        /// Robot executor that this KRL executor stands in front of.
        /// </summary>
        TelveVo.Create3D.IRobotExecutor OriginalExecutor { get; }

        /// <summary>
        /// Kind of motion currently used when executing motions.
        /// </summary>
        MotionKind ActiveMotionKind { get; set; }

        /// <summary>
        /// When true, execution runs against the online connection and not purely in the
        /// simulation.
        /// </summary>
        bool OnlineExecution { get; set; }
        /// <summary>
        /// Switches safety monitoring during execution on or off.
        /// </summary>
        bool EnableSafeMonitoring { get; set; }

        /// <summary>
        /// Settings for program, KRL and data views. Changes are reported through
        /// INotifyPropertyChanged.
        /// </summary>
        IKrlRobotExecutorSettings Settings { get; }

        /// <summary>
        /// Configuration used for the simulation of this robot.
        /// </summary>
        ISimulationConfiguration Configuration { get; }

        /// <summary>
        /// Null while no online connection is bound to this executor.
        /// </summary>
        IOnlineConnectionHandler OnlineConnection { get; }

        /// <summary>
        /// Gets or sets a value indicating whether the KRL execution replaces the host's executor.
        /// </summary>
        bool IsEnabled { get; set; }

        /// <summary>
        /// Gets or sets the name of the module the robot interpreter starts.
        /// </summary>
        string ProgramModuleName { get; set; }

        /// <summary>
        /// Gets or sets the step mode the program starts in.
        /// </summary>
        StepMode ProgramStepMode { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the motion execution writes its log.
        /// </summary>
        bool MotionExecutionLog { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether trace data are recorded.
        /// </summary>
        bool TraceDataRecording { get; set; }
    }

    /// <summary>
    /// Setup calls, kept separate from the read only executor interface.
    /// </summary>
    public interface IKrlRobotExecutorInitializer
    {
        /// <summary>
        /// Binds the online connection that OnlineConnection returns.
        /// </summary>
        void SetOnlineConnection(IOnlineConnectionHandler onlineConnection);
        /// <summary>
        /// Sets controller and interpreter together so they always match each other.
        /// </summary>
        void SetInterpreter(IKrlController controller, IInterpreter interpreter);
        /// <summary>
        /// Signals the end of the running program.
        /// </summary>
        void SetProgramFinished();
        /// <summary>
        /// Sets the statement currently being executed.
        /// </summary>
        void SetCurrentStatement(IStatement statement);
    }

    /// <summary>
    /// Represents a class that is used to configure the robot simulation
    /// related tools in the LANDALIA.Sim.ProgrammingStudio.
    /// </summary>
    public interface IKrlRobotExecutorSettings : INotifyPropertyChanged
    {
        /// <summary>
        /// Occurs when the value of the IsProgramsViewVisible property has changed.
        /// </summary>
        event EventHandler IsProgramsViewVisibleChanged;

        /// <summary>
        /// Occurs when the value of the IsExtendedProgramsViewActive property has changed.
        /// </summary>
        event EventHandler IsExtendedProgramsViewActiveChanged;

        /// <summary>
        /// Occurs when the value of the IsKrlViewActive property is about to change.
        /// </summary>
        event EventHandler IsKrlViewActiveChanging;

        /// <summary>
        /// Occurs when the value of the IsKrlViewActive property has changed.
        /// </summary>
        event EventHandler IsKrlViewActiveChanged;

        /// <summary>
        /// Occurs when the value of the IsDataViewActive property is about to change.
        /// </summary>
        event EventHandler IsDataViewActiveChanging;

        /// <summary>
        /// Occurs when the value of the IsDataViewActive property has changed.
        /// </summary>
        event EventHandler IsDataViewActiveChanged;

        /// <summary>
        /// Gets or sets a value indicating whether the extended program view
        /// is visible.
        /// </summary>
        bool IsProgramsViewVisible { get; set; }

        /// <summary>
        /// Gets or sets a value indicate whether the extended program view is active.
        /// </summary>
        bool IsExtendedProgramsViewActive { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the KRL view is active.
        /// </summary>
        bool IsKrlViewActive { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the data view is active.
        /// </summary>
        bool IsDataViewActive { get; set; }
    }

    /// <summary>
    /// Specifies the synchronization behavior of the simulation.
    /// </summary>
    public enum ProgramEndMode
    {
        /// <summary>
        /// Indicates that the simulation sends a stop signal to the robot
        /// controller after the program has been run.
        /// </summary>
        StopSubmits,

        /// <summary>
        /// Indicates that the program is run repeatedly until the stop signal
        /// is actively sent to the simulation by the robot controller.
        /// </summary>
        ContinuteSubmits,
        ContinueSubmits = ContinuteSubmits,
    }

    /// <summary>
    /// Motion execution events and native planner access for one robot.
    /// </summary>
    public interface ILanviTixMotionExecution
    {
        /// <summary>
        /// Raised when a motion target is queued.
        /// </summary>
        event EventHandler<TargetAddedEventArgs> TargetAdded;
        /// <summary>
        /// Raised when the simulated robot reaches a target; see TargetReachedReason.
        /// </summary>
        event EventHandler<SimulationTargetReachedEventArgs> SimulationTargetReached;
        /// <summary>
        /// Raised periodically during motion execution.
        /// </summary>
        event EventHandler Tick;

        /// <summary>
        /// Native motion planner access used to plan robot motions.
        /// </summary>
        IRrsMotionController RrsMotionController { get; }
        TelveVo.Create3D.Rrs.Landalia.IRrsLandaliaMotionController RrsLandaliaMotionController { get; }
        IRrsRobotController RrsRobotController { get; }
        IRcsMotionEvents RcsMotionEvents { get; }
        /// <summary>
        /// True when motions run on the integrated engine rather than RCS.
        /// </summary>
        bool IsVcMotionExecution { get; }
        /// <summary>
        /// Selects between behaviours that depend on the RCS module version.
        /// </summary>
        bool IsKss85RcsModule { get; }

        /// <summary>
        /// Real or fast simulation through the RCS module.
        /// </summary>
        MotionExecutionMode MotionExecutionMode { get; set; }

        /// <summary>
        /// Executes the given motion command blocks in order.
        /// </summary>
        void RunExecute(System.Collections.Generic.IEnumerable<IMotionCommandBlock> motionBlocks);
        /// <summary>
        /// Passes a new speed override to motion execution.
        /// </summary>
        void SetSpeedOverride(double newSpeed);

        /// <summary>
        /// Gets the VcFrame data of BASIS to use for RRSLinkedComponent from base definition
        /// </summary>
        /// <param name="baseFrame">FRAME of BASE --> current base frame</param>
        /// <param name="baseNumber">BASE_NO</param>
        /// <returns>A valid from ID, for a K or B component; otherwise an empty string</returns>
        string GetBaseFromFrame(BelneVel.KrlInterpreter.MotionExecution.IFrame baseFrame, int baseNumber);

        /// <summary>
        /// Gets the VcFrame data of TOOL to use for RRSLinkedComponent from tool definition
        /// </summary>
        /// <param name="toolFrame">FRAME of TOOL --> current tool frame</param>
        /// <param name="load">LOAD Data K component</param>
        /// <returns>A valid tool ID for a T component; otherwise an empty string</returns>
        string GetToolFromFrame(BelneVel.KrlInterpreter.MotionExecution.IFrame toolFrame, BelneVel.KrlInterpreter.MotionExecution.ILoadData load);
    }

    /// <summary>
    /// Before and after hooks around each native RCS call. Handlers can read or change data around
    /// the call.
    /// </summary>
    public interface IRcsMotionEvents
    {
        /// <summary>
        /// Each Before event fires immediately before its native call and the matching After event
        /// immediately after it.
        /// </summary>
        event EventHandler<RcsMotionCallEventArgs> BeforeSetInitialPosition;
        event EventHandler<RcsMotionCallEventArgs> AfterSetInitialPosition;
        event EventHandler<RcsMotionCallEventArgs> BeforeSetNextTarget;
        event EventHandler<RcsMotionCallEventArgs> AfterSetNextTarget;
        event EventHandler<RcsMotionCallEventArgs> BeforeGetNextStep;
        event EventHandler<RcsMotionCallEventArgs> AfterGetNextStep;
        event EventHandler<RcsMotionCallEventArgs> BeforeSelectMotionType;
        event EventHandler<RcsMotionCallEventArgs> AfterSelectMotionType;
        event EventHandler<RcsMotionCallEventArgs> BeforeModifyLinkedObjectFrame;
        event EventHandler<RcsMotionCallEventArgs> AfterModifyLinkedObjectFrame;
    }

    /// <summary>
    /// Specifies the motion execution via robot control system module (<c>Rcs.dll</c>).
    /// </summary>
    public enum MotionExecutionMode
    {
        /// <summary>
        /// Represents the real simulation.
        /// </summary>
        RealSimulation,

        /// <summary>
        /// Represents the fast simulation.
        /// </summary>
        FastSimulation,

        /// <summary>
        /// Name of the motion simulation (183): the real simulation through the robot control system module.
        /// </summary>
        Simulation = RealSimulation,
    }
}
