namespace BelneVel.Common.Technology.InlineFormGeneration.Attributes
{
	using System;

	/// <summary>
	/// This is used to print a boolean value as string in xml.
	/// True -> 'True'
	/// False -> 'False'
	/// </summary>
	public class BoolAttribute : Attribute
	{
		/// <summary>
		/// Stored as given; this type does no string conversion itself, it only exposes the flag.
		/// </summary>
		private readonly bool value;

		/// <summary>
		/// Initializes a new instance of the <see cref="BoolAttribute"/> class.
		/// </summary>
		/// <param name="value">If true, 'True' is returned, else 'False'</param>
		public BoolAttribute(bool value)
		{
			this.value = value;
		}

		/// <summary>
		/// Gets the value of this attribute.
		/// </summary>
		public bool Value
		{
			get { return this.value; }
		}
	}
}
