/*
 * Wizard page view model that adds a read-only CanBeJumped flag to IWizardPageViewModel.
 */
namespace BelneVel.Controls.Wizard.Contracts
{
    public interface IJumpEnabledWizardPageViewModel : IWizardPageViewModel
    {
        bool CanBeJumped { get; }
    }
}
