/*
 * Offers and applies a quick fix for analyser results with id MissingDeclKeyword. When applied, it
 * rebuilds the flagged variable declaration with the decl keyword set and replaces the old text
 * through the refactoring manager.
 */
using System.Collections.Generic;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Common.Refactoring;
using BelneVel.Editors.Krl.QuickFix;
using BelneVel.Editors.Properties;
using BelneVel.Krl2.Analysers;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Editors.Krl.Analysers
{
  using Resources = BelneVel.Editors.Properties.Resources;
  [AnalyserId("MissingDeclKeyword")]
  public class AddDeclKeyword : QuickFixResolverBase
  {
    public AddDeclKeyword(IRefactoringManager refactoringManager)
      : base(refactoringManager)
    {
    }

    public override IList<Resolution> ProvideResolutions(AnalyserResult result)
    {
      // Always returns exactly one resolution, whatever the result holds; Solve later checks
      // whether the data it needs is present.
      var list = new List<Resolution>
      {
        new Resolution(this, "AddDeclKeyword", result, Resources.AddDeclKeyword)
      };

      return list;
    }

    public override bool Solve(Resolution resolution)
    {
      if (!resolution.Result.Userdata.ContainsKey("VariableDeclaration"))
      {
        return false;
      }

      var declaration = resolution.Result.Userdata["VariableDeclaration"] as IVariableDeclaration;
      if (declaration == null)
      {
        return false;
      }

      var newDeclaration = StatementBuilder.CreateVariableDeclaration().FromTemplate(declaration).WithDeclKeyword(true).Build();

      var column = declaration.Column;
      // The replaced span covers the declaration on its single line: Column 3 and EndColumn 15
      // give a length of 12.
      var length = declaration.EndColumn - column;

      var change = new ReplaceChange(resolution.Result.Path, declaration.Line, column, length, newDeclaration.ToKrl());
      RefactoringManager.MakeChange(change);

      return true;
    }
  }
}
