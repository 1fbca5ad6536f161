/*
 * Reads and writes a file made of the common header, the common sub-header and then
 * SubHeader.NumberOfRecords safe-device records. The header's Version picks which reader parses
 * each record. When writing, each SafeDevice writes itself, so the record layout on write follows
 * the object and not the header.
 */
using System.Collections.Generic;
using System.IO;
using BelneVel.SafetyConfig.Common.SafeDevSaf;

namespace BelneVel.SafetyConfig.Common.SafFileSerializer.SafeDev
{
    /// <summary>Just a container for <see cref="SafeDevice"/>s.</summary>
    public class SafeDevRoot : IBinaryReadable, IBinaryWritable
    {
        /// <summary>Serialize from binary</summary>
        public void ReadBinary(BinaryReader reader)
        {
            Header = new CommonFileHeader();
            Header.ReadBinary(reader);
            SubHeader = new CommonSubHeader();
            SubHeader.ReadBinary(reader);
            SafeDevices = new List<SafeDevice>();
            for (int i = 0; i < SubHeader.NumberOfRecords; i++)
            {
                // Version is checked once per record. For any version other than 2, 3 or 4,
                // nothing is read or added, so SafeDevices stays empty and the record bytes stay
                // unread in the stream.
                switch (Header.Version)
                {
                    case 2:
                        SafeDevices.Add(SafeDevice2.Read(reader));
                        break;

                    case 3:
                        SafeDevices.Add(SafeDevice3.Read(reader));
                        break;

                    case 4:
                        SafeDevices.Add(SafeDevice4.Read(reader));
                        break;
                }
            }
        }

        /// <summary>Serialize to binary</summary>
        public void WriteBinary(BinaryWriter writer)
        {
            Header.WriteBinary(writer);
            SubHeader.WriteBinary(writer);
            foreach (var safeDevice in SafeDevices)
            {
                safeDevice.WriteBinary(writer);
            }
        }

        /// <summary> Common header for IKAS binaries</summary>
        public CommonFileHeader Header { get; set; }

        public List<SafeDevice> SafeDevices { get; set; }

        /// <summary> Common subheader for IKAS binaries</summary>
        public CommonSubHeader SubHeader { get; set; }
    }
}
