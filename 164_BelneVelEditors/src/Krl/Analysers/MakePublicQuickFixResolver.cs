/*
 * For "GlobalOnlyPublic" results, offers to mark the declaration list stored under
 * "DeclarationList" as PUBLIC. It does this by appending the keyword to the text of that list's
 * line. A missing entry, or one that is not an IDeclarationList, makes Solve return false.
 */
using System.Collections.Generic;
using BelneVel.Editors.Common.Refactoring;
using BelneVel.Editors.Krl.QuickFix;
using BelneVel.Editors.Properties;
using BelneVel.Krl2.Analysers;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Editors.Krl.Analysers
{
    using Resources = BelneVel.Editors.Properties.Resources;
    [AnalyserId("GlobalOnlyPublic")]
    internal class MakePublicQuickFixResolver : QuickFixResolverBase
    {
        public MakePublicQuickFixResolver(Common.Contracts.IRefactoringManager refactoringManager)
            : base(refactoringManager)
        {
        }

        public override IList<Resolution> ProvideResolutions(AnalyserResult result)
        {
            return new List<Resolution>()
            {
                new Resolution(this, "MakePublic", result, Resources.MakeDeclarationListPublic)
            };
        }

        public override bool Solve(Resolution resolution)
        {
            if (!resolution.Result.Userdata.ContainsKey("DeclarationList"))
            {
                return false;
            }

            var declList = resolution.Result.Userdata["DeclarationList"] as IDeclarationList;
            if (declList is null)
            {
                return false;
            }

            // The leading space keeps the keyword from fusing with the last token already on the
            // line. Only the line number of the list is used, not its column.
            var change = new AppendTextChange(resolution.Result.Path, declList.Line, " PUBLIC");
            RefactoringManager.MakeChange(change);

            return true;
        }
    }
}
