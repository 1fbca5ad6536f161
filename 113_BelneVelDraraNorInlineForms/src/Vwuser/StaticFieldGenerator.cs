namespace BelneVel.DraraNor.InlineForms.Vwuser
{
    using System.Globalization;
    using Common.KfdXml.Model;
    using Common.Technology.InlineFormGeneration;

    /// <summary>
    /// Produces a read-only label for one form field; unlike the list and number generators it
    /// takes no change callback, so edits never reach the parameter string.
    /// </summary>
    public class StaticFieldGenerator : IUserFieldGenerator
    {
        private readonly InlineFormGroup inlineFormGroup;
        private readonly StaticField staticField;

        /// <summary>
        /// Initializes a new instance of the <see cref="StaticFieldGenerator" /> class.
        /// </summary>
        /// <param name="fieldIndex">Index of the field.</param>
        /// <param name="staticField">The static field.</param>
        /// <param name="inlineFormGroup">The inline form group.</param>
        public StaticFieldGenerator(int fieldIndex, StaticField staticField, InlineFormGroup inlineFormGroup)
        {
            this.FieldIndex = fieldIndex;
            this.staticField = staticField;
            this.inlineFormGroup = inlineFormGroup;
        }

        /// <summary>
        /// Gets the index of the field.
        /// </summary>
        /// <value>
        /// The index of the field.
        /// </value>
        public int FieldIndex { get; private set; }

        /// <summary>
        /// Gets the ilf field.
        /// </summary>
        /// <value>
        /// The ilf field.
        /// </value>
        public InlineFormLabel IlfField { get; private set; }

        /// <summary>
        /// Generates this instance.
        /// </summary>
        public void Generate()
        {
            // The field index, written with the invariant culture, becomes the control key, so
            // keys stay "1", "2", ... on any pendant locale.
            this.IlfField = this.inlineFormGroup.AddLabel(this.FieldIndex.ToString(CultureInfo.InvariantCulture), this.staticField.InitialValue);
            this.IlfField.Translate = false;
            this.IlfField.IsVisible = this.staticField.IsVisible;

            ////In Vw wird bei leerem Wert dieser sofort auf isVisible = false gesetzt
            if (this.IlfField.Text == string.Empty)
            {
                this.IlfField.IsVisible = false;
            }
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="newValue">The new value.</param>
        public void SetValue(string newValue)
        {
            // Only the label text changes here; visibility is not re-evaluated, so a label hidden
            // for being empty stays hidden after a non-empty value is set.
            this.IlfField.Text = newValue;
        }

        /// <summary>
        /// Selects the field.
        /// </summary>
        public void SelectField()
        {
        }
    }
}
