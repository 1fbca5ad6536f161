#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Syritia.ObjectStore.DomainObjects;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.Interfaces.DeviceControllerServices;
using BelneVel.AtomsServices.ExtensionMethods;

#endregion 


// This class wraps a device controller and handles:
// All events of the device controller itself and its childs.
// Helping functions for the device controller and its childs.


namespace BelneVel.AtomsServices.DeviceControllerServices
{
	/// <summary>
	/// Provides convenience methods for working with a <see cref="IDeviceController" />.
	/// </summary>
	public class DeviceControllerServices : IDeviceControllerServices, IDisposable
	{
		/// <summary>
		/// This registry keeps one instance per controller until that instance is disposed.
		/// </summary>
		private static readonly Dictionary<IDeviceController, IDeviceControllerServices> Services =
			new Dictionary
				<IDeviceController, IDeviceControllerServices>();

		private readonly IDomainObjectList<IActiveDevice> activeDevices;
		private readonly IDomainObjectList<IControllerComponent> controllerComponents;

		private IList<IActiveDevice> currentActiveDevices;
		private IList<IControllerComponent> currentControllerComponents;

		private bool disposed;

		/// <summary>
		/// The constructor is private; instances come only from GetInstance.
		/// </summary>
		private DeviceControllerServices([NotNull] IDeviceController controller)
		{
			if (controller == null)
				throw new ArgumentNullException("controller");

			DeviceController = controller;

			// Subscribe first and then take the snapshots, so the first change event already has
			// an old list to report.
			activeDevices = DeviceController.ActiveDevices;
			activeDevices.ListChanged += OnActiveDevicesListChanged;

			controllerComponents = DeviceController.ControllerComponents;
			controllerComponents.ListChanged += OnControllerComponentsListChanged;

			RefreshActiveDevices();
			RefreshControllerComponents();
		}

		/// <summary>
		/// Finalizes an instance of the <see cref="DeviceControllerServices" /> class.
		/// </summary>
		~DeviceControllerServices()
		{
			// Finalization only marks the instance disposed. Unsubscribing and unregistering
			// happen only on an explicit Dispose.
			Dispose(false);
		}

		/// <summary>
		/// Occurs when an active device is adding to <see cref="IDeviceController.ActiveDevices" />.
		/// </summary>
		public event EventHandler<ActiveDeviceAddingCancelEventArgs> ActiveDeviceAdding;

		/// <summary>
		/// Occurs when the active devices changed.
		/// </summary>
		public event EventHandler<ControllerChildsChangedEventArgs<IActiveDevice>> ActiveDevicesChanged;

		/// <summary>
		/// Occurs when an controller component changes.
		/// </summary>
		public event EventHandler<ControllerChildsChangedEventArgs<IControllerComponent>> ControllerComponentsChanged;

		/// <summary>
		/// Gets the device controller.
		/// This property cannot contain <c>null</c>.
		/// </summary>
		public IDeviceController DeviceController { get; private set; }

		public void Dispose()
		{
			Dispose(true);
		}

		public IEnumerable<IKinematicMachine> GetKinematicMachines()
		{
			// The query is lazy and reads the live list each time it is enumerated.
			return activeDevices.OfType<IKinematicMachine>().Select(activeDevice => activeDevice);
		}

		public void RaiseActiveDeviceAdding(object sender,
			ActiveDeviceAddingCancelEventArgs e)
		{
			ActiveDeviceAdding.InvokeSafe(sender, e, cancelEventArgs => cancelEventArgs.Cancel);
		}

		public virtual void Dispose(bool disposing)
		{
			// Repeated calls are no-ops.
			if (disposed)
				return;

			if (disposing)
			{
				// unsubscribe from the list events and unregister this instance
				activeDevices.ListChanged -= OnActiveDevicesListChanged;
				controllerComponents.ListChanged -= OnControllerComponentsListChanged;
				// After removal, the next GetInstance for this controller creates a fresh
				// instance.
				if (Services.ContainsKey(DeviceController))
				{
					Services.Remove(DeviceController);
				}
			}
			disposed = true;
		}

		internal static IDeviceControllerServices GetInstance(IDeviceController deviceController)
		{
			// A null controller makes the dictionary throw ArgumentNullException.
			if (!Services.ContainsKey(deviceController))
			{
				Services[deviceController] = new DeviceControllerServices(deviceController);
			}
			return Services[deviceController];
		}

		/// <summary>
		/// Raises the <see cref="E:ActiveDevicesChanged" /> event.
		/// </summary>
		/// <param name="e">The <see cref="ControllerChildsChangedEventArgs{T}" /> instance containing the event data.</param>
		private void OnActiveDevicesChanged(ControllerChildsChangedEventArgs<IActiveDevice> e)
		{
			// The handler is copied to a local, so an unsubscribe between the check and the call
			// cannot null it.
			EventHandler<ControllerChildsChangedEventArgs<IActiveDevice>> handler = ActiveDevicesChanged;
			if (handler != null) handler(this, e);
		}

		private void OnActiveDevicesListChanged(object sender, ListChangedEventArgs e)
		{
			// Capture the old snapshot before refreshing. Refresh replaces the list rather than
			// changing it, so the event carries both the before and after contents.
			IList<IActiveDevice> oldActiveDeviceList = currentActiveDevices;
			RefreshActiveDevices();
			OnActiveDevicesChanged(new ControllerChildsChangedEventArgs<IActiveDevice>(e.ListChangedType,
				e.NewIndex, e.OldIndex, DeviceController, oldActiveDeviceList, currentActiveDevices));
		}

		/// <summary>
		/// Raises the <see cref="E:ControllerComponentsChanged" /> event.
		/// </summary>
		/// <param name="e">The <see cref="ControllerChildsChangedEventArgs{T}" /> instance containing the event data.</param>
		private void OnControllerComponentsChanged(ControllerChildsChangedEventArgs<IControllerComponent> e)
		{
			EventHandler<ControllerChildsChangedEventArgs<IControllerComponent>> handler =
				ControllerComponentsChanged;
			if (handler != null) handler(this, e);
		}

		private void OnControllerComponentsListChanged(object sender, ListChangedEventArgs e)
		{
			// Same ordering as for active devices: old snapshot first, then refresh.
			IList<IControllerComponent> oldcontrollerComponentList = currentControllerComponents;
			RefreshControllerComponents();
			OnControllerComponentsChanged(new ControllerChildsChangedEventArgs<IControllerComponent>(
				e.ListChangedType, e.NewIndex, e.OldIndex, DeviceController, oldcontrollerComponentList,
				currentControllerComponents));
		}
		/// <summary>
		/// Create a list of items in the activedevice objectstore.
		/// </summary>
		private void RefreshActiveDevices()
		{
			// The snapshot is a new list, so earlier snapshots handed out in events stay
			// unchanged.
			currentActiveDevices = new List<IActiveDevice>();
			foreach (var item in DeviceController.ActiveDevices)
			{
				currentActiveDevices.Add(item);
			}
		}

		private void RefreshControllerComponents()
		{
			currentControllerComponents = new List<IControllerComponent>();
			foreach (var item in DeviceController.ControllerComponents)
			{
				currentControllerComponents.Add(item);
			}
		}
	}
}
