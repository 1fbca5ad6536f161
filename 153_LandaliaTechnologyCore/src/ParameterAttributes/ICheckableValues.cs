using System;
using System.Collections.Generic;

namespace Landalia.TechnologyCore.ParameterAttributes
{
	/// <summary>
	/// Each value is checked on its own; ValueConversionHandler folds the checked set into one
	/// parameter value.
	/// </summary>
	public interface ICheckableValues : IParameterAttribute
	{
		/// <summary>
		/// Gets or sets the values that can be enabled or disabled independently.
		/// </summary>
		/// <value>The values.</value>
		IList<CheckableValue> Values { get; set; }

		/// <summary>
		/// Gets or sets a function that can be used to convert the set of values into one value.
		/// </summary>
		/// <value>The value conversion handler.</value>
		Func<IEnumerable<CheckableValue>, object> ValueConversionHandler { get; set; }
	}
}
