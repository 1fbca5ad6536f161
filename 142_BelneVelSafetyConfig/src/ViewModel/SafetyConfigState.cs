using System;
using JetBrains.Annotations;

namespace BelneVel.SafetyConfig.ViewModel
{
    /// <summary>
    ///     Represents the internal state of SafetyConfig
    /// </summary>
    public class SafetyConfigState : IEquatable<SafetyConfigState>, IEquatable<SafetyConfigState.Values>
    {
        #region Fields

        /// <summary>
        ///     Current value
        /// </summary>
        private readonly Values current;

        #endregion

        #region Constructor/Destructor

        /// <summary>
        ///     Prevents a default instance of the <see cref="SafetyConfigState" /> class from being created.
        /// </summary>
        [UsedImplicitly]
        private SafetyConfigState()
        {
            // Starting value for an instance created without a value, so a new instance always
            // compares equal to Undefined.
            current = Undefined;
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="SafetyConfigState" /> class with the specified value.
        /// </summary>
        private SafetyConfigState(Values value)
        {
            current = value;
        }

        #endregion

        #region Properties

        /// <summary>
        /// All data is initialized by functions of the application
        /// </summary>
        public static Values DataInitialized
        {
            get { return Values.DataInitialized; }
        }

        /// <summary>
        /// SafetyConfig is disconnected
        /// </summary>
        public static Values Disconnected
        {
            get { return Values.Disconnected; }
        }

        /// <summary>
        ///     SafetyConfig is in error state
        /// </summary>
        public static Values Error
        {
            get { return Values.Error; }
        }

        /// <summary>
        ///     Initial value (only valid for the state of InitProgress)
        /// </summary>
        public static Values Init
        {
            get { return Values.Init; }
        }

        /// <summary>
        ///     SafetyConfig is in valid operation state
        /// </summary>
        public static Values Ok
        {
            get { return Values.Ok; }
        }

        /// <summary>
        ///     Undefined state
        /// </summary>
        public static Values Undefined
        {
            get { return Values.Undefined; }
        }

        /// <summary>
        /// Uninitialized data
        /// </summary>
        public static Values Uninitialized
        {
            get { return Values.Uninitialized; }
        }

        #endregion

        #region Operators

        /// <summary>
        ///     Operator comparing two states
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2225:OperatorOverloadsHaveNamedAlternates")]
        public static bool operator ==(SafetyConfigState x, Values y)
        {
            // Both operators compare only the wrapped enum value, so two separate instances
            // holding the same value are equal.
            return !ReferenceEquals(x, null) && x.Equals(y);
        }

        /// <summary>
        ///     Operator comparing two states
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2225:OperatorOverloadsHaveNamedAlternates")]
        public static bool operator ==(SafetyConfigState x, SafetyConfigState y)
        {
            return ReferenceEquals(x, null) ? ReferenceEquals(y, null) : x.Equals(y);
        }

        /// <summary>
        ///     Implicit convert operator to convert from state SafetyConfigState.Values to SafetyConfigState
        /// </summary>
        public static implicit operator SafetyConfigState(Values val)
        {
            // Lets a bare Values member be passed wherever a SafetyConfigState is expected, as
            // Assert does with its current field.
            return new SafetyConfigState(val);
        }

        /// <summary>
        ///     Operator comparing two states
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2225:OperatorOverloadsHaveNamedAlternates")]
        public static bool operator !=(SafetyConfigState x, Values y)
        {
            // Exact negation of the matching == overload, so every != result follows the null
            // handling of ==.
            return !(x == y);
        }

        /// <summary>
        ///     Operator comparing two states
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2225:OperatorOverloadsHaveNamedAlternates")]
        public static bool operator !=(SafetyConfigState x, SafetyConfigState y)
        {
            return !(x == y);
        }

        #endregion

        #region Methods

        /// <summary>
        ///     Asserts the state
        /// </summary>
        /// <param name="expectedState">The expected state</param>
        public void Assert(SafetyConfigState expectedState)
        {
            // current is converted to a new SafetyConfigState here, so a null expectedState is
            // never equal and always throws, with an empty expected state in the message.
            if (current != expectedState)
            {
                throw new InvalidOperationException(
                    FormattableString.Invariant($"SafetyConfig is in invalid state for this operation! Expected state: {expectedState?.current}"));
            }
        }

        /// <summary>
        ///     Asserts the state is at least the specified state
        /// </summary>
        /// <param name="minimalState">The minimal state.</param>
        public void AssertAtLeast(SafetyConfigState minimalState)
        {
            if (IsAtLeast(minimalState))
            {
                throw new InvalidOperationException(
                    FormattableString.Invariant($"SafetyConfig is in invalid state for this operation! The state must be at least: {minimalState?.current}"));
            }
        }

        /// <summary>
        ///     Determines whether the specified state is at least the current state
        /// </summary>
        /// <param name="minimalState">The minimal state.</param>
        public bool IsAtLeast(SafetyConfigState minimalState)
        {
            return current < minimalState?.current;
        }

        /// <summary>
        ///     Determine whether an object is equal to this instance
        /// </summary>
        /// <param name="obj">An object to compare with this instance</param>
        /// <returns>true if obj and this instance are the same type and represent the same value; otherwise false</returns>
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

            // A boxed Values argument is not a SafetyConfigState, so it returns false here even
            // where Equals(Values) would return true.
            return (obj is SafetyConfigState other) && Equals(other);
        }

        /// <summary>
        ///     Returns a hash code for this instance
        /// </summary>
        /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table</returns>
        public override int GetHashCode()
        {
            // The enum's underlying value, which matches Equals because equality depends only on
            // current.
            return (int) current;
        }

        #endregion

        #region Interface IEquatable<SafetyConfigState>

        /// <summary>
        ///     Indicates whether the current object is equal to another object of the same type
        /// </summary>
        /// <param name="other">An object to compare with this object</param>
        /// <returns>True if the current object is equal to the other parameter; otherwise, false</returns>
        public bool Equals(SafetyConfigState other)
        {
            return !ReferenceEquals(other, null) && (ReferenceEquals(this, other) || current.Equals(other.current));
        }

        #endregion

        #region Interface IEquatable<SafetyConfigState.Values>

        /// <summary>
        ///     Indicates whether the current object is equal to another object of the different type
        /// </summary>
        /// <param name="other">An object to compare with this object</param>
        /// <returns>true if the other object is equal to this object; otherwise, false</returns>
        public bool Equals(Values other)
        {
            return current == other;
        }

        #endregion

        #region Enums

        /// <summary>
        ///     Enumeration for SafetyConfigState values
        /// </summary>
        public enum Values
        {
            /// <summary>
            /// Order matters: comparisons with &lt; use the underlying values (Undefined is 0,
            /// Disconnected is 6), so inserting or reordering members changes comparisons and hash
            /// codes.
            /// </summary>
            Undefined,
            Uninitialized,
            Init,
            DataInitialized,
            Ok,
            Error,
            Disconnected
        }

        #endregion
    }
}
