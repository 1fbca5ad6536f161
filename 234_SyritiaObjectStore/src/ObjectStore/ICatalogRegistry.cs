using System;
using System.Collections.Generic;

namespace Syritia.ObjectStore
{
	/// <summary>
	/// The catalog files known to the application; those marked so are opened with every new solution.
	/// </summary>
	public interface ICatalogRegistry : IEnumerable<CatalogRegistryEntry>
	{
		CatalogRegistryEntry FindEntryByFilename(string fileName);
		CatalogRegistryEntry Register(string name, string fileName, Version version, bool automaticUpdate, bool loadOnNewSolution);
		void Unregister(CatalogRegistryEntry entry);
		void Save();
	}
}
