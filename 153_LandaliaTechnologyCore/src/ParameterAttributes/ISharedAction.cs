using System;

namespace Landalia.TechnologyCore.ParameterAttributes
{
	/// <summary>
	/// An action shared by a group or category, built by ISharedActionBuilder; Identifier tells
	/// actions apart, Action receives the context.
	/// </summary>
	public interface ISharedAction
	{
		/// <summary>
		/// Gets the callback of the action.
		/// </summary>
		Action<IActionContext> Action { get; }

		/// <summary>
		/// Gets the icon information.
		/// </summary>
		/// <value>The icon.</value>
		string Icon { get; }

		/// <summary>
		/// Gets the identifier of the action.
		/// </summary>
		/// <value>The identifier.</value>
		string Identifier { get; }

		/// <summary>
		/// Gets the name of the action.
		/// </summary>
		/// <value>The name.</value>
		string Name { get; }
	}
}
