/*
 * Models an integer input field that holds its value as an int. It writes itself as a Number XML
 * element with range, step, unit, slider and visibility attributes, and converts between its value
 * and text using the invariant culture.
 */
using System;
using System.Globalization;
using System.Text;
using BelneVel.Common.Technology.TechHandler2;

namespace BelneVel.Common.Technology.InlineFormGeneration
{
    public class InlineFormIntField : ChangingChildBase<int>
    {
        internal InlineFormIntField(Action<ChildBase, int, int> onChanged, InlineFormGenerator generator, ResourceProvider resources) 
            : base(onChanged, generator, resources)
        {
            // Both the field and its slider start enabled. Min, Max and Step are not set here, so
            // each stays 0 until a caller assigns it.
            IsEnabled = true;
            IsSliderEnabled = true;
        }

        public bool IsSliderEnabled { get; set; }

        public int Max { get; set; }

        public int Min { get; set; }

        public int Step { get; set; }

        public string Unit { get; set; }

        internal override void CreateXml(StringBuilder xml)
        {
            // Unit and Label pass through GetTranslation before escaping. Min, Max and Step are
            // written as raw numbers.
            xml.AppendFormat(@"<Number Min=""{0}"" Value=""{1}"" Max=""{2}"" Step=""{3}"" Unit=""{4}"" Label=""{5}"" Key=""{6}"" EnableInput=""{7}"" Slider=""{8}"" Visible=""{9}"" LockConditionResourceKey=""{10}""/>",
                Min,
                XmlWriteHelper.EscapeXmlCharacters(GetCurrentValue()),
                Max,
                Step,
                XmlWriteHelper.EscapeXmlCharacters(GetTranslation(Unit)),
                XmlWriteHelper.EscapeXmlCharacters(GetTranslation(Label)),
                XmlWriteHelper.EscapeXmlCharacters(Key),
                XmlWriteHelper.Convert(IsEnabled),
                XmlWriteHelper.Convert(IsSliderEnabled),
                XmlWriteHelper.Convert(IsVisible),
                XmlWriteHelper.EscapeXmlCharacters(this.DisabledHelpTextKey));

                xml.AppendLine();
        }

        internal override string GetCurrentValue()
        {
            // The invariant culture writes -1500 as "-1500", with no group separators.
            return Value.ToString(CultureInfo.InvariantCulture);
        }

        protected override int Convert(string value)
        {
            // Text that is not an integer throws FormatException, and a value outside the int
            // range throws OverflowException.
            return int.Parse(value, CultureInfo.InvariantCulture);
        }

        protected override bool IsEqual(int value1, int value2)
        {
            return value1 == value2;
        }
    }
}
