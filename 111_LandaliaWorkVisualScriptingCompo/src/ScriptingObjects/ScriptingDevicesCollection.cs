using Syritia.ObjectStore.DomainObjects;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.CoreUtil.DependencyInjection;
using Landalia.WorkVisual.Scripting;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Landalia.WorkVisual.ScriptingComponent.ScriptingObjects
{
	/// <summary>
	/// <see cref="ScriptingDevicesCollection"/> for accessing devices in the controller.
	/// </summary>
	public class ScriptingDevicesCollection : ScriptingObject, IScriptingDevicesCollection
	{
		private IDomainObjectList<IActiveDevice> activeDevices;

		/// <summary>
		/// Initializes a new instance of the <see cref="ScriptingDevicesCollection"/> class.
		/// </summary>
		/// <param name="container">The dependency injection container.</param>
		/// <param name="deviceController"> <see cref="IDeviceController"/> the <see cref="ScriptingDevice"/> belongs.</param>
		public ScriptingDevicesCollection([NotNull] IContainer container, [NotNull] IDeviceController deviceController)
			: base(container, deviceController)
		{
			// The base constructor has already received the controller by this point; this check
			// only rejects null afterwards.
			if (deviceController == null)
			{
				throw new ArgumentNullException(nameof(deviceController));
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		/// <summary>
		/// Gets an enumerator for the <see cref="IScriptingDevice"/>.
		/// </summary>
		/// <returns>An <see cref="IEnumerator{T}"/> from <see cref="IScriptingDevice"/></returns>
		public IEnumerator<IScriptingDevice> GetEnumerator()
		{
			// Enumeration skips kinematic machines, but Count-based indexing and name lookup use
			// ActiveDevices and include them.
			return this.GetDevices().GetEnumerator();
		}

		/// <summary>
		/// Gets the active devices.
		/// </summary>
		public IDomainObjectList<IActiveDevice> ActiveDevices
		{
			get
			{
				// Cached after first access, whereas GetDevices reads the controller's list again
				// on each call.
				return this.activeDevices ?? (this.activeDevices = this.DeviceController.ActiveDevices);
			}
		}

		/// <summary>
		/// Gets the <see cref="IDeviceController"/>.
		/// </summary>
		public IDeviceController DeviceController
		{
			get
			{
				return (IDeviceController)this.OriginalObject;
			}
		}

		/// <summary>
		/// Gets the device at the index.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <returns>Returns an <see cref="IScriptingDevice"/> at the index.</returns>
		/// <exception cref="ScriptException">A <see cref="ScriptException"/> is thrown if the specified device can not be found.</exception>
		public IScriptingDevice this[int index]
		{
			get
			{
				// Indexes include kinematic machines, so an index can differ from the position
				// seen while enumerating. Negative values are not checked here.
				if (this.ActiveDevices.Count <= index)
				{
					throw new ScriptException($"A device with index {index} does not exist");
				}

				var foundDevice = this.ActiveDevices[index];
				return new ScriptingDevice(this.Container, foundDevice);
			}
		}

		/// <summary>
		/// Gets the device with the device's display name.
		/// </summary>
		/// <param name="name">Name of the device.</param>
		/// <returns>Returns an <see cref="IScriptingDevice"/> with the device's display name or id.</returns>
		/// <exception cref="ScriptException">A <see cref="ScriptException"/> is thrown if the specified device can not be found.</exception>
		public IScriptingDevice this[string name]
		{
			get
			{
				// Display name or Name match, ordinal and case-sensitive; kinematic machines can
				// be returned here.
				var foundDevice = this.ActiveDevices.FirstOrDefault(x => x.DisplayName == name || x.Name == name);
				if (foundDevice == null)
				{
					throw new ScriptException("A device with name " + name + " does not exist");
				}

				return new ScriptingDevice(this.Container, foundDevice);
			}
		}

		/// <summary>
		/// Gets the device enumerable, excluding the KinematicMachines.
		/// </summary>
		/// <returns>An <see cref="IEnumerable{T}"/> from <see cref="IScriptingDevice"/></returns>
		public IEnumerable<IScriptingDevice> GetDevices()
		{
			foreach (var device in this.DeviceController.ActiveDevices)
			{
				// Kinematic machines are left out here; Machines on the controller exposes them
				// separately.
				if (device is IKinematicMachine)
				{
					continue;
				}

				yield return new ScriptingDevice(this.Container, device);
			}
		}
	}
}
