using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Common.Refactoring;
using BelneVel.Editors.Krl.Refactoring.CleanUp;
using BelneVel.Editors.Properties;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;

namespace BelneVel.Editors.Krl.Refactoring
{
  using Resources = BelneVel.Editors.Properties.Resources;
  /// <summary>
  /// Collects ReplaceChange edits into ChangeMap through PrepareRename and applies them all in
  /// Execute. ChangeMap keeps every change added since construction.
  /// </summary>
  public class RenamingAction : IRefactoring<IKrlContext>
  {
    public RenamingAction(IRefactoringManager refactoringManager, IRefactoringContext context, IKrlModule module)
    {
      RefactoringManager = refactoringManager;
      Context = context;
      Module = module;
      KrlModel = module.Model;
      ChangeMap = new List<ChangeBase>();
    }

    /// <summary>
    /// Leaves Context null. CanRename and PrepareRename read Context, so they need the other
    /// constructor. The Execute overloads do not use it.
    /// </summary>
    public RenamingAction(IRefactoringManager refactoringManager, IKrlModule module)
    {
      RefactoringManager = refactoringManager;
      Module = module;
      KrlModel = module.Model;
      ChangeMap = new List<ChangeBase>();
    }

    /// <summary>
    /// Gets the reason why this can not be renamed.
    /// </summary>
    public string CanNotRenameReason { get; private set; }
    public IList<ChangeBase> ChangeMap { get; private set; }
    public bool IsLocalChange { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether [do silent rename] is activated.
    /// </summary>
    /// <value>
    /// <c>true</c> if [do silent rename]; otherwise, <c>false</c>.
    /// </value>
    public bool RenameSilent { get; set; }

    /// <summary>
    /// Gets the refactoring manager.
    /// </summary>
    /// <value>The refactoring manager.</value>
    public IRefactoringManager RefactoringManager { get; }

    public IRefactoringContext Context { get; }

    protected IKrlModule Module { get; }

    /// <summary>
    /// Gets the current parsed KrlModel.
    /// </summary>
    /// <value>
    /// The KrlModel.
    /// </value>
    private IKrlModel KrlModel { get; }

    /// <summary>
    /// Determines whether the refactoring given can be executed with the context  given.
    /// </summary>
    /// <param name="context">The context to check.</param>
    /// <returns>
    /// 	<c>true</c> if this instance can execute the specified context; otherwise, <c>false</c>.
    /// </returns>
    public bool CanExecute(IKrlContext context)
    {
      return true;
    }

    /// <summary>
    /// Determines whether the refactoring can be executed with the specified context and params.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <param name="parameters">The parameters.</param>
    /// <returns>
    /// 	<c>true</c> if this instance can execute the specified context; otherwise, <c>false</c>.
    /// </returns>
    public bool CanExecute(IKrlContext context, IRefactoringParameters parameters)
    {
      return true;
    }

    /// <summary>
    /// Determines whether can rename the specified old name.
    /// </summary>
    /// <param name="oldName">The old name.</param>
    /// <param name="newName">The new name.</param>
    /// <returns>
    /// 	<c>true</c> if the specified old name can be renamed to the new name; otherwise, <c>false</c>.
    /// </returns>
    public bool CanRename(string oldName, string newName)
    {
      // Checks run in a fixed order: name syntax, then conflicts inside the function and the
      // module, then globals in the whole model. The first failure sets the reason and stops.
      if (!IsValidVariableName(newName))
      {
        CanNotRenameReason = Resources.NoValidKrlName;
        return false;
      }

      // only when the local module is already in use
      var function = Module.SourceFile.GetFunction(Context.Line);
      // Conflicts with function locals and module declarations are checked only when the cursor
      // line lies inside a function. Elsewhere only the global check applies.
      if (function != null)
      {
        if (function.SymbolTable.ContainsDeclaration(newName))
        {
          CanNotRenameReason = Resources.NameExistsInFunction;
          return false;
        }

        if (Module.DeclarationList.GetDeclaration<IIdentifierDeclaration>(newName) != null)
        {
          CanNotRenameReason = Resources.NameExistsInDatfile;
          return false;
        }
      }

      // when another module has a global with the same name. 
      if (KrlModel.GetGlobalVariableDeclaration(newName) != null)
      {
        CanNotRenameReason = Resources.GlobalVariableExists;
        return false;
      }

      // Cleared on success, so a message from an earlier failed check disappears.
      CanNotRenameReason = null;
      return true;
    }

    /// <summary>
    /// Executes the refactoring using the specified context.
    /// </summary>
    /// <param name="context">The context to use.</param>
    /// <param name="parameters">The parameters.</param>
    public void Execute(IKrlContext context, IRefactoringParameters parameters)
    {
      Execute();
    }

    public void Execute(IKrlContext context)
    {
      Execute();
    }

    public void Execute()
    {
      // All changes are verified before any is made. If one is denied, nothing is applied and the
      // first denial's reason is thrown as a RefactoringException.
      var deniedChanges = RefactoringManager.VerifyChanges(ChangeMap);
      if (deniedChanges.Any())
      {
        throw new RefactoringException(deniedChanges[0].Reason);
      }

      RefactoringManager.MakeChanges(ChangeMap, RenameSilent, true);
    }

    public void Execute(IRefactoringParameters parameters)
    {
      Execute();
    }

    /// <summary>
    /// Adds changes to ChangeMap without editing anything. Returns true when oldName resolves to a
    /// declaration, and false when nothing by that name is found.
    /// </summary>
    public bool PrepareRename(string oldName, string newName)
    {
      // local global variable
      if ((Context.DocumentType == ".src" || Context.DocumentType == ".sub")
       && Module.SourceFile.GetFunction(Context.Line) != null)
      {
        // In a .src or .sub file with the cursor inside a function, a global of that name takes
        // precedence over module declarations.
        var globalVar = KrlModel.GetGlobalVariableDeclaration(oldName);
        if (globalVar != null)
        {
          return ComputeRenameForGlobalVariable(globalVar, newName);
        }
      }

      // local in dat/sub
      var declaration = Module.DeclarationList.GetDeclaration<IIdentifierDeclaration>(oldName);
      if (declaration != null)
      {
        var declarationWithModifier = declaration as IKrlDeclarationWithModifiers;
        // Declarations marked Global are renamed across all modules. Any other declaration is
        // renamed only in this module's files.
        return declarationWithModifier != null && declarationWithModifier.Global 
          ? ComputeRenameForGlobalVariable(declaration, newName) 
          : ComputeRenameForModuleVariable(declaration, newName);
      }

      return false;
    }

    private static void SortReferences(List<IKrlIdentifierReference> idReferences)
    {
      idReferences.Sort(
        (a, b) =>
        a.Line == b.Line ? a.Column.CompareTo(b.Column) : a.Line.CompareTo(b.Line));
    }

    /// <summary>
    /// Adds a change.
    /// </summary>
    /// <param name="change">A change.</param>
    private void AddChange(ChangeBase change)
    {
      ChangeMap.Add(change);
    }

    private bool ComputeRenameForGlobalVariable(
      IIdentifierDeclaration declaration, string newName)
    {
      // Array initialisations in the declaring module's list refer to the variable by name, so
      // they are renamed in the declaration's file.
      foreach (var item in declaration.Module.DeclarationList.GetIdReferencesOfArrayDeclarations(declaration.Identifier.Name))
      {
        var lineToReplace = item.Line;
        var columnToReplace = item.Column;
        var replaceChange = new ReplaceChange(declaration.GetPath(), lineToReplace, columnToReplace,
                                              Context.CurrentWord.Length, newName);
        AddChange(replaceChange);
      }

      // rename references in all modules who have containments.
      foreach (var module in KrlModel.GetModules())
      {
        var idReferences = new List<IKrlIdentifierReference>();
        foreach (var function in module.SourceFile.GetFunctions())
        {
          // A function that declares a local of the same name is skipped, because its uses refer
          // to that local.
          if (!function.SymbolTable.ContainsDeclaration(declaration.Identifier.Name))
          {
            var alistIdSrc = function.GetIdReferences(declaration.Identifier.Name).ToList();
            idReferences.AddRange(alistIdSrc);
          }
        }

        SortReferences(idReferences);
        var path = module.SourcePath;

        for (var index = idReferences.Count - 1; index >= 0; index--)
        {
          var lineToReplace = idReferences[index].Line;
          var columnToReplace = idReferences[index].Column;
          var replaceChange = new ReplaceChange(
            path, lineToReplace, columnToReplace, Context.CurrentWord.Length, newName);
          AddChange(replaceChange);
        }
      }

      var declarationPath = declaration.GetPath();
      var identifiable = declaration as IIdentifiable;
      // The declaration's own identifier is renamed last. A declaration that is not IIdentifiable
      // gets no change here.
      if (identifiable != null)
      {
        var lineToReplace = identifiable.Id.Line;
        var columnToReplace = identifiable.Id.Column;
        var replaceChange = new ReplaceChange(
          declarationPath, lineToReplace, columnToReplace, Context.CurrentWord.Length, newName);
        AddChange(replaceChange);
      }

      return true;
    }

    /// <summary>
    /// Computes the rename for a module variable.
    /// </summary>
    /// <param name="variableDeclaration">The variable declaration.</param>
    /// <param name="newName">The new name.</param>
    /// <returns><c>true</c> once the changes have been collected.</returns>
    private bool ComputeRenameForModuleVariable(
      IIdentifierDeclaration variableDeclaration, string newName)
    {
      var idReferences = new List<IKrlIdentifierReference>();
      // Only functions of this module's source file are searched. Functions declaring a same-named
      // local are skipped.
      foreach (var function in Module.SourceFile.GetFunctions())
      {
        if (!function.SymbolTable.ContainsDeclaration(variableDeclaration.Identifier.Name))
        {
          var alistIdSrc = function.GetIdReferences(variableDeclaration.Identifier.Name).ToList();
          idReferences.AddRange(alistIdSrc);
        }
      }

      SortReferences(idReferences);
      var sourcePath = Module.SourcePath;
      for (var index = idReferences.Count - 1; index >= 0; index--)
      {
        var lineToReplace = idReferences[index].Line;
        var columnToReplace = idReferences[index].Column;
        var replaceChange = new ReplaceChange(
          sourcePath, lineToReplace, columnToReplace, Context.CurrentWord.Length, newName);
        AddChange(replaceChange);
      }

      // Array initialisations of the variable are renamed in this module's dat file.
      var idrefs =
        Module.DeclarationList.GetIdReferencesOfArrayDeclarations(
          variableDeclaration.Identifier.Name).ToList();
      SortReferences(idrefs);
      var datPath = Module.DatPath;
      for (var index = idrefs.Count - 1; index >= 0; index--)
      {
        var lineToReplace = idrefs[index].Line;
        var columnToReplace = idrefs[index].Column;
        var replaceChange = new ReplaceChange(
          datPath, lineToReplace, columnToReplace, Context.CurrentWord.Length, newName);
        AddChange(replaceChange);
      }

      var declarationPath = variableDeclaration.GetPath();
      var identifiable = variableDeclaration as IIdentifiable;
      if (identifiable != null)
      {
        foreach (var id in identifiable.GetIds())
        {
          // Names are compared ignoring case. Only the first matching id of a multi-name
          // declaration is replaced before returning.
          if (id.Name.Equals(variableDeclaration.Identifier.Name,
                             StringComparison.CurrentCultureIgnoreCase))
          {
            var lineToReplace = id.Line;
            var columnToReplace = id.Column;
            var replaceChange = new ReplaceChange(
              declarationPath, lineToReplace, columnToReplace, Context.CurrentWord.Length,
              newName);
            AddChange(replaceChange);
            return true;
          }
        }
      }

      return true;
    }

    /// <summary>
    /// Determines whether the specified name is a valid variable name.
    /// </summary>
    /// <param name="newName">The name.</param>
    /// <returns>
    /// <c>true</c> if the specified name is a valid variable name; otherwise, <c>false</c>.
    /// </returns>
    private bool IsValidVariableName(string newName)
    {
      return KrlRegularExpressions.ValidNameRegex.IsMatch(newName);
    }
  }
}
