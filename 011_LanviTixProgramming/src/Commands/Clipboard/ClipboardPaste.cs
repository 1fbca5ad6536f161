/*
 * Pastes clipboard items, both files and directories, into a KRL directory. StartExecute creates a
 * single-use instance and runs Paste on a thread-pool task, so the caller returns at once; a fault
 * is logged and shown in a message box on the UI dispatcher. Paste first turns every item into a
 * list of PasteAction records (CreatePlan through GetDirectoryActions, GetFileActions and
 * GetDirectoryChildActions), then asks once about ReplaceFile entries, then runs the actions in
 * list order. That order matters: deletions of cut sources come before the paste of the same item,
 * and each directory is ensured before its children are pasted into it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using Landalia.Logging;
using LanviTix.ProgrammingCore.Programs;
using BelneVel.Krl2;
using BelneVel.Krl2.Io;
using BelneVel.Krl2.Parsing;
using TelveVo.Create3D;
using Resources = LanviTix.Programming.Properties.Resources;

namespace LanviTix.Programming.Commands.Clipboard
{
    internal class ClipboardPaste
    {
        private static readonly ILogger Logger = LoggerFactory.GetLogger<ClipboardPaste>();

        /// <summary>
        /// Clipboard entries as handed to StartExecute; each one becomes zero or more plan actions
        /// in CreatePlan.
        /// </summary>
        private readonly ICollection<ClipboardIoItem> itemsToPaste;
        private readonly IKrlDirectory destinationDirectory;
        private readonly IMessageBoxService messageBoxService;
        private readonly IProgramManagerProvider programManagerProvider;
        private readonly IKrlFileSystem krlFileSystem;

        private ClipboardPaste(ICollection<ClipboardIoItem> itemsToPaste, IKrlDirectory destinationDirectory,
            IProgramManagerProvider programManagerProvider, IMessageBoxService messageBoxService)
        {
            this.itemsToPaste = itemsToPaste;
            this.destinationDirectory = destinationDirectory;
            this.messageBoxService = messageBoxService;
            this.programManagerProvider = programManagerProvider;

            // Every later lookup resolves paths from this file system's root, so the
            // DestinationDirectory strings stored in actions are full paths, not paths relative to
            // destinationDirectory.
            krlFileSystem = destinationDirectory.FileSystem;
        }

        /// <summary>
        /// Kinds of planned step; Paste dispatches on these, running PasteNewFile and ReplaceFile
        /// through the same PasteFile call.
        /// </summary>
        private enum PasteActionType
        {
            PasteNewFile,
            ReplaceFile,
            DuplicateFile,
            EnsureDirectory,
            DeleteOldFile,
            DeleteOldDirectory,
        }

        /// <summary>
        /// Immutable plan entry. Only the properties that its kind needs are set and the rest stay
        /// null; for example, ForEnsureDirectory fills Name and DestinationDirectory only, while
        /// ForDeleteOldFile fills SourceFile only.
        /// </summary>
        private class PasteAction
        {
            private PasteAction(PasteActionType actionType, string localPath, string name, string destinationDirectory,
                IKrlFile sourceFile, IKrlDirectory sourceDirectory)
            {
                ActionType = actionType;
                LocalPath = localPath;
                Name = name;
                DestinationDirectory = destinationDirectory;
                SourceFile = sourceFile;
                SourceDirectory = sourceDirectory;
            }

            public PasteActionType ActionType { get; }

            public string LocalPath { get; }

            public string Name { get; }

            public string DestinationDirectory { get; }

            public IKrlFile SourceFile { get; }

            public IKrlDirectory SourceDirectory { get; }

            public static PasteAction ForDeleteOldDirectory(IKrlDirectory sourceDirectory)
            {
                return new PasteAction(PasteActionType.DeleteOldDirectory, null, null, null, null, sourceDirectory);
            }

            public static PasteAction ForDeleteOldFile(IKrlFile sourceFile)
            {
                return new PasteAction(PasteActionType.DeleteOldFile, null, null, null, sourceFile, null);
            }

            public static PasteAction ForEnsureDirectory(string directoryName, string destinationDirectory)
            {
                return new PasteAction(PasteActionType.EnsureDirectory, null, directoryName, destinationDirectory, null,
                    null);
            }

            public static PasteAction ForPasteNewFile(string localPath, string destinationDirectory)
            {
                return new PasteAction(PasteActionType.PasteNewFile, localPath, null, destinationDirectory, null, null);
            }

            /// <summary>
            /// Name carries the new module name without an extension; DuplicateFile takes the
            /// extension from localPath.
            /// </summary>
            public static PasteAction ForDuplicateFile(string localPath, string duplicateModuleName,
                string destinationDirectory)
            {
                return new PasteAction(PasteActionType.DuplicateFile, localPath, duplicateModuleName, destinationDirectory, null,
                    null);
            }

            public override string ToString()
            {
                return string.Format(
                    @"ActionType: {0}, LocalPath: {1}, DestinationDirectory: {2}, SourceFile: {3}, SourceDirectory: {4}",
                    ActionType, LocalPath, DestinationDirectory, SourceFile, SourceDirectory);
            }
        }

        /// <summary>
        /// Returns as soon as the background task is queued; the caller cannot wait for the paste,
        /// and it only learns of failures through the error message box.
        /// </summary>
        public static void StartExecute(ICollection<ClipboardIoItem> itemsToPaste, IKrlDirectory destinationDirectory,
            IProgramManagerProvider programManagerProvider, IMessageBoxService messageBoxService)
        {
            var pasteHelper = new ClipboardPaste(itemsToPaste, destinationDirectory, programManagerProvider,
                messageBoxService);
            pasteHelper.StartPaste();
        }

        /// <summary>
        /// Reads a source file as text. For a seekable stream it detects the encoding, rewinds, and
        /// decodes the whole file with that encoding; otherwise StreamEncoding.ReadToEnd reads it
        /// directly.
        /// </summary>
        private static string GetKrl(string localPath)
        {
            using (var stream = File.OpenRead(localPath))
            {
                if (!stream.CanSeek)
                {
                    return StreamEncoding.ReadToEnd(stream);
                }

                var encoding = StreamEncoding.GetEncoding(stream);
                // Rewinds so that the reader starts at byte zero, whatever the encoding detection
                // has already read from the stream.
                stream.Seek(0, SeekOrigin.Begin);
                using (var sr = new StreamReader(stream, encoding))
                {
                    return sr.ReadToEnd();
                }
            }
        }

        private void StartPaste()
        {
            // The continuation runs only when Paste faults; on success nothing follows.
            // t.Exception is an AggregateException, and only its inner exception is passed on for
            // display.
            Task.Run(() => Paste()).ContinueWith(t =>
                {
                    HandleError(t.Exception?.InnerException);
                },
                TaskContinuationOptions.OnlyOnFaulted);
        }

        private void HandleError(Exception exception)
        {
            Logger.Error(@"Unhandled error on paste.", exception);
            // HandleError runs on a pool thread, so the message box is marshalled to the UI
            // thread; the text is the PasteError resource, a new line, and then the exception
            // message.
            Application.Current.Dispatcher.Invoke(
                () =>
                {
                    return messageBoxService.Show(Application.Current.MainWindow,
                    Resources.PasteError + Environment.NewLine + exception.Message, Resources.ErrorCaption,
                    MessageBoxButton.OK, MessageBoxImage.Error);
                }
            );
        }

        /// <summary>
        /// The whole plan is built before anything is changed. Execution is sequential, and an
        /// exception stops the remaining actions without undoing the ones already done; the
        /// exception reaches HandleError through the continuation in StartPaste.
        /// </summary>
        private void Paste()
        {
            var plan = CreatePlan();

            var actions = RequestForReplacements(plan);

            foreach (var action in actions)
            {
                switch (action.ActionType)
                {
                    case PasteActionType.PasteNewFile:
                    case PasteActionType.ReplaceFile:
                        PasteFile(action.LocalPath, action.DestinationDirectory);
                        break;

                    case PasteActionType.DuplicateFile:
                        DuplicateFile(action.LocalPath, action.Name, action.DestinationDirectory);
                        break;

                    case PasteActionType.EnsureDirectory:
                        EnsureDirectory(action.Name, action.DestinationDirectory);
                        break;

                    case PasteActionType.DeleteOldFile:
                        action.SourceFile.Delete();
                        break;

                    case PasteActionType.DeleteOldDirectory:
                        action.SourceDirectory.Delete();
                        break;

                    default:
                        // An unknown kind throws here, which ends the paste and is reported as a
                        // paste error.
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Handle paste files that exist on destination directory. Or if there are not files that the same name on destination directory then the old plan is return. 
        /// </summary>
        /// <param name="plan">List of paste action.</param>
        /// <returns>List Of <see cref="PasteAction"/></returns>
        private IList<PasteAction> RequestForReplacements(IList<PasteAction> plan)
        {
            // With no ReplaceFile entries the plan is returned unchanged and no question is asked.
            var filesToReplace = plan.Where(a => a.ActionType == PasteActionType.ReplaceFile).ToList();

            if (filesToReplace.Count == 0)
            {
                return plan;
            }
            
            switch (ShowReplaceMessage(filesToReplace))
            {
                case MessageBoxResult.Yes:
                    return plan;
                case MessageBoxResult.No:
                    // No keeps every other action and drops only the replacements.
                    return new List<PasteAction>( plan.Where(a => a.ActionType != PasteActionType.ReplaceFile));
                default:
                    // Cancel, or any other result such as closing the box, yields an empty plan,
                    // so nothing at all is pasted.
                    return new List<PasteAction>(0);
            }
        }

        /// <summary>
        /// Lists bare file names when every replacement targets the same directory (compared
        /// case-insensitively), and directory-qualified paths otherwise. Up to 8 names go one per
        /// line; 9 or more are joined with ", " to keep the box short. The box defaults to Yes and
        /// is shown through the dispatcher because this runs on the paste task.
        /// </summary>
        private MessageBoxResult ShowReplaceMessage(IReadOnlyList<PasteAction> filesToReplace)
        {
            List<string> files;
            // Index 0 exists here because RequestForReplacements returns early when the list is
            // empty.
            if (filesToReplace.All(a => a.DestinationDirectory.Equals(filesToReplace[0].DestinationDirectory, StringComparison.InvariantCultureIgnoreCase)))
            {
                files = new List<string>(filesToReplace.Select(a => Path.GetFileName(a.LocalPath)));
            }
            else
            {
                files = new List<string>(filesToReplace.Select(a => Path.Combine(a.DestinationDirectory, Path.GetFileName(a.LocalPath))));
            }

            string fileNames;
            if (files.Count <= 8)
            {
                fileNames = string.Join(Environment.NewLine, files);
            }
            else
            {
                fileNames = string.Join(@", ", files);
            }
            var message = string.Format(Resources.QuestionDuplicatesWithFiles,
                Environment.NewLine + Environment.NewLine + fileNames + Environment.NewLine + Environment.NewLine);
            var caption = Resources.CopyFiles;
            return Application.Current.Dispatcher.Invoke(() =>
            {
                return messageBoxService.Show(Application.Current.MainWindow, message, caption,
                                        MessageBoxButton.YesNoCancel, MessageBoxImage.Question,
                                        MessageBoxResult.Yes);

            });
        }

        private IList<PasteAction> CreatePlan()
        {
            // The capacity allows for a delete plus a paste per item; directories add more and the
            // list grows as needed.
            var plan = new List<PasteAction>(itemsToPaste.Count * 2);

            foreach (var itemToPaste in itemsToPaste)
            {
                if (itemToPaste.IsDirectory)
                {
                    // The as cast yields null when the clipboard item has no KRL directory behind
                    // it; with a null source no delete action is planned, even for a cut.
                    plan.AddRange(GetDirectoryActions(itemToPaste.LocalPath, itemToPaste.SimItem as IKrlDirectory,
                        destinationDirectory, itemToPaste.IsCutOut));
                }
                else
                {
                    plan.AddRange(GetFileActions(itemToPaste.LocalPath, itemToPaste.SimItem as IKrlFile,
                        destinationDirectory, 
                        itemToPaste.IsCutOut));
                }
            }

            return plan;
        }

        /// <summary>
        /// Three cases by name. If the destination has no directory of that name, the directory is
        /// created and filled; a cut whose source is the destination itself plans nothing. If the
        /// name exists and the source's parent is the destination, a copy goes to a new "-copy"
        /// style name with every module renamed, and a cut does nothing. Otherwise the content is
        /// merged into the existing directory of that name.
        /// </summary>
        private IEnumerable<PasteAction> GetDirectoryActions(string localPath, IKrlDirectory source, IKrlDirectory destination, bool isCutOut)
        {
            var name = Path.GetFileName(localPath);
            if (!destination.DirectoryExists(name))
            {
                if (isCutOut && source == destination)
                {
                    yield break;
                }

                if (isCutOut && source != null)
                {
                    // The old directory is deleted before the new one is built; the content is
                    // read later from localPath on disk, not from this source object.
                    yield return PasteAction.ForDeleteOldDirectory(source);
                }

                yield return PasteAction.ForEnsureDirectory(Path.GetFileName(localPath), destination.FullPath);

                foreach (var action in GetDirectoryChildActions(localPath,
                    Path.Combine(destination.FullPath, name), false, isCutOut))
                {
                    yield return action;
                }
            }
            else if (source != null && source.Parent == destination)
            {  
                if (isCutOut)
                {
                    yield break;
                }

                // For example, if the destination already holds "Progs", the copy is planned under
                // the name returned by GetDuplicateDirectoryName, with the CopyPostfix resource
                // appended after "Progs-".
                var newName = GetDuplicateDirectoryName(Path.GetFileName(localPath), destination);

                yield return PasteAction.ForEnsureDirectory(newName, destination.FullPath);

                foreach (var action in GetDirectoryChildActions(localPath,
                    Path.Combine(destination.FullPath, newName),
                    true, false))
                {
                    yield return action;
                }
            }
            else
            {
                // Merge case: EnsureDirectory below finds the directory already present and leaves
                // it as is, so files are added into the existing directory.
                if (isCutOut && source != null)
                {
                    yield return PasteAction.ForDeleteOldDirectory(source);
                }

                yield return PasteAction.ForEnsureDirectory(Path.GetFileName(localPath), destination.FullPath);

                foreach (var action in GetDirectoryChildActions(localPath,
                    Path.Combine(destination.FullPath, name), false, isCutOut))
                {
                    yield return action;
                }
            }
        }

        /// <summary>
        /// Walks the local disk directory depth-first, planning its KRL files first and then each
        /// subdirectory, which is ensured before its own contents. Files that are not KRL files are
        /// skipped. isDuplicate forces renamed copies for every file in the tree.
        /// </summary>
        private IEnumerable<PasteAction> GetDirectoryChildActions(string localPath, string destinationPath,
            bool isDuplicate, bool isCutOff)
        {
            // foreach file
            foreach (var file in Directory.GetFiles(localPath))
            {
                if (file.IsKrlFile())
                {
                    var name = Path.GetFileName(file);
                    // The clash check scans every file under the root, not only the destination,
                    // and compares names case-sensitively. It sees the file system as it is at
                    // planning time, before any action in this plan has run.
                    var hasFile = krlFileSystem.Root.GetAllFiles().Any(x => string.Equals(x.Name, name));
                    if (isDuplicate)
                    {
                        yield return PasteAction.ForDuplicateFile(file,
                            GetDuplicateModuleName(Path.GetFileNameWithoutExtension(file)),
                            destinationPath);
                    }
                    else if (hasFile && isCutOff)
                    {
                        // A cut keeps the module name even though it already exists; PasteFile
                        // overwrites the file if it sits in the target directory and creates it
                        // otherwise.
                        yield return PasteAction.ForPasteNewFile(file, destinationPath);
                    }
                    else if (hasFile)
                    {
                        // A copy that clashes becomes a renamed duplicate, such as Weld.src
                        // becoming Weld_2.src when Weld_2 is still free.
                        yield return PasteAction.ForDuplicateFile(file,
                            GetDuplicateModuleName(Path.GetFileNameWithoutExtension(file)),
                            destinationPath);
                    }
                    else
                    {
                        yield return PasteAction.ForPasteNewFile(file, destinationPath);
                    }
                }
            }

            // foreach sub directory
            foreach (var directory in Directory.GetDirectories(localPath))
            {
                yield return PasteAction.ForEnsureDirectory(Path.GetFileName(directory), destinationPath);

                foreach (var action in GetDirectoryChildActions(directory,
                    Path.Combine(destinationPath, Path.GetFileName(directory)), isDuplicate, isCutOff))
                {
                    yield return action;
                }
            }
        }

        /// <summary>
        /// Plans one file. A name that is new anywhere under the root is pasted as is, after
        /// deleting a cut source. A clashing cut back into its own directory does nothing. A
        /// clashing cut elsewhere deletes the source and then pastes it under its own name. A
        /// clashing copy becomes a duplicate with a new module name.
        /// </summary>
        private IEnumerable<PasteAction> GetFileActions(string localPath, IKrlFile source, IKrlDirectory destination, bool isCutOut)
        {
            if (!localPath.IsKrlFile())
            {
                yield break;
            }

            // even file from sim system share can copied by windows, so we use IKrlFile and localPath
            var fileName = source == null ? Path.GetFileName(localPath) : source.Name;
            // The name is matched case-sensitively against all files under the root, so a module
            // name used in any directory counts as a clash.
            var fileExists = destination.GetRoot().GetAllFiles().Any(x => string.Equals(x.Name, fileName));

            if (!fileExists)
            {
                if (isCutOut && source != null)
                {
                    yield return PasteAction.ForDeleteOldFile(source);
                }

                yield return PasteAction.ForPasteNewFile(localPath, destination.FullPath);
                yield break;
            }

            // if source and destination same and cut operation, no action needed, file is already there and not to be deleted
            if (isCutOut && source?.Parent.FullPath == destination.FullPath)
            {
                yield break;
            }

            if (isCutOut)
            {
                if (source != null)
                {
                    yield return PasteAction.ForDeleteOldFile(source);
                }

                yield return PasteAction.ForPasteNewFile(localPath, destination.FullPath);

                yield break;
            }

            yield return PasteAction.ForDuplicateFile(localPath,
                GetDuplicateModuleName(Path.GetFileNameWithoutExtension(localPath)),
                destination.FullPath);
        }

        /// <summary>
        /// Finds the target directory from the root, creating it if it is absent. It reuses a file
        /// of the same name in that directory or creates a new one, then copies the source bytes
        /// unchanged, with no decoding or module renaming.
        /// </summary>
        private void PasteFile(string localPath, string destinationDir)
        {
            var destinationKrlDir = krlFileSystem.Root.DirectoryExists(destinationDir)
                ? krlFileSystem.Root.GetDirectory(destinationDir)
                : krlFileSystem.Root.CreateDirectory(destinationDir);
            var fileName = Path.GetFileName(localPath);
            var file = destinationKrlDir.GetFile(fileName);
            if (file != null)
            {
                var managedProgram = programManagerProvider.GetManagedProgram(file);
                // Only an existing file that is out of sync is synchronised before its content is
                // overwritten.
                if (managedProgram.SynchronizationState == SynchronizationState.KrlOutOfSync)
                {
                    // make the overwritten file consistent to remove the change protection flag in simulation
                    managedProgram.Synchronize();
                }
            }

            if (file == null)
            {
                file = destinationKrlDir.CreateFile(fileName);
            }

            using (var localFileStream = File.OpenRead(localPath))
            using (var stream = file.OpenWrite())
            {
                localFileStream.CopyTo(stream);
            }
        }

        /// <summary>
        /// Writes a renamed copy. The file name is the module name plus the source's extension (for
        /// example Weld_2 + ".src"), and the content is decoded text whose DEF name has been
        /// replaced, stored through SetKrl rather than as raw bytes.
        /// </summary>
        private void DuplicateFile(string localPath, string moduleName, string destinationDir)
        {
            var destinationKrlDir = krlFileSystem.Root.DirectoryExists(destinationDir)
                ? krlFileSystem.Root.GetDirectory(destinationDir)
                : krlFileSystem.Root.CreateDirectory(destinationDir);
            var fileName = moduleName + Path.GetExtension(localPath);
            var file = destinationKrlDir.CreateFile(fileName);
            var krl = GetKrl(localPath);
            krl = ReplaceModuleName(krl, moduleName);
            file.SetKrl(krl);
        }

        /// <summary>
        /// Splices moduleName over the "Name" group of the first DefLine match only; any later
        /// mention of the old name stays unchanged. If nothing matches, the text is returned
        /// untouched. For example, if the group covers "Weld" in "DEF Weld()", the result is "DEF
        /// Weld_2()".
        /// </summary>
        private string ReplaceModuleName(string krl, string moduleName)
        {
            var m = KrlRegex.DefLine.Match(krl);
            if (m.Success)
            {
                var nameGroup = m.Groups[@"Name"];
                return krl.Substring(0, nameGroup.Index)
                       + moduleName
                       + krl.Substring(nameGroup.Index + nameGroup.Length);
            }

            return krl;
        }

        /// <summary>
        /// Idempotent: an existing directory is left alone, which is what allows merges and
        /// repeated ensures of the same path within one plan.
        /// </summary>
        private void EnsureDirectory(string name, string destinationDir)
        {
            var path = Path.Combine(destinationDir, name);
            if (!krlFileSystem.Root.DirectoryExists(path))
            {
                krlFileSystem.Root.CreateDirectory(path);
            }
        }

        /// <summary>
        /// Collects the base names of every file under the root into a case-insensitive set, so
        /// Weld.src and Weld.dat together block the single name "Weld". Suffixes start at 2. Trace
        /// with Weld and Weld_2 present: the first candidate is Weld_2, which is taken; the loop
        /// builds Weld_2 again and sets i to 3, then builds Weld_3, which is free and is returned.
        /// </summary>
        private string GetDuplicateModuleName(string name)
        {
            var existingNames = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
            foreach (var existingFile in krlFileSystem.Root.GetAllFiles())
            {
                var fileName = Path.GetFileNameWithoutExtension(existingFile.Name);
                if (!existingNames.Contains(fileName))
                {
                    existingNames.Add(fileName);
                }
            }

            var i = 2;
            var newName = string.Format(@"{0}_{1}", name, i);
            while (existingNames.Contains(newName))
            {
                newName = string.Format(@"{0}_{1}", name, i);
                i++;
            }

            return newName;
        }

        /// <summary>
        /// Only the destination directory is checked, not the whole tree. With postfix P, the first
        /// candidate is "name-P", then "name-P2", "name-P3" and so on until one is free.
        /// </summary>
        private string GetDuplicateDirectoryName(string name, IKrlDirectory destinationDir)
        {
            var i = 2;
            var result = name + @"-" + Resources.CopyPostfix;
            while (destinationDir.DirectoryExists(result))
            {
                result = string.Format(@"{0}-{1}{2}", name, Resources.CopyPostfix, i);
                i++;
            }
            return result;
        }
    }
}
