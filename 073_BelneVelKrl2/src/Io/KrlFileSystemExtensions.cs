using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Parsing;

namespace BelneVel.Krl2.Io
{
    /// <summary>
    /// Extensions for file system objects.
    /// </summary>
    public static class KrlFileSystemExtensions
    {
        /// <summary>
        /// Checks whether the manager manages the file system.
        /// </summary>
        public static bool Contains([NotNull] this IKrlModelManager krlModelManager, [NotNull] IKrlFileSystem fileSystem)
        {
            if (krlModelManager == null) throw new ArgumentNullException("krlModelManager");
            if (fileSystem == null) throw new ArgumentNullException("fileSystem");
            // The manager is keyed by file system Id, not by the file system instance.
            return krlModelManager.Contains(fileSystem.Id);
        }

        /// <summary>
        /// Copies the content of one file to another.
        /// </summary>
        public static void CopyContentTo([NotNull] this IKrlFile file, [NotNull] IKrlFile destinationFile)
        {
            if (file == null) throw new ArgumentNullException("file");
            if (destinationFile == null) throw new ArgumentNullException("destinationFile");

            // Both streams are disposed even when the copy throws.
            using (var source = file.OpenRead())
            using (var destination = destinationFile.OpenWrite())
            {
                source.CopyTo(destination);
            }
        }

        /// <summary>
        /// Copies a directory to a destination directory.
        /// </summary>
        /// <param name="directory">The directory which has to be copied.</param>
        /// <param name="destination">The destination directory.</param>
        public static void CopyContentTo(this IKrlDirectory directory, IKrlDirectory destination)
        {
            directory.CopyContentTo(destination, false);
        }

        /// <summary>
        /// Copies a directory to a destination directory.
        /// </summary>
        /// <param name="directory">The directory which has to be copied.</param>
        /// <param name="destination">The destination directory.</param>
        /// <param name="replaceFiles">If true already existing files are going to be replaced.</param>
        public static void CopyContentTo([NotNull] this IKrlDirectory directory, [NotNull] IKrlDirectory destination, bool replaceFiles)
        {
            if (directory == null) throw new ArgumentNullException("directory");
            if (destination == null) throw new ArgumentNullException("destination");

            // Subdirectories are copied before the files of this level, and the recursion goes
            // depth-first, so the whole tree is mirrored under the destination.
            foreach (var subDir in directory.Directories)
            {
                // A subdirectory of the same name that already exists is reused, so its contents
                // merge with what is copied.
                var dest = destination.GetDirectory(subDir.Name) ?? destination.CreateDirectory(subDir.Name);
                CopyContentTo(subDir, dest, replaceFiles);
            }

            foreach (var file in directory.Files)
            {
                // replaceFiles is passed on unchanged, so the same rule applies at every depth.
                file.CopyTo(destination, replaceFiles);
            }
        }

        /// <summary>
        /// Copies a file to another directory.
        /// </summary>
        /// <param name="file">The file which has to be copied.</param>
        /// <param name="destination">The destination directory.</param>
        public static IKrlFile CopyTo(this IKrlFile file, IKrlDirectory destination)
        {
            return file.CopyTo(destination, false);
        }

        /// <summary>
        /// Copies a file to another directory.
        /// </summary>
        /// <param name="file">The file which has to be copied.</param>
        /// <param name="destination">The destination directory.</param>
        /// <param name="replace">Defines, whether existing files should be replaced.</param>
        public static IKrlFile CopyTo([NotNull] this IKrlFile file, [NotNull] IKrlDirectory destination, bool replace)
        {
            if (file == null) throw new ArgumentNullException("file");
            if (destination == null) throw new ArgumentNullException("destination");

            var existingFile = destination.GetFile(file.Name);
            // When replace is false, CreateFile is called whether or not a file of that name
            // exists. The existing file is reused only when replace is true and it is found.
            var destinationFile = !replace || existingFile == null
                ? destination.CreateFile(file.Name)
                : existingFile;

            file.CopyContentTo(destinationFile);

            return destinationFile;
        }

        /// <summary>
        /// Copies a file to another directory.
        /// </summary>
        /// <param name="file">The file which has to be copied.</param>
        /// <param name="fullPath">The destination path.</param>
        public static IKrlFile CopyTo(this IKrlFile file, string fullPath)
        {
            return file.CopyTo(fullPath, false);
        }

        /// <summary>
        /// Copies a file to another directory.
        /// </summary>
        /// <param name="file">The file which has to be copied.</param>
        /// <param name="fullPath">The destination path.</param>
        /// <param name="replace">Defines, whether existing files should be replaced.</param>
        public static IKrlFile CopyTo(this IKrlFile file, string fullPath, bool replace)
        {
            var fileSystem = file.GetRoot();

            var existingFile = fileSystem.GetFile(fullPath);
            // Same rule as the directory overload, except that the destination is a full path
            // resolved against the root of this file's file system.
            var destinationFile = !replace || existingFile == null
                ? fileSystem.CreateFile(fullPath)
                : existingFile;

            file.CopyContentTo(destinationFile);

            return destinationFile;
        }

        /// <summary>
        /// Copies a directory to another directory.
        /// </summary>
        /// <param name="directory">The directory which has to be copied.</param>
        /// <param name="destinationPath">The destination path.</param>
        public static void CopyTo(this IKrlDirectory directory, string destinationPath)
        {
            directory.CopyTo(destinationPath, false);
        }

        /// <summary>
        /// Copies a directory to another directory.
        /// </summary>
        /// <param name="directory">The directory which has to be copied.</param>
        /// <param name="destinationPath">The destination path.</param>
        /// <param name="replaceFiles">If true replaces existing files.</param>
        public static void CopyTo(this IKrlDirectory directory, string destinationPath, bool replaceFiles)
        {
            var fileSystem = directory.GetRoot();

            // The destination is created only when missing. An existing one receives the copied
            // content merged with its own.
            var destinationDirectory = fileSystem.GetDirectory(destinationPath);
            if (destinationDirectory == null)
            {
                destinationDirectory = fileSystem.CreateDirectory(destinationPath);
            }

            directory.CopyContentTo(destinationDirectory, replaceFiles);
        }

        /// <summary>
        /// Copies a file system to another.
        /// </summary>
        /// <param name="fileSystem">The file system which has to be copied.</param>
        /// <param name="destinationFileSystem">The destination file system.</param>
        public static void CopyTo(this IKrlFileSystem fileSystem, IKrlFileSystem destinationFileSystem)
        {
            fileSystem.CopyTo(destinationFileSystem, false);
        }

        /// <summary>
        /// Copies a file system to another.
        /// </summary>
        /// <param name="fileSystem">The file system which has to be copied.</param>
        /// <param name="destinationFileSystem">The destination file system.</param>
        /// <param name="replaceFiles">If true replaces existing files.</param>
        public static void CopyTo([NotNull] this IKrlFileSystem fileSystem, [NotNull] IKrlFileSystem destinationFileSystem, bool replaceFiles)
        {
            if (fileSystem == null) throw new ArgumentNullException("fileSystem");
            if (destinationFileSystem == null) throw new ArgumentNullException("destinationFileSystem");

            // Only the contents of the root are copied, so the destination root keeps its own
            // name.
            fileSystem.Root.CopyContentTo(destinationFileSystem.Root, replaceFiles);
        }

        /// <summary>
        /// Checks whether a subdirectory exists.
        /// </summary>
        /// <param name="directory">The directory in which the subdirectory is searched.</param>
        /// <param name="name">The name of the subdirectory.</param>
        public static bool DirectoryExists([NotNull] this IKrlDirectory directory, string name)
        {
            if (directory == null) throw new ArgumentNullException("directory");
            return directory.GetDirectory(name) != null;
        }

        /// <summary>
        /// Checks whether a file exists.
        /// </summary>
        /// <param name="directory">The directory in which the file is searched.</param>
        /// <param name="name">The name of the file.</param>
        public static bool FileExists([NotNull] this IKrlDirectory directory, string name)
        {
            if (directory == null) throw new ArgumentNullException("directory");
            return directory.GetFile(name) != null;
        }

        /// <summary>
        /// Gets the active source.
        /// </summary>
        public static IKrlSource GetActiveSource([NotNull] this IKrlModelSourceManager krlModelSourceManager, [NotNull] IKrlFile file)
        {
            if (krlModelSourceManager == null) throw new ArgumentNullException("krlModelSourceManager");
            if (file == null) throw new ArgumentNullException("file");
            // Sources are looked up by model manager path, not by FullPath.
            return krlModelSourceManager.GetActiveSource(file.GetModelManagerPath());
        }

        /// <summary>
        /// Returns all subdirectories in a directory.
        /// </summary>
        /// <param name="directory">The directory.</param>
        public static IEnumerable<IKrlDirectory> GetAllDirectories([NotNull] this IKrlDirectory directory)
        {
            if (directory == null) throw new ArgumentNullException("directory");

            foreach (var subDir in directory.Directories)
            {
                // The null check runs when enumeration starts, not when the method is called,
                // because this is an iterator. Each directory is yielded before its descendants.
                yield return subDir;
                foreach (var sub in subDir.GetAllDirectories())
                {
                    yield return sub;
                }
            }
        }

        /// <summary>
        /// Returns all files in a directory.
        /// </summary>
        /// <param name="directory">The directory.</param>
        /// <returns>All files in the directory.</returns>
        public static IEnumerable<IKrlFile> GetAllFiles([NotNull] this IKrlDirectory directory)
        {
            if (directory == null) throw new ArgumentNullException("directory");

            // The files of this directory come first, then the files of each subdirectory,
            // depth-first. The lookups below return the first match in this order.
            foreach (var file in directory.Files)
            {
                yield return file;
            }

            foreach (var subDir in directory.Directories)
            {
                foreach (var file in subDir.GetAllFiles())
                {
                    yield return file;
                }
            }
        }

        /// <summary>
        /// Gets the KRL content of a file.
        /// </summary>
        public static string GetKrl(this IKrlFile file)
        {
            if (file == null) throw new ArgumentNullException("file");
            using (var stream = file.OpenRead())
            {
                // A stream that cannot seek cannot be rewound after encoding detection, so it is
                // read in a single pass instead.
                if (!stream.CanSeek)
                    return StreamEncoding.ReadToEnd(stream);

                var encoding = StreamEncoding.GetEncoding(stream);
                // GetEncoding may move the stream position, so the stream is rewound so that the
                // reader starts at the first byte.
                stream.Seek(0, SeekOrigin.Begin);
                using (var reader = new StreamReader(stream, encoding))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// Gets the lazy loading model of the file system.
        /// </summary>
        public static ILazyLoadingModel GetModel([NotNull] this IKrlModelManager krlModelManager, [NotNull] IKrlFileSystem fileSystem)
        {
            if (krlModelManager == null) throw new ArgumentNullException("krlModelManager");
            if (fileSystem == null) throw new ArgumentNullException("fileSystem");
            return krlModelManager.GetModel(fileSystem.Id);
        }

        /// <summary>
        /// Gets the model of the file system as soon as it is loaded.
        /// </summary>
        public static Task<IKrlModel> GetModelAsync(this IKrlModelManager krlModelManager, [NotNull] IKrlFileSystem fileSystem)
        {
            if (fileSystem == null) throw new ArgumentNullException("fileSystem");
            return krlModelManager.GetModelAsync(fileSystem.Id);
        }

        /// <summary>
        /// Gets the model for the specified path as soon as it is loaded.
        /// </summary>
        /// <returns>A task returning the loaded model or null if no model is available.</returns>
        public static Task<IKrlModel> GetModelAsync([NotNull] this IKrlModelManager krlModelManager, string filePath)
        {
            if (krlModelManager == null) throw new ArgumentNullException("krlModelManager");

            var lazyModel = krlModelManager.GetModel(filePath);
            // A path with no model gives an already completed task with a null result, not a
            // faulted task.
            if (lazyModel == null)
                return Task.FromResult<IKrlModel>(null);
            // An already loaded model is returned at once, and no callback is registered.
            if (lazyModel.IsLoaded)
                return Task.FromResult((IKrlModel)lazyModel.Model);

            // The task completes only when the loaded callback fires. SetResult may run awaiting
            // continuations synchronously on the thread that raises the callback.
            var completionSource = new TaskCompletionSource<IKrlModel>();
            lazyModel.RegisterLoadedCallback((m, o) => completionSource.SetResult(m.Model), null);
            return completionSource.Task;
        }

        /// <summary>
        /// Returns the model manager file path of the specified file.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <returns>The path which can be used to access the model in the KRL model manager.</returns>
        public static string GetModelManagerPath([NotNull] this IKrlFile file)
        {
            if (file == null) throw new ArgumentNullException("file");
            // Example: file system id "abc" and a file KRC:\R1\Program\a.src give
            // "abc\KRC\R1\Program\a.src". Skip(1) drops the root directory, and the fixed KRC
            // segment takes its place.
            var path = new StringBuilder(255);
            path.Append(file.FileSystem.Id);
            path.Append(@"\KRC\");
            // GetParents yields nearest-first, so Reverse puts the directories in root-to-leaf
            // order before they are appended.
            foreach (var parent in file.GetParents().Reverse().Skip(1))
            {
                path.Append(parent.Name);
                path.Append(@"\");
            }
            path.Append(file.Name);
            return path.ToString();
        }

        /// <summary>
        /// Gets the referenced module from model.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <param name="model">The model.</param>
        /// <returns>The module referenced by the file in the model or null if not available.</returns>
        public static IKrlModule GetModule(this IKrlFile file, [NotNull] IKrlModel model)
        {
            if (model == null) throw new ArgumentNullException("model");
            // Modules in the model are keyed by model manager path, the same key the manager
            // overloads below use.
            return model.GetModule(file.GetModelManagerPath());
        }

        /// <summary>
        /// Gets the referenced module from model.
        /// The model is requested from manager.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <param name="manager">The model manager.</param>
        /// <returns>The module referenced by the file in the model or null if not available.</returns>
        public static IKrlModule GetModule(this IKrlFile file, [NotNull] IKrlModelManager manager)
        {
            if (manager == null) throw new ArgumentNullException("manager");
            return manager.GetModule(file.GetModelManagerPath());
        }

        /// <summary>
        /// Gets the referenced module from model.
        /// The model is requested from manager.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <param name="manager">The model manager.</param>
        /// <param name="ensureParsedModule">Ensures that at least the module header is loaded.</param>
        /// <returns>The module referenced by the file in the model or null if not available.</returns>
        public static IKrlModule GetModule(this IKrlFile file, [NotNull] IKrlModelManager manager, bool ensureParsedModule)
        {
            if (manager == null) throw new ArgumentNullException("manager");
            return manager.GetModule(file.GetModelManagerPath(), ensureParsedModule);
        }

        /// <summary>
        /// Gets the module partner of a module file.
        /// </summary>
        /// <returns>If the file is a *.src or a *.dat, the complementing file is returned.</returns>
        public static IKrlFile GetModulePartner([NotNull] this IKrlFile file)
        {
            if (file == null) throw new ArgumentNullException("file");
            // A null or empty partner name means the file has no module partner; null is returned
            // without touching Parent. GetFile may also give null when the partner file is absent.
            var partner = KrlExtensions.GetModulePartner(file.Name);
            if (string.IsNullOrEmpty(partner))
                return null;
            return file.Parent.GetFile(partner);
        }

        /// <summary>
        /// Returns the path of the file without an extension.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <returns>The path of file without an extension.</returns>
        public static string GetModulePath([NotNull] this IKrlFile file)
        {
            if (file == null) throw new ArgumentNullException("file");
            // Example: a parent FullPath of "X" and a file named "a.src" give "X\a". Only the last
            // extension is stripped.
            return file.Parent.FullPath + '\\' + Path.GetFileNameWithoutExtension(file.Name);
        }

        /// <summary>
        /// Returns all parent directories.
        /// </summary>
        /// <param name="file">The file.</param>
        public static IEnumerable<IKrlDirectory> GetParents([NotNull] this IKrlFile file)
        {
            if (file == null) throw new ArgumentNullException("file");
            var parent = file.Parent;
            // The loop ends at the root, whose Parent is null, so the root is always the last
            // directory yielded.
            while (parent != null)
            {
                yield return parent;
                parent = parent.Parent;
            }
        }

        /// <summary>
        /// Returns the root directory of the parent file system.
        /// </summary>
        /// <param name="file">The file.</param>
        public static IKrlDirectory GetRoot([NotNull] this IKrlFile file)
        {
            if (file == null) throw new ArgumentNullException("file");
            // The file must have a parent directory, since its root is found through Parent.
            return file.Parent.GetRoot();
        }

        /// <summary>
        /// Returns the root directory of the parent file system.
        /// </summary>
        /// <param name="directory">The directory.</param>
        public static IKrlDirectory GetRoot(this IKrlDirectory directory)
        {
            var current = directory;
            // When the given directory is itself the root, it is returned unchanged.
            while (current.Parent != null)
            {
                current = current.Parent;
            }
            return current;
        }

        /// <summary>
        /// Returns the sha1 of a file.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <returns>The sha1 hash.</returns>
        public static string GetSha1([NotNull] this IKrlFile file)
        {
            if (file == null) throw new ArgumentNullException("file");
            using (var sha1Managed = new SHA1Managed())
            {
                using (var stream = file.OpenRead())
                {
                    var hash = sha1Managed.ComputeHash(stream);
                    // Each byte becomes two lowercase hex digits, so the 20-byte SHA-1 hash gives
                    // a 40-character string.
                    var stringBuilder = new StringBuilder(hash.Length * 2);
                    foreach (var b in hash)
                    {
                        stringBuilder.Append(b.ToString("x2"));
                    }
                    return stringBuilder.ToString();
                }
            }
        }

        /// <summary>
        /// Moves a directory an all of its contents to the destination path.
        /// </summary>
        /// <param name="directory">The directory.</param>
        /// <param name="destinationPath">The destination path.</param>
        public static void Move([NotNull] this IKrlDirectory directory, string destinationPath)
        {
            if (directory == null) throw new ArgumentNullException("directory");
            var fileSystem = directory.GetRoot();

            var destinationDir = fileSystem.GetDirectory(destinationPath);
            // An existing destination throws an IOException before anything is created or moved,
            // so contents are never merged into it.
            if (destinationDir != null)
            {
                throw new IOException($@"Specified destination directory {destinationPath} already exists.");
            }

            destinationDir = fileSystem.CreateDirectory(destinationPath);
            // ToArray takes a snapshot, because each Move takes an item out of this directory
            // while the loop is still walking its contents.
            foreach (var file in directory.Files.ToArray())
            {
                file.Move($@"{destinationDir.FullPath}/{file.Name}");
            }
            foreach (var subDir in directory.Directories.ToArray())
            {
                // Subdirectories go through this same method recursively, so each one creates its
                // own destination and deletes its own source.
                subDir.Move($@"{destinationDir.FullPath}/{subDir.Name}");
            }
            // The source is deleted only after all its files and subdirectories have been moved
            // out of it.
            directory.Delete();
        }

        /// <summary>
        /// Removes the specified file system for model management. All synchronous and asynchronous model requests are blocked until all current compile processes have finished.
        /// </summary>
        public static bool Remove([NotNull] this IKrlModelManager krlModelManager, [NotNull] IKrlFileSystem fileSystem)
        {
            if (krlModelManager == null) throw new ArgumentNullException("krlModelManager");
            if (fileSystem == null) throw new ArgumentNullException("fileSystem");
            return krlModelManager.Remove(fileSystem.Id);
        }

        /// <summary>
        /// Renames a file.
        /// </summary>
        /// <param name="file">The file which has to be renamed.</param>
        /// <param name="newName">The new name.</param>
        public static void Rename([NotNull] this IKrlFile file, string newName)
        {
            if (file == null) throw new ArgumentNullException("file");
            // Rename is a Move within the same parent directory, so the file keeps its place and
            // changes only its name.
            file.Move(file.Parent.FullPath + "/" + newName);
        }

        /// <summary>
        /// Sets the content of a file.
        /// </summary>
        public static void SetKrl([NotNull] this IKrlFile file, string content)
        {
            if (file == null) throw new ArgumentNullException("file");
            // The text is written in Encoding.Default, the system ANSI code page. Disposing the
            // writer also closes the stream returned by OpenWrite.
            using (var stream = new StreamWriter(file.OpenWrite(), Encoding.Default))
            {
                stream.Write(content);
            }
        }

        /// <summary>
        /// Returns the $CONFIG.DAT of the file system.
        /// </summary>
        /// <param name="fileSystem">The file system.</param>
        /// <returns>The $CONFIG.DAT in the file system.</returns>
        public static IKrlFile GetConfigDat([NotNull] this IKrlFileSystem fileSystem)
        {
            if (fileSystem == null) throw new ArgumentNullException("fileSystem");
            // Searches the whole tree with a case-insensitive suffix match and returns null when
            // nothing matches. Any path ending in R1\SYSTEM\$CONFIG.DAT qualifies, at any depth.
            return fileSystem.Root.GetAllFiles().FirstOrDefault(m => m.FullPath.EndsWith(@"R1\SYSTEM\$CONFIG.DAT", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Returns the $MACHINE.DAT of the file system.
        /// </summary>
        /// <param name="fileSystem">The file system.</param>
        /// <returns>The $MACHINE.DAT in the file system.</returns>
        public static IKrlFile GetMachineDat([NotNull] this IKrlFileSystem fileSystem)
        {
            if (fileSystem == null) throw new ArgumentNullException("fileSystem");
            // Same search as GetConfigDat, with the R1\MADA suffix.
            return fileSystem.Root.GetAllFiles().FirstOrDefault(m => m.FullPath.EndsWith(@"R1\MADA\$MACHINE.DAT", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Returns the $ROBCOR.DAT of the file system.
        /// </summary>
        /// <param name="fileSystem">The file system.</param>
        /// <returns>The $ROBCOR.DAT in the file system.</returns>
        public static IKrlFile GetRobcorDat([NotNull] this IKrlFileSystem fileSystem)
        {
            if (fileSystem == null) throw new ArgumentNullException("fileSystem");
            // Same search as GetConfigDat, with the R1\MADA suffix.
            return fileSystem.Root.GetAllFiles().FirstOrDefault(m => m.FullPath.EndsWith(@"R1\MADA\$ROBCOR.DAT", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Returns the GLOBAL_POINTS.DAT of the file system.
        /// </summary>
        /// <param name="fileSystem">The file system.</param>
        /// <returns>The GLOBAL_POINTS.DAT in the file system.</returns>
        public static IKrlFile GetGlobalPoints([NotNull] this IKrlFileSystem fileSystem)
        {
            if (fileSystem == null) throw new ArgumentNullException("fileSystem");
            // Same search as GetConfigDat, with the R1\SYSTEM suffix.
            return fileSystem.Root.GetAllFiles().FirstOrDefault(m => m.FullPath.EndsWith(@"R1\SYSTEM\GLOBAL_POINTS.DAT", StringComparison.OrdinalIgnoreCase));
        }
    }
}
