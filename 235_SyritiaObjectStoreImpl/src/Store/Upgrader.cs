using System;
using Syritia.Internal.ObjectStore.Model;

namespace Syritia.ObjectStore.DomainObjects
{
	/// <summary>
	/// Default upgrader of the configuration: opens a file of an older version as it is and saves it again,
	/// which writes it in the current version.
	/// </summary>
	public class Upgrader : IUpgrader
	{
		public void Upgrade(IObjectStore objectStore, Version solutionVersion, string fileName, string serverPath)
		{
			var solution = objectStore.Solution as Solution ?? throw new NotSupportedException("The store cannot be upgraded by this upgrader.");
			solution.Open(fileName, true);
			solution.Save();
		}
	}
}
