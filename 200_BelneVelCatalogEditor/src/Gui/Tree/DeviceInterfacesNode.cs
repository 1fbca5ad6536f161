/*
 * Presents the device interfaces of an active device as a folder node with a fixed name. When
 * attached to its tag, it rebinds to the DeviceInterfaces list of the owning device, subscribes to
 * it and rebuilds the children. Detaching unsubscribes. Only item additions and deletions trigger
 * a rebuild, which a shared static helper performs. Drops go to the drag-and-drop helper, with the
 * owning device as the target.
 */
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Device;
using System.ComponentModel;
using Syritia.ObjectStoreUI.StructureProvider;
using BelneVel.CatalogEditor.ObjectStoreLogic;
using BelneVel.CatalogEditor.Properties;
using System.Windows.Forms;

namespace BelneVel.CatalogEditor.Gui.Tree
{
    // ReSharper disable once ClassNeverInstantiated.Global
    internal class DeviceInterfacesNode : AbstractTreeItemNode
    {
        private IDomainObjectList<IDeviceInterface> deviceInterfaces;

        public DeviceInterfacesNode(IStructureProvider provider, IDragNDropHelper dragNDropHelper, IDomainObjectList<IDeviceInterface> item)
            : base(provider, dragNDropHelper, null)
        {
            this.deviceInterfaces = item;
            this.UpdateInnerList();
        }

        public override object Object => this.deviceInterfaces;

        public override object Parent => this.deviceInterfaces.Context;

        public override string DisplayName => Resources.TxtFolderDeviceInterfaces;

        public override object Image => Resources.TreeFolderDeviceInterfaces;

        public override string ImageName => "DeviceInterfaces";

        public override bool AllowRename => false;

        

        protected override void UpdateInnerList()
        {
            // Passes this node, its child list, the source list and the base OnListChanged
            // callback to the shared helper that fills the children.
            TreeStatics.UpdateInnerListOfDeviceInterfaces(this, this.innerList, this.deviceInterfaces, base.OnListChanged);
        }

        public override bool CanAdd(IDataObject dataObject, int index)
        {
            return this.dragNDropHelper.CanDrop(dataObject, this.Parent as IDomainObject);
        }

        public override void Add(IDataObject dataObject, int index)
        {
            this.dragNDropHelper.CreateObject(dataObject, this.Parent as IDomainObject);
        }

        protected override void OnAssignedToTag()
        {
            // Requires the list's context to be an IActiveDevice. Otherwise the as cast yields
            // null and reading DeviceInterfaces on this line throws.
            this.deviceInterfaces = (this.deviceInterfaces.Context as IActiveDevice).DeviceInterfaces;
            this.deviceInterfaces.ListChanged += this.OnDeviceInterfacesListChanged;
            this.UpdateInnerList();
        }

        protected override void OnUnassignedFromTag()
        {
            this.deviceInterfaces.ListChanged -= this.OnDeviceInterfacesListChanged;
        }

        private void OnDeviceInterfacesListChanged(object sender, ListChangedEventArgs e)
        {
            // Item changes, moves and resets are ignored here. The children change only when an
            // item is added or deleted.
            if (e.ListChangedType == ListChangedType.ItemAdded || e.ListChangedType == ListChangedType.ItemDeleted)
            {
                this.UpdateInnerList();
            }
        }
    }
}
