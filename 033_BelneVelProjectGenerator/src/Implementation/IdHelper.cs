/*
 * String helpers for ids of the form xxxx.yy, where a full id has a dot at index 4 and at least
 * six characters. Shorter or dotless ids pass through the base and path-name helpers unchanged.
 * NormalizeDtmId turns decimal or hex id text into a number, so differently written ids compare
 * equal.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using BelneVel.ProjectGenerator.Mappings;

namespace BelneVel.ProjectGenerator.Implementation
{
    public static class IdHelper
    {
        public static bool ContainsUniqueBaseIds(IEnumerable<string> fullIds)
        {
            List<string> baseIds = fullIds.Select(GetBaseSapId).ToList();
            return baseIds.Count == baseIds.Distinct().Count();
        }

        public static string GetBaseSapId(string fullId)
        {
            if (!IsFullSapId(fullId))
            {
                return fullId;
            }
            // Keeps the four characters before the dot, so 1098.34 becomes 1098.
            return fullId.Substring(0, 4); // example 1098.34
        }

        public static string GetSapIdPathName(string orderNumber)
        {
            if (!IsFullSapId(orderNumber))
            {
                return orderNumber;
            }

            // Every dot is replaced, so 1098.34 becomes 1098_34.
            return orderNumber.Replace('.', '_');
        }

        public static string GetSapIdPathNameWithExtension(string orderNumber)
        {
            return GetSapIdPathName(orderNumber) + ".kmf";
        }

        public static string GetSubSapId(string fullId)
        {
            if (!IsFullSapId(fullId))
            {
                throw new ArgumentException("Not a full id! (xxxx.yy)");
            }
            // Returns everything after the dot, so 1098.34 gives 34.
            return fullId.Substring(5); // example 1098.34
        }

        /// <summary>
        /// Check, whether the given id is the id of the given mapping
        /// The Id can contain semikolon separeted list with more than one id
        /// </summary>
        /// <param name="id">Full id or short id list</param>
        /// <param name="mapping">Checked mapping</param>
        /// <returns>True or false</returns>
        public static bool IdMatched(string id, Mapping mapping)
        {
            // Only the mapping's Id is split and trimmed, while id is compared as given, so
            // "1098.34" matches a mapping Id of "0200; 1098.34".
            return mapping.Id.Split(';').Any(s => id == s.Trim());
        }

        public static bool IsDtmIdEqual(string id1, string id2)
        {
            return NormalizeDtmId(id1) == NormalizeDtmId(id2);
        }

        public static bool IsFullSapId(string id)
        {
            // Null input throws; "1098.34" passes, but "109.834" and "1098." do not.
            return id.Length >= 6 && id.IndexOf('.') == 4;
        }

        public static uint NormalizeDtmId(string id)
        {
            id = id.ToLowerInvariant().Trim();

            // After lowering and trimming, " 0x1A " parses as hex 26; any other text is parsed as
            // decimal and throws FormatException or OverflowException when it is not a valid uint.
            if (id.StartsWith("0x") || id.StartsWith("#x"))
            {
                return uint.Parse(id.Substring(2), NumberStyles.AllowHexSpecifier);
            }

            return uint.Parse(id);
        }
    }
}
