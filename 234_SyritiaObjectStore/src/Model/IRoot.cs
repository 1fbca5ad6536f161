using System;

namespace Syritia.ObjectStore.Model
{
	/// <summary>
	/// The top folder of a project, catalog or lexicon.
	/// </summary>
	public interface IRoot : IFolder
	{
		bool ReadOnly { get; }
		bool IsReadOnly { get; }
		Version Version { get; set; }
		Syritia.ObjectStore.IObjectManager ObjectManager { get; }
	}
}
