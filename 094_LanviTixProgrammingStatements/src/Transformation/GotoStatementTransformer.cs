/*
 * Maps GOTO jumps. Output writes the keyword, one space and the stored label text, followed by the
 * comment. Input stores the KRL text of the target identifier as the label.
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
    public class GotoStatementTransformer : StatementTransformer<GotoStatement, IKrlGoto>
    {
        public override int Priority => -1;

        public override void TransformToKrl(GotoStatement statement, ILanviTixStatementTransformationContext context)
        {
            // Label "M1" gives "GOTO M1"; the label is not matched against existing labels here.
            context.Append("GOTO " + statement.Label);
            context.Append(GetComment(statement, context));
        }

        public override void TransformToSimStatement(IKrlGoto statement, IKrlToLanviTixTransformationContext context)
        {
            GotoStatement result = context.AddStatement<GotoStatement>();
            result.Label = statement.Identifier.ToKrl();
            result.SetComment(statement.Comment);
        }
    }
}
