using BelneVel.CoreUtil.Attributes;
using BelneVel.Interfaces.Safety;

namespace BelneVel.SafetyConfig.ViewModel.Helpers
{
    /// <summary>
    /// Additional internal helpers for the SCTP.Model namespace
    /// </summary>
    [ExcludeFromAutomaticTest]
    public static class ModelExtensions
    {
        /// <summary>
        /// Sets the Bool value.
        /// </summary>
        /// <param name="data">The SC ViewModel data.</param>
        /// <param name="value">The value to set.</param>
        /// <returns>True if value has been changed, otherwise False</returns>
        public static bool SetValue(this IEnumValueData data, bool value)
        {
            // The setter is not called when the value is already equal. The return value tells the
            // caller whether a change was made.
            if (data.CurrentBoolValue == value)
            {
                return false;
            }

            data.CurrentBoolValue = value;
            return true;
        }


        /// <summary>
        /// Sets the EnumValue value.
        /// </summary>
        /// <param name="data">The SC ViewModel data.</param>
        /// <param name="value">The value to set.</param>
        /// <returns>True if value has been changed, otherwise False</returns>
        public static bool SetValue(this IEnumValueData data, IEnumValue value)
        {
            // == on the interface type compares references, so an equal but distinct IEnumValue
            // instance counts as a change.
            if (data.CurrentEnumValue == value)
            {
                return false;
            }

            data.CurrentEnumValue = value;
            return true;
        }


        /// <summary>
        /// Sets the Enum value.
        /// </summary>
        /// <param name="data">The SC ViewModel data.</param>
        /// <param name="value">The value to set.</param>
        /// <returns>True if value has been changed, otherwise False</returns>
        public static bool SetValue(this IEnumValueData data, uint value)
        {
            // Only the number is compared and stored. The value is not checked against the enum's
            // list of allowed values.
            if (data.Value == value)
            {
                return false;
            }

            data.Value = value;
            return true;
        }

        /// <summary>
        /// Sets the UInt value.
        /// </summary>
        /// <param name="data">The SC ViewModel data.</param>
        /// <param name="value">The value to set.</param>
        /// <returns>True if value has been changed, otherwise False</returns>
        public static bool SetValue(this IUIntValueData data, uint value)
        {
            if (data.Value == value)
            {
                return false;
            }

            data.Value = value;
            return true;
        }
    }
}
