/*
 * Describes a parameter limited to a list of enum values. The constructor rejects lists without a
 * default entry, DefaultValue returns that entry's value, and lookups by raw value scan the list
 * in order.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using BelneVel.Interfaces.Safety;

namespace BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories.DevUserSettings
{
    public class ParameterEnum : Parameter
    {
        public ParameterEnum(Group owner, ParameterStruct paramStruct, ReadOnlyCollection<IEnumValue> enumList)
            : base(owner, paramStruct)
        {
            this.enumList = enumList;
            // At least one entry must be default, so an empty list fails here too; a list with
            // several defaults still passes this check.
            bool defaultFound = false;
            foreach (var val in enumList)
            {
                if (val.IsDefault)
                {
                    defaultFound = true;
                    break;
                }
            }

            if (!defaultFound)
            {
                throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "EnumParameter with id '{0}' does not have a default value!", Id));
            }
        }

        /// <summary>
        /// Single throws InvalidOperationException when several entries are default; the result is
        /// a boxed uint.
        /// </summary>
        public override object DefaultValue => enumList.Single(el => el.IsDefault).Value;

        public ReadOnlyCollection<IEnumValue> EnumValues => enumList;

        /// <summary>
        /// Returns the first entry whose Value matches, or null when none does.
        /// </summary>
        public IEnumValue GetEnumValueObject(uint value)
        {
            foreach (var val in EnumValues)
            {
                if (val.Value == value)
                {
                    return val;
                }
            }

            return null;
        }

        private readonly ReadOnlyCollection<IEnumValue> enumList;
    }
}
