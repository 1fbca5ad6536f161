using System;
using System.Collections.ObjectModel;
using System.Globalization;
using LANDALIA_SDIOParamLib;
using BelneVel.Interfaces.Safety;

namespace BelneVel.SafetyConfig.Common.Descriptions.Model
{
    /// <summary>
    ///     The ParameterEnum class represents a parameter with an enum parameter type for a SAFEGRID parameter description.
    /// </summary>
    public class ParameterEnum : Parameter
    {
        private readonly ReadOnlyCollection<IEnumValue> enumList;

        /// <summary>
        /// Requires at least one entry with IsDefault set, or the constructor throws
        /// ArgumentException. Id is available for the message because the base constructor has
        /// already run.
        /// </summary>
        internal ParameterEnum(Group owner, SDIODEVICE_PARAM paramStruct, ReadOnlyCollection<IEnumValue> enumList)
            : base(owner, paramStruct)
        {
            this.enumList = enumList;

            bool defaultFound = false;
            foreach (var enumValue in enumList)
            {
                if (enumValue.IsDefault)
                {
                    defaultFound = true;
                    break;
                }
            }

            if (!defaultFound)
            {
                throw new ArgumentException(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        "EnumParameter with id '{0}' does not have a default value!",
                        Id
                        )
                    );
            }
        }

        /// <summary>
        ///     Gets the default value of the parameter.
        /// </summary>
        public override object DefaultValue
        {
            // If several entries are marked as default, the first one in list order wins.
            get
            {
                object defaultValue = null;

                foreach (var enumValue in enumList)
                {
                    if (enumValue.IsDefault)
                    {
                        defaultValue = enumValue.Value;
                        break;
                    }
                }

                return defaultValue;
            }
        }
        /// <summary>
        ///     Gets the list of EnumValues belonging to this EnumParameter.
        /// </summary>
        public ReadOnlyCollection<IEnumValue> EnumValues
        {
            get { return enumList; }
        }

        /// <summary>
        ///     Gets the EnumValue object for the given value.
        /// </summary>
        /// <param name="value">Value to search for.</param>
        /// <returns>EnumValue object with the given value, or null if not found.</returns>
        public EnumValue GetEnumValueObject(uint value)
        {
            // The cast to EnumValue throws InvalidCastException if the list holds another
            // IEnumValue implementation; the first entry with a matching value is returned.
            foreach (EnumValue enumValue in EnumValues)
            {
                if (enumValue.Value == value)
                {
                    return enumValue;
                }
            }
            return null;
        }
    }
}
