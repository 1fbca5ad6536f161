/*
 * Provides a command panel screen that lets a user pick a program from every program manager and
 * run it through the motion simulation executor, or build and run a throwaway hidden program,
 * writing progress into a text box of its view. OnActivate fills the program list and preselects
 * the active program, and OnViewAttached captures the output box that Run, CreateTempProgram and
 * Log write to. SelectedProgram and IsRunning both feed CanRun, so running is disabled while a run
 * is active or nothing is selected. Each run gets a nested handler that subscribes to events of
 * the simulation run, logs them with elapsed time, detaches on completion and stops the run at a
 * marker comment statement.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using LanviTix.MotionSimulationInterface;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Programs;
using LanviTix.ProgrammingCore.Statements;
using TelveVo.Create3D;
using LanviTix.Programming.Statements;
using LanviTix.Programming.TechnologyCore.Statements;
using TelveVo.UX.Shared;

namespace LanviTix.MotionSimulation.Ui
{
    [Export(typeof(ICommandViewModel))]
    public class TestMotionSimulationViewModel : Screen, ICommandViewModel
    {
        #region Fields

        private readonly IProgramManagerProvider programManagerProvider;
        private readonly IProgrammingEnvironment programmingEnvironment;
        private readonly IMotionSimulationExecutor motionSimulationExecutor;
        /// <summary>
        /// Filled on activation from the programs of all managers.
        /// </summary>
        private IList<IManagedProgram> allPrograms;
        private IManagedProgram selectedProgram;
        private bool canRun;
        /// <summary>
        /// Taken from the attached view and null until OnViewAttached runs; Run and
        /// CreateTempProgram call Clear on it directly, so they expect the view to be attached
        /// first.
        /// </summary>
        private System.Windows.Controls.TextBox outputBox;
        private bool isRunning;

        #endregion

        #region Constructors

        /// <summary>
        /// MEF builds the exported instance through this constructor and supplies the three
        /// services.
        /// </summary>
        [ImportingConstructor]
        public TestMotionSimulationViewModel(IProgramManagerProvider programManagerProvider, IProgrammingEnvironment programmingEnvironment, IMotionSimulationExecutor motionSimulationExecutor)
        {
            this.programManagerProvider = programManagerProvider;
            this.programmingEnvironment = programmingEnvironment;
            this.motionSimulationExecutor = motionSimulationExecutor;
        }

        #endregion

        #region ICommandViewModel

        /// <summary>
        /// Always returns true, and Cancel below is empty, so closing the panel either way has
        /// nothing to commit or roll back.
        /// </summary>
        public bool Apply()
        {
            return true;
        }

        public void Cancel()
        {
        }

        public ICommandPanelAction ActionItem { get; set; }

        public string Title
        {
            get { return "Test Motion Simulation"; }
        }

        public string Description
        {
            get { return string.Empty; }
        }

        public string AssociatedCommandId
        {
            get { return "TestMotionSimulationCommand"; }
        }

        #endregion

        #region Public Properties

        public IList<IManagedProgram> AllPrograms
        {
            get
            {
                return this.allPrograms;
            }

            private set
            {
                // Lists that do not override Equals are compared by reference here, so a new list
                // built by OnActivate notifies even when its contents match the old one.
                if (object.Equals(value, this.allPrograms))
                {
                    return;
                }

                this.allPrograms = value;
                this.NotifyOfPropertyChange(() => this.AllPrograms);
            }
        }

        public IManagedProgram SelectedProgram
        {
            get
            {
                return this.selectedProgram;
            }

            set
            {
                if (object.Equals(value, this.selectedProgram))
                {
                    return;
                }

                this.selectedProgram = value;
                this.NotifyOfPropertyChange(() => this.SelectedProgram);

                // A new selection re-evaluates CanRun; selecting null disables running.
                this.UpdateCanRunState();
            }
        }

        /// <summary>
        /// Under the Caliburn.Micro convention a Can-prefixed property guards the action method of
        /// the same name, so this enables or disables Run.
        /// </summary>
        public bool CanRun
        {
            get
            {
                return this.canRun;
            }

            private set
            {
                if (value == this.canRun)
                {
                    return;
                }

                this.canRun = value;
                this.NotifyOfPropertyChange(() => this.CanRun);
            }
        }

        public bool IsRunning
        {
            get
            {
                return this.isRunning;
            }

            set
            {
                if (value == this.isRunning)
                {
                    return;
                }

                this.isRunning = value;
                this.NotifyOfPropertyChange(() => this.IsRunning);

                // Entering a run turns CanRun off, and leaving it turns CanRun back on if a
                // program is still selected.
                this.UpdateCanRunState();
            }
        }

        #endregion

        #region Command Handler

        /// <summary>
        /// Runs the selected program with a 30-second limit, logging progress and writing any
        /// exception the executor throws to the output box instead of passing it to the caller.
        /// </summary>
        public async Task Run()
        {
            this.outputBox.Clear();
            // The null-conditional keeps this from throwing when nothing is selected; the path
            // then shows as empty.
            this.Log("Starting motion simulation test for program " + this.SelectedProgram?.FullPath + ".");

            try
            {
                this.IsRunning = true;

                // The token cancels itself 30 seconds after creation, and the source is disposed
                // only after the awaited run finishes.
                using (var cancelSource = new CancellationTokenSource(TimeSpan.FromSeconds(30)))
                {
                    var runHandler = new TestRunHandler(this.Log);

                    // With ConfigureAwait(false) the code after the await, including the finally
                    // block, may run off the UI thread, which is why Log marshals through the
                    // output box's Dispatcher.
                    await this.motionSimulationExecutor.RunAsync(this.SelectedProgram, runHandler, cancelSource.Token).ConfigureAwait(false);
                }
            }
            catch(Exception e)
            {
                this.Log("Error in test run.");
                this.Log(e.ToString());
            }
            finally
            {
                // Runs whether the simulation completed, threw or was cancelled, so the panel can
                // always be used again.
                this.IsRunning = false;
            }
        }

        /// <summary>
        /// Builds a hidden test program, runs it with a 10-second limit and deletes it afterwards.
        /// </summary>
        public async Task CreateTempProgram()
        {
            outputBox.Clear();
            Log("Create temp program.");

            var sw = Stopwatch.StartNew();
            // Creation happens before the try block, so an exception here leaves IsRunning
            // unchanged and skips the deletion in finally.
            var tempProgram = this.CreateTestProgram();
            sw.Stop();

            try
            {
                this.IsRunning = true;

                using (var cancelSource = new CancellationTokenSource(TimeSpan.FromSeconds(10)))
                {
                    var runHandler = new TestRunHandler(this.Log);

                    await this.motionSimulationExecutor.RunAsync(tempProgram, runHandler, cancelSource.Token).ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                this.Log("Error in test run.");
                this.Log(e.ToString());
            }
            finally
            {
                // The temporary program is deleted even when the run failed or timed out.
                this.programmingEnvironment.ActiveExecutor.DeleteProgram(tempProgram);
                this.IsRunning = false;
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Flattens the programs of every manager into one list and preselects the environment's
        /// active program, which also computes CanRun through the setter.
        /// </summary>
        protected override void OnActivate()
        {
            this.AllPrograms = this.programManagerProvider.Managers.SelectMany(programManager => programManager.GetAllPrograms()).ToList();
            this.SelectedProgram = this.programmingEnvironment.ActiveProgram;
            base.OnActivate();
        }

        protected override void OnViewAttached(object view, object context)
        {
            // The cast expects the view to be a TestMotionSimulationView, whose named outputBox
            // control becomes the log target.
            this.outputBox = ((TestMotionSimulationView)view).outputBox;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The wait time is written as an invariant-culture string, so a value of 2 becomes "2" on
        /// every locale.
        /// </summary>
        private static void AddWaitSecStatement(IRoutine routine, int seconds)
        {
            var waitStatement = routine.AddStatement<InlineFormStatement>();
            waitStatement.SetPropertyValue("InlineFormIdentifier", "BasisTech/WAITSEC");
            waitStatement.SetPropertyValue("TimeExpression", seconds.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// The handler later matches the identifier and this content case-insensitively to decide
        /// whether to stop.
        /// </summary>
        private static void AddCommentStatement(IRoutine routine, string comment)
        {
            var commentStatement = routine.AddStatement<InlineFormStatement>();
            commentStatement.SetPropertyValue("InlineFormIdentifier", "BasisTech/COMMENT");
            commentStatement.SetPropertyValue("Content", comment);
        }

        /// <summary>
        /// Creates a hidden program on the active executor, synchronizes its managed counterpart,
        /// then replaces the main routine with an initialization, waits of 2, 3 and 4 seconds, a
        /// marker comment and waits of 5 and 6 seconds.
        /// </summary>
        private IProgram CreateTestProgram()
        {
            var currentExecutor = this.programmingEnvironment.ActiveExecutor;
            var program = currentExecutor.CreateHiddenProgram("MyTestProgram");

            var programManager = this.programManagerProvider.GetProgramManager(program.Executor.Node.Component);
            var managedProgram = programManager.GetProgram(program);
            managedProgram.Synchronize();
            // Clearing after synchronization means whatever the routine contains at that point is
            // replaced by the statements added below.
            program.MainRoutine.Clear();
            program.MainRoutine.AddStatement<DefaultInitializationStatement>();

            AddWaitSecStatement(program.MainRoutine, 2);
            AddWaitSecStatement(program.MainRoutine, 3);
            AddWaitSecStatement(program.MainRoutine, 4);
            
            // TestRunHandler stops the run when this comment becomes the current statement, so the
            // two waits after it execute only if the run is not stopped there.
            AddCommentStatement(program.MainRoutine, "STOP HERE SAMPLE");

            AddWaitSecStatement(program.MainRoutine, 5);
            AddWaitSecStatement(program.MainRoutine, 6);

            return program;
        }

        private void UpdateCanRunState()
        {
            // For example, a selected program with no run active gives true, while a null
            // selection or an active run gives false.
            this.CanRun = this.SelectedProgram != null && !this.IsRunning;
        }

        /// <summary>
        /// Does nothing when the output box or its dispatcher is null; Invoke is synchronous, so
        /// the caller waits until the text is appended and scrolled into view.
        /// </summary>
        private void Log(string msg)
        {
            outputBox?.Dispatcher?.Invoke(() =>
            {
                this.outputBox.AppendText(msg + '\n');
                this.outputBox.ScrollToEnd();
            });
        }

        #endregion

        /// <summary>
        /// Its stopwatch starts at construction, just before RunAsync, so every logged time is
        /// measured from handler creation.
        /// </summary>
        private class TestRunHandler : IMotionSimulationRunHandler
        {
            private readonly Action<string> log;
            private readonly Stopwatch stopwatch;
            private IMotionSimulationRun simulationRun;

            public TestRunHandler(Action<string> log)
            {
                this.log = log ?? throw new ArgumentNullException(nameof(log));
                this.stopwatch = Stopwatch.StartNew();
            }

            #region IMotionSimulationRunHandler

            /// <summary>
            /// Stores the run and subscribes to its events; OnComplete detaches only if a run was
            /// stored here.
            /// </summary>
            public void Initialize(IMotionSimulationRun run)
            {
                log.Invoke($"Controller initialized called after {stopwatch.Elapsed.TotalMilliseconds:0} ms.");

                this.simulationRun = run;

                this.AttachEvents();
            }

            public void OnComplete(IMotionSimulationRunResult result)
            {
                log.Invoke($"Controller complete called after {stopwatch.Elapsed.TotalMilliseconds:0} ms. Status={result?.Status}");

                // Guards against completion being reported without a prior Initialize, when there
                // is nothing to detach.
                if (this.simulationRun != null)
                {
                    this.DetachEvents();
                }

            }

            #endregion

            #region Private Methods

            /// <summary>
            /// Subscribes the same six handlers that DetachEvents removes; the two lists must stay
            /// in step or handlers will outlive the run.
            /// </summary>
            private void AttachEvents()
            {
                this.simulationRun.InterpreterMessages.Changed += this.OnInterpreterMessagesChanged;
                this.simulationRun.Interpreter.StateChanged += this.OnInterpreterStateChanged;
                this.simulationRun.Interpreter.DebugCallStack.MotionStepChanged += this.OnMotionStepChanged;
                this.simulationRun.Interpreter.DebugCallStack.Changed += this.OnCurrentStepChanged;
                this.simulationRun.ProgramDebugger.MotionStatementChanged += this.OnMotionStatementChanged;
                this.simulationRun.ProgramDebugger.CurrentStatementChanged += this.OnCurrentStatementChanged;
            }

            private void DetachEvents()
            {
                this.simulationRun.InterpreterMessages.Changed -= this.OnInterpreterMessagesChanged;
                this.simulationRun.Interpreter.StateChanged -= this.OnInterpreterStateChanged;
                this.simulationRun.Interpreter.DebugCallStack.MotionStepChanged -= this.OnMotionStepChanged;
                this.simulationRun.Interpreter.DebugCallStack.Changed -= this.OnCurrentStepChanged;
                this.simulationRun.ProgramDebugger.MotionStatementChanged -= this.OnMotionStatementChanged;
                this.simulationRun.ProgramDebugger.CurrentStatementChanged -= this.OnCurrentStatementChanged;
            }

            private void OnInterpreterMessagesChanged(object sender, BelneVel.KrlController.Core.Messaging.MessagesChangedEventArgs e)
            {
                log.Invoke($"InterpreterMessagesChanged: {e}");
            }

            private void OnInterpreterStateChanged(object sender, EventArgs e)
            {
                log.Invoke($"InterpreterStateChanged: {this.simulationRun.Interpreter.State}");
            }

            private void OnMotionStepChanged(object sender, EventArgs e)
            {
                log.Invoke($"MotionStepChanged: {this.simulationRun.Interpreter.DebugCallStack.MotionStep}");
            }

            private void OnCurrentStepChanged(object sender, BelneVel.KrlInterpreter.Stacks.DebugCallStackChangedEventArgs e)
            {
            }

            private void OnMotionStatementChanged(object sender, EventArgs e)
            {
                log.Invoke($"MotionStatementChanged: {this.simulationRun.ProgramDebugger.MotionStatement}");
            }

            /// <summary>
            /// Stops the run only when the current statement is an inline form whose identifier is
            /// the comment form and whose content equals the marker text, both compared ignoring
            /// case.
            /// </summary>
            private void OnCurrentStatementChanged(object sender, EventArgs e)
            {
                if (this.simulationRun.ProgramDebugger.CurrentStatement is InlineFormStatement comment)
                {
                    if("BasisTech/COMMENT".Equals(comment.GetPropertyValue<string>("InlineFormIdentifier"), StringComparison.InvariantCultureIgnoreCase))
                    {
                        var commentContent = comment.GetPropertyValue<string>("Content");
                        if("STOP HERE SAMPLE".Equals(commentContent, StringComparison.InvariantCultureIgnoreCase))
                        {
                            this.simulationRun.Stop();
                        }
                    }
                }
            }

            #endregion
        }
    }
}
