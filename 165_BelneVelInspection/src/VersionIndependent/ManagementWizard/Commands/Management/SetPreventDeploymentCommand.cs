/*
 * Toggles whether the selected run-after-code-generation plan prevents deployment, and writes that
 * plan back to the user configuration. The command is enabled only when the wizard has plans,
 * exactly one is selected, nothing is running, the selected plan runs after code generation and
 * exactly one wizard plan has that flag. Execution flips the flag on the selected adapter and
 * overwrites the stored configuration with a list holding only that plan.
 */
using System;
using System.Linq;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Configuration;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;
using JetBrains.Annotations;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.Inspection.VersionIndependent.Contracts.Data.ViewModels;

namespace BelneVel.Inspection.VersionIndependent.ManagementWizard.Commands.Management
{
  /// <summary>
  /// Command to toggle whether the selected inspection plan prevents deployment
  /// </summary>
  public class SetPreventDeploymentCommand : ParameterlessCommandBase
  {
    private readonly IUserConfigAccess configAccess;

    private readonly Lazy<IManagementViewModel> managementViewModelLazy;

    private readonly Lazy<IWizardViewModel> wizardViewModelLazy;


    public SetPreventDeploymentCommand([NotNull] Lazy<IManagementViewModel> managementViewModelLazy,
      [NotNull] Lazy<IWizardViewModel> wizardViewModelLazy,
      [NotNull] IUserConfigAccess configAccess)
    {
      this.managementViewModelLazy = managementViewModelLazy ?? throw new ArgumentNullException(nameof(managementViewModelLazy));
      this.wizardViewModelLazy = wizardViewModelLazy ?? throw new ArgumentNullException(nameof(wizardViewModelLazy));
      this.configAccess = configAccess ?? throw new ArgumentNullException(nameof(configAccess));
    }

    #region ParameterlessCommandBase

    public override bool CanExecute()
    {
      var wizardViewModel = this.wizardViewModelLazy.Value;
      var managementViewModel = this.managementViewModelLazy.Value;
      if (wizardViewModel?.InspectionPlanAdapters == null || managementViewModel == null)
      {
        return false;
      }

      if (wizardViewModel.InspectionPlanAdapters.Any() && managementViewModel.SelectedInspectionPlanAdapters.Count() == 1)
      {
        // Only a plan that runs after code generation can prevent deployment; the selection is
        // read again through the same lazy instance.
        if (!wizardViewModel.InspectionPlanAdapters.Any(ipa => ipa.IsRunning) && this.managementViewModelLazy.Value.SelectedInspectionPlanAdapters.First().RunAfterCodeGeneration)
        {
          // Requiring exactly one flagged plan matches Execute, which writes a single entry; for
          // example, two flagged plans disable the command.
          var inspectionPlanAdapters = wizardViewModel.InspectionPlanAdapters.Where(ipa => ipa.RunAfterCodeGeneration);
          return inspectionPlanAdapters.Count() == 1;
        }
      }

      return false;
    }

    public override void Execute()
    {
      var selectedInspectionPlanAdapter = this.managementViewModelLazy.Value.SelectedInspectionPlanAdapters.First();

      // Flipped from the current value, so successive executions alternate between preventing and
      // allowing deployment.
      var currentValue = selectedInspectionPlanAdapter.PreventDeployment;

      // Switch value
      selectedInspectionPlanAdapter.PreventDeployment = !currentValue;

      var codeGenerationInspectionPlans = new CodeGenerationInspectionPlans();

      var inspectionPlanToRun = new InspectionPlanToRun();
      inspectionPlanToRun.Identifier = selectedInspectionPlanAdapter.Identifier;
      inspectionPlanToRun.PreventsDeployment = selectedInspectionPlanAdapter.PreventDeployment;

      // The overwrite stores only this plan, relying on CanExecute to have ensured it is the only
      // run-after-code-generation plan.
      codeGenerationInspectionPlans.InspectionPlans.Add(inspectionPlanToRun);

      this.configAccess.OverwriteCodeGenerationInspectionPlans(codeGenerationInspectionPlans);
    }

    #endregion
  }
}
