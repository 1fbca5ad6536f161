/*
 * Deletes the inspection plans selected in the wizard after the user confirms, then repairs the
 * selection and rewrites the user configuration of plans that run after code generation. The
 * command is enabled only when at least one plan is selected and none of the selected plans is a
 * project inspection plan. Execution skips running plans and plans the provider fails to delete,
 * collecting a message for each. It removes the other plans from the wizard's adapter list,
 * selects a neighbouring plan if nothing remains selected, saves the remaining
 * run-after-code-generation plans and finally shows all collected errors in one message box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Configuration;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation.Plan;
using JetBrains.Annotations;
using BelneVel.Controls.MessageBox;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.Inspection.VersionIndependent.Contracts.Data.ViewModels;
using BelneVel.Inspection.VersionIndependent.ManagementWizard.ViewModels.Adapters;
using BelneVel.Inspection.Properties;

namespace BelneVel.Inspection.VersionIndependent.ManagementWizard.Commands.Management
{
  /// <summary>
  /// Implements the <see cref="DeleteInspectionPlansCommand" /> class.
  /// </summary>
  public class DeleteInspectionPlansCommand : ParameterlessCommandBase
  {
    #region Fields

    /// <summary>
    /// Receives the list of plans to run after code generation once the deletions are done.
    /// </summary>
    private readonly IUserConfigAccess configAccess;

    private readonly IInspectionLogger inspectionLogger;

    private readonly IInspectionPlanProvider inspectionPlanProvider;

    private readonly ILandaliaMessageBoxLauncher landaliaMessageBoxLauncher;

    private readonly Lazy<IWizardViewModel> wizardViewModelLazy;

    #endregion

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="DeleteInspectionPlansCommand"/> class.
    /// </summary>
    /// <param name="wizardViewModelLazy">The wizard view model.</param>
    /// <param name="inspectionPlanProvider">The inspection plan provider.</param>
    /// <param name="landaliaMessageBoxLauncher">The message box launcher.</param>
    /// <param name="inspectionLogger">The inspection logger.</param>
    /// <param name="configAccess">The user config access.</param>
    public DeleteInspectionPlansCommand([NotNull] Lazy<IWizardViewModel> wizardViewModelLazy,
      [NotNull] IInspectionPlanProvider inspectionPlanProvider,
      [NotNull] ILandaliaMessageBoxLauncher landaliaMessageBoxLauncher,
      [NotNull] IInspectionLogger inspectionLogger,
      [NotNull] IUserConfigAccess configAccess)
    {
      this.wizardViewModelLazy = wizardViewModelLazy ?? throw new ArgumentNullException(nameof(wizardViewModelLazy));
      this.inspectionPlanProvider = inspectionPlanProvider ?? throw new ArgumentNullException(nameof(inspectionPlanProvider));
      this.landaliaMessageBoxLauncher = landaliaMessageBoxLauncher ?? throw new ArgumentNullException(nameof(landaliaMessageBoxLauncher));
      this.inspectionLogger = inspectionLogger ?? throw new ArgumentNullException(nameof(inspectionLogger));
      this.configAccess = configAccess ?? throw new ArgumentNullException(nameof(configAccess));
    }

    #endregion

    #region ParameterlessCommandBase

    /// <summary>
    /// Determines whether this instance can execute.
    /// </summary>
    /// <returns><c>true</c> if this instance can execute; <c>false</c> otherwise.</returns>
    public override bool CanExecute()
    {
      var wizardViewModel = this.wizardViewModelLazy.Value;
      if (wizardViewModel == null)
      {
        return false;
      }

      // A selection containing even one project inspection plan disables the command, so project
      // plans cannot be deleted here.
      var inspectionPlanAdapters = wizardViewModel.InspectionPlanAdapters.Where(ipa => ipa.IsSelected).ToList();
      return inspectionPlanAdapters.Any() && inspectionPlanAdapters.All(x => !x.IsProjectInspectionPlan);
    }

    /// <summary>
    /// Executes the command.
    /// </summary>
    public override void Execute()
    {
      var wizardViewModel = this.wizardViewModelLazy.Value;

      var errorMessages = new List<string>();
      // This is the wizard's live list, so the removals below change what the wizard shows.
      var inspectionPlanAdapters = wizardViewModel.InspectionPlanAdapters;

      // Stays -1 unless at least one plan is actually deleted; it then holds the position the last
      // deleted plan had.
      var indexOfLastSelectedItem = -1;

      var selectedInspectionPlanAdapters = wizardViewModel.InspectionPlanAdapters.Where(ipa => ipa.IsSelected).ToList();
      if (selectedInspectionPlanAdapters.Any())
      {
        // Singular or plural wording is chosen by the number of selected plans; for example, a
        // single selected plan gets the single-plan title and question.
        var tempTitle = selectedInspectionPlanAdapters.Count == 1 ? Resources.InspectionPlanDeleteTitle : Resources.InspectionPlansDeleteTitle;
        var tempQuestion = selectedInspectionPlanAdapters.Count == 1 ? Resources.InspectionPlanDeleteMessage : Resources.InspectionPlansDeleteMessage;

        // Answering No returns before anything is deleted or written to the configuration.
        if (this.landaliaMessageBoxLauncher.Show(
              tempQuestion,
                tempTitle,
                LandaliaMessageBoxMessageType.Question,
                LandaliaMessageBoxButton.YesNo) == LandaliaMessageBoxResult.No)
        {
          return;
        }
      }

      foreach (var inspectionPlanAdapter in selectedInspectionPlanAdapters)
      {
        // A running plan stays in the list: a warning is logged and a localized message is
        // collected for the user.
        if (inspectionPlanAdapter.IsRunning)
        {
          this.inspectionLogger.WriteWarning("Inspection plan '{0}' could not be deleted.".FormatInvariant(inspectionPlanAdapter.InspectionPlan.Name) + " Execution of inspection plan is running.");
          errorMessages.Add(Resources.InspectionPlanDeleteErrorMessage.FormatInvariant(inspectionPlanAdapter.InspectionPlan.Name) + " " + BelneVel.InspectionCore.Properties.Resources.ExecuteInspectionRunProgress);
          continue;
        }

        // A plan is removed from the list only after the provider reports success, so plans that
        // fail to delete stay visible. The index is taken before removal, so it names the slot the
        // next item moves into.
        if (this.inspectionPlanProvider.Delete(inspectionPlanAdapter.InspectionPlan, wizardViewModel.InspectionPlansFolder))
        {
          indexOfLastSelectedItem = inspectionPlanAdapters.IndexOf(inspectionPlanAdapter);

          inspectionPlanAdapters.RemoveAt(indexOfLastSelectedItem);
        }
        else
        {
          // This message text is not localized, unlike the one collected for running plans.
          errorMessages.Add("Inspection plan '{0}' could not be deleted.".FormatInvariant(inspectionPlanAdapter.InspectionPlan.Name));
        }
      }

      // A new selection is made only if something was deleted and no plan is still selected; a
      // running plan that stayed selected keeps the selection as it is.
      if (indexOfLastSelectedItem > -1 && !wizardViewModel.InspectionPlanAdapters.Any(p => p.IsSelected))
      {
        SetNewSelectedInspectionPlan(inspectionPlanAdapters, indexOfLastSelectedItem);
      }

      // Runs even when every deletion failed, rewriting the configuration from whatever adapters
      // remain.
      this.UpdateUserConfigEntry(inspectionPlanAdapters);

      // All errors are shown together, one per line, after the work is finished.
      if (errorMessages.Any())
      {
        var errorTitle = errorMessages.Count == 1 ? Resources.InspectionPlanDeleteErrorTitle : Resources.InspectionPlansDeleteErrorTitle;

        this.landaliaMessageBoxLauncher.Show(string.Join(Environment.NewLine, errorMessages), errorTitle, LandaliaMessageBoxMessageType.Error);
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Sets a new selected inspection plan if the wizard shows a valid state.
    /// </summary>
    /// <param name="inspectionPlanAdapters">The inspection plan adapters.</param>
    /// <param name="indexOfLastSelectedItem">Index of the last selected item.</param>
    private static void SetNewSelectedInspectionPlan(IList<InspectionPlanAdapter> inspectionPlanAdapters, int indexOfLastSelectedItem)
    {
      // Selects the item that moved into the deleted slot, or the one before it when that slot is
      // past the end. Example: with three plans left and index 3, the index becomes 2 and the last
      // plan is selected. With an empty list and index 0, the index becomes -1 and nothing is
      // selected.
      if (indexOfLastSelectedItem >= inspectionPlanAdapters.Count)
      {
        // -1 to select the preceding item; since we deleted the last item, no item with the current index exists
        indexOfLastSelectedItem--;
      }

      if (indexOfLastSelectedItem >= 0)
      {
        // select the item with the same index
        inspectionPlanAdapters[indexOfLastSelectedItem].IsSelected = true;
      }
    }

    /// <summary>
    /// Collects every remaining plan flagged to run after code generation, each with its
    /// deployment-prevention flag, and overwrites the stored configuration with them. Deleted plans
    /// therefore drop out of the configuration.
    /// </summary>
    private void UpdateUserConfigEntry(IEnumerable<InspectionPlanAdapter> inspectionPlanAdapters)
    {
      var inspectionPlanAdaptersFinal = inspectionPlanAdapters.Where(ipa => ipa.RunAfterCodeGeneration).ToList();

      var plans = inspectionPlanAdaptersFinal.Select(ipa => new InspectionPlanToRun() { Identifier = ipa.Identifier, PreventsDeployment = ipa.PreventDeployment }).ToList();

      var codeGenerationInspectionPlans = new CodeGenerationInspectionPlans();

      codeGenerationInspectionPlans.InspectionPlans.AddRange(plans);

      this.configAccess.OverwriteCodeGenerationInspectionPlans(codeGenerationInspectionPlans);
    }
    #endregion
  }
}
