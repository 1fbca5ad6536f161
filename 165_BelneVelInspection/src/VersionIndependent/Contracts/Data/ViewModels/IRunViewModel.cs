/*
 * Merges the wizard page, plan run, progress reporter and progress bar contracts into one run page
 * view model, and adds only a back navigation command.
 */
using System.Windows.Input;
using BelneVel.Controls.Wizard.Contracts;

namespace BelneVel.Inspection.VersionIndependent.Contracts.Data.ViewModels
{
    public interface IRunViewModel : IWizardPageViewModel, IInspectionPlanRunViewModel, IInspectionProgressReporterViewModel, IProgressViewModel
    {
        ICommand NavigateBackCommand { get; }
    }
}
