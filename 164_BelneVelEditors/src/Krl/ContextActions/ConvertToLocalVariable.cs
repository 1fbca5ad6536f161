/*
 * Moves one variable from a module's data-file declaration into local declarations inside the
 * source-file functions that use it. IsAvailable offers the action only when the caret is on a
 * non-global, non-constant variable in the data file and the edited file is not the module's
 * source file. Execute inserts a copy of the declaration into every function that references the
 * name without declaring it. Only after those insertions succeed does it remove the variable from
 * its original declaration.
 */
namespace BelneVel.Editors.Krl.ContextActions
{
  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.Linq;
  using Common.ContextActions;
  using Common.Contracts;
  using Common.Refactoring;
  using JetBrains.Annotations;
  using Krl2.Contracts;
  using Properties;

  public class ConvertToLocalVariable : ContextAction
  {
    public ConvertToLocalVariable(IRefactoringManager refactoringManager)
    {
      RefactoringManager = refactoringManager;
    }

    public override string Id => "ConvertToLocalVariable";

    public override string Title => Resources.ConvertToLocalVariable;

    private IRefactoringManager RefactoringManager { get; }

    public override void Execute(EditorContext context)
    {
      KrlInfo krlInfo = context.GetCached<KrlInfo>();
      // This is the same lookup IsAvailable uses; if the caret is not on an identifier whose
      // parent is a variable declaration, nothing is changed.
      var idToMove = krlInfo.CurrentModule.DatFile.GetElementAt(context.CaretLine, context.CaretColumn) as IKrlIdentifier;
      var declarationToMove = idToMove?.Parent as IVariableDeclaration;
      if (declarationToMove == null)
        return;

      IList<ChangeBase> changes = new List<ChangeBase>(5);

      IEnumerable<int> insertionPositions = FindInsertionPositions(idToMove);

      // The new declaration copies the original's type and template but holds only the moved
      // identifier with its indices. For example, with the caret on b in a line declaring a and
      // b[5], the result declares b[5] alone.
      string newDeclarationCode =
        StatementBuilder.CreateVariableDeclaration()
          .FromTemplate(declarationToMove)
          .WithDataType(declarationToMove.Type)
          .ReplaceIdentifiers(idToMove.Name, idToMove.Indices.ToArray())
          .Build().ToKrl();

      foreach (var position in insertionPositions)
      {
        var insertLineChange = new InsertLineChange(idToMove.Module.SourcePath, position, newDeclarationCode, true);
        changes.Add(insertLineChange);
      }

      // All insertions go through one call, and the original declaration is touched only after
      // that call reports success, so a failure leaves the data file as it was.
      RefactoringResult result = RefactoringManager.MakeChanges(changes, false, true);
      if (!result.Success)
      {
        InsightMessage.ShowError(context.Editor.TextArea, result.ErrorMessage);
        return;
      }

      // With several identifiers, the line is rewritten without the moved one; with a single
      // identifier, the whole line is removed. For example, Count 2 with names a and b, moving b,
      // leaves a declaration of a.
      if (declarationToMove.Count > 1)
      {
        IVariableDeclaration variable = StatementBuilder
          .CreateVariableDeclaration()
          .FromTemplate(declarationToMove)
          .RemoveIdentifier(idToMove.Name)
          .Build();

        var replaceLineChange = new ReplaceLineChange(context.Path, declarationToMove.Line, variable.ToKrl(), true);
        RefactoringManager.MakeChange(replaceLineChange);
      }
      else
      {
        var removeLinesChange = new RemoveLinesChange(context.Path, declarationToMove.Line, declarationToMove.Line);
        RefactoringManager.MakeChange(removeLinesChange);
      }
    }

    public override bool IsAvailable(EditorContext context)
    { 
      try
      {
        KrlInfo krlInfo = context.GetCached<KrlInfo>();
        IKrlModule module = krlInfo.CurrentModule;

        if (module == null || !module.HasDatFile() || !module.HasSourceFile())
          return false;

        // Both paths are normalised to full paths and compared without case, so the action is
        // hidden whenever the source file itself is being edited.
        if (string.Equals(Path.GetFullPath(context.Path), Path.GetFullPath(module.SourcePath), StringComparison.OrdinalIgnoreCase))
          return false;

        var elementToEvaluate = krlInfo.CurrentModule.DatFile.GetElementAt(context.CaretLine, context.CaretColumn) as IKrlIdentifier;
        var declaration = elementToEvaluate?.Parent as IVariableDeclaration;

        if (declaration == null)
          return false;

        if (declaration.Global)
          return false;

        if (declaration.Const)
          return false;

        return true;
      }
      catch (Exception)
      {
        return false;
      }
    }

    /// <summary>
    /// Lazily yields the line of each source-file function that references the name but has no
    /// declaration of its own; functions that already declare it are skipped so they get no
    /// duplicate. The sequence is evaluated only when Execute enumerates it.
    /// </summary>
    private IEnumerable<int> FindInsertionPositions(IKrlIdentifier id)
    {
      foreach (var function in id.Module.SourceFile.GetFunctions())
      {
        if (function.GetDeclaration(id.Name) == null && function.GetIdReferences(id.Name, true).Any())
          yield return function.Line;
      }
    }
  }
}
