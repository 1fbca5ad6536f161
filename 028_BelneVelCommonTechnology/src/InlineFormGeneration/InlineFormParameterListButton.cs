using System;
using System.Text;
using BelneVel.Common.Technology.TechHandler2;

namespace BelneVel.Common.Technology.InlineFormGeneration
{
	/// <summary>
	/// Creates a button element,which opens a parameter list.
	/// </summary>
	public class InlineFormParameterListButton : ChangingChildBase<string>
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="InlineFormParameterListButton"/> class.
		/// </summary>
		/// <param name="onClosing">The event, which occures when the a parameterist-window with this element is closed.</param>
		/// <param name="onChanged">Delegate, which handles the change of the value.</param>
		/// <param name="resources">ResourceProvider, used to translate texts.</param>
		/// <param name="generator">The InlineFormeGeneration, which accesses this object.</param>
		internal InlineFormParameterListButton(Action onClosing, Action<ChildBase, string, string> onChanged, ResourceProvider resources, InlineFormGenerator generator)
			: base(onChanged, generator, resources)
		{
			// Called when a parameter list window holding this element closes.
			OnClosing = onClosing;
			// int.MaxValue is written into the MaxLength attribute, so by default the displayed
			// length has no practical limit.
			MaxLength = int.MaxValue;
			// Each button owns its own list, and the list's generated key becomes ParamListHandle
			// in the XML.
			ParameterList = new InlineFormParameterList(resources, generator);
		}

		#endregion Constructor

		#region Public Properties

		/// <summary>
		/// Gets or sets the Displayed MaximalSize in charactes, which should not be exceeded (XML-attribute: MaxLength).
		/// </summary>
		public int MaxLength
		{
			get;
			set;
		}

		/// <summary>
		/// gets or sets the parameter class.
		/// </summary>
		public InlineFormParameterList ParameterList
		{
			get;
			private set;
		}

		#endregion Public Properties

		#region Properties

		internal Action OnClosing
		{
			get;
			private set;
		}

		#endregion Properties

		#region Methods

		internal override string GetCurrentValue()
		{
			return Value;
		}

		internal override void CreateXml(StringBuilder xml)
		{
			// Placeholders are numbered out of order, with Label as {7} and EnableInput as {5};
			// keep the argument order matching the indices when editing. Every string argument is
			// escaped, numbers and flags are not.
			xml.AppendFormat(@"<ParamList Value=""{0}"" Label=""{7}""  ParamListHandle=""{1}"" EnableInput=""{5}"" MaxLength=""{2}"" Key=""{3}"" Visible=""{4}"" LockConditionResourceKey=""{6}""/>",
				XmlWriteHelper.EscapeXmlCharacters(this.Value),
				XmlWriteHelper.EscapeXmlCharacters(this.ParameterList.Key),
				this.MaxLength,
				XmlWriteHelper.EscapeXmlCharacters(this.Key),
				XmlWriteHelper.Convert(this.IsVisible),
				XmlWriteHelper.Convert(this.IsEnabled),
				XmlWriteHelper.EscapeXmlCharacters(this.DisabledHelpTextKey),
				XmlWriteHelper.EscapeXmlCharacters(this.Label));
		}

		/// <summary>
		/// Converts a value of this child back to a string.
		/// </summary>
		/// <param name="value">Parameter used in conversion.</param>
		/// <returns>Convertes back into a string.</returns>
		protected override string Convert(string value)
		{
			// The value is already a string, so it passes through unchanged.
			return value;
		}

		/// <summary>
		/// This method is not used, because you can not compare a complex struct. In stead <see cref="ChildBase.OnChangedCore"/> is used.
		/// </summary>
		/// <param name="value1">First value compared.</param>
		/// <param name="value2">Second value compared.</param>
		/// <returns>Are both values equal?</returns>
		protected override bool IsEqual(string value1, string value2)
		{
			// Throws on every call, so any caller that compares values must never reach this type.
			throw new NotSupportedException("A parameter list button does not compare its values.");
		}

		#endregion Methods
	}
}
