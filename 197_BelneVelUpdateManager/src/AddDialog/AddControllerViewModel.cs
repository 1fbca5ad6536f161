using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;

using JetBrains.Annotations;
using BelneVel.KrcOnline.OnlineSelection;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.Windows;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.Update.Client;
using BelneVel.UpdateManager.Utils;

namespace BelneVel.UpdateManager.AddDialog
{
    /// <summary>
    /// Parameter for the add-dialog.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class AddressInfoEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AddressInfoEventArgs"/> class.
        /// </summary>
        /// <param name="address">The address.</param>
        /// <param name="state">The state.</param>
        public AddressInfoEventArgs(string address, ConnectionState state)
        {
            Address = address;
            State = state;
        }

        /// <summary>
        /// Gets the address.
        /// </summary>
        /// <value>
        /// The address.
        /// </value>
        public string Address { get; }

        /// <summary>
        /// Gets the state.
        /// </summary>
        /// <value>
        /// The state.
        /// </value>
        public ConnectionState State { get; }
    }

    /// <summary>
    /// ViewModel for the add controller dialog.
    /// </summary>
    public class AddControllerViewModel : NotifyPropertyChanged
    {
        private readonly IAddressInfoService addressInfoService;  
        private readonly IOnlineSelection onlineSelection;
        private ICommand addControllerCommand;

        private string address;
        private ConnectionState connectionState;
        private ICommand searchControllerCommand;
        private string serverName;

        /// <summary>
        /// Initializes a new instance of the <see cref="AddControllerViewModel" /> class.
        /// </summary>
        /// <param name="onlineSelection">The online selection.</param>
        public AddControllerViewModel([CanBeNull] IOnlineSelection onlineSelection)
            : this(new AddressInfoServiceService(), onlineSelection)
        {
            this.onlineSelection = onlineSelection;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AddControllerViewModel"/> class.
        /// </summary>
        /// <param name="addressInfoService">The address info service.</param>
        /// <param name="onlineSelection">The online selection.</param>
        /// <exception cref="System.ArgumentNullException">addressInfoService</exception>
        internal AddControllerViewModel([NotNull] IAddressInfoService addressInfoService, [CanBeNull] IOnlineSelection onlineSelection)
        {
            this.onlineSelection = onlineSelection;
            // Throws before subscribing, so a null service never leaves a half-wired instance.
            this.addressInfoService = addressInfoService ?? throw new ArgumentNullException(nameof(addressInfoService));
            // State updates from the service arrive through this handler and drive
            // ConnectionState.
            addressInfoService.StateAvailable += OnStateAvailable;
        }

        /// <summary>
        /// Event to close the add controller dialog.
        /// </summary>
        public event EventHandler CloseRequest;

        /// <summary>
        /// Gets the add controller command.
        /// </summary>
        /// <value>
        /// The add controller command.
        /// </value>
        public ICommand AddControllerCommand
        {
            get
            {
                return addControllerCommand
                       ?? (addControllerCommand = new RelayCommand(
                               o =>
                               {
                                   CloseRequest?.Invoke(this, EventArgs.Empty);
                               },
                               o => { return !string.IsNullOrWhiteSpace(Address); }));
            }
        }

        /// <summary>
        /// Gets or sets the address.
        /// </summary>
        /// <value>
        /// The address of the controller.
        /// </value>
        public string Address
        {
            get
            {
                return address;
            }
            set
            {
                if (address == value)
                    return;

                address = value;
                FirePropertyChanged(() => Address);

                // Every accepted change, including null or blank, is passed on so the service can
                // recheck reachability for the new address.
                addressInfoService.ChangeAddress(Address);
            }
        }

        /// <summary>
        /// Gets or sets the state of the connection.
        /// </summary>
        /// <value>
        /// The state of the connection.
        /// </value>
        public ConnectionState ConnectionState
        {
            get
            {
                return connectionState;
            }
            set
            {
                if (value == connectionState)
                    return;

                connectionState = value;
                FirePropertyChanged(() => ConnectionState);
                // ConnectionStateText derives from this state, so both notifications are raised
                // together.
                FirePropertyChanged(() => ConnectionStateText);
            }
        }

        /// <summary>
        /// Gets the connection state text.
        /// </summary>
        /// <value>
        /// The connection state text.
        /// </value>
        public string ConnectionStateText
        {
            get
            {
                // A blank address overrides any connection state with the invalid-address text.
                if (string.IsNullOrWhiteSpace(Address))
                {
                    return CommonResources.UpdateManager_AddControllerDialog_InvalidAddress;
                }

                switch (ConnectionState)
                {
                    case ConnectionState.Disconnected:
                        return CommonResources.UpdateManager_AddControllerDialog_ConnectionImpossible;
                    case ConnectionState.Connected:
                        return CommonResources.UpdateManager_AddControllerDialog_ConnectionPossible;
                    default:
                        // Every state other than Disconnected and Connected is shown as still
                        // connecting.
                        return CommonResources.UpdateManager_AddControllerDialog_Connecting;
                }
            }
        }

        /// <summary>
        /// Gets the search controller command.
        /// </summary>
        /// <value>
        /// The search controller command.
        /// </value>
        public ICommand SearchControllerCommand
        {
            get
            {
                return searchControllerCommand
                       ?? (searchControllerCommand = new RelayCommand(
                               o => { SearchController(); },
                               o => onlineSelection != null));
            }
        }

        /// <summary>
        /// Gets or sets the name of the server.
        /// </summary>
        /// <value>
        /// The name of the server.
        /// </value>
        public string ServerName
        {
            get
            {
                return serverName;
            }
            set
            {
                if (serverName == value)
                    return;

                serverName = value;
                FirePropertyChanged(() => ServerName);
            }
        }

        public void OnClosed(object sender, EventArgs e)
        {
            addressInfoService.Dispose();
        }

        [SonarSuppression("S1309", "S1172")]
        private void OnStateAvailable(object sender, AddressInfoEventArgs e)
        {
            ConnectionState = e.State;
        }

        private void SearchController()
        {
            // A null result means nothing was picked; Address and ServerName then stay as they
            // were.
            FullDeviceInfo deviceInfo = onlineSelection.GetSelectedDeviceInfo();
            if (deviceInfo == null)
            {
                return;
            }
            // Setting Address also triggers a reachability check through the service.
            Address = deviceInfo.BaseAddress;
            ServerName = deviceInfo.Name;
        }
    }
}
