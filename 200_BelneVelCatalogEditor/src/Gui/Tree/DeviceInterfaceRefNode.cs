/*
 * Shows a reference to a device interface as a tree node with its own icon. Unlike the device
 * interface node, its constructor adds no children. Its name reads and writes the DisplayName of
 * the referenced interface, so renaming this node renames the interface object itself.
 */
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Device;
using Syritia.ObjectStoreUI.StructureProvider;
using BelneVel.CatalogEditor.ObjectStoreLogic;
using BelneVel.CatalogEditor.Properties;

namespace BelneVel.CatalogEditor.Gui.Tree
{
    // ReSharper disable once ClassNeverInstantiated.Global
    internal class DeviceInterfaceRefNode : AbstractTreeItemNode
    {
        private IDeviceInterface deviceInterface;

        public DeviceInterfaceRefNode(IStructureProvider provider, IDragNDropHelper dragNDropHelper, IDeviceInterface deviceInterface)
            : base(provider, dragNDropHelper, deviceInterface)
        {
            this.deviceInterface = deviceInterface;
        }

        public override object Object => this.deviceInterface;

        

        public override string DisplayName
        {
            get
            {
                return this.deviceInterface.DisplayName;
            }
            set
            {
                this.deviceInterface.DisplayName = value;
            }
        }

        public override object Image => Resources.TreeDeviceInterfaceRef;

        public override string ImageName => "DeviceInterfaceRef";
    }
}
