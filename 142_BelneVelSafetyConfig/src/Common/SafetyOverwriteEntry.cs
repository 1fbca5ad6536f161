namespace BelneVel.SafetyConfig.Common
{
    using System;

    using CoreUtil.Attributes;
    using BelneVel.Common.ViewModel;

    /// <summary>
    ///     Overwrite of a single safety parameter value.
    /// </summary>
    [ExcludeFromAutomaticTest]
    public class SafetyOverwriteEntry : PropertyChangedNotifier, IEquatable<SafetyOverwriteEntry>
    {
        #region Fields

        /// <summary>
        ///     The parameter name.
        /// </summary>
        private string parameterName;

        /// <summary>
        ///     The value.
        /// </summary>
        private string value;

        /// <summary>
        ///     The original value.
        /// </summary>
        private string originalValue;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="SafetyOverwriteEntry" /> class.
        /// </summary>
        public SafetyOverwriteEntry()
        {
            // The default constructor starts with empty strings, while the other constructor keeps
            // what it is given, including null. OriginalValue starts as null in both.
            parameterName = string.Empty;
            value = string.Empty;
            originalValue = null;
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="SafetyOverwriteEntry" /> class.
        /// </summary>
        /// <param name="parameterName">The parameter name.</param>
        /// <param name="value">The value.</param>
        public SafetyOverwriteEntry(string parameterName, string value)
        {
            this.parameterName = parameterName;
            this.value = value;
            originalValue = null;
        }

        #endregion

        #region Public Properties

        /// <summary>
        ///     Gets or sets the parameter name.
        /// </summary>
        public string ParameterName
        {
            get
            {
                return parameterName;
            }

            set
            {
                parameterName = value;
                // Change notification is raised on every set, even when the value is unchanged.
                this.FirePropertyChanged(() => ParameterName);
            }
        }

        /// <summary>
        ///     Gets or sets the value.
        /// </summary>
        public string Value
        {
            get
            {
                return value;
            }

            set
            {
                this.value = value;
                this.FirePropertyChanged(() => Value);
            }
        }

        /// <summary>
        ///     Gets or sets the original value.
        /// </summary>
        public string OriginalValue
        {
            get
            {
                return originalValue;
            }

            set
            {
                originalValue = value;
                this.FirePropertyChanged(() => OriginalValue);
            }
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        ///     Checks two entries for equality.
        /// </summary>
        /// <param name="left">The left entry.</param>
        /// <param name="right">The right entry.</param>
        /// <returns><c>true</c> if equal.</returns>
        public static bool operator ==(SafetyOverwriteEntry left, SafetyOverwriteEntry right)
        {
            // The static object.Equals treats two nulls as equal and one null as unequal before
            // calling the virtual Equals.
            return Equals(left, right);
        }

        /// <summary>
        ///     Checks two entries for inequality.
        /// </summary>
        /// <param name="left">The left entry.</param>
        /// <param name="right">The right entry.</param>
        /// <returns><c>true</c> if not equal.</returns>
        public static bool operator !=(SafetyOverwriteEntry left, SafetyOverwriteEntry right)
        {
            return !Equals(left, right);
        }

        /// <inheritdoc />
        public bool Equals(SafetyOverwriteEntry other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Equality uses only name and value, compared ordinally and case-sensitively, and
            // ignores OriginalValue. Two entries found by the same case-insensitive lookup can
            // therefore be unequal.
            return string.Equals(parameterName, other.parameterName) && string.Equals(value, other.value);
        }

        /// <inheritdoc />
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

            // The exact type is required, so an instance of a derived type never equals a base
            // instance.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((SafetyOverwriteEntry)obj);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Must use the same fields as Equals. Both fields are settable, so changing them while
            // the entry is in a hashed collection makes it unfindable there.
            return ((parameterName != null ? parameterName.GetHashCode() : 0) * 397)
                   ^ (value != null ? value.GetHashCode() : 0);
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return string.Format(
                "ParameterName: {0}, Value: {1}, OriginalValue: {2}",
                ParameterName,
                Value,
                OriginalValue);
        }

        #endregion
    }
}
