/*
 * Finds which properties of a type must also report a change when a given property changes, using
 * the PropertyDependsOnAttribute marks on its properties. WithDependents first checks that the
 * type has UsesAutoNotifyAttribute. It then gets a per-type map from the shared cache, which
 * BuildMap fills the first time a type is asked for. Finally it walks that map to collect the
 * dependent properties.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;

namespace BelneVel.Common.Attributes
{
    /// <summary>
    /// The dependent properties of a type, read once from its <see cref="PropertyDependsOnAttribute"/>s.
    /// Used by the notifier base classes.
    /// </summary>
    public static class PropertyDependencies
    {
        private static readonly ConcurrentDictionary<Type, Dictionary<string, string[]>> cache =
            new ConcurrentDictionary<Type, Dictionary<string, string[]>>();

        /// <summary>
        /// True if the type (or a base type) is marked with <see cref="UsesAutoNotifyAttribute"/>.
        /// </summary>
        public static bool UsesAutoNotify(Type type)
        {
            return type.IsDefined(typeof(UsesAutoNotifyAttribute), true);
        }

        /// <summary>
        /// The given property followed by every property depending on it, directly or through other
        /// dependent properties; each name once.
        /// </summary>
        public static IList<string> WithDependents(Type type, string propertyName)
        {
            // The given name always comes first, even when it is null or empty, so the caller
            // always gets at least one entry.
            var result = new List<string> { propertyName };
            if (string.IsNullOrEmpty(propertyName) || !UsesAutoNotify(type))
            {
                return result;
            }

            // The map of each type is built by reflection once and then shared through the
            // concurrent cache by all later calls.
            var map = cache.GetOrAdd(type, BuildMap);
            // An index loop is used because the list grows while it is walked. For example, with A
            // to B and B to C, A gives [A], then [A,B], then [A,B,C].
            for (int i = 0; i < result.Count; i++)
            {
                string[] dependents;
                if (map.TryGetValue(result[i], out dependents))
                {
                    foreach (var dependent in dependents)
                    {
                        // Skipping names already present keeps each name once and ends cycles such
                        // as A to B to A.
                        if (!result.Contains(dependent))
                        {
                            result.Add(dependent);
                        }
                    }
                }
            }
            return result;
        }

        private static Dictionary<string, string[]> BuildMap(Type type)
        {
            var lists = new Dictionary<string, List<string>>();
            // Inverts the attributes: each named source property maps to the properties that
            // declare they depend on it, including static and non-public ones.
            foreach (var property in type.GetProperties(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                foreach (PropertyDependsOnAttribute attribute in property.GetCustomAttributes(typeof(PropertyDependsOnAttribute), true))
                {
                    foreach (var source in attribute.PropertyNames)
                    {
                        List<string> dependents;
                        if (!lists.TryGetValue(source, out dependents))
                        {
                            lists[source] = dependents = new List<string>();
                        }
                        if (!dependents.Contains(property.Name))
                        {
                            dependents.Add(property.Name);
                        }
                    }
                }
            }

            // The lists become arrays so the cached map holds fixed values.
            var map = new Dictionary<string, string[]>();
            foreach (var pair in lists)
            {
                map[pair.Key] = pair.Value.ToArray();
            }
            return map;
        }
    }
}
