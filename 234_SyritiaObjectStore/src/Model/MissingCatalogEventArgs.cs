using System.ComponentModel;

namespace Syritia.ObjectStore.Model
{
	/// <summary>
	/// A catalog the solution uses was not found; a handler may name another path or cancel.
	/// </summary>
	public class MissingCatalogEventArgs : CancelEventArgs
	{
		public MissingCatalogEventArgs(string catalogName, string catalogPath)
		{
			this.CatalogName = catalogName;
			this.CatalogPath = catalogPath;
		}

		public string CatalogName { get; }
		public string CatalogPath { get; }
		public string AlternativeCatalogPath { get; set; }
	}
}
