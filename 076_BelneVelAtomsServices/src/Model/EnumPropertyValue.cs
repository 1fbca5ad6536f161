using System;
using System.Linq.Expressions;
using Syritia.ObjectStore;
using BelneVel.Atoms;

namespace BelneVel.AtomsServices.Model
{
    /// <summary>
    /// Represents the value of a property that belongs to a set of enumeration values.
    /// </summary>
    public sealed class EnumPropertyValue : PropertyValue<string>, IEnumValueData<string>
    {
        private readonly bool allowEmptyString;
        private string[] enumValues;

        /// <summary>
        /// Initializes a new instance of the <see cref="EnumPropertyValue"/> class.
        /// </summary>
        /// <param name="objectStore"><see cref="IObjectStore"/> that loaded the properties nodes.</param>
        /// <param name="propertiesNode">The <see cref="IPropertiesNode"/> that is parent of the properties node that contains the specified property.</param>
        /// <param name="propertyPath">The name of the property including the path of properties nodes separated with <code>/</code>.</param>
        /// <param name="defaultValue">Value that is returned if the property could not be found or had an invalid value.</param>
        /// <param name="enumValues">The enumeration to check against.</param>
        /// <param name="ignoreCase">If set to <c>true</c> case sensitivity will be ignored.</param>
        /// <param name="allowEmptyString">If set to <c>true</c> empty string is allowed.</param>
        /// <exception cref="ArgumentNullException">if either of the parameter <paramref name="objectStore"/>, <paramref name="propertiesNode"/>, <paramref name="propertyPath"/>, <paramref name="defaultValue"/> or <paramref name="enumValues"/> is <code>null</code>.</exception>
        /// <exception cref="ArgumentException">if the specified parameter <paramref name="propertyPath"/> is an empty string.</exception>
        public EnumPropertyValue(IObjectStore objectStore, IPropertiesNode propertiesNode, string propertyPath, string defaultValue, string[] enumValues, bool ignoreCase, bool allowEmptyString) :
            base(objectStore, propertiesNode, propertyPath, defaultValue, false)
        {
            // The base constructor gets false because this class's DoErrorCheck reads EnumValues,
            // and EnumValues is still null while the base constructor runs. The check runs at the
            // end of this constructor instead.
            if (defaultValue == null)
                throw new ArgumentNullException("defaultValue");

            if (enumValues == null)
                throw new ArgumentNullException("enumValues");

            EnumValues = enumValues;
            IgnoreCase = ignoreCase;
            this.allowEmptyString = allowEmptyString;

            // This runs last because the check reads EnumValues, IgnoreCase and allowEmptyString,
            // and all three must be set first.
            DoErrorCheck();
        }

        /// <summary>
        /// Gets an array of the possible properties that the property bound to the data item can have.
        /// </summary>
        /// <value>An array of string that represent the possible value for the property bound to the data item.</value>
        public string[] EnumValues
        {
            get
            {
                return enumValues;
            }

            private set
            {
                enumValues = value;
                FirePropertyChanged(new[] { "EnumValues" });
            }
        }

        /// <summary>
        /// Gets a <see cref="bool"/> indicating if the enum string comparison should be done ignoring case.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if string comparison for enum values should be ignoring case; otherwise, <c>false</c> .
        /// </value>
        public bool IgnoreCase
        {
            get;
            private set;
        }

        /// <summary>
        /// Updates the <see cref="EnumValues"/> that can be looked up.
        /// </summary>
        /// <param name="newEnumValues">The new enumeration values.</param>
        /// <exception cref="ArgumentNullException">if the specified parameter <paramref name="newEnumValues"/> is <code>null</code></exception>
        public void UpdateEnumValues(string[] newEnumValues)
        {
            if (newEnumValues == null)
                throw new ArgumentNullException("newEnumValues");

            // Replacing the list re-runs validation, so a value that was valid under the old list
            // can now report an error.
            EnumValues = newEnumValues;
            DoErrorCheck();
        }

        /// <summary>
        /// Checks if the underlying property has acceptable value.
        /// </summary>
        protected override void DoErrorCheck()
        {
            base.DoErrorCheck();
            // A type error from the base check takes precedence. While it is set, Value returns
            // the default rather than the stored value.
            if (!string.IsNullOrEmpty(Error))
                return;

            // An empty enumeration accepts any value.
            if (EnumValues.Length == 0)
                return;
            // Value is compared, not TextValue. With no error present, Value is the stored value
            // converted to a string.
            var act = Value;
            var comp = IgnoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            foreach (var value in EnumValues)
            {
                if (string.Equals(act, value, comp))
                    return;
            }

            // Empty text is accepted only when no listed value matched and allowEmptyString is
            // set.
            if (allowEmptyString && TextValue.Length == 0)
            {
                return;
            }

            // This is reached only when the value matches none of EnumValues under the chosen
            // comparison.
            Error = "PropertyValue_InvalidValue";
        }
    }
}
