/*
 * Wraps an archive folder as a scripting directory, and wraps each archive file or subfolder it
 * hands out as a new ScriptingFile or ScriptingDirectory in the same container. Adding copies disk
 * files or whole disk directories into the archive. An overwrite flag decides whether a name clash
 * is rejected or, for directories, whether the source is merged into the existing folder through
 * AddChildren. Listing runs as lazy iterators that recurse into child wrappers when AllDirectories
 * is asked for. Create, Rename, Remove and CreateDirectory raise Changed after the archive call
 * returns, and FullName drops everything up to the ExternalFiles marker.
 */
using System;
using System.IO;
using Syritia.Archive;
using JetBrains.Annotations;
using System.Collections.Generic;
using System.Linq;
using Landalia.Logging;
using Landalia.WorkVisual.Scripting;
using BelneVel.CoreUtil.DependencyInjection;

namespace Landalia.WorkVisual.ScriptingComponent.ScriptingObjects
{
    public class ScriptingDirectory : FileSystemElement, IScriptingDirectory
    {
        /// <summary>
        /// Cached parent. It may start null, and then ParentDirectory builds and stores a wrapper
        /// for the archive folder's parent on first read.
        /// </summary>
        private IScriptingDirectory parentDirectory;
        private readonly ILogger logger = LoggerFactory.GetLogger<ScriptingDirectory>();

        /// <summary>
        /// The folder passed here becomes the base class's OriginalObject, which ArchiveFolder
        /// reads back by casting. A null parent is allowed and is resolved lazily.
        /// </summary>
        public ScriptingDirectory([NotNull] IContainer container, [NotNull] IArchiveFolder archiveFolder,
            [CanBeNull] IScriptingDirectory parentDirectory)
            : base(container, archiveFolder)
        {
            if (archiveFolder == null)
            {
                throw new ArgumentNullException("archiveFolder");
            }

            this.parentDirectory = parentDirectory;
        }

        #region Implementation of IScriptingDirectory

        public virtual bool Exists
        {
            get { return ArchiveFolder.Exists; }
        }

        public virtual IEnumerable<IScriptingFile> GetFiles()
        {
            return GetFiles(SearchOption.TopDirectoryOnly);
        }

        public virtual IEnumerable<IScriptingFile> GetFiles(SearchOption searchOption)
        {
            return GetFiles("*", searchOption);
        }

        /// <summary>
        /// Lazy iterator: nothing is read from the archive until enumeration, and each enumeration
        /// builds fresh wrappers. Files of this folder come first, then each subfolder's files
        /// depth-first, with the same pattern applied at every level. For example, with *.src and
        /// AllDirectories over a folder holding a.src and a subfolder S that holds b.src, a.src is
        /// yielded first, then b.src.
        /// </summary>
        public virtual IEnumerable<IScriptingFile> GetFiles(string searchPattern, SearchOption searchOption)
        {
            foreach (IArchiveFile archiveFile in ArchiveFolder.GetFiles(searchPattern))
            {
                yield return new ScriptingFile(Container, archiveFile, this);
            }

            if (searchOption == SearchOption.AllDirectories)
            {
                // Children get this instance as their parent, so files found below carry a parent
                // chain back to this directory.
                IEnumerable<ScriptingDirectory> subDirs =
                    ArchiveFolder.Folders.Select(x => new ScriptingDirectory(Container, x, this));
                foreach (ScriptingDirectory subDir in subDirs)
                {
                    foreach (IScriptingFile scriptingFile in subDir.GetFiles(searchPattern, searchOption))
                    {
                        yield return scriptingFile;
                    }
                }
            }
        }

        public virtual IScriptingFile AddFile([NotNull] string filePath)
        {
            if (filePath == null)
            {
                throw new ArgumentNullException("filePath");
            }

            return AddFile(new FileInfo(filePath));
        }

        public IScriptingFile AddFile(string filePath, bool overwriteExisting)
        {
            if (filePath == null)
            {
                throw new ArgumentNullException("filePath");
            }

            return AddFile(new FileInfo(filePath), overwriteExisting);
        }

        public IScriptingFile AddFile([NotNull] FileInfo fileInfo, bool overwriteExisting)
        {
            if (fileInfo == null)
            {
                throw new ArgumentNullException("fileInfo");
            }

            // Refresh drops cached FileInfo state, so the existence check sees the disk as it is
            // now.
            fileInfo.Refresh();
            if (!fileInfo.Exists)
            {
                throw new FileNotFoundException("The specified file '" + fileInfo.FullName + "' could not be found.",
                    fileInfo.FullName);
            }

            // A clash is checked by the bare file name, not by the source path.
            var existingArchiveFile = ArchiveFolder.GetFile(fileInfo.Name);
            if (existingArchiveFile.Exists)
            {
                if (!overwriteExisting)
                {
                    throw new ScriptException("A file with name " + fileInfo.Name + " already exists in the folder " +
                                              Name + ". Use the overwriteExisting flag if required.");
                }

                // The old entry is removed first, and the newly added archive file is the one that
                // gets wrapped and returned.
                existingArchiveFile.Remove();
                logger.Debug("Overwriting file " + fileInfo.FullName + " to " + FullName + ".");
                return new ScriptingFile(Container, ArchiveFolder.Add(fileInfo), this);
            }

            logger.Debug("Adding file " + fileInfo.FullName + " to " + FullName + ".");
            return new ScriptingFile(Container, ArchiveFolder.Add(fileInfo), this);
        }

        public IScriptingFile AddFile(FileInfo fileInfo)
        {
            return AddFile(fileInfo, false);
        }

        public IScriptingDirectory AddDirectory(string directoryPath)
        {
            return AddDirectory(directoryPath, false);
        }

        public IScriptingDirectory AddDirectory(string directoryPath, bool overwriteExisting)
        {
            if (directoryPath == null)
            {
                throw new ArgumentNullException("directoryPath");
            }

            return AddDirectory(new DirectoryInfo(directoryPath), overwriteExisting);
        }

        public IScriptingDirectory AddDirectory(DirectoryInfo directory)
        {
            return AddDirectory(directory, false);
        }

        /// <summary>
        /// With overwriteExisting, an existing directory is merged rather than replaced. Each
        /// top-level source file overwrites its namesake, each source subdirectory is merged
        /// recursively, and archive entries missing from the source remain. Without the flag, a
        /// name clash throws ScriptException. A new directory is added in one archive call.
        /// </summary>
        public IScriptingDirectory AddDirectory(DirectoryInfo directory, bool overwriteExisting)
        {
            // GetDirectory always returns a wrapper, so existence is tested through Exists rather
            // than by a null check.
            IScriptingDirectory existingFolder = GetDirectory(directory.Name);
            if (existingFolder.Exists)
            {
                if (!overwriteExisting)
                {
                    throw new ScriptException("A directory with name '" + directory.Name +
                                              "' already exists in the folder '" + Name +
                                              "'. Use the overwriteExisting flag if required.");
                }

                logger.Debug("Skipping existing directory '" + existingFolder.FullName + "' because it already exists.");
                return AddChildren(existingFolder, directory);
            }

            var newFolder = ArchiveFolder.Add(directory);
            logger.Debug(string.Format("Added directory '{0}' to '{1}'.", directory, FullName));
            return new ScriptingDirectory(Container, newFolder, this);
        }

        public void Export(string destinationDirectory, bool overwrite)
        {
            logger.Debug("Exporting files of directory '" + FullName + "' to '" + destinationDirectory + "'.");
            ArchiveFolder.Copy(new DirectoryInfo(destinationDirectory), false, overwrite);
        }

        public void Export(string destinationDirectory)
        {
            Export(destinationDirectory, false);
        }

        public virtual IEnumerable<IScriptingDirectory> GetDirectories(SearchOption searchOption)
        {
            return GetDirectories("*", searchOption);
        }

        /// <summary>
        /// Pre-order: each folder is yielded before its descendants. The pattern filters the
        /// yielded folders only, so children of a non-matching folder are searched as well.
        /// </summary>
        public virtual IEnumerable<IScriptingDirectory> GetDirectories(string searchPattern, SearchOption searchOption)
        {
            // Matching is by name. The archive's pattern search gives the set of matching child
            // names, which the HashSet compares ordinally and case-sensitively. Every child folder
            // is still walked, whether or not its name is in that set.
            var matchingNames = new HashSet<string>(ArchiveFolder.GetFolders(searchPattern).Select(x => x.Name));
            var folders = ArchiveFolder.Folders.Select(x => new ScriptingDirectory(Container, x, this));
            foreach (ScriptingDirectory folder in folders)
            {
                if (matchingNames.Contains(folder.Name))
                {
                    yield return folder;
                }

                if (searchOption == SearchOption.AllDirectories)
                {
                    foreach (IScriptingDirectory subDir in folder.GetDirectories(searchPattern, searchOption))
                    {
                        yield return subDir;
                    }
                }
            }
        }

        #endregion

        #region Implementation of IScriptingObject

        public virtual void Remove()
        {
            Remove(false);
        }

        /// <summary>
        /// Renames in place through the archive folder's Name setter, then raises Changed.
        /// ScriptingFileSystem overrides this to refuse renaming the root.
        /// </summary>
        public virtual void Rename(string name)
        {
            ArchiveFolder.Name = name;
            Changed?.Invoke(this, new FileSystemChangedEventArgs());
        }

        #endregion

        public virtual IScriptingDirectory ParentDirectory
        {
            get
            {
                // Directories made by GetDirectory and GetFile start with no parent, so the first
                // read wraps the archive folder's parent. That wrapper has no cached parent of its
                // own and resolves it on demand in the same way.
                return parentDirectory ??
                       (parentDirectory = new ScriptingDirectory(Container, ArchiveFolder.Parent, null));
            }
        }

        public virtual string Name
        {
            get { return ArchiveFolder.Name; }
        }

        /// <summary>
        /// Non-recursive removal requires an empty folder, with no files and no subfolders.
        /// Recursive removal hands the whole folder to the archive's Remove.
        /// </summary>
        public virtual void Remove(bool recursive)
        {
            if (!recursive &&
                (ArchiveFolder.Files.Any() || ArchiveFolder.Folders.Any()))
            {
                throw new InvalidOperationException("The directory " + FullName + " is not empty");
            }

            // FullName is captured before removal so the log message can still name the folder.
            string name = FullName;
            ArchiveFolder.Remove();
            logger.Debug("Removed the directory " + name + ".");
            Changed?.Invoke(this, new FileSystemChangedEventArgs());
        }

        public virtual IScriptingDirectory CreateDirectory([NotNull] string path)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }

            // CreateFolder receives the path as given, and the result is parented to this
            // directory. Changed is raised on this directory, not on the new one.
            var result = new ScriptingDirectory(Container, ArchiveFolder.CreateFolder(path), this);
            Changed?.Invoke(this, new FileSystemChangedEventArgs());
            return result;
        }

        public IScriptingFile CreateFile([NotNull] string path)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }

            // An existing file is returned as it is, without Create being called. Only a missing
            // file is created, and that raises Changed on the file wrapper rather than on this
            // directory.
            var existingFile = GetFile(path);
            if (!existingFile.Exists)
            {
                existingFile.Create();
            }

            return existingFile;
        }

        public virtual IEnumerable<IScriptingDirectory> GetDirectories()
        {
            return GetDirectories(SearchOption.TopDirectoryOnly);
        }

        public virtual IScriptingFile GetFile([NotNull] string path)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }

            // The path may point into a subfolder. This directory is used as the parent only when
            // the archive reports this very folder object as the file's parent, since == on the
            // interface compares references. Otherwise a parentless wrapper for the actual parent
            // folder is built.
            var folder = ArchiveFolder.GetFile(path);
            if (folder.Parent == ArchiveFolder)
            {
                return new ScriptingFile(Container, folder, this);
            }

            return new ScriptingFile(Container, folder, new ScriptingDirectory(Container, folder.Parent, null));
        }

        public virtual void Create()
        {
            ArchiveFolder.Create();
            Changed?.Invoke(this, new FileSystemChangedEventArgs());
        }

        public virtual string FullName
        {
            get
            {
                // Strips everything up to and including the first ExternalFiles marker, plus
                // leading separators. For example, X/ExternalFiles/Config/Lib gives Config/Lib.
                // Without the marker the archive's full name is returned unchanged, and a null
                // full name yields null.
                string name = "ExternalFiles";
                int? index = ArchiveFolder.FullName?.IndexOf(name);
                if (index != null && index >= 0)
                {
                    return ArchiveFolder.FullName.Remove(0, (int) index + name.Length).TrimStart('/', '\\');
                }

                return ArchiveFolder.FullName;
            }
        }

        public virtual IScriptingDirectory GetDirectory(string path)
        {
            // Returns a wrapper whether or not the folder exists; callers such as AddDirectory
            // test Exists on the result. The parent is left null and resolved lazily.
            return new ScriptingDirectory(Container, ArchiveFolder.GetFolder(path), null);
        }

        protected IArchiveFolder ArchiveFolder
        {
            get { return (IArchiveFolder) OriginalObject; }
        }

        /// <summary>
        /// Copies the disk directory's top-level files into candidate with overwrite on. It then
        /// recurses through AddDirectory with overwrite on, which merges into existing subfolders
        /// and adds missing ones.
        /// </summary>
        private IScriptingDirectory AddChildren(IScriptingDirectory candidate, DirectoryInfo di)
        {
            var files = di.GetFiles();
            foreach (FileInfo file in files)
            {
                candidate.AddFile(file, true);
            }

            var subDirectories = di.GetDirectories();
            foreach (DirectoryInfo subDirectory in subDirectories)
            {
                candidate.AddDirectory(subDirectory, true);
            }

            return candidate;
        }
    }
}
