/*
 * Named catalog folder that holds domain objects and nested subfolders.
 */
namespace Syritia.ObjectStore.DomainObjects
{
	public interface IDomainCatalogFolder : IDomainObject
	{
		string DisplayName { get; set; }
		IDomainObjectList<IDomainObject> Contents { get; }
		IDomainObjectList<IDomainCatalogFolder> SubFolders { get; }
	}
}
