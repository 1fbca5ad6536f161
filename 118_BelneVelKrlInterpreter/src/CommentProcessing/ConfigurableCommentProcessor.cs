/*
 * Base class for processors whose only built-in setting is IsEnabled, which defaults to true. The
 * @SET comment handling reads and changes it through GetSettingType, SetRawValue and
 * SetEvaluatedValue. Derived classes supply Name and Process and may override the two setters to
 * accept further settings.
 */
using System;

namespace BelneVel.KrlInterpreter.CommentProcessing
{
    /// <summary>
    /// Provides an base class for a configurable comment processor
    /// </summary>
    public abstract class ConfigurableCommentProcessor : ICommentProcessor, ICommentConfigurable
    {
        /// <inheritdoc/>
        public abstract string Name { get; }

        /// <inheritdoc/>
        public bool IsEnabled { get; set; } = true;

        /// <inheritdoc/>
        public abstract bool Process(string comment, ICommentProcessorContext context);

        /// <inheritdoc />
        public Type GetSettingType(string settingName)
        {
            // The name match is ordinal and case-sensitive, so only "IsEnabled" is known; any
            // other name returns null.
            if (!string.Equals(settingName, nameof(IsEnabled)))
            {
                return null;
            }

            return typeof(bool);
        }

        /// <inheritdoc />
        public virtual bool SetRawValue(string settingName, string value)
        {
            // bool.TryParse accepts "true" or "FALSE" in any case, but not "1". A rejected value
            // leaves IsEnabled unchanged and returns false.
            if (string.Equals(settingName, nameof(IsEnabled)) && bool.TryParse(value, out bool booleanValue))
            {
                IsEnabled = booleanValue;
                return true;
            }

            return false;
        }

        /// <inheritdoc />
        public virtual bool SetEvaluatedValue(string settingName, object value)
        {
            if (string.Equals(settingName, nameof(IsEnabled)) && value is bool booleanValue)
            {
                IsEnabled = booleanValue;
                return true;
            }

            return false;
        }
    }
}
