/*
 * Prepares and runs one simulated execution of a managed KRL program against its robot's RRS
 * motion controller. Create first generates the program code, then prepares the motion controller,
 * the KRL module, the motion execution and the interpreter in that order, because each later step
 * reads what the earlier ones set. It then subscribes to simulation and program events, and
 * disposes the half-built run if any step throws or is cancelled. Execute runs the interpreter
 * synchronously under a linked cancellation from the caller, Stop, those events and a 15-second
 * timeout. Dispose puts back the motion controller settings saved during preparation and releases
 * the interpreter, motion, debugger and subscriptions.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using LanviTix.MadaService;
using LanviTix.MotionSimulation.RrsMotion;
using LanviTix.MotionSimulationInterface;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Execution;
using LanviTix.ProgrammingCore.Programs;
using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.KrlInterpreter.MotionExecution;
using TelveVo.Create3D;
using TelveVo.Create3D.Rrs;

namespace LanviTix.MotionSimulation
{
    internal class MotionSimulationRun : IMotionSimulationRun
    {
        readonly ISimulationControl simulationControl;

        bool disposed;
        /// <summary>
        /// These three hold the motion controller's values as read in PrepareRssMotionController,
        /// before it changes them, so that Dispose can write them back.
        /// </summary>
        bool originalAllowSimulationRobotUpdates;
        int originalInterpolationOutputFormat;
        IRrsInterpolationDataReceiver originalInterpolationDataReceiver;
        LanviTixMotionExecution motion;
        IUninitializedKrlInterpreter interpreter;
        Lazy<ProgramDebugger> programDebugger;
        /// <summary>
        /// Set only at the end of AttachEvents, so that disposing a run whose Create failed earlier
        /// skips unsubscribing.
        /// </summary>
        bool eventsAttached;
        Krl.Messaging.InterpreterMessages interpreterMessages;

        /// <summary>
        /// Private, so runs are built only through Create, which completes the preparation steps
        /// after construction.
        /// </summary>
        MotionSimulationRun(IApplication application, ISimulationControl simulationControl, ISimComponent component, IManagedProgram program)
        {
            this.simulationControl = simulationControl;
            Application = application;
            Component = component ?? throw new ArgumentNullException(nameof(component));
            Program = program ?? throw new ArgumentNullException(nameof(program));
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /* ----- PROPERTIES ------------------------------------------------------------ */

        public IApplication Application { get; }
        public ISimComponent Component { get; }
        public IManagedProgram Program { get; }
        public IRrsRobotController RrsRobotController { get; private set; }
        public IRrsRobotInstance RrsRobotInstance { get; private set; }
        public IRrsMotionController RrsMotionController { get; private set; }
        public BelneVel.Krl2.Contracts.IKrlModule KrlModule { get; private set; }
        public IKrlModel KrlModel { get; private set; }
        public IUninitializedKrlInterpreter Interpreter => interpreter;
        public ILanviTixMotionExecution Motion => motion;
        public IMessageService Messages { get; private set; }
        public BelneVel.KrlController.Core.Messaging.IMessages InterpreterMessages => interpreterMessages;
        public IProgramDebugger ProgramDebugger => programDebugger.Value;

        public void Stop()
        {
            // Before Execute has created the inner source, only the flag is set.
            CancelledByStopCall = true;
            innerCancellation?.Cancel();
        }

        /// <summary>
        ///     Gets a value indicating whether the motion simulation was cancelled due to a program change.
        /// </summary>
        public bool CancelledByProgramChanged { get; private set; }

        /// <summary>
        ///     Gets a value indicating whether the motion simulation was cancelled because the simulation was starting.
        /// </summary>
        public bool CancelledBySimulationStart { get; private set; }

        /// <summary>
        ///     Gets a value indicating whether the motion simulation was cancelled by calling <see cref="Stop" />.
        /// </summary>
        public bool CancelledByStopCall { get; private set; }

        /// <summary>
        ///     Gets a value indicating whether the motion simulation was cancelled by a timeout.
        /// </summary>
        public bool CancelledByTimeout => timeoutCancellation?.Token.IsCancellationRequested ?? false;

        /// <summary>
        /// Created by each Execute call and cancelled by Stop or by the simulation and program
        /// event handlers.
        /// </summary>
        CancellationTokenSource innerCancellation;
        /// <summary>
        /// Cancels itself 15 seconds after Execute creates it, and CancelledByTimeout reads its
        /// token.
        /// </summary>
        CancellationTokenSource timeoutCancellation;

        /* ----- METHODS --------------------------------------------------------------- */

        public static MotionSimulationRun Create(IApplication application, IAdditionalMachineInfoProvider machineInfoProvider, ISimulationControl simulationControl, IManagedProgram program, IMessageService messageService, CancellationToken cancellationToken, LanviTix.MadaService.IMadaServiceManager madaService)
        {
            // Rejects a running simulation, and a paused one unless it needs a reset; for example,
            // Paused with SimulationResetRequired true is allowed.
            if (simulationControl.SimulationState == SimulationState.Running || simulationControl.SimulationState == SimulationState.Paused && !simulationControl.SimulationResetRequired)
                throw new InvalidOperationException($"Motion simulation run could not be created if simulation is running.");

            var result = new MotionSimulationRun(application, simulationControl, program.Manager.Component, program);
            try
            {
                // The progress object takes the main dispatcher and is disposed as soon as code
                // generation returns.
                using (var delayedDialogProgress = new DelayedDialogProgress(WpfApplication.MainApplication.Dispatcher))
                {
                    madaService.Generate(new[] {program.Manager.Component}, CodeGenerationMode.FullProgram, delayedDialogProgress, cancellationToken);
                }

                // Cancellation is checked between every two steps, so an abort lands in the catch
                // below and releases whatever has been set up.
                cancellationToken.ThrowIfCancellationRequested();

                // The motion controller comes first, the module next, then the motion execution,
                // and the interpreter last, because it needs the module's main function, the model
                // and the motion execution.
                result.PrepareRssMotionController();

                cancellationToken.ThrowIfCancellationRequested();

                // Waits for the UI thread to run the module preparation at DataBind priority, and
                // rethrows here any exception from it.
                WpfApplication.MainApplication.Dispatcher.InvokeAsync(() =>
                {
                    // must run on UI thread if debugger is started
                    result.PrepareKrlModule();
                }, DispatcherPriority.DataBind).GetAwaiter().GetResult();

                cancellationToken.ThrowIfCancellationRequested();

                result.PrepareMotionExecution(machineInfoProvider, messageService);

                cancellationToken.ThrowIfCancellationRequested();

                result.PrepareKrlInterpreter();

                cancellationToken.ThrowIfCancellationRequested();

                // Subscribing comes last because it needs the interpreter, and a failed Create
                // never leaves live subscriptions.
                result.AttachEvents();

                return result;
            }
            catch (Exception)
            {
                // Dispose copes with partial state: every member it touches is null-checked or
                // guarded.
                result.Dispose();

                throw;
            }
        }

        public void Execute(IMotionSimulationRunHandler handler, CancellationToken cancellationToken)
        {
            innerCancellation = new CancellationTokenSource();
            timeoutCancellation = new CancellationTokenSource(TimeSpan.FromSeconds(15));

            // The linked token is cancelled by whichever comes first: the caller, the inner
            // source, or the timeout.
            using (var combinedCancellation = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, innerCancellation.Token, timeoutCancellation.Token))
            {
                // The handler gets the prepared run before the interpreter is initialized.
                handler.Initialize(this);

                combinedCancellation.Token.ThrowIfCancellationRequested();

                Interpreter.Initialize();

                combinedCancellation.Token.ThrowIfCancellationRequested();

                // Blocks the calling thread until the interpreter finishes. The check after it
                // turns a cancellation that the interpreter absorbed into an
                // OperationCanceledException.
                Interpreter.ExecuteAsync(combinedCancellation.Token).GetAwaiter().GetResult();

                combinedCancellation.Token.ThrowIfCancellationRequested();
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;

            // Set first, so that program and simulation events still arriving during teardown are
            // ignored by their handlers.
            disposed = true;

            if (disposing)
            {
                // The controller settings are restored before the interpreter and motion execution
                // are released.
                RestoreOriginalMotionControllerProperties();

                interpreter?.Dispose();
                motion?.Dispose();

                // The debugger is disposed only if something has read it; otherwise it was never
                // created and never subscribed to the call stack.
                if (programDebugger != null
                    && programDebugger.IsValueCreated)
                {
                    programDebugger.Value.Dispose();
                }

                DetachEvents();
                innerCancellation?.Dispose();
                timeoutCancellation?.Dispose();
            }
        }

        void AttachEvents()
        {
            simulationControl.SimulationStateChanging += OnSimulationStateChanging;
            Program.Manager.ProgramMoved += OnProgramChanged;
            Program.Manager.ProgramChanged += OnProgramChanged;
            Program.Manager.ProgramCreated += OnProgramChanged;
            Program.Manager.ProgramDeleted += OnProgramChanged;
            interpreter.CurrentWaitChanged += OnCurrentWaitChanged;
            eventsAttached = true;
        }

        void DetachEvents()
        {
            if (!eventsAttached)
                return;

            simulationControl.SimulationStateChanging -= OnSimulationStateChanging;
            Program.Manager.ProgramMoved -= OnProgramChanged;
            Program.Manager.ProgramChanged -= OnProgramChanged;
            Program.Manager.ProgramCreated -= OnProgramChanged;
            Program.Manager.ProgramDeleted -= OnProgramChanged;
            interpreter.CurrentWaitChanged -= OnCurrentWaitChanged;
        }

        /// <summary>
        /// Every wait the interpreter enters is handed to its Simulate method; a null new wait is
        /// ignored.
        /// </summary>
        void OnCurrentWaitChanged(object sender, WaitChangedEventArgs e)
        {
            var newWait = e.NewWait;

            if (newWait is null)
                return;

            newWait.Simulate();
        }

        /// <summary>
        /// Any move, change, creation or deletion reported by the program manager cancels the run,
        /// whichever program the event concerns.
        /// </summary>
        void OnProgramChanged(object sender, ManagedProgramEventArgs e)
        {
            if (disposed)
                return;
            
            CancelledByProgramChanged = true;
            innerCancellation?.Cancel();
        }

        void OnSimulationStateChanging(object sender, SimulationStateChangingEventArgs e)
        {
            if (disposed)
                return;

            CancelledBySimulationStart = true;
            innerCancellation?.Cancel();
        }

        void PrepareKrlInterpreter()
        {
            interpreterMessages = new Krl.Messaging.InterpreterMessages();

            // Builds the interpreter for the module's main function, using a memory manager over
            // the KRL model, the prepared motion execution and a fresh message sink.
            interpreter = BelneVel.KrlInterpreter.KrlInterpreterBuilder
                .ForFunction(KrlModule.SourceFile.MainFunction)
                .WithInterpreterType(InterpreterType.CSharp)
                .WithMemoryManager(new MemoryManager(KrlModel))
                .WithMotionExecution(motion)
                .WithInterpreterMessages(interpreterMessages)
                .Build();

            interpreter.ExecutionCustomization.SuppressHalt = true;

            // Created once, on the first read of ProgramDebugger, even when several threads read
            // it at once. Only then does it subscribe to the interpreter's call stack.
            programDebugger = new Lazy<ProgramDebugger>(() => new ProgramDebugger(Program.Manager, interpreter), LazyThreadSafetyMode.ExecutionAndPublication);
        }

        void PrepareKrlModule()
        {
            // Synchronizes the manager before the model and a store copy of the module are read. A
            // module without a source file is rejected, because the interpreter starts from its
            // main function.
            Program.Manager.Synchronize(true);

            KrlModel = Program.Manager.GetKrlModel();
            KrlModule = Program.GetKrlModule(copyFromStore: true);

            if (KrlModule.HasSourceFile() == false)
                throw new InvalidOperationException($"The module with the name {KrlModule.Name} has no source file.");
        }

        void PrepareMotionExecution(IAdditionalMachineInfoProvider machineInfoProvider, IMessageService messageService)
        {
            Messages = messageService;

            // The clock delegate returns the current local time as a TimeSpan of ticks. The
            // dispatcher is null if there is no main application.
            motion = new LanviTixMotionExecution(Program.Manager.Executor, Application, Messages, () => TimeSpan.FromTicks(DateTime.Now.Ticks), machineInfoProvider, logGuardDeceleration: false, WpfApplication.MainApplication?.Dispatcher);
            motion.MotionExecutionMode = MotionExecutionMode.Simulation;
        }

        void PrepareRssMotionController()
        {
            // Takes the robot controller from the component's KRL executor, resets and sets up its
            // RCS instance, and moves it to its initial position before reading the motion
            // controller.
            RrsRobotController = Component.GetKrlExecutor().OriginalExecutor.RrsRobotController;
            RrsRobotInstance = RrsRobotController.GetRrsRobotInstance();

            if (RrsLandaliaMotionControllerExtension.ResetAndSetupRcs(RrsRobotInstance) == false)
                throw new InvalidOperationException($"Failed to initialize RCS instance.");

            RrsRobotInstance.SetInitialPosition();
            RrsMotionController = RrsRobotInstance.GetMotionController();

            if (RrsMotionController is null)
                throw new InvalidOperationException("No RRS motion controller found.");

            // Clears leftover targets before the settings are saved and changed. Of the three
            // saved values, only the first two are changed here.
            RrsMotionController.ClearTargets();

            originalAllowSimulationRobotUpdates = RrsMotionController.AllowSimulationRobotUpdates;
            originalInterpolationOutputFormat = RrsMotionController.InterpolationOutputFormat;
            originalInterpolationDataReceiver = RrsMotionController.InterpolationDataReceiver;

            RrsMotionController.AllowSimulationRobotUpdates = false;
            RrsMotionController.InterpolationOutputFormat = 6;
        }

        void RestoreOriginalMotionControllerProperties()
        {
            // Null when preparation failed before the motion controller was found, so there is
            // nothing to restore.
            if (RrsMotionController is null)
                return;

            RrsMotionController.AllowSimulationRobotUpdates = originalAllowSimulationRobotUpdates;
            RrsMotionController.InterpolationOutputFormat = originalInterpolationOutputFormat;
            RrsMotionController.InterpolationDataReceiver = originalInterpolationDataReceiver;

            RrsMotionController.ClearTargets();
        }
    }
}
