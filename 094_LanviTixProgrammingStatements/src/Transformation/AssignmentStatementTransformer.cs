/*
 * Maps assignments between model and KRL. Output is the variable text, an equals sign and the
 * expression text, followed by the statement's comment. Input copies the KRL text of the assigned
 * reference and of the expression into a new AssignmentStatement.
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
    public class AssignmentStatementTransformer : StatementTransformer<AssignmentStatement, IKrlAssignment>
    {
        public override int Priority => -1;

        public override void TransformToKrl(AssignmentStatement statement, ILanviTixStatementTransformationContext context)
        {
            // No spaces are inserted around the equals sign, so Variable "X" and Expression "5"
            // give "X=5".
            context.Append(statement.Variable + "=" + statement.Expression);
            context.Append(GetComment(statement, context));
        }

        public override void TransformToSimStatement(IKrlAssignment statement, IKrlToLanviTixTransformationContext context)
        {
            AssignmentStatement result = context.AddStatement<AssignmentStatement>();
            result.Variable = statement.IdReference.ToKrl();
            result.Expression = statement.Expression.ToKrl();
            result.SetComment(statement.Comment);
        }
    }
}
