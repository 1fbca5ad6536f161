/*
 * Device port view model that tracks two partners: an offline partner from the configured topology
 * and an online partner. Setting either partner also stores its full name and recomputes
 * OnlineInfoIsDifferent. That flag is true only while the owner device is online and the two
 * partners differ. Each time the flag is set it drives IsSelected, which is mirrored onto the
 * online partner. The offline full name can also be edited directly; it is checked by the name
 * validator and feeds the IDataErrorInfo error and a tooltip. Owner device IsOnline and
 * StationName changes are followed through handlers that Dispose removes.
 */
namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.ViewModel.Port
{
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using Controls;
    using CoreUtil.Windows.Input;
    using Interfaces;
    using Resources;
    using BelneVel.CoreUtil.Windows.Input;

    public abstract class DevicePortViewModel : PortViewModel, IDataErrorInfo, IDevicePortViewModel, IDisposable, IComparable<IDevicePortViewModel>
    {
        #region Fields

        /// <summary>
        /// Created lazily on the first read of DeletePortCommand.
        /// </summary>
        private ICommand deletePortCommand;

        private bool isMarked;
        private bool isSelected;

        /// <summary>
        /// Starts true, so a port is not flagged before its first offline name assignment.
        /// </summary>
        private bool isValid = true;

        private bool onlineInfoIsDifferent;

        private IPortViewModel partnerPortOffline;

        private string partnerPortOfflineFullName;

        private IDevicePortViewModel partnerPortOnline;

        private string partnerPortOnlineFullName;

        #endregion

        #region Construction and Destruction

        protected DevicePortViewModel(
            ITopologyServices topologyServices,
            IDeviceViewModelBase ownerDevice,
            IPortIdentification portIdentification)
            : base(portIdentification)
        {
            this.TopologyServices = topologyServices;
            this.OwnerDevice = ownerDevice;
            // Starts empty. Offline partners that are device ports are added when assigned.
            this.ConnectablePorts = new ObservableCollection<IDevicePortViewModel>();

            // Both handlers are removed in Dispose. Until then the owner device's event holds a
            // reference to this port.
            this.OwnerDevice.PropertyChanged += this.OnOwnerDevicePropertyChanged;
            this.PropertyChanged += this.OnPropertyChanged;
        }

        #endregion

        #region Implementation of IComparable

        public abstract int CompareTo(IDevicePortViewModel other);

        #endregion

        #region Indexer Implementations

        public string this[string columnName]
        {
            get
            {
                // Only the offline partner name column can have an error, and a wrong format is
                // reported before an out-of-sync state. For example, a name that passes the
                // validator but differs from PartnerPortOffline.FullName returns the
                // synchronization message, filled with this port's full name and the typed name.
                if (columnName == "PartnerPortOfflineFullName")
                {
                    if (this.TopologyServices.NameValidator
                        .IsValidFullNameOfPort(this.PartnerPortOfflineFullName) == false)
                    {
                        return GetPartnerPortWrongFormatErrorMessage();
                    }
                    if (this.PartnerPortOfflineIsOutOfSync)
                    {
                        return GetSynchronizationFailedErrorMessage(
                            this.FullName,
                            this.PartnerPortOfflineFullName);
                    }
                }
                // Null means no error for the column, as IDataErrorInfo expects.
                return null;
            }
        }

        /// <summary>
        /// Never assigned, so it stays null.
        /// </summary>
        public string Error { get; }

        #endregion

        #region Implementation of IDevicePortViewModel

        public ObservableCollection<IDevicePortViewModel> ConnectablePorts { get; }

        /// <summary>
        /// The RelayCommand asks CanDeletePortCommandExecute whether it may run and calls
        /// OnDeletePortCommandExecute, so deletion is defined by subclasses.
        /// </summary>
        public ICommand DeletePortCommand => this.deletePortCommand
            ?? (this.deletePortCommand = new RelayCommand(this.OnDeletePortCommandExecute, this.CanDeletePortCommandExecute));

        public bool IsMarked
        {
            get
            {
                return this.isMarked;
            }
            set
            {
                this.isMarked = value;
                this.FirePropertyChanged(() => this.IsMarked);
            }
        }

        public bool IsSelected
        {
            get
            {
                return this.isSelected;
            }
            set
            {
                this.isSelected = value;

                // Selection is copied to the online partner, so both ends of a live link report
                // the same value. With no online partner, only this port changes.
                if (this.PartnerPortOnline != null)
                {
                    var partnerPort = (DevicePortViewModel)this.partnerPortOnline;

                    // next two lines are cheating -> assignment on partnerPortOnline won't work for Reconfigure
                    // additional private field should not be needed because they only serve UI logic
                    partnerPort.isSelected = value;
                    partnerPort.FirePropertyChanged(() => this.IsSelected);
                }

                this.FirePropertyChanged(() => this.IsSelected);
            }
        }

        public bool IsValid
        {
            get
            {
                return this.isValid;
            }
            private set
            {
                // Equal values return early, so IsValid is raised only on a real change.
                if (this.isValid == value)
                {
                    return;
                }

                this.isValid = value;
                this.FirePropertyChanged(() => this.IsValid);
            }
        }

        /// <summary>
        /// Handlers are removed whatever the disposing flag is, before the base detaches the port
        /// identification.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            this.OwnerDevice.PropertyChanged -= this.OnOwnerDevicePropertyChanged;
            this.PropertyChanged -= this.OnPropertyChanged;

            base.Dispose(disposing);
        }

        #endregion

        #region Properties

        public bool OnlineInfoIsDifferent
        {
            get
            {
                return this.onlineInfoIsDifferent;
            }
            private set
            {
                // Raised on every assignment, even with an unchanged value, so OnPropertyChanged
                // sets IsSelected again each time.
                this.onlineInfoIsDifferent = value;
                this.FirePropertyChanged(() => this.OnlineInfoIsDifferent);
            }
        }

        public ITopologyServices TopologyServices { get; }

        public IDeviceViewModelBase OwnerDevice { get; }

        public IPortViewModel PartnerPortOffline
        {
            get
            {
                return this.partnerPortOffline;
            }
            set
            {
                // Runs before the field changes. A device port partner is added to
                // ConnectablePorts; any other value goes to the alternating port subscription.
                this.BeforePartnerPortOfflineSet(value);

                this.partnerPortOffline = value;
                this.FirePropertyChanged(() => this.PartnerPortOffline);
                // Goes through the name setter, so the name is validated and the sync and tooltip
                // notifications fire. A null partner makes the name null.
                this.PartnerPortOfflineFullName = this.partnerPortOffline?.FullName;

                // Recomputed only after both the partner and its name are stored, since the
                // comparison reads PartnerPortOffline.
                this.UpdateOnlineInfoIsDifferent();
            }
        }

        public string PartnerPortOfflineFullName
        {
            get
            {
                return this.partnerPortOfflineFullName;
            }
            set
            {
                // An unchanged name returns before validation, so IsValid and the notifications
                // are not refreshed.
                if (this.partnerPortOfflineFullName == value)
                {
                    return;
                }

                // IsValid is updated before the field is stored, and the new name is stored
                // whatever the outcome.
                this.ValidatePartnerPortFullName(value);

                this.partnerPortOfflineFullName = value;
                this.FirePropertyChanged(() => this.PartnerPortOfflineFullName);
                // Both derived values read the offline name and have no setters, so their
                // notifications are raised here.
                this.FirePropertyChanged(() => this.PartnerPortOfflineIsOutOfSync);
                this.FirePropertyChanged(() => this.ToolTipValidationText);
            }
        }

        public bool PartnerPortOfflineIsOutOfSync
        {
            get
            {
                // For example, name "X" with an assigned partner whose FullName is "Y" gives true,
                // while a null name with no partner gives false.
                return PartnerPortIsOutOfSync(
                    this.PartnerPortOfflineFullName,
                    this.PartnerPortOffline);
            }
        }

        public IDevicePortViewModel PartnerPortOnline
        {
            get
            {
                return this.partnerPortOnline;
            }
            set
            {
                this.partnerPortOnline = value;
                this.FirePropertyChanged(() => this.PartnerPortOnline);
                // Unlike the offline side, the online name is not validated and raises no derived
                // notifications.
                this.PartnerPortOnlineFullName = this.partnerPortOnline?.FullName;

                this.UpdateOnlineInfoIsDifferent();
            }
        }

        public string PartnerPortOnlineFullName
        {
            get
            {
                return this.partnerPortOnlineFullName;
            }
            set
            {
                if (this.partnerPortOnlineFullName == value)
                {
                    return;
                }

                this.partnerPortOnlineFullName = value;
                this.FirePropertyChanged(() => this.PartnerPortOnlineFullName);
            }
        }

        public bool PartnerPortOnlineIsOutOfSync
        {
            get
            {
                return PartnerPortIsOutOfSync(
                    this.PartnerPortOnlineFullName,
                    this.PartnerPortOnline);
            }
        }

        /// <summary>
        /// Computed on each read from the backing field. Bindings refresh through the notification
        /// raised in the offline name setter.
        /// </summary>
        public string ToolTipValidationText => this.TopologyServices
            .ValidationTooltipService.GetOfflinePortValidationTooltip(this.partnerPortOfflineFullName);

        #endregion

        #region Overrides

        public override string ToString()
        {
            // A missing offline partner name prints as the text null.
            return $"{this.OwnerDevice.StationName}; {this.Name}; "
                + $"PartnerPortOffline={this.partnerPortOfflineFullName ?? "null"}";
        }

        #endregion

        #region Methods

        protected virtual bool CanDeletePortCommandExecute(object obj)
        {
            // False in this class, so DeletePortCommand stays disabled unless a subclass overrides
            // this.
            return false;
        }

        protected virtual void OnDeletePortCommandExecute(object obj)
        {
        }

        private static string GetPartnerPortWrongFormatErrorMessage()
        {
            return BaseWrapperDtmResources.TopologyTableEditor_WrongPartnerPortFullNameFormat;
        }

        private static string GetSynchronizationFailedErrorMessage(
            string portFullName,
            string partnerPortFullName)
        {
            return string.Format(
                BaseWrapperDtmResources.TopologyTableEditor_PartnerPortFullNameSynchronizationFailed,
                portFullName,
                partnerPortFullName);
        }

        private static bool PartnerPortIsOutOfSync(
            string partnerPortFullName,
            IPortViewModel partnerPort)
        {
            // A comparison is made when either a name or a partner is present. A name with no
            // partner, or a partner whose FullName differs, is out of sync. An empty name against
            // a partner whose FullName is null counts as different, because empty and null are
            // unequal strings. An empty or null name with no partner is in sync.
            if (!string.IsNullOrEmpty(partnerPortFullName) || partnerPort != null)
            {
                return partnerPortFullName != partnerPort?.FullName;
            }
            return false;
        }

        private void BeforePartnerPortOfflineSet(IPortViewModel value)
        {
            // Either cast may give null. A value that is neither kind, including null, reaches
            // SubscribeToAlternatingPortChanges, which ignores null.
            var devicePort = value as IDevicePortViewModel;
            var alternatingPort = value as IAlternatingPortViewModel;

            if (devicePort != null)
            {
                this.CompleteConnectablePorts(devicePort);
            }
            else
            {
                this.SubscribeToAlternatingPortChanges(alternatingPort);
            }
        }

        private void CompleteConnectablePorts(IDevicePortViewModel devicePort)
        {
            // Keeps the collection free of duplicates when the same partner is assigned again.
            if (!this.ConnectablePorts.Contains(devicePort))
            {
                this.ConnectablePorts.Add(devicePort);
            }
        }

        private bool OnlineAndOfflineConnectionsAreDifferent()
        {
            // Reference comparison, so both partners being null counts as equal and gives no
            // difference.
            if (this.PartnerPortOffline == this.PartnerPortOnline)
            {
                return false;
            }

            // An offline alternating port still matches when the online partner is among its
            // connected device ports. Any other mismatch is a difference, including one side being
            // null.
            var alternatingConnector = this.PartnerPortOffline as AlternatingPortViewModel;

            return alternatingConnector == null
                || !alternatingConnector.ConnectedDevicePorts.Contains(this.PartnerPortOnline);
        }

        private void OnOwnerDevicePropertyChanged(object sender, PropertyChangedEventArgs eventArgs)
        {
            switch (eventArgs.PropertyName)
            {
                // OnlineInfoIsDifferent requires IsOnline, so going online or offline must
                // recompute it.
                case nameof(this.OwnerDevice.IsOnline):
                    this.UpdateOnlineInfoIsDifferent();
                    break;
                case nameof(this.OwnerDevice.StationName):
                    // A new station name rebuilds this port's full name through its
                    // identification.
                    this.UpdateFullName(this.OwnerDevice.StationName);
                    break;
            }
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs eventArgs)
        {
            // Couples the flag to selection. A port whose partners differ becomes selected, and it
            // is deselected when they match again.
            if (eventArgs.PropertyName == nameof(this.OnlineInfoIsDifferent))
            {
                this.IsSelected = this.OnlineInfoIsDifferent;
            }
        }

        private void SubscribeToAlternatingPortChanges(IAlternatingPortViewModel alternatingPort)
        {
            if (alternatingPort != null)
            {
                // The connected device ports decide the match for an alternating partner, so each
                // change to that collection recomputes the difference.
                alternatingPort.ConnectedDevicePorts.CollectionChanged +=
                    (sender, args) =>
                    {
                        this.UpdateOnlineInfoIsDifferent();
                    };
            }
        }

        private void UpdateFullName(ITopologyNameOfStation stationName)
        {
            this.PortIdentification.UpdateFullName(this.TopologyServices, stationName);
        }

        private void UpdateOnlineInfoIsDifferent()
        {
            // For example, partners that differ on an offline owner still give false.
            this.OnlineInfoIsDifferent = this.OwnerDevice.IsOnline && this.OnlineAndOfflineConnectionsAreDifferent();
        }

        private void ValidatePartnerPortFullName(string portFullName)
        {
            // Only the validity is stored here. The caller stores the name itself.
            this.IsValid = this.TopologyServices.NameValidator.IsValidFullNameOfPort(portFullName);
        }

        #endregion
    }
}
