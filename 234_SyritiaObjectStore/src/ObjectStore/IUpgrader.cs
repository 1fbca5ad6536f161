using System;

namespace Syritia.ObjectStore
{
	/// <summary>
	/// Brings a solution file of an older version to the current one.
	/// </summary>
	public interface IUpgrader
	{
		void Upgrade(IObjectStore objectStore, Version solutionVersion, string fileName, string serverPath);
	}
}
