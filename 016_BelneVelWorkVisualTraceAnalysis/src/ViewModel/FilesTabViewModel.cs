/*
 * Backs a files tab that lists recorded trace results from the local trace folder or from a
 * checked remote controller, and moves their channels between an available list and a selected
 * list. Picking a trace source rebuilds the trace result list, and picking a trace result reads
 * its trace info and lets the channel list reload from the header files in TraceDirectory. Remote
 * results are first downloaded through the static WcfClient into a subfolder named after the
 * device. Each channel added or removed is also passed to the parent's oscilloscope tab as a
 * context object through that tab's commands. The list of trace sources follows a shared
 * "CheckedControllersContext" whose value and collection events are watched until Dispose.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Input;
using Syritia.UIFramework;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.Collections.ObjectModel;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.OnlineServicesFacade;
using BelneVel.WorkVisual.Trace.Analysis.TraceFileImporter;
using BelneVel.WorkVisual.Trace.Analysis.util;
using BelneVel.WorkVisual.Trace.Analysis.util.Contracts;
using BelneVel.WorkVisual.Trace.Analysis.util.DataSets;
using BelneVel.WorkVisual.Trace.Analysis.ViewModel.Commands;
using BelneVel.WorkVisual.Trace.Analysis.ViewModel.Contracts;
using BelneVel.WorkVisual.Trace.Analysis.WcfClient;
using Constants = BelneVel.WorkVisual.Trace.Analysis.util.Constants;

namespace BelneVel.WorkVisual.Trace.Analysis.ViewModel
{
    public partial class FilesTabViewModel : ChildViewModel
    {
        #region constructor

        public FilesTabViewModel(TraceAnalysisViewModel parent) : base(parent)
        {
            // The local entry is created once and kept in a readonly field, so it is always the
            // first trace source and the fallback selection.
            localDeviceInfo = new DisplayDeviceInfo(LocalStringInCurrentLanguage);
            // Kept for LoadChannels, which passes it to the time calculation for every header file
            // it reads.
            nfi = TraceNumberFormatInfo.Instance;
            // TraceSources must exist before CheckedDevicesChangedCore runs below, because
            // rebuilding the sources clears and refills this collection.
            TraceSources = new ObservableCollection<DisplayDeviceInfo> {localDeviceInfo};
            SelectedTraceSource = localDeviceInfo;

            // The context may be absent, in which case only the local source is ever offered.
            checkedDevicesContext = parent.UIService.GetContext("CheckedControllersContext");
            if (checkedDevicesContext != null)
            {
                checkedDevicesContext.ValueChanged += CheckedDevicesContextChanged;
            }

            // A context value of any other type leaves CheckedControllers null, and the sources
            // stay local only.
            CheckedControllers = checkedDevicesContext == null ? null : checkedDevicesContext.Value as
                 ObservableKeyedCollection<string, FullDeviceInfo>;

            if (CheckedControllers != null)
            {
                CheckedControllers.CollectionChanged += CheckedDevicesChanged;
                CheckedDevicesChangedCore();
            }

            IWizardProvider wizard = null;
            if (Parent.Site != null)
            {
                wizard = Parent.Site.GetService(typeof (IWizardProvider)) as IWizardProvider;
                // The credential provider is a static shared by all instances and is only filled
                // in when it is still null, so the first view model with a site that offers one
                // sets it.
                WcfClient.WcfClient.CredentialProvider = WcfClient.WcfClient.CredentialProvider ??
                                 Parent.Site.GetService(typeof(ICredentialProvider)) as ICredentialProvider;
            }
            // The wizard stays null when Parent has no site; the command is still created with it.
            ImportExportCommand = new ImportExportCommand(wizard);
        }

        private void CheckedDevicesChanged(object evtSender, EventArgs e)
        {
            CheckedDevicesChangedCore();
        }

        /// <summary>
        /// Runs when the context is given a new collection: the handler is taken off the old
        /// collection and the list of sources is rebuilt from the new one.
        /// </summary>
        private void CheckedDevicesContextChanged(object evtSender, ContextValueChangedEventArgs e)
        {
            if (CheckedControllers != null)
            {
                CheckedControllers.CollectionChanged -= CheckedDevicesChanged;
            }

            CheckedControllers = checkedDevicesContext.Value as
                ObservableKeyedCollection<string, FullDeviceInfo>;

            if (CheckedControllers != null)
            {
                // Removing before adding keeps a single subscription when the new value is the
                // same collection as the old one.
                CheckedControllers.CollectionChanged -= CheckedDevicesChanged;
                CheckedControllers.CollectionChanged += CheckedDevicesChanged;
            }

            CheckedDevicesChangedCore();
        }

        #endregion

        public ICommand AddAllTraceChannelCommand
        {
            get
            {
                // Each command is built on first read and cached in its field, so every binding
                // gets the same instance.
                return addAllTraceChannelCommand ??
                       (addAllTraceChannelCommand =
                           new RelayCommand(o => AddAllTraceChannels()));
            }
        }
        public ICommand AddTraceChannelCommand
        {
            get
            {
                return addTraceChannelCommand ??
                       (addTraceChannelCommand =
                           new RelayCommand(o => AddTraceChannel(),
                               o => AddTraceChannelAllowed()));
            }
        }

        public ObservableCollection<FullChannelHeader> AvailableChannels
        {
            get
            {
                // Channels are read from disk only on first use or after reloadChannels was set by
                // a new trace result or a channel removal; the flag is cleared before LoadChannels
                // runs.
                if (availableChannels == null || reloadChannels)
                {
                    reloadChannels = false;
                    LoadChannels();
                }
                return availableChannels;
            }
        }

        public ObservableCollection<string> AvailableTraceResults
        {
            get
            {
                // Rebuilt on first read or once updateTraceFiles has been set by a change of trace
                // source or a refresh; DeleteTrace forces a rebuild by setting the field to null.
                if (availableTraceResults == null || updateTraceFiles)
                {
                    // Checked before RemoteTraceSelected, which reads
                    // SelectedTraceSource.DisplayName.
                    if (SelectedTraceSource == null)
                    {
                        availableTraceResults = new ObservableCollection<string>();
                    }
                    else if (RemoteTraceSelected)
                    {
                        // Remote results come from the device, addressed by its IP, and are shown
                        // as it returns them.
                        var wcfClient = WcfClient.WcfClient.GetTraceFiles(SelectedTraceSource.IpAdress);
                        availableTraceResults = new ObservableCollection<string>(wcfClient);
                    }
                    else
                    {
                        availableTraceResults = new ObservableCollection<string>();
                        // Searches the whole tree under the local trace directory, so results in
                        // subfolders are listed with their relative path.
                        foreach (var file in Directory.GetFiles(Parent.TraceResultDirectory,
                            "*" + Constants.TraceResultEnding, SearchOption.AllDirectories))
                        {
                            // Example: with trace directory "C:\T\" the file "C:\T\sub\run1" plus
                            // the result ending gives "C:\T\sub\", which becomes "sub\" and then
                            // "sub\run1"; a file directly in "C:\T\" becomes just "run1".
                            var result = Path.GetDirectoryName(file) + "\\";
                            result = result.Replace(Parent.TraceResultDirectory, string.Empty);
                            var fileName = Path.GetFileName(file);
                            if (fileName != null)
                                availableTraceResults.Add(result +
                                    Regex.Replace(fileName, Constants.TraceResultEnding + "$", string.Empty,
                                        RegexOptions.IgnoreCase));
                        }
                    }
                }
                return availableTraceResults;
            }
        }

        public ObservableKeyedCollection<string, FullDeviceInfo> CheckedControllers { get; private set; }

        public ICommand CopyTraceToLocalCommand
        {
            get
            {
                // Can execute whenever a remote source is chosen; it does not look at the selected
                // trace result.
                return copyTraceToLocalCommand ?? (copyTraceToLocalCommand =
                    new RelayCommand(o => CopyTraceToLocal(), o => RemoteTraceSelected));
            }
        }

        public ICommand DeleteTraceCommand
        {
            get
            {
                return deleteTraceCommand ??
                       (deleteTraceCommand =
                           new RelayCommand(
                               obj => DeleteTrace(),
                               obj => string.IsNullOrEmpty(SelectedAvailableTraceResult) == false));
            }
        }
        public ICommand ExportTraceCommand
        {
            get
            {
                return exportTraceCommand ??
                       (exportTraceCommand =
                           new RelayCommand(o => ExportTrace(),
                               o => string.IsNullOrEmpty(SelectedAvailableTraceResult) == false));
            }
        }

        public bool ExternalTraceConfigurationSourcesAvailable
        {
            get { return externalTraceConfigurationSourcesAvailable; }

            set
            {
                if (externalTraceConfigurationSourcesAvailable == value)
                {
                    return;
                }

                externalTraceConfigurationSourcesAvailable = value;

                FirePropertyChanged("ExternalTraceConfigurationSourcesAvailable");
            }
        }
        public ImportExportCommand ImportExportCommand { get; private set; }

        public ICommand RemoveTraceChannelCommand
        {
            get
            {
                // The command parameter is turned into a bool through its string form, so it must
                // read as true or false (case is ignored); any other text makes bool.Parse throw a
                // FormatException, and a null parameter fails on ToString.
                return removeTraceChannelCommand ?? (removeTraceChannelCommand =
                    new RelayCommand(o => { var allChan = bool.Parse(o.ToString()); RemoveTraceChannel(allChan); },
                        o =>
                        {
                            var allChan = bool.Parse(o.ToString());
                            return RemoveTraceChannelAllowed(allChan);
                        }));
            }
        }
        public ICommand RenameTraceCommand
        {
            get
            {
                // Renaming is only offered for local results.
                return renameTraceCommand ?? (renameTraceCommand =
                    new RelayCommand(obj => RenameTrace(),
                        obj => string.IsNullOrEmpty(SelectedAvailableTraceResult) == false && RemoteTraceSelected == false));
            }
        }

        public FullChannelHeader SelectedAvailableChannel { get; set; }
        public List<FullChannelHeader> SelectedAvailableChannels
        {
            get
            {
                if (selectedAvailableChannels == null)
                {
                    selectedAvailableChannels = new List<FullChannelHeader>();
                }
                return selectedAvailableChannels;
            }
            set { selectedAvailableChannels = value; }
        }

        public string SelectedAvailableTraceResult
        {
            get { return selectedAvailableTraceResult; }
            set
            {
                // Selecting a result always marks channels for reload and raises
                // AvailableChannels, even when the value is cleared.
                selectedAvailableTraceResult = value;
                FirePropertyChanged("SelectedAvailableTraceResult");
                reloadChannels = true;
                if (!string.IsNullOrEmpty(selectedAvailableTraceResult))
                {
                    if (RemoteTraceSelected)
                    {
                        // For a remote source the result is downloaded into the device's subfolder
                        // before it is read; on failure TraceInfo keeps its previous value and
                        // only the channel list is refreshed.
                        if (!WcfClient.WcfClient.DownloadTraceResult(SelectedTraceSource.IpAdress,
                            SelectedAvailableTraceResult, TraceDirectory))
                        {
                            FirePropertyChanged("AvailableChannels");
                            return;
                        }
                    }
                    var reader = new Reader();
                    // The path is built from the selection, so for local results in subfolders it
                    // includes the relative path produced by AvailableTraceResults.
                    TraceInfo = reader.readTraceInfo(
                        TraceDirectory + selectedAvailableTraceResult + Constants.TraceResultEnding);
                }
                FirePropertyChanged("AvailableChannels");
            }
        }

        public FullChannelHeader SelectedChannel { get; set; }

        public StringContainObservableCollection<FullChannelHeader> SelectedChannels
        {
            get
            {
                if (selectedChannels == null)
                {
                    selectedChannels = new StringContainObservableCollection<FullChannelHeader>();
                }
                return selectedChannels;
            }
        }

        public List<FullChannelHeader> SelectedSelectedChannels
        {
            get
            {
                if (selectedSelectedChannels == null)
                {
                    selectedSelectedChannels = new List<FullChannelHeader>();
                }
                return selectedSelectedChannels;
            }
            set { selectedSelectedChannels = value; }
        }

        public DisplayDeviceInfo SelectedTraceSource
        {
            get { return selectedTraceSource; }
            set
            {
                selectedTraceSource = value;
                updateTraceFiles = true;
                FirePropertyChanged("SelectedTraceSource");
                FirePropertyChanged("AvailableTraceResults");
            }
        }

        public string StartDate
        {
            get
            {
                // Begin equal to DateTime.MinValue counts as no start, and both start fields show
                // empty text; otherwise the current culture's short date and time formats are
                // used.
                if (traceInfo == null || traceInfo.Begin == DateTime.MinValue)
                    return string.Empty;
                return traceInfo.Begin.ToShortDateString();
            }
        }

        public string StartTime
        {
            get
            {
                if (traceInfo == null || traceInfo.Begin == DateTime.MinValue)
                    return string.Empty;
                return traceInfo.Begin.ToShortTimeString();
            }
        }

        public string TraceDirectory
        {
            get
            {
                // Each remote device gets its own subfolder under the local trace directory, named
                // after its display name, for example "R1\" for a device shown as "R1"; Dispose
                // deletes these subfolders again.
                if (RemoteTraceSelected)
                {
                    return Parent.TraceResultDirectory + SelectedTraceSource.DisplayName + "\\";
                }
                return Parent.TraceResultDirectory;
            }
        }

        public TraceInfo TraceInfo
        {
            get { return traceInfo; }
            set
            {
                // TraceDirectory is raised as well, so views bound to it re-read it when a new
                // trace is loaded.
                traceInfo = value;
                FirePropertyChanged("TraceInfo");
                FirePropertyChanged("StartDate");
                FirePropertyChanged("StartTime");
                FirePropertyChanged("TraceDirectory");
            }
        }

        public ObservableCollection<DisplayDeviceInfo> TraceSources { get; private set; }

        private string LocalStringInCurrentLanguage
        {
            // The localized "Local" text is looked up once and cached; it is both the local
            // entry's name and the test in RemoteTraceSelected.
            get { return localStringInCurrentLanguage ?? (localStringInCurrentLanguage = Parent.Resources.Strings["Local"]); }
        }

        private bool RemoteTraceSelected
        {
            // Decides remote or local by display name alone, so any source whose name equals the
            // localized "Local" text counts as local.
            get { return SelectedTraceSource.DisplayName != LocalStringInCurrentLanguage; }
        }

        #region public methods

        public void AddAllTraceChannels()
        {
            // One context object is reused for every channel, with only FullChannelHeader changed
            // before each Execute.
            var traceChannelAddContext = new TraceChannelAddContext()
            {
                TraceDirectory = TraceDirectory,
                TraceInfo = TraceInfo
            };

            // Because i is decremented and incremented on each pass it stays at zero, so each pass
            // moves the first available channel and removes it, and the loop ends when the list is
            // empty.
            for (var i = 0; i < AvailableChannels.Count; --i, ++i)
            {
                //remove channel from Available Channels and add channel to Selected ChannelList
                SelectedChannels.Add(AvailableChannels[i]);
                traceChannelAddContext.FullChannelHeader = AvailableChannels[i];
                // The oscilloscope tab is optional; without it, channels only move between the two
                // lists.
                if (Parent.OsziTabVM != null && Parent.OsziTabVM.AddTraceChannelCommand.CanExecute(traceChannelAddContext))
                    Parent.OsziTabVM.AddTraceChannelCommand.Execute(traceChannelAddContext);

                AvailableChannels.RemoveAt(i);
            }
            FirePropertyChanged("SelectedChannels");
            FirePropertyChanged("AvailableChannels");
        }

        public void AddTraceChannel()
        {
            // The command's CanExecute checks the single SelectedAvailableChannel, while this
            // method works through the SelectedAvailableChannels list.
            var traceChannelAddContext = new TraceChannelAddContext()
            {
                TraceDirectory = TraceDirectory,
                TraceInfo = TraceInfo
            };

            for (var i = 0; i < SelectedAvailableChannels.Count; --i, ++i) //-i,++i dirty fix for continue with j=j-1 
            {
                var channel = SelectedAvailableChannels[i];
                //remove channel from Available Channels and add channel to Selected ChannelList
                SelectedChannels.Add(channel);
                traceChannelAddContext.FullChannelHeader = channel;
                if (Parent.OsziTabVM != null && Parent.OsziTabVM.AddTraceChannelCommand.CanExecute(traceChannelAddContext))
                    Parent.OsziTabVM.AddTraceChannelCommand.Execute(traceChannelAddContext);
                FirePropertyChanged("SelectedChannels");
                AvailableChannels.Remove(channel);
                FirePropertyChanged("AvailableChannels");
                // Removing the channel from the selection list at index zero is what moves the
                // loop forward and ends it once the list is empty.
                SelectedAvailableChannels.Remove(channel);
            }
        }

        public void DeleteTrace()
        {
            // Remote deletion also needs the download folder, device name and IP; local deletion
            // only needs the result name.
            var result = RemoteTraceSelected ? Parent.DeleteTrace(SelectedAvailableTraceResult, TraceDirectory, SelectedTraceSource.DisplayName, SelectedTraceSource.IpAdress) :
                                 Parent.DeleteTrace(SelectedAvailableTraceResult);

            if (result)
            {
                // Selected channels of the deleted trace are handed back one at a time; i is
                // stepped back after each removal so the next channel, which moved into the same
                // index, is not skipped.
                for (var i = 0; i < SelectedChannels.Count; i++)
                {
                    var channel = SelectedChannels[i];
                    if (channel.TraceName == SelectedAvailableTraceResult)
                    {
                        this.RemoveTraceChannel(channel, false);
                        i--;
                    }
                }
                // Setting the field to null forces the getter to rebuild the list on its next
                // read.
                this.availableTraceResults = null;
                this.FirePropertyChanged("AvailableTraceResults");
                // Selects the first result of the rebuilt list; if no getter read has rebuilt it
                // yet the field is still null and the selection is left as it was.
                SetSelectedTraceResult();
            }
        }

        public void ExportTrace()
        {
            this.Parent.ExportTrace();
        }

        public void RefreshTraceFileList()
        {
            updateTraceFiles = true;
            FirePropertyChanged("AvailableTraceResults");
        }

        public void RemoveTraceChannel(bool removeAll)
        {
            // Drains SelectedSelectedChannels: i stays at zero and each channel is removed from
            // that list after it has been handed back.
            for (var i = 0; i < SelectedSelectedChannels.Count; --i, ++i) //-i,++i dirty fix for continue with j=j-1 
            {
                var channel = SelectedSelectedChannels[i];
                this.RemoveTraceChannel(channel, removeAll);
                SelectedSelectedChannels.Remove(channel);
            }

            // With removeAll, RemoveTraceChannel(channel, true) ignores its channel argument and
            // returns every selected channel, so SelectedChannel only serves as a placeholder
            // here.
            if (removeAll)
            {
                this.RemoveTraceChannel(SelectedChannel, true);
            }
        }

        public void RemoveTraceChannel(FullChannelHeader channel, bool removeAll)
        {
            // As in the add methods, one remove context is reused and its fields are overwritten
            // for each channel before the command runs.
            var traceChannelRemoveContext = new TraceChannelRemoveContext(true, true);
            if (removeAll)
            {
                foreach ( var selectedChannel in SelectedChannels)
                {
                    //add channel to Available Channels and remove channel from Selected ChannelList
                    AvailableChannels.Add(selectedChannel);
                    traceChannelRemoveContext.ChannelName = selectedChannel.ChannelName;
                    traceChannelRemoveContext.DatFileFullPath = selectedChannel.DatFileFullPath;
                    traceChannelRemoveContext.BinFileName = selectedChannel.binFileName;
                    traceChannelRemoveContext.TraceName = selectedChannel.TraceName;
                    if (Parent.OsziTabVM != null &&
                        Parent.OsziTabVM.RemoveTraceChannelCommand.CanExecute(traceChannelRemoveContext))
                        Parent.OsziTabVM.RemoveTraceChannelCommand.Execute(traceChannelRemoveContext);
                }
                // Cleared after the loop because the foreach enumerates SelectedChannels and must
                // not see it change.
                SelectedChannels.Clear();
            }
            else
            {
                //add channel to Available Channels and remove channel from Selected ChannelList
                AvailableChannels.Add(channel);
                traceChannelRemoveContext.ChannelName = channel.ChannelName;
                traceChannelRemoveContext.DatFileFullPath = channel.DatFileFullPath;
                traceChannelRemoveContext.BinFileName = channel.binFileName;
                traceChannelRemoveContext.TraceName = channel.TraceName;
                if (Parent.OsziTabVM != null &&
                    Parent.OsziTabVM.RemoveTraceChannelCommand.CanExecute(traceChannelRemoveContext))
                    Parent.OsziTabVM.RemoveTraceChannelCommand.Execute(traceChannelRemoveContext);

                SelectedChannels.Remove(channel);
            }
            // Forces the next AvailableChannels read to reload from disk, which replaces the
            // entries added back here with fresh headers that skip channels still selected.
            reloadChannels = true;
            FirePropertyChanged("SelectedChannels");
            FirePropertyChanged("AvailableChannels");
        }

        public void SetSelectedTraceResult(string traceResultName = null)
        {
            if (availableTraceResults != null)
            {
                // Without a name the first result is chosen, or null when the list is empty.
                SelectedAvailableTraceResult = traceResultName ??
                                               availableTraceResults.FirstOrDefault();
            }
        }
        #endregion public methods

        #region private methods

        private bool AddTraceChannelAllowed()
        {
            // Only a channel not already in SelectedChannels can be added.
            return AvailableChannels != null && AvailableChannels.Count > 0 &&
                   SelectedAvailableChannel != null &&
                   ((SelectedChannels.Contains(SelectedAvailableChannel) == false));
        }

        protected override void Dispose(bool disposing)
        {
            // Both event handlers are taken off so the shared context and collection no longer
            // hold on to this instance.
            if (checkedDevicesContext != null)
            {
                checkedDevicesContext.ValueChanged -= CheckedDevicesContextChanged;
            }

            if (CheckedControllers != null)
            {
                CheckedControllers.CollectionChanged -= CheckedDevicesChanged;
            }

            checkedDevicesContext = null;

            // Deletes every subdirectory of the trace result directory, which includes the
            // per-device download folders from TraceDirectory; a folder that cannot be deleted is
            // logged and the rest are still tried.
            if (Directory.Exists(Parent.TraceResultDirectory))
            {
                var directories = Directory.GetDirectories(Parent.TraceResultDirectory);
                foreach (var dir in directories)
                {
                    try
                    {
                        Directory.Delete(dir, true);
                    }
                    catch (Exception ex)
                    {
                        DebugLogger.WriteError(ex);
                    }
                }
            }

            availableTraceResults = null;

            base.Dispose(disposing);
        }
        private void CheckedDevicesChangedCore()
        {
            UpdateTraceConfigurationSources();

            // True only when at least one checked controller was added beside the local entry.
            ExternalTraceConfigurationSourcesAvailable = TraceSources.Count > 1;
        }

        private void CopyTraceToLocal()
        {
            if (RemoteTraceSelected)
            {
                // A copy goes into the root of the local trace directory, not the device
                // subfolder, and is then renamed with the device prefix: device "R1" and result
                // "run1" give "R1_run1".
                if (WcfClient.WcfClient.DownloadTraceResult(SelectedTraceSource.IpAdress, SelectedAvailableTraceResult, Parent.TraceResultDirectory))
                {
                    var newTraceFileName = SelectedTraceSource.DisplayName + "_" + selectedAvailableTraceResult;

                    try
                    {
                        RenameLocalTraceFiles(Parent.TraceResultDirectory, SelectedAvailableTraceResult, newTraceFileName);
                        // Each outcome, including a failed download, is logged with its own
                        // resource text under the "Online" category.
                        MessageLogger.Write("Online", TraceEventType.Information,
                            Parent.Resources.Strings["copyTraceToLocalSuccess"], 
                            string.Empty, SelectedAvailableTraceResult, newTraceFileName);
                    }
                    catch (DirectoryNotFoundException)
                    {
                        MessageLogger.Write("Online", TraceEventType.Error, 
                            Parent.Resources.Strings["copyTraceToLocalFailedDirectoryNotFoundException"], 
                            string.Empty, SelectedAvailableTraceResult, newTraceFileName);
                    }
                    catch (FileNotFoundException)
                    {
                        MessageLogger.Write("Online", TraceEventType.Error, 
                            Parent.Resources.Strings["copyTraceToLocalFailedFileNotFoundException"],
                            string.Empty, SelectedAvailableTraceResult, newTraceFileName);
                    }
                    catch (Exception)
                    {
                        MessageLogger.Write("Online", TraceEventType.Error, 
                            Parent.Resources.Strings["copyTraceToLocalFailedIOException"],
                            string.Empty, SelectedAvailableTraceResult, newTraceFileName);
                    }
                }
                else
                {
                    MessageLogger.Write("Online", TraceEventType.Error, 
                        Parent.Resources.Strings["copyTraceToLocalWcfFailed"], 
                        string.Empty, SelectedAvailableTraceResult);
                }
            }
        }

        private void LoadChannels()
        {
            // A new collection is built on every reload, so views bound to the old instance only
            // see it after the AvailableChannels notification.
            availableChannels = new ObservableCollection<FullChannelHeader>();
            if (string.IsNullOrEmpty(SelectedAvailableTraceResult) == false)
            {
                string[] datFiles;
                try
                {
                    // Only the top level of TraceDirectory is searched; a header file belongs to
                    // the result when the part of its name before the last underscore equals the
                    // selection, so "run1_A.dat" and "run1_B.dat" both belong to "run1".
                    datFiles = Directory
                                    .GetFiles(TraceDirectory, "*" + Constants.DatFileEnding)
                                    .Where(f => SplitFile(f, SplitPattern) == SelectedAvailableTraceResult)
                                    .ToArray();
                }
                catch (Exception)
                {
                    // A missing or unreadable directory, for example after a failed download, just
                    // leaves the channel list empty.
                    datFiles = new string[0];
                }
                foreach (var file in datFiles)
                {
                    if (!string.IsNullOrEmpty(file))
                    {
                        var tracHeader = Reader.readHeaderFile(file);
                        // Worked out from the header and the trace number format; the channel
                        // start time below is the global end time minus this value.
                        var microSecondsPerSample =
                            TimeCalculationHelper.CalculateTimeRangeFromIntervalWithRate(tracHeader, nfi);

                        foreach (var channelHeader in tracHeader.chanHeaders)
                        {
                            // The time channel of each header file is never offered as a channel.
                            if (channelHeader.channelName != Constants.TimeChannelName)
                            {
                                var availableChannel = new FullChannelHeader(channelHeader, SelectedAvailableTraceResult,
                                    file)
                                {
                                    ChannelStartTime = tracHeader.globHeader.EndTime - microSecondsPerSample,
                                    unit = channelHeader.unit
                                };

                                // Channels already in SelectedChannels are left out, so a channel
                                // is never in both lists after a reload.
                                if (SelectedChannels == null || (SelectedChannels.Contains(availableChannel) == false))
                                {
                                    availableChannels.Add(availableChannel);
                                }
                            }
                        }
                    }
                }
            }
        }

        private bool RemoveTraceChannelAllowed(bool all)
        {
            // Removing all only needs a non-empty selection list; removing one also needs a
            // selected channel.
            if (all)
            {
                return SelectedChannels != null && SelectedChannels.Count > 0;
            }
            return SelectedChannels != null && SelectedChannels.Count > 0 && SelectedChannel != null;
        }

        private void RenameTrace()
        {
            // Only local results can be renamed; on success the file list is rebuilt from disk.
            if (!RemoteTraceSelected && Parent.RenameTraceFiles(SelectedAvailableTraceResult))
            {
                RefreshTraceFileList();
            }
        }

        private string SplitFile(string file, string pattern)
        {
            var fileName = Path.GetFileName(file);
            if (fileName != null)
            {
                // Split at the last underscore: "my_run_A.dat" gives "my_run"; a name with no
                // underscore stays whole, extension included, and so matches no result.
                var r = System.Text.RegularExpressions.Regex.Split(fileName, pattern);

                return r[0];
            }
            return string.Empty;
        }

        private void UpdateTraceConfigurationSources()
        {
            // The selection is saved because Clear below empties the list it came from.
            var oldTraceSource = SelectedTraceSource;

            TraceSources.Clear();
            TraceSources.Add(localDeviceInfo);

            if (CheckedControllers != null)
            {
                foreach (var deviceInfo in CheckedControllers)
                {
                    // Device entries are built anew on each rebuild, so keeping the old selection
                    // depends on TraceSources.Contains finding the old entry among the new ones.
                    TraceSources.Add(new DisplayDeviceInfo(deviceInfo));
                }
            }

            // Either branch sets SelectedTraceSource, which always sets updateTraceFiles and
            // raises AvailableTraceResults, so the result list follows every change of checked
            // controllers.
            if (oldTraceSource == null || !TraceSources.Contains(oldTraceSource))
            {
                SelectedTraceSource = localDeviceInfo;
            }
            else
            {
                SelectedTraceSource = oldTraceSource;
            }
        }

        #endregion private methods

        #region private

        /// <summary>
        /// Matches an underscore followed by text with no further underscore up to the end of the
        /// name, that is, the last underscore and everything after it.
        /// </summary>
        private const string SplitPattern = "_(?:.(?!_))+$";

        private readonly DisplayDeviceInfo localDeviceInfo; 

        private readonly NumberFormatInfo nfi;

        private RelayCommand addAllTraceChannelCommand;

        private RelayCommand addTraceChannelCommand;

        private ObservableCollection<FullChannelHeader> availableChannels;

        private ObservableCollection<string> availableTraceResults;

        private IContext checkedDevicesContext;

        private RelayCommand copyTraceToLocalCommand;

        private RelayCommand deleteTraceCommand;

        private RelayCommand exportTraceCommand;

        private bool externalTraceConfigurationSourcesAvailable;

        private string localStringInCurrentLanguage;

        /// <summary>
        /// Set by a new trace result selection or a channel removal; cleared when AvailableChannels
        /// reloads.
        /// </summary>
        private bool reloadChannels;

        private RelayCommand removeTraceChannelCommand;

        private RelayCommand renameTraceCommand;

        private List<FullChannelHeader> selectedAvailableChannels;

        private string selectedAvailableTraceResult;

        private StringContainObservableCollection<FullChannelHeader> selectedChannels;

        private List<FullChannelHeader> selectedSelectedChannels;

        private DisplayDeviceInfo selectedTraceSource;

        private TraceInfo traceInfo;

        /// <summary>
        /// Set by a change of trace source or RefreshTraceFileList to make AvailableTraceResults
        /// rebuild on its next read.
        /// </summary>
        private bool updateTraceFiles;

        #endregion private
    }
}
