/*
 * Wraps the component configuration service. The Settings property reads and writes the "Settings"
 * section. ReadConfig returns a stored value as the requested type. ElementEditorComponent builds
 * one instance once the configuration service is found and keeps it in a static property.
 */
using Syritia.Components;
using System;

namespace BelneVel.CatalogEditor
{
    public class Configuration
    {
        private const string sectionName = "Settings";
        private readonly ISyritiaConfigurationService configService;

        public Configuration(ISyritiaConfigurationService configService)
        {
            this.configService = configService;
        }

        public Settings Settings
        {
            get
            {
                return this.ReadConfig<Settings>(sectionName);
            }
            set
            {
                this.SetConfiguration(sectionName, value);
            }
        }

        public SyritiaComponentConfiguration GetConfiguration(string identifier)
        {
            return this.configService.ReadConfiguration(identifier) as SyritiaComponentConfiguration;
        }

        public void SetConfiguration(string identifier, SyritiaComponentConfiguration value)
        {
            this.configService.WriteConfiguration(identifier, value);
        }

        public T ReadConfig<T>(string identifier) where T : new()
        {
            var config = configService.ReadConfiguration(identifier);
            // A stored array yields its first element when that element is a T. A null,
            // mismatching or other value falls back to a new T, so Settings is never null. An
            // empty array makes GetValue(0) throw.
            if (config is T) return (T)config;

            if (config is Array)
            {
                var array = ((Array)config);
                var data = array.GetValue(0);

                if (data is T) return (T)data;
            }

            return new T();
        }
    }
}
