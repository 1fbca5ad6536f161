/*
 * Toggles whether the one selected inspection plan runs after code generation, keeping at most one
 * plan flagged and storing that choice in the user configuration. The command is enabled only when
 * the wizard has plans, exactly one plan is selected in the management view model and no plan is
 * running. Execution clears the run and prevent-deployment flags on every wizard plan, then sets
 * the selected plan's run flag to the opposite of its old value. Finally it overwrites the
 * configuration with a list holding that plan, or with an empty list when the flag was switched
 * off.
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
  /// Command to set an inspection run to the selected after code generation
  /// </summary>
  public class SetPlanRunsAfterCodeGenerationCommand : ParameterlessCommandBase
  {
    private readonly Lazy<IManagementViewModel> managementViewModelLazy;

    private readonly IUserConfigAccess userConfigAccess;

    private readonly Lazy<IWizardViewModel> wizardViewModelLazy;

    public SetPlanRunsAfterCodeGenerationCommand([NotNull] Lazy<IWizardViewModel> wizardViewModelLazy,
      [NotNull] Lazy<IManagementViewModel> managementViewModelLazy,
      [NotNull] IUserConfigAccess userConfigAccess)
    {
      this.wizardViewModelLazy = wizardViewModelLazy ?? throw new ArgumentNullException(nameof(wizardViewModelLazy));
      this.managementViewModelLazy = managementViewModelLazy ?? throw new ArgumentNullException(nameof(managementViewModelLazy));
      this.userConfigAccess = userConfigAccess ?? throw new ArgumentNullException(nameof(userConfigAccess));
    }

    #region ParameterlessCommandBase

    public override bool CanExecute()
    {
      var wizardViewModel = this.wizardViewModelLazy.Value;
      if (wizardViewModel == null)
      {
        return false;
      }

      var managementViewModel = this.managementViewModelLazy.Value;
      if (managementViewModel == null)
      {
        return false;
      }

      if (wizardViewModel.InspectionPlanAdapters == null)
      {
        return false;
      }

      // Exactly one selection is required because Execute acts on the first selected adapter only.
      if (wizardViewModel.InspectionPlanAdapters.Any() && managementViewModel.SelectedInspectionPlanAdapters.Count() == 1)
      {
        return !wizardViewModel.InspectionPlanAdapters.Any(ipa => ipa.IsRunning);
      }

      return false;
    }

    public override void Execute()
    {
      var selectedInspectionPlanAdapter = this
        .managementViewModelLazy
        .Value
        .SelectedInspectionPlanAdapters
        .First();

      // Read before the reset below; after the reset every plan would look switched off.
      var currentValue = selectedInspectionPlanAdapter.RunAfterCodeGeneration;

      // Since we want to have ONE inspection run only, set all others to false
      this
        .wizardViewModelLazy
        .Value
        .InspectionPlanAdapters
        .ForEach(ipa => { ipa.RunAfterCodeGeneration = false; ipa.PreventDeployment = false; });

      // Switch value back on for selected
      selectedInspectionPlanAdapter.RunAfterCodeGeneration = !currentValue;

      // If the selected adapter is one of the wizard's adapters, its PreventDeployment was just
      // cleared by the reset, so false is stored here.
      var inspectionPlanToRun = new InspectionPlanToRun();
      inspectionPlanToRun.Identifier = selectedInspectionPlanAdapter.Identifier;
      inspectionPlanToRun.PreventsDeployment = selectedInspectionPlanAdapter.PreventDeployment;

      var codeGenerationInspectionPlans = new CodeGenerationInspectionPlans();

      // Switching off writes an empty list; for example, a plan that was on is now off and no plan
      // remains configured to run after code generation.
      if (selectedInspectionPlanAdapter.RunAfterCodeGeneration)
      {
        codeGenerationInspectionPlans.InspectionPlans.Add(inspectionPlanToRun);
      }

      this.userConfigAccess.OverwriteCodeGenerationInspectionPlans(codeGenerationInspectionPlans);
    }

    #endregion
  }
}
