/*
 * Checks the arguments given for each function parameter not declared IN: the argument must be a
 * variable reference or empty, and a referenced variable must not be a constant. Unlike the file
 * analysers it derives straight from BackgroundAnalyser and reads module.SourceFile whatever
 * filePath names. A file-level suppression of InvalidCallArgument turns off both checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Analysers
{
	public class CallArgumentAnalyser : BackgroundAnalyser
	{
		internal const string InvalidCallArgument = nameof(InvalidCallArgument);
		internal const string NoAssignmentToConstant = nameof(NoAssignmentToConstant);

		public CallArgumentAnalyser()
		{
			DefaultResultTypes = new Dictionary<string, AnalyserResultType>()
									{ { InvalidCallArgument, AnalyserResultType.Error }, { NoAssignmentToConstant, AnalyserResultType.Error } };
		}

		/// <summary>
		/// Gets the default result types.
		/// </summary>
		/// <value>The default result types.</value>
		public override IDictionary<string, AnalyserResultType> DefaultResultTypes { get; }

		public override void Analyse(IKrlModule module, string filePath)
		{
			if (IsSuppressed(InvalidCallArgument))
				return;

			foreach (IKrlFunction function in module.SourceFile.GetFunctions())
				AnalyseFunction(function);
		}

		public override object Clone()
		{
			return new CallArgumentAnalyser();
		}

		public override FileType GetAnalyserType()
		{
			return FileType.Src | FileType.Sub;
		}

		private void AddResult(string filePath, IKrlNode expression, string id, string message)
		{
			if (IsSuppressed(GetComment(expression), id))
				return;

			// The message template receives the argument's KRL text as its first placeholder.
			var result = new AnalyserResult(this, id)
							{
								Line = expression.Line,
								Column = expression.Column,
								Message = string.Format(message, expression.ToKrl()),
								Length = expression.EndColumn - expression.Column,
								Path = filePath,
								Node = expression
							};
			AddResult(result);
		}

		private void AnalyseFunction(IKrlFunction function)
		{
			var definitions = function.ParameterDefinitions.ToList();
			if (definitions.Count <= 0)
				return;

			// The calls are fetched once, only when some parameter needs checking, and then reused
			// for every later parameter.
			IKrlCall[] krlCalls = null;
			for (int i = 0; i < definitions.Count; i++)
			{
				// do the test if it is explicitely a out parameter or it is not set at all
				if (definitions[i].In != null)
				{
					if (definitions[i].In.Value)
						continue;
				}
				if (krlCalls == null)
					krlCalls = function.GetCalls().ToArray();

				foreach (IKrlCall krlCall in krlCalls)
					AnalyseOutParameter(krlCall, i);
			}
		}

		private void AnalyseOutParameter(IKrlCall krlCall, int argumentCounter)
		{
			// The argument at the parameter's position is checked; a call with fewer arguments,
			// for example two when index 2 is checked, is skipped.
			if (krlCall.Arguments.Count <= argumentCounter)
				return;

			IKrlExpression argument = krlCall.Arguments[argumentCounter];
			IKrlIdentifierReference identifier;
			// Example: with parameters (IN a, OUT b), a call passing a literal number second gets
			// InvalidCallArgument at that number, while an omitted second argument passes.
			if (!argument.TryGetIdentifierReference(out identifier) && !argument.IsEmptyExpression())
			{
				AddResult(krlCall.GetPath(), argument, InvalidCallArgument, AnalyserResources.ExpressionAsOutNotValid);
				return;
			}

			IKrlIdentifierReference identifierReference;
			if (argument.TryGetIdentifierReference(out identifierReference))
			{
				// Only references that resolve to a VariableDeclaration with a constant modifier
				// are reported; other declarations are not checked.
				var varDeclaration = identifierReference.GetDeclaration() as VariableDeclaration;
				if (varDeclaration != null)
					if (!IsSuppressed(NoAssignmentToConstant) && varDeclaration.ConstantModifier != null)
						AddResult(krlCall.GetPath(), argument, NoAssignmentToConstant, AnalyserResources.NoAssignmentToConstant);
			}
		}
	}
}
