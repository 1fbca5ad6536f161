/*
 * Strategy that makes unique names from proposals against existing items, within a configured
 * minimum and maximum length.
 */
using System.Collections.Generic;

namespace BelneVel.AtomsServices.UniqueNameBuilder
{
    internal interface INameFinderStrategy
    {
        int MaxLength { get; set; }

        int MinLength { get; set; }

        List<string> GenerateUniqueName(List<string> nameProposals, List<string> uniqueItems);
    }
}
