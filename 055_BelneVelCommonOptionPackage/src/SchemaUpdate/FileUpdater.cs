/*
 * Base for updater steps that move loose files, and optionally whole top-level subfolders, out of
 * the package's KRC setup folder into a directory chosen by the subclass. Each of the three public
 * methods first finds the same search folder: the KRC setup directory itself, or the relative
 * SubSearchDirectory below it. A missing subfolder means there is nothing to do. GetProgressSteps
 * counts the matches so that Update can advance progress once per folder tried and once per file,
 * while ShouldUpdate only checks whether any match exists. Errors in ShouldUpdate and Update are
 * logged with the subclass's FileType label instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Syritia.Components;
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.Common.OptionPackage.Properties;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Logging;
using MessageLogger = BelneVel.CoreUtil.Logging.MessageLogger;

namespace BelneVel.Common.OptionPackage.SchemaUpdate
{
    internal abstract class FileUpdater : IOptionPackageStoreUpdater
    {
        protected FileUpdater(IOptionPackage optionPackage)
        {
            this.OptionPackage = optionPackage;
        }

        public abstract string Message { get; }
        public abstract string IconResourceName { get; }

        /// <summary>
        /// Package given at construction; all lookups, moves and deletions act on it.
        /// </summary>
        protected IOptionPackage OptionPackage { get; private set; }
        protected abstract IEnumerable<string> SearchPatterns { get; }
        protected abstract string FileType { get; }
        protected abstract IOptionPackageDirectory DestinationDirectory { get; }
        /// <summary>
        /// Empty by default, which means the whole KRC setup directory is searched.
        /// </summary>
        protected virtual string SubSearchDirectory
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// When true, each direct subfolder of the search folder is moved as a whole, in addition
        /// to the matching files.
        /// </summary>
        protected virtual bool MoveSubFolders
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Example: two patterns matching 3 and 2 files, plus 4 subfolders with MoveSubFolders set,
        /// give 9 steps. Files are counted through all levels, but folders only at the top level.
        /// Unlike ShouldUpdate, this method catches no exceptions.
        /// </summary>
        public int GetProgressSteps()
        {
            var searchFolder = this.OptionPackage.KrcSetupDirectory;
            if (!string.IsNullOrEmpty(this.SubSearchDirectory))
            {
                if (!this.OptionPackage.KrcSetupDirectory.RelativeFolderPathExists(this.SubSearchDirectory))
                {
                    return 0;
                }

                searchFolder = this.OptionPackage.KrcSetupDirectory.GetFolderByRelativePath(this.SubSearchDirectory);
            }

            var pathCount = this.SearchPatterns.Sum(pattern => Directory.GetFiles(searchFolder.PathOnDisk, pattern, SearchOption.AllDirectories).Length);
            if (this.MoveSubFolders)
            {
                pathCount += searchFolder.Directories.Count;
            }

            return pathCount;
        }

        public bool ShouldUpdate()
        {
            try
            {
                // A setup folder missing on disk ends the check before any directory search.
                if (!Directory.Exists(this.OptionPackage.KrcSetupDirectory.PathOnDisk))
                {
                    return false;
                }

                var searchFolder = this.OptionPackage.KrcSetupDirectory;
                if (!string.IsNullOrEmpty(this.SubSearchDirectory))
                {
                    if (!this.OptionPackage.KrcSetupDirectory.RelativeFolderPathExists(this.SubSearchDirectory))
                    {
                        return false;
                    }

                    searchFolder = this.OptionPackage.KrcSetupDirectory.GetFolderByRelativePath(this.SubSearchDirectory);
                }

                // Any stops at the first pattern that finds a file.
                var result = this.SearchPatterns.Any(pattern => Directory.GetFiles(searchFolder.PathOnDisk, pattern, SearchOption.AllDirectories).Any());
                if (this.MoveSubFolders)
                {
                    result = result || searchFolder.Directories.Any();
                }

                return result;
            }
            catch (Exception ex)
            {
                MessageLogger.WriteError("General", "ErrorUpdaterException", "BelneVel.Common.OptionPackage.Properties.Resources", string.Format(Resources.UpdateMessage, this.FileType), ex.Message);
            }

            return false;
        }

        public virtual void Update(IProgress progress)
        {
            try
            {
                var searchFolder = this.OptionPackage.KrcSetupDirectory;
                if (!string.IsNullOrEmpty(this.SubSearchDirectory))
                {
                    if (!this.OptionPackage.KrcSetupDirectory.RelativeFolderPathExists(this.SubSearchDirectory))
                    {
                        return;
                    }

                    searchFolder = this.OptionPackage.KrcSetupDirectory.GetFolderByRelativePath(this.SubSearchDirectory);
                }

                // No search happens here; Directory.GetFiles runs for each pattern only when the
                // loop below enumerates the query.
                var files = this.SearchPatterns.SelectMany(pattern => Directory.GetFiles(searchFolder.PathOnDisk, pattern, SearchOption.AllDirectories));

                if (this.MoveSubFolders)
                {
                    var movedPaths = new List<string>();
                    foreach (var directory in searchFolder.Directories)
                    {
                        IOptionPackageDirectory newSubDirectory;
                        // A new error list is passed and then dropped, so the reasons for a failed
                        // add are not reported. Only successful adds are recorded for deletion.
                        if (this.DestinationDirectory.TryAddExistingDirectory(directory.PathOnDisk, new List<ErrorMessage>(), out newSubDirectory))
                        {
                            movedPaths.Add(directory.PathOnDisk);
                        }
                        // Progress advances for every folder, whether the add succeeded or not,
                        // which matches the per-folder count in GetProgressSteps.
                        progress.Progress(1);
                    }

                    // Copied originals are deleted only after every folder has been processed;
                    // DeleteFailSafe is used so that a folder that can't be removed does not stop
                    // the move.
                    foreach (var directory in searchFolder.Directories.ToList())
                    {
                        if (movedPaths.Contains(directory.PathOnDisk))
                        {
                            DirectoryExtended.DeleteFailSafe(directory.PathOnDisk, true);
                            // The folder is also removed from the package's folder list so that
                            // the list matches the disk. Iterating over a ToList copy allows this
                            // removal during the loop.
                            searchFolder.Directories.Remove(directory);
                        }
                    }
                }
                
                // Runs after the copied subfolders were deleted, so files that sat in those folders
                // are no longer found.
                foreach (var file in files)
                {
                    // The file is added to the destination first. Then the package entry at its
                    // old path is looked up, and its write protection is cleared before the entry
                    // is deleted.
                    DestinationDirectory.AddExistingFile(file);
                    var ipfFile = this.OptionPackage.GetFileByPathOnDisk(file);
                    ipfFile.WriteProtected = false;
                    ipfFile.Delete();
                    progress.Progress(1);
                }
            }
            catch (Exception ex)
            {
                // A failure stops the remaining moves, and this method does not restore items that
                // were already moved.
                MessageLogger.WriteError("General", "ErrorUpdaterException", "BelneVel.Common.OptionPackage.Properties.Resources", string.Format(Resources.ExecuteMessage, this.FileType), ex.Message);
            }
        }
    }
}
