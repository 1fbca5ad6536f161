using System;

namespace Landalia.TechnologyCore.ParameterAttributes
{
	/// <summary>
	/// Callback receives the parameter that carries the action.
	/// </summary>
	public interface IActionDescription : IParameterAttribute
	{
		/// <summary>
		/// Gets or sets the callback for the action.
		/// </summary>
		/// <value>The callback.</value>
		Action<ICommandParameter> Callback { get; set; }
	}
}
