/*
 * Treats a KRL empty line whose comment starts with "@PRINT " or "@PRINT_C " as a print statement,
 * and writes print statements back as such a comment line. GetStatementTransformationCount decides
 * whether an empty line is claimed, TransformToSimStatement parses its text, and TransformToKrl
 * writes it back. Its priority is 500, against -1 on the other transformers shown.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.ProgrammingCore.Transformation;
using LanviTix.ProgrammingCore.Transformation.KrlToModel;
using LanviTix.ProgrammingCore.Transformation.ModelToKrl;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace LanviTix.Programming.Statements.Transformation
{
    [Export(typeof(ILanviTixStatementToKrlTransformer))]
    [Export(typeof(IKrlToLanviTixStatementTransformer))]
    public class PrintStatementTransformer : StatementTransformer<PrintStatement, IKrlEmptyLine>
    {
        public override int Priority => 500;

        public override int GetStatementTransformationCount(ITransformationPreparationContext context)
        {
            if (context.PrimaryStatement is IKrlEmptyLine emptyLine)
            {
                // TrimStart with an empty array strips leading whitespace, so "  @print_c Hello"
                // matches, ignoring case, and counts as one statement. A null comment counts as
                // zero.
                var comment = emptyLine.Comment?.TrimStart(new char[0]) ?? string.Empty;
                if (comment.StartsWith("@PRINT ", StringComparison.OrdinalIgnoreCase) ||
                    comment.StartsWith("@PRINT_C ", StringComparison.OrdinalIgnoreCase))
                {
                    return 1;
                }
            }

            return 0;
        }

        public override void TransformToKrl(PrintStatement statement, ILanviTixStatementTransformationContext context)
        {
            // A print whose text is blank writes nothing at all.
            if (string.IsNullOrWhiteSpace(statement.Text))
            {
                return;
            }

            // MotionRelated true with text "Hello" gives ";@PRINT_C Hello"; false gives ";@PRINT
            // Hello".
            context.Append(";@PRINT" + this.GetCont(statement) + statement.Text);
        }

        private string GetCont(PrintStatement statement)
        {
            if (!statement.MotionRelated)
            {
                return " ";
            }
            return "_C ";
        }

        public override void TransformToSimStatement(IKrlEmptyLine statement, IKrlToLanviTixTransformationContext context)
        {
            var printStatement = context.AddStatement<PrintStatement>();

            string text;
            bool motionRelated;
            // If parsing fails, the print statement is still added and keeps its default text and
            // flag.
            if (PrintStatement.TryParse(statement.Comment, out text, out motionRelated))
            {
                printStatement.Text = text;
                printStatement.MotionRelated = motionRelated;
            }
        }
    }
}
