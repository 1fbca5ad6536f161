/*
 * Offers the introduce-parameter refactoring when the caret is on an identifier reference inside a
 * function. IsAvailable filters the current element locally, then asks a newly created refactoring
 * whether it can run on the manager's current KRL context. Execute creates another refactoring
 * instance and runs it without using the editor context.
 */
namespace BelneVel.Editors.Krl.ContextActions
{
  using System;
  using System.Linq;
  using Common.ContextActions;
  using Common.Contracts;
  using Common.Refactoring;
  using JetBrains.Annotations;
  using Krl2.Contracts;
  using Krl2.Interfaces;
  using Properties;
  using Refactoring;

  public class IntroduceParameter : ContextAction
  {
    public IntroduceParameter([NotNull] IRefactoringManager refactoringManager)
    {
      // A null manager is rejected at construction, so later calls can use it without checks.
      RefactoringManager = refactoringManager ?? throw new ArgumentNullException(nameof(refactoringManager));
    }

    public override string Id { get; } = "IntroduceParameter";
    public override string Title { get; } = Resources.IntroduceParameter;

    private IRefactoringManager RefactoringManager { get; }

    public override void Execute(EditorContext context)
    {
      // A fresh refactoring is created on each call; no instance is kept between IsAvailable and
      // Execute.
      var refactoring = RefactoringManager.CreateRefactoring<IIntroduceParameterRefactoring, IKrlContext>();
      refactoring.Execute();
    }

    public override bool IsAvailable(EditorContext context)
    {
      var krlInfo = context.GetCached<KrlInfo>();
      // The cheap syntactic checks run first, so a refactoring object is created only for
      // supported identifiers.
      if (!TryGetIdentifier(krlInfo, out var reference))
        return false;

      var refactoring = RefactoringManager.CreateRefactoring<IIntroduceParameterRefactoring, IKrlContext>();
      return refactoring.CanExecute(RefactoringManager.CurrentContext<IKrlContext>());
    }

    private bool TryGetIdentifier(KrlInfo krlInfo, out IKrlIdentifierReference reference)
    {
      // Only an identifier reference qualifies; for any other element the out value is null and
      // the result is false.
      if (krlInfo.CurrentElement is IKrlIdentifierReference candidate)
      {
        reference = candidate;
        return EnsureIsSupported(candidate);
      }

      reference = null;
      return false;
    }

    /// <summary>
    /// An identifier with an enclosing function is accepted unless it names the called function
    /// or an existing parameter of that function.
    /// </summary>
    private static bool EnsureIsSupported(IKrlIdentifierReference candidate)
    {
      var parentFunction = candidate.GetParentNode<IKrlFunction>();
      if (parentFunction == null)
        return false;

      var parentCall = candidate.GetParentNode<IKrlCall>();
      // Name comparisons are culture-invariant and ignore case, so a reference FOO inside a call
      // to foo counts as the called function's own name.
      if (parentCall != null && string.Equals(parentCall.FunctionName, candidate.Name, StringComparison.InvariantCultureIgnoreCase))
        return false;

      if (parentFunction.ParameterDefinitions.Any(x => string.Equals(x.Id.Name, candidate.Name, StringComparison.InvariantCultureIgnoreCase)))
        return false;

      return true;
    }

  }
}
