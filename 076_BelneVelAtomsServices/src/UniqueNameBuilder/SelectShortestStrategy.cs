/*
 * Name strategy that keeps every proposal whose length lies between MinLength and MaxLength
 * inclusive, in its original order. It then removes any that match a unique item, ignoring case,
 * and returns all survivors rather than a single one.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.AtomsServices.UniqueNameBuilder
{
    internal class SelectShortestStrategy : INameFinderStrategy
    {
        public int MaxLength { get; set; }

        public int MinLength { get; set; }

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

            // With both bounds left at 0, only empty proposals pass.
            List<string> foundMatches = nameProposals.Cast<string>().Where(match => match.Length <= MaxLength && match.Length >= MinLength).ToList();
            foundMatches.RemoveAll(u => uniqueItems.Contains(u, StringComparer.InvariantCultureIgnoreCase));
            return foundMatches;
        }
    }
}
