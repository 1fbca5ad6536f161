/*
 * Lets the user run the convert-to-function refactoring on the function-like unit under the caret.
 * IsAvailable and Execute both read the cached KrlInfo and its GetFunctionUnderCaret result, so
 * the action is offered exactly when Execute has a target. The work itself is done by a
 * refactoring obtained from the refactoring manager.
 */
using System;

using BelneVel.Editors.Common.ContextActions;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Common.Refactoring;
using BelneVel.Editors.Krl.Refactoring;
using BelneVel.Krl2.Contracts;

using JetBrains.Annotations;

namespace BelneVel.Editors.Krl.ContextActions
{
    public class ConvertProgramToFunction : ContextAction
    {
        public override string Id { get; } = "ConvertToFunction";

        public override string Title { get; } = Editors.Properties.Resources.ConvertToFunction;

        public ConvertProgramToFunction([NotNull] IRefactoringManager refactoringManager)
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

            RefactoringParameters refactoringParameters = new RefactoringParameters();

            // A new refactoring instance is created on each execution, requested by its interface
            // together with the KRL context type.
            var refactoring = RefactoringManager.CreateRefactoring<IConvertToFunctionRefactoring, IKrlContext>();

            // The function found under the caret is the only parameter handed to the refactoring.
            refactoring.Execute(refactoringParameters.AddParameter(functionScope));
        }

        public override bool IsAvailable(EditorContext context)
        {
            KrlInfo krlInfo = context.GetCached<KrlInfo>();

            if (krlInfo == null)
            {
                return false;
            }

            IKrlFunction functionScope = krlInfo.GetFunctionUnderCaret();

            return functionScope != null;
        }
    }
}
