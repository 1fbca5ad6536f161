/*
 * Maps jump labels between model and KRL. Output writes the label name followed by a colon and the
 * comment. Input takes the identifier's name from the parsed label.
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
    public class GotoLabelStatementTransformer : StatementTransformer<GotoLabelStatement, IKrlGotoLabel>
    {
        public override int Priority => -1;

        public override void TransformToKrl(GotoLabelStatement statement, ILanviTixStatementTransformationContext context)
        {
            // A label "M1" is written as "M1:".
            context.Append(statement.LabelName + ":");
            context.Append(GetComment(statement, context));
        }

        public override void TransformToSimStatement(IKrlGotoLabel statement, IKrlToLanviTixTransformationContext context)
        {
            GotoLabelStatement gotoLabelStatement = context.AddStatement<GotoLabelStatement>();
            // Uses the identifier's Name here, whereas the goto transformer stores the
            // identifier's KRL text.
            gotoLabelStatement.LabelName = statement.Identifier.Name;
            gotoLabelStatement.SetComment(statement.Comment);
        }
    }
}
