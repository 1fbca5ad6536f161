/*
 * Produces a name of the form "Name (n)", where n is the smallest positive number not yet used by
 * an existing "Name (k)" entry. GetNextValidEnumeratedName validates its arguments and formats the
 * result, and GetNextConsecutiveNumber picks n. GetFileNamesWithConsecutiveNumber narrows the
 * existing names to those that end in a parenthesized number after the escaped base name.
 */
#region

using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.Inspection.VersionIndependent.Contracts.Operation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using JetBrains.Annotations;


#endregion

namespace BelneVel.Inspection.VersionIndependent.Logic
{
    /// <summary>
    /// Defines the <see cref="NameSuffixEnumerator" />.
    /// </summary>
    public class NameSuffixEnumerator : INameSuffixEnumerator
    {
        #region public methods

        /// <summary>
        /// Get the next valid name of the real job.
        /// </summary>
        /// <param name="nameToEnumerate">The name to enumerate</param>
        /// <param name="existingNames">The existing names</param>
        /// <returns>The <see cref="string"/></returns>
        public string GetNextValidEnumeratedName([NotNull] string nameToEnumerate, [NotNull] IEnumerable<string> existingNames)
        {
            if (nameToEnumerate is null) {
                throw new ArgumentNullException(nameof(nameToEnumerate));
            }

            if (existingNames is null) {
                throw new ArgumentNullException(nameof(existingNames));
            }

            var currentValue = GetNextConsecutiveNumber(nameToEnumerate, existingNames);

            // The bare base name is never returned, even if no entry uses it; the result always
            // carries a suffix, starting at "(1)".
            return "{0} ({1})".FormatInvariant(nameToEnumerate, currentValue);
        }

        #endregion

        #region private methods

        private static List<string> GetFileNamesWithConsecutiveNumber(string proposedName, IEnumerable<string> existingNames)
        {
            // Escaping makes characters such as '(' or '.' in the name match literally. The
            // pattern then needs one whitespace or '(' character, followed by '(', digits and ')'
            // at the end. It is not anchored at the start, so a name that only ends with the base
            // name plus a suffix also matches.
            proposedName = Regex.Escape(proposedName);
            var versionedFileNameWithConsecutiveNumberPattern = @"({0})[(\s]{{1}}[\(]{{1}}\d+[\)]$".FormatInvariant(proposedName);

            return existingNames.Where(name => Regex.IsMatch(name, versionedFileNameWithConsecutiveNumberPattern)).ToList();
        }

        private static int GetNextConsecutiveNumber(string proposedName, IEnumerable<string> existingNames)
        {
            var filesWithConsecutiveNumber = GetFileNamesWithConsecutiveNumber(proposedName, existingNames);

            // No matching names means the first suffix, 1.
            if (filesWithConsecutiveNumber is null || !filesWithConsecutiveNumber.Any()) {
                return 1;
            }

            var consecutiveNumbers = new List<int>();

            foreach (var s in filesWithConsecutiveNumber) {
                // The number is the text after the last '(' and before the next ')'; for example
                // "Plan (3)" yields "3".
                var arraySplitParenthesesLeft = s.Split(new[] { '(' }, StringSplitOptions.RemoveEmptyEntries);
                var stringSplitParenthesesRight = arraySplitParenthesesLeft.LastOrDefault();
                if (stringSplitParenthesesRight is null) {
                    continue;
                }

                stringSplitParenthesesRight = stringSplitParenthesesRight.Split(new[] { ')' }, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault();
                if (string.IsNullOrEmpty(stringSplitParenthesesRight)) {
                    continue;
                }

                consecutiveNumbers.Add(int.Parse(stringSplitParenthesesRight));
            }

            // Example: numbers [1, 3] give the range 1..3 minus [1, 3] = [2], so 2 fills the gap.
            // Numbers [1, 2] leave no gap, so 3 is returned.
            var range = Enumerable.Range(1, consecutiveNumbers.Max());
            var rangeMinusConsecutiveNumbers = range.Except(consecutiveNumbers).ToList();

            if (!rangeMinusConsecutiveNumbers.Any()) {
                return consecutiveNumbers.Max() + 1;
            }

            return rangeMinusConsecutiveNumbers.FirstOrDefault();
        }
        #endregion
    }
}
