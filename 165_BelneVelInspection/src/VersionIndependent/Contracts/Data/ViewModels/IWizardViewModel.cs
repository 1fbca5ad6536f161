/*
 * Holds the state that the wizard pages share: observable collections of function and plan
 * adapters for binding, the content switching wizard used for navigation, a settable inspection
 * plans folder path, and a command to load inspection plans.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using BelneVel.Inspection.VersionIndependent.ManagementWizard.ViewModels.Adapters;

namespace BelneVel.Inspection.VersionIndependent.Contracts.Data.ViewModels
{
    public interface IWizardViewModel
    {
        ObservableCollection<InspectionFunctionAdapter> InspectionFunctionAdapters { get; }

        ObservableCollection<InspectionPlanAdapter> InspectionPlanAdapters { get; }

        Contracts.Views.IContentSwitchingWizard Wizard { get; }

        ICommand LoadInspectionPlansCommand { get; }

        string InspectionPlansFolder { get; set; }
    }
}
