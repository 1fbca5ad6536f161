/*
 * Provides a command that, when executed, publishes a message asking to show a command panel for a
 * fixed action. The action's model id names the test motion simulation view model, and its apply,
 * cancel and start steps do nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.MotionSimulation.Commands
{
	/// <summary>
	/// Exported through MEF as an IActionItem with a shared creation policy, so one instance of the
	/// command serves every importer.
	/// </summary>
	[Export(typeof(IActionItem))]
	[PartCreationPolicy(CreationPolicy.Shared)]
	internal class TestMotionSimulationCommand : ActionItem
	{
		#region Public Functions

		public override void Execute()
		{
			CommandPanelAction action = new CommandPanelAction();
			EventMng.Publish(new CommandPanelShowMessage(action));
		}
		#endregion Public Functions
		class CommandPanelAction : ICommandPanelAction2
		{
			public bool ApplyAction()
			{
				return true;
			}

			public void CancelAction()
			{
			}

			public void StartAction(EventHandler<Caliburn.Micro.ResultCompletionEventArgs> completed = null)
			{
			}

			public string Title => "Test motion simulation";

			public string Description => string.Empty;

			public string ApplyButtonText => string.Empty;

			public string CancelButtonText => string.Empty;

			/// <summary>
			/// This id selects the panel content. The other text properties are empty, and both
			/// buttons report that they cannot be used.
			/// </summary>
			public string AssociatedModelId => "TestMotionSimulationViewModel";

			public string AssociatedSiteId => string.Empty;

			public List<IProperty> ActionProperties => null;

			public bool ActionFinished => false;

			public string ErrorMessage => string.Empty;

			public string CallingCommandName => nameof(TestMotionSimulationCommand);

			public bool CanApply => false;

			public bool CanCancel => false;
		}
	}
}
