/*
 * Immutable result of a validation: a status plus an optional message. Instances come only from
 * the shared Success value and the Warning and Error factories. The factories demand non-blank
 * text, so Success is the only status with a null message. Equality compares status and message by
 * value, and the operators route through object.Equals, so null operands are handled.
 */
using System;

namespace LanviTix.Properties
{
    public class ValidationResponse : IEquatable<ValidationResponse>
    {
        /// <summary>
        /// Created once and reused, so returning success allocates nothing.
        /// </summary>
        public static ValidationResponse Success { get; } = new ValidationResponse(ValidationStatus.Success, null);

        private ValidationResponse(ValidationStatus type, string message)
        {
            Type = type;
            Message = message;
        }

        public bool Equals(ValidationResponse other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return this.Type == other.Type && this.Message == other.Message;
        }

        public ValidationStatus Type { get; }

        public string Message { get; }

        public static bool operator ==(ValidationResponse left, ValidationResponse right)
        {
            // object.Equals returns true for two nulls and false when only one is null; otherwise
            // it calls the overridden Equals(object).
            return Equals(left, right);
        }

        public static bool operator !=(ValidationResponse left, ValidationResponse right)
        {
            return Equals(left, right) == false;
        }

        public static ValidationResponse Warning(string message)
        {
            if (string.IsNullOrWhiteSpace(message))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", "message");
            }

            return new ValidationResponse(ValidationStatus.Warning, message);
        }

        public static ValidationResponse Error(string message)
        {
            if (string.IsNullOrWhiteSpace(message))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", "message");
            }

            return new ValidationResponse(ValidationStatus.Error, message);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // The exact runtime type must match, so an instance of a derived class never equals a
            // base instance.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }
            return this.Equals((ValidationResponse)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Multiplying the status before the XOR keeps it apart from the message hash.
                // Unchecked lets the product wrap instead of throwing on overflow.
                return ((int)this.Type * 397) ^ (this.Message != null ? this.Message.GetHashCode() : 0);
            }
        }

        public override string ToString()
        {
            if (this.Type == ValidationStatus.Success)
            {
                return "[No validation error]";
            }
            else
            {
                return $"{this.Type}: {this.Message}";
            }
        }
    }
}
