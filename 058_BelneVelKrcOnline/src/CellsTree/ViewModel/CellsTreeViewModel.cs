/*
 * Keeps a tree of cells and their online controllers in step with a device watcher, and serves it
 * to the UI and to IOnlineCellTree callers. The constructor fills the tree from the watcher's
 * current devices and then subscribes to its change events. OnDevicesChanged moves those events
 * onto the creating dispatcher and sends them to add, change or offline handling. A Reset saves
 * check states, which AddDevice restores device by device. Checked devices are mirrored into one
 * shared context and the selected device into another, and a flag stops the two selection paths
 * from feeding each other. Solution open and close events track the project cell so the matching
 * tree cell is flagged current.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using Syritia.UIFramework;

using BelneVel.AFApplicationCore;
using BelneVel.AtomsServices.Interfaces.OnlineCellsTree;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.Atoms;
using BelneVel.Common.ResourceAccess;

using BelneVel.Contracts.Discovery;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.Collections.ObjectModel;
using BelneVel.CoreUtil.Windows.Input;

using BelneVel.KrcOnline.Collections;
using BelneVel.KrcOnline.ViewModel;
using BelneVel.KrcOnline.UI.Properties;
using BelneVel.Online;
using System.Windows.Controls;
using System.Windows.Threading;
using Syritia.ObjectStore;
using ICommand = System.Windows.Input.ICommand;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;

namespace BelneVel.KrcOnline.CellsTree.ViewModel
{
	public class CellsTreeViewModel : ViewModelBase, IOnlineCellTree
	{
		internal const string CheckedControllersContextName = "CheckedControllersContext";
		internal const string SelectedControllerContextName = "SelectedControllerContext";
		/// <summary>
		/// Holds the ObservableKeyedDeviceInfoCollection of checked devices keyed by device Id;
		/// read and written only through CheckedDevices.
		/// </summary>
		private readonly IContext checkedDevicesContext;
		private readonly Dispatcher dispatcher;
		private readonly IContext selectedDevicesContext;
		private readonly IServiceProvider serviceProvider;

		private IAtomsServices atomsServices;
		private CellInfoCollection cells;
		private RelayCommand checkAllCommand;
		/// <summary>
		/// Set while either selection path runs, so a selection echoed back through the context or
		/// the tree is ignored instead of recursing.
		/// </summary>
		private bool inUpdateSelectedDevices;
		/// <summary>
		/// Check states saved at a Reset, keyed by cell Key or device Id; each entry is used once
		/// when the matching device returns, and devices without an entry start unchecked.
		/// </summary>
		private IDictionary<string, bool?> checkedItemsBeforeRefresh = new Dictionary<string, bool?>();

		/// <summary>
		/// Name of the project's cell; empty means no cell is current, so no tree cell gets
		/// flagged.
		/// </summary>
		private string currentProjectCellName = string.Empty;
		private IObjectStore objectStore;
		private IOnlineDevices onlineDevices;

		private RelayCommand refreshCommand;
		private TreeViewItemViewModel selecteItem;
		private ICell theCell;
		private IUIFramework2 uiFramework;
		private RelayCommand uncheckAllCommand;
		private ListCollectionView view;

		public CellsTreeViewModel(IServiceProvider serviceProvider) : base(null)
		{
			// Captured here so watcher events raised on other threads can be posted back to the
			// thread that built the view model.
			dispatcher = Dispatcher.CurrentDispatcher;
			this.serviceProvider = serviceProvider;

			checkedDevicesContext = UIFramework.GetContext(CheckedControllersContextName);
			selectedDevicesContext = UIFramework.GetContext(SelectedControllerContextName);

			// Must be assigned before InitializeDeviceInfos, because AddDevice looks up and adds
			// cells through Cells, and the setter also builds CellView.
			Cells = new CellInfoCollection();

			selectedDevicesContext.ValueChanged += SelectedDevicesContextValueChanged;

			Resources = new SimpleResourceAccessor(Properties.Resources.ResourceManager, false);

			InitializeDeviceInfos();

			// Solution events are hooked only when the object store service is available; without
			// it no cell is ever marked current.
			if (ObjectStore != null)
			{
				var solution = ObjectStore.Solution;
				solution.SolutionOpened += SolutionOpened;
				solution.SolutionClosed += SolutionClosed;
			}
		}

		#region Implementation of IOnlineCellTree

		public event EventHandler<CheckedChangedEventArgs> CheckedItemsChanged;

		public bool CanRefresh()
		{
			return RefreshCommand.CanExecute(null);
		}

		public void CheckItem(string itemToCheck)
		{
			// Only the first cell whose Id matches is checked; with no match nothing happens.
			foreach (var cell in Cells.Where(cell => cell.Id == itemToCheck))
			{
				cell.IsChecked = true;
				break;
			}
		}

		/// <summary>
		/// Skips only cells that are explicitly unchecked, so a partly checked cell (null) still
		/// yields its checked devices. Example: a cell in state null holding device A checked and
		/// device B unchecked yields only A when devices are asked for, and yields the cell itself
		/// only if it is a T.
		/// </summary>
		public IEnumerable<T> GetCheckedItems<T>() where T : class, IOnlineTreeItem
		{
			foreach (var cell in Cells)
			{
				if (cell.IsChecked == false)
					continue;

				var cellItem = cell as T;
				if (cellItem != null)
					yield return cellItem;

				foreach (var child in cell.Children.OfType<FullDeviceInfoViewModel>())
				{
					if (child.IsChecked == null || !child.IsChecked.Value)
						continue;
					var item = child as T;
					if (item != null)
						yield return item;
				}
			}
		}

		public T GetSelectedItem<T>() where T : class, IOnlineTreeItem
		{
			return selecteItem as T;
		}

		public void Refresh()
		{
			RefreshCommand.Execute(null);
		}

		#endregion

		#region properties

		public CellInfoCollection Cells
		{
			get { return cells; }
			set
			{
				cells = value;
				// A new view is built for every assigned collection so the sorter works on the
				// current Cells; both properties are raised because bindings may use either one.
				view = new ListCollectionView(cells)
				{
					CustomSort = new CellSorter()
				};
				OnPropertyChanged("Cells");
				OnPropertyChanged("CellView");
			}
		}

		public ListCollectionView CellView
		{
			get { return view; }
		}

		public ICommand CheckAllCommand
		{
			get
			{
				return checkAllCommand ?? (checkAllCommand = new RelayCommand(
					param => CheckAll(),
					param => CanCheckAll));
			}
		}

		public ICommand RefreshCommand
		{
			get
			{
				// Refresh is blocked while the watcher is probing; ProbingFinished raises
				// CanExecuteChanged so the command is enabled again.
				return refreshCommand ?? (refreshCommand = new RelayCommand(
					RefreshOnlineCells,
					param => !OnlineDevices.AllDeviceWatcher.IsProbing));
			}
		}

		public ICommand UncheckAllCommand
		{
			get
			{
				return uncheckAllCommand ?? (uncheckAllCommand = new RelayCommand(
					param => UncheckAll(),
					param => CanUncheckAll));
			}
		}

		private IAtomsServices AtomsServices
		{
			get { return atomsServices ?? (atomsServices = serviceProvider.GetService(typeof (IAtomsServices)) as IAtomsServices); }
		}

		private bool CanCheckAll
		{
			// True while at least one cell is unchecked or partly checked (null); false for an
			// empty tree.
			get { return Cells.Any(c => c.IsChecked != true); }
		}

		private bool CanUncheckAll
		{
			// True while at least one cell is checked or partly checked; false for an empty tree.
			get { return Cells.Any(c => c.IsChecked != false); }
		}

		private ObservableKeyedDeviceInfoCollection CheckedDevices
		{
			get { return checkedDevicesContext.Value as ObservableKeyedDeviceInfoCollection; }
			set { checkedDevicesContext.Value = value; }
		}

		private IObjectStore ObjectStore
		{
			get { return objectStore ?? (objectStore = (IObjectStore)serviceProvider.GetService(typeof(IObjectStore))); }
		}

		private IOnlineDevices OnlineDevices
		{
			get { return onlineDevices ?? (onlineDevices = serviceProvider.GetService(typeof (IOnlineDevices)) as IOnlineDevices); }
		}

		private IUIFramework2 UIFramework
		{
			get { return uiFramework ?? (uiFramework = serviceProvider.GetService(typeof (IUIFramework2)) as IUIFramework2); }
		}

		#endregion

		public void Filter(string filterText)
		{
			foreach (var cell in Cells)
			{
				cell.Filter(filterText);
			}

			// Filter text that matches the IP pattern is also passed to the watcher as a
			// monitoring address.
			if (Constants.IpRegex.IsMatch(filterText))
			{
				OnlineDevices.AllDeviceWatcher.AddMonitoringAddress(filterText, true);
			}
		}

		public IEnumerable<ICellTreeItem> GetCheckedCells()
		{
			// Partly checked cells (null) count as checked here.
			return Cells.Where(cell => cell.IsChecked == true || cell.IsChecked == null).Cast<ICellTreeItem>();
		}

		public void RaiseCheckedChanged(CheckedChangedEventArgs e)
		{
			if (CheckedItemsChanged != null)
				CheckedItemsChanged(this, e);
		}

		public void UpdateCheckedDevices(TreeViewItemViewModel treeItem)
		{
			if (treeItem == null)
				return;

			var initializeCheckedDevices = false;

			var devices = CheckedDevices;
			// The shared collection is created on first use; a fresh one is empty, so an uncheck
			// has nothing to remove.
			if (devices == null)
			{
				devices = new ObservableKeyedDeviceInfoCollection();
				CheckedDevices = devices;
				initializeCheckedDevices = true;
			}

			var deviceViewModel = treeItem as FullDeviceInfoViewModel;
			if (deviceViewModel != null)
			{
				// Check 
				if (deviceViewModel.IsChecked == true)
				{
					// Indexer assignment adds or replaces by device Id, so checking the same
					// device twice keeps one entry.
					devices[deviceViewModel.DeviceInfo.Id] = deviceViewModel.DeviceInfo;
				}
					// Uncheck - just remove the item
				else if (!initializeCheckedDevices)
				{
					devices.Remove(deviceViewModel.DeviceInfo.Id);
				}
			}
		}

		public void UpdateSelectedDevices(TreeViewItemViewModel treeItem)
		{
			// The item is recorded before the guard, so GetSelectedItem reflects even a selection
			// made during a nested call.
			selecteItem = treeItem;
			if (inUpdateSelectedDevices)
				return;

			inUpdateSelectedDevices = true;

			var deviceViewModel = treeItem as FullDeviceInfoViewModel;
			var cellViewModel = treeItem as CellInfoViewModel;
			if (deviceViewModel != null)
			{
				var device = deviceViewModel.DeviceInfo;
				// Setting the context raises ValueChanged, and the flag makes
				// SelectedDevicesContextValueChanged return at once.
				selectedDevicesContext.Value = device;
				UIFramework.SelectedObject = new SelectionObject(device);
			}
			else if (cellViewModel != null)
			{
				// Cells are published to the framework by name rather than by view model.
				var cell = cellViewModel.Name;
				UIFramework.SelectedObject = new SelectionObject(cell);
			}
			else
			{
				UIFramework.SelectedObject = null;
			}

			inUpdateSelectedDevices = false;
		}

		protected override void OnDispose()
		{
			base.OnDispose();
			OnlineDevices.AllDeviceWatcher.DevicesChangedEvent -= OnDevicesChanged;

			ObjectStore.Solution.SolutionOpened -= SolutionOpened;
			ObjectStore.Solution.SolutionClosed -= SolutionClosed;
		}

		private void AddDevice(FullDeviceInfo deviceInfo)
		{
			// Devices without a serial number are never shown; a null deviceInfo is skipped as
			// well.
			if (deviceInfo?.Serialnumber == null)
				return;

			var cellInfoViewModel = GetCellOrCreate(deviceInfo);
			if (cellInfoViewModel == null)
				return;

			// A device already under its cell is updated in place instead of being added twice.
			if (cellInfoViewModel.Children.Contains(deviceInfo.Id))
			{
				var infoViewModel = cellInfoViewModel.Children[deviceInfo.Id] as FullDeviceInfoViewModel;
				UpdateDevice(deviceInfo, infoViewModel);
			}
			else
			{
				var fullDeviceInfoViewModel = new FullDeviceInfoViewModel(deviceInfo, cellInfoViewModel, this);
				cellInfoViewModel.Children.Add(fullDeviceInfoViewModel);
				// Restores the state saved at the last Reset; a restored check also puts the
				// device back into CheckedDevices.
				RestoreCheckedState(fullDeviceInfoViewModel);

				// A cell newly made by GetCellOrCreate is listed only once its first device is
				// added.
				if (!Cells.Contains(cellInfoViewModel.Name))
					Cells.Add(cellInfoViewModel);
			}
		}

		private void ChangeDevice(FullDeviceInfo deviceInfo)
		{
			// Check if there is a device with the same serial number. (Version update or one device is turning off)
			var cellName = deviceInfo.CellName;
			if (!string.IsNullOrEmpty(cellName) && Cells.Contains(cellName))
			{
				var cell = Cells[cellName];
				// The cell's details are refreshed from the device before the device is looked for
				// under it.
				cell.Update(deviceInfo);

				if (cell.Children.Contains(deviceInfo.Id))
				{
					var infoViewModel = cell.Children[deviceInfo.Id] as FullDeviceInfoViewModel;
					UpdateDevice(deviceInfo, infoViewModel);
					return;
				}

				// The device reports a cell it is not under yet, so it is taken out of whichever
				// cell holds it and added again through AddDevice.
				RemoveFromFormerCell(deviceInfo);
				AddDevice(deviceInfo);
			}
			else
			{
				// If cename is null, or the former cell does not exist anymore (e.g. because the project crashed) try to find the device under all cells
				// remove it, and add it to the right cell again
				foreach (var cell in Cells)
				{
					if (cell.Children.Contains(deviceInfo.Id))
					{
						// Only the first cell holding the Id loses it; the device then goes back
						// in under the cell it now reports.
						cell.Children.Remove(deviceInfo.Id);
						break;
					}
				}

				AddDevice(deviceInfo);
			}
		}

		private void CheckAll()
		{
			foreach (var cell in Cells)
			{
				cell.IsChecked = true;
			}
		}

		private CellInfoViewModel GetCellOrCreate(FullDeviceInfo deviceInfo)
		{
			if (deviceInfo == null)
				return null;

			var id = deviceInfo.CellId;
			var name = deviceInfo.CellName;
			var cell = !string.IsNullOrEmpty(name) && Cells.Contains(name)
										? Cells[name]
										: (String.IsNullOrEmpty(id)
											? new CellInfoViewModel(string.Empty, "<none>", string.Empty, this, this)
											: new CellInfoViewModel(id, name, deviceInfo.CellDescription, this, this));
			// A listed cell of the same name takes the device, e.g. "<none>" for a second device
			// without a cell, which would otherwise go into an unlisted copy and never be shown.
			if (Cells.Contains(cell.Name))
				cell = Cells[cell.Name];

			// A newly created cell is flagged here because SetCurrentCell flags only cells that
			// are already listed.
			if (!String.IsNullOrEmpty(currentProjectCellName) && cell.Name == currentProjectCellName)
			{
				cell.IsCurrent = true;
			}

			return cell;
		}

		private void InitializeDeviceInfos()
		{
			// Existing devices are added before subscribing, so the tree starts from the watcher's
			// present snapshot.
			foreach (var deviceInfo in OnlineDevices.AllDeviceWatcher.GetAllDevices())
			{
				AddDevice(deviceInfo);
			}

			OnlineDevices.AllDeviceWatcher.DevicesChangedEvent += OnDevicesChanged;
		}

		private void OnCellIdChanged(object s, PropertyChangedEventArgs e)
		{
			// A change of the project cell's Identifier runs SetCurrentCell again.
			if (e.PropertyName == "Identifier")
			{
				SetCurrentCell();
			}
		}

		private void OnDevicesChanged(object sender, DevicesChangedEventArgs e)
		{
			// Needed when this is called arbitraly from within the repository threads
			if (!dispatcher.CheckAccess())
			{
				// Posts the same call to the owning dispatcher; the later run passes CheckAccess
				// and does the work.
				dispatcher.BeginInvoke(new Action(() => OnDevicesChanged(sender, e)));
				return;
			}

			try
			{
				var firstDeviceInfo = e.Device;
				switch (e.ChangeType)
				{
					case RepositoryChangeType.Reset:
						// States are saved before clearing, so devices reported again after the
						// probe get them back in AddDevice.
						PersistCheckedStates();

						// event Probe started
						Cells.Clear();
						// Replacing the context value drops every checked device at once; restored
						// devices are added back one by one.
						CheckedDevices = new ObservableKeyedDeviceInfoCollection();
						break;

					case RepositoryChangeType.ProbingFinished:
						// The view is refreshed once after probing so the custom sort covers every
						// added cell.
						CellView.Refresh();
						refreshCommand?.RaiseCanExecuteChanged();
						break;

					case RepositoryChangeType.Added:
						AddDevice(firstDeviceInfo);
						break;

					case RepositoryChangeType.Removed:
						// A removed device stays in the tree, marked Offline.
						SetOffline(firstDeviceInfo);
						break;

					case RepositoryChangeType.Changed:
						ChangeDevice(firstDeviceInfo);
						break;
					default:
						// An unknown change type throws here and, like any failure in the handlers
						// above, ends in the empty catch below.
						throw new ArgumentOutOfRangeException("ChangeType");
				}
			}
			catch
			{
				// NothingToDo: Just skip this update
			}
		}

		private void PersistCheckedStates()
		{
			checkedItemsBeforeRefresh = new Dictionary<string, bool?>();
			foreach (var cell in Cells)
			{
				// Cells are stored by Key and devices by Id; for device view models both are the
				// device Id.
				checkedItemsBeforeRefresh[cell.Key] = cell.IsChecked;

				foreach (IOnlineTreeItem cellViewModelChild in cell.GetChildren())
				{
					checkedItemsBeforeRefresh[cellViewModelChild.Id] = cellViewModelChild.IsChecked;
				}
			}
		}

		private void RefreshOnlineCells(object param)
		{
			// Only the watcher is reset here; the tree itself is cleared when a Reset change
			// arrives in OnDevicesChanged.
			OnlineDevices.AllDeviceWatcher.Reset();
			RaiseCheckedChanged(new CheckedChangedEventArgs(null, CheckedChangedType.ProbingStarted));
		}

		private void RemoveFromFormerCell(FullDeviceInfo deviceInfo)
		{
			foreach (var cell in Cells)
			{
				// Matches by Id across all cells and removes only the first hit.
				var device = cell.Children.OfType<FullDeviceInfoViewModel>()
					.FirstOrDefault(child => deviceInfo.Id.Equals(child.Id));
				if (device != null)
				{
					cell.Children.Remove(device);
					break;
				}
			}
		}

		private void RestoreCheckedState(TreeViewItemViewModel viewModel)
		{
			var deviceId = viewModel.Key;
			if (checkedItemsBeforeRefresh.ContainsKey(deviceId))
			{
				// The saved entry is removed after use, so it is applied only once.
				viewModel.IsChecked = checkedItemsBeforeRefresh[deviceId];
				checkedItemsBeforeRefresh.Remove(deviceId);
				UpdateCheckedDevices(viewModel);
			}
			else
			{
				viewModel.IsChecked = false;
			}
		}
		private void SelectedDevicesContextValueChanged(object sender, ContextValueChangedEventArgs e)
		{
			if (inUpdateSelectedDevices)
				return;
			inUpdateSelectedDevices = true;

			var di = e.NewValue as  FullDeviceInfo;

			if (di != null)
			{
				// Collects the device's view model from every cell; selection is mirrored into the
				// tree only when exactly one cell holds that Id and the item is not already
				// selected.
				var vm = Cells.Select(c => c.Children).Where(cl => cl.Contains(di.Id)).Select(cl => (FullDeviceInfoViewModel)cl[di.Id]).ToList();
				if (vm.Count == 1 && !vm[0].IsSelected)
				{
					vm[0].IsSelected = true;
				}
			}

			inUpdateSelectedDevices = false;
		}

		private void SetCurrentCell()
		{
			// Get project cell
			currentProjectCellName = string.Empty;

			// Reset all
			foreach (var c in Cells.Where(c => c.IsCurrent))
			{
				c.IsCurrent = false;
			}

			// Get new cell - Could be null if no current cell is found
			if (theCell != null)
			{
				currentProjectCellName = theCell.Name;
				if (!string.IsNullOrEmpty(currentProjectCellName) && Cells.Contains(currentProjectCellName))
				{
					Cells[currentProjectCellName].IsCurrent = true;
				}
			}

			TheApplication.Synchronize(CellView.Refresh);
		}

		private void SetOffline(DeviceInfo deviceInfo)
		{
			FullDeviceInfoViewModel item = null;
			foreach (var cell in Cells)
			{
				// Stops at the first cell holding the Id; an unknown device is ignored.
				if (cell.Children.Contains(deviceInfo.Id))
				{
					item = cell.Children[deviceInfo.Id] as FullDeviceInfoViewModel;
					break;
				}
			}

			if (item != null)
			{
				item.SetState(FullDeviceInfoViewModel.OnlineState.Offline);
			}
		}

		private void SolutionClosed(object sender, EventArgs ea)
		{
			if (theCell != null)
			{
				theCell.PropertyChanged -= OnCellIdChanged;
			}

			theCell = null;

			SetCurrentCell();
		}

		private void SolutionOpened(object sender, EventArgs ea)
		{
			if (AtomsServices != null)
			{
				// The project cell is taken when the solution opens and watched for Identifier
				// changes until it closes.
				theCell = AtomsServices.TheCell;
				if (theCell != null)
				{
					theCell.PropertyChanged += OnCellIdChanged;
				}
			}

			SetCurrentCell();
		}

		private void UncheckAll()
		{
			foreach (var cell in Cells)
			{
				cell.IsChecked = false;
			}
		}

		private void UpdateDevice(FullDeviceInfo deviceInfo, FullDeviceInfoViewModel infoViewModel)
		{
			// Update resets State to Online or Error, so the watcher's online check must come
			// after it to leave hidden devices Offline.
			infoViewModel.Update(deviceInfo);

			// Mark as invisible if it is on the hidden list #38970
			if (!OnlineDevices.AllDeviceWatcher.IsOnline(deviceInfo))
			{
				infoViewModel.SetState(FullDeviceInfoViewModel.OnlineState.Offline);
			}
		}
	}
}
