using System;
using System.ComponentModel;

namespace Landalia.TechnologyCore.ParameterAttributes
{
	/// <summary>
	/// DisplayNameChanged signals a new DisplayName; IsReadonly tells whether the name may be
	/// edited.
	/// </summary>
	public interface IDisplayNameResolver
	{
		/// <summary>
		/// Occurs when the <see cref="DisplayName"/> has changed.
		/// </summary>
		event EventHandler DisplayNameChanged;

		/// <summary>
		/// Gets or sets the display name.
		/// </summary>
		/// <value>
		/// The display name.
		/// </value>
		string DisplayName { get; set; }

		/// <summary>
		/// Gets a value indicating whether the name is read-only.
		/// </summary>
		/// <value> <c>true</c> if the name is read-only; otherwise, <c>false</c>.</value>
		bool IsReadonly { get; }
	}
}
