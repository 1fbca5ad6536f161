/*
 * Tracks one interpreter of a robot's KRL controller for debugging and turns its raw call stack
 * into program steps tied to managed programs. Whenever the active program manager or the
 * interpreter changes, it rewires event subscriptions and clears the path cache, the line-offset
 * cache and the cached program call stack. Interpreter state and call stack events are forwarded
 * as the scope's own events. The program call stack is rebuilt lazily on the next read after a
 * change. Trace data is reset when a program's synchronization state changes or when a simulation
 * starts from uninitialized.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelneVel.KrlController.Core;
using BelneVel.KrlInterpreter.Tracing;
using LanviTix.ProgrammingCore.Execution;
using LanviTix.ProgrammingCore.Programs;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Debugging
{
	internal class InterpreterDebugScope : IInterpreterDebugScope
	{
		#region Private Fields

		private readonly ISimulationControl simulationControl;
		private readonly Dictionary<string, IManagedProgram> pathProgramMapping;
		private readonly Dictionary<IManagedProgram, int> programKrlAttributeCountCache;
		private readonly TraceData traceData;

		private bool disposed;
		private ProgramCallStack programCallStack;

		#endregion

		#region Public Constructors

		public InterpreterDebugScope(IRobotDebugScope parent, ISimulationControl simulationControl, InterpreterType interpreterType)
		{
			this.simulationControl = simulationControl;
			Parent = parent;
			InterpreterType = interpreterType;
			pathProgramMapping = new Dictionary<string, IManagedProgram>(StringComparer.InvariantCultureIgnoreCase);
			programKrlAttributeCountCache = new Dictionary<IManagedProgram, int>();
			// A delegate rather than a value is passed, so the simulation time is read whenever
			// the trace data invokes it.
			traceData = new TraceData(() => simulationControl.SimulationTime);

			// Runs before UpdateCurrentInterpreter, in the same order as OnInterpretersChanged;
			// the events raised there have no subscribers yet at this point.
			UpdateCurrentProgramManager();
			UpdateCurrentInterpreter();

			// These aren't weak handlers. The owner is responsible to dispose us.
			simulationControl.SimulationStateChanged += OnSimulationStateChanged;
			Parent.CurrentKrlInterpretersChanged += OnInterpretersChanged;
		}
		
		#endregion

		#region Public Methods

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		
		#endregion

		#region Public Events

		public event EventHandler CurrentInterpreterChanged;
		public event EventHandler CallStackChanged;
		public event EventHandler InterpreterStateChanged;

		#endregion

		#region Private Methods

		private void UpdateCurrentProgramManager()
		{
			// Null when the robot has no KRL executor; a null manager is stored like any other,
			// and later program lookups then return null.
			var programManager = Parent.RobotComponent.GetKrlExecutor()?.ActiveProgramManager;
			if (CurrentProgramManager == programManager)
			{
				return;
			}

			if (CurrentProgramManager != null)
			{
				CurrentProgramManager.ProgramSynchronizationStateChanged -= OnProgramSynchronizationStateChanged;
			}

			CurrentProgramManager = programManager;
			// Both caches and the built call stack hold programs from the old manager, so they are
			// dropped with it.
			pathProgramMapping.Clear();
			programKrlAttributeCountCache.Clear();
			programCallStack = null;

			if (CurrentProgramManager != null)
			{
				CurrentProgramManager.ProgramSynchronizationStateChanged += OnProgramSynchronizationStateChanged;
			}
		}

		#endregion

		#region Public Properties

		public IRobotDebugScope Parent { get; }

		public ISimComponent RobotComponent => Parent.RobotComponent;

		public InterpreterType InterpreterType { get; }

		public IInterpreter CurrentInterpreter { get; private set; }
		public IProgramManager CurrentProgramManager { get; private set; }

		public ICallStack CallStack => CurrentInterpreter?.CallStack;
		public IProgramCallStack ProgramCallStack
		{
			get
			{
				var callStack = CallStack;
				
				// Null without an interpreter. Otherwise it is built on first read and reused
				// until OnCallStackChanged or a change of interpreter or program manager sets the
				// field back to null.
				return callStack == null ? null : programCallStack ?? (programCallStack = BuildProgramCallStack(callStack));
			}
		}

		public InterpreterState? InterpreterState => CurrentInterpreter?.State;

		public ITraceData TraceData => traceData;
		
		#endregion

		#region Public Methods

		/// <summary>
		/// Returns the same TraceData instance that TraceData exposes, so entries collected through
		/// it are visible there.
		/// </summary>
		public ITraceDataCollector GetTraceDataCollector()
		{
			return traceData;
		}

		#endregion

		#region Protected Methods

		protected virtual void Dispose(bool disposing)
		{
			// A second call does nothing. The first detaches every handler this scope added and
			// disposes the trace data.
			if (!disposed)
			{
				if (disposing)
				{
					simulationControl.SimulationStateChanged -= OnSimulationStateChanged;
					Parent.CurrentKrlInterpretersChanged -= OnInterpretersChanged;
					
					if (CurrentInterpreter != null)
					{
						CurrentInterpreter.StateChanged -= OnStateChanged;
						CurrentInterpreter.CallStack.Changed -= OnCallStackChanged;
					}

					if (CurrentProgramManager != null)
					{
						CurrentProgramManager.ProgramSynchronizationStateChanged -= OnProgramSynchronizationStateChanged;
					}

					pathProgramMapping.Clear();
					programKrlAttributeCountCache.Clear();
					traceData.Dispose();
				}

			}
			disposed = true;
		}

		#endregion

		#region Private Methods

		private void OnSimulationStateChanged(object sender, SimulationStateChangedEventArgs e)
		{
			// Re-reads the active program manager on each simulation state change; if the instance
			// is unchanged, nothing is cleared.
			UpdateCurrentProgramManager();
			
			// Reset the TraceData when going from stoppped/uninitialized -> running/paused
			if (e.OldSimulationState == SimulationState.Uninitialized && (e.NewSimulationState == SimulationState.Running || e.NewSimulationState == SimulationState.Paused))
			{
				traceData.Reset();
			}
		}

		private void OnProgramSynchronizationStateChanged(object sender, ManagedProgramSynchronizationStateChangedEventArgs e)
		{
			// Any program synchronization change discards all collected trace data, whichever
			// program changed.
			traceData.Reset();
		}

		private void OnInterpretersChanged(object sender, EventArgs e)
		{
			// The program manager is updated first, so handlers of the events raised by
			// UpdateCurrentInterpreter that read ProgramCallStack build it against the current
			// manager.
			UpdateCurrentProgramManager();
			UpdateCurrentInterpreter();
		}

		private void UpdateCurrentInterpreter()
		{
			// Null when the parent has no current controller or the controller has no interpreter
			// of this type.
			var newInterpreter = Parent.CurrentKrlController?.GetInterpreter(InterpreterType);
			
			if (newInterpreter == CurrentInterpreter)
				return;

			if (CurrentInterpreter != null)
			{
				CurrentInterpreter.StateChanged -= OnStateChanged;
				CurrentInterpreter.CallStack.Changed -= OnCallStackChanged;
			}

			CurrentInterpreter = newInterpreter;
			pathProgramMapping.Clear();
			programKrlAttributeCountCache.Clear();
			programCallStack = null;

			if (CurrentInterpreter != null)
			{
				CurrentInterpreter.StateChanged += OnStateChanged;
				CurrentInterpreter.CallStack.Changed += OnCallStackChanged;
			}
			
			// All three events fire on every interpreter change, including a change to or from
			// null, because state and call stack belong to the interpreter.
			CurrentInterpreterChanged?.Invoke(this, EventArgs.Empty);
			InterpreterStateChanged?.Invoke(this, EventArgs.Empty);
			CallStackChanged?.Invoke(this, EventArgs.Empty);
		}

		private void OnCallStackChanged(object sender, EventArgs e)
		{
			// The next ProgramCallStack read rebuilds the stack from the interpreter's new call
			// stack.
			programCallStack = null;

			CallStackChanged?.Invoke(this, EventArgs.Empty);
		}

		private void OnStateChanged(object sender, InterpreterStateChangedEventArgs e)
		{
			InterpreterStateChanged?.Invoke(this, EventArgs.Empty);
		}

		private ProgramCallStack BuildProgramCallStack(ICallStack callStack)
		{
			// Steps whose path maps to no managed program are left out, so the list can be shorter
			// than the interpreter stack.
			var programSteps = callStack.Select(CreateProgramStep).Where(s => s != null).ToList();

			// Passing null makes ProgramCallStack use its current step as the motion step, so no
			// second ProgramStep is built for the same interpreter step.
			if (Equals(callStack.MotionStep, callStack.CurrentStep))
				return new ProgramCallStack(programSteps, null);
			
			// If the motion step's program cannot be resolved, CreateProgramStep returns null and
			// ProgramCallStack falls back to the current step here as well.
			return new ProgramCallStack(programSteps, CreateProgramStep(callStack.MotionStep));
		}

		private IProgramStep CreateProgramStep(IInterpreterStep interpreterStep)
		{
			var program = GetProgramForPath(interpreterStep.Path);
			
			if (program == null)
				return null;
			
			var krlModuleAttributeCount = GetKrlModuleAttributeCount(program);
			
			return new ProgramStep(interpreterStep, krlModuleAttributeCount, program);
		}

		private int GetKrlModuleAttributeCount(IManagedProgram program)
		{
			// Computed once per program; cleared only when the interpreter or program manager changes.
			if (!programKrlAttributeCountCache.TryGetValue(program, out int krlModuleAttributeCount))
			{
				krlModuleAttributeCount = GetKrlModuleAttributeCount(program.GetKrlModule());
				programKrlAttributeCountCache.Add(program, krlModuleAttributeCount);
			}

			return krlModuleAttributeCount;
		}

		private static int GetKrlModuleAttributeCount(BelneVel.Krl2.Contracts.IKrlModule krlModule)
		{
			var mainFunction = krlModule?.SourceFile?.MainFunction;
			
			// A missing module, source file or main function gives offset 0, so interpreter lines
			// are used unchanged.
			if (mainFunction == null)
				return 0;

			// Line numbers are 1-based but the offset is zero-based
			return mainFunction.Line - 1;
		}

		private IManagedProgram GetProgramForPath(string path)
		{
			// The mapping compares paths case-insensitively, so paths differing only in case share
			// one entry.
			if (pathProgramMapping.TryGetValue(path, out IManagedProgram result))
			{
				return result;
			}

			// IInterpreterStep.Path is the full path of a program while IManagedProgram.Name is the file name (with extension but without path)
			result = CurrentProgramManager?.GetProgram(Path.GetFileName(path));
			
			// Unresolved paths are not cached, so each call with such a path asks the program
			// manager again.
			if (result == null)
				return null;
			
			pathProgramMapping.Add(path, result);
			return result;
		}
		
		#endregion
	}
}
