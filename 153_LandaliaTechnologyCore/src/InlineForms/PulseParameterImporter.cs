/*
 * Fills a PULSE form's parameters from KRL. CanImport accepts a PULSE call with exactly three
 * arguments. Import from code sets expression mode and stores each argument's text, and also fills
 * the typed counterpart when that argument is a suitable constant. Import from a params fold sets
 * inline mode and rebuilds the three expression texts from the typed values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl2.Contracts;

namespace Landalia.TechnologyCore.InlineForms
{
  public class PulseParameterImporter : DefaultKrlParameterImporter
  {
    public PulseParameterImporter(IParameterContainer inlineForm)
        : base(inlineForm)
    {
    }

    public static bool CanImport(IKrlStatement statement)
    {
      if (!(statement is IKrlCall call) ||
          !string.Equals(call.FunctionName, "PULSE", StringComparison.OrdinalIgnoreCase))
      {
        return false;
      }

      // Any other argument count is rejected.
      return call.Arguments.Count == 3;
    }

    protected override void ImportParameterFromParamsFold(IDictionary<string, string> parameterDictionary)
    {
      // only the main structure is updated here as no additional data has to be imported
      base.ImportParameterFromParamsFold(parameterDictionary);

      // UseInlineForm is not null-checked, so the form must define it.
      InlineForm.GetParameter("UseInlineForm").Value = true;

      // Rebuilds the expressions from the typed values. For example, IoNumber 5 gives "$OUT[5]",
      // IoState false gives "FALSE" and PulseTime 0.2 gives "0.2".
      ImportIoExpression();
      ImportStateExpression();
      ImportPulseTimeExpression();
    }

    protected override void ImportParametersFromCode(IKrlStatement[] statements)
    {
      // call base method because it's responsible for comment import
      base.ImportParametersFromCode(statements);

      IKrlStatement statement = statements.FirstOrDefault();

      // This path does not check the argument count, so TryGetArgument guards each index. With two
      // arguments, PulseTimeExpression and PulseTime are left unchanged.
      if (statement is IKrlCall pulseCall && string.Equals(pulseCall.FunctionName, "PULSE", StringComparison.OrdinalIgnoreCase))
      {
        ImportParameter("UseInlineForm",() => false);

        // Each expression text is always stored. Its typed counterpart is set only when the helper
        // recognises a constant.
        if (TryGetArgument(pulseCall, 0, out IKrlExpression ioExpression))
        {
          ImportParameter("IoExpression", ()=> ioExpression.ToKrl() );
          ImportIoNumber(ioExpression);
        }
        if (TryGetArgument(pulseCall, 1, out IKrlExpression stateExpression))
        {
          ImportParameter("IoStateExpression", () => stateExpression.ToKrl() );
          ImportIoState(stateExpression);
        }
        if (TryGetArgument(pulseCall, 2, out IKrlExpression pulseTimeExpression))
        {
          ImportParameter("PulseTimeExpression", () => pulseTimeExpression.ToKrl());
          ImportPulseTimeState(pulseTimeExpression);
        }

        ImportParameter("Comment", () => pulseCall.Comment);
      }
    }

    private void ImportIoExpression()
    {
      ICommandParameter ioExpression = InlineForm.GetParameter("IoExpression");
      if (ioExpression != null)
      {
        ICommandParameter ioNumber = InlineForm.GetParameter("IoNumber");
        // When IoNumber is missing or null, IoExpression keeps its previous text. The state and
        // time helpers write an empty string in that case instead.
        if (ioNumber != null && ioNumber.Value != null)
        {
          ioExpression.Value = $"$OUT[{ioNumber.Value.ToInvariantString()}]";
        }
      }
    }

    private void ImportIoNumber(IKrlExpression ioExpression)
    {
      if (ioExpression.TryGetIdentifierReference(out IKrlIdentifierReference outIdentifier) &&
          string.Equals(outIdentifier.Name, "$OUT", StringComparison.OrdinalIgnoreCase))
      {
        // IoNumber is set only when the first index is an IKrlAddition that yields a constant
        // integer. An empty index list gives null, so the pattern fails and nothing is set.
        if (outIdentifier.Indices.FirstOrDefault() is IKrlAddition index && index.TryGetConstantInteger(out int number))
        {
          ImportParameter("IoNumber", ()=> number);
        }
      }
    }

    private void ImportIoState(IKrlExpression stateExpression)
    {
      // IoState is set only for a constant boolean; an expression such as a variable leaves it
      // unchanged.
      if (stateExpression.TryGetConstantBoolean(out bool state))
      {
        ImportParameter("IoState", () => state);
      }
    }

    private void ImportParameter<TValue>(string parameterIdentifier, Func<TValue> valueSelector)
    {
      // Parameters the form does not define are skipped.
      ICommandParameter parameter = InlineForm.GetParameter(parameterIdentifier);
      if (parameter == null)
      {
        return;
      }

      parameter.Value = valueSelector.Invoke();
    }

    private void ImportPulseTimeExpression()
    {
      ICommandParameter pulseTimeExpression = InlineForm.GetParameter("PulseTimeExpression");
      if (pulseTimeExpression != null)
      {
        ICommandParameter pulseTime = InlineForm.GetParameter("PulseTime");
        // A missing or null PulseTime becomes an empty expression.
        pulseTimeExpression.Value = pulseTime?.Value?.ToInvariantString() ?? string.Empty;
      }
    }

    private void ImportPulseTimeState(IKrlExpression pulseTimeExpression)
    {
      // PulseTime is set only for a constant double.
      if (pulseTimeExpression.TryGetConstantDouble(out double pulseTime))
      {
        ImportParameter("PulseTime", () => pulseTime);
      }
    }

    private void ImportStateExpression()
    {
      ICommandParameter ioStateExpression = InlineForm.GetParameter("IoStateExpression");
      if (ioStateExpression != null)
      {
        ICommandParameter ioState = InlineForm.GetParameter("IoState");
        // The typed state is upper-cased, so true becomes "TRUE"; a missing value becomes empty.
        ioStateExpression.Value = ioState?.Value?.ToString().ToUpperInvariant() ?? string.Empty;
      }
    }

    private bool TryGetArgument(IKrlCall call, int index, out IKrlExpression argument)
    {
      // This checks only the upper bound. For example, index 2 on a two-argument call returns
      // false with a null argument.
      if (index < call.Arguments.Count)
      {
        argument = call.Arguments[index];
        return true;
      }

      argument = null;
      return false;
    }
  }
}
