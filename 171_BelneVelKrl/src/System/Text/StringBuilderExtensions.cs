using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace System.Text
{
    /// <summary>
    /// Class StringBuilderExtensions. This class cannot be inherited.
    /// </summary>
    public static class StringBuilderExtensions
    {
        /// <summary>
        /// Appends a string list with newlines and without semicolons, if there is more than one item in the list.
        /// </summary>
        /// <param name="sb">The stringbuilder.</param>
        /// <param name="items">The items.</param>
        /// <returns>StringBuilder.</returns>
        public static StringBuilder AppendWithNewlinesBetweenItems(this StringBuilder sb, IEnumerable<string> items)
        {
            // Newlines go only between items, so one item gives no line break and the output never
            // ends with a newline; an empty sequence leaves the builder unchanged.
            bool first = true;
            foreach (string s in items)
            {
                if (first)
                {
                    first = false;
                }
                else
                {
                    sb.AppendLine();
                }

                sb.Append(s);
            }

            return sb;
        }

        /// <summary>
        /// Appends the string items one after another.
        /// </summary>
        /// <param name="sb">The stringbuilder.</param>
        /// <param name="items">The items.</param>
        /// <returns>StringBuilder.</returns>
        public static StringBuilder AppendItems(this StringBuilder sb, IEnumerable<string> items)
        {
            // Items are joined with no separator, so callers must bring their own spacing or
            // punctuation.
            foreach (string s in items)
            {
                sb.Append(s);
            }

            return sb;
        }
    }
}
