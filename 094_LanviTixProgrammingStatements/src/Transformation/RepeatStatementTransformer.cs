/*
 * Maps a KRL REPEAT...UNTIL loop to a RepeatStatement and back. It carries the loop body, the
 * UNTIL condition as text, and two separate comments: one for the REPEAT line and one for the
 * UNTIL line.
 */
using LanviTix.ProgrammingCore.Statements;
using LanviTix.ProgrammingCore.Transformation;
using LanviTix.ProgrammingCore.Transformation.KrlToModel;
using LanviTix.ProgrammingCore.Transformation.ModelToKrl;
using BelneVel.Krl2.Contracts;
using System.ComponentModel.Composition;
using TelveVo.Create3D;

namespace LanviTix.Programming.Statements.Transformation
{
    /// <summary>
    /// Transformer for <see cref="RepeatStatement" />
    /// </summary>
    [Export(typeof(ILanviTixStatementToKrlTransformer))]
    [Export(typeof(IKrlToLanviTixStatementTransformer))]
    public class RepeatStatementTransformer : StatementTransformer<RepeatStatement, IKrlRepeat>
    {
        /// <inheritdoc />
        public override int Priority { get { return -1; } }

        /// <inheritdoc />
        public override void TransformToKrl(RepeatStatement statement, ILanviTixStatementTransformationContext context)
        {
            context.Append("REPEAT");

            // The REPEAT line's comment is written with AppendLine, and then the body statements
            // are transformed and appended before the UNTIL line.
            context.AppendLine(this.GetComment(statement, context));
            context.TransformAndAppendLine(statement.Statements);
            context.Append($"UNTIL {statement.UntilExpression}");
            context.Append(this.GetComment(statement, context, "UntilComment"));
        }

        /// <inheritdoc />
        public override void TransformToSimStatement(IKrlRepeat statement, IKrlToLanviTixTransformationContext context)
        {
            var simStatement = context.AddStatement<RepeatStatement>();

            // The UNTIL condition is kept as KRL text, which TransformToKrl writes back unchanged
            // after 'UNTIL '.
            simStatement.UntilExpression = statement.Until.Expression.ToKrl();
            simStatement.SetComment(statement.Comment);
            // The key 'UntilComment' must match the key TransformToKrl reads; otherwise the UNTIL
            // line loses its comment on the way back.
            simStatement.SetComment(statement.Until.Comment, "UntilComment");
            context.Transform(statement.Statements, simStatement);
        }
    }
}
