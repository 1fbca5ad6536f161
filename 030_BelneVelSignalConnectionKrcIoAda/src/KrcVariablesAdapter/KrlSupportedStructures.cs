/*
 * Holds fixed member layouts for seven KRL structure types, each mapping member names to KRL type
 * names. Lookups by structure type ignore case, so type names such as "E6Pos" from the variable
 * wrappers match the upper-case keys.
 */
namespace BelneVel.SignalConnection.KrcIoAdapter.KrcVariablesAdapter
{
    using System;
    using System.Collections.Generic;

    public static class KrlSupportedStructures
    {
        /// <summary>
        /// Only the outer keys use a case-insensitive comparer. Inner member names use the default
        /// comparer and are case-sensitive, so "X" is found but "x" is not. The axis types have 6,
        /// 9 or 12 members. POS adds integer S and T to the six REAL members of FRAME, and E3POS
        /// and E6POS extend it to 11 and 14 members.
        /// </summary>
        private static readonly Dictionary<string, IDictionary<string, string>> DefaultStructureElements =
            new Dictionary<string, IDictionary<string, string>>(StringComparer.InvariantCultureIgnoreCase)
            {
                {
                    "FRAME", new Dictionary<string, string>
                    {
                        { "X", "REAL" },
                        { "Y", "REAL" },
                        { "Z", "REAL" },
                        { "A", "REAL" },
                        { "B", "REAL" },
                        { "C", "REAL" }
                    }
                },
                {
                    "AXIS", new Dictionary<string, string>
                    {
                        { "A1", "REAL" },
                        { "A2", "REAL" },
                        { "A3", "REAL" },
                        { "A4", "REAL" },
                        { "A5", "REAL" },
                        { "A6", "REAL" }
                    }
                },
                {
                    "E3AXIS", new Dictionary<string, string>
                    {
                        { "A1", "REAL" },
                        { "A2", "REAL" },
                        { "A3", "REAL" },
                        { "A4", "REAL" },
                        { "A5", "REAL" },
                        { "A6", "REAL" },
                        { "E1", "REAL" },
                        { "E2", "REAL" },
                        { "E3", "REAL" }
                    }
                },
                {
                    "E6AXIS", new Dictionary<string, string>
                    {
                        { "A1", "REAL" },
                        { "A2", "REAL" },
                        { "A3", "REAL" },
                        { "A4", "REAL" },
                        { "A5", "REAL" },
                        { "A6", "REAL" },
                        { "E1", "REAL" },
                        { "E2", "REAL" },
                        { "E3", "REAL" },
                        { "E4", "REAL" },
                        { "E5", "REAL" },
                        { "E6", "REAL" }
                    }
                },
                {
                    "POS", new Dictionary<string, string>
                    {
                        { "X", "REAL" },
                        { "Y", "REAL" },
                        { "Z", "REAL" },
                        { "A", "REAL" },
                        { "B", "REAL" },
                        { "C", "REAL" },
                        { "S", "INT" },
                        { "T", "INT" }
                    }
                },
                {
                    "E3POS", new Dictionary<string, string>
                    {
                        { "X", "REAL" },
                        { "Y", "REAL" },
                        { "Z", "REAL" },
                        { "A", "REAL" },
                        { "B", "REAL" },
                        { "C", "REAL" },
                        { "S", "INT" },
                        { "T", "INT" },
                        { "E1", "REAL" },
                        { "E2", "REAL" },
                        { "E3", "REAL" }
                    }
                },
                {
                    "E6POS", new Dictionary<string, string>
                    {
                        { "X", "REAL" },
                        { "Y", "REAL" },
                        { "Z", "REAL" },
                        { "A", "REAL" },
                        { "B", "REAL" },
                        { "C", "REAL" },
                        { "S", "INT" },
                        { "T", "INT" },
                        { "E1", "REAL" },
                        { "E2", "REAL" },
                        { "E3", "REAL" },
                        { "E4", "REAL" },
                        { "E5", "REAL" },
                        { "E6", "REAL" }
                    }
                },
            };

        /// <summary>
        /// Returns the stored inner dictionary itself, so every caller receives the same instance.
        /// An unknown type yields null because TryGetValue leaves the out value at its default, and
        /// a null structureType throws ArgumentNullException.
        /// </summary>
        public static IDictionary<string, string> GetStructureElements(string structureType)
        {
            DefaultStructureElements.TryGetValue(structureType, out var ret);
            return ret;
        }

        /// <summary>
        /// True exactly when GetStructureElements would return a non-null dictionary, with the same
        /// case-insensitive matching; a null name throws ArgumentNullException.
        /// </summary>
        public static bool IsSupportedStructureType(string typeName) => DefaultStructureElements.ContainsKey(typeName);
    }
}
