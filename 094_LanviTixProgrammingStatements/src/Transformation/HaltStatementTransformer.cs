/*
 * Maps the HALT keyword between model and KRL. Apart from an optional comment, which is appended
 * after the keyword or copied onto a new HaltStatement, the statement carries no data.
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
    public class HaltStatementTransformer : StatementTransformer<HaltStatement, IKrlHalt>
    {
        public override int Priority => -1;

        public override void TransformToKrl(HaltStatement statement, ILanviTixStatementTransformationContext context)
        {
            context.Append("HALT");
            context.Append(GetComment(statement, context));
        }

        public override void TransformToSimStatement(IKrlHalt statement, IKrlToLanviTixTransformationContext context)
        {
            // AddStatement creates and registers the statement in one call, and the comment is set
            // on the returned instance.
            context.AddStatement<HaltStatement>().SetComment(statement.Comment);
        }
    }
}
