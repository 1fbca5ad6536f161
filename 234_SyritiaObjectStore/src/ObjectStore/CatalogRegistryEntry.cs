/*
 * Immutable record of one registered catalog: its name, file name, version and two flags,
 * automatic update and load on new solution. The constructor stores all values as given, without
 * checks.
 */
using System;

namespace Syritia.ObjectStore
{
	/// <summary>
	/// One registered catalog file.
	/// </summary>
	public class CatalogRegistryEntry
	{
		public CatalogRegistryEntry(string name, string filename, Version version, bool automaticUpdate, bool loadOnNewSolution)
		{
			this.Name = name;
			this.Filename = filename;
			this.Version = version;
			this.AutomaticUpdate = automaticUpdate;
			this.LoadOnNewSolution = loadOnNewSolution;
		}

		public string Name { get; }
		public string Filename { get; }
		public Version Version { get; }
		public bool AutomaticUpdate { get; }
		public bool LoadOnNewSolution { get; }
	}
}
