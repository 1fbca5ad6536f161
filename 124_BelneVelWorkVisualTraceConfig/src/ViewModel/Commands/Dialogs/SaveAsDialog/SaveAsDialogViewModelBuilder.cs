/*
 * Builds the Save As dialog's view model from the available configuration sources. CreateViewModel
 * materializes the sources once and then fills three things from them: the cell tree, the
 * controller type list and the version list. Each filter list begins with the localized show-all
 * entry, and that entry is also set as the list's initial selection. Once all lists and filter
 * values are set, the filter-changed command is run if it can execute, so the initial filter is
 * applied before the view model is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static BelneVel.CoreUtil.ExtensionMethods.EnumerableExtensions;
using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Dialogs.SaveAsDialog;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.Dialogs.SaveAsDialog
{
  internal class SaveAsDialogViewModelBuilder : ISaveAsDialogViewModelBuilder
  {
    public ISaveAsDialogViewModel CreateViewModel(
      IEnumerable<ConfigurationSource> configurationSources, 
      IEnumerable<string> existingDisplayNames, 
      ConfigurationContainer loadedConfigurationContainer,
      ITraceConfigurationServiceProvider serviceProvider)
    {
      SaveAsDialogViewModel saveAsDialogViewModel = new SaveAsDialogViewModel(existingDisplayNames, loadedConfigurationContainer, serviceProvider);
      // Materialized once so that the three fill steps don't enumerate the caller's sequence
      // repeatedly.
      List<ConfigurationSource> configurationSourceList = configurationSources.ToList();

      AddNodesToViewModel(saveAsDialogViewModel, configurationSourceList);
      AddControllerTypesToViewModel(saveAsDialogViewModel, configurationSourceList);
      AddControllerVersionsToViewModel(saveAsDialogViewModel, configurationSourceList);

      // Runs last, after both filters have been set to show-all, so the filter starts from the
      // unfiltered state.
      if (saveAsDialogViewModel.FilterChangedCommand.CanExecute(null))
      {
        saveAsDialogViewModel.FilterChangedCommand.Execute(null);
      }

      return saveAsDialogViewModel;
    }

    private static void AddControllerTypesToViewModel(SaveAsDialogViewModel saveAsDialogViewModel, IEnumerable<ConfigurationSource> configurationSources)
    {
      // Null types are dropped, duplicates removed, and the rest sorted ascending by default
      // string comparison.
      IEnumerable<string> controllerTypes =
        configurationSources
          .Select(source => source.DeviceInfo.Type)
          .Where(x => x != null)
          .Distinct()
          .OrderBy(x => x);

      // The show-all entry is added first, so First() below selects it as the initial type filter.
      saveAsDialogViewModel.ControllerTypes.Add(saveAsDialogViewModel.LocalizedShowAllText);
      controllerTypes.ForEach(controllerType => saveAsDialogViewModel.ControllerTypes.Add(controllerType));
      saveAsDialogViewModel.ControllerTypeFilter = saveAsDialogViewModel.ControllerTypes.First();
    }

    private static void AddControllerVersionsToViewModel(SaveAsDialogViewModel saveAsDialogViewModel, IEnumerable<ConfigurationSource> configurationSources)
    {
      IOrderedEnumerable<string> controllerVersions =
        configurationSources
          .Select(source =>
          {
            string version;
            // Only the out value is used; the method's return value is ignored, and a null version
            // is filtered out by the Where below.
            VersionHandlingHelper.TryParseThreeDigitsFromFirmwareVersion(source.DeviceInfo.FirmwareVersion, out version);
            return version;
          })
          .Where(version => version != null)
          .Distinct()
          .OrderByDescending(x => x);

      // As with controller types, show-all goes first and becomes the initial version selection.
      saveAsDialogViewModel.Versions.Add(saveAsDialogViewModel.LocalizedShowAllText);
      controllerVersions.ForEach(version => saveAsDialogViewModel.Versions.Add(version));
      saveAsDialogViewModel.VersionText = saveAsDialogViewModel.Versions.First();
    }

    private static void AddNodesToViewModel(SaveAsDialogViewModel saveAsDialogViewModel,
      IEnumerable<ConfigurationSource> configurationSources)
    {
      BuildCellNodes(configurationSources).ForEach(cell => saveAsDialogViewModel.Cells.Add(cell));
    }

    private static IEnumerable<CellNode> BuildCellNodes(IEnumerable<ConfigurationSource> configurationSources)
    {
      List<CellNode> cells = new List<CellNode>();
      foreach (ConfigurationSource currentSource in configurationSources)
      {
        // Groups sources by CellId. The first source with a given id creates the cell, and its
        // name and online flag are the ones used. Later sources with that id only add controllers
        // to the existing cell.
        CellNode currentCell = cells.FirstOrDefault(cell => cell.CellId == currentSource.CellId);

        if (currentCell == null)
        {
          currentCell = new CellNode(currentSource.CellName, currentSource.CellId, currentSource.IsOnlineSource);
          cells.Add(currentCell);
        }

        // Each source becomes exactly one controller node under its cell, so two sources with the
        // same CellId yield one cell with two children, in input order.
        ControllerNode controllerNode = new ControllerNode(currentSource, currentCell);
        currentCell.CheckableChildren.Add(controllerNode);
      }

      return cells;
    }
  }
}
