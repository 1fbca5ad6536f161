/*
 * Base class for one step of a wizard. Each step holds a title and a text for the hosting dialog,
 * two flags that say whether a forward or a backward move is allowed, and four events that report
 * button-state changes and moves to the next or previous step. The constructor needs a non-null
 * ResourceManager, and Initialize then supplies the description strings. The host subscribes to
 * the events, calls EnterWizardStep when the step becomes current, and calls ExecuteNext or
 * ExecuteGoBack when the user navigates. Subclasses raise the events through the protected On
 * methods.
 */
using System;
using System.Diagnostics;
using System.Resources;
using System.Windows.Forms;

using Syritia.Fdt.Container;
using Syritia.Tci.UI;

namespace Syritia.Internal.Tci.UI
{
    public abstract class AbstractWizardStep
    {
        #region Event-Handling
        #region Navigation-Buttons
        /// <summary>
        /// Each event stores its handlers in a private delegate field through explicit add/remove
        /// accessors, and the protected On methods below invoke these fields directly.
        /// </summary>
        private EventHandler<ButtonEnabledStatusChangedEventArgs> nextStepButtonStatusChanging = null;
        public event EventHandler<ButtonEnabledStatusChangedEventArgs> NextStepButtonStatusChanging
        {
            add
            {
                this.nextStepButtonStatusChanging += value;
            }
            remove
            {
                this.nextStepButtonStatusChanging -= value;
            }
        }

        private EventHandler<ButtonEnabledStatusChangedEventArgs> previousStepButtonStatusChanging = null;
        public event EventHandler<ButtonEnabledStatusChangedEventArgs> PreviousStepButtonStatusChanging
        {
            add
            {
                this.previousStepButtonStatusChanging += value;
            }
            remove
            {
                this.previousStepButtonStatusChanging -= value;
            }
        }
        #endregion
        #region Wizard-Steps
        private EventHandler<EventArgs> wizardStepCompleted = null;
        public event EventHandler<EventArgs> WizardStepCompleted
        {
            add
            {
                this.wizardStepCompleted += value;
            }
            remove
            {
                this.wizardStepCompleted -= value;
            }
        }

        private EventHandler<EventArgs> goingToPreviousWizardStep = null;
        public event EventHandler<EventArgs> GoingToPreviousWizardStep
        {
            add
            {
                this.goingToPreviousWizardStep += value;
            }
            remove
            {
                this.goingToPreviousWizardStep -= value;
            }
        }
        #endregion
        #endregion
        #region Member-Definitions
        /// <summary>
        /// One trace source is shared by every step. With SourceLevels.Error its switch passes only
        /// Error and Critical events, which is enough for the error messages written before each
        /// ArgumentNullException.
        /// </summary>
        [NonSerialized]
        internal static readonly TraceSource traceSource = new TraceSource("Syritia.Tci.FdtConnector.XmlWrapper", SourceLevels.Error);
        
        #region Localisierung / Lokalisierung
        ///<summary>
        ///Ein ResourceManager stellt die benötigten lokalisierte Informationen
        ///für die Laufzeit bereit, fall er hier gesetzt wird.
        ///</summary>
        [NonSerialized]
        internal ResourceManager resourceManager = null;
        #endregion
        private string descriptionTitle;
        private string descriptionText;
        /// <summary>
        /// Both flags start false. They are internal, so code in this assembly can set them, while
        /// other code reads them only through the public read-only properties.
        /// </summary>
        internal bool canExecuteNextStep = false;
        internal bool canExecutePreviousStep = false;
        #endregion
        #region Ctor's
        /// <summary>
        /// A null ResourceManager is logged through the shared trace source first and then rejected
        /// with ArgumentNullException, so no step object exists without one.
        /// </summary>
        protected AbstractWizardStep(ResourceManager resourceManager)
        {
            this.resourceManager = resourceManager;
            if (this.resourceManager == null)
            {
                TraceWrapper.WriteMessageToLog(AbstractWizardStep.traceSource, this.resourceManager, "ArgumentNullException.ResourceManager", TraceEventType.Error);
                throw new ArgumentNullException("resourceManager");
            }
        }
        #endregion
        #region Public Interface
        /// <summary>
        /// Each string is checked right after it is assigned. Null and empty strings are both
        /// refused with ArgumentNullException, and the text is not looked at when the title has
        /// already failed.
        /// </summary>
        internal void Initialize(string descriptionTitle, string descriptionText)
        {
            this.descriptionTitle = descriptionTitle;
            if (this.descriptionTitle == null || this.descriptionTitle.Length < 1)
            {
                TraceWrapper.WriteMessageToLog(AbstractWizardStep.traceSource, this.resourceManager, "ArgumentNullException.DescriptionTitle", TraceEventType.Error);
                throw new ArgumentNullException("descriptionTitle");
            }
            this.descriptionText = descriptionText;
            if (this.descriptionText == null || this.descriptionText.Length < 1)
            {
                TraceWrapper.WriteMessageToLog(AbstractWizardStep.traceSource, this.resourceManager, "ArgumentNullException.DescriptionText", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("descriptionText");
            }
        }

        public string DescriptionTitle
        {
            get { return this.descriptionTitle; }
        }

        public string DescriptionText
        {
            get { return this.descriptionText; }
        }

        public bool CanExecuteNextStep
        {
            get { return this.canExecuteNextStep; }
        }

        public bool CanExecutePreviousStep
        {
            get { return this.canExecutePreviousStep; }
        }

        /// <summary>
        /// The parameterless overload below always passes false for isGoBackExecution, so only
        /// callers that pass true mark an entry made by going back.
        /// </summary>
        public abstract void EnterWizardStep(bool isGoBackExecution);

        public void EnterWizardStep()
        {
            EnterWizardStep(false);
        }

        public abstract void ExecuteNext();

        public abstract void ExecuteGoBack();
        #endregion
        #region Event-Handler
        /// <summary>
        /// Each On method checks its delegate field for null, so raising an event with no
        /// subscribers does nothing. The step passes itself as sender and, for the two button
        /// events, the requested enabled state.
        /// </summary>
        protected void OnNextStepButtonStatusChanging(bool enabled)
        {
            if (this.nextStepButtonStatusChanging != null)
            {
                this.nextStepButtonStatusChanging(this, new ButtonEnabledStatusChangedEventArgs(enabled));
            }
        }

        protected void OnPreviousStepButtonStatusChanging(bool enabled)
        {
            if (this.previousStepButtonStatusChanging != null)
            {
                this.previousStepButtonStatusChanging(this, new ButtonEnabledStatusChangedEventArgs(enabled));
            }
        }

        protected void OnWizardStepCompleted()
        {
            if (this.wizardStepCompleted != null)
            {
                this.wizardStepCompleted(this, new EventArgs());
            }
        }

        protected void OnGoingToPreviousWizardStep()
        {
            if (this.goingToPreviousWizardStep != null)
            {
                this.goingToPreviousWizardStep(this, new EventArgs());
            }
        }
        #endregion
        
        /// <summary>
        /// Makes a control usable by both showing and enabling it. A null control is logged and
        /// then rejected with ArgumentNullException.
        /// </summary>
        internal void EnableControl(Control control)
        {
            if (control == null)
            {
                TraceWrapper.WriteMessageToLog(AbstractWizardStep.traceSource, this.resourceManager, "ArgumentNullException.Control", TraceEventType.Error);
                throw new ArgumentNullException("control");
            }
            control.Visible = true;  // not all controls are visible at start !
            control.Enabled = true;
        }
    }
}
