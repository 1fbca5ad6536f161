/*
 * Describes PROFINET I/O channels and builds their FDT channel parameter documents.
 * ProfinetIoChannelDescription holds a channel's slot, subslot, bit position, length, data type,
 * direction and status-channel kind. It is either built directly or copied from a template for a
 * concrete slot and submodule. ProfinetIoChannel takes a description, derives its visibility and
 * safety flags from it, and lazily builds a serializable parameter root from the description, the
 * bit offset, Id and DisplayName. Assign Description before ChannelParameters is first read,
 * because the builder dereferences it.
 */
using System;
using System.Globalization;
using System.Xml.Serialization;

using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Common.Xml;
using FDTProfinetIOChannelParameterSchema = BelneVel.Dtms.Common.Xml.FDTProfinetIOChannelParameterSchema;
using FDTDataTypesSchema = BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;


namespace BelneVel.Dtms.Profinet
{
	[System.Diagnostics.DebuggerDisplay("Byte: {BitOffset/8} -> {DisplayName}")]
	internal class ProfinetIoChannel
		:
		IoChannelBase
	{
		/// <summary>
		/// Guards bitOffset and channelParameters together, so a reader cannot receive a root built
		/// from an offset that has just been replaced.
		/// </summary>
		private readonly object channelParametersLockObj = new object();


		public uint BitOffset
		{
			get { return bitOffset; }
			internal set
			{
				lock (channelParametersLockObj)
				{
					bitOffset = value;
					// Dropping the cached root makes the next ChannelParameters read rebuild it
					// with the new offset.
					channelParameters = null;
				}
			}
		}


		public ProfinetIoChannelDescription Description
		{
			get { return description; }
			internal set
			{
				// The value must not be null: the next statement dereferences it after the field
				// has already been replaced.
				description = value;
				// Hides channels of object data type, placeholders, and every status kind other
				// than avalid, such as IOPS or IOCS channels.
				visible = value.DataType != FDTDataTypesSchema.dataType.@object
				          && value.ChannelType == FDTProfinetIOChannelParameterSchema.statusChannelType.avalid
				          && value.IsPlaceholder == false;
				isSafe = value.IsSafeIo;
				// Goes through the property rather than the field, so the locked cache reset also
				// runs when a new description arrives.
				BitOffset = value.BitOffset;
			}
		}


		public override bool IsSafe
		{
			get { return this.isSafe; }
		}


		public override bool Visible
		{
			get { return this.visible; }
		}


		
		/// <summary>
		/// The root is built once per bit offset and reused until BitOffset changes or a root is
		/// assigned through the setter.
		/// </summary>
		protected override IXmlSerializable ChannelParameters
		{
			get
			{
				lock (channelParametersLockObj)
				{
					if (channelParameters == null)
					{
						
						// The IO data address keeps the raw bit offset, while the record address
						// splits it into a byte and a bit within that byte. For example, an offset
						// of 21 gives byteOffset 2 (21 >> 3) and bitOffset 5 (21 & 7).
						channelParameters = new FDTProfinetIOChannelParameterSchema.FDTProfinetIOChannelParameterRoot()
						                    {
							                    FDTChannel = new FDTProfinetIOChannelParameterSchema.FDTChannel()
							                                 {
								                                 fdt_tag = string.Empty,
								                                 fdt_id = Id,
								                                 number = Description.Number,
								                                 api = 0,
								                                 slotNumber = Description.SlotNumber,
								                                 subSlotNumber = Description.SubSlotNumber,
								                                 fdt_dataType = Description.DataType,
								                                 bitLength = Description.BitLength,
								                                 fdt_signalType = Description.Direction,
								                                 IODataAddress
									                                 =
									                                 new FDTProfinetIOChannelParameterSchema.IODataAddress()
									                                 {
										                                 bitOffset = BitOffset
									                                 },
								                                 RecordDataAddress
									                                 =
									                                 new FDTProfinetIOChannelParameterSchema.RecordDataAddress()
									                                 {
										                                 bitOffset = (BitOffset & 0x07),
										                                 byteOffset = (BitOffset >> 3),
										                                 index = 0
									                                 }
							                                 },
						                    FDTChannelType = new FDTProfinetIOChannelParameterSchema.FDTChannelType()
						                                     {
							                                     statusChannelType = Description.ChannelType,
							                                     statusChannelTypeSpecified = (uint)Description.ChannelType != 0,
							                                     fdt_VersionInformation
								                                     = new FDTDataTypesSchema.VersionInformation()
								                                       {
									                                       name = DisplayName
								                                       }
						                                     }
						                    };
					}

					return channelParameters;
				}
			}
			set
			{
				// Stored without taking the lock. Any IXmlSerializable that is not a
				// FDTProfinetIOChannelParameterRoot throws InvalidCastException here.
				channelParameters = (FDTProfinetIOChannelParameterSchema.FDTProfinetIOChannelParameterRoot)value;
			}
		}


		#region Non-public members

		uint bitOffset;
		FDTProfinetIOChannelParameterSchema.FDTProfinetIOChannelParameterRoot channelParameters;
		ProfinetIoChannelDescription description;
		bool isSafe;
		bool visible;

		#endregion
	}


	public class ProfinetIoChannelDescription
	{
		string name;


		/// <summary>
		/// Copies the template's bit layout and flags, places them at the given slot, subslot and
		/// submodule index, and always makes the copy an avalid channel. If the template has no
		/// DisplayName, one is formatted: slot 1, subslot 2, index 7 and template name "In" give
		/// "01:02:0007 In".
		/// </summary>
		internal ProfinetIoChannelDescription
			(
				ushort slotNumber,
				ushort subSlotNumber,
				uint subModuleIndex,
				ProfinetIoChannelDescription template
			)
		{
			BitLength = template.BitLength;
			BitOffset = template.BitOffset;
			DataType = template.DataType;
			Direction = template.Direction;
			DisplayName = template.DisplayName
			              ?? string.Format
				              ("{0:00}:{1:00}:{2:0000} {3}", slotNumber, subSlotNumber, subModuleIndex, template.Name);
			SlotNumber = slotNumber;
			SubSlotNumber = subSlotNumber;
			Number = subModuleIndex;
			ChannelType = FDTProfinetIOChannelParameterSchema.statusChannelType.avalid;
			// Sets Name explicitly from the direction enum name with its first letter capitalized,
			// so the lazy composition in the getter is not used for copied descriptions.
			Name = string.Format
				(
				 "{0:00}:{1:00}:{2:0000} {3}",
				 slotNumber,
				 subSlotNumber,
				 subModuleIndex,
				 Direction.ToString().Substring(0, 1).ToUpper() + Direction.ToString().Substring(1)
				);
			IsSafeIo = template.IsSafeIo;
			IsPlaceholder = template.IsPlaceholder;
		}


		/// <summary>
		/// Shorthand for an avalid channel in slot 0, subslot 0, with IsPlaceholder left false.
		/// </summary>
		internal ProfinetIoChannelDescription
			(
				string name,
				ushort bitPos,
				ushort bitLength,
				FDTDataTypesSchema.dataType dataType,
				FDTDataTypesSchema.signalType signalType,
				bool isSafeIo
			)
			:
				this
				(
				 name,
				 bitPos,
				 bitLength,
				 dataType,
				 signalType,
				 isSafeIo,
				 FDTProfinetIOChannelParameterSchema.statusChannelType.avalid,
				 0,
				 0
				)
		{
		}


		internal ProfinetIoChannelDescription
			(
				string name,
				ushort bitPos,
				ushort bitLength,
				FDTDataTypesSchema.dataType dataType,
				FDTDataTypesSchema.signalType signalType,
				bool isSafeIo,
				bool isPlaceholder
			)
			:
				this
				(
				 name,
				 bitPos,
				 bitLength,
				 dataType,
				 signalType,
				 isSafeIo,
				 FDTProfinetIOChannelParameterSchema.statusChannelType.avalid,
				 0,
				 0
				)
		{
			// The only difference from the overload above: the placeholder flag is set after
			// delegation.
			IsPlaceholder = isPlaceholder;
		}


		/// <summary>
		/// Leaves DisplayName null and Number 0. A template copy built from this description
		/// therefore formats its own display name.
		/// </summary>
		internal ProfinetIoChannelDescription
			(
				string name,
				ushort bitPos,
				ushort bitLength,
				FDTDataTypesSchema.dataType dataType,
				FDTDataTypesSchema.signalType signalType,
				bool isSafeIo,
				FDTProfinetIOChannelParameterSchema.statusChannelType statusChannelType,
				ushort slotNumber,
				ushort subSlotNumber
			)
		{
			BitOffset = bitPos;
			BitLength = bitLength;
			DataType = dataType;
			Direction = signalType;
			SlotNumber = slotNumber;
			SubSlotNumber = subSlotNumber;
			Number = 0;
			ChannelType = statusChannelType;
			Name = name;
			IsSafeIo = isSafeIo;
		}


		public uint BitLength { get; private set; }


		public uint BitOffset { get; private set; }


		public FDTProfinetIOChannelParameterSchema.statusChannelType ChannelType { get; private set; }


		public FDTDataTypesSchema.dataType DataType { get; private set; }


		public FDTDataTypesSchema.signalType Direction { get; private set; }


		public string DisplayName { get; private set; }


		public bool IsPlaceholder { get; private set; }


		public bool IsSafeIo { get; private set; }


		/// <summary>
		/// When no name was given, composes one from the slot and subslot plus a kind-dependent
		/// part, then the capitalized direction. Slot 3, subslot 1 gives "03:01:IOPS ..." for an
		/// IOPS channel, or "03:01:0000 ..." for an avalid channel with Number 0.
		/// </summary>
		public string Name
		{
			get
			{
				if (name == null)
				{
					var sb = new System.Text.StringBuilder(string.Format(CultureInfo.InvariantCulture, "{0:00}:{1:00}:", SlotNumber, SubSlotNumber));

					switch (ChannelType)
					{
						case FDTProfinetIOChannelParameterSchema.statusChannelType.iops:
							sb.Append("IOPS");
							break;

						case FDTProfinetIOChannelParameterSchema.statusChannelType.iocs:
							sb.Append("IOCS");
							break;

						case FDTProfinetIOChannelParameterSchema.statusChannelType.avalid:
							sb.Append(string.Format(CultureInfo.InvariantCulture, "{0:0000}", Number));
							break;

						default:
							// Any channel type other than the three handled above has no naming
							// rule, so reading Name fails instead of producing a partial name.
							throw new InvalidOperationException();
					}

					sb.Append(' ');
					sb.Append(Direction.ToString().Substring(0, 1).ToUpper());
					sb.Append(Direction.ToString().Substring(1));

					// Cached, so later reads return this string even if it could no longer be
					// derived the same way.
					name = sb.ToString();
				}

				return name;
			}
			private set { name = value; }
		}


		public uint Number { get; private set; }


		public ushort SlotNumber { get; private set; }


		public ushort SubSlotNumber { get; private set; }
	}
}
