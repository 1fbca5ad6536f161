/*
 * Orders a sequence by a string key with a comparer that walks both strings together. Runs of
 * digits are compared as whole numbers, and other characters are compared one at a time, ignoring
 * case. A single shared comparer instance serves every call.
 */
namespace BelneVel.CoreUtil.ExtensionMethods
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Sorts by a text key the way people read it: runs of digits compare by their number
    /// ("Rollout 2" before "Rollout 10"), letters compare without regard to case.
    /// </summary>
    public static class NaturalOrderExtensions
    {
        public static IOrderedEnumerable<T> OrderByNatural<T>(this IEnumerable<T> source, Func<T, string> keySelector)
        {
            return source.OrderBy(keySelector, NaturalStringComparer.Instance);
        }

        private sealed class NaturalStringComparer : IComparer<string>
        {
            public static readonly NaturalStringComparer Instance = new NaturalStringComparer();

            public int Compare(string x, string y)
            {
                // Null sorts before any string, and two nulls are equal.
                if (x == null || y == null)
                {
                    return x == null ? (y == null ? 0 : -1) : 1;
                }

                int i = 0, j = 0;
                while (i < x.Length && j < y.Length)
                {
                    if (char.IsDigit(x[i]) && char.IsDigit(y[j]))
                    {
                        int startX = i, startY = j;
                        while (i < x.Length && char.IsDigit(x[i])) i++;
                        while (j < y.Length && char.IsDigit(y[j])) j++;
                        // Leading zeros are dropped and the digits are never parsed, so runs of
                        // any length work without overflow; "007" and "7" count as equal.
                        string numberX = x.Substring(startX, i - startX).TrimStart('0');
                        string numberY = y.Substring(startY, j - startY).TrimStart('0');
                        // A longer run is the larger number, and runs of equal length compare
                        // digit by digit. For example, "2" against "10" gives lengths 1 and 2, so
                        // "Rollout 2" comes first.
                        int result = numberX.Length != numberY.Length
                            ? numberX.Length.CompareTo(numberY.Length)
                            : string.CompareOrdinal(numberX, numberY);
                        if (result != 0)
                        {
                            return result;
                        }
                    }
                    else
                    {
                        // Characters are compared one by one, ordinally and ignoring case, so "a"
                        // and "A" are equal.
                        int result = string.Compare(x[i].ToString(), y[j].ToString(), StringComparison.OrdinalIgnoreCase);
                        if (result != 0)
                        {
                            return result;
                        }

                        i++;
                        j++;
                    }
                }

                // When one string runs out, the one with less text left comes first: "abc" sorts
                // before "abcd", and "a007" against "a7" ends with 0 against 0, so they are equal.
                return (x.Length - i).CompareTo(y.Length - j);
            }
        }
    }
}
