/*
 * Shows a device repository's devices, limited to those in the repository's current group. On
 * connection it subscribes to the group collection's property changes and the device collection's
 * changes, and it removes both handlers on disconnect. A change of current group refreshes the
 * collection view so the filter runs again over every device. Any change to the device list
 * scrolls the list back to the top. Row buttons act on the DeviceEntry that is the clicked
 * button's DataContext.
 */
using BelneVel.Common.Attributes;
using BelneVel.Common.ViewModel;
using BelneVel.Vrp.Base;
using System.Windows.Controls;

namespace BelneVel.Vrp.Repository
{
    /// <summary>
    /// Device repository view.
    /// </summary>
    [ViewModelTypeAttribute(typeof(DeviceRepositoryViewModel))]
	public partial class SessionManagerView : WPFViewBase
	{
		/// <summary>
		/// Taken from the view's resources; refreshing its view runs the device filter again.
		/// </summary>
		private readonly System.Windows.Data.CollectionViewSource devicesViewSource;

        /// <summary>
        /// Device repository view.
        /// </summary>
		public SessionManagerView()
		{
			InitializeComponent();

			// Must follow InitializeComponent so the XAML resources exist; FindResource throws if
			// the key is missing.
			devicesViewSource = (System.Windows.Data.CollectionViewSource)FindResource("devicesViewSource");
		}
		
		/// <inheritdoc/>
		protected override void OnConnected(string viewSystemName, object connectionArgument)
		{
			base.OnConnected(viewSystemName, connectionArgument);

            this.Repository.GroupCollection.PropertyChanged += this.OnGroupCollectionPropertyChanged;
            this.Repository.Devices.CollectionChanged += this.OnDevicesCollectionChanged;
        }

		/// <inheritdoc/>
		protected override void OnDisconnecting()
		{
            // Handlers are removed before the base disconnect while Repository, reached through
            // ConnectedViewModel, is still available.
            this.Repository.GroupCollection.PropertyChanged -= this.OnGroupCollectionPropertyChanged;
            this.Repository.Devices.CollectionChanged -= this.OnDevicesCollectionChanged;

            base.OnDisconnecting();
		}

        private void OnGroupCollectionPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "CurrentGroup")
            {
                return;
            }

            this.devicesViewSource.View?.Refresh();
        }

        private void OnFilterDevices(object sender, System.Windows.Data.FilterEventArgs e)
		{
			var entry = (DeviceEntry)e.Item;

			// While the view is disconnected, every item is rejected.
			if (IsConnected == false || entry == null)
			{
				e.Accepted = false;
				return;
			}

            var currentGroup = entry.Owner.GroupCollection.CurrentGroup;
            // With no current group selected, the list is empty.
            if (currentGroup == null)
            {
                e.Accepted = false;
                return;
            }

            e.Accepted = currentGroup.ContainsDevice(entry);
        }

		/// <summary>
		/// The button's DataContext is the row's DeviceEntry; any other context is ignored by the
		/// null-conditional call.
		/// </summary>
		private void ButtonWakeUpClick(object sender, System.Windows.RoutedEventArgs e)
		{
            (((System.Windows.FrameworkElement)sender).DataContext as DeviceEntry)?.WakeUp();
		}

		private void ButtonConnectClick(object sender, System.Windows.RoutedEventArgs e)
		{
            (((System.Windows.FrameworkElement)sender).DataContext as DeviceEntry)?.ToggleConnection();
        }

        private void OnDevicesCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // If no ScrollViewer is found in the list's visual tree, no scrolling happens.
            var scrollViewer = this.deviceList.GetVisualChild<ScrollViewer>();
            scrollViewer?.ScrollToTop();
        }

        private DeviceRepositoryViewModel ViewModel
		{
			get
			{
                // The cast throws if the connected view model is of another type; the class
                // attribute names DeviceRepositoryViewModel.
                return (DeviceRepositoryViewModel)this.ConnectedViewModel;
            }
        }

		private DeviceRepository Repository
		{
			get
			{
				return this.ViewModel.Repository;
			}
        }
	}
}
