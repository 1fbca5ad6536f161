/*
 * Offers one quick fix for the "UnusedFunctionParameter" analyser: it removes the parameter from
 * the function's DEF line, removes its local declaration, and deletes the matching argument from
 * every call it finds. `Solve` passes the analyser result to `RemoveAndUpdate`. That method reads
 * the function from `Userdata` through `ComputeRefactoringData` and collects the line edits for
 * the declaration, the signature and each call. All edits are then sent to the refactoring manager
 * as one batch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Common.Refactoring;
using BelneVel.Editors.Krl.QuickFix;
using BelneVel.Editors.Properties;
using BelneVel.Krl2.Analysers;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Editors.Krl.Analysers
{
  using Resources = BelneVel.Editors.Properties.Resources;
  /// <summary>
  /// QuickFix-Resolver, der die Def-Zeile um die jeweilige Variable anpasst und die Verwendung dieser Funktion entsprechend korrigiert
  /// </summary>
  [AnalyserIdAttribute(new[] { "UnusedFunctionParameter" })]
  internal class RemoveParameterAndUpdateUsageQuickFixResolver : QuickFixResolverBase
  {
    /// <summary>
    /// Erstellt eine neue Instanz von <see cref="RemoveParameterAndUpdateUsageQuickFixResolver"/>.
    /// </summary>
    /// <param name="refactoringManager">Der RefaktoringManager.</param>
    public RemoveParameterAndUpdateUsageQuickFixResolver(IRefactoringManager refactoringManager) :
      base(refactoringManager)
    {
    }


    /// <inheritdoc/>
    public override IList<Resolution> ProvideResolutions(AnalyserResult result)
    {
      // Offers a single resolution, and `Solve` recognises it by the id "RemoveAndUpdate".
      return new[]
             {
                 new Resolution(this, "RemoveAndUpdate", result, Resources.RemoveParameterAndUpdateUsage)
             };
    }


    /// <inheritdoc/>
    public override bool Solve(Resolution resolution)
    {
      // Any other resolution id is rejected without any edit.
      return resolution.Id == "RemoveAndUpdate" &&
             RemoveAndUpdate(resolution.Result);
    }


    private bool RemoveAndUpdate(AnalyserResult result)
    {
      RefactoringData refactoringData = ComputeRefactoringData(result);

      IKrlFunction function = refactoringData.Function;
      string idName = result.Userdata["IdName"] as string;
      // Global functions are searched for calls outside their own module as well; other functions
      // are searched only within their module and its sub-scopes.
      List<IKrlCall> calls = function.GetCalls(true, function.Global ? SearchScope.GlobalAndModuleAndSubScopes : SearchScope.ModuleAndSubScopes).ToList();

      List<ChangeBase> changes = new List<ChangeBase>();

      // The declaration step is optional: if `Userdata` has no "Declaration" entry, or it is not
      // an `IVariableDeclaration`, only the signature and the calls are edited.
      if (result.Userdata.ContainsKey("Declaration"))
      {
        IVariableDeclaration declaration = result.Userdata["Declaration"] as IVariableDeclaration;

        if (declaration != null)
        {
          // If the declaration names several ids, only the matching id is dropped and the line is
          // rewritten. For example, "DECL INT A, B" with idName "b" becomes a declaration of A
          // alone.
          if (declaration.Count > 1)
          {
            IKrlIdentifier remId = declaration.GetIds().FirstOrDefault(id => id.Name.Equals(idName, StringComparison.InvariantCultureIgnoreCase));

            declaration.Remove(remId);
            string replaceText = declaration.ToKrl();
            ReplaceLineChange lineChange = new ReplaceLineChange(result.Path, declaration.Line, replaceText, true);
            changes.Add(lineChange);
          }
          else if (declaration.Count == 1)
          {
            // A declaration holding only this id loses its whole line.
            changes.Add(new RemoveLinesChange(result.Path, declaration.Line, declaration.Line));
          }
          else
          {
            // An empty declaration aborts the fix before any edit is sent.
            return false;
          }
        }
      }

      // Parameter-Def
      IKrlParameterDefinition remParDef = function.ParameterDefinitions.FirstOrDefault(p => p.Id.Name.Equals(idName, StringComparison.InvariantCultureIgnoreCase));
      if (remParDef != null)
      {
        // The index is taken before the removal, because calls use the original position. For
        // `F(A, B, C)` with B removed, index 1 turns the call `F(1, 2, 3)` into `F(1, 3)`.
        int paramIndex = function.ParameterDefinitions.IndexOf(remParDef);
        function.ParameterDefinitions.Remove(remParDef);
        string replaceText = function.GetSignatureString();
        ReplaceLineChange lineChange = new ReplaceLineChange(result.Path, function.Line, replaceText, true);
        changes.Add(lineChange);

        // Usage
        IEnumerable<ChangeBase> changesForCalls = ComputeChangesForCalls(calls, paramIndex);
        changes.AddRange(changesForCalls);
      }

      // Also runs when no parameter matched, and the method still reports success.
      RefactoringManager.MakeChanges(changes, false, true);
      return true;
    }


    /// <summary>
    /// Ermittelt die für das Refaktoring benötigten Daten.
    /// </summary>
    /// <param name="result">Das Analyser-Ergebnis.</param>
    /// <returns>Die Daten.</returns>
    private RefactoringData ComputeRefactoringData(AnalyserResult result)
    {
      // The "Function" entry must hold an `IKrlFunction`, because this is a direct cast rather
      // than an `as`.
      IKrlFunction function = (IKrlFunction)result.Userdata["Function"];

      return new RefactoringData
             {
                 ParameterIdentifier = result.GetNode<IKrlIdentifier>(),
                 Function = function
             };
    }


    // Removes the argument at `parameterIndex` from each call and replaces the call's argument
    // text with the shortened list. The edit targets the call's own module file, which can differ
    // from the analysed file.
    private IEnumerable<ChangeBase> ComputeChangesForCalls(IEnumerable<IKrlCall> calls, int parameterIndex)
    {
      List<ChangeBase> changes = new List<ChangeBase>();

      foreach (IKrlCall call in calls)
      {
        // Skips calls with too few arguments, for example index 2 on a call that passes only two.
        if (call.Arguments.Count - 1 >= parameterIndex)
        {
          call.Arguments.RemoveAt(parameterIndex);
          int oldLength = call.Arguments.EndColumn - call.Arguments.StartColumn;
          // Clamps a negative column span to zero so the replace length is never negative.
          oldLength = Math.Max(oldLength, 0);
          ReplaceChange callChange = new ReplaceChange(call.Module.SourcePath, call.Line, call.Arguments.StartColumn, oldLength, call.Arguments.ToKrl());
          changes.Add(callChange);
        }
      }
      return changes;
    }


    // Holds the function and the parameter identifier taken from an analyser result, as filled in
    // by `ComputeRefactoringData`.
    private struct RefactoringData
    {
      /// <summary>
      /// Die Funktion.
      /// </summary>
      public IKrlFunction Function { get; set; }

      /// <summary>
      /// Der Identifier des Parameters.
      /// </summary>
      public IKrlIdentifier ParameterIdentifier { get; set; }
    }
  }
}
