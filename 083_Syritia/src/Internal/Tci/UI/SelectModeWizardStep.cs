namespace Syritia.Internal.Tci.UI
{
	using System;
	using System.Diagnostics;
	using System.Resources;
	using System.Windows.Forms;

	using Syritia.Fdt.Container;
	using Syritia.Tci.FdtConnector.XmlWrapper;
	using Syritia.Tci.UI;
	using Syritia.Tci.UI.Controls;

	/// <summary>
	/// Mode selection wizard step class.
	/// </summary>
	public class SelectModeWizardStep : AbstractWizardStep, IAbstractWizardStep
	{
		#region Fields

		private readonly IInvocationInterface invocationInterface;
		private readonly ProjectViewControl projectViewControl;
		private readonly SelectModeControl selectModeControl;

		#endregion Fields

		#region Properties

		/// <summary>
		/// Gets the project view control.
		/// </summary>
		public Control LeftControl
		{
			get { return this.projectViewControl; }
		}

		/// <summary>
		/// Gets the mode selection control.
		/// </summary>
		public Control RightControl
		{
			get { return this.selectModeControl; }
		}

		#endregion Properties

		#region Contructor / Destructor

		/// <summary>
		/// Initializes a new instance of the <see cref="SelectModeWizardStep"/> class.
		/// </summary>
		/// <param name="resourceManager">The resource manager.</param>
		/// <param name="projectViewControl">The project view control.</param>
		/// <param name="invocationInterface">The invocation interface.</param>
		public SelectModeWizardStep(ResourceManager resourceManager, ProjectViewControl projectViewControl, IInvocationInterface invocationInterface)
			: base(resourceManager)
		{
			this.canExecuteNextStep = true;
			this.canExecutePreviousStep = true;
			this.selectModeControl = new SelectModeControl();

			this.projectViewControl = projectViewControl;
			if (this.projectViewControl == null)
			{
				TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.ProjectViewControl", TraceEventType.Error);
				throw new ArgumentNullException("projectViewControl");
			}

			this.invocationInterface = invocationInterface;
			if (this.invocationInterface == null)
			{
				TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.InvocationInterface", TraceEventType.Error);
				throw new ArgumentNullException("invocationInterface");
			}

			string descriptionTitle = resourceManager.GetString("SelectModeWizardStep_DescriptionTitle");
			string descriptionText = resourceManager.GetString("SelectModeWizardStep_DescriptionText");

			// The mode control is initialized once, when the step is built, not on every entry.
			this.selectModeControl.Initialize(this.invocationInterface);
			this.Initialize(descriptionTitle, descriptionText);
		}

		#endregion Contructor / Destructor

		#region Methods

		/// <summary>
		/// Performs actions that are required if the wizard step is entered.
		/// </summary>
		/// <param name="isGoBackExecution">Indicates if the new step is entered due to a step back execution</param>
		public override void EnterWizardStep(bool isGoBackExecution)
		{
			this.EnableControl(this.projectViewControl);
			this.EnableControl(this.selectModeControl);
			this.projectViewControl.BringToFront();
			this.selectModeControl.BringToFront();
			// Passes no current item and true so the tree is redrawn for mode selection rather
			// than for one item.
			this.projectViewControl.UpdateTree(null, null, true);
		}

		/// <summary>
		/// Performs execution of the next step.
		/// </summary>
		public override void ExecuteNext()
		{
			this.SetSetupRequiringItems();
			this.OnWizardStepCompleted();
		}

		/// <summary>
		/// Performs execution of the previous step.
		/// </summary>
		public override void ExecuteGoBack()
		{
			this.OnGoingToPreviousWizardStep();
		}

		private void SetSetupRequiringItems()
		{
			// Rebuilt on every Next, so a changed mode replaces the earlier list and the later
			// steps start from it.
			this.invocationInterface.SelectedSetupRequiringItems.Clear();

			foreach (IAbstractItem item in this.invocationInterface.AllSetupRequiringItems)
			{
				// With InitializeRequiredPathOnly off, every item is taken; with it on, only
				// required or selected ones are.
				if (!this.invocationInterface.InitializeRequiredPathOnly || item.IsRequired || item.IsSelected)
				{
					// Items without a parent are never added to the list the later steps work on.
					if (item.Parent != null)
					{
						this.invocationInterface.SelectedSetupRequiringItems.Add(item);
					}
				}
			}
		}

		#endregion Methods
	}
}
