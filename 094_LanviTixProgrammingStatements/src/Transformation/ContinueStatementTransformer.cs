/*
 * Maps the CONTINUE keyword between model and KRL. The statement has no data besides an optional
 * comment, which is appended after the keyword on output and copied onto a new ContinueStatement
 * on input.
 */
using System.ComponentModel.Composition;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.ProgrammingCore.Transformation;
using LanviTix.ProgrammingCore.Transformation.KrlToModel;
using LanviTix.ProgrammingCore.Transformation.ModelToKrl;
using BelneVel.Krl2.Contracts;

namespace LanviTix.Programming.Statements.Transformation
{
    [Export(typeof(ILanviTixStatementToKrlTransformer))]
    [Export(typeof(IKrlToLanviTixStatementTransformer))]
    public class ContinueStatementTransformer : StatementTransformer<ContinueStatement, IKrlContinue>
    {
        public override int Priority => -1;

        public override void TransformToKrl(ContinueStatement statement, ILanviTixStatementTransformationContext context)
        {
            context.Append("CONTINUE");
            context.Append(GetComment(statement, context));
        }

        public override void TransformToSimStatement(IKrlContinue statement, IKrlToLanviTixTransformationContext context)
        {
            // AddStatement both creates the model statement and places it in the context, so no
            // separate add step is needed.
            context.AddStatement<ContinueStatement>().SetComment(statement.Comment);
        }
    }
}
