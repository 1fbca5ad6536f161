/*
 * Represents a geometric expression as a left operand Value plus an optional right Expression,
 * which forms a right-nested chain written as "X : Y : Z". Every constant Is* query returns false,
 * every TryGet constant returns false and every GetConstant method throws. Identifier, call and
 * aggregate queries are answered by the left operand only when there is no right operand.
 * Otherwise they return false, give a null out value or throw InvalidOperationException. Clone
 * copies both sides deeply and re-parents the copies.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;

namespace BelneVel.Krl2.ObjectModel
{
    internal class GeometricExpression : KrlElement, IKrlGeometricExpression, IMultiElementLine
    {
        public override object Clone()
        {
            var rv = new GeometricExpression
            {
                Line = Line,
                Column = Column,
                ParsedToLine = ParsedToLine,
                EndColumn = EndColumn
            };

            // A null side stays null on the copy. Non-null copies get the new expression as their
            // Parent.
            var value = (GeometricOperand) Value?.Clone();
            if (value != null)
            {
                rv.Value = value;
                value.Parent = rv;
            }

            var expression = (GeometricExpression) Expression?.Clone();
            if (expression != null)
            {
                rv.Expression = expression;
                expression.Parent = rv;
            }

            return rv;
        }

        /// <summary>
        /// Interface view of Value.
        /// </summary>
        public IKrlGeometricOperand LeftOperand
        {
            get
            {
                return this.Value;
            }
        }

        /// <summary>
        /// Interface view of Expression. A non-null value marks a compound expression.
        /// </summary>
        public IKrlGeometricExpression RightOperand
        {
            get
            {
                return this.Expression;
            }
        }

        /// <summary>
        /// A geometric expression is never a scalar constant, so this method and its two siblings
        /// always throw.
        /// </summary>
        public double GetConstantDouble()
        {
            throw new InvalidOperationException("GeometricExpression does not represent a double value.");
        }

        public int GetConstantInteger()
        {
            throw new InvalidOperationException("GeometricExpression does not represent a integer value.");
        }

        public string GetConstantString()
        {
            throw new InvalidOperationException("GeometricExpression does not represent a string value.");
        }

        /// <summary>
        /// Throws when there is a right operand. Without one, Value must be non-null, because the
        /// call is delegated to it.
        /// </summary>
        public IKrlIdentifierReference GetIdentifierReference()
        {
            if (this.RightOperand != null)
            {
                throw new InvalidOperationException("The current geometric expression does not represent an identifier reference");
            }

            return this.LeftOperand.GetIdentifierReference();
        }

        /// <summary>
        /// This and the other constant scalar and enumeration checks below always return false.
        /// </summary>
        public bool IsConstantDouble()
        {
            return false;
        }

        public bool IsConstantEnumeration()
        {
            return false;
        }

        public bool IsConstantBoolean()
        {
            return false;
        }

        public bool IsConstantInteger()
        {
            return false;
        }

        public bool IsConstantString()
        {
            return false;
        }

        /// <summary>
        /// True only for a single operand that is itself an aggregate.
        /// </summary>
        public bool IsConstantAggregate()
        {
            if (this.RightOperand != null)
            {
                return false;
            }

            return this.LeftOperand.IsAggregate();
        }

        public bool IsIdentifierReference()
        {
            if (this.RightOperand != null)
            {
                return false;
            }

            return this.LeftOperand.IsIdentifierReference();
        }

        /// <summary>
        /// The constant TryGet methods set a default out value and return false. For a double the
        /// default is NaN rather than 0.
        /// </summary>
        public bool TryGetConstantInteger(out int value)
        {
            value = 0;
            return false;
        }

        public bool TryGetConstantDouble(out double value)
        {
            value = double.NaN;
            return false;
        }

        public bool TryGetConstantString(out string value)
        {
            value = null;
            return false;
        }

        public bool TryGetConstantBoolean(out bool value)
        {
            // The assignment expression sets value to false and returns that false.
            return value = false;
        }

        public bool TryGetConstantEnumeration(out string value)
        {
            value = null;
            return false;
        }

        /// <summary>
        /// Like the other TryGet delegations, a compound expression gives null and false instead of
        /// throwing.
        /// </summary>
        public bool TryGetIdentifierReference(out IKrlIdentifierReference value)
        {
            if (this.RightOperand != null)
            {
                value = null;
                return false;
            }

            return this.LeftOperand.TryGetIdentifierReference(out value);
        }

        public bool IsCall()
        {
            if (this.RightOperand != null)
            {
                return false;
            }

            return this.LeftOperand.IsCall();
        }

        public IKrlCall GetCall()
        {
            if (this.RightOperand != null)
            {
                throw new InvalidOperationException("The current geometric expression does not represent an call.");
            }

            return this.LeftOperand.GetCall();
        }

        public bool TryGetCall(out IKrlCall value)
        {
            if (this.RightOperand != null)
            {
                value = null;
                return false;
            }

            return this.LeftOperand.TryGetCall(out value);
        }

        public bool IsAggregate()
        {
            if (this.RightOperand != null)
            {
                return false;
            }

            return this.LeftOperand.IsAggregate();
        }

        public IKrlAggregate GetAggregate()
        {
            if (this.RightOperand != null)
            {
                throw new InvalidOperationException("The current geometric expression does not represent an aggregate.");
            }

            return this.LeftOperand.GetAggregate();
        }

        public bool TryGetAggregate(out IKrlAggregate value)
        {
            if (this.RightOperand != null)
            {
                value = null;
                return false;
            }

            return this.LeftOperand.TryGetAggregate(out value);
        }

        /// <summary>
        /// For example, Value "X" with an Expression whose Value is "Y" renders as "X : Y". Longer
        /// chains recurse through Expression.
        /// </summary>
        public override string ToKrl(IFormatterContext context)
        {
            var builder = new StringBuilder();
            if (this.Value != null)
            {
                builder.Append(this.Value.ToKrl(context));
            }

            if (this.Expression != null)
            {
                builder.Append(" : ");
                builder.Append(this.Expression.ToKrl(context));
            }

            return builder.ToString();
        }

        internal GeometricExpression Expression { get; set; }

        internal GeometricOperand Value { get; set; }

        /// <summary>
        /// Yields Value, then Expression as one whole node, skipping nulls. Nested chain members
        /// are not flattened here.
        /// </summary>
        public IEnumerable<IKrlNode> GetElements()
        {
            if (this.Value != null)
            {
                yield return this.Value;
            }

            if (this.Expression != null)
            {
                yield return this.Expression;
            }
        }
    }
}
