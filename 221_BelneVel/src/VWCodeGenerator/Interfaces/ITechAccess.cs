using System.Collections.Generic;

namespace BelneVel.VWCodeGenerator.Interfaces
{
	/// <summary>
	/// Exposes the service for each technology package.
	/// </summary>
	public interface ITechAccess
	{
		/// <summary>
		/// Gets all available configuration accesses. The key is the plugin name.
		/// </summary>
		Dictionary<string, IConfigAccess> GetConfigAccesses { get; }

		/// <summary>
		/// Adds an access to the collection of all availables accesses.
		/// </summary>
		/// <param name="key">The key to search for.</param>
		/// <param name="configAccess">The Config access to add.</param>
		void AddAccess(string key, IConfigAccess configAccess);
	}
}
