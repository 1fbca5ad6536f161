/*
 * Maps the property names of one type to localized names and builds the table lazily on first use.
 * Only public properties that pass the filter and carry a LocalizedNameAttribute get an entry. The
 * resource collector resolves the attribute, and the property name is used when it returns null.
 * PropertyNames and TryGetValue both trigger the build, so neither needs an earlier call.
 */
using System;
using System.Collections.Generic;
using BelneVel.Dtms.Common.Helpers;

namespace BelneVel.FieldbusMerge.Utils
{
    /// <summary>
    ///     Holds properties name list with localized equivalent.
    /// </summary>
    class PropertiesNameLocalizer
    {
        private readonly Predicate<string> filter;
        private readonly ResourceCollector resourceCollector;
        private readonly Type type;
        private Dictionary<string, string> cache;

        public PropertiesNameLocalizer(ResourceCollector resourceCollector, Type type, Predicate<String> filter)
        {
            this.resourceCollector = resourceCollector;
            this.type = type;
            this.filter = filter;
        }

        public IEnumerable<string> PropertyNames
        {
            get
            {
                Initialize();
                return cache.Keys;
            }
        }

        public bool TryGetValue(String name, out String value)
        {
            Initialize();
            return cache.TryGetValue(name, out value);
        }

        private void Initialize()
        {
            if (cache != null)
            {
                return;
            }

            cache = new Dictionary<string, string>();

            var propertyInfos = DifferenceHelpers.GetPublicProperties(type);
            foreach (var propertyInfo in propertyInfos)
            {
                // Filtered-out properties and properties without the attribute get no entry, so
                // TryGetValue returns false for them rather than the raw name.
                if (filter(propertyInfo.Name) == false)
                {
                    continue;
                }

                var attrs = propertyInfo.GetCustomAttributes(true);
                foreach (var objAttr in attrs)
                {
                    var localizedAttr = objAttr as LocalizedNameAttribute;
                    if (localizedAttr != null)
                    {
                        var localizedName = resourceCollector.GetVariableLocalizedName(localizedAttr);
                        if (localizedName == null)
                        {
                            localizedName = propertyInfo.Name;
                        }

                        // Indexer assignment means that if a property has several such attributes,
                        // the last one processed wins rather than causing a duplicate-key
                        // exception.
                        cache[propertyInfo.Name] = localizedName;
                    }
                }
            }
        }
    }
}
