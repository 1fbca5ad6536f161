using System;
using System.Resources;
using System.Windows.Forms;
using Syritia.Tci.UI.Controls;
using Syritia.Tci.FdtConnector.XmlWrapper;
using Syritia.Fdt.Container;
using IProject = Syritia.Fdt.Container.IProject;

namespace Syritia.Tci.UI
{
    /// <summary>
    /// Values start at 1, so a default-initialized field of this type holds 0, which matches
    /// neither member.
    /// </summary>
    internal enum WizardSelectingMode
    {
        EntiredProject = 1,
        SelectedPath = 2
    }

    /// <summary>
    /// The values double as indexes into the form's step list, so their order must match the order
    /// in which steps are added.
    /// </summary>
    internal enum WizardSteps
    {
        Welcome = 0,
        SelectMode,
        CommunicationSettings,
        DtmSelection,
        Finish
    }

    /// <summary>
    /// Guards attach and detach so event handlers are never added or removed twice.
    /// </summary>
    internal enum EventAttachStatus
    {
        NoEventsAttached,
        EventsAttached
    }

    internal enum ElementEditingStatus
    {
        CurrentProcessedElement,
        IncludedElement,
        UnchangedElement
    }
    
    internal enum ConfigurationState
    {
        NotConfigured,
        ConfiguredSingleSelect,
        ConfiguredMultiSelectFirstElement,
        ConfiguredMultiSelectFollowingElement
    }

    /// <summary>
    /// A step advances by raising WizardStepCompleted from ExecuteNext and goes back by raising
    /// GoingToPreviousWizardStep from ExecuteGoBack. The button-status events keep the form's Next
    /// and Previous buttons in step with CanExecuteNextStep and CanExecutePreviousStep.
    /// </summary>
    public interface IAbstractWizardStep
    {
        /// <summary>
        /// Occurs when wizard step changes the enabled state of the next button
        /// </summary>
        event System.EventHandler<ButtonEnabledStatusChangedEventArgs> NextStepButtonStatusChanging;

        /// <summary>
        /// Occurs when wizard step changes the enabled state of the previous button
        /// </summary>
        event System.EventHandler<ButtonEnabledStatusChangedEventArgs> PreviousStepButtonStatusChanging;

        /// <summary>
        /// Occurs when wizard step is completed
        /// </summary>
        event EventHandler<EventArgs> WizardStepCompleted;

        /// <summary>
        /// Occurs when going to previous wizard step
        /// </summary>
        event EventHandler<EventArgs> GoingToPreviousWizardStep;
        
        /// <summary>
        /// Left control displayed for this wizard step
        /// </summary>
        Control LeftControl { get; }

        /// <summary>
        /// Right control displayed for this wizard step
        /// </summary>
        Control RightControl { get; }

        /// <summary>
        /// Description title of this wizard step
        /// </summary>
        string DescriptionTitle { get; }

        /// <summary>
        /// Description text of this wizard step
        /// </summary>
        string DescriptionText { get; }

        /// <summary>
        /// automically determines if next button shall be enabled
        /// </summary>
        bool CanExecuteNextStep { get; }

        /// <summary>
        /// automically determines if previous button shall be enabled
        /// </summary>
        bool CanExecutePreviousStep { get; }

        /// <summary>
        /// Enter wizard step
        /// </summary>
        /// <param name="isGoBackExecution">Is go back execution</param>
        void EnterWizardStep(bool isGoBackExecution);

        /// <summary>
        /// Execute the next wizard step - trigger event to go to next wizard step
        /// </summary>
        void ExecuteNext();

        /// <summary>
        /// Execute go back wizard step - trigger event to go to previous step
        /// </summary>
        void ExecuteGoBack();
    }
}
