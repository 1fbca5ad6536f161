/*
 * Prepares the option confirmation dialogs. AddKrcModifiedFilesToOptionInstallationData fills each
 * operation's controller file lists from the relevant .kop package. The Build methods turn each
 * installation entry into one operation adapter, or one error row per error, and choose titles and
 * captions. The history choice is shared state: it lives in the ModifiedFileAdapterComparer's
 * UseHistory flag, which SetComparerHistory sets before sorting. CalculateModificationTypeCounts
 * derives the per-type counts from that same choice. RefreshOptionInstructionAdapters repeats
 * sorting and counting for all operation adapters when the user changes the choice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Syritia.Components;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.OptionHandling.Contracts;
using BelneVel.AtomsServices.OptionHandling.Contracts.ModifiedFiles;
using BelneVel.AtomsServices.OptionHandling.DependencyNode;
using BelneVel.AtomsServices.OptionHandling.Enums;
using BelneVel.Contracts.DeviceInfo;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.DeploymentPackage.Installer.Implementation;
using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.DeploymentPackage.OptionPackage.KopConfiguration;
using BelneVel.WorkVisualCommonUI.Properties;

namespace BelneVel.WorkVisualCommonUI.Dialogs.Options.ViewModels
{
  /// <summary>
  /// Fills the option message dialog: which files the controller side of each option operation changes,
  /// one adapter per operation or error, and the per-type file counts shown for each operation.
  /// </summary>
  public static class OptionDialogViewModelHelper
  {
    /// <summary>
    /// Adds the controller (KRC) files each operation changes to its installation data: the files of the
    /// option package being added, or of the installed package being deleted. Entries with errors and
    /// options whose package is not available are left as they are.
    /// </summary>
    public static void AddKrcModifiedFilesToOptionInstallationData(ICollection<OptionInstallationData> optionInstallationData,
      InstallationAction installationAction, ControllerType controllerType, Version controllerVersion,
      IKrcOptionModifiedFilesProvider modifiedFilesProvider, IOptionPackageAccess optionPackageAccess,
      IKopConfigurationAccess kopConfigurationAccess, List<IOptionDescription> installedOptions, IProgress progress)
    {
      // The total is the number of entries. step advances for skipped entries too, and the first
      // report carries 0.
      progress?.Begin(string.Empty, optionInstallationData.Count);
      int step = 0;
      foreach (var data in optionInstallationData)
      {
        progress?.Progress(step++, data.OptionIdentifier);
        if (data.HasErrors)
        {
          continue;
        }

        // Delete, Remove and Uninstallation all read the package kept in the installation path,
        // named after the option identifier with a .kop extension. Other operations use the
        // installed package whose name and version match the option.
        bool isDelete = data.InstructionOperationType == InstructionOperationType.Delete
                        || data.InstructionOperationType == InstructionOperationType.Remove
                        || data.InstructionOperationType == InstructionOperationType.Uninstallation;
        string installationPath = optionPackageAccess.GetOptionInstallationPath(data.Option);
        var optionData = isDelete ? null : FindInstalledOptionData(optionPackageAccess, data.Option);
        string packagePath = isDelete
          ? Path.Combine(installationPath, string.Format("{0}.kop", data.OptionIdentifier))
          : optionData == null ? null : optionPackageAccess.GetOptionPackagePath(optionData);
        // Entries whose package cannot be found or does not exist on disk are skipped silently,
        // and their file lists stay unchanged.
        if (packagePath == null || !File.Exists(packagePath))
        {
          continue;
        }

        var kopFileCache = new MemoryKopFileCache(packagePath, data.Option, controllerVersion, controllerType, installedOptions,
          new DependencyFileInfoBuilder(), new DependencyFileInformationMatcher());
        // Deletions pass the package path and force InstallationAction.Uninstallation. Other
        // operations pass the installed package's VersionAppendix and the caller's action. The
        // files are collected inside the using block, so any lazy results are enumerated before
        // the container is disposed.
        using (var container = new KopFileContainer(data.Option, kopFileCache, isDelete ? packagePath : optionData.VersionAppendix,
          data.ExistingUpdateOption,
          isDelete ? InstallationAction.Uninstallation : installationAction, data.InstructionOperationType, installationPath,
          controllerType, controllerVersion, kopConfigurationAccess))
        {
          if (isDelete)
          {
            // AddAll skips files already in the list, so running this again on the same data adds
            // no duplicates.
            AddAll(data.DeleteKrcModifiedFiles, modifiedFilesProvider.GetModifiedFilesToDelete(container, data.IsInstallIntegrated));
          }
          else
          {
            AddAll(data.AddKrcModifiedFiles,
              modifiedFilesProvider.GetModifiedFilesToAdd(container, data.IsInstallIntegrated, installedOptions));
          }
        }
      }
      progress?.End();
    }

    /// <summary>
    /// Builds the dialog that confirms adding, updating or reinstalling options. The history choice is
    /// offered only when some file could be restored from its history.
    /// </summary>
    public static OptionMessageDialogViewModel BuildAddOptionMessageDialogViewModel(
      ICollection<OptionInstallationData> optionInstallationData, HistoryRestoreType initialHistoryRestoreType,
      IComparer modifiedFileAdapterComparer)
    {
      // One entry with errors makes the whole dialog blocking, and the blocking caption variant is
      // chosen below.
      bool isBlocking = optionInstallationData.Any(data => data.HasErrors);
      bool isUpdate = optionInstallationData.Any(data => data.InstructionOperationType == InstructionOperationType.Update);
      bool isReinstall = optionInstallationData.Any(data => data.InstructionOperationType == InstructionOperationType.Reinstall);
      var viewModel = new OptionMessageDialogViewModel
      {
        IsBlocking = isBlocking,
        IsUpdate = isUpdate,
        RestoreHistoryType = initialHistoryRestoreType
      };
      // Update wins when both updates and reinstalls are present. Only when neither is present
      // does the dialog use the add texts.
      if (isUpdate)
      {
        viewModel.Title = Resources.UpdateOptionDescriptionDialogTitle;
        viewModel.HeaderCaption = isBlocking
          ? Resources.UpdateOptionDescriptionDialogHeaderCaption
          : Resources.UpdateOptionDescriptionDialogHeaderCaptionContinue;
      }
      else if (isReinstall)
      {
        viewModel.Title = Resources.ReinstallOptionDescriptionDialogTitle;
        viewModel.HeaderCaption = isBlocking
          ? Resources.ReinstallOptionDescriptionDialogHeaderCaptionBlocking
          : Resources.ReinstallOptionDescriptionDialogHeaderCaptionContinue;
      }
      else
      {
        viewModel.Title = Resources.AddOptionDescriptionDialogTitle;
        viewModel.HeaderCaption = isBlocking
          ? Resources.AddOptionDescriptionDialogHeaderCaptionBlocking
          : Resources.AddOptionDescriptionDialogHeaderCaptionContinue;
      }

      // The history choice is offered only when at least one file has a history and its use of
      // that history can be overridden.
      bool historyChoice = optionInstallationData.SelectMany(data => data.AllModifiedFiles)
        .Any(file => file.IsHistoryAvailable && file.UseHistoryCanBeOverridden);
      // UseHistory has three states. It is null when there is nothing to choose. Otherwise it is
      // true unless the initial type is DoNotRestoreHistory or LoadExactlyAsItIs. For example,
      // DoNotRestoreHistory with one restorable file gives false, and with none gives null.
      viewModel.UseHistory = historyChoice
        ? initialHistoryRestoreType != HistoryRestoreType.DoNotRestoreHistory
          && initialHistoryRestoreType != HistoryRestoreType.LoadExactlyAsItIs
        : (bool?)null;
      viewModel.ShouldRestoreHistoryMessageBeShown = historyChoice;
      // The flag is set on the comparer before any adapter below receives that comparer.
      SetComparerHistory(modifiedFileAdapterComparer, viewModel.UseHistory);

      foreach (var data in optionInstallationData)
      {
        if (data.HasErrors)
        {
          // An entry with errors becomes one row per error and gets no operation adapter or
          // counts.
          foreach (var error in data.Errors)
          {
            viewModel.OptionInstructionAdapters.Add(new ErrorOptionAdapter(error));
          }
          continue;
        }
        var adapter = CreateOperationAdapter(data, data.InstructionOperationType, modifiedFileAdapterComparer);
        // A null choice counts as not using history.
        CalculateModificationTypeCounts(adapter, viewModel.UseHistory == true);
        viewModel.OptionInstructionAdapters.Add(adapter);
      }
      return viewModel;
    }

    /// <summary>
    /// Builds the dialog that confirms deleting an option; the caller adds one adapter per delete operation.
    /// </summary>
    public static OptionMessageDialogViewModel BuildDeleteOptionDescriptionDialogViewModel(IOptionDescription option,
      List<OptionInstallationData> deleteOptionInstallationData)
    {
      // More than one delete operation selects the caption for options removed automatically, and
      // a single one selects the reason caption. No history state is set here.
      return new OptionMessageDialogViewModel
      {
        Title = Resources.DeleteOptionDescriptionDialogTitle,
        HeaderCaption = deleteOptionInstallationData.Count > 1
          ? Resources.DeleteOptionDescriptionDialogRemoveAutomatically
          : Resources.DeleteOptionDescriptionDialogRemoveReason,
        IsBlocking = deleteOptionInstallationData.Any(data => data.HasErrors)
      };
    }

    /// <summary>
    /// Counts the listed files of an operation by what happens to them. With history in use, files that
    /// can be restored count as restores instead of their own modification type.
    /// </summary>
    public static void CalculateModificationTypeCounts(OperationOptionAdapter adapter, bool useHistory)
    {
      // Counting uses the view's SourceCollection, so every file is counted regardless of how the
      // view sorts or filters. The Cast throws if an item is not a ModifiedFileAdapter.
      var files = adapter.ModifiedFiles.SourceCollection.Cast<ModifiedFileAdapter>().ToList();
      var restored = useHistory
        ? files.Where(f => f.IsRestoreAddPossible || f.IsRestoreOverwritePossible || f.IsRestoreManipulatePossible).ToList()
        : new List<ModifiedFileAdapter>();
      // Except also removes duplicates. For example, five files with two restorable, two Add and
      // one Overwrite give RestoreCount 2, AddCount 2 and OverwriteCount 1. A file of any other
      // modification type is counted nowhere.
      var others = files.Except(restored).ToList();
      adapter.RestoreCount = restored.Count;
      adapter.AddCount = others.Count(f => f.ModificationType == ModificationType.Add);
      adapter.OverwriteCount = others.Count(f => f.ModificationType == ModificationType.Overwrite);
      adapter.ManipulateCount = others.Count(f => f.ModificationType == ModificationType.Manipulate);
      adapter.FileUpdateCount = others.Count(f => f.ModificationType == ModificationType.FileUpdate);
      adapter.RemoveCount = others.Count(f => f.ModificationType == ModificationType.Remove);
    }

    /// <summary>
    /// Re-sorts and recounts the files of every operation after the history choice changed.
    /// </summary>
    public static void RefreshOptionInstructionAdapters(bool? useHistory, IList<OptionAdapterBase> adapters)
    {
      // Error adapters are not OperationOptionAdapter instances, so they are skipped.
      foreach (var adapter in adapters.OfType<OperationOptionAdapter>())
      {
        // Each adapter's own comparer is updated before Refresh, so the re-sort already uses the
        // new choice.
        SetComparerHistory(adapter.ModifiedFileAdapterComparer, useHistory);
        adapter.ModifiedFiles.Refresh();
        CalculateModificationTypeCounts(adapter, useHistory == true);
      }
    }

    private static OperationOptionAdapter CreateOperationAdapter(OptionInstallationData data,
      InstructionOperationType operationType, IComparer modifiedFileAdapterComparer)
    {
      var modifiedFiles = data.AllModifiedFiles.Select(file => new ModifiedFileAdapter(file)).ToList();
      return new OperationOptionAdapter(data.Option, operationType, data.Message, data.AdditionalInformation,
        data.InstructionOriginType, modifiedFiles, modifiedFileAdapterComparer);
    }

    private static void SetComparerHistory(IComparer comparer, bool? useHistory)
    {
      // Comparers of any other type are left untouched, and their order does not depend on the
      // history choice.
      var modifiedFileAdapterComparer = comparer as ModifiedFileAdapterComparer;
      if (modifiedFileAdapterComparer != null)
      {
        modifiedFileAdapterComparer.UseHistory = useHistory;
      }
    }

    private static OptionData FindInstalledOptionData(IOptionPackageAccess optionPackageAccess, IOptionDescription option)
    {
      // The name comparison ignores case, and the version must equal the option's MinVersion. The
      // first match wins, and null means the option is not installed in that version.
      return optionPackageAccess.GetInstalledOptionData().FirstOrDefault(
        o => string.Equals(o.Name, option.Identifier, StringComparison.InvariantCultureIgnoreCase)
             && o.Version == option.MinVersion);
    }

    private static void AddAll(IList<ModifiedFile> target, IEnumerable<ModifiedFile> files)
    {
      foreach (var file in files)
      {
        // Contains uses the list's equality check, so an equal file already in the target is not
        // added again.
        if (!target.Contains(file))
        {
          target.Add(file);
        }
      }
    }
  }
}
