/*
 * For "NeedlessOutParameter" results, offers one fix that rewrites the parameter modifier stored
 * under "ModifierId" to IN. Solve returns false when that entry is missing or is not an
 * IKrlIdentifier. Otherwise it sends one in-place ReplaceChange to the refactoring manager.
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
    [AnalyserId("NeedlessOutParameter")]
    internal class ConvertModifierQuickFixResolver : QuickFixResolverBase
    {
        public ConvertModifierQuickFixResolver(Common.Contracts.IRefactoringManager refactoringManager)
            : base(refactoringManager)
        {
        }

        public override IList<Resolution> ProvideResolutions(AnalyserResult result)
        {
            return new List<Resolution>()
            {
                new Resolution(this, "ConvertToInParameter", result, Resources.ConvertToInParameter)
            };
        }

        public override bool Solve(Resolution resolution)
        {
            if (!resolution.Result.Userdata.ContainsKey("ModifierId"))
            {
                return false;
            }

            var modifier = resolution.Result.Userdata["ModifierId"] as IKrlIdentifier;
            if (modifier is null)
            {
                return false;
            }

            // The replaced span starts at the identifier's line and column and runs for the
            // identifier's name length. For example, a 3-character OUT is overwritten by the
            // 2-character IN, and no other text on the line moves.
            var change = new ReplaceChange(resolution.Result.Path,
                    modifier.Line, modifier.Column,
                    modifier.Name.Length, "IN");

            RefactoringManager.MakeChange(change);

            return true;
        }
    }
}
