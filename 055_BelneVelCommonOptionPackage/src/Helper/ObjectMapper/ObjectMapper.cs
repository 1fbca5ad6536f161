/*
 * Copies property values from a source object into a new target by reflection. Each target
 * property is filled from the source property that a MapConfig names for it. When no MapConfig
 * does, it is filled from a source property of the same name on the source's runtime type. A
 * failure for one property is swallowed, and that property keeps the value the constructor gave
 * it.
 */
namespace BelneVel.Common.OptionPackage.Helper.ObjectMapper
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;

    public class MapConfig
    {
        public MapConfig(string targetPropertyName, string sourcePropertyName)
        {
            TargetPropertyName = targetPropertyName;
            SourcePropertyName = sourcePropertyName;
        }

        public string TargetPropertyName { get; private set; }
        public string SourcePropertyName { get; private set; }
    }

    public class ObjectMapper<TSource, TTarget>
        where TTarget : new()
    {
        /// <summary>
        /// The first entry whose TargetPropertyName equals a target property wins; later duplicates
        /// are ignored.
        /// </summary>
        private List<MapConfig> mapConfigs = new List<MapConfig>();

        public List<MapConfig> MapConfigs
        {
            get { return mapConfigs; }
            set { mapConfigs = value; }
        }

        public TTarget Map(TSource source)
        {
            var target = new TTarget();
            // Non-public instance properties of the target are included, but lookups by name on
            // the source find only public properties.
            var propertyInfo = typeof(TTarget).GetProperties(BindingFlags.NonPublic |
                                  BindingFlags.Instance | BindingFlags.Default | BindingFlags.Public);

            // A null source makes every lookup throw inside the try, so a freshly constructed
            // target is returned.
            foreach (var pi in propertyInfo)
            {
                try
                {
                    var mapConfig = MapConfigs.FirstOrDefault(x => x.TargetPropertyName == pi.Name);

                    if (mapConfig != null && pi.Name == mapConfig.TargetPropertyName)
                    {
                        // For example, MapConfig("Label", "Name") copies source.Name into
                        // target.Label. A misspelled source name makes GetProperty return null,
                        // the call throws, and the property is skipped.
                        object value = source.GetType().GetProperty(mapConfig.SourcePropertyName).GetValue(source, null);
                        pi.SetValue(target, value, null);
                    }
                    else
                    {
                        // With no mapping, a target property that has no same-named public source
                        // property is left unchanged.
                        var p = source.GetType().GetProperty(pi.Name);
                        if (p != null)
                        {
                            object value = p.GetValue(source, null);

                            // avoid double set of properties
                            if (pi.GetValue(target, null) != value)
                            {
                                pi.SetValue(target, value, null);
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            return target;
        }
    }
}
