/*
 * Maps the KRL RESUME instruction to a ResumeStatement and back. Apart from the keyword, the only
 * data carried is the line's comment.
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
    /// Transformer for <see cref="ResumeStatement" />
    /// </summary>
    [Export(typeof(ILanviTixStatementToKrlTransformer))]
    [Export(typeof(IKrlToLanviTixStatementTransformer))]
    public class ResumeStatementTransformer : StatementTransformer<ResumeStatement, IKrlResume>
    {
        /// <inheritdoc />
        public override int Priority { get { return -1; } }

        /// <inheritdoc />
        public override void TransformToKrl(ResumeStatement statement, ILanviTixStatementTransformationContext context)
        {
            context.Append("RESUME");
            // The comment is written with AppendLine, whereas the RETURN and $OUT writers use
            // Append for theirs.
            context.AppendLine(GetComment(statement, context));
        }

        /// <inheritdoc />
        public override void TransformToSimStatement(IKrlResume statement, IKrlToLanviTixTransformationContext context)
        {
            var simStatement = context.AddStatement<ResumeStatement>();

            // Only the comment is copied; nothing else is read from the KRL node.
            simStatement.SetComment(statement.Comment);
        }
    }
}
