namespace BelneVel.DraraNor.InlineForms.Vwuser
{
    using System;
    using System.Globalization;
    using Common.KfdXml.Model;
    using Common.Technology.InlineFormGeneration;

    /// <summary>
    /// Builds one integer field with the configured range and passes each change on as text.
    /// </summary>
    public class NumberFieldGenerator : IUserFieldGenerator
    {
        private readonly InlineFormGroup inlineFormGroup;
        private readonly NumberField numberField;
        private readonly Action<int, string> parameterChangAction;

        /// <summary>
        /// Initializes a new instance of the <see cref="NumberFieldGenerator" /> class.
        /// </summary>
        /// <param name="fieldIndex">Index of the field.</param>
        /// <param name="numberField">The number field.</param>
        /// <param name="inlineFormGroup">The inline form group.</param>
        /// <param name="parameterChangAction">The parameter chang action.</param>
        public NumberFieldGenerator(int fieldIndex, NumberField numberField, InlineFormGroup inlineFormGroup, Action<int, string> parameterChangAction)
        {
            this.FieldIndex = fieldIndex;
            this.numberField = numberField;
            this.inlineFormGroup = inlineFormGroup;
            this.parameterChangAction = parameterChangAction;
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
        public InlineFormIntField IlfField { get; private set; }

        /// <summary>
        /// Generates this instance.
        /// </summary>
        public void Generate()
        {
            // Minimum and maximum come from the configuration, so the field itself limits what the
            // user can enter.
            this.IlfField = this.inlineFormGroup.AddIntField(this.FieldIndex.ToString(CultureInfo.InvariantCulture), this.numberField.Minimum, this.numberField.Maximum, this.numberField.InitialValue, this.OnChangedAction);
            this.IlfField.Translate = false;
            this.IlfField.IsVisible = this.numberField.IsVisible;
        }

        /// <summary>
        /// Selects the field.
        /// </summary>
        public void SelectField()
        {
        }

        private void OnChangedAction(ChildBase child, int oldValue, int newValue)
        {
            // The number is formatted with the invariant culture so the parameter string does not
            // depend on the pendant locale.
            this.parameterChangAction.Invoke(this.FieldIndex, newValue.ToString(CultureInfo.InvariantCulture));
        }
    }
}
