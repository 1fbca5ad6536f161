/*
 * Converts between a model statement that sets one entry of a tool or base data array and the KRL
 * lines that assign it: ARRAY_DATA[i]=frame, optionally followed by ARRAY_TYPE[i]=#type. The array
 * name comes from the statement type's name, so one generic base serves each concrete statement
 * type. Reading runs ProcessToolBaseDataAssignment, which matches the data assignment and then
 * checks the next statement for a matching type assignment. The number of statements it consumed
 * (0, 1 or 2) goes to the preparation step, and the same parse fills the new model statement.
 * Writing emits the same one or two lines.
 */
using System;
using System.ComponentModel.Composition;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.DataModel;
using BelneVel.Krl2.Interfaces;
using BelneVel.KrlInterpreter.MotionExecution;
using LanviTix.ProgrammingCore.Conversion;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.ProgrammingCore.Transformation;
using LanviTix.ProgrammingCore.Transformation.KrlToModel;
using LanviTix.ProgrammingCore.Transformation.ModelToKrl;
using TelveVo.Create3D;

namespace LanviTix.Programming.Statements.Transformation
{
	/// <summary>
	/// T supplies the model statement type and, through its type name, the KRL array names. The
	/// relative flag chooses between a plain frame and a form that repeats the array entry before
	/// the frame.
	/// </summary>
	public class SetToolBaseDataStatementTransformerBase<T> : StatementTransformer<T, IKrlAssignment> where T : SetToolBaseDataStatementBase
	{
		/// <summary>
		/// Takes four characters starting at index 3 of T's name and upper-cases them:
		/// SetToolDataStatement gives "Tool", so the arrays are TOOL_DATA and TOOL_TYPE. A type
		/// name shorter than seven characters makes Substring throw when the instance is created.
		/// </summary>
		private string ArrayName { get; } = typeof(T).Name.Substring(3, 4).ToUpperInvariant();
		protected SetToolBaseDataStatementTransformerBase()
		{
		}

		/// <summary>
		/// Returns 10, unlike the -1 of the other transformers in this document.
		/// </summary>
		public override int Priority
		{
			get { return 10; }
		}

		public override int GetStatementTransformationCount(ITransformationPreparationContext context)
		{
			// A statement that doesn't match yields the default struct, whose AssignmentCount is
			// 0. Otherwise the count is 1, or 2 when a matching _TYPE assignment follows.
			return ProcessToolBaseDataAssignment(context.PrimaryStatement, ArrayName).AssignmentCount;
		}

		public override void TransformToKrl(T statement, ILanviTixStatementTransformationContext context)
		{
			// For a relative statement with Index 2 and array TOOL, the line becomes
			// TOOL_DATA[2]=TOOL_DATA[2]:{frame}.
			string relativePrefix = statement.IsRelative ? $"{ArrayName}_DATA[{statement.Index}]:" : string.Empty;
			// The model matrix is converted to a KRL frame and rounded to 8 before formatting.
			context.Append($"{ArrayName}_DATA[{statement.Index}]={relativePrefix}{GetStatementPosition(statement).ToKrlFrame().Round(8)}");
			context.Append(GetComment(statement, context));
			// The type line is written only for a non-blank interpolation type, on its own line
			// and with the '#' prefix that ToolBaseDataAssignment strips when reading.
			if (!string.IsNullOrWhiteSpace(statement.InterpolationType))
			{
				context.AppendLine();
				context.Append($"{ArrayName}_TYPE[{statement.Index}]=#{statement.InterpolationType}");
			}
		}

		public override void TransformToSimStatement(IKrlAssignment statement, IKrlToLanviTixTransformationContext context)
		{
			// The statement is added first. The parse result's index, position, relative flag and
			// type are then copied onto it, with the E6POS converted back to a matrix.
			T setToolBaseDataStatementBase = context.AddStatement<T>();
			ToolBaseDataAssignment toolBaseDataAssignment = ProcessToolBaseDataAssignment(statement, ArrayName);
			setToolBaseDataStatementBase.Index = toolBaseDataAssignment.Index;
			setToolBaseDataStatementBase.Position = toolBaseDataAssignment.Position.ToMatrix();
			setToolBaseDataStatementBase.IsRelative = toolBaseDataAssignment.Relative;
			setToolBaseDataStatementBase.InterpolationType = toolBaseDataAssignment.InterpolationType;
			setToolBaseDataStatementBase.SetComment(statement.Comment);
		}

		/// <summary>
		/// Accepts only an expression with no right operand and descends through its left operand.
		/// Any other shape returns a pair of nulls, which the caller treats as no match.
		/// </summary>
		private static (IKrlIdentifierReference Reference, IKrlAggregate Aggregate) GetMultiplicationExpression(IKrlExpression expression)
		{
			if (expression.RightOperand != null)
			{
				return (null, null);
			}
			return GetMultiplicationOfLogicalExpression(expression.LeftOperand);
		}

		private static Matrix GetStatementPosition(T setToolBaseDataStatementBase)
		{
			return setToolBaseDataStatementBase.GetPosition();
		}

		/// <summary>
		/// Every mismatch returns the default struct, with count 0 and a null position. The
		/// assignment must target ARRAY_DATA (case-insensitive) with an index in its first
		/// subscript. Its value must be either an aggregate holding an E6POS or the relative
		/// identifier-times-aggregate form.
		/// </summary>
		private static ToolBaseDataAssignment ProcessToolBaseDataAssignment(IKrlStatement statement, string arrayName)
		{
			string expectedAssignedNodeName = arrayName + "_DATA";

			if (statement is not IKrlAssignment assignment ||
				!assignment.Identifier.Name.Equals(expectedAssignedNodeName, StringComparison.OrdinalIgnoreCase))
			{
				return default;
			}

			int? assignmentIndex = assignment.IdReference.GetIndex(0);
			if (!assignmentIndex.HasValue)
			{
				return default;
			}

			int assignmentStatementCount = 0;
			bool relative = false;
			IKrlE6Pos position;
			if (assignment.Expression.TryGetAggregate(out IKrlAggregate aggregate))
			{
				position = aggregate.GetStructDataValue<IKrlE6Pos>();
				if (position != null)
				{
					assignmentStatementCount++;
				}
				else
				{
					return default;
				}
			}
			else
			{
				(IKrlIdentifierReference identifierReference, IKrlAggregate value) = GetMultiplicationExpression(assignment.Expression);
				// The relative form must reference the same array at the same index. For example,
				// a right-hand TOOL_DATA[4] in an assignment to TOOL_DATA[3] fails the index check
				// below, and a missing right-hand index becomes -1.
				if (identifierReference?.Name.Equals(expectedAssignedNodeName, StringComparison.OrdinalIgnoreCase) != true)
				{
					return default;
				}

				int possibleIndex = identifierReference.GetIndex(0) ?? -1;
				if (possibleIndex != assignmentIndex)
				{
					return default;
				}

				relative = true;
				position = value.GetStructDataValue<IKrlE6Pos>();
				if (position == null)
				{
					return default;
				}
				assignmentStatementCount++;
			}

			return ProcessToolBaseTypeAssignment(statement, arrayName, assignmentStatementCount, assignmentIndex.Value, position, relative);
		}

		/// <summary>
		/// Looks at statement.Next. When it assigns ARRAY_TYPE at the same index with a constant
		/// enumeration value, that value is kept and the count grows by one, so the caller consumes
		/// both statements. Otherwise the data assignment stands alone with no interpolation type.
		/// </summary>
		private static ToolBaseDataAssignment ProcessToolBaseTypeAssignment(IKrlStatement statement, string arrayName, int statementsCount, int arrayIndex, IKrlE6Pos position, bool relative)
		{
			if (statement.Next is not IKrlAssignment assignment ||
				!assignment.Identifier.Name.Equals(arrayName + "_TYPE", StringComparison.OrdinalIgnoreCase))
			{
				return new ToolBaseDataAssignment(statementsCount, arrayIndex, position, relative, null);
			}

			int nextStatementArrayIndex = assignment.IdReference.GetIndex(0) ?? -1;
			if (nextStatementArrayIndex != arrayIndex)
			{
				return new ToolBaseDataAssignment(statementsCount, arrayIndex, position, relative, null);
			}

			if (!assignment.Expression.TryGetConstantEnumeration(out string interpolationType))
			{
				return new ToolBaseDataAssignment(statementsCount, arrayIndex, position, relative, null);
			}

			statementsCount++;
			return new ToolBaseDataAssignment(statementsCount, arrayIndex, position, relative, interpolationType);
		}
		/// <summary>
		/// This and the next method unwrap a logical expression and then an addition, each of which
		/// must hold exactly one operand, down to a multiplication.
		/// </summary>
		internal static (IKrlIdentifierReference Reference, IKrlAggregate Aggregate) GetMultiplicationOfLogicalExpression(IKrlLogicalExpression logicalExpression)
		{
			if (logicalExpression.Operands.Count != 1)
			{
				return (null, null);
			}
			return GetMultiplicationOfAddition(logicalExpression.Operands[0]);
		}
		internal static (IKrlIdentifierReference Reference, IKrlAggregate Aggregate) GetMultiplicationOfAddition(IKrlAddition addition)
		{
			if (addition.Operands.Count != 1)
			{
				return (null, null);
			}
			return GetIdentifierTimesAggregate(addition.Operands[0]);
		}
		/// <summary>
		/// Only the first operator is checked to be Times. Only the first two operands are
		/// inspected: an identifier reference, then an aggregate.
		/// </summary>
		internal static (IKrlIdentifierReference Reference, IKrlAggregate Aggregate) GetIdentifierTimesAggregate(IKrlMultiplication multiplication)
		{
			if (multiplication.Operators.Count == 0)
			{
				return (null, null);
			}
			if (multiplication.Operators[0].OperatorType != ArithmeticOperators.Times)
			{
				return (null, null);
			}
			if (multiplication.Operands[0].TryGetIdentifierReference(out IKrlIdentifierReference identifierReference) &&
				multiplication.Operands[1].TryGetAggregate(out IKrlAggregate aggregate))
			{
				return (identifierReference, aggregate);
			}
			return (null, null);
		}
	}

	/// <summary>
	/// StatementTransformers looks for these Export attributes, one for each direction, when it
	/// creates transformers.
	/// </summary>
	[Export(typeof(ILanviTixStatementToKrlTransformer))]
	[Export(typeof(IKrlToLanviTixStatementTransformer))]
	public class SetToolDataStatementTransformer : SetToolBaseDataStatementTransformerBase<SetToolDataStatement>
	{
		public SetToolDataStatementTransformer()
		{
		}
	}
}
