/*
 * Declares the contract for the wizard's management page. It exposes the inspection plan adapters
 * the user has selected, a reference back to the shared IWizardViewModel that holds the full
 * adapter collections, and one ICommand for each plan action: configure, add, duplicate, delete,
 * run, import, export and select all.
 */
using System.Collections.Generic;
using System.Windows.Input;
using BelneVel.Controls.Wizard.Contracts;
using BelneVel.Inspection.VersionIndependent.ManagementWizard.ViewModels.Adapters;

namespace BelneVel.Inspection.VersionIndependent.Contracts.Data.ViewModels
{
    public interface IManagementViewModel : IWizardPageViewModel
    {
        IEnumerable<InspectionPlanAdapter> SelectedInspectionPlanAdapters { get; }

        IWizardViewModel WizardViewModel { get; }

        ICommand ConfigureInspectionPlanCommand { get; }

        ICommand AddInspectionPlanCommand { get; }

        ICommand DuplicateInspectionPlanCommand { get; }

        ICommand DeleteInspectionPlansCommand { get; }

        ICommand RunInspectionPlanCommand { get; }

        ICommand ImportInspectionPlansCommand { get; }

        ICommand ExportInspectionPlansCommand { get; }

        ICommand SelectAllInspectionPlansCommand { get; }
    }
}
