/*
 * Keeps empty lines only when they carry a comment. Blank or whitespace-only comments produce
 * neither output nor a model statement; otherwise the comment is written back after a semicolon.
 */
using System.ComponentModel.Composition;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.ProgrammingCore.Transformation;
using LanviTix.ProgrammingCore.Transformation.KrlToModel;
using LanviTix.ProgrammingCore.Transformation.ModelToKrl;
using BelneVel.Krl2.Contracts;

namespace LanviTix.Programming.Statements.Transformation
{
    [Export(typeof(ILanviTixStatementToKrlTransformer))]
    [Export(typeof(IKrlToLanviTixStatementTransformer))]
    public class EmptyLineStatementTransformer : StatementTransformer<EmptyLineStatement, IKrlEmptyLine>
    {
        public override int Priority => -1;

        public override void TransformToKrl(EmptyLineStatement statement, ILanviTixStatementTransformationContext context)
        {
            if (string.IsNullOrWhiteSpace(statement.Comment))
            {
                return;
            }

            // The semicolon makes the line a KRL comment; a comment "note" becomes ";note" with no
            // space added.
            context.Append(";" + statement.Comment);
        }

        public override void TransformToSimStatement(IKrlEmptyLine statement, IKrlToLanviTixTransformationContext context)
        {
            // Plain blank lines are dropped on input, so they do not survive a round trip.
            if (string.IsNullOrWhiteSpace(statement.Comment))
            {
                return;
            }

            context.AddStatement<EmptyLineStatement>().Comment = statement.Comment;
        }
    }
}
