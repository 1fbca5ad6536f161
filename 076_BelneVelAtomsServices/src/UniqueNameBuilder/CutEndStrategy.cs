using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.AtomsServices.UniqueNameBuilder
{
    /// <summary>
    /// Reduziert den Namen vom Ende her in kleinstmöglichen maximalen Segmenten.
    /// Gibt es bereits einen Namen, so wird der maximal mögliche Name zurück gegeben. Wenn es auch diesen schon gibt, wird ein leerer string zurück gegeben.
    /// </summary>
    internal class CutEndStrategy : INameFinderStrategy
    {
        /// <summary>
        /// Gets or sets the maximum length. Must be equal or greater than minimum length.
        /// </summary>
        /// <value>
        /// The maximum length.
        /// </value>
        public int MaxLength { get; set; }

        /// <summary>
        /// Gets or sets the minimum length. Must be equal or less than maximum length.
        /// </summary>
        /// <value>
        /// The minimum length.
        /// </value>
        public int MinLength { get; set; }

        /// <summary>
        /// Generiert die kleinstmöglichen eindeutigen Namen der Vorschläge.
        /// Bereits der Maximale Version eines Vorschlagen muss nicht eindeutig sein.
        /// Wir erstellen die Version des eingabe Namen und prüfen bei jedem Zeichen ob es hierzu gibt
        /// </summary>
        /// <param name="nameProposals">Der neue Name</param>
        /// <param name="uniqueItems">Alle zur Zeit existieren Namen</param>
        /// <returns>Eine Liste mit neuen validen Namen</returns>
        /// <exception cref="System.ArgumentNullException">nameProposals
        /// or
        /// uniqueItems</exception>
        public List<string> GenerateUniqueName(List<string> nameProposals, List<string> uniqueItems)
        {
            if (nameProposals == null)
            {
                throw new ArgumentNullException("nameProposals");
            }

            if (uniqueItems == null)
            {
                throw new ArgumentNullException("uniqueItems");
            }

            var validNames = new List<string>();

            //Damit die Kürzeren stringsegmente bevorzugt werden, müssen wir mit maxsegment anfangen und in der schleife
            //eins weniger nehmen. Somit bleiebn die längeren Namen übrig, wenn wir am Ende auch kürzere Segmente gefunden haben.
            for (int Length = MaxLength; Length >= MinLength; Length--)
            {
                // We `reassign` validNames in every iteration and use `cutlength` as temporary cond to stop some loops as fast as possible
                int cutlength = Length; //evaluate Length before it is changes in the loop again
                // Each proposal is truncated to the current length, and shorter proposals stay
                // whole. Example: MaxLength 5, MinLength 3, proposal "Gripper", existing "Gripp":
                // length 5 is taken, length 4 gives "Grip".
                validNames = nameProposals.Cast<string>().Select(name => CutFromEndToDesiredLength(name, cutlength)).ToList();
                // Existing names are compared ignoring case.
                validNames.RemoveAll(u => uniqueItems.Contains<string>(u, StringComparer.InvariantCultureIgnoreCase));

                // The first length with any free candidate wins, so the longest free truncation is
                // returned.
                if (validNames.Count > 0)
                {
                    break;
                }
            }
            // The result is empty if no length yields a free name, or if MinLength exceeds
            // MaxLength. Distinct merges proposals that truncate to the same text.
            return validNames.Distinct().ToList();
        }
        /// <summary>
        /// Cuts text from the end by number of characters
        /// </summary>
        /// <param name="name">text</param>
        /// <param name="cutFromBackCount">number of character</param>
        /// <returns>cutted text</returns>
        private string CutFromEnd(string name, int cutFromBackCount)
        {
            // Cutting the whole length or more yields the empty string.
            if (cutFromBackCount >= name.Length)
            {
                return string.Empty;
            }
            int resultLength = Math.Min(name.Length, name.Length - cutFromBackCount);
            return name.Substring(0, resultLength);
        }

        /// <summary>
        /// Removes chars from name as long as the desired length is reached if name is already shorter it will be returned as it is.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="desiredLength">The desired length.</param>
        /// <returns></returns>
        private string CutFromEndToDesiredLength(string name, int desiredLength)
        {
            // A name already within the desired length is returned unchanged.
            if (desiredLength >= name.Length)
            {
                return name;
            }
            return CutFromEnd(name, name.Length - desiredLength);
        }
    }
}
