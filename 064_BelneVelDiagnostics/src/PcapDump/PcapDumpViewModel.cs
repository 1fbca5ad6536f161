/*
 * Records a controller interface's network traffic through a port sniffer facade and saves the
 * dump to a local file. InitUiElements, run again on each connect, reads the interfaces, filter
 * and sniffer state; then StartCaptureCommand, StopCaptureCommand and SaveCaptureCommand drive the
 * controller in that order. The start command needs an interface and a valid or empty MAC address.
 * The save command needs a stopped recording that was started at least once. Every controller call
 * goes through Run, so failures reach the exception callback instead of the caller, and every
 * property change is raised on the dispatcher thread.
 */
namespace BelneVel.Diagnostics.PcapDump
{
    using System;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Windows.Input;
    using BelneVel.Common.ViewModel;
    using BelneVel.Contracts.PortSniffer;
    using BelneVel.CoreUtil.Windows.Input;
    using BelneVel.Diagnostics.LogViewer;
    using BelneVel.OnlineServicesFacade;

    /// <summary>
    /// Records the network traffic of one interface of a controller through its port sniffer service: filter,
    /// start and stop of the recording on the controller, and saving of the recorded dump (pcap) to a local file.
    /// </summary>
    public class PcapDumpViewModel : ViewModelBase
    {
        /// <summary>
        /// Six hex pairs separated by colons or dashes; anchored, so extra text fails.
        /// </summary>
        private static readonly Regex MacAddressPattern = new Regex("^([0-9A-Fa-f]{2}[:-]){5}[0-9A-Fa-f]{2}$");

        private readonly PortSnifferFacade facade;
        private readonly Action stateChanged;
        private readonly PcapFilterProperties.ComDtmTypes comDtmType;
        private readonly Action<Exception> exceptionCatcher;
        private readonly DefaultDispatcherAccess dispatcher;
        private readonly string dumpFileName;

        private NetworkInterface selectedInterface;
        private PcapFilterProperties.EtherTypes selectedEtherType;
        private PcapFilterProperties.IpPrototypes selectedIpProtocol;
        private string macAddress = string.Empty;
        private bool isRecording;
        private string saveDir;

        public PcapDumpViewModel(PortSnifferFacade facade, Action stateChanged, PcapFilterProperties.ComDtmTypes comDtmType, Action<Exception> exceptionCatcher, string controllerName, DefaultDispatcherAccess dispatcher)
        {
            this.facade = facade;
            this.stateChanged = stateChanged;
            this.comDtmType = comDtmType;
            this.exceptionCatcher = exceptionCatcher;
            this.dispatcher = dispatcher;
            // Replaces each character not allowed in file names with '_', so a controller named
            // "Cell/Robot1" gives "Cell_Robot1"; a null name becomes "Controller".
            var name = string.Concat((controllerName ?? "Controller").Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c));
            // The dump keeps this name on the controller: StopCapture writes it, and SaveCapture
            // downloads and then deletes it.
            dumpFileName = name + ".pcap";
            // The default target is a timestamped file (yyyyMMdd_HHmmss) in My Documents, so each
            // wizard run proposes a new file.
            saveDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), name + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".pcap");

            StartCaptureCommand = new RelayCommand(StartCapture, () => !IsRecording && SelectedInterface != null && !MacAddressInvalid);
            StopCaptureCommand = new RelayCommand(StopCapture, () => IsRecording);
            SaveCaptureCommand = new RelayCommand(SaveCapture, () => StartetOnce && !IsRecording && SaveDir != string.Empty);
        }

        public ObservableCollection<NetworkInterface> Interfaces { get; } = new ObservableCollection<NetworkInterface>();

        public NetworkInterface SelectedInterface
        {
            get { return selectedInterface; }
            set { selectedInterface = value; Changed("SelectedInterface"); }
        }

        public PcapFilterProperties.EtherTypes[] EtherTypes => (PcapFilterProperties.EtherTypes[])Enum.GetValues(typeof(PcapFilterProperties.EtherTypes));

        public PcapFilterProperties.EtherTypes SelectedEtherType
        {
            get { return selectedEtherType; }
            set { selectedEtherType = value; Changed("SelectedEtherType"); }
        }

        public PcapFilterProperties.IpPrototypes[] IpProtocols => (PcapFilterProperties.IpPrototypes[])Enum.GetValues(typeof(PcapFilterProperties.IpPrototypes));

        public PcapFilterProperties.IpPrototypes SelectedIpProtocol
        {
            get { return selectedIpProtocol; }
            set { selectedIpProtocol = value; Changed("SelectedIpProtocol"); }
        }

        /// <summary>MAC address the recording is limited to; empty records every address.</summary>
        public string MacAddress
        {
            get { return macAddress; }
            // Null is stored as empty, so MacAddressInvalid never dereferences null; both names
            // are raised because validity depends on the text.
            set { macAddress = value ?? string.Empty; Changed("MacAddress", "MacAddressInvalid"); }
        }

        /// <summary>
        /// An empty address counts as valid and means no MAC filter.
        /// </summary>
        public bool MacAddressInvalid => MacAddress.Length > 0 && !MacAddressPattern.IsMatch(MacAddress);

        public bool IsRecording
        {
            get { return isRecording; }
            private set { isRecording = value; Changed("IsRecording"); }
        }

        /// <summary>True once a recording was started in this wizard.</summary>
        public bool StartetOnce { get; private set; }

        /// <summary>The local file the recording is saved to.</summary>
        public string SaveDir
        {
            get { return saveDir; }
            set { saveDir = value ?? string.Empty; Changed("SaveDir", "FullFileName"); }
        }

        public string FullFileName => Path.GetFileName(SaveDir);

        public ICommand StartCaptureCommand { get; }

        public ICommand StopCaptureCommand { get; }

        public ICommand SaveCaptureCommand { get; }

        /// <summary>Reads the interfaces, the filter and the state of the sniffer from the controller.</summary>
        public void InitUiElements()
        {
            Run(() =>
            {
                Interfaces.Clear();
                foreach (var networkInterface in facade.GetInterfaces() ?? new NetworkInterface[0])
                    Interfaces.Add(networkInterface);
                // Prefers the interface whose id equals the numeric value of the DTM type, then
                // the first one; with no interfaces this stays null and start stays disabled.
                SelectedInterface = Interfaces.FirstOrDefault(i => i.NetworkInterfaceId == (int)comDtmType) ?? Interfaces.FirstOrDefault();

                ReturnCode code;
                var filter = facade.GetCaptureFilter(out code);
                // When the read fails or returns no filter, the defaults or earlier choices
                // remain.
                if (code == ReturnCode.Ok && filter != null)
                {
                    SelectedEtherType = (PcapFilterProperties.EtherTypes)filter.EtherTypeField;
                    SelectedIpProtocol = (PcapFilterProperties.IpPrototypes)filter.IpProtoField;
                    MacAddress = filter.MacAddressField;
                }

                // A null status compares unequal, so the view shows not recording.
                IsRecording = facade.GetSnifferStatus()?.SnifferState == SnifferState.CaptureRunning;
            });
        }

        protected override void OnConnected()
        {
            base.OnConnected();
            InitUiElements();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            facade.Dispose();
        }

        private void StartCapture()
        {
            Run(() =>
            {
                var filter = new Filter { EtherTypeField = (int)SelectedEtherType, IpProtoField = (int)SelectedIpProtocol, MacAddressField = MacAddress };
                ReturnCode code;
                // The filter is sent only when it differs from the one the controller reports.
                if (!filter.CompareTo(facade.GetCaptureFilter(out code)))
                    Check(facade.SetCaptureFilter(filter));

                // If Check throws, the two flags below stay unchanged and the exception goes to
                // the callback.
                Check(facade.StartCapture(SelectedInterface));
                // Save is allowed only after a recording was started, so this enables it once the
                // recording stops.
                StartetOnce = true;
                IsRecording = true;
            });
        }

        private void StopCapture()
        {
            Run(() =>
            {
                Check(facade.StopCapture(dumpFileName));
                IsRecording = false;
            });
        }

        private void SaveCapture()
        {
            Run(() =>
            {
                // Runs only after a stop, which wrote the dump under dumpFileName.
                var response = facade.DownLoadDumpFile(dumpFileName);
                using (var source = response.FileByteStream)
                using (var target = File.Create(SaveDir))
                {
                    source.CopyTo(target);
                }

                // Deleted only after the copy succeeded; a failed download or write throws first,
                // so the controller keeps the dump.
                facade.DeleteDumpFileAtController(dumpFileName);
            });
        }

        private static void Check(ReturnCode code)
        {
            // Turns a non-Ok return code into an exception, so Run stops the remaining steps.
            if (code != ReturnCode.Ok)
                throw new CaptureException(code);
        }

        private void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                // All exceptions end here; without a callback they are dropped.
                exceptionCatcher?.Invoke(e);
            }
        }

        private void Changed(string propertyName, params string[] more)
        {
            // Queued on the UI thread, or run directly without a dispatcher, so setters called
            // from controller work still raise bindings safely.
            dispatcher.BeginInvoke(() =>
            {
                FirePropertyChanged(propertyName, more);
                // Makes WPF ask the three commands' CanExecute again, since it depends on the
                // properties just changed.
                CommandManager.InvalidateRequerySuggested();
                stateChanged?.Invoke();
            });
        }
    }
}
