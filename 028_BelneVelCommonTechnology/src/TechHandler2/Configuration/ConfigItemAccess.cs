/*
 * Reads the ConfigItem array stored under the TechHandler2 configuration key when constructed. On
 * first use it builds a lookup from the lowercased names, and GetValue lowercases the requested
 * key the same way. Both ConfigurationValues and GetValue return null when no array was read, and
 * GetValue also returns null for an unknown key.
 */
using Syritia.Components;
using System;
using System.Collections.Generic;

namespace BelneVel.Common.Technology.TechHandler2.Configuration
{
    public class ConfigItemAccess
    {
        private readonly List<ConfigItem> configItems;
        private Dictionary<string, string> configurationValues;

        public ConfigItemAccess(ISyritiaConfigurationService configService)
        {
            var items = configService.ReadConfiguration(
                "BelneVel.TechHandler2.Configuration") as ConfigItem[];
            // Any result that is not a ConfigItem array leaves configItems null.
            if (items != null)
            {
                this.configItems = new List<ConfigItem>(items);
            }
        }

        public Dictionary<string, string> ConfigurationValues
        {
            get
            {
                if (this.configItems == null)
                {
                    return null;
                }

                // The dictionary is built once and then cached.
                if (this.configurationValues == null)
                {
                    this.configurationValues = new Dictionary<string, string>();
                    foreach (var configItem in this.configItems)
                    {
                        var configurationKey = configItem.Name.ToLower();
                        // The first item with a given name wins: "Speed"=1 followed by "SPEED"=2
                        // leaves "speed" mapped to "1".
                        if (!this.configurationValues.ContainsKey(configurationKey))
                        {
                            this.configurationValues.Add(configurationKey, configItem.Value);
                        }
                    }
                }

                return this.configurationValues;
            }
        }

        public string GetValue(string key)
        {
            if (this.ConfigurationValues == null)
            {
                return null;
            }

            key = key.ToLower();

            if (this.ConfigurationValues.ContainsKey(key))
            {
                return this.ConfigurationValues[key];
            }

            return null;
        }
    }
}
