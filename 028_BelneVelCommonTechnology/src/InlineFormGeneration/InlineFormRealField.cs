using System;
using System.Globalization;
using System.Text;
using BelneVel.Common.Technology.TechHandler2;

namespace BelneVel.Common.Technology.InlineFormGeneration
{
	/// <summary>
	/// This class represents the element 'Float' of the inlineform.
	/// </summary>
	public class InlineFormRealField : ChangingChildBase<double>
	{
		#region Constructors and Destructors

		internal InlineFormRealField(
			Action<ChildBase, double, double> onChanged,
			InlineFormGenerator generator, ResourceProvider resources)
			: base(onChanged, generator, resources)
		{
			// Enabled and slider shown by default until the caller overrides them.
			this.IsEnabled = true;
			this.IsSliderEnabled = true;
		}

		#endregion Constructors and Destructors

		#region Public Properties

		/// <summary>
		/// Gets or sets a value indicating whether the slider should be used or not.
		/// </summary>
		public bool IsSliderEnabled
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the maximum value that is allowed to be set.
		/// </summary>
		public double Max
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the minimum value that is allowed to be set.
		/// </summary>
		public double Min
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the increment or decrement, which is done when clicking the small arrows of the user interface.
		/// </summary>
		public double Step
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the unit of the value (what does the numbers mean: Newton, Kilogram, Meter/Second).
		/// </summary>
		public string Unit
		{
			get;
			set;
		}

		#endregion Public Properties

		#region Methods

		internal override string GetCurrentValue()
		{
			return XmlWriteHelper.Convert(this.Value);
		}

		internal override void CreateXml(StringBuilder xml)
		{
			// The invariant culture keeps decimal points as dots; Unit and Label are translated
			// before escaping, and the Key is not translated.
			xml.AppendFormat(CultureInfo.InvariantCulture, "<Float Min=\"{0}\" Value=\"{1}\" Max=\"{2}\" Step=\"{3}\" Unit=\"{4}\" Label=\"{5}\" Key=\"{6}\" EnableInput=\"{7}\" Slider=\"{8}\" Visible=\"{9}\"  LockConditionResourceKey=\"{10}\"/>\n",
				 XmlWriteHelper.Convert(this.Min),
				 XmlWriteHelper.Convert(this.Value),
				 XmlWriteHelper.Convert(this.Max),
				 XmlWriteHelper.Convert(this.Step),
				 XmlWriteHelper.EscapeXmlCharacters(this.GetTranslation(this.Unit)),
				 XmlWriteHelper.EscapeXmlCharacters(this.GetTranslation(this.Label)),
				 XmlWriteHelper.EscapeXmlCharacters(this.Key),
				 XmlWriteHelper.Convert(this.IsEnabled),
				 XmlWriteHelper.Convert(this.IsSliderEnabled),
				 XmlWriteHelper.Convert(this.IsVisible),
				 XmlWriteHelper.EscapeXmlCharacters(this.DisabledHelpTextKey));
			xml.AppendLine();
		}

		/// <summary>
		/// Converts a string to a double.
		/// </summary>
		/// <param name="value">Parameter used in conversion.</param>
		/// <returns>Converted double.</returns>
		protected override double Convert(string value)
		{
			// Parses with the invariant culture, the same culture used when writing, so "1.5"
			// reads back as 1.5 on any system locale. Bad text throws FormatException.
			return double.Parse(value, CultureInfo.InvariantCulture);
		}

		protected override bool IsEqual(double value1, double value2)
		{
			// Throws on every call, so no caller may compare real values through this method.
			throw new NotSupportedException("A real field does not compare its values.");
		}

		#endregion Methods
	}
}
