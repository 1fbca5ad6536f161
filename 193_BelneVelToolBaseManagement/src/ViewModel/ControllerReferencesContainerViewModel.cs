using System;
using System.Collections.ObjectModel;
using System.Linq;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.DeviceControllerServices;
using BelneVel.AtomsServices.Interfaces.ToolBaseManagement;
using BelneVel.CoreUtil.Windows;
using BelneVel.ToolBaseManagement.Properties;

namespace BelneVel.ToolBaseManagement.ViewModel
{
    /// <summary>
    /// Top-level tree node for one device controller. It owns one tool container and one base
    /// container per robot and disposes them when the robot goes away or this instance is disposed.
    /// </summary>
    public class ControllerReferencesContainerViewModel : NotifyPropertyChanged, IToolBaseObjectsContainer, IDisposable
    {
        #region Attributes

        private readonly ICooperationManager cooperationManager;
        #endregion

        #region Constructor(s)

        /// <summary>
        /// Creates a new instance of class ControllerReferencesContainerViewModel.
        /// </summary>
        public ControllerReferencesContainerViewModel(IObjectStore objectStore, Atoms.Device.IDeviceController deviceController, IDeviceControllerServices deviceControllerServices, ICommandProvider commandProvider, IToolBaseManagement toolBaseManagement, ICommonResourceService2 resourceService, IUICommandProvider uiCommandProvider, ICooperationManager cooperationManager)
        {
            // The services are kept so that containers created later for newly added robots get
            // the same dependencies as the initial ones.
            ObjectStore = objectStore;
            DeviceController = deviceController;
            DeviceControllerServices = deviceControllerServices;
            CommandProvider = commandProvider;
            UiCommandProvider = uiCommandProvider;
            ResourceService = resourceService;
            this.cooperationManager = cooperationManager;
            ToolBaseManagementService = toolBaseManagement;

            NodeReferencesContainers = new ObservableCollection<INodeReferencesContainer>();

            // Every active device that is a robot gets containers here. Robots added
            // later arrive through OnActiveDevicesChanged.
            foreach (var robot in DeviceController.ActiveDevices.OfType<Atoms.KinematicMachine.IKinematicMachine>().Where(m => m.IsRobot))
            {
                // With no robot present, the collection starts empty and stays so until a robot is
                // added.
                AddNodeReferences(robot);
            }

            DeviceController.ObjectChanged += OnDeviceControllerChanged;
            // Both subscriptions are removed in Dispose, so that method must run or the controller
            // and services keep this instance alive.
            DeviceControllerServices.ActiveDevicesChanged += OnActiveDevicesChanged;
        }

        #endregion

        #region Event(s)

        /// <summary>
        /// Raised when the device controller has been changed.
        /// </summary>
        public event EventHandler<DeviceControllerChangedArgs> DeviceControllerChanged;

        #endregion

        #region Propert(ies)

        /// <summary>
        /// Gets or sets the command provider.
        /// </summary>
        public ICommandProvider CommandProvider { get; set; }

        /// <summary>
        /// Gets the device controller.
        /// </summary>
        public Atoms.Device.IDeviceController DeviceController { get; private set; }

        /// <summary>
        /// Gets or sets the device controller service.
        /// </summary>
        public IDeviceControllerServices DeviceControllerServices { get; set; }

        /// <summary>
        /// Gets the header.
        /// </summary>
        public string Header
        {
            get
            {
                return DeviceController.DisplayName;
            }
        }

        /// <summary>
        /// Gets the image source.
        /// </summary>
        public object ImageSource
        {
            get
            {
                return DefaultImageAttribute.GetValue(DeviceController);
            }
        }

        /// <summary>
        /// Gets the node reference viewmodels for this controller.
        /// </summary>
        public ObservableCollection<INodeReferencesContainer> NodeReferencesContainers { get; private set; }

        /// <summary>
        /// Gets or sets the object store.
        /// </summary>
        public IObjectStore ObjectStore { get; set; }

        /// <summary>
        /// Gets or sets the common resource service.
        /// </summary>
        public ICommonResourceService2 ResourceService { get; set; }

        /// <summary>
        /// Gets or sets the tool base management service.
        /// </summary>
        public IToolBaseManagement ToolBaseManagementService { get; set; }

        /// <summary>
        /// Gets or sets the ui command provider.
        /// </summary>
        public IUICommandProvider UiCommandProvider { get; private set; }

        #endregion

        #region IDisposable

        /// <summary>
        /// Deallocates all referenced resources in this instance.
        /// </summary>
        public void Dispose()
        {
            // Unsubscribe before disposing the children so no change event can reach containers
            // that are already disposed.
            DeviceControllerServices.ActiveDevicesChanged -= OnActiveDevicesChanged;
            DeviceController.ObjectChanged -= OnDeviceControllerChanged;
            foreach (var nodeReferencesContainer in NodeReferencesContainers)
            {
                nodeReferencesContainer.Dispose();
            }
        }
        #endregion

        #region Private method(s)

        /// <summary>
        /// Adds the node references.
        /// </summary>
        private void AddNodeReferences(Atoms.KinematicMachine.IKinematicMachine robot)
        {
            // The tool container comes first and the base container second. Each robot adds
            // exactly this pair, and DeleteNodeReferences removes both by machine.
            NodeReferencesContainers.Add(new NodeTcpReferencesViewModel(ObjectStore, robot, ToolBaseManagementService, ResourceService, CommandProvider, UiCommandProvider, cooperationManager));

            NodeReferencesContainers.Add(new NodeFrameReferencesViewModel(ObjectStore, robot, ToolBaseManagementService, ResourceService, CommandProvider, UiCommandProvider));
        }

        private void DeleteNodeReferences(Atoms.KinematicMachine.IKinematicMachine kinematicMachine)
        {
            // ToList takes a snapshot, because removing from the ObservableCollection while
            // enumerating the live query would throw.
            foreach (var nodeReferencesContainer in NodeReferencesContainers.Where(nodeReferencesContainer => nodeReferencesContainer.Machine.Equals(kinematicMachine)).ToList())
            {
                NodeReferencesContainers.Remove(nodeReferencesContainer);
                // Remove the container before disposing it, so the bound view never shows a
                // disposed item.
                nodeReferencesContainer.Dispose();
            }
        }

        /// <summary>
        /// Repopulates this viewmodels children.
        /// </summary>
        private void OnActiveDevicesChanged(object sender, ControllerChildsChangedEventArgs<Atoms.Device.IActiveDevice> e)
        {
            switch (e.ListChangedType)
            {
                case System.ComponentModel.ListChangedType.ItemAdded:
                    {
                        // NewIndex points into the list after the change, so the added device is
                        // read from CurrentValues. Non-robot devices are ignored.
                        var newObject = e.CurrentValues[e.NewIndex] as Atoms.KinematicMachine.IKinematicMachine;
                        if (newObject != null)
                        {
                            if (newObject.IsRobot)
                                AddNodeReferences(newObject);
                        }
                        break;
                    }

                case System.ComponentModel.ListChangedType.ItemDeleted:
                    {
                        // An empty device list after a delete means every robot is gone, so all
                        // containers are dropped without a lookup. These containers are cleared
                        // but not disposed.
                        if (e.CurrentValues.Count == 0)
                        {
                            NodeReferencesContainers.Clear();
                        }
                        else
                        {
                            // The deleted item no longer exists in CurrentValues, so it is read
                            // from OldValues at the same index.
                            var deletedObject = e.OldValues[e.NewIndex] as Atoms.KinematicMachine.IKinematicMachine;
                            if (deletedObject != null)
                            {
                                DeleteNodeReferences(deletedObject);
                            }
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Raises the device changed event and announces that the display name of the controller has changed.
        /// </summary>
        private void OnDeviceControllerChanged(object sender, ObjectChangedEventArgs e)
        {
            // A change to the controller object may rename it, so Header is re-announced before
            // listeners are told.
            FirePropertyChanged(() => Header);
            // Copy the handler first so an unsubscribe from another thread cannot null it between
            // the check and the call.
            var handler = DeviceControllerChanged;
            if (handler != null)
                handler(this, new DeviceControllerChangedArgs(DeviceController));
        }

        #endregion
    }
}
