/*
 * Rewrites the real constant under the caret from scientific to plain notation. IsAvailable treats
 * a real as scientific when its KRL text contains an uppercase E. Execute rebuilds the constant
 * with StatementBuilder, using the original as a template, and switches it to normal format. It
 * then replaces exactly the original literal's text span with the rebuilt text, through a
 * ReplaceChange given to the refactoring manager.
 */
using System;

using BelneVel.Editors.Common.ContextActions;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Common.Refactoring;
using BelneVel.Krl2.Contracts;

using JetBrains.Annotations;

namespace BelneVel.Editors.Krl.ContextActions
{
    public class ConvertToNormalNotationContextAction : ContextAction
    {
        [NotNull]
        private readonly IRefactoringManager refactoringManager;

        public override string Id { get; } = "ConvertToNormalNotationContextAction";

        public override string Title { get; } = Properties.Resources.ConvertToNormalNotationContextAction;

        public ConvertToNormalNotationContextAction([NotNull] IRefactoringManager refactoringManager)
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
                                                             .ToNormalFormat()
                                                             .Build();

                // The span length is EndColumn minus Column on the literal's own line: a literal
                // from column 10 to 16 replaces 6 characters starting at column 10. The literal is
                // therefore assumed to lie on one line.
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
                // The test runs on the text rendered by ToKrl rather than on the source as typed,
                // and only an uppercase E counts.
                return krlConstantReal.ToKrl().Contains("E");
            }

            return false;
        }
    }
}
