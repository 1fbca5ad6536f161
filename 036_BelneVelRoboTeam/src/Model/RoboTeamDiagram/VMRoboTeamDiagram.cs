/*
 * Shows the machines of one robot team as a diagram: each kinematic machine becomes a round entity
 * and each motion master/slave relation becomes a joint, with a list of VMSemaphore view models
 * kept beside it. The constructor builds the entities and joints, binds the team's domain lists,
 * lays them out and then creates the semaphore list. Changes to the bound lists come back through
 * OnDomainObjectListChanged, which hands them to the Update methods; those add or remove entities,
 * joints and VMSemaphore items to match. Edits in the diagram go the other way, as commands:
 * drawing a connection defines a master/slave relation, and Delete or the context menu removes
 * one.
 */
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.WorkVisualCommonUI.DiagramControl.ViewModel;
using BelneVel.WorkVisualCommonUI.DiagramControl.ViewModel.Entities;
using BelneVel.Common.ResourceAccess;
using BelneVel.RoboTeam.Model.RoboTeamEntities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using RoboTeamResources = BelneVel.RoboTeam.Properties.Resources;

namespace BelneVel.RoboTeam.Model.RoboTeamDiagram
{
    /// <summary>
    /// Team diagram view model; machine entities carry their IKinematicMachine as Data, and a joint
    /// runs from a slave (start) to its master (end).
    /// </summary>
    public class VMRoboTeamDiagram : VMWorkVisualDiagram
    {

        #region Variables
        /// <summary>
        /// Fetched once from the diagram provider; both callers pass the master's data first and
        /// the slave's second.
        /// </summary>
        private readonly Command removeMasterSlaveRelation;
        /// <summary>
        /// Filled only by AddSemaphoreViewModel and emptied only by the semaphore branch of
        /// UpdateRoboTeam, so it mirrors RoboTeam.Semaphores one to one.
        /// </summary>
        private readonly ObservableCollection<VMSemaphore> semaphores;
        /// <summary>
        /// True only while UpdateKinematicMachine applies a change from the store, so
        /// EstablishConnection does not issue a second relation command for that change.
        /// </summary>
        private bool updateFromObjectStore;
        #endregion

        #region Constructor
        public VMRoboTeamDiagram(IViewModel parent, RoboTeamComponent component, IRoboTeam team) : base(parent, component, team, "RoboTeam")
        {
            // The command is looked up by name and may be null; AddCommandsToContextControl checks
            // for that before offering it.
            removeMasterSlaveRelation = DiagramProvider.GetCommand("BelneVel.RemoveMotionMasterCommand");
            Resources = new SimpleResourceAccessor(RoboTeamResources.ResourceManager, false);

            JointThickness = 2;

            RoboTeam = team;

            // Entities must be built before CreateBindings and the layout pass, since both work on
            // what InitRoboTeam put into the diagram.
            InitRoboTeam();

            CreateBindings();

            DoAutoLayout();

            InitializeModelPositionsInObjectStore();

            // The semaphore collection is created only after the diagram is built, and
            // InitSemaphores fills it straight away.
            semaphores = new ObservableCollection<VMSemaphore>();
            InitSemaphores();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Passes straight through to the team object and raises the change notification itself,
        /// since the team stores the value.
        /// </summary>
        public bool RestoreWorkspaces
        {
            get { return RoboTeam.WorkspaceRestore; }
            set
            {
                RoboTeam.WorkspaceRestore = value;
                FirePropertyChanged(nameof(RestoreWorkspaces));
            }
        }

        public IRoboTeam RoboTeam { get; private set; }

        public ObservableCollection<VMSemaphore> Semaphores
        {
            get { return semaphores; }
        }

        /// <summary>
        /// False as soon as one kinematic machine in the team has no motion master and is also not
        /// the master of any machine in the team. Example: B lists A as master, so B passes on its
        /// own list and A passes because B names it; a third machine C with neither link makes the
        /// team invalid. A team with no machines is valid.
        /// </summary>
        public bool Valid
        {
            get
            {
                foreach (IDeviceController deviceController in RoboTeam.Controllers)
                {
                    foreach (IActiveDevice activeDevice in deviceController.ActiveDevices)
                    {
                        IKinematicMachine kinematicMachine = activeDevice as IKinematicMachine;

                        if (kinematicMachine != null)
                        {
                            bool connected = false;
                            bool base_ = false;
                            if (kinematicMachine.MotionMasters.Count > 0)
                            {
                                base_ = true;
                            }
                            else
                            {
                                // The search covers every controller of the team, so a machine may
                                // be held by a master under a different controller.
                                foreach (IDeviceController deviceControllerOfMaster in RoboTeam.Controllers)
                                {
                                    foreach (IActiveDevice activeDeviceOfHolder in deviceControllerOfMaster.ActiveDevices)
                                    {
                                        IKinematicMachine kinematicMachineHolder =
                                            activeDeviceOfHolder as IKinematicMachine;

                                        if (kinematicMachineHolder != null &&
                                            kinematicMachineHolder.MotionMasters.Contains(kinematicMachine))
                                        {
                                            connected = true;
                                        }
                                    }
                                }
                            }

                            if (!connected && !base_)
                            {
                                return false;
                            }
                        }
                    }
                }

                return true;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Does nothing when the team has no controllers; otherwise the new semaphore's master is
        /// the first controller. Its view model is not added here but when the store reports the
        /// addition through UpdateRoboTeam.
        /// </summary>
        public void AddWorkSpace()
        {
            if (RoboTeam.Controllers.Count > 0)
            {
                AddSemaphoreCommand command = new AddSemaphoreCommand(DiagramProvider.ObjectStore)
                {
                    Master = RoboTeam.Controllers[0]
                };
                command.Execute();
            }
        }

        public void OnComboBoxItemMouseEnter(object dataContext, MouseEventArgs mouseEventArgs)
        {
        }

        public void OnComboBoxItemMouseLeave(object dataContext, MouseEventArgs mouseEventArgs)
        {
        }

        public void OnWorkSpaceTemplateMouseEnter(object dataContext, MouseEventArgs mouseEventArgs)
        {
            ISemaphore semaphore = dataContext as ISemaphore;
            if (semaphore == null)
            {
                return;
            }

            IDeviceController deviceController = semaphore.Master;
        }

        public void OnWorkSpaceTemplateMouseLeave(object dataContext, MouseEventArgs mouseEventArgs)
        {
            ISemaphore semaphore = dataContext as ISemaphore;
            if (semaphore == null)
            {
                return;
            }

            IDeviceController deviceController = semaphore.Master;
        }

        /// <summary>
        /// Removes the semaphores behind the selected view models inside one transaction,
        /// committing only if a transaction is active and rolling back and rethrowing on any
        /// failure.
        /// </summary>
        public void RemoveWorkSpaces(IList selectedItems)
        {
            try
            {
                DiagramProvider.ObjectStore.CurrentTransactionDomain.StartTransactionIf("Remove WorkSpaces");

                // The selection is copied first because each removal is reported back through
                // UpdateRoboTeam, which removes the matching item from Semaphores while the loop
                // runs.
                List<VMSemaphore> semaphoresList = new List<VMSemaphore>(selectedItems.Count);
                // Cast throws if any selected item is not a VMSemaphore, which sends control to
                // the rollback below.
                semaphoresList.AddRange(selectedItems.Cast<VMSemaphore>());

                foreach (VMSemaphore semaphore in semaphoresList)
                {
                    RoboTeam.Semaphores.Remove(semaphore.Semaphore);
                }

                if (DiagramProvider.ObjectStore.CurrentTransactionDomain.IsTransactionActive)
                {
                    DiagramProvider.ObjectStore.CurrentTransactionDomain.CommitTransaction();
                }
            }
            catch (Exception)
            {
                DiagramProvider.ObjectStore.CurrentTransactionDomain.RollbackTransaction();
                throw;
            }
        }

        /// <summary>
        /// Unregisters this view model from ObjectStore events.
        /// </summary>
        public override void Closed()
        {
            // Undoes the ObjectChanged subscriptions made in AddEntity, for each machine entity
            // still in the diagram, before the base closes.
            foreach (IDeviceController deviceController in RoboTeam.Controllers)
            {
                foreach (IActiveDevice activeDevice in deviceController.ActiveDevices)
                {
                    IKinematicMachine kinematicMachine = activeDevice as IKinematicMachine;

                    if (kinematicMachine != null)
                    {
                        KinematicMachineModel kinematicMachineModel =
                            GetDataEntity(kinematicMachine) as KinematicMachineModel;

                        if (kinematicMachineModel != null)
                        {
                            kinematicMachineModel.GeometricState.ObjectChanged -= GeometricStateObjectChanged;
                        }
                    }
                }
            }

            base.Closed();
        }

        public override void OnKeyUp(KeyEventArgs args)
        {
            // Delete removes the selected master/slave relation and re-runs the layout; the key is
            // marked handled even when no joint is selected.
            if (args.Key == Key.Delete)
            {
                if (SelectedJoint != null)
                {
                    // Joint end holds the master and joint start holds the slave, so the arguments
                    // go master first, then slave.
                    removeMasterSlaveRelation.Execute(this,
                        SelectedJoint.EndEntity.Data as IKinematicMachine,
                        SelectedJoint.StartEntity.Data as IKinematicMachine);
                    DoLayout();
                }

                args.Handled = true;
            }

            base.OnKeyUp(args);
        }
        #endregion

        #region Protected methods
        protected override void AddCommandsToContextControl()
        {
            // The relation command is offered only when no entity is selected, and a selected
            // joint takes precedence over a hovered one.
            if (SelectedDataEntities.Count == 0)
            {
                if (HoverOverJoint != null || SelectedJoint != null)
                {
                    if (removeMasterSlaveRelation != null)
                    {
                        JointModel jointModel = SelectedJoint ?? HoverOverJoint;
                        ContextControl.AddCommand(removeMasterSlaveRelation,
                            DiagramProvider.GetCommandInfoForCommand(removeMasterSlaveRelation),
                            jointModel.EndEntity.Data, jointModel.StartEntity.Data);
                    }
                }
            }

            base.AddCommandsToContextControl();
        }

        /// <summary>
        /// Source becomes master and target slave; nothing happens while store changes are being
        /// replayed, or when the target is already a master of the source, so two machines cannot
        /// become each other's masters this way.
        /// </summary>
        protected override void EstablishConnection(INamedDomainObject source, INamedDomainObject target)
        {
            IKinematicMachine master = source as IKinematicMachine;
            IKinematicMachine slave = target as IKinematicMachine;
            if(slave != null && master != null && !updateFromObjectStore && !master.MotionMasters.Contains(slave))
            {
                DefineMotionMasterSlaveRelationCommand command =
                new DefineMotionMasterSlaveRelationCommand(DiagramProvider.ObjectStore, slave, master);
                command.Execute();
            }
        }

        protected override object[] GetContext()
        {
            // The team is the only context object passed to the base.
            object[] context = new[] { RoboTeam };
            return context;
        }

        /// <summary>
        /// Sends a list change to the handler for its owner type, ignoring machines, controllers or
        /// teams that do not belong to this team; the base handler is called in every case.
        /// </summary>
        protected override void OnDomainObjectListChanged(INamedDomainObject context, IDomainObjectList domainObjectList,
            IDomainObjectList oldDomainObjectList, ListChangedEventArgs listChangedEventArgs)
        {
            if (context is IKinematicMachine)
            {
                IKinematicMachine kinematicMachine = context as IKinematicMachine;
                // A machine's list belongs to this diagram only if its controller's team is this
                // team.
                if (kinematicMachine.Controller.Team != RoboTeam) return;

                UpdateKinematicMachine(kinematicMachine, domainObjectList, oldDomainObjectList, listChangedEventArgs);
            }
            else if (context is IDeviceController)
            {
                IDeviceController deviceController = context as IDeviceController;
                if (RoboTeam.Controllers.Contains(deviceController))
                {
                    UpdateDeviceController(deviceController, domainObjectList, oldDomainObjectList, listChangedEventArgs);
                }
            }
            else if (context is IRoboTeam && context == RoboTeam)
            {
                UpdateRoboTeam(context as IRoboTeam, domainObjectList, oldDomainObjectList, listChangedEventArgs);
            }
            else if (context is ISemaphore)
            {
                // Updates only the first view model for the changed semaphore, since the
                // collection holds at most one per semaphore.
                foreach (VMSemaphore vmSemaphore in Semaphores.Where(vmSemaphore => vmSemaphore.Semaphore == context))
                {
                    vmSemaphore.Update();
                    break;
                }
            }

            base.OnDomainObjectListChanged(context, domainObjectList, oldDomainObjectList, listChangedEventArgs);
        }

        /// <summary>
        /// Stops change notifications for machines whose parent controller is in another team;
        /// machines without a controller parent still reach the base.
        /// </summary>
        protected override void OnNamedDomainObjectChanged(object sender, ObjectChangedEventArgs e)
        {
            if (sender is IKinematicMachine)
            {
                IDeviceController deviceController = (sender as IKinematicMachine).Parent as IDeviceController;
                if (deviceController != null)
                {
                    if (deviceController.Team != RoboTeam) return;
                }
            }

            base.OnNamedDomainObjectChanged(sender, e);
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Only active devices that are kinematic machines get entities; other device types do not
        /// appear in the diagram.
        /// </summary>
        private void AddDeviceController(IDeviceController deviceController)
        {
            foreach (IActiveDevice activeDevice in deviceController.ActiveDevices)
            {
                IKinematicMachine kinematicMachine = activeDevice as IKinematicMachine;

                if (kinematicMachine != null)
                {
                    AddEntity(kinematicMachine);
                }
            }
        }

        private void AddDeviceControllers()
        {
            foreach (IDeviceController controller in RoboTeam.Controllers)
            {
                AddDeviceController(controller);
            }
        }

        /// <summary>
        /// Needs all entities present first, because AddMasterSlaveJoint adds a joint only when
        /// both machines are already in the diagram.
        /// </summary>
        private void AddJointsToDeviceControllerDevices()
        {
            foreach (IDeviceController controller in RoboTeam.Controllers)
            {
                foreach (IActiveDevice activeDevice in controller.ActiveDevices)
                {
                    IKinematicMachine kinematicMachine = activeDevice as IKinematicMachine;

                    if (kinematicMachine != null)
                    {
                        AddMasterSlaveJoints(kinematicMachine);
                    }
                }
            }
        }

        /// <summary>
        /// Each list is bound together with its owner, matching the context types that
        /// OnDomainObjectListChanged handles: the team's controllers and semaphores, each
        /// controller's active devices, each machine's motion masters and each semaphore's priority
        /// list.
        /// </summary>
        private void CreateBindings()
        {
            BindDomainList(RoboTeam, RoboTeam.Controllers);
            BindDomainList(RoboTeam, RoboTeam.Semaphores);

            foreach (IDeviceController deviceController in RoboTeam.Controllers)
            {
                BindDomainList(deviceController, deviceController.ActiveDevices);

                foreach (IActiveDevice activeDevice in deviceController.ActiveDevices)
                {
                    IKinematicMachine kinematicMachine = activeDevice as IKinematicMachine;

                    if (kinematicMachine != null)
                    {
                        BindDomainList(kinematicMachine, kinematicMachine.MotionMasters);
                    }
                }
            }
            foreach (ISemaphore semaphore in RoboTeam.Semaphores)
            {
                BindDomainList(semaphore, semaphore.PriorityList);
            }
        }

        /// <summary>
        /// A moved machine gets its entity redrawn, and every joint's tooltip is rebuilt, because a
        /// relative offset shown in one tooltip can depend on machines that hold the moved one.
        /// </summary>
        private void GeometricStateObjectChanged(object sender, ObjectChangedEventArgs e)
        {
            IGeometricState geometricState = sender as IGeometricState;
            if (geometricState != null)
            {
                IKinematicMachine kinematicMachine = geometricState.PhysicalObject as IKinematicMachine;
                DataEntityModel entityModel = GetDataEntity(kinematicMachine);

                if (kinematicMachine != null && entityModel != null)
                {
                    entityModel.TriggerNeedUpdate();
                    foreach (JointModel jointModel in Joints)
                    {
                        UpdateToolTip(jointModel);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the whole diagram from the team: entities go first, then joints, because a
        /// joint is added only between machines already present.
        /// </summary>
        private void InitRoboTeam()
        {
            SelectedJoint = null;

            // Removing one entity at a time through the local RemoveEntity also drops its
            // geometric-state handler before the collections are cleared.
            while (DataEntities.Count > 0)
                RemoveEntity(DataEntities[0].Data as IActiveDevice);

            SelectedDataEntities.Clear();
            DataEntities.Clear();

            Entities.Clear();
            Joints.Clear();

            AddDeviceControllers();
            AddJointsToDeviceControllerDevices();
        }

        /// <summary>
        /// Adds or removes the entity for a machine added to or removed from a controller; a reset
        /// of the list is not acted on here.
        /// </summary>
        private void UpdateDeviceController(IDeviceController deviceController, IDomainObjectList domainObjectList, IDomainObjectList oldDomainObjectList, 
            ListChangedEventArgs listChangedEventArgs)
        {
            switch (listChangedEventArgs.ListChangedType)
            {
                case ListChangedType.ItemAdded:
                    IKinematicMachine kinematicMachine = domainObjectList[listChangedEventArgs.NewIndex] as IKinematicMachine;
                    if (kinematicMachine != null)
                    {
                        AddEntity(kinematicMachine);
                    }
                    break;
                case ListChangedType.ItemDeleted:
                    // For a deletion, NewIndex gives the removed item's position, so the item is
                    // read from the list as it was before the change.
                    kinematicMachine = oldDomainObjectList[listChangedEventArgs.NewIndex] as IKinematicMachine;
                    if (kinematicMachine != null)
                        RemoveEntity(kinematicMachine);
                    break;
                case ListChangedType.Reset:
                    break;
            }
        }

        /// <summary>
        /// The context machine is the slave whose MotionMasters list changed, so an added item is a
        /// new master and a deleted item is a removed master; a reset rebuilds the whole diagram.
        /// Any change is followed by a layout pass.
        /// </summary>
        private void UpdateKinematicMachine(IKinematicMachine kinematicMachine, IDomainObjectList domainObjectList, 
            IDomainObjectList oldDomainObjectList, ListChangedEventArgs listChangedEventArgs)
        {
            if (domainObjectList != null && kinematicMachine != null)
            {
                // Set around the change so joints created while mirroring the store do not create
                // a relation again through EstablishConnection.
                updateFromObjectStore = true;
                switch (listChangedEventArgs.ListChangedType)
                {
                    case ListChangedType.Reset:
                        InitRoboTeam();
                        break;
                    case ListChangedType.ItemAdded:
                        AddMasterSlaveJoint(domainObjectList[listChangedEventArgs.NewIndex] as IKinematicMachine, kinematicMachine);
                        break;
                    case ListChangedType.ItemDeleted:
                        IKinematicMachine machine = oldDomainObjectList[listChangedEventArgs.NewIndex] as IKinematicMachine;
                        JointModel joint = GetJoint(kinematicMachine, machine);
                        if(joint != null)
                            RemoveJoint(joint);
                        break;
                }
                updateFromObjectStore = false;
                DoLayout();
            }
        }

        /// <summary>
        /// Applies a change to the team's controller or semaphore list, then updates every
        /// semaphore view model, because they depend on the team's controllers.
        /// </summary>
        private void UpdateRoboTeam(IRoboTeam roboTeam, IDomainObjectList domainObjectList, IDomainObjectList oldDomainObjectList,
            ListChangedEventArgs listChangedEventArgs)
        {
            switch (listChangedEventArgs.ListChangedType)
            {
                case ListChangedType.Reset:
                    InitRoboTeam();
                    break;
                case ListChangedType.ItemAdded:

                    INamedDomainObject addedItem = domainObjectList[listChangedEventArgs.NewIndex] as INamedDomainObject;
                    if (addedItem is IDeviceController)
                    {
                        IDeviceController controller = addedItem as IDeviceController;
                        // The new controller's device list is bound before its machines are added,
                        // so later device changes under it are handled too.
                        BindDomainList(controller, controller.ActiveDevices);
                        AddDeviceController(controller);

                        foreach (IActiveDevice activeDevice in controller.ActiveDevices)
                        {
                            IKinematicMachine kinematicMachine = activeDevice as IKinematicMachine;

                            if (kinematicMachine != null)
                            {
                                AddMasterSlaveJoints(kinematicMachine);
                            }
                        }

                        foreach (VMSemaphore vmSemaphore in Semaphores)
                        {
                            vmSemaphore.Update();
                        }
                    }
                    else if (addedItem is ISemaphore)
                    {
                        ISemaphore semaphore = addedItem as ISemaphore;

                        AddSemaphoreViewModel(semaphore);

                        BindDomainList(semaphore, semaphore.PriorityList);
                    }
                    break;
                case ListChangedType.ItemDeleted:
                    INamedDomainObject deletedItem = oldDomainObjectList[listChangedEventArgs.NewIndex] as INamedDomainObject;
                    if (deletedItem is IDeviceController)
                    {
                        RemoveDeviceController(deletedItem as IDeviceController);
                    }
                    else if (deletedItem is ISemaphore)
                    {
                        // The view model is found by identity with the removed semaphore, and the
                        // semaphore's binding is released whether or not a view model was found.
                        ISemaphore semaphore = oldDomainObjectList[listChangedEventArgs.NewIndex] as ISemaphore;
                        VMSemaphore semaphoreToRemove = null;
                        foreach (VMSemaphore vmSemaphore in Semaphores)
                        {
                            if (vmSemaphore.Semaphore == semaphore)
                            {
                                semaphoreToRemove = vmSemaphore;
                                break;
                            }
                        }

                        if (semaphoreToRemove != null)
                        {
                            Semaphores.Remove(semaphoreToRemove);
                        }

                        RemoveBinding(semaphore);
                    }
                    break;
            }

            foreach (VMSemaphore vmSemaphore in Semaphores)
            {
                vmSemaphore.Update();
            }
        }

        /// <summary>
        /// Tooltip text gives master, slave and the slave's offset minus the master's, per axis,
        /// rounded to two decimals. Each offset is the first geometric state of the last machine
        /// returned by GetHoldingMachinesTillWorld, or the machine's own first state if that has
        /// none. Example: slave X 1250.0, master X 400.126 gives 849.87.
        /// </summary>
        private void UpdateToolTip(JointModel joint)
        {
            IKinematicMachine slaveMachine = joint.StartEntity.Data as IKinematicMachine;
            IKinematicMachine masterMachine = joint.EndEntity.Data as IKinematicMachine;
            if (masterMachine != null && slaveMachine != null)
            {
                Frame slaveOffset = new Frame();
                Frame masterOffset = new Frame();
                // If either machine has no geometric state, both offsets keep the values of a new
                // Frame.
                if (slaveMachine.GeometricStates.Count > 0 && masterMachine.GeometricStates.Count > 0)
                {
                    IList<IKinematicMachine> toMasterSlaveCombo = masterMachine.GetHoldingMachinesTillWorld();
                    IList<IKinematicMachine> slaveCombo = slaveMachine.GetHoldingMachinesTillWorld();

                    if (toMasterSlaveCombo.Count > 0 && toMasterSlaveCombo[toMasterSlaveCombo.Count - 1].GeometricStates.Count > 0)
                    {
                        masterOffset = toMasterSlaveCombo[toMasterSlaveCombo.Count - 1].GeometricStates[0].Offset;
                    }
                    else
                    {
                        masterOffset = masterMachine.GeometricStates[0].Offset;
                    }

                    if (slaveCombo.Count > 0 && slaveCombo[slaveCombo.Count - 1].GeometricStates.Count > 0)
                    {
                        slaveOffset = slaveCombo[slaveCombo.Count - 1].GeometricStates[0].Offset;
                    }
                    else
                    {
                        slaveOffset = slaveMachine.GeometricStates[0].Offset;
                    }
                }

                double x = Math.Round(slaveOffset.X - masterOffset.X, 2);
                double y = Math.Round(slaveOffset.Y - masterOffset.Y, 2);
                double z = Math.Round(slaveOffset.Z - masterOffset.Z, 2);

                joint.DescriptionText =
                    "Master: " + masterMachine.DisplayName + "\n" +
                    "Slave: " + slaveMachine.DisplayName + "\n" +
                    "Rel. Trans.: " + "\n" +
                    "X : " + x.ToString() + "\n" + "Y: " + y.ToString() + "\n" + "Z: " + z.ToString();
                // Flags the joint for redraw so the new text is shown.
                joint.NeedUpdate = true;
            }
        }

        private void AddSemaphoreViewModel(ISemaphore semaphore)
        {
            // Update runs before the view model is added, so the list never shows an item that has
            // not been filled.
            VMSemaphore vmSemaphore = new VMSemaphore(this) {Semaphore = semaphore, RoboTeam = RoboTeam};
            vmSemaphore.Update();
            Semaphores.Add(vmSemaphore);
        }

        private void InitSemaphores()
        {
            foreach (ISemaphore semaphore in RoboTeam.Semaphores)
            {
                AddSemaphoreViewModel(semaphore);
            }
        }

        /// <summary>
        /// Places the new entity at its cached screen location if it has one, else at (40, 40). The
        /// machine's motion master list is bound, and the first geometric state, when there is one,
        /// is watched so that moving the machine refreshes the entity and the tooltips.
        /// </summary>
        private DataEntityModel AddEntity(IKinematicMachine kinematicMachine)
        {
            Point screenLocation = new Point(40.0, 40.0);

            if (EntityScreenLocsCache.ContainsKey(kinematicMachine))
            {
                screenLocation = EntityScreenLocsCache[kinematicMachine];
            }

            KinematicMachineModel entity =
                new KinematicMachineModel(this)
                {
                    Radius = 30,
                    ConnectorMode = ConnectorModes.InAndOut,
                    DescriptionSizeFactor = 1.5,
                    MotionMasters = kinematicMachine.MotionMasters,
                    DescriptionText = kinematicMachine.DisplayName,
                    DescriptionAlignment = DescriptionAlignmentEnum.Left
                };
            if (kinematicMachine.GeometricStates.Count >= 1)
            {
                entity.GeometricState = kinematicMachine.GeometricStates[0];
            }

            DataEntityModel newEntity = AddEntityAt(screenLocation, entity, kinematicMachine, ConnectorModes.InAndOut);

            BindDomainList(kinematicMachine, kinematicMachine.MotionMasters);
            if (kinematicMachine.GeometricStates.Count >= 1)
            {
                entity.GeometricState.ObjectChanged += GeometricStateObjectChanged;
            }

            return newEntity;
        }

        private void AddMasterSlaveJoint(IKinematicMachine master, IKinematicMachine slave)
        {
            // A joint is added only if the slave really lists this master and both are already in
            // the diagram; an existing joint is kept, so repeated events do not produce
            // duplicates.
            if (slave != null && master != null && slave.MotionMasters.Contains(master) &&
                ContainsDomainObject(slave) && ContainsDomainObject(master))
            {
                if (JointExists(slave, master))
                {
                    return;
                }

                UpdateToolTip(AttachJoint(slave, master));
            }
        }

        private void AddMasterSlaveJoints(IKinematicMachine machine)
        {
            foreach (IKinematicMachine masterMachine in machine.MotionMasters)
            {
                AddMasterSlaveJoint(masterMachine, machine);
            }
        }

        /// <summary>
        /// The controller's binding is released before its entities go, so later changes to its
        /// device list are no longer handled.
        /// </summary>
        private void RemoveDeviceController(IDeviceController deviceController)
        {
            RemoveBinding(deviceController);
            RemoveEntities(deviceController.ActiveDevices);
        }

        private void RemoveEntities(IEnumerable<IActiveDevice> devices)
        {
            foreach (IActiveDevice device in devices)
            {
                RemoveEntity(device);
            }
        }

        /// <summary>
        /// Hides the base RemoveEntity, which it calls first, and then removes the geometric-state
        /// handler attached in AddEntity.
        /// </summary>
        private void RemoveEntity(IActiveDevice device)
        {
            base.RemoveEntity(device);

            if (device is IKinematicMachine && (device as IKinematicMachine).GeometricStates.Count >= 1)
            {
                KinematicMachineModel model = GetDataEntity(device) as KinematicMachineModel;
                if (model != null)
                {
                    model.GeometricState.ObjectChanged -= GeometricStateObjectChanged;
                }
            }
        }
        #endregion
    }
}
