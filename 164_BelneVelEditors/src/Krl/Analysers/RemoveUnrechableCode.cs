/*
 * Offers one quick fix for results of the UnreachableCode analyser and, when that fix is chosen,
 * deletes the flagged lines through the refactoring manager.
 */
using System.Collections.Generic;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Common.Refactoring;
using BelneVel.Editors.Krl.QuickFix;
using BelneVel.Editors.Properties;
using BelneVel.Krl2.Analysers;

namespace BelneVel.Editors.Krl.Analysers
{
    using Resources = BelneVel.Editors.Properties.Resources;
    [AnalyserId("UnreachableCode")]
    internal class RemoveUnrechableCode : QuickFixResolverBase
    {
        public RemoveUnrechableCode(IRefactoringManager refactoringManager) : base(refactoringManager)
        {
        }

        public override IList<Resolution> ProvideResolutions(AnalyserResult result)
        {
            var list = new List<Resolution>()
                        {
                            new Resolution(this, "RemoveUnreachableCode", result, Resources.RemoveUnreachableCode),
                        };

            return list;
        }

        public override bool Solve(Resolution resolution)
        {
            int line = resolution.Result.Line;
            int endLine = resolution.Result.EndlineLine ?? line;
            var change = new RemoveLinesChange(resolution.Result.Path, line, endLine);
            RefactoringManager.MakeChange(change);

            // Reports success as soon as the change has been handed to the manager.
            return true;
        }
    }
}
