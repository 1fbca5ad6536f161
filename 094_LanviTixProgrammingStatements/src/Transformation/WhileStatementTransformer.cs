/*
 * Converts KRL WHILE loops to WhileStatement objects and back. On reading, the condition is stored
 * as KRL text along with two comments, one for the header and one for ENDWHILE under the key
 * "EndWhileComment". The loop body is then transformed into the new statement. On writing, the
 * header line, the body and the ENDWHILE line are emitted in that order.
 */
namespace LanviTix.Programming.Statements.Transformation
{
    using System.ComponentModel.Composition;
    using LanviTix.ProgrammingCore.Statements;
    using LanviTix.ProgrammingCore.Transformation;
    using LanviTix.ProgrammingCore.Transformation.KrlToModel;
    using LanviTix.ProgrammingCore.Transformation.ModelToKrl;
    using KrlContracts = BelneVel.Krl2.Contracts;

    [Export(typeof(ILanviTixStatementToKrlTransformer))]
    [Export(typeof(IKrlToLanviTixStatementTransformer))]
    public class WhileStatementTransformer : StatementTransformer<WhileStatement, KrlContracts.IKrlWhile>
    {
        public override int Priority => -1;

        /// <inheritdoc />
        public override void TransformToKrl(WhileStatement statement, ILanviTixStatementTransformationContext context)
        {
            context.Append("WHILE " + statement.Expression);

            // AppendLine ends the header so the body starts on its own line.
            context.AppendLine(GetComment(statement, context));

            context.TransformAndAppendLine(statement.Statements);

            context.Append("ENDWHILE");
            // The key "EndWhileComment" must match the one used when reading, or the ENDWHILE
            // comment would be lost on the round trip.
            context.Append(GetComment(statement, context, "EndWhileComment"));
        }

        /// <inheritdoc />
        public override void TransformToSimStatement(KrlContracts.IKrlWhile statement, IKrlToLanviTixTransformationContext context)
        {
            WhileStatement simStatement = context.AddStatement<WhileStatement>();
            simStatement.Expression = statement.Expression.ToKrl();
            simStatement.SetComment(statement.Comment);
            simStatement.SetComment(statement.EndWhile.Comment, "EndWhileComment");

            // The body is transformed after the loop statement is added, with that statement
            // passed as the target, so the inner statements become its children instead of
            // following it.
            context.Transform(statement.Statements, simStatement);
        }
    }
}
