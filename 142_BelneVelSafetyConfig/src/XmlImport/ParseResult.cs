/*
 * Gathers the values read during an import, keyed by parameter id, with a current and an imported
 * value for each key plus the messages raised while reading. Callers fill one side of a ParseEntry
 * per key through AddEntry, which will not overwrite a side that already holds a non-empty value.
 * CollectMessages copies each entry's errors, warnings and infos up into the top-level lists.
 * Result then grades the whole outcome from those lists, the entry count and each entry's
 * EqualityType.
 */
namespace BelneVel.SafetyConfig.XmlImport
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    using BelneVel.CoreUtil.Attributes;

    /// <summary>
    /// This result class is used as a common data transferee between the
    /// interfaces that facilitate data import to the current
    /// project and their implementations.
    /// </summary>
    public class ParseResult
    {
        private readonly IList<MessageEntry> errors = new List<MessageEntry>();

        private readonly IList<MessageEntry> infos = new List<MessageEntry>();

        /// <summary>
        /// Keyed by the Value part of the key pair; the key's Label is kept separately in the
        /// entry's KeyLabel.
        /// </summary>
        private readonly IDictionary<string, ParseEntry> readValues = new Dictionary<string, ParseEntry>();

        private readonly IList<MessageEntry> warnings = new List<MessageEntry>();

        public IList<MessageEntry> Errors
        {
            get { return this.errors; }
        }

        public IList<MessageEntry> Infos
        {
            get { return this.infos; }
        }

        public IDictionary<string, ParseEntry> ReadValues
        {
            get { return this.readValues; }
        }

        /// <summary>
        /// The checks run in a fixed order and the first match wins, so one entry with a warning
        /// but no Differs entries yields NoDifferences, not PartialSuccess.
        /// </summary>
        public ResultType Result
        {
            get
            {
                // With no entries the Any over Values is always false, so only top-level Errors
                // count here: zero entries plus one error gives Error, zero entries and no errors
                // gives ListEmpty.
                if (this.ReadValues.Count == 0)
                {
                    if (this.Errors.Count > 0 || this.ReadValues.Values.Any(v => v.Errors.Count > 0))
                    {
                        return ResultType.Error;
                    }
                }

                if (this.ReadValues.Count == 0)
                {
                    return ResultType.ListEmpty;
                }

                // Errors at either level outrank differences and warnings once at least one entry
                // exists.
                if (this.Errors.Count > 0 || this.ReadValues.Values.Any(v => v.Errors.Count > 0))
                {
                    return ResultType.ErrorButListNotEmpty;
                }

                // Reached only with a non-empty dictionary, so All cannot pass vacuously here.
                if (this.ReadValues.All(v => v.Value.EqualityType != EqualityType.Differs))
                {
                    return ResultType.NoDifferences;
                }

                if (this.Warnings.Count > 0 || this.ReadValues.Values.Any(v => v.Warnings.Count > 0))
                {
                    return ResultType.PartialSuccess;
                }

                return ResultType.Success;
            }
        }

        public IList<MessageEntry> Warnings
        {
            get { return this.warnings; }
        }

        /// <summary>
        /// Returns false when that side of the key already holds a non-empty value; any type other
        /// than CurrentValue goes to the imported side.
        /// </summary>
        public bool AddEntry(ValueLabelPair dictKey, ValueLabelPair entry, ParseEntryType parseEntryType)
        {
            if (parseEntryType == ParseEntryType.CurrentValue)
            {
                return this.AddEntryForActualValue(dictKey, entry);
            }

            return this.AddEntryForImportedValue(dictKey, entry);
        }

        /// <summary>
        /// This method collects all messages (errors, warnings, infos)
        /// that where added in the read values of the parse entry
        /// and adds them to the generic lists errors, warnings, infos.
        /// </summary>
        public void CollectMessages()
        {
            // The m == x test compares references, since MessageEntry defines no equality of its
            // own. Calling this twice adds nothing new, but two separate MessageEntry objects with
            // the same Key and Parameter are both added.
            foreach (KeyValuePair<string, ParseEntry> readValue in this.ReadValues)
            {
                foreach (MessageEntry errorMessage in readValue.Value.Errors)
                {
                    if (!this.Errors.Any(m => m == errorMessage))
                    {
                        this.Errors.Add(errorMessage);
                    }
                }

                foreach (MessageEntry warningMessage in readValue.Value.Warnings)
                {
                    if (!this.Warnings.Any(m => m == warningMessage))
                    {
                        this.Warnings.Add(warningMessage);
                    }
                }

                foreach (MessageEntry infoMessage in readValue.Value.Infos)
                {
                    if (!this.Infos.Any(m => m == infoMessage))
                    {
                        this.Infos.Add(infoMessage);
                    }
                }
            }
        }

        /// <summary>
        /// A slot holding null or an empty Value can be replaced. Adding Value "" and then "5" for
        /// the same key returns true both times and keeps "5".
        /// </summary>
        private bool AddEntryForActualValue(ValueLabelPair dictKeyLabel, ValueLabelPair entry)
        {
            string dictKey = dictKeyLabel.Value;
            if (this.ReadValues.ContainsKey(dictKey))
            {
                if (this.ReadValues[dictKey].Current != null && !string.IsNullOrEmpty(this.ReadValues[dictKey].Current.Value))
                {
                    return false;
                }

                this.ReadValues[dictKey].Current = entry;
            }
            else
            {
                var parseEntry = new ParseEntry { Current = entry };
                this.ReadValues.Add(dictKey, parseEntry);
            }

            // Only a non-empty label overwrites KeyLabel, so a later call with an empty label
            // keeps the earlier one.
            if (!string.IsNullOrEmpty(dictKeyLabel.Label))
            {
                this.ReadValues[dictKey].KeyLabel = dictKeyLabel.Label;
            }

            return true;
        }

        /// <summary>
        /// Mirrors AddEntryForActualValue but fills and guards the Imported side of the entry.
        /// </summary>
        private bool AddEntryForImportedValue(ValueLabelPair dictKeyLabel, ValueLabelPair entry)
        {
            string dictKey = dictKeyLabel.Value;
            if (this.ReadValues.ContainsKey(dictKey))
            {
                if (this.ReadValues[dictKey].Imported != null && !string.IsNullOrEmpty(this.ReadValues[dictKey].Imported.Value))
                {
                    return false;
                }

                this.ReadValues[dictKey].Imported = entry;
            }
            else
            {
                var parseEntry = new ParseEntry { Imported = entry };
                this.ReadValues.Add(dictKey, parseEntry);
            }

            if (!string.IsNullOrEmpty(dictKeyLabel.Label))
            {
                this.ReadValues[dictKey].KeyLabel = dictKeyLabel.Label;
            }

            return true;
        }

        public enum ParseEntryType
        {
            CurrentValue,

            ImportedValue,
        }

        [ExcludeFromAutomaticTest]
        public class MessageEntry
        {
            /// <summary>
            /// Because of params, a call with no extra arguments leaves Parameter as an empty
            /// array, not null.
            /// </summary>
            public MessageEntry(string key, params object[] parameter)
            {
                this.Key = key;
                this.Parameter = parameter;
            }

            public string Key { get; set; }

            public object[] Parameter { get; set; }
        }

        [ExcludeFromAutomaticTest]
        public class ParseEntry
        {
            /// <summary>
            /// These lists are created on first access through their properties, so Errors, Infos
            /// and Warnings never return null.
            /// </summary>
            private List<MessageEntry> errors;

            private List<MessageEntry> infos;

            private List<MessageEntry> warnings;

            public ValueLabelPair Current { get; set; }

            public EqualityType EqualityType { get; set; }

            public List<MessageEntry> Errors
            {
                get
                {
                    if (this.errors == null)
                    {
                        this.errors = new List<MessageEntry>();
                    }

                    return this.errors;
                }
            }

            public ValueLabelPair Imported { get; set; }

            public List<MessageEntry> Infos
            {
                get
                {
                    if (this.infos == null)
                    {
                        this.infos = new List<MessageEntry>();
                    }

                    return this.infos;
                }
            }

            public string KeyLabel { get; set; }

            /// <summary>
            /// Neither AddEntry path sets this, so it stays null until other code assigns it.
            /// </summary>
            public ValueLabelPair Result { get; set; }

            public List<MessageEntry> Warnings
            {
                get
                {
                    if (this.warnings == null)
                    {
                        this.warnings = new List<MessageEntry>();
                    }

                    return this.warnings;
                }
            }
        }

        [ExcludeFromAutomaticTest]
        public class ValueLabelPair
        {
            /// <summary>
            /// When used as a dictKey, Value becomes the dictionary key and Label becomes the
            /// entry's KeyLabel.
            /// </summary>
            public ValueLabelPair(string value, string label)
            {
                this.Value = value;
                this.Label = label;
            }

            public string Label { get; set; }

            public string Value { get; set; }
        }
    }
}
