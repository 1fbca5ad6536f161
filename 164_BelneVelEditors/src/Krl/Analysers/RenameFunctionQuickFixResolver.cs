/*
 * Offers a quick fix for "WrongMainfunctionName" that renames the function to the file name
 * without its extension. The fix is only offered when the result carries a "FilePath" entry, which
 * supplies the name shown in the label. `Solve` takes the new name from the result's `Path`
 * instead.
 */
using System.Collections.Generic;
using System.IO;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Common.Refactoring;
using BelneVel.Editors.Krl.QuickFix;
using BelneVel.Editors.Properties;
using BelneVel.Krl2.Analysers;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Editors.Krl.Analysers
{
  using Resources = BelneVel.Editors.Properties.Resources;
  /// <summary>
  /// QuickFix-Resolver, der die Funktion umbenennt.
  /// </summary>
  [AnalyserIdAttribute(new[] { "WrongMainfunctionName" })]
  internal class RenameFunctionQuickFixResolver : QuickFixResolverBase
  {
    /// <summary>
    /// Erstellt eine neue Instanz von <see cref="RenameFunctionQuickFixResolver"/>.
    /// </summary>
    /// <param name="refactoringManager">Der RefaktoringManager.</param>
    public RenameFunctionQuickFixResolver(IRefactoringManager refactoringManager) :
      base(refactoringManager)
    {
    }


    /// <inheritdoc/>
    public override IList<Resolution> ProvideResolutions(AnalyserResult result)
    {
      List<Resolution> resolutions = new List<Resolution>();

      // Without "FilePath" the list stays empty and no fix is shown.
      if (result.Userdata.ContainsKey("FilePath"))
      {
        string newName = Path.GetFileNameWithoutExtension((string)result.Userdata["FilePath"]);
        resolutions.Add(new Resolution(this, "RenamToFilename", result, string.Format(Resources.RenameFunction, newName)));
      }

      return resolutions;
    }


    /// <inheritdoc/>
    public override bool Solve(Resolution resolution)
    {
      // Both a missing "Function" entry and an entry that is not an `IKrlFunction` end without any
      // edit.
      if (!resolution.Result.Userdata.ContainsKey("Function"))
      {
        return false;
      }
      IKrlFunction function = resolution.Result.Userdata["Function"] as IKrlFunction;
      if (function == null)
      {
        return false;
      }
      // For a path ending in "Main.src" the new name is "Main".
      string name = Path.GetFileNameWithoutExtension(resolution.Result.Path);
      // Overwrites exactly the old name's length, starting at the identifier's column on the
      // function line, so the rest of the DEF line stays untouched.
      RefactoringManager.MakeChange(new ReplaceChange(resolution.Result.Path, function.Line, function.Id.Column, function.Name.Length, name));
      return true;
    }
  }
}
