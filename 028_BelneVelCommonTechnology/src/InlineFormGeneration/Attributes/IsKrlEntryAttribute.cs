namespace BelneVel.Common.Technology.InlineFormGeneration.Attributes
{
    /// <summary>
    /// An attribute to specify whether a variable should appear as an entry in an inline form.
    /// A float8 or float12 variable requires the krlValueProperty property specifying the name of the property to take the value from.
    /// </summary>
    public class IsKrlEntryAttribute : StringAttribute
    {
        /// <summary>
        /// Use this constructur to specify that the variable itself is the krl value but the entry has no krl root.
        /// </summary>
        public IsKrlEntryAttribute()
            : this(null)
        {
        }

        /// <summary>
        /// Use this constructor to specify the name of the krl variable to use content from.
        /// The variable itself is the krl value but the entry has a krl root.
        /// </summary>
        /// <param name="krlName">The name of the krl variable.</param>
        public IsKrlEntryAttribute(string krlName)
            : this(krlName, false)
        {
        }

        /// <summary>
        /// Use this constructur to specify the name of the krl variable to use content from and
        /// to specify whether the a value should be converted to a string in the krl code.
        /// The variable itself is the krl value but the entry has a krl root.
        /// </summary>
        /// <param name="krlName">The name of the krl variable.</param>
        public IsKrlEntryAttribute(string krlName, bool convertToString)
            : this(krlName, null, convertToString)
        {
            // Redundant with the chained constructor, which already stores the flag; either
            // assignment alone leaves ConvertToString equal to convertToString.
            ConvertToString = convertToString;
        }

        /// <summary>
        /// Use this constructor to specify the name of the krl variable to use content from and
        /// the value property on which the krl variable depends.
        /// </summary>
        /// <param name="krlName">The name of the krl variable.</param>
        /// <param name="krlValueProperty">The property name of the krl value.</param>
        public IsKrlEntryAttribute(string krlName, string krlValueProperty)
            : this(krlName, krlValueProperty, false)
        {
        }

        /// <summary>
        /// Use this constructor to specify the name of the krl variable to use content from,
        /// the value property on which the krl variable depends and whether this parameter
        /// should or should not be encased in double quotes (so that it is considered an E6POS by RoboCom).
        /// </summary>
        /// <param name="krlName">The name of the krl variable.</param>
        /// <param name="krlValueProperty">The property name of the krl value.</param>
        /// <param name="convertToString">True if the krl parameter should be considered an E6POS. Therefore double quotes are set even though the krl variable is defined as float. </param>
        public IsKrlEntryAttribute(string krlName, string krlValueProperty, bool convertToString)
            : base(krlName)
        {
            // Null means no separate value property, so the annotated class itself has to supply
            // the value; the parameterless and single-name constructors always pass null here.
            KrlValueProperty = krlValueProperty;
            // True makes the generated KRL quote the value even when the variable is declared as
            // float, so RoboCom reads it as an E6POS.
            ConvertToString = convertToString;
        }

        /// <summary>
        /// The name of the krl value property. For float12 declarations this property has to return an instance of type AxisWithTurnNumbers.
        /// If the property name is not specified the class itself has to adhere to the specification given above.
        /// </summary>
        public string KrlValueProperty
        {
            // Settable after construction so a named argument in the attribute usage can supply it
            // without choosing a different constructor.
            get;
            set;
        }

        /// <summary>
        /// Property that specifies whether the value of this parameter should be converted to a string (by calling the InlineFormUtilities.ConvertValueForKrl function in KRL)
        /// before this parameter is applied.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [convert to string]; otherwise, <c>false</c>.
        /// </value>
        public bool ConvertToString
        {
            // Also settable in the attribute usage, which overrides whatever the chosen
            // constructor passed.
            get;
            set;
        }
    }
}
