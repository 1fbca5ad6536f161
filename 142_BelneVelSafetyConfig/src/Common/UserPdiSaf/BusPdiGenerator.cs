namespace BelneVel.SafetyConfig.Common.UserPdiSaf
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Globalization;
	using System.IO;
	using System.Linq;
	using System.Xml.Serialization;
	using BelneVel.CoreUtil.Attributes;
	using BelneVel.CoreUtil.Misc;
	using BelneVel.SafetyConfig.Common;
	using BelneVel.SafetyConfig.Common.BusConfiguration;
	using BelneVel.SafetyConfig.Common.Descriptions.Model;
	using BelneVel.SafetyConfig.Common.RawFileSerializer;

	/// <summary>
	///  This class generates a byte array containing a BUSPDI.SAF file with fieldbus information about the devices in the SCP configuration.
	/// </summary>
	[ExcludeFromAutomaticTest]
	public class BusPdiGenerator : IDisposable
	{
		/// <summary>
		///  The size of a bus header
		/// </summary>
		public const int BusPdiBusHeaderSize = 18;

		/// <summary>
		///  The length of the bus name
		/// </summary>
		public const int BusPdiBusNameLength = 14;

		/// <summary>
		///  The length of the device name
		/// </summary>
		public const int BusPdiDeviceNameLength = 128;

		/// <summary>
		/// File format version
		/// </summary>
		public const uint BusPdiFileVersion = 5;

		/// <summary>
		///  The size of a BusPdiRecord, which follows a bus header
		/// </summary>
		public const int BusPdiRecordSize = 168;

		/// <summary>
		///  The size of the BusPdiSubHeader that follows the file header
		/// </summary>
		public const int BusPdiSubHeaderSize = 12;

		/// <summary>
		///  The size of a communication descriptor
		/// </summary>
		public const int CommunicationDescriptorSize = 6;
		
		/// <summary>
		/// The file name of the BUSPDI.SAF file
		/// </summary>
		public const string FileName = "BUSPDI.SAF";

		/// <summary>
		/// The file name of the USERPDI.SAF file
		/// </summary>
		public const string UserFileName = "USERPDI.SAF";

		/// <summary>
		/// Holds the whole file: a 20-byte file header, then the sub header, then one block per bus
		/// appended by AddBusEntry.
		/// </summary>
		private readonly MemoryStream busPdiData;

		private bool disposed;

		/// <summary>
		/// Initializes a new instance of the <see cref="BusPdiGenerator"/> class.
		/// </summary>
		[UseAsMockUp]
		public BusPdiGenerator()
		{
			this.busPdiData = new MemoryStream();
			// Reserves zeros for the 20-byte file header. CreateFileHeader writes it last at
			// position 0, because it carries the length and CRC of everything after it.
			this.busPdiData.Write(new byte[20], 0, 20);
			// Reserves the sub header at offset 20; Run fills it once the final bus count is
			// known.
			this.busPdiData.Write(new byte[BusPdiGenerator.BusPdiSubHeaderSize], 0, BusPdiGenerator.BusPdiSubHeaderSize);
		}

		/// <summary>
		/// Finalizes an instance of the <see cref="BusPdiGenerator"/> class.
		/// </summary>
		~BusPdiGenerator()
		{
			// Passes false so the finalizer does not touch the managed stream, which may already
			// have been finalized.
			this.Dispose(false);
		}

		/// <summary>
		/// Releases all resources used by the generator.
		/// </summary>
		[ExcludeFromAutomaticTest]
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
        
		/// <summary>
		/// Gets the number of busses
		/// </summary>
		[XmlIgnore]
		public uint BusCount { get; private set; }

		/// <summary>
		/// Write a buspdi file for the selected fieldbusses
		/// </summary>
		/// <param name="busPdiStream">The stream that should be written to.</param>
		/// <param name="fieldBusses">A collection containing the busses that should be written to the pdi file.</param>
		/// <param name="firmwareVersion">The firmware version for which the bus configuration should be generated.</param>
		public static void Write(Stream busPdiStream, IEnumerable<FieldBus<SafetyDevice>> fieldBusses, Version firmwareVersion)
		{
			if (busPdiStream == null)
			{
				throw new ArgumentNullException("busPdiStream");
			}

			if (!busPdiStream.CanWrite)
			{
				throw new ArgumentException("busPdiStream does not support write access.");
			}

			if (fieldBusses == null)
			{
				throw new ArgumentNullException("fieldBusses");
			}

            if (firmwareVersion == null)
            {
                throw new ArgumentNullException("firmwareVersion");
            }

			// Disposing after Run is fine, because ToArray returns a copy of the buffer.
			using (var busPdiGenerator = new BusPdiGenerator())
			{
				// Buses are written in enumeration order, each call appending one block.
				foreach (var field in fieldBusses)
				{
					busPdiGenerator.AddBusEntry(field.SharedMemoryName, field.BusDriverId, field.Devices);
				}

				var data = busPdiGenerator.Run(firmwareVersion);

				// Writes at the stream's current position and leaves flushing and closing to the
				// caller.
				busPdiStream.Write(data, 0, data.Length);
			}
		}

		/// <summary>
		/// Adds the bus entry.
		/// </summary>
		/// <param name="sharedMemoryName">Name of the shared memory.</param>
		/// <param name="busDriverId">The bus driver id.</param>
		/// <param name="busDevices">The bus devices.</param>
		/// <exception cref="System.ArgumentNullException">
		/// sharedMemoryName
		/// or
		/// busDevices
		/// </exception>
		public void AddBusEntry(string sharedMemoryName, uint busDriverId, ICollection<SafetyDevice> busDevices)
		{
			if (sharedMemoryName == null)
			{
				throw new ArgumentNullException("sharedMemoryName");
			}

			if (busDevices == null)
			{
				throw new ArgumentNullException("busDevices");
			}

			// Records and descriptors are collected before anything is written. A device that
			// throws in GetCommunicationDescriptorList therefore leaves no partial bus in the
			// buffer.
			var busPdiDataList = new List<BusPdiRecordStruct>();
			var communicationDescriptorListList = new List<IList<BusPdiCommunicationDescriptorStruct>>();

			foreach (var device in busDevices)
			{
				// Devices without bus configuration data are skipped and not counted in
				// NumOfDevices.
				if (device.BusConfigData != null)
				{
					// Built before the record because NumOfComm needs its count.
					IList<BusPdiCommunicationDescriptorStruct> communicationDescriptorList = GetCommunicationDescriptorList(device);
					communicationDescriptorListList.Add(communicationDescriptorList);

					var busPdiDataStruct = new BusPdiRecordStruct
					{
						GuidNum = device.DeviceGuid.ToByteArray(),
						DeviceName = device.Name.Substring(0, Math.Min(device.Name.Length, BusPdiDeviceNameLength)),
						LandaliaNumber = device.Description.LandaliaNumber,
						ProductId = device.BusConfigData.ProductId,
						AutoIncAddr = (ushort)device.BusConfigData.AutoIncAddr,
						Revision = device.BusConfigData.Revision,
						VendorId = device.BusConfigData.VendorId,
						NumOfComm = (ushort)communicationDescriptorList.Count
					};

					busPdiDataList.Add(busPdiDataStruct);
				}
			}

			// One bus block is this header, then for each device its record followed by its
			// descriptors. With the sizes above, a bus with one device and two descriptors takes
			// 18 + 168 + 2 * 6 = 204 bytes.
			var busPdiBusHeaderStruct = new BusPdiBusHeaderStruct
			{
				BusName = sharedMemoryName,
				BusDriverId = (ushort)busDriverId,
				NumOfDevices = (ushort)busPdiDataList.Count
			};

			var busPdiBusHeaderStructData = busPdiBusHeaderStruct.RawSerialize();
			this.busPdiData.Write(busPdiBusHeaderStructData, 0, busPdiBusHeaderStructData.Length);

			//// Both lists hold the same number of entries, since both were filled for the same devices in the same order.
			for (var i = 0; i < busPdiDataList.Count; i++)
			{
				var busPdiDataStructData = busPdiDataList[i].RawSerialize();
				this.busPdiData.Write(busPdiDataStructData, 0, busPdiDataStructData.Length);

				foreach (BusPdiCommunicationDescriptorStruct communicationDescriptorStruct in communicationDescriptorListList[i])
				{
					var communicationDescriptorStructData = communicationDescriptorStruct.RawSerialize();
					this.busPdiData.Write(communicationDescriptorStructData, 0, communicationDescriptorStructData.Length);
				}
			}

			// A bus with no devices is still counted, and its header is still written.
			this.BusCount++;
		}

		/// <summary>
		/// This function is the entry point for generating the busConfig.pdi data
		/// </summary>
		/// <param name="firmwareVersion">The firmware version the safety config should be generated for.</param>
		/// <returns>
		/// A <see cref="byte" /> array containing the configuration composed of all the busses
		/// </returns>
		public byte[] Run(Version firmwareVersion)
		{
            if (firmwareVersion == null)
            {
                throw new ArgumentNullException("firmwareVersion");
            }

            // The version written to the sub header depends on both the USERPDI.SAF content and
            // the requested firmware version.
            var usedVersion = RuntimeFileManager.GetSafetyConfigVersionForCurrentFirmware(RuntimeFileManager.SafFilesContent(RuntimeFileManager.UserPdiFileName),
                firmwareVersion, new SafetyConfigAssemblyVersionProvider());
			var busPdiSubHeader = new BusPdiSubHeaderStruct 
			{ 
                SafetyConfigVersion = usedVersion, 
				NumOfBusses = this.BusCount 
			};

			// Overwrites the reserved sub header. The stream length stays the same because the bus
			// blocks are already written after it.
			this.busPdiData.Position = 20;
			var busPdiSubHeaderData = busPdiSubHeader.RawSerialize();
			this.busPdiData.Write(busPdiSubHeaderData, 0, busPdiSubHeaderData.Length);

			// Counts everything after the file header, sub header included. For a single bus block
			// of 204 bytes this is 12 + 204 = 216.
			var dataLength = (uint)(this.busPdiData.Length - 20);

			// Must come after the sub header is written, since the CRC covers it.
			this.CreateFileHeader(dataLength);

			return this.busPdiData.ToArray();
		}

		/// <summary>
		/// Releases unmanaged and - optionally - managed resources.
		/// </summary>
		/// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
		protected virtual void Dispose(bool disposing)
		{
			if (!this.disposed)
			{
				if (disposing)
				{
					// Runs only on explicit disposal; from the finalizer no other managed object
					// is touched.
					this.busPdiData.Dispose();
				}
			}

			this.disposed = true;
		}

		/// <summary>
		/// Gets the byte offset of the bit offset of the signal-packet.
		/// </summary>
		/// <param name="device">The device for which we're generating the pdi data list.</param>
		/// <param name="bufferDataList">The specified buffer (which contains the buffer data list).</param>
		/// <param name="signalPacket">The signal packet for which we're getting the ByteOffset.</param>
		/// <param name="signalDirection">The signal direction for which we're getting the ByteOffset.</param>
		/// <returns>The byte offset for the signalpacket.</returns>
		private static int GetBusByteOffsetByName(SafetyDevice device, ReadOnlyCollection<BusDeviceBufferData> bufferDataList, SignalPacket signalPacket, SignalDirection signalDirection)
		{
			// An empty buffer list yields 0xFFFF without looking up any name.
			if (bufferDataList.Count == 0)
			{
				return 0xFFFF;
			}

			string dataName = signalDirection == SignalDirection.In ? signalPacket.InputName : signalPacket.OutputName;
			int offset = -1;
			// Without a name, the first buffer entry is used.
			if (string.IsNullOrEmpty(dataName))
			{
				offset = bufferDataList[0].DataOffset;
			}
			else
			{
				// Matches the whole name, or a suffix after a dot, using ordinal case-sensitive
				// comparison. The first match in list order wins. Example: "Safety" matches
				// "Slot1.Safety" but not "Slot1Safety".
				var busDeviceBufferData = bufferDataList.FirstOrDefault(x => x.Name.Equals(dataName, StringComparison.Ordinal) || x.Name.EndsWith("." + dataName, StringComparison.Ordinal));
				if (busDeviceBufferData != null)
				{
					offset = busDeviceBufferData.DataOffset;
				}

				if (offset == -1)
				{
					throw new SafetyConfigException(string.Format(CultureInfo.InvariantCulture, "Could not find communication block '{0} of device '{1}' in bus configuration!", dataName, device.Name));
				}
			}

			// DataOffset is in bits and must lie on a byte boundary: 24 gives byte 3, while 20
			// throws.
			if (offset % 8 == 0)
			{
				return offset / 8;
			}

			throw new SafetyConfigException(string.Format(CultureInfo.InvariantCulture, "Communication block '{0}' of device '{1}' does not match a full-byte offset in the bus configuration! BitOffset={2}", dataName, device.Name, offset));
		}

		/// <summary>
		/// Gets the communication description list for a certain device.
		/// </summary>
		/// <param name="device">The device for which we are generating the pdi data list.</param>
		/// <returns>Returns a list of communication descriptor structs for the specified device <paramref name="device"/>.</returns>
		private static IList<BusPdiCommunicationDescriptorStruct> GetCommunicationDescriptorList(SafetyDevice device)
		{
			var communicationDescriptorStructList = new List<BusPdiCommunicationDescriptorStruct>();

			// When the bus config data supplies its own offsets, they replace the per-packet
			// offsets for every signal packet of this device.
			var signalPacketOffsets = device.BusConfigData as IOverrideSignalPacketOffsets;

			foreach (var signalPacket in device.Description.SignalPackets)
			{
				uint inputOffset;
				uint outputOffset;

				if (signalPacketOffsets != null)
				{
					inputOffset = signalPacketOffsets.DevInputOffset;
					outputOffset = signalPacketOffsets.DevOutputOffset;
				}
				else
				{
					inputOffset = signalPacket.DevInputOffset;
					outputOffset = signalPacket.DevOutputOffset;
				}

				var inputByteOffset = GetBusByteOffsetByName(device, device.BusConfigData.Input, signalPacket, SignalDirection.In);
				var outputByteOffset = GetBusByteOffsetByName(device, device.BusConfigData.Output, signalPacket, SignalDirection.Out);

				var communicationDescriptorStruct = new BusPdiCommunicationDescriptorStruct
				{
					CommId = (ushort)signalPacket.GetSignalPacketIndex(),
					DevInpOff = (ushort)(inputByteOffset == 0xFFFF ? 0xFFFF : inputByteOffset + inputOffset),
					DevOutOff = (ushort)(outputByteOffset == 0xFFFF ? 0xFFFF : outputByteOffset + outputOffset)
				};

				communicationDescriptorStructList.Add(communicationDescriptorStruct);
			}

			return communicationDescriptorStructList;
		}

		/// <summary>
		/// Creates the file header.
		/// </summary>
		/// <param name="dataLength">Length of the data.</param>
		private void CreateFileHeader(uint dataLength)
		{
			var fileHeader = new CommonFileHeaderStruct
			{
				Version = BusPdiFileVersion,
				Crc = Crc32Builder.CalculateCrc32(this.busPdiData.ToArray(), 20u, dataLength),
				TotalDatLen = (uint)(this.busPdiData.Length - 20),
                Timestamp = DateTime.Now.Ticks
			};

			// Overwrites the reserved zeros at the start; the data after them stays as written.
			this.busPdiData.Position = 0;
			var fileHeaderData = fileHeader.RawSerialize();
			this.busPdiData.Write(fileHeaderData, 0, fileHeaderData.Length);
		}
	}
}
