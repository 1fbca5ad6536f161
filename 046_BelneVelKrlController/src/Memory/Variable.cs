/*
 * Immutable value object that pairs a variable identifier, a state and a value, with equality over
 * all three. Identifier and Value are compared through static object.Equals and State by ==, and
 * GetHashCode mixes the same three fields, so equal instances hash equal. The == and != operators
 * also go through static object.Equals, which handles nulls before it calls the virtual override.
 */
using System;
using BelneVel.KrlController.Core.Memory;

namespace BelneVel.KrlController.Memory
{
    internal class Variable : IVariable, IEquatable<Variable>
    {
        public Variable(VariableIdentifier identifier, VariableState state, object value)
        {
            // A null identifier is rejected, while value may be null and state is taken as given.
            Identifier = identifier ?? throw new ArgumentNullException(nameof(identifier));
            State = state;
            Value = value;
        }

        public bool Equals(Variable other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Equals(Identifier, other.Identifier)
                && State == other.State
                && Equals(Value, other.Value);
        }

        public VariableIdentifier Identifier { get; }

        public VariableState State { get; }

        public object Value { get; }

        public static bool operator ==(Variable left, Variable right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(Variable left, Variable right)
        {
            return !Equals(left, right);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // An exact runtime type match is required, so an instance of a derived type never
            // equals a Variable and equality stays symmetric.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((Variable)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = (Identifier != null ? Identifier.GetHashCode() : 0);
                // The multiply-and-xor runs unchecked, so overflow wraps instead of throwing. For
                // example, an identifier hash of 1 and a State of 2 give (1*397)^2 = 399 before
                // the value hash is mixed in.
                hashCode = (hashCode * 397) ^ (int)State;
                hashCode = (hashCode * 397) ^ (Value != null ? Value.GetHashCode() : 0);
                return hashCode;
            }
        }

        public override string ToString()
        {
            return string.Format("{0}, State: {1}, Value: {2}", Identifier, State, Value);
        }
    }
}
