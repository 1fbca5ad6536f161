namespace BelneVel.Common.Technology.InlineFormGeneration
{
    using System;
    using System.Text;

    using BelneVel.Common.Technology.TechHandler2;

    /// <summary>
    /// Parameter containing a custom name.
    /// </summary>
    public class InlineFormNameField : ChangingChildBase<string>
    {
        #region Constructors

        /// <summary>
        /// Creates an instance of the <see cref="InlineFormNameField"/> class.
        /// </summary>
        /// <param name="onChanged">The delegate to call when the value was changed.</param>
        /// <param name="generator">An upwards reachable InlineFormGenerator.</param>
        /// <param name="resources">Access to UI resources.</param>
        internal InlineFormNameField(Action<ChildBase, string, string> onChanged, InlineFormGenerator generator, ResourceProvider resources)
            : base(onChanged, generator, resources)
        {
            // 24 is the default maximum name length written to the XML; callers may change it
            // through MaxLength.
            this.MaxLength = 24;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the maximum length of the name.
        /// </summary>
        public int MaxLength { get; set; }

        /// <summary>
        /// Gets or sets the unit to display.
        /// </summary>
        public string Unit { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Converts this data to KFD-XML.
        /// </summary>
        /// <param name="xml">The resulting XML-string.</param>
        internal override void CreateXml(StringBuilder xml)
        {
            // Value is written untranslated, while Label and Unit are translated before escaping;
            // MaxLength is written as a plain number.
            xml.AppendFormat("<Name Value=\"{0}\" Label=\"{1}\" Key=\"{2}\" EnableInput=\"{3}\" MaxLength=\"{4}\" Unit=\"{5}\" Visible=\"{6}\" LockConditionResourceKey=\"{7}\"/>", XmlWriteHelper.EscapeXmlCharacters(this.Value), XmlWriteHelper.EscapeXmlCharacters(this.GetTranslation(this.Label)), XmlWriteHelper.EscapeXmlCharacters(this.Key), XmlWriteHelper.Convert(this.IsEnabled), this.MaxLength, XmlWriteHelper.EscapeXmlCharacters(this.GetTranslation(this.Unit)), XmlWriteHelper.Convert(this.IsVisible), XmlWriteHelper.EscapeXmlCharacters(this.DisabledHelpTextKey));
            xml.AppendLine();
        }

        /// <summary>
        /// Returns the value specified by this parameter as string.
        /// </summary>
        /// <returns>The value of the parameter as a string.</returns>
        internal override string GetCurrentValue()
        {
            return this.Value;
        }

        /// <summary>
        /// Actions converting the Name-value stored in the KFD-XML to the underlined value.
        /// </summary>
        /// <param name="value">The value stored in the KFD-XML.</param>
        /// <returns>The underlined value stored as string.</returns>
        protected override string Convert(string value)
        {
            // Names are stored exactly as entered, with no conversion.
            return value;
        }

        /// <summary>
        /// Compares two values.
        /// </summary>
        /// <param name="value1">The compared value (probably the actual value).</param>
        /// <param name="value2">The value to compare with.</param>
        /// <returns>True if the values are equal.</returns>
        protected override bool IsEqual(string value1, string value2)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
