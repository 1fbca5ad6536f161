using BelneVel.Krl2.Contracts;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.ProgrammingCore.Transformation.KrlToModel;

namespace LanviTix.Programming.Statements.Transformation
{
	/// <summary>
	/// The KRL -> statement direction of the signal declaration: a SIGNAL line becomes a
	/// <see cref="SignalDeclarationStatement"/> with its name, GLOBAL flag, kind and port range
	/// (or the constant of a signal without ports), so that writing it back gives the same line.
	/// </summary>
	public partial class SignalDeclarationStatementTransformer
	{
		public override void TransformToSimStatement(IKrlSignalDeclaration statement, IKrlToLanviTixTransformationContext context)
		{
			var signal = context.AddStatement<SignalDeclarationStatement>();
			signal.SignalName = statement.Identifier.Name;
			signal.Global = statement.Global;
			signal.SignalType = statement.GetSignalType();
			if (signal.SignalType == SignalType.Manual)
			{
				signal.ConstantValue = statement.GetConstantValue().ToString();
			}
			else
			{
				// KRL port numbers are one-based, as the From and To setters expect.
				int from = statement.GetStartIndex() ?? 1;
				signal.From = from;
				signal.To = statement.GetStopIndex() ?? from;
				signal.InTargetPoint = statement.IsMainRunRelated;
			}

			if (context.GetPrimaryStatement().Comment != null)
			{
				signal.SetComment(context.GetPrimaryStatement().Comment);
			}
		}
	}
}
