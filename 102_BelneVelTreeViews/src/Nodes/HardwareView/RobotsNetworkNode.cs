/*
 * Manages a robots network's tree node, whose list children are teams and whose extra nodes are
 * the controllers held directly in the network. Add takes each dropped controller from one of two
 * sources. A catalog controller is first created at the root node and then taken from the
 * selection. A project controller is first taken out of its team. In both cases it is then
 * assigned through the controller's command provider. Move runs the base list move, then removes
 * each project controller from its old network and team and attaches it to this one. When a limit
 * is exceeded, a warning is logged and the exception is rethrown.
 */
namespace BelneVel.TreeViews.Nodes.HardwareView
{
    using Syritia.ObjectStore.DomainObjects;
    using Syritia.ObjectStore.Model;
    using Syritia.ObjectStoreUI.StructureProvider;
    using AFApplicationCore;
    using Atoms.Device;
    using AtomsServices.Commands;
    using AtomsServices.Commands.Implementation;
    using AtomsServices.ExtensionMethods;
    using AtomsServices.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    internal class RobotsNetworkNode : DomainObjectsListNode
    {
        /// <summary>
        /// Shared by every instance; GetFilterList returns this list itself, not a copy.
        /// </summary>
        private static readonly List<Type> FilterList = new List<Type>(new Type[] { typeof(IDeviceController), typeof(IRoboTeam) });


        public RobotsNetworkNode(IDomainObject domainObject, NodeObject parentNode, IDomainObjectList domainObjectsList)
             : base(domainObject, parentNode, domainObjectsList) { }

        public override void Add(IDataObject dataObject, int index)
        {
            if (!this.CanAdd(dataObject, index))
                return;

            foreach (var objectDescriptor in Provider.ObjectStore.ClipboardManager.GetDropData(dataObject))
            {
                var deviceController = Provider.ObjectStore.ClipboardManager.GetObject(objectDescriptor) as IDeviceController;
                if (deviceController != null)
                {
                    // if this object is a catalog object then get a drag data object with a copy of the object as children.
                    bool isCatalogObject = Provider.ObjectStore.DomainObjectManager.IsCatalogObject(deviceController);
                    if (isCatalogObject)
                    {
                        // A catalog controller is copied into the project at the root node. The
                        // new instance is then expected to be the single selected object; if it is
                        // not a controller, the cast gives null and no assignment happens.
                        Provider.RootNode.Add(Provider.ObjectStore.ClipboardManager.GetDragData(deviceController), index);
                        deviceController = Provider.UIFramework.GetSingleSelectedObject() as IDeviceController;
                    }
                    else
                    {
                        // A project controller is taken out of its team before it joins the
                        // network. If that fails, return ends the whole method, so the controllers
                        // dropped after it are not handled either.
                        var removeContoller = new RemoveControllerFromTeamCommand(Provider.ObjectStore) { DeviceController = deviceController };
                        removeContoller.Execute();
                        if (!removeContoller.Success)
                            return;
                    }
                    this.AddControllerToRobotsNetwork(deviceController);
                    // The node is refreshed once per added controller, not once per drop.
                    RefreshNode(true);
                }
            }
        }

        public override bool CanAdd(IDataObject dataObject, int index)
        {
            foreach (var objectDescriptor in Provider.ObjectStore.ClipboardManager.GetDropData(dataObject))
            {
                var deviceController = Provider.ObjectStore.ClipboardManager.GetObject(objectDescriptor) as IDeviceController;
                if (deviceController == null)
                    return false;
                // Matches RoboTeamNode.CanAdd: a non-controller refuses the drop, and so does a
                // project controller that already has a team.
                if (Provider.ObjectStore.DomainObjectManager.IsProjectObject(deviceController))
                {
                    // controller is already in a team
                    if (deviceController.Team != null)
                        return false;
                }
            }

            return true;
        }

        public override bool CanMove(IDataObject dataObject, int index)
        {
            foreach (var objectDescriptor in Provider.ObjectStore.ClipboardManager.GetDropData(dataObject))
            {
                var deviceController = Provider.ObjectStore.ClipboardManager.GetObject(objectDescriptor) as IDeviceController;
                if (deviceController == null)
                    return false;
                // Catalog items cannot be moved, only added, so one catalog controller in the drop
                // refuses all of it.
                if (Provider.ObjectStore.DomainObjectManager.IsCatalogObject(deviceController))
                    return false;
            }

            return true;
        }

        public override IList<Type> GetFilterList(object parentObject)
        {
            return FilterList;
        }

        public override void Move(IDataObject dataObject, int index)
        {
            if (!this.CanMove(dataObject, index))
                return;

            // The base move runs first over the whole drop, through MoveAllowed and
            // GetDomainObjectToMove, before each controller is reattached below.
            base.Move(dataObject, index);

            foreach (var objectDescriptor in Provider.ObjectStore.ClipboardManager.GetDropData(dataObject))
            {
                var deviceController = Provider.ObjectStore.ClipboardManager.GetObject(objectDescriptor) as IDeviceController;
                if (deviceController != null && Provider.ObjectStore.DomainObjectManager.IsProjectObject(deviceController))
                {
                    // The order is old network list, then team, then this network. This way the
                    // controller is never listed in two networks at once.
                    if (deviceController.Network != null)
                        deviceController.Network.Controllers.Remove(deviceController);
                    if (deviceController.Team != null)
                    {
                        var removeContoller = new RemoveControllerFromTeamCommand(Provider.ObjectStore) { DeviceController = deviceController };
                        removeContoller.Execute();
                        // The refresh depends on the team removal succeeding, but
                        // AddControllerToNetwork runs either way.
                        if (removeContoller.Success)
                            RefreshNode(true);
                    }
                    this.AddControllerToNetwork(deviceController);
                }
            }
        }

        private void AddControllerToNetwork(IDeviceController deviceController)
        {
            try
            {
                // Unlike AddControllerToRobotsNetwork, the command is built directly on the object
                // store. The hard cast throws InvalidCastException if Object is not a network.
                var addController = new AddControllerToRobotsNetworkCommand(Provider.ObjectStore);
                addController.Execute(deviceController, (IRobotsNetwork)this.Object);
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
                // The warning is logged and the exception rethrown, so one failing controller ends
                // the loop in Move.
                throw;
            }
        }


        protected override void AddPredefinedPostNodes()
        {
            // Every controller held directly in the network gets a DeviceControllerNode, whether
            // or not IsOutOfDate is set.
            foreach (var deviceController in ((IRobotsNetwork)Object).Controllers)
            {
                InnerList.Add(new DeviceControllerNode(deviceController, this));
            }
        }


        protected override IDomainObject GetDomainObjectToMove(IDomainObject originalObject, Type neededType)
        {
            // Only teams are handed to the base move; any other object gives null, and neededType
            // is not consulted.
            if (!(originalObject is IRoboTeam))
                return null;

            return originalObject;
        }

        protected override NodeObject GetListItemNode(IDomainObject originalObject)
        {
            var roboTeam = originalObject as IRoboTeam;
            if (roboTeam != null)
            {
                // A team's child list is its own Controllers list, which RoboTeamNode then edits.
                return new RoboTeamNode(roboTeam, this, roboTeam.Controllers);
            }
            return base.GetListItemNode(originalObject);
        }

        protected override bool MoveAllowed(Syritia.ObjectStore.DomainObjects.IDomainObject domainObject, int index)
        {
            // Only teams and controllers may be moved within this node's list.
            return domainObject is IRoboTeam || domainObject is IDeviceController;
        }

        private void AddControllerToRobotsNetwork(IDeviceController deviceController)
        {
            if (deviceController == null)
                return;
            try
            {
                // The command comes from the controller's own service. The target is cast with as,
                // so a non-network object is passed as null.
                deviceController.GetService<ICommandProvider>().GetCommand<AtomsServices.IAddControllerToRobotsNetworkCommand>().Execute(deviceController, this.Object as IRobotsNetwork);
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
                // Rethrown after the warning, so Add stops at the first controller that exceeds a
                // limit.
                throw;
            }
        }
    }
}
