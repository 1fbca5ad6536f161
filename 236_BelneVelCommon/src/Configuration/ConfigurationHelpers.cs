using System;
using System.Collections;
using System.Configuration;
using System.Reflection;

namespace BelneVel.Common.Configuration
{
    /// <summary>
    /// Validation of configuration objects read from XML: each check reads the named property by
    /// reflection and throws a <see cref="ConfigurationErrorsException"/> naming class and property.
    /// </summary>
    public static class ConfigurationHelpers
    {
        /// <summary>The property must not be null or empty.</summary>
        public static void CheckStringProperty(object configuration, string propertyName)
        {
            if (string.IsNullOrEmpty((string)ReadProperty(configuration, propertyName)))
            {
                ThrowConfigurationError(configuration, propertyName, "A value is required.");
            }
        }

        /// <summary>The property may be missing (null) but not empty.</summary>
        public static void CheckOptionalStringProperty(object configuration, string propertyName)
        {
            string value = (string)ReadProperty(configuration, propertyName);
            if (value != null && value.Length == 0)
            {
                ThrowConfigurationError(configuration, propertyName, "The value must not be empty.");
            }
        }

        /// <summary>Reading the property (which may parse its text) must not fail.</summary>
        public static void CheckAccessProperty(object configuration, string propertyName)
        {
            ReadProperty(configuration, propertyName);
        }

        public static void CheckPropertyNotNull(object configuration, string propertyName)
        {
            if (ReadProperty(configuration, propertyName) == null)
            {
                ThrowConfigurationError(configuration, propertyName, "A value is required.");
            }
        }

        public static void CheckPropertyMinMax(object configuration, string propertyName, int min, int max)
        {
            int value = Convert.ToInt32(ReadProperty(configuration, propertyName));
            if (value < min || value > max)
            {
                ThrowConfigurationError(configuration, propertyName, string.Format("The value {0} is not in the range {1}..{2}.", value, min, max));
            }
        }

        /// <summary>
        /// The array property must not hold null entries; a null or empty array is an error unless allowed.
        /// </summary>
        public static void ValidateChildConfigurationArray(object configuration, string propertyName, bool allowEmpty)
        {
            var children = (IEnumerable)ReadProperty(configuration, propertyName);
            bool empty = true;
            if (children != null)
            {
                foreach (var child in children)
                {
                    if (child == null)
                    {
                        ThrowConfigurationError(configuration, propertyName, "The list contains an empty entry.");
                    }
                    empty = false;
                }
            }
            if (empty && !allowEmpty)
            {
                ThrowConfigurationError(configuration, propertyName, "At least one entry is required.");
            }
        }

        /// <summary>
        /// Parses enum flags written as "A|B", "A, B" or "A B".
        /// </summary>
        /// <exception cref="ArgumentException">A name is not a value of the enum.</exception>
        public static T ParseFlags<T>(string text) where T : struct
        {
            string names = string.Join(",", (text ?? string.Empty).Split(new[] { '|', ',', ' ' }, StringSplitOptions.RemoveEmptyEntries));
            return (T)Enum.Parse(typeof(T), names, true);
        }

        public static void ThrowConfigurationError(object configuration, string propertyName, string message)
        {
            ThrowConfigurationError(configuration, propertyName, message, null);
        }

        public static void ThrowConfigurationError(object configuration, string propertyName, string message, Exception innerException)
        {
            throw new ConfigurationErrorsException(
                string.Format("Configuration error in {0}.{1}: {2}", configuration.GetType().Name, propertyName, message), innerException);
        }

        private static object ReadProperty(object configuration, string propertyName)
        {
            PropertyInfo property = configuration.GetType().GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (property == null)
            {
                throw new ArgumentException(string.Format("{0} has no property {1}.", configuration.GetType().Name, propertyName), "propertyName");
            }

            try
            {
                return property.GetValue(configuration, null);
            }
            catch (TargetInvocationException e)
            {
                if (e.InnerException is ConfigurationErrorsException)
                {
                    throw e.InnerException;
                }
                ThrowConfigurationError(configuration, propertyName, e.InnerException.Message, e.InnerException);
                return null;
            }
        }
    }
}
