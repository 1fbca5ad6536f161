/*
 * Provides a ribbon checkbox that turns trace recording on and off by broadcasting enable or
 * disable messages through a shared messenger. It is exported as one shared instance. Setting
 * IsChecked routes through Execute, while UpdateIsChecked only syncs the displayed state and sends
 * no message. Simulation start and reset events toggle whether the checkbox can be used and swap
 * its tooltip text.
 */
using Caliburn.Micro;
using Landalia.Trace.Core;
using CommunityToolkit.Mvvm.Messaging;
using System.ComponentModel.Composition;
using System.Windows;
using TelveVo.Create3D;
using TelveVo.Create3D.Rrs;
using TelveVo.UX.Shared;

namespace LanviTix.Trace.Integration
{
	[Export(typeof(IPlugin))]
	[Export(typeof(IActionItem))]
	[Export(typeof(IDiagramCommand))]
	[PartCreationPolicy(CreationPolicy.Shared)]
	internal class TraceSwitcherCommand : ActionItem<bool>, IDiagramCommand, ICheckBoxToolCommand
	{
		private readonly IApplication application;
		private bool isChecked;

		public bool IsChecked
		{
			get => isChecked;
			set
			{
				// Only a real change triggers Execute, so assigning the same value again sends
				// nothing.
				if (isChecked != value)
				{
					Execute(value);
				}
			}
		}
		public void UpdateIsChecked(bool isChecked)
		{
			this.isChecked = isChecked;
			NotifyOfPropertyChange(nameof(IsChecked));
		}

		private readonly IMessenger messenger = Landalia.Trace.Core.Constants.Messenger;

		[ImportingConstructor]
		internal TraceSwitcherCommand([Import] IApplication application) : base("TraceSwitcherPlugin",
			Landalia.Trace.Ui.Properties.Resources.label_ribbon_group_trace_checkbox, null, null, "CheckBoxTool", false, true)
		{
			this.application = application;

			// In headless mode no action, tooltip or enable check is wired up, and Execute returns
			// early.
			if (!application.IsInHeadlessMode)
			{
				executeAction = Execute;
				ToolTipVisibility = Visibility.Visible;
				ToolTipHeader = Landalia.Trace.Ui.Properties.Resources.tooltip_traceCheckbox_header;
				ToolTipContent = Landalia.Trace.Ui.Properties.Resources.tooltip_traceCheckBox_disabledContent;
				ToolTipHeaderSeparatorVisibility = Visibility.Collapsed;
				ToolTipFooterSeparatorVisibility = Visibility.Collapsed;
				ToolSize = ToolSizingMode.FixedSmall;
				// isEnabled starts false and only the reset handler sets it true, so the checkbox
				// stays unusable until a simulation reset.
				canExecute = () => isEnabled;
			}

			application.Simulation.SimulationStarted += (sender, args) =>
			{
				isEnabled = false;
				ToolTipContent = Landalia.Trace.Ui.Properties.Resources.tooltip_traceCheckBox_disabledContent;
				NotifyOfPropertyChange(nameof(ToolTipContent));
				EvaluateCanExecute();
			};
			application.Simulation.SimulationReset += (sender, args) =>
			{
				isEnabled = true;
				ToolTipContent = Landalia.Trace.Ui.Properties.Resources.tooltip_traceCheckBox_enabledContent;
				NotifyOfPropertyChange(nameof(ToolTipContent));
				EvaluateCanExecute();
			};
		}

		public override void Execute(bool p1)
		{
			if (application.IsInHeadlessMode)
			{
				return;
			}

			// The executing and executed notifications bracket both the state change and the
			// enable or disable message.
			EventMng.Publish(new ActionItemExecutingMessage(this));
			UpdateIsChecked(p1);
			if (IsChecked)
			{
				Landalia.Trace.Core.Message.TraceEnabled.Send(messenger);
			}
			else
			{
				Landalia.Trace.Core.Message.TraceDisabled.Send(messenger);
			}

			EventMng.Publish(new ActionItemExecutedMessage(this));
		}

		public void Initialize()
		{
			// Registers this command under a diagram analysis site in the trace analyzer tab.
			var commandRegistry = IoC.Get<ICommandRegistry>();
			var uxSiteSetup = new UXSiteSetup
			{
				EntryId = Id,
				EntryCaption = Content,
				UXSiteCaption = "Trace Analyzer",
				UXSiteIdPath = "VcTabTeach/VcTraceAnalyzerPlugin",
				UXSiteType = UXSiteType.DiagramAnalysis,
			};
			commandRegistry.RegisterActionItem(this, uxSiteSetup);
		}

		public void Exit()
		{
		}

		private bool isEnabled;
	}
}
