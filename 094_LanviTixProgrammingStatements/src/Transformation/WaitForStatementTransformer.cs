/*
 * Maps a KRL WAIT FOR statement to a WaitForStatement that keeps the condition as KRL text. It
 * writes the statement back as "WAIT FOR " followed by that text and the comment. Because the
 * condition is kept as text, it makes the round trip without being parsed again.
 */
namespace LanviTix.Programming.Statements.Transformation
{
    using System.ComponentModel.Composition;
    using LanviTix.ProgrammingCore;
    using LanviTix.ProgrammingCore.Statements;
    using LanviTix.ProgrammingCore.Transformation;
    using LanviTix.ProgrammingCore.Transformation.KrlToModel;
    using LanviTix.ProgrammingCore.Transformation.ModelToKrl;
    using KrlContracts = BelneVel.Krl2.Contracts;

    [Export(typeof(ILanviTixStatementToKrlTransformer))]
    [Export(typeof(IKrlToLanviTixStatementTransformer))]
    public class WaitForStatementTransformer : StatementTransformer<WaitForStatement, KrlContracts.IKrlWaitFor>
    {
        public override int Priority => -1;

        /// <inheritdoc />
        public override void TransformToKrl(WaitForStatement statement, ILanviTixStatementTransformationContext context)
        {
            // The expression is concatenated as stored, so a null expression yields just "WAIT FOR
            // ".
            context.Append("WAIT FOR " + statement.Expression);

            context.Append(GetComment(statement, context));
        }

        /// <inheritdoc />
        public override void TransformToSimStatement(KrlContracts.IKrlWaitFor statement, IKrlToLanviTixTransformationContext context)
        {
            WaitForStatement simStatement = context.AddStatement<WaitForStatement>();
            // The condition is stored as its KRL text.
            simStatement.Expression = statement.Expression.ToKrl();
            simStatement.SetComment(statement.Comment);
        }
    }
}
