/*
 * Copies external files and folders from an option's archive into a device controller's archive,
 * and adds default files supplied by a provider. CopyExternalFiles walks each file to add and
 * resolves its source and target archive files from the file's path. It then either restores a
 * saved history copy, or saves history and copies the option's content, and updates the option's
 * catalog entry and the controller's external file list. AddFilesFromDefaultProvider writes
 * provider content into new archive files and registers them through AddExternalFileCommand, with
 * an element type derived from the path and file extension.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Syritia.Archive;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.FileHistoryManager;
using BelneVel.AtomsServices.OptionHandling.Contracts.ModifiedFiles;
using BelneVel.AtomsServices.OptionHandling.DependencyNode;
using BelneVel.CoreUtil.ExtensionMethods;
using Syritia.ObjectStore;
using BelneVel.CoreUtil.Logging;
using Syritia.ObjectStore.DomainObjects;

namespace BelneVel.AtomsServices.OptionHandling
{
    public static class OptionFileAndFolderOperations
    {
        /// <summary>
        /// Drops everything before the first backslash, then trims leading backslashes, and adds
        /// "C\\" when no folder remains. "Root\\Folder\\a.src" gives "Folder\\a.src", while
        /// "Root\\a.src" gives "C\\a.src". The input must contain a backslash, since IndexOf
        /// returns -1 otherwise and Substring(-1) throws.
        /// </summary>
        public static string BuildRelativeArchivePath(string archiveFolderPath)
        {
            var start = archiveFolderPath.IndexOf("\\", StringComparison.InvariantCulture);
            var archivePath = archiveFolderPath.Substring(start);
            archivePath = archivePath.TrimStart("\\".ToCharArray());

            if (archivePath.IndexOf("\\", StringComparison.InvariantCulture) == -1)
            {
                return "C\\" + archivePath;
            }

            return archivePath;
        }

        /// <summary>
        /// Returns null when the object has no root; otherwise it returns the folder at the
        /// object's root path inside the root's custom file archive.
        /// </summary>
        public static IArchiveFolder GetObjectRootFolder(this IDomainObject domainObject)
        {
            var rootPath = ExternalFilesUtilities.GetRootPath(domainObject);
            var root = domainObject.Root();
            if (root == null)
            {
                return null;
            }

            return root.CustomFileArchive.GetFolder(rootPath);
        }

        /// <summary>
        /// The NotNull attributes are only annotations, so the explicit checks below are what
        /// reject null. Contents are compared byte by byte through StreamsAreEqual.
        /// </summary>
        public static bool CheckIfArchiveFilesAreEqual([NotNull] IArchiveFile file1, [NotNull] IArchiveFile file2)
        {
            if (file1 == null)
            {
                throw new ArgumentNullException(nameof(file1));
            }

            if (file2 == null)
            {
                throw new ArgumentNullException(nameof(file2));
            }

            // Both streams sit in using blocks, so each is disposed even if the comparison throws.
            using (var stream1 = file1.OpenRead())
            using (var stream2 = file2.OpenRead())
            {
                return StreamsAreEqual(stream1, stream2);
            }
        }

        /// <summary>
        /// For each file to add, either restores it from file history or copies it from the option
        /// folder into the target folder. In both cases the option's catalog entry is repointed at
        /// the target archive file.
        /// </summary>
        internal static void CopyExternalFiles(
            IObjectStore projectObjectStore,
            IOptionDescription addedOption,
            IArchiveFolder sourceObjectFolder,
            ICollection<ExternalModifiedFile> externalFilesToAdd,
            IArchiveFolder targetObjectFolder,
            IDeviceController deviceController,
            ChangeHistoryEntry changeHistoryEntry,
            IFileHistoryManager fileHistoryManager,
            [CanBeNull] ILogger logger)
        {
            var externalFileCollection = deviceController.ExternalFiles;
            foreach (var externalFile in externalFilesToAdd)
            {
                // The relative path first locates the source file in the option folder and is then
                // mapped to the target path.
                var newArchiveFilePath = BuildRelativeArchivePath(externalFile.OptionExternalFile.ArchiveFolderPath);
                var optionFile = ExternalFilesUtilities.GetFileFromPath(sourceObjectFolder, newArchiveFilePath);

                newArchiveFilePath = new DependencyFileInfoBuilder().BuildDependencyFileInfoFromFilePath(newArchiveFilePath).TargetFilePath;
                var targetArchiveFile = targetObjectFolder.GetFile(newArchiveFilePath);

                // Matches case-insensitively by substring on the option's own external files. The
                // steps below dereference the result, so a match is expected for every file passed
                // in.
                var targetOption = addedOption.ExternalFiles.FirstOrDefault(x => x.ArchiveFolderPath.ToLower().Contains(newArchiveFilePath.ToLower()));
                var targetArchiveFileFullName = targetArchiveFile.FullName;
                // The controller's current entry for the same target file, compared by full name
                // ignoring case, or null if it has none.
                var existingExternalFile = externalFileCollection.FirstOrDefault(x => x.ArchiveFolderPath.Equals(targetArchiveFileFullName, StringComparison.OrdinalIgnoreCase));

                // History is looked up for the controller's existing entry when there is one, and
                // otherwise for the option's entry.
                var historyFile = fileHistoryManager.GetFileHistory(deviceController, projectObjectStore, existingExternalFile ?? targetOption, addedOption, HistoryType.Default);

                // A file flagged UseHistory that has a history copy is restored rather than
                // copied. With an existing controller entry the project file and history are
                // swapped. Otherwise the history is recovered and then removed.
                if (externalFile.UseHistory && historyFile != null)
                {
                    if (existingExternalFile != null)
                    {
                        fileHistoryManager.SwapProjectFileWithHistory(deviceController, projectObjectStore, existingExternalFile, addedOption, logger);
                    }
                    else
                    {
                        fileHistoryManager.RecoverHistoryToProject(deviceController, projectObjectStore, targetOption, addedOption, logger);
                        fileHistoryManager.RemoveFileHistory(deviceController, projectObjectStore, historyFile);
                    }

                    // Setting the name from the source file makes the target take the option
                    // file's casing.
                    UpdateCatalogExternalFile(targetOption, newArchiveFilePath, targetArchiveFile);
                    targetArchiveFile.Name = optionFile.Name;
                }
                else
                {
                    // The current controller file is saved to history before it is overwritten.
                    // This happens when no history exists or when the contents differ, and only if
                    // the controller already has an entry.
                    if (historyFile == null || !CheckIfArchiveFilesAreEqual(optionFile, targetArchiveFile))
                    {
                        if (existingExternalFile != null)
                        {
                            fileHistoryManager.SaveFileHistory(deviceController, projectObjectStore, existingExternalFile, addedOption, HistoryType.Default);
                        }
                    }

                    // The old list entry and any differently cased archive file are removed before
                    // copying. This ensures the copy lands under the new casing and the controller
                    // list does not hold two entries for one file.
                    DeleteExistingExternalFile(externalFileCollection, targetArchiveFile);
                    DeleteExistingArchiveFileIfDifferentCasing(targetArchiveFile, existingExternalFile);

                    logger?.WriteInfo("[{0}]\tAdding external file '{1}'".FormatInvariant(addedOption.Identifier, optionFile.FullName));
                    ExternalFilesUtilities.CopyFiles(optionFile, targetArchiveFile);
                    UpdateCatalogExternalFile(targetOption, newArchiveFilePath, targetArchiveFile);
                    targetArchiveFile.Name = optionFile.Name;

                    // The change history entry is set on the option entry before that entry joins
                    // the controller's external files.
                    ChangeHistoryAccessor.SetSingleChangeHistoryEntry(changeHistoryEntry, targetOption);
                    externalFileCollection.Add(targetOption);
                }
            }
        }

        /// <summary>
        /// Recreates the source folder tree under the destination, creating only folders that are
        /// missing. A folder whose name contains "~" is skipped together with all of its
        /// subfolders, because the recursion is skipped with it.
        /// </summary>
        internal static void CreateEmptyFolders(IEnumerable<IArchiveFolder> source, IArchiveFolder destinationParentFolder, [CanBeNull] ILogger logger)
        {
            foreach (var sourceFolder in source)
            {
                if (sourceFolder.Name.Contains("~"))
                {
                    continue;
                }

                var destinationFolder = destinationParentFolder.GetFolder(sourceFolder.Name);

                if (!destinationFolder.Exists)
                {
                    logger?.WriteInfo("Creating empty folder '{0}'".FormatInvariant(destinationFolder.FullName));
                    destinationFolder.Create();
                }

                CreateEmptyFolders(sourceFolder.Folders, destinationFolder, logger);
            }
        }

        /// <summary>
        /// Does nothing when the archive file does not exist. Otherwise it removes only the first
        /// entry whose archive path equals the file's full name, ignoring case.
        /// </summary>
        internal static void DeleteExistingExternalFile(this IDomainObjectList<IExternalFile> externalFiles, IArchiveFile archiveFile)
        {
            if (!archiveFile.Exists)
            {
                return;
            }

            var fileFullName = archiveFile.FullName;
            var existingExternalFile = externalFiles.FirstOrDefault(x => x.ArchiveFolderPath.Equals(fileFullName, StringComparison.OrdinalIgnoreCase));
            if (existingExternalFile != null)
            {
                externalFiles.Remove(existingExternalFile);
            }
        }

        /// <summary>
        /// A null provider makes this a no-op. Each path is handled on its own, and paths with no
        /// default content are skipped.
        /// </summary>
        internal static void AddFilesFromDefaultProvider(
            IObjectStore objectStore,
            IDeviceController deviceController,
            IDefaultFileProvider defaultFileProvider,
            ILogger logger,
            List<string> filesToAdd)
        {
            if (defaultFileProvider == null)
            {
                return;
            }

            foreach (var targetFile in filesToAdd)
            {
                TryAddDefaultFileToDeviceController(targetFile, objectStore, deviceController, defaultFileProvider, logger);
            }
        }

        /// <summary>
        /// Removes the target archive file only when the stored name and the target name match
        /// ignoring case but differ in casing. For example, stored "Yeah.xml" with target
        /// "yeah.xml" is removed, while an identical "yeah.xml" is kept.
        /// </summary>
        internal static void DeleteExistingArchiveFileIfDifferentCasing(this IArchiveFile targetArchiveFile, IExternalFile existingExternalFile)
        {
            if (!targetArchiveFile.Exists || existingExternalFile == null)
            {
                // Workaround for Archive bug when replacing an existing file with the same name but different casing
                // ie. Yeah.xml -> yeah.xml kopiert Inhalt, yeah.xml -> Yeah.xml ersetzt bestehende Datei nicht, Casing bleibt gleich
                // Hence we need to remove the existing file first (when casing is different)
                return;
            }

            var savedArchiveFileName = Path.GetFileName(existingExternalFile.ArchiveFolderPath);
            var targetArchiveFileName = Path.GetFileName(targetArchiveFile.FullName);

            if (string.IsNullOrEmpty(savedArchiveFileName) || string.IsNullOrEmpty(targetArchiveFileName))
            {
                return;
            }

            if (!savedArchiveFileName.Equals(targetArchiveFileName, StringComparison.InvariantCultureIgnoreCase))
            {
                // file has not the same name, not even with different casing
                return;
            }

            // Default string Equals is ordinal, so this is true only when the casing differs.
            if (!savedArchiveFileName.Equals(targetArchiveFileName))
            {
                targetArchiveFile.Remove();
            }
        }
        /// <summary>
        /// Reads both streams in 2048-byte blocks and returns false as soon as read counts or bytes
        /// differ. It returns true when both reads return 0 in the same pass. Two matching
        /// 3000-byte streams read 2048/2048, then 952/952, then 0/0, giving true.
        /// </summary>
        private static bool StreamsAreEqual(Stream stream1, Stream stream2) {
            var one = new byte[2048];
            var two = new byte[2048];
            while (true)
            {
                var cnt1 = stream1.Read(one, 0, 2048);
                var cnt2 = stream2.Read(two, 0, 2048);

                if (cnt1 != cnt2)
                {
                    return false;
                }

                if (cnt1 == 0)
                {
                    return true;
                }

                if (!one.Take(cnt1).SequenceEqual(two.Take(cnt2)))
                {
                    return false;
                }
            }
        }

        private static void TryAddDefaultFileToDeviceController(string targetFile, IObjectStore objectStore, IDeviceController deviceController, IDefaultFileProvider defaultFileProvider, ILogger logger)
        {
            // The provider's content stream is disposed when this block exits, including on the
            // early return.
            using (var defaultContent = defaultFileProvider.GetDefaultFile(
                targetFile,
                deviceController.ControllerType,
                deviceController.FirmwareVersion))
            {
                if (defaultContent == null)
                {
                    return;
                }

                logger?.WriteInfo("Add default file '{0}' to device controller".FormatInvariant(targetFile));

                // Colons are stripped for the archive path, so "C:\\a.dat" becomes "C\\a.dat". The
                // manifest keeps the original path with its colon.
                var actionParameter = targetFile.Replace(":", string.Empty);
                var archiveFile = ExternalFilesUtilities.CreateArchiveFile(objectStore, actionParameter, deviceController, false);

                ExternalFilesUtilities.CopyFiles(defaultContent, archiveFile);

                // The element type is taken from the original path, so the "config" prefix test
                // sees it unchanged.
                var elementType = GetElementType(targetFile);
                var externalFileManifest = new ExternalFileManifest
                {
                    ElementType = elementType,
                    ActionParameter = targetFile,
                    Action = "Copy",
                    PostAction = "None",
                    PreAction = "None",
                    AdditionType = ExternalFileAdditionType.DefaultFile
                };

                var addExternalFileCommand = new AddExternalFileCommand(objectStore);
                addExternalFileCommand.Execute(deviceController, externalFileManifest, archiveFile, externalFileManifest.ActionParameter);
            }
        }

        /// <summary>
        /// Inserts a colon before the first backslash, the reverse of the colon removal above.
        /// "C\\a.src" becomes "C:\\a.src". A path without a backslash throws.
        /// </summary>
        private static string BuildActionParameter(string archivePath)
        {
            var start = archivePath.IndexOf("\\", StringComparison.Ordinal);
            if (start == -1)
            {
                throw new ArgumentException($"Archive path is not valid. {archivePath}", nameof(archivePath));
            }

            return archivePath.Insert(start, ":");
        }

        /// <summary>
        /// "A\\B\\c.dat" becomes "B\\c.dat". A path without a backslash throws instead of being
        /// returned unchanged.
        /// </summary>
        private static string RemoveFirstFolderInPath(string path)
        {
            var start = path.IndexOf("\\", StringComparison.Ordinal);
            if (start == -1)
            {
                throw new ArgumentException($"Path is not valid. {path}", nameof(path));
            }

            return path.Substring(start + 1);
        }

        /// <summary>
        /// Works on a clone of the manifest and assigns it back instead of editing the shared
        /// manifest in place. For example, "A\\B\\c.dat" yields the action parameter "B:\\c.dat",
        /// and the archive path becomes the target file's full name.
        /// </summary>
        private static void UpdateCatalogExternalFile(
            IExternalFile catalogExternalFile,
            string newArchiveFilePath,
            IArchiveFile targetArchiveFile)
        {
            var newManifest = (ExternalFileManifest) catalogExternalFile.Manifest.Clone();
            newManifest.ActionParameter = BuildActionParameter(RemoveFirstFolderInPath(newArchiveFilePath));
            catalogExternalFile.Manifest = newManifest;
            catalogExternalFile.ArchiveFolderPath = targetArchiveFile.FullName;
        }

        /// <summary>
        /// Paths starting with "config", in any casing, give Safety for names ending in .saf or
        /// crc.img, and Config otherwise. Other KRL file names give Mada when they start with "$"
        /// and Krl otherwise. Everything else is File. For example, "R1\\$x.dat" gives Mada.
        /// </summary>
        private static string GetElementType(string elementPath)
        {
            var elementName = System.IO.Path.GetFileName(elementPath);

            if (elementPath.StartsWith("config", StringComparison.InvariantCultureIgnoreCase))
            {
                return IsSafetyElementType(elementName)
                    ? "Safety"
                    : "Config";
            }

            if (IsKrlFileExtension(elementName))
            {
                return !elementName.StartsWith("$") ? "Krl" : "Mada";
            }

            return "File";
        }

        private static bool IsSafetyElementType(string elementName)
        {
            elementName = elementName.ToLowerInvariant();
            return elementName.EndsWith(".saf") || elementName.EndsWith("crc.img");
        }

        /// <summary>
        /// Receives a whole file name rather than an extension and tests only its lowercased
        /// suffix.
        /// </summary>
        private static bool IsKrlFileExtension(string extension)
        {
            extension = extension.ToLowerInvariant();
            return extension.EndsWith(".src") || extension.EndsWith(".sub") || extension.EndsWith(".dat") ||
                   extension.EndsWith(".pfc") || extension.EndsWith(".ibg");
        }
    }
}
