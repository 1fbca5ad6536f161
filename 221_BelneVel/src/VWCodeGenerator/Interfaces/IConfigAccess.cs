using System.Collections.Generic;
using BelneVel.VWCodeGenerator.KrlParser;

namespace BelneVel.VWCodeGenerator.Interfaces
{
	/// <summary>
	/// Provides access to the knowledge within a user config owned by a technology package
	/// </summary>
	public interface IConfigAccess
	{
		/// <summary>
		/// Gets a dictionary with information about the parent/child and additional
		/// properties of the structure.
		/// </summary>
		Dictionary<string, string> ConfigStructureString { get; }

		/// <summary>
		/// Gets a dictionary with the additional settings.
		/// </summary>
		Dictionary<string, string> AdditionalSettings { get; }

		/// <summary>
		/// Gets the configuration of the parsed user config container object.
		/// </summary>
		StructArrayParser CurrentConfig { get; }
	}
}
