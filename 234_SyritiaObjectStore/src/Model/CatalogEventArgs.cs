/*
 * Event data for a catalog; CatalogName is null when Catalog is null.
 */
using System;

namespace Syritia.ObjectStore.Model
{
	public class CatalogEventArgs : EventArgs
	{
		public CatalogEventArgs(ICatalog catalog)
		{
			this.Catalog = catalog;
		}

		public ICatalog Catalog { get; }
		public string CatalogName => this.Catalog?.Name;
	}
}
