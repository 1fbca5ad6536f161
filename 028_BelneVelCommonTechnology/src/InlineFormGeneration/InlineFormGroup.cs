namespace BelneVel.Common.Technology.InlineFormGeneration
{
    using System.Text;

    using BelneVel.Common.Technology.TechHandler2;

    /// <summary>
    /// Grouping element inside the InlineForm.
    /// </summary>
    public class InlineFormGroup : ChildHoldingBase
    {
        #region Fields

        /// <summary>
        /// Selects the output form: a keyed, titled Group inside parameter lists, or a plain
        /// VisualGroup in the form itself.
        /// </summary>
        private readonly bool inParameterList;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="InlineFormGroup"/> class.
        /// </summary>
        /// <param name="inParameterList">True if the group is contained in a ParameterList.</param>
        /// <param name="resources">Access to UI resources.</param>
        /// <param name="generator">An upwards reachable InlineFormGenerator.</param>
        internal InlineFormGroup(bool inParameterList, ResourceProvider resources, InlineFormGenerator generator)
            : base(resources)
        {
            this.Generator = generator;
            this.inParameterList = inParameterList;
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Adds a picture to the group.
        /// </summary>
        /// <param name="path">The file path or name respectively.</param>
        /// <returns>The picture.</returns>
        public InlineFormPicture AddPicture(string path)
        {
            return this.AddPicture(System.Guid.NewGuid().ToString(), path);
        }

        /// <summary>
        /// Adds a picture to the group.
        /// </summary>
        /// <param name="key">The unique key of the control.</param>
        /// <param name="path">The file path or name respectively.</param>
        /// <returns>The picture.</returns>
        public InlineFormPicture AddPicture(string key, string path)
        {
            var picture = new InlineFormPicture(this.Generator, this.resources) { Path = path, Key = key };
            this.Children.Add(picture);
            return picture;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Converts the InlineFormGroup data to KFD-XML.
        /// </summary>
        /// <param name="xml">The XML output.</param>
        internal override void CreateXml(StringBuilder xml)
        {
            // no xml because this is invisible
            if (!this.IsVisible)
            {
                return;
            }

            var element = this.inParameterList ? "Group" : "VisualGroup";

            if (this.inParameterList)
            {
                xml.AppendFormat("<{0} Title=\"{1}\" Key=\"{2}\">", element, XmlWriteHelper.EscapeXmlCharacters(this.GetTranslation(this.Label)), XmlWriteHelper.EscapeXmlCharacters(this.Key));
            }
            else
            {
                // A VisualGroup carries no title or key, so Label and Key are only written inside
                // a parameter list.
                xml.Append("<VisualGroup>");
            }

            xml.AppendLine();
            foreach (var child in this.Children)
            {
                // Pictures are written only inside parameter lists; in the form itself they are
                // left out.
                if (this.inParameterList || !(child is InlineFormPicture))
                {
                    child.CreateXml(xml);
                }
            }

            xml.AppendFormat(" </{0}>", element);
            xml.AppendLine();
        }

        /// <summary>
        /// Returns the current value as string.
        /// </summary>
        /// <returns>The value of the field as string.</returns>
        internal override string GetCurrentValue()
        {
            // A group holds no value of its own.
            throw new System.NotSupportedException();
        }

        #endregion
    }
}
