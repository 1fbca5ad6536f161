/*
 * Models a free-text input field that holds a string. It writes itself as a Free XML element with
 * its value, translated label and unit, key, input pattern, maximum length and enabled and visible
 * flags. Text is stored as given, and values are compared exactly.
 */
using System;
using System.Text;
using BelneVel.Common.Technology.TechHandler2;

namespace BelneVel.Common.Technology.InlineFormGeneration
{
    public class InlineFormTextField : ChangingChildBase<string>
    {
        internal InlineFormTextField(Action<ChildBase, string, string> onChanged, InlineFormGenerator generator, ResourceProvider resources) 
            : base(onChanged, generator, resources)
        {
            // Unless a caller sets a limit, MaxLength is written as 2147483647.
            MaxLength = int.MaxValue;
        }

        public string InputPattern { get; set; }

        public int MaxLength { get; set; }

        public string Unit { get; set; }

        internal override void CreateXml(StringBuilder xml)
        {
            xml.AppendFormat(@"<Free Value=""{0}"" Label=""{1}"" Key=""{2}"" EnableInput=""{3}"" InputPattern=""{4}"" MaxLength=""{5}"" Unit=""{6}"" Visible=""{7}"" LockConditionResourceKey=""{8}""/>",
                XmlWriteHelper.EscapeXmlCharacters(Value),
                XmlWriteHelper.EscapeXmlCharacters(GetTranslation(Label)),
                XmlWriteHelper.EscapeXmlCharacters(Key),
                XmlWriteHelper.Convert(IsEnabled),
                XmlWriteHelper.EscapeXmlCharacters(InputPattern),
                MaxLength,
                XmlWriteHelper.EscapeXmlCharacters(GetTranslation(Unit)),
                XmlWriteHelper.Convert(IsVisible),
                XmlWriteHelper.EscapeXmlCharacters(this.DisabledHelpTextKey));

            xml.AppendLine();
        }

        internal override string GetCurrentValue()
        {
            return Value;
        }

        protected override string Convert(string value)
        {
            // Text needs no parsing, so the incoming string becomes the value unchanged.
            return value;
        }

        protected override bool IsEqual(string value1, string value2)
        {
            // The ordinal comparison treats "abc" and "ABC" as different, whatever the current
            // culture.
            return string.Equals(value1, value2, StringComparison.Ordinal);
        }
    }
}
