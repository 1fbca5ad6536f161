/*
 * Maps a uint parameter value onto the enumeration entries of its parameter description. Labels
 * are shown and parsed instead of numbers, and the boolean view treats any nonzero value as on. An
 * optional predicate narrows the offered entries without changing which entries are valid. When
 * the description is not an enumeration, the entry list is empty, formatting falls back to the
 * number and validation accepts any value.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories.DevUserSettings;
using BelneVel.SafetyConfig.ViewModel.Model;

namespace BelneVel.SafetyConfig.ViewModel.ValueData
{
    /// <summary>
    /// A parameter value chosen from the enumeration of its parameter description. An optional
    /// filter decides which enumeration values are offered.
    /// </summary>
    public class EnumValueData : ValueDataBase<uint>, IEnumValueData
    {
        /// <summary>
        /// Null means every entry is offered.
        /// </summary>
        private readonly Func<IEnumValue, bool> isValueVisible;

        public EnumValueData(ParameterDataObject owner, string id)
            : this(owner, id, false, null)
        {
        }

        public EnumValueData(ParameterDataObject owner, string id, bool readOnly, EventHandler<EventArgs> valueChanged, Func<IEnumValue, bool> isValueVisible = null)
            : base(owner, id, readOnly, valueChanged)
        {
            this.isValueVisible = isValueVisible;
        }

        public bool CurrentBoolValue
        {
            // Any nonzero value reads as true; setting writes 1 or 0.
            get { return this.Value != 0; }
            set { this.Value = value ? 1u : 0u; }
        }

        public IEnumValue CurrentEnumValue
        {
            // Null when the value matches no entry, which Validate then reports as invalid.
            get { return this.AllEnumValues.FirstOrDefault(v => v.Value == this.Value); }
            set
            {
                // Setting null is ignored and keeps the current value.
                if (value != null)
                {
                    this.Value = value.Value;
                }
            }
        }

        public IEnumValue DefaultEnumValue => this.AllEnumValues.FirstOrDefault(v => v.IsDefault);

        public ReadOnlyCollection<IEnumValue> EnumValues
        {
            get
            {
                // The filter only limits what is offered; the current-value lookup, formatting,
                // parsing and validation all use every entry.
                return this.isValueVisible == null
                    ? this.AllEnumValues
                    : this.AllEnumValues.Where(this.isValueVisible).ToList().AsReadOnly();
            }
        }

        private ReadOnlyCollection<IEnumValue> AllEnumValues =>
            (this.Parameter as ParameterEnum)?.EnumValues ?? new ReadOnlyCollection<IEnumValue>(new IEnumValue[0]);

        public override string FormatValue(uint formatValue)
        {
            // Example: if the entry with value 2 is labelled "On", the value 2 is shown as "On"; a
            // value with no entry is shown as its number through the base.
            return this.AllEnumValues.FirstOrDefault(v => v.Value == formatValue)?.Label ?? base.FormatValue(formatValue);
        }

        public void RefreshValuesVisibility()
        {
            // Call after the filter's conditions change, so the view rereads the offered entries
            // and the selection.
            this.FirePropertyChanged("EnumValues", "CurrentEnumValue");
        }

        protected override bool TryParse(string text, out uint parsed)
        {
            // Text that matches an entry label is parsed to that entry's value; any other text
            // falls back to numeric parsing.
            IEnumValue match = this.AllEnumValues.FirstOrDefault(v => v.Label == text);
            if (match != null)
            {
                parsed = match.Value;
                return true;
            }

            return base.TryParse(text, out parsed);
        }

        protected override string Validate()
        {
            // Without any entries every value is accepted.
            return this.AllEnumValues.Count == 0 || this.CurrentEnumValue != null ? null : ValidationResult.InvalidEnumValue.ToString();
        }
    }
}
