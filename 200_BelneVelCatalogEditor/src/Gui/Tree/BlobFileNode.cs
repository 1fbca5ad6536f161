/*
 * Shows a single blob file in the catalog tree with a fixed file icon and the image key "File".
 */
namespace BelneVel.CatalogEditor.Gui.Tree
{
    using Syritia.ObjectStoreUI.StructureProvider;
    using System.ComponentModel;
    using BelneVel.Atoms.Device;

    internal class BlobFileNode : TreeNodeGeneric<IBlobFile>
    {
        public BlobFileNode(IStructureProvider provider, ISite site, IBlobFile item)
            : base(provider, site, item)
        {
        }

        public override string ImageName
        {
            get
            {
                return "File";
            }
        }

        public override object Image
        {
            get
            {
                return Properties.Resources.TreeExternalFile;
            }
        }
    }
}
