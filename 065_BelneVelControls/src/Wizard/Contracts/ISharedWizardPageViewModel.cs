namespace BelneVel.Controls.Wizard.Contracts
{
    using global::System.Collections.Generic;

    /// <summary>
    /// Defines a shared wizard page view model which is shared between wizard dockpane instances.
    /// </summary>
    public interface ISharedWizardPageViewModel : IWizardPageViewModel
    {
        /// <summary>
        /// Gets the index of the view this shared page shows in the current wizard instance.
        /// </summary>
        int GetViewIndex();
    }
}
