/*
 * Cleans up condition text for an interrupt declaration.
 */
using System;
using System.Text.RegularExpressions;

namespace BelneVel.BasisTech.InlineForms.Helper
{
    public static class StringExtensions
    {
        public static string RemoveInvalidPartsOfInterruptCondition(this string str)
        {
            // Example: 'A ( B ==TRUE )' loses ' (', ' ==TRUE' and ' )', giving 'A B'.
            return Regex.Replace(str, @"(\ \(|\ \)|\s*==TRUE)", string.Empty,
                RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant).Trim();
        }
    }
}
