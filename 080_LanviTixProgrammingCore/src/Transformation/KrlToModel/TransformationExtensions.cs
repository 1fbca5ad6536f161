/*
 * Writes the source location of a context's statements into a StringBuilder. One statement gives
 * its line and KRL text. Several give a line range with the first and last KRL texts separated by
 * an ellipsis.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BelneVel.Krl2.Contracts;

namespace LanviTix.ProgrammingCore.Transformation.KrlToModel
{
  public static class TransformationExtensions
  {
    #region Transformation context

    public static void AppendKrlInfo(this IKrlToLanviTixTransformationContext context, StringBuilder builder)
    {
      if (builder == null)
        throw new ArgumentNullException(nameof(builder));

      IReadOnlyList<IKrlStatement> statements = context.GetAllStatements();

      if (statements.Count == 1)
      {
        builder.AppendLine($"Line: {statements[0].Line}");
        builder.AppendLine();
        builder.AppendLine(statements[0].ToKrl());
      }
      else
      {
        var lastStatement = statements.Last();

        builder.AppendLine($"Lines: {statements[0].Line} - {lastStatement.Line}");
        builder.AppendLine();
        builder.AppendLine(statements[0].ToKrl());
        builder.AppendLine("...");
        builder.AppendLine(lastStatement.ToKrl());
      }
    }

        #endregion
    }
}
