/*
 * Reads real identification data as slots, each with a module ID and subslots; where the slot list
 * starts depends on the block's low version byte.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio {
	public class RealIdentificationData : PnioBlock
	{
		private uint[] apis;
		
		public uint[] Apis
		{
			// The API list from offset 6 is read once and cached.
			get { return apis ?? (apis = Bytes.ReadUintArray(6)); }
		}

		public ushort BlockVersionHigh
		{
			get { return Bytes[4]; }
		}

		public ushort BlockVersionLow
		{
			get { return Bytes[5]; }
		}

		public SlotIdentificationData[] Slots
		{
			get
			{
				int pos = 0;
				if (BlockVersionLow == 0)
				{
					pos = 6;
				}
				else if (BlockVersionLow == 1)
				{
					// With low version 1 the API list comes first. Example: 2 APIs give 2 × 4 + 8
					// = 16 as the offset of the slot count.
					pos = Apis.Length * 4 + 8;
				}

				ushort numberOfSlots = Bytes.ReadUshort(ref pos);
				SlotIdentificationData[] slots = new SlotIdentificationData[numberOfSlots];
				// Each slot is a 2-byte number, a 4-byte module ID and a 2-byte subslot count,
				// then 6 bytes per subslot; the list is parsed again on every get.
				for (int i = 0; i < numberOfSlots; i++)
				{
					ushort slotNumber = Bytes.ReadUshort(ref pos);
					uint moduleId = Bytes.ReadUint(ref pos);
					ushort numberOfSubslots = Bytes.ReadUshort(ref pos);
					SubslotIdentificationData[] subslots = new SubslotIdentificationData[numberOfSubslots];
					for (int k = 0; k < numberOfSubslots; k++)
					{
						subslots[k] = new SubslotIdentificationData()
						{
							SubslotNumber = Bytes.ReadUshort(ref pos),
							SubmoduleID = Bytes.ReadUint(ref pos)
						};
					}

					slots[i] = new SlotIdentificationData()
					{
						ModuleID = moduleId,
						SlotNumber = slotNumber,
						Subslots = subslots
					};
				}
				return slots;
			}
		}

		internal RealIdentificationData(byte[] data) : base(data)
		{
		}
	}

	public class SlotIdentificationData
	{
		public ushort SlotNumber { get; set; }

		public uint ModuleID { get; set; }

		public SubslotIdentificationData[] Subslots { get; set; }
	}

	public class SubslotIdentificationData
	{
		public ushort SubslotNumber { get; set; }
		public uint SubmoduleID { get; set; }
	}
}
