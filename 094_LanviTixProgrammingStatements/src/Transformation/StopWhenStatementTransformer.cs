/*
 * Converts a STOP WHEN PATH statement in both directions, with the path offset and condition held
 * in the model as KRL text. Writing concatenates the parts: an Offset of 50, OnStart true and
 * Condition $IN[1] give STOP WHEN PATH=50 ONSTART IF $IN[1], followed by the comment. Reading
 * turns the path expression and condition back into text with ToKrl and copies the ONSTART flag
 * and comment.
 */
using System.ComponentModel.Composition;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;
using LanviTix.ProgrammingCore.Conversion;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.ProgrammingCore.Transformation;
using LanviTix.ProgrammingCore.Transformation.KrlToModel;
using LanviTix.ProgrammingCore.Transformation.ModelToKrl;

namespace LanviTix.Programming.Statements.Transformation
{
	[Export(typeof(ILanviTixStatementToKrlTransformer))]
	[Export(typeof(IKrlToLanviTixStatementTransformer))]
	public class StopWhenStatementTransformer : StatementTransformer<StopWhenStatement, IKrlStopWhen>
	{
		public override int Priority => -1;

		public override void TransformToKrl(StopWhenStatement statement, ILanviTixStatementTransformationContext context)
		{
			context.Append("STOP WHEN PATH=" + statement.Offset);
			context.Append(statement.OnStart ? " ONSTART" : string.Empty);
			context.Append(" IF ");
			context.Append(statement.Condition);
			context.Append(GetComment(statement, context));
		}

		public override void TransformToSimStatement(IKrlStopWhen statement, IKrlToLanviTixTransformationContext context)
		{
			StopWhenStatement stopWhenStatement = context.AddStatement<StopWhenStatement>();
			stopWhenStatement.Offset = statement.PathExpression.ToKrl();
			stopWhenStatement.OnStart = statement.OnStart;
			stopWhenStatement.Condition = statement.Condition.ToKrl();
			stopWhenStatement.SetComment(statement.Comment);
		}
	}
}
