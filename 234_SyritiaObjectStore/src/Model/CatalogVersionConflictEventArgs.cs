using System;
using System.ComponentModel;

namespace Syritia.ObjectStore.Model
{
	/// <summary>
	/// Raised when a catalog file's version differs from the platform's; cancelling refuses the open.
	/// </summary>
	public class CatalogVersionConflictEventArgs : CancelEventArgs
	{
		public CatalogVersionConflictEventArgs(string name, Version currentVersion, Version expectedVersion)
		{
			this.Name = name;
			this.CurrentVersion = currentVersion;
			this.ExpectedVersion = expectedVersion;
		}

		public string Name { get; }
		public Version CurrentVersion { get; }
		public Version ExpectedVersion { get; }
	}
}
