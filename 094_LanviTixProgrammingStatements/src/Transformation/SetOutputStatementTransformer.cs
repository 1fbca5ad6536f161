/*
 * Recognises KRL assignments to a single digital output, such as '$OUT[3]=TRUE', turns them into
 * SetOutputStatement objects and writes them back in the same form. The preparation check
 * guarantees the shape that TransformToSimStatement later reads without checking again.
 */
using System;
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
    public class SetOutputStatementTransformer : StatementTransformer<SetOutputStatement, IKrlAssignment>
    {
        public override int Priority { get { return 5; } }

        public override int GetStatementTransformationCount(ITransformationPreparationContext context)
        {
            var assignment = context.PrimaryStatement as IKrlAssignment;

            if (assignment == null)
                return 0;

            // The assigned variable must be $OUT in any letter case; otherwise this transformer
            // claims nothing.
            if (!"$OUT".Equals(assignment.IdReference.Name, StringComparison.InvariantCultureIgnoreCase))
                return 0;

            // Exactly one index is required, so '$OUT[1,2]' and an unindexed '$OUT' are rejected.
            if (assignment.IdReference.Indices == null || assignment.IdReference.Indices.Count != 1)
                return 0;

            int portNumber;

            // The index must be a constant integer: '$OUT[3]' passes, while '$OUT[nPort]' gives 0.
            if (!assignment.IdReference.Indices[0].TryGetConstantInteger(out portNumber))
                return 0;
            
            return 1;
        }

        public override void TransformToKrl(SetOutputStatement statement, ILanviTixStatementTransformationContext context)
        {
            context.Append($"$OUT[{statement.OutputIndex}]={statement.Expression}");
            context.Append(GetComment(statement, context));
        }

        public override void TransformToSimStatement(IKrlAssignment statement, IKrlToLanviTixTransformationContext context)
        {
            // The primary statement is taken from the context instead of the parameter. Its single
            // index is read unchecked, relying on GetStatementTransformationCount having already
            // required exactly one constant integer index.
            var krlAssignment = (IKrlAssignment)context.GetPrimaryStatement();
            var newStatement = context.AddStatement<SetOutputStatement>();
            
            newStatement.OutputIndex = krlAssignment.IdReference.Indices[0].GetConstantInteger();
            newStatement.Expression = krlAssignment.Expression.ToKrl();            
            newStatement.SetComment(krlAssignment.Comment);            
        }
    }
}
