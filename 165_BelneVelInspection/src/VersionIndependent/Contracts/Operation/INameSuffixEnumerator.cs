/*
 * Takes a base name and the existing names, and returns one string: the next enumerated name that
 * counts as valid.
 */
using System.Collections.Generic;

namespace BelneVel.Inspection.VersionIndependent.Contracts.Operation
{
    public interface INameSuffixEnumerator
    {
        string GetNextValidEnumeratedName(string nameToEnumerate, IEnumerable<string> existingNames);
    }
}
