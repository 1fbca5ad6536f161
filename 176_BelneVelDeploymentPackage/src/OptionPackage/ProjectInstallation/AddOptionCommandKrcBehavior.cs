/*
 * Supplies the controller-specific steps used while an option is added to a project. It logs the
 * prepared installation instructions and rejects them on the first error. File update,
 * manipulation and delete problems are written to the log before a check that may throw. It also
 * creates the matching delete behavior. For options whose own identifier, or a required option's
 * identifier, starts with one of two prefixes, it copies a boot file stored inside the option onto
 * the controller: it configures and executes the injected add-external-file command, then writes
 * the decoded bytes into the file that command created.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.OptionHandling.CommandBehavior;
using BelneVel.AtomsServices.OptionHandling.Contracts;
using BelneVel.AtomsServices.OptionHandling.Enums;
using BelneVel.Contracts.DeviceInfo;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.DeploymentPackage.Installer;
using BelneVel.DeploymentPackage.Logging;
using BelneVel.DeploymentPackage.OptionPackage.FileDelete;
using BelneVel.DeploymentPackage.OptionPackage.FileManipulation;
using BelneVel.DeploymentPackage.OptionPackage.FileUpdate;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.Interfaces.FileDelete;
using JetBrains.Annotations;

namespace BelneVel.DeploymentPackage.OptionPackage.ProjectInstallation
{
    class AddOptionCommandKrcBehavior : IAddOptionCommandBehavior
    {
        #region Constants

        /// <summary>
        /// File name searched for among the option's embedded files and appended to the target
        /// folder on the controller.
        /// </summary>
        private const string BootfilePro = "BootFile.pro";

        #endregion Constants

        #region Fields

        /// <summary>
        /// Shared, mutable command: every boot-file extraction overwrites its manifest, folder,
        /// parent and overwrite flag before calling Execute.
        /// </summary>
        private readonly IAddExternalFileCommand addExternalFileCommand;

        private readonly IOptionInstallationLoggerFactory loggerFactory;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// The three reference arguments are checked for null; historyRestoreType is an enum and is
        /// stored as given. The history-ignore list starts empty and missing options are added by
        /// default.
        /// </summary>
        internal AddOptionCommandKrcBehavior(IEnumerable<IOptionDescription> repositoryOptions, [JetBrains.Annotations.NotNull] IOptionInstallationLoggerFactory loggerFactory,
                                             HistoryRestoreType historyRestoreType, [JetBrains.Annotations.NotNull] IAddExternalFileCommand addExternalFileCommand)
        {
            if (loggerFactory == null)
                throw new ArgumentNullException("loggerFactory");
            if (repositoryOptions == null)
                throw new ArgumentNullException("repositoryOptions");
            if (addExternalFileCommand == null)
                throw new ArgumentNullException("addExternalFileCommand");
            RepositoryOptions = repositoryOptions;
            OptionsWithHistoryToIgnore = new List<IOptionDescription>();
            this.loggerFactory = loggerFactory;
            this.addExternalFileCommand = addExternalFileCommand;
            HistoryRestoreType = historyRestoreType;
            ShouldAddMissingOptions = true;
        }

        #endregion Constructors

        #region Properties

        public bool ShouldAddMissingOptions
        {
            get; set;
        }

        public HistoryRestoreType  HistoryRestoreType { get; private set; }

        public IEnumerable<IOptionDescription> RepositoryOptions { get; private set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Logs every processed or removed instruction and every error first, then throws for the
        /// first error found; otherwise it returns true, so callers learn of a problem only through
        /// the exception.
        /// </summary>
        public bool CanInstallOption(ICollection<OptionInstallationData> optionInstallationData, ControllerType controllerType, Version controllerVersion)
        {
            LogMessages(optionInstallationData);

            var error = optionInstallationData.SelectMany(instruction => instruction.Errors).FirstOrDefault();
            if (error != null)
            {
                throw ErrorHelper.CreateException(error);
            }

            return true;
        }

        public IDeleteOptionCommandBehavior CreateDeleteOptionCommandBehavior(IOptionDescription optionToDelete,
                                                                              bool checkUsedDevices)
        {
            // The delete behavior gets a single entry built from the identifier and the minimum
            // version as text, with false passed as its third argument whatever checkUsedDevices
            // holds.
            var optionData = new OptionData(optionToDelete.Identifier, optionToDelete.MinVersion.ToString());
            return new DeleteOptionCommandKrcBehavior(new List<OptionData> { optionData }, loggerFactory, false);
        }

        public void FileUpdateErrorsOccurred(IOptionDescription optionDescription, ICollection<FileManipulationError> errors, string updateLogFilePath)
        {
            // Logging comes before the check so the errors are recorded even when the checker
            // throws.
            FileUpdateKrcLogger.LogOptionCommandErrors(errors, optionDescription, loggerFactory.GetLoggerInstance(optionDescription, InstallationAction.Installation));
            FileUpdateErrorChecker.CheckAndThrowFileUpdateError(errors, optionDescription);
        }

        public void FileUpdateWarningsOccurred(IOptionDescription optionDescription, ICollection<FileManipulationError> warnings)
        {
            // Warnings are only logged; nothing is checked or thrown here.
            FileUpdateKrcLogger.LogOptionCommandWarnings(warnings, optionDescription, loggerFactory.GetLoggerInstance(optionDescription, InstallationAction.Installation));
        }

        public void FileManipulationErrorsOccurred(IOptionDescription optionDescription, ICollection<FileManipulationError> errors, string manipulationLogFilePath, FileManipulationActionType actionType)
        {
            FileManipulationKrcLogger.LogOptionCommandErrors(errors, optionDescription, actionType, loggerFactory.GetLoggerInstance(optionDescription, InstallationAction.Installation));
            FileManipulationErrorChecker.CheckAndThrowFileManipulationError(errors, optionDescription, FileManipulationActionType.Install);
        }

        public void FileDeleteErrorsOccurred(IOptionDescription optionDescription, ICollection<FileDeleteError> errors)
        {
            FileDeleteKrcLogger.LogErrors(errors, optionDescription, loggerFactory.GetLoggerInstance(optionDescription, InstallationAction.Installation));
            FileDeleteErrorChecker.CheckAndThrowFileDeleteError(errors, optionDescription);
        }

        /// <summary>
        /// Any exception from the extraction is turned into a warning, so a missing or broken boot
        /// file does not stop the installation. This covers a firmware string Version cannot parse,
        /// a property bool.Parse rejects, Data that is not Base64, or a failed command or write.
        /// With no logger the failure is dropped.
        /// </summary>
        public void ExtractBlobFiles(IOptionDescription option, IDeviceController deviceController, Syritia.ObjectStore.IObjectStore objectStore)
        {
            try
            {
                AddOptionCommandKrcBehavior.ExtractBootFile(option, deviceController, objectStore, addExternalFileCommand);
            }
            catch (Exception e)
            {
                var log = loggerFactory.GetLoggerInstance(option, InstallationAction.Installation);
                if (log != null)
                {
                    log.Log(LoggingCategory.Warning, "Could not extract BootFile.pro from the option into the project. {0}",
                        e.Message);
                }
            }
        }

        /// <summary>
        /// Always reports that the option was not updated as a manual option.
        /// </summary>
        public bool UpdateOptionAsManualOption(IOptionDescription addedOption, ICollection<OptionInstallationData> optionInstallationData)
        {
            return false;
        }

        public IEnumerable<IOptionDescription> OptionsWithHistoryToIgnore { get; private set; }
      

        private static void ExtractBootFile(IOptionDescription option, IDeviceController deviceController,
            Syritia.ObjectStore.IObjectStore objectStore, IAddExternalFileCommand addExternalFileCommand)
        {
            // Only options accepted by IsSyncromoveOption carry a boot file to extract; a null
            // option returns before the command is touched.
            if (option == null || !IsSyncromoveOption(option))
                return;

            var byteArray = GetBootFileFromProconosOption(option);
            // No embedded file with the boot file name means nothing to do.
            if (byteArray == null)
                return;

            var actionParameter = @"ProConOS:\"; // default action parameter for controller version >= 8.3.18
            // Example: firmware "8.3.17" compares below 8.3.18 and uses the older absolute folder;
            // "8.3.18" or "9.0" keeps the default.
            if (new Version(deviceController.FirmwareVersion) < new Version(8, 3, 18))
            {
                actionParameter = @"C:\KRC\ROBOTER\ProConOS\";
            }
            // ActionParameter and the archive path both hold the full target path including the
            // file name.
            actionParameter = Path.Combine(actionParameter, BootfilePro);
            var action = AddOptionCommandKrcBehavior.GetAction(deviceController);

            var manifest = new ExternalFileManifest
            {
                ElementType = KrcElementType.ProConOs.ToString(),
                ActionParameter = actionParameter,
                Action = action,
                PostAction = Action.None.ToString(),
                PreAction = Action.None.ToString(),
                AdditionType = ExternalFileAdditionType.AddToDevice,
            };
            // All command properties are set before Execute, which creates the target file that
            // CreatedFile then refers to.
            addExternalFileCommand.Manifest = manifest;
            addExternalFileCommand.ArchiveFolderPath = actionParameter;
            addExternalFileCommand.Parent = deviceController;
            addExternalFileCommand.OverwriteExisting = true;
            addExternalFileCommand.Execute();

            // The command only creates the file entry; the boot file content is written afterwards
            // through the object store.
            using (var stream = ExternalFilesUtilities.GetArchiveFile(addExternalFileCommand.CreatedFile, objectStore).OpenWrite())
            {
                stream.Write(byteArray, 0, byteArray.Length);
            }
        }

        /// <summary>
        /// Copy by default; CopyOnlyOnce when the controller's standalone property is present and
        /// parses as true. bool.Parse accepts only true or false text, ignoring case, so other text
        /// throws and ExtractBlobFiles logs it as a warning.
        /// </summary>
        private static string GetAction(IDeviceController deviceController)
        {
            var action = Action.Copy.ToString();
            var propertyValue = deviceController.PropertiesRoot.GetValue<object>("ProConOs/MPStandalone");
            if (propertyValue != null && bool.Parse(propertyValue.ToString()))
            {
                action = Action.CopyOnlyOnce.ToString();
            }
            return action;
        }

        /// <summary>
        /// An option whose own identifier matches qualifies only when its IsMultiprogCatalogOption
        /// property is true. Any other option qualifies when one of its required options has a
        /// matching identifier. Example: a required option "proconos_x" upper-cases to "PROCONOS_X"
        /// and makes the method return true.
        /// </summary>
        private static bool IsSyncromoveOption(IOptionDescription optionDescription)
        {
            // PROCONOS_EXPRESS
            if (IsProconosIdentifier(optionDescription.Identifier))
            {
                var isMultiprogCatalogOption =
                    optionDescription.PropertiesRoot.GetValue("IsMultiprogCatalogOption", false);
                if (isMultiprogCatalogOption)
                {
                    return true;
                }
                return false;
            }
            // Option requires SyncroMOVE
            foreach (var requiredOption in optionDescription.RequiredOptions)
            {
                if (IsProconosIdentifier(requiredOption.Identifier))
                {
                    return true;
                }
            }
            return false;
        }

        private static bool IsProconosIdentifier(string identifier)
        {
            // Case-insensitive prefix test done by upper-casing; a null identifier never matches.
            return identifier != null
                                    && (identifier.ToUpperInvariant().StartsWith("PROCONOS")
                                        || identifier.ToUpperInvariant().StartsWith("LANDALIA.PLC"));
        }

        private static byte[] GetBootFileFromProconosOption(IOptionDescription option)
        {
            if (option == null || option.Files == null)
                return null;

            // Takes the first embedded file whose display name equals the constant, ignoring case;
            // its Data is decoded from Base64 into raw bytes.
            var blob = option.Files.FirstOrDefault(b => b.DisplayName != null && b.DisplayName.Equals(BootfilePro, StringComparison.CurrentCultureIgnoreCase));

            if (blob != null)
                return Convert.FromBase64String(blob.Data);
            return null;
        }

        private void LogMessages(ICollection<OptionInstallationData> optionInstallationData)
        {
            // The logger is chosen from the first instruction that originates from an option; its
            // Option decides which log receives all messages below.
            var optionData = optionInstallationData.FirstOrDefault(data => data.InstructionOriginType == InstructionOriginType.Option);
            var optionInstallationLogger = loggerFactory.GetLoggerInstance(optionData.Option, InstallationAction.Installation);

            //log processed instrucitons
            foreach (var instruction in optionInstallationData.Where(instruction => instruction.InstructionOperationType == InstructionOperationType.Process || instruction.InstructionOperationType == InstructionOperationType.Remove))
            {
                // Only Process and Remove instructions are written, at Info level; errors from all
                // instructions follow at Error level.
                optionInstallationLogger.Log(LoggingCategory.Info, "{0} {1}", instruction.Message, instruction.AdditionalInformation);
            }

            //log errors
            foreach (var error in optionInstallationData.SelectMany(instruction => instruction.Errors))
            {
                optionInstallationLogger.Log(LoggingCategory.Error, "{0} {1}", error.MessageFormatter.Message, error.AdditionalInformationFormatter.Message);
            }
        }

        #endregion Methods
    }
}
