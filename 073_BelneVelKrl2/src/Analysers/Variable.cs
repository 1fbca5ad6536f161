using System;
using Antlr.Runtime;
using BelneVel.Krl2.Analysers.ControlFlow;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.Analysers
{
    using Range = BelneVel.Krl2.ControlFlow.Range;

    /// <summary>
    /// Defines the inner representation of a variable.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{Name} {Value} ({State})")]
    internal class Variable
    {
        #region Constants and Fields

        /// <summary>
        /// Holds the current state of this variable.
        /// The variable state is one of these values: 'uninitialized', 'confirmed', 'dynamic', 
        /// 'changed' or 'unknown'.
        /// </summary>
        private VariableStates state;

        /// <summary>
        /// Holds the currently assigned value.
        /// </summary>
        private object value;

        #endregion Constants and Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Variable" /> class.
        /// </summary>
        /// <param name="identifier">Defines the instance object which holds all definition information.</param>
        public Variable(IKrlIdentifier identifier, VariableScope scope)
        {
            // Every variable keeps its identifier and owning scope; both are required.
            this.Identifier = identifier ?? throw new ArgumentNullException(nameof(identifier));
            this.Name = identifier.Name;
            this.Scope = scope ?? throw new ArgumentNullException(nameof(scope));
            // A new variable starts as unknown with the full range, so it resolves to no value
            // until something is assigned or assumed.
            this.State = VariableStates.Unknown;
            this.ValidRange = Range.FullRange;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets the name of the variable.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets the declaration object of this variable.
        /// </summary>
        public IKrlIdentifier Identifier { get; }

        /// <summary>
        /// Gets the variable scope.
        /// </summary>
        public VariableScope Scope { get; }

        /// <summary>
        /// Gets or sets the current <see cref="VariableStates"/> of this variable.
        /// The variable <see cref="State" /> is one of these values: <see cref="VariableStates.Uninitialized"/>, <see cref="VariableStates.Confirmed"/>, 
        /// <see cref="VariableStates.Dynamic"/>, <see cref="VariableStates.Changed"/> or <see cref="VariableStates.Unknown"/>.
        /// </summary>
        /// <value>
        /// The value state.
        /// </value>
        public VariableStates State
        {
            get
            {
                return this.state;
            }

            set
            {
                // Setting any state other than Uninitialized leaves ValidRange as it is.
                this.state = value;

                // required due to that uninitialized check cannot set state = assumed 
                // (when state=uninitialized then value is assumed but not 'confirmed')
                if (this.state == VariableStates.Uninitialized)
                {
                    // This is an uninitialized value, so any narrowed range no longer applies.
                    this.ValidRange = Range.FullRange;
                }
            }
        }

        /// <summary>
        /// Gets or sets the range of valid values of this variable. This is the range of this variable according to 
        /// comparisons which are never false and all assignments in this branch.
        /// This range may be more narrow.
        /// </summary>
        public Range ValidRange { get; set; }

        /// <summary>
        /// Gets or sets the initial range of this variable. This is the range of this variable according to 
        /// comparisons which are sometimes true and sometimes false. This refines the range from valid range if possible.
        /// </summary>
        public Range InitialRange { get; set; }

        /// <summary>
        /// Gets the currently known assumed or confirmed value.
        /// </summary>
        public object Value
        {
            get
            {
                return this.value;
            }

            set
            {
                this.value = value;
                // In the dynamic state the value is stored, but the state and range are left
                // unchanged.
                if (this.State == VariableStates.Dynamic)
                    return;

                // Assigning null marks the variable uninitialized, which also resets the range;
                // any other value confirms it.
                this.State = value == null ? VariableStates.Uninitialized : VariableStates.Confirmed;

                // Only int values narrow the range to a single point, for example 5 gives a range
                // of 5 to 5.
                if (value is int)
                    this.ValidRange = Range.FromValue((int)value);
            }
        }

        #endregion Properties

        #region Public Methods and Operators

        /// <summary>
        /// Determines whether the value is confirmed.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if the value is confirmed otherwise, <c>false</c>.
        /// </returns>
        public bool ValueConfirmed()
        {
            return this.State == VariableStates.Confirmed;
        }

        /// <summary>
        /// Determines whether the value is confirmed or assumed.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [is confirmed or assumed]; otherwise, <c>false</c>.
        /// </returns>
        public bool ValueConfirmedOrAssumed
        {
            get
            {
                return this.State == VariableStates.Confirmed
                       || this.State == VariableStates.Assumed;
            }
        }

        #endregion Public Methods and Operators

        #region Public Methods

        /// <summary>
        /// Assumes the given <paramref name="assumedValue"/> to be the value of this instance.
        /// In contrary to confirmed values, assumed values do not arise from an assignment but from other facts, e.g.
        /// a uninitialized variable check.
        /// </summary>
        /// <param name="assumedValue">The assumed value for this variable.</param>
        public void Assume(object assumedValue)
        {
            // The backing field is written directly so that the Value setter does not change the
            // state to Confirmed.
            this.value = assumedValue;
            this.State = VariableStates.Assumed;
        }

        /// <summary>
        /// Clones this Variable.
        /// </summary>
        /// <returns>The cloned variable instance.</returns>
        public Variable Clone(VariableScope scope)
        {
            // The value is copied through the field so the setter does not recompute State or
            // ValidRange. InitialRange is not copied.
            return new Variable(this.Identifier, scope)
                       {
                           value = this.Value,
                           State = this.State,
                           ValidRange = this.ValidRange
                       };
        }

        /// <summary>
        /// Resets the instance.
        /// </summary>
        public void Reset()
        {
            // Setting Value to null first makes the state Uninitialized; it is then forced to
            // Unknown below.
            this.Value = null;
            this.ValidRange = Range.FullRange;
            this.State = VariableStates.Unknown;
        }

        #endregion Public Methods
    }
}
