/*
 * Base class for quick-fix resolvers. It keeps the refactoring manager passed at construction so
 * subclasses can make edits with it. Subclasses supply ProvideResolutions, which builds fixes from
 * a result, and Solve, which applies a chosen fix and returns whether it did.
 */
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Krl.QuickFix;
using BelneVel.Krl2.Analysers;
using System.Collections.Generic;

namespace BelneVel.Editors.Krl.Analysers
{
    public abstract class QuickFixResolverBase : IQuickFixResolver
    {
        protected QuickFixResolverBase(IRefactoringManager refactoringManager)
        {
            RefactoringManager = refactoringManager;
        }

        public IRefactoringManager RefactoringManager { get; private set; }

        public abstract IList<Resolution> ProvideResolutions(AnalyserResult result);

        public abstract bool Solve(Resolution resolution);
    }
}
