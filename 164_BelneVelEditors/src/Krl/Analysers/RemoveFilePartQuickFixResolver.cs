/*
 * Offers and applies a quick fix for an invalid part of a file header by deleting the flagged
 * lines. The "ContainsComment" userdata entry only chooses the label: true offers removing an
 * invalid comment, false an invalid empty line. Both ids lead to the same Solve, which removes the
 * result's line range through the refactoring manager.
 */
using System.Collections.Generic;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Krl.Analysers;
using BelneVel.Editors.Common.Refactoring;
using BelneVel.Editors.Krl.QuickFix;
using BelneVel.Editors.Krl.Refactoring;
using BelneVel.Editors.Properties;
using BelneVel.Krl2.Analysers;

namespace BelneVel.Editors.Krl.Analysers
{
    using Resources = BelneVel.Editors.Properties.Resources;
    [AnalyserId("InvalidHeaderFormat")]
    public class RemoveFilePartQuickFixResolver : QuickFixResolverBase
    {
        public RemoveFilePartQuickFixResolver(IRefactoringManager refactoringManager) : base(refactoringManager) { }

        public override IList<Resolution> ProvideResolutions(AnalyserResult result)
        {
            var resolutions = new List<Resolution>();
            object containsComment;
            if (result.Userdata.TryGetValue("ContainsComment", out containsComment))
            {
                // A missing key offers nothing; when the key is present, its value must be a bool
                // for this cast.
                if ((bool) containsComment)
                {
                    resolutions.Add(new Resolution(this, "RemoveInvalidComment", result, Resources.RemoveInvalidComment));
                }
                else
                {
                    resolutions.Add(new Resolution(this, "RemoveInvalidEmptyLine", result, Resources.RemoveInvalidEmptyLine));
                }
            }
            return resolutions;
        }

        public override bool Solve(Resolution resolution)
        {
            var startLine = resolution.Result.Line;
            var endLine = resolution.Result.EndLine.GetValueOrDefault(startLine);
            var change = new RemoveLinesChange(resolution.Result.Path, startLine, endLine);            
            RefactoringManager.MakeChange(change);
            return true;
        }
    }
}
