namespace BelneVel.CoreUtil.Misc
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// Texts of enum values.
    /// </summary>
    public static class EnumHelper
    {
        /// <summary>
        /// The description attribute's text of the value (localized for a LocalizedDescription), else its name.
        /// </summary>
        public static string GetEnumDescription(this Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            var attributes = field == null ? null : (DescriptionAttribute[])field.GetCustomAttributes(typeof(DescriptionAttribute), false);
            return attributes != null && attributes.Length > 0 ? attributes[0].Description : value.ToString();
        }
    }
}
