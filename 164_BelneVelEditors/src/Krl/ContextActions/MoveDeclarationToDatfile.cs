/*
 * Moves one identifier of a function-local variable declaration into the declaration list of the
 * module's data file. IsAvailable both decides availability and sets the title, so Title is
 * meaningful only after IsAvailable has run. Execute finds the identifier named by the caret word,
 * builds a declaration for it alone and inserts it at the line FindInsertionLine picks. Only after
 * a successful insertion does it remove the identifier from the local declaration.
 */
namespace BelneVel.Editors.Krl.ContextActions
{
  using System;
  using System.IO;
  using System.Linq;
  using Common.ContextActions;
  using Common.Contracts;
  using Common.Refactoring;
  using JetBrains.Annotations;
  using Krl2.Contracts;
  using Krl2.ObjectModel;
  using Properties;

  public class MoveDeclarationToDatfile : ContextAction
  {
    /// <summary>
    /// Filled by IsAvailable with the variable's name; null until then.
    /// </summary>
    private string title;

    public MoveDeclarationToDatfile(IRefactoringManager refactoringManager)
    {
      RefactoringManager = refactoringManager;
    }

    public override string Id => "MoveDeclarationToDatfile";

    public override string Title => title;

    private IRefactoringManager RefactoringManager { get; set; }

    public override void Execute(EditorContext context)
    {
      KrlInfo krlInfo = context.GetCached<KrlInfo>();
      var variableDeclaration = krlInfo.LocalVariable;
      if (variableDeclaration == null)
        return;

      // The caret word picks which identifier to move; the match ignores case, so COUNTER finds an
      // identifier declared as Counter.
      string currentId = context.Editor.CurrentWord;

      var idToCreate = variableDeclaration.GetIds().FirstOrDefault(id => currentId.Equals(id.Name, StringComparison.InvariantCultureIgnoreCase));

      IVariableDeclaration declarationToCreate = GetTheDeclarationToCreate(variableDeclaration, idToCreate);

      int insertionLine = FindInsertionLine(krlInfo);

      // A value of -1 means the module has no usable declaration list, so nothing is changed.
      if (insertionLine < 0)
        return;

      // The target is the edited file's path with its extension swapped, for example prog.src
      // becomes prog.dat.
      var insertLineChange = new InsertLineChange(Path.ChangeExtension(context.Path, ".dat"), insertionLine, declarationToCreate.ToKrl(), true);
      RefactoringResult result = RefactoringManager.MakeChange(insertLineChange);

      if (!result.Success)
      {
        InsightMessage.ShowError(context.Editor.TextArea, result.ErrorMessage);
        return;
      }

      // If the local declaration still holds other identifiers, its line is rewritten without the
      // moved one; otherwise the whole line is deleted.
      if (variableDeclaration.GetIds().Count > 1)
      {
        variableDeclaration.Remove(idToCreate);

        var replaceLineChange = new ReplaceLineChange(context.Path, variableDeclaration.Line, variableDeclaration.ToKrl(), true);
        RefactoringManager.MakeChange(replaceLineChange);
      }
      else
      {
        var removeLinesChange = new RemoveLinesChange(context.Path, variableDeclaration.Line, variableDeclaration.Line);
        RefactoringManager.MakeChange(removeLinesChange);
      }
    }

    public override bool IsAvailable(EditorContext context)
    {
      KrlInfo krlInfo = context.GetCached<KrlInfo>();
      if (krlInfo.CurrentModule == null || !krlInfo.CurrentModule.HasDatFile())
        return false;

      if (krlInfo.LocalVariable != null)
      {
        // The title is set before the parameter check, so it is updated even when the action ends
        // up unavailable.
        title = string.Format(Resources.MoveToDeclarationList, krlInfo.LocalVariable.Id.Name);

        // Variables that are function parameters are not offered.
        return !krlInfo.LocalVariableIsFunctionParameter;
      }

      return false;
    }

    private int FindInsertionLine(KrlInfo krlInfo)
    {
      bool placeholderDeclarationHasBeenFound;
      int insertionLine;

      if (krlInfo.CurrentModule == null)
        return -1;

      if (krlInfo.CurrentModule.DeclarationList == null)
        return -1;

      if (krlInfo.CurrentModule.DeclarationList.Count <= 0)
        return -1;

      IKrlDeclaration placeHolder;

      placeholderDeclarationHasBeenFound = FindPlaceholderForNewDeclaration(krlInfo, out placeHolder);

      if (placeholderDeclarationHasBeenFound)
        insertionLine = placeHolder.Line + 1;
      else
        insertionLine = krlInfo.CurrentModule.DeclarationList.First().Line;
      return insertionLine;
    }

    private static bool FindPlaceholderForNewDeclaration(KrlInfo krlInfo, out IKrlDeclaration placeHolder)
    {
      // Only empty lines that carry a comment are inspected; the first whose comment contains the
      // marker text wins, and the match is case-sensitive.
      foreach (IKrlDeclaration declaration in krlInfo.CurrentModule.DeclarationList)
      {
        if (!(declaration is IKrlEmptyLine emptyLine))
          continue;

        if (emptyLine.Comment == null)
          continue;

        if (emptyLine.Comment.Contains("Make here your modifications"))
        {
          placeHolder = (IKrlDeclaration)emptyLine;
          return true;
        }
      }

      placeHolder = null;
      return false;
    }

    /// <summary>
    /// Copies the type and other settings from the local declaration but keeps only the chosen
    /// identifier with its array indices.
    /// </summary>
    private IVariableDeclaration GetTheDeclarationToCreate(IVariableDeclaration declaration, IKrlIdentifier idToCreate)
    {
      return StatementBuilder
        .CreateVariableDeclaration()
        .FromTemplate(declaration)
        .ReplaceIdentifiers(idToCreate.Name, idToCreate.Indices.ToArray())
        .Build();
    }
  }
}
