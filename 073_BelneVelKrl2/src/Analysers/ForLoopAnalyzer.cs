/*
 * Reports type errors in the KRL for-loops of source and sub files by visiting every for node. For
 * each loop it checks four things: the loop variable must be int, the start value must be int or
 * real, the end value must be int, and the step must not be zero. Any check whose type resolves to
 * unknown is skipped, so unresolved declarations raise no errors. The variable and step checks
 * first test whether their id is suppressed, either globally or in the loop's comment. Each
 * finding becomes an AnalyserResult passed to AddResult.
 */
namespace BelneVel.Krl2.Analysers
{
	using System.Collections.Generic;

	using BelneVel.Krl2.Contracts;
	using BelneVel.Krl2.ObjectModel;

	/// <summary>
	/// Analyzes for-loops
	/// </summary>
	public class ForLoopAnalyzer : BackgroundFileAnalyser
	{
		#region Fields
		/// <summary>
		/// Message ids. Each one keys DefaultResultTypes and is passed to IsSuppressed and to the
		/// AnalyserResult it produces.
		/// </summary>
		internal const string InvalidLoopVariable = "InvalidLoopVariable";
		internal const string InvalidExpression = "InvalidExpression";
		internal const string InvalidStepValue = "InvalidStepValue";
		#endregion

		#region Constructors
		public ForLoopAnalyzer()
		{
			// All three findings default to Error severity.
			this.DefaultResultTypes = new Dictionary<string, AnalyserResultType>
										{
											{ InvalidStepValue, AnalyserResultType.Error },
											{ InvalidExpression, AnalyserResultType.Error },
											{ InvalidLoopVariable, AnalyserResultType.Error }
										};
		}
		#endregion

		#region Properties
		public override IDictionary<string, AnalyserResultType> DefaultResultTypes { get; }
		#endregion

		#region Public Methods and Operators
		protected override void AnalyseSourceFile(ISourceFile sourceFile)
		{
			// Visit calls AnalyseForLoop once for each IKrlFor node in the file.
			sourceFile.Visit<IKrlFor>(this.AnalyseForLoop);
		}

		public override FileType GetAnalyserType()
		{
			// The two flags are combined, so this analyser runs on both src and sub files.
			return FileType.Src | FileType.Sub;
		}
		#endregion

		#region Methods
		public override object Clone()
		{
			// The copy is built by the constructor, so it starts with only the default result
			// types.
			return new ForLoopAnalyzer();
		}

		private void AnalyzeForExpression(IKrlFor forLoop)
		{
			this.AnalyzeLoopVariable(forLoop);
			// The start value may be real, so allowReal is true here; the end value check passes
			// false.
			this.AnalyzeResultingType(forLoop.From.Expression, true);
		}

		/// <summary>
		/// Returns without a result when the type is unknown, int, or real with allowReal set. Any
		/// other type, such as a bool end value, yields InvalidExpression spanning the expression.
		/// For example, Column 10 and EndColumn 14 give Length 4.
		/// </summary>
		private void AnalyzeResultingType(IKrlNode expression, bool allowReal)
		{
			IKrlDataType resultingType = this.GetResultingType(expression);
			if (resultingType.IsUnknown())
			{
				return;
			}
			if (resultingType.IsInt())
			{
				return;
			}
			if (allowReal && resultingType.IsReal())
			{
				return;
			}

			AnalyserResult result = new AnalyserResult(this, InvalidExpression)
										{
											Line = expression.Line,
											Column = expression.Column,
											Message = AnalyserResources.InvalidExpressionType,
											Length = expression.EndColumn - expression.Column,
											Path = expression.GetPath(),
											Node = expression
										};
			this.AddResult(result);
		}

		/// <summary>
		/// Only IKrlExpression and IKrlAddition nodes yield a type here. Any other node maps to
		/// DataType.Unknown, which AnalyzeResultingType then skips.
		/// </summary>
		private IKrlDataType GetResultingType(IKrlNode node)
		{
			IKrlExpression expression = node as IKrlExpression;
			if (expression != null)
			{
				return expression.GetResultingType(null);
			}
			IKrlAddition addition = node as IKrlAddition;
			if (addition != null)
			{
				return addition.GetDataType(null);
			}
			return DataType.Unknown;
		}

		private void AnalyseForLoop(IKrlFor forLoop)
		{
			// The three checks are independent, so one loop can produce several results.
			this.AnalyzeForExpression(forLoop);
			this.AnalyzeToExpression(forLoop);
			this.AnalyseStepValue(forLoop);
		}

		private void AnalyzeLoopVariable(IKrlFor forLoop)
		{
			if (this.IsSuppressed(InvalidLoopVariable) || this.IsSuppressed(this.GetComment(forLoop), InvalidLoopVariable))
			{
				return;
			}
			// Only int is accepted; a REAL loop variable, for example, is reported.
			IKrlDataType varType = this.GetVariableType(forLoop.From.IdReference);
			if (varType.IsUnknown())
			{
				return;
			}
			if (varType.IsInt())
			{
				return;
			}
			int column = forLoop.From.IdReference.Column;
			int endColumn = forLoop.From.IdReference.EndColumn;
			// The line comes from the loop, but the column span comes from the identifier
			// reference.
			AnalyserResult result = new AnalyserResult(this, InvalidLoopVariable)
										{
											Line = forLoop.Line,
											Column = column,
											Length = endColumn - column,
											Message = AnalyserResources.InvalidLoopVariable,
											Path = forLoop.GetPath(),
											Node = forLoop.From.IdReference
										};
			this.AddResult(result);
		}

		private IKrlDataType GetVariableType(IKrlIdentifierReference idReference)
		{
			return idReference.GetDataType();
		}

		private void AnalyseStepValue(IKrlFor forLoop)
		{
			// A non-zero step returns before any suppression lookup takes place.
			if (forLoop.Step != 0)
			{
				return;
			}
			if (this.IsSuppressed(InvalidStepValue) || this.IsSuppressed(this.GetComment(forLoop), InvalidStepValue))
			{
				return;
			}
			// The highlight starts just after the end expression and runs to the loop's EndColumn.
			// For example, To.EndColumn 20 and EndColumn 28 give Column 21 and Length 7.
			int column = forLoop.To.EndColumn + 1;
			int endColumn = forLoop.EndColumn;
			AnalyserResult result = new AnalyserResult(this, InvalidStepValue)
										{
											Line = forLoop.Line,
											Column = column,
											Length = endColumn - column,
											Message = AnalyserResources.StepValueInvalid,
											Path = forLoop.GetPath(),
											Node = forLoop
										};
			this.AddResult(result);
		}

		private void AnalyzeToExpression(IKrlFor forLoop)
		{
			// The To node itself is passed, whereas the start check uses From.Expression.
			this.AnalyzeResultingType(forLoop.To, false);
		}
		#endregion
	}
}
