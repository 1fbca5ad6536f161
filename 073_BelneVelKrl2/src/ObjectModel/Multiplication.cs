/*
 * Models a product of unary operands joined by arithmetic operators. The node keeps two parallel
 * lists, where operator i stands between operand i and operand i+1. Position, line and module are
 * derived from the first and last operands, and their setters ignore what is written to them.
 * Rendering and element enumeration interleave the two lists. With exactly one operand and no
 * operator the node is transparent: the constant and reference queries pass through to that
 * operand. Otherwise the Is and TryGet queries return false, and the GetConstant methods throw
 * unless there is exactly one operand.
 */
namespace BelneVel.Krl2.ObjectModel {
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Text;
  using BelneVel.Krl2.Contracts;
  using BelneVel.Krl2.Interfaces;

  /// <summary>
  /// Represents element of the grammar <c>multiplication</c>: unary operands joined by <c>*</c>, <c>/</c> and <c>:</c>.
  /// </summary>
  internal class Multiplication : KrlNode, IKrlMultiplication, IMultiElementLine {
    /// <summary>
    /// Created lazily by the internal Operators getter, and null until that getter is first read.
    /// The readers below therefore use ?. on this field.
    /// </summary>
    private List<IKrlArithmeticOperator> operators;

    public Multiplication() {
      this.Operands = new List<IKrlUnary>(1);
    }

    public IList<IKrlUnary> Operands { get; }

    internal IList<IKrlArithmeticOperator> Operators => this.operators ?? (this.operators = new List<IKrlArithmeticOperator>(1));

    /// <summary>
    /// Returns the live list, or an empty array when the list has never been created; this getter
    /// does not create it.
    /// </summary>
    IReadOnlyList<IKrlArithmeticOperator> IKrlMultiplication.Operators => (IReadOnlyList<IKrlArithmeticOperator>)this.operators ?? Array.Empty<IKrlArithmeticOperator>();

    public override int Column {
      // -1 when there are no operands.
      get => this.Operands.FirstOrDefault()?.Column ?? -1;
      // The setter ignores the value, because the position always follows the operands.
      internal set { }
    }

    public override int EndColumn {
      // Falls back to Column, so a node with no operands reports -1 here too.
      get => this.Operands.LastOrDefault()?.EndColumn ?? this.Column;
      internal set { }
    }

    public override int Line {
      get => this.Operands.FirstOrDefault()?.Line ?? -1;
      internal set { }
    }

    public override IKrlModule Module {
      get => this.Operands.FirstOrDefault()?.Module;
      internal set { }
    }

    public override int ParsedToLine {
      // Reports the first operand's line, not that operand's ParsedToLine.
      get => this.Line;
      internal set { }
    }

    public override object Clone() {
      var clone = new Multiplication();
      // The casts expect every operator to be an ArithmeticOperator and every operand a Unary.
      // Each clone gets the new node as its Parent.
      foreach (var op in this.Operators) {
        var clonedOp = (ArithmeticOperator)op.Clone();
        clonedOp.Parent = clone;
        clone.Operators.Add(clonedOp);
      }

      foreach (var operand in this.Operands) {
        var unary = (Unary)operand.Clone();
        unary.Parent = clone;
        clone.Operands.Add(unary);
      }

      return clone;
    }

    public override string ToKrl(IFormatterContext context) {
      var sb = new StringBuilder();
      for (var index = 0; index < this.Operands.Count; index++) {
        sb.Append(this.Operands[index].ToKrl(context));
        // Example: operands a and b with operator * give 'a * b'. The last operand has no operator
        // after it, so it gets no trailing blanks.
        if (this.operators?.Count > index) {
          sb.AppendFormat(" {0} ", this.operators[index].ToKrl(context));
        }
      }

      return sb.ToString();
    }

    public IEnumerable<IKrlNode> GetElements() {
      for (var i = 0; i < this.Operands.Count; i++) {
        yield return this.Operands[i];
        if (this.operators?.Count > i) {
          yield return this.operators[i];
        }
      }
    }

    public IKrlDataType GetDataType() => this.GetDataType(null);

    public IKrlDataType GetDataType(IKrlDataType expectedType) {
      // With one operand, its type passes straight through together with the expected type.
      if (this.Operands.Count == 1) {
        return this.Operands[0].GetDataType(expectedType);
      }

      if (this.Operands.Count <= 0) {
        return DataType.Unknown;
      }

      // The geometric operator gives the type of its right operand (FRAME : POS is a POS).
      if (this.HasOperators() && this.operators.Any(o => o.OperatorType == ArithmeticOperators.MatrixMultiply)) {
        return this.Operands[this.Operands.Count - 1].GetDataType(expectedType) ?? DataType.Unknown;
      }

      // Plain arithmetic. INT * INT gives Int. As soon as an operand is Real the result is Real at
      // once. An operand that is neither Int nor Real, met before any Real, makes the result
      // Unknown.
      foreach (var operand in this.Operands) {
        var type = operand.GetDataType(expectedType);
        if (type == null || (!type.Equals(BaseDataType.Real) && !type.Equals(BaseDataType.Int))) {
          return DataType.Unknown;
        }

        if (type.Equals(BaseDataType.Real)) {
          return BaseDataType.Real;
        }
      }

      return BaseDataType.Int;
    }

    /// <summary>
    /// Throws InvalidOperationException unless there is exactly one operand; the message names the
    /// requested kind of value.
    /// </summary>
    public double GetConstantDouble() => this.Single("double").GetConstantDouble();

    public int GetConstantInteger() => this.Single("integer").GetConstantInteger();

    public string GetConstantString() => this.Single("constant string").GetConstantString();

    public IKrlIdentifierReference GetIdentifierReference() => this.Single("identifier reference").GetIdentifierReference();

    public bool IsConstantDouble() => this.IsSingle() && this.Operands[0].IsConstantDouble();

    public bool IsCall() => this.IsSingle() && this.Operands[0].IsCall();

    public bool IsConstantEnumeration() => this.IsSingle() && this.Operands[0].IsConstantEnumeration();

    public bool IsConstantBoolean() => this.IsSingle() && this.Operands[0].IsConstantBoolean();

    public bool IsConstantInteger() => this.IsSingle() && this.Operands[0].IsConstantInteger();

    public bool IsConstantString() => this.IsSingle() && this.Operands[0].IsConstantString();

    public bool IsConstantAggregate() => this.IsSingle() && this.Operands[0].IsConstantAggregate();

    public bool IsIdentifierReference() => this.IsSingle() && this.Operands[0].IsIdentifierReference();

    public bool TryGetConstantInteger(out int value) {
      // The out value is set first so that it is defined even when the single-operand test fails.
      value = 0;
      return this.IsSingle() && this.Operands[0].TryGetConstantInteger(out value);
    }

    public bool TryGetConstantDouble(out double value) {
      value = 0;
      return this.IsSingle() && this.Operands[0].TryGetConstantDouble(out value);
    }

    public bool TryGetConstantString(out string value) {
      value = null;
      return this.IsSingle() && this.Operands[0].TryGetConstantString(out value);
    }

    public bool TryGetConstantBoolean(out bool value) {
      value = false;
      return this.IsSingle() && this.Operands[0].TryGetConstantBoolean(out value);
    }

    public bool TryGetConstantEnumeration(out string value) {
      value = null;
      return this.IsSingle() && this.Operands[0].TryGetConstantEnumeration(out value);
    }

    public bool TryGetCall(out IKrlCall value) {
      value = null;
      return this.IsSingle() && this.Operands[0].TryGetCall(out value);
    }

    public bool TryGetIdentifierReference(out IKrlIdentifierReference value) {
      value = null;
      return this.IsSingle() && this.Operands[0].TryGetIdentifierReference(out value);
    }

    public bool TryGetAggregate(out IKrlAggregate value) {
      value = null;
      return this.IsSingle() && this.Operands[0].TryGetAggregate(out value);
    }

    private bool HasOperators() => this.operators?.Count > 0;

    /// <summary>
    /// True only for one operand with no operators. Single, by contrast, checks only the operand
    /// count.
    /// </summary>
    private bool IsSingle() => this.Operands.Count == 1 && !this.HasOperators();

    private IKrlUnary Single(string what) {
      if (this.Operands.Count != 1) {
        throw new InvalidOperationException($"Multiplication does not contain an {what} value.");
      }

      return this.Operands[0];
    }
  }
}
