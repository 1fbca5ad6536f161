using System;

namespace Landalia.TechnologyCore.ParameterAttributes
{
	/// <summary>
	/// Defines an interface that is used to create a shared action.
	/// </summary>
	public interface ISharedActionBuilder
	{
		/// <summary>
		/// Builds this instance.
		/// </summary>
		ISharedAction Build();

		/// <summary>
		/// Action that is executed when the action is triggered.
		/// </summary>
		/// <param name="action">The action.</param>
		/// <returns>ISharedActionBuilder.</returns>
		ISharedActionBuilder WithAction(Action<IActionContext> action);

		/// <summary>
		/// Sets the icon.
		/// </summary>
		/// <param name="iconName">Name of the icon.</param>
		/// <returns>ISharedActionBuilder.</returns>
		ISharedActionBuilder WithIcon(string iconName);

		/// <summary>
		/// Sets the identifier.
		/// </summary>
		/// <param name="id">The identifier.</param>
		/// <returns>ISharedActionBuilder.</returns>
		ISharedActionBuilder WithIdentifier(string id);

		/// <summary>
		/// Sets the name.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <returns>ISharedActionBuilder.</returns>
		ISharedActionBuilder WithName(string name);
	}
}
