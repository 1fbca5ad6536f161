/*
 * Shows one option-package catalog in the tree, labelled with its name and version. The shared
 * loader builds its children at once in the constructor and is also given the path of the package
 * archive belonging to the catalog. The node cannot be moved and accepts no drops.
 */
using System.Windows.Forms;
using Syritia.ObjectStore.Model;
using BelneVel.AtomsServices;

namespace BelneVel.TreeViews.Nodes.AllOptionsCatalog
{
    internal sealed class CatalogNode : LandaliaTreeBaseNode
    {
        private readonly ICatalog catalog;

        public CatalogNode(CatalogNodesLoader loader, ICatalog catalog, string kopFilePath)
                                : base(loader.Provider)
        {
            this.catalog = catalog;
            // Fills InnerList right away, so the whole subtree under this catalog exists as soon
            // as the node is created.
            loader.AddChildNodes(catalog, InnerList, kopFilePath);
        }

        public override string DisplayName
        {
            get
            {
                // Version shown with three parts, e.g. "Name (V1.2.3)"; with two parts if the
                // version has no build part.
                return catalog.Name + " (V" + catalog.Version.ToString(catalog.Version.Build < 0 ? 2 : 3) + ")";
            }
            set
            {
                // Not supported.
            }
        }

        public override object Object
        {
            get
            {
                return catalog;
            }
        }

        public override bool CanAdd(IDataObject dataObject, int index)
        {
            return false;
        }

        public override bool CanLink(IDataObject dataObject, int index)
        {
            return false;
        }

        public override bool CanMove(IDataObject dataObject, int index)
        {
            return false;
        }
    }
}
