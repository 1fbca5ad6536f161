/*
 * Rewrites the real constant under the caret into scientific notation. It mirrors the
 * normal-notation action: the constant is rebuilt from itself as a template, switched to
 * scientific format, and its exact text span is replaced through the refactoring manager. It is
 * offered only when the rendered text has no uppercase E.
 */
using System;

using BelneVel.Editors.Common.ContextActions;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Common.Refactoring;
using BelneVel.Krl2.Contracts;

using JetBrains.Annotations;

namespace BelneVel.Editors.Krl.ContextActions
{
    public class ConvertToScientificNotationContextAction : ContextAction
    {
        [NotNull]
        private readonly IRefactoringManager refactoringManager;

        public override string Id { get; } = "ConvertToScientificNotationContextAction";

        public override string Title { get; } = Properties.Resources.ConvertToScientificNotationContextAction;

        public ConvertToScientificNotationContextAction([NotNull] IRefactoringManager refactoringManager)
        {
            this.refactoringManager = refactoringManager ?? throw new ArgumentNullException(nameof(refactoringManager));
        }

        public override void Execute(EditorContext context)
        {
            KrlInfo krlInfo = context.GetCached<KrlInfo>();

            IKrlConstantReal constantReal = krlInfo.CurrentElement as IKrlConstantReal;

            // Any element that is not a real constant leaves the document untouched.
            if (constantReal != null)
            {
                IKrlConstantReal converted = StatementBuilder.CreateConstantReal()
                                                             .FromTemplate(constantReal)
                                                             .ToScientificFormat()
                                                             .Build();

                // The replaced length is EndColumn minus Column on a single line. For example, a
                // literal spanning columns 4 to 9 replaces 5 characters starting at column 4.
                ReplaceChange change = new ReplaceChange(constantReal.GetPath(), constantReal.Line, constantReal.Column, constantReal.EndColumn - constantReal.Column, converted.ToKrl());

                refactoringManager.MakeChange(change);
            }
        }

        public override bool IsAvailable(EditorContext context)
        {
            try
            {
                return IsAvailable(context.GetCached<KrlInfo>().CurrentElement);
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static bool IsAvailable(IKrlNode currentElement)
        {
            if (currentElement is IKrlConstantReal krlConstantReal)
            {
                // This condition is the exact negation of the normal-notation action's test on the
                // same ToKrl text, so the two actions are never offered together for one rendering
                // of a real.
                return !krlConstantReal.ToKrl().Contains("E");
            }

            return false;
        }
    }
}
