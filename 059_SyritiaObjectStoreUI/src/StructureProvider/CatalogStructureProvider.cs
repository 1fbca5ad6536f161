using Syritia.ObjectStore.Model;

namespace Syritia.ObjectStoreUI.StructureProvider
{
    /// <summary>
    /// Default provider of the catalog view: the repository tree of a catalog, whose objects can be renamed
    /// only while the catalog is writable.
    /// </summary>
    public class CatalogStructureProvider : RepositoryStructureProvider
    {
        public override bool CanRename(IObject nodeObj)
        {
            return nodeObj != null && !nodeObj.Root.ReadOnly;
        }
    }
}
