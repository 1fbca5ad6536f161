/*
 * Static helpers that scan text for a list of candidate tokens, where the order of the list, not
 * the position in the text, decides which token wins.
 */
using System;
using System.Linq;

namespace BelneVel.Update.PackageUtils.Parsing {
    public class ParsingUtils {

        /// <summary>
        /// Returns the first array entry found anywhere in text, with its first index, or -1 and
        /// null; for "a=b;c" with [";", "="] it gives 3 and ";" although "=" comes earlier.
        /// </summary>
        internal static IndexOfAnyResult IndexOfAny(string text, string[] array) {
            for (int i = 0; i < array.Length; ++i) {
                if (text.Contains(array[i])) {
                    return new IndexOfAnyResult(text.IndexOf(array[i]), array[i]);
                }
            }
            return new IndexOfAnyResult(-1, null);
        }

        /// <summary>
        /// Returns the first entry that matches text exactly at index, length-checked first so
        /// Substring cannot overrun, or null when none matches.
        /// </summary>
        internal static string OfAny(int index, string text, string[] array) {
            for (int i = 0; i < array.Length; ++i) {
                if (text.Length - index >= array[i].Length
                    && text.Substring(index, array[i].Length) == array[i]) {

                    return array[i];
                }
            }
            return null;
        }
    }
}
