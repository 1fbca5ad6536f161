/*
 * Inserts a placeholder comment header above the function-like unit under the caret. The action is
 * offered only when KrlInfo exists, a function is found under the caret, and that function has no
 * comment parts yet, so a documented function is not offered it again. Execute collects three line
 * insertions and applies them in one MakeChanges call.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BelneVel.Editors.Common.ContextActions;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Common.Refactoring;
using BelneVel.Krl2.Contracts;

using JetBrains.Annotations;

namespace BelneVel.Editors.Krl.ContextActions
{
    public class CreateDocumentation : ContextAction
    {
        public override string Id { get; } = "CreateDocumentation";

        public override string Title { get; } = Properties.Resources.CreateDocumentation;

        public CreateDocumentation([NotNull] IRefactoringManager refactoringManager)
        {
            RefactoringManager = refactoringManager ?? throw new ArgumentNullException(nameof(refactoringManager));
        }

        private IRefactoringManager RefactoringManager { get; }

        public override void Execute(EditorContext context)
        {
            KrlInfo krlInfo = context.GetCached<KrlInfo>();

            if (krlInfo == null)
            {
                return;
            }

            IKrlFunction functionScope = krlInfo.GetFunctionUnderCaret();

            if (functionScope == null)
            {
                return;
            }

            List<ChangeBase> changes = CreateChanges(functionScope).ToList();

            RefactoringManager.MakeChanges(changes, false, true);
        }

        public override bool IsAvailable(EditorContext context)
        {
            KrlInfo krlInfo = context.GetCached<KrlInfo>();

            if (krlInfo == null)
            {
                return false;
            }

            IKrlFunction functionScope = krlInfo.GetFunctionUnderCaret();

            if (functionScope == null)
            {
                return false;
            }

            // Once the inserted header is parsed as the function's comment, this returns false and
            // the action disappears.
            return !functionScope.GetCommentParts().Any();
        }

        private IEnumerable<ChangeBase> CreateChanges(IKrlFunction function)
        {
            // Each border is ";" followed by 29 "=" characters, 30 in total. All three lines
            // target the same index, Line - 1. Because the first and third lines are identical,
            // the header reads border, text, border whether MakeChanges stacks the insertions in
            // order or in reverse.
            yield return new InsertLineChange(function.GetPath(), function.Line - 1, ";".PadRight(30, '='), false);
            yield return new InsertLineChange(function.GetPath(), function.Line - 1, "; Write your documentation here", false);
            yield return new InsertLineChange(function.GetPath(), function.Line - 1, ";".PadRight(30, '='), false);
        }
    }
}
