/*
 * Base for teach commands that act on either the statement view or the Krl view of the active
 * program, as IsKrlViewActive selects. Subclasses supply both CanExecute and Execute variants, and
 * the base wires them into the action item. The base re-evaluates CanExecute on five context,
 * simulation and selection events. After every run it requests program synchronization, jogs the
 * robot to the selected position and asks for a render. Dispose removes those event subscriptions.
 */
using System;
using System.Windows;
using Caliburn.Micro;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Conversion;
using LanviTix.ProgrammingCore.Programs;
using TelveVo.UX.Shared;
using TelveVo.Create3D;
using LanviTix.Programming.TechnologyCore.Statements;
using ISimComponent = TelveVo.Create3D.ISimComponent;
using SimulationStateChangedEventArgs = LanviTix.ProgrammingCore.SimulationStateChangedEventArgs;

namespace LanviTix.Programming.TechnologyCore.Commands
{
	public abstract class TeachContextCommand : ActionItem, IProgrammingActionItem, IDisposable
	{
		/// <summary>
		/// Dispose(bool) sets this whatever disposing is, so a later call finds it true and skips
		/// unsubscribing.
		/// </summary>
		protected bool Disposed;

		protected TeachContextCommand(IProgrammingContext programmingContext, ISelectionManager selectionManager, ISimulationControl simulationControl, IRenderService renderService, string id, string translatedTextId, string iconName) : base(id, translatedTextId, iconName, null, "ButtonTool", true, true)
		{
			ProgrammingContext = programmingContext;
			SelectionManager = selectionManager;
			RenderService = renderService;
			SimulationControl = simulationControl;
			ContextFilter = "Teach";
			ToolTipVisibility = Visibility.Collapsed;
			ToolTipHeaderSeparatorVisibility = Visibility.Collapsed;
			ToolTipFooterSeparatorVisibility = Visibility.Collapsed;
			// Routes the base action item's availability check and execution through
			// CanExecuteCommand and ExecuteCommand.
			canExecute = CanExecuteCommand;
			executeAction = ExecuteCommand;
			// Each of these five handlers only re-evaluates CanExecute. Dispose removes the same
			// five, so a subscription added here needs a matching removal there.
			ProgrammingContext.IsKrlViewActiveChanged += OnIsKrlViewActiveChanged;
			ProgrammingContext.StatementTeachContext.Changed += OnStatementTeachContextChanged;
			ProgrammingContext.KrlTeachContext.Changed += OnKrlTeachContextChanged;
			SimulationControl.SimulationStateChanged += OnSimulationStateChanged;
			SelectionManager.SelectionChanged += OnSelectionChanged;
		}

		public abstract IProgrammingActionItem CreateForContext(IProgrammingContext programmingContext);

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		public IProgrammingContext ProgrammingContext { get; }

		protected ISelectionManager SelectionManager { get; }

		protected IRenderService RenderService { get; }

		protected IStatementTeachContext StatementTeachContext => ProgrammingContext.StatementTeachContext;

		protected IKrlTeachContext KrlTeachContext => ProgrammingContext.KrlTeachContext;

		protected ISimulationControl SimulationControl { get; }

		protected virtual void Dispose(bool disposing)
		{
			// The non-short-circuit & evaluates both operands. Unsubscribing happens only when the
			// object is not yet disposed and disposing is true.
			if (!Disposed & disposing)
			{
				ProgrammingContext.IsKrlViewActiveChanged -= OnIsKrlViewActiveChanged;
				ProgrammingContext.StatementTeachContext.Changed -= OnStatementTeachContextChanged;
				ProgrammingContext.KrlTeachContext.Changed -= OnKrlTeachContextChanged;
				SimulationControl.SimulationStateChanged -= OnSimulationStateChanged;
				SelectionManager.SelectionChanged -= OnSelectionChanged;
			}
			Disposed = true;
		}

		/// <summary>
		/// Does nothing unless there is an active component with a robot controller and the
		/// manipulation mode is TransRot. A selected position frame of the active program takes
		/// precedence over the active position statement.
		/// </summary>
		protected void JogToSelectedPosition()
		{
			var activeComponent = ProgrammingContext.ActiveComponent;
			if (activeComponent == null)
			{
				return;
			}

			var robotController = activeComponent.GetRobotController();
			if (robotController == null)
			{
				return;
			}

			if (IoC.Get<IManipulateViewModel>().ActiveManipulationMode != ManipulationMode.TransRot)
			{
				return;
			}

			var selectedPositionFrame = GetSelectedPositionFrame();
			if (selectedPositionFrame != null)
			{
				EnsureTarget(robotController).MoveToFrame(selectedPositionFrame);
				return;
			}

			var activeStatement = GetActiveStatement<ILanviTixPositionStatement>();
			if (activeStatement != null)
			{
				EnsureTarget(robotController).MoveToItem(activeStatement);
			}
		}

		/// <summary>
		/// Returns the selected frame only if it is valid and belongs to the active program's
		/// OriginalProgram. For example, a valid frame selected in another program gives null.
		/// </summary>
		protected IPositionFrame GetSelectedPositionFrame()
		{
			var selectedPositionFrame = SelectionManager.GetSelected<IPositionFrame>();
			if (selectedPositionFrame == null ||
				selectedPositionFrame.IsValid == false)
			{
				return null;
			}

			if (ProgrammingContext.ActiveProgram == null)
			{
				return null;
			}

			if (selectedPositionFrame.Program != ProgrammingContext.ActiveProgram.OriginalProgram)
			{
				return null;
			}

			return selectedPositionFrame;
		}

		protected void RaiseCanExecuteChanged()
		{
			EvaluateCanExecute();
		}

		/// <summary>
		/// Disabled while the simulation is running, whichever view is active. Otherwise the active
		/// view picks which subclass check decides.
		/// </summary>
		protected virtual bool CanExecuteCommand()
		{
			if (SimulationControl.SimulationState == SimulationState.Running)
			{
				return false;
			}

			if (ProgrammingContext.IsKrlViewActive == false)
			{
				return CanExecuteOnStatement();
			}

			return CanExecuteOnKrl();
		}

		protected virtual void ExecuteCommand()
		{
			// Returns before the try block when unavailable, so no synchronization, jog or render
			// happens in that case.
			if (CanExecute == false)
			{
				return;
			}

			try
			{
				if (ProgrammingContext.IsKrlViewActive == false)
				{
					ExecuteOnStatement();
				}
				else
				{
					ExecuteOnKrl();
				}
			}
			finally
			{
				// These three steps run even if the view-specific action throws, so partial
				// changes are still synchronized, jogged to and redrawn. The exception then
				// propagates.
				IoC.Get<IAutomaticProgramSynchronization>().RequestSynchronization();
				JogToSelectedPosition();
				RenderService.RequestRender();
			}
		}

		private void OnSelectionChanged(object sender, EventArgs e)
		{
			RaiseCanExecuteChanged();
		}

		private void OnSimulationStateChanged(object sender, SimulationStateChangedEventArgs e)
		{
			RaiseCanExecuteChanged();
		}

		private void OnKrlTeachContextChanged(object sender, EventArgs e)
		{
			RaiseCanExecuteChanged();
		}

		private void OnStatementTeachContextChanged(object sender, EventArgs e)
		{
			RaiseCanExecuteChanged();
		}

		private void OnIsKrlViewActiveChanged(object sender, EventArgs e)
		{
			RaiseCanExecuteChanged();
		}

		/// <summary>
		/// Calls the service each time; this class keeps no target.
		/// </summary>
		private IRobotTcpManipulationTarget EnsureTarget(IRobotController robotController)
		{
			return IoC.Get<ITranslationRotationService>().CreateRobotManipulationTarget(robotController);
		}

		protected abstract void ExecuteOnKrl();

		protected abstract void ExecuteOnStatement();

		protected abstract bool CanExecuteOnStatement();

		protected abstract bool CanExecuteOnKrl();

		/// <summary>
		/// Returns null when there is no active scope, when the index is negative (such as -1), or
		/// when the statement at that index is not a T. An index past the end is not checked here.
		/// </summary>
		protected T GetActiveStatement<T>() where T : class, ILanviTixStatement
		{
			if (StatementTeachContext.ActiveScope == null)
			{
				return null;
			}

			var activeStatementIndex = StatementTeachContext.ActiveStatementIndex;
			if (activeStatementIndex < 0)
			{
				return null;
			}

			return StatementTeachContext.ActiveScope.Statements[activeStatementIndex] as T;
		}
	}
}
