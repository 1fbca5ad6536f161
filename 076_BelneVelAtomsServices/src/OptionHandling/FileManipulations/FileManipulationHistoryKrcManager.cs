using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.FileHistoryManager;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.Interfaces.FileManipulationHistory;
using BelneVel.AtomsServices.OptionHandling.Contracts;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations
{
    /// <summary>
    /// Implementation of the <see cref="IFileManipulationHistoryManager"/> that saves the history to the C:\KRC\Technology folder.
    /// The criterias on saving are the same as for the <see cref="FileManipulationHistoryDeviceManager"/> .
    /// </summary>
    public class FileManipulationHistoryKrcManager : IFileManipulationHistoryManager, IFileManipulationHistoryReader
    {
        /// <summary>
        /// Backup path location 
        /// </summary>
        private readonly string backupPath;

        /// <summary>
        /// The file manipulation system histories filter factory.
        /// </summary>
        private readonly IFileManipulationSystemHistoriesFilterFactory fileManipulationSystemHistoriesFilterFactory;

        /// <summary>
        /// The file manipulation history manager which saves histories on the device under a Backup folder.
        /// </summary>
        private readonly IFileManipulationHistoryManager fileManipulationHistoryManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="FileManipulationHistoryKrcManager"/> class.
        /// </summary>
        /// <param name="backupPath">The backup path.</param>
        public FileManipulationHistoryKrcManager(string backupPath, IFileManipulationSystemHistoriesFilterFactory fileManipulationSystemHistoriesFilterFactory, IFileManipulationHistoryManager fileManipulationHistoryManager)
        {
            this.backupPath = backupPath;
            this.fileManipulationSystemHistoriesFilterFactory = fileManipulationSystemHistoriesFilterFactory;
            this.fileManipulationHistoryManager = fileManipulationHistoryManager;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FileManipulationHistoryKrcManager"/> class.
        /// </summary>
        public FileManipulationHistoryKrcManager(IFileManipulationSystemHistoriesFilterFactory fileManipulationSystemHistoriesFilterFactory, IFileManipulationHistoryManager fileManipulationHistoryManager)
            : this(OptionHandlingConstants.KrcTechInstallationDirectory, fileManipulationSystemHistoriesFilterFactory, fileManipulationHistoryManager)
        {       
        }

        /// <summary>
        /// Returns the file manipulation histories of the device.
        /// </summary>
        /// <param name="deviceController">
        /// The device controller.
        /// </param>
        /// <returns>
        /// The list of <see cref="FileManipulationHistory"/>s of the device.
        /// </returns>
        public ICollection<FileManipulationHistory> GetFileManipulationHistories(IDeviceController deviceController)
        {
            // Reads every history XML file below the backup path, at any depth, and concatenates
            // their entries; one file per option folder is what SaveCore writes.
            DebugLogger.WriteInfo(c: "General", message: "Try load the file manipulation history from file system.");

            var resultList = new List<FileManipulationHistory>();

            DebugLogger.WriteInfo(c: "General", message: "Load File manipulation history.");

            // A missing folder is treated as "no history yet" and yields an empty list, not an
            // error.
            if (!Directory.Exists(backupPath))
            {
                return resultList;
            }

            var histroriesToLoad = Directory.GetFiles(
                backupPath,
                "{0}.xml".FormatInvariant(OptionHandlingConstants.FileManipulationHistoriesNodeName),
                SearchOption.AllDirectories);

            if (!histroriesToLoad.Any())
            {
                DebugLogger.WriteInfo(c: "General", message: "File manipulation history does not exist.");
            }

            foreach (var historyToLoad in histroriesToLoad)
            {
                // Read errors are outside the try, so an unreadable file aborts the whole load;
                // only content that fails to deserialize is skipped.
                var content = File.ReadAllText(path: historyToLoad);
                try
                {
                    // A file that does not deserialize is logged and skipped, so one corrupt
                    // option file does not hide the histories of the other options.
                    var historyList = XmlObjectToStringSerializer.DeserializeToObject<List<FileManipulationHistory>>(content);
                    resultList.AddRange(historyList);
                }
                catch (Exception ex)
                {
                    DebugLogger.WriteError(
                        c: "General",
                        message:
                            "File manipulation history of file {0} is not valid. Ignore this file manipulation history file.".FormatInvariant(
                                historyToLoad));
                    DebugLogger.WriteError(ex);
                }
            }
            DebugLogger.WriteInfo(c: "General", message: "File manipulation history from file system loaded.");
            return resultList;
        }

        /// <summary>
        /// Returns the device file manipulation history of a option and a <see cref="FileManipulationAction"/>.
        /// </summary>
        /// <param name="deviceController">
        /// The device controller.
        /// </param>
        /// <param name="optionIdentifier">
        /// The option identifier.
        /// </param>
        /// <param name="optionVersion">
        /// The option version.
        /// </param>
        /// <param name="action">
        /// The file manipulation action.
        /// </param>
        /// <returns>
        /// FileManipulationHistory of the action. 
        /// If a FileManipulationHistory doesn't exists a new one gets created.
        /// </returns>
        public FileManipulationHistory GetFileManipulationHistory(IDeviceController deviceController, string optionIdentifier, Version optionVersion, FileManipulationAction action)
        {
            // Reads from the technology folder, not from the device store, so the result reflects
            // only what was last written locally.
            DebugLogger.WriteInfo(c: "General", message: "Try load the file manipulation history from file system.");

            if (deviceController == null)
            {
                throw new ArgumentNullException("deviceController");
            }

            if (optionVersion == null)
            {
                throw new ArgumentNullException("optionVersion");
            }

            var histories = this.GetFileManipulationHistories(deviceController);

            // With no stored histories at all, the lookup is skipped and a fresh default history
            // is returned, so callers never get null.
            if (histories == null || !histories.Any())
            {
                return this.CreateDefaultHistory(optionIdentifier, optionVersion, action);
            }

            // The lookup matches on option, manipulation and action name only; optionVersion is
            // used just for the default history when nothing matches.
            return this.GetFileManipulationHistory(histories, optionIdentifier, action.FileManipulation.Name, action.Name) ??
                   this.CreateDefaultHistory(optionIdentifier, optionVersion, action);
        }

        /// <summary>
        /// Save the file manipulation histories.
        /// </summary>
        /// <param name="deviceController">
        /// The device controller.
        /// </param>
        /// <param name="fileManipulationHistories">
        /// The list of file manipulation histories to save.
        /// </param>
        public void SaveFileManipulationHistories(IDeviceController deviceController, List<FileManipulationHistory> fileManipulationHistories)
        {
            // Order matters: the device store is updated first, then the technology folder gets
            // the filtered copy.
            DebugLogger.WriteInfo(c: "General", message: "Try save the file manipulation history.");

            // The cast assumes the wrapped manager also implements IFileManipulationHistoryReader;
            // otherwise this throws InvalidCastException.
            var histories = fileManipulationHistoryManager.GetFileManipulationHistories(deviceController).ToList();
            // Merges clones of the new histories into the device histories, so colon removal below
            // never alters the caller's objects.
            MergeFileManipulationHistories(histories, fileManipulationHistories);
            fileManipulationHistoryManager.SaveFileManipulationHistories(deviceController, histories);

            // The filter works on the caller's original list, so paths here still contain their
            // colons, unlike the merged device copy.
            var krcFileManipulationHistoriesToSave = FilterHistoriesToSave(deviceController, fileManipulationHistories);
            SaveHistories(krcFileManipulationHistoriesToSave);

            DebugLogger.WriteInfo(c: "General", message: "File manipulation history saved.");
        }

        /// <summary>
        /// Removes a history of a file manipulation.
        /// </summary>
        /// <param name="deviceController">
        /// The device controller.
        /// </param>
        /// <param name="optionIdentifier">
        /// The option identifier.
        /// </param>
        /// <param name="optionVersion">
        /// The option version.
        /// </param>
        /// <param name="fileManipulationName">
        /// The file manipulation name.
        /// </param>
        /// <param name="actionName">
        /// The action name.
        /// </param>
        public void RemoveFileManipulationHistory(IDeviceController deviceController, string optionIdentifier, Version optionVersion, string fileManipulationName, string actionName)
        {
            this.fileManipulationHistoryManager.RemoveFileManipulationHistory(deviceController, optionIdentifier, optionVersion, fileManipulationName, actionName);
        }

        /// <summary>
        /// Creates a new empty file manipulation history
        /// </summary>
        /// <param name="optionIdentifier">the option identifier of the option that has this file manipulation history</param>
        /// <param name="optionVersion">the option version of the option that has this file manipulation history</param>
        /// <param name="action">file manipulation action of the option file manipulation</param>
        /// <returns>the created empty file manipulation history</returns>
        public FileManipulationHistory CreateDefaultHistory(string optionIdentifier, Version optionVersion, FileManipulationAction action)
        {
            return this.fileManipulationHistoryManager.CreateDefaultHistory(optionIdentifier, optionVersion, action);
        }

        /// <summary>
        /// Saves a file manipulation history
        /// </summary>
        /// <param name="deviceController">device the history belongs to</param>
        /// <param name="fileManipulationHistory">the history that should be saved</param>
        /// <param name="optionVersion">option version of file manipulation history</param>
        /// <exception cref="ArgumentException">If the deviceController or fileManipulationHistory is null</exception>
        public void SaveFileManipulationHistory(IDeviceController deviceController, FileManipulationHistory fileManipulationHistory, Version optionVersion)
        {
            // The history is read before the null checks, so a null fileManipulationHistory throws
            // NullReferenceException rather than ArgumentException.
            string optionIdentifier = fileManipulationHistory.OptionIdentifier;
            FileManipulationAction fileManipulationAction = new FileManipulationAction(new FileManipulation()
            {
                Name = fileManipulationHistory.FileManipulationName
            })
            {
                Name = fileManipulationHistory.ActionName
            };
            List<TargetFileChanges> fileDependentChanges = fileManipulationHistory.FileDependentChanges;

            if (deviceController == null)
            {
                throw new ArgumentNullException("deviceController");
            }

            if (optionVersion == null)
            {
                throw new ArgumentNullException("optionVersion");
            }

            // The action is always constructed just above, so this check never fires.
            if (fileManipulationAction == null)
            {
                throw new ArgumentNullException("fileManipulationAction");
            }

            // Loads from the technology folder; the updated list then goes through
            // SaveFileManipulationHistories, which also merges it into the device store.
            var histories = this.GetFileManipulationHistories(deviceController).ToList();

            var currentHistory = this.fileManipulationHistoryManager.GetFileManipulationHistory(histories, optionIdentifier, fileManipulationAction.FileManipulation.Name, fileManipulationAction.Name);
            if (currentHistory == null)
            {
                currentHistory = new FileManipulationHistory
                {
                    OptionIdentifier = optionIdentifier,
                    OptionVersion = optionVersion.NormalizeVersion().ToString(),
                    FileManipulationName = fileManipulationAction.FileManipulation.Name,
                    ActionName = fileManipulationAction.Name
                };
                histories.Add(currentHistory);
            }
            else
            {
                // An existing entry is reused with its version overwritten, so one
                // option/manipulation/action keeps a single entry across versions.
                currentHistory.OptionVersion = optionVersion.NormalizeVersion().ToString();
            }

            // The changes are replaced, not merged: the stored entry ends up with exactly the
            // given list.
            currentHistory.FileDependentChanges.Clear();
            currentHistory.FileDependentChanges.AddRange(fileDependentChanges);

            this.SaveFileManipulationHistories(deviceController, histories);
        }

        /// <summary>
        /// Adds or replace a file manipulation history in a device
        /// </summary>
        /// <param name="deviceController">device to add history to</param>
        /// <param name="optionIdentifier">option identifier</param>
        /// <param name="optionVersion">option version</param>
        /// <param name="fileManipulationAction">file manipulation action</param>
        /// <param name="fileDependentChanges">list of file/folder manipulations</param>
        public void SaveFileManipulationHistory(IDeviceController deviceController, string optionIdentifier, Version optionVersion, FileManipulationAction fileManipulationAction, IList<TargetFileChanges> fileDependentChanges)
        {
            this.fileManipulationHistoryManager.SaveFileManipulationHistory(deviceController, optionIdentifier, optionVersion, fileManipulationAction, fileDependentChanges);
        }

        /// <summary>
        /// removes a file manipulation history from a device and all other saved devices
        /// </summary>
        /// <param name="deviceController">device to remove history from</param>
        /// <param name="fileManipulationHistory">file manipulation history that should be removed</param>
        public void RemoveFileManipulationHistory(IDeviceController deviceController, FileManipulationHistory fileManipulationHistory)
        {
            this.fileManipulationHistoryManager.RemoveFileManipulationHistory(deviceController, fileManipulationHistory);
        }

        /// <summary>
        /// Returns device file manipulation histories.
        /// </summary>
        /// <param name="deviceController">
        /// The device controller.
        /// </param>
        /// <param name="filter">
        /// Optional: Filters the result.
        /// </param>
        /// <returns>
        /// The MWChangeHistory list.
        /// </returns>
        public ICollection<FileManipulationHistory> GetFileManipulationHistories(IDeviceController deviceController, IFilter<FileManipulationHistory> filter)
        {
            return this.fileManipulationHistoryManager.GetFileManipulationHistories(deviceController, filter);
        }

        /// <summary>
        /// Returns a file manipulation history of a option manipulation from a list of file manipulation histories.
        /// </summary>
        /// <param name="fileManipulationHistories">ist of file manipulation histories</param>
        /// <param name="optionIdentifier">option identifier of the option to search history for</param>
        /// <param name="fileManipulationName">name of the file manipulation of the option</param>
        /// <param name="actionName">action name of the file manipulation of the option</param>
        /// <returns>the correct history if found, else null</returns>
        public FileManipulationHistory GetFileManipulationHistory(IEnumerable<FileManipulationHistory> fileManipulationHistories, string optionIdentifier, string fileManipulationName, string actionName)
        {
            return this.fileManipulationHistoryManager.GetFileManipulationHistory(fileManipulationHistories, optionIdentifier, fileManipulationName, actionName);
        }

        /// <summary>
        /// Merges the source file manipulation histories into the target.
        /// </summary>
        /// <remarks>
        /// Always a deep copy of the source histories is created. In this way the referenced file or directory paths can get changed.
        /// </remarks>
        /// <param name="targetHistories">
        /// The target histories.
        /// </param>
        /// <param name="sourceHistories">
        /// The source histories.
        /// </param>
        /// <returns>
        /// Returns null if the history is not valid (e.g. if the targetHistories are null). Otherwise the updated <paramref name="targetHistories"/> is returned.
        /// </returns>
        internal IEnumerable<FileManipulationHistory> MergeFileManipulationHistories(List<FileManipulationHistory> targetHistories, List<FileManipulationHistory> sourceHistories)
        {
            // Returns null only for a null target; a null source leaves the target untouched.
            if (targetHistories == null)
            {
                return null;
            }

            if (sourceHistories == null)
            {
                return targetHistories;
            }

            // Cloning happens before colon removal so the caller's histories keep their original
            // paths.
            var clonedHistories = CloneFileManipulationHistories(sourceHistories);
            RemoveColonFromPath(clonedHistories);

            foreach (var sourceFileManipulationHistory in clonedHistories)
            {
                // Unlike the lookup by name, this match also requires the same OptionVersion, so a
                // new version is appended as a separate entry instead of merged.
                var targetFileManipulationHistory = targetHistories.FirstOrDefault(
                    th => th.OptionIdentifier.Equals(sourceFileManipulationHistory.OptionIdentifier)
                        && th.FileManipulationName.Equals(sourceFileManipulationHistory.FileManipulationName)
                        && th.ActionName.Equals(sourceFileManipulationHistory.ActionName) 
                        && th.OptionVersion.Equals(sourceFileManipulationHistory.OptionVersion));
                if (targetFileManipulationHistory != null)
                {
                    MergeFileDependentChanges(targetFileManipulationHistory.FileDependentChanges, sourceFileManipulationHistory.FileDependentChanges);
                }
                else
                {
                    targetHistories.Add(sourceFileManipulationHistory);
                }
            }

            return targetHistories;
        }

        /// <summary>
        /// Clones the file manipulation histories.
        /// </summary>
        /// <param name="fileManipulationHistories">
        /// The file manipulation histories.
        /// </param>
        /// <returns>
        /// Returns the cloned histories.
        /// </returns>
        private static List<FileManipulationHistory> CloneFileManipulationHistories(List<FileManipulationHistory> fileManipulationHistories)
        {
            // An empty list is returned as is, not copied; with nothing in it there is nothing to
            // share.
            if (!fileManipulationHistories.Any())
            {
                return fileManipulationHistories;
            }

            // Deep copy by XML round trip; any property the serializer skips is lost in the clone.
            return XmlObjectToStringSerializer.DeserializeToObject<List<FileManipulationHistory>>(
                XmlObjectToStringSerializer.SerializeObject(fileManipulationHistories));
        }

        /// <summary>
        /// Merges the source file dependent changes into the target collection.
        /// </summary>
        /// <param name="targetFileDependentChanges">
        /// The target file dependent changes.
        /// </param>
        /// <param name="sourceFileDependentChanges">
        /// The source file dependent changes.
        /// </param>
        private static void MergeFileDependentChanges(List<TargetFileChanges> targetFileDependentChanges, List<TargetFileChanges> sourceFileDependentChanges)
        {
            // Either list null means nothing to merge; the target is left as it is.
            if (targetFileDependentChanges == null || sourceFileDependentChanges == null)
            {
                return;
            }

            foreach (var sourceTargetFileChanges in sourceFileDependentChanges)
            {
                // Paths are matched ignoring case, so "C\KRC\a.src" and "c\krc\A.SRC" count as the
                // same file and the source entry replaces the target one.
                var matchingTargetFileChanges = targetFileDependentChanges.FirstOrDefault(x => x.TargetFilePath.Equals(sourceTargetFileChanges.TargetFilePath, StringComparison.CurrentCultureIgnoreCase));
                if (matchingTargetFileChanges != null)
                {
                    targetFileDependentChanges.Remove(matchingTargetFileChanges);
                }

                // The source entry is always appended at the end, so a replaced entry moves to the
                // end of the list.
                targetFileDependentChanges.Add(sourceTargetFileChanges);
            }
        }

        /// <summary>
        /// Removes all colons from the target file path.
        /// </summary>
        /// <param name="fileManipulationHistories">
        /// The file manipulation histories.
        /// </param>
        private static void RemoveColonFromPath(IEnumerable<FileManipulationHistory> fileManipulationHistories)
        {
            foreach (var fileManipulationHistory in fileManipulationHistories)
            {
                if (fileManipulationHistory.FileDependentChanges != null)
                {
                    foreach (var targetFileChange in fileManipulationHistory.FileDependentChanges)
                    {
                        // Example: "C:\KRC\R1\a.src" becomes "C\KRC\R1\a.src", which can be used
                        // as a relative path under the backup folder; null or empty stays
                        // unchanged.
                        targetFileChange.TargetFilePath = string.IsNullOrEmpty(targetFileChange.TargetFilePath) ? targetFileChange.TargetFilePath : targetFileChange.TargetFilePath.Replace(":", string.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Saves the histories.
        /// </summary>
        /// <param name="backupPath">
        /// The backup path.
        /// </param>
        /// <param name="optionIdentifier">
        /// The option identifier.
        /// </param>
        /// <param name="krcHistories">
        /// The krc histories.
        /// </param>
        private static void SaveCore(string backupPath, string optionIdentifier, IEnumerable<FileManipulationHistory> krcHistories)
        {
            // Each option gets its own subfolder, e.g. backupPath\OptionId\<node name>.xml; the
            // file is overwritten completely every save.
            string optionHistoryPath = Path.Combine(backupPath, optionIdentifier);
            string historyFilePath = Path.Combine(optionHistoryPath, "{0}.xml".FormatInvariant(OptionHandlingConstants.FileManipulationHistoriesNodeName));
            try
            {
                if (File.Exists(historyFilePath))
                {
                    // Deleted first so the file is rewritten from scratch; if the write then
                    // fails, the previous history is already gone.
                    File.Delete(historyFilePath);
                }

                Directory.CreateDirectory(optionHistoryPath);
                File.WriteAllText(historyFilePath, XmlObjectToStringSerializer.SerializeObject(krcHistories));
            }
            catch (UnauthorizedAccessException unauthorizedAccessException)
            {
                DebugLogger.WriteError(
                    c: "General",
                    message:
                        "Could not write file manipulation history for '{0}'. Access is denied.".FormatInvariant(
                            historyFilePath));
                DebugLogger.WriteError(unauthorizedAccessException);
                // Access errors are logged and rethrown, so a failed write stops the save of the
                // remaining options.
                throw;
            }
        }

        /// <summary>
        /// Save krc hisotries in krc.
        /// </summary>
        /// <param name="historiesToSave">All histories to save.</param>
        private void SaveHistories(IEnumerable<FileManipulationHistory> historiesToSave)
        {
            foreach (var historyPerOption in historiesToSave.GroupBy(history => history.OptionIdentifier))
            {
                var saveList = new List<FileManipulationHistory>();
                foreach (var historyPerFileManipulation in historyPerOption.GroupBy(x => x.FileManipulationName))
                {
                    // Versions are compared numerically, so "10.0" sorts after "9.0"; only one
                    // entry per manipulation name survives, regardless of action name.
                    var latestHistory = historyPerFileManipulation.OrderByDescending(x => ParseOptionVersion(x.OptionVersion)).FirstOrDefault();
                    if (latestHistory != null)
                    {
                        saveList.Add(latestHistory);
                    }
                }

                // An option without entries is not written, which leaves any earlier file for it
                // untouched.
                if (saveList.Any())
                {
                    SaveCore(this.backupPath, historyPerOption.Key, saveList);
                }
            }
        }

        /// <summary>
        /// Parses an option version string; an unparsable value is treated as the lowest version.
        /// </summary>
        /// <param name="optionVersion">The option version string.</param>
        /// <returns>The parsed version.</returns>
        private static Version ParseOptionVersion(string optionVersion)
        {
            Version parsed;
            return Version.TryParse(optionVersion, out parsed) ? parsed : new Version();
        }

        /// <summary>
        /// Filters the history to all option identifier and version combinations that affect files or directories on the <paramref name="deviceController"/>.
        /// </summary>
        /// <param name="deviceController">
        /// The device controller.
        /// </param>
        /// <param name="fileManipulationHistories">
        /// The file manipulation histories.
        /// </param>
        /// <returns>
        /// Returns the filtered file manipulation histories.
        /// </returns>
        private List<FileManipulationHistory> FilterHistoriesToSave(IDeviceController deviceController, List<FileManipulationHistory> fileManipulationHistories)
        {
            var histories = new List<FileManipulationHistory>();
            // One filter per option and version pair; each filter only passes entries of its own
            // pair, so every entry is returned at most once.
            foreach (var historiesPerOptionIdentifierVersion in fileManipulationHistories.GroupBy(history => new { history.OptionIdentifier, history.OptionVersion }))
            {
                var optionIdentifier = historiesPerOptionIdentifierVersion.Key.OptionIdentifier;
                var version = historiesPerOptionIdentifierVersion.Key.OptionVersion;

                // The whole list is passed each time; the filter itself selects the entries of
                // this option and version.
                var histroriesPerOption = this.fileManipulationSystemHistoriesFilterFactory.Create(deviceController, optionIdentifier, version)
                    .Execute(fileManipulationHistories).ToList();

                histories.AddRange(histroriesPerOption);
            }

            return histories;
        }
    }
}
