/*
 * Makes a controller the time master of a robots network. DoExecute requires Network and moves a
 * non-null TimeMaster into the network if it is not already there. It then assigns it, where null
 * clears the time master, and re-adds every listed controller whose GetNetwork result is not this
 * network. Execute checks both arguments, stores them and calls DoExecute directly.
 */
using System;
using System.Collections.Generic;

using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;

using JetBrains.Annotations;

using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.ExtensionMethods;

namespace BelneVel.AtomsServices.Commands
{
	/// <summary>
	/// Command to add a time master to a controller.
	/// </summary>
	public class SetTimeMasterCommand : CommandBase, ISetTimeMasterCommand
	{
		public SetTimeMasterCommand(IObjectStore objectStore) : base(objectStore)
		{
		}

		public override string CommandName
		{
			get { return "BelneVel.SetTimeMasterCommand"; }
		}

		public IRobotsNetwork Network { get; set; }
		public IDeviceController TimeMaster { get; set; }

		public void Execute([NotNull] IRobotsNetwork network, [NotNull] IDeviceController controller)
		{
			if (network == null)
			{
				throw new ArgumentNullException("network");
			}

			if (controller == null)
			{
				throw new ArgumentNullException("controller");
			}
			Network = network;
			TimeMaster = controller;
			DoExecute();
		}

		protected override void DoExecute()
		{
			if (Network == null)
			{
				throw new InvalidOperationException("Set the Team property before doing this.");
			}

			if (TimeMaster != null)
			{
				EnsureTimeMasterIsInNetwork();
			}

			Network.TimeMaster = TimeMaster;
			// This runs even when TimeMaster is null.
			EnsureAllControllersInNetwork(Network);
		}

		/// <summary>
		/// Ensures that all controllers are owned by specified network
		/// </summary>
		/// <param name="network">Network</param>
		private static void EnsureAllControllersInNetwork(IRobotsNetwork network)
		{
			if (network == null)
			{
				return;
			}

			// Mismatches are collected first and moved in a second loop, because removing and
			// adding inside the first loop would change network.Controllers while it is being
			// enumerated.
			List<IDeviceController> controllersMasterNotOwnedByNetwork = new List<IDeviceController>();
			foreach (IDeviceController deviceController in network.Controllers)
			{
				if (!ReferenceEquals(deviceController.GetNetwork(), network))
				{
					controllersMasterNotOwnedByNetwork.Add(deviceController);
				}
			}

			foreach (IDeviceController deviceController in controllersMasterNotOwnedByNetwork)
			{
				network.Controllers.Remove(deviceController);
				network.Controllers.Add(deviceController);
			}
		}

		/// <summary>
		/// Ensures that the selected time master is a member of this network.
		/// </summary>
		private void EnsureTimeMasterIsInNetwork()
		{
			if (ReferenceEquals(TimeMaster.GetNetwork(), Network))
			{
				return;
			}

			// Removing it from its team and its former network means it is no longer listed in
			// those collections after it joins this one.
			if (TimeMaster.Team != null)
			{
				TimeMaster.Team.Controllers.Remove(TimeMaster);
			}

			if (TimeMaster.Network != null)
			{
				TimeMaster.Network.Controllers.Remove(TimeMaster);
			}

			// The object returned by Add replaces TimeMaster, so that instance is what DoExecute
			// then stores as the network's time master.
			TimeMaster = Network.Controllers.Add(TimeMaster);
		}
	}
}
