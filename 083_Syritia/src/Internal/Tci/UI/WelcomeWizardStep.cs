using System;
using System.Diagnostics;
using System.Resources;
using System.Windows.Forms;
using Syritia.Fdt.Container;
using Syritia.Tci.FdtConnector.XmlWrapper;
using Syritia.Tci.UI;
using Syritia.Tci.UI.Controls;

namespace Syritia.Internal.Tci.UI
{
    /// <summary>
    /// Represents the WelcomeWizardStep
    /// </summary>
    public class WelcomeWizardStep : AbstractWizardStep, IAbstractWizardStep
    {
        #region Private readonly fields

        /// <summary>
        /// Left control of the Tci import Wizard
        /// </summary>
        private readonly ProjectViewControl projectViewControl;

        /// <summary>
        /// Welcome control of Tci import wizard
        /// </summary>
        private readonly WelcomeControl welcomeControl = new WelcomeControl();

        /// <summary>
        /// Invocation interface
        /// </summary>
        private readonly IInvocationInterface invocationInterface;

        #endregion Private readonly fields

        #region Public properties

        /// <summary>
        /// Gets Left control
        /// </summary>
        public Control LeftControl
        {
            get
            {
                return projectViewControl;
            }
        }

        /// <summary>
        /// Gets Right control
        /// </summary>
        public Control RightControl
        {
            get
            {
                return welcomeControl;
            }
        }

        #endregion Public properties

        /// <summary>
        /// WelcomeWizardStep contructor
        /// </summary>
        /// <param name="resourceManager">Access to resource file for reading localized resources</param>
        /// <param name="projectViewControl">Left control</param>
        /// <param name="invocationInterface">Invocation interface</param>
        public WelcomeWizardStep(ResourceManager resourceManager, ProjectViewControl projectViewControl,  IInvocationInterface invocationInterface)
            : base(resourceManager)
        {
            // As the first step it offers Next but never Back.
            canExecuteNextStep = true;
            canExecutePreviousStep = false;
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

            // Filled from the invocation data before the description is set.
            welcomeControl.Initialize(this.invocationInterface);
            
            string descriptionTitle = this.resourceManager.GetString("WelcomeWizardStep_DescriptionTitle");
            string descriptionText =  this.resourceManager.GetString("WelcomeWizardStep_DescriptionText");
            
            Initialize(descriptionTitle, descriptionText);

            
            // The project view is shared by all steps and is initialized once, by this first step.
            this.projectViewControl.Initialize(this.resourceManager, this.invocationInterface);
        }

        #region Public methods

        /// <summary>
        /// Enter wizard step
        /// </summary>
        /// <param name="isGoBackExecution">Is go back execution</param>
        public override void EnterWizardStep(bool isGoBackExecution)
        {
            // The left and right controls are shared with other steps, so each entry re-enables
            // them and brings them to the front.
            EnableControl(projectViewControl);
            EnableControl(welcomeControl);
            projectViewControl.BringToFront();
            welcomeControl.BringToFront();
            projectViewControl.UpdateTree(null, null, true);
        }

        /// <summary>
        /// Execute the next wizard step - trigger event to go to next wizard step
        /// </summary>
        public override void ExecuteNext()
        {
            // Raises WizardStepCompleted, which the wizard answers by entering the select-mode
            // step.
            OnWizardStepCompleted();
        }

        /// <summary>
        /// Execute go back wizard step - trigger event to go to previous step
        /// </summary>
        public override void ExecuteGoBack()
        {
            OnGoingToPreviousWizardStep();
        }

        #endregion Public methods
    }
}
