using System.Collections.ObjectModel;
using System.Windows.Input;
using BelneVel.Controls.Wizard.Contracts;
using BelneVel.Inspection.VersionIndependent.ManagementWizard.ViewModels.Adapters;

namespace BelneVel.Inspection.VersionIndependent.Contracts.Data.ViewModels
{
  /// <summary>
  /// ViewModel interface for a inspection plan configuration.
  /// </summary>
  /// <seealso cref="IWizardPageViewModel" />
  public interface IConfigurationViewModel : IWizardPageViewModel
  {
    /// <summary>
    /// Gets the add inspection function command.
    /// </summary>
    ICommand AddInspectionFunctionCommand { get; }

    /// <summary>
    /// Gets or sets the description display filter.
    /// </summary>
    /// <value>The description display filter.</value>
    IDisplayFilter DescriptionDisplayFilter { get; }

    /// <summary>
    /// Gets the display filter adapters.
    /// </summary>
    /// <value>The display filter adapters.</value>
    ObservableCollection<IDisplayFilter> DisplayFilterAdapters { get; }

    /// <summary>
    /// Gets the duplicate inspection step command.
    /// </summary>
    ICommand DuplicateInspectionStepCommand { get; }

    /// <summary>
    /// Gets or sets the inspection plan.
    /// </summary>
    InspectionPlanAdapter InspectionPlan { get; set; }

    /// <summary>
    /// Gets the move s inspection step command.
    /// </summary>
    ICommand MoveInspectionStepCommand { get; }

    /// <summary>
    /// Gets the navigate back command.
    /// </summary>
    ICommand NavigateBackCommand { get; }

    /// <summary>
    /// Gets the remove inspection step command.
    /// </summary>
    ICommand RemoveInspectionStepCommand { get; }

    /// <summary>
    /// Gets the save inspection plan command.
    /// </summary>
    ICommand SaveInspectionPlanCommand { get; }

    /// <summary>
    /// Gets or sets the selected inspection function.
    /// </summary>
    /// <value>The selected inspection function.</value>
    InspectionFunctionAdapter SelectedInspectionFunction { get; set; }

    /// <summary>
    /// Gets or sets the selected inspection step.
    /// </summary>
    /// <value>The selected inspection step.</value>
    InspectionStepAdapter SelectedInspectionStep { get; set; }

    /// <summary>
    /// Gets or sets the version display filter.
    /// </summary>
    /// <value>The version display filter.</value>
    IDisplayFilter VersionDisplayFilter { get; }

    /// <summary>
    /// Gets or sets the wizard view model.
    /// </summary>
    /// <value>The wizard view model.</value>
    IWizardViewModel WizardViewModel { get; }

    /// <summary>
    /// The only plain flag here. Apart from this, only the plan and the selections are settable.
    /// </summary>
    bool CanDoCancel { get; set; }
  }
}
