/*
 * Name strategy that shortens proposals by removing the separator characters listed in Spaces. It
 * produces one variant for each feasible number of removed separators, then drops any result that
 * matches a unique item, ignoring case.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.AtomsServices.UniqueNameBuilder
{
    class RemoveSpacesStrategy : INameFinderStrategy
    {
        public int MaxLength { get; set; }

        public int MinLength { get; set; }

        public string Spaces { get; set; }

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

            List<string> foundMatches = new List<string>();
            foreach (string match in nameProposals)
            {
                int numberOfSpaces = match.Count(c => Spaces.Contains(c));

                // This is how many characters the proposal is over MaxLength. A proposal that is
                // over by more than its separator count is skipped entirely.
                int lengthOfName = match.Length - MaxLength; 

                if (lengthOfName <= numberOfSpaces)
                {
                    if (lengthOfName < 0)
                    {
                        lengthOfName = 0;
                    }

                    // A split count of offsetLength+1 removes only the first offsetLength
                    // separators. For example, "A B_C" with MaxLength 4 is over by 1 and has 2
                    // separators, so offsets 1 and 2 give "AB_C" and "ABC".
                    for (int offsetLength = lengthOfName; offsetLength <= numberOfSpaces; offsetLength++)//For each space, at least one name has to be computed
                    {
                        var names = match.Split(Spaces.ToCharArray(), offsetLength + 1, StringSplitOptions.RemoveEmptyEntries);
                        foundMatches.Add(string.Join(string.Empty, names.ToArray()));
                    }
                }
            }
            
            // Matches ignore culture and case. Duplicate results within foundMatches are kept.
            foundMatches.RemoveAll(u => uniqueItems.Contains(u, StringComparer.InvariantCultureIgnoreCase));
            return foundMatches;
        }
    }
}
