/*
 * Assigns a safety master to a slave controller. The slave is first detached from any current
 * master, and assignments that would form a cycle are refused. Leaving Master null just clears the
 * slave's master.
 */
using System;

using Syritia.ObjectStore;

using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.ExtensionMethods;

// ReSharper disable once CheckNamespace
namespace BelneVel.AtomsServices.Commands
{
	/// <summary>
	/// Command to set the safety master of a device controller.
	/// </summary>
	public class SetSafetyMasterCommand : CommandBase
	{
		public SetSafetyMasterCommand(IObjectStore objectStore)
			: base(objectStore)
		{
		}

		public override string CommandName
		{
			get { return "BelneVel.SetSafetyMasterCommand"; }
		}


		public IDeviceController Master { get; set; }
		public IDeviceController Slave { get; set; }

		/// <summary>
		/// Searches depth first through the slave's safety slaves for the master. If A already
		/// lists B as a safety slave, making B master of A calls this with master B and slave A. It
		/// finds B among A's slaves and returns true.
		/// </summary>
		public static bool CheckForCyclicMasterSlaveRelation(IDeviceController master, IDeviceController slave)
		{
			if (slave.SafetySlaves.Contains(master))
			{
				return true;
			}

			foreach (IDeviceController deviceController in slave.SafetySlaves)
			{
				if (CheckForCyclicMasterSlaveRelation(master, deviceController))
				{
					return true;
				}
			}
			return false;
		}

		protected override void DoExecute()
		{
			if (Slave == null)
			{
				throw new InvalidOperationException("Provide a valid Slave.");
			}

			if (Slave.SafetyMaster != null)
			{
				// The old link is removed before the null and cycle checks below.
				Slave.SafetyMaster.SafetySlaves.Remove(Slave);
			}

			if (Master == null)
			{
				return;
			}

			if (CheckForCyclicMasterSlaveRelation(Master, Slave))
			{
				throw new InvalidOperationException("Cyclic Master / Slave relations are not allowed.");
			}
			Master.SafetySlaves.Add(Slave);
		}
	}
}
