namespace Syritia.Internal.Tci.UI
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Resources;
	using System.Windows.Forms;

	using Syritia.Fdt.Container;
	using Syritia.Tci.FdtConnector;
	using Syritia.Tci.FdtConnector.XmlWrapper;
	using Syritia.Tci.UI;
	using Syritia.Tci.UI.Controls;

	/// <summary>
	/// Communication settings wizard step class.
	/// </summary>
	public class CommunicationSettingsWizardStep : AbstractWizardStep, IAbstractWizardStep
	{
		#region Fields

		private readonly ProjectViewControl projectViewControl;
		private readonly CommunicationSettingsControl communicationSettingsControl;
		private readonly IInvocationInterface invocationInterface;
		private readonly IProject project;

		private EventAttachStatus communicationSettingsControlEventsAttachStatus;
		private bool wizardStepExecutedBefore;
		private bool useTciCommDtmByDefault;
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
		/// Gets the communication settings control.
		/// </summary>
		public Control RightControl
		{
			get { return this.communicationSettingsControl; }
		}

		#endregion Properties

		#region Contructor / Destructor

		/// <summary>
		/// Initializes a new instance of the <see cref="CommunicationSettingsWizardStep"/> class.
		/// </summary>
		/// <param name="resourceManager">The resource manager.</param>
		/// <param name="projectViewControl">The project view control.</param>
		/// <param name="invocationInterface">The invocation interface.</param>
		/// <param name="project">An instance of the <see cref="IProject">IProject</see> type that represents the FDT project.</param>
		public CommunicationSettingsWizardStep(ResourceManager resourceManager, ProjectViewControl projectViewControl, IInvocationInterface invocationInterface, IProject project, bool useTciCommDtmByDefault)
			: base(resourceManager)
		{
			this.canExecuteNextStep = false;
			this.canExecutePreviousStep = true;
			this.communicationSettingsControl = new CommunicationSettingsControl();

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

			this.project = project;
			if (this.project == null)
			{
				TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.Project", TraceEventType.Error);
				throw new ArgumentNullException("project");
			}

			//Set if the wizard is to be skipped
			this.useTciCommDtmByDefault = useTciCommDtmByDefault;
			
			string descriptionTitle = resourceManager.GetString("CommunicationSettingsWizardStep_DescriptionTitle");
			string descriptionText = resourceManager.GetString("CommunicationSettingsWizardStep_DescriptionText");
			this.Initialize(descriptionTitle, descriptionText);

			this.AttachCommunicationSettingsControlEvents();
		}

		#endregion Contructor / Destructor

		#region Methods

		/// <summary>
		/// Performs actions that are required if the wizard step is entered.
		/// </summary>
		/// <param name="isGoBackExecution">Indicates if the new step is entered due to a step back execution</param>
		public override void EnterWizardStep(bool isGoBackExecution)
		{
			// The step is shown when a sub system still needs setup, when it was shown before (so
			// going back returns to it), or when the invocation forces it; otherwise it passes
			// straight through in the direction of travel.
			if (this.IsCommunicationDtmSelectionRequired() || this.wizardStepExecutedBefore || this.invocationInterface.ForceSetupOfCommunicationDtm)
			{
				IList<IAbstractItem> followingSubSystemItems = null;
				bool communicationDtmPreSelected = false;
				bool isTciCommDtmCatalogue = false;
				// get following subsystems
				if (this.invocationInterface.SubSystemList != null && this.invocationInterface.SubSystemList.SubSystemItems != null)
				{
					IList<ISubSystemItem> allSubSystems = this.invocationInterface.SubSystemList.SubSystemItems;

					followingSubSystemItems = new List<IAbstractItem>(allSubSystems.Count);
					// Index 0 is the sub system configured here; only the items after it are
					// collected, so they can be shown as following it in the tree.
					for (int index = 1; index < allSubSystems.Count; index++)
					{
						followingSubSystemItems.Add(allSubSystems[index]);
					}
				}
				// SubSystemItems is used here without the null check above, so a null list or an
				// empty list throws at this point.
				if (this.invocationInterface.SubSystemList.SubSystemItems[0] != null )
				{
					bool enableNextStep;

					//Check whether DtmProxy already is selected, meaning it was once inserted before
					if (this.invocationInterface.SubSystemList.SubSystemItems[0].SelectedDtmProxy != null)
					{
						enableNextStep = true;
						// A selected proxy that is not a catalog object counts as already
						// configured, and the step is skipped further down.
						if(!this.invocationInterface.SubSystemList.SubSystemItems[0].SelectedDtmProxy.IsCatalogObject)
						{
							isTciCommDtmCatalogue = true;
						}
					}
					//Handle TCI (Communication) Conformance Class, use the TciCommDTM if it is available
					else if(this.invocationInterface.ConformanceClass.ConformanceClassType == ConformanceClassEnumT.TciCommunication && this.invocationInterface.TciCommDtmProxy != null)
					{
						//Set TciCommDtm
						this.invocationInterface.SubSystemList.SubSystemItems[0].SelectedDtmProxy = this.invocationInterface.TciCommDtmProxy;
						communicationDtmPreSelected = true;

						//Update projectViewControl
						this.projectViewControl.UpdateTree(this.invocationInterface.SubSystemList.SubSystemItems[0], followingSubSystemItems);

						enableNextStep = true;
					}
					else
					{
						this.communicationSettingsControl.Initialize(this.invocationInterface);
						enableNextStep = false;
					}

					this.OnNextStepButtonStatusChanging(enableNextStep);
				}

				// Set before the skip below, so a later entry, for example going back, always
				// reaches the checks below again.
				this.wizardStepExecutedBefore = true;

				//Skip the wizard if the TciCommDtm is pre-selected and the default setting is to useTciCommDtm or if the selected communication DTM is not a catalogue object
				if ((this.useTciCommDtmByDefault && communicationDtmPreSelected) || isTciCommDtmCatalogue)
				{
					if (isGoBackExecution)
					{
						this.OnGoingToPreviousWizardStep();
					}
					else
					{
						this.OnWizardStepCompleted();
					}
				}
				else
				{
					this.communicationSettingsControl.Initialize(this.invocationInterface);

					this.EnableControl(this.projectViewControl);
					this.EnableControl(this.communicationSettingsControl);
					this.projectViewControl.BringToFront();
					this.communicationSettingsControl.BringToFront();
					this.projectViewControl.UpdateTree(this.invocationInterface.SubSystemList.SubSystemItems[0], followingSubSystemItems);
				}
			}
			else
			{
				if (isGoBackExecution)
				{
					this.OnGoingToPreviousWizardStep();
				}
				else
				{
					this.OnWizardStepCompleted();
				}
			}
		}

		/// <summary>
		/// Performs execution of the next step.
		/// </summary>
		public override void ExecuteNext()
		{
			// The driver chosen for the first sub system must be copied to the others before the
			// step completes.
			this.SetAllRequiredCommunicationDtm();
			this.OnWizardStepCompleted();
		}

		/// <summary>
		/// Performs execution of the previous step.
		/// </summary>
		public override void ExecuteGoBack()
		{
			this.OnGoingToPreviousWizardStep();
		}

		private bool IsCommunicationDtmSelectionRequired()
		{
			bool isCommunicationDtmSelectionRequired = false;

			foreach (IAbstractItem currentItem in this.invocationInterface.AllSetupRequiringItems)
			{
				if(currentItem is ISubSystemItem)
				{
					isCommunicationDtmSelectionRequired = true;
					break;
				}
			}

			return isCommunicationDtmSelectionRequired;
		}

		/// <summary>
		/// Copies the first sub system's proxy to every following non-null sub system, null
		/// included; a null first item leaves them unchanged.
		/// </summary>
		private void SetAllRequiredCommunicationDtm()
		{
			IList<ISubSystemItem> allSubSystems = this.invocationInterface.SubSystemList.SubSystemItems;
			if (allSubSystems != null)
			{
				ISubSystemItem subSystem = allSubSystems[0];
				if (subSystem != null)
				{
					// the dtm of the first sub system is used for all other sub systems 
					for (int index = 1; index < allSubSystems.Count; index++)
					{
						ISubSystemItem currentSubSystem = allSubSystems[index];
						if (currentSubSystem != null)
						{
							currentSubSystem.SelectedDtmProxy = subSystem.SelectedDtmProxy;
						}
					}
				}
			}
		}

		#region Events

		private void AttachCommunicationSettingsControlEvents()
		{
			// The status flag keeps the handler from being attached twice if this is called again.
			if (this.communicationSettingsControlEventsAttachStatus == EventAttachStatus.NoEventsAttached)
			{
				this.communicationSettingsControl.SelectedDtmProxyChanged += new EventHandler<SelectionInformationChangedEventArgs>(this.communicationSettingsControl_SelectedDtmProxyChanged);
				this.communicationSettingsControlEventsAttachStatus = EventAttachStatus.EventsAttached;
			}
		}

		private void DetachCommunicationSettingsControlEvents()
		{
			if (this.communicationSettingsControlEventsAttachStatus == EventAttachStatus.EventsAttached)
			{
				this.communicationSettingsControl.SelectedDtmProxyChanged -= new EventHandler<SelectionInformationChangedEventArgs>(this.communicationSettingsControl_SelectedDtmProxyChanged);
				this.communicationSettingsControlEventsAttachStatus = EventAttachStatus.NoEventsAttached;
			}
		}

		private void communicationSettingsControl_SelectedDtmProxyChanged(object sender, SelectionInformationChangedEventArgs e)
		{
			bool enableNextStep;
			// Clearing the selection disables Next but leaves the proxy that was stored earlier on
			// the first sub system.
			if (e.SelectedDtmProxy != null)
			{
				this.invocationInterface.SubSystemList.SubSystemItems[0].SelectedDtmProxy = e.SelectedDtmProxy;
				enableNextStep = true;
			}
			else
			{
				enableNextStep = false;
			}

			// Copied on every selection change, whether or not a proxy is selected.
			this.invocationInterface.UseCommunicationServer = this.communicationSettingsControl.UseCommunicationServer;

			this.OnNextStepButtonStatusChanging(enableNextStep);
		}

		#endregion Events

		#endregion Methods
	}
}
