/*
 * Shows one device interface as a renameable tree node with two fixed children: its Parameters
 * list and its Commands list. The constructor adds them once, in that order. The display name
 * reads from and writes to the device interface directly.
 */
using System.ComponentModel;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStoreUI.StructureProvider;
using BelneVel.CatalogEditor.ObjectStoreLogic;
using BelneVel.CatalogEditor.Properties;
using System.Windows.Forms;

namespace BelneVel.CatalogEditor.Gui.Tree
{
    // ReSharper disable once ClassNeverInstantiated.Global
    internal class DeviceInterfaceNode : AbstractTreeItemNode
    {
        private IDeviceInterface deviceInterface;

        public DeviceInterfaceNode(IStructureProvider provider, IDragNDropHelper dragNDropHelper, IDeviceInterface item)
            : base(provider, dragNDropHelper, item)
        {
            this.deviceInterface = item;
            // Parameters is added before Commands, which sets their order under this node.
            this.innerList.Add(item.Parameters);
            this.innerList.Add(item.Commands);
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

       
        public override string ImageName => "DeviceInterface";

        public override object Image => Resources.TreeDeviceInterface;
    }
}
