/*
 * Builds connection targets for one device controller. Each target is a new KrcConnectionTarget
 * that uses the injected online devices and credential provider and is initialized with a
 * connection string. The active target's string is built from the controller's properties, while
 * AddConnectionTarget uses the caller's description and then raises ActiveConnectionChanged.
 */
using System;
using System.Collections.Generic;
using BelneVel.Atoms.Device;
using BelneVel.OnlineServicesFacade;
using BelneVel.WorkOnline;
using BelneVel.WorkOnline.Connections;
using BelneVel.WorkOnline.Contracts;

namespace BelneVel.WorkOnlineWorkVisual.Commands.SynchronizationWithProject
{
	public class DeviceControllerConnectionManager : IConnectionManager
	{
		private readonly ICredentialProvider credentialProvider;
		private readonly IDeviceController deviceController;
		private readonly BelneVel.Online.IOnlineDevices onlineDevices;

		public DeviceControllerConnectionManager(IDeviceController deviceController, BelneVel.Online.IOnlineDevices onlineDevices, ICredentialProvider credentialProvider)
		{
			this.deviceController = deviceController;
			this.onlineDevices = onlineDevices;
			this.credentialProvider = credentialProvider;
		}

		public event EventHandler ActiveConnectionChanged;

		public IConnectionTarget AddConnectionTarget(ConnectionDescription connectionDescription)
		{
			// The new target is not stored, so later GetActiveConnectionTarget calls still build
			// their string from the controller.
			var krcConnectionTarget = new KrcConnectionTarget(onlineDevices, credentialProvider);
			krcConnectionTarget.Initialize(connectionDescription.ConnectionString);
			RaiseActiveConnectionChanged();
			return krcConnectionTarget;
		}

		public IConnectionTarget GetActiveConnectionTarget()
		{
			var krcConnectionTarget = new KrcConnectionTarget(onlineDevices, credentialProvider);
			krcConnectionTarget.Initialize(ComputeConnectionString());
			return krcConnectionTarget;
		}

		public IEnumerable<ConnectionDescription> GetAvailableConnections()
		{
			// Only one connection is ever offered, and it is keyed by the controller's base
			// address.
			yield return new ConnectionDescription("KrcConnection", deviceController.BaseAddress);
		}

		private string ComputeConnectionString()
		{
			// The identifier appears twice; for Identifier "A", BaseAddress "B" and DisplayName
			// "C" the result is "A;A;B;C".
			return deviceController.Identifier + ";" + deviceController.Identifier + ";" + deviceController.BaseAddress + ";" + deviceController.DisplayName;
		}

		private void RaiseActiveConnectionChanged()
		{
			ActiveConnectionChanged?.Invoke(this, EventArgs.Empty);
		}
	}
}
