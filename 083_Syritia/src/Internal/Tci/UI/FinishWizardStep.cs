namespace Syritia.Internal.Tci.UI
{
	using System;
	using System.Diagnostics;
	using System.Resources;
	using System.Windows.Forms;

	using Syritia.Fdt.Container;
	using Syritia.Tci.UI;
	using Syritia.Tci.UI.Controls;

	/// <summary>
	/// Finish wizard step class.
	/// </summary>
	public class FinishWizardStep : AbstractWizardStep, IAbstractWizardStep
	{
		#region Fields

		private readonly ProjectViewControl projectViewControl;
		private readonly FinishControl finishControl;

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
		/// Gets the finish control.
		/// </summary>
		public Control RightControl
		{
			get { return this.finishControl; }
		}

		#endregion Properties

		#region Contructor / Destructor

		/// <summary>
		/// Initializes a new instance of the <see cref="FinishWizardStep"/> class.
		/// </summary>
		/// <param name="resourceManager">The resource manager.</param>
		/// <param name="projectViewControl">The project view control.</param>
		public FinishWizardStep(ResourceManager resourceManager, ProjectViewControl projectViewControl)
			: base(resourceManager)
		{
			// Next stays off until the base step or the control enables it.
			this.canExecuteNextStep = false;
			this.canExecutePreviousStep = true;
			this.finishControl = new FinishControl();
			this.projectViewControl = projectViewControl;
			if (this.projectViewControl == null)
			{
				TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.ProjectViewControl", TraceEventType.Error);
				throw new ArgumentNullException("projectViewControl");
			}

			string descriptionTitle = resourceManager.GetString("FinishWizardStep_DescriptionTitle");
			string descriptionText = resourceManager.GetString("FinishWizardStep_DescriptionText");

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
			// Only the controls are shown; the tree is left as the earlier steps set it.
			this.EnableControl(this.projectViewControl);
			this.EnableControl(this.finishControl);
			this.projectViewControl.BringToFront();
			this.finishControl.BringToFront();
		}

		/// <summary>
		/// Performs execution of the next step.
		/// </summary>
		public override void ExecuteNext()
		{
			this.OnWizardStepCompleted();
		}

		/// <summary>
		/// Performs execution of the previous step.
		/// </summary>
		public override void ExecuteGoBack()
		{
			this.OnGoingToPreviousWizardStep();
		}

		#endregion Methods
	}
}
