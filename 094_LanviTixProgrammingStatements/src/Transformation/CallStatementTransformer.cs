/*
 * Handles call statements by carrying their KRL text as is. Output appends the stored Code
 * unchanged. Input stores the parsed node's whole KRL text as Code, together with the function
 * name and comment.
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
    public class CallStatementTransformer : StatementTransformer<CallStatement, IKrlCall>
    {
        public override int Priority => -1;

        public override void TransformToKrl(CallStatement statement, ILanviTixStatementTransformationContext context)
        {
            context.Append(statement.Code);
        }

        public override void TransformToSimStatement(IKrlCall statement, IKrlToLanviTixTransformationContext context)
        {
            CallStatement callStatement = context.AddStatement<CallStatement>();
            // Code is set by property name and receives the node's whole KRL text, which
            // TransformToKrl later appends without adding a separate comment.
            callStatement.SetPropertyValue("Code", statement.ToKrl());
            callStatement.FunctionName = statement.FunctionName;
            callStatement.SetComment(statement.Comment);
        }
    }
}
