/*
 * Presents a device controller as a diagram node that tracks whether the controller is online,
 * whether it is the time master of its network and whether its team's smartpad node should show.
 * The constructor hooks the controller, the device watcher, the cell's geometric changes and the
 * controller's network or team. Each of these events feeds one of three refresh paths: online
 * state, clock-master flag or smartpad visibility. A refresh raises a property change only when
 * its value actually changes. Dispose detaches every handler the constructor and later rewiring
 * attached.
 */
using System;
using System.ComponentModel;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using BelneVel.AtomsServices.Interfaces.CellServices;
using BelneVel.Atoms.Device;
using Resources = BelneVel.CellConfiguration.Properties.Resources;
using System.Drawing;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.Contracts;
using BelneVel.Contracts.Discovery;
using BelneVel.Online;
using Syritia.Components;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.ExtensionMethods;

namespace BelneVel.CellConfiguration.ViewModel
{
    /// <summary>
    /// Nodeviewmodel for controllers
    /// </summary>
    public sealed class DeviceControllerNodeViewModel : NodeViewModel
    {
        /// <summary>
        /// Kept after construction so Dispose can detach from the same watcher and service it
        /// subscribed to.
        /// </summary>
        readonly IOnlineDevices onlineDevices;
        readonly ICellServices cellServices;

        /// <summary>
        /// Network and team currently subscribed to; OnObjectChanged rewires them when the
        /// controller's grouping changes.
        /// </summary>
        IRobotsNetwork robotNetwork;
        IRoboTeam roboTeam;
        IDeviceController deviceController;
        private bool connected;
        private ImageSource stateImage;
        private bool stateVisibility;

        /// <summary>
        /// Both state images are converted from resource icons once per type and shared by all
        /// instances, so SetStateImage's Equals check can compare by reference.
        /// </summary>
        private static readonly ImageSource ConnectedImageSource = ToImageSource(Resources.Connected);
        private static readonly ImageSource DisconnectedImageSource = ToImageSource(Resources.Disconnected);

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="owner"><see cref="CellConfigurationViewModel"/></param>
        /// <param name="controller">the modelled <see cref="IDeviceController"/></param>
        /// <param name="onlineDevices"><see cref="IOnlineDevices"/></param>
        /// <param name="resourceService"><see cref="ICommonResourceService2"/></param>
        /// <param name="cellServices"><see cref="ICellServices"/></param>
        public DeviceControllerNodeViewModel(CellConfigurationViewModel owner, IDeviceController controller, IOnlineDevices onlineDevices, ICommonResourceService2 resourceService, ICellServices cellServices) : base(owner, controller)
        {
            this.deviceController = controller;
            this.onlineDevices = onlineDevices;
            this.cellServices = cellServices;

            deviceController.ObjectChanged += OnObjectChanged;
            onlineDevices.AllDeviceWatcher.DevicesChangedEvent += OnDevicesChanged;
            cellServices.GeometricChanged += OnGeometricChanged;
            ResourceService = resourceService;
            IsSubGraph = false;

            SubGraphKey = string.Empty;
            // When the controller has both a network and a team, the team branch runs second, so
            // the subgraph key ends up as the team's key.
            if (controller.Network != null)
            {
                SubGraphKey = GetKey(DeviceController.Network);
                robotNetwork = DeviceController.Network;
                robotNetwork.PropertyChanged += OnRobotNetworkPropertyChanged;
            }
            if (controller.Team != null)
            {
                SubGraphKey = GetKey(controller.Team);
                robotNetwork = DeviceController.Team.Network;
                roboTeam = controller.Team;
                roboTeam.PropertyChanged += OnRoboTeamPropertyChanged;
            }

            IsSubGraph = false;


            // Initial values are computed before any event arrives, so the view starts with
            // correct state and smartpad flags.
            this.RefreshOnlineState();
            this.RefreshSmartPadVisibility();
        }

        /// <summary>
        /// <see cref="NodeViewModel.AutomationId" />.
        /// </summary>
        /// <value>
        /// <see cref="IDeviceController.Identifier" />
        /// </value>
        public override string AutomationId
        {
            // Empty rather than null once Dispose has cleared the controller.
            get { return DeviceController == null ? string.Empty : DeviceController.Identifier; }
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public override ImageSource ClockMasterImage => ToImageSource(Resources.Clockmaster);

        /// <summary>
        /// true if the controller is online
        /// </summary>
        public bool Connected
        {
            get
            {
                return connected;
            }
            private set
            {
                // Raising only on a real change, with old and new value, keeps bound views from
                // redrawing on every device event.
                if (connected == value)
                {
                    return;
                }
                bool oldValue = connected;
                connected = value;
                RaisePropertyChanged("Connected", oldValue, value);
            }
        }

        /// <summary>
        /// <see cref="ModuleViewModel.DeviceController"/>
        /// </summary>
        public override IDeviceController DeviceController 
        {
            get { return deviceController; }
        }
        /// <inheritdoc/>
        public override bool Enabled { get { return !DeviceController.IsOutOfDate; } }

        /// <inheritdoc/>
        public override ImageSource ImageSource
        {
            get
            {
                // An out-of-date controller shows a fixed disabled icon from the resource service
                // instead of the base image.
                if (DeviceController.IsOutOfDate)
                {
                    return ToImageSource(ResourceService.GetIcon("KR C4 Disabled"));
                }
                return base.ImageSource;
            }
        }

        /// <inheritdoc/>
        public override bool IsClockMaster
        {
            get
            {
                // The time master is looked up either on the controller's own network or, failing
                // that, on its team's network; with neither, the node is never clock master.
                if (DeviceController.Network != null)
                {
                    return Equals(DeviceController.Network.TimeMaster, DeviceController);
                }
                if (DeviceController.Team != null)
                {
                    return DeviceController.Team.Network != null && Equals(DeviceController.Team.Network.TimeMaster, DeviceController);
                }
                return false;
            }
        }

        /// <summary>
        /// <see cref="ICommonResourceService2"/>
        /// </summary>
        public ICommonResourceService2 ResourceService { get; }

        /// <inheritdoc/>
        public override ImageSource StateImage
        {
            get
            {
                return stateImage;
            }
        }

        /// <inheritdoc/>
        public override bool StateVisibility
        {
            get
            {
                return stateVisibility;
            }
        }
        /// <summary>
        /// determines if the smartpad node for a smartpad should be visible or not
        /// </summary>
        public bool SmartPadVisibility { get; private set; }

        /// <summary>
        /// the template key for this node
        /// </summary>
        public override string TemplateKey
        {
            get { return "ControllerTemplate"; }
        }

        /// <summary>
        /// Detaches from the network, team and controller before clearing them. The watcher and
        /// cell service fields are readonly, so they are unsubscribed but kept.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (robotNetwork != null)
            {
                robotNetwork.PropertyChanged -= OnRobotNetworkPropertyChanged;
            }
            robotNetwork = null;

            if (roboTeam != null)
            {
                roboTeam.PropertyChanged -= OnRoboTeamPropertyChanged;
            }
            roboTeam = null;

            if (deviceController != null)
            {
                deviceController.ObjectChanged -= OnObjectChanged;
            }
            deviceController = null;

            onlineDevices.AllDeviceWatcher.DevicesChangedEvent -= OnDevicesChanged;
            cellServices.GeometricChanged -= OnGeometricChanged;
        }

        /// <inheritdoc/>
        protected override void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // IsOutOfDate drives both the icon and Enabled, so both are re-raised and the
                // owner is asked to update the diagram.
                case "IsOutOfDate":
                    RaisePropertyChanged("ImageSource");
                    RaisePropertyChanged("Enabled");
                    Owner.Update(true);
                    break;
                case "Image":
                    RaisePropertyChanged("ImageSource");
                    Owner.Update(true);
                    break;
                // Online lookup matches devices by identifier, so a renamed controller must
                // re-evaluate its online state.
                case "Identifier":
                    this.RefreshOnlineState();
                    Owner.Update(true);
                    break;
            }
            // The base handler runs last, after this node's derived properties have been raised.
            base.OnPropertyChanged(sender, e);
        }
        /// <summary>
        /// The icon is saved to a memory stream that is rewound to the start, because
        /// BitmapFrame.Create reads from the current position.
        /// </summary>
        private static ImageSource ToImageSource(Icon icon)
        {
            var stream = new MemoryStream();
            icon.Save(stream);
            stream.Seek(0, SeekOrigin.Begin);
            return BitmapFrame.Create(stream);
        }
        void OnGeometricChanged(object sender, ListChangedEventArgs e)
        {
            this.RefreshSmartPadVisibility();
        }

        void OnDevicesChanged(object sender, DevicesChangedEventArgs e)
        {
            // A cleared repository carries no single device, so state is refreshed
            // unconditionally; other changes matter only for the device whose Id equals this
            // controller's Identifier.
            if (e.ChangeType == RepositoryChangeType.Clear)
            {
                RefreshOnlineState();
                return;
            }
            if (e.Device == null || deviceController == null)
            {
                return;
            }

            if (e.Device.Id != deviceController.Identifier)
            {
                return;
            }

            RefreshOnlineState();
        }

        /// <summary>
        /// Runs on any change of the controller, since its network, team or time-master role may
        /// have moved.
        /// </summary>
        private void OnObjectChanged(object sender, ObjectChangedEventArgs e)
        {
            this.RaisePropertyChanged("IsClockMaster");

            // Old handlers are removed first so that resubscribing below never attaches the same
            // handler twice.
            if (this.robotNetwork != null)
            {
                this.robotNetwork.PropertyChanged -= this.OnRobotNetworkPropertyChanged;
            }

            if (this.roboTeam != null)
            {
                this.roboTeam.PropertyChanged -= this.OnRoboTeamPropertyChanged;
            }

            if (this.DeviceController.Network != null)
            {
                // A network that has controllers but no group node yet gets one added, so this
                // node has a subgraph to join.
                if (this.DeviceController.Network.Controllers.Count > 0 && Owner.FindNodeViewModel(this.DeviceController.Network) == null)
                {
                    Owner.AddNode(new RobotsNetworkNodeViewModel(this.Owner, this.DeviceController.Network, this.Owner.GroupsVisible));
                }

                this.SubGraphKey = GetKey(this.DeviceController.Network);
                this.robotNetwork = this.DeviceController.Network;
                this.robotNetwork.PropertyChanged += this.OnRobotNetworkPropertyChanged;
            }

            // As in the constructor, a team overrides the network key when both are set.
            if (this.DeviceController.Team != null)
            {
                this.SubGraphKey = GetKey(this.DeviceController.Team);
                this.robotNetwork = this.DeviceController.Network;
                this.roboTeam = this.DeviceController.Team;
                this.roboTeam.PropertyChanged += this.OnRoboTeamPropertyChanged;
            }

            this.RefreshSmartPadVisibility();
        }

        void OnRobotNetworkPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "TimeMaster")
            {
                RaisePropertyChanged("IsClockMaster");
            }
        }

        void OnRoboTeamPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsSharedPendantDisabled")
            {
                this.RefreshSmartPadVisibility();
            }
        }

        private void RefreshOnlineState()
        {
            // Only identifiers starting with "S-" are checked for online state; any other
            // controller is marked disconnected and its state indicator hidden. The connected
            // image is still assigned, but it is not visible.
            if (this.deviceController == null || this.deviceController.Identifier == null || !this.deviceController.Identifier.StartsWith("S-"))
            {
                Connected = false;
                this.SetStateVisibility(false);
                this.SetStateImage(ConnectedImageSource);
                return;
            }

            this.Connected = this.onlineDevices.IsOnline(this.deviceController);
            this.SetStateImage(this.Connected ? ConnectedImageSource : DisconnectedImageSource);
            this.SetStateVisibility(true);
        }

        private void SetStateVisibility(bool newValue)
        {
            if (this.stateVisibility == newValue)
            {
                return;
            }
            var oldValue = this.stateVisibility;
            this.stateVisibility = newValue;
            RaisePropertyChanged(nameof(StateVisibility), oldValue, newValue);
        }

        private void SetStateImage(ImageSource newValue)
        {
            if (Equals(this.stateImage, newValue))
            {
                return;
            }
            var oldValue = this.stateImage;
            this.stateImage = newValue;
            RaisePropertyChanged(nameof(StateImage), oldValue, newValue);
        }

        /// <summary>
        /// The smartpad node shows only when the controller is enabled, belongs to a team, and that
        /// team does not use a shared pendant. For example, an out-of-date controller in such a
        /// team yields false.
        /// </summary>
        private void RefreshSmartPadVisibility()
        {
            bool newValue = Enabled && this.deviceController.Team != null && !this.deviceController.Team.IsSharedPendantUsed();
            if (newValue == SmartPadVisibility)
            {
                return;
            }
            
            bool oldValue = SmartPadVisibility;
            SmartPadVisibility = newValue;
            RaisePropertyChanged(nameof(SmartPadVisibility), oldValue, newValue);
        }
    }
}
