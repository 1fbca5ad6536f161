using System;

namespace Landalia.TechnologyCore.ParameterAttributes
{
	/// <summary>
	/// Bounds are IComparable, so they must match the value type to compare.
	/// </summary>
	public interface IValueRange : IParameterAttribute
	{
		/// <summary>
		/// Gets or sets the upper limit.
		/// </summary>
		/// <value>The upper limit.</value>
		IComparable Maximum { get; set; }

		/// <summary>
		/// Gets or sets the lower limit.
		/// </summary>
		/// <value>The lower limit.</value>
		IComparable Minimum { get; set; }
	}
}
