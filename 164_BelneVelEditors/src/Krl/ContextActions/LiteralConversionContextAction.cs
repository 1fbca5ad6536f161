/*
 * Base class for context actions that rewrite an integer or character literal in another number or
 * character format. Each ConvertTo overload builds the new literal text with StatementBuilder. It
 * then replaces exactly the old literal's span, starting at its column and running EndColumn minus
 * Column characters, through a single ReplaceChange.
 */
namespace BelneVel.Editors.Krl.ContextActions
{
  using System;
  using Common.ContextActions;
  using Common.Contracts;
  using Common.Refactoring;
  using JetBrains.Annotations;
  using Krl2.Contracts;

  public abstract class LiteralConversionContextAction : ContextAction
  {
    protected LiteralConversionContextAction([NotNull] IRefactoringManager refactoringManager)
    {
      RefactoringManager = refactoringManager ?? throw new ArgumentNullException(nameof(refactoringManager));
    }

    protected IRefactoringManager RefactoringManager { get; }

    protected void ConvertTo(IKrlConstantInteger constantInteger, KrlNumberFormat numberFormat)
    {
      IKrlConstantInteger constant = StatementBuilder.CreateConstantInteger().FromTemplate(constantInteger).WithNumberFormat(numberFormat).Build();
      // For example, a literal spanning columns 10 to 14 is replaced over 4 characters, leaving
      // the rest of the line untouched.
      ReplaceChange replaceChange = new ReplaceChange(constantInteger.GetPath(), constantInteger.Line, constantInteger.Column, constantInteger.EndColumn - constantInteger.Column, constant.ToKrl());
      RefactoringManager.MakeChange(replaceChange);
    }

    protected void ConvertTo(IKrlConstantChar constantCharacter, KrlCharacterFormat outputStyle)
    {
      var constant = StatementBuilder.CreateConstantChar().FromTemplate(constantCharacter);
      // A target style that contains every Number flag bit is applied as given; otherwise a
      // double-quoted source already in binary or hexadecimal keeps its double-quote flag.
      if ((outputStyle & KrlCharacterFormat.Number) == KrlCharacterFormat.Number)
        constant.WithFormat(outputStyle);
      else if (constantCharacter.Format.HasFlag(KrlCharacterFormat.DoubleQuote | KrlCharacterFormat.Binary))
        constant.WithFormat(KrlCharacterFormat.DoubleQuote | outputStyle);
      else if (constantCharacter.Format.HasFlag(KrlCharacterFormat.DoubleQuote | KrlCharacterFormat.Hexadecimal))
        constant.WithFormat(KrlCharacterFormat.DoubleQuote | outputStyle);
      else
        constant.WithFormat(outputStyle);

      var replaceChange = new ReplaceChange(constantCharacter.GetPath(), constantCharacter.Line, constantCharacter.Column, constantCharacter.EndColumn - constantCharacter.Column, constant.Build().ToKrl());
      RefactoringManager.MakeChange(replaceChange);
    }

    /// <summary>
    /// Turns an integer literal into a character literal with the same value in the requested
    /// format.
    /// </summary>
    protected void ConvertTo(IKrlConstantInteger constantInteger, KrlCharacterFormat outputStyle)
    {
      var constant = StatementBuilder.CreateConstantChar().WithValue(constantInteger.Value).WithFormat(outputStyle).Build();
      var replaceChange = new ReplaceChange(constantInteger.GetPath(), constantInteger.Line, constantInteger.Column, constantInteger.EndColumn - constantInteger.Column, constant.ToKrl());
      RefactoringManager.MakeChange(replaceChange);
    }
  }
}
