/*
 * Keeps one process-wide list of feature flags, built by scanning the loaded assemblies for enums
 * that carry FeatureFlagsAttribute. Every call to GetAvailableFeatureFlags scans only assemblies
 * it has not seen before, so assemblies loaded later are still picked up. IsFeatureActive finds an
 * enum value's flag by group and name in that list.
 */
namespace BelneVel.CoreUtil.FeatureFlags.FeatureFlagManagerComponent
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;

    /// <summary>
    /// The feature flags of the process: every member of the enums marked with
    /// <see cref="FeatureFlagsAttribute"/> in the loaded assemblies, inactive until switched on.
    /// </summary>
    public static class FeatureFlagManager
    {
        private static readonly List<FeatureFlag> Flags = new List<FeatureFlag>();

        private static readonly HashSet<Assembly> ScannedAssemblies = new HashSet<Assembly>();

        public static IEnumerable<FeatureFlag> GetAvailableFeatureFlags()
        {
            lock (Flags)
            {
                // Add returns false for an assembly already scanned, so each assembly is scanned
                // once; dynamic assemblies are skipped.
                foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic && ScannedAssemblies.Add(a)))
                {
                    foreach (var type in GetTypes(assembly).Where(t => t.IsEnum))
                    {
                        var attribute = type.GetCustomAttribute<FeatureFlagsAttribute>();
                        if (attribute != null)
                        {
                            // A flag is added only if no flag with the same group and name exists
                            // yet.
                            Flags.AddRange(Enum.GetNames(type)
                                .Where(name => !Flags.Any(f => f.Category == attribute.Group && f.Name == name))
                                .Select(name => new FeatureFlag { Name = name, Category = attribute.Group }));
                        }
                    }
                }

                // The caller gets a copy of the list to enumerate outside the lock; the
                // FeatureFlag objects themselves are the shared ones.
                return Flags.ToList();
            }
        }

        /// <summary>
        /// Whether the flag named like <paramref name="feature"/> in its enum's group is active.
        /// </summary>
        public static bool IsFeatureActive(Enum feature)
        {
            // An enum without the attribute gives a null group, which matches only flags whose
            // category is null.
            var group = feature.GetType().GetCustomAttribute<FeatureFlagsAttribute>()?.Group;
            // The name comes from ToString, so a combined or undefined value such as "A, B" or "5"
            // matches no flag.
            return GetAvailableFeatureFlags().Any(f => f.IsActive && f.Category == group && f.Name == feature.ToString());
        }

        private static IEnumerable<Type> GetTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException exception)
            {
                // When some types fail to load, the types that did load are still scanned.
                return exception.Types.Where(t => t != null);
            }
        }
    }
}
