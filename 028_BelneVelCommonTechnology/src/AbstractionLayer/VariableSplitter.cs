using BelneVel.Common.Technology.AbstractionLayer.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BelneVel.Common.Technology.AbstractionLayer
{
    /// <summary>
    /// Splitter for ilf description variables 
    /// </summary>
    public class VariableSplitter : IVariableSplitter
    {
        /// <summary>
        /// Splits a given structured ilf variable to its singe pieces
        /// Example: { count 5..5, Value 3 }
        /// => Dictionary<"count","5..5">, Dictionary<"Value","3">
        /// </summary>
        /// <param name="content">Ilf variable description to put in the pieces</param>
        /// <returns>List of KeyValuePairs for each defined value</returns>
        public Dictionary<string, string> SplitVariable(string content)
        {
            // Keys are lower-cased without "[]", so "Count" and "count[]" both end up as "count".
            Dictionary<string, string> dict = new Dictionary<string, string>();

            // Everything up to and including the first colon is dropped, e.g. "x: { a 1 }" becomes
            // "{ a 1 }".
            if (content.Contains(":"))
            {
                content = content.Substring(content.IndexOf(":", StringComparison.InvariantCulture) + 1).Trim();
            }

            // Only one leading brace and one trailing brace are removed, and each is removed
            // independently.
            if (content.StartsWith("{"))
            {
                content = content.Substring(1);
            }

            if (content.EndsWith("}"))
            {
                content = content.Substring(0, content.Length - 1);
            }

            // Values are split on every comma with no quote handling, so a comma inside a quoted
            // value splits it into two entries.
            foreach (var singleValue in content.Split(','))
            {
                var keyValuePair = GetKeyValuePair(singleValue);

                // Add throws ArgumentException when two pieces give the same key after
                // normalisation, e.g. "a 1, A 2".
                dict.Add(keyValuePair.Key, keyValuePair.Value);
            }
            return dict;
        }

        /// <summary>
        /// Analyses a ilf description to get a key-value-pair
        /// </summary>
        /// <param name="stringToAnalyse">Ilf description for one variable (e.q. "set: 'test'")</param>
        /// <returns></returns>
        private static KeyValuePair<string, string> GetKeyValuePair(string stringToAnalyse)
        {
            // Analyze single value
            stringToAnalyse = stringToAnalyse.Trim();
            // Key stays null until the first space is seen, so a piece with no space such as "abc"
            // throws below.
            string key = null;
            ParseStates parseState = ParseStates.AnalyzingKey;
            var value = new StringBuilder();

            // The parser is a small state machine. The key runs up to the first space, further
            // spaces are skipped, and the rest is the value.
            foreach (var c in stringToAnalyse)
            {
                // Repeated spaces between key and value are skipped, so "a    5" gives the value
                // "5".
                if (parseState == ParseStates.AnalyzingSeparator && c == ' ')
                {
                    continue;
                }

                // The first non-space character after the key moves to the value state and is
                // still handled in the same pass.
                if (parseState == ParseStates.AnalyzingSeparator)
                {
                    parseState = ParseStates.AnalyzingValue;
                }

                if (parseState == ParseStates.AnalyzingKey)
                {
                    if (c == ' ')
                    {
                        key = value.ToString();
                        value = new StringBuilder();
                        parseState = ParseStates.AnalyzingSeparator;
                        continue;
                    }
                    value.Append(c);
                }
                else if (parseState == ParseStates.AnalyzingValue &&
                         c != '"') // Cut off the quotes.
                {
                    value.Append(c);
                }
            }

            if (key == null)
            {
                throw new InvalidOperationException("Found no key in string to analyse.");
            }
            // Remove []
            if (key.EndsWith("[]"))
            {
                key = key.Substring(0, key.Length - 2);
            }

            // ToLower uses the current culture, so the key depends on the thread culture.
            key = key.ToLower();

            return new KeyValuePair<string, string>(key, value.ToString());
        }

        private enum ParseStates
        {
            AnalyzingKey,
            AnalyzingSeparator,
            AnalyzingValue
        }
    }
}
