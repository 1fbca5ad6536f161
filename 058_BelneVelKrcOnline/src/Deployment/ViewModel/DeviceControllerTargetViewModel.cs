namespace BelneVel.KrcOnline.Deployment.ViewModel
{
    using System;
    using System.Windows;
    using System.Windows.Input;
    using Syritia.UIFramework;
    using AtomsServices;
    using AtomsServices.DeviceControllerServices;
    using AtomsServices.ExtensionMethods;
    using AtomsServices.Interfaces.Deployment;
    using Contracts;
    using Contracts.DeviceInfoService;
    using Contracts.Discovery;
    using CoreUtil.DependencyInjection;
    using CoreUtil.Logging;
    using CoreUtil.Windows;
    using CoreUtil.Windows.Input;
    using Atoms;
    using Atoms.Device;
    using OnlineSelection;
    using Properties;

    /// <summary>
    ///     Special view model that handles controllers for deployment target
    /// </summary>
    public class DeviceControllerTargetViewModel : NotifyPropertyChanged, ITargetViewModel
    {
        private ICommand assignControllerCommand;
        private string assignImageTooltip;
        private bool isSelectedForDeployment;
        private RelayCommand mergeCommand;
        private string onlineBaseAddess;
        private string onlineName;
        private DeviceControllerTarget target;

        /// <summary>
        ///     Initializes a new instance of the <see cref="DeviceControllerTargetViewModel" /> class.
        /// </summary>
        /// <param name="controller">The controller.</param>
        public DeviceControllerTargetViewModel(IDeviceController controller)
        {
            this.Controller = controller;
            // The target wraps the same controller, so IsAssigned and images reflect the
            // controller's current state.
            this.target = new DeviceControllerTarget(this.Controller);
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="DeviceControllerTargetViewModel" /> class.
        /// </summary>
        /// <param name="onlineSelection">The online selection.</param>
        /// <param name="allDeviceWatcher">The all device watcher.</param>
        /// <param name="controller">The controller.</param>
        /// <param name="commandManager">The command manager.</param>
        /// <param name="selectForDeployment">Preferred value for selection</param>
        [InjectionConstructor]
        public DeviceControllerTargetViewModel(IOnlineSelection onlineSelection,
                                               IDeviceWatcher allDeviceWatcher,
                                               IDeviceController controller,
                                               ISyritiaCommandManager commandManager,
                                               bool? selectForDeployment)
            : this(controller)
        {
            this.OnlineSelection = onlineSelection;
            this.CommandManager = commandManager;

            // Looks up the device last linked by identifier; when none is found the row starts
            // unassigned and unselected.
            var onlineInfo = allDeviceWatcher.GetDevice(controller.Identifier);

            if (onlineInfo != null)
            {
                this.UpdateViewModel(onlineInfo, selectForDeployment);
            }
        }

        /// <summary>
        ///     Gets the assign target command.
        /// </summary>
        /// <value>The assign target command.</value>
        public ICommand AssignTargetCommand
        {
            get { return this.assignControllerCommand ?? (this.assignControllerCommand = new RelayCommand(o => this.AssignController())); }
        }

        /// <summary>
        ///     Gets the target information.
        /// </summary>
        /// <value>The target information.</value>
        public ITargetInfo TargetInfo
        {
            get { return this.target; }
        }

        /// <summary>
        ///     Gets the name of the local.
        /// </summary>
        /// <value>The name of the local.</value>
        public string LocalName
        {
            get { return this.Controller.DisplayName; }
        }

        /// <summary>
        ///     Gets the local image.
        /// </summary>
        /// <value>The local image.</value>
        public object LocalImage
        {
            get { return this.TargetInfo.LocalImage; }
        }

        /// <summary>
        ///     Gets the assigned device.
        /// </summary>
        /// <value>The assigned device.</value>
        public bool IsAssigned
        {
            get { return this.TargetInfo.IsAssigned; }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether this instance is selected for deployment.
        /// </summary>
        /// <value><c>true</c> if this instance is selected for deployment; otherwise, <c>false</c>.</value>
        public bool IsSelectedForDeployment
        {
            get { return this.isSelectedForDeployment; }

            set
            {
                if (this.isSelectedForDeployment == value)
                {
                    return;
                }

                this.isSelectedForDeployment = value;
                this.FirePropertyChanged(() => this.IsSelectedForDeployment);
            }
        }

        /// <summary>
        ///     Gets the additional icon.
        /// </summary>
        /// <value>The additional icon.</value>
        public object AdditionalIcon
        {
            get { return this.target.AdditionalIcon; }
        }

        /// <summary>
        ///     Gets the additional text.
        /// </summary>
        /// <value>The additional text.</value>
        public string AdditionalText
        {
            get { return this.target.AdditionalText; }
        }

        /// <summary>
        ///     Gets a value indicating whether this instance has additional information.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance has additional information; otherwise, <c>false</c>.
        /// </value>
        public bool HasAdditionalInfo
        {
            get { return true; }
        }

        /// <summary>
        ///     Gets a value indicating whether this instance can merge.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance can merge; otherwise, <c>false</c>.
        /// </value>
        public bool CanMerge { get; } = true;

        /// <summary>
        ///     Gets the merge command.
        /// </summary>
        public ICommand MergeCommand
        {
            get
            {
                // Under the VcWindowStyle resource the merge action is hidden by returning no
                // command.
                if (Application.Current?.TryFindResource("VcWindowStyle") != null)
                {
                    return null;
                }

                return this.mergeCommand ?? (this.mergeCommand =
                           new RelayCommand(o => this.CallMerge(), o => this.IsAssigned));
            }
        }

        /// <summary>
        ///     Gets the online address.
        /// </summary>
        /// <value>The online address.</value>
        public string OnlineAddess
        {
            get { return this.onlineBaseAddess; }

            set
            {
                if (this.onlineBaseAddess == value)
                {
                    return;
                }

                this.onlineBaseAddess = value;
                this.FirePropertyChanged(() => this.OnlineAddess);
            }
        }

        /// <summary>
        ///     Gets the online image.
        /// </summary>
        /// <value>The online image.</value>
        public object OnlineImage
        {
            get
            {
                if (!this.IsAssigned)
                {
                    return this.GetDisableIcon(this.Controller);
                }

                return this.LocalImage;
            }
        }

        /// <summary>
        ///     Gets the online name.
        /// </summary>
        /// <value>The online name.</value>
        public string OnlineName
        {
            get { return this.onlineName; }

            private set
            {
                if (this.onlineName == value)
                {
                    return;
                }

                this.onlineName = value;
                this.FirePropertyChanged(() => this.OnlineName);
            }
        }

        /// <summary>
        ///     Gets or sets the assign image tool tip.
        /// </summary>
        /// <value>The assign image tool tip.</value>
        public string AssignImageToolTip
        {
            get { return this.assignImageTooltip; }
            set
            {
                if (this.assignImageTooltip == value)
                {
                    return;
                }

                this.assignImageTooltip = value;
                this.FirePropertyChanged(() => this.AssignImageToolTip);
            }
        }

        /// <summary>
        ///     Gets or sets the command manager.
        /// </summary>
        /// <value>The command manager.</value>
        public ISyritiaCommandManager CommandManager { get; set; }

        /// <summary>
        ///     Gets or sets the full device info.
        /// </summary>
        /// <value>The full device info.</value>
        public FullDeviceInfo FullDeviceInfo { get; set; }

        /// <summary>
        ///     Gets the online selection.
        /// </summary>
        /// <value>The online selection.</value>
        public IOnlineSelection OnlineSelection { get; }

        /// <summary>
        ///     Gets the device controller.
        /// </summary>
        /// <value>The device controller.</value>
        internal IDeviceController Controller { get; }

        /// <summary>
        ///     Sets the selected device.
        /// </summary>
        /// <param name="deviceController">The device controller.</param>
        /// <param name="fullDeviceInfo">The full device information.</param>
        public static void SetSelectedDeviceInfo(IDeviceController deviceController, FullDeviceInfo fullDeviceInfo)
        {
            using (var trans = new OsTrans(deviceController))
            {
                // Identifier, base address and cell id are written in one transaction so the link
                // is stored as a whole.
                deviceController.Identifier = fullDeviceInfo.Id;
                deviceController.BaseAddress = fullDeviceInfo.BaseAddress;
                if (deviceController.Parent is ICell cell)
                {
                    // Overwrites the cell id from the device, which may be null if the device
                    // reports none.
                    cell.Identifier = fullDeviceInfo.CellId;
                }

                trans.EndUpdate();
            }
        }

        /// <summary>
        ///     Assigns the controller.
        /// </summary>
        private void AssignController()
        {
            if (this.OnlineSelection == null)
            {
                return;
            }

            if (this.FullDeviceInfo == null)
            {
                // First call seeds the selection dialog from the project: the current identifier
                // only when already linked, otherwise an empty info.
                this.FullDeviceInfo = this.IsAssigned ? new FullDeviceInfo(this.Controller.Identifier) : new FullDeviceInfo();
                this.FullDeviceInfo.BaseAddress = this.Controller.BaseAddress;
                // The firmware version is prefixed with "V" for both FirmwareVersion and Version;
                // e.g. 8.6 gives "V8.6".
                this.FullDeviceInfo.FirmwareVersion = "V" + this.Controller.FirmwareVersion;
                this.FullDeviceInfo.Version = "V" + this.Controller.FirmwareVersion;
                // Controller types containing "V" are shown as "VKR C", all others as "KR C".
                this.FullDeviceInfo.Type = this.Controller.ControllerType.Contains("V") ? "VKR C" : "KR C";
            }

            this.FullDeviceInfo = this.OnlineSelection.GetSelectedDeviceInfo(this.FullDeviceInfo, this.TargetInfo.LocalName, this.FullDeviceInfo.Type, this.FullDeviceInfo.FirmwareVersion);
            // A null result means the dialog was cancelled; the controller stays unchanged.
            if (this.FullDeviceInfo == null)
            {
                return;
            }

            SetSelectedDeviceInfo(this.Controller, this.FullDeviceInfo);
            this.UpdateViewModel(this.FullDeviceInfo);
        }

        /// <summary>
        ///     Calls the merge.
        /// </summary>
        private void CallMerge()
        {
            // Assumes the command is registered; a missing command info would throw here.
            var mergeCommandInfo = this.CommandManager.GetCommandInfo("CellConfiguration.GetLatestVersion");
            mergeCommandInfo.Command.Execute(null, this.target.Controller);
        }

        /// <summary>
        ///     Gets the disable icon.
        /// </summary>
        /// <param name="controller">The controller.</param>
        /// <returns></returns>
        private Uri GetDisableIcon(IDeviceController controller)
        {
            switch (controller.GetControllerGenerationType())
            {
                case ControllerGenerationType.Krc4:
                case ControllerGenerationType.Vkrc4:
                    return Icons.Krc4DisableUri;
                case ControllerGenerationType.Krc5:
                    return Icons.Krc5DisableUri;
                // Unknown generations fall back to the KRC4 icon.
                default:
                    return Icons.Krc4DisableUri;
            }
        }

        /// <summary>
        ///     Updates the view model.
        /// </summary>
        /// <param name="fullDeviceInfo">The full device information.</param>
        /// <param name="selectForDeployment">Preferred value for selection</param>
        private void UpdateViewModel(FullDeviceInfo fullDeviceInfo, bool? selectForDeployment = null)
        {
            // Shown as "name (host)", e.g. "Robot1 (pc-01)".
            this.OnlineName = fullDeviceInfo.Name + " (" + fullDeviceInfo.HostName + ")";
            this.OnlineAddess = fullDeviceInfo.BaseAddress;

            this.FullDeviceInfo = fullDeviceInfo;

            this.FirePropertyChanged(() => this.IsAssigned);
            this.FirePropertyChanged(() => this.OnlineImage);

            // Without a preference, a row is selected exactly when it is linked to a device.
            this.IsSelectedForDeployment = selectForDeployment ?? this.IsAssigned;

            this.AssignImageToolTip = string.Empty;
        }
    }
}
