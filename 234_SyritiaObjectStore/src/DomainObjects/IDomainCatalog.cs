/*
 * Catalog root of the domain model with a display name, a version and top-level folders.
 */
using System;

namespace Syritia.ObjectStore.DomainObjects
{
	public interface IDomainCatalog : IDomainRoot
	{
		string DisplayName { get; }
		Version Version { get; }
		IDomainObjectList<IDomainCatalogFolder> SubFolders { get; }
	}
}
