/*
 * Keeps a team's tree node and the team's device controllers in step when controllers are dropped
 * onto the node. Add and Move each re-check their own Can* predicate. They then resolve every
 * dropped descriptor through the clipboard manager and pass each controller to
 * AddControllerToTeam. A controller taken from the catalog is first added at the root node, and
 * whatever is then the single selected object is what gets assigned. Each child node's type
 * depends on whether its controller is out of date.
 */
namespace BelneVel.TreeViews.Nodes.HardwareView
{
    using Syritia.ObjectStore.DomainObjects;
    using Syritia.ObjectStoreUI.StructureProvider;
    using AFApplicationCore;
    using Atoms.Device;
    using AtomsServices.Commands;
    using AtomsServices.Commands.Implementation;
    using AtomsServices.ExtensionMethods;
    using AtomsServices.Interfaces;
    using System;
    using System.Windows.Forms;

    internal class RoboTeamNode : DomainObjectsListNode
    {
        public RoboTeamNode(IDomainObject domainObject, NodeObject parentNode, IDomainObjectList domainObjectsList)
             : base(domainObject, parentNode, domainObjectsList) { }

        public override void Add(IDataObject dataObject, int index)
        {
            // Checking again here means a drop that CanAdd rejects does nothing, even when Add is
            // called without a prior check.
            if (!this.CanAdd(dataObject, index))
                return;

            foreach (var objectDescriptor in Provider.ObjectStore.ClipboardManager.GetDropData(dataObject))
            {
                var deviceController = Provider.ObjectStore.ClipboardManager.GetObject(objectDescriptor) as IDeviceController;
                if (deviceController != null)
                {
                    if (Provider.ObjectStore.DomainObjectManager.IsCatalogObject(deviceController))
                    {
                        // Adding the catalog item's drag data at the root node creates a project
                        // instance. The next line relies on that instance being the single
                        // selection; if the selection is not a controller, the cast gives null and
                        // AddControllerToTeam returns without assigning anything.
                        Provider.RootNode.Add(Provider.ObjectStore.ClipboardManager.GetDragData(deviceController), index);
                        deviceController = Provider.UIFramework.GetSingleSelectedObject() as IDeviceController;
                    }
                    this.AddControllerToTeam(deviceController);
                }
            }
        }

        public override bool CanAdd(IDataObject dataObject, int index)
        {
            foreach (var objectDescriptor in Provider.ObjectStore.ClipboardManager.GetDropData(dataObject))
            {
                var deviceController = Provider.ObjectStore.ClipboardManager.GetObject(objectDescriptor) as IDeviceController;
                // One dropped item that is not a controller rejects the whole drop.
                if (deviceController == null)
                    return false;
                if (Provider.ObjectStore.DomainObjectManager.IsProjectObject(deviceController))
                {
                    // A project controller that already belongs to a team is refused, while a
                    // catalog controller passes whatever its Team is.
                    if (deviceController.Team != null)
                        return false;
                }
            }

            return true;
        }

        public override bool CanCopy()
        {
            return false;
        }

        public override bool CanDelete()
        {
            return true;
        }

        /// <summary>
        /// Only project controllers can be moved here; one catalog item or one non-controller in
        /// the drop refuses all of it.
        /// </summary>
        public override bool CanMove(IDataObject dataObject, int index)
        {
            foreach (var objectDescriptor in Provider.ObjectStore.ClipboardManager.GetDropData(dataObject))
            {
                var deviceController = Provider.ObjectStore.ClipboardManager.GetObject(objectDescriptor) as IDeviceController;
                if (deviceController == null)
                    return false;
                if (Provider.ObjectStore.DomainObjectManager.IsCatalogObject(deviceController))
                    return false;
            }

            return true;
        }

        public override void Move(IDataObject dataObject, int index)
        {
            if (!this.CanMove(dataObject, index))
                return;

            foreach (var objectDescriptor in Provider.ObjectStore.ClipboardManager.GetDropData(dataObject))
            {
                // When the cast gives null, AddControllerToTeam's null guard skips that item.
                this.AddControllerToTeam(Provider.ObjectStore.ClipboardManager.GetObject(objectDescriptor) as IDeviceController);
            }
        }

        protected override NodeObject GetListItemNode(IDomainObject originalObject)
        {
            var deviceController = originalObject as IDeviceController;
            if (deviceController == null)
                return base.GetListItemNode(originalObject);

            NodeObject node;
            // Out-of-date controllers get OutOfDateControllerNode and the others get
            // DeviceControllerNode; objects that are not controllers fall back to the base node.
            if (deviceController.IsOutOfDate)
                node = new OutOfDateControllerNode(deviceController, this);
            else
                node = new DeviceControllerNode(deviceController, this);

            return node;
        }

        private void AddControllerToTeam(IDeviceController deviceController)
        {
            if (deviceController == null)
                return;
            try
            {
                // The command comes from the controller's own service. The target is this node's
                // object cast with as, so a non-team object is passed as null.
                deviceController.GetService<ICommandProvider>().GetCommand<IAddControllerToTeamCommand>().Execute(deviceController, this.Object as IRoboTeam);
            }
            catch (TooManyControllersException exeption)
            {
                switch (exeption.Reason)
                {
                    case TooManyControllersException.ExceptionReason.TeamOverflow:
                        Provider.Logger.AddWarning("TooManyControllersInTeam", exeption.MaxNrOfControllers);
                        break;
                    case TooManyControllersException.ExceptionReason.NetworkOverflow:
                        Provider.Logger.AddWarning("TooManyControllersInRobotsNetwork", exeption.MaxNrOfControllers);
                        break;
                }
                // Only team and network overflow log a warning, with the limit taken from the
                // exception. The rethrow still reaches the caller and stops the loop in Add or
                // Move.
                throw;
            }
        }
    }
}
