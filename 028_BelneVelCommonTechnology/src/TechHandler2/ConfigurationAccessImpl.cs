namespace BelneVel.Common.Technology.TechHandler2
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    using Syritia.Components;

    /// <summary>
    /// Implements a set of functionalities in order to read and write values from the companies configuration.
    /// </summary>
    public class ConfigurationAccessImpl : IConfigurationAccessTechHandler2
    {
        private ISyritiaConfigurationService configService;

        private List<SyritiaComponentConfigurationListItem> configurationItems;

        /// <summary>
        /// The section name in the config file.
        /// </summary>
        private string sectionName;

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationAccessImpl"/> class.
        /// </summary>
        /// <param name="configService">The config service.</param>
        /// <param name="optionPackageName">Name of the option package.</param>
        public ConfigurationAccessImpl(ISyritiaConfigurationService configService, string optionPackageName)
        {
            this.configService = configService;
            // The section name is the package name appended with no separator, for example
            // "BelneVel.ConfigurationKF" for package "KF".
            this.sectionName = string.Format("BelneVel.Configuration{0}", optionPackageName);

            // If the section is missing or has another type, configurationItems stays null: reads
            // return defaults and writes throw.
            var result = configService.ReadConfiguration(this.sectionName) as SyritiaComponentConfigurationListItem[];

            if (result != null)
            {
                this.configurationItems = new List<SyritiaComponentConfigurationListItem>(result);
            }
        }


        /// <summary>
        /// Reads a value with the given type from the actual user group.
        /// </summary>
        /// <typeparam name="T">Type to read.</typeparam>
        /// <param name="name">Name of the value in the config file.</param>
        /// <returns>
        /// The value with the given type from the given option package.
        /// </returns>
        public T GetValue<T>(string name)
        {
            return GetValue(name, default(T));
        }

        /// <summary>
        /// Reads a value with the given type from the actual user group.
        /// If the value is not found, the default value is returned.
        /// </summary>
        /// <typeparam name="T">Type to read.</typeparam>
        /// <param name="name">Name of the value in the config file.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>The value with the given type from the given option package.</returns>
        public T GetValue<T>(string name, T defaultValue)
        {
            var value = this.GetValue(name);

            if (value == null)
            {
                return defaultValue;
            }

            if (typeof(T) == typeof(int))
            {
                // Numbers are parsed with invariant format, so the stored text uses '.' as the
                // decimal point; bad text throws FormatException.
                return (T)(object)int.Parse(value, NumberFormatInfo.InvariantInfo);
            }
 
            if (typeof(T) == typeof(double))
            {
                return (T)(object)double.Parse(value, NumberFormatInfo.InvariantInfo);
            }

            if (typeof(T) == typeof(string))
            {
                return (T)(object)value;
            }

            if (typeof(T) == typeof(bool))
            {
                // bool.Parse accepts only "True" or "False", in any case and with surrounding
                // blanks.
                return (T)(object)bool.Parse(value);
            }

            // Types other than int, double, string and bool throw, even when a default exists, but
            // only once a value was found.
            throw new InvalidOperationException("Type of " + typeof(T) + " not supported.");
        }

        /// <summary>
        /// Reads a single value, defined by the option package name and key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>
        /// Single value as string, is null when not found.
        /// </returns>
        public string GetValue(string key)
        {
            if (configurationItems == null)
            {
                return null;
            }

            // The first entry with the key wins; the items are cast to Entry, so a list item of
            // another type throws InvalidCastException.
            foreach (Entry entry in configurationItems)
            {
                if (entry.Key == key)
                {
                    return entry.Value;
                }
            }

            return null;
        }

        /// <summary>
        /// Sets a value with the given user group.
        /// </summary>
        /// <param name="name">Name of the value in the config file.</param>
        /// <param name="value">The value.</param>
        public void SetValue(string name, object value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            this.ThrowIfConfigNotExisting();

            string valueString;
            if (value is int)
            {
                valueString = value.ToString();
            }
            else if (value is double)
            {
                // Doubles are written invariant so GetValue<double> can read them back.
                valueString = ((double)value).ToString(CultureInfo.InvariantCulture);
            }
            else if (value is string)
            {
                valueString = (string)value;
            }
            else if (value is bool)
            {
                // bool.ToString gives "True" or "False", which bool.Parse reads back.
                valueString = value.ToString();
            }           
            else
            {
                throw new InvalidOperationException("Type of " + value.GetType() + " not supported.");
            }
            
            bool foundPair = false;
            foreach (Entry entry in configurationItems)
            {
                if (entry.Key == name)
                {
                    entry.Value = valueString;
                    foundPair = true;
                    break;
                }
            }

            if (!foundPair)
            {
                configurationItems.Add(new Entry { Key = name, Value = valueString });
            }

            // The whole section is written again on every set.
            configService.WriteConfiguration(this.sectionName, configurationItems.ToArray());
        }

        /// <summary>
        /// Throws the exception if config not existing.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">No configuration could be found in the .config files.</exception>
        private void ThrowIfConfigNotExisting()
        {
            if (this.configurationItems == null)
            {
                throw new InvalidOperationException("No configuration could be found in the .config files.");
            }
        }
    }
}
