/*
 * Helpers for the create-new-configuration command. HandleConfigChanged offers to save unsaved
 * edits, with discard enabled, and branches on the user's choice. Save stores under the chosen
 * name and reselects the loaded configuration, Discard reloads from the device or locally and
 * clears the changed flag, and Cancel stops. The boolean it returns tells the caller whether to go
 * on. The other two methods add and select an entry in the common page list, and save into the
 * source that holds the loaded configuration.
 */
using System;
using System.Collections.Generic;
using BelneVel.Contracts.DeviceInfoService;
using static BelneVel.CoreUtil.ExtensionMethods.EnumerableExtensions;
using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Enums;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Model.Configuration;
using BelneVel.WorkVisual.Trace.Config.Util.Extensions;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Dialogs.ConfigSaverDialog;
using BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfiguration.OperationContracts;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.CommonPage
{
  internal static class CreateNewTraceConfigurationCommandHelper
  {
    /// <summary>
    /// Returns false only on Cancel; Save and Discard both return true so the caller may continue.
    /// selectedSource and isOnline are read only in the Discard branch.
    /// </summary>
    internal static bool HandleConfigChanged(ITraceConfigurationServiceProvider traceConfigurationServiceProvider, ITraceConfigurationSaver traceConfigurationSaver, ITraceDataLoader traceDataLoader, IConfigSaveDialogLauncher configSaveDialogLauncher,
      ITraceConfigurationViewModel traceConfigurationViewModel, ICommonPageViewModel commonPageViewModel, IEnumerable<string> existingDisplayNames, ConfigurationSource selectedSource, bool isOnline)
    {
      SaveDialogSettings saveDialogSettings = new SaveDialogSettings {IsDiscardVisible = true, SelectConfigurationAfterSaving = true, IsOverwriteCheckedInitially = true};
      ConfigSaveDialogViewModel saveDialogViewModel = new ConfigSaveDialogViewModel(existingDisplayNames, traceConfigurationServiceProvider, traceConfigurationViewModel.LoadedConfigurationContainer, saveDialogSettings);
      DialogResult dialogResult = configSaveDialogLauncher.ShowDialog(saveDialogViewModel);
      // Captured after the dialog closes but before saving or reloading, so both branches work
      // with the file information of the configuration loaded at that moment.
      TraceConfigurationFileInformation loadedTraceConfigurationFileInformation = traceConfigurationViewModel.LoadedConfigurationContainer.ConfigInfo;

      switch (dialogResult)
      {
        case DialogResult.Save:
          traceConfigurationSaver.SaveAs(traceConfigurationViewModel, saveDialogViewModel.FileName);
          commonPageViewModel.SetSelectedTraceConfiguration(loadedTraceConfigurationFileInformation);
          break;
        case DialogResult.Cancel:
          return false;
        case DialogResult.Discard:
          if (isOnline)
          {
            // An online discard reloads from the device at the selected source's base address, by
            // the loaded file name and under the source's display name.
            traceDataLoader.LoadTraceConfigurationOnline(selectedSource.DeviceInfo.BaseAddress, loadedTraceConfigurationFileInformation.FileName, selectedSource.DisplayName);
          }
          else
          {
            traceDataLoader.LoadTraceConfiguration();              
          }

          // Cleared after the reload so the discarded edits no longer count as pending changes.
          traceConfigurationViewModel.ConfigChanged = false; 
          break;
        default:
          // Any result other than Save, Cancel or Discard is rejected with an exception.
          throw new InvalidOperationException("Invalid DialogResult value.");
      }

      return true;
    }

    internal static void SetSelectedTraceConfiguration(ICommonPageViewModel commonPageViewModel, TraceConfigurationFileInformation traceConfigurationFileInformation)
    {
      // Adds the entry only when no equivalent one exists, so repeated calls don't duplicate it;
      // selection then targets the passed object itself.
      if (!commonPageViewModel.TraceConfigurations.HasEquivalent(traceConfigurationFileInformation))
      {
        commonPageViewModel.TraceConfigurations.Add(traceConfigurationFileInformation);
      }

      commonPageViewModel.SetSelectedTraceConfiguration(traceConfigurationFileInformation);
    }

    internal static bool TrySaveConfiguration(ITraceConfigurationViewModel traceConfigurationViewModel, ITraceConfigurationSaver traceConfigurationSaver, global::BelneVel.WorkVisual.Trace.Config.DataContracts.Model.Configuration.TraceConfiguration traceConfiguration, ConfigurationSource selectedSource, string traceConfigurationFileName)
    {
      // Saves into the source that contains the currently loaded configuration, and passes the
      // boolean result of Save straight back to the caller.
      var sourceContainingLoadedConfiguration = traceConfigurationViewModel.LoadedConfigurationContainer.Source;
      return traceConfigurationSaver.Save(traceConfigurationViewModel, traceConfigurationFileName, traceConfiguration, sourceContainingLoadedConfiguration, false, false, false);
    }
  }
}
