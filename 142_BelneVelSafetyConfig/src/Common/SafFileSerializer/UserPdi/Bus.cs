using System.Collections.Generic;
using System.IO;

namespace BelneVel.SafetyConfig.Common.SafFileSerializer.UserPdi
{
    /// <summary>
    /// A bus header followed by exactly Header.NumberOfBusDeviceDefinitions device definitions,
    /// with no terminator.
    /// </summary>
    public class Bus : IBinaryReadable, IBinaryWritable
    {
        public void ReadBinary(BinaryReader reader)
        {
            Header = new BusHeader();
            Header.ReadBinary(reader);
            BusDeviceDefinitions = new List<BusDeviceDefinition>();
            // The header count alone bounds the loop. A count larger than the remaining data ends
            // in an exception rather than a short list.
            for (int i = 0; i < Header.NumberOfBusDeviceDefinitions; i++)
            {
                var busDeviceDefinition = new BusDeviceDefinition();
                busDeviceDefinition.ReadBinary(reader);
                BusDeviceDefinitions.Add(busDeviceDefinition);
            }
        }

        public void WriteBinary(BinaryWriter writer)
        {
            // The header count is written as set, not taken from BusDeviceDefinitions.Count. The
            // two must match or the file will not read back.
            Header.WriteBinary(writer);
            foreach (var busDeviceDefinition in BusDeviceDefinitions)
            {
                busDeviceDefinition.WriteBinary(writer);
            }
        }

        public List<BusDeviceDefinition> BusDeviceDefinitions { get; set; }

        /// <summary> C# representation of `BusHeader_t`</summary>
        public BusHeader Header { get; set; }
    }

    /// <summary> C# representation of `BusDevDesc_t`</summary>
    public class BusDeviceDefinition : IBinaryReadable, IBinaryWritable
    {
        /// <summary>
        /// Field order and widths must match WriteBinary exactly: a 16-byte Id, four 4-byte ids,
        /// three 2-byte values, a 128-wide name, the description count, then the descriptions.
        /// </summary>
        public void ReadBinary(BinaryReader reader)
        {
            // Guid(byte[]) needs exactly 16 bytes, so a truncated stream throws ArgumentException
            // here. ToByteArray in WriteBinary yields the same byte layout.
            Id = new System.Guid(reader.ReadBytes(16));
            VendorId = reader.ReadUInt32();
            ProductId = reader.ReadUInt32();
            Revision = reader.ReadUInt32();
            LandaliaNumber = reader.ReadUInt32();
            AutoIncAddr = reader.ReadUInt16();
            BusPdiInputOffset = reader.ReadUInt16();
            BusPdiOutputOffset = reader.ReadUInt16();
            // Read and write must pass the same width, 128, or every later field shifts.
            DeviceName = BinarySerializerHelper.ReadString(reader, 128);
            NumberOfCommunicationDescriptions = reader.ReadUInt16();
            CommunicationDescriptions = new List<CommunicationDescription>();
            for (int i = 0; i < NumberOfCommunicationDescriptions; i++)
            {
                var communicationDescription = new CommunicationDescription();
                communicationDescription.ReadBinary(reader);
                CommunicationDescriptions.Add(communicationDescription);
            }
        }

        public void WriteBinary(BinaryWriter writer)
        {
            writer.Write(Id.ToByteArray());
            writer.Write(VendorId);
            writer.Write(ProductId);
            writer.Write(Revision);
            writer.Write(LandaliaNumber);
            writer.Write(AutoIncAddr);
            writer.Write(BusPdiInputOffset);
            writer.Write(BusPdiOutputOffset);
            BinarySerializerHelper.WriteString(writer, DeviceName, 128);
            // The stored count is written, not CommunicationDescriptions.Count. Keep them equal so
            // the reader consumes exactly the written descriptions.
            writer.Write(NumberOfCommunicationDescriptions);
            foreach (var communicationDescription in CommunicationDescriptions)
            {
                communicationDescription.WriteBinary(writer);
            }
        }

        /// <summary> Increments ecat address for device. Used for drives only!</summary>
        /// <value> Ecat address incremented.</value>
        public ushort AutoIncAddr { get; set; }

        /// <summary> The starting offset in the buffer </summary>
        /// <remarks>
        /// This variable was marked obsolete in SBI (?):
        /// Note: only used internally, value will be incremented after every CommDesc, after all CommDesc the value will contain garbage!
        /// Never ever use this for something, otherwise you will get an exception!
        /// </remarks>
        /// <value> The bus PDI input offset.</value>
        public ushort BusPdiInputOffset { get; set; }

        /// <summary> The starting offset in the buffer</summary>
        /// <remarks>
        /// This variable was marked obsolete in SBI (?):
        /// Note: only used internally, value will be incremented after every CommDesc, after all CommDesc the value will contain garbage!
        /// Never ever use this for something, otherwise you will get an exception!
        /// </remarks>
        /// <value> The bus PDI output offset.</value>
        public ushort BusPdiOutputOffset { get; set; }

        public List<CommunicationDescription> CommunicationDescriptions { get; set; }

        /// <summary> the device name </summary>
        public string DeviceName { get; set; }

        public System.Guid Id { get; set; }

        /// <summary> LANDALIA unique number, read by controller</summary>
        /// <value> LANDALIA number.</value>
        public uint LandaliaNumber { get; set; }

        public ushort NumberOfCommunicationDescriptions { get; set; }

        /// <summary> product id, read by controller</summary>
        /// <value> The product identifier.</value>
        public uint ProductId { get; set; }

        /// <summary> revision, read by controller </summary>
        /// <value> The revision.</value>
        public uint Revision { get; set; }

        /// <summary> vendor id, read by controller </summary>
        /// <value> The vendor identifier.</value>
        public uint VendorId { get; set; }
    }

    /// <summary> C# representation of `BusHeader_t`</summary>
    public class BusHeader : IBinaryReadable, IBinaryWritable
    {
        /// <summary>
        /// A 14-wide name, then the driver id and the device definition count, each 2 bytes, in the
        /// same order as WriteBinary.
        /// </summary>
        public void ReadBinary(BinaryReader reader)
        {
            BusName = BinarySerializerHelper.ReadString(reader, 14);
            BusDriver = reader.ReadUInt16();
            NumberOfBusDeviceDefinitions = reader.ReadUInt16();
        }

        public void WriteBinary(BinaryWriter writer)
        {
            BinarySerializerHelper.WriteString(writer, BusName, 14);
            writer.Write(BusDriver);
            writer.Write(NumberOfBusDeviceDefinitions);
        }

        /// <summary> device driver id</summary>
        /// <value> The device driver.</value>
        public ushort BusDriver { get; set; }

        /// <summary> the bus name </summary>
        public string BusName { get; set; }

        public ushort NumberOfBusDeviceDefinitions { get; set; }
    }

    /// <summary> How the device was communicating</summary>
    public class CommunicationDescription : IBinaryReadable, IBinaryWritable
    {
        /// <summary>
        /// Three 2-byte values, 6 bytes per description, in the same order for read and write.
        /// </summary>
        public void ReadBinary(BinaryReader reader)
        {
            Id = reader.ReadUInt16();
            DeviceInputOffset = reader.ReadUInt16();
            DeviceOutputOffset = reader.ReadUInt16();
        }

        public void WriteBinary(BinaryWriter writer)
        {
            writer.Write(Id);
            writer.Write(DeviceInputOffset);
            writer.Write(DeviceOutputOffset);
        }

        /// <summary> The device PDI input offset. reverse! </summary>
        /// <value> The input offset.</value>
        public ushort DeviceInputOffset { get; set; }

        /// <summary> The device PDI output offset. reverse! </summary>
        /// <value> The output offset.</value>
        public ushort DeviceOutputOffset { get; set; }

        public ushort Id { get; set; }
    }

    /// <summary> C# representation of `UserPdiRoot_t`</summary>
    public class UserPdiRoot : IBinaryReadable, IBinaryWritable
    {
        /// <summary>
        /// File header, then sub header, then SubHeader.NumberOfRecords buses back to back.
        /// Header.DataLength and Crc are read but not checked here.
        /// </summary>
        public void ReadBinary(BinaryReader reader)
        {
            Header = new CommonFileHeader();
            Header.ReadBinary(reader);
            SubHeader = new CommonSubHeader();
            SubHeader.ReadBinary(reader);
            Busses = new List<Bus>();
            for (var i = 0; i < SubHeader.NumberOfRecords; i++)
            {
                var bus = new Bus();
                bus.ReadBinary(reader);
                Busses.Add(bus);
            }
        }

        /// <summary>
        /// Header and SubHeader are written as set. NumberOfRecords must equal Busses.Count for the
        /// file to read back.
        /// </summary>
        public void WriteBinary(BinaryWriter writer)
        {
            Header.WriteBinary(writer);
            SubHeader.WriteBinary(writer);
            foreach (Bus bus in Busses)
            {
                bus.WriteBinary(writer);
            }
        }

        public List<Bus> Busses { get; set; }

        public CommonFileHeader Header { get; set; }
        
        public CommonSubHeader SubHeader { get; set; }
    }
}
