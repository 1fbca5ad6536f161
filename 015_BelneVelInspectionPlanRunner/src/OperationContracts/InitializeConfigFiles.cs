/*
 * Declares the contracts for getting an inspection plan runner started around its config files.
 * IApplicationInitializer turns runner parameters into a ConfigFilesPreparationInfo and prepares
 * the files through a supplied IConfigFilesPreparer. It then builds a SyritiaComponentFramework
 * from a config path and a user config path, and that framework is what the merge and initialize
 * steps take. Every reference parameter is marked NotNull, and the bool results and logger let
 * callers react to each step.
 */
using JetBrains.Annotations;
using Syritia.Components;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;
using BelneVel.CoreUtil.IO;
using BelneVel.Inspection.VersionIndependent.Contracts.Data;
using BelneVel.InspectionPlanRunner.DataContracts;

namespace BelneVel.InspectionPlanRunner.OperationContracts
{
  public interface IApplicationInitializer
  {
    /// <summary>
    /// The returned info is the input that PrepareConfigFiles and each IConfigFilesPreparer method
    /// take.
    /// </summary>
    ConfigFilesPreparationInfo CreateInitializedConfigFilesPreparationInfo(
      [NotNull] RunnerParameters                          runnerParameters,
      [NotNull] IInspectionLogger                         logger);

    /// <summary>
    /// Besides the returned bool, a second flag comes back through configFilesAreCopied, so callers
    /// get two separate outcomes.
    /// </summary>
    bool PrepareConfigFiles(
      [NotNull] ConfigFilesPreparationInfo               configFilesPreparationInfo,
      [NotNull] IConfigFilesPreparer                     configFilesPreparer,
      [NotNull] IFileSystemAccess                        fileSystemAccess,
      [NotNull] IInspectionLogger                        logger,
      out bool                                            configFilesAreCopied);

    /// <summary>
    /// The framework returned here is the object that MergeConfigFiles and
    /// InitializeComponentFramework operate on.
    /// </summary>
    SyritiaComponentFramework CreateComponentFramework(
      [NotNull] string                                    configFileFullPath,
      [NotNull] string                                    userConfigFileFullPath,
      [NotNull] IInspectionLogger                         logger);

    bool MergeConfigFiles(
      [NotNull] SyritiaComponentFramework                     syritiaComponentFramework,
      [NotNull] IInspectionLogger                         logger);

    bool InitializeComponentFramework(
      [NotNull] SyritiaComponentFramework                     syritiaComponentFramework,
      [NotNull] string                                    inspectionFunctionsFolder,
      [NotNull] IInspectionLogger                         logger);
  }

  public interface IConfigFilesPreparer
  {
    bool CheckConfigFilePreparationInfo(
      [NotNull] ConfigFilesPreparationInfo configFilesPreparationInfo, 
      [NotNull] IInspectionLogger          logger);

    bool ConfigFilesMustBePrepared(
      [NotNull] ConfigFilesPreparationInfo configFilesPreparationInfo,
      [NotNull] IFileSystemAccess          fileSystemAccess,
      [NotNull] IInspectionLogger          logger);

    /// <summary>
    /// The target path is passed in separately instead of being taken from the preparation info.
    /// </summary>
    bool CopyAllConfigFiles(
      [NotNull] ConfigFilesPreparationInfo configFilesPreparationInfo, 
      [NotNull] string                     configFilesTargetPath,
      [NotNull] IFileSystemAccess          fileSystemAccess,
      [NotNull] IInspectionLogger          logger);
  }
}
