/*
 * Builds a filterable tree of cells and devices from an online device watcher so the user can pick
 * one controller. Construction loads the watcher's current devices, collects firmware versions for
 * the version filter and subscribes to change events. Those events are moved onto the UI thread
 * and add, update or move device nodes. The text, type and version filter setters each call
 * Filter, which refreshes node visibility and reselects the best matching device. Selection flows
 * from a node's IsSelected to SelectedNode, then to SelectedDeviceInfo, then to the check against
 * the expected type and version. Dispose unsubscribes from the watcher.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using BelneVel.Contracts.Discovery;
using BelneVel.CoreUtil.Collections.ObjectModel;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Windows;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.KrcOnline;
using BelneVel.KrcOnline.OnlineSelectionControl.ViewModel;
using BelneVel.Online;

namespace BelneVel.KrcOnline.OnlineSelection.ViewModel
{
    public class OnlineSelectionViewModel : NotifyPropertyChanged, IDisposable
    {
        private string title = Properties.Resources.OnlineSelectionDialogTitle;

        private CellCollection cells;
        private ICommand clearFiltersCommand;
        private bool expectedSelectionMismatch;
        private string expectedSelectionMismatchToolTip;
        private string filterText;
        private RelayCommand refreshCommand;
        private DeviceInfoViewModel selectedDeviceInfo;
        private TreeNodeViewModel selectedNode;
        private string typeFilter;
        private string versionFilter;
        private string versionText;

        private bool filterIsUsed;

        /// <summary>
        /// Order matters: LocalizedShowAllText must exist before ControllerTypes and the first
        /// Versions entry. Versions and Cells must exist before InitializeDeviceInfos fills them.
        /// The filters are set last because their setters call Filter, which walks Cells.
        /// </summary>
        public OnlineSelectionViewModel(IOnlineDevices onlineDevices, ISynchronizeInvoke synchronizeInvoke)
        {
            this.OnlineDevices = onlineDevices;
            this.SynchronizeInvoke = synchronizeInvoke;

            LocalizedShowAllText = Properties.Resources.All;

            Versions = new ObservableCollection<string>();

            Cells = new CellCollection();

            ChangeFilterCommand = new RelayCommand(this.FilterChanged);
            // The first entry, equal to LocalizedShowAllText, means that the type is not filtered.
            this.ControllerTypes = new ObservableCollection<string> { LocalizedShowAllText, "KR C", "VKR C" };

            // Subscribes to DevicesChangedEvent; Dispose removes the handler.
            InitializeDeviceInfos();

            // The fields start null, so each of these three setters runs Filter. With no
            // DeviceInfo hint yet, every pass selects the first visible device.
            TypeFilter = LocalizedShowAllText;
            VersionFilter = LocalizedShowAllText;
            VersionText = LocalizedShowAllText;
        }

        public OnlineSelectionViewModel(IOnlineDevices onlineDevices, FullDeviceInfo hintDeviceInfo, ISynchronizeInvoke synchronizeInvoke)
            : this(onlineDevices, synchronizeInvoke)
        {
            // Set after the base constructor has already filtered, so the hint only takes effect
            // through the call below.
            this.DeviceInfo = hintDeviceInfo;

            if (hintDeviceInfo != null)
            {
                // Prefers the device with the hint's cell and Id, otherwise the first visible
                // device.
                this.SelectBestMatchingController();
            }
        }

        /// <summary>
        /// Runs the other constructors first, then builds Versions, ControllerTypes and
        /// ChangeFilterCommand anew; the version list keeps the "show all" entry and the versions
        /// filled during device loading, and gains any expected version.
        /// </summary>
        public OnlineSelectionViewModel(IOnlineDevices onlineDevices, FullDeviceInfo hintDeviceInfo, ISynchronizeInvoke synchronizeInvoke, string expectedType, string expectedVersion) : this(onlineDevices, hintDeviceInfo, synchronizeInvoke)
        {
            LocalizedShowAllText = Properties.Resources.All;

            Versions = new ObservableCollection<string>(Versions);

            ChangeFilterCommand = new RelayCommand(this.FilterChanged);
            this.ControllerTypes = new ObservableCollection<string> { LocalizedShowAllText, "KR C", "VKR C" };

            this.DeviceInfo = hintDeviceInfo;

            // Normalizes the hints first, for example "krc4" to "KR C" and "V8.3" to "V8.3.0", so
            // that they match entries in ControllerTypes and Versions.
            string selectedType = TypeFromHint(expectedType);
            string selectedVersion = VersionFromHint(expectedVersion);

            // Set before the filters, because the selection changes that Filter triggers are
            // validated against these values.
            ExpectedType = selectedType;
            ExpectedVersion = selectedVersion;

            TypeFilter = selectedType;
            VersionFilter = selectedVersion;
            VersionText = selectedVersion;
            // Called explicitly because Filter may leave the same node selected. IsSelected then
            // returns early and nothing else reruns the validation.
            ValidateExpectedSelection();
        }

        public string LocalizedShowAllText { get; private set; }

        public ICommand ChangeFilterCommand { get; private set; }

        public ListCollectionView CellView { get; private set; }

        public CellCollection Cells
        {
            get
            {
                return this.cells;
            }

            // Each new collection gets a new sorted ListCollectionView, so bindings must hear
            // about CellView as well as Cells.
            set
            {
                this.cells = value;
                CellView = new ListCollectionView(this.cells)
                {
                    CustomSort = new CellViewModelSorter()
                };
                this.FirePropertyChanged(() => this.Cells);
                this.FirePropertyChanged(() => CellView);
            }
        }

        public ICommand ClearFiltersCommand
        {
            get
            {
                // Created lazily on first access and then reused.
                return this.clearFiltersCommand ?? (this.clearFiltersCommand = new RelayCommand(ClearFilters));
            }
        }

        public ObservableCollection<string> ControllerTypes { get; private set; }

        public FullDeviceInfo DeviceInfo { get; set; }

        public bool ExpectedSelectionMismatch
        {
            get
            {
                return this.expectedSelectionMismatch;
            }

            // Notifies only on a real change.
            set
            {
                if (this.expectedSelectionMismatch == value)
                {
                    return;
                }

                this.expectedSelectionMismatch = value;
                this.FirePropertyChanged(() => ExpectedSelectionMismatch);
            }
        }

        public string ExpectedSelectionMismatchToolTip
        {
            get
            {
                return this.expectedSelectionMismatchToolTip;
            }

            set
            {
                if (this.expectedSelectionMismatchToolTip == value)
                {
                    return;
                }

                this.expectedSelectionMismatchToolTip = value;
                this.FirePropertyChanged(() => ExpectedSelectionMismatchToolTip);
            }
        }

        public string NoControllerSelectedToolTip
        {
            get { return UserMessageResource.NoControllerSelected; }
        }

        public string ExpectedType { get; set; }

        public string ExpectedVersion { get; set; }

        public bool FilterIsUsed
        {
            get
            {
                return this.filterIsUsed;
            }

            set
            {
                this.filterIsUsed = value;
                this.FirePropertyChanged(() => FilterIsUsed);
            }
        }

        public string FilterText
        {
            get
            {
                return this.filterText;
            }

            set
            {
                if (this.filterText == value)
                {
                    return;
                }

                this.filterText = value;
                Filter();
                this.FirePropertyChanged(() => FilterText);
                this.FirePropertyChanged(() => FilterIsUsed);
            }
        }

        public IOnlineDevices OnlineDevices { get; private set; }

        public ICommand RefreshCommand
        {
            // Refresh is enabled only while the watcher is not probing. Progress events raise
            // CanExecuteChanged so that this is checked again.
            get { return this.refreshCommand ?? (this.refreshCommand = new RelayCommand(this.RefreshOnlineCells, param => !this.OnlineDevices.AllDeviceWatcher.IsProbing)); }
        }

        public DeviceInfoViewModel SelectedDeviceInfo
        {
            get
            {
                return this.selectedDeviceInfo;
            }

            // No equality guard here, so every assignment notifies and revalidates the expected
            // type and version.
            set
            {
                this.selectedDeviceInfo = value;
                this.FirePropertyChanged(() => SelectedDeviceInfo);
                ValidateExpectedSelection();
            }
        }

        public TreeNodeViewModel SelectedNode
        {
            get
            {
                return this.selectedNode;
            }

            // Selecting a node that is not a DeviceInfoViewModel, such as a cell, sets
            // SelectedDeviceInfo to null, which clears the mismatch flag.
            set
            {
                if (this.selectedNode == value)
                {
                    return;
                }

                this.selectedNode = value;
                SelectedDeviceInfo = GetDeviceInfoFromNode(this.selectedNode);

                this.FirePropertyChanged(() => SelectedNode);
            }
        }

        public ISynchronizeInvoke SynchronizeInvoke { get; private set; }

        public string Title
        {
            get
            {
                return this.title;
            }

            set
            {
                if (this.title == value)
                {
                    return;
                }

                this.title = value;
                this.FirePropertyChanged(() => Title);
            }
        }

        public string TypeFilter
        {
            get
            {
                return this.typeFilter;
            }

            set
            {
                if (this.typeFilter == value)
                {
                    return;
                }

                this.typeFilter = value;
                Filter();
                this.FirePropertyChanged(() => TypeFilter);
                this.FirePropertyChanged(() => FilterIsUsed);
            }
        }

        public string VersionFilter
        {
            get
            {
                return this.versionFilter;
            }

            set
            {
                if (this.versionFilter == value)
                {
                    return;
                }

                this.versionFilter = value;
                Filter();
                this.FirePropertyChanged(() => VersionFilter);
                this.FirePropertyChanged(() => FilterIsUsed);
            }
        }

        public string VersionText
        {
            get
            {
                return this.versionText;
            }

            set
            {
                if (this.versionText == value)
                {
                    return;
                }

                this.versionText = value;
                Filter();
                this.FirePropertyChanged(() => VersionText);
                this.FirePropertyChanged(() => FilterIsUsed);
            }
        }

        public ObservableCollection<string> Versions { get; private set; }

        public IClosableView View { get; set; }

        /// <summary>
        /// Removing the handler stops the watcher from calling into this view model after the
        /// dialog is gone.
        /// </summary>
        public void Dispose()
        {
            if (OnlineDevices != null)
            {
                OnlineDevices.AllDeviceWatcher.DevicesChangedEvent -= OnDevicesChanged;
                Cells.Clear();
            }
        }

        /// <summary>
        /// Each cell filters its children before raising IsVisible. After that, the selection moves
        /// to the best match that is still available.
        /// </summary>
        public void Filter()
        {
            foreach (CellViewModel c in Cells)
            {
                c.Filter();
            }

            SelectBestMatchingController();

            // When the filter text matches Constants.IpRegex, the watcher is also asked to monitor
            // that address.
            if (FilterText != null && Constants.IpRegex.IsMatch(FilterText))
            {
                OnlineDevices.AllDeviceWatcher.AddMonitoringAddress(FilterText, true);
            }
        }

        /// <summary>
        /// Skips devices without a serial number. A device already in its cell is updated in place;
        /// otherwise a node is created. A cell made by GetCellOrCreate joins Cells only here, after
        /// it has received its first child.
        /// </summary>
        private void AddDevice(FullDeviceInfo deviceInfo)
        {
            if (deviceInfo?.Serialnumber == null)
            {
                return;
            }

            CellViewModel cellViewModel = GetCellOrCreate(deviceInfo);
            if (cellViewModel == null)
            {
                return;
            }

            // Children is keyed, so the device's Id is looked up directly rather than by scanning.
            if (cellViewModel.Children.Contains(deviceInfo.Id))
            {
                var deviceViewModel = (DeviceInfoViewModel) cellViewModel.Children[deviceInfo.Id];
                UpdateDevice(deviceInfo, deviceViewModel);
                return;
            }

            var newDeviceViewModel = new DeviceInfoViewModel(cellViewModel, this, deviceInfo);
            cellViewModel.Children.Add(newDeviceViewModel);
            if (!Cells.Contains(cellViewModel.Id))
            {
                Cells.Add(cellViewModel);
            }
        }

        /// <summary>
        /// Adds the firmware version without its last dotted part to the version filter, ignoring
        /// duplicates. For example, "V8.3.22" becomes "V8.3", while a version with no dot is kept
        /// whole. A null or empty version adds nothing.
        /// </summary>
        private void AddVersionToFilters(FullDeviceInfo info)
        {
            string firmwareVersion = info.FirmwareVersion;

            if (string.IsNullOrEmpty(firmwareVersion))
            {
                return;
            }

            int lastIndexOfDot = firmwareVersion.LastIndexOf('.');

            if (lastIndexOfDot >= 0)
            {
                firmwareVersion = firmwareVersion.Remove(lastIndexOfDot);
            }

            if (Versions.Contains(firmwareVersion))
            {
                return;
            }

            Versions.Add(firmwareVersion);
        }

        /// <summary>
        /// If the device's cell is already shown, that cell is updated from the device info, and
        /// then the device is either updated in place or moved into the cell. If the cell is
        /// unknown, the device is removed from every cell and added again, which may create a new
        /// cell.
        /// </summary>
        private void ChangeDevice(FullDeviceInfo deviceInfo)
        {
            string cellId = deviceInfo.CellId;
            if (!string.IsNullOrEmpty(cellId) &&
                Cells.Contains(cellId))
            {
                CellViewModel container = Cells[cellId];
                container.Update(deviceInfo);
                if (container.Children.Contains(deviceInfo.Id))
                {
                    var infoViewModel = (DeviceInfoViewModel) container.Children[deviceInfo.Id];
                    UpdateDevice(deviceInfo, infoViewModel);
                }
                else
                {
                    RemoveFromFormerCell(deviceInfo);
                    AddDevice(deviceInfo);
                }
            }
            else
            {
                RemoveFromFormerCell(deviceInfo);
                AddDevice(deviceInfo);
            }
        }

        /// <summary>
        /// Each setter runs Filter when its value changes, so clearing can filter up to four times.
        /// </summary>
        private void ClearFilters(object obj)
        {
            FilterText = string.Empty;
            TypeFilter = LocalizedShowAllText;
            VersionFilter = LocalizedShowAllText;
            VersionText = LocalizedShowAllText;
        }

        private void FilterChanged(object obj)
        {
            Filter();
        }

        private CellViewModel GetCellOrCreate(FullDeviceInfo deviceInfo)
        {
            if (deviceInfo == null)
            {
                return null;
            }

            string cellId = deviceInfo.CellId;
            if (cellId != null &&
                Cells.Contains(cellId))
            {
                return Cells[cellId];
            }

            string cellName = deviceInfo.CellName;
            return new CellViewModel(cellId ?? "<none>", cellName ?? "<none>", null, this);
        }

        private DeviceInfoViewModel GetDeviceInfoFromNode(TreeNodeViewModel treeNodeViewModel)
        {
            var deviceInfoViewModel = treeNodeViewModel as DeviceInfoViewModel;
            if (deviceInfoViewModel != null)
            {
                return deviceInfoViewModel;
            }

            return null;
        }

        /// <summary>
        /// Looks first for the hint's device by cell and Id, even if filtering has hidden it.
        /// Otherwise it takes the first visible device of the first visible cell, in the order of
        /// Cells rather than the sorted CellView. It returns null when nothing qualifies.
        /// </summary>
        private DeviceInfoViewModel GetFirstMatchingController()
        {
            if (DeviceInfo != null)
            {
                foreach (CellViewModel cell in Cells.Where(c => c.Id == DeviceInfo.CellId))
                {
                    foreach (
                        DeviceInfoViewModel device in cell.Children.OfType<DeviceInfoViewModel>().Where(device => device.DeviceInfo.Id == DeviceInfo.Id))
                    {
                        return device;
                    }
                }
            }

            foreach (CellViewModel cell in Cells.Where(c => c.IsVisible))
            {
                DeviceInfoViewModel device = cell.Children.OfType<DeviceInfoViewModel>().FirstOrDefault(c => c.IsVisible);
                if (device != null)
                {
                    return device;
                }
            }

            return null;
        }

        private void InitializeDeviceInfos()
        {
            // Added first so that "show all" stays the first version in the list.
            Versions.Add(LocalizedShowAllText);

            IEnumerable<FullDeviceInfo> deviceInfos = OnlineDevices.AllDeviceWatcher.GetAllDevices();
            foreach (FullDeviceInfo info in deviceInfos)
            {
                AddDevice(info);
                AddVersionToFilters(info);
            }

            OnlineDevices.AllDeviceWatcher.DevicesChangedEvent += OnDevicesChanged;
        }

        /// <summary>
        /// When called off the UI thread, it queues itself through BeginInvoke and returns, so the
        /// tree is only changed on the UI thread. Any exception, including one for an unknown
        /// change type, is logged and not passed on.
        /// </summary>
        private void OnDevicesChanged(object sender, DevicesChangedEventArgs e)
        {
            if (SynchronizeInvoke.InvokeRequired)
            {
                SynchronizeInvoke.BeginInvoke(new Action<object, DevicesChangedEventArgs>(OnDevicesChanged), new object[] { sender, e });
                return;
            }
            try
            {
                FullDeviceInfo deviceInfo = e.Device;
                switch (e.ChangeType)
                {
                    case RepositoryChangeType.Reset:
                        // Only the cells are cleared; versions collected earlier stay in the
                        // version filter.
                        Cells.Clear();
                        break;

                    case RepositoryChangeType.Progress:
                        CellView.Refresh();
                        refreshCommand.RaiseCanExecuteChanged();
                        break;

                    case RepositoryChangeType.AddDevice:
                        AddDevice(deviceInfo);
                        // Only added devices trigger reselection, so a hinted device that appears
                        // later still gets selected.
                        SelectBestMatchingController();
                        break;

                    case RepositoryChangeType.DeviceChanged:
                        ChangeDevice(deviceInfo);
                        break;

                    case RepositoryChangeType.ProbingFinished:
                        break;

                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            catch (Exception ex)
            {
                DebugLogger.WriteError(ex);
            }
        }

        /// <summary>
        /// Only resets the watcher; the tree changes only through the events that OnDevicesChanged
        /// receives.
        /// </summary>
        private void RefreshOnlineCells(object obj)
        {
            OnlineDevices.AllDeviceWatcher.Reset();
        }

        /// <summary>
        /// Removes the device from every cell that holds its Id. Cells left empty stay in Cells.
        /// </summary>
        private void RemoveFromFormerCell(FullDeviceInfo deviceInfo)
        {
            foreach (CellViewModel cell in Cells.Where(cell => cell.Children.Contains(deviceInfo.Id)))
            {
                cell.Children.Remove(deviceInfo.Id);
            }
        }

        /// <summary>
        /// Selecting through IsSelected makes the node set itself as SelectedNode, which then sets
        /// SelectedDeviceInfo and runs validation. If nothing matches, the old node is unflagged
        /// and SelectedNode becomes null, which also clears SelectedDeviceInfo.
        /// </summary>
        private void SelectBestMatchingController()
        {
            DeviceInfoViewModel infoViewModel = GetFirstMatchingController();
            if (infoViewModel != null)
            {
                infoViewModel.IsSelected = true;
            }
            else
            {
                if (SelectedNode != null)
                {
                    SelectedNode.IsSelected = false;
                }

                SelectedNode = null;
            }
        }

        /// <summary>
        /// Matches ignoring case: "KRC", "krc4" and "KR C" give "KR C"; "VKRC" and "VKRC4" give
        /// "VKR C". Null or any other text gives the "show all" entry.
        /// </summary>
        private string TypeFromHint(string expectedType)
        {

            if (expectedType == null)
            {
                return LocalizedShowAllText;
            }

            if (expectedType.Equals("KR C", StringComparison.InvariantCultureIgnoreCase) ||
                expectedType.Equals("KRC", StringComparison.InvariantCultureIgnoreCase) ||
                expectedType.Equals("KRC4", StringComparison.InvariantCultureIgnoreCase))
            {
                return "KR C";
            }

            if (expectedType.Equals("VKR C", StringComparison.InvariantCultureIgnoreCase) ||
                expectedType.Equals("VKRC", StringComparison.InvariantCultureIgnoreCase) ||
                expectedType.Equals("VKRC4", StringComparison.InvariantCultureIgnoreCase))
            {
                return "VKR C";
            }

            return LocalizedShowAllText;
        }

        private void UpdateDevice(FullDeviceInfo deviceInfo, DeviceInfoViewModel infoViewModel)
        {
            infoViewModel.Update(deviceInfo);
        }

        private void ValidateExpectedSelection()
        {
            if (SelectedDeviceInfo == null)
            {
                ExpectedSelectionMismatch = false;
                return;
            }

            if (ExpectedType != null && ExpectedType != LocalizedShowAllText && SelectedDeviceInfo.DeviceInfo.Type != null && !SelectedDeviceInfo.DeviceInfo.Type.Equals(ExpectedType))
            {
                ExpectedSelectionMismatch = true;
                ExpectedSelectionMismatchToolTip = string.Format(Properties.Resources.SelectedDeviceInfoHasInvalidType, ExpectedType);
                return;
            }

            if (ExpectedVersion != null && ExpectedVersion != LocalizedShowAllText && SelectedDeviceInfo.DeviceInfo.FirmwareVersion != null && !SelectedDeviceInfo.DeviceInfo.FirmwareVersion.StartsWith(ExpectedVersion))
            {
                ExpectedSelectionMismatchToolTip = string.Format(Properties.Resources.SelectedDeviceInfoHasInvalidVersion, ExpectedVersion);
                ExpectedSelectionMismatch = true;
                return;
            }

            ExpectedSelectionMismatch = false;
            ExpectedSelectionMismatchToolTip = null;
        }

        private string VersionFromHint(string expectedVersion)
        {
            if (expectedVersion == null)
            {
                return LocalizedShowAllText;
            }

            string versionValues = expectedVersion.TrimStart('V');

            try
            {
                var version = new Version(versionValues);
                versionValues = $"V{version.Major}.{version.Minor}.{(version.Build < 0 ? 0 : version.Build)}";

            }
            catch (Exception)
            {
                return LocalizedShowAllText;
            }

            if (!Versions.Contains(versionValues))
            {
                Versions.Add(versionValues);
            }

            return versionValues;

        }
    }

    /// <summary>
    /// Keys each node by its Key property; the string lookups, Contains and Remove calls in the
    /// view model go through this key.
    /// </summary>
    public class ObservableKeyedTreeItemCollection : ObservableKeyedCollection<string, TreeNodeViewModel>
    {
        protected override string GetKeyForItem(TreeNodeViewModel item)
        {
            return item.Key;
        }
    }

    /// <summary>
    /// Base of cell and device nodes. The filter properties read the root view model, so every node
    /// shares one filter state, and changing a child collection is seen through the keyed Children.
    /// </summary>
    public abstract class TreeNodeViewModel : NotifyPropertyChanged
    {
        private readonly ObservableKeyedTreeItemCollection children;
        private bool isExpanded;
        private bool isSelected;

        protected TreeNodeViewModel(TreeNodeViewModel parent, OnlineSelectionViewModel tree)
        {
            Parent = parent;
            RootViewModel = tree;

            children = new ObservableKeyedTreeItemCollection();
        }

        public abstract string Id { get; }

        public abstract string Key { get; }

        public abstract string Name { get; }

        public ObservableKeyedTreeItemCollection Children
        {
            get { return children; }
        }

        public string FilterText
        {
            get { return RootViewModel.FilterText; }
        }

        public string TypeFilter
        {
            get
            {
                return RootViewModel.TypeFilter;
            }
        }

        public string VersionFilter
        {
            get
            {
                return RootViewModel.VersionFilter;
            }
        }

        public string VersionText
        {
            get
            {
                return RootViewModel.VersionText;
            }
        }

        public bool IsExpanded
        {
            get { return this.isExpanded; }
            // The upward step below runs even when the value did not change, so setting true again
            // re-expands parents.
            set
            {
                if (value != this.isExpanded)
                {
                    this.isExpanded = value;
                    FirePropertyChanged("IsExpanded");
                }

                // Expand all the way up to the root.
                if (this.isExpanded && this.Parent != null)
                {
                    this.Parent.IsExpanded = true;
                }
            }
        }

        public bool IsSelected
        {
            get { return this.isSelected; }
            // Selecting a node makes it the root's SelectedNode. Deselecting leaves the root's
            // SelectedNode as it is; SelectBestMatchingController clears that itself.
            set
            {
                if (value == this.isSelected)
                {
                    return;
                }

                this.isSelected = value;
                if (this.isSelected)
                {
                    this.RootViewModel.SelectedNode = this;
                }

                FirePropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// Only FilterText is checked here; subclasses may override to apply the other filters. A
        /// node is visible when the filter is empty, when any child is visible, or when its name
        /// contains the filter ignoring case. For example, the filter "cell" shows a node named
        /// "Cell A".
        /// </summary>
        public virtual bool IsVisible
        {
            get
            {
                if (string.IsNullOrEmpty(FilterText))
                {
                    return true;
                }

                if (Children.Any(c => c.IsVisible))
                {
                    return true;
                }

                return Name.ToLower().Contains(FilterText.ToLower());
            }
        }

        public TreeNodeViewModel Parent { get; set; }

        public OnlineSelectionViewModel RootViewModel { get; private set; }

        /// <summary>
        /// Recurses first so that children raise IsVisible before their parent, whose visibility
        /// depends on them.
        /// </summary>
        public void Filter()
        {
            foreach (TreeNodeViewModel c in Children)
            {
                c.Filter();
            }

            FirePropertyChanged("IsVisible");
            FirePropertyChanged("FilterText");
        }

        /// <summary>
        /// Empty by default; subclasses may override it.
        /// </summary>
        public virtual void Selected()
        {
        }

        public abstract void Update(FullDeviceInfo deviceInfo);
    }
}
