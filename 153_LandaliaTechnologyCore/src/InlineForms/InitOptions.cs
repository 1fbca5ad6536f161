using System;

namespace Landalia.TechnologyCore.InlineForms
{
	/// <summary>
	/// Options for initializing an inline form.
	/// </summary>
	[Flags]
	public enum InitOptions
	{
		/// <summary>
		/// Flags enum: combine values with bitwise OR; None is zero.
		/// </summary>
		None = 0,
		ThrowOnMissingParameter = 1
	}
}
