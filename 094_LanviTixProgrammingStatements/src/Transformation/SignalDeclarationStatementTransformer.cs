/*
 * Writes a signal declaration model statement back to KRL as exactly the text its ToString
 * returns, without the comment that the other transformers here append, and reports a priority of
 * -1.
 */
using System.ComponentModel.Composition;
using BelneVel.Krl2.Contracts;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.ProgrammingCore.Transformation;
using LanviTix.ProgrammingCore.Transformation.KrlToModel;
using LanviTix.ProgrammingCore.Transformation.ModelToKrl;

namespace LanviTix.Programming.Statements.Transformation
{
	[Export(typeof(ILanviTixStatementToKrlTransformer))]
	[Export(typeof(IKrlToLanviTixStatementTransformer))]
	public partial class SignalDeclarationStatementTransformer : StatementTransformer<SignalDeclarationStatement, IKrlSignalDeclaration>
	{
		public override int Priority
		{
			get { return -1; }
		}

		public override void TransformToKrl(SignalDeclarationStatement statement, ILanviTixStatementTransformationContext context)
		{
			context.Append(statement.ToString());
		}
	}
}
