/*
 * Prepares a batch run from the configuration view model. ValidateRequirements decides whether the
 * settings are complete, MapRunnerParameters turns them into RunnerParameters, and CreateRunInfo
 * builds a localized summary. IsInspectionPlanRequired links them: a specific plan is needed
 * unless robot info is created alone or only project plans are run. In that case validation
 * demands a selected plan, mapping copies its path, and the summary names it. Mapping and summary
 * read the selected plan directly, so they rely on validation having passed first.
 */
using JetBrains.Annotations;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.Inspection.Properties;
using BelneVel.Inspection.VersionIndependent.Contracts.Data;
using BelneVel.Inspection.VersionIndependent.Contracts.Data.Enums;
using BelneVel.Inspection.VersionIndependent.Contracts.Data.ViewModels;
using BelneVel.Inspection.VersionIndependent.Contracts.Operation.BatchInspection;
using BelneVel.Inspection.VersionIndependent.ProjectInspectionBatchExecutionWizard.Enums;
using System;
using System.IO;

namespace BelneVel.Inspection.VersionIndependent.Logic.BatchInspection
{
  // ReSharper disable once UnusedType.Global
  public class BatchRunPreparer : IBatchRunPreparer
  {
    public RunnerParameters MapRunnerParameters(IBatchExecutionConfigurationViewModel batchExecutionConfigurationViewModel, string functionFolderPath)
    {
      // The project copy always goes to an Inspection folder under the system temp path. The
      // three-way CreateRobotInfo choice becomes two flags: Yes sets CreateRobotInfo, Only sets
      // CreateRobotInfoOnly, and No leaves both false. RegularExpressionMode is true only for the
      // RegularExpression pattern.
      var runnerParameters = new RunnerParameters
      {
        ProjectFolderPath = batchExecutionConfigurationViewModel.ProjectFolder,
        ProjectCopyFolderPath = Path.Combine(Path.GetTempPath(), "Inspection"),
        FunctionFolderPath = functionFolderPath,
        ReportFolderPath = batchExecutionConfigurationViewModel.ReportFolder,
        CreateRobotInfo = batchExecutionConfigurationViewModel.CreateRobotInfo == CreateRobotInfo.Yes,
        CreateRobotInfoOnly = batchExecutionConfigurationViewModel.CreateRobotInfo == CreateRobotInfo.Only,
        MaxExecutionDuration = Convert.ToInt32(batchExecutionConfigurationViewModel.MaxDurationPerStep),
        SearchMode = batchExecutionConfigurationViewModel.SelectedSearchModeInformation,
        RegularExpressionMode = batchExecutionConfigurationViewModel.SelectedSearchPattern == SearchPattern.RegularExpression,
        SearchParameter = batchExecutionConfigurationViewModel.SearchParameter
      };

      // When no plan is required, InspectionPlanFilePath stays null.
      if (this.IsInspectionPlanRequired(batchExecutionConfigurationViewModel))
      {
        runnerParameters.InspectionPlanFilePath = batchExecutionConfigurationViewModel.SelectedInspectionPlanInformation.FullPath;
      }

      return runnerParameters;
    }

    /// <summary>
    /// Returns false at the first unmet condition: a required plan not selected, an empty project
    /// or report folder, a duration below 1, or an empty search parameter in expert regex mode. A
    /// null view model throws instead.
    /// </summary>
    public bool ValidateRequirements([NotNull] IBatchExecutionConfigurationViewModel batchExecutionConfigurationViewModel)
    {
      if (batchExecutionConfigurationViewModel == null)
      {
        throw new ArgumentNullException(nameof(batchExecutionConfigurationViewModel));
      }

      if (this.IsInspectionPlanRequired(batchExecutionConfigurationViewModel) && batchExecutionConfigurationViewModel.SelectedInspectionPlanInformation == null)
      {
        return false;
      }

      if (string.IsNullOrEmpty(batchExecutionConfigurationViewModel.ProjectFolder))
      {
        return false;
      }

      if (string.IsNullOrEmpty(batchExecutionConfigurationViewModel.ReportFolder))
      {
        return false;
      }

      // For example, a duration of 0 fails and 1 passes.
      if (batchExecutionConfigurationViewModel.MaxDurationPerStep < 1)
      {
        return false;
      }

      if (RegexFieldNotEmpty(batchExecutionConfigurationViewModel))
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// True when expert mode with a regular-expression pattern has an empty search parameter, the
    /// one combination in which the parameter must be filled; ValidateRequirements then rejects the
    /// settings.
    /// </summary>
    private static bool RegexFieldNotEmpty(IBatchExecutionConfigurationViewModel batchExecutionConfigurationViewModel)
    {
      return batchExecutionConfigurationViewModel.SelectedSearchModeInformation == SearchModeInformation.Expert &&
             batchExecutionConfigurationViewModel.SelectedSearchPattern == SearchPattern.RegularExpression &&
             string.IsNullOrEmpty(batchExecutionConfigurationViewModel.SearchParameter);
    }

    /// <summary>
    /// Returns empty text for a CreateRobotInfo value that no case covers.
    /// </summary>
    public string CreateRunInfo(IBatchExecutionConfigurationViewModel batchExecutionConfigurationViewModel)
    {
      var runInfo = string.Empty;

      switch (batchExecutionConfigurationViewModel.CreateRobotInfo)
      {
        case CreateRobotInfo.No:
          // A run of project plans only names no plan; otherwise the selected plan's name is
          // formatted into the resource text.
          if (batchExecutionConfigurationViewModel.OnlyProjectPlans)
          {
            runInfo = Resources.BatchExecutionRunInfoNoRobotInfoOnlyProjectPlans;
          }
          else
          {
            var selectedInspectionPlan = batchExecutionConfigurationViewModel.SelectedInspectionPlanInformation.InspectionPlanName;
            runInfo = Resources.BatchExecutionRunInfoNoRobotInfoSpecifiedPlan.FormatInvariant(selectedInspectionPlan);
          }

          break;
        case CreateRobotInfo.Yes:
          if (batchExecutionConfigurationViewModel.OnlyProjectPlans)
          {
            runInfo = Resources.BatchExecutionRunInfoWithRobotInfoAndOnlyProjectPlans;
          }
          else
          {
            var selectedInspectionPlan = batchExecutionConfigurationViewModel.SelectedInspectionPlanInformation.InspectionPlanName;
            runInfo = Resources.BatchExecutionRunInfoWithRobotInfoSpecifiedPlan.FormatInvariant(selectedInspectionPlan);
          }

          break;
        // Robot info alone never reads OnlyProjectPlans or the selected plan.
        case CreateRobotInfo.Only:
          runInfo = Resources.BatchExecutionRunInfoWithRobotInfoOnly;
          break;
      }

      return runInfo;
    }

    /// <summary>
    /// Example: CreateRobotInfo Yes with OnlyProjectPlans false requires a plan; Only, or
    /// OnlyProjectPlans true, does not.
    /// </summary>
    private bool IsInspectionPlanRequired(IBatchExecutionConfigurationViewModel batchExecutionConfigurationViewModel)
    {
      return batchExecutionConfigurationViewModel.CreateRobotInfo != CreateRobotInfo.Only && !batchExecutionConfigurationViewModel.OnlyProjectPlans;
    }
  }
}
