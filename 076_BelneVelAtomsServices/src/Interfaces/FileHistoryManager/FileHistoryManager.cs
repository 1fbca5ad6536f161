/*
 * Keeps snapshots ("file histories") of a project's external files: each snapshot's content is
 * copied into a history archive folder, and its metadata is stored as one serialized
 * List<FileHistory> in a "FileHistories" property node. GetTargetDomainObject decides which object
 * owns the histories. With more than one device controller it is the object passed in. Otherwise
 * it is a controller with firmware 8.5 or newer, or else the cell. Every write reads the whole
 * list, changes it in memory and serializes it back under the same property. Saving also creates a
 * companion external file whose manifest is rewritten to action "none" and a prefixed parameter,
 * and recovery reverses that. The static constructor hooks project-monitoring events so histories
 * move between cell and controller when controllers are added or removed.
 */
#pragma warning disable SA1009 // Closing parenthesis should not be spaced correctly [Rule is wrong. It should admit exceptions to the rule, since the updating would invalidate the formatting]
namespace BelneVel.AtomsServices.Interfaces.FileHistoryManager
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;

    using Syritia.Archive;
    using Syritia.ObjectStore;
    using Syritia.ObjectStore.DomainObjects;

    using JetBrains.Annotations;

    using BelneVel.Atoms;
    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServices.ExtensionMethods;
    using BelneVel.AtomsServices.Interfaces.ProjectMonitoring;
    using BelneVel.AtomsServices.OptionHandling;
    using BelneVel.AtomsServices.OptionHandling.DependencyNode.Data;
    using BelneVel.AtomsServices.OptionHandling.DependencyNode.Interfaces;
    using BelneVel.CoreUtil;
    using BelneVel.CoreUtil.ExtensionMethods;
    using BelneVel.CoreUtil.Logging;

    using static BelneVel.AtomsServices.Commands.ExternalFilesUtilities;

#pragma warning restore SA1009 // Closing parenthesis should not be spaced correctly

    public class FileHistoryManager : IFileHistoryManager
    {
        /// <summary>
        /// Prefix that CopyExternalFile puts before a controller history copy's action parameter,
        /// after stripping its colons; GetRecoveredActionParameter removes it and puts the drive
        /// colon back.
        /// </summary>
        private const string ExternalFileHistoryPrefix = @"FileHistory:\";
        /// <summary>
        /// Used both as the name of the node under PropertiesRoot and as the name of the single
        /// property inside it that holds the serialized list.
        /// </summary>
        private const string FileHistoriesNodeName = "FileHistories";
        /// <summary>
        /// Property on a controller history copy that keeps the original manifest action, because
        /// the manifest itself is replaced with action "none" while the file sits in history.
        /// </summary>
        private const string ManifestActionPropertyName = "ManifestAction";

        /// <summary>
        /// Used only by GetFileHistory, to map an external file's archive path to the target file
        /// path that stored histories are matched against.
        /// </summary>
        private readonly IDependencyFileInfoBuilder dependencyFileInfoBuilder;

        /// <summary>
        /// Runs once, on first use of the type, so the static handlers are attached a single time
        /// no matter how many instances are created.
        /// </summary>
        static FileHistoryManager()
        {
            var pm = BelneVel.AtomsServices.ProjectMonitoring.GetInstance();
            pm.DeviceControllerAdded += ProjectMonitoringOnDeviceControllerAdded;
            pm.DeviceControllerRemoved += ProjectMonitoringOnDeviceControllerRemoved;
        }

        public FileHistoryManager([NotNull] IDependencyFileInfoBuilder dependencyFileInfoBuilder)
        {
            if (dependencyFileInfoBuilder == null)
            {
                throw new ArgumentNullException(nameof(dependencyFileInfoBuilder));
            }

            this.dependencyFileInfoBuilder = dependencyFileInfoBuilder;
        }

        /// <summary>
        /// Returns an empty list when there is no target, no node, or a node without properties.
        /// Otherwise it returns a fresh deserialization with paths normalized, so edits to the
        /// returned entries are not stored until a caller serializes the list back. The flag is
        /// passed to target resolution, where in a cell with several controllers it wipes the
        /// cell's own history.
        /// </summary>
        public ICollection<FileHistory> GetFileHistories(INamedDomainObject namedDomainObject, IObjectStore objectStore, bool clearFileHistoriesOnAccess)
        {
            if (namedDomainObject == null)
            {
                throw new ArgumentNullException(nameof(namedDomainObject));
            }

            var target = GetTargetDomainObject(namedDomainObject, objectStore, clearFileHistoriesOnAccess);
            if (target == null)
            {
                return new List<FileHistory>();
            }

            // GetNode does not create the node, so a target that never stored histories reads as
            // empty here.
            var historiesNode = PropertiesNodeAccessor.GetNode(target.PropertiesRoot, FileHistoriesNodeName);
            if (historiesNode == null)
            {
                return new List<FileHistory>();
            }

            if (historiesNode.Properties.Count < 1)
            {
                return new List<FileHistory>();
            }

            // The whole history list lives in one string property and is deserialized on every
            // call.
            var fileHistories = historiesNode.Properties[FileHistoriesNodeName].Value.ToString().DeserializeToObject<List<FileHistory>>();
            return GetFileHistoriesWithFixedPath(fileHistories, target);
        }

        /// <summary>
        /// Overload that always allows the cell history to be cleared during target resolution.
        /// </summary>
        public ICollection<FileHistory> GetFileHistories(INamedDomainObject namedDomainObject, IObjectStore objectStore)
        {
            return this.GetFileHistories(namedDomainObject, objectStore, true);
        }

        public ICollection<FileHistory> GetFileHistories(
            [NotNull] IDeviceController deviceController,
            IObjectStore objectStore,
            IFilter<FileHistory> filter)
        {
            if (deviceController == null)
            {
                throw new ArgumentNullException(nameof(deviceController));
            }

            if (filter == null)
            {
                throw new ArgumentNullException(nameof(filter));
            }

            // Resolving again inside GetFileHistories gives the same object: a cell maps to
            // itself, a controller chosen here maps to itself, and with several controllers the
            // input is returned unchanged.
            var target = GetTargetDomainObject(deviceController, objectStore);
            var allHistories = this.GetFileHistories(target, objectStore);
            // The filter's result is copied into a list so callers get a materialized collection.
            return filter.Execute(allHistories).ToList();
        }

        /// <summary>
        /// Gets the file history.
        /// </summary>
        /// <param name="deviceController">The device controller.</param>
        /// <param name="objectStore">The object store.</param>
        /// <param name="externalFile">The external file.</param>
        /// <param name="optionDescription">The option description.</param>
        /// <param name="historyType">Type of the history.</param>
        /// <returns>The <see cref="FileHistory"/>.</returns>
        public FileHistory GetFileHistory(IDeviceController deviceController, IObjectStore objectStore, IExternalFile externalFile, IOptionDescription optionDescription, HistoryType historyType)
        {
            if (deviceController == null)
            {
                throw new ArgumentNullException(nameof(deviceController));
            }

            if (externalFile == null)
            {
                throw new ArgumentNullException(nameof(externalFile));
            }

            if (optionDescription == null)
            {
                throw new ArgumentNullException(nameof(optionDescription));
            }

            var target = GetTargetDomainObject(deviceController, objectStore);
            // An empty stored list returns null before the file info builder is consulted.
            var fileHistories = this.GetFileHistories(target, objectStore);

            if ((fileHistories == null) || !fileHistories.Any())
            {
                return null;
            }

            // Strips a leading Option\ExternalFiles\ so the builder sees the path relative to that
            // folder.
            var externalFilePath = GetExternalFilePath(externalFile);

            var builtFileInfo = this.dependencyFileInfoBuilder.BuildDependencyFileInfoFromFilePath(externalFilePath);
            if (builtFileInfo == null)
            {
                // If the builder cannot resolve the path, the result is the same as having no
                // history.
                return null;
            }

            externalFilePath = builtFileInfo.TargetFilePath;

            // Containment, not equality, is tested in any casing, together with an exact option
            // identifier and history type; the first entry in stored order that passes is
            // returned.
            return fileHistories.FirstOrDefault(x => (x.OriginalExternalFilePath.IndexOf(externalFilePath, StringComparison.OrdinalIgnoreCase) >= 0) && (x.OptionIdentifier == optionDescription.Identifier) && (x.HistoryTypeEnum == historyType));
        }

        /// <summary>
        /// Rebuilds a project external file from a stored history: the history's copy supplies
        /// manifest, properties and archive content, while names are rewritten from the current
        /// file's archive name to the history's original file name. Returns silently when no
        /// history, history archive file or history copy is found.
        /// </summary>
        public void RecoverHistoryToProject(
            [NotNull] IDeviceController deviceController,
            IObjectStore objectStore,
            IExternalFile externalFile,
            IOptionDescription optionDescription,
            ILogger logger)
        {
            if (deviceController == null)
            {
                throw new ArgumentNullException(nameof(deviceController));
            }

            if (externalFile == null)
            {
                throw new ArgumentNullException(nameof(externalFile));
            }

            if (optionDescription == null)
            {
                throw new ArgumentNullException(nameof(optionDescription));
            }

            // A Default history is preferred; a FileDelete history is used only when no Default
            // one matches.
            var history = this.GetFileHistory(deviceController, objectStore, externalFile, optionDescription, HistoryType.Default) ?? this.GetFileHistory(deviceController, objectStore, externalFile, optionDescription, HistoryType.FileDelete);

            if (history == null)
            {
                return;
            }

            // The null-conditional call skips building the message entirely when no logger is
            // given.
            logger?.WriteInfo($"[{optionDescription.Identifier}]\tRecover history for file '{externalFile.Manifest.ActionParameter}' to project");

            var target = GetTargetDomainObject(deviceController, objectStore);
            var oldExternalFile = GetExternalFile(target, objectStore, history);
            var oldArchiveFile = this.GetArchiveFile(target, objectStore, history);

            // Both the archive content and the companion external file are needed; if either is
            // gone the project is left untouched.
            if ((oldArchiveFile == null) || (oldExternalFile == null))
            {
                return;
            }

            // Example: the current archive path ends in "b.txt" and the history's original path
            // ends in "a.txt", so "b.txt" becomes "a.txt" in the new file's name and action
            // parameter; Replace changes every occurrence.
            var oldArchiveFileNameWithoutPath = Path.GetFileName(externalFile.ArchiveFolderPath);
            var externalFileNameWithoutPath = Path.GetFileName(history.OriginalExternalFilePath);

            var newExternalFile = objectStore.CreateDomainObject<IExternalFile>(externalFile.Name.Replace(oldArchiveFileNameWithoutPath, externalFileNameWithoutPath));
            // The "as" cast yields null when the clone is not an ExternalFileManifest, in which
            // case all manifest adjustments below are skipped.
            newExternalFile.Manifest = oldExternalFile.Manifest.Clone() as ExternalFileManifest;
            if (newExternalFile.Manifest != null)
            {
                if (externalFile.Manifest.ActionParameter != null)
                {
                    newExternalFile.Manifest.ActionParameter = externalFile.Manifest.ActionParameter.Replace(oldArchiveFileNameWithoutPath, externalFileNameWithoutPath);
                }

                // Only controller targets hold history copies in the "none"/prefixed form written
                // by CopyExternalFile, so only there the parameter is un-prefixed and the saved
                // action is put back.
                if (target is IDeviceController && newExternalFile.Manifest.ActionParameter != null)
                {
                    var recoveredManifestActionParameter = GetRecoveredActionParameter(newExternalFile);
                    var action = oldExternalFile.PropertiesRoot.GetProperty(ManifestActionPropertyName).Value as string;

                    SetExternalFileManifest(newExternalFile, recoveredManifestActionParameter, action);
                }
            }

            // The restored file points at the path it had when the history was taken and shows
            // only its bare file name.
            newExternalFile.ArchiveFolderPath = history.OriginalExternalFilePath;
            newExternalFile.DisplayName = externalFileNameWithoutPath;

            // Change history entries move from the history copy to the restored file.
            oldExternalFile.GetChangeHistoryEntries().SetChangeHistoryEntries(newExternalFile);

            var newArchiveFile = newExternalFile.GetArchiveFile();

            // Captured before DeleteExistingExternalFile runs, so the casing check on the next
            // lines still has the entry whose path matches in any casing.
            var externalFileWithOldArchiveFilePath = deviceController.ExternalFiles.FirstOrDefault(x => x.ArchiveFolderPath.Equals(newArchiveFile.FullName, StringComparison.InvariantCultureIgnoreCase));

            deviceController.ExternalFiles.DeleteExistingExternalFile(newArchiveFile);
            newArchiveFile.DeleteExistingArchiveFileIfDifferentCasing(externalFileWithOldArchiveFilePath);

            // Content is copied from the history archive before properties, and the file is added
            // to the controller only after both are in place.
            oldArchiveFile.CopyFiles(newArchiveFile);
            objectStore.CopyExternalFileProperties(oldExternalFile, newExternalFile);

            newArchiveFile.Name = externalFileNameWithoutPath;
            deviceController.ExternalFiles.Add(newExternalFile);
        }

        /// <summary>
        /// Unlike the INamedDomainObject overload, a null history is ignored here instead of
        /// throwing.
        /// </summary>
        public void RemoveFileHistory(IDeviceController deviceController, IObjectStore objectStore, FileHistory fileHistory)
        {
            if (deviceController == null)
            {
                throw new ArgumentNullException(nameof(deviceController));
            }

            if (fileHistory == null)
            {
                return;
            }

            var target = GetTargetDomainObject(deviceController, objectStore);

            this.RemoveFileHistoryInternal(target, objectStore, fileHistory);
        }

        /// <summary>
        /// Each entry is handled separately, so the stored list is read, changed and written once
        /// per history.
        /// </summary>
        public void RemoveFileHistories([NotNull] INamedDomainObject targetNamedDomainObject, [NotNull] IObjectStore objectStore, IEnumerable<FileHistory> fileHistories)
        {
            if (targetNamedDomainObject == null)
            {
                throw new ArgumentNullException(nameof(targetNamedDomainObject));
            }

            if (objectStore == null)
            {
                throw new ArgumentNullException(nameof(objectStore));
            }

            if (fileHistories == null)
            {
                throw new ArgumentNullException(nameof(fileHistories));
            }

            foreach (var history in fileHistories)
            {
                this.RemoveFileHistoryInternal(targetNamedDomainObject, objectStore, history);
            }
        }

        public void RemoveFileHistory([NotNull] INamedDomainObject targetNamedDomainObject, [NotNull] IObjectStore objectStore, FileHistory fileHistory)
        {
            if (targetNamedDomainObject == null)
            {
                throw new ArgumentNullException(nameof(targetNamedDomainObject));
            }

            if (objectStore == null)
            {
                throw new ArgumentNullException(nameof(objectStore));
            }

            if (fileHistory == null)
            {
                throw new ArgumentNullException(nameof(fileHistory));
            }

            this.RemoveFileHistoryInternal(targetNamedDomainObject, objectStore, fileHistory);
        }

        /// <summary>
        /// Entries are matched by an ordinal comparison of HistoryArchiveFilePath against the
        /// normalized stored list, so they should come from GetFileHistories; entries with no match
        /// are ignored and the list is written back once at the end.
        /// </summary>
        public void ChangeFileHistoryType(IDeviceController deviceController, IObjectStore objectStore, IEnumerable<FileHistory> fileHistoriesToChange, HistoryType historyType)
        {
            if (deviceController == null)
            {
                throw new ArgumentNullException(nameof(deviceController));
            }

            if (fileHistoriesToChange == null)
            {
                throw new ArgumentNullException(nameof(fileHistoriesToChange));
            }

            var target = GetTargetDomainObject(deviceController, objectStore);
            // The node is created up front so the final write always has a node to write into.
            var historiesNode = PropertiesNodeAccessor.GetNodeWithCreation(target.PropertiesRoot, FileHistoriesNodeName);
            var fileHistories = this.GetFileHistories(target, objectStore).ToList();

            foreach (var fileHistoryToChange in fileHistoriesToChange)
            {
                var fileHistoryToChangeId = fileHistoryToChange.HistoryArchiveFilePath;
                var fileHistory = fileHistories.FirstOrDefault(x => x.HistoryArchiveFilePath == fileHistoryToChangeId);
                if (fileHistory != null)
                {
                    fileHistory.HistoryTypeEnum = historyType;
                }
            }

            historiesNode.Properties.CreateProperty(FileHistoriesNodeName, fileHistories.SerializeObject());
        }

        /// <summary>
        /// Removes the file histories.
        /// </summary>
        /// <param name="deviceController">The device controller.</param>
        /// <param name="objectStore">The object store.</param>
        /// <param name="fileHistories">The file histories.</param>
        /// <exception cref="ArgumentNullException">deviceController</exception>
        /// <exception cref="ArgumentNullException">fileHistories</exception>
        public void RemoveFileHistories(IDeviceController deviceController, IObjectStore objectStore, IEnumerable<FileHistory> fileHistories)
        {
            if (deviceController == null)
            {
                throw new ArgumentNullException(nameof(deviceController));
            }

            if (fileHistories == null)
            {
                throw new ArgumentNullException(nameof(fileHistories));
            }

            foreach (var fileHistory in fileHistories)
            {
                this.RemoveFileHistory(deviceController, objectStore, fileHistory);
            }
        }

        /// <summary>
        /// Ensures one history of the given type exists for this file and option, appending a new
        /// entry if needed. It then always copies the current archive content and companion
        /// external file, so saving again refreshes the same snapshot instead of adding another.
        /// </summary>
        public void SaveFileHistory(IDeviceController deviceController, IObjectStore objectStore, IExternalFile externalFile, IOptionDescription optionDescription, HistoryType historyType)
        {
            if (deviceController == null)
            {
                throw new ArgumentNullException(nameof(deviceController));
            }

            if (externalFile == null)
            {
                throw new ArgumentNullException(nameof(externalFile));
            }

            if (optionDescription == null)
            {
                throw new ArgumentNullException(nameof(optionDescription));
            }

            var target = GetTargetDomainObject(deviceController, objectStore);
            var history = this.GetFileHistory(deviceController, objectStore, externalFile, optionDescription, historyType);

            if (history == null)
            {
                // A new entry records the history folder, the file's current archive path as its
                // original path, the option and the type.
                history = new FileHistory(GetFileHistoryLocation(target, objectStore), externalFile.ArchiveFolderPath, optionDescription, historyType);
                var historiesNode = PropertiesNodeAccessor.GetNodeWithCreation(target.PropertiesRoot, FileHistoriesNodeName);

                var allHistories = this.GetFileHistories(target, objectStore).ToList();
                allHistories.Add(history);

                historiesNode.Properties.CreateProperty(FileHistoriesNodeName, allHistories.SerializeObject());
            }

            // The content copy runs whether the entry is new or existing; for an existing one it
            // overwrites the archive file found by GetArchiveFile.
            this.CopyArchive(target, objectStore, externalFile, history);

            CopyExternalFile(target, objectStore, externalFile, history);
        }

        /// <summary>
        /// Copies each history's archive content to a file under backupDirectory whose path comes
        /// from the history copy's recovered action parameter. Histories missing their archive file
        /// or copy are skipped, yet all histories are still returned.
        /// </summary>
        public ICollection<FileHistory> BackupFilesOfFileHistories(IDeviceController deviceController, IObjectStore objectStore, string backupDirectory)
        {
            if (deviceController == null)
            {
                throw new ArgumentNullException(nameof(deviceController));
            }

            if (string.IsNullOrEmpty(backupDirectory))
            {
                throw new ArgumentNullException(nameof(backupDirectory));
            }

            var target = GetTargetDomainObject(deviceController, objectStore);
            var projectTargetFileResolver = new ProjectTargetFileResolver(backupDirectory);
            var allHistories = this.GetFileHistories(target, objectStore);

            foreach (var history in allHistories)
            {
                var archiveFile = this.GetArchiveFile(target, objectStore, history);
                var externalFile = GetExternalFile(target, objectStore, history);

                if ((archiveFile == null) || (externalFile == null))
                {
                    continue;
                }

                var actionParameter = GetRecoveredActionParameter(externalFile);
                // Example: a recovered parameter "C:\data\a.txt" is handed to the resolver, which
                // yields the absolute destination under backupDirectory.
                var archiveFileDestinationPath = projectTargetFileResolver.ResolveAbsolutePath(actionParameter);
                CreateArchiveFileFolders(archiveFileDestinationPath);
                // Only validates the name and wraps it in a FileInfo; no file is created on disk
                // here.
                var fileInfo = CreateEmptyArchiveFolderFile(archiveFileDestinationPath);

                archiveFile.Copy(fileInfo, false, true);
            }

            return allHistories;
        }

        /// <summary>
        /// Reverse of BackupFilesOfFileHistories: the same destination path is computed, and only
        /// backup files that exist are copied back into the history archive; missing ones are
        /// skipped without notice.
        /// </summary>
        public void RestoreFilesOfFileHistories(string backupDirectory, IDeviceController deviceController, IObjectStore objectStore)
        {
            if (deviceController == null)
            {
                throw new ArgumentNullException(nameof(deviceController));
            }

            if (string.IsNullOrEmpty(backupDirectory))
            {
                throw new ArgumentNullException(nameof(backupDirectory));
            }

            var target = GetTargetDomainObject(deviceController, objectStore);
            var projectTargetFileResolver = new ProjectTargetFileResolver(backupDirectory);
            var allHistories = this.GetFileHistories(target, objectStore);

            foreach (var history in allHistories)
            {
                var archiveFile = this.GetArchiveFile(target, objectStore, history);
                var externalFile = GetExternalFile(target, objectStore, history);

                if ((archiveFile == null) || (externalFile == null))
                {
                    continue;
                }

                var actionParameter = GetRecoveredActionParameter(externalFile);
                var archiveFileDestinationPath = projectTargetFileResolver.ResolveAbsolutePath(actionParameter);
                if (File.Exists(archiveFileDestinationPath))
                {
                    new FileInfo(archiveFileDestinationPath).CopyFiles(archiveFile);
                }
            }
        }

        /// <summary>
        /// Exchanges the project file with its stored history. It snapshots the current file as a
        /// new Default history, recovers the old history into the project, replaces the old list
        /// entry with the new one, then deletes the old history's files. Returns false, changing
        /// nothing, when no Default or FileDelete history matches.
        /// </summary>
        public bool SwapProjectFileWithHistory(
            IDeviceController deviceController,
            [NotNull] IObjectStore objectStore,
            IExternalFile externalFile,
            IOptionDescription optionDescription,
            ILogger logger)
        {
            if (deviceController == null)
            {
                throw new ArgumentNullException(nameof(deviceController));
            }

            if (objectStore == null)
            {
                throw new ArgumentNullException(nameof(objectStore));
            }

            if (externalFile == null)
            {
                throw new ArgumentNullException(nameof(externalFile));
            }

            if (optionDescription == null)
            {
                throw new ArgumentNullException(nameof(optionDescription));
            }

            var target = GetTargetDomainObject(deviceController, objectStore);

            var history = this.GetFileHistory(deviceController, objectStore, externalFile, optionDescription, HistoryType.Default) ?? this.GetFileHistory(deviceController, objectStore, externalFile, optionDescription, HistoryType.FileDelete);

            if (history == null)
            {
                return false;
            }

            logger?.WriteInfo($"[{optionDescription.Identifier}]\tSwap project file '{externalFile.Manifest.ActionParameter}' with history");

            // Taken before RecoverHistoryToProject, which can replace the project file this
            // snapshot is copied from; the new entry is not in the stored list until the overwrite
            // step.
            var newHistory = this.CreateNewDefaultFileHistory(target, objectStore, externalFile, optionDescription);

            this.RecoverHistoryToProject(deviceController, objectStore, externalFile, optionDescription, logger);

            // Returns the target it was given; that target is then used to locate the old files to
            // delete.
            var result = this.OverwriteNewFileHistoryWithOldFileHistory(target, objectStore, history, newHistory);

            this.DeleteOldHistoryFiles(history, result, objectStore);
            return true;
        }

        /// <summary>
        /// Creates a history only file delete entry and copy the history content of the given external file. If no history for the given external file exists, a new
        /// file delete history entry is created.
        /// </summary>
        /// <param name="deviceController">The device controller.</param>
        /// <param name="objectStore">The object store.</param>
        /// <param name="externalFile">The external file.</param>
        /// <param name="optionDescription">The option description.</param>
        /// <param name="absoluteFilePath">The absolute file path.</param>
        /// <returns>A <see cref="FileHistory"/></returns>
        /// <exception cref="ArgumentNullException">The argument <paramref name="deviceController"/> is null.</exception>
        /// <exception cref="ArgumentNullException">The argument <paramref name="externalFile"/> is null.</exception>
        /// <exception cref="ArgumentNullException">The argument <paramref name="optionDescription"/> is null.</exception>
        public FileHistory CreateFileDeleteHistory(IDeviceController deviceController, IObjectStore objectStore, IExternalFile externalFile, IOptionDescription optionDescription, string absoluteFilePath)
        {
            if (deviceController == null)
            {
                throw new ArgumentNullException(nameof(deviceController));
            }

            if (externalFile == null)
            {
                throw new ArgumentNullException(nameof(externalFile));
            }

            if (optionDescription == null)
            {
                throw new ArgumentNullException(nameof(optionDescription));
            }

            var target = GetTargetDomainObject(deviceController, objectStore);
            // Only a Default history is looked up; any FileDelete entry for the same file and
            // option is not considered here.
            var history = this.GetFileHistory(deviceController, objectStore, externalFile, optionDescription, HistoryType.Default);

            if (history == null)
            {
                history = new FileHistory(GetFileHistoryLocation(target, objectStore), externalFile.ArchiveFolderPath, optionDescription, HistoryType.FileDelete);
                var historiesNode = PropertiesNodeAccessor.GetNodeWithCreation(target.PropertiesRoot, FileHistoriesNodeName);

                var allHistories = this.GetFileHistories(target, objectStore).ToList();
                allHistories.Add(history);

                historiesNode.Properties.CreateProperty(FileHistoriesNodeName, allHistories.SerializeObject());
            }
            else
            {
                history.HistoryTypeEnum = HistoryType.FileDelete;
            }

            // Content comes from the file on disk at absoluteFilePath rather than from the project
            // archive.
            this.CopyArchive(target, objectStore, history, absoluteFilePath);
            CopyExternalFile(target, objectStore, externalFile, history);

            return history;
        }

        /// <summary>
        /// Gets the archive file.
        /// </summary>
        /// <param name="namedDomainObject">The named domain object.</param>
        /// <param name="objectStore">The object store.</param>
        /// <param name="fileHistory">The file history.</param>
        /// <returns>The archive file if exists; otherwise, null.</returns>
        internal IArchiveFile GetArchiveFile(INamedDomainObject namedDomainObject, IObjectStore objectStore, FileHistory fileHistory)
        {
            var target = GetTargetDomainObject(namedDomainObject, objectStore);

            var location = GetFileHistoryLocation(target, objectStore);
            var newHistoryArchiveFilePath = GetNormalizedPath(target, fileHistory.HistoryArchiveFilePath);

            var archiveFile = location.Files.FirstOrDefault(x => x.FullName.Equals(newHistoryArchiveFilePath, StringComparison.InvariantCultureIgnoreCase));

            return archiveFile;
        }

        /// <summary>
        /// Gets the external file.
        /// </summary>
        /// <param name="namedDomainObject">The named domain object.</param>
        /// <param name="objectStore">The object store.</param>
        /// <param name="fileHistory">The file history.</param>
        /// <returns>The external file if exists; otherwise, null</returns>
        internal IExternalFile GetExternalFile(INamedDomainObject namedDomainObject, IObjectStore objectStore, FileHistory fileHistory)
        {
            var target = GetTargetDomainObject(namedDomainObject, objectStore);
            var newHistoryArchiveFilePath = GetNormalizedPath(target, fileHistory.HistoryArchiveFilePath);

            var externalFile = GetExternalFiles(target, objectStore).FirstOrDefault(x => x.ArchiveFolderPath.Equals(newHistoryArchiveFilePath, StringComparison.InvariantCultureIgnoreCase));

            return externalFile;
        }

        /// <summary>
        /// Empties the cell's own history inside a transaction. If the property does not exist yet,
        /// an empty list is written. Otherwise each stored entry's archive file and companion
        /// external file are removed before the list is reset. Stored paths are compared raw and
        /// ordinally here, without normalization.
        /// </summary>
        private static void ClearFileHistoryOfCell(IObjectStore objectStore, ICell cell)
        {
            var transaction = objectStore.CurrentTransactionDomain.StartTransactionIf("Clears history");

            try
            {
                var historiesNode = PropertiesNodeAccessor.GetNodeWithCreation(cell.PropertiesRoot, FileHistoriesNodeName);

                if (historiesNode.GetProperty(FileHistoriesNodeName) == null)
                {
                    PropertiesNodeExtensions.CreateProperty(historiesNode, FileHistoriesNodeName, new List<FileHistory>().SerializeObject());
                    return;
                }

                var oldFileHistories = historiesNode.Properties[FileHistoriesNodeName].Value.ToString().DeserializeToObject<List<FileHistory>>();

                foreach (var fileHistory in oldFileHistories)
                {
                    var archiveFile = GetFileHistoryLocation(cell, objectStore).Files.FirstOrDefault(x => x.FullName == fileHistory.HistoryArchiveFilePath);
                    archiveFile?.Remove();

                    var externalFile = GetExternalFiles(cell, objectStore).FirstOrDefault(x => x.ArchiveFolderPath.Equals(fileHistory.HistoryArchiveFilePath));
                    cell.ExternalFiles.Remove(externalFile);
                }

                PropertiesNodeExtensions.CreateProperty(historiesNode, FileHistoriesNodeName, new List<FileHistory>().SerializeObject());
            }
            catch
            {
                objectStore.CurrentTransactionDomain.RollbackTransaction(transaction);
            }
            finally
            {
                objectStore.CurrentTransactionDomain.CommitTransaction(transaction);
            }
        }

        /// <summary>
        /// Used when moving histories: it always creates a new archive file named after the last
        /// segment of HistoryArchiveFilePath in the target's history folder, and brackets the copy
        /// with BeginUpdate/EndUpdate.
        /// </summary>
        private static void CopyArchive(INamedDomainObject namedDomainObject, IObjectStore objectStore, IArchiveFile archiveFileToCopy, FileHistory fileHistory)
        {
            var archive = GetFileHistoryLocation(namedDomainObject, objectStore);
            archive.Archive.BeginUpdate();

            var archiveFileDestination = archive.CreateFile(Path.GetFileName(fileHistory.HistoryArchiveFilePath));
            archiveFileToCopy.CopyFiles(archiveFileDestination);

            archive.Archive.EndUpdate();
        }

        /// <summary>
        /// Reuses the target's companion external file whose ArchiveFolderPath equals the history
        /// path, or creates it from the source's name, cloned manifest and metadata. It then points
        /// it at the history archive and names it "original path - option".
        /// </summary>
        private static void CopyExternalFile(INamedDomainObject namedDomainObject, IObjectStore objectStore, IExternalFile externalFile, FileHistory fileHistory)
        {
            var externalFiles = GetExternalFiles(namedDomainObject, objectStore);
            var newExternalFile = externalFiles.FirstOrDefault(x => x.ArchiveFolderPath == fileHistory.HistoryArchiveFilePath);

            if (newExternalFile == null)
            {
                newExternalFile = objectStore.CreateDomainObject<IExternalFile>(externalFile.Name);
                newExternalFile.Manifest = externalFile.Manifest.Clone() as ExternalFileManifest;
                newExternalFile.ArchiveFolderPath = externalFile.ArchiveFolderPath;
                newExternalFile.DisplayName = externalFile.DisplayName;
                externalFiles.Add(newExternalFile);
            }

            externalFile.GetChangeHistoryEntries().SetChangeHistoryEntries(newExternalFile);
            newExternalFile.ArchiveFolderPath = fileHistory.HistoryArchiveFilePath;
            // Example: original path "X\a.txt" and option "Opt1" give the display name "X\a.txt -
            // Opt1".
            newExternalFile.DisplayName = "{0} - {1}".FormatInvariant(fileHistory.OriginalExternalFilePath, fileHistory.OptionIdentifier);

            // For controllers the real action is stored in a property and the manifest is turned
            // inert. Example: parameter "C:\data\a.txt" becomes "FileHistory:\C\data\a.txt" with
            // action "none".
            if (namedDomainObject is IDeviceController)
            {
                PropertiesNodeExtensions.CreateProperty(newExternalFile.PropertiesRoot, ManifestActionPropertyName, newExternalFile.Manifest.Action);
                SetExternalFileManifest(newExternalFile, ExternalFileHistoryPrefix + newExternalFile.Manifest.ActionParameter.Replace(":", string.Empty), "none");
            }

            objectStore.CopyExternalFileProperties(externalFile, newExternalFile);
        }

        /// <summary>
        /// GetDirectoryName returns null for a root or null path, which is logged as a warning and
        /// skipped; otherwise every missing folder level is created and the deepest one gets Normal
        /// attributes.
        /// </summary>
        private static void CreateArchiveFileFolders(string archiveFileDestinationPath)
        {
            var directoryName = Path.GetDirectoryName(archiveFileDestinationPath);

            if (directoryName == null)
            {
                DebugLogger.WriteWarning("General", "{0} denotes a root directory or is null".FormatInvariant(archiveFileDestinationPath));
                return;
            }

            Directory.CreateDirectory(directoryName).Attributes = FileAttributes.Normal;
        }

        /// <summary>
        /// Only the file-name part is checked against invalid file name characters; an empty or
        /// null path also throws ArgumentException after logging.
        /// </summary>
        private static FileInfo CreateEmptyArchiveFolderFile(string archiveFileDestinationPath)
        {
            if (string.IsNullOrEmpty(archiveFileDestinationPath) || (Path.GetFileName(archiveFileDestinationPath).IndexOfAny(Path.GetInvalidFileNameChars()) != -1))
            {
                var message = "The file name '" + archiveFileDestinationPath + "' is not valid.";
                DebugLogger.WriteError("General", message);
                throw new ArgumentException(message);
            }

            var fileInfo = new FileInfo(archiveFileDestinationPath);
            return fileInfo;
        }

        /// <summary>
        /// Example: "option\externalfiles\Sub\a.cfg" matches the prefix in any casing and becomes
        /// "Sub\a.cfg"; any other path is returned as is.
        /// </summary>
        private static string GetExternalFilePath(IExternalFile externalFile)
        {
            var externalFilePath = externalFile.ArchiveFolderPath;
            if (externalFilePath.StartsWith(@"Option\ExternalFiles\", StringComparison.OrdinalIgnoreCase))
            {
                externalFilePath = externalFilePath.Substring(@"Option\ExternalFiles\".Length, externalFilePath.Length - @"Option\ExternalFiles\".Length);
            }

            return externalFilePath;
        }

        private static IDomainObjectList<IExternalFile> GetExternalFiles(INamedDomainObject namedDomainObject, IObjectStore objectStore)
        {
            return GetExternalFilesList(objectStore, namedDomainObject);
        }

        /// <summary>
        /// Normalizes both stored paths in place so they carry the target's current name.
        /// </summary>
        private static ICollection<FileHistory> GetFileHistoriesWithFixedPath(List<FileHistory> fileHistories, INamedDomainObject target)
        {
            foreach (var fileHistory in fileHistories)
            {
                fileHistory.HistoryArchiveFilePath = GetNormalizedPath(target, fileHistory.HistoryArchiveFilePath);
                fileHistory.OriginalExternalFilePath = GetNormalizedPath(target, fileHistory.OriginalExternalFilePath);
            }

            return fileHistories;
        }

        /// <summary>
        /// A controller gets its own FileHistories known directory; for any other object null is
        /// passed instead of the object.
        /// </summary>
        private static IArchiveFolder GetFileHistoryLocation(INamedDomainObject namedDomainObject, IObjectStore objectStore)
        {
            IDomainObject toPassIn = null;
            if (namedDomainObject is IDeviceController)
            {
                toPassIn = namedDomainObject;
            }

            return GetKnownDirectory(objectStore as IArchiveFolder, KnownDirectories.FileHistories, toPassIn);
        }

        /// <summary>
        /// Rebases a path stored under an older target name. The prefix is the target name up to
        /// and including the first '#', or the whole name. Example: target "Ctrl#2" and path
        /// "Ctrl#1\h\a.txt" share "Ctrl#", so the part after the first separator, "h\a.txt",
        /// becomes "Ctrl#2\h\a.txt". Paths without the prefix come back unchanged.
        /// </summary>
        private static string GetNormalizedPath(INamedDomainObject target, string path)
        {
            var indexOfHashSign = target.Name.IndexOf('#');
            var targetPath = indexOfHashSign >= 0 ? target.Name.Substring(0, indexOfHashSign + 1) : target.Name;

            if (!path.StartsWith(targetPath, StringComparison.InvariantCultureIgnoreCase))
            {
                return path;
            }

            var fileHistoryEntryWithoutPath = path.Substring(path.IndexOf(Path.DirectorySeparatorChar) + 1);
            return Path.Combine(target.Name, fileHistoryEntryWithoutPath);
        }

        /// <summary>
        /// Inverse of the controller form written by CopyExternalFile. Example:
        /// "FileHistory:\C\data\a.txt" loses the prefix, has no colon, so ":" goes before the first
        /// backslash, giving "C:\data\a.txt". A parameter with no backslash gives index -1, which
        /// Insert rejects with an exception.
        /// </summary>
        private static string GetRecoveredActionParameter(IExternalFile recoveredExternalFile)
        {
            var recoveredFileName = recoveredExternalFile.Manifest.ActionParameter.Replace(ExternalFileHistoryPrefix, string.Empty);
            if (!recoveredFileName.Contains(":"))
            {
                recoveredFileName = recoveredFileName.Insert(recoveredFileName.IndexOf('\\'), ":");
            }

            return recoveredFileName;
        }

        /// <summary>
        /// This overload always allows clearing of the cell history.
        /// </summary>
        private static INamedDomainObject GetTargetDomainObject(INamedDomainObject namedDomainObject, IObjectStore objectStore)
        {
            return GetTargetDomainObject(namedDomainObject, objectStore, true);
        }

        /// <summary>
        /// Example: a cell with one controller at firmware 8.4 resolves to the cell, and at 8.5 to
        /// the controller. With two controllers the input is returned as is, after clearing the
        /// cell history if allowed. Anything that is not a controller resolves to the cell when
        /// there is at most one controller.
        /// </summary>
        private static INamedDomainObject GetTargetDomainObject(INamedDomainObject namedDomainObject, IObjectStore objectStore, bool clearCellHistoryOnAccess)
        {
            var cell = GetTheCell(objectStore);
            var controllerCount = cell.DeviceControllers.Count;
            if (controllerCount > 1)
            {
                if (clearCellHistoryOnAccess)
                {
                    ClearFileHistoryOfCell(objectStore, cell);
                }

                return namedDomainObject;
            }

            var deviceController = namedDomainObject as IDeviceController;

            if (deviceController == null)
            {
                return cell;
            }

            if (deviceController.GetFirmwareVersion() >= new System.Version(8, 5))
            {
                return deviceController;
            }

            return cell;
        }

        /// <summary>
        /// A new AtomsServicesComponent is built around the store on every call just to reach its
        /// cell.
        /// </summary>
        private static ICell GetTheCell(IObjectStore projectObjectStore)
        {
            var atomsServicesComponent = new AtomsServicesComponent(projectObjectStore);
            return atomsServicesComponent.TheCell;
        }

        /// <summary>
        /// Looks up the history's archive file in the source's folder by an exact full-name match
        /// on the raw path, copies it to the target's folder and removes the original; a missing
        /// file makes this a no-op.
        /// </summary>
        private static void MoveArchiveFile(INamedDomainModule source, INamedDomainModule target, FileHistory fileHistory)
        {
            var objectStore = source.GetService<IObjectStore>();

            var archiveLocation = GetFileHistoryLocation(source, objectStore);
            var sourceArchiveFile = archiveLocation.Files.FirstOrDefault(x => x.FullName == fileHistory.HistoryArchiveFilePath);

            if (sourceArchiveFile == null)
            {
                return;
            }

            CopyArchive(target, objectStore, sourceArchiveFile, fileHistory);

            sourceArchiveFile.Remove();
        }

        /// <summary>
        /// Single throws unless exactly one source external file has the history path.
        /// HistoryArchiveFilePath is rewritten on the entry itself, which is the list MoveHistory
        /// later stores. Moving to a controller prefixes the controller name; moving to the cell
        /// strips it and restores the real manifest before copying.
        /// </summary>
        private static void MoveExternalFile(INamedDomainModule source, INamedDomainModule target, FileHistory fileHistory)
        {
            var objectStore = source.GetService<IObjectStore>();

            var sourceNamedDomainObject = source;
            var sourceExternalFiles = GetExternalFiles(sourceNamedDomainObject, null);
            var externalFileToMove = sourceExternalFiles.Single(ef => ef.ArchiveFolderPath == fileHistory.HistoryArchiveFilePath);
            if ((source is ICell) && (target is IDeviceController))
            {
                fileHistory.HistoryArchiveFilePath = target.Name + @"\" + fileHistory.HistoryArchiveFilePath;
            }
            else if ((source is IDeviceController) && (target is ICell))
            {
                fileHistory.HistoryArchiveFilePath = fileHistory.HistoryArchiveFilePath.Replace(source.Name + @"\", string.Empty);
                var existingAction = externalFileToMove.PropertiesRoot.GetProperty(ManifestActionPropertyName).Value as string;
                var recoveredManifestActionParameter = GetRecoveredActionParameter(externalFileToMove);
                SetExternalFileManifest(externalFileToMove, recoveredManifestActionParameter, existingAction);
            }

            // CopyExternalFile reapplies the "none"/prefixed manifest when the target is a
            // controller.
            CopyExternalFile(target, objectStore, externalFileToMove, fileHistory);

            sourceExternalFiles.Remove(externalFileToMove);
        }

        /// <summary>
        /// Moves the whole history from source to target. It does nothing when the source has no
        /// entries, or when the target already holds a non-empty list, so histories are never
        /// merged.
        /// </summary>
        private static void MoveHistory(INamedDomainModule source, INamedDomainModule target)
        {
            var fileHistoriesNode = PropertiesNodeAccessor.GetNode(source.PropertiesRoot, FileHistoriesNodeName);

            if (fileHistoriesNode == null)
            {
                return;
            }

            if (fileHistoriesNode.Properties.Count < 1)
            {
                return;
            }

            if (!target.PropertiesRoot.ContainsNode(FileHistoriesNodeName))
            {
                // A missing target node is created with a null property so the check and write
                // below always find it.
                target.PropertiesRoot.CreateNode(FileHistoriesNodeName).CreateProperty(FileHistoriesNodeName, null);
            }

            var targetFileHistory = target.PropertiesRoot.Nodes[FileHistoriesNodeName].Properties[FileHistoriesNodeName].Value;
            if ((targetFileHistory != null) && targetFileHistory.ToString().DeserializeToObject<List<FileHistory>>().Any())
            {
                return;
            }

            var fileHistories = fileHistoriesNode.Properties[FileHistoriesNodeName].Value.ToString().DeserializeToObject<List<FileHistory>>();

            foreach (var fileHistory in fileHistories)
            {
                // Must run before MoveExternalFile, which rewrites HistoryArchiveFilePath, because
                // the archive lookup uses the original path.
                MoveArchiveFile(source, target, fileHistory);

                MoveExternalFile(source, target, fileHistory);
            }

            // The list is written with the paths already rewritten by MoveExternalFile, and the
            // source is reset to an empty list.
            target.PropertiesRoot.Nodes[FileHistoriesNodeName].Properties[FileHistoriesNodeName].Value =
                fileHistories.SerializeObject();

            source.PropertiesRoot.Nodes[FileHistoriesNodeName].Properties[FileHistoriesNodeName].Value =
                new List<FileHistory>().SerializeObject();
        }

        /// <summary>
        /// Histories are left alone if any controller has firmware 8.5 or newer. When an addition
        /// makes exactly two controllers, the cell history moves to the controller that was already
        /// there, matching GetTargetDomainObject's per-controller rule for several controllers.
        /// </summary>
        private static void ProjectMonitoringOnDeviceControllerAdded(object sender, DeviceControllerAddedEventArgs args)
        {
            if (args.TheCell.DeviceControllers.Any(x => x.GetFirmwareVersion() >= new Version(8, 5)))
            {
                return;
            }

            if (args.TheCell.DeviceControllers.Count == 2)
            {
                MoveHistory(args.TheCell, args.TheCell.DeviceControllers.FirstOrDefault(x => !x.Identifier.Equals(args.AddedDeviceController.Identifier)));
            }
        }

        /// <summary>
        /// When a removal leaves one controller on older firmware, that controller's history moves
        /// back to the cell.
        /// </summary>
        private static void ProjectMonitoringOnDeviceControllerRemoved(object sender, DeviceControllerRemovedEventArgs args)
        {
            if (args.TheCell.DeviceControllers.Any(x => x.GetFirmwareVersion() >= new Version(8, 5)))
            {
                return;
            }

            if (args.TheCell.DeviceControllers.Count == 1)
            {
                MoveHistory(args.TheCell.DeviceControllers.Single(), args.TheCell);
            }
        }

        /// <summary>
        /// Builds a new manifest that copies the other listed fields from the current one and
        /// replaces only Action and ActionParameter.
        /// </summary>
        private static void SetExternalFileManifest(IExternalFile externalFile, string newPath, string action)
        {
            var manifest = new ExternalFileManifest
            {
                Action = action,
                AdditionType = externalFile.Manifest.AdditionType,
                ElementType = externalFile.Manifest.ElementType,
                ActionParameter = newPath,
                PostAction = externalFile.Manifest.PostAction,
                PreAction = externalFile.Manifest.PreAction,
                SubCategory = externalFile.Manifest.SubCategory
            };

            externalFile.Manifest = manifest;
        }

        /// <summary>
        /// Looks for the destination with GetArchiveFile and creates it only when missing, so
        /// repeated saves overwrite one archive file; the source is the external file's own archive
        /// file.
        /// </summary>
        private void CopyArchive(INamedDomainObject namedDomainObject, IObjectStore objectStore, IExternalFile externalFile, FileHistory fileHistory)
        {
            var archiveFile = externalFile.GetArchiveFile();

            var archive = GetFileHistoryLocation(namedDomainObject, objectStore);
            archive.Archive.BeginUpdate();

            var archiveFileDestination = GetArchiveFile(namedDomainObject, objectStore, fileHistory);
            if (archiveFileDestination == null)
            {
                archiveFileDestination = archive.CreateFile(Path.GetFileName(fileHistory.HistoryArchiveFilePath));
            }

            archiveFile.CopyFiles(archiveFileDestination);

            archive.Archive.EndUpdate();
        }

        /// <summary>
        /// Same as the external-file overload, but the content comes from a file on disk.
        /// </summary>
        private void CopyArchive(INamedDomainObject namedDomainObject, IObjectStore objectStore, FileHistory fileHistory, string absoluteFilePath)
        {
            var archive = GetFileHistoryLocation(namedDomainObject, objectStore);
            archive.Archive.BeginUpdate();

            var archiveFileDestination = GetArchiveFile(namedDomainObject, objectStore, fileHistory);
            if (archiveFileDestination == null)
            {
                archiveFileDestination = archive.CreateFile(Path.GetFileName(fileHistory.HistoryArchiveFilePath));
            }

            new FileInfo(absoluteFilePath).CopyFiles(archiveFileDestination);

            archive.Archive.EndUpdate();
        }

        /// <summary>
        /// Builds a Default entry and copies content and companion file, but does not add the entry
        /// to the stored list; SwapProjectFileWithHistory does that through
        /// OverwriteNewFileHistoryWithOldFileHistory.
        /// </summary>
        private FileHistory CreateNewDefaultFileHistory(INamedDomainObject namedDomainObject, IObjectStore objectStore, IExternalFile externalFile, IOptionDescription optionDescription)
        {
            var newHistory = new FileHistory(GetFileHistoryLocation(namedDomainObject, objectStore), externalFile.ArchiveFolderPath, optionDescription, HistoryType.Default);
            this.CopyArchive(namedDomainObject, objectStore, externalFile, newHistory);

            CopyExternalFile(namedDomainObject, objectStore, externalFile, newHistory);

            return newHistory;
        }

        /// <summary>
        /// Removes the history's archive file and companion external file where found; missing ones
        /// are skipped.
        /// </summary>
        private void DeleteOldHistoryFiles(FileHistory oldFileHistory, INamedDomainObject namedDomainObject, IObjectStore objectStore)
        {
            GetArchiveFile(namedDomainObject, objectStore, oldFileHistory)?.Remove();

            var ef = GetExternalFile(namedDomainObject, objectStore, oldFileHistory);

            if (ef != null)
            {
                GetExternalFiles(namedDomainObject, objectStore).Remove(ef);
            }
        }

        /// <summary>
        /// Replaces the entry whose HistoryArchiveFilePath equals the old one with the new entry;
        /// if no entry matches, the new one is simply appended.
        /// </summary>
        private INamedDomainObject OverwriteNewFileHistoryWithOldFileHistory(INamedDomainObject namedDomainObject, IObjectStore objectStore, FileHistory oldFileHistory, FileHistory newFileHistory)
        {
            var historiesNode = PropertiesNodeAccessor.GetNodeWithCreation(namedDomainObject.PropertiesRoot, FileHistoriesNodeName);
            var fileHistories = this.GetFileHistories(namedDomainObject, objectStore).ToList();

            var existingFileHistory = fileHistories.FirstOrDefault(x => x.HistoryArchiveFilePath == oldFileHistory.HistoryArchiveFilePath);
            if (existingFileHistory != null)
            {
                fileHistories.Remove(existingFileHistory);
            }

            fileHistories.Add(newFileHistory);

            historiesNode.Properties.CreateProperty(FileHistoriesNodeName, fileHistories.SerializeObject());
            return namedDomainObject;
        }

        /// <summary>
        /// The stored list is rewritten even when no entry matches, and file deletion still uses
        /// the entry passed in, so its archive file and companion copy are removed either way.
        /// </summary>
        private void RemoveFileHistoryInternal(INamedDomainObject target, IObjectStore objectStore, FileHistory fileHistory)
        {
            var historiesNode = PropertiesNodeAccessor.GetNodeWithCreation(target.PropertiesRoot, FileHistoriesNodeName);

            var fileHistories = this.GetFileHistories(target, objectStore).ToList();
            var foundFileHistory = fileHistories.FirstOrDefault(x => x.HistoryArchiveFilePath == fileHistory.HistoryArchiveFilePath);

            if (foundFileHistory != null)
            {
                fileHistories.Remove(foundFileHistory);
            }

            historiesNode.Properties.CreateProperty(FileHistoriesNodeName, fileHistories.SerializeObject());
            this.DeleteOldHistoryFiles(fileHistory, target, objectStore);
        }
    }
}
