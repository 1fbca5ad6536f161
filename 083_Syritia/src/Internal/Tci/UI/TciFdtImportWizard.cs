/*
 * Runs a five-page modal import wizard over a project. The constructor first decides whether any
 * page is needed; if so, it builds the steps, registers them with the form and wires their events.
 * The form's Next and Previous buttons call into the current step. That step raises completion or
 * go-back events, and this class answers them by activating the neighbouring page, in the order
 * welcome, select mode, communication settings, Dtm selection and finish. ShowWizard resets
 * wizardExecutionMode, blocks in ShowDialog and returns whatever the handlers left in that field.
 */
using System;
using System.Diagnostics;
using System.Resources;
using System.Windows.Forms;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using Syritia.Tci.FdtConnector;
using Syritia.Tci.FdtConnector.XmlWrapper;
using Syritia.Tci.UI;
using Syritia.Tci.UI.Controls;
using IProject = Syritia.Fdt.Container.IProject;
using GlobalVariables = Syritia.Fdt.Container.GlobalVariables;

namespace Syritia.Internal.Tci.UI
{
    /// <summary>
    /// Owns the wizard form, the shared project view and the five steps. Every step receives the
    /// same projectViewControl instance as its left pane, so that pane carries over from page to
    /// page.
    /// </summary>
    public class TciFdtImportWizard : IDisposable
    {
        #region Private constant fields

        /// <summary>
        /// Trace source for logging messages
        /// </summary>
        private static readonly TraceSource traceSource = new TraceSource("Syritia.Tci.UI", SourceLevels.Error);

        #endregion Private constant fields

        #region Private readonly fields

        /// <summary>
        /// Access to resource file for reading localized resources
        /// </summary>
        private readonly ResourceManager resourceManager;

        /// <summary>
        /// Tci import Wizard form
        /// </summary>
        private readonly TciFdtImportWizardForm wizardFormForm = new TciFdtImportWizardForm();

        /// <summary>
        /// Left control of the Tci import Wizard
        /// </summary>
        private readonly ProjectViewControl projectViewControl = new ProjectViewControl();

        /// <summary>
        /// Syritia Tci Fdt connector
        /// </summary>
        private readonly ISyritiaTciFdtConnector syritiaTciFdtConnector;

        /// <summary>
        /// Invocation interface
        /// </summary>
        private readonly IInvocationInterface invocationInterface;

        /// <summary>
        /// Welcome wizard step
        /// </summary>
        private readonly WelcomeWizardStep welcomeWizardStep;

        /// <summary>
        /// Select mode wizardstep
        /// </summary>
        private readonly SelectModeWizardStep selectModeWizardStep;

        /// <summary>
        /// Communication settings wizard step
        /// </summary>
        private readonly CommunicationSettingsWizardStep communicationSettingsWizardStep;

        /// <summary>
        /// Dtm selection wizard step
        /// </summary>
        private readonly DtmSelectionWizardStep dtmSelectionWizardStep;

        /// <summary>
        /// Finish wizard step
        /// </summary>
        private readonly FinishWizardStep finishWizardStep;

        /// <summary>
        /// Container interface
        /// </summary>
        private readonly IProject project;

        /// <summary>
        /// Whether the communication settings have to be executed
        /// </summary>
        private readonly bool executeCommunicationSettingsRequired;

        #endregion Private readonly fields

        #region Private fields

        /// <summary>
        /// Current wizard step
        /// </summary>
        private IAbstractWizardStep currentWizardStep;

        /// <summary>
        /// Events of tci wizard form attach status
        /// </summary>
        private EventAttachStatus tciWizardFormEventsAttachStatus;

        /// <summary>
        /// Events of wizard steps attach status
        /// </summary>
        private EventAttachStatus wizardStepsEventsAttachStatus;

        /// <summary>
        /// Events of current wizard step attach status
        /// </summary>
        private EventAttachStatus currentWizardStepEventsAttachStatus;

        /// <summary>
        /// WizardExecutionMode
        /// </summary>
        private WizardExecutionMode wizardExecutionMode;

        #endregion Private fields

        /// <summary>
        /// Tci fdt import wizard contructor
        /// </summary>
        /// <param name="project">Container interface</param>
        /// <param name="syritiaTciFdtConnector">Syritia Tci Fdt connector</param>
        /// <param name="invocationInterface">Invocation interface</param>
        /// <param name="vendorProductName">Vendor product name</param>
        public TciFdtImportWizard(IProject project, ISyritiaTciFdtConnector syritiaTciFdtConnector,
                           IInvocationInterface invocationInterface, string vendorProductName, bool useTciCommDtmByDefault)
        {
            // Each required argument is stored and then checked. A null argument logs its matching
            // resource key and aborts construction with ArgumentNullException.
            this.project = project;
            if (this.project == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.Project", TraceEventType.Error);
                throw new ArgumentNullException("project");
            }

            this.syritiaTciFdtConnector = syritiaTciFdtConnector;
            if (this.syritiaTciFdtConnector == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.SyritiaTciFdtConnector", TraceEventType.Error);
                throw new ArgumentNullException("syritiaTciFdtConnector");
            }

            this.invocationInterface = invocationInterface;
            if (this.invocationInterface == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.InvocationInterface", TraceEventType.Error);
                throw new ArgumentNullException("invocationInterface");
            }

            // vendorProductName is not kept in a field; it is only checked here and later passed
            // to the form's Initialize.
            if (vendorProductName == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.VendorProductName", TraceEventType.Error);
                throw new ArgumentNullException("vendorProductName");
            }

            // Localized texts come from the WizardResource table in the executing assembly, and
            // this same instance is handed to every step.
            resourceManager = new ResourceManager("Syritia.Tci.UI.WizardResource", System.Reflection.Assembly.GetExecutingAssembly());
            
            // Computed before any step exists because, together with the setup-requiring items and
            // removed proxies, it decides whether any wizard UI is built at all.
            executeCommunicationSettingsRequired = SetCommunicationDtmRequired();
            // A null list counts as empty here. When none of the three conditions holds, no step,
            // form wiring or subscription is created, and every step field stays null.
            if (executeCommunicationSettingsRequired || 
                (invocationInterface.AllSetupRequiringItems != null && invocationInterface.AllSetupRequiringItems.Count > 0) ||
                (invocationInterface.RemovedDtmProxies != null && invocationInterface.RemovedDtmProxies.Count > 0))
            {
                // All five steps share one ProjectViewControl; the welcome step's constructor
                // initializes it with the invocation interface.
                welcomeWizardStep = new WelcomeWizardStep(resourceManager, projectViewControl, invocationInterface);
                selectModeWizardStep = new SelectModeWizardStep(resourceManager, projectViewControl, this.invocationInterface);
                communicationSettingsWizardStep = new CommunicationSettingsWizardStep(resourceManager, projectViewControl, this.invocationInterface, this.project, useTciCommDtmByDefault);
                dtmSelectionWizardStep = new DtmSelectionWizardStep(resourceManager, projectViewControl, this.invocationInterface, this.syritiaTciFdtConnector);
                finishWizardStep = new FinishWizardStep(resourceManager, projectViewControl);
                // The insertion order must match the WizardSteps enum values, Welcome 0 through
                // Finish 4, because the Execute methods activate pages by casting that enum to an
                // index.
                wizardFormForm.AddWizardStep(welcomeWizardStep);
                wizardFormForm.AddWizardStep(selectModeWizardStep);
                wizardFormForm.AddWizardStep(communicationSettingsWizardStep);
                wizardFormForm.AddWizardStep(dtmSelectionWizardStep);
                wizardFormForm.AddWizardStep(finishWizardStep);
                wizardFormForm.Initialize(resourceManager, vendorProductName);
                // Event wiring happens only on this path, so a wizard that needs no pages has no
                // handlers for Dispose to detach.
                AttachTciWizardFormEvents();
                AttachWizardStepsEvents();
            }
            
        }

        /// <summary>
        /// Disposes all objects of this instance
        /// </summary>
        public void Dispose()
        {
            // Only the managed path exists; no finalizer calls Dispose(false).
            Dispose(true);
        }

        /// <summary>
        /// Disposes all objects of this instance
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            //  Release managed resources, if this method is called
            //  from Dispose()
            if (disposing)
            {
                // Unhooks the form's four button handlers. The attach-status guard makes a second
                // Dispose call do nothing.
                DetachTciWizardFormEvents();
            }
        }

        /// <summary>
        /// Show wizard
        /// </summary>
        /// <param name="mainWinHandle">Main window handle</param>
        /// <returns></returns>
        public WizardExecutionMode ShowWizard(IWin32Window mainWinHandle)
        {
            // Reset first, so every outcome that does not pass through the confirmed-cancel
            // handler reports success, including the case where no dialog is shown.
            wizardExecutionMode = WizardExecutionMode.OperationSuccessful;

            // Checked after the reset, so a null handle throws but leaves wizardExecutionMode at
            // OperationSuccessful.
            if (mainWinHandle == null)
            {
                throw new ArgumentNullException("mainWinHandle");
            }

            // Removed proxies alone do not open the dialog, although the constructor builds the
            // steps for them. The constructor's condition includes this one, so whenever this
            // branch runs the steps and their event wiring exist.
            if (executeCommunicationSettingsRequired ||
                (invocationInterface.AllSetupRequiringItems != null && invocationInterface.AllSetupRequiringItems.Count > 0))
            {
                // The first page is entered before ShowDialog because ShowDialog blocks until the
                // form closes; from then on, navigation runs entirely through event handlers.
                ExecuteWelcomeWizardStep();
                wizardFormForm.ShowDialog(mainWinHandle);
            }
            
            // OperationCancelled only if the user confirmed Cancel; the Finish button and the
            // finish step's completion both leave OperationSuccessful.
            return wizardExecutionMode;
        }

        /// <summary>
        /// Closes wizard
        /// </summary>
        private void CloseWizard()
        {
            // Closing the modal form makes ShowDialog in ShowWizard return.
            wizardFormForm.Close();
        }

        /// <summary>
        /// Execute welcome wizard step
        /// </summary>
        /// <param name="isGoBackExecution">Is go back execution</param>
        private void ExecuteWelcomeWizardStep(bool isGoBackExecution)
        {
            // Order matters here. SetCurrentWizardStep first moves the button-state subscriptions
            // to the new step, so any enable change the step raises while being entered reaches
            // the form's buttons.
            SetCurrentWizardStep(welcomeWizardStep);
            // The cast gives index 0, the first page added in the constructor.
            wizardFormForm.ActivateWizardStep((int)WizardSteps.Welcome);
            // isGoBackExecution is true only when arriving from the select mode step's go-back
            // event.
            welcomeWizardStep.EnterWizardStep(isGoBackExecution);
        }

        /// <summary>
        /// Execute welcome wizard step
        /// </summary>
        private void ExecuteWelcomeWizardStep()
        {
            // Forward entry, used by ShowWizard to open the first page.
            ExecuteWelcomeWizardStep(false);
        }

        /// <summary>
        /// Execute select mode wizard step
        /// </summary>
        /// <param name="isGoBackExecution">Is go back execution</param>
        private void ExecuteSelectModeWizardStep(bool isGoBackExecution)
        {
            // Reached forward from the welcome step, or backward from communication settings with
            // isGoBackExecution true.
            SetCurrentWizardStep(selectModeWizardStep);
            wizardFormForm.ActivateWizardStep((int)WizardSteps.SelectMode);
            selectModeWizardStep.EnterWizardStep(isGoBackExecution);
        }

        /// <summary>
        /// Execute select mode wizard step
        /// </summary>
        private void ExecuteSelectModeWizardStep()
        {
            // Called when the welcome step completes.
            ExecuteSelectModeWizardStep(false);
        }

        /// <summary>
        /// Execute communication settings wizard step
        /// </summary>
        /// <param name="isGoBackExecution">Is go back execution</param>
        private void ExecuteCommunicationSettingsWizardStep(bool isGoBackExecution)
        {
            // Reached forward from select mode, or backward from Dtm selection.
            SetCurrentWizardStep(communicationSettingsWizardStep);
            wizardFormForm.ActivateWizardStep((int)WizardSteps.CommunicationSettings);
            communicationSettingsWizardStep.EnterWizardStep(isGoBackExecution);
        }

        /// <summary>
        /// Execute communication settings wizard step
        /// </summary>
        private void ExecuteCommunicationSettingsWizardStep()
        {
            // Called when the select mode step completes.
            ExecuteCommunicationSettingsWizardStep(false);
        }

        /// <summary>
        /// Execute Dtm selection wizard step
        /// </summary>
        /// <param name="isGoBackExecution">Is go back execution</param>
        private void ExecuteDtmSelectionWizardStep(bool isGoBackExecution)
        {
            // Reached forward from communication settings, or backward from the finish step.
            SetCurrentWizardStep(dtmSelectionWizardStep);
            wizardFormForm.ActivateWizardStep((int)WizardSteps.DtmSelection);
            dtmSelectionWizardStep.EnterWizardStep(isGoBackExecution);
        }

        /// <summary>
        /// Execute Dtm selection wizard step
        /// </summary>
        private void ExecuteDtmSelectionWizardStep()
        {
            // Called when the communication settings step completes.
            ExecuteDtmSelectionWizardStep(false);
        }

        /// <summary>
        /// Execute finish wizard step
        /// </summary>
        private void ExecuteFinishWizardStep()
        {
            // There is no isGoBackExecution variant: the finish page is reached only forward, from
            // a completed Dtm selection step.
            SetCurrentWizardStep(finishWizardStep);
            // The Finish button is enabled before activation; its click handler closes the form
            // with the mode still at success.
            wizardFormForm.FinishButtonEnable = true;
            wizardFormForm.ActivateWizardStep((int)WizardSteps.Finish);
            finishWizardStep.EnterWizardStep();
        }


        /// <summary>
        /// Returns false when some project child supports one of two specific bus categories and
        /// the invocation document's own bus category parses to ProfibusDPV0Id or ProfibusDPV1Id;
        /// otherwise it returns true, including for a project without children. Example: one child
        /// with a supported category matching the first case, document version 1.0 and
        /// General.BusCategory equal to ProfibusDPV1Id gives false, and the breaks then stop both
        /// loops.
        /// </summary>
        private bool SetCommunicationDtmRequired()
        {
            // Defaults to required; only a match below can clear it.
            bool retVal = true;
            if (project.Children.Count > 0)
            {
                // The foreach casts each child to IDtmProxy, so a child of another type throws
                // InvalidCastException.
                foreach (IDtmProxy child in project.Children)
                {
                    foreach (IBusCategory busCategory in child.BusCategories)
                    {
                        // Unsupported categories are skipped without consulting the document.
                        if (busCategory.Supported)
                        {
                            // Upper-casing makes the match against the upper-case literals below
                            // independent of the letter case that ToString produces.
                            var busCategoryValue = busCategory.BusCategoryValue.ToString().ToUpper();
                            // Only these two category values are examined, and both cases run the
                            // same checks; any other supported value leaves retVal unchanged.
                            switch (busCategoryValue)
                            {
                                case "036D1497-387B-11D4-86E1-00E0987270B9":
                                    // Document version 1.0 keeps the bus category in General; any
                                    // other version string reads it from the first SubSystemList
                                    // item.
                                    if (invocationInterface.DocumentInfo.Version == "1.0")
                                    {
                                        // The Guid constructor throws FormatException for text
                                        // that is not a valid GUID and ArgumentNullException for
                                        // null.
                                        var busId = new Guid(invocationInterface.General.BusCategory);
                                        if (busId == GlobalVariables.ProfibusDPV0Id ||
                                            busId == GlobalVariables.ProfibusDPV1Id)
                                        {
                                            retVal = false;
                                        }
                                    }
                                    else
                                    {
                                        // Needs at least one subsystem item; an empty list fails
                                        // at index 0.
                                        var busId = new Guid(invocationInterface.SubSystemList.SubSystemItems[0].BusCategory);
                                        if (busId == GlobalVariables.ProfibusDPV0Id ||
                                            busId == GlobalVariables.ProfibusDPV1Id)
                                        {
                                            retVal = false;
                                        }
                                    }
                                    break;
                                case "036D1499-387B-11D4-86E1-00E0987270B9":
                                    // Same test as the previous case.
                                    if (invocationInterface.DocumentInfo.Version == "1.0")
                                    {
                                        var busId = new Guid(invocationInterface.General.BusCategory);
                                        if (busId == GlobalVariables.ProfibusDPV0Id ||
                                            busId == GlobalVariables.ProfibusDPV1Id)
                                        {
                                            retVal = false;
                                        }
                                    }
                                    else
                                    {
                                        var busId = new Guid(invocationInterface.SubSystemList.SubSystemItems[0].BusCategory);
                                        if (busId == GlobalVariables.ProfibusDPV0Id ||
                                            busId == GlobalVariables.ProfibusDPV1Id)
                                        {
                                            retVal = false;
                                        }
                                    }
                                    break;
                            }
                        }
                        // Once retVal is false it never becomes true again, so leaving the inner
                        // loop here and the outer loop below only skips work.
                        if ( retVal == false ) break;
                    }
                    if (retVal == false) break;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Sets current wizard step
        /// </summary>
        /// <param name="wizardStep">Wizard step to set as current wizard step</param>
        private void SetCurrentWizardStep(IAbstractWizardStep wizardStep)
        {
            // Rejected before any state changes, so the previous current step and its
            // subscriptions stay intact.
            if (wizardStep == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.WizardStep", TraceEventType.Error);
                throw new ArgumentNullException("wizardStep");
            }

            // Unsubscribes from the old step before the field is replaced, so the old step can no
            // longer toggle the buttons of a page it no longer shows. On the first call nothing is
            // attached yet, so the still-null field is never dereferenced.
            DetachCurrentWizardStepEvents();
            currentWizardStep = wizardStep;
            // The buttons take the new step's initial flags; later changes arrive through the
            // status events attached next.
            wizardFormForm.NextButtonEnabled = wizardStep.CanExecuteNextStep;
            wizardFormForm.PreviousButtonEnable = wizardStep.CanExecutePreviousStep;
            AttachCurrentWizardStepEvents();
        }

        /// <summary>
        /// Attaches the events of TciWizardForm
        /// </summary>
        private void AttachTciWizardFormEvents()
        {
            // The status flag prevents double subscription, which would run each handler twice per
            // click; one Next would then call ExecuteNext on two successive current steps and
            // advance two pages.
            if (tciWizardFormEventsAttachStatus == EventAttachStatus.NoEventsAttached)
            {
                wizardFormForm.NextButtonClicked += wizardFormForm_NextButtonClicked;
                wizardFormForm.PreviousButtonClicked += wizardFormForm_PreviousButtonClicked;
                wizardFormForm.FinishButtonClicked += wizardFormForm_FinishButtonClicked;
                wizardFormForm.CancelButtonClicked += wizardFormForm_CancelButtonClicked;
                tciWizardFormEventsAttachStatus = EventAttachStatus.EventsAttached;
            }
        }

        /// <summary>
        /// Detaches the events of TciWizardForm
        /// </summary>
        private void DetachTciWizardFormEvents()
        {
            // Detaching only when attached keeps repeated Dispose calls harmless.
            if (tciWizardFormEventsAttachStatus == EventAttachStatus.EventsAttached)
            {
                wizardFormForm.NextButtonClicked -= wizardFormForm_NextButtonClicked;
                wizardFormForm.PreviousButtonClicked -= wizardFormForm_PreviousButtonClicked;
                wizardFormForm.FinishButtonClicked -= wizardFormForm_FinishButtonClicked;
                wizardFormForm.CancelButtonClicked -= wizardFormForm_CancelButtonClicked;
                tciWizardFormEventsAttachStatus = EventAttachStatus.NoEventsAttached;
            }
        }

        /// <summary>
        /// Attaches the events of current wizard step
        /// </summary>
        private void AttachCurrentWizardStepEvents()
        {
            // Only the current step's button-state events move from step to step; the completion
            // and go-back events of all steps stay attached through AttachWizardStepsEvents.
            if (currentWizardStepEventsAttachStatus == EventAttachStatus.NoEventsAttached)
            {
                currentWizardStep.NextStepButtonStatusChanging += currentWizardStep_NextStepButtonStatusChanging;
                currentWizardStep.PreviousStepButtonStatusChanging += currentWizardStep_PreviousStepButtonStatusChanging;
                currentWizardStepEventsAttachStatus = EventAttachStatus.EventsAttached;
            }
        }

        /// <summary>
        /// Detaches the events of current wizard step
        /// </summary>
        private void DetachCurrentWizardStepEvents()
        {
            if (currentWizardStepEventsAttachStatus == EventAttachStatus.EventsAttached)
            {
                currentWizardStep.NextStepButtonStatusChanging -= currentWizardStep_NextStepButtonStatusChanging;
                currentWizardStep.PreviousStepButtonStatusChanging -= currentWizardStep_PreviousStepButtonStatusChanging;
                currentWizardStepEventsAttachStatus = EventAttachStatus.NoEventsAttached;
            }
        }

        /// <summary>
        /// Attaches the events of wizard steps
        /// </summary>
        private void AttachWizardStepsEvents()
        {
            // These handlers define the page chain. The welcome step has no go-back handler
            // because it is the first page, and finish completion closes the form.
            if (wizardStepsEventsAttachStatus == EventAttachStatus.NoEventsAttached)
            {
                welcomeWizardStep.WizardStepCompleted += welcomeWizardStep_WizardStepCompleted;
                selectModeWizardStep.WizardStepCompleted += selectModeWizardStep_WizardStepCompleted;
                selectModeWizardStep.GoingToPreviousWizardStep += selectModeWizardStep_GoingToPreviousWizardStep;
                communicationSettingsWizardStep.WizardStepCompleted += communicationSettingsWizardStep_WizardStepCompleted;
                communicationSettingsWizardStep.GoingToPreviousWizardStep += communicationSettingsWizardStep_GoingToPreviousWizardStep;
                dtmSelectionWizardStep.WizardStepCompleted += dtmSelectionWizardStep_WizardStepCompleted;
                dtmSelectionWizardStep.GoingToPreviousWizardStep += dtmSelectionWizardStep_GoingToPreviousWizardStep;
                finishWizardStep.WizardStepCompleted += finishWizardStep_WizardStepCompleted;
                finishWizardStep.GoingToPreviousWizardStep += finishWizardStep_GoingToPreviousWizardStep;
                wizardStepsEventsAttachStatus = EventAttachStatus.EventsAttached;
            }
        }

        /// <summary>
        /// Detaches the events of wizard steps
        /// </summary>
        private void DetachWizardStepsEvents()
        {
            // Mirrors AttachWizardStepsEvents handler for handler, so each += has its matching -=.
            if (wizardStepsEventsAttachStatus == EventAttachStatus.EventsAttached)
            {
                welcomeWizardStep.WizardStepCompleted -= welcomeWizardStep_WizardStepCompleted;
                selectModeWizardStep.WizardStepCompleted -= selectModeWizardStep_WizardStepCompleted;
                selectModeWizardStep.GoingToPreviousWizardStep -= selectModeWizardStep_GoingToPreviousWizardStep;
                communicationSettingsWizardStep.WizardStepCompleted -= communicationSettingsWizardStep_WizardStepCompleted;
                communicationSettingsWizardStep.GoingToPreviousWizardStep -= communicationSettingsWizardStep_GoingToPreviousWizardStep;
                dtmSelectionWizardStep.WizardStepCompleted -= dtmSelectionWizardStep_WizardStepCompleted;
                dtmSelectionWizardStep.GoingToPreviousWizardStep -= dtmSelectionWizardStep_GoingToPreviousWizardStep;
                finishWizardStep.WizardStepCompleted -= finishWizardStep_WizardStepCompleted;
                finishWizardStep.GoingToPreviousWizardStep -= finishWizardStep_GoingToPreviousWizardStep;
                wizardStepsEventsAttachStatus = EventAttachStatus.NoEventsAttached;
            }
        }

        /// <summary>
        /// Handles the GoingToPreviousWizardStep event of communicationSettingsWizardStep
        /// </summary>
        private void communicationSettingsWizardStep_GoingToPreviousWizardStep(object sender, EventArgs e)
        {
            // Back from communication settings lands on select mode with isGoBackExecution true.
            ExecuteSelectModeWizardStep(true);
        }

        /// <summary>
        /// Handles the WizardStepCompleted event of communicationSettingsWizardStep
        /// </summary>
        private void communicationSettingsWizardStep_WizardStepCompleted(object sender, EventArgs e)
        {
            ExecuteDtmSelectionWizardStep();
        }

        /// <summary>
        /// Handles the Change CanExecuteNextStep event of the current wizard step
        /// </summary>
        private void currentWizardStep_NextStepButtonStatusChanging(object sender, ButtonEnabledStatusChangedEventArgs e)
        {
            // Forwards the current step's request unchanged; only the current step is subscribed,
            // so inactive steps cannot change the button.
            wizardFormForm.NextButtonEnabled = e.Enabled;
        }

        /// <summary>
        /// Handles the Change CanExecutePreviousStep event of the current wizard step
        /// </summary>
        private void currentWizardStep_PreviousStepButtonStatusChanging(object sender, ButtonEnabledStatusChangedEventArgs e)
        {
            wizardFormForm.PreviousButtonEnable = e.Enabled;
        }

        /// <summary>
        /// Handles the GoingToPreviousWizardStep event of dtmSelectionWizardStep
        /// </summary>
        private void dtmSelectionWizardStep_GoingToPreviousWizardStep(object sender, EventArgs e)
        {
            ExecuteCommunicationSettingsWizardStep(true);
        }

        /// <summary>
        /// Handles the WizardStepCompleted event of dtmSelectionWizardStep
        /// </summary>
        private void dtmSelectionWizardStep_WizardStepCompleted(object sender, EventArgs e)
        {
            // Dtm selection completion moves forward to the finish page, which also enables the
            // Finish button.
            ExecuteFinishWizardStep();
        }

        /// <summary>
        /// Handles the GoingToPreviousWizardStep event of finishWizardStep
        /// </summary>
        private void finishWizardStep_GoingToPreviousWizardStep(object sender, EventArgs e)
        {
            ExecuteDtmSelectionWizardStep(true);
        }

        /// <summary>
        /// Handles the WizardStepCompleted event of finishWizardStep
        /// </summary>
        private void finishWizardStep_WizardStepCompleted(object sender, EventArgs e)
        {
            // Completion of the last step ends the dialog the same way the Finish button does,
            // keeping the success mode.
            CloseWizard();
        }

        /// <summary>
        /// Handles the GoingToPreviousWizardStep event of selectModeWizardStep
        /// </summary>
        private void selectModeWizardStep_GoingToPreviousWizardStep(object sender, EventArgs e)
        {
            // Back from select mode returns to the welcome page.
            ExecuteWelcomeWizardStep(true);
        }

        /// <summary>
        /// Handles the WizardStepCompleted event of selectModeWizardStep
        /// </summary>
        private void selectModeWizardStep_WizardStepCompleted(object sender, EventArgs e)
        {
            ExecuteCommunicationSettingsWizardStep();
        }

        /// <summary>
        /// Handles the WizardStepCompleted event of welcomeWizardStep
        /// </summary>
        private void welcomeWizardStep_WizardStepCompleted(object sender, EventArgs e)
        {
            ExecuteSelectModeWizardStep();
        }

        /// <summary>
        /// Handles the CancelButtonClicked event of wizardFormForm
        /// </summary>
        private void wizardFormForm_CancelButtonClicked(object sender, EventArgs e)
        {
            // Asks for confirmation, with Yes as the default button; answering No leaves the
            // wizard open on the same page with the mode unchanged.
            if (MessageBox.Show(resourceManager.GetString("AbortMessageText"), resourceManager.GetString("AbortMessageTitle"),
                                         MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
            {
                // Set before closing so that ShowWizard, which returns once ShowDialog ends,
                // reports the cancellation.
                wizardExecutionMode = WizardExecutionMode.OperationCancelled;
                CloseWizard();
            }
        }

        /// <summary>
        /// Handles the FinishButtonClicked event of wizardFormForm
        /// </summary>
        private void wizardFormForm_FinishButtonClicked(object sender, EventArgs e)
        {
            // Closes without touching wizardExecutionMode, so ShowWizard returns
            // OperationSuccessful.
            wizardFormForm.Close();
        }

        /// <summary>
        /// Handles the NextButtonClicked event of wizardFormForm
        /// </summary>
        private void wizardFormForm_NextButtonClicked(object sender, EventArgs e)
        {
            // The form does not navigate by itself: the current step decides, and if it raises
            // WizardStepCompleted, the matching handler activates the next page.
            currentWizardStep.ExecuteNext();
        }

        /// <summary>
        /// Handles the PreviousButtonClicked event of wizardFormForm
        /// </summary>
        private void wizardFormForm_PreviousButtonClicked(object sender, EventArgs e)
        {
            // Likewise, going back happens only if the step raises GoingToPreviousWizardStep.
            currentWizardStep.ExecuteGoBack();
        }
    }

}
