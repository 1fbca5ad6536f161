/*
 * Removes the selected custom position from the active inline-form motion statement and is
 * exported through MEF as one shared action item. The enable check and the execution find the
 * position the same way. The active statement must be an InlineFormMotionStatement whose inline
 * form implements ICustomPositionHandler, and the IPositionFrame selected in the selection manager
 * must be a custom point. After removal, the statement and then its last remaining custom point,
 * if there is one, are selected. KRL modules are not served: CanExecuteOnKrl returns false and
 * ExecuteOnKrl does nothing.
 */
using System.ComponentModel.Composition;
using System.Linq;
using TelveVo.UX.Shared;
using TelveVo.Create3D;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Programs;
using LanviTix.Programming.TechnologyCore.Statements;
using LanviTix.Programming.TechnologyCore.Properties;
using Landalia.TechnologyCore;

namespace LanviTix.Programming.TechnologyCore.Commands
{
	[PartCreationPolicy(CreationPolicy.Shared)]
	[Export(typeof(IActionItem))]
	public class DeleteCustomPositionCommand : TeachContextCommand
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DeleteCustomPositionCommand" /> class.
		/// </summary>
		/// <param name="programmingContext">The programming context.</param>
		/// <param name="simulationControl">The simulation control.</param>
		/// <param name="renderService">The render service.</param>
		/// <param name="selectionManager">The selection manager.</param>
		[ImportingConstructor]
		public DeleteCustomPositionCommand(IProgrammingContext programmingContext,
			ISimulationControl simulationControl,
			IRenderService renderService,
			ISelectionManager selectionManager)
			: base(programmingContext, selectionManager, simulationControl, renderService,
				  "DeleteCustomPositionCommand", Resources.DeleteCustomPosition, "rDelete")
		{
		}

		/// <summary>
		/// Builds a new instance for the given context that reuses this instance's simulation
		/// control, render service and selection manager.
		/// </summary>
		public override IProgrammingActionItem CreateForContext(IProgrammingContext programmingContext)
		{
			return new DeleteCustomPositionCommand(programmingContext, SimulationControl, RenderService, SelectionManager);
		}

		protected override bool CanExecuteOnStatement()
		{
			// A read-only program manager disables the command. A null program manager falls back
			// to false through ?? and so counts as writable.
			if (ProgrammingContext.ActiveProgramManager?.IsReadOnly ?? false)
			{
				return false;
			}

			// The handler must also allow removal of the frame, identified by its name.
			return TryGetCustomPosition(out var positionHandler, out var customPositionFrame)
				   && positionHandler.CanRemove(customPositionFrame.Name);
		}

		protected override void ExecuteOnKrl()
		{
		}

		protected override void ExecuteOnStatement()
		{
			InlineFormMotionStatement inlineFormMotionStatement
				= GetActiveStatement<InlineFormMotionStatement>();

			// The statement is fetched once and passed on, so removal and the later reselection
			// act on the same statement.
			if (TryGetCustomPosition(inlineFormMotionStatement
					, out var positionHandler
					, out var customPositionFrame))
			{
				positionHandler.RemovePosition(customPositionFrame.Name);

				// Select last custom point
				SelectLastCustomPosition(inlineFormMotionStatement);
			}
		}

		protected override bool CanExecuteOnKrl()
		{
			return false;
		}

		private bool TryGetCustomPosition(
			out ICustomPositionHandler positionHandler,
			out IPositionFrame customPositionFrame)
		{
			InlineFormMotionStatement inlineFormMotionStatement = GetActiveStatement<InlineFormMotionStatement>();
			return TryGetCustomPosition(
				inlineFormMotionStatement,
				out positionHandler,
				out customPositionFrame);
		}


		/// <summary>
		/// Sets both out values on every path, leaving null whatever was not reached. It returns
		/// true only when a selected frame exists and is a custom point. For example, a selected
		/// frame that is not a custom point gives false with both outs filled.
		/// </summary>
		private bool TryGetCustomPosition(
			InlineFormMotionStatement inlineFormMotionStatement,
			out ICustomPositionHandler positionHandler,
			out IPositionFrame customPositionFrame)
		{
			if (inlineFormMotionStatement == null)
			{
				positionHandler = null;
				customPositionFrame = null;
				return false;
			}

			positionHandler = inlineFormMotionStatement.InlineForm as ICustomPositionHandler;
			if (positionHandler == null)
			{
				customPositionFrame = null;
				return false;
			}

			customPositionFrame = SelectionManager.GetSelected<IPositionFrame>();
			return customPositionFrame != null && customPositionFrame.IsCustomPoint();
		}

		private void SelectLastCustomPosition(InlineFormMotionStatement inlineFormMotionStatement)
		{
			// LastOrDefault gives null when no custom points remain, and then the selection is
			// left unchanged.
			IPositionFrame lastCustomPoint = inlineFormMotionStatement.GetCustomPoints().LastOrDefault();
			if (lastCustomPoint != null)
			{
				// Selects the owning statement first and then the last custom point.
				SelectionManager.SetSelection(inlineFormMotionStatement);
				SelectionManager.SetSelection(lastCustomPoint);
			}
		}
	}
}
