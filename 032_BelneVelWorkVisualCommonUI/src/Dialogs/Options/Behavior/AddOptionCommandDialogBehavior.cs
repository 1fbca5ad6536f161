/*
 * Supplies the dialog-driven behavior for adding options. Before an install, it fills each
 * installation record with the controller files the option would modify. It lets a lone error-free
 * origin add that touches no files through without asking; otherwise it shows an option message
 * dialog and writes the user's history choice back to the modified files and to
 * HistoryRestoreType. It also shows file update and file delete errors in dialogs, writes update
 * warnings to the log, and hands out the matching delete behavior. The constructor builds its own
 * file providers and reads option descriptions from the solution catalogs.
 */
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.AFApplicationCore;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Interfaces.FileDelete;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.OptionHandling;
using BelneVel.AtomsServices.OptionHandling.CommandBehavior;
using BelneVel.AtomsServices.OptionHandling.Contracts;
using BelneVel.AtomsServices.OptionHandling.Enums;
using BelneVel.AtomsServices.OptionHandling.FileDelete;
using BelneVel.AtomsServices.OptionHandling.FileManipulations;
using BelneVel.Contracts.DeviceInfo;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Logging;
using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.DeploymentPackage.OptionPackage.Common;
using BelneVel.DeploymentPackage.OptionPackage.KopConfiguration;
using BelneVel.DeploymentPackage.OptionPackage.UserFiles;
using BelneVel.WorkVisualCommonUI.Dialogs.Options.ViewModels;
using BelneVel.WorkVisualCommonUI.Dialogs.Options.Views;
using BelneVel.WorkVisualCommonUI.Properties;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace BelneVel.WorkVisualCommonUI.Dialogs.Options.Behavior
{
    public partial class AddOptionCommandDialogBehavior : OptionCommandDialogBehavior, IAddOptionCommandBehavior
    {
        private readonly IDeviceController deviceController;

        private readonly ISyritiaConfigurationService configService;

        private readonly IProgress progress;

        private readonly IKrcOptionModifiedFilesProvider workVisualOptionModifiedFilesProvider;

        private readonly IOptionPackageAccess optionPackageAccess;

        private readonly IKopConfigurationAccess kopConfigurationAccess;

        /// <summary>
        /// Passed to the dialog view model builder, which uses it to order the modified-file
        /// adapters shown to the user.
        /// </summary>
        private readonly IComparer modifiedFileAdapterComparer = new ModifiedFileAdapterComparer();

        public AddOptionCommandDialogBehavior(IObjectStore objectStore, IDeviceController deviceController, [CanBeNull] IProgress progress)
            : base(FileManipulationActionType.Copy)
        {
            this.deviceController = deviceController;
            this.progress = progress;
            // UpdateOptionAsManualOption later reads the option configuration through this service
            // when deciding how to treat hybrid options.
            configService = objectStore.GetService<ISyritiaConfigurationService>();
            optionPackageAccess = OptionPackageAccess.Instance;
            workVisualOptionModifiedFilesProvider =
                new WorkVisualOptionModifiedFilesProvider(new UserFileTargetProvider(), new NullableUserFileHistoryManager());
            kopConfigurationAccess = new KopConfigurationAccess();
            ShouldAddMissingOptions = true;
            // RepositoryOptions is a deferred query over the catalog collection taken here, so it
            // is evaluated anew on each enumeration. Catalogs whose "Option" entry is not an
            // IOptionDescription drop out through the as-cast and the null filter.
            var modelCatalogs = from c in objectStore.Solution.Catalogs
                                select c.Value;
            RepositoryOptions = from model in modelCatalogs select model["Option"] as IOptionDescription into option where option != null select option;
        }

        public IEnumerable<IOptionDescription> RepositoryOptions
        {
            get;
            private set;
        }

        public bool ShouldAddMissingOptions
        {
            get;
            set;
        }

        /// <summary>
        /// Only CanInstallOption sets this, and only on the path that shows the dialog; the
        /// no-dialog shortcut leaves any earlier value in place.
        /// </summary>
        public HistoryRestoreType HistoryRestoreType
        {
            get;
            private set;
        }

        public bool CanInstallOption(ICollection<OptionInstallationData> optionInstallationData,
            ControllerType controllerType, Version controllerVersion)
        {
            // The controller's stored restore-history setting becomes the initial history choice
            // in the dialog.
            var initialHistoryRestoreType = DeviceControllerPropertiesRoot.GetRestoreHistory(deviceController);

            // The options already on the controller are joined with those being installed, so the
            // modified-file calculation sees the resulting option set. Union drops any option that
            // appears in both.
            var installedOptions = deviceController.Options.Union(optionInstallationData.Select(data => data.Option)).ToList();
            // Adds the modified files to each installation record in place. The HasErrors and
            // AllModifiedFiles checks below depend on this having run first.
            OptionDialogViewModelHelper.AddKrcModifiedFilesToOptionInstallationData(optionInstallationData,
                InstallationAction.Install, controllerType, controllerVersion, workVisualOptionModifiedFilesProvider, optionPackageAccess,
                kopConfigurationAccess, installedOptions, progress);

            // Shortcut: if no record has errors and the request is a single origin add with no
            // modified files, installation is allowed without any dialog.
            if (!optionInstallationData.Any(optionData => optionData.HasErrors)
                && HasOnlyOriginOptionWithNoModifications(optionInstallationData))
            {
                return true;
            }
            var viewModelOptionMessageDialog = OptionDialogViewModelHelper.BuildAddOptionMessageDialogViewModel(optionInstallationData, initialHistoryRestoreType, modifiedFileAdapterComparer);

            var optionDialog = new OptionMessageDialog
            {
                DataContext = viewModelOptionMessageDialog
            };

            var result = TheApplication.ShowWpfDialog(optionDialog);

            // The history choice is applied whatever button closed the dialog. True maps to
            // UseOurDefaultSettings and false to LoadExactlyAsItIs, and only files that allow
            // overriding are updated.
            if (viewModelOptionMessageDialog.UseHistory != null)
            {
                HistoryRestoreType = viewModelOptionMessageDialog.UseHistory.Value
                    ? HistoryRestoreType.UseOurDefaultSettings
                    : HistoryRestoreType.LoadExactlyAsItIs;
                SetUseHistoryOnModifiedFiles(optionInstallationData, viewModelOptionMessageDialog.UseHistory.Value);
            }
            else
            {
                HistoryRestoreType = HistoryRestoreType.NotSet;
            }

            // ShowWpfDialog yields a nullable bool, so only an explicit true allows the install;
            // false or null refuses it.
            return result.HasValue && result.Value;
        }

        public IDeleteOptionCommandBehavior CreateDeleteOptionCommandBehavior(IOptionDescription optionToDelete,
            bool checkUsedDevices)
        {
            // optionToDelete is not used. The delete behavior is built without a summary dialog
            // and without removing dependencies; only checkUsedDevices is passed through.
            return new DeleteOptionCommandDialogBehavior(checkUsedDevices, false, false, progress);
        }

        public void FileUpdateErrorsOccurred(IOptionDescription optionDescription, ICollection<FileManipulationError> errors, string updateLogFilePath)
        {
            // Warnings are left out here; only the remaining severities are logged and shown in
            // the dialog.
            var fileManipulationErrors = errors.Where(x => !x.Severity.Equals(MessageSeverity.Warning)).ToList();
            FileManipulationLogger.LogMessages(fileManipulationErrors, optionDescription,
                FileManipulationActionType.Copy);

            TheApplication.ShowWpfDialog(new FileManipulationsMessagesDialog(new FileManipulationsMessagesDialogViewModel(
                    ManipulationType.FileUpdate, optionDescription, fileManipulationErrors, updateLogFilePath)));
        }

        public void FileUpdateWarningsOccurred(IOptionDescription optionDescription, ICollection<FileManipulationError> warnings)
        {
            string normalizedOption = $"{optionDescription.Identifier} (V{optionDescription.MinVersion.NormalizeVersion().ToString(3)})";
            foreach (FileManipulationError warning in warnings)
            {
                // One log entry is written per warning. The resource text supplies the format,
                // filled with the control file, target file, option text and extra message in that
                // order.
                MessageLogger.WriteWarning(
                    "General",
                    null,
                    () => Resources.FileUpdateLogFileWarning,
                    warning.ControlFile,
                    warning.TargetFile,
                    normalizedOption,
                    warning.AdditionalMessage);
            }
        }

        public void FileDeleteErrorsOccurred(IOptionDescription optionDescription, ICollection<FileDeleteError> errors)
        {
            FileDeleteLogger.LogErrors(errors, optionDescription);

            var title = Resources.FileDeleteErrorsDialogHeaderTitle;
            // Unlike the warning text, the caption formats MinVersion with ToString(3) without
            // normalizing it first.
            var caption = string.Format(Resources.FileDeleteErrorsDialogHeaderCaption, optionDescription.Identifier,
                optionDescription.MinVersion.ToString(3));
            var columnErrorObject = Resources.FileDeleteErrorsDialogColumnErrorObject;
            var columnError = Resources.FileDeleteErrorsDialogColumnError;
            var viewModel = new ErrorsDialogViewModel(title, caption, columnErrorObject, columnError,
                GetErrorDetails(errors));

            TheApplication.ShowWpfDialog(new ErrorsDialog {DataContext = viewModel});
        }

        public void ExtractBlobFiles(IOptionDescription option, IDeviceController deviceController, IObjectStore objectStore)
        {
            // Not necessary for WorkVisual
        }

        /// <summary>
        /// Returns true only when both arguments are non-null, the record matching the option
        /// identifier (ignoring case) is a manual option update, and the option configuration says
        /// to ignore the integrated update for this hybrid option.
        /// </summary>
        public bool UpdateOptionAsManualOption(IOptionDescription addedOption, ICollection<OptionInstallationData> optionInstallationData)
        {
            if (addedOption == null || optionInstallationData == null)
            {
                return false;
            }

            var optionInstallationDataOfAddedOption =
                optionInstallationData.FirstOrDefault(x => x.OptionIdentifier.Equals(addedOption.Identifier,
                    StringComparison.InvariantCultureIgnoreCase));

            if (optionInstallationDataOfAddedOption == null
                || !optionInstallationDataOfAddedOption.IsManualOptionUpdate())
            {
                return false;
            }

            var configuration = OptionCommandHelper.GetOptionConfig(configService);

            return OptionCommandHelper.IgnoreIntegratedUpdateForHybridOption(configuration, addedOption);
        }
        
        /// <summary>
        /// Being an iterator, this throws for an unhandled error type only when the sequence is
        /// enumerated, not when it is called. A null input gives an empty sequence, and entries of
        /// type None are skipped.
        /// </summary>
        private static IEnumerable<ErrorDetail> GetErrorDetails(IEnumerable<FileDeleteError> errors)
        {
            if (errors == null)
            {
                yield break;
            }

            foreach (var error in errors)
            {
                if (error.ErrorType == FileDeleteErrorType.None)
                {
                    continue;
                }

                var errorDetail = new ErrorDetail {ErrorObject = error.FileToDelete};

                switch (error.ErrorType)
                {
                    case FileDeleteErrorType.FileIsAutoGenerated:
                        errorDetail.Error =
                            Resources.FileDeleteFileIsAutoGeneratedError.FormatInvariant(error.FileToDelete);
                        break;
                    case FileDeleteErrorType.FileIsOpenInNotSavedKrlEditor:
                        errorDetail.Error =
                            Resources.FileDeleteFileIsOpenNotSavedKrlEditor.FormatInvariant(error.FileToDelete);
                        break;
                    default:
                        // Any error type other than the two handled above aborts the enumeration
                        // with an exception.
                        throw new InvalidEnumArgumentException(nameof(errors), (int)error.ErrorType,
                            typeof(FileDeleteErrorType));
                }

                yield return errorDetail;
            }
        }

        /// <summary>
        /// True only when there is exactly one record, that record is an Add, it comes from Origin,
        /// and it has no modified files. Two records, or one Delete, give false.
        /// </summary>
        private static bool HasOnlyOriginOptionWithNoModifications(
            ICollection<OptionInstallationData> optionInstallationData)
        {
            if (optionInstallationData.Count != 1)
            {
                return false;
            }

            var addInstallationData =
                optionInstallationData.FirstOrDefault(i => i.InstructionOperationType == InstructionOperationType.Add);
            if (addInstallationData == null)
            {
                return false;
            }

            if (addInstallationData.InstructionOriginType != InstructionOriginType.Origin)
            {
                return false;
            }

            return !addInstallationData.AllModifiedFiles.Any();
        }

        private static void SetUseHistoryOnModifiedFiles(IEnumerable<OptionInstallationData> optionInstallationData, bool useHistory)
        {
            foreach (var data in optionInstallationData)
            {
                // Only files whose UseHistory may be overridden take the dialog choice; the rest
                // keep their own value.
                foreach (var modifiedFile in data.AllModifiedFiles.Where(mf => mf.UseHistoryCanBeOverridden))
                {
                    modifiedFile.UseHistory = useHistory;
                }
            }
        }
    }
}
