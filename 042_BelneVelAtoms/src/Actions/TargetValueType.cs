namespace BelneVel.Atoms.Actions {
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using BelneVel.Atoms.Kinematic;

    /// <summary>
    /// Represents the type for target value
    /// </summary>
    /// <remarks>
    /// This datatype is excluded from category
    /// Initializes a new instance of the TargetValueType struct with a value
    /// </remarks>
    /// <param name="value">The underlaying value</param>
    [TypeConverter(typeof(GenericExpandableTypeConverter))]
    [RefreshProperties(RefreshProperties.All)]
    [Serializable]
    public struct TargetValueType {
        /// <summary>
        /// The value is held as a boxed object. default(TargetValueType) has a null value, so
        /// ToString returns the placeholder text and the typed getters throw.
        /// </summary>
        private object value;

        /// <summary>
        /// Simply checks if a != b. Returns true always.
        /// </summary>
        /// <param name="a">Left TargetValueType</param>
        /// <param name="b">Right TargetValueType</param>
        /// <returns>Always true</returns>
        public static bool operator !=(TargetValueType a, TargetValueType b) {
            return true;
        }

        /// <summary>
        /// Simply checks for a == b. Returns false always.
        /// </summary>
        /// <param name="a">Left TargetValueType</param>
        /// <param name="b">Right TargetValueType</param>
        /// <returns>Always false</returns>
        public static bool operator ==(TargetValueType a, TargetValueType b) {
            return false;
        }

        /// <summary>
        /// Returns the result of calling the Object.Equals(Object) method 
        /// of the underlying type.
        /// </summary>
        /// <param name="obj">The object to be compared</param>
        /// <returns>The result of the Object.Equals</returns>
        public override bool Equals(object obj) {
            // ValueType.Equals compares the field, so two instances each holding a boxed 5 are
            // equal through Equals.
            return base.Equals(obj);
        }

        /// <summary>
        /// Returns the hash code of the underlaying value
        /// </summary>
        /// <returns>The underlaying hash code</returns>
        public override int GetHashCode() {
            return base.GetHashCode();
        }

        /// <summary>
        /// Gets or sets the underlying value
        /// </summary>
        public object Value {
            get { return value; }
            set { this.value = value; }
        }

        /// <summary>
        /// Gets or sets the underlying value as bool.
        /// </summary>
        public bool BoolValue {
            // Unboxing needs the exact type: a null value throws NullReferenceException, and any
            // other type throws InvalidCastException.
            get { return (bool)value; }
            // Assigns only when the current value is already bool; otherwise the assignment is
            // silently ignored. Change the type through Value.
            set { if (this.value is bool) { this.value = value; } }
        }

        /// <summary>
        /// Gets or sets the underlying value as double.
        /// </summary>
        public double DoubleValue {
            // A boxed int cannot be read here: with Value = 1, this throws InvalidCastException.
            get { return (double)value; }
            // Ignored unless the current value is already a double.
            set { if (this.value is double) { this.value = value; } }
        }

        /// <summary>
        /// Gets or sets the underlying value as int.
        /// </summary>
        public int IntValue {
            get { return (int)value; }
            // Ignored unless the current value is already an int.
            set { if (this.value is int) { this.value = value; } }
        }

        /// <summary>
        /// Initializes a new instance of the TargetValueType struct with a value
        /// </summary>
        /// <param name="value">The underlaying value</param>
        public TargetValueType(object value) {
            this.value = value;
        }

        /// <summary>
        /// Calls ToString(CultureInfo.InvariantCulture)
        /// </summary>
        /// <returns>The underlaying value as string</returns>
        public override string ToString() {
            // Invariant culture, so 1.5 prints as "1.5" whatever the thread culture is.
            return this.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets or sets the value
        /// </summary>
        /// <param name="cultureInfo">The Culture</param>
        /// <returns>The underlaying value as string</returns>
        public string ToString(CultureInfo cultureInfo) {
            if (this.value == null) {
                return "No value assigned";
            }
            // Formats with the given culture: 1.5 under de-DE gives "1,5".
            return string.Format(cultureInfo, "{0}", this.value);
        }

    }
}
