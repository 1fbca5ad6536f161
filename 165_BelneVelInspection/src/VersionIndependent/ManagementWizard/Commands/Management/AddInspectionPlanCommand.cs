/*
 * Creates a new, unsaved inspection plan and opens it on the wizard's configuration page. The
 * command is enabled only while a wizard view model exists with a plan list in which no plan is
 * running. On execution it builds a plan with a fresh GUID identifier, a file name derived from
 * that GUID, and a default name made unique against the existing plans. It then wraps the plan in
 * an adapter marked as new and dirty, hands it to the configuration view model and navigates
 * there.
 */
using System;
using System.Linq;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;
using JetBrains.Annotations;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.Inspection.VersionIndependent.Contracts.Data.ViewModels;
using BelneVel.Inspection.VersionIndependent.Contracts.Operation;
using BelneVel.Inspection.VersionIndependent.ManagementWizard.ViewModels.Adapters;

namespace BelneVel.Inspection.VersionIndependent.ManagementWizard.Commands.Management
{
  public class AddInspectionPlanCommand : ParameterlessCommandBase
  {
    /// <summary>
    /// Held lazily so each view model is resolved only when the command first reads Value, and the
    /// same instance is reused afterwards.
    /// </summary>
    private readonly Lazy<IWizardViewModel> wizardViewModelLazy;
    private readonly Lazy<IConfigurationViewModel> configurationViewModelLazy;
    private readonly INameSuffixEnumerator nameSuffixEnumerator;
    private readonly BelneVel.Inspection.VersionIndependent.Contracts.Views.IWizardViewSwitcher wizardViewSwitcher;

    public AddInspectionPlanCommand([NotNull] Lazy<IWizardViewModel> wizardViewModelLazy,
      [NotNull] Lazy<IConfigurationViewModel> configurationViewModelLazy,
      [NotNull] BelneVel.Inspection.VersionIndependent.Contracts.Views.IWizardViewSwitcher wizardViewSwitcher,
      [NotNull] INameSuffixEnumerator nameSuffixEnumerator)
    {
      this.wizardViewModelLazy = wizardViewModelLazy ?? throw new ArgumentNullException(nameof(wizardViewModelLazy));
      this.configurationViewModelLazy = configurationViewModelLazy ?? throw new ArgumentNullException(nameof(configurationViewModelLazy));
      this.wizardViewSwitcher = wizardViewSwitcher ?? throw new ArgumentNullException(nameof(wizardViewSwitcher));
      this.nameSuffixEnumerator = nameSuffixEnumerator ?? throw new ArgumentNullException(nameof(nameSuffixEnumerator));
    }

    public override bool CanExecute()
    {
      var viewModel = this.wizardViewModelLazy.Value;
      if (viewModel == null)
      {
        return false;
      }

      if (viewModel.InspectionPlanAdapters != null)
      {
        // Disabled while any plan is running; FirstOrDefault returns null only when no adapter has
        // IsRunning set.
        return viewModel.InspectionPlanAdapters.FirstOrDefault(p => p.IsRunning) == null;
      }

      return false;
    }

    public override void Execute()
    {
      var viewModel = this.wizardViewModelLazy.Value;

      var configurationViewModel = this.configurationViewModelLazy.Value;

      var newIdentifier = Guid.NewGuid();
      // The GUID string followed by ".xml" becomes the file name, so each new plan gets a file
      // name tied to its own identifier.
      var fileName = "{0}{1}".FormatInvariant(newIdentifier.ToString(), ".xml");
      var inspectionPlanName = BelneVel.Inspection.Properties.Resources.NewInspectionPlanName;

      // The enumerator is asked for a suffixed name, with the list of all current plan names, only
      // when the default name is already taken.
      if (viewModel.InspectionPlanAdapters.Any(ip => ip.Name == inspectionPlanName))
      {
        var namesOfInspectionPlans = viewModel.InspectionPlanAdapters.Select(ipa => ipa.Name).ToList();

        inspectionPlanName = this.nameSuffixEnumerator.GetNextValidEnumeratedName(inspectionPlanName, namesOfInspectionPlans);
      }

      var inspectionPlanAdapter = new InspectionPlanAdapter(new InspectionPlan(newIdentifier, fileName, inspectionPlanName));

      // The adapter is marked as newly added and dirty because nothing has been saved for it yet,
      // and all its steps count as installed.
      inspectionPlanAdapter.IsAddedNewly = true;
      inspectionPlanAdapter.IsDirty = true;
      inspectionPlanAdapter.AreAllStepsInstalled = true;

      // The configuration view model receives the plan before navigation, so the page opens on
      // this plan.
      configurationViewModel.InspectionPlan = inspectionPlanAdapter;

      this.wizardViewSwitcher.NavigateToPage(configurationViewModel);
    }
  }
}
