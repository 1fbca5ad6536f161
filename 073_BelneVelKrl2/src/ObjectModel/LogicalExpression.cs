/*
 * Holds a flat chain of addition operands joined by logical operators, where operator i sits
 * between operand i and operand i+1, as in A OR B AND C. Most queries only answer for the
 * single-operand case and then delegate to that operand, so a plain value wrapped in this
 * expression behaves like the value itself. Position, line and module are derived from the
 * operands and their setters ignore assignments. The operator list is created only when the first
 * operator is added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.Serialization;

namespace BelneVel.Krl2.ObjectModel
{
    /// <summary>
    ///     Represents an expression.
    /// </summary>
    /// <remarks>
    ///     Examples:
    ///     A OR B
    ///     A EXOR B
    ///     A AND B
    /// </remarks>
    internal class LogicalExpression : KrlNode,
        IKrlLogicalExpression,
        IMultiElementLine
    {
        /// <summary>
        /// Shared empty list returned while no operator has been added, so reads never allocate.
        /// </summary>
        private static readonly IReadOnlyList<IKrlLogicalOperator> EmptyOperators = Array.Empty<IKrlLogicalOperator>();
        /// <summary>
        /// Null until the first operator is added, so every direct read goes through a null check
        /// or one of the wrappers below.
        /// </summary>
        private List<IKrlLogicalOperator> operators;

        /// <summary>
        ///     Initializes a new instance of the <see cref="LogicalExpression" /> class.
        /// </summary>
        public LogicalExpression()
        {
            // Operands exist from construction; the operator list stays null until an operator is
            // added.
            Operands = new List<IKrlAddition>(1);
        }

        /// <inheritdoc />
        public override object Clone()
        {
            // The position setters ignore assignments, so the clone's position comes from its
            // cloned operands rather than from this initializer.
            var clone = new LogicalExpression
            {
                Line = Line,
                Column = Column,
                ParsedToLine = ParsedToLine,
                EndColumn = EndColumn
            };
            // Operators and operands are cloned one by one and reparented to the copy; the casts
            // require the concrete LogicalOperator and Addition types.
            foreach (IKrlLogicalOperator logicalOperator in GetOperators())
            {
                var cloneOperator = (LogicalOperator) logicalOperator.Clone();
                cloneOperator.Parent = clone;
                clone.Operators.Add(cloneOperator);
            }
            foreach (IKrlAddition addition in Operands)
            {
                var cloneAddition = (Addition) addition.Clone();
                cloneAddition.Parent = clone;
                clone.Operands.Add(cloneAddition);
            }

            return clone;
        }

        /// <inheritdoc />
        public double GetConstantDouble()
        {
            // Only the operand count is checked here, so an expression with one operand returns
            // that operand's value. Any other count, such as the two operands of A OR B, throws
            // InvalidOperationException.
            if (Operands.Count != 1)
            {
                throw new InvalidOperationException("LogicalExpression does not contain a constant double value.");
            }
            return Operands[0].GetConstantDouble();
        }

        /// <inheritdoc />
        public string GetConstantString()
        {
            if (Operands.Count != 1)
            {
                throw new InvalidOperationException("LogicalExpression does not contain a constant string value.");
            }
            return Operands[0].GetConstantString();
        }

        /// <inheritdoc />
        public IKrlIdentifierReference GetIdentifierReference()
        {
            // Requires exactly one operand and no operators; anything else throws.
            if (Operands.Count != 1 || HasOperators())
            {
                throw new InvalidOperationException(
                    "LogicalExpression does not contain an identifier reference.");
            }
            return Operands[0].GetIdentifierReference();
        }

        /// <inheritdoc />
        public bool IsConstantDouble()
        {
            // Is and TryGet queries report false for compound expressions instead of throwing. For
            // example, A AND B is never a constant double, even when both parts are.
            if (Operands.Count != 1 || HasOperators())
            {
                return false;
            }
            return Operands[0].IsConstantDouble();
        }

        public bool IsCall()
        {
            if (Operands.Count != 1 || HasOperators())
            {
                return false;
            }

            return Operands[0].IsCall();
        }

        /// <inheritdoc />
        public bool IsConstantBoolean()
        {
            if (Operands.Count != 1 || HasOperators())
            {
                return false;
            }
            return Operands[0].IsConstantBoolean();
        }

        /// <inheritdoc />
        public bool IsConstantInteger()
        {
            if (Operands.Count != 1 || HasOperators())
            {
                return false;
            }
            return Operands[0].IsConstantInteger();
        }

        /// <inheritdoc />
        public bool IsConstantString()
        {
            if (Operands.Count != 1 || HasOperators())
            {
                return false;
            }
            return Operands[0].IsConstantString();
        }

        public bool IsConstantAggregate()
        {
            if (Operands.Count != 1 || HasOperators())
            {
                return false;
            }

            return Operands[0].IsConstantAggregate();
        }

        /// <inheritdoc />
        public bool IsIdentifierReference()
        {
            if (Operands.Count != 1 || HasOperators())
            {
                return false;
            }
            return Operands[0].IsIdentifierReference();
        }

        /// <inheritdoc />
        public bool TryGetConstantInteger(out int value)
        {
            // On failure, the out value is reset to its default before returning false.
            if (Operands.Count != 1 || HasOperators())
            {
                value = 0;
                return false;
            }
            return Operands[0].TryGetConstantInteger(out value);
        }

        /// <inheritdoc />
        public bool TryGetConstantDouble(out double value)
        {
            if (Operands.Count != 1 || HasOperators())
            {
                value = 0.0;
                return false;
            }
            return Operands[0].TryGetConstantDouble(out value);
        }

        /// <inheritdoc />
        public bool TryGetConstantString(out string value)
        {
            if (Operands.Count != 1 || HasOperators())
            {
                value = null;
                return false;
            }
            return Operands[0].TryGetConstantString(out value);
        }

        /// <inheritdoc />
        public bool TryGetConstantBoolean(out bool value)
        {
            if (Operands.Count != 1 || HasOperators())
            {
                value = false;
                return false;
            }
            return Operands[0].TryGetConstantBoolean(out value);
        }

        /// <inheritdoc />
        public bool TryGetConstantEnumeration(out string value)
        {
            if (Operands.Count != 1 || HasOperators())
            {
                value = null;
                return false;
            }
            return Operands[0].TryGetConstantEnumeration(out value);
        }

        /// <summary>
        /// Calls follow the same rule: a single operand and no operators are required, otherwise
        /// the result is null and false.
        /// </summary>
        public bool TryGetCall(out IKrlCall value)
        {
            if (Operands.Count != 1 || HasOperators())
            {
                value = null;
                return false;
            }

            return Operands[0].TryGetCall(out value);
        }

        /// <inheritdoc />
        public bool TryGetIdentifierReference(out IKrlIdentifierReference value)
        {
            if (Operands.Count != 1 || HasOperators())
            {
                value = null;
                return false;
            }
            return Operands[0].TryGetIdentifierReference(out value);
        }

        public bool TryGetAggregate(out IKrlAggregate value)
        {
            if (Operands.Count != 1 || HasOperators())
            {
                value = null;
                return false;
            }

            return Operands[0].TryGetAggregate(out value);
        }

        /// <inheritdoc />
        public bool IsConstantEnumeration()
        {
            if (Operands.Count != 1 || HasOperators())
            {
                return false;
            }
            return Operands[0].IsConstantEnumeration();
        }

        /// <inheritdoc />
        public int GetConstantInteger()
        {
            if (Operands.Count != 1)
            {
                throw new InvalidOperationException("LogicalExpression does not contain a constant integer value.");
            }
            return Operands[0].GetConstantInteger();
        }

        #region Implementation of IKrlLogicalExpression

        /// <inheritdoc />
        IReadOnlyList<IKrlAddition> IKrlLogicalExpression.Operands => Operands;

        /// <inheritdoc />
        IReadOnlyList<IKrlLogicalOperator> IKrlLogicalExpression.Operators => GetOperators();

        #endregion

        /// <inheritdoc />
        public IKrlDataType GetDataType()
        {
            return GetDataType(null);
        }

        /// <inheritdoc />
        public IKrlDataType GetDataType(IKrlDataType expectedType)
        {
            // One operand gives its own type, with the expected type passed through, and no
            // operands give DataType.None. Several operands give Int when the first operator is a
            // binary one, otherwise Bool; for example, A B_AND B is Int and A AND B is Bool.
            if (Operands.Count == 1)
            {
                return Operands[0].GetDataType(expectedType);
            }

            if (Operands.Count == 0)
            {
                return DataType.None;
            }

            if (Operands.Count > 1)
            {
                return IsBinaryExpression() ? BaseDataType.Int : BaseDataType.Bool;
            }

            return DataType.Unknown;
        }
        
        public bool IsEmptyAddition()
        {
            return this.Operands.Count == 0;
        }

        /// <summary>
        ///     Gets the start column of the element.
        /// </summary>
        /// <value>
        ///     The start column.
        /// </value>
        /// <remarks>
        ///     The value is one-based (i.e. the column in line 10 in "|PTP HOME|" is 1).
        /// </remarks>
        public override int Column
        {
            // Taken from the first operand, or -1 when there is none; the setter discards
            // assignments.
            get => this.Operands.FirstOrDefault()?.Column ?? -1;

            internal set
            {
            }
        }

        /// <summary>
        ///     Gets the end column of the element.
        /// </summary>
        /// <value>
        ///     The end column.
        /// </value>
        /// <remarks>
        ///     The value is one-based (i.e. the column in line 10 in "|PTP HOME|" is 10).
        /// </remarks>
        public override int EndColumn
        {
            // The last operand's end column; with no operands this falls back to Column, which is
            // then -1.
            get => this.Operands.LastOrDefault()?.EndColumn ?? this.Column;

            internal set
            {
            }
        }

        /// <summary>
        ///     Gets the line the element is on.
        /// </summary>
        /// <value>
        ///     The line.
        /// </value>
        public override int Line
        {
            // Reported from the last operand, so an expression whose operands sit on different
            // lines reports the line of the last one; -1 when empty.
            get => this.Operands.LastOrDefault()?.Line ?? -1;

            internal set
            {
            }
        }

        /// <summary>
        ///     Gets the module.
        /// </summary>
        /// <value>
        ///     The module.
        /// </value>
        public override IKrlModule Module
        {
            // Module comes from the first operand, so an empty expression has none.
            get => this.Operands.FirstOrDefault()?.Module;

            internal set
            {
            }
        }

        /// <summary>
        ///     Gets the line the element was last seen on.
        /// </summary>
        /// <value>
        ///     The line.
        /// </value>
        /// <remarks>
        ///     This value is used internally.
        /// </remarks>
        public override int ParsedToLine
        {
            // Always equals Line, since the expression keeps no parse position of its own.
            get => this.Line;

            internal set
            {
            }
        }

        /// <summary>
        /// Convert to KRL.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns>
        /// The element as KRL code.
        /// </returns>
        public override string ToKrl(IFormatterContext context)
        {
            var builder = new StringBuilder();
            for (var i = 0; i < this.Operands.Count; i++)
            {
                IKrlAddition operand = this.Operands[i];
                builder.Append(operand.ToKrl(context));
                // Operators are interleaved after their left operand, each padded by single
                // spaces; operands A and B with operator OR give "A OR B". An operator with no
                // following operand is still written, with its trailing space.
                if (this.operators?.Count > i)
                {
                    IKrlLogicalOperator logicalOperator = this.operators[i];
                    builder.AppendFormat(" {0} ", logicalOperator.ToKrl(context));
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Gets all elements that are considered a part of this line.
        /// </summary>
        ///
        /// <returns>
        /// All elements.
        /// </returns>
        public IEnumerable<IKrlNode> GetElements()
        {
            // Yields operands and operators in source order, which KrlFile.GetElementAt relies on
            // when it tests children one by one.
            for (var i = 0; i < this.Operands.Count; i++)
            {
                // return the operand
                yield return this.Operands[i];

                // return the operator if it exists and has been parsed
                if (this.operators?.Count > i)
                {
                    yield return this.operators[i];
                }
            }
        }

        internal List<IKrlAddition> Operands { get; }

        /// <summary>
        /// Lazily creates the list on first access, so expressions without operators never allocate
        /// one.
        /// </summary>
        private IList<IKrlLogicalOperator> Operators => this.operators ?? (
                                          this.operators = new List<IKrlLogicalOperator>(1));

        public void AddOperator(IKrlLogicalOperator logicalOperator)
        {
            // A null operator is rejected with ArgumentNullException before the list is touched.
            if (logicalOperator == null)
            {
                throw new ArgumentNullException(nameof(logicalOperator));
            }

            // Operators are appended in order, so callers must add each one right after the
            // operand it follows to keep the interleaving with Operands aligned.
            this.Operators.Add(logicalOperator);
        }

        private IReadOnlyList<IKrlLogicalOperator> GetOperators()
        {
            // Returns the shared empty list rather than null, so callers can iterate without
            // checks.
            return this.operators ?? EmptyOperators;
        }

        private bool HasOperators()
        {
            // Null-safe: a list that was never created counts as no operators.
            return this.operators?.Count > 0;
        }

        private bool IsBinaryExpression()
        {
            foreach (IKrlLogicalOperator logicalOperator in this.GetOperators())
            {
                // Only the first operator decides, because the switch returns on the first
                // iteration; A AND B B_OR C is therefore not treated as binary.
                switch (logicalOperator.OperatorType)
                {
                    case LogicalOperatorType.BinaryOr:
                    case LogicalOperatorType.BinaryExor:
                    case LogicalOperatorType.BinaryAnd:
                        return true;

                    default:
                        return false;
                }
            }

            return false;
        }
    }
}
