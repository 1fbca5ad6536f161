/*
 * Build step that handles each controller paired with a platform model in the shared context: it
 * builds the targets of the model's items, synchronises the produced files with the controller's
 * external files in the archive, and then disposes the targets. Run opens an archive update and an
 * object-store transaction around all controllers and closes them in reverse order. File exchange
 * compares each build result against a checksum map stored in the context under the controller's
 * absolute path. It adds new files, updates changed content and manifests, and removes deployment
 * files that are no longer produced. Logger must be assigned before Run, which uses it without a
 * check.
 */
namespace BelneVel.CodeGeneration
{
  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.Linq;

  using Syritia.Archive;
  using Syritia.ObjectStore;
  using Syritia.ObjectStore.DomainObjects;

  using BelneVel.Atoms.Device;
  using BelneVel.AtomsServices;
  using BelneVel.AtomsServices.Commands;
  using BelneVel.AtomsServices.Interfaces;
  using BelneVel.CodeGeneration.PlugIn;
  using BelneVel.CodeGeneration.Properties;
  using BelneVel.CoreUtil.IO;

  public class BuildLazyTargets : CodeGeneratorsStep
  {
    /// <summary>
    /// Resolved from the service provider on the first access to CommandProvider and then kept.
    /// </summary>
    private ICommandProvider commandProvider;

    public BuildLazyTargets(IReadOnlyList<IDeviceController> controllers, IServiceProvider serviceProvider, ExtensionManager extensionManager, IBaseQueries baseQueries)
      : base(serviceProvider, extensionManager, baseQueries)
    {
      this.Controllers = controllers;
    }

    /// <summary>
    /// The object store is cast to an archive folder; its Archive gives access to the stored files.
    /// </summary>
    public IArchiveFolder ArchiveRootFolder => (IArchiveFolder)this.ObjectStore;

    public ICommandProvider CommandProvider => this.commandProvider ??= this.ServiceProvider.GetService(typeof(ICommandProvider)) as ICommandProvider;

    public IReadOnlyList<IDeviceController> Controllers { get; set; }

    public CoreUtil.Logging.IOutputWindow Logger { get; set; }

    public override string Message => Resources.LazyTargetsMessage;

    /// <summary>
    /// Each controller gets 2 + 8 = 10 units of steps in Run, so three controllers weigh 30.
    /// </summary>
    public override int PrecentualWeight => this.Controllers.Count * 10;

    public override string Title => Resources.LazyTargetsHeader;

    public override void Run(IBuildRun buildRun)
    {
      this.Logger.Indent();
      this.ArchiveRootFolder.Archive.BeginUpdate();
      using (var trans = new OsTrans(this.ObjectStore, "UpdatingFileInObjectStore"))
      {
        // The context also holds other entries, such as checksum maps and the processed-files
        // list; only controller-to-platform-model pairs are handled here.
        foreach (var entry in this.Context)
        {
          var deviceController = entry.Key as IDeviceController;
          var platformModel = entry.Value as IPlatformModel;

          if (deviceController == null || platformModel == null)
          {
            continue;
          }

          // Set before building so that the model's symbols refer to the controller being
          // processed.
          platformModel.Symbols.TargetController = deviceController;
          buildRun.EnterNextStep(this.Title, string.Format(Resources.LazyTargetsFor, deviceController.DefaultName()), 2);
          this.BuildTargetsFrom(deviceController, platformModel);

          buildRun.EnterNextStep(Resources.ProcessFiles, string.Format(Resources.ProcessFilesFor, deviceController.DefaultName()), 8);
          this.ExchangeFiles(deviceController, platformModel);

          // Disposal happens after ExchangeFiles for this controller, once its build results have
          // been used.
          this.CleanTargetsFrom(platformModel);
        }

        // The transaction ends before the archive update does, the reverse of the order in which
        // they were opened.
        trans.EndUpdate();
      }
      this.ArchiveRootFolder.Archive.EndUpdate();
      this.Logger.Unindent();
    }

    public override string ToString()
    {
      return "Build lazy targets";
    }

    private void AddFile(IBuildResult buildResult, IDeviceController deviceController)
    {
      // Unless the manifest is marked SimpleFile, the Deployment flag is added, which
      // RemoveOrphanedFiles requires before it will delete a file.
      if ((buildResult.DeploymentDescription.AdditionType & ExternalFileAdditionType.SimpleFile) != ExternalFileAdditionType.SimpleFile)
      {
        buildResult.DeploymentDescription.AdditionType |= ExternalFileAdditionType.Deployment;
      }

      IAddExternalFileCommand addExternalFile = this.CommandProvider.GetCommand<IAddExternalFileCommand>();
      addExternalFile.Parent = deviceController;
      addExternalFile.DisplayName = Path.GetFileName(buildResult.DeploymentDescription.ActionParameter);
      addExternalFile.SourcePath = buildResult.TargetPath;
      addExternalFile.OverwriteExisting = true;
      addExternalFile.Manifest = buildResult.DeploymentDescription;
      // The manifest's action parameter serves as both the archive path and, through its file
      // name, the display name.
      addExternalFile.ArchiveFolderPath = buildResult.DeploymentDescription.ActionParameter;

      addExternalFile.Execute();
    }

    private void Build(ITarget target, object item, IPlatformModel model)
    {
      this.Logger.Info("Building target {0}", target);
      IBuildResult b = target.Build(item, model, Syritia.Components.ApplicationPaths.TempPath);
      // Only successful results are added. A failed build leaves no entry, so its file is not
      // exchanged, and an existing archive file for that path can be removed as orphaned.
      if (b.BuildSucceeded)
      {
        model.AddBuildResults(new List<IBuildResult>() { b });
      }
    }

    private void BuildTargetsFrom(IDeviceController deviceController, IPlatformModel model)
    {
      if (model.Count > 0)
      {
        this.Logger.Info("Building lazy targets for {0}", deviceController.DefaultName());

        foreach (var item in model)
        {
          // Items that are not target providers, or that provide no target, are skipped.
          ITarget target = this.GetTargetFor(item);
          if (target != null)
          {
            // Logged at error level for every lazy target found, though the build still proceeds.
            this.Logger.Error("LazyTarget {0} should be moved to transformer", target.ToString());
            // Targets marked INeedUIThread are built through the application's Synchronize call;
            // all others are built on the current thread.
            if (target is INeedUIThread)
            {
              BelneVel.AFApplicationCore.TheApplication.Synchronize<ITarget, object, IPlatformModel>(this.Build, target, item, model);
            }
            else
            {
              this.Build(target, item, model);
            }
          }
        }
      }
    }

    private void CleanTargetsFrom(IPlatformModel model)
    {
      foreach (var item in model)
      {
        // Asks each item for its target again; only targets that implement IDisposable are
        // disposed, following the same UI-thread rule as building.
        var disposable = this.GetTargetFor(item) as IDisposable;
        if (disposable != null)
        {
          if (disposable is INeedUIThread)
          {
            BelneVel.AFApplicationCore.TheApplication.Synchronize(new Action(disposable.Dispose));
          }
          else
          {
            disposable.Dispose();
          }
        }
      }
    }

    private void ExchangeArchiveFileContent(IBuildResult result, string targetArchiveFolderPath)
    {
      ExternalFilesUtilities.CopyFiles(new FileInfo(result.TargetPath), this.ArchiveRootFolder.Archive.GetFile(targetArchiveFolderPath));
    }

    private void ExchangeFiles(IDeviceController deviceController, IPlatformModel platformModel)
    {
      // Maps each normalised target path to its checksum for this run; its keys later keep those
      // files from being deleted.
      IDictionary<string, string> processedFiles = new Dictionary<string, string>(platformModel.BuildResults.Count());
      var forcedManualFiles = this.GetManualyForcedFiles(deviceController);
      // Both context entries must be present with these types, otherwise Get throws
      // KeyNotFoundException.
      var checkSumHashMap = this.Context.Get<Dictionary<string, FileModificationInfo>>(deviceController.AbsolutePath());
      var externalProcessedFiles = this.Context.Get<IList<string>>("ProcessFiles");

      using (this.Logger.CreateBracket($"Exchange files for {deviceController.DefaultName()}"))
      {
        foreach (IBuildResult result in platformModel.BuildResults)
        {
          // Paths are lower-cased and normalised so that lookups in the checksum map ignore case.
          string targetFilePath = result.DeploymentDescription.ActionParameter.ToLowerInvariant().NormalizePath();
          string checkSum = this.GetCheckSum(result.TargetPath);

          // A path produced twice is only logged; the later checksum replaces the earlier one and
          // processing continues.
          this.CheckIfAllreadyProcessed(processedFiles, targetFilePath, checkSum);

          // Checked after the path has been recorded, so a forced-manual file is neither
          // overwritten nor later treated as orphaned.
          if (forcedManualFiles.Contains(targetFilePath))
          {
            this.Logger.Warning("Skipped (ForcedManual) file {0} ", result.DeploymentDescription.ActionParameter);
            continue;
          }

          // A path absent from the checksum map has no external file yet, so it is added as new
          // instead of being compared.
          if (!checkSumHashMap.ContainsKey(targetFilePath))
          {
            this.Logger.Info("New generated file '{0}'", result.DeploymentDescription.ActionParameter);
            this.AddFile(result, deviceController);
            continue;
          }

          var fileMod = checkSumHashMap[targetFilePath];
          this.ProcessContent(result, fileMod, checkSum);
          this.ProcessManifest(result, fileMod.ExternalFile);
        }

        // Deletion is skipped only when the parameter exists and is true; a missing parameter
        // leaves the flag false, and orphaned files are removed.
        if (platformModel.TransformationParameters.TryGet("SuppressFileDelete", out bool suppressFileDeleteFlag) & suppressFileDeleteFlag)
        {
          this.Logger.Info("Deleting of orphaned files was suppressed");
        }
        else
        {
          IEnumerable<IExternalFile> filesToRemove = this.ComputeFilesToDelete(processedFiles, checkSumHashMap, externalProcessedFiles);
          this.RemoveOrphanedFiles(deviceController, filesToRemove);
        }
      }
    }

    private IEnumerable<IExternalFile> ComputeFilesToDelete(
      IDictionary<string, string> processedFiles,
      Dictionary<string, FileModificationInfo> checkSumHashMap,
      IEnumerable<string> externalProcessedFiles)
    {
      // Removes from the context's checksum map every path produced in this run and every path in
      // the external processed list; what remains is orphaned. Example: map {a, b, c}, processed
      // {a}, external {c} yields the external file of b. The map is modified in place.
      foreach (string filePathObs in processedFiles.Keys.Where(checkSumHashMap.ContainsKey))
      {
        checkSumHashMap.Remove(filePathObs);
      }

      foreach (string filePathObs in externalProcessedFiles)
      {
        if (checkSumHashMap.ContainsKey(filePathObs))
        {
          checkSumHashMap.Remove(filePathObs);
        }
      }

      return checkSumHashMap.Values.Select(x => x.ExternalFile).ToList();
    }

    private void CheckIfAllreadyProcessed(IDictionary<string, string> processedFiles, string targetFilePath, string checkSum)
    {
      if (processedFiles.ContainsKey(targetFilePath))
      {
        if (processedFiles[targetFilePath] == checkSum)
        {
          this.Logger.Warning("File {0} generated multiple times with same content!", targetFilePath);
        }
        else
        {
          this.Logger.Error("File {0} generated multiple times with DIFFERENT content!", targetFilePath);
        }
      }

      processedFiles[targetFilePath] = checkSum;
    }

    private string GetCheckSum(string targetPath)
    {
      // The checksum bytes are turned into a string via UTF-8 so that ProcessContent can compare
      // them with the stored CheckSum string.
      return System.Text.Encoding.UTF8.GetString(new FileInfo(targetPath).ComputeCheckSum());
    }

    private HashSet<string> GetManualyForcedFiles(IDeviceController deviceController)
    {
      // Only files whose addition type is exactly ForcedManual are collected.
      return new HashSet<string>(deviceController.ExternalFiles.Where(f => f.Manifest.AdditionType == ExternalFileAdditionType.ForcedManual).Select(f => f.Manifest.ActionParameter.ToLowerInvariant()));
    }

    private ITarget GetTargetFor(object item)
    {
      var targetProvider = item as ITargetProvider;
      if (targetProvider == null)
      {
        return null;
      }

      return targetProvider.Target;
    }

    private void ProcessContent(IBuildResult result, FileModificationInfo fileModificationInfo, string checkSum)
    {
      // Equal checksums mean the archived content is current, so no copy is made.
      if (fileModificationInfo.CheckSum == checkSum)
      {
        this.Logger.Debug("No content change in file  '{0}'", result.DeploymentDescription.ActionParameter);
        return;
      }

      this.Logger.Info("Content change in file  '{0}'", result.DeploymentDescription.ActionParameter);
      this.ExchangeArchiveFileContent(result, fileModificationInfo.ExternalFile.ArchiveFolderPath);
      // Refreshes the external file's stored hash after the new content has been copied.
      fileModificationInfo.ExternalFile.SaveMD5Hash();
    }

    private void ProcessManifest(IBuildResult result, IExternalFile originalExternalFile)
    {
      ExternalFileManifest originalManifest = originalExternalFile.Manifest;
      // Manifest equality decides whether the stored manifest is replaced with the newly built
      // description.
      if (result.DeploymentDescription.Equals(originalManifest))
      {
        this.Logger.Debug("No manifest change for file  '{0}'", result.DeploymentDescription.ActionParameter);
        return;
      }

      this.Logger.Info("Manifest change for file  '{0}'", result.DeploymentDescription.ActionParameter);
      originalExternalFile.Manifest = result.DeploymentDescription;
    }

    private void RemoveOrphanedFiles(IDeviceController deviceController, IEnumerable<IExternalFile> filesToDelete)
    {
      IDomainObjectList<IExternalFile> targetDomainObjectList = deviceController.ExternalFiles;
      foreach (IExternalFile filObs in filesToDelete)
      {
        // Only files whose addition type equals Deployment exactly are removed; all others,
        // including combined flag values, are kept with a debug message.
        if (filObs.Manifest.AdditionType != ExternalFileAdditionType.Deployment)
        {
          this.Logger.Debug("Skipped removing file '{0}' because it is {1}", filObs.Manifest.ActionParameter, filObs.Manifest.AdditionType);
          continue;
        }

        this.Logger.Info("Removed unnecessary file '{0}' ({1})", filObs.Manifest.ActionParameter, filObs.Manifest.AdditionType);
        var archiveFile = this.ArchiveRootFolder.Archive.GetFile(filObs.ArchiveFolderPath);
        // The archive file is removed only if it exists, but the external file entry is removed
        // from the controller either way.
        if (archiveFile.Exists)
        {
          archiveFile.Remove();
        }

        targetDomainObjectList.Remove(filObs);
      }
    }
  }
}
