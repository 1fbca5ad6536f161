using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.AtomsServices.UniqueNameBuilder
{
    /// <summary>
    /// Stratgegy reduziert die Strings vom Anfang her.
    /// Gibt es bereits einen Namen, so wird der maximal mögliche Name zurück gegeben. Wenn es auch diesen schon gibt, wird ein leerer string zurück gegeben.
    /// </summary>
    internal class CutStartStrategy : INameFinderStrategy
    {
        /// <summary>
        /// Gets or sets the maximum length.
        /// </summary>
        /// <value>
        /// The maximum length.
        /// </value>
        public int MaxLength { get; set; }

        /// <summary>
        /// Gets or sets the minimum length.
        /// </summary>
        /// <value>
        /// The minimum length.
        /// </value>
        public int MinLength { get; set; }

        /// <summary>
        /// Um in beide Richtungen zu prüfen müssen wir die Eingabestrings drehen und die Nr auch.
        /// Dann den CutEndStrategy aufrufen und danach alle Ergebnisse wieder zurück drehen.
        /// </summary>
        /// <param name="nameProposals">Der neue Name</param>
        /// <param name="uniqueItems">Alle Namen die schon existieren</param>
        /// <returns>Eine Liste mit neuen gültigen Namen</returns>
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
            // Uses the same length bounds as the end-cutting strategy.
            int resultStart = MaxLength;
            int resultEnd = MinLength;

            CutEndStrategy CutEndStrat = new CutEndStrategy {MinLength=resultEnd,MaxLength=resultStart};

            // Reversing both proposals and existing names turns cutting from the end into cutting
            // from the start. For example, "Gripper" at length 4 becomes "reppirG", then "repp",
            // then "pper".
            var reversedInput = nameProposals.Cast<string>().Select(name => Reverse(name)).ToList();
            var reversedExistingNames = uniqueItems.Cast<string>().Select(item => Reverse(item)).ToList();

            // Results are reversed back so they read normally.
            return CutEndStrat.GenerateUniqueName(reversedInput, reversedExistingNames)
                .Select(proposal => Reverse(proposal)).ToList();
        }


        /// <summary>
        /// Reverses the string.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns></returns>
        private static string Reverse(string text)
        {
            char[] cArray = text.ToCharArray();
            Array.Reverse(cArray);
            return new string(cArray);
        }

    }
}
