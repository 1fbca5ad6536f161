/*
 * Checks the calls to functions in source and sub files against those functions' parameter lists.
 * Module functions and global functions are skipped. For every other function, each call returned
 * by GetCalls(false) is compared with the function's ParameterDefinitions. A call with more
 * arguments than parameters produces one ParameterCountMismatch covering the surplus arguments,
 * and its types are not checked. Otherwise each given argument's resulting type is compared with
 * its parameter's type. This yields ParameterTypeMismatch when the types are not assignable, and
 * DangerousCast when a non-numeric argument type is assignable but ranks below the declared type.
 */
namespace BelneVel.Krl2.Analysers
{
	using System.Collections.Generic;
	using System.Linq;

	using BelneVel.Krl2.Contracts;
	using BelneVel.Krl2.ObjectModel;

	public class FunctionParameterAnalyser : BackgroundFileAnalyser
	{
		#region Fields
		/// <summary>
		/// Severity map returned by DefaultResultTypes; it is built once in the constructor.
		/// </summary>
		private readonly Dictionary<string, AnalyserResultType> defaultIds;

		/// <summary>
		/// Gets the identifier for the DangerousCast message
		/// </summary>
		internal const string DangerousCast = "DangerousCast";

		/// <summary>
		/// Gets the identifier for the ParameterCountMismatch message
		/// </summary>
		internal const string ParameterCountMismatch = "ParameterCountMissmatch";

		/// <summary>
		/// Gets the identifier for the wrong parameter type message
		/// </summary>
		internal const string ParameterTypeMismatch = "ParameterTypeMissmatch";

		#endregion

		#region Constructors

		public FunctionParameterAnalyser()
		{
			// Count and type mismatches are errors; risky casts are only information.
			this.defaultIds = new Dictionary<string, AnalyserResultType>
								{
									{ ParameterCountMismatch, AnalyserResultType.Error },
									{ ParameterTypeMismatch, AnalyserResultType.Error },
									{ DangerousCast, AnalyserResultType.Information }
								};
		}

		#endregion

		#region Properties

		public override IDictionary<string, AnalyserResultType> DefaultResultTypes
		{
			get
			{
				return this.defaultIds;
			}
		}

		#endregion

		#region Methods

		protected override void AnalyseSourceFile(ISourceFile sourceFile)
		{
			foreach (IKrlFunction function in sourceFile.GetFunctions())
			{
				// Module functions are excluded before AnalyseFunction is called.
				if (function.IsModuleFunction)
				{
					continue;
				}
				this.AnalyseFunction(function);
			}
		}

		public override FileType GetAnalyserType()
		{
			return FileType.Src | FileType.Sub;
		}
		#endregion

		#region Methods
		public override object Clone()
		{
			return new FunctionParameterAnalyser();
		}

		/// <summary>
		/// Converts both types with As&lt;BaseDataType&gt;() and compares them with that type's
		/// &lt; operator.
		/// </summary>
		private static bool UsedTypeIsSmallerThanDefinition(IKrlDataType usedType, IKrlDataType definedType)
		{
			BaseDataType baseUsedType = usedType.As<BaseDataType>();
			BaseDataType baseDefinedType = definedType.As<BaseDataType>();
			return baseUsedType < baseDefinedType;
		}

		private void AnalyseFunction(IKrlFunction function)
		{
			// Only non-global functions have their calls checked.
			if (!function.Global)
			{
				this.AnalyseLocalFunction(function);
			}
		}

		private void AnalyseLocalFunction(IKrlFunction function)
		{
			foreach (IKrlCall call in function.GetCalls(false))
			{
				this.AnalyseCall(function, call);
			}
		}

		private void AnalyseCall(IKrlFunction function, IKrlCall call)
		{
			// Example: with 2 parameters and 4 arguments, ElementAt(2) picks the third argument,
			// the first surplus one. The highlight runs from its Column to the last argument's
			// EndColumn, and the message shows the name, 2 and 4.
			int argumentCount = call.Arguments.Count;
			int parameterCount = function.ParameterDefinitions.Count;

			if (argumentCount > parameterCount)
			{
				// Suppression is checked globally and in the call's own comment.
				if (!this.IsSuppressed(ParameterCountMismatch) && !this.IsSuppressed(call.Comment, ParameterCountMismatch))
				{
					IKrlExpression firstInvalid = call.Arguments.ElementAt(parameterCount);
					IKrlExpression lastInvalid = call.Arguments.Last();
					AnalyserResult result = new AnalyserResult(this, ParameterCountMismatch)
												{
													Line = firstInvalid.Line,
													Column = firstInvalid.Column,
													Length = lastInvalid.EndColumn - firstInvalid.Column,
													Message =
														string.Format(
															AnalyserResources.ParameterCountMismatch,
															function.Name,
															parameterCount,
															argumentCount),
													Path = call.GetPath(),
													Node = call
												};
					// The function and both counts are stored on the result so that consumers can
					// read them without reparsing the message.
					result.AddUserData("Function", function).AddUserData("ParameterCount", parameterCount).AddUserData("ArgumentCount", argumentCount);

					this.AddResult(result);
				}
			}
			else
			{
				// Here argumentCount is at most parameterCount, so indexing parameterDefinitions
				// by argument position stays in range.
				this.AnalyseParameters(call.Arguments, function.ParameterDefinitions, function);
			}
		}

		private void AnalyseParameters(IList<IKrlExpression> parameters, IList<IKrlParameterDefinition> parameterDefinitions, IKrlFunction function)
		{
			for (int counter = 0; counter < parameters.Count; counter++)
			{
				IKrlExpression usedParameter = parameters[counter];
				// Empty argument positions are skipped, so omitted arguments are never
				// type-checked.
				if (usedParameter.IsEmptyExpression())
				{
					continue;
				}
				IKrlParameterDefinition parameterDefinition = parameterDefinitions[counter];
				if (parameterDefinition.Type.IsUnknown())
				{
					continue;
				}
				// The declared type is passed in as the expected type. A null, unknown or
				// identical result ends the check for this argument.
				IKrlDataType usedType = usedParameter.GetResultingType(parameterDefinition.Type);
				if (usedType == null)
				{
					continue;
				}
				if (usedType.IsUnknown() || usedType.Equals(parameterDefinition.Type))
				{
					continue;
				}

				// Assignable numeric types never produce DangerousCast; only a non-numeric type
				// ranked below the definition does.
				if (usedType.IsAssignableFrom(parameterDefinition.Type))
				{
					if (!usedType.IsNumeric() && UsedTypeIsSmallerThanDefinition(usedType, parameterDefinition.Type))
					{
						// Here suppression is read from the argument's own comment, not from the
						// call's comment.
						if (this.IsSuppressed(DangerousCast) || this.IsSuppressed(this.GetComment(usedParameter), DangerousCast))
						{
							continue;
						}
						AnalyserResult result = new AnalyserResult(this, DangerousCast)
													{
														Line = usedParameter.Line,
														Column = usedParameter.Column,
														Length = usedParameter.ToKrl().Length,
														Message =
															string.Format(
																AnalyserResources.DangerousCast,
																usedType.ToKrl(),
																parameterDefinition.Type.ToKrl()),
														Path = usedParameter.GetPath(),
														Node = usedParameter
													};
						this.AddResult(result);
					}
				}
				else
				{
					if (usedType.Equals(parameterDefinition.Type))
					{
						continue;
					}

					// Global suppression is checked first. The enclosing call is then looked up
					// for a comment; if no call is found, only global suppression applies.
					if (this.IsSuppressed(ParameterTypeMismatch))
					{
						continue;
					}

					IKrlCall parentNode = usedParameter.GetParentNode<IKrlCall>();
					if (parentNode != null)
					{
						if (this.IsSuppressed(parentNode.Comment, ParameterTypeMismatch))
						{
							continue;
						}
					}
					AnalyserResult result = new AnalyserResult(this, ParameterTypeMismatch)
												{
													Line = usedParameter.Line,
													Column = usedParameter.Column,
													Length = usedParameter.ToKrl().Length,
													Message =
														string.Format(
															AnalyserResources.ParameterTypeMismatch,
															parameterDefinition.Id.Name,
															function.Name,
															parameterDefinition.Type.ToKrl()),
													Path = usedParameter.GetPath(),
													Node = usedParameter
												};
					this.AddResult(result);
				}
			}
		}
		#endregion
	}
}
