using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using ICSharpCode.AvalonEdit.Document;
using BelneVel.CoreUtil.Logging;
using BelneVel.Editors.Common.ContextActions;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Krl;
using BelneVel.Editors.Krl.Refactoring;
using BelneVel.Editors.Properties;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Editors.Common.Refactoring
{
    using Resources = BelneVel.Editors.Properties.Resources;
    /// <summary>
    /// Implements a refactoring manager to add refactoring capabilities to LANDALIA Editors.
    /// </summary>
    public class RefactoringManager : IRefactoringManager
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RefactoringManager"/> class.
        /// </summary>
        /// <param name="environment">The editor environment.</param>
        /// <param name="krlModelManager">The krl model manager.</param>
        /// <param name="fileAccess">Access to files.</param>
        public RefactoringManager(
            IEditorEnvironment environment,
            IKrlModelManager krlModelManager,
            IFileAccess fileAccess)
        {
            Environment = environment;
            KrlModelManager = krlModelManager;
            FileAccess = fileAccess;
        }

        /// <summary>
        /// Gets the current context of the current editor.
        /// </summary>
        /// <typeparam name="C">The type of the context.</typeparam>
        /// <returns>Returns the context cast to the specified type.</returns>
        public C CurrentContext<C>() where C : class, IRefactoringContext
        {
            // Null when no editor is current, and also when the editor's context is not a C.
            if (Environment.CurrentEditor == null)
            {
                return null;
            }

            return Environment.CurrentEditor.GetRefactoringContext() as C;
        }

        /// <summary>
        /// Makes changes to the file path specified in the base change.
        /// </summary>
        /// <param name="change">The change.</param>
        /// <returns>Returns the refactoring result.</returns>
        public RefactoringResult MakeChange(ChangeBase change)
        {
            // Not silent, so a file that is not open is opened in an editor.
            return this.MakeChange(change, false);
        }

        /// <summary>
        /// Make changes to file paths specified in the changes.
        /// </summary>
        /// <param name="changes">The changes.</param>
        /// <param name="silent">if set to <c>true</c> [silent].</param>
        /// <param name="sortChanges">if set to <c>true</c> [sort changes].</param>
        /// <param name="refocusCurrentEditor">if set to <c>true</c> [refocus current editor].</param>
        /// <returns>
        /// Returns the refactoring result.
        /// </returns>
        public RefactoringResult MakeChanges(IList<ChangeBase> changes, bool silent, bool sortChanges, bool refocusCurrentEditor)
        {
            // Null or empty input succeeds without touching any editor or file.
            if (changes == null || changes.Count == 0)
            {
                return RefactoringResult.Successful;
            }

            // Captured before the changes run, so the editor that was current on entry is the one
            // reactivated and focused below, whatever editors the changes open.
            LandaliaTextEditor activeEditor = this.Environment.CurrentEditor;
            this.PerformChanges(changes, silent, sortChanges);

            if (refocusCurrentEditor && activeEditor != null)
            {
                this.Environment.Activate(activeEditor);
                activeEditor.EnsureFocused();
            }

            // Always Successful here. Failures inside PerformChanges leave this method as
            // exceptions, not as an error message.
            return RefactoringResult.Successful;
        }

        /// <summary>
        /// Shows the dialog.
        /// </summary>
        /// <param name="dialog">The dialog.</param>
        /// <returns>
        /// Returns true if dialog was accepted, false otherwise.
        /// </returns>
        public bool? ShowDialog(System.Windows.Window dialog)
        {
            return this.Environment.ShowDialog(dialog);
        }

        /// <summary>
        /// Verifies the changes are valid and returns reasons for not applicable changes.
        /// </summary>
        /// <param name="changes">The changes.</param>
        /// <returns>
        /// Returns reasons for not applicable changes.
        /// </returns>
        public IList<ChangeDenyReason> VerifyChanges(IList<ChangeBase> changes)
        {
            var reasons = new List<ChangeDenyReason>();

            // Throws if changes is null. Each read-only change gets its own reason, so several
            // changes to one file yield several reasons.
            foreach (ChangeBase change in changes)
            {
                if (this.FileAccess.IsReadonly(change.FilePath))
                {
                    reasons.Add(new ChangeDenyReason(change, string.Format(Resources.InvalidChangeOnReadonlyFile, change.FilePath)));
                }
            }

            return reasons;
        }

        /// <summary>
        /// Creates a refactoring instance of the given type and context.
        /// </summary>
        /// <typeparam name="T">The refactoring to create.</typeparam>
        /// <typeparam name="C">The context of the refactoring to create.</typeparam>
        /// <returns>
        /// Returns an instance of the refactoring.
        /// </returns>
        public T CreateRefactoring<T, C>() where T : class, IRefactoring<C> where C : class, IRefactoringContext
        {
            Type refactoringType = typeof(T);

            // IsAssignableFrom is true when T is the listed interface or one of its base
            // interfaces. A concrete class as T matches nothing. If T matches several branches,
            // the first one wins.
            if (refactoringType.IsAssignableFrom(typeof(IToolRenameRefactoring)))
            {
                return new ToolRenameRefactoring(this) as T;
            }

            if (refactoringType.IsAssignableFrom(typeof(IBaseRenameRefactoring)))
            {
                return new BaseRenameRefactoring(this) as T;
            }

            if (refactoringType.IsAssignableFrom(typeof(IFunctionRenameRefactoring)))
            {
                return new FunctionRenameRefactoring(this) as T;
            }

            if (refactoringType.IsAssignableFrom(typeof(IPointRenameRefactoring)))
            {
                return new PointRenameRefactoring(this) as T;
            }

            if (refactoringType.IsAssignableFrom(typeof(IVariableRenameRefactoring)))
            {
                return new VariableRenameRefactoring(this) as T;
            }

            if (refactoringType.IsAssignableFrom(typeof(IReversePathRefactoring)))
            {
                return new ReversePathRefactoring(this) as T;
            }

            if (refactoringType.IsAssignableFrom(typeof(IMotionPasteRefactoring)))
            {
                return new MotionPasteRefactoring(this, this.Environment) as T;
            }

            if (refactoringType.IsAssignableFrom(typeof(IConvertToFunctionRefactoring)))
            {
                return new ConvertToFunctionRefactoring(this) as T;
            }

            if (refactoringType.IsAssignableFrom(typeof(IIntroduceParameterRefactoring)))
            {
                return new IntroduceParameterRefactoring(this) as T;
            }

            // Null for any T that no branch matches. The "as T" casts above also yield null when
            // the created instance is not a T.
            return null;
        }

        /// <summary>
        /// Shows an error in the current editor.
        /// </summary>
        /// <param name="message">The message.</param>
        public void ShowError(string message)
        {
            if (this.Environment.CurrentEditor == null)
            {
                // Requires a current editor, whereas CurrentContext returns null in that case.
                throw new InvalidOperationException("No current editor is set in environment.");
            }

            InsightMessage.ShowError(this.Environment.CurrentEditor.TextArea, message);
        }

        /// <summary>
        /// Make changes to file paths specified in the changes.
        /// </summary>
        /// <param name="changes">The changes.</param>
        /// <param name="silent">if set to <c>true</c> [silent].</param>
        /// <param name="sortChanges">if set to <c>true</c> [sort changes].</param>
        /// <returns>
        /// Returns the refactoring result.
        /// </returns>
        public RefactoringResult MakeChanges(IList<ChangeBase> changes, bool silent, bool sortChanges)
        {
            // The editor that was current on entry is reactivated and focused afterwards.
            return this.MakeChanges(changes, silent, sortChanges, true);
        }

        /// <summary>
        /// Make changes to file paths specified in the changes.
        /// </summary>
        /// <param name="changes">The changes.</param>
        /// <param name="silent">if set to <c>true</c> [silent].</param>
        /// <returns>
        /// Returns the refactoring result.
        /// </returns>
        public RefactoringResult MakeChanges(IList<ChangeBase> changes, bool silent = false, bool makeMultiChanges = false, bool rehighlightAfterChange = true, bool returnOverwriteResult = false, bool saveAfterRefactor = false)
        {
            RefactoringResult result = this.MakeChanges(changes, silent, makeMultiChanges, rehighlightAfterChange);
            if (saveAfterRefactor && changes != null)
            {
                // Files not open in an editor were written by the changes; the open ones are written back here.
                foreach (string file in changes.Select(c => c.FilePath).Distinct())
                {
                    LandaliaTextEditor editor = this.Environment.GetEditor(file);
                    if (editor != null)
                    {
                        this.FileAccess.SetText(file, editor.Document.Text);
                    }
                }
            }

            return result;
        }

        public RefactoringResult MakeChanges(IList<ChangeBase> changes, bool silent)
        {
            // Defaults: no sorting, and the editor that was current is refocused afterwards.
            return this.MakeChanges(changes, silent, false, true);
        }

        /// <summary>
        /// Makes changes to the file path specified in the base change.
        /// </summary>
        /// <param name="change">The change.</param>
        /// <param name="silent">if set to <c>true</c> [silent].</param>
        /// <returns>
        /// Returns the refactoring result.
        /// </returns>
        public RefactoringResult MakeChange(ChangeBase change, bool silent)
        {
            // A read-only file is reported as an error result before any editor is opened or any
            // text is changed.
            if (this.FileAccess.IsReadonly(change.FilePath))
            {
                string message = string.Format(Resources.InvalidChangeOnReadonlyFile, change.FilePath);
                return new RefactoringResult { ErrorMessage = message };
            }

            // An open editor is used if there is one. When silent, no editor is opened and the
            // change goes straight to the file on disk.
            LandaliaTextEditor editor = this.Environment.GetEditor(change.FilePath);
            if (editor == null && !silent)
            {
                try
                {
                    // A failure to open is logged and returned as a FileNotFound result instead of
                    // being thrown.
                    editor = this.Environment.Open(change.FilePath);
                }
                catch (DocumentOpenFailedException e)
                {
                    DebugLogger.WriteInfo("BelneVel.Editors", string.Format("Could not finish refactoring of file {0}: {1}", change.FilePath, e.Message));
                    return new RefactoringResult { ErrorMessage = string.Format(Resources.FileNotFound, change.FilePath) };
                }
            }

            if (editor != null)
            {
                // Prevent analysis no make position changes while changing the document.
                editor.ContextActionsRenderer.Disable();

                // Remove markers for modified lines
                if (change.InvolvedLines.HasValue)
                {
                    RemoveMarkers(change, editor);
                }

                try
                {
                    // Markers were removed using the line numbers of the document before this
                    // change.
                    change.Perform(editor);
                    return RefactoringResult.Successful;
                }
                catch (Exception e)
                {
                    // Any exception from the change becomes an error result. The finally block
                    // below still runs.
                    return CreateRefactoringResult(e);
                }
                finally
                {
                    // Runs on success and on failure, so this method never leaves context actions
                    // disabled.
                    editor.ContextActionsRenderer.Enable();

                    if (!silent)
                    {
                        // Focus moves only for non-silent changes.
                        editor.EnsureFocused();
                    }
                }
            }

            // File path: read the text, change it in memory, write it back, then reparse the model
            // from the same text so the model matches what was written.
            try
            {
                var document = new TextDocument(FileAccess.GetText(change.FilePath));
                change.Perform(document);
                FileAccess.SetText(change.FilePath, document.Text);
                UpdateModel(change.FilePath, document);
            }
            catch (NotSupportedException e)
            {
                return CreateRefactoringResult(e);
            }
            catch (FileNotFoundException e)
            {
                // FileNotFoundException derives from IOException, so it must be caught before the
                // IOException clause. Only these types become results; anything else thrown while
                // reading, changing or writing propagates.
                return CreateRefactoringResult(e);
            }
            catch (IOException e)
            {
                return CreateRefactoringResult(e);
            }
            catch (SecurityException e)
            {
                return CreateRefactoringResult(e);
            }
            catch (UnauthorizedAccessException e)
            {
                return CreateRefactoringResult(e);
            }

            return RefactoringResult.Successful;
        }

        /// <summary>
        /// Gets the editor environment.
        /// </summary>
        public IEditorEnvironment Environment { get; private set; }

        /// <summary>
        /// Caches file accesses of the current refactorings.
        /// </summary>
        public IFileAccess FileAccess { get; private set; }

        /// <summary>
        /// Gets the krl model manager.
        /// </summary>
        public IKrlModelManager KrlModelManager { get; private set; }

        /// <summary>
        /// Changes the refactored code.
        /// </summary>
        /// <param name="changeMap">Key is the file path, value is the list of changes belonging to the file.</param>
        /// <param name="silent">if set to <c>true</c> [silent].</param>
        public void MakeChanges(Dictionary<string, IList<ChangeBase>> changeMap, bool silent)
        {
            // Remembered because Rename opens every file in the map. It is reactivated afterwards,
            // but unlike the list-based MakeChanges it is not focused.
            var checkpoint = Environment.CurrentEditor;
            if (silent)
            {
                RenameSilent(changeMap);
            }
            else
            {
                Rename(changeMap);
            }

            if (checkpoint != null)
            {
                Environment.Activate(checkpoint);
            }
        }

        /// <summary>
        /// Forces all currently open editors to be reparsed.
        /// </summary>
        public void ReparseOpenEditors()
        {
            // Only KrlEditor instances are reparsed. Other editor types are skipped.
            foreach (var editor in this.Environment.Editors.OfType<KrlEditor>())
            {
                editor.Reparse();
            }
        }

        /// <summary>
        /// Creates a refactoring result to return from refactoring.
        /// </summary>
        /// <param name="ex">The exception of refactoring.</param>
        /// <returns>Returns the created refactoring result.</returns>
        private static RefactoringResult CreateRefactoringResult(Exception ex)
        {
            return new RefactoringResult { ErrorMessage = ex.Message };
        }

        /// <summary>
        /// Removes marker destroyed by changed in the editor.
        /// </summary>
        /// <param name="change">The change.</param>
        /// <param name="editor">The editor.</param>
        private static void RemoveMarkers(ChangeBase change, LandaliaTextEditor editor)
        {
            if (!change.InvolvedLines.HasValue)
            {
                return;
            }

            // Editors without a marker service keep their markers.
            ITextMarkerService markerService = editor.GetService<ITextMarkerService>();
            if (markerService != null)
            {
                // Line numbers are 1-based. The range runs from the start of the first involved
                // line to the end of the last line's text, without its line break. A line beyond
                // the document makes GetLineByNumber throw.
                int start = editor.Document.GetLineByNumber(change.InvolvedLines.Value.From).Offset;
                int end = editor.Document.GetLineByNumber(change.InvolvedLines.Value.To).EndOffset;
                markerService.RemoveMarkers(start, end);
            }
        }

        /// <summary>
        /// Sorts the changes by descending line and column to make sure the refactoring
        /// result is predictable in terms of changed offsets.
        /// </summary>
        /// <param name="changes">The changes.</param>
        /// <param name="sortChanges">if set to <c>true</c> the changes are sorted by line desc and column desc, no sorting otherwise.</param>
        private static IEnumerable<ChangeBase> SortChanges(IEnumerable<ChangeBase> changes, bool sortChanges)
        {
            if (!sortChanges)
            {
                return changes;
            }

            // Sorted by line, then by column, both descending, so text later in the file is edited
            // first and the line and column of earlier changes still point at unchanged text.
            // Example: replacements at line 5 column 10 and line 5 column 3; doing column 10 first
            // leaves column 3 where it was. Ties keep their input order because OrderBy is stable.
            return changes.OrderByDescending(c => c.Line).ThenByDescending(c => c.Column);
        }

        /// <summary>
        /// Make changes to file paths specified in the changes.
        /// </summary>
        /// <param name="changes">The changes.</param>
        /// <param name="silent">if set to <c>true</c> [silent].</param>
        /// <param name="sortChanges">if set to <c>true</c> [sort changes].</param>
        private void PerformChanges(IEnumerable<ChangeBase> changes, bool silent, bool sortChanges)
        {
            // Grouping uses the default string comparer, so paths that differ only in letter case
            // form separate groups.
            IEnumerable<IGrouping<string, ChangeBase>> changesByFile = changes.GroupBy(c => c.FilePath);

            IList<string> modifiedFilePaths = new List<string>();

            foreach (IGrouping<string, ChangeBase> changeGroup in changesByFile)
            {
                string file = changeGroup.Key;
                // ToList fixes each group's contents before sorting. Unsorted groups keep their
                // input order.
                IEnumerable<ChangeBase> sortedChanges = SortChanges(changeGroup.ToList(), sortChanges);
                LandaliaTextEditor editor = this.Environment.GetEditor(file);

                // Silent and not open: the changes go to an in-memory copy that is written back.
                // The file is not added to the reparse list because no editor shows it; the model
                // is updated directly instead.
                if (editor == null && silent)
                {
                    var document = new TextDocument(this.FileAccess.GetText(file));

                    // Perform the changes on the original document.
                    foreach (ChangeBase change in sortedChanges)
                    {
                        // Exceptions thrown by a change here are not wrapped. Only the write below
                        // maps I/O errors to a RefactoringException.
                        change.Perform(document);
                    }

                    try
                    {
                        this.FileAccess.SetText(file, document.Text);
                    }
                    catch (NotSupportedException ex)
                    {
                        // Every write failure gets the FileCouldNotBeRead message, and the
                        // original exception is passed along with it.
                        throw WrapInRefactoringException(string.Format(Resources.FileCouldNotBeRead, file), ex);
                    }
                    catch (FileNotFoundException ex)
                    {
                        throw WrapInRefactoringException(string.Format(Resources.FileCouldNotBeRead, file), ex);
                    }
                    catch (IOException ex)
                    {
                        throw WrapInRefactoringException(string.Format(Resources.FileCouldNotBeRead, file), ex);
                    }
                    catch (SecurityException ex)
                    {
                        throw WrapInRefactoringException(string.Format(Resources.FileCouldNotBeRead, file), ex);
                    }
                    catch (UnauthorizedAccessException ex)
                    {
                        throw WrapInRefactoringException(string.Format(Resources.FileCouldNotBeRead, file), ex);
                    }

                    UpdateModel(file, document);
                    continue;
                }

                if (editor == null)
                {
                    try
                    {
                        // Not silent: a closed file is opened in an editor. If opening fails, the
                        // exception stops the remaining groups, and groups already processed stay
                        // changed.
                        editor = this.Environment.Open(file);
                    }
                    catch (DocumentOpenFailedException ex)
                    {
                        throw new RefactoringException(string.Format(Resources.FileCouldNotBeRead, file), ex);
                    }
                }

                modifiedFilePaths.Add(file);

                // BeginUpdate and EndUpdate batch all changes of this file into one document
                // update.
                editor.Document.BeginUpdate();

                // Prevent analysis no make position changes.
                editor.ContextActionsRenderer.Disable();

                try
                {
                    // Change text here
                    foreach (ChangeBase change in sortedChanges)
                    {
                        if (change.InvolvedLines.HasValue)
                        {
                            // Markers are cleared one change at a time, against the document as the
                            // earlier changes in this group left it.
                            RemoveMarkers(change, editor);
                        }

                        change.Perform(editor);
                    }
                }
                finally
                {
                    editor.ContextActionsRenderer.Enable();
                    editor.Document.EndUpdate();
                }
            }

            // Only files changed through an editor are reparsed. Ordering by extension keeps files
            // of the same type together.
            var files = modifiedFilePaths.OrderBy(Path.GetExtension);
            ReparseInvolvedEditors(files);
        }

        /// <summary>
        /// Changes the refactored code.
        /// </summary>
        /// <param name="changeMap">Key is the file path, value is the list of changes belonging to the file.</param>
        private void Rename(Dictionary<string, IList<ChangeBase>> changeMap)
        {
            // Every file is opened, and its changes are applied in list order without sorting.
            // Each list must already be ordered so that earlier changes do not shift later
            // positions.
            foreach (var entry in changeMap)
            {
                string filePath = entry.Key;
                try
                {
                    LandaliaTextEditor editor = Environment.Open(filePath);
                    editor.BeginChange();

                    try
                    {
                        foreach (ChangeBase change in entry.Value)
                        {
                            change.Perform(editor);
                        }
                    }
                    finally
                    {
                        editor.EndChange();
                    }
                }
                catch (DocumentOpenFailedException e)
                {
                    // Only a failure to open is wrapped. It stops the loop, and files earlier in
                    // the map stay changed.
                    throw WrapInRefactoringException(string.Format("Failed rename in {0}. Editor could not be opened.", filePath), e);
                }
            }

            // Every key is reparsed, including keys whose change list was empty.
            ReparseInvolvedEditors(changeMap.Keys.ToList());
        }

        /// <summary>
        /// Changes the refactored code silently.
        /// </summary>
        /// <param name="changeMap">Key is the file path, value is the list of changes belonging to the file.</param>
        private void RenameSilent(Dictionary<string, IList<ChangeBase>> changeMap)
        {
            // Open files are edited in their editor. Other files are rewritten on disk, as in
            // PerformChanges in silent mode, but without sorting.
            foreach (var entry in changeMap)
            {
                string filePath = entry.Key;
                var editor = Environment.GetEditor(filePath);
                if (editor != null)
                {
                    editor.BeginChange();
                    try
                    {
                        foreach (ChangeBase change in entry.Value)
                        {
                            change.Perform(editor);
                        }
                    }
                    finally
                    {
                        editor.EndChange();
                    }

                    continue;
                }

                // Only the write is wrapped. Errors from reading or from a change propagate as
                // thrown.
                var document = new TextDocument(FileAccess.GetText(filePath));
                foreach (ChangeBase change in entry.Value)
                {
                    change.Perform(document);
                }

                try
                {
                    FileAccess.SetText(filePath, document.Text);
                }
                catch (NotSupportedException e)
                {
                    throw WrapInRefactoringException(Resources.RefactoringFailed, e);
                }
                catch (FileNotFoundException e)
                {
                    throw WrapInRefactoringException(Resources.RefactoringFailed, e);
                }
                catch (IOException e)
                {
                    throw WrapInRefactoringException(Resources.RefactoringFailed, e);
                }
                catch (SecurityException e)
                {
                    throw WrapInRefactoringException(Resources.RefactoringFailed, e);
                }
                catch (UnauthorizedAccessException e)
                {
                    throw WrapInRefactoringException(Resources.RefactoringFailed, e);
                }
            }
        }

        /// <summary>
        /// Reparses the opened editors that were affected by the refactoring.
        /// </summary>
        /// <param name="paths">The paths of files that were affected.</param>
        private void ReparseInvolvedEditors(IEnumerable<string> paths)
        {
            foreach (string filePath in paths)
            {
                LandaliaTextEditor editor = this.Environment.GetEditor(filePath);
                if (editor != null)
                {
                    editor.Reparse();
                }
            }
        }

        /// <summary>
        /// Updates the model that is used by the editor when changes are performed via the file access.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <param name="document">The document that was changed.</param>
        private void UpdateModel(string filePath, TextDocument document)
        {
            // Only files the model manager already tracks are reparsed. Other files are ignored.
            if (KrlModelManager.Contains(filePath))
            {
                KrlModelManager.GetModel(filePath).Model.Parse(filePath, document.Text);
            }
        }

        /// <summary>
        /// Wraps the specified exception in a refactoring exception.
        /// </summary>
        /// <param name="message">The message of the exception.</param>
        /// <param name="exception">The original exception.</param>
        /// <returns>Returns the specified refactoring exception.</returns>
        private RefactoringException WrapInRefactoringException(string message, Exception exception)
        {
            return new RefactoringException(message, exception);
        }
    }
}
