namespace BelneVel.Controls.Wizard.Contracts
{
    using global::System.ComponentModel;

    /// <inheritdoc />
    /// <summary>
    /// Defines a sub page.
    /// </summary>
    public interface IWizardSubPageViewModel : IWizardPageViewModel
    {
        /// <summary>
        /// Gets or sets the parent page view model.
        /// </summary>
        /// <value>
        /// The parent page view model.
        /// </value>
        IWizardParentPageViewModel ParentPageViewModel { get; }
    }
}
