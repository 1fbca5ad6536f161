/*
 * Renames a KRL identifier in one of three ways, chosen in Execute. When a NewName parameter is
 * given, the rename runs at once. A local symbol gets ReplaceChange edits for each reference in
 * its function, and any other symbol goes through RenamingAction. Without a new name, a KrlEditor
 * is needed: a local symbol is renamed inline by editing all its occurrences together, and any
 * other symbol opens a rename dialog. Failures in the direct and dialog paths are shown as
 * messages instead of being thrown.
 */
using System;
using System.Collections.Generic;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Document;
using JetBrains.Annotations;
using BelneVel.Editors.Common.ContextActions;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Krl;
using BelneVel.Editors.Krl.Refactoring;
using BelneVel.Editors.Properties;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Editors.Common.Refactoring
{
    using Resources = BelneVel.Editors.Properties.Resources;
    public class VariableRenameRefactoring : IVariableRenameRefactoring, IRefactoring<IKrlContext>
    {
        private readonly IRefactoringManager refactoringManager;

        public VariableRenameRefactoring(IRefactoringManager refactoringManager)
        {
            this.refactoringManager = refactoringManager;
        }

        public bool CanExecute(IKrlContext context)
        {
            // Always true. Only the overload that takes parameters checks its inputs for null.
            return true;
        }

        public bool CanExecute(IKrlContext context, IRefactoringParameters parameters)
        {
            if (context == null || parameters == null)
            {
                return false;
            }

            return true;
        }

        public void Execute(IKrlContext context, IRefactoringParameters parameters)
        {
            // Null when the TextEditor service is missing or is not a KrlEditor. Only the
            // interactive paths below need it.
            var editor = context.GetService(typeof (TextEditor)) as KrlEditor;
            var currentWord = context.CurrentWord;
            var renameAction = new RenamingAction(refactoringManager, context, context.CurrentModule);

            // A NewName parameter selects the non-interactive rename, which returns before the
            // editor is checked.
            string newName = parameters.GetValue<string>("NewName", null);
            if (newName != null)
            {
                if (this.IsLocalRename(context))
                {
                    try
                    {
                        var changes = this.ComputeLocalChanges(context, newName);

                        refactoringManager.MakeChanges(changes, true, true);
                    }
                    catch (Exception e)
                    {
                        refactoringManager.ShowError(e.Message);
                    }

                    return;
                }

                // A CurrentName parameter overrides the word under the caret, which is used as the
                // fallback.
                string currentName = parameters.GetValue("CurrentName", context.CurrentWord);
                // The rename is executed only when PrepareRename returns true.
                if (renameAction.PrepareRename(currentName, newName))
                {
                    try
                    {
                        renameAction.Execute();
                    }
                    catch (RefactoringException ex)
                    {
                        refactoringManager.ShowError(ex.Message);
                    }
                    catch (Exception ex)
                    {
                        refactoringManager.ShowError("Refactoring failed: " + ex.Message);
                    }
                }
                return;
            }

            // The inline and dialog paths both need a KrlEditor.
            if (editor == null)
            {
                return;
            }

            if (this.IsLocalRename(context))
            {
                var changes = this.ComputeInlineChanges(context);
                RenameInline(editor, changes);
                return;
            }

            RenameWithDialog(editor, renameAction, currentWord);
        }

        public void Execute()
        {
            // These overloads all end in Execute(context, parameters). When no parameters are
            // given, a new RefactoringParameters is passed.
            this.Execute(refactoringManager.CurrentContext<IKrlContext>());
        }

        public void Execute(IRefactoringParameters parameters)
        {
            this.Execute(refactoringManager.CurrentContext<IKrlContext>(), parameters);
        }

        public void Execute(IKrlContext context)
        {
            this.Execute(context, new RefactoringParameters());
        }

        private static IEnumerable<ISegment> GetSegments(TextDocument document, IEnumerable<ChangeDescription> changeMap)
        {
            var segments = new List<ISegment>();
            foreach (var symbol in changeMap)
            {
                var offset = document.GetOffset(symbol.Line, symbol.Column);
                var segment = new TextSegment
                {
                    StartOffset = offset,
                    Length = symbol.Length
                };

                segments.Add(segment);
            }

            return segments;
        }

        private static void OnRenameCompleted(object sender, EventArgs e)
        {
            // Unhooks itself and turns code completion back on, which RenameInline had switched
            // off.
            var multiSegmentChange = sender as MultiSegmentChange;
            if (multiSegmentChange != null)
            {
                multiSegmentChange.ChangeCompleted -= OnRenameCompleted;
                ((KrlEditor)multiSegmentChange.Editor).UseCodeCompletion = true;
            }
        }

        private static void RenameInline(KrlEditor krlEditor, IEnumerable<ChangeDescription> changes)
        {
            // If the editor already provides a MultiSegmentInputHandler, no new inline rename is
            // started.
            if (krlEditor.GetService<MultiSegmentInputHandler>() != null)
            {
                return;
            }

            // The word under the caret is passed to MultiSegmentChange.Begin along with every
            // reference segment.
            var wordSegment = DocumentUtilitites.GetWordSegmentUnderCaret(krlEditor, krlEditor.GetWordParts());
            // Completion stays off during the inline edit and is restored in OnRenameCompleted.
            krlEditor.UseCodeCompletion = false;
            var multiSegmentChange = MultiSegmentChange.Begin(krlEditor, wordSegment, GetSegments(krlEditor.Document, changes));
            multiSegmentChange.Ignore(MultiSegmentInputHandler.ForbiddenKrlCharacters);
            multiSegmentChange.ChangeCompleted += OnRenameCompleted;
        }

        /// <summary>
        /// Static, so it is shared by all instances. It remembers whether the user last chose not
        /// to open the involved files, and it sets the default for OpenInvolvedFiles in the next
        /// dialog.
        /// </summary>
        private static bool lastUserDecision = true;

        private static void RenameWithDialog(KrlEditor krlEditor, RenamingAction renamingAction, string currentWord)
        {
            // The title, old name and new name all start from the current word.
            var model = new RenameViewModel(string.Format(Resources.RenameVariableTitle, currentWord), currentWord, currentWord) { RenamingAction = renamingAction, OpenInvolvedFiles = !lastUserDecision };
            var view = new RenameView(model) { ShowInTaskbar = false, ResizeMode = System.Windows.ResizeMode.NoResize, WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner };

            bool? result = krlEditor.EditorEnvironment.ShowDialog(view);
            if (result == true)
            {
                try
                {
                    // The choice is stored before executing, so it is kept even if the rename
                    // throws. Not opening the involved files means a silent rename.
                    lastUserDecision = !model.OpenInvolvedFiles;
                    model.RenamingAction.RenameSilent = !model.OpenInvolvedFiles;
                    model.RenamingAction.Execute((IKrlContext)krlEditor.GetRefactoringContext(), null);
                }
                catch (RefactoringException e)
                {
                    InsightMessage.ShowError(krlEditor.TextArea, e.Message);
                }
                catch (Exception e)
                {
                    InsightMessage.ShowError(krlEditor.TextArea, "Refactoring failed: " + e.Message);
                }
            }

            // Runs whether the dialog was confirmed, cancelled or the rename failed.
            krlEditor.EnsureFocused();
        }

        private IEnumerable<ChangeDescription> ComputeInlineChanges(IKrlContext context)
        {
            var changes = new List<ChangeDescription>();

            // Uses the function that encloses the caret line. If there is none, the list stays
            // empty.
            var function = context.CurrentModule.SourceFile.GetFunction(context.Line);
            if (function != null)
            {
                foreach (var idRef in function.GetIdReferences(context.CurrentWord))
                {
                    // Each reference gives a span at its position, as long as the identifier's
                    // name, in the current file only.
                    changes.Add(new ChangeDescription(context.Path, idRef.Line, idRef.Column, idRef.Name.Length));
                }
            }

            return changes;
        }

        private IList<ChangeBase> ComputeLocalChanges(IKrlContext context, string newName)
        {
            var localChanges = new List<ChangeBase>();

            var function = context.CurrentModule.SourceFile.GetFunction(context.Line);
            if (function != null)
            {
                var declaration = function.GetDeclaration(context.CurrentWord);
                // If the word has no declaration in this function, no local edits are produced.
                if (declaration == null)
                {
                    return localChanges;
                }

                foreach (var idRef in function.GetIdReferences(context.CurrentWord))
                {
                    // Each reference span is replaced by newName, whatever the old name's length.
                    localChanges.Add(new ReplaceChange(context.Path, idRef.Line, idRef.Column, idRef.Name.Length, newName));
                }
            }

            return localChanges;
        }

        /// <summary>
        /// A rename is local when the word is declared in the current function as a variable or
        /// signal. It is also local when the element under the caret is a reference that resolves
        /// to no declaration.
        /// </summary>
        private bool IsLocalRename(IKrlContext context)
        {
            var function = context.CurrentFunction;
            if (function == null)
            {
                return false;
            }

            if (string.IsNullOrEmpty(context.CurrentWord))
            {
                return false;
            }

            var declaration = function.GetDeclaration(context.CurrentWord);
            if (declaration != null)
            {
                // A declaration of any other kind found in the function makes the rename
                // non-local.
                return declaration is IVariableDeclaration || declaration is IKrlSignalDeclaration;
            }

            // An element that is not an identifier reference is never renamed locally.
            var idRef = context.CurrentElement as IKrlIdentifierReference;
            if (idRef == null)
            {
                return false;
            }

            // declaration = null, local rename possible when no declaration is found
            return idRef.GetDeclaration() == null;
        }
    }
}
