/*
 * Fills an OUT form's parameters from KRL. CanImport decides whether a statement is a single-index
 * $OUT assignment. Import from code sets expression mode, keeps the raw index and value texts, and
 * also sets the typed number and state when those texts are literals. Import from a params fold
 * sets inline mode and copies the typed values into the expression texts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl2.Contracts;

namespace Landalia.TechnologyCore.InlineForms
{
  public class OutParameterImporter : DefaultKrlParameterImporter
  {
    public OutParameterImporter(IParameterContainer inlineForm)
        : base(inlineForm)
    {
    }

    /// <summary>
    /// This accepts only an assignment to $OUT, in any case, with exactly one index, such as
    /// "$OUT[4] = TRUE". Two indices fail the check. Because &amp;&amp; short-circuits, a
    /// non-assignment returns false before the local functions read assignment.
    /// </summary>
    public static bool CanImport(IKrlStatement statement)
    {
      var assignment = statement as IKrlAssignment;

      bool IsOutputIdentifier()
      {
        return string.Equals(assignment.IdReference.Name, "$OUT", StringComparison.OrdinalIgnoreCase);
      }

      bool HasSingleIndexer()
      {
        return assignment.IdReference.Indices.Count == 1;
      }

      return assignment != null && IsOutputIdentifier() && HasSingleIndexer();
    }

    protected override void ImportParameterFromParamsFold(IDictionary<string, string> parameterDictionary)
    {
      // only the main structure is updated here as no additional data has to be imported
      base.ImportParameterFromParamsFold(parameterDictionary);

      // UseInlineForm is not null-checked, so the form must define it.
      InlineForm.GetParameter("UseInlineForm").Value = true;

      // Copies the typed values into the expression texts so both modes agree. For example,
      // IoNumber 12 becomes "12" and IoState true becomes "TRUE"; a missing value becomes empty.
      ICommandParameter ioNumberExpression = InlineForm.GetParameter("IoNumberExpression");
      if (ioNumberExpression != null)
      {
        ICommandParameter ioNumber = InlineForm.GetParameter("IoNumber");
        ioNumberExpression.Value = ioNumber?.Value?.ToInvariantString() ?? string.Empty;
      }

      ICommandParameter ioStateExpression = InlineForm.GetParameter("IoStateExpression");
      if (ioStateExpression != null)
      {
        ICommandParameter ioState = InlineForm.GetParameter("IoState");
        ioStateExpression.Value = ioState?.Value?.ToString().ToUpperInvariant() ?? string.Empty;
      }
    }

    protected override void ImportParametersFromCode(IKrlStatement[] statements)
    {
      // call base method because it's responsible for comment import
      base.ImportParametersFromCode(statements);

      IKrlStatement statement = statements.FirstOrDefault();

      // Only the first statement is examined. For an empty array FirstOrDefault gives null and the
      // pattern fails.
      if (statement is IKrlAssignment outAssignment)
      {
        ImportParameter("UseInlineForm", () => false);

        // Indices[0] assumes at least one index, which CanImport requires.
        string ioNumber = outAssignment.IdReference.Indices[0].ToKrl();
        ImportParameter("IoNumberExpression",() => ioNumber);
        // IoNumber is set only for a literal: "$OUT[7]" yields 7, while "$OUT[n]" leaves IoNumber
        // unchanged.
        if (int.TryParse(ioNumber, out var number))
        {
          ImportParameter("IoNumber", () => number);
        }

        string ioState = outAssignment.Expression.ToKrl();
        ImportParameter("IoStateExpression" , () => ioState);
        // bool.TryParse ignores case, so "TRUE" and "false" both set IoState.
        if (bool.TryParse(ioState, out var state))
        {
          ImportParameter("IoState", () => state);
        }

        ImportParameter("Comment", () => outAssignment.Comment);
      }
    }

    /// <summary>
    /// Skips parameters the form does not define; the selector is invoked only when the parameter
    /// exists.
    /// </summary>
    private void ImportParameter<TValue>(string parameterIdentifier, Func<TValue> valueSelector)
    {
      ICommandParameter parameter = InlineForm.GetParameter(parameterIdentifier);
      if (parameter == null)
      {
        return;
      }

      parameter.Value = valueSelector.Invoke();
    }
  }
}
