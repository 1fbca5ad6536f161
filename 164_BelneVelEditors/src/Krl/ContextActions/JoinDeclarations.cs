/*
 * Merges all non-constant variable declarations of one data type within a function into the
 * declaration under the caret. GetDeclarationsWithSameType scans the function's symbol table to
 * find them. Execute moves every other declaration's identifiers into the target, deletes their
 * lines and rewrites the target's line, submitting all edits together. IsAvailable requires at
 * least two such declarations.
 */
namespace BelneVel.Editors.Krl.ContextActions
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using Common.ContextActions;
  using Common.Contracts;
  using Common.Refactoring;
  using JetBrains.Annotations;
  using Krl2.Contracts;
  using Properties;

  public class JoinDeclarations : ContextAction
  {
    public JoinDeclarations([NotNull] IRefactoringManager refactoringManager)
    {
      if (refactoringManager == null)
        throw new ArgumentNullException(nameof(refactoringManager));
      RefactoringManager = refactoringManager;
    }

    public override string Id => "JoinDeclarations";
    public override string Title => Resources.JoinDeclarations;

    private IRefactoringManager RefactoringManager { get; }

    public override void Execute(EditorContext context)
    {
      var krlInfo = context.GetCached<KrlInfo>();
      if (krlInfo == null)
        return;

      var targetDeclaration = krlInfo.GetVariableDeclarationUnderCaret();
      var declarationsWithSameType = GetDeclarationsWithSameType(targetDeclaration);

      var changes = new List<ChangeBase>();
      var declarationComments = new List<string>();

      foreach (var declaration in declarationsWithSameType)
      {
        // The target itself is part of the set, so it is skipped to avoid adding its identifiers
        // twice and removing its own line.
        if (declaration.Equals(targetDeclaration))
          continue;

        foreach (var id in declaration.GetIds())
          targetDeclaration.AddId(id);

        if (declaration.Comment != null)
          declarationComments.Add(declaration.Comment);

        // Each removal uses the path of its own declaration rather than the editor's path.
        changes.Add(new RemoveLinesChange(declaration.GetPath(), declaration.Line, declaration.Line));
      }

      // A comment is carried over only when the target has none and exactly one merged declaration
      // had one; with two or more comments, none is copied.
      if (targetDeclaration.Comment == null && declarationComments.Count == 1)
        targetDeclaration.Comment = declarationComments[0];

      var replaceChange = new ReplaceLineChange(targetDeclaration.GetPath(), targetDeclaration.Line, targetDeclaration.ToKrl(), true);
      changes.Add(replaceChange);

      // Removals and the rewrite of the target line go into one MakeChanges call, in the order
      // they were added.
      RefactoringManager.MakeChanges(changes);
    }

    public override bool IsAvailable(EditorContext context)
    {
      try
      {
        // A count of one means the caret's declaration is the only one of its type; any exception
        // also hides the action.
        return GetDeclarationsWithSameType(context.GetCached<KrlInfo>().GetVariableDeclarationUnderCaret()).Count > 1;
      }
      catch (Exception)
      {
        return false;
      }
    }

    private static ICollection<IVariableDeclaration> GetDeclarationsWithSameType(IVariableDeclaration variableDeclaration)
    {
      var function = variableDeclaration?.GetParentNode<IKrlFunction>();
      // A declaration outside a function yields an empty set, so IsAvailable returns false.
      if (function == null)
        return new IVariableDeclaration[0];

      var dataType = variableDeclaration.Type;
      var declarations = new HashSet<IVariableDeclaration>();

      foreach (var entry in function.SymbolTable)
      {
        // Only the first declaration of each symbol entry is considered; entries whose declaration
        // is not a variable declaration are skipped.
        var declaration = entry.Declarations.FirstOrDefault()?.GetDeclaration() as IVariableDeclaration;

        if (declaration == null)
          continue;

        if (declaration.Constant != null)
          continue;

        // The static Equals also copes with a null type on either side.
        if (!Equals(declaration.Type, dataType))
          continue;

        // A declaration listing several identifiers appears under each of those symbols; the set
        // keeps it once, so the count is of declarations, not names.
        if (declarations.Contains(declaration))
          continue;

        declarations.Add(declaration);
      }

      return declarations;
    }
  }
}
