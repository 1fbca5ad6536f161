/*
 * Converts constant-velocity statements. Output appends the statement's precomputed Krl text and
 * its comment. Input copies the path expression text and the OnStart value. It marks the statement
 * as a constant-velocity start only when the parsed velocity type is Cv.
 */
using System.ComponentModel.Composition;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.ProgrammingCore.Transformation;
using LanviTix.ProgrammingCore.Transformation.KrlToModel;
using LanviTix.ProgrammingCore.Transformation.ModelToKrl;
using BelneVel.Krl2.Contracts;
using TelveVo.Create3D;

namespace LanviTix.Programming.Statements.Transformation
{
    [Export(typeof(ILanviTixStatementToKrlTransformer))]
    [Export(typeof(IKrlToLanviTixStatementTransformer))]
    public class ConstantVelocityStatementTransformer :
        StatementTransformer<ConstantVelocityStatement, IKrlConstVelStatement>
    {
        public override int Priority => -1;

        public override void TransformToKrl(
            ConstantVelocityStatement statement,
            ILanviTixStatementTransformationContext context)
        {
            context.Append(statement.Krl);
            context.Append(GetComment(statement, context));
        }

        public override void TransformToSimStatement(
            IKrlConstVelStatement statement,
            IKrlToLanviTixTransformationContext context)
        {
            ConstantVelocityStatement constVelocityStatement = context.AddStatement<ConstantVelocityStatement>();
            constVelocityStatement.PathExpression = statement.PathExpression.ToKrl();
            constVelocityStatement.OnStart = statement.OnStart;
            // Every velocity type other than Cv yields false, so the model keeps only a two-way
            // distinction.
            constVelocityStatement.IsConstantVelocityStart = statement.Type == VelocityType.Cv;
            constVelocityStatement.SetComment(statement.Comment);
        }
    }
}
