using System.ComponentModel;

namespace Landalia.TechnologyCore.ParameterAttributes
{
	/// <summary>
	/// Defines an interface for parameter display names.
	/// </summary>
	public interface IDisplayNameAttribute : IParameterAttribute
	{
		/// <summary>
		/// Gets or sets the name resolver.
		/// </summary>
		/// <value>The name resolver.</value>
		new IDisplayNameResolver NameResolver { get; set; }

		/// <summary>
		/// Gets the display name.
		/// </summary>
		/// <value>The display name.</value>
		string DisplayName { get; }
	}
}
