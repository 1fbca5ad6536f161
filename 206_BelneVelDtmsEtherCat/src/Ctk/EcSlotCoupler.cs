using EcCore;

namespace BelneVel.Dtms.EtherCat.Ctk
{
	/// <summary>
	/// module slot for modules attached to coupler
	/// </summary>
	public class EcSlotCoupler : EcSlot
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="EcSlotCoupler" /> class.
		/// </summary>
		/// <param name="slave">The slave.</param>
		public EcSlotCoupler(EcSlave slave)
			: base(slave, null)
		{
			;
		}

		/// <summary>
		/// Gets the module type.
		/// </summary>
		/// <returns></returns>
		public override EcModuleEntry GetAssignedModuleEntry()
		{
			// The coupler always reports its own pseudo module, built from the slave itself.
			return new EcModuleEntryCoupler(this.Slave);
		}

		/// <summary>
		/// Gets the name.
		/// </summary>
		/// <returns></returns>
		public override string GetName()
		{
			return string.Empty;
		}

		/// <summary>
		/// Gets the number.
		/// </summary>
		/// <returns></returns>
		public override uint GetNr()
		{
			// Slot 0 makes the coupler's parameter query cover entries related to any slot.
			return 0;
		}
	}
}
