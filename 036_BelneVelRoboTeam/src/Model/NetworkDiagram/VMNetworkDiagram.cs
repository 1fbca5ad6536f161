/*
 * Turns a robots network into an editable diagram: every device controller of every robo team
 * becomes a round node, and each safety master/slave relation becomes a joint from slave to
 * master. The constructor builds the nodes and joints, binds the domain lists, then lays the
 * diagram out. Object store changes come back through OnDomainObjectListChanged and
 * OnNamedDomainObjectChanged, which add or remove nodes and rebuild joints while
 * UpdateFromObjectStore is true. User actions go the other way: drawing a connection runs
 * SetSafetyMasterCommand, and Delete or the context menu removes a relation or sets the clock
 * master, whose node carries a flag icon.
 */
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;
using BelneVel.Common.ResourceAccess;
using BelneVel.RoboTeam.Model.NetworkEntities;
using BelneVel.WorkVisualCommonUI.DiagramControl.ViewModel;
using BelneVel.WorkVisualCommonUI.DiagramControl.ViewModel.Entities;
using Point = System.Windows.Point;

namespace BelneVel.RoboTeam.Model.NetworkDiagram
{
    public class VMNetworkDiagram : VMWorkVisualDiagram
    {
        /// <summary>
        /// Resolved by command name from DiagramProvider; the context menu checks it for null
        /// before offering it.
        /// </summary>
        private readonly Syritia.Components.Command removeSafetyRelation;
        private readonly IRobotsNetwork robotsNetwork;
        /// <summary>
        /// Request to set a Controller as Clockmaster
        /// </summary>
        private readonly Syritia.Components.Command setClockMaster;

        /// <summary>
        /// Flag shown on the node of the network's TimeMaster; set when nodes are added and moved
        /// by OnRobotsNetworkPropertyChanged.
        /// </summary>
        private readonly Icon timeMasterFlagIcon;

        public VMNetworkDiagram(IViewModel parent, RoboTeamComponent parentComponent, IRobotsNetwork robotsNetwork)
            : base(parent, parentComponent, robotsNetwork, "RobotsNetwork")
        {
            ShowContextMenuOnFixedJoint = false;
            UseDisplayName = false;
            Resources = new SimpleResourceAccessor(Properties.Resources.ResourceManager, false);
            this.robotsNetwork = robotsNetwork;
            // Keeps the clock master flag in step when TimeMaster changes on the network.
            robotsNetwork.PropertyChanged += OnRobotsNetworkPropertyChanged;

            JointThickness = 2;

            removeSafetyRelation = DiagramProvider.GetCommand("BelneVel.RemoveSafetyMasterCommand");
            setClockMaster = DiagramProvider.GetCommand("BelneVel.SetClockMasterCommand");
            timeMasterFlagIcon = RessourceService.GetIcon("BelneVel.SetClockMasterCommand.Icon");

            // Creates each controller's node and its joints. A relation is reachable from both
            // ends (the slave's SafetyMaster and the master's SafetySlaves), so JointExists in
            // CreateSafetyJoint keeps it from being drawn twice.
            foreach (var roboTeam in robotsNetwork.RoboTeams)
            {
                AddRoboTeamEntites(roboTeam);
            }

            // Bindings come after the initial nodes, so list notifications only report later
            // changes.
            CreateBindings();

            // Layout runs only once all nodes and joints exist.
            DoAutoLayout();
            InitializeModelPositionsInObjectStore();
        }

        public IRobotsNetwork RobotsNetwork
        {
            get { return robotsNetwork; }
        }

        /// <summary>
        /// False when the network has no TimeMaster, or when any controller in any team has neither
        /// a safety master nor a safety slave; for example, a team whose single controller has no
        /// relation makes the network invalid.
        /// </summary>
        public bool Valid
        {
            get
            {
                if (RobotsNetwork.TimeMaster == null)
                    return false;

                foreach (var roboTeam in robotsNetwork.RoboTeams)
                {
                    if (!CheckRoboTeam(roboTeam))
                        return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Delete removes the relation of the selected joint unless it is Fixed, which marks joints
        /// inside one team. The key is marked handled on every Delete press, even when nothing was
        /// removed.
        /// </summary>
        public override void OnKeyUp(KeyEventArgs args)
        {
            if (args.Key == Key.Delete)
            {
                if (SelectedJoint != null && SelectedJoint.DefaultState != EntityStates.Fixed)
                {
                    // The joint runs from slave (start) to master (end), so the end's controller
                    // is passed first and the start's second.
                    removeSafetyRelation.Execute(this,
                        (SelectedJoint.EndEntity.Data as IDeviceController),
                        (SelectedJoint.StartEntity.Data as IDeviceController));
                    DoLayout();
                }
                args.Handled = true;
            }
            base.OnKeyUp(args);
        }

        /// <summary>
        /// Picks commands by priority: a selected removable joint offers removal; exactly one
        /// selected node offers set clock master unless it already is the TimeMaster; with nothing
        /// selected, a hovered network node offers set clock master, otherwise a hovered removable
        /// joint offers removal. The base class adds its own commands afterwards.
        /// </summary>
        protected override void AddCommandsToContextControl()
        {
            if (SelectedJoint != null && SelectedJoint.DefaultState != EntityStates.Fixed)
            {
                if (removeSafetyRelation != null)
                {
                    ContextControl.AddCommand(removeSafetyRelation,
                        DiagramProvider.GetCommandInfoForCommand(removeSafetyRelation),
                        (SelectedJoint.EndEntity.Data),
                        (SelectedJoint.StartEntity.Data));
                }
            }
            else if (SelectedDataEntities.Count == 1)
            {
                if (setClockMaster != null && (robotsNetwork.TimeMaster == null ||
                                               robotsNetwork.TimeMaster != SelectedDataEntities[0].Data as IDeviceController))
                {
                    ContextControl.AddCommand(setClockMaster,
                        DiagramProvider.GetCommandInfoForCommand(setClockMaster),
                        SelectedDataEntities[0].Data as IDeviceController, RobotsNetwork);
                }
            }
            else if (SelectedDataEntities.Count == 0)
            {
                // Unlike the selected case, this branch does not compare the hovered node with the
                // current TimeMaster.
                if (HoverOverEntity != null && HoverOverEntity is VMNetworkEntityModel && setClockMaster != null)
                {
                    ContextControl.AddCommand(setClockMaster, DiagramProvider.GetCommandInfoForCommand(setClockMaster),
                        HoverOverEntity.Data as IDeviceController,
                        RobotsNetwork);
                }
                else if (HoverOverJoint != null && HoverOverJoint.DefaultState != EntityStates.Fixed
                         && removeSafetyRelation != null)
                {
                    ContextControl.AddCommand(removeSafetyRelation,
                        DiagramProvider.GetCommandInfoForCommand(removeSafetyRelation),
                        (HoverOverJoint.EndEntity.Data),
                        (HoverOverJoint.StartEntity.Data));
                }
            }
            base.AddCommandsToContextControl();
        }

        /// <summary>
        /// A connection drawn from source to target makes the target the safety master of the
        /// source. No joint is attached here; joints are built from the controllers' SafetyMaster
        /// and SafetySlaves in CreateSafetyJoint.
        /// </summary>
        protected override void EstablishConnection(INamedDomainObject source, INamedDomainObject target)
        {
            var slave = source as IDeviceController;
            var master = target as IDeviceController;

            if (source != null && target != null)
            {
                new SetSafetyMasterCommand(DiagramProvider.ObjectStore) { Master = master, Slave = slave }.Execute();
            }
        }

        protected override object[] GetContext()
        {
            // The network is the only context object handed to the base diagram.
            var contexts = new[] { RobotsNetwork };
            return contexts;
        }

        /// <summary>
        /// Applies object store list changes to the diagram, dispatching on the context the list
        /// was bound with in CreateBindings or UpdateNetwork.
        /// </summary>
        protected override void OnDomainObjectListChanged(INamedDomainObject context, IDomainObjectList domainObjectList,
            IDomainObjectList oldDomainObjectList, ListChangedEventArgs listChangedEventArgs)
        {
            base.OnDomainObjectListChanged(context, domainObjectList, oldDomainObjectList, listChangedEventArgs);

            // Raised for the whole update so the diagram edits below are treated as coming from
            // the store; reset once both branches are done.
            UpdateFromObjectStore = true;

            if (context is IRoboTeam)
            {
                UpdateRoboteam(context as IRoboTeam, domainObjectList, oldDomainObjectList, listChangedEventArgs);
            }
            else if (context is IRobotsNetwork)
            {
                UpdateNetwork(context as IRobotsNetwork, domainObjectList, oldDomainObjectList, listChangedEventArgs);
            }

            UpdateFromObjectStore = false;
        }

        /// <summary>
        /// Only device controllers matter here: a change to one rebuilds its joints and refreshes
        /// its label.
        /// </summary>
        protected override void OnNamedDomainObjectChanged(object sender, Syritia.ObjectStore.Model.ObjectChangedEventArgs e)
        {
            base.OnNamedDomainObjectChanged(sender, e);

            var deviceController = sender as IDeviceController;

            if (deviceController == null)
                return;

            UpdateDeviceControllerEntity(deviceController);
        }

        /// <summary>
        /// Places the node at its cached screen position when one exists, otherwise at (40, 40).
        /// The label has two lines, name and team, when the controller has a team, else only the
        /// name.
        /// </summary>
        private DataEntityModel AddEntity(IDeviceController deviceController)
        {
            var screenLoc = new Point(40, 40);

            if (EntityScreenLocsCache.ContainsKey(deviceController))
            {
                screenLoc = EntityScreenLocsCache[deviceController];
            }

            var entity = new VMNetworkEntityModel(this, deviceController, RobotsNetwork)
            {
                Radius = 30,
                ConnectorMode = ConnectorModes.Both,
                DescriptionAlignment = DescriptionAlignmentEnum.RightUpper,
                DescriptionSizeFactor = 2.5
            };

            if (deviceController.Team != null)
            {
                entity.DescriptionText = string.Format("Name: {0} \n Team: {1}", deviceController.DisplayName, deviceController.Team.DisplayName);
            }
            else
            {
                entity.DescriptionText = string.Format("Name: {0}", deviceController.DisplayName);
            }


            return AddEntityAt(
                screenLoc, entity, deviceController, ConnectorModes.Both);
        }

        /// <summary>
        /// Adds a node and joints for each controller of the team and flags the node that is the
        /// network's TimeMaster.
        /// </summary>
        private void AddRoboTeamEntites(IRoboTeam roboTeam)
        {
            foreach (var deviceController in roboTeam.Controllers)
            {
                var dataEntity = AddEntity(deviceController);
                CreateSafetyJoint(deviceController);

                if (RobotsNetwork.TimeMaster != null && deviceController == RobotsNetwork.TimeMaster)
                {
                    dataEntity.FlagIcon = timeMasterFlagIcon;
                }
            }
        }

        /// <summary>
        /// A controller passes if it has at least one safety slave or a safety master.
        /// </summary>
        private bool CheckRoboTeam(IRoboTeam roboTeam)
        {
            foreach (var controller in roboTeam.Controllers)
            {
                if (controller.SafetySlaves.Count == 0 && controller.SafetyMaster == null)
                    return false;
            }
            return true;
        }

        private void CreateBindings()
        {
            // The network is the context for its controller and team lists and each team for its
            // own controller list; OnDomainObjectListChanged uses these contexts to choose
            // UpdateNetwork or UpdateRoboteam. Teams added later are bound in UpdateNetwork.
            BindDomainList(RobotsNetwork, RobotsNetwork.Controllers);
            BindDomainList(RobotsNetwork, RobotsNetwork.RoboTeams);
            foreach (var roboTeam in RobotsNetwork.RoboTeams)
                BindDomainList(roboTeam, roboTeam.Controllers);
        }

        /// <summary>
        /// Attaches a joint for each safety relation of the controller that has none yet, always
        /// with the slave as start and the master as end. Joints between controllers of the same
        /// team become Fixed, which OnKeyUp and the context menu exclude from removal;
        /// ResetEntityState applies that new default state. Joints across teams stay removable.
        /// </summary>
        private void CreateSafetyJoint(IDeviceController deviceController)
        {
            if (deviceController != null)
            {
                if (deviceController.SafetyMaster != null && !JointExists(deviceController, deviceController.SafetyMaster))
                {
                    var joint = AttachJoint(deviceController, deviceController.SafetyMaster);
                    if ((joint != null) && (deviceController.Team == deviceController.SafetyMaster.Team))
                    {
                        joint.DefaultState = EntityStates.Fixed;
                        joint.ResetEntityState();
                    }
                }
                if (deviceController.SafetySlaves != null)
                {
                    foreach (var device in deviceController.SafetySlaves)
                    {
                        if (!JointExists(device, deviceController))
                        {
                            var joint = AttachJoint(device, deviceController);
                            if (joint != null && deviceController.Team == device.Team)
                            {
                                joint.DefaultState = EntityStates.Fixed;
                                joint.ResetEntityState();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds joints for every object in DomainObjectDictionary; entries that are not
        /// controllers cast to null, which CreateSafetyJoint ignores.
        /// </summary>
        private void CreateSafteyJoints()
        {
            UpdateFromObjectStore = true;
            foreach (var item in DomainObjectDictionary)
            {
                IDeviceController deviceController = item.Key as IDeviceController;
                CreateSafetyJoint(deviceController);
            }
            UpdateFromObjectStore = false;
        }

        private void OnRobotsNetworkPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Clears the flag from every node, then puts it on the new TimeMaster's node if one
            // exists; a null TimeMaster leaves all nodes unflagged.
            if (e.PropertyName.Equals("TimeMaster"))
            {
                foreach (var node in DataEntities)
                {
                    node.FlagIcon = null;
                }
                var robotsNetwork = sender as IRobotsNetwork;
                if (robotsNetwork?.TimeMaster != null && DomainObjectDictionary.ContainsKey(robotsNetwork.TimeMaster))
                {
                    DomainObjectDictionary[robotsNetwork.TimeMaster].FlagIcon = timeMasterFlagIcon;
                }
            }
        }

        /// <summary>
        /// Brings the joints starting at this controller in line with its current relations, then
        /// refreshes its label. UpdateFromObjectStore stays true for the whole update and is reset
        /// on both exit paths.
        /// </summary>
        private void UpdateDeviceControllerEntity(IDeviceController deviceController)
        {
            if (deviceController != null)
            {
                UpdateFromObjectStore = true;

                JointModel tobeRemoved = null;

                // With no master left, the first joint starting at this controller is removed and
                // the method returns early, skipping CreateSafetyJoint and the label refresh.
                if (deviceController.SafetyMaster == null)
                {
                    foreach (var joint in Joints)
                    {
                        if (joint.StartEntity.Data == deviceController)
                        {
                            tobeRemoved = joint;
                            break;
                        }
                    }
                    if (tobeRemoved != null)
                    {
                        RemoveJoint(tobeRemoved);
                        UpdateFromObjectStore = false;
                        return;
                    }
                }
                // Removes the first joint from this controller whose end no longer lists it among
                // its SafetySlaves, skipping the joint being dragged. For example, when A moves
                // from master B to master C and B no longer lists A, the A→B joint is removed here
                // and CreateSafetyJoint then adds A→C.
                foreach (var joint in Joints)
                {
                    if ((DraggedJoint == null) || (joint != DraggedJoint))
                    {
                        var slave = (EntityModel)joint.EndEntity;
                        var device = slave.Data as IDeviceController;
                        if ((joint.StartEntity.Data == deviceController) && !device.SafetySlaves.Contains(deviceController))
                        {
                            tobeRemoved = joint;
                            break;
                        }
                    }
                }
                if (tobeRemoved != null)
                    RemoveJoint(tobeRemoved);

                CreateSafetyJoint(deviceController);

                var entity = GetDataEntity(deviceController) as VMNetworkEntityModel;
                if (entity != null)
                {
                    if (deviceController.Team != null)
                    {
                        entity.DescriptionText = string.Format("Name: {0} \n Team: {1}", deviceController.DisplayName, deviceController.Team.DisplayName);
                    }
                    else
                    {
                        entity.DescriptionText = string.Format("Name: {0}", deviceController.DisplayName);
                    }
                }

                UpdateFromObjectStore = false;
            }
        }

        /// <summary>
        /// Only team additions and removals are handled; other changes to the network's lists are
        /// ignored here.
        /// </summary>
        private void UpdateNetwork(IRobotsNetwork robotsNetwork, IDomainObjectList domainObjectList, IDomainObjectList oldDomainObjectList, ListChangedEventArgs listChangedEventArgs)
        {
            switch (listChangedEventArgs.ListChangedType)
            {
                case ListChangedType.ItemAdded:
                    {
                        var newObject = domainObjectList[listChangedEventArgs.NewIndex] as INamedDomainObject;

                        if (newObject != null)
                        {
                            if (newObject is IRoboTeam)
                            {
                                var roboTeam = domainObjectList[listChangedEventArgs.NewIndex] as IRoboTeam;
                                // The new team's controller list is bound so later controller
                                // changes reach UpdateRoboteam.
                                BindDomainList(roboTeam, roboTeam.Controllers);
                                AddRoboTeamEntites(roboTeam);
                            }
                        }
                    }
                    break;

                case ListChangedType.ItemDeleted:
                    {
                        // For a deletion the removed item is read from the old list at NewIndex,
                        // since it is gone from the current list.
                        var oldObject = oldDomainObjectList[listChangedEventArgs.NewIndex] as INamedDomainObject;

                        if (oldObject != null)
                        {
                            if (oldObject is IRoboTeam)
                            {
                                var roboTeam = oldDomainObjectList[listChangedEventArgs.NewIndex] as IRoboTeam;
                                // The binding is dropped before the team's nodes are removed.
                                RemoveBinding(roboTeam);
                                foreach (var controller in roboTeam.Controllers)
                                {
                                    RemoveEntity(controller);
                                }
                            }
                        }
                    }
                    break;


            }
        }

        /// <summary>
        /// Keeps one team's controller nodes in step with its list: an added controller gets its
        /// node, its flag if it is the TimeMaster, and its joints; a removed one has its node taken
        /// from the old list and removed.
        /// </summary>
        private void UpdateRoboteam(IRoboTeam roboTeam, IDomainObjectList domainObjectList, IDomainObjectList oldDomainObjectList, ListChangedEventArgs listChangedEventArgs)
        {
            switch (listChangedEventArgs.ListChangedType)
            {
                case ListChangedType.ItemAdded:
                    {
                        var deviceController = domainObjectList[listChangedEventArgs.NewIndex] as IDeviceController;
                        var dataEntity = AddEntity(deviceController);
                        if (RobotsNetwork.TimeMaster != null && deviceController == RobotsNetwork.TimeMaster)
                        {
                            dataEntity.FlagIcon = timeMasterFlagIcon;
                        }
                        CreateSafetyJoint(deviceController);
                    }
                    break;

                case ListChangedType.ItemDeleted:
                    {
                        RemoveEntity(oldDomainObjectList[listChangedEventArgs.NewIndex] as IDeviceController);
                    }
                    break;
            }
        }
    }
}
