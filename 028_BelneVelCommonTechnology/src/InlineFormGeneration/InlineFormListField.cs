namespace BelneVel.Common.Technology.InlineFormGeneration
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    using BelneVel.Common.Technology.TechHandler2;

    /// <summary>
    /// List-Type field that can be added to an InlineForm.
    /// </summary>
    public class InlineFormListField : ChangingChildBase<string>
    {
        #region Fields

        private Dictionary<string, string> items;

        private Dictionary<string, string> pics;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates an instance of the <see cref="InlineFormListField"/> class.
        /// </summary>
        /// <param name="items">The values that may be selected (using the dictionary as key-value-pair).</param>
        /// <param name="onChanged">The delegate to call when the value was changed.</param>
        /// <param name="generator">The associated InlineFormGenerator.</param>
        /// <param name="resources">The resource provider.</param>
        internal InlineFormListField(Dictionary<string, string> items, Action<ChildBase, string, string> onChanged, InlineFormGenerator generator, ResourceProvider resources)
            : base(onChanged, generator, resources)
        {
            // The dictionary is stored by reference; changes made to it afterwards show up in the
            // next XML output.
            this.items = items;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or an sets value indicating whether the value of the list shall be translated.
        /// </summary>
        public bool TranslateValues { get; set; }

        /// <summary>
        /// Gets or sets associate picture names with list entries.
        /// </summary>
        public Dictionary<string, string> Pictures
        {
            get
            {
                return this.pics;
            }

            set
            {
                this.pics = value;
            }
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Update the list items.
        /// </summary>
        /// <param name="newItems">The new values that may be selected (using the dictionary as key-value-pair).</param>
        public void UpdateItems(Dictionary<string, string> newItems)
        {
            this.UpdateItems(newItems, null);
        }

        /// <summary>
        /// Update list items and its pictures.
        /// </summary>
        /// <param name="newItems">The new values that may be selected (using the dictionary as key-value-pair).</param>
        /// <param name="newPictures">The pictures names.</param>
        public void UpdateItems(Dictionary<string, string> newItems, Dictionary<string, string> newPictures)
        {
            this.items = newItems;
            this.pics = newPictures;

            // A null or missing current value moves the selection to the first key; an empty
            // dictionary leaves no selection (null).
            if (this.Value == null || !this.items.ContainsKey(this.Value))
            {
                // set new value (triggers refresh too)
                this.Value = this.items.Keys.FirstOrDefault();
            }
            else
            {
                // trigger refresh
                this.Generator.RefreshInlineForm();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Converts this data to KFD-XML.
        /// </summary>
        /// <param name="xml">The resulting XML-string.</param>
        internal override void CreateXml(StringBuilder xml)
        {
            // The format placeholders are not in argument order: {4} is IsEnabled and {5} is the
            // disabled help-text key.
            xml.AppendFormat("<List ListItemIds=\"Key\" SelectedItem=\"{0}\" Label=\"{1}\" EnableInput=\"{4}\" Key=\"{2}\" Visible=\"{3}\" LockConditionResourceKey=\"{5}\">", XmlWriteHelper.EscapeXmlCharacters(this.GetCurrentValue()), XmlWriteHelper.EscapeXmlCharacters(this.GetTranslation(this.Label)), XmlWriteHelper.EscapeXmlCharacters(this.Key), XmlWriteHelper.Convert(this.IsVisible), XmlWriteHelper.Convert(this.IsEnabled), XmlWriteHelper.EscapeXmlCharacters(this.DisabledHelpTextKey));
            xml.AppendLine();

            // add items
            foreach (var item in this.items)
            {
                // Picture names are written without escaping; entries without a picture get no Pic
                // attribute.
                string picture = this.pics != null && this.pics.ContainsKey(item.Key) ? " Pic=\"" + this.pics[item.Key] + "\"" : string.Empty;

                // Display text is translated only if TranslateValues is set; item keys are always
                // written as they stand.
                xml.AppendFormat("<Item Disp=\"{0}\" Key=\"{1}\"{2}/>", this.TranslateValues ? XmlWriteHelper.EscapeXmlCharacters(this.GetTranslation(item.Value)) : XmlWriteHelper.EscapeXmlCharacters(item.Value), XmlWriteHelper.EscapeXmlCharacters(item.Key), picture);
                xml.AppendLine();
            }

            xml.AppendLine("</List>");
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
        /// Actions converting the List-value stored in the KFD-XML to the underlined value.
        /// </summary>
        /// <param name="value">The value stored in the KFD-XML.</param>
        /// <returns>The underlined value stored as string.</returns>
        protected override string Convert(string value)
        {
            // A value that is not one of the item keys converts to null.
            return this.GetSelectedItemForGuid(value);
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

        /// <summary>
        /// Gets the GUID for the first selectable item.
        /// </summary>
        /// <param name="guid">The selected item.</param>
        /// <returns>The selected item to select or null.</returns>
        private string GetSelectedItemForGuid(string guid)
        {
            foreach (var item in this.items)
            {
                if (item.Key == guid)
                {
                    // some user had selected the displayed item --> so we store it's guid now!
                    return item.Key;
                }
            }

            return null;
        }

        #endregion
    }
}
