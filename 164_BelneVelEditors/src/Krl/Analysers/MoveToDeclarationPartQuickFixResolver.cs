/*
 * Offers a single fix for "DeclarationNotInDeclarationPart" results: moving the flagged
 * declaration up to where declarations belong. Solve ignores the resolution id and always calls
 * Move. Move removes the declaration's line and inserts its KRL text at the line of the
 * "LastDeclaration" entry, submitting both changes in one MakeChanges call.
 */
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Common.Refactoring;
using BelneVel.Editors.Krl.QuickFix;
using BelneVel.Krl2.Analysers;
using System.Collections.Generic;
using DeclarationResources = BelneVel.Editors.Properties.Resources;

namespace BelneVel.Editors.Krl.Analysers
{
    [AnalyserId("DeclarationNotInDeclarationPart")]
    public class MoveToDeclarationPartQuickFixResolver : QuickFixResolverBase
    {
        public MoveToDeclarationPartQuickFixResolver(IRefactoringManager refactoringManager) : base(refactoringManager) { }

        public override IList<Resolution> ProvideResolutions(AnalyserResult result)
        {
            return new[] { new Resolution(this, "MoveToDeclarationSection", result, DeclarationResources.MoveToDeclarationPart) };
        }

        public override bool Solve(Resolution resolution)
        {
            return Move(resolution.Result);
        }

        private bool Move(AnalyserResult result)
        {
            // Returns false when no "WrongDeclaration" entry can be read, so nothing is changed.
            if (result.TryGet("WrongDeclaration", out Krl2.Contracts.IKrlDeclaration toMove))
            {
                // Without a "LastDeclaration" entry, the enclosing function's line is used as the
                // insertion line instead.
                var lastDecl = result.TryGet("LastDeclaration", out Krl2.Contracts.IKrlDeclaration decl) ? decl.Line : toMove.GetParentNode<Krl2.Contracts.IKrlFunction>().Line;

                var removeChange = new RemoveLinesChange(result.Path, toMove.Line, toMove.Line);
                var insertChange = new InsertLineChange(result.Path, lastDecl, toMove.ToKrl(), true);

                // The removal is listed before the insertion, and both changes go to the same file
                // path.
                RefactoringManager.MakeChanges(new List<ChangeBase> { removeChange, insertChange }, false);

                return true;
            }

            return false;
        }
    }
}
