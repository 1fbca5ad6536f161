/*
 * One option of a list: its display text, its integer code and free content. Parse maps a value
 * from an editor back to an option.
 */
using System.Collections.Generic;

namespace BelneVel.Dtms.Common.UserInterface
{
    public class EnumerationValue
    {
        public string DisplayText { get; set; }
        public int Value { get; set; }
        public object Content { get; set; }

        public static EnumerationValue Parse(object value, IEnumerable<EnumerationValue> values)
        {
            // convert parameter to enumeration value
            if (value is EnumerationValue)
            {
                // An EnumerationValue is returned as is, even if it is not in values.
                return value as EnumerationValue;
            }
            if (value is string)
            {
                string displayText = value as string;
                // Matching is exact and case-sensitive on DisplayText, and the first match wins;
                // any other type, or no match, gives null.
                foreach (EnumerationValue current in values)
                {
                    if (current.DisplayText == displayText)
                    {
                        return current;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the display text.
        /// </summary>
        public override string ToString()
        {
            return DisplayText ?? base.ToString();
        }
    }
}
