/*
 * Offers a quick fix for SignalNotValid results. When applied, it rewrites the flagged signal
 * declaration as a digital input whose start index depends on the signal's constant value, and
 * replaces the declaration's whole line through the refactoring manager.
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
  [AnalyserId("SignalNotValid")]
  internal class ConstantSignalQuickFixResolver: QuickFixResolverBase
  {
    public ConstantSignalQuickFixResolver(IRefactoringManager refactoringManager)
      : base(refactoringManager)
    {
    }

    public override IList<Resolution> ProvideResolutions(AnalyserResult result)
    {
      List<Resolution> resolutions = new List<Resolution>();

      if (!result.Userdata.ContainsKey("messageId"))
      {
        return resolutions;
      }

      // Checks whether any userdata value equals SignalNotValid, not only the messageId entry; if
      // none does, no resolution is offered.
      if (!result.Userdata.ContainsValue("SignalNotValid"))
      {
        return resolutions;
      }

      Resolution setConstantValue = new Resolution(this, "SignalNotValid", result, Resources.ShouldBeChangedToOutput);
      resolutions.Add(setConstantValue);

      return resolutions;
    }

    public override bool Solve(Resolution resolution)
    {
      var signal = resolution.Result.Userdata["Signal"] as IKrlSignalDeclaration;

      if (signal == null)
      {
        return false;
      }

      // A true constant value maps to start index 1025 and false to 1024; both branches report
      // success.
      if (signal.GetConstantValue())
      {
        SetCorrectIndexAndReplace(signal, 1025);
        return true;
      }
      else
      {
        SetCorrectIndexAndReplace(signal, 1024);
        return true;
      }
    }

    private void SetCorrectIndexAndReplace(IKrlSignalDeclaration signal, int index)
    {
      var newDeclaration = StatementBuilder.CreateSignalDeclaration().FromTemplate(signal).AsDigitalInput().WithStartIndex(index).Build();

      // Replaces the entire source line of the declaration with the rebuilt text.
      var change = new ReplaceLineChange(signal.GetPath(), signal.Line, newDeclaration.ToKrl(), true);
      RefactoringManager.MakeChange(change);
    }
  }
}
