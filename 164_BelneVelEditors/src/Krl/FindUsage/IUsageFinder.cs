/*
 * Finds usages for a refactoring context; CanFindUsages tells whether FindUsages applies to that
 * context.
 */
using BelneVel.Editors.Common.Refactoring;

namespace BelneVel.Editors.Krl.FindUsage
{
    internal interface IUsageFinder
    {
        bool CanFindUsages(IRefactoringContext context);

        IFindUsagesResult FindUsages(IRefactoringContext context);
    }
}
