/*
 * Converts one CASE or DEFAULT branch of a KRL switch, together with its nested statements, in
 * both directions. The model keeps the branch's constants as one comma-separated text, and a blank
 * text stands for DEFAULT. Writing emits CASE plus that text, or DEFAULT, then the comment, a line
 * break and the nested statements. Reading joins the KRL switch constants and transforms the
 * nested statements as children of the new case.
 */
using System.ComponentModel.Composition;
using System.Linq;
using System.Text;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.ProgrammingCore.Transformation;
using LanviTix.ProgrammingCore.Transformation.KrlToModel;
using LanviTix.ProgrammingCore.Transformation.ModelToKrl;

namespace LanviTix.Programming.Statements.Transformation
{
	[Export(typeof(ILanviTixStatementToKrlTransformer))]
	[Export(typeof(IKrlToLanviTixStatementTransformer))]
	public class SwitchCaseStatementTransformer : StatementTransformer<SwitchCaseStatement, IKrlSwitchCase>
	{
		public override int Priority => -1;

		public override void TransformToKrl(SwitchCaseStatement statement, ILanviTixStatementTransformationContext context)
		{
			context.Append(GetCase(statement));
			context.AppendLine(GetComment(statement, context));
			context.TransformAndAppend(statement.Statements);
		}

		public override void TransformToSimStatement(IKrlSwitchCase statement, IKrlToLanviTixTransformationContext context)
		{
			SwitchCaseStatement caseStatement = context.AddStatement<SwitchCaseStatement>();
			if (statement.Comment != null)
			{
				caseStatement.SetComment(statement.Comment);
			}
			caseStatement.Constants = ToCommaSeparatedString(statement);
			context.Transform(statement.Statements, caseStatement);
		}

		private string GetCase(SwitchCaseStatement caseStatement)
		{
			// The branch counts as last only when it is the final entry of its parent's
			// statements. A blank case followed by anything, even an empty line, is therefore
			// rejected below.
			bool IsLastCase() => caseStatement.ParentScope.Statements.LastOrDefault() == caseStatement;

			if (string.IsNullOrWhiteSpace(caseStatement.Constants))
			{
				if (IsLastCase())
				{
					return "DEFAULT";
				}
				throw new ImpossibleTransformationException("The constant of a case statement can not be empty when it is not the last case.");
			}
			return "CASE " + caseStatement.Constants;
		}

		/// <summary>
		/// Constants 1 and 2 produce "1, 2, ", and the trim leaves "1, 2". No constants give an
		/// empty string, which is written back as DEFAULT when the case is last.
		/// </summary>
		private string ToCommaSeparatedString(IKrlSwitchCase statement)
		{
			var constants = new StringBuilder();
			foreach (IKrlSwitchConstant constant in statement.SwitchIds)
			{
				constants.Append(constant.ToKrl() + ", ");
			}
			return constants.ToString().TrimEnd(',', ' ');
		}
	}
}
