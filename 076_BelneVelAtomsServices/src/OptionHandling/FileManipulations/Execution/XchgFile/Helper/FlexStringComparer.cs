/*
 * Equality comparer for strings that can ignore leading and trailing whitespace and compares with
 * a configurable StringComparison.
 */
using System;
using System.Collections.Generic;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgFile.Helper
{
    public class FlexStringComparer : EqualityComparer<string>
    {
        private readonly StringComparison stringComparison;
        private readonly bool trimCompare;

        public FlexStringComparer(StringComparison stringComparison, bool trimCompare)
        {
            this.stringComparison = stringComparison;
            this.trimCompare = trimCompare;
        }

        public override bool Equals(string x, string y)
        {
            if (trimCompare)
            {
                // With trimming on, a null argument throws here. Without trimming, String.Equals
                // handles nulls itself.
                x = x.Trim();
                y = y.Trim();
            }
            return String.Equals(x, y, stringComparison);
        }

        public override int GetHashCode(string obj)
        {
            // The hash is always lowercased, so strings that are equal under a case-insensitive
            // comparison hash alike. For example, " Key" and "key" with trimming both hash as
            // "key". A null argument throws.
            return (trimCompare ? obj.Trim() : obj).ToLower().GetHashCode();
        }
    }
}
