/*
 * Duplicate-values exception for attributes, adding nothing beyond its base type's Duplicates set.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace BelneVel.UpdateManager.BundleManagement
{
    [ExcludeFromCodeCoverage]
    public class DuplicatedAttributeException : ArgumentNotUniqueException
    {
        public DuplicatedAttributeException(HashSet<string> duplicatedAttributes)
            : base(duplicatedAttributes)
        {
        }
    }
}
