namespace BelneVel.Common.Technology.InlineFormGeneration
{
    using System.Text;

    using BelneVel.Common.Technology.TechHandler2;

    /// <summary>
    /// Simple field showing text.
    /// </summary>
    public class InlineFormLabel : ChildBase
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="InlineFormLabel"/> class.
        /// </summary>
        /// <param name="generator">An upwards reachable InlineFormGenerator.</param>
        /// <param name="resources">Access to UI resources.</param>
        internal InlineFormLabel(InlineFormGenerator generator, ResourceProvider resources)
            : base(generator, resources)
        {
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the string displayed by the InlineForm.
        /// </summary>
        public string Text { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Converts this data to KFD-XML.
        /// </summary>
        /// <param name="xml">The resulting XML-string.</param>
        internal override void CreateXml(StringBuilder xml)
        {
            // Text and Label both go through translation and escaping; Key is escaped only.
            xml.AppendFormat("<Static Value=\"{0}\" Label=\"{1}\" Key=\"{2}\" Visible=\"{3}\"/>", XmlWriteHelper.EscapeXmlCharacters(this.GetTranslation(this.Text)), XmlWriteHelper.EscapeXmlCharacters(this.GetTranslation(this.Label)), XmlWriteHelper.EscapeXmlCharacters(this.Key), XmlWriteHelper.Convert(this.IsVisible));
            xml.AppendLine();
        }

        /// <summary>
        /// Returns the current value as string.
        /// </summary>
        /// <returns>The value of this InlineFormLabel as string.</returns>
        internal override string GetCurrentValue()
        {
            // The raw Text is returned untranslated.
            return this.Text;
        }

        #endregion
    }
}
