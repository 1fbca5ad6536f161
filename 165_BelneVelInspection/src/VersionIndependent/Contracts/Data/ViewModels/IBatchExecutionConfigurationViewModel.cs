using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using BelneVel.Controls.Wizard.Contracts;
using BelneVel.Inspection.VersionIndependent.Contracts.Data.Enums;
using BelneVel.Inspection.VersionIndependent.ProjectInspectionBatchExecutionWizard.Enums;

namespace BelneVel.Inspection.VersionIndependent.Contracts.Data.ViewModels
{
  /// <summary>
  /// Interface for ViewModel BatchExecution.
  /// </summary>
  /// <seealso cref="IWizardPageViewModel" />
  /// <seealso cref="System.ComponentModel.INotifyDataErrorInfo" />
  public interface IBatchExecutionConfigurationViewModel : IWizardPageViewModel, INotifyDataErrorInfo
  {
    /// <summary>
    /// Through INotifyDataErrorInfo, validation errors on these settings surface via GetErrors and
    /// ErrorsChanged.
    /// </summary>
    BatchExecutionType BatchExecutionType { get; set; }

    /// <summary>
    /// No, Yes or Only, each with a localized label. No is 0 and therefore the default.
    /// </summary>
    CreateRobotInfo CreateRobotInfo { get; set; }

    /// <summary>
    /// The selected inspection plan information.
    /// </summary>
    InspectionPlanInformation SelectedInspectionPlanInformation { get; set; }

    /// <summary>
    /// The inspection plan info models.
    /// </summary>
    IList<InspectionPlanInformation> InspectionPlanInformation { get; }

    /// <summary>
    /// Gets the load project inspection plans command.
    /// </summary>
    ICommand LoadBatchExecutionInspectionPlansCommand { get; }

    /// <summary>
    /// Gets or sets the max. duration per step value.
    /// </summary>
    uint MaxDurationPerStep { get; set; }

    bool OnlyProjectPlans { get; set; }

    /// <summary>
    /// Gets or sets the project folder.
    /// </summary>
    string ProjectFolder { get; set; }

    /// <summary>
    /// Gets or sets the report folder.
    /// </summary>
    string ReportFolder { get; set; }

    /// <summary>
    /// Gets or sets the selected search mode information.
    /// </summary>
    SearchModeInformation SelectedSearchModeInformation { get; set; }

    /// <summary>
    /// Gets or sets the selected search pattern.
    /// </summary>
    SearchPattern SelectedSearchPattern { get; set; }

    /// <summary>
    /// Gets or sets the search parameter.
    /// </summary>
    string SearchParameter { get; set; }

    /// <summary>
    /// Gets the run batch execution command.
    /// </summary>
    ICommand RunBatchExecutionCommand { get; }

    /// <summary>
    /// Gets the select path command.
    /// </summary>
    ICommand SelectPathCommand { get; }
  }
}
