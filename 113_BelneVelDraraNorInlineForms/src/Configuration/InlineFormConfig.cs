namespace BelneVel.DraraNor.InlineForms.Configuration
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The configured fields of one movement inline form, by field key in configuration order.
    /// </summary>
    public class InlineFormConfig : Dictionary<string, FiledBase>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InlineFormConfig" /> class from a form of IlfConfig.xml.
        /// </summary>
        /// <param name="form">The configured form.</param>
        public InlineFormConfig(InlineForm form)
        {
            this.Name = form.Name;
            this.ToStringPattern = form.ToStringPattern;
            if (form.Field != null)
            {
                foreach (Field field in form.Field)
                {
                    if (field.Item != null && !string.IsNullOrEmpty(field.Key))
                    {
                        this.Add(field.Key, field.Item);
                    }
                }
            }
        }

        /// <summary>
        /// Name of the form (the movement type).
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Format of the whole form in the fold line.
        /// </summary>
        public string ToStringPattern { get; private set; }

        /// <summary>
        /// Gets the storage key of the field a parameter key belongs to (its field key or configured
        /// ParamKey, case-insensitive), lower case; null when no field of the form has that key.
        /// </summary>
        /// <param name="key">The parameter key.</param>
        /// <returns>The field's storage key, or null.</returns>
        public string GetParameterKey(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return null;
            }

            foreach (KeyValuePair<string, FiledBase> item in this)
            {
                if (string.Equals(item.Key, key, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(item.Value.ParamKey, key, StringComparison.OrdinalIgnoreCase))
                {
                    return (string.IsNullOrEmpty(item.Value.ParamKey) ? item.Key : item.Value.ParamKey).ToLower();
                }
            }

            return null;
        }
    }
}
