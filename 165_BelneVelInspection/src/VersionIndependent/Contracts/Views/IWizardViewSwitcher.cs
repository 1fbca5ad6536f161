/*
 * Moves the wizard either to its main page or to a given page view model.
 */
namespace BelneVel.Inspection.VersionIndependent.Contracts.Views
{
    public interface IWizardViewSwitcher
    {
        void NavigateToMainPage();

        void NavigateToPage(Controls.Wizard.Contracts.IWizardPageViewModel wizardPageViewModel);
    }
}
