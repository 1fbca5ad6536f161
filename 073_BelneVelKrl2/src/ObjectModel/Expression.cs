/*
 * Models a KRL expression as a left LogicalExpression, an optional equality operator and an
 * optional right LogicalExpression. Queries about constants, identifiers and calls are answered by
 * the left operand once a right operand, and in most methods a non-None operator, has been ruled
 * out. Source column, line and module are computed from the operands on every read, so values
 * assigned through the internal setters are ignored. Result types are inferred bottom-up through
 * the logical-expression, addition and multiplication layers. The single-term path down to a unary
 * node backs the constant-number getters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;

namespace BelneVel.Krl2.ObjectModel
{
	internal class Expression : ExpressionBase, IMultiElementLine
	{
		/// <summary>
		/// Starts with a None operator and an empty logical expression, so LeftOperand is non-null
		/// for ToKrl and GetConstantString, which dereference it without a check.
		/// </summary>
		public Expression()
		{
			Operator = new EqualityOperator(EqualityOperatorType.None);

			LeftOperand = new LogicalExpression();
		}

		/// <summary>
		/// Chains to the default constructor, then replaces the empty left operand with one
		/// wrapping the given identifier.
		/// </summary>
		public Expression(IdReference value)
			: this()
		{
			Set(value);
		}

		/// <summary>
		/// Yields parts in source order: left, operator, right; the None operator set by the
		/// constructor is yielded as well unless Operator was set to null.
		/// </summary>
		public IEnumerable<IKrlNode> GetElements()
		{
			if (LeftOperand != null)
				yield return LeftOperand;

			if (Operator != null)
				yield return Operator;

			if (RightOperand != null)
				yield return RightOperand;
		}

		/// <summary>
		/// The left operand's column, or -1 without one; the setter ignores assigned values.
		/// </summary>
		public override int Column
		{
			get { return LeftOperand?.Column ?? -1; }
			internal set { }
		}

		/// <summary>
		/// For an empty expression the end equals the start column; otherwise it is the right
		/// operand's end, falling back to the left's when there is no right operand.
		/// </summary>
		public override int EndColumn
		{
			get
			{
				if (IsEmptyExpression())
					return Column;

				return RightOperand?.EndColumn ?? LeftOperand.EndColumn;
			}
			internal set { }
		}

		/// <summary>
		/// An empty expression has no tokens of its own, so it reports its parent's line, or -1
		/// without a parent.
		/// </summary>
		public override int Line
		{
			get
			{
				if (IsEmptyExpression())
					return Parent?.Line ?? -1;

				return LeftOperand?.Line ?? RightOperand?.Line ?? -1;
			}
			internal set { }
		}

		/// <summary>
		/// Module comes from the left operand when it has one, otherwise from the parent; an empty
		/// expression always asks the parent.
		/// </summary>
		public override IKrlModule Module
		{
			get
			{
				if (IsEmptyExpression())
					return Parent?.Module;

				return LeftOperand?.Module ?? Parent?.Module;
			}
			internal set {}
		}

		/// <summary>
		/// Mirrors Line, so an expression is treated as ending on the line it starts.
		/// </summary>
		public override int ParsedToLine
		{
			get { return Line; }
			internal set { }
		}

		/// <summary>
		/// The clone's position values come from its cloned operands, because the position getters
		/// derive them; each CloneProperty call copies one child for the new parent.
		/// </summary>
		public override object Clone()
		{
			var clone = new Expression
			{
				Line = Line,
				Column = Column,
				ParsedToLine = ParsedToLine,
				EndColumn = EndColumn
			};

			clone.LeftOperand = this.CloneProperty(clone, x => x.LeftOperand);
			clone.Operator = this.CloneProperty(clone, x => x.Operator);
			clone.RightOperand = this.CloneProperty(clone, x => x.RightOperand);

			return clone;
		}

		/// <summary>
		/// Reads a real only from the single-unary shape; the term's value is multiplied by each
		/// sign's Factor, so a term of 2.5 under one sign with Factor -1 gives -2.5, and under two
		/// such signs gives 2.5.
		/// </summary>
		public override double GetConstantDouble()
		{
			var unary = GetSingleUnary();
			if (unary == null)
				throw new InvalidOperationException("Expression does not represent a constant real value.");

			var constantValue = unary.Negation.Term as IKrlConstantReal;
			if (constantValue == null)
				throw new InvalidOperationException("Expression does not represent a constant real value.");

			var result = constantValue.Value;
			foreach (var sign in unary.Signs.Select(s => s.Factor))
			{
				result *= sign;
			}

			return result;
		}

		/// <summary>
		/// Same walk as GetConstantDouble but requires an integer term; for example one sign with
		/// Factor -1 over a term of 7 gives -7.
		/// </summary>
		public override int GetConstantInteger()
		{
			var unary = GetSingleUnary();
			if (unary == null)
				throw new InvalidOperationException("Expression does not represent a constant integer value.");

			var constantValue = unary.Negation.Term as IKrlConstantInteger;
			if (constantValue == null)
				throw new InvalidOperationException("Expression does not represent a constant integer");

			var result = constantValue.Value;
			foreach (var sign in unary.Signs)
			{
				result *= sign.Factor;
			}

			return result;
		}

		/// <summary>
		/// Rejects any right operand or non-None operator, then defers to the left operand.
		/// </summary>
		public override string GetConstantString()
		{
			if (RightOperand != null || (Operator != null && Operator.OperatorType != EqualityOperatorType.None))
				throw new InvalidOperationException("Expression does not represent a constant string value.");

			return LeftOperand.GetConstantString();
		}

		public override IKrlIdentifierReference GetIdentifierReference()
		{
			if (RightOperand != null || (Operator != null && Operator.OperatorType != EqualityOperatorType.None))
				throw new InvalidOperationException("Expression does not represent a identifier reference.");

			return LeftOperand.GetIdentifierReference();
		}

		/// <summary>
		/// Uses only operand structure; the parameterless overload in ExpressionBase falls back to
		/// this with a null expected type.
		/// </summary>
		public override IKrlDataType GetResultingType(IKrlDataType expectedType)
		{
			return GetResultingDataType(expectedType);
		}

		/// <summary>
		/// Returns the constant string of the first multiplication in the first addition, or null
		/// when either list is empty; unlike GetConstantString it ignores the operator and right
		/// operand.
		/// </summary>
		public string GetString()
		{
			return LeftOperand.Operands.FirstOrDefault()?.Operands.FirstOrDefault()?.GetConstantString();
		}

		/// <summary>
		/// Discards the call found by TryGetCall and keeps only whether one exists.
		/// </summary>
		public override bool IsCall()
		{
			IKrlCall call;
			return TryGetCall(out call);
		}

		/// <summary>
		/// As in the other IsConstant checks and IsIdentifierReference below, a right operand or a
		/// non-None operator makes this a comparison and the answer false; otherwise the left
		/// operand decides.
		/// </summary>
		public override bool IsConstantAggregate()
		{
			if (RightOperand != null)
				return false;

			if (Operator != null && Operator.OperatorType != EqualityOperatorType.None)
				return false;

			return LeftOperand.IsConstantAggregate();
		}

		public override bool IsConstantBoolean()
		{
			if (RightOperand != null)
				return false;

			if (Operator != null && Operator.OperatorType != EqualityOperatorType.None)
				return false;

			return LeftOperand.IsConstantBoolean();
		}

		public override bool IsConstantDouble()
		{
			if (RightOperand != null)
				return false;

			if (Operator != null && Operator.OperatorType != EqualityOperatorType.None)
				return false;

			return LeftOperand.IsConstantDouble();
		}

		public override bool IsConstantEnumeration()
		{
			if (RightOperand != null)
				return false;

			if (Operator != null && Operator.OperatorType != EqualityOperatorType.None)
				return false;

			return LeftOperand.IsConstantEnumeration();
		}

		public override bool IsConstantInteger()
		{
			if (RightOperand != null)
				return false;

			if (Operator != null && Operator.OperatorType != EqualityOperatorType.None)
				return false;

			return LeftOperand.IsConstantInteger();
		}

		public override bool IsConstantString()
		{
			if (RightOperand != null)
				return false;

			if (Operator != null && Operator.OperatorType != EqualityOperatorType.None)
				return false;

			return LeftOperand.IsConstantString();
		}

		/// <summary>
		/// Empty means no left operand or a left operand holding an empty addition; the position
		/// and module getters switch to the parent in that case.
		/// </summary>
		public override bool IsEmptyExpression()
		{
			return LeftOperand == null || LeftOperand.IsEmptyAddition();
		}

		public override bool IsIdentifierReference()
		{
			if (RightOperand != null)
				return false;

			if (Operator != null && Operator.OperatorType != EqualityOperatorType.None)
				return false;

			return LeftOperand.IsIdentifierReference();
		}

		/// <summary>
		/// Replaces only the left operand with the constant wrapped in a new addition and logical
		/// expression; any operator and right operand stay as they are.
		/// </summary>
		public void Set(bool value)
		{
			var addition = new Addition();
			addition.SetConstant(value);

			var logicalExpression = new LogicalExpression();
			logicalExpression.Operands.Add(addition);

			LeftOperand = logicalExpression;
		}

		/// <summary>
		/// Same wrapping as Set(bool) for an identifier reference; the constructor taking an
		/// IdReference relies on this.
		/// </summary>
		public void Set(IdReference id)
		{
			var addition = new Addition();
			addition.SetId(id);

			LeftOperand = new LogicalExpression();
			LeftOperand.Operands.Add(addition);
		}

		/// <summary>
		/// Builds the identifier from its name rather than from an existing reference.
		/// </summary>
		public void SetId(string value)
		{
			var addition = new Addition();
			addition.SetId(value);

			LeftOperand = new LogicalExpression();
			LeftOperand.Operands.Add(addition);
		}

		/// <summary>
		/// The operator is written, padded by spaces, only when a right operand exists and the
		/// operator is not None; a right operand without one is appended directly after the left
		/// text.
		/// </summary>
		public override string ToKrl(IFormatterContext context)
		{
			var result = new StringBuilder();
			result.Append(LeftOperand.ToKrl(context));

			if (RightOperand != null)
			{
				if (Operator != null && Operator.OperatorType != EqualityOperatorType.None)
					result.AppendFormat(" {0} ", Operator.ToKrl());

				result.Append(RightOperand.ToKrl(context));
			}

			return result.ToString();
		}

		/// <summary>
		/// TryGetAggregate, TryGetCall, TryGetConstantEnumeration and TryGetIdentifierReference
		/// check only for a right operand; the other TryGet methods also reject a non-None
		/// operator.
		/// </summary>
		public override bool TryGetAggregate(out IKrlAggregate value)
		{
			if (RightOperand != null)
			{
				value = null;
				return false;
			}

			return LeftOperand.TryGetAggregate(out value);
		}

		public override bool TryGetCall(out IKrlCall value)
		{
			if (RightOperand != null)
			{
				value = null;
				return false;
			}

			return LeftOperand.TryGetCall(out value);
		}

		/// <summary>
		/// Each rejected TryGet sets the out value to its type's default before returning false.
		/// </summary>
		public override bool TryGetConstantBoolean(out bool value)
		{
			if (RightOperand != null || (Operator != null && Operator.OperatorType != EqualityOperatorType.None))
			{
				value = false;
				return false;
			}

			return LeftOperand.TryGetConstantBoolean(out value);
		}

		public override bool TryGetConstantDouble(out double value)
		{
			if (RightOperand != null || (Operator != null && Operator.OperatorType != EqualityOperatorType.None))
			{
				value = 0;
				return false;
			}

			return LeftOperand.TryGetConstantDouble(out value);
		}

		public override bool TryGetConstantEnumeration(out string value)
		{
			if (RightOperand != null)
			{
				value = null;
				return false;
			}

			return LeftOperand.TryGetConstantEnumeration(out value);
		}

		public override bool TryGetConstantInteger(out int value)
		{
			if (RightOperand != null || (Operator != null && Operator.OperatorType != EqualityOperatorType.None))
			{
				value = 0;
				return false;
			}

			return LeftOperand.TryGetConstantInteger(out value);
		}

		public override bool TryGetConstantString(out string value)
		{
			if (RightOperand != null || (Operator != null && Operator.OperatorType != EqualityOperatorType.None))
			{
				value = null;
				return false;
			}

			return LeftOperand.TryGetConstantString(out value);
		}

		public override bool TryGetIdentifierReference(out IKrlIdentifierReference value)
		{
			if (RightOperand != null)
			{
				value = null;
				return false;
			}

			return LeftOperand.TryGetIdentifierReference(out value);
		}

		/// <summary>
		/// Sets the parent link so the operand's context lookups and parent fallbacks reach this
		/// expression; returns the operand so the caller can keep building it.
		/// </summary>
		internal LogicalExpression SetLeftOperand(LogicalExpression value)
		{
			LeftOperand = value;
			LeftOperand.Parent = this;
			return value;
		}

		internal LogicalExpression SetRightOperand(LogicalExpression value)
		{
			RightOperand = value;
			RightOperand.Parent = this;
			return value;
		}

		private IKrlDataType GetDataTypeFromAddition(IKrlAddition addition, IKrlDataType expectedType)
		{
			return GetResultingDataType(addition, expectedType);
		}

		/// <summary>
		/// Maps operand count to a type: one addition gives that addition's type, none gives None,
		/// two defer to the logical expression's own type, and more than two give Unknown.
		/// </summary>
		private IKrlDataType GetDataTypeFromLogicalExpression(LogicalExpression logicalExpression, IKrlDataType expectedType)
		{
			if (logicalExpression.Operands.Count == 1)
				return GetDataTypeFromAddition(logicalExpression.Operands[0], expectedType);

			if (logicalExpression.Operands.Count == 0)
				return DataType.None;

			if (logicalExpression.Operands.Count == 2)
				return logicalExpression.GetDataType();

			return DataType.Unknown;
		}

		/// <summary>
		/// Without a right operand the left side decides; any comparison operator yields Bool
		/// whatever the operands; otherwise both sides must have equal types, so Int and Int give
		/// Int while Int and Real give Unknown.
		/// </summary>
		private IKrlDataType GetResultingDataType(IKrlDataType expectedType)
		{
			if (RightOperand == null)
				return GetDataTypeFromLogicalExpression(LeftOperand, expectedType);

			if ((Operator?.OperatorType ?? EqualityOperatorType.None) != EqualityOperatorType.None)
				return new BaseDataType(BaseTypeEnum.Bool);

			var leftType = GetDataTypeFromLogicalExpression(LeftOperand, expectedType);
			var rightType = GetDataTypeFromLogicalExpression(RightOperand, expectedType);

			if (leftType != null && rightType != null && leftType.Equals(rightType))
				return leftType;

			return DataType.Unknown;
		}

		/// <summary>
		/// One operand keeps its own type; with several each must be Int or Real, the first Real
		/// returns Real and all-Int gives Int. Int + Real gives Real, and Real + Bool also gives
		/// Real because the loop returns before reaching Bool, while Bool + Real gives Unknown.
		/// </summary>
		private IKrlDataType GetResultingDataType(IKrlAddition addition, IKrlDataType expectedType)
		{
			if (addition.Operands.Count == 1)
				return addition.Operands[0].GetDataType(expectedType);

			if (addition.Operands.Count <= 0)
				return DataType.Unknown;

			foreach (var operand in addition.Operands)
			{
				var dataType = operand.GetDataType(expectedType);
				if (dataType == null)
					return DataType.Unknown;

				if (!(dataType.Equals(BaseDataType.Real) || dataType.Equals(BaseDataType.Int)))
					return DataType.Unknown;

				if (dataType.Equals(BaseDataType.Real))
					return BaseDataType.Real;
			}

			return BaseDataType.Int;
		}

		/// <summary>
		/// Walks the single-child chain logical expression, addition, multiplication, unary,
		/// returning null when a right operand exists or any level has other than one operand.
		/// </summary>
		private IKrlUnary GetSingleUnary()
		{
			if (RightOperand != null)
				return null;

			if (LeftOperand == null)
				return null;

			if (LeftOperand.Operands.Count != 1)
				return null;

			var addition = LeftOperand.Operands[0];
			if (addition.Operands.Count != 1)
				return null;

			var multiplication = addition.Operands[0];
			if (multiplication.Operands.Count != 1)
				return null;

			return multiplication.Operands[0];
		}
	}
}
