using System.Collections;
using EcCore;
using EcCore.Event;
using EcEniEngine;
using EcEniEngine.Extensions;
using EcEniEngine.Util;
using DraneZa;
using BelneVel.Dtms.Base;
using BelneVel.Dtms.EtherCat;

namespace BelneVel.Dtms.EtherCat.Ctk
{
	using EcCore;
	using EcCore.Event;
	using EcEniEngine.Extensions;

	/// <summary>
	/// slot
	/// </summary>
	public class EcSlot : IEcMergeable
	{
		/// <summary>
		/// slave
		/// </summary>
		protected readonly EcSlave Slave;

		/// <summary>
		/// moduleSlot
		/// </summary>
		private readonly EcSlaveCfgMdp.Slot moduleSlot;

		/// <summary>
		/// Initializes a new instance of the <see cref="EcSlot" /> class.
		/// </summary>
		/// <param name="slave">The slave.</param>
		/// <param name="moduleSlot">The module slot.</param>
		public EcSlot(EcSlave slave, EcSlaveCfgMdp.Slot moduleSlot)
		{
			this.Slave = slave;
			this.moduleSlot = moduleSlot;
		}

		/// <summary>
		/// Gets the module type.
		/// </summary>
		/// <returns></returns>
		public virtual EcModuleEntry GetAssignedModuleEntry()
		{
			// A new module entry object is created on each call; null means no module is plugged
			// into the slot.
			return this.moduleSlot.ModuleEntry == null ? null : new EcModuleEntry(this.Slave,this.moduleSlot.ModuleEntry);
		}

		/// <summary>
		/// Gets the name.
		/// </summary>
		/// <returns></returns>
		public virtual string GetName()
		{
			// GetName and GetNr assume moduleSlot is set; only the merge methods check for null.
			return this.moduleSlot.Name;
		}

		/// <summary>
		/// Gets the number.
		/// </summary>
		/// <returns></returns>
		public virtual uint GetNr()
		{
			return this.moduleSlot.Nr;
		}

		/// <summary>
		/// Gets the name of the merge.
		/// </summary>
		/// <returns></returns>
		public string GetMergeName()
		{
			// Null-checked because EcSlotCoupler passes a null module slot.
			return moduleSlot == null ? "" : moduleSlot.Name;
		}

		/// <summary>
		/// Merges the is resourcen name.
		/// </summary>
		/// <returns></returns>
		public bool MergeIsResourcenName()
		{
			return false;
		}

		/// <summary>
		/// Gets the value of the merge.
		/// </summary>
		/// <returns></returns>
		public string GetMergeValue()
		{
			return (moduleSlot == null || moduleSlot.ModuleEntry == null ) ? "" : moduleSlot.ModuleEntry.ModuleName;
		}

		/// <summary>
		/// Gets the merge children.
		/// </summary>
		/// <returns></returns>
		public IEnumerable GetMergeChildren()
		{
			// Slots have no merge children.
			return null;
		}
	}
}
