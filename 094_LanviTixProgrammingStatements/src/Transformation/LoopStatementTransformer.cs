/*
 * Converts a KRL LOOP block between the model and text. Writing emits LOOP, the nested statements
 * and ENDLOOP, each keyword line with its own comment. Reading creates the loop statement, stores
 * the LOOP and ENDLOOP comments under the main key and "EndLoopComment", and transforms the body
 * into it.
 */
using System.ComponentModel.Composition;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.ProgrammingCore.Transformation;
using LanviTix.ProgrammingCore.Transformation.KrlToModel;
using LanviTix.ProgrammingCore.Transformation.ModelToKrl;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;

namespace LanviTix.Programming.Statements.Transformation
{
    [Export(typeof(ILanviTixStatementToKrlTransformer))]
    [Export(typeof(IKrlToLanviTixStatementTransformer))]
    public class LoopStatementTransformer : StatementTransformer<LoopStatement, IKrlLoop>
    {
        public override int Priority => -1;

        public override void TransformToKrl(LoopStatement statement, ILanviTixStatementTransformationContext context)
        {
            context.Append("LOOP");
            context.AppendLine(GetComment(statement, context));
            context.TransformAndAppendLine(statement.Statements);
            context.Append("ENDLOOP");
            context.Append(GetComment(statement, context, "EndLoopComment"));
        }

        public override void TransformToSimStatement(IKrlLoop statement, IKrlToLanviTixTransformationContext context)
        {
            var lanvitixloop = context.AddStatement<LoopStatement>();
            lanvitixloop.SetComment(statement.Comment);
            lanvitixloop.SetComment(statement.EndLoop.Comment, "EndLoopComment");
            // Children are transformed straight into the loop statement, not into a separate scope
            // as with IF.
            context.Transform(statement.Statements, lanvitixloop);
        }
    }
}
