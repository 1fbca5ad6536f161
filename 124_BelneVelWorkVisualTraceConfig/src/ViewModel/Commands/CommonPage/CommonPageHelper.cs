/*
 * Shows the configuration save dialog and returns what it produced. ShowSaveDialog builds a
 * ConfigSaveDialogViewModel from four things: the display names of the user-specific
 * configurations, the service provider, the loaded configuration container and the given settings.
 * It hands that view model to the launcher and, once the dialog returns, reads the file name back
 * from the same view model.
 */
using System;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Enums;
using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;
using BelneVel.WorkVisual.Trace.Config.Util.Extensions;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Dialogs.ConfigSaverDialog;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.CommonPage
{
  /// <summary>
  /// Immutable pair of the dialog outcome and the file name taken from the dialog view model after
  /// it closed.
  /// </summary>
  public class ConfigSaveDialogResult
  {
    private readonly DialogResult dialogResult;
    private readonly String fileName;

    public ConfigSaveDialogResult(String fileName, DialogResult dialogResult)
    {
      this.fileName = fileName;
      this.dialogResult = dialogResult;
    }

    public DialogResult DialogResult
    {
      get
      {
        return dialogResult;
      }
    }

    public String FileName
    {
      get
      {
        return fileName;
      }
    }
  }

  internal static class CommonPageHelper
  {
    internal static ConfigSaveDialogResult ShowSaveDialog(
      ITraceConfigurationViewModel traceConfigurationViewModel, 
      ICommonPageViewModel commonPageViewModel, 
      ITraceConfigurationServiceProvider traceConfigurationServiceProvider, 
      IConfigSaveDialogLauncher configSaveDialogLauncher, 
      SaveDialogSettings saveDialogSettings)
    {
      var viewModel = new ConfigSaveDialogViewModel(commonPageViewModel.TraceConfigurations.SelectDisplayNamesOfUserSpecificConfigurations(), traceConfigurationServiceProvider, traceConfigurationViewModel.LoadedConfigurationContainer, saveDialogSettings);

      DialogResult dialogResult = configSaveDialogLauncher.ShowDialog(viewModel);

      // FileName is read only after ShowDialog returns, so it holds whatever the dialog left in
      // the view model, whatever the result.
      return new ConfigSaveDialogResult(viewModel.FileName, dialogResult);
    }
  }
}
