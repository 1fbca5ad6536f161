namespace BelneVel.Krl2.ObjectModel {
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Text;
  using BelneVel.Krl2.Contracts;
  using BelneVel.Krl2.Interfaces;

  /// <summary>
  /// Represents element of the grammar <c>addition</c> which is used to differentiate between the different terms and operators for the calculation.
  /// </summary>
  internal class Addition : KrlNode, IKrlAddition, IConstantValueNode, IMultiElementLine {
    /// <summary>
    /// One shared empty list avoids allocating an operator list for single-operand additions.
    /// </summary>
    private static readonly IReadOnlyList<IKrlArithmeticOperator> EmptyOperators = Array.Empty<IKrlArithmeticOperator>();

    /// <summary>
    /// Created lazily through Operators; null means no operator was ever added.
    /// </summary>
    private List<IKrlArithmeticOperator> operators;

    /// <summary>
    /// Initializes a new instance of the <see cref="Addition"/> class.
    /// </summary>
    public Addition() {
      // Capacity 1 matches the common case of a single operand.
      this.Operands = new List<IKrlMultiplication>(1);
    }

    /// <summary>
    /// Gets the <see cref="IKrlMultiplication"/> operands of the addition.
    /// </summary>
    internal List<IKrlMultiplication> Operands { get; }

    IReadOnlyList<IKrlMultiplication> IKrlAddition.Operands => this.Operands;

    /// <summary>
    /// Gets the list of operators of the addition as <see cref="IKrlArithmeticOperator"/>.
    /// </summary>
    internal IList<IKrlArithmeticOperator> Operators => this.operators ?? (this.operators = new List<IKrlArithmeticOperator>(1));

    IReadOnlyList<IKrlArithmeticOperator> IKrlAddition.Operators => this.GetOperators();

    /// <summary>
    /// Returns the first operand's column position, or -1 if there is no operand.
    /// </summary>
    public override int Column {
      // Position data always comes from the operands, and the setters discard values, so an empty
      // addition reports -1.
      get => this.Operands.FirstOrDefault()?.Column ?? -1;
      internal set { }
    }

    /// <summary>
    /// Returns the last operand's ending column position, or the column if there is no operand.
    /// </summary>
    public override int EndColumn {
      get => this.Operands.LastOrDefault()?.EndColumn ?? this.Column;
      internal set { }
    }

    /// <summary>
    /// Returns the first operand's line position, or -1 if there is no operand.
    /// </summary>
    public override int Line {
      get => this.Operands.FirstOrDefault()?.Line ?? -1;
      internal set { }
    }

    /// <summary>
    /// Gets the module of the first operand.
    /// </summary>
    public override IKrlModule Module {
      get => this.Operands.FirstOrDefault()?.Module;
      internal set { }
    }

    /// <summary>
    /// Returns the line of the addition.
    /// </summary>
    public override int ParsedToLine {
      // ParsedToLine equals the start line, so a multi-line addition reports its first line.
      get => this.Line;
      internal set { }
    }

    /// <inheritdoc />
    public override object Clone() {
      // The position setters are empty, so these assignments have no effect; the clone takes its
      // position from the cloned operands.
      var clone = new Addition {
        Line = this.Line,
        Column = this.Column,
        ParsedToLine = this.ParsedToLine,
        EndColumn = this.EndColumn
      };

      foreach (var op in this.GetOperators()) {
        // The casts assume every operator is an ArithmeticOperator and every operand a
        // Multiplication; other implementations throw InvalidCastException.
        var clonedOp = (ArithmeticOperator)op.Clone();
        clonedOp.Parent = clone;
        clone.Operators.Add(clonedOp);
      }

      foreach (var operand in this.Operands) {
        var multiplication = (Multiplication)operand.Clone();
        multiplication.Parent = clone;
        clone.Operands.Add(multiplication);
      }

      return clone;
    }

    /// <summary>
    /// Gets a string representation of the KRL code of the object.
    /// </summary>
    /// <param name="context">A formatter context.</param>
    /// <returns>A string, never null.</returns>
    public override string ToKrl(IFormatterContext context) {
      // Empty addition yields an empty string, not null.
      if (this.Operands.Count <= 0) {
        return string.Empty;
      }

      var sb = new StringBuilder();

      for (var index = 0; index < this.Operands.Count; index++) {
        var opers = this.Operands[index];
        sb.Append(opers.ToKrl(context));

        // Operators are interleaved after the operand at the same index; with operands a, b and
        // operator +, the output is "a + b".
        if (this.operators?.Count > index) {
          var op = this.operators[index];
          sb.AppendFormat(" {0} ", op.ToKrl(context));
        }
      }

      return sb.ToString();
    }

    /// <summary>
    /// Unlike the Is and TryGet methods, this does not check for operators; with one operand it
    /// delegates even if operators are present.
    /// </summary>
    public double GetConstantDouble() {
      if (this.Operands.Count != 1) {
        throw new InvalidOperationException("Addition does not contain an double value.");
      }

      return this.Operands[0].GetConstantDouble();
    }

    public string GetConstantString() {
      if (this.Operands.Count != 1) {
        throw new InvalidOperationException("Addition does not contain an constant string value.");
      }

      return this.Operands[0].GetConstantString();
    }

    public IKrlIdentifierReference GetIdentifierReference() {
      // Only a lone operand with no operators counts as a plain value; "a + b" has two operands
      // and is rejected.
      if (this.Operands.Count != 1 || this.HasOperators()) {
        throw new InvalidOperationException("Addition does not contain an identifier reference.");
      }

      return this.Operands[0].GetIdentifierReference();
    }

    public bool IsConstantDouble() {
      if (this.Operands.Count != 1 || this.HasOperators()) {
        return false;
      }

      return this.Operands[0].IsConstantDouble();
    }

    public bool IsCall() {
      if (this.Operands.Count != 1 || this.HasOperators()) {
        return false;
      }

      return this.Operands[0].IsCall();
    }

    public bool IsConstantBoolean() {
      if (this.Operands.Count != 1 || this.HasOperators()) {
        return false;
      }

      return this.Operands[0].IsConstantBoolean();
    }

    public bool IsConstantInteger() {
      if (this.Operands.Count != 1 || this.HasOperators()) {
        return false;
      }

      return this.Operands[0].IsConstantInteger();
    }

    public bool IsConstantString() {
      if (this.Operands.Count != 1 || this.HasOperators()) {
        return false;
      }

      return this.Operands[0].IsConstantString();
    }

    public bool IsConstantAggregate() {
      if (this.Operands.Count != 1 || this.HasOperators()) {
        return false;
      }

      return this.Operands[0].IsConstantAggregate();
    }

    public bool IsIdentifierReference() {
      if (this.Operands.Count != 1 || this.HasOperators()) {
        return false;
      }

      return this.Operands[0].IsIdentifierReference();
    }

    public bool TryGetConstantInteger(out int value) {
      if (this.Operands.Count != 1 || this.HasOperators()) {
        value = default(int);
        return false;
      }

      return this.Operands[0].TryGetConstantInteger(out value);
    }

    public bool TryGetConstantDouble(out double value) {
      if (this.Operands.Count != 1 || this.HasOperators()) {
        value = 0;
        return false;
      }

      return this.Operands[0].TryGetConstantDouble(out value);
    }

    public bool TryGetConstantString(out string value) {
      if (this.Operands.Count != 1 || this.HasOperators()) {
        value = null;
        return false;
      }

      return this.Operands[0].TryGetConstantString(out value);
    }

    public bool TryGetConstantBoolean(out bool value) {
      if (this.Operands.Count != 1 || this.HasOperators()) {
        value = false;
        return false;
      }

      return this.Operands[0].TryGetConstantBoolean(out value);
    }

    public bool TryGetConstantEnumeration(out string value) {
      if (this.Operands.Count != 1 || this.HasOperators()) {
        value = null;
        return false;
      }

      return this.Operands[0].TryGetConstantEnumeration(out value);
    }

    public bool TryGetCall(out IKrlCall value) {
      if (this.Operands.Count != 1 || this.HasOperators()) {
        value = null;
        return false;
      }

      return this.Operands[0].TryGetCall(out value);
    }

    public bool TryGetIdentifierReference(out IKrlIdentifierReference value) {
      if (this.Operands.Count != 1 || this.HasOperators()) {
        value = null;
        return false;
      }

      return this.Operands[0].TryGetIdentifierReference(out value);
    }

    public bool TryGetAggregate(out IKrlAggregate value) {
      if (this.Operands.Count != 1 || this.HasOperators()) {
        value = null;
        return false;
      }

      return this.Operands[0].TryGetAggregate(out value);
    }

    public bool IsConstantEnumeration() {
      if (this.Operands.Count != 1 || this.HasOperators()) {
        return false;
      }

      return this.Operands[0].IsConstantEnumeration();
    }

    /// <summary>
    /// Like GetConstantDouble, this skips the operator check.
    /// </summary>
    public int GetConstantInteger() {
      if (this.Operands.Count != 1) {
        throw new InvalidOperationException("Addition does not contain an integer value.");
      }

      return this.Operands[0].GetConstantInteger();
    }

    /// <inheritdoc />
    public IKrlDataType GetDataType(IKrlDataType expectedType) {
      // With one operand its type is passed through unchanged, whatever it is.
      if (this.Operands.Count == 1) {
        return this.Operands[0].GetDataType(expectedType);
      }

      if (this.Operands.Count <= 0) {
        return DataType.Unknown;
      }

      // Each operand must be Int or Real; the first Real makes the result Real right away, so for
      // 1 + 2.5 the result is Real. Any other type, or null, gives Unknown.
      foreach (var operand in this.Operands) {
        var type = operand.GetDataType(expectedType);
        if (type == null) {
          return DataType.Unknown;
        }

        if (!type.Equals(BaseDataType.Real) && !type.Equals(BaseDataType.Int)) {
          return DataType.Unknown;
        }

        if (type.Equals(BaseDataType.Real)) {
          return BaseDataType.Real;
        }
      }

      // Only reached when every operand is Int, as in 1 + 2.
      return BaseDataType.Int;
    }

    /// <summary>
    /// Returns a enumeration of operands and operators.
    /// </summary>
    public IEnumerable<IKrlNode> GetElements() {
      // Yields the same interleaved order as ToKrl.
      for (var i = 0; i < this.Operands.Count; i++) {
        yield return this.Operands[i];

        if (this.operators?.Count > i) {
          yield return this.operators[i];
        }
      }
    }

    /// <summary>
    /// Sets the constant as the only operand to the addition.
    /// </summary>
    /// <param name="constant">A constant number, boolean or string.</param>
    public void SetConstant(Constant constant) {
      // Wraps the constant as Multiplication, Unary, Negation and Term, the same nesting the
      // parser builds. Existing operands and operators are cleared first.
      this.Operands.Clear();
      this.operators?.Clear();
      switch (constant) {
        case ConstantInteger c1: {
          var neg = new Negation { Term = c1 };
          var un = new Unary { Negation = neg };
          var mult = new Multiplication();
          mult.Operands.Add(un);
          this.Operands.Add(mult);
        }
        break;

        case ConstantString c4: {
          var neg = new Negation { Term = c4 };
          var un = new Unary { Negation = neg };
          var mult = new Multiplication();
          mult.Operands.Add(un);
          this.Operands.Add(mult);
        }
        break;

        case ConstantReal c2: {
          var neg = new Negation { Term = c2 };
          var un = new Unary { Negation = neg };
          var mult = new Multiplication();
          mult.Operands.Add(un);
          this.Operands.Add(mult);
        }
        break;

        case ConstantBool c3: {
          var neg = new Negation { Term = c3 };
          var un = new Unary { Negation = neg };
          var mult = new Multiplication();
          mult.Operands.Add(un);
          this.Operands.Add(mult);
        }
        break;
      }
    }

    /// <summary>
    /// Sets the given string as a constant to the addition
    /// </summary>
    /// <param name="value">A string.</param>
    public void SetConstant(string value)  => this.SetConstant(new ConstantString(value));

    /// <summary>
    /// Sets the given number as a constant to the addition
    /// </summary>
    /// <param name="value">A signed integer number.</param>
    public void SetConstant(int value)  => this.SetConstant(new ConstantInteger(value));

    /// <summary>
    /// Sets the given number as a constant to the addition
    /// </summary>
    /// <param name="value">An unsigned integer number.</param>
    public void SetConstant(uint value)  => this.SetConstant(new ConstantInteger((int)value));

    /// <summary>
    /// Sets the given boolean constant to the addition.
    /// </summary>
    /// <param name="value">True or false.</param>
    public void SetConstant(bool value)  => this.SetConstant(new ConstantBool(value));

    /// <summary>
    /// Sets the given identifier to the addition.
    /// </summary>
    /// <param name="id">Name of the identifier.</param>
    public void SetId(string id)  => this.SetId(new Id(id));

    /// <summary>
    /// Sets the given identifier to the addition.
    /// </summary>
    /// <param name="id">Reference to an identifier.</param>
    public void SetId(IdReference id) {
      // Like SetConstant, this clears the existing operands first, but unlike it existing
      // operators are kept.
      this.Operands.Clear();
      var mult = new Multiplication();
      var neg = new Negation { Term = id };
      var un = new Unary { Negation = neg };
      mult.Operands.Add(un);
      this.Operands.Add(mult);
    }

    /// <summary>
    /// Sets the given identifier to the addition.
    /// </summary>
    /// <param name="id">The name of the identifier.</param>
    public void SetId(Id id)  => this.SetId(new IdReference(id));

    private IReadOnlyList<IKrlArithmeticOperator> GetOperators() {
      var operators = this.operators;
      return operators ?? EmptyOperators;
    }

    private bool HasOperators()  => this.operators?.Count > 0;
  }
}
