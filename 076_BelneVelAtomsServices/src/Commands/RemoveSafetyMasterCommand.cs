/*
 * Breaks a safety master/slave link by removing Slave from Master's SafetySlaves. It changes
 * nothing when either is null, when Slave's SafetyMaster is another instance, or when Master does
 * not list Slave.
 */
using System;

using Syritia.ObjectStore;

using BelneVel.Atoms.Device;

// ReSharper disable once CheckNamespace
namespace BelneVel.AtomsServices.Commands
{
	/// <summary>
	/// Command to remove a safety master - slave relation.
	/// </summary>
	public class RemoveSafetyMasterCommand : CommandBase
	{
		public RemoveSafetyMasterCommand(IObjectStore objectStore)
			: base(objectStore)
		{
		}

		public IDeviceController Master { get; set; }
		public IDeviceController Slave { get; set; }

		public override string CommandName
		{
			get { return "BelneVel.RemoveSafetyMasterCommand"; }
		}

		protected override void DoExecute()
		{
			if (Master == null || Slave == null)
			{
				return;
			}

			if (! ReferenceEquals(Slave.SafetyMaster, Master))
			{
				return;
			}

			if (!Master.SafetySlaves.Contains(Slave))
			{
				return;
			}
			Master.SafetySlaves.Remove(Slave);
		}
	}
}
