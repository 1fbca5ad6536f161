/*
 * Reads and writes a parameter file: an SctlParaHeader followed by DeviceCount Device entries,
 * each with its own length-prefixed parameter data. SctlParaSafDeviceCrcReader deserializes it and
 * requires exactly one device.
 */
using System.Collections.Generic;
using System.IO;

namespace BelneVel.SafetyConfig.Common.SafFileSerializer.SctlPara
{
    /// <summary> C# representation of `SctlParaRoot_t`</summary>
    public class SctlParaRoot : IBinaryReadable, IBinaryWritable
    {
        public void ReadBinary(BinaryReader reader)
        {
            Header = new SctlParaHeader();
            Header.ReadBinary(reader);
            Devices = new List<Device>();
            for(int i=0; i<Header.DeviceCount; i++)
            {
                var device = new Device();
                device.ReadBinary(reader);
                Devices.Add(device);
            }
        }

        public void WriteBinary(BinaryWriter writer)
        {
            Header.WriteBinary(writer);
            // Devices are written as held and Header.DeviceCount is not updated, so the count must
            // match the list for the file to read back.
            foreach(var device in Devices)
            {
                device.WriteBinary(writer);
            }
        }

        public List<Device> Devices { get; set; }

        public SctlParaHeader Header { get; set; }
    }
}
