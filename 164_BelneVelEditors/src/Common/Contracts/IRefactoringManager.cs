using System.Collections.Generic;
using System.Windows;
using BelneVel.Editors.Common.Refactoring;
using BelneVel.Editors.Krl.Refactoring;

namespace BelneVel.Editors.Common.Contracts
{
    /// <summary>
    /// Creates refactorings and applies their changes to documents.
    /// </summary>
    public interface IRefactoringManager
    {
        /// <summary>
        /// T is the refactoring and C is the context type it runs against.
        /// </summary>
        T CreateRefactoring<T, C>() where T : class, IRefactoring<C> where C : class, IRefactoringContext;

        C CurrentContext<C>() where C : class, IRefactoringContext;

        RefactoringResult MakeChange(ChangeBase change);

        /// <summary>
        /// Silent applies the change without reporting to the user.
        /// </summary>
        RefactoringResult MakeChange(ChangeBase change, bool silent);

        RefactoringResult MakeChanges(IList<ChangeBase> changes, bool silent);

        /// <summary>
        /// When sortChanges is set, the order of the changes may differ from the order in the list.
        /// </summary>
        RefactoringResult MakeChanges(IList<ChangeBase> changes, bool silent, bool sortChanges);

        RefactoringResult MakeChanges(IList<ChangeBase> changes, bool silent, bool sortChanges, bool refocusCurrentEditor);

        /// <summary>
        /// The form with named options: several changes to one document are applied in order
        /// (sorted), the current editor is refocused (and redrawn) when rehighlighting; with saveAfterRefactor
        /// the changed files that are open in an editor are written back.
        /// </summary>
        RefactoringResult MakeChanges(IList<ChangeBase> changes, bool silent = false, bool makeMultiChanges = false, bool rehighlightAfterChange = true, bool returnOverwriteResult = false, bool saveAfterRefactor = false);

        bool? ShowDialog(Window dialog);

        void ShowError(string message);

        /// <summary>
        /// Checks changes before they are applied and returns the reasons each one is denied.
        /// </summary>
        IList<ChangeDenyReason> VerifyChanges(IList<ChangeBase> changes);
    }
}
