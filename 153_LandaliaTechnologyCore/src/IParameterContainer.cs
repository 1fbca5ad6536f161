using System;
using System.Collections.Generic;

namespace Landalia.TechnologyCore
{
	/// <summary>
	/// Defines a method for managing parameters.
	/// </summary>
	public interface IParameterContainer
	{
		/// <summary>
		/// Occurs when a parameter value was changed.
		/// </summary>
		event EventHandler<ParameterChangedEventArgs> ParameterChanged;

		/// <summary>
		/// Occurs when a parameter was added.
		/// </summary>
		event EventHandler<ParameterEventArgs> ParameterAdded;

		/// <summary>
		/// Occurs when a parameter was removed.
		/// </summary>
		event EventHandler<ParameterEventArgs> ParameterRemoved;

		/// <summary>
		/// Occurs when an attribute value was changed.
		/// </summary>
		event EventHandler<AttributeChangedEventArgs> AttributeChanged;

		/// <summary>
		/// Gets or sets a value indicating whether the events should be raised.
		/// </summary>
		bool EnableRaisingEvents { get; set; }

		/// <summary>
		/// Gets the character that is used to separate the parameter segments.
		/// </summary>
		string NameSeparator { get; }

		/// <summary>
		/// Gets the parameters.
		/// </summary>
		IEnumerable<ICommandParameter> Parameters { get; }

		/// <summary>
		/// Adds a parameter.
		/// </summary>
		/// <param name="parameter">The parameter.</param>
		void AddParameter(ICommandParameter parameter);

		/// <summary>
		/// Gets a value indicating whether this container can add a parameter.
		/// </summary>
		/// <returns> <c>true</c> if this container can add a parameter; otherwise, <c>false</c>.</returns>
		bool CanAddParameter();

		/// <summary>
		/// Gets a value indicating whether this container can remove any parameter.
		/// </summary>
		/// <returns> <c>true</c> if this container can remove any parameter; otherwise, <c>false</c>.</returns>
		bool CanRemoveParameter();

		/// <summary>
		/// Gets a value indicating whether a parameter with a name can be removed.
		/// </summary>
		/// <param name="name">The name of the parameter.</param>
		/// <returns> <c>true</c> if a parameter can be removed; otherwise, <c>false</c>.</returns>
		bool CanRemoveParameter (string name);

		/// <summary>
		/// Determines whether a parameter with a name exists.
		/// </summary>
		/// <param name="name">The parameter name.</param>
		/// <returns> <c>true</c> if a parameter with the specified name exists; otherwise <c>false</c>.</returns>
		/// <requirements>
		/// <r isRequired="false">UR_MV_PARAMETER_GET_PARAMETER</r>
		/// </requirements>
		bool ContainsParameter(string name);

		/// <summary>
		/// Gets a parameter with a name.
		/// </summary>
		/// <param name="name">The parameter name.</param>
		/// <returns>The found parameter or <c>null</c>.</returns>
		/// <requirements>
		/// <r isRequired="false">UR_MV_PARAMETER_GET_PARAMETER</r>
		/// </requirements>
		ICommandParameter GetParameter(string name);

		/// <summary>
		/// Gets - and optionally creates - a parameter with a name.
		/// </summary>
		/// <param name="name">The parameter name.</param>
		/// <param name="allowCreateGroups">
		/// if set to <c>true</c> a group will be created if a parameter cannot be found.
		/// </param>
		/// <returns>The found or created parameter.</returns>
		/// <requirements>
		/// <r isRequired="false">UR_MV_PARAMETER_GET_PARAMETER</r>
		/// </requirements>
		ICommandParameter GetParameter(string name,  bool allowCreateGroups);

		/// <summary>
		/// Gets a parameter value.
		/// </summary>
		/// <typeparam name="T">The type of the parameter value.</typeparam>
		/// <param name="name">The name of the parameter.</param>
		/// <returns>The parameter value or a default value</returns>
		/// <requirements>
		/// <r isRequired="false">UR_MV_PARAMETER_GET_PARAMETER</r>
		/// </requirements>
		T GetParameterValue<T> (string name);

		/// <summary>
		/// Gets a parameter value with converting a default value or using a default value if the parameter cannot be found.
		/// </summary>
		/// <typeparam name="T">The type of the parameter value.</typeparam>
		/// <param name="name">The name of the parameter.</param>
		/// <param name="defaultValue">A function that can be used to convert a default value.</param>
		/// <returns>The parameter value or a default value</returns>
		/// <requirements>
		/// <r isRequired="false">UR_MV_PARAMETER_GET_PARAMETER</r>
		/// </requirements>
		T GetParameterValue<T> (string name, Func<ICommandParameter, T> defaultValue);

		/// <summary>
		/// Removes a parameter.
		/// </summary>
		/// <param name="name">The parameter name.</param>
		/// <requirements>
		/// <r isRequired="false">UR_MV_PARAMETER_GET_PARAMETER</r>
		/// </requirements>
		void RemoveParameter(string name);

		/// <summary>
		/// Removes a parameter.
		/// </summary>
		/// <param name="parameter">The parameter.</param>
		void RemoveParameter(ICommandParameter parameter);

		/// <summary>
		/// Sets a parameter value.
		/// </summary>
		/// <typeparam name="T">The target type of the parameter value.</typeparam>
		/// <param name="name">The name of the parameter.</param>
		/// <param name="value">The value to set.</param>
		/// <param name="ignoreMissingParameter">
		/// If <c>true</c>, the result depends only on the <see cref="ICommandParameter.SetValue(object)"/> result.
		/// If <c>false</c> parameters which cannot be found are implicitly created.
		/// </param>
		/// <returns>
		/// <c>true</c> if the parameter was not found or its value was successfully
		/// set by the parameter <see cref="ICommandParameter.SetValue(object)"/> method; otherwise <c>false</c>.
		/// </returns>
		/// <requirements>
		/// <r isRequired="false">UR_MV_PARAMETER_GET_PARAMETER</r>
		/// </requirements>
		bool SetParameterValue<T>(string name, T value, bool ignoreMissingParameter);

		/// <summary>
		/// Sets a parameter value.
		/// </summary>
		/// <typeparam name="T">The target type of the parameter value.</typeparam>
		/// <param name="name">The name of the parameter.</param>
		/// <param name="value">The value to set.</param>
		/// <returns>
		/// <c>true</c> if the parameter was found and its value was successfully
		/// set by the parameter <see cref="ICommandParameter.SetValue(object)"/> method; otherwise <c>false</c>.
		/// </returns>
		/// <requirements>
		/// <r isRequired="false">UR_MV_PARAMETER_GET_PARAMETER</r>
		/// </requirements>
		bool SetParameterValue<T>(string name, T value);
	}
}
