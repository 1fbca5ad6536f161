/*
 * Tests whether a string belongs to a fixed word set whose rows group words by length, row i
 * holding words of length i+1. The public Contains picks the row by length, then the private
 * Contains walks the value character by character, with FindCharacter shrinking the range of row
 * words still matching.
 */
using System;
using System.Globalization;

namespace BelneVel.KrcFileLib.Code
{
    internal class FixedStringLookup
    {
        // Methods
        public FixedStringLookup()
        {
        }

        /// <summary>
        /// An empty value, a value longer than the table has rows, or a null row gives false
        /// without scanning; a 3-character value looks only in lookupTable[2].
        /// </summary>
        internal static bool Contains(string[][] lookupTable, string value, bool ignoreCase)
        {
            int index = value.Length;
            if ((index <= 0) || ((index - 1) >= lookupTable.Length))
            {
                return false;
            }
            string[] row = lookupTable[index - 1];
            if (row == null)
            {
                return false;
            }
            return Contains(row, value, ignoreCase);
        }

        /// <summary>
        /// [min, max) holds the words agreeing with value so far; row words share value's length,
        /// so indexing at pos stays in bounds. With ignoreCase only value is lowered, so entries
        /// must be lowercase to match.
        /// </summary>
        private static bool Contains(string[] words, string value, bool ignoreCase)
        {
            int min = 0;
            int max = words.Length;
            char c = '\0';
            int pos = 0;
            while (pos < value.Length)
            {
                if (ignoreCase)
                {
                    c = char.ToLower(value[pos], CultureInfo.CurrentCulture);
                }
                else
                {
                    c = value[pos];
                }
                // With at most one candidate left, a direct character comparison replaces the
                // search.
                if ((max - min) <= 1)
                {
                    if (c != words[min][pos])
                    {
                        return false;
                    }
                    pos++;
                }
                else
                {
                    if (!FindCharacter(words, c, pos, ref min, ref max))
                    {
                        return false;
                    }
                    pos++;
                }
            }
            return true;
        }

        /// <summary>
        /// Rows must be sorted so words sharing a character at pos are adjacent. Example: words
        /// {ab, ac, bd}, 'a' at pos 0 hits mid 1, then widens to [0, 2) until bd stops it.
        /// </summary>
        private static bool FindCharacter(string[] words, char value, int pos, ref int min, ref int max)
        {
            int startMin = min;
            int startMax = max;
            int mid = min;
            while (min < max)
            {
                mid = (min + max) / 2;
                char ch = words[mid][pos];
                if (value == ch)
                {
                    min = mid;
                    while (min > startMin)
                    {
                        if (words[min - 1][pos] != value)
                        {
                            break;
                        }
                        min--;
                    }
                    max = mid + 1;
                    while (max < startMax)
                    {
                        if (words[max][pos] != value)
                        {
                            break;
                        }
                        max++;
                    }
                    return true;
                }
                if (value < ch)
                {
                    max = mid;
                }
                else
                {
                    min = mid + 1;
                }
            }
            return false;
        }
    }
}
