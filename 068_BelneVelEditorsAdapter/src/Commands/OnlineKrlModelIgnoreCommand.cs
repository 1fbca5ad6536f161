using System.Collections.Generic;
using System.IO;
using System.Linq;
using Syritia.Components;
using Syritia.UIFramework;
using BelneVel.EditorsAdapter.Common.Commands;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Common.Refactoring;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;
using JetBrains.Annotations;

namespace BelneVel.EditorsAdapter.Commands
{
    public class OnlineKrlModelIgnoreCommand : TextEditorCommand
    {
        public OnlineKrlModelIgnoreCommand([NotNull] IUIFramework2 uiFramework2,
            [NotNull] IRefactoringManager refactoringManager,
            [NotNull] IFileAccess fileAccess)
            : base(uiFramework2)
        {
            RefactoringManager = refactoringManager;
            FileAccess = fileAccess;
            OriginalName = "KrlEditor.OnlineKrlModelIgnore";
        }

        private IFileAccess FileAccess { get; }

        private IRefactoringManager RefactoringManager { get; }

        /// <summary>
        /// Any() stops at the first candidate. Even so, a selected directory is walked depth-first
        /// each time the state is queried, until one KRL file turns up.
        /// </summary>
        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            if (GetKrlFilesToExclude(parameters).Any())
            {
                return CommandStates.Enabled;
            }

            return CommandStates.Disabled;
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            // Candidates are materialized once, so the selection walk is not repeated while the
            // changes are computed.
            FileInfo[] externalFiles = GetKrlFilesToExclude(parameters).ToArray();
            var changes = ComputeChanges(externalFiles).ToList();

            RefactoringManager.MakeChanges(changes, true);
            // The editor reparses so it reflects the inserted or replaced parameter line. When no
            // editor is current, nothing happens.
            CurrentEditor?.Reparse();
        }

        /// <summary>
        /// A null parameter means the file had none, so the line goes in at index 0, ahead of the
        /// existing text. Otherwise the line at the parameter's LineNumber is overwritten.
        /// </summary>
        private ChangeBase ComputeChange(string filePath, KrlModelIgnoreParameter parameter)
        {
            if (parameter == null)
            {
                // There is no parameter defined, add it
                return new InsertLineChange(filePath, 0, "&PARAM KRL_MODEL_IGNORE=TRUE", true);
            }
            // Replace existing parameter
            return new ReplaceLineChange(filePath, parameter.LineNumber, "&PARAM KRL_MODEL_IGNORE=TRUE", true);
        }

        private IEnumerable<ChangeBase> ComputeChanges(FileInfo[] externalFiles)
        {
            foreach (var externalFile in externalFiles)
            {
                string path = externalFile.FullName;
                if (MustBeChanged(path, out KrlModelIgnoreParameter parameter))
                {
                    ChangeBase change = ComputeChange(path, parameter);
                    if (change != null)
                    {
                        yield return change;
                    }
                }
            }
        }

        /// <summary>
        /// Traversal is depth-first: files from all subfolders come before the folder's own files.
        /// Each KRL file is passed through TryGetExternalFiles before being yielded.
        /// </summary>
        private IEnumerable<FileInfo> GetExternalFiles(DirectoryInfo archiveFolder)
        {
            foreach (DirectoryInfo subFolder in archiveFolder.GetDirectories())
            {
                foreach (FileInfo file in GetExternalFiles(subFolder))
                {
                    yield return file;
                }
            }

            foreach (FileInfo archiveFile in archiveFolder.GetFiles().Where(x => x.FullName.IsKrlFile()))
            {
                if (TryGetExternalFiles(archiveFile, out FileInfo externalFile))
                {
                    yield return externalFile;
                }
            }
        }

        /// <summary>
        /// Selected directories are expanded first, and directly selected KRL files follow.
        /// Selected objects that are neither files nor directories are skipped.
        /// </summary>
        private IEnumerable<FileInfo> GetMultiSelectedFiles(ISelectedObject selectedObject)
        {
            foreach (DirectoryInfo archiveFolder in selectedObject.SelectedObjects.OfType<DirectoryInfo>())
            {
                foreach (FileInfo file in GetExternalFiles(archiveFolder))
                {
                    yield return file;
                }
            }

            foreach (FileInfo archiveFile in selectedObject.SelectedObjects.OfType<FileInfo>().Where(x => x.FullName.IsKrlFile()))
            {
                yield return archiveFile;
            }
        }

        /// <summary>
        /// A non-null SelectedObjects takes precedence over SelectedObject. An empty
        /// multi-selection therefore yields nothing, even if a single object is also set.
        /// </summary>
        private IEnumerable<FileInfo> GetSelectedExternalFiles(ISelectedObject selectedObject)
        {
            if (selectedObject.SelectedObjects != null)
            {
                return GetMultiSelectedFiles(selectedObject);
            }
            return GetKrlFileFromObject(selectedObject.SelectedObject);
        }

        /// <summary>
        /// With parameters present, the UI selection is ignored and each parameter is converted on
        /// its own. Items that are neither FileInfo nor DirectoryInfo add no files.
        /// </summary>
        private IEnumerable<FileInfo> GetKrlFilesToExclude(object[] parameters)
        {
            if (parameters == null || parameters.Length == 0)
            {
                if (UiFramework2.SelectedObject is ISelectedObject selectedObject)
                {
                    foreach (FileInfo externalFile in GetSelectedExternalFiles(selectedObject))
                    {
                        yield return externalFile;
                    }
                }
            }
            else
            {
                foreach (var item in parameters)
                {
                    foreach (FileInfo file in GetKrlFileFromObject(item))
                    {
                        yield return file;
                    }
                }
            }
        }

        /// <summary>
        /// A FileInfo is yielded only if it passes IsKrlFile. A DirectoryInfo is expanded
        /// recursively, and any other object, including null, yields nothing.
        /// </summary>
        private IEnumerable<FileInfo> GetKrlFileFromObject(object singleSelectedObject)
        {
            if (singleSelectedObject is FileInfo archiveFile)
            {
                if (archiveFile.FullName.IsKrlFile())
                {
                    yield return archiveFile;
                }
            }

            if (singleSelectedObject is DirectoryInfo archiveFolder)
            {
                foreach (FileInfo file in GetExternalFiles(archiveFolder))
                {
                    yield return file;
                }
            }
        }

        /// <summary>
        /// The result is true when no parameter is found, which leads to an insert, or when one is
        /// found but does not mark the module ignored, which leads to a replace. Files that are
        /// already ignored produce no change, so running the command again leaves them untouched.
        /// </summary>
        private bool MustBeChanged(string path, out KrlModelIgnoreParameter parameter)
        {
            return !KrlModelIgnoreParameter.TryGetKrlModelIgnoreParameter(FileAccess.GetText(path), out parameter) || !parameter.ModuleIgnored();
        }

        /// <summary>
        /// A new FileInfo is built for the same full path. A new expression cannot yield null, so
        /// this always returns true.
        /// </summary>
        private bool TryGetExternalFiles(FileInfo archiveFile, out FileInfo externalFile)
        {
            externalFile = new FileInfo(archiveFile.FullName);
            return externalFile != null;
        }
    }
}
