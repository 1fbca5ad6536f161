/*
 * Drives the EtherCAT diagnosis view of one controller through a diagnosis client. Choosing a
 * master stops the client, clears the device tree and logs, starts a listener for that master and
 * requests data. The client reports devices, log messages and service errors through events. These
 * are posted to the synchronization context captured at construction before they touch the
 * collections. All messages are kept in a private list, and FilteredLogs holds the subset matching
 * the selected error level.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows.Input;
using BelneVel.Common.ViewModel;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.DiagnosisClientGRPC;
using BelneVel.DiagnosisData;
using BelneVel.DiagnosisData.Interfaces;
using BelneVel.DiagnosisUi.Utils;
using BelneVel.DiagnosisUi.ViewModel;

namespace BelneVel.EtherCatDiagnosis.ViewModel
{
    /// <summary>
    /// The EtherCAT diagnosis of one controller: asks the controller's diagnosis service for the device tree and the
    /// log of the selected master, and offers them filtered to the diagnosis view.
    /// </summary>
    public class EtherCatDiagnosisViewModel : ViewModelBase, IDiagnosisViewModelForUi, IDisposable
    {
        private readonly IDiagnosisClient client;
        private readonly string languageCode;
        /// <summary>
        /// Captured on the thread that creates the view model. When it is null, client callbacks
        /// run on whatever thread raises them.
        /// </summary>
        private readonly SynchronizationContext context;
        /// <summary>
        /// Holds every message received since the last clear, unfiltered; FilteredLogs is derived
        /// from it.
        /// </summary>
        private readonly List<IMessage> logs = new List<IMessage>();

        private IEcDeviceInfo selectedEcDeviceInfo;
        private IErrorLevelFilter selectedErrorLevelFilter;
        private MasterInstanceId selectedMasterInstance;
        private bool disposed;

        /// <param name="ipAddress">Address of the controller.</param>
        /// <param name="ports">Port of the diagnosis service of each master of the controller.</param>
        /// <param name="languageCode">Two-letter language of the messages.</param>
        public EtherCatDiagnosisViewModel(string ipAddress, Dictionary<MasterInstanceId, string> ports, string languageCode)
            : this(new DiagnosisClient(ipAddress, ports, null), ports, languageCode)
        {
        }

        public EtherCatDiagnosisViewModel(IDiagnosisClient client, Dictionary<MasterInstanceId, string> ports, string languageCode)
        {
            this.client = client;
            this.languageCode = languageCode;
            this.context = SynchronizationContext.Current;

            // Each caption is simply the master's ToString text.
            MasterInstanceWithCaptions = ports.Keys.ToDictionary(id => id, id => id.ToString());
            ErrorLevelFilters = new ObservableCollection<ErrorLevelFilter>(ErrorLevelValueRepo.GetErrorLevelFiltersForView());
            // Assigned to the field rather than the property, so no notification or filtering runs
            // yet. ErrorLevelFilters must not be empty, or First throws.
            selectedErrorLevelFilter = ErrorLevelFilters.First();
            ResetCommand = new RelayCommand(Refresh);
            ResetLogsCommand = new RelayCommand(ClearLogs);

            // Handlers are attached before the first master is selected below, so data arriving
            // right after the listener starts is not missed. Every handler goes through OnContext.
            client.EDiagnosisInformation += (info, data) => OnContext(() => ShowDevices(info));
            client.ELog += message => OnContext(() => AddLog(message));
            client.EServiceError += text => OnContext(() => AddLog(new GrpcServiceError(text)));
            // Resource text requests are answered directly on the raising thread. The language
            // argument is ignored, and the resources' own Culture is used instead.
            client.EGetResourceText += (key, language) => GetResourcesForString(key);

            // With no masters, nothing is started and the view stays empty.
            if (MasterInstanceWithCaptions.Count > 0)
            {
                SelectedMasterInstance = MasterInstanceWithCaptions.Keys.First();
            }
        }

        /// <summary>The master device of the selected bus, with its slaves below it.</summary>
        public ObservableCollection<IEcDeviceInfo> Devices { get; } = new ObservableCollection<IEcDeviceInfo>();

        public IEcDeviceInfo SelectedEcDeviceInfo
        {
            get => selectedEcDeviceInfo;
            set
            {
                selectedEcDeviceInfo = value;
                FirePropertyChanged(nameof(SelectedEcDeviceInfo), nameof(IsTabControlVisible));
            }
        }

        public ObservableCollection<IMessage> FilteredLogs { get; } = new ObservableCollection<IMessage>();

        public ObservableCollection<ErrorLevelFilter> ErrorLevelFilters { get; }

        public Dictionary<MasterInstanceId, string> MasterInstanceWithCaptions { get; }

        /// <summary>The master whose bus is shown; changing it asks the controller again.</summary>
        public MasterInstanceId SelectedMasterInstance
        {
            get => selectedMasterInstance;
            set
            {
                // There is no equality check, so assigning the same master again still restarts
                // the diagnosis through ChangeMaster.
                selectedMasterInstance = value;
                FirePropertyChanged(nameof(SelectedMasterInstance));
                ChangeMaster();
            }
        }

        public IErrorLevelFilter SelectedErrorLevelFilter
        {
            get => selectedErrorLevelFilter;
            set
            {
                selectedErrorLevelFilter = value;
                FirePropertyChanged(nameof(SelectedErrorLevelFilter));
                FilterLogs();
            }
        }

        public ICommand ResetCommand { get; }

        public ICommand ResetLogsCommand { get; }

        public bool IsTabControlVisible => SelectedEcDeviceInfo != null;

        public void SelectedItemChange(IEcDeviceInfo ecDeviceInfo)
        {
            // The flag on the previous item is cleared before the new one is flagged, so at most
            // one device set through this method is marked selected.
            if (SelectedEcDeviceInfo != null) SelectedEcDeviceInfo.IsSelected = false;
            SelectedEcDeviceInfo = ecDeviceInfo;
            if (ecDeviceInfo != null) ecDeviceInfo.IsSelected = true;
        }

        /// <summary>Starts the diagnosis of the selected master again, from an empty tree and log.</summary>
        public void ChangeMaster()
        {
            if (disposed) return;

            // The client is stopped and everything is cleared even when the master is unknown,
            // which leaves an empty view.
            client.Stop();
            Devices.Clear();
            SelectedEcDeviceInfo = null;
            ClearLogs();

            // Keeps the dictionary lookup in Refresh from running for a master that has no entry.
            if (!MasterInstanceWithCaptions.ContainsKey(SelectedMasterInstance)) return;

            // Data is requested only when the listener reports that it started.
            if (client.StartListener(SelectedMasterInstance, languageCode, new ProcessData()))
            {
                Refresh();
            }
        }

        /// <summary>
        /// Falls back to the key itself when the resources hold no text for it.
        /// </summary>
        public string GetResourcesForString(string resourceValue)
            => DiagnosisUi.Properties.Resources.ResourceManager.GetString(resourceValue, DiagnosisUi.Properties.Resources.Culture) ?? resourceValue;

        public void Dispose()
        {
            // A second call does nothing. Afterwards ChangeMaster and Refresh return at once, and
            // client callbacks that arrive later are dropped by OnContext.
            if (disposed) return;
            disposed = true;
            client.Stop();
            (client as IDisposable)?.Dispose();
        }

        private void Refresh()
        {
            if (disposed) return;
            // ResetCommand also runs this, which requests data again without stopping or
            // restarting the listener.
            client.Start(SelectedMasterInstance, MasterInstanceWithCaptions[SelectedMasterInstance], Environment.UserName, languageCode, new ProcessData());
        }

        private void ShowDevices(IEcDeviceInfo master)
        {
            // The selection is remembered by ID while the tree is replaced. If the new tree holds
            // a device with the same ID, that device is selected; otherwise the selection is
            // cleared.
            var selectedId = SelectedEcDeviceInfo?.ID;
            Devices.Clear();
            Devices.Add(master);
            SelectedItemChange(selectedId == null ? null : Flatten(master).FirstOrDefault(d => d.ID == selectedId));
        }

        /// <summary>
        /// Walks depth-first with each parent before its children; a device whose Devices is null
        /// counts as a leaf.
        /// </summary>
        private static IEnumerable<IEcDeviceInfo> Flatten(IEcDeviceInfo device)
            => new[] { device }.Concat((device.Devices ?? Enumerable.Empty<IEcDeviceInfo>()).SelectMany(Flatten));

        private void AddLog(IMessage message)
        {
            logs.Add(message);
            // Every message is stored, but only those passing the current filter appear in
            // FilteredLogs right away.
            if (Passes(message)) FilteredLogs.Add(message);
        }

        private void ClearLogs()
        {
            logs.Clear();
            FilteredLogs.Clear();
        }

        private void FilterLogs()
        {
            FilteredLogs.Clear();
            foreach (var message in logs.Where(Passes))
            {
                FilteredLogs.Add(message);
            }
        }

        /// <summary>
        /// A null filter, or a filter whose ErrorLevelEnum is null, lets every message through.
        /// Otherwise the message's level must match exactly.
        /// </summary>
        private bool Passes(IMessage message)
            => selectedErrorLevelFilter?.ErrorLevelEnum == null || message.ErrorLevel == selectedErrorLevelFilter.ErrorLevelEnum;

        private void OnContext(Action action)
        {
            // The disposed check happens when the callback arrives, before posting. Post queues
            // the action asynchronously on the captured context.
            if (disposed) return;
            if (context == null) action();
            else context.Post(_ => action(), null);
        }
    }
}
