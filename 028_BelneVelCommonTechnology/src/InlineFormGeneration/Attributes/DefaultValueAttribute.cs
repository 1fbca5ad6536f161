namespace BelneVel.Common.Technology.InlineFormGeneration.Attributes
{
	/// <summary>
	/// This class is used to set the default value of generic structure prperty in the parameter list.
	/// </summary>
	public class DefaultValueAttribute : ValueAttribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DefaultValueAttribute"/> class.
		/// </summary>
		/// <param name="value">Default value.</param>
		public DefaultValueAttribute(object value)
			: base(value)
		{
		}
	}
}
