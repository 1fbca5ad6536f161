/*
 * Attaches metadata entries to AdaptablePropertyDescriptor instances and returns the same
 * descriptor, so calls can be chained. WithRelevantStage records a stage filter type under a fixed
 * key; both AddMetadata overloads end in the single-key version, which creates the dictionary on
 * first use and rejects duplicate keys.
 */
using System;
using System.Collections.Generic;
using LanviTix.Properties;

namespace UX.LanviTix.ProcessLayer.Common.Path.Extensions
{
    public static class PropertyDescriptorExtensions
    {
        public static readonly string RelevantStageKey = "RelevantStageFilter";

        /// <summary>
        /// Adding a second relevant stage to the same descriptor throws, because the key already
        /// exists.
        /// </summary>
        public static T WithRelevantStage<T>(this T property, Type stageFilterType) where T : AdaptablePropertyDescriptor
        {
            property.AddMetadata(RelevantStageKey, stageFilterType);
            return property;
        }

        /// <summary>
        /// Entries are added one at a time, so if the third key already exists, the first two stay
        /// added before the exception.
        /// </summary>
        public static T AddMetadata<T>(this T property, IDictionary<string, object> data) where T : AdaptablePropertyDescriptor
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }
            foreach (KeyValuePair<string, object> keyValuePair in data)
            {
                property.AddMetadata(keyValuePair.Key, keyValuePair.Value);
            }
            return property;
        }

        public static T AddMetadata<T>(this T property, string key, object data) where T : AdaptablePropertyDescriptor
        {
            if (property == null)
            {
                throw new ArgumentNullException("property");
            }
            // Without a dictionary yet, a new one is created holding just this entry; otherwise an
            // existing key throws instead of being overwritten.
            if (property.Metadata != null)
            {
                if (property.Metadata.ContainsKey(key))
                {
                    throw new ArgumentException("key '" + key + "' exists already");
                }
                property.Metadata.Add(key, data);
            }
            else
            {
                property.Metadata = new Dictionary<string, object>
                {
                    { key, data }
                };
            }
            return property;
        }
    }
}
