/*
 * Drives the PROFINET topology editor between its offline and online views. State changes of the
 * communication DTM arrive through events subscribed in the constructor. Going online scans the
 * network through the communication channel and hands each scanned device to the matching device
 * view model in the catalog. Leaving online clears the online data of every visible device.
 * CommunicationState gates the two relay commands, and applying the online configuration copies
 * selected online port links into the offline ones, while Dispose unsubscribes and disposes the
 * catalog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using BelneVel.Dtms.Base.EventArgs;
using BelneVel.Dtms.Base.Topology.Interfaces;
using BelneVel.Dtms.Base.UserInterface.ModuleEditor.ViewModel;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Infrastructure;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.ViewModel.Device;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.ViewModel.Port;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.ViewModel.Topology.ConnectionsSynchronizer;
using BelneVel.Dtms.Profinet.Interfaces;
using BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.Infrastructure;

namespace BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.ViewModel.Topology
{
    public class ProfinetTopologyEditorViewModel : NotifyPropertyChanged, IProfinetTopologyEditorViewModel
    {
        private readonly ICommunicationChannelValidation communicationChannel;

        private readonly IProfinetCommunicationDtm profinetCommunicationDtm;

        /// <summary>
        /// Serialises GoOffline, so that clearing online data, changing the state and requerying
        /// commands run as one step for each caller.
        /// </summary>
        private readonly object syncObject = new ();

        private ICommand applyOnlineConfigCommand;

        private CommunicationState communicationState;

        private ICommand refreshOnlineConfigCommand;

        /// <summary>
        /// The constructor is protected, so only derived types create this view model. The catalog
        /// is built first because both connection synchronizers take it. Events are subscribed
        /// last, once everything their handlers touch exists.
        /// </summary>
        protected ProfinetTopologyEditorViewModel(IProfinetCommunicationDtm profinetCommunicationDtm, ITopologyServices topologyServices)
        {
            this.profinetCommunicationDtm = profinetCommunicationDtm;
            communicationChannel = profinetCommunicationDtm.CommunicationChannel;

            DevicesCatalog = new ProfinetDeviceViewModelsCatalog(topologyServices, profinetCommunicationDtm, this);
            OfflineConnectionsChangedNotifier = new OfflineConnectionsSynchronizer(topologyServices, DevicesCatalog);
            OnlineConnectionsChangedNotifier = new OnlineConnectionsSynchronizer(topologyServices, DevicesCatalog);
            SubscribeToProfinetCommunicationDtmEvents();
        }

        public ICommand ApplyOnlineConfigCommand
        {
            // The command is created once, on first access. CanApplyOnlineConfig decides whether
            // it is available.
            get { return applyOnlineConfigCommand ?? (applyOnlineConfigCommand = new RelayCommand(ApplyOnlineConfig, CanApplyOnlineConfig)); }
        }

        public CommunicationState CommunicationState
        {
            get
            {
                return communicationState;
            }
            private set
            {
                communicationState = value;
                // The change notification is raised on every assignment, even when the value is
                // unchanged.
                FirePropertyChanged(() => CommunicationState);
            }
        }

        public IDeviceViewModelsCatalog DevicesCatalog { get; }

        public ICommand RefreshOnlineConfigCommand
        {
            // The command is created once. It runs a refresh that first goes offline and then
            // online again, and it is available only while the state is Connected.
            get { return refreshOnlineConfigCommand ?? (refreshOnlineConfigCommand = new RelayCommand(async _ => await RefreshOnlineConfigCommandExecute().ConfigureAwait(false), CanRefreshOnlineConfig)); }
        }

        public IPortConnectionsSynchronizer OfflineConnectionsChangedNotifier { get; }

        public IPortConnectionsSynchronizer OnlineConnectionsChangedNotifier { get; }

        public void ApplyChanges()
        {
            // INFO: If DTM XML is currently invalid (e.g. corrupted), no "Apply" happens at all, which may lead to misinterpretation of the current state (e.g. now online/offline?).
            if (!DevicesCatalog.IsValid)
            {
                return;
            }

            // Only configured devices flagged as Modified are applied. Virtual devices and
            // unchanged devices are left as they are.
            var changedDevices = DevicesCatalog.VisibleDevices.OfType<ConfiguredDeviceViewModel>().Where(cd => cd.Modified);
            foreach (var deviceViewModel in changedDevices)
            {
                deviceViewModel.ApplyChanges();
            }
        }

        public async Task GoOnlineAsync()
        {
            // The state shows ConnectionPending while the scan runs. It becomes Connected only
            // after every scanned device has been processed.
            CommunicationState = CommunicationState.ConnectionPending;
            await ReadOnlineConfiguration().ConfigureAwait(false);
            UpdateCommandBindings();
            CommunicationState = CommunicationState.Connected;
        }

        protected static void UpdateCommandBindings()
        {
            // Asks WPF to re-evaluate CanExecute for all commands, so their availability follows
            // the new CommunicationState. The call goes through DispatcherInvoker because callers
            // reach it after awaits with ConfigureAwait(false), which may resume on another
            // thread.
            DispatcherInvoker.Invoke(new Action(CommandManager.InvalidateRequerySuggested));
        }

        private void ApplyOnlineConfig(object obj)
        {
            // Collects the ports the user selected whose online partner differs from the offline
            // information.
            var onlineConfigs = DevicesCatalog.VisibleDevicePorts.Where(p => p.OnlineInfoIsDifferent && p.IsSelected).ToList();

            // Keeps one port per online link. Iterating over a copy, each port still in the list
            // removes its online partner. For example, with selected partners A and B, A removes
            // B; B is then no longer in the list and removes nothing, so only A is applied.
            foreach (var devicePortViewModel in onlineConfigs.ToList())
            {
                if (onlineConfigs.Contains(devicePortViewModel))
                {
                    onlineConfigs.Remove(devicePortViewModel.PartnerPortOnline);
                }
            }

            foreach (var devicePortViewModel in onlineConfigs)
            {
                // Links where a communication device meets a virtual device are not copied. Every
                // other remaining port takes its online partner as its offline partner.
                if (!IsControllerConnectedToVirtualDevice(devicePortViewModel))
                {
                    devicePortViewModel.PartnerPortOffline = devicePortViewModel.PartnerPortOnline;
                }
            }
        }

        /// <summary>
        /// Returns true only when at least one end of the online link is a communication device and
        /// at least one end is a virtual device. A null online partner counts as neither.
        /// </summary>
        private static bool IsControllerConnectedToVirtualDevice(
            IDevicePortViewModel portViewModel)
        {
            if (!(portViewModel.OwnerDevice is ICommunicationDeviceViewModel) &&
                !(portViewModel.PartnerPortOnline?.OwnerDevice is ICommunicationDeviceViewModel))
            {
                return false;
            }

            return portViewModel.OwnerDevice is IVirtualDeviceViewModel ||
                   portViewModel.PartnerPortOnline?.OwnerDevice is IVirtualDeviceViewModel;
        }

        private bool CanApplyOnlineConfig(object obj)
        {
            // Applying needs a live connection and at least one selected port. Whether a selected
            // port actually differs online is checked only when the command runs.
            if (CommunicationState != CommunicationState.Connected)
            {
                return false;
            }

            return DevicesCatalog.VisibleDevicePorts.Any(p => p.IsSelected);
        }

        private bool CanRefreshOnlineConfig(object obj)
        {
            return CommunicationState == CommunicationState.Connected;
        }

        private void ClearOnlineData()
        {
            // Copies the visible devices into a list first, then resets each device's online data
            // by calling its GoOffline.
            DispatcherInvoker.Invoke(new Action(() => DevicesCatalog.VisibleDevices.ToList().ForEach(d => d.GoOffline())));
        }

        private void GoOffline()
        {
            lock (syncObject)
            {
                ClearOnlineData();
                CommunicationState = CommunicationState.ConnectionLost;
                UpdateCommandBindings();
            }
        }

        private async void ProfinetCommunicationDtmOnStateChanged(object sender, System.EventArgs eventArgs)
        {
            // Any DTM state other than Online is treated as a lost connection. The ConnectionLost
            // check keeps repeated offline notifications from clearing data and requerying
            // commands again.
            if (profinetCommunicationDtm.CurrentState == Dtms.Base.Base.State.Online)
            {
                await GoOnlineAsync().ConfigureAwait(false);
            }
            else if (communicationState != CommunicationState.ConnectionLost)
            {
                GoOffline();
            }
        }

        private void ProfinetCommunicationDtmOnUserInterfaceDetached(object sender,
            DtmUserInterfaceEventArgs dtmUserInterfaceEventArgs)
        {
            // Only detaching the communication settings interface disposes this view model.
            // Detaching any other interface leaves it subscribed.
            if (dtmUserInterfaceEventArgs.UserInterface.GetType() != typeof(ProfinetCommunicationSettings))
            {
                return;
            }

            Dispose();
        }

        private async Task ReadOnlineConfiguration()
        {
            // Each scanned device is matched by its NameOfStation. A physical device view model is
            // tried first, and if one is found the virtual lookup is skipped. Scanned devices that
            // are not in the catalog are ignored.
            var onlineConfig = communicationChannel.Scan();

            foreach (var deviceOnlineProxy in onlineConfig)
            {
                var nameOfStation = deviceOnlineProxy.OnlineDeviceInfo.NameOfStation;
                if (DevicesCatalog.GetDevice<IDeviceDtmViewModel<IDevicePortViewModel>>(nameOfStation) is { } physicalDevice)
                {
                    await physicalDevice.GoOnlineAsync(deviceOnlineProxy).ConfigureAwait(false);
                    continue;
                }
                
                if (DevicesCatalog.GetDevice<IDeviceViewModel<VirtualPortViewModel>>(nameOfStation) is { } virtualDevice)
                {
                    await virtualDevice.GoOnlineAsync(deviceOnlineProxy).ConfigureAwait(false);
                }
            }
        }

        private async Task RefreshOnlineConfigCommandExecute()
        {
            // Going offline first clears earlier online data, so the new scan starts from an empty
            // online view. The state passes through ConnectionLost and then ConnectionPending
            // before reaching Connected.
            GoOffline();
            await GoOnlineAsync().ConfigureAwait(false);
        }

        private void SubscribeToProfinetCommunicationDtmEvents()
        {
            profinetCommunicationDtm.StateChanged += ProfinetCommunicationDtmOnStateChanged;
            profinetCommunicationDtm.UserInterfaceDetached += ProfinetCommunicationDtmOnUserInterfaceDetached;
        }

        private void UnsubscribeFromProfinetCommunicationDtmEvents()
        {
            profinetCommunicationDtm.StateChanged -= ProfinetCommunicationDtmOnStateChanged;
            profinetCommunicationDtm.UserInterfaceDetached -= ProfinetCommunicationDtmOnUserInterfaceDetached;
        }
        #region IDisposable

        /// <summary>
        /// Releases managed resources only; when disposing is false, nothing is released. The
        /// null-conditional call tolerates a null catalog.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
            {
                return;
            }

            UnsubscribeFromProfinetCommunicationDtmEvents();
            DevicesCatalog?.Dispose();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
