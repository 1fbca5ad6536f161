/*
 * Copies only the upper-case letters of a string, in their original order, and Convert simply
 * returns that result.
 */
using System.Linq;
using System.Text;

namespace BelneVel.Editors.Common.Snippets.Macros
{
    /// <summary>
    /// Makro, das nur die Großbuchstaben eines Textes übernimmt.
    /// </summary>
    public class Macro
    {
        /// <summary>
        /// Wählt die Großbuchstaben des Textes aus.
        /// </summary>
        /// <param name="text">Der zu untersuchende Text.</param>
        /// <returns>Die Großbuchstaben des Textes.</returns>
        public static string SelectUpperCase(string text)
        {
            var sb = new StringBuilder();
            // char.IsUpper tests each character's Unicode category, so "SuggestVariable" gives
            // "SV" and "ÄbÖ" gives "ÄÖ". A null text throws ArgumentNullException from Where.
            foreach (var cur in text.Where(charachter => char.IsUpper(charachter)))
            {
                sb.Append(cur);
            }            
            return sb.ToString();
        }

        /// <summary>
        /// Konvertiert den übergebenen Text.
        /// </summary>
        /// <param name="text">Der zu konvertierende Text.</param>
        /// <returns>Der konvertierte Text.</returns>
        public static string Convert(string text)
        {
            return SelectUpperCase(text);
        }
    }
}
