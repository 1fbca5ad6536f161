/*
 * Builds the edits that remove global variable declarations that no function in the editor's
 * module uses. A single-name declaration with no references loses its line, plus any
 * array-initialization lines for that name in the data file. A multi-name declaration loses its
 * whole line when all its names are unused; otherwise each unused name is removed on its own. A
 * name counts as used only when a function mentions it without declaring it locally.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Common.Refactoring;
using BelneVel.Editors.Properties;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Editors.Krl.Refactoring.CleanUp
{
  using Resources = BelneVel.Editors.Properties.Resources;
  public class RemoveUnusedGlobalVariablesRule : ICleanupRule
  {
    public string DisplayName
    {
      get { return Resources.RemoveUnusedGlobalVariables; }
    }

    public bool Enabled { get; set; }

    public IList<ChangeBase> GetChanges(KrlEditor editor)
    {
      var changes = new List<ChangeBase>();
      var manager = editor.GetService<IKrlModelManager>();
      // Without a model manager there is no parsed module to inspect, so an empty list is
      // returned.
      if (manager == null)
      {
        return changes;
      }

      var module = manager.GetModule(editor.FilePath);
      // Records the lines already scheduled for removal, so several declarations sharing one line
      // yield only one RemoveLinesChange.
      var consumedLines = new List<int>();
      foreach (
        var variableDeclaration in
          module.DeclarationList.OfType<IVariableDeclaration>().Where(x => x.Global))
      {
        // A Count of 1 means the declaration holds one name, and its use is judged by
        // GetReferences rather than by HasReferences.
        if (variableDeclaration.Count == 1)
        {
          if (!variableDeclaration.GetReferences().Any())
          {
            var changesToADD = RemoveDeclaration(module.DatFile.DeclarationList, variableDeclaration);
            changes.AddRange(changesToADD);
          }
        }
        else
        {
          if (AllIdUnused(variableDeclaration))
          {
            if (!consumedLines.Contains(variableDeclaration.Line))
            {
              changes.Add(new RemoveLinesChange(
                variableDeclaration.GetPath(), variableDeclaration.Line, variableDeclaration.Line));
              consumedLines.Add(variableDeclaration.Line);
            }
          }
          else
          {
            // Only some names are used, so each unused name is removed by itself. For example, in
            // a declaration of A, B and C where only B is referenced, A and C each get a
            // RemoveIdInDeclaration.
            for (int i = 0; i < variableDeclaration.IdentifierCount; i++)
            {
              var identifier = variableDeclaration.GetIdentifier(i);
              if (!HasReferences(identifier, module))
              {
                changes.Add(new RemoveIdInDeclaration(editor.FilePath, identifier));
              }
            }
          }
        }
      }

      return changes;
    }

    private bool AllIdUnused(IVariableDeclaration variableDeclaration)
    {
      foreach (var identifier in variableDeclaration.GetIds())
      {
        // Stops at the first referenced name, so the method returns true only when every name is
        // unreferenced in the module's source functions.
        if (HasReferences(identifier, variableDeclaration.Module))
        {
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Determines whether [function has id refferences with name] [the specified function].
    /// </summary>
    /// <param name="function">The function.</param>
    /// <param name="idName">Name of the id.</param>
    /// <returns>
    /// 	<c>true</c> if [has id refferences with name]; otherwise, <c>false</c>.
    /// </returns>
    private bool HasIdRefferencesWithName(IKrlFunction function, string idName)
    {
      var idList = function.GetIdReferences(idName).ToList();
      if (idList.Count == 0)
      {
        return false;
      }
      return true;
    }
    
    /// <summary>
    /// Searches only the source file's functions. A function that declares the same name locally
    /// shadows the global, so its mentions are skipped.
    /// </summary>
    private bool HasReferences(IKrlIdentifier identifier, IKrlModule module)
    {
      var name = identifier.Name;
      foreach (var function in module.SourceFile.GetFunctions())
      {
        if (HasIdRefferencesWithName(function, name) && !function.SymbolTable.ContainsDeclaration(name))
        {
          return true;
        }
      }

      return false;
    }

    private IEnumerable<ChangeBase> RemoveDeclaration(
      IDeclarationList declarationList, IVariableDeclaration variableDeclaration)
    {
      var changes = new List<ChangeBase>()
                      {
                        new RemoveLinesChange(variableDeclaration.GetPath(), variableDeclaration.Line
                                              , variableDeclaration.Line)
                      };

      // remove also arrayinitializations
      var aleftLinesToRemove =
        declarationList.GetIdReferencesOfArrayDeclarations(variableDeclaration.Identifier.Name)
                       .ToList()
                       .Select(r => r.Line).ToList();
      // Starts with the declaration's own line, so an array initialization on that line is not
      // given a second removal.
      var aalreadyConsumed = new List<int> { variableDeclaration.Line };

      foreach (var line in aleftLinesToRemove)
      {
        if (aalreadyConsumed.Contains(line))
        {
          continue;
        }

        changes.Add(new RemoveLinesChange(variableDeclaration.GetPath(), line, line));
      }

      return changes;
    }
  }
}
