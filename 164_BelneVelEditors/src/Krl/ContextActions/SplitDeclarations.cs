/*
 * Splits a declaration that names several variables into one declaration per variable.
 * GetVariableDeclaration locates the declaration from the caret element, and SeparateDeclarations
 * builds one copy per identifier. CreateChange joins these into text that replaces the original
 * line in a single change.
 */
namespace BelneVel.Editors.Krl.ContextActions
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Text;
  using Common.ContextActions;
  using Common.Contracts;
  using Common.Refactoring;
  using JetBrains.Annotations;
  using Krl2.Contracts;
  using Properties;

  public class SplitDeclarations : ContextAction
  {
    public SplitDeclarations(IRefactoringManager refactoringManager)
    {
      RefactoringManager = refactoringManager;
    }

    public override string Id => "SplitDeclarations";

    public override string Title => Resources.SplitDeclarations;

    private IRefactoringManager RefactoringManager { get; }

    public override void Execute(EditorContext context)
    {
      // This is the same lookup IsAvailable uses, and that check allows only declarations with
      // more than one identifier.
      var variableDeclaration = GetVariableDeclaration(context.GetCached<KrlInfo>());
        
      List<IVariableDeclaration> separatedDeclarations = SeparateDeclarations(variableDeclaration);
      ChangeBase change = CreateChange(variableDeclaration, separatedDeclarations);
      RefactoringManager.MakeChange(change);
    }

    public override bool IsAvailable(EditorContext context)
    { 
      try
      {
        IVariableDeclaration variableDeclaration = GetVariableDeclaration(context.GetCached<KrlInfo>());
        return variableDeclaration != null && variableDeclaration.Count > 1;
      }
      catch (Exception)
      {
        return false;
      }
    }

    private static List<IVariableDeclaration> SeparateDeclarations(IVariableDeclaration variableDeclaration)
    {
      var declarations = new List<IVariableDeclaration>(variableDeclaration.Count);

      foreach (IKrlIdentifier id in variableDeclaration.GetIds())
      {
        IVariableDeclaration declaration = StatementBuilder
          .CreateVariableDeclaration()
          .FromTemplate(variableDeclaration)
          .KeepOnlyIdentifier(id.Name)
          .Build();

        declarations.Add(declaration);
      }

      // Only the first new declaration inherits the original comment, so the comment appears once;
      // index 0 exists because Count > 1 is checked before the action is offered.
      declarations[0].Comment = variableDeclaration.Comment;
      return declarations;
    }

    private static IVariableDeclaration GetVariableDeclaration(KrlInfo krlInfo)
    {
      if (krlInfo.CurrentElement == null)
        return null;

      // The caret element may sit inside the declaration, be the declaration itself, or lie one
      // level deeper, so the parent, the element itself and the grandparent are tried in that
      // order.
      IVariableDeclaration result = krlInfo.CurrentElement.Parent as IVariableDeclaration;

      if (result == null)
        result = krlInfo.CurrentElement as IVariableDeclaration;

      if (result == null)
        result = krlInfo.CurrentElement.Parent?.Parent as IVariableDeclaration;

      return result;
    }

    private ChangeBase CreateChange(IVariableDeclaration original, List<IVariableDeclaration> separatedDeclarations)
    {
      // Columns are 1-based, so a declaration starting at column 3 gives two spaces of indentation
      // for every line after the first; the first line takes the original line's place.
      var padding = original.Column - 1;

      var replacement = new StringBuilder(separatedDeclarations[0].ToKrl());
      replacement.AppendLine();

      foreach (var declaration in separatedDeclarations.Skip(1))
        replacement.AppendLine(string.Empty.PadRight(padding) + declaration.ToKrl());

      return new ReplaceLineChange(original.GetPath(), original.Line, replacement.ToString(), true);
    }
  }
}
