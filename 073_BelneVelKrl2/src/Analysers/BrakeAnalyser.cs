/*
 * Reports InvalidBrakeStatement for every BRAKE statement in a function's statements when that
 * function also has a call outside any interrupt declaration. The call check runs once per
 * function, and only after the first brake whose line comment does not suppress it.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Analysers
{
	public class BrakeAnalyser : BackgroundFileAnalyser
	{
		private const string InvalidBrakeStatement = nameof(InvalidBrakeStatement);
		private readonly Dictionary<string, AnalyserResultType> defaultIds;

		public BrakeAnalyser()
		{
			defaultIds = new Dictionary<string, AnalyserResultType> { { InvalidBrakeStatement, AnalyserResultType.Error } };
		}

		public override IDictionary<string, AnalyserResultType> DefaultResultTypes => defaultIds;

		private static bool HasNormalCalls(IEnumerable<IKrlCall> calls)
		{
			// A call nested under an InterruptDeclaration does not count.
			return calls.Any(functionCall => functionCall.GetParentNode<InterruptDeclaration>() == null);
		}

		protected override void AnalyseSourceFile(ISourceFile sourceFile)
		{
			if (IsSuppressed(InvalidBrakeStatement))
				return;

			foreach (IKrlFunction function in sourceFile.GetFunctions().ToList())
				AnalyzeFunction(function);
		}

		private void AnalyzeFunction(IKrlFunction function)
		{
			List<IKrlBrake> brakeStatements = function.Statements.OfType<IKrlBrake>().ToList();
			if (!brakeStatements.Any())
				return;

			// Null means not yet computed, so functions whose brakes are all comment-suppressed
			// never scan their calls.
			bool? hasLocalCalls = null;

			IList<IKrlCall> functionCalls = function.GetCalls().ToList();
			foreach (IKrlBrake brakeStatement in brakeStatements)
			{
				if (IsSuppressed(GetComment(brakeStatement), InvalidBrakeStatement))
					continue;

				if (!hasLocalCalls.HasValue)
					hasLocalCalls = HasNormalCalls(functionCalls);

				if (hasLocalCalls.Value)
				{
					// The length is fixed at five columns from the brake's start.
					var result = new AnalyserResult(this, InvalidBrakeStatement)
										{
											Line = brakeStatement.Line,
											Column = brakeStatement.Column,
											Length = 5,
											Message = AnalyserResources.InvalidBrakeStatement,
											Path = brakeStatement.GetPath(),
											Node = brakeStatement
										};
					AddResult(result);
				}
			}
		}

		public override FileType GetAnalyserType()
		{
			return FileType.Src | FileType.Sub;
		}

		public override object Clone()
		{
			return new BrakeAnalyser();
		}
	}
}
