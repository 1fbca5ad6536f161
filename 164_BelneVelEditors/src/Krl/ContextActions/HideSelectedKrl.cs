/*
 * Wraps the routine whose name is under the caret in a hidden fold, adding a ;FOLD ;%{H} line
 * before it and a ;ENDFOLD line at its end. The action is offered only when the routine has no
 * leading comment or its first comment already starts with %{H}, compared without regard to case.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using BelneVel.Editors.Common.ContextActions;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Krl2.Contracts;
using ArgumentNullException = System.ArgumentNullException;
using Exception = System.Exception;
using StringComparison = System.StringComparison;

namespace BelneVel.Editors.Krl.ContextActions
{
    public partial class HideSelectedKrl : ContextAction
    {
        public HideSelectedKrl([NotNull] IRefactoringManager refactoringManager)
        {
            RefactoringManager = refactoringManager ?? throw new ArgumentNullException(nameof(refactoringManager));
        }

        public override String Id => nameof(HideSelectedKrl);

        public override String Title => Editors.Properties.Resources.HideSelectedKrl;

        private IRefactoringManager RefactoringManager { get; }

        public override void Execute(EditorContext context)
        {
            if (!TryGetFunction(context, out var function))
            {
                return;
            }

            var changes = new List<Common.Refactoring.ChangeBase>();
            // The opening line is placed from the line before the routine header and the closing
            // line from the routine's END line.
            var changeBegin = new Common.Refactoring.InsertLineChange(context.Path, function.Line - 1, ";FOLD ;%{H}", true);
            var changeEnd = new Common.Refactoring.InsertLineChange(context.Path, function.End.Line, ";ENDFOLD", true);
            changes.Add(changeBegin);
            changes.Add(changeEnd);
            RefactoringManager.MakeChanges(changes, false, true);
        }

        public override Boolean IsAvailable(EditorContext context)
        {
            if (!TryGetFunction(context, out var function))
            {
                return false;
            }

            var comment = GetComment(function);
            // A routine without any comment can always be folded.
            if (string.IsNullOrWhiteSpace(comment))
            {
                return true;
            }

            // Otherwise the first comment must begin with %{H}. A comment that contains it only
            // later, or any other text, hides the action.
            return comment.IndexOf("%{H}", StringComparison.OrdinalIgnoreCase) == 0;
        }

        /// <summary>
        /// Succeeds only when the caret is on an identifier whose parent is a function, such as its
        /// name in the header; any exception is treated as not found.
        /// </summary>
        /// <summary>
        /// The first comment that belongs to the function (its leading comment part), or null.
        /// </summary>
        private static string GetComment(IKrlFunction function)
        {
            foreach (string comment in function.GetComments())
            {
                return comment;
            }

            return null;
        }

        private static Boolean TryGetFunction(EditorContext context, out IKrlFunction function)
        {
            try
            {
                // Any exception while reading the cached info or the current element is swallowed
                // and reported as no routine found.
                var identifier = context.GetCached<KrlInfo>().CurrentElement as IKrlIdentifier;
                if (identifier != null)
                {
                    function = identifier.Parent as IKrlFunction;
                    return function != null;
                }
            }
            catch (Exception)
            {
                // ignored
            }

            function = null;
            return false;
        }
    }
}
