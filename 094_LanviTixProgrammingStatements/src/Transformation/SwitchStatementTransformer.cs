/*
 * Converts a KRL SWITCH block in both directions. Writing emits SWITCH with the expression text
 * and comment, then each child on its own line, then ENDSWITCH with a second comment stored under
 * the key "EndSwitchComment". Reading copies the expression as text along with both comments,
 * transforms the cases as children, and then adds the default branch after them.
 */
using System.ComponentModel.Composition;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.ProgrammingCore.Transformation;
using LanviTix.ProgrammingCore.Transformation.KrlToModel;
using LanviTix.ProgrammingCore.Transformation.ModelToKrl;
using TelveVo.Create3D;

namespace LanviTix.Programming.Statements.Transformation
{
	[Export(typeof(ILanviTixStatementToKrlTransformer))]
	[Export(typeof(IKrlToLanviTixStatementTransformer))]
	public class SwitchStatementTransformer : StatementTransformer<SwitchStatement, IKrlSwitchStatement>
	{
		public override int Priority => -1;

		public override void TransformToKrl(SwitchStatement statement, ILanviTixStatementTransformationContext context)
		{
			context.Append("SWITCH " + statement.Expression);
			context.AppendLine(GetComment(statement, context));
			AppendCases(statement, context);
			context.Append("ENDSWITCH");
			context.Append(GetComment(statement, context, "EndSwitchComment"));
		}

		public override void TransformToSimStatement(IKrlSwitchStatement statement, IKrlToLanviTixTransformationContext context)
		{
			SwitchStatement switchStatement = context.AddStatement<SwitchStatement>();
			switchStatement.Expression = statement.Expression.ToKrl();
			switchStatement.SetComment(statement.Comment);
			switchStatement.SetComment(statement.EndSwitch?.Comment, "EndSwitchComment");
			context.Transform(statement.Cases, switchStatement);
			// The default branch is transformed last, so it becomes the final child.
			// SwitchCaseStatementTransformer writes a blank-constant case as DEFAULT only in that
			// position.
			if (statement.Default != null)
			{
				context.Transform(new[] { statement.Default }, switchStatement);
			}
		}

		private void AppendCases(SwitchStatement statement, ILanviTixStatementTransformationContext context)
		{
			foreach (IStatement caseStatement in statement.Statements)
			{
				// Only case, empty-line and fold statements may sit directly in a switch. Anything
				// else aborts the whole write with an ImpossibleTransformationException.
				if (!IsValidStatement(caseStatement))
				{
					throw new ImpossibleTransformationException($"The statement {caseStatement} can not be a child of a switch statement.");
				}
				context.TransformAndAppendLine(caseStatement);
			}
		}

		private bool IsValidStatement(IStatement statement)
		{
			if (statement is SwitchCaseStatement || statement is EmptyLineStatement || statement is FoldStatement)
			{
				return true;
			}
			return false;
		}
	}
}
