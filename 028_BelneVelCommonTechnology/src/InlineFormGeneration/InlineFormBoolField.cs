/*
 * Boolean form field that writes itself as one Bool XML element and parses incoming changes with
 * bool.Parse. The label and unit are translated, then escaped, before they are written.
 */
using System;
using System.Globalization;
using System.Text;
using BelneVel.Common.Technology.TechHandler2;

namespace BelneVel.Common.Technology.InlineFormGeneration
{
    public class InlineFormBoolField : ChangingChildBase<bool>
    {
        internal InlineFormBoolField(Action<ChildBase, bool, bool> onChanged, InlineFormGenerator generator, ResourceProvider resources)
            : base(onChanged, generator, resources)
        {
            // New boolean fields start enabled.
            this.IsEnabled = true;
        }

        public string Unit { get; set; }

        internal override void CreateXml(StringBuilder xml)
        {
            // The format string already ends with "\n", and AppendLine adds another line break, so
            // each element is followed by an empty line.
            xml.AppendFormat(
                CultureInfo.InvariantCulture,
                "<Bool Value=\"{0}\" Label=\"{1}\" Unit=\"{2}\" Key=\"{3}\" EnableInput=\"{4}\" Visible=\"{5}\" LockConditionResourceKey=\"{6}\"/>\n",
                this.GetCurrentValue(),
                XmlWriteHelper.EscapeXmlCharacters(this.GetTranslation(this.Label)),
                XmlWriteHelper.EscapeXmlCharacters(this.GetTranslation(this.Unit)),
                XmlWriteHelper.EscapeXmlCharacters(this.Key),
                XmlWriteHelper.Convert(this.IsEnabled),
                XmlWriteHelper.Convert(this.IsVisible),
                XmlWriteHelper.EscapeXmlCharacters(this.DisabledHelpTextKey));
            xml.AppendLine();
        }

        internal override string GetCurrentValue()
        {
            return XmlWriteHelper.Convert(this.Value);
        }

        /// <summary>
        /// bool.Parse ignores case and surrounding whitespace. Other text, such as "1", throws
        /// FormatException.
        /// </summary>
        protected override bool Convert(string value)
        {
            return bool.Parse(value);
        }

        protected override bool IsEqual(bool value1, bool value2)
        {
            return value1 == value2;
        }
    }
}
