/*
 * Validates text entered for named properties and keeps one pass or fail flag per property name.
 * Each validate method returns null when the text is accepted or a localized message when it is
 * not, and stores the outcome under the given property name. IsValid is true only while every
 * stored flag is true, and also when nothing has been stored yet. Index checks use
 * AvailableIndexes, uniqueness checks use AvailableNames, and name checks pass Min and Max to
 * KrlStringValidation.
 */
namespace BelneVel.ToolBaseManagement.ViewModel
{
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text.RegularExpressions;
    using BelneVel.ToolBaseManagement.Properties;
    using BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper;

    public class ValidationManager
    {
        private readonly Dictionary<string, bool> validProperties = new Dictionary<string, bool>();

        private IList<int> availableIndexes;

        /// <summary>
        /// Min and Max default to 1 and 24 and are only read by NameValidate.
        /// </summary>
        private int max = 24;

        private int min = 1;

        public IList<int> AvailableIndexes
        {
            get
            {
                return this.availableIndexes
                       ?? (this.availableIndexes = new List<int>());
            }

            set
            {
                this.availableIndexes = value;
            }
        }

        public IList<string> AvailableNames { get; set; }

        // ReSharper disable once UnusedAutoPropertyAccessor.Global
        public bool IsValid => this.validProperties.Values.All(o => o);

        public int Max
        {
            get { return this.max; }
            set { this.max = value; }
        }

        public int Min
        {
            get { return this.min; }
            set { this.min = value; }
        }

        public string DoubleValidate(string text, string propertyName)
        {
            this.CheckAddKey(propertyName);
            double useless;

            // NumberStyles.Float accepts surrounding whitespace, a sign, a decimal point and an
            // exponent but no thousands separators, parsed with the component's number format.
            if (double.TryParse(text, NumberStyles.Float, ToolBaseManagementComponent.ConverterNumberFormatInfo, out useless))
            {
                this.validProperties[propertyName] = true;
                return null;
            }

            this.validProperties[propertyName] = false;
            return Resources.ValueMustBeDouble;
        }

        // One-argument forms used for the display name.
        public string EmptyTextValidate(string text) => EmptyTextValidate(text, "DisplayName");

        public string NameValidate(string text) => NameValidate(text, "DisplayName");

        public string EmptyTextValidate(string text, string propertyName)
        {
            // Whitespace-only text such as two spaces fails the same way as null or empty text.
            if (!string.IsNullOrEmpty(text) && !string.IsNullOrEmpty(text.Trim()))
            {
                this.validProperties[propertyName] = true;
                return null;
            }

            this.validProperties[propertyName] = false;
            return Resources.ValueMustNotBeEmpty;
        }

        public string IndexValidate(string text, string propertyName)
        {
            int index;
            string message = null;
            this.CheckAddKey(propertyName);
            // A non-integer gives ValueMustBeInt; an integer must also be in AvailableIndexes,
            // which is an empty list until set, so for example 7 fails unless 7 was made
            // available.
            if (!int.TryParse(text, out index))
            {
                message = Resources.ValueMustBeInt;
            }
            else if (!this.AvailableIndexes.Contains(index))
            {
                message = Resources.ToolNumberIsNotValid;
            }

            this.validProperties[propertyName] = string.IsNullOrEmpty(message);
            return message;
        }

        public string AlphanumericValidate(string text, string propertyName)
        {
            // Null or empty text is accepted without recording anything, so any earlier flag for
            // this property stays as it was.
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }

            string message = null;

            // Only letters, digits, underscore and hyphen are allowed; a single space, for
            // example, makes the text invalid.
            if (!Regex.IsMatch(text, "^[a-zA-Z0-9_-]*$", RegexOptions.IgnoreCase))
            {
                message = Resources.NameContainsInvalidCharacters;
            }

            this.validProperties[propertyName] = string.IsNullOrEmpty(message);
            return message;
        }

        public string NameValidate(string text, string propertyName)
        {
            this.CheckAddKey(propertyName);
            // Min and Max are handed to KrlStringValidation, and any non-null result it gives is
            // returned unchanged as the error.
            var validationError = KrlStringValidation.Validate(null, text, this.Min, this.Max);

            if (validationError != null)
            {
                this.validProperties[propertyName] = false;
                return validationError;
            }
            else
            {
                this.validProperties[propertyName] = true;
                return null;
            }
        }

        public string UniqueNameValidate(string text, string propertyName)
        {
            string message = null;
            this.CheckAddKey(propertyName);
            // Comparison ignores case, so Tool1 clashes with an existing TOOL1; when
            // AvailableNames is null every name counts as unique.
            if (this.AvailableNames != null && this.AvailableNames.Any(n => n.Equals(text, System.StringComparison.InvariantCultureIgnoreCase)))
            {
                message = Resources.NameIsNotUnique;
            }

            this.validProperties[propertyName] = string.IsNullOrEmpty(message);
            return message;
        }

        private void CheckAddKey(string propertyName)
        {
            // Registers a property as valid the first time it is seen so IsValid covers it; the
            // caller then overwrites the flag with the real outcome.
            if (!this.validProperties.ContainsKey(propertyName))
            {
                this.validProperties.Add(propertyName, true);
            }
        }
    }
}
