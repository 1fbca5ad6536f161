/*
 * Checks a sequence for enabled entries that share a key but disagree. The first enabled entry
 * seen for each key is kept as the reference. Each later entry with that key is compared against
 * that reference only, and every mismatching pair is reported through the callback. The result
 * tells whether any mismatching pair involved a sender, not whether any conflict was found.
 */
using System;
using System.Collections.Generic;

namespace BelneVel.Dtms.Profinet
{
    internal static class ConflictChecker
    {
        #region public members

        public static bool HasConflict<T, K>(Func<K, bool> isSender, IEnumerable<T> list, Func<T, bool> isEnable, Func<T, K> getItem, Func<T, string> getKey, Func<K, K, bool> compare, Action<K> conflictAction)
        {
            Dictionary<string, K> checkDic = new Dictionary<string, K>();
            bool conflictHasSender = false;
            foreach (T element in list)
            {
                if (isEnable(element))
                {
                    K check;
                    // getKey and getItem run again on each use, so they should return the same
                    // value each time for a given element. A null key makes the dictionary throw.
                    if (!checkDic.TryGetValue(getKey(element), out check))
                    {
                        checkDic.Add(getKey(element), getItem(element));
                    }
                    else
                    {
                        // The stored item is always the first one for the key, so with three
                        // mismatching entries the first is passed to conflictAction twice, once
                        // per pair.
                        if (!compare(getItem(element), check))
                        {
                            conflictAction(getItem(element));
                            conflictAction(check);
                            // A conflict in which neither side is a sender is still reported
                            // through conflictAction, but it does not make the method return true.
                            if (isSender(getItem(element)) || isSender(check))
                            {
                                conflictHasSender = true;
                            }
                        }
                    }
                }
            }

            return conflictHasSender;
        }

        #endregion
    }
}
