/*
 * Maps the EXIT keyword between model and KRL, carrying only the optional comment. The comment is
 * appended after the keyword on output and set on a new ExitStatement on input.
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
    public class ExitStatementTransformer : StatementTransformer<ExitStatement, IKrlExitStatement>
    {
        public override int Priority => -1;

        public override void TransformToKrl(ExitStatement statement, ILanviTixStatementTransformationContext context)
        {
            context.Append("EXIT");
            context.Append(GetComment(statement, context));
        }

        public override void TransformToSimStatement(IKrlExitStatement statement, IKrlToLanviTixTransformationContext context)
        {
            // The parsed node contributes nothing but its comment.
            context.AddStatement<ExitStatement>().SetComment(statement.Comment);
        }
    }
}
