using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.AtomsServices.UniqueNameBuilder
{
    /// <summary>
    /// Baut Namen so zusammen, das sie innerhalb der angegeben länge eindeutig sind.
    /// </summary>
    internal class NameBuilder
    {
        /// <summary>
        /// Anzahl der Klammern inkl Klammern die Hinzufügt werden z.B (-> [ZONENr])
        /// </summary>
        private const int BracketsInOutput = 2;

        /// <summary>
        /// Gets or sets the name shortage strategies.
        /// </summary>
        /// <value>
        /// The name shortage strategies.
        /// </value>
        public List<INameFinderStrategy> NameShortageStrategies { get; set; }

        /// <summary>
        /// Gets or sets the overall length of the output.
        /// </summary>
        /// <value>
        /// The overall length of the output.
        /// </value>
        public int OverallOutputLength { get; set; }

        /// <summary>
        /// Gets or sets the prefixes.
        /// </summary>
        /// <value>
        /// The prefixes.
        /// </value>
        public List<string> Prefixes { get; set; }

        /// <summary>
        /// Embeds the name in brackets behind the prefix.
        /// </summary>
        /// <param name="prefix">The prefix.</param>
        /// <param name="toBeEmbedded">To be embedded.</param>
        public static string Embed(string prefix, string toBeEmbedded)
        {
            // Embed("Z", "Grip") gives "Z(Grip)", two characters longer than prefix plus name.
            return string.Format("{0}({1})",prefix, toBeEmbedded);
        }

        /// <summary>
        /// Creates the unique names with prefix.
        /// Generiert eindeutige Namen mit einem Prefix.
        /// </summary>
        /// <param name="names">The names.</param>
        /// <param name="existingNames">The existing names.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">names
        /// or
        /// existingNames</exception>
        public List<string> CreateUniqueNamesWithPrefix(List<string> names, List<string> existingNames)
        {
            if (names == null)
            {
                throw new ArgumentNullException("names");
            }

            if (existingNames == null)
            {
                throw new ArgumentNullException("existingNames");
            }

            // Candidates are computed once and shared by all prefixes.
            var uniqueNames = GenerateUniqueNames(names, existingNames);

            var resultNames = new List<string>();

            // Output is grouped by prefix in prefix order. Combinations longer than
            // OverallOutputLength are dropped, which can only happen for prefixes longer than the
            // shortest one.
            foreach (var prefix in this.Prefixes)
            {
                foreach (var candidate in uniqueNames)
                {
                    string nameWithPrefix = NameBuilder.Embed(prefix, candidate);
                    if (nameWithPrefix.Length <= this.OverallOutputLength)
                    {
                        resultNames.Add(nameWithPrefix);
                    }
                }
            }
            return resultNames;
        }

        /// <summary>
        /// Generates the unique names.
        /// </summary>
        /// <param name="newName">The new name.</param>
        /// <param name="uniqueNames">The unique names.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">newName
        /// or
        /// uniqueNames</exception>
        protected List<string> GenerateUniqueNames(List<string> newName, List<string> uniqueNames)
        {
            if (newName == null)
            {
                throw new ArgumentNullException("newName");
            }

            if (uniqueNames == null)
            {
                throw new ArgumentNullException("uniqueNames");
            }

            var allSolutions = new List<string>();
            // Prefixes must be non-empty, or Min throws. With OverallOutputLength 12 and prefixes
            // "Z" and "Zone", maxLength is 12-1-2=9 and minLength is 12-4-2=6.
            var maxLength = OverallOutputLength - this.Prefixes.Min(u => u.Length) - BracketsInOutput;
            var minLength = OverallOutputLength - this.Prefixes.Max(u => u.Length) - BracketsInOutput;
            // Every strategy gets the same bounds. Results are merged in strategy order with
            // duplicates removed.
            foreach (var strategy in NameShortageStrategies)
            {
                strategy.MaxLength = maxLength;
                strategy.MinLength = minLength;
                var validNames = strategy.GenerateUniqueName(newName, uniqueNames);
                allSolutions.AddRange(validNames);
            }
            return allSolutions.Distinct().ToList();
        }
    }
}
