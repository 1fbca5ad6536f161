/*
 * For "DuplicateFunction" results, offers to delete the reported function by removing its lines.
 * The option appears only when the result carries an IKrlFunction node.
 */
using System.Collections.Generic;

using BelneVel.Editors.Common.Refactoring;
using BelneVel.Editors.Krl.QuickFix;
using BelneVel.Krl2.Analysers;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Editors.Krl.Analysers
{
    [AnalyserId("DuplicateFunction")]
    internal class DuplicateFunctionQuickFixResolver : QuickFixResolverBase
    {
        public DuplicateFunctionQuickFixResolver(Common.Contracts.IRefactoringManager refactoringManager)
            : base(refactoringManager)
        {
        }

        public override IList<Resolution> ProvideResolutions(AnalyserResult result)
        {
            var resolutions = new List<Resolution>();
            if (result.ContainsNode<IKrlFunction>())
            {
                resolutions.Add(
                    new Resolution(
                        this,
                        "RemoveThisFunction",
                        result,
                        "Remove this function")
                    );
            }

            return resolutions;
        }

        public override bool Solve(Resolution resolution)
        {
            // The node is fetched again here, so a resolution whose result holds no function
            // returns false instead of editing.
            var function = resolution.Result.GetNode<IKrlFunction>();
            if (function is null)
            {
                return false;
            }

            // The range runs from the function's start line to the line of its End node. Whether
            // both bounds are included is decided by RemoveLinesChange.
            var change = new RemoveLinesChange(
                resolution.Result.Path,
                function.Line,
                function.End.Line);

            RefactoringManager.MakeChange(change);

            return true;
        }
    }
}
