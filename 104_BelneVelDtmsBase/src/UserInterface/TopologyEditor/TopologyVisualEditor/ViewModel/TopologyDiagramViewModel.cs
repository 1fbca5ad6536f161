/*
 * Diagram model for the topology editor: nodes are the catalog's available devices keyed by
 * station display name, and links are connection view models held in a local collection. Offline
 * connect and disconnect events from the editor are mirrored into that collection, while links the
 * user draws or deletes become PartnerPortOffline changes on the ports. A change of the editor's
 * communication state rebuilds alarms and reloads links through the dispatcher. While online, a
 * background loop periodically refreshes alarms through the abstract UpdateDeviceAlarmViewModels
 * that subclasses supply, and Dispose stops that loop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using JetBrains.Annotations;
using BelneVel.Dtms.Base.Enums;
using BelneVel.Dtms.Base.UserInterface.ModuleEditor.ViewModel;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Infrastructure;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Connection;
using Northwoods.GoXam.Model;
using BelneVel.CoreUtil.Windows.Input;

namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel
{
    public abstract class TopologyDiagramViewModel<TDeviceAlarmViewModel> : GraphLinksModel<IDeviceViewModel<IDevicePortViewModel>, string, string, ConnectionViewModel>, INotifyPropertyChanged, IDisposable {
        /// <summary>
        /// Extra wait per online device added to each refresh sleep; with 4 online devices the loop
        /// sleeps 5 s + 800 ms.
        /// </summary>
        private const int DeviceAlarmRefreshTimeMs = 200;
        protected readonly ObservableCollection<ConnectionViewModel> deviceConnections;
        /// <summary>
        /// Token of the current alarm refresh loop; replaced by each StartRefreshAlarms and left in
        /// place after cancelling.
        /// </summary>
        private CancellationTokenSource topologyUpdateCancel;
        private ICommand createNewVirtualDeviceCommand;
        private AlarmSeverity highestSeverity;
        private string alarmHeaderCount;
        /// <summary>
        /// firstInitialize is true for the rebuild after a communication state change and false for
        /// periodic refreshes and after a node is deleted.
        /// </summary>
        protected abstract void UpdateDeviceAlarmViewModels(bool firstInitialize);
        private readonly ObservableCollection<TDeviceAlarmViewModel> deviceAlarmViewModels;
        
        protected TopologyDiagramViewModel(ITopologyEditorViewModel topologyEditorViewModel) {
            this.TopologyEditorViewModel = topologyEditorViewModel;
            this.TopologyEditorViewModel.PropertyChanged += new PropertyChangedEventHandler(this.OnTopologyEditorViewModelPropertyChanged);
            this.TopologyEditorViewModel.OfflineConnectionsChangedNotifier.PortsConnected += new EventHandler<PortsConnectionChangedEventArgs>(this.OnOfflinePortsConnected);
            this.TopologyEditorViewModel.OfflineConnectionsChangedNotifier.PortsDisconnected += new EventHandler<PortsConnectionChangedEventArgs>(this.OnOfflinePortsDisconnected);
            this.deviceAlarmViewModels = new ObservableCollection<TDeviceAlarmViewModel>();
            this.deviceConnections = new ObservableCollection<ConnectionViewModel>();
            this.Modifiable = true;
            // Nodes are keyed by station display name, the same value ConnectionViewModel uses for
            // its From and To keys, so link ends resolve to device nodes.
            this.NodeKeyPath = "StationName.DisplayName";
            this.NodesSource = this.TopologyEditorViewModel.DevicesCatalog.AllAvailableDevices;
            this.LinksSource = this.deviceConnections;
        }
        
        private void StopRefreshAlarms() {
            // Only cancels the token; the source is neither disposed nor cleared, and cancelling
            // it again later has no further effect.
            CancellationTokenSource cancellationTokenSource = this.topologyUpdateCancel;
            if (cancellationTokenSource == null)
                return;
            cancellationTokenSource.Cancel();
        }

        /// <summary>
        /// The wait grows linearly with the online device count; for example, 10 online devices add
        /// 2000 ms.
        /// </summary>
        private TimeSpan GetScalingAlarmRefreshtTime() => TimeSpan.FromMilliseconds(this.TopologyEditorViewModel.DevicesCatalog.OnlineDevices.Count * DeviceAlarmRefreshTimeMs);

        private void StartRefreshAlarms() {
            // Cancels any previous loop so that it exits at its next check, before the new token
            // is stored.
            this.StopRefreshAlarms();
            var cancel = new CancellationTokenSource();
            this.topologyUpdateCancel = cancel;
            // The loop runs on a pool thread and checks cancellation only after each sleep, so a
            // stop takes effect up to one full wait later; the token passed here only keeps the
            // task from starting if it is already cancelled.
            Task.Factory.StartNew(() => {
                while (!cancel.IsCancellationRequested) {
                    Thread.Sleep(TimeSpan.FromSeconds(5.0) + this.GetScalingAlarmRefreshtTime());
                    // Alarms are refreshed only while the editor is online; in other states the
                    // loop keeps sleeping until it is cancelled.
                    if (this.TopologyEditorViewModel.CommunicationState == CommunicationState.Online)
                        DispatcherInvoker.Invoke(() => this.UpdateDeviceAlarmViewModels());
                }
            }, cancel.Token);
        }

        protected TopologyDiagramViewModel() { }

        public event PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Created on first access and then reused; it cannot execute while ReadOnlyMode is set.
        /// </summary>
        public ICommand CreateNewVirtualDeviceCommand => createNewVirtualDeviceCommand ?? (createNewVirtualDeviceCommand = new RelayCommand(OnCreateNewVirtualDeviceExecute, CanExecuteCreateNewVirtualDevice));

        private bool CanExecuteCreateNewVirtualDevice(object obj) => !ReadOnlyMode;

        public ObservableCollection<TDeviceAlarmViewModel> DeviceAlarmViewModels => deviceAlarmViewModels;

        public bool HasAlarmViewModels => DeviceAlarmViewModels.Any();

        public AlarmSeverity HighestSeverity
        {
            get => highestSeverity;
            protected set
            {
                highestSeverity = value;
                FirePropertyChanged();
            }
        }

        public string AlarmHeaderCount
        {
            get => alarmHeaderCount;
            protected set
            {
                alarmHeaderCount = value;
                FirePropertyChanged();
            }
        }

        public ITopologyEditorViewModel TopologyEditorViewModel { get; }

        public bool ReadOnlyMode { get; set; }


        /// <summary>
        /// Returning null here means copying a device node yields no node data.
        /// </summary>
        protected override IDeviceViewModel<IDevicePortViewModel> CopyNode1(IDeviceViewModel<IDevicePortViewModel> nodedata, CopyDictionary env) => null;

        /// <summary>
        /// Removes the device from the catalog first, then from the model, and then rebuilds alarms
        /// on the dispatcher.
        /// </summary>
        protected override void DeleteNode(IDeviceViewModel<IDevicePortViewModel> nodedata) {
            this.TopologyEditorViewModel.DevicesCatalog.RemoveVirtualDevice(nodedata);
            base.DeleteNode(nodedata);
            DispatcherInvoker.Invoke(() => this.UpdateDeviceAlarmViewModels());
        }

        protected void UpdateDeviceAlarmViewModels() => this.UpdateDeviceAlarmViewModels(false);

        protected override void DeleteLink(ConnectionViewModel linkdata) {
            // A null link is ignored and nothing is removed.
            if (linkdata == null)
                return;
            var portFrom = linkdata.PortFrom;
            var portTo = linkdata.PortTo;
            // Applies InsertLink's end-swapping rule only where the stored ends do not already
            // follow it, so this clears the same port that InsertLink set.
            if (!portTo.OwnerDevice.IsAlwaysAvailable && portFrom.OwnerDevice.IsAlwaysAvailable)
                portFrom = Interlocked.Exchange<IDevicePortViewModel>(ref portTo, portFrom);
            portFrom.PartnerPortOffline = null;
            base.DeleteLink(linkdata);
        }

        protected override ConnectionViewModel InsertLink(
          IDeviceViewModel<IDevicePortViewModel> fromdata,
          string fromparam,
          IDeviceViewModel<IDevicePortViewModel> todata,
          string toparam) {
            // First throws if the device has no port whose FullName equals the given parameter, so
            // the diagram's port names must exist on the devices.
            var portFrom = fromdata.AvailablePorts.First<IDevicePortViewModel>(p => p.FullName == fromparam);
            var portTo = todata.AvailablePorts.First<IDevicePortViewModel>(p => p.FullName == toparam);
            // Moves the port of a device that is not always available to the From side. For
            // example, a drag from always-available A to B, which is not, is swapped so that B's
            // port records A's port as its offline partner.
            if (!portTo.OwnerDevice.IsAlwaysAvailable)
                portFrom = Interlocked.Exchange<IDevicePortViewModel>(ref portTo, portFrom);
            // Only the From port gets its partner set, and DeleteLink clears exactly this port.
            portFrom.PartnerPortOffline = portTo;
            return new OfflineConnectionViewModel(portFrom, portTo);
        }

        protected ConnectionViewModel FindConnection<T>(
          IDevicePortViewModel portFrom,
          IDevicePortViewModel portTo)
          where T : ConnectionViewModel
        => this.deviceConnections.OfType<T>().FirstOrDefault<T>(dc => dc.PortFrom == portFrom && dc.PortTo == portTo || dc.PortFrom == portTo && dc.PortTo == portFrom);

        [NotifyPropertyChangedInvocator]
        protected void FirePropertyChanged([CallerMemberName] string propertyName = null) {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            propertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void OnCreateNewVirtualDeviceExecute(object obj) => this.TopologyEditorViewModel.DevicesCatalog.CreateVirtualDevice();

        /// <summary>
        /// Adds an offline link for each connect event from the editor's notifier; no lookup for an
        /// existing connection is made here.
        /// </summary>
        protected virtual void OnOfflinePortsConnected(object sender, PortsConnectionChangedEventArgs eventArgs) => this.deviceConnections.Add(new OfflineConnectionViewModel(eventArgs.PortFrom, eventArgs.PortTo));

        private void OnOfflinePortsDisconnected(object sender, PortsConnectionChangedEventArgs eventArgs) => this.OnPortsDisconnected<OfflineConnectionViewModel>(eventArgs);

        protected virtual void OnPortsDisconnected<T>(PortsConnectionChangedEventArgs eventArgs) where T : ConnectionViewModel {
            var connection = this.FindConnection<T>(eventArgs.PortFrom, eventArgs.PortTo);
            // A disconnect for ports with no matching link is ignored.
            if (connection == null)
                return;
            this.deviceConnections.Remove(connection);
        }

        private void OnTopologyEditorViewModelPropertyChanged(object sender, PropertyChangedEventArgs eventArgs) {
            if (!(eventArgs.PropertyName == "CommunicationState"))
                return;
            var communicationState = this.TopologyEditorViewModel.CommunicationState;
            // Online and Offline both rebuild alarms with firstInitialize true and then reload
            // links, in that order, through DispatcherInvoker.
            if (communicationState == CommunicationState.Online || communicationState == CommunicationState.Offline) {
                DispatcherInvoker.Invoke(() => this.UpdateDeviceAlarmViewModels(true));
                DispatcherInvoker.Invoke(new Action(this.ReloadConnections));
            }
            // Online starts or restarts the periodic refresh and Offline stops it; any other state
            // leaves a running loop as it is.
            if (communicationState == CommunicationState.Online)
                this.StartRefreshAlarms();
            if (communicationState != CommunicationState.Offline)
                return;
            this.StopRefreshAlarms();
        }

        private void ReloadConnections() {
            // Assigning a temporary empty collection first makes the later assignment of
            // deviceConnections a real change of source, so its links are read again.
            this.LinksSource = new ObservableCollection<ConnectionViewModel>();
            this.LinksSource = this.deviceConnections;
        }

        protected void ClearAlarmsOnOfflineDevices() {
            var offlineDevices = this.TopologyEditorViewModel.DevicesCatalog.OfflineDevices;
            // Does nothing when the catalog provides no offline device list.
            if (offlineDevices == null)
                return;
            foreach (var deviceViewModel in (IEnumerable<IDeviceViewModel<IDevicePortViewModel>>)offlineDevices)
                deviceViewModel.Alarms.Clear();
        }

        protected virtual void Dispose(bool disposing) {
            // Only the disposing path stops the loop; a call with false does nothing here.
            if (!disposing)
                return;
            this.StopRefreshAlarms();
        }

        public void Dispose() {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
