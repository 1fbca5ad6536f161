/*
 * Pairs items of a source list with matching items of a target list, then applies every pair to
 * other items through a caller-supplied action. Init must run before Replace or HasKey, because it
 * fills the pair list both read. isValidGroup filters source and target items alike, and isSame
 * decides a match. Repeated Init calls append pairs without clearing earlier ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;

namespace BelneVel.PartialProjectHandler.VisualConfigProjectsHandler
{
    public class InformationReplacer<T> : IInformationReplacer<T>
    {
        private readonly Func<T, T, bool> isSame;
        private readonly Predicate<T> isValidGroup;
        private readonly List<ReplacerInfo> map;

        public InformationReplacer(Predicate<T> isValidGroup, Func<T, T, bool> isSame)
        {
            this.isValidGroup = isValidGroup;
            this.isSame = isSame;
            map = new List<ReplacerInfo>();
        }

        public void Init(IEnumerable<T> targetList, IEnumerable<T> sourceList)
        {
            foreach (var item in sourceList)
            {
                if (!isValidGroup(item))
                {
                    continue;
                }

                var value = Find(targetList, item);
                // Source items without a valid match in the target are left out. When several
                // targets match, the first one wins.
                if (value != null)
                {
                    AddToMap(item, value);
                }
            }
        }

        public void Replace<TC>(IList<TC> items, Action<TC, T, T> replacer)
        {
            foreach (var item in items)
            {
                foreach (var pair in map)
                {
                    // Every item meets every pair in insertion order, so 3 items and 2 pairs run
                    // the replacer 6 times.
                    replacer(item, pair.Key, pair.Value);
                }
            }
        }

        public bool HasKey(T key)
        {
            // Matches against the source side of each pair, using isSame rather than equality.
            return map.Any(x => isSame(x.Key, key));
        }

        private void AddToMap(T key, T value)
        {
            map.Add(new ReplacerInfo(key, value));
        }

        private T Find(IEnumerable<T> targetList, T source)
        {
            return targetList.FirstOrDefault(x => isValidGroup(x) && isSame(x, source));
        }

        private class ReplacerInfo
        {
            public ReplacerInfo(T key, T value)
            {
                Key = key;
                Value = value;
            }

            public T Key { get; }
            public T Value { get; }
        }
    }
}
