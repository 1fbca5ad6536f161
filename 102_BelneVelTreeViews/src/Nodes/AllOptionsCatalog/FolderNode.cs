/*
 * Shows a catalog folder with a fixed folder icon and the folder's display name. Like the catalog
 * node, it has the shared loader fill its children in the constructor, but it passes no package
 * archive path.
 */
using BelneVel.AtomsServices;
using Syritia.ObjectStore.Model;

namespace BelneVel.TreeViews.Nodes.AllOptionsCatalog
{
    internal sealed class FolderNode : LandaliaTreeBaseNode
    {
        private readonly IFolder folder;

        public FolderNode(CatalogNodesLoader loader, IFolder folder)
                            : base(loader.Provider)
        {
            this.folder = folder;
            loader.AddChildNodes(folder, InnerList);
        }

        public override string DisplayName
        {
            get
            {
                return folder.DisplayName;
            }
            set
            {
                // Not supported.
            }
        }

        public override object Image
        {
            get
            {
                return Resources.TreeFolderIcon;
            }
        }

        public override string ImageName
        {
            get
            {
                // A fixed key naming the folder icon, paired with the image returned above.
                return "Resources.TreeFolderIcon";
            }
        }

        public override object Object
        {
            get
            {
                return folder;
            }
        }
    }
}
