using System;

namespace Syritia.ObjectStore.Model
{
	/// <summary>
	/// The type (name and version) of a module.
	/// </summary>
	public interface IModuleType
	{
		string Name { get; }
		Version Version { get; }
	}
}
