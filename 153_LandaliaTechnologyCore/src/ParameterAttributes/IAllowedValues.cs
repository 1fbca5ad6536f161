using System.Collections.Generic;

namespace Landalia.TechnologyCore.ParameterAttributes
{
	/// <summary>
	/// Values lists the possible values offered for the parameter; Clear, Add, Remove and SetValues
	/// change that list.
	/// </summary>
	public interface IAllowedValues : IParameterAttribute
	{
		/// <summary>
		/// Exposed as a mutable list; changes made directly bypass Add and Remove.
		/// </summary>
		IList<PossibleValue> Values { get; }

		/// <summary>
		/// Clears the allowed value in this instance.
		/// </summary>
		void Clear();

		/// <summary>
		/// Adds the specified allowed value.
		/// </summary>
		/// <param name="allowedValue">The allowed value to add.</param>
		/// <requirements>
		/// <r isRequired="false">UR_MV_PARAMETER_ALLOWEDVALUES_ADD</r>
		/// </requirements>
		void Add(PossibleValue allowedValue);

		/// <summary>
		/// Removes the specified allowed value.
		/// </summary>
		/// <param name="allowedValue">The allowed value to remove.</param>
		/// <requirements>
		/// <r isRequired="false">UR_MV_PARAMETER_ALLOWEDVALUES_REMOVE</r>
		/// </requirements>
		void Remove(PossibleValue allowedValue);

		/// <summary>
		/// Sets the allowed values.
		/// </summary>
		/// <param name="allowedValues">The allowed values to set.</param>
		/// <requirements>
		/// <r isRequired="false">UR_MV_PARAMETER_ALLOWEDVALUES_SET</r>
		/// </requirements>
		void SetValues(IEnumerable<PossibleValue> allowedValues);
	}
}
