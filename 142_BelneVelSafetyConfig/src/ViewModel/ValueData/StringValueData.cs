/*
 * Edits a name that is kept in the project data rather than in the parameter set. ReadValue and
 * WriteValue find the property of ISafetyConfigData named by the id through reflection. They use
 * that property either as a single string or as a list of names indexed by Number. An empty stored
 * name is shown as the default name built from the resources. Text is taken as entered, and only
 * the check function passed in decides whether it is valid, applied to the shown text.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using BelneVel.Common.ResourceAccess;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.ViewModel.Model;
using BelneVel.SafetyConfig.ViewModel.PlausibilityCheck;

namespace BelneVel.SafetyConfig.ViewModel.ValueData
{
    /// <summary>
    /// A name entered by the user. Without a stored name the default name from the resources is
    /// shown; the owner's check function decides whether an entered name is valid.
    /// </summary>
    public class StringValueData : ValueDataBase<string>, ITypedValueData<string>
    {
        private readonly IIndexedResourceAccessor resources;
        private readonly string defaultNameKey;
        private readonly string defaultNameArgument;
        /// <summary>
        /// Takes the shown text and returns error info whose message key becomes the error; null
        /// means the name is valid.
        /// </summary>
        private readonly Func<string, PlausibilityErrorInfo> errorCheck;

        public StringValueData(ParameterDataObject owner, string id, IIndexedResourceAccessor resources, string defaultNameKey,
            string defaultNameArgument, Func<string, PlausibilityErrorInfo> errorCheck, int number, EventHandler<EventArgs> valueChanged, int maxLength)
            : base(owner, id, false, valueChanged)
        {
            this.resources = resources;
            this.defaultNameKey = defaultNameKey;
            this.defaultNameArgument = defaultNameArgument;
            this.errorCheck = errorCheck;
            // 1-based position of this name in a list property.
            this.Number = number;
            this.MaxLength = maxLength;
        }

        public int Number { get; }

        public int MaxLength { get; }

        public string DefaultName
        {
            get
            {
                // Without resources the key itself is shown as the name.
                if (this.resources == null)
                {
                    return this.defaultNameKey;
                }

                // With an argument, the accessor's GetString builds the name from the key and the
                // argument; otherwise the plain string of the key is used.
                return this.defaultNameArgument == null
                    ? this.resources.Strings[this.defaultNameKey]
                    : this.resources.GetString(this, this.defaultNameKey, this.defaultNameArgument);
            }
        }

        public override string FormatValue(string formatValue)
        {
            // Null or empty names are shown as the default name.
            return string.IsNullOrEmpty(formatValue) ? this.DefaultName : formatValue;
        }

        protected override bool TryParse(string text, out string parsed)
        {
            parsed = text;
            return true;
        }

        /// <summary>
        /// Names are kept in the project data: the id names its property, a string (e.g.
        /// "ProjectName") or a list of names (e.g. "ToolNames") holding this object's name at
        /// position Number - 1.
        /// </summary>
        protected override string ReadValue()
        {
            object stored = this.StoredProperty?.GetValue(this.Owner.MetadataAccess, null);
            if (stored is IList<string> names)
            {
                // Example: Number 3 with a list of two names is out of range and reads as empty,
                // which then shows the default name.
                return this.Number > 0 && this.Number <= names.Count ? names[this.Number - 1] : string.Empty;
            }

            return stored as string ?? string.Empty;
        }

        protected override bool WriteValue(string newValue)
        {
            PropertyInfo property = this.StoredProperty;
            if (property == null)
            {
                // Without project data or a matching property, the value is still accepted and
                // kept only in this object.
                return true;
            }

            if (property.GetValue(this.Owner.MetadataAccess, null) is IList<string> names)
            {
                // The list is padded with empty names up to Number so the position exists; Number
                // 3 on a list of one name adds two entries.
                while (names.Count < this.Number)
                {
                    names.Add(string.Empty);
                }

                names[this.Number - 1] = newValue;
            }
            else if (property.CanWrite)
            {
                // A plain string property is written only when it is writable; either way the new
                // value is accepted locally.
                property.SetValue(this.Owner.MetadataAccess, newValue, null);
            }

            return true;
        }

        /// <summary>
        /// The lookup uses the exact property name on the interface type; an id that names no
        /// property yields null.
        /// </summary>
        private PropertyInfo StoredProperty =>
            this.Owner.MetadataAccess == null ? null : typeof(ISafetyConfigData).GetProperty(this.Id);

        protected override string Validate()
        {
            // The check sees the shown text, so an empty name is checked as the default name.
            PlausibilityErrorInfo error = this.errorCheck?.Invoke(this.CurrentValue);
            return error?.MessageResourceKey;
        }
    }
}
