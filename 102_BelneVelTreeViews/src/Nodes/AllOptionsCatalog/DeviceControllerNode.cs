/*
 * Shows a device controller as a tree leaf labelled with its controller type, and exposes the
 * controller as the node's object. It can be dragged, but it accepts no adds, links or drops, and
 * its label cannot be renamed.
 */
using Syritia.ObjectStoreUI.StructureProvider;
using BelneVel.Atoms.Device;
using IDataObject = System.Windows.Forms.IDataObject;

namespace BelneVel.TreeViews.Nodes.AllOptionsCatalog
{
    internal class DeviceControllerNode : LandaliaTreeBaseNode
    {
        private readonly IDeviceController deviceController;
        
        public DeviceControllerNode(IStructureProvider provider, IDeviceController deviceController)
                                   : base(provider)
        {
            this.deviceController = deviceController;
        }

        public override string DisplayName
        {
            get
            {
                // The label is the controller type rather than a per-instance name, so two
                // controllers of one type show the same text.
                return deviceController.ControllerType;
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
                return deviceController;
            }
        }

        public override bool CanMove(IDataObject dataObject, int index)
        {
            return true;
        }

        public override bool CanAdd(IDataObject dataObject, int index)
        {
            return false;
        }

        public override bool CanLink(IDataObject dataObject, int index)
        {
            return false;
        }
    }
}
