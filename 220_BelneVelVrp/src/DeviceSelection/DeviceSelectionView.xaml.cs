using BelneVel.Common.Attributes;
using BelneVel.Common.ViewModel;
using BelneVel.Vrp.Base;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;

namespace BelneVel.Vrp.DeviceSelection
{
    /// <summary>
    ///  Interaction logic for DeviceSelectionView.xaml
    /// </summary>
    [ViewModelType(typeof(DeviceSelectionViewModel))]
    public partial class DeviceSelectionView : WPFViewBase
    {
        // view source for currently discovered devices.
        private readonly CollectionViewSource discoveredDevicesViewSource;

        // view source for currently selected devices.
        private readonly CollectionViewSource selectedDevicesViewSource;

        #region Construction

        /// <summary>
        /// The view sources are declared as XAML resources, so they can only be looked up after
        /// InitializeComponent has loaded the markup.
        /// </summary>
        public DeviceSelectionView() : base()
        {
            InitializeComponent();

            // FindResource throws if the key is missing, so these keys must match the x:Key names
            // in DeviceSelectionView.xaml.
            discoveredDevicesViewSource = (CollectionViewSource)FindResource("discoveredDevicesViewSource");
            selectedDevicesViewSource = (CollectionViewSource)FindResource("selectedDevicesViewSource");

            // Focus is deferred to ContextIdle so that pending layout and binding work finishes
            // before the address box takes keyboard focus.
            Loaded += (s, a) => Dispatcher?.BeginInvoke(
                new Action(() => addressTextBox.Focus()),
                DispatcherPriority.ContextIdle);
        }

        /// <summary>
        /// Gets the <see cref="DeviceSelectionViewModel"/> implementation of the connected view model.
        /// </summary>
        private DeviceSelectionViewModel ViewModel => (DeviceSelectionViewModel)ConnectedViewModel;

        #endregion

        #region WPFViewBase Overrides

        /// <summary>
        /// Handles the connection of this view instance to its associated view model instance.
        /// </summary>
        /// <param name="viewSystemName">
        /// a <see cref="string"/> argument containing the label by which the connected view model
        /// communicates with its view. It is not recommended to use this string in order to
        /// to decide how the view model should act, since this is a matter of the actual view
        /// the view model is dealing with.
        /// </param>
        /// <param name="connectionArgument">Not used.</param>
        protected override void OnConnected(string viewSystemName, object connectionArgument)
        {
            base.OnConnected(viewSystemName, connectionArgument);

            // Every subscription made here must be undone in OnDisconnecting, because an attached
            // handler keeps this view reachable from the view model.
            ViewModel.PropertyChanged += OnViewModelPropertyChanged;
            ViewModel.GroupCollection.PropertyChanged += OnGroupCollectionPropertyChanged;
        }

        /// <summary>
        /// Invoked when the connection to the associated view model is about to be closed.
        /// </summary>
        /// <remarks>Override this method to perform actions in order to cleanly frop the connection.</remarks>
        protected override void OnDisconnecting()
        {
            // Handlers are detached in reverse order and before base.OnDisconnecting, while
            // ViewModel still resolves to the connected instance.
            ViewModel.GroupCollection.PropertyChanged -= OnGroupCollectionPropertyChanged;
            ViewModel.PropertyChanged -= OnViewModelPropertyChanged;

            base.OnDisconnecting();
        }

        #endregion

        #region Event Handling

        /// <summary>
        /// Called when a property value has been set at the <see cref="DeviceSelectionViewModel"/>.
        /// </summary>
        /// <param name="sender">Identifies the view model that has sent this notification.</param>
        /// <param name="e">The event arguments descriping the changed property.</param>
        private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The collection view does not watch FilterSuitableDevices, so the filter is rerun by
            // hand. View is null until the source has been bound.
            if(e.PropertyName == nameof(DeviceSelectionViewModel.FilterSuitableDevices))
                discoveredDevicesViewSource.View?.Refresh();

            // Keeps the newly selected discovered device scrolled into sight.
            if(e.PropertyName == nameof(DeviceSelectionViewModel.DiscoveredDevice))
                discoveredDevicesListView.ScrollIntoView(ViewModel.DiscoveredDevice);
        }

        /// <summary>
        /// Called when a property value has been set at the associated <see cref="DeviceGroupsViewModel"/>.
        /// </summary>
        /// <param name="sender">Identifies the view model that has sent this notification.</param>
        /// <param name="e">The event arguments descriping the changed property.</param>
        private void OnGroupCollectionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The selected-devices filter depends only on CurrentGroup, so other property changes
            // are ignored.
            if(e.PropertyName != nameof(DeviceGroupCollection.CurrentGroup))
                return;

            selectedDevicesViewSource.View?.Refresh();
        }

        /// <summary>
        /// Filters the currently discovered devices for which those ones are suitable for an
        /// addition to the device selection.<para/>
        /// 
        /// The handler is registered for the <see cref="CollectionViewSource.Filter"/> event of
        /// the <see cref="DeviceSelectionViewModel.DiscoveredDevices"/>.
        /// </summary>
        /// <param name="sender">Identifies the collection of the discovered devices.</param>
        /// <param name="e">
        /// Provides data regarding the event being raised. The
        /// <see cref="FilterEventArgs.Item"/> property refers to the
        /// <see cref="DeviceEntryBase"/> instance supposed to be filtered.
        /// </param>
        private void OnFilterDiscoveredDevices(object sender, FilterEventArgs e)
        {
            // A null item passes this cast, but any other type throws InvalidCastException.
            var entry = (DeviceEntryBase)e.Item;

            // With no view model connected, ViewModel cannot be read, so every entry is hidden.
            if(!IsConnected || entry is null)
            {
                e.Accepted = false;
                return;
            }

            // With the filter switched off, unsuitable devices are listed too.
            if(!ViewModel.FilterSuitableDevices)
            {
                e.Accepted = true;
                return;
            }

            e.Accepted = entry.IsSuitableDevice;
        }

        /// <summary>
        /// Filters the currently selected devices for being part of the current device group
        /// (provided by the associated <see cref="DeviceGroupsViewModel.CurrentGroup"/>).<para/>
        /// 
        /// The handler is registered for the <see cref="CollectionViewSource.Filter"/> event of
        /// the <see cref="DeviceSelectionViewModel.SelectedDevices"/>.
        /// </summary>
        /// <param name="sender">Identifies the collection of the currently selected devices.</param>
        /// <param name="e">
        /// Provides data regarding the event being raised. The
        /// <see cref="FilterEventArgs.Item"/> property refers to the
        /// <see cref="DeviceEntryBase"/> instance supposed to be filtered.
        /// </param>
        private void OnFilterSelectedDevices(object sender, FilterEventArgs e)
        {
            var entry = (DeviceEntryBase)e.Item;
            // Hides everything while no view model is connected, the same as the
            // discovered-devices filter.
            if(!IsConnected || entry is null)
            {
                e.Accepted = false;
                return;
            }

            var currentGroup = ViewModel.GroupCollection.CurrentGroup;
            // With no current group, the selected list shows nothing.
            if(currentGroup is null)
            {
                e.Accepted = false;
                return;
            }

            e.Accepted = currentGroup.ContainsDevice(entry);
        }

        // Handles the event of a double click at a discovered device, which adds the device
        // to the current selection group.
        private void DiscoveredDeviceDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ViewModel.AddDevice();
        }

        // Adds the currently selected device from the discovered devices to the current
        // selection group.
        private void ButtonAddClick(object sender, RoutedEventArgs e)
        {
            ViewModel.AddDevice();
        }

        // Removes the current device from the current selection group.
        private void ButtonRemoveClick(object sender, RoutedEventArgs e)
        {
            ViewModel.RemoveDevice();

            // removing the current device will make the next device in the collection
            // as the current device.

            selectedDevicesViewSource.View.MoveCurrentToNext();
        }

        // Moves the current device in the current selection group's collection by one
        // position 'up'.
        private void ButtonMoveUpClick(object sender, RoutedEventArgs e)
        {
            // Moves work on the filtered view, so the neighbour swapped with is the next device
            // inside the current group, not in the whole SelectedDevices collection.
            var selectedDevicesView = (CollectionView)selectedDevicesViewSource.View;

            // The current item is read before moving, because MoveCurrentToPrevious changes
            // CurrentItem.
            var selectedDevice = (SimpleDeviceEntry)selectedDevicesView.CurrentItem;
            selectedDevicesView.MoveCurrentToPrevious();

            // On the first item, moving goes before the start, for example from position 0 to -1.
            // The position is restored to 0 and nothing is swapped.
            if(selectedDevicesView.IsCurrentBeforeFirst)
            {
                selectedDevicesView.MoveCurrentToFirst();
                return;
            }

            var replacedDevice = (SimpleDeviceEntry)selectedDevicesView.CurrentItem;
            ViewModel.MoveSelectedDevice(selectedDevice, replacedDevice);
        }

        // Moves the current device in the current selection group's collection by one
        // position 'down'.
        private void ButtonMoveDownClick(object sender, RoutedEventArgs e)
        {
            var selectedDevicesView = (CollectionView)selectedDevicesViewSource.View;

            var selectedDevice = (SimpleDeviceEntry)selectedDevicesView.CurrentItem;
            selectedDevicesView.MoveCurrentToNext();

            // On the last item, moving goes past the end. The position is restored to the last
            // item and nothing is swapped.
            if(selectedDevicesView.IsCurrentAfterLast)
            {
                selectedDevicesView.MoveCurrentToLast();
                return;
            }

            var replacedDevice = (SimpleDeviceEntry)selectedDevicesView.CurrentItem;
            ViewModel.MoveSelectedDevice(selectedDevice, replacedDevice);
        }

        // Invokes the associated device groups view model to add another group (if possible).
        private void ButtonAddGroupClick(object sender, RoutedEventArgs e)
        {
            ViewModel.GroupCollection.TryAddNewGroup(true);
        }

        // Invokes the associated device groups view model to remove the currentyl selected group (if possible).
        private void ButtonRemoveGroupClick(object sender, RoutedEventArgs e)
        {
            ViewModel.RemoveCurrentGroup();
        }

        // Handles a request to confirm the changes by copying the values made in a 
        // subordinate context into their source counterparts, i.e. into the actual 
        // application configuration.
        private void ButtonOkClick(object sender, RoutedEventArgs e)
        {
            // Changes are confirmed before RequestClose, so they are stored before the dialog goes
            // away.
            ViewModel.ConfirmChanges();

            RequestClose();
        }

        // Closes the dialog without touching the content of a subordinate context.
        private void ButtonCancelClick(object sender, RoutedEventArgs e)
        {
            // The Cancel button has IsCancel set, so the Escape key also ends up here.
            RequestClose();
        }

        // Adds the device entered in the address text box when the Return key is pressed.
        private void OnAddressTextBoxKeyDown(object sender, KeyEventArgs e)
        {
            // The Return key bypasses the Add button, so CanAddDevice is checked here before
            // adding.
            if(e.Key == Key.Return && ViewModel.CanAddDevice)
            {
                ViewModel.AddDevice();
            }
        }

        #endregion
    }
}
