/*
 * Exception that carries the set of strings found to be duplicated and exposes it unchanged
 * through Duplicates.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace BelneVel.UpdateManager.BundleManagement
{
    [ExcludeFromCodeCoverage]
    public class ArgumentNotUniqueException : Exception
    {
        public ArgumentNotUniqueException(HashSet<string> duplicates) => Duplicates = duplicates;

        public HashSet<string> Duplicates { get; }
    }
}
