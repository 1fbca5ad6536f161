/*
 * Compares two lists whose items are matched by a caller-supplied key and lazily yields one
 * DifferenceInformation for each unmatched or unequal item. Compare groups each list by key with
 * CreateInformationDictionary, sorts the union of the keys, and then walks each key's items on
 * both sides by position. In each result the target-side text comes first and the source-side text
 * second.
 */
using System;
using System.Collections.Generic;
using BelneVel.Dtms.Common.Helpers;
using BelneVel.FieldbusMerge.Utils;

namespace BelneVel.FieldbusMerge.Model.Common
{
    internal class ListKeyComparer
    {
        /// <summary>
        /// Compares two lists of objects and returns the difference.
        /// </summary>
        /// <typeparam name="T">Type of the objects.</typeparam>
        /// <typeparam name="TK">Type of the list key.</typeparam>
        /// <param name="targetList">The target list.</param>
        /// <param name="sourceList">The source list.</param>
        /// <param name="getTargetKey">Mehtod for getting the key of the target object.</param>
        /// <param name="getSourceKey">Mehtod for getting the key of the source object.</param>
        /// <param name="getDescription">Method for getting the description of the difference.</param>
        /// <param name="areItemsEqual">Compares on object level if the objects are equal.</param>
        /// <param name="getDefaultDisplayName">Method for getting the default display name.</param>
        /// <returns>generator with difference information objects.</returns>
        public static IEnumerable<IDifferenceInformation> Compare<T, TK>(List<T> targetList, List<T> sourceList,
            Func<T, TK> getTargetKey,
            Func<T, TK> getSourceKey,
            Func<T, bool, string> getDescription,
            Func<T, T, bool> areItemsEqual,
            Func<T, string> getDefaultDisplayName)
        {
            // Being an iterator, none of this runs until the result is enumerated, and it runs
            // again on each enumeration; target keys go in first, then source keys not yet seen,
            // so each key appears once.
            List<TK> itemKeys = new List<TK>();
            Dictionary<TK, List<T>> targetDic = CreateInformationDictionary(targetList, getTargetKey);
            Dictionary<TK, List<T>> sourceDic = CreateInformationDictionary(sourceList, getSourceKey);
            foreach (TK key in targetDic.Keys)
            {
                itemKeys.Add(key);
            }

            foreach (TK key in sourceDic.Keys)
            {
                if (!itemKeys.Contains(key))
                {
                    itemKeys.Add(key);
                }
            }

            // Uses the default comparer of TK, which must be comparable or Sort throws; the output
            // is therefore ordered by key, not by list position.
            itemKeys.Sort();

            foreach (TK key in itemKeys)
            {
                // Key only in the target: each target item is reported with its description (flag
                // true) opposite its default display name.
                if (!sourceDic.TryGetValue(key, out var sourcesValue))
                {
                    if (targetDic.TryGetValue(key, out var targetsValue))
                    {
                        foreach (T parameter in targetsValue)
                        {
                            yield return new DifferenceInformation(getDescription(parameter, true), getDefaultDisplayName(parameter));
                        }
                    }
                }
                else if (!targetDic.TryGetValue(key, out var targetsValue))
                {
                    // Key only in the source: the mirror case, with the default display name first
                    // and the description (flag false) on the source side.
                    if (sourceDic.TryGetValue(key, out sourcesValue))
                    {
                        foreach (T parameter in sourcesValue)
                        {
                            yield return new DifferenceInformation(getDefaultDisplayName(parameter), getDescription(parameter, false));
                        }
                    }
                }
                else
                {
                    // Both sides have the key, so items are paired by index. Example: two target
                    // items and one source item under key A compare index 0 with areItemsEqual and
                    // report index 1 as target-only; equal pairs yield nothing.
                    for (int i = 0; i < Math.Max(sourcesValue.Count, targetsValue.Count); ++i)
                    {
                        if (i >= targetsValue.Count)
                        {
                            yield return new DifferenceInformation(getDefaultDisplayName(sourcesValue[i]), getDescription(sourcesValue[i], false));
                        }
                        else if (i >= sourcesValue.Count)
                        {
                            yield return new DifferenceInformation(getDescription(targetsValue[i], true), getDefaultDisplayName(targetsValue[i]));
                        }
                        else if (!areItemsEqual(targetsValue[i], sourcesValue[i]))
                        {
                            yield return new DifferenceInformation(getDescription(targetsValue[i], true), getDescription(sourcesValue[i], false));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Buckets items by key and keeps their original order within each bucket, which lets
        /// Compare pair duplicate keys by position; a null key makes Dictionary throw.
        /// </summary>
        private static Dictionary<TK, List<T>> CreateInformationDictionary<T, TK>(List<T> targetList, Func<T, TK> getTargetKey)
        {
            Dictionary<TK, List<T>> targetDic = new Dictionary<TK, List<T>>();
            foreach (T value in targetList)
            {
                TK key = getTargetKey(value);
                if (targetDic.TryGetValue(key, out List<T> list))
                {
                    list.Add(value);
                }
                else
                {
                    targetDic[key] = new List<T>
                    {
                        value,
                    };
                }
            }

            return targetDic;
        }
    }
}
