/*
 * Copies and moves files and folders for the repository tree, asks the user through an IMessageBox
 * before overwriting, and refuses to paste a folder into itself or its own subtree. The public
 * Copy and Move loop over the items, send each to a directory or file helper, and translate the
 * control-flow exceptions. Cancel stops the remaining items, a subtree paste shows an error, and
 * any other exception is wrapped in FileOperationException naming the failing item. Path helpers
 * compare paths without regard to case after trimming trailing separators, and a name checksum
 * lets callers detect changes among a folder's children.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using BelneVel.CoreUtil.IO;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.Properties;
using BelneVel.WorkOnline.View;

namespace BelneVel.WorkOnline.FileOperationsUtil
{
    public static class FileOperation
    {
        /// <summary>
        /// GetChildrenNameChecksum returns this for a folder with no files or subfolders; it
        /// contains '#' characters, so it can never equal a numeric hash string.
        /// </summary>
        public const string EmptyFolderChecksum = "###_EMPTY_FOLDER_CHECKSUM_###";
        /// <summary>
        /// Dot and control characters 1 to 31 are rejected anywhere in a folder name, along with
        /// quote, angle brackets, pipe and NUL.
        /// </summary>
        private static readonly char[] InvalidPathChars = {'\"', '.', '<', '>', '|', '\0',
            (char) 001, (char) 002, (char) 003, (char) 004, (char) 005, (char) 006, (char) 007, (char) 8,
            '\t', '\n', (char) 11, (char) 12, '\r', (char) 14, (char) 15, (char) 16, (char) 17, (char) 18,
            (char) 19, (char) 20, (char) 21, (char) 22, (char) 23, (char) 24, (char) 25, (char) 26, (char) 27, (char) 28, (char) 29, (char) 30, (char) 31};

        /// <summary>
        /// Compares given paths.
        /// </summary>
        public static bool AreEqual(string path1, string path2)
        {
            // Both sides are lowercased with the invariant culture and stripped of trailing
            // separators, so C:\A\ and c:\a compare equal.
            string path1Lower = Normalize.ToLower(path1);
            string path2Lower = Normalize.ToLower(path2);

            return path1Lower.Equals(path2Lower);
        }

        /// <summary>
        /// Creates a copy of the given files and folders.
        /// </summary>
        /// <param name="destination">Destination directory.</param>
        /// <param name="toCopy">Source paths which will be copied.</param>
        public static void Copy(string destination, IEnumerable<string> toCopy, IMessageBox messageBox)
        {
            // Tracks the item in progress so a wrapped exception names the path that failed; items
            // copied before a cancel or error stay copied.
            var source = string.Empty;
            try
            {
                foreach (var current in toCopy)
                {
                    source = current;
                    Copy(destination, messageBox, source);
                }
            }
            catch (CopyCancelledException)
            {
            }
            catch (RepositoryTreePasteException)
            {
                // A subtree paste leaves the loop, so the remaining items are not copied, and only
                // an error message is shown.
                messageBox.Show(Resources.DirectoryIsSubFolder, MessageType.Error);
            }
            catch (Exception ex)
            {
                throw new FileOperationException(source, FileOperationException.OperationType.Copy, ex.Message, ex);
            }
        }
        private static void Copy(string destination, IMessageBox messageBox, string currentPath)
        {

            // Rejects a destination equal to or inside the source: copying C:\a into C:\a\b would
            // make the copy contain itself.
            if (EqualsOrStartsWith(destination, currentPath))
                throw new RepositoryTreePasteException("Destination directory is subfolder of the source directory.");
            // Directories are checked first; a path that is neither a directory nor a file raises
            // FileNotFoundException, which the public Copy wraps.
            if (Directory.Exists(currentPath))
                CopyDirectoryHelper(destination, messageBox, currentPath);
            else if (File.Exists(currentPath))
                CopyFileHelper(destination, messageBox, currentPath);
            else
                throw new FileNotFoundException();

        }

        private static void CopyDirectoryHelper(string destination, IMessageBox messageBox, string currentPath)
        {
            // Checks the source folder and every subfolder name; on failure only this item is
            // skipped and the loop in Copy continues.
            if(!IsDirectoryNameValid(currentPath, true))
            {
                messageBox.Show(string.Format(global::BelneVel.WorkOnline.Properties.Resources.DirectoryNameInvalid), "WorkVisual", MessageType.Error);
                return;
            }
            try
            {
            var directoryName = Path.Combine(destination, System.IO.Path.GetFileName(currentPath));

            if (Directory.Exists(directoryName))
            {
                // Yes copies into the existing folder, No skips this item, and Cancel throws to
                // stop all remaining items.
                MessageResult dialogResult = messageBox.Show(string.Format(global::BelneVel.WorkOnline.Properties.Resources.FolderAlreadyExistsAndOverwrite), "WorkVisual", MessageType.Question, MessageButton.YesNoCancel);
                if (dialogResult == MessageResult.Yes)
                    BelneVel.CoreUtil.IO.FileSystem.CopyDirectory(currentPath, directoryName);
                else if (dialogResult == MessageResult.Cancel)
                    throw new CopyCancelledException();
            }
            else
                BelneVel.CoreUtil.IO.FileSystem.CopyDirectory(currentPath, directoryName);
            }
            catch (PathTooLongException)
            {
                // A too-long path is reported and only this item is skipped.
                messageBox.Show(string.Format(global::BelneVel.WorkOnline.Properties.Resources.CantCopyPathTooLong), MessageType.Error);
            }
        }

        private static void CopyFileHelper(string destination, IMessageBox messageBox, string currentPath)
        {
            var name = System.IO.Path.GetFileName(currentPath);
            var fileName = Path.Combine(destination, name);

            if (File.Exists(fileName))
            {
                // True when a file is copied into its own folder; a free copy name is chosen
                // instead of prompting, so the source is never overwritten by itself.
                if (string.Equals(currentPath, fileName, StringComparison.CurrentCultureIgnoreCase))
                {
                    fileName = FindFreeFileName(destination, System.IO.Path.GetFileNameWithoutExtension(currentPath), System.IO.Path.GetExtension(currentPath));
                    File.Copy(currentPath, fileName);
                }
                else
                {
                    // Cancel stops all remaining items, Yes overwrites, and No keeps the existing
                    // file and moves on.
                    MessageResult dialogResult = messageBox.Show(
                        string.Format(Resources.FileAlreadyExistsAndOverwrite, System.IO.Path.GetFileName(currentPath)), null, MessageType.Question, MessageButton.YesNoCancel);

                    if (dialogResult == MessageResult.Cancel)
                    {
                        throw new CopyCancelledException();
                    }

                    if (dialogResult == MessageResult.Yes)
                    {
                        File.Copy(currentPath, fileName, true);
                    }
                }
            }
            else
            {
                File.Copy(currentPath, fileName);
            }
        }

        /// <summary>
        /// True if the path is equal to or starts with the candidate.
        /// </summary>
        public static bool EqualsOrStartsWith(string path, string candidate)
        {
            string path1Lower = Normalize.ToLower(path);
            string path2Lower = Normalize.ToLower(candidate);

            // The appended separator keeps sibling names apart: c:\ab does not start with c:\a\,
            // so it is not treated as inside c:\a.
            return path1Lower.Equals(path2Lower) || path1Lower.StartsWith(string.Format("{0}{1}", path2Lower, Path.DirectorySeparatorChar));
        }

        private static string FindFreeFileName(string directory, string name, string extension)
        {
            // Numbering starts at 2 because the first attempt carries no number.
            var index = 2;

            // With name a, extension .txt and the localized Copy text written as Copy, this tries
            // a - Copy.txt, then a - Copy (2).txt, a - Copy (3).txt and so on until a name is
            // unused.
            var newFileName = String.Concat(name, " - ", Resources.Copy, extension);
            while (File.Exists(Path.Combine(directory, newFileName)))
            {
                newFileName = String.Concat(name, " - ", Resources.Copy, " (" + index + ")", extension);
                index++;
            }

            return Path.Combine(directory, newFileName);
        }

        public static int GetPathLevel(string entry)
        {
            // Counts backslashes after trimming trailing ones: C:\a\b\ becomes C:\a\b and yields
            // 2.
            return entry.TrimEnd(new[] { '\\' }).Count((char u) => u == '\\');
        }

        internal static string GetChildrenNameChecksum(IDirectory directory)
        {
            // The prefixes tell a file from a folder of the same name, and sorting makes the
            // result independent of enumeration order.
            List<string> childrenInfo = new List<string>();
            childrenInfo.AddRange(directory.GetFiles().Select(u => string.Format("File:{0}", u.Name)));
            childrenInfo.AddRange(directory.GetDirectories().Select(u => string.Format("Dir:{0}", u.Name)));
            childrenInfo.Sort();
            if (childrenInfo.Count == 0)
            {
                return EmptyFolderChecksum;
            }

            StringBuilder builder = new StringBuilder();
            childrenInfo.ForEach(entry =>
            {
                builder.Append(entry).Append(';');
            });
                    
            // Hashes the joined names, such as Dir:x;File:y;, so the value normally changes when
            // children are added, removed or renamed, but not when file contents or deeper levels
            // change.
            return builder.ToString().GetHashCode().ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Checks whether the given files can be dropped into the folder.
        /// </summary>
        /// <param name="dropPath"></param>
        /// <param name="files"></param>
        public static bool IsDropAllowed(string dropPath, string[] files)
        {
            // A single item dropped onto itself or into its own subtree is refused; this subtree
            // check applies only when exactly one item is dropped.
            if (files.Length == 1 && FileOperation.EqualsOrStartsWith(dropPath, files[0]))
            {
                return false;
            }

            // A drop is also refused when any item already sits directly in the drop folder, for
            // example dropping C:\a\x.txt onto C:\a.
            return
                !files.Any(
                    f =>
                        FileOperation.IsParent(dropPath, f));
        }

        public static bool IsParent(string parentCandidate, string childCandidate)
        {
            string parentPath = Normalize.ToLower(parentCandidate);
            // Compares the child's containing folder, lowercased and stripped of trailing
            // separators, with the candidate parent, ignoring case.
            string childParentPath = Normalize.ToLower(Path.GetDirectoryName(childCandidate));
            childParentPath = childParentPath != null ? Normalize.Path(childParentPath) : childParentPath;

            return Normalize.ArePathsEqual(parentPath, childParentPath);
        }

        internal static bool IsDirectoryNameValid(string path, bool inludeFolders)
        {
            IEnumerable<string> folders = null;
            if (inludeFolders)
            {
                // Lists every nested subfolder recursively and adds the path itself, so one bad
                // name anywhere in the tree fails the whole folder.
                folders = Directory.GetDirectories(path, "*", SearchOption.AllDirectories);

                List<string> fs = folders.ToList();
                fs.Add(path);

                folders = fs;
            }
            else
            {
                folders = new[] {path};
            }

            // A '.' anywhere in a folder name also fails, so names with dots are always rejected.
            return folders.Select(folder => Path.GetFileName(folder.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)).IndexOfAny(InvalidPathChars) < 0).All(result => result == true);
        }

        /// <summary>
        /// Moves given file or directory to destination.
        /// </summary>
        /// <returns>True if opeartion was cancelled, otherwise false.</returns>
        public static bool Move(string destination, IEnumerable<string> toMove, IMessageBox messageBox)
        {
            string source = "";

            try
            {
                foreach (var current in toMove)
                {
                    source = current;
                    Move(destination, current, messageBox);
                }
            }
            catch (PathTooLongException)
            {
                messageBox.Show(Resources.CantCopyPathTooLong, MessageType.Error);
            }
            catch (CopyCancelledException)
            {
                // Cancel is the only case that returns true; a too-long path or a subtree paste is
                // shown to the user, stops the remaining items and returns false.
                return true;
            }
            catch (RepositoryTreePasteException)
            {
                messageBox.Show(Resources.DirectoryIsSubFolder, MessageType.Error);
            }
            catch (Exception ex)
            {
                throw new FileOperationException(source, FileOperationException.OperationType.Move, ex.Message, ex);
            }

            return false;
        }

        private static void Move(string destination, string source, IMessageBox messageBox)
        {
            // A null entry is skipped instead of failing the whole move.
            if(source == null)
            {
                return;
            }

            if (EqualsOrStartsWith(destination, source))
                throw new RepositoryTreePasteException("Destination directory is subfolder of the source directory.");

            // A directory is moved only when no file exists at the same path; otherwise the file
            // branch handles it.
            if (Directory.Exists(source) && 
                !File.Exists(source))
                MoveDirectoryHelper(destination, messageBox, source);
            else if (File.Exists(source))
                MoveFileHelper(destination, messageBox, source);
            else
                throw new FileNotFoundException(destination);
        }

        private static void MoveDirectoryHelper(string destination, IMessageBox messageBox, string source)
        {
            if (!IsDirectoryNameValid(source, true))
            {
                messageBox.Show(string.Format(global::BelneVel.WorkOnline.Properties.Resources.DirectoryNameInvalid), "WorkVisual", MessageType.Error);
                return;
            }

            string current = System.IO.Path.GetFileName(source);
            string targetDirectory = Path.Combine(destination, current);
            // If the target exists and the user declines, only this item is skipped; this prompt
            // has no Cancel, so the remaining items continue.
            if (Directory.Exists(targetDirectory) && !messageBox.Show(string.Format(global::BelneVel.WorkOnline.Properties.Resources.FolderAlreadyExistsAndOverwrite, targetDirectory), MessageType.Question))
                return;

            // Moves by copying the whole tree and then deleting the source recursively, so the
            // source is removed only after the copy returns without throwing.
            BelneVel.CoreUtil.IO.FileSystem.CopyDirectory(source, targetDirectory);
            Directory.Delete(source, true);
        }

        private static void MoveFileHelper(string destination, IMessageBox messageBox, string fileOrDirectory)
        {
            var name = System.IO.Path.GetFileName(fileOrDirectory);
            var fileName = Path.Combine(destination, name);

            if (File.Exists(fileName))
            {
                var messageResult = messageBox.Show(
                    string.Format(Resources.FileAlreadyExistsAndOverwrite, System.IO.Path.GetFileName(fileOrDirectory)), null, MessageType.Question, MessageButton.YesNoCancel);

                if (messageResult == MessageResult.Cancel)
                {
                    throw new CopyCancelledException();
                }

                if (messageResult == MessageResult.Yes)
                {
                    // An overwrite is done as a copy with overwrite followed by deleting the
                    // source; answering No leaves both files in place.
                    File.Copy(fileOrDirectory, fileName, true);
                    File.Delete(fileOrDirectory);
                }
            }
            else
            {
                File.Move(fileOrDirectory, fileName);
            }
        }
    }
}
