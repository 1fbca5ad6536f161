/*
 * Converts in both directions between the model's AnalogInStatement and the parsed KRL
 * analog-input statement, and is exported through MEF under both transformer interfaces. Toward
 * KRL, the statement's own ToString text is the output, and EnsureValidExpression re-parses that
 * text before anything is appended. Toward the model, TransformToSimStatement chooses which fields
 * to fill from the KRL statement's Switch mode.
 */
using System;
using System.ComponentModel.Composition;
using BelneVel.Krl2.ErrorHandling;
using BelneVel.Krl2.Contracts;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.ProgrammingCore.Transformation;
using LanviTix.ProgrammingCore.Transformation.KrlToModel;
using LanviTix.ProgrammingCore.Transformation.ModelToKrl;
using TelveVo.Create3D;

namespace LanviTix.Programming.Statements.Transformation
{
	/// <summary>
	/// Transformer from and to AnalogInStatement.
	/// </summary>
	[Export(typeof(ILanviTixStatementToKrlTransformer))]
	[Export(typeof(IKrlToLanviTixStatementTransformer))]
	public class AnalogInStatementTransformer
		: StatementTransformer<AnalogInStatement, IKrlAnalogInput>
	{
		public override int Priority => -1;

		/// <inheritdoc />
		public override void TransformToKrl(AnalogInStatement statement, ILanviTixStatementTransformationContext context)
		{
			var statementExpression = statement.ToString();
			// Validation runs before Append, so text that fails to parse throws and is never
			// written to the context.
			EnsureValidExpression(statementExpression);
			context.Append(statementExpression);
		}

		/// <inheritdoc />
		public override void TransformToSimStatement(IKrlAnalogInput statement, IKrlToLanviTixTransformationContext context)
		{
			// Direct fills Value and Expression, and Signal fills only SignalName. Both copy the
			// identifier name and the comment, and any other mode throws.
			switch (statement.Switch)
			{
				case IoMode.Direct:
					var statementWithExpression = context.AddStatement<AnalogInStatement>();
					statementWithExpression.Mode = IoMode.Direct;
					statementWithExpression.Value = statement.Identifier.Name;
					// Stays null when the KRL statement carries no expression.
					statementWithExpression.Expression = statement.Expression?.ToKrl();
					statementWithExpression.SetComment(statement.Comment);
					break;
				case IoMode.Signal:
					var signalStatementWithExpression = context.AddStatement<AnalogInStatement>();
					signalStatementWithExpression.Mode = IoMode.Signal;
					signalStatementWithExpression.SignalName = statement.Identifier.Name;
					signalStatementWithExpression.SetComment(statement.Comment);
					break;
				default:
					throw new ImpossibleTransformationException(
						$"Cannot transform statement from type {statement.GetType()} with SwitchMode {statement.Switch}");
			}
		}

		private void EnsureValidExpression(String statementExpression)
		{
			ErrorStrategy validationErrors = new SwallowErrorsStrategy();
			// The parse result is discarded, and only HasErrors on the strategy decides whether
			// the text is rejected.
			BelneVel.Krl2.Statements.FromString<IKrlAnalogInput>(statementExpression, validationErrors);
			if (validationErrors.HasErrors)
				throw new ImpossibleTransformationException($"The state {statementExpression} is not a valid KRL statement.");
		}
	}
}
