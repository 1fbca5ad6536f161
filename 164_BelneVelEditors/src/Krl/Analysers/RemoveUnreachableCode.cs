/*
 * Offers quick fixes for "UnreachableCode" results that delete the flagged lines. Three scopes are
 * offered: the single result, all matching results in the function, or all results of this id in
 * the file. `ProvideResolutions` builds one parent resolution with two child resolutions. `Solve`
 * dispatches on the resolution id, and every path turns results into line removals through
 * `ComputeChanges` and applies them in one `MakeChanges` call.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Common.Refactoring;
using BelneVel.Editors.Krl.QuickFix;
using BelneVel.Editors.Properties;
using BelneVel.Krl2.Analysers;

namespace BelneVel.Editors.Krl.Analysers
{
  using Resources = BelneVel.Editors.Properties.Resources;
  /// <summary>
  /// Analyser-QuickFix, der unerreichbaren Code entfernt.
  /// </summary>
  [AnalyserId(new[] { "UnreachableCode" })]
  internal class RemoveUnreachableCode : QuickFixResolverBase
  {
    /// <summary>
    /// Erstellt eine neue Instanz von <see cref="RemoveUnreachableCode"/>.
    /// </summary>
    /// <param name="refactoringManager">Der RefaktoringManager.</param>
    public RemoveUnreachableCode(IRefactoringManager refactoringManager) :
      base(refactoringManager)
    {
    }


    /// <inheritdoc/>
    public override IList<Resolution> ProvideResolutions(AnalyserResult result)
    {
      Resolution parent = new Resolution(this, "Remove", result, Resources.RemoveUnreachableCode);
      parent.ChildResolutions.Add(new Resolution(this, "RemoveInFunction", result, Resources.RemoveUnreachableCodeInFunction));
      parent.ChildResolutions.Add(new Resolution(this, "RemoveInFile", result, Resources.RemoveUnreachableCodeInFile));

      return new List<Resolution> { parent };
    }


    /// <inheritdoc/>
    public override bool Solve(Resolution resolution)
    {
      // Unknown ids fall through and return false.
      switch (resolution.Id)
      {
        case "Remove":
          return Remove(resolution.Result);
        case "RemoveInFunction":
          return RemoveInFunction(resolution.Result);
        case "RemoveInFile":
          return RemoveInFile(resolution.Result);
      }
      return false;
    }


    private IEnumerable<ChangeBase> ComputeChanges(IEnumerable<AnalyserResult> results)
    {
      foreach (AnalyserResult result in results)
      {
        int line = result.Line;
        int endLine = result.EndLine ?? line;
        yield return new RemoveLinesChange(result.Path, line, endLine);
      }
    }


    private bool Remove(AnalyserResult result)
    {
      // `ToArray` forces the lazy sequence before the changes are handed over.
      ChangeBase[] changes = ComputeChanges(new[] { result }).ToArray();
      RefactoringManager.MakeChanges(changes, true, true);
      return true;
    }


    private bool RemoveInFile(AnalyserResult result)
    {
      // Grouping by line places results on the same line next to each other, but every result in a
      // group still produces its own removal.
      ChangeBase[] changes = result.GetResults(result.Id)
                                   .GroupBy(r => r.Line)
                                   .SelectMany(ComputeChanges)
                                   .ToArray();
      RefactoringManager.MakeChanges(changes, true, true);
      return true;
    }


    private bool RemoveInFunction(AnalyserResult result)
    {
      // Same as `RemoveInFile`, but limited to the results that `GetResultsForFunction` returns
      // for the function containing this result.
      ChangeBase[] changes = result.GetResultsForFunction()
                                   .GroupBy(r => r.Line)
                                   .SelectMany(ComputeChanges)
                                   .ToArray();
      RefactoringManager.MakeChanges(changes, true, true);
      return true;
    }
  }
}
