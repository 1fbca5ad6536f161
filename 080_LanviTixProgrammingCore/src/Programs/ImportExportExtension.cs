using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using BelneVel.Krl2;
using BelneVel.Krl2.Io;

namespace LanviTix.ProgrammingCore.Programs
{
    /// <summary>
    /// Class to provide extensions for the export and import capabilities.
    /// </summary>
    public static class ImportExportExtension
    {
        /// <summary>
        /// Occurs when a file has been written to the SIM VFS.
        /// </summary>
        public static event FileCreatedInSimEvent FileCreatedInSim;

        /// <summary>
        /// Occurs when file has been written to file system.
        /// </summary>
        public static event FileCreatedInFileSystem FileInFileSystemCreated;

        /// <summary>
        /// These static fields hold the settings of the current export and are shared by every
        /// caller. Two exports running at the same time would overwrite each other's settings.
        /// </summary>
        private static string DestinationPath { get; set; }

        private static bool ExportAllFiles { get; set; }

        private static bool IsOverwriteActive { get; set; }

        /// <summary>
        /// Exports content (all KRL file related to compilation unit) of associated files to folder (destFolder).
        /// </summary>
        /// <param name="managedDirectory">
        /// An instance of <see cref="IManagedDirectory"/>.
        /// </param>
        /// <param name="settings">
        /// An instance of <see cref="ExportSettings"/>.
        /// </param>
        public static void Export(
            this IManagedDirectory managedDirectory,
            ExportSettings settings)
        {
            // KRL is synchronized for the whole manager before copying, so the exported files
            // reflect the current programs.
            managedDirectory.Manager.SynchronizeToKrl(true);
            DestinationPath = settings.DestinationPath;
            ExportAllFiles = settings.IsExtendedViewSelected;
            IsOverwriteActive = settings.ReplaceExistsingFiles;
            CopyItemToFolder(managedDirectory, DestinationPath);
        }

        /// <summary>
        /// Exports content (all KRL file related to compilation unit) of associated program to folder (destFolder).
        /// </summary>
        /// <param name="managedProgram">
        /// An instance of <see cref="IManagedProgram"/>.
        /// </param>
        /// <param name="settings">
        /// An instance of <see cref="ExportSettings"/>.
        /// </param>
        public static void Export(
            this IManagedProgram managedProgram,
            ExportSettings settings)
        {
            // When the KRL text is newer, it is synchronized back before export. CopyItemToFolder
            // handles the reverse case.
            if (managedProgram.SynchronizationState == SynchronizationState.KrlIsNewer)
            {
                managedProgram.Synchronize();
            }

            DestinationPath = settings.DestinationPath;
            ExportAllFiles = settings.IsExtendedViewSelected;
            IsOverwriteActive = settings.ReplaceExistsingFiles;
            CopyItemToFolder(managedProgram, DestinationPath);
        }

        /// <summary>
        /// Exports the <see cref="IKrlFile"/> to given path.
        /// </summary>
        /// <param name="destFolder">
        /// The file system directory where the item will be copied to.
        /// </param>
        /// <param name="file">Krl File to be exported.</param>
        /// <param name="overwrite"> A bool value indicating overwrite file if already exists in host directory.</param>
        public static void ExportFileToPath(string destFolder, IKrlFile file, bool overwrite)
        {
            // This overwrites the shared overwrite flag, which also affects later exports until
            // the next Export call resets it.
            IsOverwriteActive = overwrite;
            ExportFileToPath(destFolder, file);
        }

        /// <summary>
        /// Imports directories based on given paths including all subdirectories and files to
        /// the parent directory in VFS.
        /// </summary>
        /// <param name="directory">
        /// The parent directory in which the selected directory will be placed.
        /// </param>
        /// <param name="sourceDirectoryPaths">
        /// The selected directory paths which should be imported.
        /// </param>
        /// <param name="replaceExistingFiles">
        /// When <see langword="true"/>, already existing files will be replaced,
        /// otherwise existing files will be skipped.
        /// </param>
        /// <param name="token">
        /// The CancellationToken.
        /// </param>
        public static void ImportDirectories(
            this IKrlDirectory directory,
            IList<string> sourceDirectoryPaths,
            bool replaceExistingFiles,
            CancellationToken token)
        {
            foreach (string path in sourceDirectoryPaths)
            {
                // File.GetAttributes throws if the path no longer exists, which aborts the rest of
                // the list.
                FileAttributes attr = File.GetAttributes(path);
                if (!attr.HasFlag(FileAttributes.Directory) && !token.IsCancellationRequested)
                {
                    ImportFile(directory, replaceExistingFiles, new FileInfo(path));
                }
                else if (!token.IsCancellationRequested)
                {
                    CheckDirectoryAndCallRecursive(directory, replaceExistingFiles, token, path);
                }
                else
                {
                    // Cancellation stops the loop before the next path starts; a path already in
                    // progress is not rolled back.
                    return;
                }
            }
        }

        /// <summary>
        /// Imports a directory based on given path including all subdirectories and files to
        /// the parent directory in VFS.
        /// </summary>
        /// <param name="directory">
        /// The directory in which the directory from host will be placed.
        /// </param>
        /// <param name="sourceDirectoryPath">
        /// The source directory path which should be imported to file system.
        /// </param>
        /// <param name="replaceExistingFiles">
        /// When <see langword="true"/>, already existing files will be replaced,
        /// otherwise existing files will be skipped.
        /// </param>
        public static void ImportDirectory(
            this IKrlDirectory directory,
            string sourceDirectoryPath,
            bool replaceExistingFiles)
        {
            DirectoryInfo di = new DirectoryInfo(sourceDirectoryPath);

            // If a directory with this name already exists, nothing new is created and the
            // contents are merged into that existing subdirectory.
            if (!directory.DirectoryExists(di.Name))
            {
                directory = directory.CreateDirectory(di.Name);
            }
            else
            {
                directory = directory.GetDirectory(di.Name);
            }

            foreach (DirectoryInfo subDirectory in di.GetDirectories())
            {
                IKrlDirectory subIKrlDirectory = directory.GetDirectory(subDirectory.Name);
                if (subIKrlDirectory == null)
                {
                    subIKrlDirectory = directory.CreateDirectory(subDirectory.Name);
                }

                ImportDirectory(subIKrlDirectory, subDirectory.FullName, replaceExistingFiles);
            }

            foreach (FileInfo fi in di.GetFiles())
            {
                ImportFile(directory, replaceExistingFiles, fi);
            }
        }

        /// <summary>
        /// Imports a KRL file to given KRL directory based on given file.
        /// </summary>
        /// <param name="directory">
        /// The directory in which file will be copied.
        /// </param>
        /// <param name="replaceExistingFiles">
        /// Indicates whether existing files should be replaced.
        /// </param>
        /// <param name="file">
        /// The file which should be copied to virtual file system.
        /// </param>
        public static void ImportFile(IKrlDirectory directory, bool replaceExistingFiles, FileInfo file)
        {
            // Files without a KRL name are silently skipped.
            if (file.Name.IsKrlFile())
            {
                IKrlFile krlFile = directory.GetFile(file.Name);
                if (krlFile == null)
                {
                    krlFile = directory.CreateFile(file.Name);
                    // CreateFile may return null; in that case nothing is copied and no event is
                    // raised.
                    if (krlFile != null)
                    {
                        using (var srcStream = file.OpenRead())
                        {
                            using (var dstStream = krlFile.OpenWrite())
                            {
                                srcStream.CopyTo(dstStream);
                            }
                        }

                        // The event fires only for newly created files, not for replacements.
                        FileCreatedInSim?.Invoke(file.Name);
                    }

                    return;
                }

                // An existing file is overwritten only when replaceExistingFiles is true;
                // otherwise it is left unchanged.
                if (replaceExistingFiles)
                {
                    using (var srcStream = file.OpenRead())
                    {
                        using (var dstStream = krlFile.OpenWrite())
                        {
                            srcStream.CopyTo(dstStream);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Imports the selected files into VFS.
        /// </summary>
        /// <param name="directory">
        /// The directory in which the file will be imported.
        /// </param>
        /// <param name="replaceExistingFiles">
        /// When <see langword="true"/> existing files will be replaced, otherwise existing files will be skipped.
        /// </param>
        /// <param name="files">
        /// The selected files list.
        /// </param>
        public static void ImportFiles(IKrlDirectory directory, bool replaceExistingFiles, List<string> files)
        {
            foreach (var file in files)
            {
                ImportFile(directory, replaceExistingFiles, new FileInfo(file));
            }
        }

        /// <summary>
        /// Imports the selected files into VFS.
        /// </summary>
        /// <param name="directory">
        /// The directory in which the file will be imported.
        /// </param>
        /// <param name="replaceExistingFiles">
        /// When <see langword="true"/> existing files will be replaced, otherwise existing files will be skipped.
        /// </param>
        /// <param name="files">
        /// The selected files list.
        /// </param>
        /// <param name="token">
        /// The CancellationToken.
        /// </param>
        public static void ImportFiles(IKrlDirectory directory, bool replaceExistingFiles, List<string> files, CancellationToken token)
        {
            foreach (var file in files)
            {
                // Cancellation is checked between files, so a file that has already started
                // copying is finished.
                if (token.IsCancellationRequested)
                {
                    return;
                }

                ImportFile(directory, replaceExistingFiles, new FileInfo(file));
            }
        }

        private static void CopyItemToFolder(IManagedDirectory managedDirectory, string destFolder)
        {
            ExportDirToPath(destFolder, managedDirectory);
        }

        private static void CopyItemToFolder(IManagedProgram managedProgram, string destFolder)
        {
            // When the program is newer than its KRL files, it is synchronized first, so the files
            // written out match the program.
            if (managedProgram.SynchronizationState == SynchronizationState.ProgramIsNewer)
            {
                managedProgram.Synchronize();
            }

            // The source file and the data file are exported separately, and either may be absent.
            if (managedProgram.KrlSourceFile != null)
            {
                ExportFileToPath(destFolder, managedProgram.KrlSourceFile);
            }

            if (managedProgram.KrlDatFile != null)
            {
                ExportFileToPath(destFolder, managedProgram.KrlDatFile);
            }
        }

        private static void ExportDirToPath(string destFolder, IManagedDirectory directory)
        {
            // Each managed directory becomes a subfolder of the destination. CreateDirectory does
            // nothing if the folder already exists.
            var subDestFolder = Path.Combine(destFolder, directory.Name);
            Directory.CreateDirectory(subDestFolder);

            foreach (IManagedProgram managedProgram in directory.Programs)
            {
                // Default programs are exported only in extended view.
                if (ExportAllFiles || !managedProgram.IsDefaultProgram)
                {
                    CopyItemToFolder(managedProgram, subDestFolder);
                }
            }

            foreach (var subDirectory in directory.Directories)
            {
                // filter system directories
                if (ExportAllFiles || !subDirectory.IsSystemDirectory)
                {
                    CopyItemToFolder(subDirectory, subDestFolder);
                }
            }
        }

        /// <summary>
        /// The source is opened before the existence check, so it is opened even when the file ends
        /// up being skipped.
        /// </summary>
        private static void ExportFileToPath(string destFolder, IKrlFile file)
        {
            using (var srcStream = file.OpenRead())
            {
                if (!File.Exists(Path.Combine(destFolder, file.Name)) || IsOverwriteActive == true)
                {
                    // FileMode.Create truncates any existing file so it is fully replaced.
                    using (var dstStream = new FileStream(Path.Combine(destFolder, file.Name), FileMode.Create))
                    {
                        srcStream.CopyTo(dstStream);
                    }

                    // The event fires only when a file was actually written.
                    FileInFileSystemCreated?.Invoke(file.Name);
                }
            }
        }

        private static void ImportDirectory(
                            this IKrlDirectory directory,
                            string sourceDirectoryPath,
                            bool replaceExistingFiles,
                            CancellationToken token)
        {
            DirectoryInfo di = new DirectoryInfo(sourceDirectoryPath);

            // Cancellation is checked only between subdirectories; the file loop below always runs
            // to the end.
            foreach (DirectoryInfo subDirectory in di.GetDirectories())
            {
                if (token.IsCancellationRequested)
                {
                    return;
                }

                IKrlDirectory subIKrlDirectory = directory.GetDirectory(subDirectory.Name);
                if (subIKrlDirectory == null)
                {
                    subIKrlDirectory = directory.CreateDirectory(subDirectory.Name);
                }

                ImportDirectory(subIKrlDirectory, subDirectory.FullName, replaceExistingFiles, token);
            }

            foreach (FileInfo fi in di.GetFiles())
            {
                ImportFile(directory, replaceExistingFiles, fi);
            }
        }

        private static void CheckDirectoryAndCallRecursive(IKrlDirectory directory, bool replaceExistingFiles, CancellationToken token, string sourceDirectoryPath)
        {
            DirectoryInfo di = new DirectoryInfo(sourceDirectoryPath);
            // An existing virtual-file-system directory with the same name is reused, so imported
            // contents merge into it.
            IKrlDirectory subIKrlDirectory = directory.GetDirectory(di.Name);
            if (subIKrlDirectory == null)
            {
                subIKrlDirectory = directory.CreateDirectory(di.Name);
                ImportDirectory(subIKrlDirectory, sourceDirectoryPath, replaceExistingFiles, token);
            }
            else
            {
                ImportDirectory(subIKrlDirectory, sourceDirectoryPath, replaceExistingFiles, token);
            }
        }
    }
}
