/*
 * Translates FOR loops in both directions, including the loop body. Two separate comments travel
 * with the loop: one on the FOR line, and one on the ENDFOR line stored under the key
 * "EndForComment".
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
    public class ForStatementTransformer : StatementTransformer<ForStatement, IKrlFor>
    {
        public override int Priority => -1;

        public override void TransformToKrl(ForStatement statement, ILanviTixStatementTransformationContext context)
        {
            context.Append($"FOR {statement.CounterName} = {statement.StartValue} TO {statement.EndValue}");
            // A step of 1 is left implicit. Counter i from 1 to 10 with step 1 writes "FOR i = 1
            // TO 10", and step 2 adds " STEP 2".
            if (statement.StepSize != 1)
            {
                context.Append($" STEP {statement.StepSize}");
            }

            // AppendLine after the header comment puts the body on its own lines before ENDFOR.
            context.AppendLine(GetComment(statement, context));
            context.TransformAndAppendLine(statement.Statements);
            context.Append("ENDFOR");
            context.Append(GetComment(statement, context, "EndForComment"));
        }

        public override void TransformToSimStatement(IKrlFor statement, IKrlToLanviTixTransformationContext context)
        {
            ForStatement forStatement = context.AddStatement<ForStatement>();
            forStatement.CounterName = statement.From.IdReference.Name;
            forStatement.StartValue = statement.From.Expression.ToKrl();
            forStatement.EndValue = statement.To.ToKrl();
            // Step is copied as a value, unlike the start and end values, which are stored as
            // expression text.
            forStatement.StepSize = statement.Step;
            forStatement.SetComment(statement.Comment);
            // EndFor may be null, in which case a null end comment is passed.
            forStatement.SetComment(statement.EndFor?.Comment, "EndForComment");
            context.Transform(statement.Statements, forStatement);
        }
    }
}
