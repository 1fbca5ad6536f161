/*
 * Maps a KRL RETURN instruction, with or without a return value, to a ReturnStatement and back.
 * The value is kept as KRL expression text, together with the line comment.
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
    /// Transformer for <see cref="ReturnStatement" />
    /// </summary>
    [Export(typeof(ILanviTixStatementToKrlTransformer))]
    [Export(typeof(IKrlToLanviTixStatementTransformer))]
    public class ReturnStatementTransformer : StatementTransformer<ReturnStatement, IKrlReturn>
    {
        /// <inheritdoc />
        public override int Priority { get { return -1; } }

        /// <inheritdoc />
        public override void TransformToKrl(ReturnStatement statement, ILanviTixStatementTransformationContext context)
        {
            context.Append($"RETURN");

            // A null, empty or whitespace expression writes a bare 'RETURN'; a value such as
            // 'nResult' gives 'RETURN nResult'.
            if (!string.IsNullOrWhiteSpace(statement.Expression))
                context.Append($" {statement.Expression}");            

            context.Append(this.GetComment(statement, context));  
        }

        /// <inheritdoc />
        public override void TransformToSimStatement(IKrlReturn statement, IKrlToLanviTixTransformationContext context)
        {
            var simStatement = context.AddStatement<ReturnStatement>();

            // The null-conditional keeps Expression null when the KRL RETURN has no value, and
            // TransformToKrl then writes a bare RETURN.
            simStatement.Expression = statement.Expression?.ToKrl();
            simStatement.SetComment(statement.Comment);
        }
    }
}
