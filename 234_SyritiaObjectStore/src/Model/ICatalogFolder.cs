/*
 * Catalog folder that adds no members to IFolder.
 */
namespace Syritia.ObjectStore.Model
{
	public interface ICatalogFolder : IFolder
	{
	}
}
